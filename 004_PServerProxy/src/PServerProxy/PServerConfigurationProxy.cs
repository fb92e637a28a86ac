/*
 * Reports progress, then forwards a request file to the project configuration taken from the
 * injected proxy data. Cancellation is rethrown as SOCConveterException carrying the cancel
 * message. Any other failure is logged and rethrown with a generic message. The configuration COM
 * object is released in finally, whether or not the request succeeds.
 */
using System;
using System.Runtime.InteropServices;

using UnityProServer;
using SOCUtility;
using PServerProxy.Interfaces;

namespace PServerProxy
{
    public class PServerConfigurationProxy : IPServerConfigurationProxy
    {
        IPServerProxyData PServerProxyData
        { get; }

        public PServerConfigurationProxy(IPServerProxyData pServerProxyData)
        {
            PServerProxyData = pServerProxyData;
        }

        public void Request(string requestFilePath, double currentPerc, string requestType)
        {
            IConfiguration conf = null;
            try
            {
                ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", requestType);
                // When the proxy data is null, conf stays null and the request is skipped without
                // error.
                conf = PServerProxyData?.Project.Configuration;
                if (conf != null)
                {
                    conf.Request(requestFilePath);
                }
            }
            catch (Exception exception)
            {
                // An exception whose message matches the "CancelProgress" resource, ignoring case,
                // counts as a cancellation.
                if (exception.Message.Equals(SOCResources.Resources.ResourceLoader.GetResource("CancelProgress") as string, StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new SOCConveterException(SOCResources.Resources.ResourceLoader.GetResource("CancelProgress") as string);
                }
                else
                {
                    LogManager.WriteErrorLog("PServerConfigurationProxy", "Request", exception);
                    throw new SOCConveterException("Request File Failed");
                }
            }
            finally
            {
                // FinalReleaseComObject drops all of this runtime wrapper's references to the COM
                // object at once.
                if (conf != null)
                    Marshal.FinalReleaseComObject(conf);
                conf = null;
            }
        }
    }
}
