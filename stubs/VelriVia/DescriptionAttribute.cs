// Stand-in for the licensing client's (VelriVia) own DescriptionAttribute in App.Resources, which
// is not in the repository: it holds the description text given to the members of the client's
// enums (ErrorCode, MessageStatusCode, SvcErrorID, ...).
using System;

namespace App.Resources
{
    /// <summary>
    /// Holds the description text of an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    internal sealed class DescriptionAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute with its description text.
        /// </summary>
        public DescriptionAttribute(string description)
        {
            this.description = description;
        }

        /// <summary>
        /// The description text.
        /// </summary>
        readonly string description;
    }
}
