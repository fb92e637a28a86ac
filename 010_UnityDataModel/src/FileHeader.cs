using System;
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces;
namespace UnityDataModel
{
    /// <summary>
    /// The file header class
    /// </summary>
    public class FileHeader : IFileHeader
    {
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public string Company { get ; set ;}
        /// <inheritdoc />
        public string Product { get; set; }
        /// <inheritdoc />
        public string DateTime { get ; set ;}
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public string Content { get ; set; }
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public string DtdVersion { get ; set ;}
    }
}
