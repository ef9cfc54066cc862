/*
 * Builds a small document and exercises it end to end. A Basic set and a Channels record set are
 * built between BeginLoad and EndLoad. The caller then edits in groups, each opened by
 * SetModifyFlag, tries Undo and Redo, and prints what the document reports. It ends by writing
 * field data to standard output and the structure to an XML file, storing and reading back
 * codeplug bytes, and disposing the document.
 */
using System;
using System.IO;
using System.Text;
using Pritatro.CommonTool.DL;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL.Example
{
    /// <summary>
    /// Plays the product's structure code, which builds the tree, and a caller, which edits it.
    /// </summary>
    internal class Program
    {
        private static int Main(string[] args)
        {
            IDLDocument doc = DLDocumentFactory.CreateDLDocument();

            // The structure code builds the tree between BeginLoad and EndLoad.
            doc.BeginLoad();
            DLNoneRecSet basic = new DLNoneRecSet("Basic", "Basic Settings");
            DLListField band = new DLListField("Band", "Band", true, true, 0, new string[] { "VHF", "UHF" });
            DLListField power = new DLListField("Power", "Power", true, true, 2, new string[] { "Low", "Mid", "High" });
            // On UHF the radio offers no Mid power.
            power.ConChoices = node => 0 == band.AbsIndex
                ? new string[] { "Low", "Mid", "High" }
                : new string[] { "Low", "High" };
            basic.AddChild(band);
            basic.AddChild(power);
            doc.Root.AddChild(basic);
            DLRecord template = new DLRecord("Template", "Channel");
            template.AddChild(new DLListField("Mode", "Mode", true, true, 0, new string[] { "Analog", "Digital" }));
            doc.Root.AddChild(new DLRecSet("Channels", "Channels", template));
            doc.EndLoad();
            Console.WriteLine("Loaded; invalid nodes: {0}", doc.InvalidNodesListWhenLoading.Count);

            // The caller edits in groups.
            doc.SetModifyFlag();
            IListField powerField = (doc.Root.SetsCollection["Basic"] as INoneRecSet)["Power"] as IListField;
            // 5 lies past Power's three choices; the invalid list printed next shows what
            // validation made of it.
            powerField.AbsIndex = 5;
            Console.WriteLine("Power set to 5; invalid: {0}", string.Join(", ", doc.GetInvalidNodeFullPathList()));
            doc.Undo();
            Console.WriteLine("Undo: Power = {0}, invalid: {1}", powerField.StrValue, doc.GetInvalidNodeFullPathList().Count);
            doc.Redo();
            Console.WriteLine("Redo: Power AbsIndex = {0}", powerField.AbsIndex);
            // Undoing again leaves Power at its value from before this group, so the Band edit
            // that follows starts from there.
            doc.Undo();

            doc.SetModifyFlag();
            // Index 1 is UHF, so the power logic now yields only Low and High; the next line
            // prints the choices and the Index that Power shows against that two-item list.
            band.AbsIndex = 1;
            Console.WriteLine("Band UHF: Power choices {0}, Index {1}", string.Join("/", powerField.Choices), power.Index);

            // Each insert renumbers the records by position, so the second one is named "1" and is
            // looked up under that name below.
            doc.SetModifyFlag();
            (doc.Root.GetChild("Channels") as IRecSet).InsertRecord(0);
            (doc.Root.GetChild("Channels") as IRecSet).InsertRecord(1);
            Console.WriteLine("Inserted records: {0}", doc.Root.GetChild("Channels").Children.Length);

            doc.SetModifyFlag();
            ((doc.Root.GetChild("Channels").GetChild("1") as INoneRecSet)["Mode"] as IListField).AbsIndex = 1;
            Console.WriteLine("Fields updated: {0}", string.Join(", ", doc.GetFieldUpdatedList()));

            foreach (ModifyInfo info in doc.GetModifyLog())
            {
                Console.WriteLine("Log: {0} {1}", info.Path, info.Operation);
            }

            Console.WriteLine("Data:");
            // StreamWriter buffers, so the Flush below is what gets the lines out before the next
            // Console output.
            StreamWriter sw = new StreamWriter(Console.OpenStandardOutput());
            doc.ExportData(sw);
            sw.Flush();

            // Without an argument, Path.GetTempFileName supplies an empty temporary file to write
            // into.
            string xmlFile = args.Length > 0 ? args[0] : Path.GetTempFileName();
            doc.ExportSturctureToXml(xmlFile, Encoding.UTF8);
            Console.WriteLine("Structure ({0}):", xmlFile);
            Console.WriteLine(File.ReadAllText(xmlFile));

            byte[] data = new byte[] { 1, 2, 3 };
            doc.IOCodePlugData("Header", ref data, true);
            // back starts null and is filled through ref by the call with io false, on the same
            // key the bytes went in under.
            byte[] back = null;
            doc.IOCodePlugData("Header", ref back, false);
            Console.WriteLine("Codeplug data: {0} entry, Header = {1}", doc.IOCodePlugDataCount(), BitConverter.ToString(back));

            doc.Dispose();
            return 0;
        }
    }
}
