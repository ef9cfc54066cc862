using System;
using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// The base of every node. A node learns its document from its parent, and a leaf holds no
    /// children.
    /// </summary>
    internal abstract class DLNode : INode, ICloneable, IDisposable
    {
        #region private member variables
        private string name;
        private string label;
        private DLNode parent;
        private bool valid = true;
        private DocumentBase documentBase;
        #endregion

        #region Constructors
        public DLNode(string key)
            : this(key, string.Empty)
        {
        }

        public DLNode(string key, string label)
        {
            this.name = key;
            this.label = label;
        }
        #endregion

        #region INode members
        public string Name
        {
            get { return this.name; }
            internal set { this.name = value; }
        }

        public string Label
        {
            get { return this.label; }
        }

        /// <summary>
        /// Setting a parent also gives this node the parent's document.
        /// </summary>
        public DLNode Parent
        {
            get { return this.parent; }
            set
            {
                this.parent = value;
                if (null != value)
                {
                    this.DocumentBase = value.DocumentBase;
                }
            }
        }

        /// <summary>
        /// The parent's full name and this name, joined by a dot. A node with no parent, as the
        /// root, gives its own name.
        /// </summary>
        public string FullName
        {
            get
            {
                if (null == this.parent)
                {
                    return this.name;
                }
                return this.parent.FullName + "." + this.name;
            }
        }

        /// <summary>
        /// A change made while the document records undo is recorded, so that it is undone with
        /// the edit that caused it.
        /// </summary>
        public bool Valid
        {
            get { return this.valid; }
            set
            {
                if (null != this.DocumentBase && this.DocumentBase.MarkForUndo)
                {
                    this.DocumentBase.RecordValidValue(this, this.valid, value);
                }
                this.valid = value;
            }
        }

        public virtual INode[] Children
        {
            get { return new INode[0]; }
        }

        public virtual INode GetChild(string name)
        {
            return null;
        }

        public virtual bool IsExistingChild(string name)
        {
            return false;
        }

        public virtual void AddChild(INode child)
        {
            throw new DLException(this.name + " is a leaf and holds no children");
        }

        public abstract void Accept(Visitor v);
        #endregion

        #region internal members
        internal virtual DocumentBase DocumentBase
        {
            get { return this.documentBase; }
            set { this.documentBase = value; }
        }

        internal virtual void Accept(Visitor v, bool visitStructOnly)
        {
            this.Accept(v);
        }

        /// <summary>
        /// Sets a field to its default; other nodes do nothing.
        /// </summary>
        internal virtual void CreateDefault()
        {
        }

        public virtual bool ValidateConsInternal(INode self)
        {
            return true;
        }

        protected virtual DLNode GoToNextNodeByName(string name)
        {
            return null;
        }

        /// <summary>
        /// Evaluates the logic with this node into value. Nothing is evaluated for a null logic, or
        /// while the document's constraint manager is disabled or suspended.
        /// </summary>
        protected void CallConstraint<T>(ConstraintLogic<T> logic, ref T value)
        {
            if (null == logic)
            {
                return;
            }
            if (null != this.DocumentBase && !this.DocumentBase.ConstraintManager.IsActive)
            {
                return;
            }
            value = logic(this);
        }

        internal static string[] GetObjListFullPaths(List<DLNode> list)
        {
            string[] paths = new string[list.Count];
            for (int i = 0; i < list.Count; ++i)
            {
                paths[i] = list[i].FullName;
            }
            return paths;
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// A shallow copy with no parent.
        /// </summary>
        public virtual object Clone()
        {
            DLNode ret = this.MemberwiseClone() as DLNode;
            ret.parent = null;
            return ret;
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.parent = null;
            }
        }
        #endregion
    }
}
