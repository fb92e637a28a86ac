using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("07BC0875-8488-4FA4-9502-C19E0D9A1443")]
    [DefaultMember("Name")]
    public interface IBus
    {
        /// <summary>
        /// Dispatch id 0 makes Name the default member.
        /// </summary>
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
