using System.Collections;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("648B3134-82F0-4DD9-A522-3FB8AF1DC017")]
    public interface IModules : IEnumerable
    {
        /// <summary>
        /// Adds a module at the given position by part number and version, returning it.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Module AddChild([In] int lTopoNumber, [In] int lExtendedNumber, [MarshalAs(UnmanagedType.BStr), In] string bsPartNumber, [MarshalAs(UnmanagedType.BStr), In] string bsVersion);
    }
}
