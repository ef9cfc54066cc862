namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A field whose value is one of a list of choices.
    /// </summary>
    public interface IListField : IField
    {
        string[] Choices { get; set; }

        int AbsIndex { get; set; }
    }
}
