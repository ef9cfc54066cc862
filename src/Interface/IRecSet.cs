namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A set of records made from one template, named "0", "1", ... by position.
    /// </summary>
    public interface IRecSet : ISet
    {
        void InsertRecord(int location);
    }
}
