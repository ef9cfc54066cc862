namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// One entry of the modification log: the node's full path and what was done to it.
    /// </summary>
    public class ModifyInfo
    {
        public string Path { get; set; }

        public string Operation { get; set; }
    }
}
