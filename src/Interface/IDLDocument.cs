/*
 * Sets out what a caller can do with a radio configuration document. The tree is built under Root
 * between BeginLoad and EndLoad, and edits are made in groups, each opened by SetModifyFlag, that
 * Undo and Redo take back and repeat. Callers can query invalid nodes, warnings, the modification
 * log and updated fields. Constraints can be suspended and resumed, and handlers can be attached
 * to single nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A radio's configuration as a tree of nodes under Root, with undo and redo in groups, a
    /// modification log, warnings, validation, constraints, free-form codeplug data and export.
    /// </summary>
    public interface IDLDocument : IDisposable
    {
        INoneRecSet Root { get; }

        IDictionary<string, Object> AppendData { get; }

        string Warning { get; set; }

        string Language { get; set; }

        string ArchFilePath { get; set; }

        IRadioInfor RadioInfor { get; }

        bool IsInCopyMode { get; set; }

        bool IsSelfConverting { get; set; }

        bool IsLoading { get; }

        /// <summary>
        /// Filled during loading; the example reads its Count right after EndLoad.
        /// </summary>
        IList<INode> InvalidNodesListWhenLoading { get; set; }

        #region Loading and export
        void BeginLoad();

        void EndLoad();

        string[] GetFieldUpdatedList();

        void ExportSturctureToXml(string filename, Encoding encoding);

        void CreateDefaultAccordintStructure();

        void ExportData(StreamWriter sw);

        /// <summary>
        /// io picks the direction: the example stores bytes with true and reads them back under the
        /// same key with false.
        /// </summary>
        void IOCodePlugData(string key, ref byte[] data, bool io);

        void IOCodePlugData(string key, ref object data, bool io);

        int IOCodePlugDataCount();
        #endregion

        #region Undo and redo
        void SetModifyFlag();

        void Undo();

        void Redo();

        bool CanUndo();

        bool CanRedo();

        int GetUndoCount();

        int GetRedoCount();

        void ClearUndoRedo();

        bool IsDocumentDirty();

        void SetDocumentClean();

        List<ModifyInfo> GetModifyLog();
        #endregion

        #region Warnings and validation
        void RecordWarningMessage(string feature, INode node, string message);

        void ReceivesWarningMessages(out List<WarnMsg> WarningMessages);

        IList<INode> GetInvalidNodeList();

        IList<string> GetInvalidNodeFullPathList();

        void TransformCP2GUI();

        void TransformGUI2CP();
        #endregion

        #region Constraints
        void SuspendConstraint();

        void ResumeConstraint();

        void AppendLastValidHandler(NodeEventDelegate handler, INode node, AppendOption option);
        #endregion
    }
}
