namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Specifies the application environment.
    /// </summary>
    public enum AppEnvironment
    {
        /// <summary>
        /// Development environment.
        /// </summary>
        DEV = 1,

        /// <summary>
        /// Quality assurance environment.
        /// </summary>
        QA,

        /// <summary>
        /// User acceptance testing environment.
        /// </summary>
        UAT,

        /// <summary>
        /// Pre-production environment.
        /// </summary>
        PRE_PROD,

        /// <summary>
        /// Production environment.
        /// </summary>
        PROD
    }
}
