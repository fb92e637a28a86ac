using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("952F5893-8F98-49E2-BFBD-A5F787D2BF7D")]
    [DefaultMember("Name")]
    public interface IRack
    {
        [DispId(0)]
        string Name
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The topological address comes back as a string, not a number.
        /// </summary>
        [DispId(4)]
        string TopoAddress
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(11)]
        Modules Modules
        {
            [DispId(11)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
