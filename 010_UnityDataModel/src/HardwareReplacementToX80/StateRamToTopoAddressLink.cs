using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    /// <summary>
    /// Has the association required for CTRN generation
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StateRamToTopoAddressLink : IStateRamToTopoAddressLink
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="directTopoAddr"></param>
        /// <param name="variableName"></param>
        /// <param name="category"></param>
        /// <param name="stateRamAddr"></param>
        public StateRamToTopoAddressLink(string directTopoAddr, string variableName, HardwareReplacementConstants.Category category, string stateRamAddr)
        {
            // All four values are fixed at construction; the private setters are never used after
            // this.
            DirectTopoAddr = directTopoAddr;
            VariableName = variableName;
            Category = category;
            StateRamAddr = stateRamAddr;
        }

        /// <summary>
        /// Topological address
        /// </summary>
        public string DirectTopoAddr { get; private set; }

        /// <summary>
        /// EFB variable associated with topological address
        /// </summary>
        public string VariableName { get; private set; }

        /// <summary>
        /// Variable type associated with topological address: Input/Output
        /// </summary>
        public HardwareReplacementConstants.Category Category { get; private set; }

        /// <summary>
        /// M580 module State RAM address to which the topological address has once successfully mapped
        /// </summary>
        public string StateRamAddr { get; private set; }
    }
}
