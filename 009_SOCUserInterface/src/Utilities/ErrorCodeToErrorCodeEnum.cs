namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// The licensing client's error codes that the offline activation tells apart, under the
    /// names it reads them by.
    /// </summary>
    public enum ErrorCodeToErrorCodeEnum : uint
    {
        /// <summary>
        /// The feature was not found (after an activation response: not served; after a
        /// deactivation response: returned).
        /// </summary>
        ERROR_BAD_VALUE = (uint)VelriVia.ErrorCode.FLXERR_FEATURE_NOT_FOUND,

        /// <summary>
        /// The start date of the feature is in the future.
        /// </summary>
        ERROR_FEATURE_NOT_STARTED = (uint)VelriVia.ErrorCode.FLXERR_FEATURE_NOT_STARTED,

        /// <summary>
        /// The response was processed before or is stale.
        /// </summary>
        ERROR_CAPABILITY_STALE = (uint)VelriVia.ErrorCode.FLXERR_RESPONSE_STALE
    }
}
