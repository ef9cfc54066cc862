/*
 * Document object handed out to callers: it extends the base undo/redo and constraint machinery
 * with load bracketing, keyed storage of arbitrary extra data, export helpers and queries on what
 * changed. Loading runs BeginLoad, then the node population, then EndLoad: BeginLoad turns off
 * constraints and undo recording, and EndLoad re-enables them, validates every node, starts a
 * background pass over the tree and captures the nodes that are invalid after loading. The
 * extra-data dictionary is reached both through AppendData and through the IOCodePlugData
 * accessors, so both see the same entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;

using CMT.Utility;

using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    internal class DLDocument : DocumentBase, IDLDocument
    {
        #region private member variables 
        private string warning;
        private string language;
        private IRadioInfor m_RadioInfor = new CRadioInfor();
        
        /// <summary>
        /// This attribute is used to correlate the codeplug and the GUI displays. 
        /// Set null if not exists
        /// </summary>
        private string archFilePath;

        /// <summary>
        /// The member is used to store the data established by plug-in feature logics and/or its up layer feature logic 
        /// for further usage.
        /// </summary>
        private Dictionary<string, object> CodeplugData = new Dictionary<string, object>();
        #endregion

        #region IDLDocument Members
        /// <summary>
        /// Returns the live dictionary, not a copy; changes made through it are visible to
        /// IOCodePlugData.
        /// </summary>
        public IDictionary<string, Object> AppendData
        {
            get { return CodeplugData; }
        }
        public string Warning
        {
            get
            {
                return this.warning;
            }
            set
            {
                this.warning = value;
            }
        }

     
        public string Language   
        {
            get
            {
                return this.language;               
            }
            set
            {
                this.language = value;               
            }
        }

        /// <summary>
        /// While undo is off, MarkForUndo reports false, so the values set while building the tree
        /// are not treated as undoable edits.
        /// </summary>
        public void BeginLoad()
        {
            this.IsLoading = true;
            this.ConstraintManager.Disable();
            this.DisableUndoRedo();
        }
        public IList<INode> InvalidNodesListWhenLoading
        {
            get
            {
                return this.invalidNodesListWhenLoading;
               
            }
            set
            {
                this.invalidNodesListWhenLoading = value;
               
            }
        }
        public void EndLoad()
        {
            this.ConstraintManager.Enable();
            // A validation failure is logged rather than thrown, and the finally block still
            // restores undo, clears IsLoading and refreshes the invalid-node list.
            try
            {
                this.ValidateAllNodes();
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("DL_Logger").Error("Check constraint error when loading", ex);
            }
            finally
            {
                this.EnableUndoRedo();

                this.IsLoading = false;

                // This runs on its own thread, so the compression walks the tree while
                // GetInvalidNodeList below is also walking it.
                this.CompressDepList();

                this.invalidNodesListWhenLoading = this.GetInvalidNodeList();
            }
        }

        private void CompressDepList()
        {
            // The thread runs at below-normal priority and the caller does not wait for it.
            Thread t = new Thread(this.CompressDepListThread);
            t.Priority = ThreadPriority.BelowNormal;
            t.Start();
        }
        /// <summary>
        /// Any exception ends the pass silently; GC.Collect runs only after a pass that completes.
        /// </summary>
        private void CompressDepListThread()
        {
            try
            {
                CompressBigDepListVisitor cbdv = new CompressBigDepListVisitor();
                this.Root.Accept(cbdv);
                GC.Collect();
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Takes the targets of the most recent undo group, drops the non-field entries and returns
        /// their full paths.
        /// </summary>
        public string[] GetFieldUpdatedList()
        {
            List<DLNode> list = this.GetLatestUpdateDLObject();

            this.FilterNoneFieldItem(list);

            return DLNode.GetObjListFullPaths(list) ;
        }

        public string ArchFilePath
        {
            get
            {
                return this.archFilePath;
            }
            set
            {
                this.archFilePath = value;
            }
        }

        public IRadioInfor RadioInfor
        {
            get {
                return m_RadioInfor;
            }
        }

        #region Public      

        public void ExportSturctureToXml(string filename,Encoding encoding)
        {
            XmlExporter xe = new XmlExporter();
            xe.Export(filename,this,encoding);
        }

        public void CreateDefaultAccordintStructure()
        {
            // The second argument requests a structure-only visit.
            this.rootNode.Accept(new CreateDefaultVisitor(),true);
        }


        /// <summary>
        /// Excute the convert work
        /// </summary>
        public void ExportData(StreamWriter sw)
        {
            this.Root.Accept(new ExportDataVisitor(sw));
        }

        public bool IsInCopyMode
        {
            get
            {
                return this.ConstraintManager.IsInCopyMode;             
            }
            set
            {
                this.ConstraintManager.IsInCopyMode = value;               
            }
        }

        public bool IsSelfConverting
        {
            get
            {
                return this.ConstraintManager.IsSelfConverting;
            }
            set
            {
                this.ConstraintManager.IsSelfConverting = value;
            }
        }

        public void IOCodePlugData(string key, ref byte[] data, bool io)
        {
            object obj = null;
            // The byte array travels through the object overload; on a get, a stored value that is
            // not a byte array comes back as null.
            if (io)
            {
                obj = data;
                this.IOCodePlugData(key, ref obj, io);
            }
            else
            {
                this.IOCodePlugData(key, ref obj, io);
                data = obj as byte[];
            }
        }

        /// <summary>
        /// <b>True</b> for data setting,
        /// <b>False</b> for data getting.
        /// </summary>
        public void IOCodePlugData(string key, ref object data, bool io)
        {
            // On set, an existing key is overwritten even by null, while a new key is added only
            // when data is non-null; on get, a missing key yields null.
            if (true == io)
            {
                if (this.CodeplugData.ContainsKey(key))
                {
                    this.CodeplugData[key] = data;
                }
                else
                {
                    if (null != data)
                    {
                        this.CodeplugData.Add(key, data);
                    }
                }
            }
            else
            {
                if (true == this.CodeplugData.ContainsKey(key))
                {
                    data = this.CodeplugData[key];
                }
                else
                {
                    data = null;
                }
            }
        }

        public int IOCodePlugDataCount()
        {
            return this.CodeplugData.Count;
        }

        #endregion
        #endregion

        #region private      
        private void FilterNoneFieldItem(List<DLNode> list)
        {
            // Index 0 is kept whatever its type; from index 1 on, i advances only past fields,
            // because RemoveAt shifts the next entry into position i.
            for (int i = 1; i < list.Count; ) //Because while clear(i=0), the DL save will break down. 
            {
                if (list[i] is IField) { ++i; }
                else { list.RemoveAt(i); }

            }
        }
        #endregion

        #region Disposing

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion
    }
}
