using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Turns the GUI form of the values into the codeplug form. No node kind
    /// here has a separate codeplug form, so it overrides no visit.
    /// </summary>
    internal class TransformGUI2CPVisitor : Visitor
    {
    }
}
