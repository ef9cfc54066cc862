using Pritatro.CommonTool.DL.Interface;

namespace Pritatro.CommonTool.DL
{
    public class DLDocumentFactory
    {
        /// <summary>
        /// Constructs a dl document object and returns its interface reference
        /// </summary>
        /// <returns>Interface reference</returns>
        public static IDLDocument CreateDLDocument()
        {
            // Every call gives a new, separate document.
            return new DLDocument();
        }
    }
}
