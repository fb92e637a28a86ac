namespace UnityDataModelInterfaces
{
    /// <summary>
    /// To give detailed data for address tag used. Address is determined whether it is dcp space(MSB or LSB)
    /// </summary>
    public interface IAddressInfo
    {
        /// <summary>
        /// MSB and LSB record which byte of a word address is in use, so that a word split into two
        /// variables can be tracked.
        /// </summary>
        string Address { get; set; }
        bool MSBIsSET { get; set; }
        bool LSBIsSET { get; set; }
        string AddressType { get; set; }
    }
}
