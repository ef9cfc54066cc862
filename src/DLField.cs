using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// A leaf that holds one value of type T. A change made while the document records undo goes
    /// through a command, so Undo and Redo restore it.
    /// </summary>
    internal abstract class DLField<T> : DLNode, IField
    {
        #region private member variables
        private bool applicable;
        private bool editable;
        private T defaultValue;
        private T value;
        #endregion

        #region Constructors
        public DLField()
            : base(string.Empty)
        {
        }

        public DLField(string key, string label, bool applicable, bool editable)
            : base(key, label)
        {
            this.applicable = applicable;
            this.editable = editable;
        }
        #endregion

        #region Value
        public T Default
        {
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// A new value is recorded as a command while the document records undo; otherwise, or
        /// when the value is unchanged, it is set directly.
        /// </summary>
        internal T ValueAccordingConstraint
        {
            get { return this.value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(this.value, value)
                    && null != this.DocumentBase
                    && this.DocumentBase.MarkForUndo)
                {
                    this.DocumentBase.RecordCmd(new ValueCommand<T>(this, this.value, value));
                }
                else
                {
                    this.value = value;
                }
            }
        }

        internal override void CreateDefault()
        {
            this.ValueAccordingConstraint = this.Default;
        }
        #endregion

        #region IField members
        public abstract string StrValue { get; }

        public abstract string MainValueProperty { get; }

        public abstract IField Make();

        public virtual IDictionary<string, object> ComparablePropertyInfo()
        {
            IDictionary<string, object> props = new Dictionary<string, object>();
            props.Add("Name", this.Name);
            props.Add("Label", this.Label);
            props.Add("Applicable", this.applicable);
            props.Add("Editable", this.editable);
            return props;
        }

        /// <summary>
        /// Takes the other field's value when the field is of the same type and the value reads
        /// here with the same StrValue as there. Otherwise nothing changes and false is returned.
        /// </summary>
        public virtual bool Copy(IField field)
        {
            DLField<T> other = field as DLField<T>;
            if (null == other || other.GetType() != this.GetType())
            {
                return false;
            }

            T oldValue = this.value;
            this.value = other.value;
            bool sameStr = this.StrValue == other.StrValue;
            this.value = oldValue;

            if (!sameStr)
            {
                return false;
            }
            this.ValueAccordingConstraint = other.value;
            return true;
        }

        public override void Accept(Visitor v)
        {
            v.VisitField(this);
        }
        #endregion
    }
}
