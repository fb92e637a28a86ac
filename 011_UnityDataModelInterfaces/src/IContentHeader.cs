using System;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Content header to provide Basic info about the xml.
    /// </summary>
    public interface IContentHeader
    {
        string Name { get; set; }
        string Version { get; set; }
        string Organisation { get; set; }
        string Author { get; set; }
        /// <summary>
        /// When true, the content is encrypted and cannot be read as program text.
        /// </summary>
        bool Crypted { get; set; }
        string Comment { get; set; }
    }
}
