using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("EFEBB186-AEAE-4E74-BEDC-51F40DAA26B4")]
    public interface IProject2 : IProject
    {
        /// <summary>
        /// The configuration must be released before the project, as CloseAndReleaseProject does.
        /// </summary>
        [DispId(13)]
        Configuration Configuration
        {
            [DispId(13)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Export option defaults to 0 when omitted.
        /// </summary>
        [DispId(33)]
        void Export([MarshalAs(UnmanagedType.BStr), In] string FileNameToExport, [In] int ExportOption = 0);
    }
}
