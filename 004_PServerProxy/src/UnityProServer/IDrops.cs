using System.Collections;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("43390B2E-629C-44A0-8267-ECC4AE65E626")]
    public interface IDrops : IEnumerable
    {
        /// <summary>
        /// Drops are looked up by topo number, extended number, id or key.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Drop Item([In] int lTopoNumber, [In] int lExtendedNumber, [In] int Id, [MarshalAs(UnmanagedType.Struct), In] object IndexNameKey = null);

        /// <summary>
        /// Removes the drop at the given topological and extended numbers.
        /// </summary>
        [DispId(7)]
        void DeleteChild([In] int lTopoNumber, [In] int lExtendedNumber = -1);
    }
}
