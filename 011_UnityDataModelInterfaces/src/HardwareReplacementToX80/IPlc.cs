/*
 * Describes a controller by family and part number, and groups its buses by bus category, with a
 * method for adding a bus.
 */
using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface IPlc
    {
        HardwareReplacementConstants.Family Family { get; }
        string PartNumber { get; }
        Dictionary<Constants.HwIOModuleDataConstants.BusCategory, List<IBus>> BusesInPlc { get; }
        void AddBusToPlc(string busPartNum, IBus bus);
    }
}
