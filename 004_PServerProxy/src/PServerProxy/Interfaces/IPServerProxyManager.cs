namespace PServerProxy.Interfaces
{
    public interface IPServerProxyManager
    {
        /// <summary>
        /// Release order: components, then application, then broker.
        /// </summary>
        void ReleaseApplication();

        void ReleaseAllCompnents();

        void ReleasePServerBroker();

        IPServerProjectProxy PServerProjectProxy { get; }

        IPServerIoScanningProxy PServerIoScanningProxy { get; }

        IPServerConfigurationProxy PServerConfigurationProxy { get; }
    }
}
