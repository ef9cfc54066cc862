/*
 * SameOperation adds each node it is handed whose Valid is false to InvalidNodes, in the order it
 * is called, for the caller to read once the walk is done.
 */
using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Collects the nodes whose Valid is false.
    /// </summary>
    internal class InvalidNodeVisitor : SameOperationVisitor
    {
        private IList<INode> invalidNodes = new List<INode>();

        public IList<INode> InvalidNodes
        {
            get { return this.invalidNodes; }
        }

        protected override void SameOperation(INode node)
        {
            if (!node.Valid)
            {
                this.invalidNodes.Add(node);
            }
        }
    }
}
