/*
 * Undoable insertion of one record into a record set at a fixed position. The first forward run
 * inserts a new record; undo deletes it and keeps the deleted record, so a later redo restores
 * that same record instead of inserting a fresh one.
 */
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    internal class InsertRecordCommand : Command
    {
        private DLRecSet recSet;
        private int location;

        public InsertRecordCommand(DLRecSet recSet, int location)
            : base(recSet)
        {
            this.recSet = recSet;
            this.location = location;
        }

        private DLRecord[] records;

        public override void Execute(bool flag)
        {
            if (flag)
            {
                if (null == records)
                {
                    recSet.InsertRecordInternal(this.location);
                }
                else
                {
                    this.recSet.RecoverDelRecords(this.records);
                }
            }
            else
            {
                this.records = this.recSet.DelRecordInternal(this.location, 1);
            }
            base.OutPutCommandName();
        }


        public override ModifyInfo GetModifyInfo(bool flag)
        {
            ModifyInfo mInfo = new ModifyInfo();
            mInfo.Path = recSet.FullName;
            if (flag)
            {
                mInfo.Operation = "Insert Record at " + this.location;
            }
            else
            {
                // Undo removes exactly one record, matching the count of 1 passed to
                // DelRecordInternal.
                mInfo.Operation = "Delete " + 1 + "records ";
            }
            return mInfo;
        }
    }
}
