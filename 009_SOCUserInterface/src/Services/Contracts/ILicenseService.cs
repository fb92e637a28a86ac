using System;
using System.Threading.Tasks;
using VelriVia;

namespace SOCUserInterface.Services.Contracts
{
    /// <summary>
    /// Provides contract to implement a service for managing Flxnet licensing operations.
    /// </summary>
    public interface ILicenseService
    {
        /// <summary>
        /// Initializes the licensing system with the provided identity data, storage path, host ID, and activation ID.
        /// </summary>
        /// <param name="identityData">The identity data required for licensing as a byte array.</param>
        /// <param name="storagePath">The path where licensing data will be stored.</param>
        /// <param name="hostId">The host ID for licensing.</param>
        /// <param name="activationId">The activation ID for licensing.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a boolean value indicating true if initialization was successful; otherwise, false.</returns>
        Task<bool> InitializeLicensing(byte[] identityData, string storagePath, string hostId, string activationId);

        /// <summary>
        /// Generates a capability request for the specified activation ID and request type.
        /// </summary>
        /// <param name="activationId">The activation ID for the request.</param>
        /// <param name="type">The type of license request.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the capability request data.</returns>
        Task<ICapabilityRequestData> GenerateCapabilityRequest(string activationId, LicenseService.LicenseRequestType type);

        /// <summary>
        /// Sends a capability request to the specified server URL using the given activation ID, feature name, and request type.
        /// </summary>
        /// <param name="serverUrl">The server URL to send the request to.</param>
        /// <param name="activationId">The activation ID for the request.</param>
        /// <param name="featureName">The name of the feature to request.</param>
        /// <param name="requestType">The type of license request.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a tuple with a boolean indicating success or failure, and the license status.</returns>
        Task<(bool, LicenseStatus)> SendCapabilityRequest(string serverUrl, string activationId, string featureName, LicenseService.LicenseRequestType requestType);

        /// <summary>
        /// Processes the capability response received from the server for the specified feature name.
        /// </summary>
        /// <param name="response">The response data as a byte array.</param>
        /// <param name="featureName">The name of the feature to process the response for.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the processed license status.</returns>
        Task<LicenseStatus> ProcessCapabilityResponse(byte[] response, string featureName);

        /// <summary>
        /// Acquires and returns a license for the requested feature and version.
        /// </summary>
        /// <param name="requestedFeature">The name of the requested feature.</param>
        /// <param name="requestedVersion">The version of the requested feature.</param>
        /// <returns>A license status indicating the result of the acquisition.</returns>
        LicenseStatus AcquireAndReturnLicense(string requestedFeature, string requestedVersion);

        /// <summary>
        /// Saves the capability request data to the specified file path.
        /// </summary>
        /// <param name="filePath">The file path to save the data to.</param>
        /// <param name="requestData">The capability request data to save.</param>
        /// <returns>true if save was successful; otherwise, false.</returns>
        bool SaveCapabilityRequest(string filePath, ICapabilityRequestData requestData);

        /// <summary>
        /// Retrieves the license content for the specified feature and version. 
        /// </summary>       
        /// <returns>It will return the IFeature object containing the license details and content</returns>
        IFeature TSContent();

        /// <summary>
        /// Retrieves the remaining days until the license for the specified feature expires.
        /// </summary>
        /// <returns>The number of remaining days, or null if it cannot be determined.</returns>
        int? GetRemainingDays();

        /// <summary>
        /// Validates the license ID based on the specified activation or deactivation criteria.
        /// </summary>
        /// <param name="licenseId">The license ID to validate.</param>
        /// <param name="isActivation">A value indicating whether the validation is for activation (true) or deactivation (false).</param>
        /// <returns>A tuple containing a boolean indicating validity and a message describing the validation result.</returns>
        (bool isValid, string message) ValidateLicenseId(string licenseId, bool isActivation);

        /// <summary>
        /// Occurs when the license status changes.
        /// </summary>
        event EventHandler<LicenseStatusEventArgs> OnLicenseStatusChanged;

        /// <summary>
        /// Disposes the resources used by the license service.
        /// </summary>
        void Dispose();

        /// <summary>
        /// This method handles licensing exceptions and extracts flxnet error messages and returns a PublicLicensingException.
        /// </summary>
        (string flxnetErrorMessage, PublicLicensingException licenseException) HandleLicensingException(Exception exc);

        /// <summary>
        /// This method detects system clock wind back.
        /// </summary>
        bool ClockWindBackDetection();
    }
}
