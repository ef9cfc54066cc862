using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Compresses the nodes' dependency lists after loading. No node kind here
    /// keeps a dependency list, so it overrides no visit.
    /// </summary>
    internal class CompressBigDepListVisitor : Visitor
    {
    }
}
