using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces;
namespace UnityDataModel
{
    /// <summary>
    /// The PLC information
    /// </summary>
    public class PlcInformation : IPlcInformation
    {
        /// <inheritdoc />
        public string ProjectType { get ; set; }
        /// <inheritdoc />
        public string PartNumber { get ; set ; }
        /// <inheritdoc />
        public string Version { get ; set; }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public string VendorName { get; set; }
    }
}
