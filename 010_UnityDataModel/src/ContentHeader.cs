using System.Diagnostics.CodeAnalysis;

namespace UnityDataModel
{
    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    public class ContentHeader : UnityDataModelInterfaces.IContentHeader
    {
        /// <inheritdoc />
        public string Name { get; set; }
        /// <inheritdoc />
        public string Version { get; set; }
        /// <inheritdoc />
        public string Organisation { get; set; }
        /// <inheritdoc />
        public string Author { get; set; }

        /// <inheritdoc />
        public bool Crypted { get ; set; }


        /// <inheritdoc />
        public string Comment { get; set; }
        
    }
}
