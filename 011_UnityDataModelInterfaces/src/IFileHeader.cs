using System;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// File header to provide Basic info about the xml.
    /// </summary>
    public interface IFileHeader
    {
        string Company { get; set; }
        string Product { get; set; }
        /// <summary>
        /// Kept as the text found in the file header, not parsed.
        /// </summary>
        string DateTime { get; set; }
        string Content { get; set; }
        string DtdVersion { get; set; }
    }
}
