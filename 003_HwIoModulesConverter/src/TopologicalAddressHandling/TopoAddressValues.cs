using System;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace HwIoModulesConverter.TopologicalAddressHandling
{
    /// <summary>
    /// Components of a direct topological address once TopologicalAddrHandler.GetTopoAddressValues
    /// has normalised it: [0] ref type, [1] bus, [2] drop, [3] rack, [4] module slot, [5] channel and
    /// an optional [6] discrete word reference (for example %IW\1.2\0.3.1.2).
    /// </summary>
    public class TopoAddressValues
    {
        /// <summary>
        /// Keeps the address components. The category follows the ref type: %I/%IW are inputs,
        /// %Q/%QW outputs. Premium addresses (and M580 applications read as Premium) end in ".0" or
        /// ".ERR" rather than in a discrete word reference, so none is kept for them.
        /// </summary>
        public TopoAddressValues(ushort busNum, ushort dropNum, ushort rackNum, ushort moduleSlotNum, ushort channelNumber,
            string topoRefType, string discreteWordRefNumber, string projectFamily, bool isM580ApplicationAsInputOnlyPremium)
        {
            BusNum = busNum;
            DropNum = dropNum;
            RackNum = rackNum;
            ModuleSlotNum = moduleSlotNum;
            ChannelNumber = channelNumber;
            TopoRefType = topoRefType ?? string.Empty;
            bool isPremium = projectFamily == "Premium" || isM580ApplicationAsInputOnlyPremium;
            DiscreteWordRefNumber = isPremium ? string.Empty : (discreteWordRefNumber ?? string.Empty);

            if (TopoRefType.StartsWith("%I", StringComparison.OrdinalIgnoreCase))
            {
                Category = HardwareReplacementConstants.Category.Input;
            }
            else if (TopoRefType.StartsWith("%Q", StringComparison.OrdinalIgnoreCase))
            {
                Category = HardwareReplacementConstants.Category.Output;
            }
            else
            {
                Category = HardwareReplacementConstants.Category.None;
            }
        }

        public ushort BusNum { get; private set; }

        public ushort DropNum { get; private set; }

        public ushort RackNum { get; private set; }

        public ushort ModuleSlotNum { get; private set; }

        /// <summary>
        /// Channel of the source module; AdjustChannelNumber makes it relative to a later target
        /// module.
        /// </summary>
        public ushort ChannelNumber { get; private set; }

        /// <summary>
        /// %I, %IW, %Q or %QW, as written in the address.
        /// </summary>
        public string TopoRefType { get; private set; }

        /// <summary>
        /// 1-based word reference of a discrete module mapped by word; empty when the address has
        /// none.
        /// </summary>
        public string DiscreteWordRefNumber { get; private set; }

        public HardwareReplacementConstants.Category Category { get; private set; }

        /// <summary>
        /// Moves the channel past a target module of the given channel length, so that it counts
        /// from the start of the next target module. Example: channel 10 past an 8-channel module
        /// becomes channel 2.
        /// </summary>
        public void AdjustChannelNumber(uint channelLength)
        {
            ChannelNumber = Convert.ToUInt16(ChannelNumber - channelLength);
        }
    }
}
