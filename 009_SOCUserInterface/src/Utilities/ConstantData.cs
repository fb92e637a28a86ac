/*
 * Holds the static licensing settings for the user interface: a table that turns VelriVia error
 * codes into readable messages, and per-environment choices of trusted-storage folder, server
 * address and identity bytes. SetEnvironmentFromConfig reads the application's config file and
 * sets the shared _currentEnvironment field. GetLicensePath, GetServerUrl and GetIdentityData each
 * read that field to pick their value. GetLicensePath and GetServerUrl read it again on every
 * call, but GetIdentityData keeps the array it picks on its first call. So
 * SetEnvironmentFromConfig must run before the first GetIdentityData call, or that call locks in
 * whatever environment the field held then.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;

namespace SOCUserInterface.Utilities
{
    public static class ConstantData
    {
        /// <summary>
        /// Message text for each VelriVia error code, meant to be shown to the user. The collection
        /// initializer calls Add for each entry while the type initializes, so adding a key that is
        /// already listed throws ArgumentException there. That surfaces as a
        /// TypeInitializationException and makes every member of ConstantData unusable. Looking up
        /// a code that is not in the table with the indexer throws KeyNotFoundException, while
        /// TryGetValue returns false instead. Some entries carry the text "(No longer used.)"
        /// rather than a description, and a lookup still returns that text.
        /// </summary>
        public static readonly Dictionary<VelriVia.ErrorCode, string> elvavelErrorCode = 
            new Dictionary<VelriVia.ErrorCode, string>
        {
            {VelriVia.ErrorCode.FLXERR_SUCCESS,"Success."},
            {VelriVia.ErrorCode.FLXERR_BAD_PARAM,"One of the input parameters is bad."},
            {VelriVia.ErrorCode.FLXERR_BUFFER_SIZE_INSUFFICIENT,"Provided buffer is not big enough to hold the data."},
            {VelriVia.ErrorCode.FLXERR_CALLOUT_ERROR_DATA_MISSING,"Callout failed, but didn't set error information."},
            {VelriVia.ErrorCode.FLXERR_DATA_CORRUPTED,"Data corruption found."},
            {VelriVia.ErrorCode.FLXERR_DATA_EXCEEDS_MAX_SIZE,"Provided data exceeds maximum size allowed."},
            {VelriVia.ErrorCode.FLXERR_DATA_INSUFFICIENT,"The size of provided data is incorrect."},
            {VelriVia.ErrorCode.FLXERR_DATE_INVALID,"Information for the date is invalid."},
            {VelriVia.ErrorCode.FLXERR_DICTIONARY_READ_ONLY,"(No longer used.)"},
            {VelriVia.ErrorCode.FLXERR_FEATURE_EXPIRED,"Requested feature has expired."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_HOST_ID_MISMATCH,"Requested feature's hostid does not match system hostid."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_NOT_FOUND,"Requested Activation/Deactivation Id was not found."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_NOT_STARTED, "The license start date is in the future. Standard features will be available once the license becomes active."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_VENDOR_NAME_INVALID,"Feature was issued by a different vendor."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_VERSION_NOT_FOUND,"Feature with the requested version was not found."},
            {VelriVia.ErrorCode.FLXERR_HOST_ID_UNSUPPORTED,"Type of the hostid is currently unsupported."},
            {VelriVia.ErrorCode.FLXERR_IDENTITY_UNSUPPORTED_VERSION,"Version of identity is not supported."},
            {VelriVia.ErrorCode.FLXERR_ITEM_ALREADY_EXISTS,"Item already exists in the collection."},
            {VelriVia.ErrorCode.FLXERR_ITEM_NOT_FOUND,"Provided item was not found in the collection."},
            {VelriVia.ErrorCode.FLXERR_ITEM_TYPE_MISMATCH,"Item's value has a different type than expected."},
            {VelriVia.ErrorCode.FLXERR_INDEX_OUT_OF_BOUND,"Provided index is out of bounds."},
            {VelriVia.ErrorCode.FLXERR_KEY_ALREADY_EXISTS,"Key already exists in the collection."},
            {VelriVia.ErrorCode.FLXERR_KEY_NOT_FOUND,"Provided key was not found in the collection."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_NOT_FOUND,"License not found in acquired list, possibly already returned."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_SOURCE_TYPE_INVALID,"License source type is invalid for operation."},
            {VelriVia.ErrorCode.FLXERR_PRODUCT_TYPE_INVALID,"(No longer used.)"},
            {VelriVia.ErrorCode.FLXERR_RESPONSE_EXPIRED,"The allowed time to process response has expired."},
            {VelriVia.ErrorCode.FLXERR_RESPONSE_HOST_ID_MISMATCH,"Response does not match system hostid."},
            {VelriVia.ErrorCode.FLXERR_RESPONSE_SERVER_ERROR,"Server was not able to process request correctly."},
            {VelriVia.ErrorCode.FLXERR_RESPONSE_STALE,"This response has already been processed before or is stale. Please proceed with a valid response file."},
            {VelriVia.ErrorCode.FLXERR_SIGNATURE_INVALID,"Signature didn't pass validation."},
            {VelriVia.ErrorCode.FLXERR_SIGNATURE_TYPE_MISMATCH,"Inconsistent signature type used."},
            {VelriVia.ErrorCode.FLXERR_TRIAL_ALREADY_LOADED,"This trial has already been loaded."},
            {VelriVia.ErrorCode.FLXERR_TRIAL_EXPIRED,"Trial duration has expired."},
            {VelriVia.ErrorCode.FLXERR_TRIAL_INVALID_ID,"Trial ID is invalid."},
            {VelriVia.ErrorCode.FLXERR_TS_ANCHOR_BREAK,"Storage anchor break found."},
            {VelriVia.ErrorCode.FLXERR_TS_BINDING_BREAK,"Storage binding break found."},
            {VelriVia.ErrorCode.FLXERR_TS_CORRUPTED,"Trusted storage is corrupted."},
            {VelriVia.ErrorCode.FLXERR_TS_INCONSISTENT_DATA,"Trusted storage contains inconsistent data."},
            {VelriVia.ErrorCode.FLXERR_TS_UNSUPPORTED_VERSION,"This version of trusted storage is not supported."},
            {VelriVia.ErrorCode.FLXERR_STORAGE_CLASS_INCOMPLETE,"Storage implementation class provided is not complete."},
            {VelriVia.ErrorCode.FLXERR_VENDOR_KEYS_EXPIRED,"Vendor keys have expired."},
            {VelriVia.ErrorCode.FLXERR_VENDOR_KEYS_INVALID,"Vendor keys are invalid."},
            {VelriVia.ErrorCode.FLXERR_VENDOR_KEYS_NOT_ENABLED,"Vendor keys do not support this platform."},
            {VelriVia.ErrorCode.FLXERR_IDENTITY_MISMATCH,"Identity data has changed; unable to decrypt trusted storage or anchor data."},
            {VelriVia.ErrorCode.FLXERR_WINDBACK_DETECTED,"Clock windback has been detected."},
            {VelriVia.ErrorCode.FLXERR_WINDBACK_NOT_ENABLED,"Clock windback is disabled; unable to test if windback has happened."},
            {VelriVia.ErrorCode.FLXERR_DATA_UNSUPPORTED_VERSION,"Data version is not supported."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_INSUFFICIENT_COUNT,"Insufficient count for the requested feature."},
            {VelriVia.ErrorCode.FLXERR_OBJECT_READ_ONLY,"Object cannot be modified because it is being used by another object."},
            {VelriVia.ErrorCode.FLXERR_VERSION_STRING_INVALID,"Version string is invalid."},
            {VelriVia.ErrorCode.FLXERR_KEY_REVISION_UNAVAILABLE,"A signature signed with a revision of key which was not present in identity data."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_SERVER_HOST_ID_MISMATCH,"Requested feature's server hostid does not match system hostid."},
            {VelriVia.ErrorCode.FLXERR_NO_SERVER_DATA_FOUND,"No server data found in TS. The Client has probably never received a capability response."},
            {VelriVia.ErrorCode.FLXERR_NO_SERVER_UPDATE_NEEDED,"Regular update from the server is not needed as renew interval is set to 0 by the server."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_SERVER_NODE_LOCKED,"Feature is node locked and cannot be served by the server."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_SERVER_DUPLICATE,"Feature is a duplicate on the server and cannot be served."},
            {VelriVia.ErrorCode.FLXERR_INPUT_TYPE_MISMATCH,"Input type mismatch."},
            {VelriVia.ErrorCode.FLXERR_NO_SERVER_RESPONDED,"Failed to get a response from any of the servers."},
            {VelriVia.ErrorCode.FLXERR_NO_NEW_SERVER_RESPONDED,"New servers sent by the configuration server are not responding."},
            {VelriVia.ErrorCode.FLXERR_CAPABILITY_RESPONSE_DATA_MISSING,"Required data is missing from capability response."},
            {VelriVia.ErrorCode.FLXERR_SYNC_FROM_FNO_INCOMPLETE,"Capability response was not available - sync from the back office has not been completed."},
            {VelriVia.ErrorCode.FLXERR_IDENTITY_TYPE_INCORRECT,"Identity is of different type than expected."},
            {VelriVia.ErrorCode.FLXERR_MACHINE_TYPE_MISMATCH,"System machine type does not match expected machine type."},
            {VelriVia.ErrorCode.FLXERR_NO_UUID_FOUND,"Requested unique identifier was not found."},
            {VelriVia.ErrorCode.FLXERR_BAD_CALLOUT_ERROR_CODE,"Callout error was set using an inappropriate error code."},
            {VelriVia.ErrorCode.FLXERR_BAD_CALLOUT_UNIT_IDENTIFIER,"Callout error was set using an inappropriate unit identifier."},
            {VelriVia.ErrorCode.FLXERR_UNSUPPORTED_TOLERANCE_SPECIFIER_VERSION,"Tolerance specifier version is not supported."},
            {VelriVia.ErrorCode.FLXERR_NON_CLIENT_TOLERANCE_SPECIFIER,"A non-client tolerance specifier was specified by the client."},
            {VelriVia.ErrorCode.FLXERR_BADLY_FORMED_TOLERANCE_SPECIFIER,"A badly formed tolerance specifier was encountered."},
            {VelriVia.ErrorCode.FLXERR_TOLERANCE_SPECIFIER_REJECTED,"A tolerance specifier was rejected as not valid for this client."},
            {VelriVia.ErrorCode.FLXERR_UNSUPPORTED_TOLERANCE_SPECIFIER_TYPE,"An unsupported tolerance specifier type was specified."},
            {VelriVia.ErrorCode.FLXERR_BAD_TOLERANCE_SPECIFIER_RATIO,"A bad tolerance specifier ratio was specified."},
            {VelriVia.ErrorCode.FLXERR_INFORMATION_MESSAGE_USAGE_TYPE_CONFLICT,"Information message can hold either existing or usage-based features, but not both."},
            {VelriVia.ErrorCode.FLXERR_TS_HOST_ID_MISMATCH,"Trusted storage hostid does not match system hostid."},
            {VelriVia.ErrorCode.FLXERR_UUID_MISMATCH,"Response UUID does not match system UUID."},
            {VelriVia.ErrorCode.FLXERR_TS_DOES_NOT_EXIST,"Trusted storage does not exist."},
            {VelriVia.ErrorCode.FLXERR_UUID_SOURCE_CONFLICT,"The UUID in a message can originate from the back office or can be explicitly set, but not both."},
            {VelriVia.ErrorCode.FLXERR_INVALID_CHARSET,"Character set is invalid."},
            {VelriVia.ErrorCode.FLXERR_SHORT_CODE_LICENSE_EXPIRED,"Short code license has expired."},
            {VelriVia.ErrorCode.FLXERR_PUBLISHER_DATA_NOT_SET,"Requested publisher data is not set."},
            {VelriVia.ErrorCode.FLXERR_CHECKSUM_SEGMENT_LENGTH_MISMATCH,"Checksum segment length mismatch."},
            {VelriVia.ErrorCode.FLXERR_SCHEME_NOT_SUPPORTED,"Short code scheme is not supported."},
            {VelriVia.ErrorCode.FLXERR_BAD_SHORT_CODE_CRC,"CRC validation of short code failed."},
            {VelriVia.ErrorCode.FLXERR_REQUEST_HOST_ID_MISMATCH,"Request hostid does not match hostid recorded by server."},
            {VelriVia.ErrorCode.FLXERR_CHECKSUM_FAILURE,"Checksum validation failed."},
            {VelriVia.ErrorCode.FLXERR_HOST_ID_SOURCE_CONFLICT,"The hostid in an info message can originate from trusted storage or can be explicitly set, but not both."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_BUFFER_METERED,"Feature is metered and cannot be used in the buffer license source."},
            {VelriVia.ErrorCode.FLXERR_UNSUPPORTED_CERTIFICATE_KEYWORD,"Unsupported certificate keyword."},
            {VelriVia.ErrorCode.FLXERR_UNKNOWN_CERTIFICATE_KEYWORD,"Unknown certificate keyword."},
            {VelriVia.ErrorCode.FLXERR_DICTIONARY_SOURCE_CONFLICT,"Vendor dictionary can be requested as a whole, or by key; but not both."},
            {VelriVia.ErrorCode.FLXERR_DICTIONARY_NOT_INCLUDED,"Flag to include vendor dictionary has not been set."},
            {VelriVia.ErrorCode.FLXERR_CAPABILITY_REQUEST_OPTION_CONFLICT,"The specified capability request option conflicts with an option previously set."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_MAX_COUNT_EXCEEDED,"Feature count exceeds the maximum supported value."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_OVERDRAFT_NOT_SUPPORTED,"Features with an overdraft count are not supported on the client."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_SERVER_OVERDRAFT_NOT_SUPPORTED,"Features with an overdraft count are not supported on the server."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_SERVER_METERED_NOT_SUPPORTED,"Features with a metered license model are not supported on the server."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_MODEL_CONFLICT,"The same feature name cannot be used in both metered and concurrent license model."},
            {VelriVia.ErrorCode.FLXERR_METERED_LICENSE_NOT_REUSABLE,"Acquired feature uses a metered non-reusable license model and cannot be returned."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_METERED_ATTRIBUTE_CONFLICT,"Metered features with the same name must have identical metered attributes."},
            {VelriVia.ErrorCode.FLXERR_METERED_LICENSE_UNDO_INTERVAL_EXPIRED,"Undo interval for the acquired feature has expired."},
            {VelriVia.ErrorCode.FLXERR_METERED_FEATURES_NOT_ENABLED,"Metered functionality is not enabled."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_TEMPLATE_ID_NOT_FOUND,"A short-code license matching the specified license template ID cannot be found."},
            {VelriVia.ErrorCode.FLXERR_CAPABILITY_RESPONSE_TYPE_INVALID,"Capability response type is invalid for operation."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_SOURCE_RESPONSE_TYPE_INCOMPATIBLE,"License source type and response type is incompatible."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_SOURCE_SERVER_HOST_ID_MISMATCH,"License source contains a different server hostid from the response server hostid."},
            {VelriVia.ErrorCode.FLXERR_LICENSE_SOURCE_SERVER_INSTANCE_MISMATCH,"License source contains a different server instance than the capability request or response server instance."},
            {VelriVia.ErrorCode.FLXERR_CAPABILITY_SERVER_INSTANCE_MISMATCH,"Capability response contains a different server instance than the capability request."},
            {VelriVia.ErrorCode.FLXERR_TS_DUPLICATE_SERVER_HOST_ID,"Trusted storage already contains data from one of the capability response server hostids stored in a different instance location."},
            {VelriVia.ErrorCode.FLXERR_INFORMATION_MESSAGE_OPTION_CONFLICT,"The specified information message option conflicts with an option previously set."},
            {VelriVia.ErrorCode.FLXERR_PREVIEW_RESPONSE_NOT_PROCESSED,"Preview response cannot be processed into the license source."},
            {VelriVia.ErrorCode.FLXERR_FEATURE_PREVIEW_NOT_ACQUIRED,"Feature from a preview response cannot be acquired."},
            {VelriVia.ErrorCode.FLXERR_SERVER_REQUEST_TYPE_UNKNOWN,"Server received a request of unknown type."},
            {VelriVia.ErrorCode.FLXERR_SERVER_CAPABILITY_REQUEST_DATA_MISSING,"Required data is missing from capability request."},
            {VelriVia.ErrorCode.FLXERR_SERVER_CAPABILITY_REQUEST_VENDOR_NAME_INVALID,"Vendor name in capability request does not match server vendor name."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_RECORD_NOT_FOUND,"No server records are found for the device."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SIGNING_KEY_NOT_FOUND,"Server signing key not found; can be caused by license server using client identity instead of client-server identity, or by corrupted identity data."},
            {VelriVia.ErrorCode.FLXERR_SERVER_INFORMATION_MESSAGE_DATA_MISSING,"Required data is missing from information message."},
            {VelriVia.ErrorCode.FLXERR_SERVER_REQUEST_TYPE_INVALID,"Request type is invalid for operation."},
            {VelriVia.ErrorCode.FLXERR_SERVER_INFORMATION_MESSAGE_VENDOR_NAME_INVALID,"Vendor name in information message does not match server vendor name."},
            {VelriVia.ErrorCode.FLXERR_SERVER_NOT_BACKUP_SERVER,"Server is not a designated backup server."},
            {VelriVia.ErrorCode.FLXERR_SERVER_MAINTENANCE_INTERVAL_NOT_SET,"Server maintenance interval is not set."},
            {VelriVia.ErrorCode.FLXERR_SERVER_MAINTENANCE_INTERVAL_NOT_STARTED,"Server maintenance interval has not been started."},
            {VelriVia.ErrorCode.FLXERR_SERVER_MAINTENANCE_INTERVAL_PASSED,"Server maintenance interval has passed."},
            {VelriVia.ErrorCode.FLXERR_SERVER_IN_ACTIVE_FAIL_OVER,"Backup server is performing active fail-over support."},
            {VelriVia.ErrorCode.FLXERR_SERVER_INFORMATION_MESSAGE_STALE,"Information message is out of order with previous messages."},
            {VelriVia.ErrorCode.FLXERR_SERVER_NO_DETAILED_USAGE_INFORMATION,"No detailed usage info."},
            {VelriVia.ErrorCode.FLXERR_SERVER_HOST_ID_NOT_PRESENT,"Hostid that enabled server is not connected."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_RESERVATIONS_NOT_FOUND,"No reservations are found for the device."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_NOT_FOUND,"Device is not served any features and does not have any reservations."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_MESSAGE_DATA_MISSING,"Required data is missing from the sync related message."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_VENDOR_NAME_INVALID,"Vendor name in sync related message does not match server vendor name."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_IDENTITY_NAME_INVALID,"Identity name in sync related message does not match server identity name."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_TARGET_ID_INVALID,"Target id in the sync related message is invalid."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_SOURCE_ID_INVALID,"Source id in the sync related message is invalid."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_TIME_UNITS_MISMATCH,"Time units mismatch in the sync related messages."},
            {VelriVia.ErrorCode.FLXERR_SERVER_FEATURE_NOT_AVAILABLE,"Desired feature is not available and cannot be served by the server."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_RECORD_DROPPED,"Device has been dropped from the server."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_RECORD_EXPIRED,"Device licenses have expired."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_RECORD_RETURNED,"Device has returned all its licenses."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_TIME_MISMATCH,"Sync time mismatch in the sync related messages."},
            {VelriVia.ErrorCode.FLXERR_SERVER_INFORMATION_MESSAGE_HOST_ID_INVALID,"Hostid in information message is invalid."},
            {VelriVia.ErrorCode.FLXERR_SERVER_CAPABILITY_REQUEST_HOST_ID_INVALID,"Hostid in capability request message is invalid."},
            {VelriVia.ErrorCode.FLXERR_SERVER_VIRTUAL_CLIENTS_DISALLOWED,"Virtual clients are not supported."},
            {VelriVia.ErrorCode.FLXERR_SERVER_INFORMATION_MESSAGE_TYPE_INVALID,"Unexpected information message type received."},
            {VelriVia.ErrorCode.FLXERR_SERVER_USAGE_BASED_INFORMATION_MESSAGE_NOT_ENABLED,"Usage based information message support is not enabled."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_TO_FNO_OFFLINE_DISALLOWED,"Collection of the sync data offline is not supported."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_TO_FNO_OFFLINE_CONFLICT,"Offline sync to FNO cannot be performed due to other sync in progress."},
            {VelriVia.ErrorCode.FLXERR_SERVER_DEVICE_RECORD_UUID_MISMATCH,"The message UUID does not match the device record UUID."},
            {VelriVia.ErrorCode.FLXERR_SERVER_XML_PARSE_ERROR,"Unable to parse malformed or incorrectly versioned XML."},
            {VelriVia.ErrorCode.FLXERR_SERVER_JULIAN_DATE_ERROR,"Error in converting Julian date."},
            {VelriVia.ErrorCode.FLXERR_SERVER_UNSUPPORTED_REQUEST_OPERATION,"An unsupported request operation was specified."},
            {VelriVia.ErrorCode.FLXERR_SERVER_ONE_TIME_ACTIVATION_DISALLOWED,"One-time activations are not supported."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SYNC_DATA_UNSYNCHRONIZED,"Trusted storage cannot be reset with unsynchronized distribution data present."},
            {VelriVia.ErrorCode.FLXERR_SERVER_EARLY_RETURN_NOT_ALLOWED,"Served buffer features cannot be returned early."},
            {VelriVia.ErrorCode.FLXERR_SERVER_MODE_SWITCHING_NOT_ALLOWED,"Client cannot switch from use of served buffer to trusted storage and vice versa."},
            {VelriVia.ErrorCode.FLXERR_SERVER_SERVED_BUFFER_OVERAGE_DETECTED,"Overage detected on server. Update from back office could not be processed because the outstanding license count is greater than the updated count."},
            {VelriVia.ErrorCode.FLXERR_SERVER_INTERNAL_ERROR,"Internal license server error."},
            {VelriVia.ErrorCode.FLXERR_SERVER_BAD_REQUEST,"Request has invalid content."},
            {VelriVia.ErrorCode.FLXERR_SERVER_FEATURE_INVALID_COUNT,"Invalid desired-feature count specified."},
            {VelriVia.ErrorCode.FLXERR_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL,"Server is currently running in environment tolerance interval."},
            {VelriVia.ErrorCode.FLXERR_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL_EXPIRED,"Server environment tolerance interval has expired."},
            {VelriVia.ErrorCode.FLXERR_SERVER_BUSY,"Server is busy (e.g. updating license rights from the back office, processing reservations or processing the model definition)."},
            {VelriVia.ErrorCode.FLXERR_SERVER_NOT_REGISTERED,"Client is not registered on the license server."},
            {VelriVia.ErrorCode.FLXERR_SERVER_NOT_READY,"No features are available to serve, awaiting capability response from back office."},
        };

        /// <summary>
        /// Read only by GetHostId, which returns it as it is; no member of this class assigns it
        /// after its initializer.
        /// </summary>
        static string _hostId = "";
        /// <summary>
        /// Public and writable, so any code can change it for the whole process; no member of this
        /// class reads it.
        /// </summary>
        public static string _hostType = "GSE_D_CLIENT";
        /// <summary>
        /// Trusted-storage folders under the roaming application-data folder, resolved once when
        /// the type initializes. For example, the production path ends in "Zallanex-Electric\M580
        /// Converter\License\TSPathF8". The three folders are distinct, so each environment family
        /// keeps its own trusted storage.
        /// </summary>
        private static string LicenseTSPathProd = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
           "Zallanex-Electric", "M580 Converter", "License", "TSPathF8");
        /// <summary>
        /// Pre-production folder, chosen only when the environment is PRE_PROD.
        /// </summary>
        private static string LicenseTSPathPreProd = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
    "Zallanex-Electric", "M580 Converter", "License", "TSPathE3");
        /// <summary>
        /// Shared folder for the DEV, QA and UAT environments, so trusted storage written under any
        /// of the three is visible to the other two.
        /// </summary>
        private static string LicenseTSPathUat = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
       "Zallanex-Electric", "M580 Converter", "License", "TSPath");

        /// <summary>
        /// Exposed only through GetFeatureName, so callers cannot change the name.
        /// </summary>
        private const string FEATURE_NAME = "UMAC_Standard_Features";

        /// <summary>
        /// Public and writable, so code outside SetEnvironmentFromConfig can also switch
        /// environments. GetLicensePath and GetServerUrl pick up a change on their next call, but
        /// GetIdentityData does not once it has cached its array.
        /// </summary>
        public static AppEnvironment _currentEnvironment;

        /// <summary>
        /// Maps the "Environment" app setting to an AppEnvironment value and returns true. It
        /// returns false if the setting is missing, blank or not one of the five accepted tokens,
        /// and then leaves _currentEnvironment as it was. The caller decides what to do on false,
        /// because this method neither throws nor falls back to a default.
        /// </summary>
        public static bool SetEnvironmentFromConfig()
        {
            // AppSettings returns null when the key is absent, and the next check treats null the
            // same as an empty or whitespace-only value.
            string envValue = ConfigurationManager.AppSettings["Environment"];
            if (string.IsNullOrWhiteSpace(envValue)) return false;

            // Trim lets a value padded with spaces or a newline in the config file still match. A
            // C# string switch compares ordinally, so a token that differs only in letter case
            // matches no case and ends in the default branch.
            switch (envValue.Trim())
            {
                case "3a4b5c6d":
                    _currentEnvironment = AppEnvironment.DEV;
                    return true;
                case "a1b2c3d4":
                    _currentEnvironment = AppEnvironment.QA;
                    return true;
                case "d2e7a2e2":
                    _currentEnvironment = AppEnvironment.UAT;
                    return true;
                case "e3b7c2a1":
                    _currentEnvironment = AppEnvironment.PRE_PROD;
                    return true;
                case "f8c1e2d3":
                    _currentEnvironment = AppEnvironment.PROD;
                    return true;
                // An unknown token changes nothing, so an earlier successful call or a direct
                // assignment to _currentEnvironment stays in effect.
                default:
                    return false;
            }
        }



        /// <summary>
        /// Returns the same constant in every environment; the feature name does not depend on
        /// _currentEnvironment.
        /// </summary>
        public static string GetFeatureName() => FEATURE_NAME;

        /// <summary>
        /// Picks the trusted-storage folder for the current environment and makes sure it exists on
        /// disk before returning it. DEV, QA and UAT share one folder; PRE_PROD and PROD each have
        /// their own. The existence check runs on every call, so if the folder is deleted between
        /// calls, the next call creates it again.
        /// </summary>
        public static string GetLicensePath()
        {
            string Licensepath = string.Empty;
            switch (_currentEnvironment)
            {
                case AppEnvironment.DEV:
                case AppEnvironment.QA:
                case AppEnvironment.UAT:
                    Licensepath = LicenseTSPathUat;
                    break;
                case AppEnvironment.PRE_PROD:
                     Licensepath = LicenseTSPathPreProd;
                    break;
                case AppEnvironment.PROD:
                    Licensepath = LicenseTSPathProd;
                    break;
            }

            // CreateDirectory also creates any missing parent folders, so the full path exists
            // after a first run on a machine with no Zallanex-Electric folder. It throws, for
            // example with UnauthorizedAccessException, when the profile folder cannot be written.
            if (!Directory.Exists(Licensepath))
            {
                // Directory.CreateDirectory returns without error if the folder appeared after the
                // Exists check, so a race between two callers does not fail here.
                Directory.CreateDirectory(Licensepath);
            }
            // Callers get the path with no trailing separator, because Path.Combine adds
            // separators only between parts.
            return Licensepath;
        }

        /// <summary>
        /// Delegates to the nested lookup with the environment as it stands at call time, so the
        /// address follows any later change to _currentEnvironment.
        /// </summary>
        public static string GetServerUrl()=>EnvironmentUrls.GetServerUrl(_currentEnvironment);

        // Use Dictionary for environment-specific URLs
        private static class EnvironmentUrls
        {
            /// <summary>
            /// DEV, QA and UAT point to the same address, so the three environments talk to the
            /// same license server. Only PRE_PROD and PROD reach different hosts.
            /// </summary>
            private static string GSEDevLicenseUrl = "https://sandbox-uat.licensing.example:443/deviceservices";
            private static string GSEQaLicenseUrl = "https://sandbox-uat.licensing.example:443/deviceservices";
            private static string GSEUatLicenseUrl = "https://sandbox-uat.licensing.example:443/deviceservices";
            private static string GSEPreProdLicenseUrl = "https://sandbox.licensing.example:443/deviceservices";
            private static string GSEProdLicenseUrl = "https://licensing.example:443/deviceservices";

            /// <summary>
            /// Static field initializers run in the order they appear in the source. The five URL
            /// fields above are therefore already set when this dictionary copies their values. If
            /// this declaration moved above them, it would capture nulls, and GetServerUrl would
            /// then throw its InvalidOperationException for every environment.
            /// </summary>
            private static readonly Dictionary<AppEnvironment, string> ServerUrls = new Dictionary<AppEnvironment, string>
            {
                { AppEnvironment.DEV, GSEDevLicenseUrl  },
                { AppEnvironment.QA, GSEQaLicenseUrl },
                { AppEnvironment.UAT, GSEUatLicenseUrl  },
                { AppEnvironment.PRE_PROD, GSEPreProdLicenseUrl},
                { AppEnvironment.PROD, GSEProdLicenseUrl}
            };

            /// <summary>
            /// Returns the address for env. An env with no entry in ServerUrls makes the indexer
            /// throw KeyNotFoundException before the null check runs. The InvalidOperationException
            /// covers only an entry that exists but holds a null or empty string.
            /// </summary>
            internal static string GetServerUrl(AppEnvironment env)
            {
                string url = ServerUrls[env];
                if (string.IsNullOrEmpty(url))
                    throw new InvalidOperationException($"Server URL for {env} environment is not configured.");
                return url;
            }
        }
        /// <summary>
        /// Cache for GetIdentityData. It starts as null and is filled on the first call; no other
        /// member of this class writes it.
        /// </summary>
        private static byte[] _identityData = null;
        public static string GetHostId() => _hostId;

        /// <summary>
        /// Returns the identity bytes for the current environment, choosing them only on the first
        /// call. For example, if the environment is UAT at the first call and is switched to PROD
        /// afterwards, every later call still returns the UAT array. Each call after the first
        /// returns the same array instance, so a change a caller writes into its elements is seen
        /// by every later caller.
        /// </summary>
        public static byte[] GetIdentityData()
        {
            // A null field means nothing has been chosen yet. If the chosen GSEIdentityData field
            // itself holds null, the cache stays null and the choice is made again on the next
            // call.
            if (_identityData == null)
            {
                switch (_currentEnvironment)
                {
                    case AppEnvironment.DEV:
                    case AppEnvironment.QA:
                    case AppEnvironment.UAT:
                        _identityData = GSEIdentityData.uatIdentityData;
                        break;
                    case AppEnvironment.PRE_PROD:
                        _identityData = GSEIdentityData.prevIdentityData;
                        break;
                    case AppEnvironment.PROD:
                        _identityData = GSEIdentityData.prodIdentityData;
                        break;
                    // Any AppEnvironment value outside the five listed cases also receives the UAT
                    // bytes, so this switch always assigns _identityData.
                    default:
                        _identityData = GSEIdentityData.uatIdentityData; // Default fallback
                        break;
                }
                // Both return statements give back the cached field, whether this call filled it
                // or an earlier one did.
                return _identityData;
            }
            return _identityData;
        }
    }
}
