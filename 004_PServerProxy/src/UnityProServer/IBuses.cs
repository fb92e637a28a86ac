using System.Collections;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("601680D3-CDE5-4A5D-A258-504B5199121E")]
    public interface IBuses : IEnumerable
    {
        /// <summary>
        /// Looks up a bus by topological number, extended number, id or a key passed as a VARIANT.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Bus Item([In] int lTopoNumber, [In] int lExtendedNumber, [In] int Id, [MarshalAs(UnmanagedType.Struct), In] object IndexNameKey = null);
    }
}
