using System;
using System.Runtime.InteropServices;

namespace UnityProBroker
{
    [ComImport]
    [Guid("359686EA-EF6E-11D3-A1CC-000629A2F326")]
    public interface IPServerBroker
    {
        /// <summary>
        /// Each call starts a new server application.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        UnityProServer.Application NewApplication();

        /// <summary>
        /// Path to the security database, returned as a BSTR.
        /// </summary>
        [DispId(6)]
        string SecurityDatabasePath
        {
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
