/*
 * Core of every document: owns the root node, the constraint manager, the undo and redo stacks of
 * commands and a bounded log of applied modifications. RecordCmd executes a command and pushes it
 * on the undo stack; Undo and Redo then move whole groups of commands between the two stacks, a
 * group being all commands tagged with the same modification counter value. The counter ModifyFlag
 * is raised by SetModifyFlag and Redo, lowered by Undo and reset by SetDocumentClean; each change
 * also empties the pending warning list. Every execution, forward or back, appends an entry to the
 * modification log.
 */
using System;
using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;
using CMT.Utility;
namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// All of this decument-releative operation is performed in here
    /// </summary>
    internal class DocumentBase:IDisposable
    {
        #region private member
        /// <summary>
        /// Holds at most MaxNumOfLog entries; the oldest is dropped to make room.
        /// </summary>
        private Queue<ModifyInfo> log = new Queue<ModifyInfo>();
        private const int MaxNumOfLog = 2000;

        //The modification times of the document since this document was open.
        private ulong modifyFlag;
        private const ulong CleanFlag = 0;

        private ConstraintManager constraintManager;
        private bool isLoading;
        private bool isExecuting;

        //Used to store the items which should be valid while the record was loaded.
        protected IList<INode> invalidNodesListWhenLoading;
        private IList<WarnMsg> newWarnMsgList = new List<WarnMsg>();
        #endregion


        #region private variables for UndoRedo

        //The modifications which can be undone.
        private Stack<Command> undoStack = new Stack<Command>();

        //The modifications which have been undone.
        private Stack<Command> redoStack = new Stack<Command>();
        /// <summary>
        /// These only cache the last result of CanUndo and CanRedo, which recompute it from the
        /// stack counts on each call.
        /// </summary>
        private bool canUndo, canRedo;
        #endregion

        #region Construtor & relative members
         public DocumentBase()
        {
            // Both are given this document as their owner when they are built.
            this.constraintManager = new ConstraintManager(this);
            this.rootNode = new RootNode(this);
        }
        #endregion

        #region Modification Flag
        public ulong ModifyFlag
        {
            get { return modifyFlag; }
            // Every change, up or down, clears the warning messages collected since the previous
            // change.
            private set { this.modifyFlag = value; this.ModifyFlagChangedHandler(); }
        }
        #endregion

        #region root node
        internal RootNode rootNode;
        
        public INoneRecSet Root
        {
            get
            {
                return this.rootNode;
            }
        }
        #endregion

        #region Constrait Manger public members
        public ConstraintManager ConstraintManager
        {
            get { return this.constraintManager; }
            set { this.constraintManager = value; }
        }

        public void SetModifyFlag()
        {
            // Commands recorded before the next call share the new value and so form one undo
            // step.
            this.ModifyFlag++;
        }

        private void TagCmdFlag(Command cmd)
        {
            cmd.CmdFlag = modifyFlag;
        }
        /// <summary>
        /// The constraint manager will be suspened until the resume is called
        /// </summary>
        public void SuspendConstraint()
        {
            this.constraintManager.Suspend();
        }

        /// <summary>
        /// The constraint manager will be resumed
        /// </summary>
        public void ResumeConstraint()
        {
            this.constraintManager.Resume();
        }

        public void AppendLastValidHandler(NodeEventDelegate handler, INode node, AppendOption option)
        {
            this.constraintManager.AppendLastValidHandler(handler, node, option);
        }
        #endregion

        #region UndoRedo  public members
        private bool enableUndoRedo;

        public void DisableUndoRedo()
        {
            this.enableUndoRedo = false;
        }

        public void EnableUndoRedo()
        {
            this.enableUndoRedo = true;
        }

        public bool MarkForUndo
        {
            get
            {
                // False while undo is off, as during loading, and while a command is executing, so
                // changes made as a command runs report that they are not to be recorded.
                if (!this.enableUndoRedo || this.isExecuting) return false;

                return true;
            }
        }

        public bool CanUndo()
        {
            if (this.undoStack.Count > 0) canUndo = true;
            else canUndo = false;

            return this.canUndo;
        }
        public bool CanRedo()
        {
            if (this.redoStack.Count > 0) this.canRedo = true;
            else this.canRedo = false;

            return this.canRedo;
        }
        #endregion

        #region Record Command
        public void RecordCmd(Command com)
        {
            // Tagged before execution, so the command joins the group of the current counter
            // value.
            TagCmdFlag(com);
            this.undoStack.Push(com);
            this.Execute(com, true);

            //When a new cmd is recorded , the cmd in redoStack should be cleared.
            this.redoStack.Clear();
        }
        private void Execute(Command com, bool flag)
        {
            // The previous flag is restored afterwards rather than cleared, so a nested Execute
            // leaves an outer one still marked as running.
            bool oldValue = this.isExecuting;
            this.isExecuting = true;

            com.Execute(flag);

            this.isExecuting = oldValue;

            // Logged after execution, in the direction just applied.
            this.RecordLog(com, flag);
        }


        #endregion

        #region Record Modification Log
        private void RecordLog(Command com, bool flag)
        {
            ModifyInfo data = com.GetModifyInfo(flag);
            // With 2000 entries queued, the oldest is dequeued before the new one is added,
            // keeping the count at 2000.
            if (this.log.Count == DocumentBase.MaxNumOfLog)
            {
                this.log.Dequeue();
            }

            this.log.Enqueue(data);
        }

        protected void ValidateAllNodes()
        {
            ValidateVisitor vv = new ValidateVisitor();
            this.rootNode.Accept(vv);
            // The visitor runs over every node before the constraint manager checks its
            // constraints.
            this.ConstraintManager.CheckConstraints();
        }

        private void ModifyFlagChangedHandler()
        {
            this.newWarnMsgList.Clear();
        }
        #endregion


        #region IDisposable Members--be called only when the document is recreated
        private bool disposed;
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing; the finalizer path only marks the object disposed and
            // touches no managed members.
            if (this.disposed)
                return;

            if (disposing)
            {
                //As this is for the "recreate"

                //Dispose the log data
                this.log.Clear();

                //Dispose the undo/redo stack
                this.undoStack.Clear();
                this.redoStack.Clear();

                //dispose other memebers
                this.constraintManager = null;
                // The constraint manager reference is dropped and the root node is disposed and
                // released.
                this.rootNode.Dispose();
                this.rootNode = null;

                if (this.invalidNodesListWhenLoading != null)
                {
                    this.invalidNodesListWhenLoading.Clear();
                }
            }

            this.disposed = true;
        }

        ~DocumentBase()
        {
            this.Dispose(false);
        }
        #endregion
        public void RecordWarningMessage(string feature, INode node, string message)
        {
            WarnMsg warnMsg = new WarnMsg();
            warnMsg.Feature = feature;
            warnMsg.Node = node;
            warnMsg.Message = message;
            // A message counts as a duplicate only when node, message text and feature all match
            // an existing entry; duplicates are not added again.
            bool isEquale = false;
            foreach (WarnMsg item in newWarnMsgList)
            {
                if (item.Node.Equals(warnMsg.Node) && string.Equals(warnMsg.Message, item.Message) && string.Equals(warnMsg.Feature, item.Feature))
                {
                    isEquale = true;
                    break;
                }

            }
            if (isEquale == false)
            {
                newWarnMsgList.Add(warnMsg);
            }
        }
        public void ReceivesWarningMessages(out List<WarnMsg> WarningMessages)
        {
            // Always returns a new list, empty when no warnings are pending, so the caller cannot
            // alter the stored list.
            WarningMessages = new List<WarnMsg>();
            if (newWarnMsgList.Count != 0)
            {
                WarningMessages.AddRange(newWarnMsgList);
            }

        }

        public bool IsLoading
        {
            get { return this.isLoading; }
            internal set { this.isLoading = value; }
        }

        #region Public Statistic
        public List<ModifyInfo> GetModifyLog()
        {
            List<ModifyInfo> ml = new List<ModifyInfo>();
            ml.AddRange(log);
            return ml;
        }

        public bool IsDocumentDirty()
        {
            // Clean means the counter is back at zero, so a single change followed by its undo
            // reads as clean again.
            return this.ModifyFlag != CleanFlag;
        }


        public void SetDocumentClean()
        {
            // Both stacks are emptied first, so no undo or redo can move the counter away from
            // zero afterwards.
            this.ClearUndoRedo();
            this.ModifyFlag = CleanFlag;
        }

        public IList<INode> GetInvalidNodeList()
        {
            this.ConstraintManager.CheckConstraints();
            InvalidNodeVisitor inv = new InvalidNodeVisitor();
            rootNode.Accept(inv);
            return inv.InvalidNodes;
        }
        public IList<string> GetInvalidNodeFullPathList()
        {
            this.ConstraintManager.CheckConstraints();
            InvalidNodeFullPathVisitor inv = new InvalidNodeFullPathVisitor();
            rootNode.Accept(inv);
            return inv.InvalidNodesFullPath;
        }
        public void TransformCP2GUI()
        {
            TransformCP2GUIVisitor tc = new TransformCP2GUIVisitor();
            this.rootNode.Accept(tc);
        }

        public void TransformGUI2CP()
        {
            TransformGUI2CPVisitor tg = new TransformGUI2CPVisitor();
            this.rootNode.Accept(tg);
        }
        #endregion

        #region UndoRedo
        public void Undo()
        {
            if (this.undoStack.Count > 0)
            {
                // With commands tagged 3, 3, 4 from bottom to top, one Undo reverts only the 4,
                // and a second reverts both 3s, newest first.
                ulong cmdFlag = this.undoStack.Peek().CmdFlag;
                while (this.undoStack.Count > 0)
                {
                    Command cmd = this.undoStack.Peek();
                    if (cmd.CmdFlag != cmdFlag)
                    {
                        break;
                    }
                    //Executing the command
                    this.Execute(cmd, false);
                    this.redoStack.Push(this.undoStack.Pop());
                }
                // The counter drops by one per group, not per command.
                this.ModifyFlag--;
            }
        }

        public void Redo()
        {
            if (this.redoStack.Count > 0)
            {
                ulong cmdFlag = this.redoStack.Peek().CmdFlag;
                while (this.redoStack.Count > 0)
                {
                    Command cmd = this.redoStack.Peek();
                    if (cmd.CmdFlag != cmdFlag)
                    {
                        break;
                    }
                    //Executing the command
                    this.Execute(cmd, true);

                    this.undoStack.Push(this.redoStack.Pop());
                }
                // The counter rises by one per redone group, mirroring Undo.
                this.ModifyFlag++;
            }


        }

        public void ClearUndoRedo()
        {
            // Constraints are checked before the history is discarded, and Clear is called on each
            // discarded command.
            this.ConstraintManager.CheckConstraints();
            while (this.undoStack.Count != 0)
            {
                Command cmd = this.undoStack.Pop();
                cmd.Clear();
            }
            while (this.redoStack.Count != 0)
            {
                Command cmd = this.redoStack.Pop();
                cmd.Clear();
            }
            this.undoStack.TrimExcess();
            this.redoStack.TrimExcess();

        }

        public int GetUndoCount()
        {
            return this.undoStack.Count;
        }

        public int GetRedoCount()
        {
            return this.redoStack.Count;
        }


        public void RecordValidValue(DLNode node, bool oldValid, bool newValid)
        {
            // Pushed without being executed and without clearing the redo stack; an unchanged
            // value records nothing.
            if (oldValid != newValid)
            {
                ValidCommand com = new ValidCommand(node, oldValid, newValid);
                this.TagCmdFlag(com);
                this.undoStack.Push(com);
            }
        }

        #endregion
        internal List<DLNode> GetLatestUpdateDLObject()
        {
            this.ConstraintManager.CheckConstraints();
            List<DLNode> list = new List<DLNode>();
            if (this.undoStack.Count > 0)
            {
                ulong cmdFlag = this.undoStack.Peek().CmdFlag;
                // Stack enumeration starts at the top, so this collects the targets of the newest
                // group only, stopping at the first older tag.
                foreach (Command cmd in this.undoStack)
                {
                    if (cmdFlag != cmd.CmdFlag)
                    {
                        break;
                    }
                    list.Add(cmd.TargetObject);
                }
            }

            return list;
        }
    }

}
