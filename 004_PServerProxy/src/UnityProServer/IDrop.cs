using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("06F5F958-C8DC-4278-9BDD-FA96A874BE11")]
    [DefaultMember("Name")]
    public interface IDrop
    {
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Racks of this drop, fetched through the interface on each access.
        /// </summary>
        [DispId(12)]
        Racks Racks
        {
            [DispId(12)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}
