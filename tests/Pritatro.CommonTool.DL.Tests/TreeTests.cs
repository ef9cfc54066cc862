/*
 * Tests operations on the whole tree. ExportData writes one line per field as a path followed by
 * "=" and the value. ExportSturctureToXml writes the structure through XmlExporter in the encoding
 * it is given. CreateDefaultAccordintStructure resets every field in one undo group. The tree
 * methods add, find, clone and store back children. Two visitors check the order of traversal:
 * NameVisitor records every node through SameOperation, while RecordVisitor overrides only
 * VisitRecord.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Pritatro.CommonTool.DL.Interface;
using Xunit;

namespace Pritatro.CommonTool.DL.Tests
{
    public class TreeTests
    {
        private class NameVisitor : SameOperationVisitor
        {
            public List<string> Names = new List<string>();

            protected override void SameOperation(INode node)
            {
                this.Names.Add(node.Name);
            }
        }

        private class RecordVisitor : Visitor
        {
            public int Records;

            public override void VisitRecord(IRecord set)
            {
                this.Records++;
            }
        }

        [Fact]
        public void ExportDataWritesEveryField()
        {
            Radio radio = new Radio();
            radio.Channels.InsertRecord(0);
            radio.Channels.InsertRecord(1);
            radio.Band.AbsIndex = 1;
            MemoryStream stream = new MemoryStream();
            StreamWriter sw = new StreamWriter(stream);
            radio.Doc.ExportData(sw);
            sw.Flush();

            // Power shows High, its loaded index 2. Fields come in tree order, with records by
            // position. Replace makes the line ends the same on every platform.
            Assert.Equal("Root.Basic.Band=UHF\nRoot.Basic.Power=High\nRoot.Channels.0.Mode=Analog\nRoot.Channels.1.Mode=Analog\n",
                Encoding.UTF8.GetString(stream.ToArray()).Replace("\r\n", "\n"));
        }

        [Fact]
        public void StructureXmlNestsNodesAndTheTemplate()
        {
            Radio radio = new Radio();
            radio.Channels.InsertRecord(0);
            string file = Path.GetTempFileName();
            radio.Doc.ExportSturctureToXml(file, Encoding.UTF8);
            XElement root = XElement.Load(file);
            radio.Doc.ExportSturctureToXml(file, Encoding.Unicode);
            // The second export, in Encoding.Unicode, must begin with that encoding's two-byte
            // preamble, so the encoding given reaches the file.
            Assert.Equal(Encoding.Unicode.GetPreamble(), File.ReadAllBytes(file).Take(2));
            File.Delete(file);

            Assert.Equal("RootNode", root.Name.LocalName);
            // Power is the second list field under Basic. It lists all three constructor choices
            // as Choice elements.
            XElement power = root.Element("DLNoneRecSet").Elements("DLListField").ElementAt(1);
            Assert.Equal("Power", (string)power.Attribute("Name"));
            Assert.Equal(new string[] { "Low", "Mid", "High" }, power.Elements("Choice").Select(c => c.Value));
            // The record set writes a single child, its template, even though a record was
            // inserted.
            XElement record = root.Element("DLRecSet").Elements().Single();
            Assert.Equal("Template", (string)record.Attribute("Name"));
            Assert.Equal("Channel", (string)record.Attribute("Label"));
        }

        [Fact]
        public void CreateDefaultsResetsEveryFieldInOneUndoStep()
        {
            Radio radio = new Radio();
            radio.Channels.InsertRecord(0);
            IListField mode = (radio.Channels.GetChild("0") as INoneRecSet)["Mode"] as IListField;
            // The first group changes Band, Power and the record's Mode. The second group holds
            // the reset to the constructor's starting indexes, 0, 2 and 0, which one undo reverts.
            radio.Doc.SetModifyFlag();
            radio.Band.AbsIndex = 1;
            radio.Power.AbsIndex = 0;
            mode.AbsIndex = 1;
            radio.Doc.SetModifyFlag();
            radio.Doc.CreateDefaultAccordintStructure();
            Assert.Equal(new int[] { 0, 2, 0 }, new int[] { radio.Band.AbsIndex, radio.Power.AbsIndex, mode.AbsIndex });

            radio.Doc.Undo();
            Assert.Equal(new int[] { 1, 0, 1 }, new int[] { radio.Band.AbsIndex, radio.Power.AbsIndex, mode.AbsIndex });
        }

        [Fact]
        public void TreeAddsLooksUpAndClones()
        {
            Radio radio = new Radio();
            // A second child named Band and any child of a list field are both rejected with
            // DLException.
            Assert.Throws<DLException>(() => radio.Basic.AddChild(new DLListField("Band", "Band", true, true, 0, new string[0])));
            Assert.Throws<DLException>(() => radio.Band.AddChild(new DLNoneRecSet("x", "x")));
            Assert.Same(radio.Basic, radio.Doc.Root.GetChild("Basic"));
            Assert.Null(radio.Doc.Root.GetChild("None"));
            Assert.True(radio.Basic.IsExistingChild("Power"));
            Assert.Same(radio.Power, radio.Basic["Power"]);
            // Root["Basic"] is null although GetChild finds Basic, and Root holds only sets, no
            // fields.
            Assert.Null(radio.Doc.Root["Basic"]);
            Assert.Equal(new string[] { "Band", "Power" }, radio.Basic.FieldsCollection.Keys);
            Assert.Equal(new string[] { "Basic", "Channels" }, radio.Doc.Root.SetsCollection.Keys);
            Assert.Empty(radio.Doc.Root.FieldsCollection);

            // The clone has new field objects. Its paths start at the clone itself, so it has no
            // parent, and a change to the copy leaves the original as it was.
            DLNoneRecSet copy = radio.Basic.Clone() as DLNoneRecSet;
            DLListField copyBand = copy["Band"] as DLListField;
            Assert.NotSame(radio.Band, copyBand);
            Assert.Equal("Basic.Band", copyBand.FullName);
            copyBand.AbsIndex = 1;
            Assert.Equal(0, radio.Band.AbsIndex);

            // Storing back replaces the children of the same name.
            DLNoneRecSet temp = new DLNoneRecSet("Temp", "Temp");
            DLListField band = new DLListField("Band", "Band", true, true, 1, new string[] { "VHF", "UHF" });
            temp.AddChild(band);
            // StorBackTo puts the new Band object in place of the old one and keeps Power. The
            // stored field then takes its new path.
            temp.StorBackTo(radio.Basic);
            Assert.Same(band, radio.Basic["Band"]);
            Assert.Same(radio.Power, radio.Basic["Power"]);
            Assert.Equal("Root.Basic.Band", band.FullName);
        }

        [Fact]
        public void VisitorsSeeChildrenBeforeTheirSet()
        {
            Radio radio = new Radio();
            radio.Channels.InsertRecord(0);
            NameVisitor names = new NameVisitor();
            radio.Doc.Root.Accept(names);
            RecordVisitor records = new RecordVisitor();
            radio.Doc.Root.Accept(records);

            // Children are visited before their set and Root comes last. The record set's template
            // is never visited, so RecordVisitor counts only the inserted record.
            Assert.Equal(new string[] { "Band", "Power", "Basic", "Mode", "0", "Channels", "Root" }, names.Names);
            Assert.Equal(1, records.Records);
        }
    }
}
