using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Runs the document's constraints. Disable and Enable bracket loading; Suspend and Resume are
    /// for callers. While either is in force no constraint runs.
    /// </summary>
    internal class ConstraintManager
    {
        #region private member variables
        private DocumentBase document;
        private bool disabled;
        private bool suspended;
        private bool isInCopyMode;
        private bool isSelfConverting;
        private IDictionary<INode, NodeEventDelegate> lastValidHandlers =
            new Dictionary<INode, NodeEventDelegate>();
        #endregion

        public ConstraintManager(DocumentBase document)
        {
            this.document = document;
        }

        #region State
        public void Enable()
        {
            this.disabled = false;
        }

        public void Disable()
        {
            this.disabled = true;
        }

        public void Suspend()
        {
            this.suspended = true;
        }

        public void Resume()
        {
            this.suspended = false;
        }

        /// <summary>
        /// True while the manager is neither disabled nor suspended.
        /// </summary>
        internal bool IsActive
        {
            get { return !this.disabled && !this.suspended; }
        }

        public bool IsInCopyMode
        {
            get { return this.isInCopyMode; }
            set { this.isInCopyMode = value; }
        }

        public bool IsSelfConverting
        {
            get { return this.isSelfConverting; }
            set { this.isSelfConverting = value; }
        }
        #endregion

        #region Constraints
        /// <summary>
        /// Append adds the handler to those the node has; Replace puts it in their place.
        /// </summary>
        public void AppendLastValidHandler(NodeEventDelegate handler, INode node, AppendOption option)
        {
            NodeEventDelegate handlers;
            if (AppendOption.Append == option && this.lastValidHandlers.TryGetValue(node, out handlers))
            {
                handler = handlers + handler;
            }
            this.lastValidHandlers[node] = handler;
        }

        /// <summary>
        /// Validates every node of the document, then calls the handlers of each valid node.
        /// Nothing runs while the manager is disabled or suspended.
        /// </summary>
        public void CheckConstraints()
        {
            if (!this.IsActive)
            {
                return;
            }
            this.document.rootNode.Accept(new ValidateVisitor());
            foreach (KeyValuePair<INode, NodeEventDelegate> kvp in this.lastValidHandlers)
            {
                if (kvp.Key.Valid)
                {
                    kvp.Value(kvp.Key);
                }
            }
        }
        #endregion
    }
}
