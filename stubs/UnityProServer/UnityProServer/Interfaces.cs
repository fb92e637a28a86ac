// Stand-in for the engineering server's type library (UnityProServer): the interop interfaces that
// the repo lacks, with only the members that 004 calls. The server is a host program reached over
// COM and is not rebuilt. The server's own IIDs for these interfaces are not in the repo: the
// GUIDs below are placeholders made for this stand-in.
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("46295D07-9D51-4D6C-BAE0-8E5108DCAFF0")]
    public interface IApplication
    {
        /// <summary>
        /// Names the settings file that the next NewProject or ImportProject takes up.
        /// </summary>
        [DispId(1)]
        void SetProjectSettingsTemplate([MarshalAs(UnmanagedType.BStr), In] string ProjectSettingsFileName);

        [DispId(2)]
        void NewProject([MarshalAs(UnmanagedType.BStr), In] string ProjectName, [MarshalAs(UnmanagedType.BStr), In] string CpuPartNumber, [MarshalAs(UnmanagedType.BStr), In] string CpuVersion);

        [DispId(3)]
        void ImportProject([MarshalAs(UnmanagedType.BStr), In] string FileNameToImport);

        /// <summary>
        /// The open project, as a dispatch object; callers cast it to Project.
        /// </summary>
        [DispId(4)]
        object ProjectForMultiWriter
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [DispId(5)]
        void ProjectClose();
    }

    /// <summary>
    /// Base of IProject2; 004 calls none of its own members.
    /// </summary>
    [ComImport]
    [Guid("35F64579-B60D-4B94-898B-D3A2AD6147A8")]
    public interface IProject
    {
    }

    /// <summary>
    /// Child list of a configuration node; the children of a bus are its drops (IDrops).
    /// </summary>
    [ComImport]
    [Guid("80701747-1F9F-4BB3-AB75-563AB420407C")]
    public interface IConfNodes
    {
    }

    [ComImport]
    [Guid("6E3C67CF-748C-4E75-BE92-3E679913ED26")]
    public interface IModule
    {
        /// <summary>
        /// The module's topological address as a string, such as "0.0.2".
        /// </summary>
        [DispId(4)]
        string TopoAddress
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
