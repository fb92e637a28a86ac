using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    /// <summary>
    /// Declared IUnknown-based, so calls bind by vtable order, not by dispatch id.
    /// </summary>
    [ComImport]
    [Guid("1ED6B57B-0B67-4148-BE59-0642CCDD535F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [DefaultMember("Name")]
    public interface IConfNode
    {
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Returns the child nodes as a new collection on each call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IConfNodes ChildrenList();
    }
}
