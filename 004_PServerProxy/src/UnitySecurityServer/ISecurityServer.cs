using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnitySecurityServer
{
    [ComImport]
    [Guid("1B01824D-5DA5-4001-9132-5602DEC81942")]
    public interface ISecurityServer
    {
        /// <summary>
        /// Returns a short for the given product name, not a bool.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        short IsSecurityOn([MarshalAs(UnmanagedType.BStr), In] string productName);
    }
}
