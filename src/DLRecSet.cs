using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Holds records made from one template, in order, named "0", "1", ... by position.
    /// </summary>
    internal class DLRecSet : DLNode, IRecSet
    {
        #region private member variables
        private DLRecord template;
        private List<DLRecord> records = new List<DLRecord>();
        #endregion

        internal DLRecSet(string key, string label, DLRecord template)
            : base(key, label)
        {
            this.template = template;
            this.template.Parent = this;
        }

        internal DLRecord Template
        {
            get { return this.template; }
        }

        #region INode members
        public override INode[] Children
        {
            get { return this.records.ToArray(); }
        }

        /// <summary>
        /// Returns null when no record has that name.
        /// </summary>
        public override INode GetChild(string name)
        {
            foreach (DLRecord record in this.records)
            {
                if (record.Name == name)
                {
                    return record;
                }
            }
            return null;
        }

        public override bool IsExistingChild(string name)
        {
            return null != this.GetChild(name);
        }

        /// <summary>
        /// The document is handed to the template and to every record.
        /// </summary>
        internal override DocumentBase DocumentBase
        {
            set
            {
                if (object.ReferenceEquals(this.DocumentBase, value) == false)
                {
                    base.DocumentBase = value;
                    this.template.DocumentBase = value;
                    foreach (DLRecord record in this.records)
                        record.DocumentBase = value;
                }
            }
        }

        /// <summary>
        /// Records are visited before the set itself.
        /// </summary>
        public override void Accept(Visitor v)
        {
            foreach (DLRecord record in this.records)
            {
                record.Accept(v);
            }
            v.VisitRecSet(this);
        }
        #endregion

        #region Records
        /// <summary>
        /// Recorded as a command while the document records undo, so Undo removes the record.
        /// </summary>
        public void InsertRecord(int location)
        {
            if (null != this.DocumentBase && this.DocumentBase.MarkForUndo)
            {
                this.DocumentBase.RecordCmd(new InsertRecordCommand(this, location));
            }
            else
            {
                this.InsertRecordInternal(location);
            }
        }

        /// <summary>
        /// Inserts a copy of the template at location.
        /// </summary>
        internal void InsertRecordInternal(int location)
        {
            DLRecord record = this.template.Clone() as DLRecord;
            record.Parent = this;
            this.records.Insert(location, record);
            this.Renumber();
        }

        /// <summary>
        /// Removes count records from location and returns them, each keeping its position.
        /// </summary>
        internal DLRecord[] DelRecordInternal(int location, int count)
        {
            DLRecord[] removed = this.records.GetRange(location, count).ToArray();
            this.records.RemoveRange(location, count);
            this.Renumber();
            return removed;
        }

        /// <summary>
        /// Puts each record back at the position it had when it was removed.
        /// </summary>
        internal void RecoverDelRecords(DLRecord[] delRecords)
        {
            foreach (DLRecord record in delRecords)
            {
                this.records.Insert(record.Position, record);
            }
            this.Renumber();
        }

        private void Renumber()
        {
            for (int i = 0; i < this.records.Count; ++i)
            {
                this.records[i].Position = i;
            }
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// The clone gets its own copies of the template and the records.
        /// </summary>
        public override object Clone()
        {
            DLRecSet ret = base.Clone() as DLRecSet;
            ret.template = this.template.Clone() as DLRecord;
            ret.template.Parent = ret;
            ret.records = new List<DLRecord>();
            foreach (DLRecord record in this.records)
            {
                DLRecord copy = record.Clone() as DLRecord;
                copy.Parent = ret;
                ret.records.Add(copy);
            }
            return ret;
        }
        #endregion
    }
}
