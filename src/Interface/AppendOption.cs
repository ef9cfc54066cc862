namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// Append adds a handler to those a node has; Replace puts it in their place.
    /// </summary>
    public enum AppendOption
    {
        Append,
        Replace
    }
}
