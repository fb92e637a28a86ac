namespace SOCUserInterface.License
{
    /// <summary>
    /// Specifies the type of a message dialog.
    /// </summary>
    public enum MessageDialogType
    {
        /// <summary>
        /// Informational dialog.
        /// </summary>
        Info = 0,

        /// <summary>
        /// Error dialog.
        /// </summary>
        Error = 1
    }
}
