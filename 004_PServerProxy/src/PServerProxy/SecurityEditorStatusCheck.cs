/*
 * Reports whether security is on by checking the version, whether a named Windows service is
 * installed and the broker's database path, then asking a COM security server for a status code.
 * Each IsSecurityOn call creates and releases its own COM object, and disposal only records a
 * flag.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using UnityProBroker;
using UnitySecurityServer;

namespace PServerProxy
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class SecurityEditorStatusCheck : IDisposable
    {
        ~SecurityEditorStatusCheck()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// A null broker is not stored, so IsSecurityOn fails when it reads the database path, and
        /// its catch turns that into the generic exception.
        /// </summary>
        public SecurityEditorStatusCheck(IPServerBroker unityBroker)
        {
            if (null != unityBroker)
            {
                this._unityBroker = unityBroker;
            }
        }

        /// <summary>
        /// IsSecurityOn(): Checks from where security ON on security database.
        /// </summary>
        /// <param name="unityVersion"></param>
        public bool IsSecurityOn(double unityVersion)
        {
            try
            {
                if (unityVersion < PServerConstants.UnityVersion_16)
                {
                    return false;
                }

                // The COM server is consulted only when a service with this exact name exists;
                // otherwise the result is false.
                if (ServiceController.GetServices().Any(serviceController => serviceController.ServiceName.Equals("SecurityService")))
                {
                    string databasePath = this._unityBroker.SecurityDatabasePath;
                    if (false == string.IsNullOrEmpty(databasePath))
                    {
                        this.unitySec = new SecurityServer();
                        short securityStatus;
                        // The database path picks which of the two name strings the COM query
                        // receives.
                        if (databasePath.Contains("CommonControlExpert"))
                        {
                            securityStatus = this.unitySec.IsSecurityOn("Control Expert");
                        }
                        else
                        {
                            securityStatus = this.unitySec.IsSecurityOn("Unity Pro XL");

                        }
                        // Released before the status is read, so the COM reference is not held
                        // past this call.
                        Marshal.ReleaseComObject(unitySec);
                        // A status of 1 gives false; any other value, such as 0 or 2, gives true.
                        if(securityStatus == 1)
                            return false;

                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                if (null != unitySec)
                {
                    Marshal.ReleaseComObject(unitySec);
                }
                // The original exception is discarded and only this fixed message reaches the
                // caller.
                throw new Exception("Exception on IsSecurityOn method");
            }
        }

        /// <summary>
        /// Dispose(): Disposed the object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose(): Dispose the member of object.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
        }

        #region member variables
        private IPServerBroker _unityBroker;
        private ISecurityServer unitySec;
        private bool disposed = false;
        #endregion
    }
}
