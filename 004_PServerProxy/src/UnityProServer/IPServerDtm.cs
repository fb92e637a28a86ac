using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("90B58E1F-4E87-4180-BE3B-D90DCCAF2752")]
    [DefaultMember("AliasName")]
    public interface IPServerDtm
    {
        /// <summary>
        /// Default member; the alias can be read and written.
        /// </summary>
        [DispId(0)]
        string AliasName
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(0)]
            [param: MarshalAs(UnmanagedType.BStr), In]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            set;
        }

        /// <summary>
        /// Read-only identifier of this DTM.
        /// </summary>
        [DispId(2)]
        string DtmId
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The XML goes in as a BSTR; pvbApplicationError reports whether the server rejected it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(13)]
        void SetControlParameter([MarshalAs(UnmanagedType.BStr), In] string bstrXmlControlParameter, out bool pvbApplicationError);

        /// <summary>
        /// Returns the current control parameters as XML plus an error flag; check the flag before
        /// using the text.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(14)]
        void GetControlParameter([MarshalAs(UnmanagedType.BStr)] out string pbstrXmlControlParameter, out bool pvbApplicationError);
    }
}
