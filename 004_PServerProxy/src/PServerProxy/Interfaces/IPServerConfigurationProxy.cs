namespace PServerProxy.Interfaces
{
    public interface IPServerConfigurationProxy
    {
        /// <summary>
        /// Sends the request file to the server configuration; requestType and currentPerc go with
        /// it.
        /// </summary>
        void Request(string requestFilePath, double currentPerc, string requestType);
    }
}
