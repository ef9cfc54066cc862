namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A node that holds other nodes.
    /// </summary>
    public interface ISet : INode
    {
    }
}
