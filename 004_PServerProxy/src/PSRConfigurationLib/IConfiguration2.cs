using System;
using System.Runtime.InteropServices;

namespace PSRConfigurationLib {
    /// <summary>
    /// Late-bound view of a configuration; the buses come back as a dispatch object.
    /// </summary>
    [ComImport()]
    [Guid("85E5D9DF-3498-452C-9338-08A67CD312C2")]
    public interface IConfiguration2 {
        [DispId(1)]
        object InternalBuses {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
