/*
 * Undoable edits on DL nodes: each command holds a target node and, through Execute, either
 * applies its change (true) or restores the previous state (false), while GetModifyInfo describes
 * the same direction as a path and operation text for the modification log. CmdFlag carries a
 * group tag assigned by the owning document, so commands sharing a tag are undone and redone
 * together.
 */
using System.Diagnostics;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    internal abstract class Command
    {
        protected DLNode targetObject;
        private ulong cmdFlag;

        public ulong CmdFlag
        {
            get { return cmdFlag; }
            set { cmdFlag = value; }
        }
        public Command(DLNode tar)
        {
            this.targetObject = tar;
        }


        /// <summary>
        /// True applies the new state and false restores the old one; the document passes true when
        /// a command is first recorded and on redo, and false on undo.
        /// </summary>
        public abstract void Execute(bool flag);
        public abstract ModifyInfo GetModifyInfo(bool flag);

        /// <summary>
        /// Because of the Conditional attribute, calls to this method compile away in builds
        /// without DEBUG; the body is empty either way.
        /// </summary>
        [Conditional("DEBUG")]
        internal void OutPutCommandName()
        {
        }

        internal DLNode TargetObject
        {
            get { return targetObject; }
        }

        /// <summary>
        /// Called on each command when the undo and redo stacks are emptied; the default does
        /// nothing.
        /// </summary>
        internal virtual void Clear()
        {
        }
    }

    internal class ValidCommand : Command
    {
        private bool oldValue, newValue;
        /// <summary>
        /// Both values are captured up front, so Execute can switch between them any number of
        /// times without reading the node's current state.
        /// </summary>
        public ValidCommand(DLNode node, bool oldValue, bool newValue)
            : base(node)
        {
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public override void Execute(bool flag)
        {
            if (flag)
            {
                targetObject.Valid = newValue;
            }
            else
            {
                targetObject.Valid = oldValue;
            }

            base.OutPutCommandName();
        }


        public override ModifyInfo GetModifyInfo(bool flag)
        {
            ModifyInfo retVal = new ModifyInfo();
            retVal.Path = targetObject.FullName;
            // The text follows the direction applied: with flag true and newValue false it reads
            // "Validate:False".
            if (flag)
            {
                retVal.Operation = string.Format("Validate:{0}", newValue);
            }
            else
            {
                retVal.Operation = string.Format("Validate:{0}", oldValue);
            }
            return retVal;
        }

    }

    /// <summary>
    /// Records a change of a field's value: true applies newValue, false restores oldValue.
    /// </summary>
    internal class ValueCommand<T> : Command
    {
        private DLField<T> field;
        private T oldValue, newValue;
        public ValueCommand(DLField<T> field, T oldValue, T newValue)
            : base(field)
        {
            this.field = field;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        public override void Execute(bool flag)
        {
            if (flag)
            {
                // Both apply and revert assign through ValueAccordingConstraint rather than a
                // plain field write.
                field.ValueAccordingConstraint = newValue;
            }
            else
            {
                field.ValueAccordingConstraint = oldValue;
            }

            base.OutPutCommandName();
        }

        public override ModifyInfo GetModifyInfo(bool flag)
        {
            ModifyInfo retVal = new ModifyInfo();
            retVal.Path = targetObject.FullName;
            if (flag)
            {
                retVal.Operation = string.Format("Value:{0}", newValue);
            }
            else
            {
                retVal.Operation = string.Format("Value:{0}", oldValue);
            }
            return retVal;
        }
    }

}
