namespace SOCUserInterface.Services
{
    /// <summary>
    /// The result of a licence operation: whether it succeeded, its status type and its message.
    /// </summary>
    public class LicenseStatus
    {
        /// <summary>
        /// Creates a licence status.
        /// </summary>
        public LicenseStatus(bool isSuccess, LicenseStatusType statusType, string message)
        {
            IsSuccess = isSuccess;
            StatusType = statusType;
            Message = message;
        }

        /// <summary>
        /// True when the operation succeeded.
        /// </summary>
        public bool IsSuccess { get; }

        /// <summary>
        /// Info on success; Error on failure.
        /// </summary>
        public LicenseStatusType StatusType { get; }

        /// <summary>
        /// The message of the result (the licensing client's error text on failure).
        /// </summary>
        public string Message { get; }
    }
}
