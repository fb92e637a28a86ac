/*
 * Records how one variable maps to hardware: its category, bit position, name, direct topological
 * address, module family and whether it is located, plus an optional channel topological address.
 * Every value is fixed at construction except the channel address.
 */
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace SOCUtility.TopoogicalAddrHandling
{
    [ExcludeFromCodeCoverage]
    public class AliasObjectData
    {
        /// <summary>
        /// channelTopologicAddr defaults to an empty string, so callers with no channel address get
        /// empty rather than null.
        /// </summary>
        public AliasObjectData(HardwareReplacementConstants.Category category,
            ushort bitPosition, string varName, string directTopoAddr, HardwareReplacementConstants.ModuleFamily family, 
            bool locatedVariable, string channelTopologicAddr = "")
        {
            Category = category;
            BitPosition = bitPosition;
            VariableName = varName;
            DirectTopoAddr = directTopoAddr;
            Family = family;
            LocatedVariable = locatedVariable;
            ChannelTopologicAddr = channelTopologicAddr;
        }

        public HardwareReplacementConstants.Category Category { get; private set; }
        public ushort BitPosition { get; private set; }

        public string VariableName { get; private set; }

        public string DirectTopoAddr { get; private set; }

        public HardwareReplacementConstants.ModuleFamily Family { get; private set; }

        public bool LocatedVariable { get; private set; }

        /// <summary>
        /// Unlike the other properties, this one has a public setter, so the channel address can be
        /// filled in or replaced after construction.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public string ChannelTopologicAddr { get; set; }
    }
}
