// Stand-in for the engineering server's broker type library (UnityProBroker): the PServerBroker
// co-class interface that 004 names, and an in-memory broker that starts in-memory applications
// (UnityProServer.ApplicationClass). The program itself creates the broker from its CLSID over COM
// (PServerProxyManager), which only the installed server answers, on Windows.
using System.Runtime.InteropServices;
using UnityProServer;

namespace UnityProBroker
{
    [ComImport]
    [Guid("359686EA-EF6E-11D3-A1CC-000629A2F326")]
    [CoClass(typeof(PServerBrokerClass))]
    public interface PServerBroker : IPServerBroker
    {
    }

    public class PServerBrokerClass : PServerBroker
    {
        /// <summary>
        /// An in-memory broker has no security database.
        /// </summary>
        public string SecurityDatabasePath { get; } = string.Empty;

        public Application NewApplication()
        {
            return new ApplicationClass();
        }
    }
}
