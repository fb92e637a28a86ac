using UnityDataModelInterfaces;

namespace UnityDataModel
{
    /// <summary>
    /// AddressInfo used to store address found in Unisysm states
    /// </summary>
    public class AddressInfo : IAddressInfo
    {
        /// <summary>
        /// This property stores actual address
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Describes whether MSB is SET or not
        /// </summary>
        public bool MSBIsSET { get; set; }

        /// <summary>
        /// Describes whether LSB is SET or not
        /// </summary>
        public bool LSBIsSET { get; set; }

        /// <summary>
        /// Describes about address type, whether it is Input/Output/SFC
        /// </summary>
        public string AddressType { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="address">address</param>
        /// <param name="addressType">Input/Output/SFC</param>
        /// <param name="msbisSet">true if MSB is set</param>
        /// <param name="lsbisSet">true if LSB is set</param>
        public AddressInfo(string address, string addressType = "NOT DEFINED", bool msbisSet = false, bool lsbisSet = false)
        {
            // Every value is stored as given, so a null or empty address is kept unchanged.
            Address = address;
            MSBIsSET = msbisSet;
            LSBIsSET = lsbisSet;
            // Unless the caller passes a type, AddressType is "NOT DEFINED" and both bit flags are
            // false.
            AddressType = addressType;
        }
    }
}
