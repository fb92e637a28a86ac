using System;

namespace SOCUserInterface.Services
{
    /// <summary>
    /// Data of ILicenseService.OnLicenseStatusChanged: the status the last operation ended with.
    /// </summary>
    public class LicenseStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the event data.
        /// </summary>
        public LicenseStatusEventArgs(LicenseStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// The licence status.
        /// </summary>
        public LicenseStatus Status { get; }
    }
}
