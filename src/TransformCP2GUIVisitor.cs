using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Turns the codeplug form of the values into the GUI form. No node kind
    /// here has a separate codeplug form, so it overrides no visit.
    /// </summary>
    internal class TransformCP2GUIVisitor : Visitor
    {
    }
}
