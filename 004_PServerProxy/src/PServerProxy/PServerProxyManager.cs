using System;
using PServerProxy.Interfaces;
using SOCUtility;
using UnityProBroker;

namespace PServerProxy
{
    public class PServerProxyManager : IPServerProxyManager
    {
        private static PServerProxyManager instance;
        private PServerBroker _pServerBroker;
        /// <summary>
        /// Creates the broker from its class id and builds the proxies only when security is off;
        /// otherwise it throws and the proxies stay unset.
        /// </summary>
        private PServerProxyManager(double unityVersion)
        {
            _pServerBroker = (PServerBroker)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("8BE17D4D-EF5F-11D3-A1CC-000629A2F326")));
            if (!CheckIsUnitySecurityEnabled(_pServerBroker, unityVersion))
            {
                PServerProxyData = new PServerProxyData(_pServerBroker);
                PServerProjectProxy = new PServerProjectProxy(PServerProxyData);
                PServerIoScanningProxy = new  PServerIoScanningProxy(PServerProxyData);
                PServerConfigurationProxy = new PServerConfigurationProxy(PServerProxyData);
            }
            else
            {
                throw new SOCConveterException("UnitySecurityEnabled");
            }
        }

        /// <summary>
        /// Replaces any earlier instance without releasing its broker or application.
        /// </summary>
        public static void InstantiatePserver(double unityVersion )
        {
            instance = new PServerProxyManager(unityVersion);
        }

        /// <summary>
        /// Returns null until InstantiatePserver has succeeded.
        /// </summary>
        public static PServerProxyManager GetPServerProxyInstance()
        {
            return instance;
        }

        private bool CheckIsUnitySecurityEnabled(PServerBroker pServerBroker, double unityVersion)
        {
            bool isSecurityOn;
            // The checker is disposed before the result is returned, even if the check throws.
            using (var securityEditorStatusCheck = new SecurityEditorStatusCheck(pServerBroker))
            {
                isSecurityOn = securityEditorStatusCheck.IsSecurityOn(unityVersion);
            }
            return isSecurityOn;
        }
        
        public void ReleaseApplication()
        {
            PServerProxyData.ReleaseApplication();
        }

        /// <summary>
        /// Closes and releases the project but keeps the application and broker alive.
        /// </summary>
        public void ReleaseAllCompnents()
        {
            PServerProxyData?.CloseAndReleaseProject();
        }

        /// <summary>
        /// Sets the field to null after the final release, so repeat calls do nothing.
        /// </summary>
        public void ReleasePServerBroker()
        {
            if (_pServerBroker != null)
            {
                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(_pServerBroker);
                _pServerBroker = null;
            }
        }
        private IPServerProxyData PServerProxyData { get; }

        public IPServerProjectProxy PServerProjectProxy { get; }

        public IPServerIoScanningProxy PServerIoScanningProxy { get; }

        public IPServerConfigurationProxy PServerConfigurationProxy { get; }

    }
}
