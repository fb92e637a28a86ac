namespace SOCUserInterface.Services
{
    /// <summary>
    /// Represents the status type of a license.
    /// </summary>
    public enum LicenseStatusType
    {
        /// <summary>
        /// Indicates an informational status type.
        /// </summary>
        Info,

        /// <summary>
        /// Indicates a warning status type.
        /// </summary>
        Warning,

        /// <summary>
        /// Indicates an error status type.
        /// </summary>
        Error
    }
}
