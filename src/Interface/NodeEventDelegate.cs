/*
 * A callback that receives one node; ConstraintManager calls these for valid nodes after
 * validation.
 */
namespace Pritatro.CommonTool.DL.Interface
{
    public delegate void NodeEventDelegate(INode node);
}
