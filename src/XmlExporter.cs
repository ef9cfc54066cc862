using System.Text;
using System.Xml;
using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Writes the document's structure as nested XML from the root: one element a node, named by
    /// its class, with its Name and Label. A list field adds a Choice element for each of its
    /// AllChoices, and a record set writes its template, not its records. The file is written in
    /// the encoding given.
    /// </summary>
    internal class XmlExporter
    {
        public void Export(string filename, DLDocument document, Encoding encoding)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = encoding;
            using (XmlWriter writer = XmlWriter.Create(filename, settings))
            {
                this.WriteNode(writer, document.rootNode);
            }
        }

        private void WriteNode(XmlWriter writer, DLNode node)
        {
            writer.WriteStartElement(node.GetType().Name);
            writer.WriteAttributeString("Name", node.Name);
            writer.WriteAttributeString("Label", node.Label);

            DLListField list = node as DLListField;
            if (null != list)
            {
                foreach (string choice in list.AllChoices)
                {
                    writer.WriteElementString("Choice", choice);
                }
            }

            DLRecSet recSet = node as DLRecSet;
            if (null != recSet)
            {
                this.WriteNode(writer, recSet.Template);
            }
            else
            {
                foreach (INode child in node.Children)
                {
                    this.WriteNode(writer, child as DLNode);
                }
            }
            writer.WriteEndElement();
        }
    }
}
