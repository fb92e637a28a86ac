using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;

namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Licensing constants and the environment selection shared across the application. Every
    /// per-environment lookup here reads _currentEnvironment, so SetEnvironmentFromConfig has to
    /// run first for the licence path, server URL and identity data to belong to the same
    /// environment.
    /// </summary>
    public static class ConstantData
    {
        /// <summary>
        /// Maps each FlexNet client error code to the message shown to the user. The collection
        /// initializer calls Add, so a repeated key would throw while the type initializes, and
        /// every member of ConstantData would then fail with TypeInitializationException. A code
        /// with no entry makes the indexer throw KeyNotFoundException, while TryGetValue returns
        /// false instead.
        /// </summary>
        public static readonly Dictionary<VelriVia.ErrorCode, string> elvavelErrorCode = 
            new Dictionary<VelriVia.ErrorCode, string>
        {
            {VelriVia.ErrorCode.ELVAVEL_SUCCESS,"Success."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_PARAMETER,"One of the input parameters is bad."},
            {VelriVia.ErrorCode.ELVAVEL_TOO_SMALL_BUFFER,"Provided buffer is not big enough to hold the data."},
            {VelriVia.ErrorCode.ELVAVEL_CALLOUT_FAILED,"Callout failed, but didn't set error information."},
            {VelriVia.ErrorCode.ELVAVEL_DATA_CORRUPTION,"Data corruption found."},
            {VelriVia.ErrorCode.ELVAVEL_EXCEEDS_MAX_DATA,"Provided data exceeds maximum size allowed."},
            {VelriVia.ErrorCode.ELVAVEL_INCORRECT_DATA_SIZE,"The size of provided data is incorrect."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_DATE_INFORMATION,"Information for the date is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_NO_LONGER_USED,"(No longer used.)"},
            {VelriVia.ErrorCode.ELVAVEL_FEATURE_EXPIRED,"Requested feature has expired."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_HOSTID,"Requested feature's hostid does not match system hostid."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_ACTIVATION_ID,"Requested Activation/Deactivation Id was not found."},
            {VelriVia.ErrorCode.ELVAVEL_LICENSE_NOT_YET_ACTIVE, "The license start date is in the future. Standard features will be available once the license becomes active."},
            {VelriVia.ErrorCode.ELVAVEL_WRONG_VENDOR,"Feature was issued by a different vendor."},
            {VelriVia.ErrorCode.ELVAVEL_NO_FEATURE,"Feature with the requested version was not found."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_HOSTID_TYPE,"Type of the hostid is currently unsupported."},
            {VelriVia.ErrorCode.ELVAVEL_UNSUPPORTED_IDENTITY_VERSION,"Version of identity is not supported."},
            {VelriVia.ErrorCode.ELVAVEL_ITEM_ALREADY_EXISTS,"Item already exists in the collection."},
            {VelriVia.ErrorCode.ELVAVEL_ITEM_NOT_FOUND,"Provided item was not found in the collection."},
            {VelriVia.ErrorCode.ELVAVEL_ITEM_TYPE_MISMATCH,"Item's value has a different type than expected."},
            {VelriVia.ErrorCode.ELVAVEL_INDEX_OUT_BOUNDS,"Provided index is out of bounds."},
            {VelriVia.ErrorCode.ELVAVEL_MAP_KEY_ALREADY_EXISTS,"Key already exists in the collection."},
            {VelriVia.ErrorCode.ELVAVEL_MAP_KEY_NOT_FOUND,"Provided key was not found in the collection."},
            {VelriVia.ErrorCode.ELVAVEL_LICENSE_NOT_ACQUIRED,"License not found in acquired list, possibly already returned."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_LICENSE_TYPE,"License source type is invalid for operation."},
            {VelriVia.ErrorCode.ELVAVEL_NO_LONGER_USED2,"(No longer used.)"},
            {VelriVia.ErrorCode.ELVAVEL_RESPONSE_TIME_EXPIRED,"The allowed time to process response has expired."},
            {VelriVia.ErrorCode.ELVAVEL_RESPONSE_HOSTID_MISMATCH,"Response does not match system hostid."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_BAD_REQUEST,"Server was not able to process request correctly."},
            {VelriVia.ErrorCode.ELVAVEL_TOO_OLD_RESPONSE,"This response has already been processed before or is stale. Please proceed with a valid response file."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_SIGNATURE,"Signature didn't pass validation."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_SIG_TYPE,"Inconsistent signature type used."},
            {VelriVia.ErrorCode.ELVAVEL_TRIAL_ALREADY_LOADED,"This trial has already been loaded."},
            {VelriVia.ErrorCode.ELVAVEL_TRIAL_EXPIRED,"Trial duration has expired."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_TRIAL_ID,"Trial ID is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_TS_ANCHOR_BREAK,"Storage anchor break found."},
            {VelriVia.ErrorCode.ELVAVEL_TS_BINDING_BREAK,"Storage binding break found."},
            {VelriVia.ErrorCode.ELVAVEL_TS_CORRUPT,"Trusted storage is corrupted."},
            {VelriVia.ErrorCode.ELVAVEL_TS_INCONSISTENT,"Trusted storage contains inconsistent data."},
            {VelriVia.ErrorCode.ELVAVEL_TS_UNSUPPORTED_VERSION,"This version of trusted storage is not supported."},
            {VelriVia.ErrorCode.ELVAVEL_TS_IMPLEMENTATION,"Storage implementation class provided is not complete."},
            {VelriVia.ErrorCode.ELVAVEL_VENDOR_KEYS_EXPIRED,"Vendor keys have expired."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_VENDOR_KEYS,"Vendor keys are invalid."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_VENDOR_KEYS_PLATFORM,"Vendor keys do not support this platform."},
            {VelriVia.ErrorCode.ELVAVEL_VENDOR_KEYS_POLICY_CHANGE,"Identity data has changed; unable to decrypt trusted storage or anchor data."},
            {VelriVia.ErrorCode.ELVAVEL_CLOCK_WINDBACK,"Clock windback has been detected."},
            {VelriVia.ErrorCode.ELVAVEL_CLOCK_WINDBACK_DISABLED,"Clock windback is disabled; unable to test if windback has happened."},
            {VelriVia.ErrorCode.ELVAVEL_DATA_VERSION_NOT_SUPPORTED,"Data version is not supported."},
            {VelriVia.ErrorCode.ELVAVEL_INSUFFICIENT_COUNT,"Insufficient count for the requested feature."},
            {VelriVia.ErrorCode.ELVAVEL_OBJECT_LOCKED_BY_ANOTHER,"Object cannot be modified because it is being used by another object."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_VERSION,"Version string is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_ACTIVATION_BAD_REVISION,"A signature signed with a revision of key which was not present in identity data."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_HOSTID_MISMATCH,"Requested feature's server hostid does not match system hostid."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_DATA_MISSING,"No server data found in TS. The Client has probably never received a capability response."},
            {VelriVia.ErrorCode.ELVAVEL_NO_UPDATE_NEEDED,"Regular update from the server is not needed as renew interval is set to 0 by the server."},
            {VelriVia.ErrorCode.ELVAVEL_FEATURE_NODE_LOCKED,"Feature is node locked and cannot be served by the server."},
            {VelriVia.ErrorCode.ELVAVEL_FEATURE_DUPLICATE_ON_SERVER,"Feature is a duplicate on the server and cannot be served."},
            {VelriVia.ErrorCode.ELVAVEL_INPUT_TYPE_MISMATCH,"Input type mismatch."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_RESPONSE_FAILED,"Failed to get a response from any of the servers."},
            {VelriVia.ErrorCode.ELVAVEL_NEW_SERVER_NOT_RESPONDING,"New servers sent by the configuration server are not responding."},
            {VelriVia.ErrorCode.ELVAVEL_DATA_MISSING,"Required data is missing from capability response."},
            {VelriVia.ErrorCode.ELVAVEL_NO_DATA_FOR_DISTRIBUTION,"Capability response was not available - sync from the back office has not been completed."},
            {VelriVia.ErrorCode.ELVAVEL_WRONG_IDENTITY_TYPE,"Identity is of different type than expected."},
            {VelriVia.ErrorCode.ELVAVEL_MISMATCH_IDENTITY_TYPE,"System machine type does not match expected machine type."},
            {VelriVia.ErrorCode.ELVAVEL_ID_NOT_FOUND,"Requested unique identifier was not found."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_ERROR_CODE,"Callout error was set using an inappropriate error code."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_UNIT_ID,"Callout error was set using an inappropriate unit identifier."},
            {VelriVia.ErrorCode.ELVAVEL_TOLERANCE_SPECIFIER_VERSION_BAD,"Tolerance specifier version is not supported."},
            {VelriVia.ErrorCode.ELVAVEL_TOLERANCE_SPECIFIER_NOT_CLIENT,"A non-client tolerance specifier was specified by the client."},
            {VelriVia.ErrorCode.ELVAVEL_TOLERANCE_SPECIFIER_BAD,"A badly formed tolerance specifier was encountered."},
            {VelriVia.ErrorCode.ELVAVEL_TOLERANCE_SPECIFIER_INVALID,"A tolerance specifier was rejected as not valid for this client."},
            {VelriVia.ErrorCode.ELVAVEL_TOLERANCE_SPECIFIER_INVALID_TYPE,"An unsupported tolerance specifier type was specified."},
            {VelriVia.ErrorCode.ELVAVEL_TOLERANCE_SPECIFIER_INVALID_RATIO,"A bad tolerance specifier ratio was specified."},
            {VelriVia.ErrorCode.ELVAVEL_INFORMATION_MESSAGE_MIXED_FEATURES,"Information message can hold either existing or usage-based features, but not both."},
            {VelriVia.ErrorCode.ELVAVEL_TS_HOSTID_MISMATCH,"Trusted storage hostid does not match system hostid."},
            {VelriVia.ErrorCode.ELVAVEL_RESPONSE_UUID_MISMATCH,"Response UUID does not match system UUID."},
            {VelriVia.ErrorCode.ELVAVEL_TS_NO_DATA,"Trusted storage does not exist."},
            {VelriVia.ErrorCode.ELVAVEL_UUID_SET_MIXED,"The UUID in a message can originate from the back office or can be explicitly set, but not both."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_CHAR_SET,"Character set is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_SHORT_CODE_EXPIRED,"Short code license has expired."},
            {VelriVia.ErrorCode.ELVAVEL_PUBLISHER_DATA_NOT_SET,"Requested publisher data is not set."},
            {VelriVia.ErrorCode.ELVAVEL_CHECKSUM_SEGMENT_LENGTH_MISMATCH,"Checksum segment length mismatch."},
            {VelriVia.ErrorCode.ELVAVEL_SHORT_CODE_SCHEME_NOT_SUPPORTED,"Short code scheme is not supported."},
            {VelriVia.ErrorCode.ELVAVEL_BAD_SHORT_CODE_CRC,"CRC validation of short code failed."},
            {VelriVia.ErrorCode.ELVAVEL_REQUEST_HOSTID_MISMATCH,"Request hostid does not match hostid recorded by server."},
            {VelriVia.ErrorCode.ELVAVEL_CHECKSUM_VALIDATION_FAILED,"Checksum validation failed."},
            {VelriVia.ErrorCode.ELVAVEL_HOSTID_SET_MIXED,"The hostid in an info message can originate from trusted storage or can be explicitly set, but not both."},
            {VelriVia.ErrorCode.ELVAVEL_FEATURE_IS_METERED,"Feature is metered and cannot be used in the buffer license source."},
            {VelriVia.ErrorCode.ELVAVEL_UNSUPPORTED_CERTIFICATE_KEYWORD,"Unsupported certificate keyword."},
            {VelriVia.ErrorCode.ELVAVEL_UNKNOWN_CERTIFICATE_KEYWORD,"Unknown certificate keyword."},
            {VelriVia.ErrorCode.ELVAVEL_VENDOR_DICTIONARY_REQUEST_CONFLICT,"Vendor dictionary can be requested as a whole, or by key; but not both."},
            {VelriVia.ErrorCode.ELVAVEL_VENDOR_DICTIONARY_NOT_SET,"Flag to include vendor dictionary has not been set."},
            {VelriVia.ErrorCode.ELVAVEL_CAPABILITY_REQUEST_CONFLICT,"The specified capability request option conflicts with an option previously set."},
            {VelriVia.ErrorCode.ELVAVEL_COUNT_EXCEEDS_MAX,"Feature count exceeds the maximum supported value."},
            {VelriVia.ErrorCode.ELVAVEL_CLIENT_OVERDRAFT_NOT_SUPPORTED,"Features with an overdraft count are not supported on the client."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_OVERDRAFT_NOT_SUPPORTED,"Features with an overdraft count are not supported on the server."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_METERED_NOT_SUPPORTED,"Features with a metered license model are not supported on the server."},
            {VelriVia.ErrorCode.ELVAVEL_MIXED_METERED_LICENSE_MODEL,"The same feature name cannot be used in both metered and concurrent license model."},
            {VelriVia.ErrorCode.ELVAVEL_UNDO_NON_REUSABLE,"Acquired feature uses a metered non-reusable license model and cannot be returned."},
            {VelriVia.ErrorCode.ELVAVEL_METERED_ATTRIBUTES_MISMATCH,"Metered features with the same name must have identical metered attributes."},
            {VelriVia.ErrorCode.ELVAVEL_UNDO_INTERVAL_EXPIRED,"Undo interval for the acquired feature has expired."},
            {VelriVia.ErrorCode.ELVAVEL_METERED_FUNCTIONALITY_NOT_ENABLED,"Metered functionality is not enabled."},
            {VelriVia.ErrorCode.ELVAVEL_NO_MATCHING_SHORT_CODE,"A short-code license matching the specified license template ID cannot be found."},
            {VelriVia.ErrorCode.ELVAVEL_CAPABILITY_RESPONSE_TYPE_INVALID,"Capability response type is invalid for operation."},
            {VelriVia.ErrorCode.ELVAVEL_LICENSE_SOURCE_RESPONSE_TYPE_INCOMPATIBLE,"License source type and response type is incompatible."},
            {VelriVia.ErrorCode.ELVAVEL_LICENSE_SOURCE_SERVER_HOSTID_MISMATCH,"License source contains a different server hostid from the response server hostid."},
            {VelriVia.ErrorCode.ELVAVEL_LICENSE_SOURCE_SERVER_INSTANCE_MISMATCH,"License source contains a different server instance than the capability request or response server instance."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_INSTANCE_MISMATCH,"Capability response contains a different server instance than the capability request."},
            {VelriVia.ErrorCode.ELVAVEL_TS_SERVER_INSTANCE_MISMATCH,"Trusted storage already contains data from one of the capability response server hostids stored in a different instance location."},
            {VelriVia.ErrorCode.ELVAVEL_INFORMATION_MESSAGE_CONFLICT,"The specified information message option conflicts with an option previously set."},
            {VelriVia.ErrorCode.ELVAVEL_INCOMPATIBLE_PREVIEW_RESPONSE,"Preview response cannot be processed into the license source."},
            {VelriVia.ErrorCode.ELVAVEL_FEATURE_NOT_SUPPORTED_IN_PREVIEW,"Feature from a preview response cannot be acquired."},
            {VelriVia.ErrorCode.ELVAVEL_UNHANDLED_REQUEST_TYPE,"Server received a request of unknown type."},
            {VelriVia.ErrorCode.ELVAVEL_DATA_HAS_BEEN_REMOVED,"Required data is missing from capability request."},
            {VelriVia.ErrorCode.ELVAVEL_CCA_VENDOR_NAME_MISMATCH,"Vendor name in capability request does not match server vendor name."},
            {VelriVia.ErrorCode.ELVAVEL_VIEW_RESPONSE_DEVICE_INFO_NOT_FOUND,"No server records are found for the device."},
            {VelriVia.ErrorCode.ELVAVEL_VIEW_RESPONSE_NO_SIGNING_KEY,"Server signing key not found; can be caused by license server using client identity instead of client-server identity, or by corrupted identity data."},
            {VelriVia.ErrorCode.ELVAVEL_DATA_MISSING_INFORMATION_MSG,"Required data is missing from information message."},
            {VelriVia.ErrorCode.ELVAVEL_INVALID_REQUEST,"Request type is invalid for operation."},
            {VelriVia.ErrorCode.ELVAVEL_INFORMATION_MESSAGE_VENDOR_NAME_MISMATCH,"Vendor name in information message does not match server vendor name."},
            {VelriVia.ErrorCode.ELVAVEL_NOT_FAIL_OVER_SERVER,"Server is not a designated backup server."},
            {VelriVia.ErrorCode.ELVAVEL_NO_MAINTENANCE_INTERVAL,"Server maintenance interval is not set."},
            {VelriVia.ErrorCode.ELVAVEL_MAINTENANCE_INTERVAL_NOT_STARTED,"Server maintenance interval has not been started."},
            {VelriVia.ErrorCode.ELVAVEL_MAINTENANCE_INTERVAL_PASSED,"Server maintenance interval has passed."},
            {VelriVia.ErrorCode.ELVAVEL_BACKUP_SERVER_ACTIVE_FAIL_OVER,"Backup server is performing active fail-over support."},
            {VelriVia.ErrorCode.ELVAVEL_INFORMATION_MESSAGE_OUT_OF_ORDER,"Information message is out of order with previous messages."},
            {VelriVia.ErrorCode.ELVAVEL_NO_MORE_INFO,"No detailed usage info."},
            {VelriVia.ErrorCode.ELVAVEL_GENERATING_HOSTID_NOT_CONNECTED,"Hostid that enabled server is not connected."},
            {VelriVia.ErrorCode.ELVAVEL_NO_RESERVATIONS_TARGET_NOT_FOUND,"No reservations are found for the device."},
            {VelriVia.ErrorCode.ELVAVEL_SOURCE_TARGET_NOT_FOUND,"Device is not served any features and does not have any reservations."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_DATA_MISSING,"Required data is missing from the sync related message."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_VENDOR_NAME_MISMATCH,"Vendor name in sync related message does not match server vendor name."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_IDENTITY_NAME_MISMATCH,"Identity name in sync related message does not match server identity name."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_TARGET_ID_INVALID,"Target id in the sync related message is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_SOURCE_ID_INVALID,"Source id in the sync related message is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_RESPONSE_TU_MISMATCH,"Time units mismatch in the sync related messages."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_FEATURE_NOT_SERVED,"Desired feature is not available and cannot be served by the server."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_DEVICE_DROPPED,"Device has been dropped from the server."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_DEVICE_LICENSES_EXPIRED,"Device licenses have expired."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_DEVICE_LICENSES_RETURNED,"Device has returned all its licenses."},
            {VelriVia.ErrorCode.ELVAVEL_SYNC_RESPONSE_TIME_MISMATCH,"Sync time mismatch in the sync related messages."},
            {VelriVia.ErrorCode.ELVAVEL_INVALID_TARGET_ID,"Hostid in information message is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_INVALID_SOURCE_ID,"Hostid in capability request message is invalid."},
            {VelriVia.ErrorCode.ELVAVEL_VIRTUAL_COLLECTION_NOT_SUPPORTED,"Virtual clients are not supported."},
            {VelriVia.ErrorCode.ELVAVEL_UNEXPECTED_INFORMATION_MESSAGE_TYPE,"Unexpected information message type received."},
            {VelriVia.ErrorCode.ELVAVEL_USAGE_BASED_NOT_SUPPORTED,"Usage based information message support is not enabled."},
            {VelriVia.ErrorCode.ELVAVEL_OFFLINE_DATA_COLLECTION_NOT_SUPPORTED,"Collection of the sync data offline is not supported."},
            {VelriVia.ErrorCode.ELVAVEL_OFFLINE_SYNC_NOT_ALLOWED,"Offline sync to FNO cannot be performed due to other sync in progress."},
            {VelriVia.ErrorCode.ELVAVEL_CA_UUID_MISMATCH,"The message UUID does not match the device record UUID."},
            {VelriVia.ErrorCode.ELVAVEL_FAILED_CONVERSION,"Unable to parse malformed or incorrectly versioned XML."},
            {VelriVia.ErrorCode.ELVAVEL_FAILED_DATE_CONVERSION,"Error in converting Julian date."},
            {VelriVia.ErrorCode.ELVAVEL_UNSUPPORTED_OPERATION_TYPE,"An unsupported request operation was specified."},
            {VelriVia.ErrorCode.ELVAVEL_ONE_TIME_ACTIVATIONS_NOT_ALLOWED,"One-time activations are not supported."},
            {VelriVia.ErrorCode.ELVAVEL_TS_RESET_NOT_ALLOWED_WITH_UNSYNCHRONIZED_DATA_PRESENT,"Trusted storage cannot be reset with unsynchronized distribution data present."},
            {VelriVia.ErrorCode.ELVAVEL_FEATURE_REMOVE_NOT_ALLOWED,"Served buffer features cannot be returned early."},
            {VelriVia.ErrorCode.ELVAVEL_TS_REMOVE_UNRESERVED_FEATURE,"Client cannot switch from use of served buffer to trusted storage and vice versa."},
            {VelriVia.ErrorCode.ELVAVEL_OVERAGE_DETECTED,"Overage detected on server. Update from back office could not be processed because the outstanding license count is greater than the updated count."},
            {VelriVia.ErrorCode.ELVAVEL_LSSRV_INTERNAL_ERROR,"Internal license server error."},
            {VelriVia.ErrorCode.ELVAVEL_REQUEST_CONTENT_ERROR,"Request has invalid content."},
            {VelriVia.ErrorCode.ELVAVEL_INVALID_DESIRED_COUNT,"Invalid desired-feature count specified."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_IN_ENVIRONMENT_TOLERANCE_INTERVAL,"Server is currently running in environment tolerance interval."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_ENVIRONMENT_TOLERANCE_INTERVAL_EXPIRED,"Server environment tolerance interval has expired."},
            {VelriVia.ErrorCode.ELVAVEL_SERVER_BUSY,"Server is busy (e.g. updating license rights from the back office, processing reservations or processing the model definition)."},
            {VelriVia.ErrorCode.ELVAVEL_CLIENT_NOT_REGISTERED,"Client is not registered on the license server."},
            {VelriVia.ErrorCode.ELVAVEL_NO_FEATURES_TO_SERVE,"No features are available to serve, awaiting capability response from back office."},
        };

        static string _hostId = "";
        public static string _hostType = "GSE_D_CLIENT";
        /// <summary>
        /// Trusted-storage folders under the roaming application-data folder, resolved once when
        /// the type initializes. For example, the production path ends in "Zallanex-Electric\M580
        /// Converter\License\TSPathF8". The three folders are distinct, so each environment family
        /// keeps its own trusted storage.
        /// </summary>
        private static string LicenseTSPathProd = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
           "Zallanex-Electric", "M580 Converter", "License", "TSPathF8");
        private static string LicenseTSPathPreProd = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
    "Zallanex-Electric", "M580 Converter", "License", "TSPathE3");
        private static string LicenseTSPathUat = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
       "Zallanex-Electric", "M580 Converter", "License", "TSPath");

        private const string FEATURE_NAME = "UMAC_Standard_Features";

        /// <summary>
        /// Until a recognized configuration value is applied, this holds the enum's default (zero)
        /// value.
        /// </summary>
        public static AppEnvironment _currentEnvironment;

        /// <summary>
        /// Reads the "Environment" appSettings key and maps it to an AppEnvironment. Returns true
        /// only when one of the five tokens matches. On a missing, blank or unrecognized value it
        /// returns false and leaves _currentEnvironment as it was.
        /// </summary>
        public static bool SetEnvironmentFromConfig()
        {
            // AppSettings returns null for an absent key, and the check below treats that the same
            // as an empty or whitespace-only value.
            string envValue = ConfigurationManager.AppSettings["Environment"];
            if (string.IsNullOrWhiteSpace(envValue)) return false;

            // Surrounding whitespace is trimmed, but the string switch compares ordinally and is
            // case-sensitive, so "A1B2C3D4" is not accepted.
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
                default:
                    return false;
            }
        }



        public static string GetFeatureName() => FEATURE_NAME;

        /// <summary>
        /// Returns the trusted-storage folder for the current environment and creates it if needed.
        /// DEV, QA and UAT share one folder, while PRE_PROD and PROD each have their own.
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
                Directory.CreateDirectory(Licensepath);
            }
            return Licensepath;
        }

        /// <summary>
        /// Delegates to the nested table. An environment without an entry throws
        /// KeyNotFoundException, and an entry holding a null or empty URL throws
        /// InvalidOperationException.
        /// </summary>
        public static string GetServerUrl()=>EnvironmentUrls.GetServerUrl(_currentEnvironment);

        // Use Dictionary for environment-specific URLs
        private static class EnvironmentUrls
        {
            /// <summary>
            /// Static field initializers run in textual order, so these strings must stay declared
            /// above ServerUrls. If they were moved below it, the dictionary would be built from
            /// nulls and GetServerUrl would throw InvalidOperationException for every environment.
            /// </summary>
            private static string GSEDevLicenseUrl = "https://sandbox-uat.licensing.example:443/deviceservices";
            private static string GSEQaLicenseUrl = "https://sandbox-uat.licensing.example:443/deviceservices";
            private static string GSEUatLicenseUrl = "https://sandbox-uat.licensing.example:443/deviceservices";
            private static string GSEPreProdLicenseUrl = "https://sandbox.licensing.example:443/deviceservices";
            private static string GSEProdLicenseUrl = "https://licensing.example:443/deviceservices";

            /// <summary>
            /// DEV, QA and UAT point at the same endpoint. Each still needs its own entry, because
            /// lookup is by exact enum value rather than by environment family.
            /// </summary>
            private static readonly Dictionary<AppEnvironment, string> ServerUrls = new Dictionary<AppEnvironment, string>
            {
                { AppEnvironment.DEV, GSEDevLicenseUrl  },
                { AppEnvironment.QA, GSEQaLicenseUrl },
                { AppEnvironment.UAT, GSEUatLicenseUrl  },
                { AppEnvironment.PRE_PROD, GSEPreProdLicenseUrl},
                { AppEnvironment.PROD, GSEProdLicenseUrl}
            };

            internal static string GetServerUrl(AppEnvironment env)
            {
                // The indexer throws KeyNotFoundException for an AppEnvironment value with no
                // entry, before the emptiness check below is reached.
                string url = ServerUrls[env];
                if (string.IsNullOrEmpty(url))
                    throw new InvalidOperationException($"Server URL for {env} environment is not configured.");
                return url;
            }
        }
        /// <summary>
        /// Lazily filled cache of the identity data for the licensing client.
        /// </summary>
        private static byte[] _identityData = null;
        public static string GetHostId() => _hostId;

        /// <summary>
        /// Returns the identity data for the current environment. The choice is made on the first
        /// call that yields a non-null value, and that result is kept, so changing
        /// _currentEnvironment afterwards does not change what is returned.
        /// </summary>
        public static byte[] GetIdentityData()
        {
            // If the selected source is null, the cache stays null and the next call repeats the
            // selection, possibly for a different environment.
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
                    // Values outside the five named members get the UAT identity data.
                    default:
                        _identityData = GSEIdentityData.uatIdentityData; // Default fallback
                        break;
                }
                return _identityData;
            }
            return _identityData;
        }
    }
}
