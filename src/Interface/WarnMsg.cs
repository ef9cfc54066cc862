namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A warning that a feature recorded about a node.
    /// </summary>
    public class WarnMsg
    {
        public string Feature { get; set; }

        public INode Node { get; set; }

        public string Message { get; set; }
    }
}
