/*
 * Non-record set node: a container that holds named child nodes in a dictionary keyed by name and
 * exposes them as an array, as filtered field and set views, and through a by-name indexer. Adding
 * a child makes this set its parent, and assigning a document propagates it through the whole
 * subtree. Visitors are sent to every child before the set itself, so a visit runs bottom-up.
 * Helpers move children between sets, either appending with the duplicate check of AddChild or
 * overwriting entries that have matching names.
 */
using System.Collections.Generic;

using Pritatro.CommonTool.DL.Interface;

using CMT.Utility;

namespace Pritatro.CommonTool.DL
{
    internal class DLNoneRecSet : DLNode, INoneRecSet
    {
        internal IDictionary<string, DLNode> ChildrenMap
        {
            get { return this.childrenMap; }
            set { this.childrenMap = value; }
        }
        private IDictionary<string, DLNode> childrenMap = new Dictionary<string, DLNode>();

        public DLNoneRecSet(string key, string label)
            : base(key, label)
        {
        }
        public DLNoneRecSet()
            : base(string.Empty)
        {
        }
        #region INoneRecSet members
        /// <summary>
        /// Builds a new array on each call, in the dictionary's enumeration order.
        /// </summary>
        public override INode[] Children
        {
            get
            {
                INode[] children = new INode[this.childrenMap.Count];
                int i = 0;
                IEnumerator<KeyValuePair<string, DLNode>> chds = this.childrenMap.GetEnumerator();
                while (chds.MoveNext())
                {
                    children[i] = chds.Current.Value; ++i;
                }
                return children;
            }
          
        }

        public override INode GetChild(string name)
        {
            if (this.childrenMap.ContainsKey(name))
            {
                return this.childrenMap[name];
            }
            return null;

        }

        public override bool IsExistingChild(string name)
        {
            return this.childrenMap.ContainsKey(name);
        }

        #endregion

        #region Overriding of base class's internal members

        internal override DocumentBase DocumentBase
        {
            set
            {
                // check to prevent unnecessary possible recusive calls
                if (object.ReferenceEquals(this.DocumentBase, value) == false)
                {
                    base.DocumentBase = value;
                    // Each child receives the same document, so one assignment on a top node
                    // covers its whole subtree.
                    foreach (DLNode node in this.childrenMap.Values)
                        node.DocumentBase = value;
                }
            }
        }
        #endregion Overriding of base class's internal members

        #region the hook method of template method pattern of DLNode class

        public override void AddChild(INode child)
        {
            DLNode node = child as DLNode;

            string name = node.Name;

            if (null != name
                && null != node)
            {
                // Names must be unique within a set; a second child with the same name raises
                // DLException instead of replacing the first.
                if (!this.childrenMap.ContainsKey(name))
                {
                    this.childrenMap.Add(name, node);
                    // Also makes this set the parent of the added node.
                    node.Parent = this;
                    node.Name = name;
                    return;
                }
                else
                {
                    throw new DLException(node.Name + " already exists");
                }
            }
        }

        public IDictionary<string, IField> FieldsCollection
        {
            get
            {
                // A new dictionary is built on each read, holding only the children that are
                // fields; SetsCollection does the same for sets.
                IDictionary<string, IField> retVal = new Dictionary<string, IField>();
                if (null != this.ChildrenMap)
                {
                    IEnumerator<KeyValuePair<string, DLNode>> cEnum =
                        this.ChildrenMap.GetEnumerator();
                    while (cEnum.MoveNext())
                    {
                        KeyValuePair<string, DLNode> kvp = cEnum.Current;
                        if (kvp.Value is IField)
                        {
                            retVal.Add(cEnum.Current.Key, cEnum.Current.Value as IField);
                        }
                    }
                }

                return retVal;
            }
        }
        public IDictionary<string, ISet> SetsCollection
        {
            get
            {
                IDictionary<string, ISet> retVal = new Dictionary<string, ISet>();
                if (null != this.ChildrenMap)
                {
                    IEnumerator<KeyValuePair<string, DLNode>> cEnum =
                        this.ChildrenMap.GetEnumerator();
                    while (cEnum.MoveNext())
                    {
                        KeyValuePair<string, DLNode> kvp = cEnum.Current;
                        if (kvp.Value is ISet)
                        {
                            retVal.Add(cEnum.Current.Key, cEnum.Current.Value as ISet);
                        }
                    }
                }

                return retVal;
            }
        }
        #endregion

        #region the hook method of composite visitor pattern of DLNode class
        public override void Accept(Visitor v)
        {
            // Children are visited first and the set last, so a visitor reaches the set only after
            // all its children.
            foreach (KeyValuePair<string, DLNode> cKvp in this.ChildrenMap)
            {
                cKvp.Value.Accept(v);
            }
            v.VisitNoneRecSet(this);
        }

        internal override void Accept(Visitor v, bool visitStructOnly)
        {
            // The structure-only flag is ignored; the visit is the same full walk.
            Accept(v);
        }


        #endregion


        #region attributes refreing related members
        protected override DLNode GoToNextNodeByName(string name)
        {
            DLNode node = null;
            if (this.childrenMap.ContainsKey(name))
            {
                node = this.childrenMap[name];
            }
            return node;
        }

        #endregion

        #region ReOrganizeChildrenTo
        /// <summary>
        /// Moves the children of each listed set into this one through AddChild, so a name found in
        /// two sets raises DLException; the children are reparented here but also stay in their
        /// source maps.
        /// </summary>
        internal void ReOrganizeSeveralToOne(List<ISet> list)
        {
            foreach (ISet c in list)
            {
                (c as DLNoneRecSet).CopyChildrenTo(this);
            }
        }

        internal void StorBackTo(ISet des)
        {
            this.OverWriteExistingChildren(des as DLNode);
        }

       

        internal void CopyChildrenTo(DLNode des)
        {
            if (this.childrenMap != null)
            {
                foreach (KeyValuePair<string, DLNode> node in this.childrenMap)
                {
                    // The same node instances are added, not copies.
                    des.AddChild(node.Value);
                }
            }
        }
        internal void OverWriteExistingChildren(DLNode des)
        {
            DLNoneRecSet set = des as DLNoneRecSet;
            foreach (KeyValuePair<string, DLNode> node in this.childrenMap)
            {
                // Unlike AddChild, an existing entry with the same key is replaced, and each moved
                // node is reparented to the destination.
                set.ChildrenMap[node.Key] = node.Value;
                node.Value.Parent = set;
            }
        }
        #endregion

        #region public members
        public IField this[string key]
        {
            get
            {
                // Returns null for a missing key and also for a child that is not a field.
                if (!this.childrenMap.ContainsKey(key))
                {
                    return null;
                }
                return this.childrenMap[key] as IField;
            }
        }

        #endregion

        #region ICloneableement
        public override object Clone()
        {
            DLNoneRecSet ret = base.Clone() as DLNoneRecSet;
            // The clone gets its own fresh map, and each child is cloned and added through
            // AddChild, which makes the clone the parent of the copies.
            ret.childrenMap = new Dictionary<string, DLNode>();
            foreach (KeyValuePair<string, DLNode> cKvp in this.ChildrenMap)
            {
                ret.AddChild(cKvp.Value.Clone() as DLNode);
            }
            return ret;
        } 
        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Children are disposed before the map is cleared and set to null; after this
                // GetChildNameList returns an empty list.
                foreach (DLNode node in this.childrenMap.Values)
                {
                    node.Dispose();
                }
                this.childrenMap.Clear();
                this.childrenMap = null;
            }
            base.Dispose(disposing);
        }

        internal List<string> GetChildNameList()
        {
            List<string> list = new List<string>();
            // Guards against the null map left behind by Dispose.
            if(this.childrenMap!=null)
            foreach (KeyValuePair<string, DLNode> node in this.childrenMap)
            {
                list.Add(node.Key);
            }
            return list;
        }
    }


}
