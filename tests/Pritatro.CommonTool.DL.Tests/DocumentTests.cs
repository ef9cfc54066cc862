/*
 * Checks behaviour of the whole document through IDLDocument. Each factory call gives a separate
 * document. IOCodePlugData stores keyed codeplug data when its flag is true and reads it back when
 * false. The dirty state follows undo, redo and SetDocumentClean. The modify log holds one entry
 * per change, and warnings are kept once until a new modify group begins. Most tests use the
 * loaded Radio fixture and call SetModifyFlag before each change, so that the change becomes an
 * undo group.
 */
using System.Collections.Generic;
using Pritatro.CommonTool.DL.Interface;
using Xunit;

namespace Pritatro.CommonTool.DL.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void EachCallCreatesASeparateDocument()
        {
            IDLDocument first = DLDocumentFactory.CreateDLDocument();
            IDLDocument second = DLDocumentFactory.CreateDLDocument();
            object data = "a";
            // Only the first document gets key "k", so its count is 1 and the second document's
            // count stays 0.
            first.IOCodePlugData("k", ref data, true);

            Assert.NotSame(first.Root, second.Root);
            Assert.Equal(1, first.IOCodePlugDataCount());
            Assert.Equal(0, second.IOCodePlugDataCount());
        }

        [Fact]
        public void CodePlugDataIsStoredAndReadBack()
        {
            IDLDocument doc = DLDocumentFactory.CreateDLDocument();
            byte[] bytes = new byte[] { 1, 2 };
            doc.IOCodePlugData("bytes", ref bytes, true);
            object text = "text";
            doc.IOCodePlugData("text", ref text, true);
            object nothing = null;
            // A null stored under a new key is not counted. The count below is 2, for "bytes" and
            // "text" only.
            doc.IOCodePlugData("new", ref nothing, true);

            byte[] readBytes = null;
            doc.IOCodePlugData("bytes", ref readBytes, false);
            Assert.Equal(new byte[] { 1, 2 }, readBytes);
            // Reading the string entry through the byte[] overload gives null. The stored value is
            // a string, not a byte array.
            doc.IOCodePlugData("text", ref readBytes, false);
            Assert.Null(readBytes);
            object missing = "x";
            // A missing key sets the caller's variable to null, even though it held "x" before.
            doc.IOCodePlugData("missing", ref missing, false);
            Assert.Null(missing);
            Assert.Equal(2, doc.IOCodePlugDataCount());
            // AppendData gives access to the stored entries by key.
            Assert.Equal("text", doc.AppendData["text"]);

            // An existing key takes a null.
            doc.IOCodePlugData("text", ref nothing, true);
            // For an existing key the entry stays and its value becomes null, so the count is
            // still 2.
            Assert.Null(doc.AppendData["text"]);
            Assert.Equal(2, doc.IOCodePlugDataCount());
        }

        [Fact]
        public void DirtyUntilSetClean()
        {
            Radio radio = new Radio();
            // The changes made while Radio was loading do not count as changes to the document.
            Assert.False(radio.Doc.IsDocumentDirty());
            radio.Doc.SetModifyFlag();
            radio.Band.AbsIndex = 1;
            Assert.True(radio.Doc.IsDocumentDirty());

            // Undoing the only group returns the document to clean. SetDocumentClean after the
            // redo clears the dirty state and empties both the undo and redo histories.
            radio.Doc.Undo();
            Assert.False(radio.Doc.IsDocumentDirty());
            radio.Doc.Redo();
            radio.Doc.SetDocumentClean();
            Assert.False(radio.Doc.IsDocumentDirty());
            Assert.False(radio.Doc.CanUndo());
            Assert.False(radio.Doc.CanRedo());
        }

        [Fact]
        public void ModifyLogNamesPathAndOperation()
        {
            Radio radio = new Radio();
            radio.Doc.SetModifyFlag();
            radio.Band.AbsIndex = 1;
            radio.Doc.Undo();

            List<ModifyInfo> log = radio.Doc.GetModifyLog();
            Assert.Equal(new string[] { "Root.Basic.Band", "Root.Basic.Band" }, log.ConvertAll(m => m.Path));
            // The undo adds a second entry on the same path. It records the restored value 0 after
            // the new value 1.
            Assert.Equal(new string[] { "Value:1", "Value:0" }, log.ConvertAll(m => m.Operation));
        }

        [Fact]
        public void WarningsAreKeptOnceAndClearedByANewGroup()
        {
            Radio radio = new Radio();
            // The second call repeats the group, node and text, so it is kept only once. The third
            // call differs only in node and is kept.
            radio.Doc.RecordWarningMessage("Scan", radio.Band, "too wide");
            radio.Doc.RecordWarningMessage("Scan", radio.Band, "too wide");
            radio.Doc.RecordWarningMessage("Scan", radio.Power, "too wide");

            List<WarnMsg> warnings;
            radio.Doc.ReceivesWarningMessages(out warnings);
            Assert.Equal(2, warnings.Count);
            Assert.Same(radio.Power, warnings[1].Node);

            // A new modify group clears the stored warnings. The list handed out earlier still
            // holds 2, so clearing does not reach it.
            radio.Doc.SetModifyFlag();
            List<WarnMsg> after;
            radio.Doc.ReceivesWarningMessages(out after);
            Assert.Empty(after);
            Assert.Equal(2, warnings.Count);
        }
    }
}
