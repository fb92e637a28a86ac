using App.Resources;

namespace VelriVia
{
    /// <summary>
    /// These are the values that ClientError can have as a category.
    /// </summary>
    public enum ErrorCategory : int
    {
        /// <summary>
        /// Unknown error category.
        /// </summary>
        [DescriptionAttribute("Unknown")]
        FLXERRCAT_UNKNOWN = -1,
        /// <summary>
        /// ClientError category "None".
        /// </summary>
        [DescriptionAttribute("None")]
        FLXERRCAT_NONE = 0,
        /// <summary>
        /// ClientError category "Public".
        /// </summary>
        [DescriptionAttribute("Public")]
        FLXERRCAT_PUBLIC = 1,
        /// <summary>
        /// ClientError category "Internal".
        /// </summary>
        [DescriptionAttribute("Internal")]
        FLXERRCAT_INTERNAL = 2,
        /// <summary>
        /// ClientError category "External".
        /// </summary>
        [DescriptionAttribute("External")]
        FLXERRCAT_EXTERNAL = 3,
        /// <summary>
        /// ClientError category "Callout".
        /// </summary>
        [DescriptionAttribute("Callout")]
        FLXERRCAT_CALLOUT = 4
    } ;
}
