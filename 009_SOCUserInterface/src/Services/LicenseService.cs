using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SOCResources.Resources;
using SOCUserInterface.Services.Contracts;
using SOCUserInterface.Utilities;
using SOCUtility;
using VelriVia;

namespace SOCUserInterface.Services
{
    /// <summary>
    /// The licence service of the converter, on the licensing client (VelriVia): it creates the
    /// licensing object of the identity and trusted storage, reads the converter's feature from
    /// trusted storage, and builds, sends and applies capability requests and responses.
    /// </summary>
    public class LicenseService : ILicenseService
    {
        /// <summary>
        /// What a capability request asks for.
        /// </summary>
        public enum LicenseRequestType
        {
            Activation,
            Deactivation
        }

        #region Data Members
        /// <summary>
        /// Null until InitializeLicensing succeeds.
        /// </summary>
        private ILicensing _licensing;

        /// <summary>
        /// An activation or deactivation ID: letters, digits and hyphens.
        /// </summary>
        private static readonly Regex LicenseIdPattern = new Regex(@"^[A-Za-z0-9\-]+$");
        #endregion

        public event EventHandler<LicenseStatusEventArgs> OnLicenseStatusChanged;

        #region ILicenseService
        /// <summary>
        /// Creates the licensing object; a refusal of the client is thrown to the caller.
        /// </summary>
        public async Task<bool> InitializeLicensing(byte[] identityData, string storagePath, string hostId, string activationId)
        {
            LogManager.WriteMessage("LicenseService --> InitializeLicensing " + (string.IsNullOrEmpty(activationId) ? "without" : "with") + " activation ID");
            Dispose();
            // Not resumed on the caller's context: the start blocks its UI thread on this call.
            _licensing = await Task.Run(() => LicensingFactory.GetLicensing(identityData, storagePath, hostId)).ConfigureAwait(false);
            return _licensing != null;
        }

        public async Task<ICapabilityRequestData> GenerateCapabilityRequest(string activationId, LicenseRequestType type)
        {
            ILicensing licensing = GetInitializedLicensing();
            return await Task.Run(() => licensing.CreateCapabilityRequest(activationId, type == LicenseRequestType.Deactivation));
        }

        /// <summary>
        /// Sends the request, applies the server's response and reads the feature back. A feature
        /// missing afterwards is thrown as the server's FLXERR_FEATURE_NOT_FOUND (for a
        /// deactivation, that is its success).
        /// </summary>
        public async Task<(bool, LicenseStatus)> SendCapabilityRequest(string serverUrl, string activationId, string featureName, LicenseRequestType requestType)
        {
            ILicensing licensing = GetInitializedLicensing();
            IFeature feature = await Task.Run(() =>
            {
                ICapabilityRequestData request = licensing.CreateCapabilityRequest(activationId, requestType == LicenseRequestType.Deactivation);
                licensing.ProcessCapabilityResponse(licensing.SendCapabilityRequest(serverUrl, request));
                return licensing.GetFeature(featureName);
            });

            if (feature == null)
            {
                throw new PublicServiceException(ConstantData.elvavelErrorCode[ErrorCode.FLXERR_FEATURE_NOT_FOUND], (uint)ErrorCode.FLXERR_FEATURE_NOT_FOUND);
            }

            LicenseStatus status = new LicenseStatus(true, LicenseStatusType.Info, feature.Name);
            RaiseLicenseStatusChanged(status);
            return (true, status);
        }

        /// <summary>
        /// Applies a response file. A feature missing afterwards is thrown as
        /// FLXERR_FEATURE_NOT_FOUND (for a deactivation response, that is its success).
        /// </summary>
        public async Task<LicenseStatus> ProcessCapabilityResponse(byte[] response, string featureName)
        {
            ILicensing licensing = GetInitializedLicensing();
            IFeature feature = await Task.Run(() =>
            {
                licensing.ProcessCapabilityResponse(response);
                return licensing.GetFeature(featureName);
            });

            if (feature == null)
            {
                throw new PublicLicensingException(ConstantData.elvavelErrorCode[ErrorCode.FLXERR_FEATURE_NOT_FOUND], (uint)ErrorCode.FLXERR_FEATURE_NOT_FOUND);
            }

            LicenseStatus status = new LicenseStatus(true, LicenseStatusType.Info, feature.Name);
            RaiseLicenseStatusChanged(status);
            return status;
        }

        /// <summary>
        /// Acquires the feature and returns it at once. Any refusal gives a failed status with the
        /// client's message.
        /// </summary>
        public LicenseStatus AcquireAndReturnLicense(string requestedFeature, string requestedVersion)
        {
            LicenseStatus status;
            try
            {
                ILicensing licensing = GetInitializedLicensing();
                IFeature feature = licensing.AcquireLicense(requestedFeature, requestedVersion);
                licensing.ReturnLicense(feature);
                status = new LicenseStatus(true, LicenseStatusType.Info, feature.Name);
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("LicenseService", "AcquireAndReturnLicense", exc);
                (string message, PublicLicensingException _) = HandleLicensingException(exc);
                status = new LicenseStatus(false, LicenseStatusType.Error, string.IsNullOrEmpty(message) ? exc.Message : message);
            }

            RaiseLicenseStatusChanged(status);
            return status;
        }

        public bool SaveCapabilityRequest(string filePath, ICapabilityRequestData requestData)
        {
            try
            {
                File.WriteAllBytes(filePath, requestData.ToArray());
                return true;
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("LicenseService", "SaveCapabilityRequest", exc);
                return false;
            }
        }

        /// <summary>
        /// The converter's feature in trusted storage; null when licensing is not initialized or
        /// holds no such feature.
        /// </summary>
        public IFeature TSContent()
        {
            return _licensing?.GetFeature(ConstantData.GetFeatureName());
        }

        /// <summary>
        /// Days left until the feature expires (rounded up); Int32.MaxValue for a feature that
        /// never expires; null without a feature.
        /// </summary>
        public int? GetRemainingDays()
        {
            IFeature feature = TSContent();
            if (feature == null)
            {
                return null;
            }

            if (!feature.Expiration.HasValue)
            {
                return Int32.MaxValue;
            }

            return (int)Math.Ceiling((feature.Expiration.Value - DateTime.Now).TotalDays);
        }

        /// <summary>
        /// An ID is valid when it is not blank and holds only letters, digits and hyphens.
        /// </summary>
        public (bool isValid, string message) ValidateLicenseId(string licenseId, bool isActivation)
        {
            if (!string.IsNullOrWhiteSpace(licenseId) && LicenseIdPattern.IsMatch(licenseId))
            {
                return (true, string.Empty);
            }

            return (false, ResourceLoader.GetResourceStringValue(isActivation ? "LicenseActivationFail" : "LicenseDeactivationFail"));
        }

        public void Dispose()
        {
            if (_licensing != null)
            {
                _licensing.Dispose();
                _licensing = null;
            }
        }

        /// <summary>
        /// Finds the licensing exception in exc or its inner exceptions and gives its message from
        /// ConstantData.elvavelErrorCode (the exception's own message for a code not listed).
        /// Any other exception gives an empty message and null.
        /// </summary>
        public (string flxnetErrorMessage, PublicLicensingException licenseException) HandleLicensingException(Exception exc)
        {
            for (Exception current = exc; current != null; current = current.InnerException)
            {
                PublicLicensingException licensingException = current as PublicLicensingException;
                if (licensingException != null)
                {
                    string message;
                    if (!ConstantData.elvavelErrorCode.TryGetValue((ErrorCode)licensingException.ErrorCode, out message))
                    {
                        message = licensingException.Message;
                    }
                    return (message, licensingException);
                }
            }

            return (string.Empty, null);
        }

        /// <summary>
        /// False while licensing is not initialized.
        /// </summary>
        public bool ClockWindBackDetection()
        {
            return _licensing != null && _licensing.IsClockWindbackDetected;
        }
        #endregion

        #region Private Methods
        private ILicensing GetInitializedLicensing()
        {
            if (_licensing == null)
            {
                throw new InvalidOperationException("Licensing is not initialized.");
            }
            return _licensing;
        }

        private void RaiseLicenseStatusChanged(LicenseStatus status)
        {
            OnLicenseStatusChanged?.Invoke(this, new LicenseStatusEventArgs(status));
        }
        #endregion
    }
}
