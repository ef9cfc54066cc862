using System;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Thrown when the tree is built wrongly, such as a child added twice under one name.
    /// </summary>
    public class DLException : Exception
    {
        public DLException(string message)
            : base(message)
        {
        }
    }
}
