using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// One record of a record set, named by its position there.
    /// </summary>
    internal class DLRecord : DLNoneRecSet, IRecord
    {
        private int position;

        public DLRecord(string key, string label)
            : base(key, label)
        {
        }

        /// <summary>
        /// Setting the position also names the record after it. A deleted record keeps the
        /// position it had, so that it can be put back there.
        /// </summary>
        internal int Position
        {
            get { return this.position; }
            set
            {
                this.position = value;
                this.Name = value.ToString();
            }
        }

        /// <summary>
        /// Children are visited before the record itself.
        /// </summary>
        public override void Accept(Visitor v)
        {
            foreach (KeyValuePair<string, DLNode> cKvp in this.ChildrenMap)
            {
                cKvp.Value.Accept(v);
            }
            v.VisitRecord(this);
        }
    }
}
