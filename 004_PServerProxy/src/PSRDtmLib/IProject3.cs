using System;
using System.Runtime.InteropServices;

namespace PSRDtmLib {
    /// <summary>
    /// Exposes the project's DTM root as a dispatch object.
    /// </summary>
    [ComImport()]
    [Guid("A134651F-EA3A-46DF-91EF-02E19D626EB6")]
    public interface IProject3 {
        [DispId(1)]
        object DTMRoot {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }
}
