using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Sets every field to its default.
    /// </summary>
    internal class CreateDefaultVisitor : Visitor
    {
        public override void VisitField(IField a)
        {
            (a as DLNode).CreateDefault();
        }
    }
}
