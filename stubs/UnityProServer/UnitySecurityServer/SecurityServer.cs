// Stand-in for the engineering server's security type library (UnitySecurityServer): the
// SecurityServer co-class interface that SecurityEditorStatusCheck creates with `new`, and its
// co-class as a COM class. There is no in-memory security server: the security state is asked of
// the installed server only, over COM, so on a machine without it the creation fails and the
// check reports its failure. The server's CLSID is not in the repo: the class GUID below is a
// placeholder made for this stand-in.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnitySecurityServer
{
    [ComImport]
    [Guid("1B01824D-5DA5-4001-9132-5602DEC81942")]
    [CoClass(typeof(SecurityServerClass))]
    public interface SecurityServer : ISecurityServer
    {
    }

    [ComImport]
    [Guid("52D65CCB-9144-43D7-BB95-33124E027766")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SecurityServerClass : SecurityServer
    {
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern short IsSecurityOn([MarshalAs(UnmanagedType.BStr), In] string productName);
    }
}
