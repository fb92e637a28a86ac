/*
 * Read-only link between a state RAM address and a direct topological address, carrying the
 * variable name and category.
 */
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface IStateRamToTopoAddressLink
    {
        string DirectTopoAddr { get; }
        string VariableName { get; }
        Category Category { get;  }
        string StateRamAddr { get; }
    }
}
