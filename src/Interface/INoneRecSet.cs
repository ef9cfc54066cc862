using System.Collections.Generic;

namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A set whose children are kept by name.
    /// </summary>
    public interface INoneRecSet : ISet
    {
        IDictionary<string, IField> FieldsCollection { get; }

        IDictionary<string, ISet> SetsCollection { get; }

        IField this[string key] { get; }
    }
}
