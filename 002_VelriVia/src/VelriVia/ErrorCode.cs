using App.Resources;

namespace VelriVia
{
    /// <summary>
    /// Error codes that may be returned / set for callout interfaces
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Success
        /// </summary>
        [Description("Success")] FLXERR_SUCCESS = 0,

        /// <summary>
        /// One of the input parameters is bad
        /// </summary>
        [Description("One of the input parameters is bad.")] FLXERR_BAD_PARAM = 0x7000_0001,

        /// <summary>
        /// Provided buffer is not big enough to hold the data
        /// </summary>
        [Description("Provided buffer is not big enough to hold the data.")] FLXERR_BUFFER_SIZE_INSUFFICIENT = 0X7000_0002,

        /// <summary>
        /// The error is unspecified in a failed callout result.
        /// </summary>
        [Description("Callout failed, but didn't set error information.")] FLXERR_CALLOUT_ERROR_DATA_MISSING = 0x7000_0003,

        /// <summary>
        /// Data corruption found
        /// </summary>
        [Description("Data corruption found.")] FLXERR_DATA_CORRUPTED = 0x7000_0004,

        /// <summary>
        /// Provided data is too big
        /// </summary>
        [Description("Provided data exceeds maximum size allowed.")] FLXERR_DATA_EXCEEDS_MAX_SIZE = 0X7000_0005,

        /// <summary>
        /// The size of provided data is incorrect
        /// </summary>
        [Description("The size of provided data is incorrect.")] FLXERR_DATA_INSUFFICIENT = 0x7000_0006,

        /// <summary>
        /// Date information is invalid
        /// </summary>
        [Description("Information for the date is invalid.")] FLXERR_DATE_INVALID = 0x7000_0007,

        /// <summary>
        /// Operation on a read-only dictionary was attempted
        /// </summary>
        [Description("(No longer used.)")] FLXERR_DICTIONARY_READ_ONLY = 0x7000_0008,

        ///<summary>
        /// Feature has expired
        ///</summary>
        [Description("Requested feature has expired.")] FLXERR_FEATURE_EXPIRED = 0x7000_0009,

        /// <summary>
        /// Feature's hostid does not match system's hostid
        /// </summary>
        [Description("Requested feature's hostid does not match system hostid.")] FLXERR_FEATURE_HOST_ID_MISMATCH = 0x7000_000A,

        /// <summary>
        /// Requested feature was not found
        /// </summary>
        [Description("Requested feature was not found.")] FLXERR_FEATURE_NOT_FOUND = 0x7000_000B,

        /// <summary>
        /// Feature license has not started yet
        /// </summary>
        [Description("Start date for the requested feature is in the future.")] FLXERR_FEATURE_NOT_STARTED = 0x7000_000C,

        /// <summary>
        /// Name of the vendor that issued the feature was incorrect
        /// </summary>
        [Description("Feature was issued by a different vendor.")] FLXERR_FEATURE_VENDOR_NAME_INVALID = 0x7000_000D,

        /// <summary>
        /// Feature with the specific version was not found
        /// </summary>
        [Description("Feature with the requested version was not found.")] FLXERR_FEATURE_VERSION_NOT_FOUND = 0x7000_000E,

        /// <summary>
        /// The hostid provided was of incompatible type
        /// </summary>
        [Description("Type of the hostid is currently unsupported.")] FLXERR_HOST_ID_UNSUPPORTED = 0x7000_000F,

        /// <summary>
        /// The version of the identity is not understood
        /// </summary>
        [Description("Version of identity is not supported.")] FLXERR_IDENTITY_UNSUPPORTED_VERSION = 0x7000_0010,

        /// <summary>
        /// A certain item, when added to a collection, must not repeat
        /// </summary>
        [Description("Item already exists in the collection.")] FLXERR_ITEM_ALREADY_EXISTS = 0x7000_0011,

        /// <summary>
        /// Requested item was not found
        /// </summary>
        [Description("Provided item was not found in the collection.")] FLXERR_ITEM_NOT_FOUND = 0x7000_0012,

        /// <summary>
        /// Type of the item did not match what we were expecting
        /// </summary>
        [Description("Item's value has a different type than expected.")] FLXERR_ITEM_TYPE_MISMATCH = 0X7000_0013,

        /// <summary>
        /// The index is out of bounds
        /// </summary>
        [Description("Provided index is out of bounds.")] FLXERR_INDEX_OUT_OF_BOUND = 0x7000_0014,

        /// <summary>
        /// Key already exists
        /// </summary>
        [Description("Key already exists in the collection.")] FLXERR_KEY_ALREADY_EXISTS = 0x7000_0015,

        /// <summary>
        /// Requested key was not found in the collection
        /// </summary>
        [Description("Provided key was not found in the collection.")] FLXERR_KEY_NOT_FOUND = 0x7000_0016,

        /// <summary>
        /// Requested license not found in list of locally available licenses
        /// </summary>
        [Description("License not found in acquired list, possibly already returned.")] FLXERR_LICENSE_NOT_FOUND = 0x7000_0017,

        /// <summary>
        /// A license source is one of: trusted storage, capability response, or short-code
        /// </summary>
        [Description("License source type is invalid for operation.")] FLXERR_LICENSE_SOURCE_TYPE_INVALID = 0x7000_0018,

        /// <summary>
        /// One or more products requested in the request are not found in the store
        /// </summary>
        [Description("(No longer used.)")] FLXERR_PRODUCT_TYPE_INVALID = 0X7000_0019,

        /// <summary>
        /// Response is too old to be accepted
        /// </summary>
        [Description("The allowed time to process response has expired.")] FLXERR_RESPONSE_EXPIRED = 0x7000_001A,

        /// <summary>
        /// Response's hostid does not match system's hostid
        /// </summary>
        [Description("Response does not match system hostid.")] FLXERR_RESPONSE_HOST_ID_MISMATCH = 0x7000_001B,

        /// <summary>
        /// License server had an internal error
        /// </summary>
        [Description("Server was not able to process request correctly.")] FLXERR_RESPONSE_SERVER_ERROR = 0X7000_001C,

        /// <summary>
        /// Response received was out of order
        /// </summary>
        [Description("Response is out of order with previous responses.")] FLXERR_RESPONSE_STALE = 0x7000_001D,

        /// <summary>
        /// Signature didn't match expectations
        /// </summary>
        [Description("Signature didn't pass validation.")] FLXERR_SIGNATURE_INVALID = 0x7000_001E,

        /// <summary>
        /// When specifying signatures the version of what was specified
        /// does not match the version of what we actually received
        /// </summary>
        [Description("Inconsistent signature type used.")] FLXERR_SIGNATURE_TYPE_MISMATCH = 0x7000_001F,

        /// <summary>
        /// When a trial is added to trusted storage the same trial cannot be added again.
        /// </summary>
        [Description("This trial has already been loaded.")] FLXERR_TRIAL_ALREADY_LOADED = 0X7000_0020,

        /// <summary>
        /// When trial duration has expired
        /// </summary>
        [Description("Trial duration has expired.")] FLXERR_TRIAL_EXPIRED = 0x7000_0021,

        /// <summary>
        /// Invalid trial ID was provided
        /// </summary>
        [Description("Trial ID is invalid.")] FLXERR_TRIAL_INVALID_ID = 0x7000_0022,

        /// <summary>
        /// An anchor break was found in trusted storage
        /// </summary>
        [Description("Storage anchor break found.")] FLXERR_TS_ANCHOR_BREAK = 0X7000_0023,

        /// <summary>
        /// A binding break was found in trusted storage
        /// </summary>
        [Description("Storage binding break found.")] FLXERR_TS_BINDING_BREAK = 0x7000_0024,

        /// <summary>
        /// Trusted storage is corrupted in some form
        /// </summary>
        [Description("Trusted storage is corrupted.")] FLXERR_TS_CORRUPTED = 0x7000_0025,

        /// <summary>
        /// Trusted storage is in an inconsistent state
        /// </summary>
        [Description("Trusted storage contains inconsistent data.")] FLXERR_TS_INCONSISTENT_DATA = 0x7000_0026,

        /// <summary>
        /// Trusted storage is an unsupported version
        /// </summary>
        [Description("This version of trusted storage is not supported.")] FLXERR_TS_UNSUPPORTED_VERSION = 0x7000_0027,

        /// <summary>
        /// Storage implementation class provided is not complete
        /// </summary>
        [Description("Storage implementation class provided is not complete.")] FLXERR_STORAGE_CLASS_INCOMPLETE = 0x7000_0028,

        /// <summary>
        /// Vendor keys have expired
        /// </summary>
        [Description("Vendor keys have expired.")] FLXERR_VENDOR_KEYS_EXPIRED = 0x7000_0029,

        /// <summary>
        /// Vendor keys checksum is invalid
        /// </summary>
        [Description("Vendor keys are invalid.")] FLXERR_VENDOR_KEYS_INVALID = 0X7000_002A,

        /// <summary>
        /// Vendor keys do not support this platform
        /// </summary>
        [Description("Vendor keys do not support this platform.")] FLXERR_VENDOR_KEYS_NOT_ENABLED = 0X7000_002B,

        /// <summary>
        /// The current identity has changed and does not match the trusted storage version
        /// </summary>
        [Description("Identity data has changed; unable to decrypt trusted storage or anchor data.")] FLXERR_IDENTITY_MISMATCH = 0X7000_002C,

        /// <summary>
        /// Clock winback detected. Licenses may have expired.
        /// </summary>
        [Description("Clock windback has been detected")] FLXERR_WINDBACK_DETECTED = 0x7000_002D,

        /// <summary>
        /// Clock windback checking is not enabled
        /// </summary>
        [Description("Clock windback is disabled; unable to test if windback has happened.")] FLXERR_WINDBACK_NOT_ENABLED = 0x7000_002E,

        /// <summary>
        /// The version of certain data structure is not supported
        /// </summary>
        [Description("Data version is not supported.")] FLXERR_DATA_UNSUPPORTED_VERSION = 0X7000_002F,

        /// <summary>
        /// Feature has counted licenses. An attempt for concurrent checkout of number of licenses that exceeds the available count was made
        /// </summary>
        [Description("Insufficient count for the requested feature.")] FLXERR_FEATURE_INSUFFICIENT_COUNT = 0X7000_0030,

        /// <summary>
        /// The object cannot be modified because it is being used by another object
        /// </summary>
        [Description("Object cannot be modified because it is being used by another object.")] FLXERR_OBJECT_READ_ONLY = 0X7000_0031,

        /// <summary>
        /// The version string is not in a format understood by the utility
        /// </summary>
        [Description("Version string is invalid.")] FLXERR_VERSION_STRING_INVALID = 0x7000_0032,

        /// <summary>
        /// The signing key with the specified revision is no longer present in the identity data
        /// </summary>
        [Description("A signature signed with a revision of key which was not present in identity data.")] FLXERR_KEY_REVISION_UNAVAILABLE = 0X7000_0033,

        /// <summary>
        /// Feature's server hostid does not match system's hostid
        /// </summary>
        [Description("Requested feature's server hostid does not match system hostid.")] FLXERR_FEATURE_SERVER_HOST_ID_MISMATCH = 0x7000_0034,

        /// <summary>
        /// No server data found in TS
        /// </summary>
        [Description("No server data found in TS. The Client has probably never received a capability response.")] FLXERR_NO_SERVER_DATA_FOUND = 0x7000_0035,

        /// <summary>
        /// TS has the flag to disable regular update from servers
        /// </summary>
        [Description("Regular update from the server is not needed as renew interval is set to 0 by the server.")] FLXERR_NO_SERVER_UPDATE_NEEDED = 0x7000_0036,

        /// <summary>
        /// Feature is node-locked to a device, it cannot be served by a License Server
        /// </summary>
        [Description("Feature is node locked and cannot be served by the server.")] FLXERR_FEATURE_SERVER_NODE_LOCKED = 0x7000_0037,

        /// <summary>
        /// Feature with the same name & version & start date already exists in the set of features served by the server
        /// </summary>
        [Description("Feature is a duplicate on the server and cannot be served.")] FLXERR_FEATURE_SERVER_DUPLICATE = 0x7000_0038,

        /// <summary>
        /// Value's type was incorrect.
        /// </summary>
        [Description("Input type mismatch.")]FLXERR_INPUT_TYPE_MISMATCH = 0x7000_0039,

        /// <summary>
        /// Failed to get a response from any of the servers.
        /// </summary>
        [Description("Failed to get a response from any of the servers.")]FLXERR_NO_SERVER_RESPONDED = 0x7000_003A,

        /// <summary>
        /// None of the new servers sent in configuration server or backup server response are reachable.
        /// </summary>
        [Description("New servers sent by the configuration server are not responding.")]FLXERR_NO_NEW_SERVER_RESPONDED = 0x7000_003B,

        /// <summary>
        /// Required data is missing from capability response
        /// </summary>
        [Description("Required data is missing from capability response.")] FLXERR_CAPABILITY_RESPONSE_DATA_MISSING = 0x7000_003C,

        /// <summary>
        /// Collection of the distribution data is pending and has not synchronized yet.
        /// They are not set to the client.
        /// </summary>
        [Description("Capability response was not available - sync from the back office has not been completed.")] FLXERR_SYNC_FROM_FNO_INCOMPLETE = 0X7000_003D,

        /// <summary>
        /// The identity is not compatible ( Disabled <-> Non-disabled )
        /// </summary>
        [Description("Identity is of different type than expected.")] FLXERR_IDENTITY_TYPE_INCORRECT = 0X7000_003E,

        /// <summary>
        /// The system machine type doesn't match the expected machine type
        /// </summary>
        [Description("System machine type does not match expected machine type.")] FLXERR_MACHINE_TYPE_MISMATCH = 0X7000_003F,

        /// <summary>
        /// The UUID was not found
        /// </summary>
        [Description("Requested unique identifier was not found.")] FLXERR_NO_UUID_FOUND = 0X7000_0040,

        /// <summary>
        /// Callout has set an inappropriate error code value.
        /// </summary>
        [Description("Callout error was set using an inappropriate error code.")] FLXERR_BAD_CALLOUT_ERROR_CODE = 0x7000_0041,

        /// <summary>
        /// Callout has set an inappropriate unit identifier.
        /// </summary>
        [Description("Callout error was set using an inappropriate unit identifier.")] FLXERR_BAD_CALLOUT_UNIT_IDENTIFIER = 0x7000_0042,

        /// <summary>
        /// The version of the tolerance specifier is not supported
        /// </summary>
        [Description("Tolerance specifier version is not supported.")] FLXERR_UNSUPPORTED_TOLERANCE_SPECIFIER_VERSION = 0x7000_0043,

        /// <summary>
        /// The tolerance specifier is not the correct client type
        /// </summary>
        [Description("A non-client tolerance specifier was specified by the client.")] FLXERR_NON_CLIENT_TOLERANCE_SPECIFIER = 0x7000_0044,

        /// <summary>
        /// The tolerance specifier is not formatted correctly
        /// </summary>
        [Description("A badly formed tolerance specifier was encountered.")] FLXERR_BADLY_FORMED_TOLERANCE_SPECIFIER = 0x7000_0045,

        /// <summary>
        /// The tolerance specifier was rejected
        /// </summary>
        [Description("A tolerance specifier was rejected as not valid for this client.")] FLXERR_TOLERANCE_SPECIFIER_REJECTED = 0x7000_0046,

        /// <summary>
        /// A tolerance specifier of unsupported type was encountered
        /// </summary>
        [Description("An unsupported tolerance specifier type was specified.")] FLXERR_UNSUPPORTED_TOLERANCE_SPECIFIER_TYPE = 0x7000_0047,

        /// <summary>
        /// A tolerance specifier ratio specified is invalid
        /// </summary>
        [Description("A bad tolerance specifier ratio was specified.")] FLXERR_BAD_TOLERANCE_SPECIFIER_RATIO = 0x7000_0048,

        /// <summary>
        /// Information message cannot hold both existing and usage-based features case
        /// </summary>
        [Description("Information message can hold either existing or usage-based features, but not both.")] FLXERR_INFORMATION_MESSAGE_USAGE_TYPE_CONFLICT = 0x7000_0049,

        /// <summary>
        /// The Trusted storage hostid did not match the system hostid
        /// </summary>
        [Description("Trusted storage hostid does not match system hostid.")] FLXERR_TS_HOST_ID_MISMATCH = 0X7000_004A,

        /// <summary>
        /// The response UUID did not match the system UUID
        /// </summary>
        [Description("Response UUID does not match system UUID.")] FLXERR_UUID_MISMATCH = 0x7000_004B,

        /// <summary>
        /// Trusted storage was not created yet
        /// </summary>
        [Description("Trusted storage does not exist.")] FLXERR_TS_DOES_NOT_EXIST = 0x7000_004C,

        /// <summary>
        /// Conflict in UUID source
        /// </summary>
        [Description("The UUID in a message can originate from the back office or can be explicitly set, but not both.")] FLXERR_UUID_SOURCE_CONFLICT = 0x7000_004D,

        /// <summary>
        /// Invalid character set was used
        /// </summary>
        [Description("Character set is invalid.")] FLXERR_INVALID_CHARSET = 0X7000_004E,

        /// <summary>
        /// The short code license has expired
        /// </summary>
        [Description("Short code license has expired.")] FLXERR_SHORT_CODE_LICENSE_EXPIRED = 0x7000_004F,

        /// <summary>
        /// Chosen data was not set by the vendor
        /// </summary>
        [Description("Requested publisher data is not set.")] FLXERR_PUBLISHER_DATA_NOT_SET = 0x7000_0050,

        /// <summary>
        /// Expected segment length to compute a checksum is mismatched with actual
        /// </summary>
        [Description("Checksum segment length mismatch.")] FLXERR_CHECKSUM_SEGMENT_LENGTH_MISMATCH = 0x7000_0051,

        /// <summary>
        /// Scheme is not supported
        /// </summary>
        [Description("Short code scheme is not supported.")] FLXERR_SCHEME_NOT_SUPPORTED = 0x7000_0052,

        /// <summary>
        /// Short code failed crc validation
        /// </summary>
        [Description("CRC validation of short code failed.")] FLXERR_BAD_SHORT_CODE_CRC = 0x7000_0053,

        /// <summary>
        /// Request hostid does not match server recorded hostid
        /// </summary>
        [Description("Request hostid does not match hostid recorded by server.")] FLXERR_REQUEST_HOST_ID_MISMATCH = 0x7000_0054,

        /// <summary>
        /// Checksum failed to validate
        /// </summary>
        [Description("Checksum validation failed.")] FLXERR_CHECKSUM_FAILURE = 0x7000_0055,

        /// <summary>
        /// Conflict in hostid source
        /// </summary>
        [Description("The hostid in an info message can originate from trusted storage or can be explicitly set, but not both.")] FLXERR_HOST_ID_SOURCE_CONFLICT = 0x7000_0056,

        /// <summary>
        /// A metered feature cannot be used in the buffer source
        /// </summary>
        [Description("Feature is metered and cannot be used in the buffer license source.")]FLXERR_FEATURE_BUFFER_METERED = 0x7000_0057,

        /// <summary>
        /// Unsupported certificate keyword.
        /// </summary>
        [Description("Unsupported certificate keyword.")] FLXERR_UNSUPPORTED_CERTIFICATE_KEYWORD = 0x7000_0058,

        /// <summary>
        /// Unknown certificate keyword.
        /// </summary>
        [Description("Unknown certificate keyword.")] FLXERR_UNKNOWN_CERTIFICATE_KEYWORD = 0x7000_0059,

        /// <summary>
        /// Fetch dictionary (dic) call can be made for an entire dictionary, or for a specific key; but not both.
        /// </summary>
        [Description("Vendor dictionary can be requested as a whole, or by key; but not both.")] FLXERR_DICTIONARY_SOURCE_CONFLICT = 0x7000_005A,

        /// <summary>
        /// Atempted to fetch collection for specific key in (dic) without setting include vendor dictionary flag in the request.
        /// </summary>
        [Description("Flag to include vendor dictionary has not been set.")] FLXERR_DICTIONARY_NOT_INCLUDED = 0x7000_005B,

        /// <summary>
        /// Attempted to set a conflicting option in a capability request.
        /// </summary>
        [Description("The specified capability request option conflicts with an option previously set.")] FLXERR_CAPABILITY_REQUEST_OPTION_CONFLICT = 0x7000_005C,

        /// <summary>
        /// The count of a feature has exceeded the maximum supported value.
        /// </summary>
        [Description("Feature count exceeds the maximum supported value.")] FLXERR_FEATURE_MAX_COUNT_EXCEEDED = 0x7000_005D,

        /// <summary>
        /// A feature with an overdraft count has been received by the client.
        /// </summary>
        [Description("Features with an overdraft count are not supported on the client.")] FLXERR_FEATURE_OVERDRAFT_NOT_SUPPORTED = 0x7000_005E,

        /// <summary>
        /// A feature with an overdraft count has been served by the server.
        /// </summary>
        [Description("Features with an overdraft count are not supported on the server.")] FLXERR_FEATURE_SERVER_OVERDRAFT_NOT_SUPPORTED = 0x7000_005F,

        /// <summary>
        /// A feature with a metered license model has been served by the server.
        /// </summary>
        [Description("Features with a metered license model are not supported on the server.")] FLXERR_FEATURE_SERVER_METERED_NOT_SUPPORTED = 0x7000_0060,

        /// <summary>
        /// Feature name is already used for declaring a distributable feature license model (concurrent/metered).
        /// </summary>
        [Description("The same feature name cannot be used in both metered and concurrent license model.")] FLXERR_LICENSE_MODEL_CONFLICT = 0x7000_0061,

        /// <summary>
        /// A metered feature was acquired in the non-reusable license mode and cannot be returned. Or, if the 'MeteredLicenseReuse' flag was set in the metered attributes of the return request, this error will be returned when the non-reusable license is returned.
        /// </summary>
        [Description("Acquired feature uses a metered non-reusable license model and cannot be returned.")] FLXERR_METERED_LICENSE_NOT_REUSABLE = 0x7000_0062,

        /// <summary>
        /// If a metered feature is defined more than once, different metered attributes can not be assigned to them.
        /// </summary>
        [Description("Metered features with the same name must have identical metered attributes.")] FLXERR_FEATURE_METERED_ATTRIBUTE_CONFLICT = 0x7000_0063,

        /// <summary>
        /// Indicates the undo interval for the acquired feature has been exceeded.
        /// </summary>
        [Description("Undo interval for the acquired feature has expired.")] FLXERR_METERED_LICENSE_UNDO_INTERVAL_EXPIRED = 0x7000_0064,

        /// <summary>
        /// Indicates the Metered Feature functionality is not enabled.
        /// </summary>
        [Description("Metered functionality is not enabled.")] FLXERR_METERED_FEATURES_NOT_ENABLED = 0x7000_0065,

        /// <summary>
        /// License template ID not found.
        /// </summary>
        [Description("A short-code license matching the specified license template ID cannot be found.")] FLXERR_LICENSE_TEMPLATE_ID_NOT_FOUND = 0x7000_0066,

        /// <summary>
        /// This error is returned if the capability response type is not as expected for the operation.
        /// </summary>
        [Description("Capability response type is invalid for operation.")] FLXERR_CAPABILITY_RESPONSE_TYPE_INVALID = 0x7000_0067,

        /// <summary>
        /// License Source and Response types are incompatible.
        /// </summary>
        [Description("License source type and response type is incompatible.")] FLXERR_LICENSE_SOURCE_RESPONSE_TYPE_INCOMPATIBLE = 0x7000_0068,

        /// <summary>
        /// License source contains different server hostid from response server hostid.
        /// </summary>
        [Description("License source contains a different server hostid from the response server hostid.")] FLXERR_LICENSE_SOURCE_SERVER_HOST_ID_MISMATCH = 0x7000_0069,

        /// <summary>
        /// License source contains different server instance than the capability request or response server instance.
        /// </summary>
        [Description("License source contains a different server instance than the capability request or response server instance.")] FLXERR_LICENSE_SOURCE_SERVER_INSTANCE_MISMATCH = 0x7000_006A,

        /// <summary>
        /// Capability response contains different server instance than the capability request.
        /// </summary>
        [Description("Capability response contains a different server instance than the capability request.")] FLXERR_CAPABILITY_SERVER_INSTANCE_MISMATCH = 0x7000_006B,

        /// <summary>
        /// Capability response received from a server instance and trusted storage already contains data from one of the response server hostids stored in a different instance location.
        /// </summary>
        [Description("Trusted storage already contains data from one of the capability response server hostids stored in a different instance location.")] FLXERR_TS_DUPLICATE_SERVER_HOST_ID = 0x7000_006C,

        /// <summary>
        /// Attempted to set a conflicting option in a information message.
        /// </summary>
        [Description("The specified information message option conflicts with an option previously set.")] FLXERR_INFORMATION_MESSAGE_OPTION_CONFLICT = 0x7000_006D,

        /// <summary>
        /// Capability preview response was received but could not be processed in the existing license source.
        /// </summary>
        [Description("Preview response cannot be processed into the license source.")] FLXERR_PREVIEW_RESPONSE_NOT_PROCESSED = 0x7000_006E,

        /// <summary>
        /// Feature from a preview response was tried to be acquired.
        /// </summary>
        [Description("Feature from a preview response cannot be acquired.")] FLXERR_FEATURE_PREVIEW_NOT_ACQUIRED = 0x7000_006F,

        /// <summary>
        /// License Server does not understand this request type
        /// </summary>
        [Description("Server received a request of unknown type.")] FLXERR_SERVER_REQUEST_TYPE_UNKNOWN = 0x7100_0001,

        /// <summary>
        /// One of the required fields was missing from the request
        /// </summary>
        [Description("Required data is missing from capability request.")] FLXERR_SERVER_CAPABILITY_REQUEST_DATA_MISSING = 0X7100_0002,

        /// <summary>
        /// The name of the vendor does not match what we expect
        /// </summary>
        [Description("Vendor name in capability request does not match server vendor name.")] FLXERR_SERVER_CAPABILITY_REQUEST_VENDOR_NAME_INVALID = 0x7100_0003,

        /// <summary>
        /// No device record for device found
        /// </summary>
        [Description("No server records are found for the device.")] FLXERR_SERVER_DEVICE_RECORD_NOT_FOUND = 0x7100_0004,

        /// <summary>
        /// Signing key not found - possibly due to license server only having client identity?
        /// </summary>
        [Description("Server signing key not found; can be caused by license server using client identity instead of client-server identity, or by corrupted identity data.")] FLXERR_SERVER_SIGNING_KEY_NOT_FOUND = 0x7100_0005,

        /// <summary>
        /// One of the required fields was missing from the information message
        /// </summary>
        [Description("Required data is missing from information message.")] FLXERR_SERVER_INFORMATION_MESSAGE_DATA_MISSING = 0x7100_0006,

        /// <summary>
        /// The type of the request we received from the client was not as expected
        /// </summary>
        [Description("Request type is invalid for operation.")] FLXERR_SERVER_REQUEST_TYPE_INVALID = 0X7100_0007,

        /// <summary>
        /// The name of the vendor does not match what we expect
        /// </summary>
        [Description("Vendor name in information message does not match server vendor name.")] FLXERR_SERVER_INFORMATION_MESSAGE_VENDOR_NAME_INVALID = 0x7100_0008,

        /// <summary>
        /// Requested functionality is only for backup servers
        /// </summary>
        [Description("Server is not a designated backup server.")] FLXERR_SERVER_NOT_BACKUP_SERVER = 0x7100_0009,

        /// <summary>
        /// Maintenance interval is not set
        /// </summary>
        [Description("Server maintenance interval is not set.")] FLXERR_SERVER_MAINTENANCE_INTERVAL_NOT_SET = 0x7100_000A,

        /// <summary>
        /// Maintenance interval was not started
        /// </summary>
        [Description("Server maintenance interval has not been started.")] FLXERR_SERVER_MAINTENANCE_INTERVAL_NOT_STARTED = 0x7100_000B,

        /// <summary>
        /// Maintenance interval has passed
        /// </summary>
        [Description("Server maintenance interval has passed.")] FLXERR_SERVER_MAINTENANCE_INTERVAL_PASSED = 0x7100_000C,

        /// <summary>
        /// Backup server is active fail-over
        /// </summary>
        [Description("Backup server is performing active fail-over support.")] FLXERR_SERVER_IN_ACTIVE_FAIL_OVER = 0x7100_000D,

        /// <summary>
        /// Information message is outdated, one with higher time stamp was received previously
        /// </summary>
        [Description("Information message is out of order with previous messages.")] FLXERR_SERVER_INFORMATION_MESSAGE_STALE = 0x7100_000E,

        /// <summary>
        /// Detailed usage report information was requested but no such information is on the server.
        /// </summary>
        [Description("No detailed usage info.")] FLXERR_SERVER_NO_DETAILED_USAGE_INFORMATION = 0x7100_000F,

        /// <summary>
        /// Hostid that enabled server is not connected
        /// </summary>
        [Description("Hostid that enabled server is not connected.")] FLXERR_SERVER_HOST_ID_NOT_PRESENT = 0x7100_0010,

        /// <summary>
        /// No reservations found, when user requested to view reservations
        /// </summary>
        [Description("No reservations are found for the device.")] FLXERR_SERVER_DEVICE_RESERVATIONS_NOT_FOUND = 0x7100_0011,

        /// <summary>
        /// Device not found when requesting to view devices
        /// </summary>
        [Description("Device is not served any features and does not have any reservations.")] FLXERR_SERVER_DEVICE_NOT_FOUND = 0x7100_0012,

        /// <summary>
        /// One of the required fields was missing from the sync from FNO.
        /// </summary>
        [Description("Required data is missing from the sync related message.")] FLXERR_SERVER_SYNC_MESSAGE_DATA_MISSING = 0x7100_0013,

        /// <summary>
        /// The vendor name in a sync from FNO does not match what we expect.
        /// </summary>
        [Description("Vendor name in sync related message does not match server vendor name.")] FLXERR_SERVER_SYNC_VENDOR_NAME_INVALID = 0x7100_0014,

        /// <summary>
        /// The identity name in a sync from FNO does not match what we expect.
        /// </summary>
        [Description("Identity name in sync related message does not match server identity name.")] FLXERR_SERVER_SYNC_IDENTITY_NAME_INVALID = 0x7100_0015,

        /// <summary>
        /// Target Id in the sync process is the invalid Id.
        /// </summary>
        [Description("Target id in the sync related message is invalid.")] FLXERR_SERVER_SYNC_TARGET_ID_INVALID = 0x7100_0016,

        /// <summary>
        /// Source Id in the sync process is the invalid Id.
        /// </summary>
        [Description("Source id in the sync related message is invalid.")] FLXERR_SERVER_SYNC_SOURCE_ID_INVALID = 0x7100_0017,

        /// <summary>
        /// Time units mismatch in the sync from FNO messages.
        /// </summary>
        [Description("Time units mismatch in the sync related messages.")] FLXERR_SERVER_SYNC_TIME_UNITS_MISMATCH = 0x7100_0018,

        /// <summary>
        /// Feature is not available and cannot be served by the server.
        /// </summary>
        [Description("Desired feature is not available and cannot be served by the server.")]FLXERR_SERVER_FEATURE_NOT_AVAILABLE = 0x7100_0019,

        /// <summary>
        /// Device was dropped from the server.
        /// </summary>
        [Description("Device has been dropped from the server.")] FLXERR_SERVER_DEVICE_RECORD_DROPPED = 0x7100_001A,

        /// <summary>
        /// Device licenses have expired.
        /// </summary>
        [Description("Device licenses have expired.")] FLXERR_SERVER_DEVICE_RECORD_EXPIRED = 0x7100_001B,

        /// <summary>
        /// Device returned all the licenses.
        /// </summary>
        [Description("Device has returned all its licenses.")] FLXERR_SERVER_DEVICE_RECORD_RETURNED = 0x7100_001C,

        /// <summary>
        /// Sync time mismatch in the sync from FNO messages.
        /// </summary>
        [Description("Sync time mismatch in the sync related messages.")] FLXERR_SERVER_SYNC_TIME_MISMATCH = 0x7100_001D,

        /// <summary>
        /// Hostid in information message is invalid.
        /// </summary>
        [Description("Hostid in information message is invalid.")] FLXERR_SERVER_INFORMATION_MESSAGE_HOST_ID_INVALID = 0x7100_001E,

        /// <summary>
        /// Hostid in capability request message is invalid.
        /// </summary>
        [Description("Hostid in capability request message is invalid.")] FLXERR_SERVER_CAPABILITY_REQUEST_HOST_ID_INVALID = 0X7100_001F,

        /// <summary>
        /// This error code is returned when virtual clients are not supported.
        /// </summary>
        [Description("Virtual clients are not supported.")] FLXERR_SERVER_VIRTUAL_CLIENTS_DISALLOWED = 0x7100_0020,

        /// <summary>
        /// The type of use based information message is not expected.
        /// </summary>
        [Description("Unexpected information message type received.")] FLXERR_SERVER_INFORMATION_MESSAGE_TYPE_INVALID = 0x7100_0021,

        /// <summary>
        /// This error code is returned when the server has not been enabled to support usage based information messages.
        /// </summary>
        [Description("Usage based information message support is not enabled.")] FLXERR_SERVER_USAGE_BASED_INFORMATION_MESSAGE_NOT_ENABLED = 0x7100_0022,

        /// <summary>
        /// Offline sync from the FNO cannot be collected.
        /// </summary>
        [Description("Collection of the sync data offline is not supported.")] FLXERR_SERVER_SYNC_TO_FNO_OFFLINE_DISALLOWED = 0x7100_0023,

        /// <summary>
        /// Sync from FNO cannot be performed offline because a sync process with another device is already in progress.
        /// </summary>
        [Description("Offline sync to FNO cannot be performed due to other sync in progress.")] FLXERR_SERVER_SYNC_TO_FNO_OFFLINE_CONFLICT = 0x7100_0024,

        /// <summary>
        /// This error is returned when the message UUID does not match the UUID present in the existing entry for the device in the server.
        /// </summary>
        [Description("The message UUID does not match the device record UUID.")] FLXERR_SERVER_DEVICE_RECORD_UUID_MISMATCH = 0x7100_0025,

        /// <summary>
        /// This error is returned when the message cannot be parsed.
        /// </summary>
        [Description("Unable to parse malformed or incorrectly versioned XML.")] FLXERR_SERVER_XML_PARSE_ERROR = 0x7100_0026,

        /// <summary>
        /// This error is returned when a Julian conversion cannot be successfully completed.
        /// </summary>
        [Description("Error in converting Julian date.")]FLXERR_SERVER_JULIAN_DATE_ERROR = 0x7100_0027,

        /// <summary>
        /// This error is returned when an unsupported request operation is specified.
        /// </summary>
        [Description("An unsupported request operation was specified.")] FLXERR_SERVER_UNSUPPORTED_REQUEST_OPERATION = 0x7100_0028,

        /// <summary>
        /// This error is returned when One-time activation is not supported.
        /// </summary>
        [Description("One-time activations are not supported.")] FLXERR_SERVER_ONE_TIME_ACTIVATION_DISALLOWED = 0x7100_0029,

        /// <summary>
        /// Trusted storage cannot be reset with unsynchronized distribution data.
        /// </summary>
        [Description("Trusted storage cannot be reset with unsynchronized distribution data present.")] FLXERR_SERVER_SYNC_DATA_UNSYNCHRONIZED = 0x7100_002A,

        /// <summary>
        /// This error is returned when served buffer features are returned early.
        /// </summary>
        [Description("Served buffer features cannot be returned early.")]FLXERR_SERVER_EARLY_RETURN_NOT_ALLOWED = 0x7100_002B,

        /// <summary>
        /// This error is returned when mode switching for served buffer. This error code is returned when
        /// trusted storage is changed for served buffer type, or when served buffer is changed on trusted
        /// storage type.
        /// </summary>
        [Description("Client cannot switch from use of served buffer to trusted storage and vice versa.")] FLXERR_SERVER_MODE_SWITCHING_NOT_ALLOWED = 0x7100_002C,

        /// <summary>
        /// Overage detected on the server. Update from the back office could not be processed
        /// because the outstanding license count is greater than the updated count.
        /// </summary>
        [Description("Overage detected on server. Update from back office could not be processed because the outstanding license count is greater than the updated count.")] FLXERR_SERVER_SERVED_BUFFER_OVERAGE_DETECTED = 0x7100_002D,

        /// <summary>
        /// Internal license server error.
        /// </summary>
        [Description("Internal license server error.")] FLXERR_SERVER_INTERNAL_ERROR = 0x7100_002E,

        /// <summary>
        /// Request message from the client has malformed request data.
        /// </summary>
        [Description("Request has invalid content.")] FLXERR_SERVER_BAD_REQUEST = 0x7100_002F,

        /// <summary>
        /// Desired-feature count is invalid.
        /// </summary>
        [Description("Invalid desired-feature count specified.")] FLXERR_SERVER_FEATURE_INVALID_COUNT = 0x7100_0030,

        /// <summary>
        /// Server is running in environment tolerance interval.
        /// </summary>
        [Description("Server is currently running in environment tolerance interval.")] FLXERR_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL = 0x7100_0031,

        /// <summary>
        /// Server environment tolerance interval has expired.
        /// </summary>
        [Description("Server environment tolerance interval has expired.")] FLXERR_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL_EXPIRED = 0x7100_0032,

        /// <summary>
        /// Server is busy updating from back office or processing Reservations.
        /// </summary>
        [Description("Server is busy (e.g. updating license rights from the back office, processing reservations or processing the model definition).")] FLXERR_SERVER_BUSY = 0x7100_0033,

        /// <summary>
        /// Services are not served for this capability request message since this message was not registered.
        /// </summary>
        [Description("Client is not registered on the license server.")] FLXERR_SERVER_NOT_REGISTERED = 0x7100_0034,

        /// <summary>
        /// Served buffer server is not ready.
        /// </summary>
        [Description("No features are available to serve, awaiting capability response from back office.")] FLXERR_SERVER_NOT_READY = 0x7100_0035,

        /// <summary>
        /// Constraint violated
        /// </summary>
        [Description("A constraint error was encountered.")]FLXCOE_CONSTRAINT_FAILURE = 0X7300_0001,

        /// <summary>
        /// Unexpected enumeration value
        /// </summary>
        [Description("Unexpected enumeration value.")]FLXCOE_UNEXPECTED_ENUM_VALUE = 0X7300_0002,

        /// <summary>
        /// Memory allocation failure
        /// </summary>
        [Description("Failed to allocate the requested memory.")]FLXCOE_MEMORY_ALLOCATION = 0X7300_0021,

        /// <summary>
        /// File open API call failed
        /// </summary>
        [Description("Failed file open.")]FLXCOE_FILE_OPEN = 0X7300_0041,

        /// <summary>
        /// File close API call failed
        /// </summary>
        [Description("Failed file close.")]FLXCOE_FILE_CLOSE = 0X7300_0042,

        /// <summary>
        /// File seek API call failed
        /// </summary>
        [Description("Failed file seek.")]FLXCOE_FILE_SEEK = 0X7300_0043,

        /// <summary>
        /// File tell API call failed
        /// </summary>
        [Description("Failed file tell.")]FLXCOE_FILE_TELL = 0X7300_0044,

        /// <summary>
        /// File read API call failed
        /// </summary>
        [Description("Failed file read.")]FLXCOE_FILE_READ = 0X7300_0045,

        /// <summary>
        /// File write API call failed
        /// </summary>
        [Description("Failed file write.")]FLXCOE_FILE_WRITE = 0X7300_0046,

        /// <summary>
        /// File flush API call failed
        /// </summary>
        [Description("Failed file flush.")]FLXCOE_FILE_FLUSH = 0X7300_0047,

        /// <summary>
        /// File size API call failed
        /// </summary>
        [Description("Failed file size.")]FLXCOE_FILE_SIZE = 0X7300_0048,

        /// <summary>
        /// File resize API call failed
        /// </summary>
        [Description("Failed file resize.")]FLXCOE_FILE_RESIZE = 0X7300_0049,

        /// <summary>
        /// File delete API call failed
        /// </summary>
        [Description("Failed file delete.")]FLXCOE_FILE_DELETE = 0X7300_004A,

        /// <summary>
        /// File stat API call failed
        /// </summary>
        [Description("Failed file stat.")]FLXCOE_FILE_STAT = 0X7300_004B,

        /// <summary>
        /// File truncate API call failed
        /// </summary>
        [Description("Failed file truncate.")]FLXCOE_FILE_TRUNCATE = 0X7300_004C,

        /// <summary>
        /// File rename API call failed
        /// </summary>
        [Description("Failed file rename.")]FLXCOE_FILE_RENAME = 0X7300_004D,

        /// <summary>
        /// File attribute API call failed
        /// </summary>
        [Description("Failed file attribute change.")]FLXCOE_FILE_ATTRIBUTE = 0X7300_004E,

        /// <summary>
        /// File sync API call failed
        /// </summary>
        [Description("Failed file sync.")]FLXCOE_FILE_SYNC = 0X7300_004F,

        /// <summary>
        /// Time API call failed
        /// </summary>
        [Description("Call to platform time API failed.")] FLXCOE_TIME_API = 0X7300_0061,

        /// <summary>
        /// Overflow of storable time value limits
        /// </summary>
        [Description("Overflow of storable time value limits occurred.")]FLXCOE_TIME_OVERFLOW = 0X7300_0062,

        /// <summary>
        /// No clock support
        /// </summary>
        [Description("Attempt to use clock functionality on system without clock.")]FLXCOE_NO_CLOCK_SUPPORT = 0X7300_0063,

        /// <summary>
        /// Path generation failed
        /// </summary>
        [Description("Call to path generation failed.")] FLXCOE_PATH_GENERATE = 0X7300_0071,

        /// <summary>
        /// Network API call failed
        /// </summary>
        [Description("Call to platform network API failed.")]FLXCOE_NETWORK_API = 0X7300_0090,

        /// <summary>
        /// Device IO failure
        /// </summary>
        [Description("Device IO failure.")]FLXCOE_DEVICE_IO = 0X7300_0091,

        /// <summary>
        /// Device not present
        /// </summary>
        [Description("Device not present.")]FLXCOE_DEVICE_NOT_PRESENT = 0X7300_0092,

        /// <summary>
        /// Device not supported
        /// </summary>
        [Description("Device not supported.")]FLXCOE_DEVICE_NOT_SUPPORTED = 0X7300_0093,

        /// <summary>
        /// Script returned error
        /// </summary>
        [Description("Script condition error.")]FLXCOE_SCRIPT_ERROR = 0X7300_00A0,

        /// <summary>
        /// Failed to execute file
        /// </summary>
        [Description("File execution error.")]FLXCOE_EXECUTE_ERROR = 0X7300_00A1,

        /// <summary>
        /// External crypto create failed
        /// </summary>
        [Description("External crypto create error.")]FLXCOE_CRYPTO_CREATE_ERROR = 0X7300_00C0,

        /// <summary>
        /// External crypto cipher operation failed
        /// </summary>
        [Description("External crypto cipher error.")]FLXCOE_CRYPTO_CIPHER_ERROR = 0X7300_00C1,

        /// <summary>
        /// External crypto message digest operation failed
        /// </summary>
        [Description("External message digest error.")]FLXCOE_CRYPTO_DIGEST_ERROR = 0X7300_00C2,

        /// <summary>
        /// External crypto hmac operation failed
        /// </summary>
        [Description("External hmac error.")]FLXCOE_CRYPTO_HMAC_ERROR = 0X7300_00C3,

        /// <summary>
        /// External crypto signing operation failed
        /// </summary>
        [Description("External signing error.")]FLXCOE_CRYPTO_SIGNING_ERROR = 0X7300_00C4,

        /// <summary>
        /// External crypto random operation failed
        /// </summary>
        [Description("External random number generator error.")]FLXCOE_CRYPTO_RANDOM_ERROR = 0X7300_00C5,

        /// <summary>
        /// External crypto state operation failed
        /// </summary>
        [Description("External crypto state error.")]FLXCOE_CRYPTO_STATE_ERROR = 0X7300_00C6,

        /// <summary>
        /// External crypto operation requires block aligned data
        /// </summary>
        [Description("External crypto data not block aligned.")]FLXCOE_CRYPTO_DATA_ALIGNMENT_ERROR = 0X7300_00C7,

        /// <summary>
        /// Should not have called this. Data may be missing.
        /// </summary>
        [Description("Unknown")] FLXERR_UNKNOWN = 0x7FFF_FFFF
    }
}
