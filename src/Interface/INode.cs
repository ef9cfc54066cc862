namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A named node of the document tree. A leaf has no children.
    /// </summary>
    public interface INode
    {
        string Name { get; }

        /// <summary>
        /// The names from the root down, joined by dots, such as Root.Basic.Power.
        /// </summary>
        string FullName { get; }

        bool Valid { get; }

        INode[] Children { get; }

        /// <summary>
        /// Returns null when no child has that name.
        /// </summary>
        INode GetChild(string name);

        bool IsExistingChild(string name);

        void AddChild(INode child);

        void Accept(Visitor v);
    }
}
