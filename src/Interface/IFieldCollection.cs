namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A collection of fields, as the visitors name it.
    /// </summary>
    public interface IFieldCollection : INode
    {
    }
}
