namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// The document's root, named Root. Nodes added under it join the document.
    /// </summary>
    internal class RootNode : DLNoneRecSet
    {
        public RootNode(DocumentBase document)
            : base("Root", "Root")
        {
            this.DocumentBase = document;
        }
    }
}
