using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL.Tests
{
    /// <summary>
    /// Builds a loaded document as the product's structure code would: Root.Basic holds Band and
    /// Power, whose choices lose Mid when Band is UHF; Root.Channels is a record set of Mode.
    /// </summary>
    internal class Radio
    {
        public IDLDocument Doc = DLDocumentFactory.CreateDLDocument();
        public DLNoneRecSet Basic = new DLNoneRecSet("Basic", "Basic");
        public DLListField Band = new DLListField("Band", "Band", true, true, 0, new string[] { "VHF", "UHF" });
        public DLListField Power = new DLListField("Power", "Power", true, true, 2, new string[] { "Low", "Mid", "High" });
        public DLRecSet Channels;

        public Radio()
        {
            this.Doc.BeginLoad();
            this.Power.ConChoices = node => 0 == this.Band.AbsIndex
                ? new string[] { "Low", "Mid", "High" }
                : new string[] { "Low", "High" };
            this.Basic.AddChild(this.Band);
            this.Basic.AddChild(this.Power);
            this.Doc.Root.AddChild(this.Basic);
            DLRecord template = new DLRecord("Template", "Channel");
            template.AddChild(new DLListField("Mode", "Mode", true, true, 0, new string[] { "Analog", "Digital" }));
            this.Channels = new DLRecSet("Channels", "Channels", template);
            this.Doc.Root.AddChild(this.Channels);
            this.Doc.EndLoad();
        }
    }
}
