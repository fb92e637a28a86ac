using App.Resources;

namespace VelriVia
{
    /// <summary>
    /// This enumeration describes the possible error indications returned in response to an HTTP request
    /// that does not return a license file.
    /// </summary>
    public enum BackOfficeErrorCode : int
    {
        /// <summary>
        /// Binary message is corrupted.
        /// </summary>
        [DescriptionAttribute("Corrupted binary message")]
        ELVAVEL_BOS_ERR_MESSAGE_CORRUPTED = 0,

        /// <summary>
        /// Message type is missing from the binary message,
        /// </summary>
        [DescriptionAttribute("Message type missing from binary message")]
        ELVAVEL_BOS_ERR_MISSING_MESSAGE_TYPE = 1,
    
        /// <summary>
        /// Message type is unexpected.
        /// </summary>
        [DescriptionAttribute("Unexpected message type received")]
        ELVAVEL_BOS_ERR_BAD_MESSAGE_TYPE = 2,

        /// <summary>
        /// Message is missing the transaction ID (that is, the Host ID).
        /// </summary>
        [DescriptionAttribute("Message is missing the transaction ID (host ID)")]
        ELVAVEL_BOS_ERR_MISSING_TRANSACTION_ID = 3,

        /// <summary>
        /// Message is missing vendor name property.
        /// </summary>
        [DescriptionAttribute("Message is missing vendor name property")]
        ELVAVEL_BOS_ERR_MISSING_VENDOR = 4,

        /// <summary>
        /// (No longer used)
        /// </summary>
        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_BOS_ERR_CONVERTING_LICENSE = 5,

        /// <summary>
        /// (No longer used)
        /// </summary>
        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_BOS_ERR_SIGNING_FAILED = 6,

        /// <summary>
        /// Signature didn't pass validation.
        /// </summary>
        [DescriptionAttribute("Signature didn't pass validation.")]
        ELVAVEL_BOS_ERR_SIGNATURE_INVALID = 7,

        /// <summary>
        /// Invalid host ID for sync message.
        /// </summary>
        [DescriptionAttribute("Invalid host ID for sync message")]
        ELVAVEL_BOS_ERR_INVALID_TRANSACTION_ID = 8,

        /// <summary>
        /// (No longer used)
        /// </summary>
        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_BOS_ERR_PROCESSING_FULFILLMENT = 9,

        /// <summary>
        /// Unexpected (src) exception while generating response.
        /// </summary>
        [DescriptionAttribute("Unexpected exception while generating response")]
        ELVAVEL_BOS_ERR_GENERATING_RESPONSE = 10,

        /// <summary>
        /// Unknown digital signature key identity name.
        /// </summary>
        [DescriptionAttribute("Unknown publisher identity name")]
        ELVAVEL_BOS_ERR_UNKNOWN_IDENTITY = 11,

        /// <summary>
        /// Unknown Vendor name.
        /// </summary>
        [DescriptionAttribute("The publisher name in the message is unknown")]
        ELVAVEL_BOS_ERR_UNKNOWN_VENDOR = 12,

        /// <summary>
        /// Attempting to use advanced back-office without FNE-INT.
        /// </summary>
        [DescriptionAttribute("Back-office not licensed for use with FNE client")]
        ELVAVEL_BOS_ERR_BACKOFFICE_LICENSE_UNAVAILABLE = 13,

        /// <summary>
        /// Host type is not known to back-office.
        /// </summary>
        [DescriptionAttribute("Host type is not known to back-office")]
        ELVAVEL_BOS_ERR_UNKNOWN_HOST_TYPE = 14,

        /// <summary>
        /// Host type in the request does not match back-office records for the host.
        /// </summary>
        [DescriptionAttribute("Host type in request does not match back-office records for host")]
        ELVAVEL_BOS_ERR_MISMATCHED_HOST_TYPE = 15,

        /// <summary>
        /// Host ID type in request is not allowed for host type.
        /// </summary>
        [DescriptionAttribute("Host ID type in request is not allowed for host type")]
        ELVAVEL_BOS_ERR_MISMATCHED_ID_TYPE = 16,

        /// <summary>
        /// (No longer used)
        /// </summary>
        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_BOS_ERR_MISMATCHED_VENDOR = 17,

        /// <summary>
        /// Host is on hold, unable to process requests.
        /// </summary>
        [DescriptionAttribute("Host is on hold, unable to process requests")]
        ELVAVEL_BOS_ERR_DEVICE_ON_HOLD = 18,

        /// <summary>
        /// Request mismatched client vs. server.
        /// </summary>
        [DescriptionAttribute("Request mismatched client vs. server")]
        ELVAVEL_BOS_ERR_MISMATCHED_DEVICE_TYPE = 19,

        /// <summary>
        /// Request missing expected UUID.
        /// </summary>
        [DescriptionAttribute("Request missing expected UUID")]
        ELVAVEL_BOS_ERR_MISSING_UUID = 20,

        /// <summary>
        /// Request has mismatched UUID.
        /// </summary>
        [DescriptionAttribute("Request has mismatched UUID")]
        ELVAVEL_BOS_ERR_MISMATCHED_UUID = 21,

        /// <summary>
        /// Host UUID does not match expected UUID for that host ID.
        /// </summary>
        [DescriptionAttribute("Host's UUID does not match expected UUID for that host ID")]
        ELVAVEL_BOS_ERR_MISMATCHED_HOSTID_FOR_UUID = 22,

        /// <summary>
        /// Request has invalid content.
        /// </summary>
        [DescriptionAttribute("Request has invalid content")]
        ELVAVEL_BOS_ERR_BAD_REQUEST = 23,

        /// <summary>
        /// Enterprise ID in request does not match back-office records for host.
        /// </summary>
        [DescriptionAttribute("Enterprise ID in request does not match back-office records for host")]
        ELVAVEL_BOS_ERR_MISMATCHED_ENTERPRISE_ID = 24,

        /// <summary>
        /// Host ID type in request is not supported.
        /// </summary>
        [DescriptionAttribute("Host ID type in request is not supported")]
        ELVAVEL_BOS_ERR_UNSUPPORTED_ID_TYPE = 25,

        /// <summary>
        /// Host cannot switch between buffered and normal capability response.
        /// </summary>
        [DescriptionAttribute("Host cannot switch between buffered and normal capability response")]
        ELVAVEL_BOS_ERR_MISMATCHED_RESPONSE_TYPE = 26,

        /// <summary>
        /// Back-office is not configured to allow virtual hosts.
        /// </summary>
        [DescriptionAttribute("Back-office not configured to allow virtual hosts")]
        ELVAVEL_BOS_ERR_NO_VIRTUAL_HOSTS = 27,

        /// <summary>
        /// Back-office is not licensed for FlexEnabled, but the request is for an elastic host or ELF.
        /// </summary>
        [DescriptionAttribute("Back-office not licensed for FlexNet Embedded support")]
        ELVAVEL_BOS_ERR_NOT_LICENSED = 28,

        /// <summary>
        /// For soft breaking types, the bindingGracePeriodEnd needs to have a future date.
        /// </summary>
        [DescriptionAttribute("SOFT breaking type should have a future date for bindingGracePeriodEnd")]
        ELVAVEL_BOS_ERR_NOT_FUTURE_DATE = 29,

        /// <summary>
        /// Existing server has mismatched backup host ID with incoming request.
        /// </summary>
        [DescriptionAttribute("Existing server has mismatched backup host ID with incoming request")]
        ELVAVEL_BOS_ERR_MISMATCHED_BACKUP_HOST_ID = 30,

        /// <summary>
        /// Backup host ID same as primary.
        /// </summary>
        [DescriptionAttribute("Backup host ID same as primary")]
        ELVAVEL_BOS_ERR_BACKUP_HOST_ID_SAME_AS_PRIMARY = 31,

        /// <summary>
        /// Backup host ID has to be the same ID type as primary.
        /// </summary>
        [DescriptionAttribute("Backup host ID must have same ID type as primary")]
        ELVAVEL_BOS_ERR_BACKUP_HOST_ID_NOT_SAME_TYPE_AS_PRIMARY = 32,

        /// <summary>
        /// Host entity already exists with the same host ID as backup.
        /// </summary>
        [DescriptionAttribute("Host entity already exists with same host ID as backup host")]
        ELVAVEL_BOS_ERR_BACKUP_HOST_ID_ALREADY_IN_USE = 33,

        /// <summary>
        /// Host type in request does not support the request host class.
        /// </summary>
        [DescriptionAttribute("Host type in request does not support the request host class.")]
        ELVAVEL_BOS_ERR_UNSUPPORTED_HOST_TYPE = 34,

        /// <summary>
        /// Creation of the unknown host is not allowed.
        /// </summary>
        [DescriptionAttribute("Creation of this unknown host is not allowed.")]
        ELVAVEL_BOS_ERR_HOST_CREATE_DENIED = 35,

        /// <summary>
        /// Host access is not allowed.
        /// </summary>
        [DescriptionAttribute("Access to this host is not allowed.")]
        ELVAVEL_BOS_ERR_HOST_ACCESS_DENIED = 36,

        /// <summary>
        /// Unable to acquire the lock for processing back office request.
        /// </summary>
        [DescriptionAttribute("Unable to aquire lock for request processing")]
        ELVAVEL_BOS_ERR_LOCK_ACQUISITION_FAILED = 37,

        /// <summary>
        /// Lock is timed out while processing back office request.
        /// </summary>
        [DescriptionAttribute("Lock timed out during request processing")]
        ELVAVEL_BOS_ERR_LOCK_TIMED_OUT = 38,

        /// <summary>
        /// Transation failed while processing back office request.
        /// </summary>
        [DescriptionAttribute("Transaction failed during request processing")]
        ELVAVEL_BOS_ERR_TRANSACTION_FAILED = 39,
    };
}
