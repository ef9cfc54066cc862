using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Collects the full names of the nodes whose Valid is false.
    /// </summary>
    internal class InvalidNodeFullPathVisitor : SameOperationVisitor
    {
        private IList<string> invalidNodesFullPath = new List<string>();

        public IList<string> InvalidNodesFullPath
        {
            get { return this.invalidNodesFullPath; }
        }

        protected override void SameOperation(INode node)
        {
            if (!node.Valid)
            {
                this.invalidNodesFullPath.Add(node.FullName);
            }
        }
    }
}
