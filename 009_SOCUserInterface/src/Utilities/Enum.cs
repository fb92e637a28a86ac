namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Specifies the result status of an analysis operation.
    /// </summary>
        internal enum AnalyzeResultStatus
        {
            /// <summary>
            /// Indicates that the analysis was successful.
            /// </summary>
            AnalyzeSuccess,

            /// <summary>
            /// Indicates that the analysis failed.
            /// </summary>
            AnalyzeFailed,

            /// <summary>
            /// Indicates that the analysis was canceled.
            /// </summary>
            AnalyzeCanceled
        }

    /// <summary>
    /// Specifies the result status of a conversion operation.
    /// </summary>
        internal enum ConversionResultStatus
        {
            /// <summary>
            /// Indicates that the conversion was successful.
            /// </summary>
            ConversionSuccess,

            /// <summary>
            /// Indicates that the conversion failed.
            /// </summary>
            ConversionFailed,

            /// <summary>
            /// Indicates that the conversion was canceled.
            /// </summary>
            ConversionCanceled
        }
}
