using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Sets every node's Valid from its own validation.
    /// </summary>
    internal class ValidateVisitor : SameOperationVisitor
    {
        protected override void SameOperation(INode node)
        {
            DLNode dlNode = node as DLNode;
            dlNode.Valid = dlNode.ValidateConsInternal(node);
        }
    }
}
