using System.Collections.Generic;

namespace Pritatro.CommonTool.DL.Interface
{
    /// <summary>
    /// A leaf that holds one value.
    /// </summary>
    public interface IField : INode
    {
        string StrValue { get; }

        /// <summary>
        /// The name of the property that holds the value.
        /// </summary>
        string MainValueProperty { get; }

        IField Make();

        /// <summary>
        /// Takes the value of the other field; false when it cannot.
        /// </summary>
        bool Copy(IField field);

        IDictionary<string, object> ComparablePropertyInfo();
    }
}
