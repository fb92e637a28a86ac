/*
 * Names the numeric status codes a FlexNet Operations server can return, each paired with readable
 * text through a DescriptionAttribute. Many codes have a second name (ACTIVATION_ID and RIGHTS_ID,
 * HOST and DEVICE) bound to the same number, so the enum has more names than distinct values. A
 * value converted back to a name may come out as either one. Each number is written out explicitly
 * and matches the server's code, so a member's number must stay fixed when entries are added or
 * moved.
 */
using App.Resources;

namespace VelriVia
{
	/// <summary>
	/// These are status code values for the FNO server responses in particular.
	/// They will be captured in IStatusInformation objects if returned from a server.
	/// </summary>
	public enum MessageStatusCode
	{
		/// <summary>
		/// Zero is both the first entry and default(MessageStatusCode), so an unset field or a new
		/// array element reads as this member.
		/// </summary>
		[DescriptionAttribute("Unknown message status")]
		ELVAVEL_MS_CODE_UNKNOWN = 0,

        /// <summary>
        /// Value 1. The RIGHTS_ID name below is assigned from this member rather than from a
        /// literal, so the two stay equal if this number is ever edited.
        /// </summary>
        [DescriptionAttribute("Specified activation ID is invalid")]
        ELVAVEL_MS_CODE_ACTIVATION_ID_INVALID = 1,

        /// <summary>
        /// An alias equal to 1. A switch cannot list both this and ACTIVATION_ID_INVALID as case
        /// labels, because C# rejects duplicate case values.
        /// </summary>
        [DescriptionAttribute("Specified activation ID is invalid")]
        ELVAVEL_MS_CODE_RIGHTS_ID_INVALID = ELVAVEL_MS_CODE_ACTIVATION_ID_INVALID,

		/// <summary>
		/// Value 2, shared with the RIGHTS_ID alias that follows. Enum.GetValues returns one entry
		/// per name, so iterating the members yields 2 twice.
		/// </summary>
		[DescriptionAttribute("Specified activation ID has no available copies")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_UNAVAILABLE = 2,

        [DescriptionAttribute("Specified activation ID has no available copies")]
        ELVAVEL_MS_CODE_RIGHTS_ID_UNAVAILABLE = ELVAVEL_MS_CODE_ACTIVATION_ID_UNAVAILABLE,

		/// <summary>
		/// Value 3. Its description says unknown while the DEVICE alias below says invalid, so the
		/// text produced for code 3 depends on which of the two names a value-to-name lookup
		/// resolves to.
		/// </summary>
		[DescriptionAttribute("The host ID is unknown")]
        ELVAVEL_MS_CODE_HOST_ID_INVALID = 3,

        /// <summary>
        /// Equal to HOST_ID_INVALID. Enum.Parse and Enum.IsDefined accept this name, but a runtime
        /// value of 3 cannot record which of the two names was used.
        /// </summary>
        [DescriptionAttribute("The host ID is invalid")]
        ELVAVEL_MS_CODE_DEVICE_ID_INVALID = ELVAVEL_MS_CODE_HOST_ID_INVALID,

		/// <summary>
		/// Value 4. Comparing a received code against either this name or the DEVICE name below
		/// succeeds for the same server code.
		/// </summary>
		[DescriptionAttribute("The host ID is marked as obsolete")]
        ELVAVEL_MS_CODE_HOST_OBSOLETE = 4,

        [DescriptionAttribute("The host ID is marked as obsolete")]
        ELVAVEL_MS_CODE_DEVICE_OBSOLETE = ELVAVEL_MS_CODE_HOST_OBSOLETE,

		/// <summary>
		/// Value 5. Like the other ACTIVATION_ID codes, it has a RIGHTS_ID twin with identical
		/// text, so either name yields the same description.
		/// </summary>
		[DescriptionAttribute("The activation ID was denied")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_DENIED = 5,

        [DescriptionAttribute("The activation ID was denied")]
        ELVAVEL_MS_CODE_RIGHTS_ID_DENIED = ELVAVEL_MS_CODE_ACTIVATION_ID_DENIED,

		[DescriptionAttribute("The activation ID has expired")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_EXPIRED = 6,

        [DescriptionAttribute("The activation ID has expired")]
        ELVAVEL_MS_CODE_RIGHTS_ID_EXPIRED = ELVAVEL_MS_CODE_ACTIVATION_ID_EXPIRED,

        /// <summary>
        /// Codes 7 through 12 have one name each and no alias, so each of them converts back to a
        /// single, predictable name.
        /// </summary>
        [DescriptionAttribute("Insufficient feature count available")]
        ELVAVEL_MS_CODE_FEATURE_COUNT_INSUFFICIENT = 7,

        [DescriptionAttribute("Clock windback detected")]
        ELVAVEL_MS_CODE_FEATURE_WINDBACK_DETECTED = 8,

        [DescriptionAttribute("Server host ID does not match")]
        ELVAVEL_MS_CODE_FEATURE_SERVER_HOST_ID_MISMATCH = 9,

        [DescriptionAttribute("Feature start date is in the future")]
        ELVAVEL_MS_CODE_FEATURE_NOT_STARTED = 10,

        [DescriptionAttribute("Feature has expired")]
        ELVAVEL_MS_CODE_FEATURE_EXPIRED = 11,

        [DescriptionAttribute("Matching feature version was not found")]
        ELVAVEL_MS_CODE_FEATURE_VERSION_NOT_FOUND = 12,

		/// <summary>
		/// Codes 13 and 14 both concern copy counts and each has a RIGHTS_ID alias. Code 13 is a
		/// count that is invalid, and code 14 is a count above the copies available.
		/// </summary>
		[DescriptionAttribute("Invalid activation ID copies")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_COUNT_INVALID = 13,

        [DescriptionAttribute("Invalid activation ID copies")]
        ELVAVEL_MS_CODE_RIGHTS_ID_COUNT_INVALID = ELVAVEL_MS_CODE_ACTIVATION_ID_COUNT_INVALID,

		[DescriptionAttribute("Activation ID copies exceeds available copies")]
        ELVAVEL_MS_CODE_ACTIVATION_ID_COUNT_EXCEEDED = 14,

        [DescriptionAttribute("Activation ID copies exceeds available copies")]
        ELVAVEL_MS_CODE_RIGHTS_ID_COUNT_EXCEEDED = ELVAVEL_MS_CODE_ACTIVATION_ID_COUNT_EXCEEDED,

        /// <summary>
        /// Codes 15 through 18 have single names.
        /// </summary>
        [DescriptionAttribute("Feature is not available")]
        ELVAVEL_MS_CODE_FEATURE_NOT_AVAILABLE = 15,

        [DescriptionAttribute("Node-locked features cannot be served")]
        ELVAVEL_MS_CODE_SERVED_FEATURE_NODE_LOCKED = 16,

        [DescriptionAttribute("Duplicate feature")]
        ELVAVEL_MS_CODE_SERVED_FEATURE_DUPLICATE = 17,

        [DescriptionAttribute("Backup server's maintenance interval has expired")]
        ELVAVEL_MS_CODE_SERVER_MAINTENANCE_INTERVAL_PASSED = 18,

		/// <summary>
		/// Value 19 pairs the ACTIVATION_ID and RIGHTS_ID names, and 20 below pairs HOST and
		/// DEVICE, in the same aliasing pattern as the earlier codes.
		/// </summary>
		[DescriptionAttribute("Activation ID/Host owner mismatch")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_MISMATCH = 19,

        [DescriptionAttribute("Activation ID/Host owner mismatch")]
        ELVAVEL_MS_CODE_RIGHTS_ID_MISMATCH = ELVAVEL_MS_CODE_ACTIVATION_ID_MISMATCH,

		[DescriptionAttribute("Host create failed")]
        ELVAVEL_MS_CODE_HOST_CREATE_FAILED = 20,

        [DescriptionAttribute("Host create failed")]
        ELVAVEL_MS_CODE_DEVICE_CREATE_FAILED = ELVAVEL_MS_CODE_HOST_CREATE_FAILED,

        /// <summary>
        /// Codes 21 and 22 are separate codes: 21 is a custom attribute that is present but
        /// invalid, and 22 is one that is required but absent.
        /// </summary>
        [DescriptionAttribute("Invalid custom attribute")]
        ELVAVEL_MS_CODE_CUSTOM_ATTRIBUTE_INVALID = 21,

        [DescriptionAttribute("Custom attribute required")]
        ELVAVEL_MS_CODE_CUSTOM_ATTRIBUTE_REQUIRED = 22,

		[DescriptionAttribute("Activation ID not permitted")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_NOT_PERMITTED = 23,
		
		[DescriptionAttribute("Activation ID not permitted")]
		ELVAVEL_MS_CODE_RIGHTS_ID_NOT_PERMITTED = ELVAVEL_MS_CODE_ACTIVATION_ID_NOT_PERMITTED,

		/// <summary>
		/// Codes 24 through 34 mix entries described as no longer used with live ones. Because
		/// every value is written out, deleting an entry would not renumber its neighbours, but it
		/// would leave that number without a name, and ToString would then print the bare integer.
		/// </summary>
		[DescriptionAttribute("(No longer used)")]
		ELVAVEL_MS_CODE_SYNC_CLIENT_IS_SERVER = 24,

        /// <summary>
        /// Codes 25 and 26 each have a HOST spelling and a DEVICE spelling sharing one number.
        /// </summary>
        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_HOST_TYPE_MISMATCH = 25,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_DEVICE_TYPE_MISMATCH = ELVAVEL_MS_CODE_SYNC_HOST_TYPE_MISMATCH,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_HOST_ID_TYPE_MISMATCH = 26,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_DEVICE_ID_TYPE_MISMATCH = ELVAVEL_MS_CODE_SYNC_HOST_ID_TYPE_MISMATCH,

        [DescriptionAttribute("Mismatched or out of order time stamp in sync message")]
        ELVAVEL_MS_CODE_SYNC_TIME_MISMATCH = 27,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_FEATURE_ID_INVALID = 28,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_HOST_TYPE_INVALID = 29,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_HOST_UPDATE_FAILED = 30,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_DEVICE_UPDATE_FAILED = ELVAVEL_MS_CODE_HOST_UPDATE_FAILED,

        /// <summary>
        /// Codes 31 and 33 separate two cases: a sync message from a host that is not a server, and
        /// a sync message sent by a backup server.
        /// </summary>
        [DescriptionAttribute("Server sync message from non-server host")]
        ELVAVEL_MS_CODE_SYNC_NOT_SERVER = 31,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_SYNC_FEATURE_MISMATCH = 32,

        [DescriptionAttribute("Server sync message from backup server host")]
        ELVAVEL_MS_CODE_SYNC_BACKUP_SERVER = 33,

        [DescriptionAttribute("Unexpected time units in sync message")]
        ELVAVEL_MS_CODE_SYNC_TIME_UNITS_MISMATCH = 34,

		[DescriptionAttribute("Virtual clients are not supported")]
		ELVAVEL_MS_CODE_VIRTUAL_CLIENTS_NOT_SUPPORTED = 35,

		/// <summary>
		/// Value 36 carries three names: this one, RIGHTS_ID_NO_DECREASE and
		/// RIGHTS_ID_DECREASE_METERED. All three have the same description, so no lookup can tell
		/// them apart.
		/// </summary>
		[DescriptionAttribute("The activation ID specified cannot have its copies reduced")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_NO_DECREASE = 36,

		[DescriptionAttribute("The activation ID specified cannot have its copies reduced")]
		ELVAVEL_MS_CODE_RIGHTS_ID_NO_DECREASE = ELVAVEL_MS_CODE_ACTIVATION_ID_NO_DECREASE,

		/// <summary>
		/// This is the second alias of 36. A comparison against this name also matches plain
		/// no-decrease responses, because the values are identical.
		/// </summary>
		[DescriptionAttribute("The activation ID specified cannot have its copies reduced")]
		ELVAVEL_MS_CODE_RIGHTS_ID_DECREASE_METERED = ELVAVEL_MS_CODE_ACTIVATION_ID_NO_DECREASE,

		/// <summary>
		/// From 37 onward most codes have a single name. The aliased exceptions are 51, 60 and 61.
		/// </summary>
		[DescriptionAttribute("Server cannot process this type of message")]
		ELVAVEL_MS_CODE_MESSAGE_TYPE_NOT_SUPPORTED = 37,

		[DescriptionAttribute("Required fields are missing from the capability request")]
		ELVAVEL_MS_CODE_REQUEST_DATA_MISSING = 38,

		[DescriptionAttribute("Message cannot be processed due to mismatched identity")]
		ELVAVEL_MS_CODE_PUBLISHER_IDENTITY_MISMATCH = 39,

		[DescriptionAttribute("Server cannot process capability request from this type of client")]
		ELVAVEL_MS_CODE_CLIENT_APPLICATION_TYPE_NOT_SUPPORTED = 40,

		[DescriptionAttribute("Server does not support clients that require capability responses")]
		ELVAVEL_MS_CODE_LICENSE_RESPONSE_NOT_SUPPORTED = 41,

		[DescriptionAttribute("The required correlation ID for this application type is missing from the capability request")]
		ELVAVEL_MS_CODE_CORRELATION_ID_MISSING = 42,

		[DescriptionAttribute("Desired features in capability request contain both positive and negative counts")]
		ELVAVEL_MS_CODE_FEATURE_DATA_INVALID = 43,

		[DescriptionAttribute("Server records do not match return data in the capability request")]
		ELVAVEL_MS_CODE_RETURN_DATA_INVALID = 44,

		[DescriptionAttribute("Feature is not available for return")]
		ELVAVEL_MS_CODE_RETURN_FEATURE_NOT_AVAILABLE = 45,

		[DescriptionAttribute("The requested version of the feature is not available for return")]
		ELVAVEL_MS_CODE_RETURN_FEATURE_VERSION_NOT_FOUND = 46,

		[DescriptionAttribute("Feature cannot be returned because it has expired")]
		ELVAVEL_MS_CODE_RETURN_FEATURE_EXPIRED = 47,

		[DescriptionAttribute("Feature cannot be returned because its start date is in the future")]
		ELVAVEL_MS_CODE_RETURN_FEATURE_NOT_STARTED = 48,

		[DescriptionAttribute("The allowed undo interval has passed or the correlation ID is incorrect")]
		ELVAVEL_MS_CODE_UNDO_INTERVAL_EXPIRED = 49,

		[DescriptionAttribute("Server cannot grant the return of the feature due to an insufficient count")]
		ELVAVEL_MS_CODE_RETURN_FEATURE_COUNT_INSUFFICIENT = 50,

		/// <summary>
		/// Value 51. BAD_REQUEST_PARAMETER below has the same number, so a parameter problem and a
		/// general bad request cannot be told apart by code.
		/// </summary>
		[DescriptionAttribute("Unable to process request")]
		ELVAVEL_MS_CODE_BAD_REQUEST = 51,

		[DescriptionAttribute("Unable to process request")]
		ELVAVEL_MS_CODE_BAD_REQUEST_PARAMETER = ELVAVEL_MS_CODE_BAD_REQUEST,

		[DescriptionAttribute("Feature cannot be returned because it is not marked as reusable")]
		ELVAVEL_MS_CODE_RETURN_FEATURE_NOT_REUSABLE = 52,

		[DescriptionAttribute("Server does not support features with an overdraft count")]
		ELVAVEL_MS_CODE_FEATURE_OVERDRAFT_NOT_SUPPORTED = 53,

		[DescriptionAttribute("Server does not support features with a metered license model")]
		ELVAVEL_MS_CODE_FEATURE_METERED_NOT_SUPPORTED = 54,

		[DescriptionAttribute("Requesting host is not registered on the license server")]
		ELVAVEL_MS_CODE_NOT_REGISTERED_ON_SERVER = 55,

		[DescriptionAttribute("Served buffer features cannot be returned early.")]
		ELVAVEL_MS_CODE_EARLY_RETURN_NOT_ALLOWED = 56,

		[DescriptionAttribute("Client cannot switch from use of served buffer to trusted storage and vice versa.")]
		ELVAVEL_MS_CODE_MODE_SWITCHING_NOT_ALLOWED = 57,

		[DescriptionAttribute("Capability response rejected as it would cause overage and overage control is enabled.")]
		ELVAVEL_MS_CODE_CAP_RESPONSE_REJECTED_FOR_OVERAGE = 58,

		[DescriptionAttribute("The host ID is marked as returned")]
		ELVAVEL_MS_CODE_HOST_RETURNED = 59,

		/// <summary>
		/// Value 60, with a RIGHTS_ID twin that shares its description.
		/// </summary>
		[DescriptionAttribute("Total activation ID copies requested exceeds entitled copies")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_OVER_COMMITTED = 60,
	    
		[DescriptionAttribute("Total activation ID copies requested exceeds entitled copies")]
		ELVAVEL_MS_CODE_RIGHTS_ID_OVER_COMMITTED = ELVAVEL_MS_CODE_ACTIVATION_ID_OVER_COMMITTED,
		
		/// <summary>
		/// Value 61 is the increase counterpart of 36 and is also aliased under a RIGHTS_ID name.
		/// Unlike 36, it has one alias rather than two.
		/// </summary>
		[DescriptionAttribute("The activation ID specified cannot have its copies increased")]
		ELVAVEL_MS_CODE_ACTIVATION_ID_NO_INCREASE = 61,

		[DescriptionAttribute("The activation ID specified cannot have its copies increased")]
		ELVAVEL_MS_CODE_RIGHTS_ID_NO_INCREASE = ELVAVEL_MS_CODE_ACTIVATION_ID_NO_INCREASE,

		[DescriptionAttribute("License Expiration Date not found for the specified activation ID")]
		ELVAVEL_MS_CODE_MISSING_FEATURE_EXPIRATION = 62,

		/// <summary>
		/// Code 63 reports that the server is running inside its environment tolerance interval,
		/// and 64 reports that the interval has expired.
		/// </summary>
		[DescriptionAttribute("Server is currently running in environment tolerance interval")]
		ELVAVEL_MS_CODE_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL = 63,

		[DescriptionAttribute("Server's environment tolerance interval has expired")]
		ELVAVEL_MS_CODE_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL_EXPIRED = 64,
		
		[DescriptionAttribute("Features with a metered license model are not supported in buffer licenses")]
		ELVAVEL_MS_CODE_FEATURE_METERED_TS_ONLY = 65,

		[DescriptionAttribute("Server is currently busy processing reservations (currently unused)")]
		ELVAVEL_MS_CODE_SERVER_BUSY_PROCESSING_RESERVATIONS = 66,

		[DescriptionAttribute("Feature is not available due to a server checkout filter rejection")]
		ELVAVEL_MS_CODE_FEATURE_REJECTED_BY_CHECKOUT_FILTER = 67,

		[DescriptionAttribute("Capability request rejected due to trust break")]
		ELVAVEL_MS_CODE_REQUEST_REJECTED_TRUST_BREAK = 68,

		[DescriptionAttribute("The back-office rejected the sync message because it contains invalid feature ids")]
		ELVAVEL_MS_CODE_INVALID_FEATURE_ID = 69,

		[DescriptionAttribute("Binding break detected.")]
		ELVAVEL_MS_CODE_SERVER_BINDING_BREAK_DETECTED = 70,

		[DescriptionAttribute("Server's grace period has expired.")]
		ELVAVEL_MS_CODE_SERVER_BINDING_GRACE_PERIOD_EXPIRED = 71,

        [DescriptionAttribute("(No longer used)")]
        ELVAVEL_MS_CODE_CLONE_SUSPECT = 72,

        [DescriptionAttribute("Not licensed.")]
        ELVAVEL_MS_CODE_NOT_LICENSED = 73,

        [DescriptionAttribute("The expiration date override on add-on was ignored")]
        ELVAVEL_MS_CODE_ADDON_EXPIRATION_IGNORED = 74,

        [DescriptionAttribute("The Requestor ID is invalid")]
        ELVAVEL_MS_CODE_REQUESTOR_ID_INVALID = 75,

        /// <summary>
        /// Code 76 is a partial grant rather than a refusal: only some of the requested copies were
        /// fulfilled.
        /// </summary>
        [DescriptionAttribute("The activation ID copies requested were only partially fulfilled")]
        ELVAVEL_MS_CODE_ACTIVATION_ID_PARTIAL_FULFILL = 76,

        [DescriptionAttribute("The decremented feature count is greater than the client's current count")]
        ELVAVEL_MS_CODE_DECREMENTED_COUNT_GREATER_THAN_CURRENT = 77,

        [DescriptionAttribute("The client has no available count for the feature")]
        ELVAVEL_MS_CODE_FEATURE_TO_DECREMENT_NOT_FOUND = 78,

        [DescriptionAttribute("The number of buffer license copies can increase, not decrease")]
        ELVAVEL_MS_CODE_INCREASE_ONLY_BUFFER_LICENSE = 79,

        [DescriptionAttribute("Features are not available due to a rule rejection")]
        ELVAVEL_MS_CODE_REQUEST_REJECTED_BY_RULE = 80,

        [DescriptionAttribute("Features are not available due to rule rejection MAX")]
        ELVAVEL_MS_CODE_REQUEST_REJECTED_BY_RULE_MAX = 81,

        /// <summary>
        /// Value 82 is the last and highest. C# accepts any larger integer cast to this enum, but
        /// that value has no name and ToString yields its digits.
        /// </summary>
        [DescriptionAttribute("Capability request rejected as reservations are not supported when allowDuplicateClients is enabled")]
        ELVAVEL_MS_CODE_RESERVATIONS_UNSUPPORTED = 82
	}
}
