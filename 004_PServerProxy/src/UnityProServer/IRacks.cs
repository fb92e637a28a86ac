using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("D262E9A3-12F7-4A64-9B05-DD19513028E2")]
    public interface IRacks : IEnumerable
    {
        /// <summary>
        /// Number of racks in the collection.
        /// </summary>
        [DispId(1)]
        int Count
        {
            [DispId(1)]
            get;
        }

        /// <summary>
        /// Finds a rack by topo number, extended number, id or a key passed as a VARIANT.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        Rack Item([In] int lTopoNumber, [In] int lExtendedNumber, [In] int Id, [MarshalAs(UnmanagedType.Struct), In] object IndexNameKey);

        /// <summary>
        /// Creates a rack at the given position from part number and version and returns it.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        Rack AddChild([In] int lTopoNumber, [In] int lExtendedNumber, [MarshalAs(UnmanagedType.BStr), In] string bsPartNumber, [MarshalAs(UnmanagedType.BStr), In] string bsVersion);

        /// <summary>
        /// Deletes the rack at the given position.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void DeleteChild([In] int lTopoNumber, [In] int lExtendedNumber = 0);

        /// <summary>
        /// Replaces a rack in place; the current part number and version must be given along with
        /// the new ones.
        /// </summary>
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        Rack ReplaceChild([In] int lTopoNumber, [In] int lExtendedNumber, [MarshalAs(UnmanagedType.BStr), In] string bsActualPartNumber, [MarshalAs(UnmanagedType.BStr), In] string bsActualVersion, [MarshalAs(UnmanagedType.BStr), In] string bsNewPartNumber, [MarshalAs(UnmanagedType.BStr), In] string bsNewVersion);
    }
}
