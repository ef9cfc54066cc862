using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Works out a value for the node it is given, such as a list field's choices.
    /// </summary>
    internal delegate T ConstraintLogic<T>(INode node);
}
