using System;

namespace Pritatro.CommonTool.DL
{
    /// <summary>
    /// Names the property that a constraint logic works out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class ConstraintAttribute : Attribute
    {
        private string name;

        public ConstraintAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return this.name; }
        }
    }
}
