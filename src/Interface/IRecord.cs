namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// One record of a record set.
    /// </summary>
    public interface IRecord : INode
    {
    }
}
