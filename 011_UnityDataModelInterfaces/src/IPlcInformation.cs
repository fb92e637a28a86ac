using System;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Plc information obtained from Unity tag, basically appicable for HW replacment.
    /// </summary>
    public interface IPlcInformation
    {
        /// <summary>
        /// PLC identity read from the project; used to decide whether hardware replacement applies.
        /// </summary>
        string ProjectType { get; set; }
        string PartNumber { get; set; }
        string Version { get; set; }
        string VendorName { get; set; }
    }
}
