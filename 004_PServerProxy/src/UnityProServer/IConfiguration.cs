using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("D07185B1-00D0-11D5-A242-0006296240B1")]
    public interface IConfiguration
    {
        /// <summary>
        /// Sends a request file to the server by name.
        /// </summary>
        [DispId(8)]
        void Request([MarshalAs(UnmanagedType.BStr), In] string RequestFileName);
    }
}
