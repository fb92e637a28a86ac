// Stand-in for the licensing client's (VelriVia) public API, which is outside code that can't be
// had (and so is the licence server behind it): the licensing entry point, the feature read from
// trusted storage, the capability request, and the exceptions the client throws, as the
// application's LicenseService and licence windows call them. This stand-in ALWAYS refuses: it
// holds no vendor keys, so no licensing object is ever created, no request is ever built or sent,
// no response is ever accepted and no feature is ever found.
using System;

namespace VelriVia
{
    /// <summary>
    /// Attributes a feature carries besides its name and version.
    /// </summary>
    public interface IExtendedLicensingAttributes
    {
        /// <summary>
        /// The vendor string of the feature (it holds "ACT-ID=" followed by the activation ID).
        /// </summary>
        string VendorString { get; }
    }

    /// <summary>
    /// A licensed feature held in trusted storage.
    /// </summary>
    public interface IFeature : IExtendedLicensingAttributes
    {
        /// <summary>
        /// The feature name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The expiration date, or null for a feature that never expires.
        /// </summary>
        DateTime? Expiration { get; }
    }

    /// <summary>
    /// A capability request built for the licence server.
    /// </summary>
    public interface ICapabilityRequestData
    {
        /// <summary>
        /// The request in the binary form sent to the server or saved to a request file.
        /// </summary>
        byte[] ToArray();
    }

    /// <summary>
    /// The licensing object of one identity and trusted storage.
    /// </summary>
    public interface ILicensing : IDisposable
    {
        /// <summary>
        /// The feature of that name in trusted storage, or null if there is none.
        /// </summary>
        IFeature GetFeature(string featureName);

        /// <summary>
        /// Builds a capability request activating (or, with isReturn, returning) the activation ID.
        /// </summary>
        ICapabilityRequestData CreateCapabilityRequest(string activationId, bool isReturn);

        /// <summary>
        /// Sends a capability request to the licence server and gives its response.
        /// </summary>
        byte[] SendCapabilityRequest(string serverUrl, ICapabilityRequestData request);

        /// <summary>
        /// Applies a capability response to trusted storage.
        /// </summary>
        void ProcessCapabilityResponse(byte[] response);

        /// <summary>
        /// Acquires the feature of that name and version.
        /// </summary>
        IFeature AcquireLicense(string featureName, string version);

        /// <summary>
        /// Returns an acquired feature.
        /// </summary>
        void ReturnLicense(IFeature feature);

        /// <summary>
        /// True when the system clock was set back since trusted storage was last written.
        /// </summary>
        bool IsClockWindbackDetected { get; }
    }

    /// <summary>
    /// Creates the licensing object. Stand-in: it holds no vendor keys, so every identity is
    /// refused and no licensing object is ever created.
    /// </summary>
    public static class LicensingFactory
    {
        /// <summary>
        /// Creates the licensing object of the identity data, the trusted-storage folder and the
        /// host ID. Refused: throws PublicLicensingException (vendor keys invalid).
        /// </summary>
        public static ILicensing GetLicensing(byte[] identityData, string storagePath, string hostId)
        {
            throw new PublicLicensingException("No licensing client is available (stand-in): the identity is refused.",
                (uint)ErrorCode.FLXERR_VENDOR_KEYS_INVALID);
        }
    }

    /// <summary>
    /// Thrown by the licensing client; ErrorCode holds the client's error code.
    /// </summary>
    public class PublicLicensingException : Exception
    {
        /// <summary>
        /// Creates the exception with its message and error code.
        /// </summary>
        public PublicLicensingException(string message, uint errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The client's error code (a VelriVia.ErrorCode value).
        /// </summary>
        public uint ErrorCode { get; }
    }

    /// <summary>
    /// Thrown when the licence server answers a request with an error.
    /// </summary>
    public class PublicServiceException : PublicLicensingException
    {
        /// <summary>
        /// Creates the exception with its message and the server's error code.
        /// </summary>
        public PublicServiceException(string message, uint errorCode) : base(message, errorCode)
        {
        }
    }
}
