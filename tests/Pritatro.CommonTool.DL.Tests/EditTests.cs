/*
 * Tests editing of list fields and the document's undo handling. Covered here are loading between
 * BeginLoad and EndLoad, and the mapping between Index, AbsIndex and choice text when a Choices
 * constraint narrows the list. Also covered are undo and redo of change groups and inserted
 * records, lists of invalid and updated nodes, suspended constraints, and copying a selection by
 * its text. Changes made after one SetModifyFlag call and before the next are undone and redone
 * together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Pritatro.CommonTool.DL.Interface;
using Xunit;

namespace Pritatro.CommonTool.DL.Tests
{
    public class EditTests
    {
        [Fact]
        public void EndLoadValidatesAndKeepsTheInvalidNodes()
        {
            IDLDocument doc = DLDocumentFactory.CreateDLDocument();
            doc.BeginLoad();
            Assert.True(doc.IsLoading);
            // Bad starts at absolute index 5, outside its two choices. Good is set to 1, which is
            // in range.
            DLListField bad = new DLListField("Bad", "Bad", true, true, 5, new string[] { "A", "B" });
            DLListField good = new DLListField("Good", "Good", true, true, 0, new string[] { "A", "B" });
            doc.Root.AddChild(bad);
            doc.Root.AddChild(good);
            good.AbsIndex = 1;
            // EndLoad validates the tree and keeps only Bad as invalid. The change to Good made
            // during loading leaves no undo step.
            doc.EndLoad();

            Assert.False(doc.IsLoading);
            Assert.Equal(new INode[] { bad }, doc.InvalidNodesListWhenLoading);
            Assert.Equal(0, doc.GetUndoCount());
        }

        [Fact]
        public void ListFieldMapsIndexThroughItsChoices()
        {
            Radio radio = new Radio();
            // Band has no Choices constraint, so Index and AbsIndex agree, and "UHF" maps to
            // position 1.
            radio.Band.SelChoice = "UHF";
            Assert.Equal(1, radio.Band.AbsIndex);
            Assert.Equal(1, radio.Band.Index);
            // A text that is not among the choices gives -1 and an empty StrValue.
            radio.Band.SelChoice = "LF";
            Assert.Equal(-1, radio.Band.AbsIndex);
            Assert.Equal(string.Empty, radio.Band.StrValue);

            // Band is not VHF, so Power keeps only Low and High.
            Assert.Equal(new string[] { "Low", "High" }, radio.Power.Choices);
            // AllChoices keeps the constructor's list, while Choices applies ConChoices. Power's
            // starting AbsIndex 2 (High) is therefore Index 1 in the narrowed list.
            Assert.Equal(new string[] { "Low", "Mid", "High" }, radio.Power.AllChoices);
            Assert.Equal(1, radio.Power.Index);
            radio.Power.Index = 0;
            Assert.Equal("Low", radio.Power.SelChoice);
            // Index counts within Choices and AbsIndex counts within AllChoices. Index 1 means
            // High, which is AbsIndex 2. An index out of range gives -1.
            radio.Power.Index = 1;
            Assert.Equal(2, radio.Power.AbsIndex);
            radio.Power.Index = -4;
            Assert.Equal(-1, radio.Power.AbsIndex);
            // Mid is in AllChoices but not in the narrowed Choices, so Index is -1 and validation
            // fails.
            radio.Power.SelChoice = "Mid";
            Assert.Equal(-1, radio.Power.Index);
            Assert.False(radio.Power.ValidateConsInternal(radio.Power));

            // A Choices constraint that gives no list leaves nothing to select.
            radio.Power.ConChoices = node => null;
            Assert.Equal(-1, radio.Power.Index);
            Assert.False(radio.Power.ValidateConsInternal(radio.Power));
            // Even with no list from the constraint, setting Index 1 stores AbsIndex 1.
            radio.Power.Index = 1;
            Assert.Equal(1, radio.Power.AbsIndex);
            // Band at 1 selects UHF, which Power's choices do not hold, so Copy fails.
            radio.Band.AbsIndex = 1;
            Assert.False(radio.Power.Copy(radio.Band));
        }

        [Fact]
        public void UndoAndRedoTakeAGroupWithItsValidity()
        {
            Radio radio = new Radio();
            // This is two groups. The first changes Band and Power. The second sets Power to 7,
            // out of range, so Power is the only invalid node.
            radio.Doc.SetModifyFlag();
            radio.Band.AbsIndex = 1;
            radio.Power.AbsIndex = 0;
            radio.Doc.SetModifyFlag();
            radio.Power.AbsIndex = 7;
            Assert.Equal(new INode[] { radio.Power }, radio.Doc.GetInvalidNodeList());

            // Undo restores the value and recomputes validity, so Power is valid again.
            radio.Doc.Undo();
            Assert.Equal(0, radio.Power.AbsIndex);
            Assert.True(radio.Power.Valid);
            // Undoing the first group restores Band to 0 and Power to its loaded 2 in one step.
            radio.Doc.Undo();
            Assert.Equal(0, radio.Band.AbsIndex);
            Assert.Equal(2, radio.Power.AbsIndex);
            Assert.False(radio.Doc.CanUndo());

            // Redo reapplies the first group only. The second group can still be redone.
            radio.Doc.Redo();
            Assert.Equal(1, radio.Band.AbsIndex);
            Assert.Equal(0, radio.Power.AbsIndex);
            Assert.True(radio.Doc.CanRedo());

            // A new edit drops what was undone.
            radio.Doc.SetModifyFlag();
            // A new group after an undo clears the redo history.
            radio.Band.AbsIndex = 0;
            Assert.False(radio.Doc.CanRedo());
        }

        [Fact]
        public void InsertedRecordsUndoAndRedoTheSameRecord()
        {
            Radio radio = new Radio();
            // Each insertion is its own group. Records are named by position, so the third
            // insertion at 1 moves the later record to "2".
            radio.Doc.SetModifyFlag();
            radio.Channels.InsertRecord(0);
            radio.Doc.SetModifyFlag();
            radio.Channels.InsertRecord(0);
            INode first = radio.Channels.GetChild("0");
            radio.Doc.SetModifyFlag();
            radio.Channels.InsertRecord(1);
            INode inserted = radio.Channels.GetChild("1");

            Assert.Equal(3, radio.Channels.Children.Length);
            Assert.Equal("Root.Channels.1.Mode", inserted.GetChild("Mode").FullName);
            // Undo removes the record inserted at 1. The record at 0 is the same object, but the
            // record now named "1" is another object.
            radio.Doc.Undo();
            Assert.Equal(2, radio.Channels.Children.Length);
            Assert.Same(first, radio.Channels.GetChild("0"));
            Assert.NotSame(inserted, radio.Channels.GetChild("1"));
            // Redo puts back the same record object and renames the record after it "2".
            radio.Doc.Redo();
            Assert.Same(inserted, radio.Channels.GetChild("1"));
            Assert.Equal("Root.Channels.2", radio.Channels.Children[2].FullName);
        }

        [Fact]
        public void InvalidNodesAreListedWithRecordFields()
        {
            Radio radio = new Radio();
            radio.Channels.InsertRecord(0);
            IListField mode = (radio.Channels.GetChild("0") as INoneRecSet)["Mode"] as IListField;
            mode.AbsIndex = 9;
            radio.Power.AbsIndex = -1;

            // Power at -1 and the record's Mode at 9 are both listed, in tree order, with their
            // full paths.
            Assert.Equal(new INode[] { radio.Power, mode }, radio.Doc.GetInvalidNodeList());
            Assert.Equal(new string[] { "Root.Basic.Power", "Root.Channels.0.Mode" }, radio.Doc.GetInvalidNodeFullPathList());
        }

        [Fact]
        public void FieldUpdatedListHoldsTheLastGroup()
        {
            Radio radio = new Radio();
            radio.Doc.SetModifyFlag();
            radio.Band.AbsIndex = 1;
            radio.Doc.SetModifyFlag();
            radio.Power.AbsIndex = 0;
            radio.Band.AbsIndex = 0;

            // Only the last group counts. Band is listed first and once, although Power was
            // written first in that group.
            Assert.Equal(new string[] { "Root.Basic.Band", "Root.Basic.Power" }, radio.Doc.GetFieldUpdatedList());
        }

        [Fact]
        public void SuspendedConstraintsNeitherRefreshNorValidate()
        {
            Radio radio = new Radio();
            List<string> calls = new List<string>();
            radio.Doc.AppendLastValidHandler(n => calls.Add("first " + n.Name), radio.Band, AppendOption.Append);
            radio.Doc.AppendLastValidHandler(n => calls.Add("second " + n.Name), radio.Band, AppendOption.Append);
            radio.Doc.AppendLastValidHandler(n => calls.Add("power"), radio.Power, AppendOption.Append);

            // While constraints are suspended, Power's Choices keeps all 3 entries despite Band
            // UHF. Power at 9 is not listed as invalid, and no handler runs.
            radio.Doc.SuspendConstraint();
            radio.Band.AbsIndex = 1;
            radio.Power.AbsIndex = 9;
            Assert.Equal(3, radio.Power.Choices.Length);
            Assert.Empty(radio.Doc.GetInvalidNodeList());
            Assert.Empty(calls);

            // Resuming narrows Choices and marks Power invalid. Band's two handlers then run in
            // the order they were appended, and the handler on the invalid Power does not run.
            radio.Doc.ResumeConstraint();
            Assert.Equal(2, radio.Power.Choices.Length);
            Assert.Equal(new INode[] { radio.Power }, radio.Doc.GetInvalidNodeList());
            Assert.Equal(new string[] { "first Band", "second Band" }, calls);

            calls.Clear();
            // Replace drops Band's earlier handlers. Calling GetInvalidNodeList alone runs the new
            // one.
            radio.Doc.AppendLastValidHandler(n => calls.Add("third"), radio.Band, AppendOption.Replace);
            radio.Doc.GetInvalidNodeList();
            Assert.Equal(new string[] { "third" }, calls);
        }

        [Fact]
        public void CopyTakesTheSelectedChoice()
        {
            Radio radio = new Radio();
            // Same has Band's choices. Other lists UHF, then HF, and starts on HF. Twice holds UHF
            // at two positions.
            DLListField same = new DLListField("Same", "Same", true, true, 0, new string[] { "VHF", "UHF" });
            DLListField other = new DLListField("Other", "Other", true, true, 1, new string[] { "UHF", "HF" });
            DLListField twice = new DLListField("Twice", "Twice", true, true, 0, new string[] { "UHF", "HF", "UHF" });
            radio.Basic.AddChild(same);
            radio.Basic.AddChild(other);
            radio.Basic.AddChild(twice);
            radio.Doc.SetModifyFlag();
            radio.Band.AbsIndex = 1;

            // Copy matches by choice text. UHF lands at index 1 in Same and index 0 in Other.
            // Power's High is not in Other, so that copy fails.
            Assert.True(same.Copy(radio.Band));
            Assert.Equal(1, same.AbsIndex);
            Assert.False(other.Copy(radio.Power));
            Assert.True(other.Copy(radio.Band));
            Assert.Equal("UHF", other.SelChoice);

            // Console.Error is swapped so the logger's line can be read. The finally block puts it
            // back even if the assert throws.
            TextWriter oldError = Console.Error;
            StringWriter error = new StringWriter();
            Console.SetError(error);
            try
            {
                // Two matches for UHF make Copy fail. Twice keeps index 0, and the logger writes
                // the error naming the value.
                Assert.False(twice.Copy(radio.Band));
            }
            finally
            {
                Console.SetError(oldError);
            }
            Assert.Equal(0, twice.AbsIndex);
            Assert.Contains("DL_Logger ERROR Multiple options with this value [UHF]", error.ToString());

            // The copies belong to the same group as the Band change, so one undo restores Same to
            // 0 and Other to HF.
            radio.Doc.Undo();
            Assert.Equal(0, same.AbsIndex);
            Assert.Equal("HF", other.SelChoice);
        }
    }
}
