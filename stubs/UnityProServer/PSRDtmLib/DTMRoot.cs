// Stand-in for the engineering server's DTM type library (PSRDtmLib): the DTM root that 004 reaches
// through IProject3.DTMRoot, with only the members that 004 calls. The server's IID for IDTMRoot is
// not in the repo: the GUID below is a placeholder made for this stand-in.
using System.Runtime.InteropServices;
using UnityProServer;

namespace PSRDtmLib
{
    [ComImport]
    [Guid("8FFB7799-4FEE-4BC0-8232-E4B3665DF74C")]
    public interface IDTMRoot
    {
        /// <summary>
        /// Adds a device DTM below the parent DTM and returns the new DTM's id.
        /// </summary>
        [DispId(1)]
        void AddSlaveDtm([MarshalAs(UnmanagedType.BStr), In] string bsParentDtmId, [MarshalAs(UnmanagedType.BStr), In] string bsFatherProtocolId, [MarshalAs(UnmanagedType.BStr), In] string bsDeviceTypeName, [MarshalAs(UnmanagedType.BStr), In] string bsProgId, [MarshalAs(UnmanagedType.BStr), In] string bsVersion, [MarshalAs(UnmanagedType.BStr), In] string bsAliasName, [In] bool vbOption, [MarshalAs(UnmanagedType.BStr)] out string pbsDtmId);

        /// <summary>
        /// Returns the DTM with the given id, or null when there is none.
        /// </summary>
        [DispId(2)]
        void GetDtmFromDtmId([MarshalAs(UnmanagedType.BStr), In] string bsDtmId, [MarshalAs(UnmanagedType.Interface)] out PServerDtm ppDtm);

        /// <summary>
        /// Hands back the project's DTMs as an IPServerDtms collection.
        /// </summary>
        [DispId(3)]
        void Dtms([MarshalAs(UnmanagedType.Struct), In, Out] ref object pvDtms);
    }

    [ComImport]
    [Guid("8FFB7799-4FEE-4BC0-8232-E4B3665DF74C")]
    public interface DTMRoot : IDTMRoot
    {
    }
}
