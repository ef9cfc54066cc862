/*
 * For each field the walk reaches, writes one line FullName=StrValue to the caller's StreamWriter;
 * only VisitField is overridden, so no other node kind writes anything.
 */
using System.IO;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Writes one line FullName=StrValue for every field.
    /// </summary>
    internal class ExportDataVisitor : Visitor
    {
        private StreamWriter sw;

        public ExportDataVisitor(StreamWriter sw)
        {
            this.sw = sw;
        }

        public override void VisitField(IField a)
        {
            this.sw.WriteLine(a.FullName + "=" + a.StrValue);
        }
    }
}
