/*
 * Describes one variable for topological address handling: its name, DDDT name, data type, channel
 * number, category and module family, all fixed when it is built. A combined module-and-channel
 * topological string can be attached later and starts out empty.
 */
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace SOCUtility.TopoogicalAddrHandling
{
    [ExcludeFromCodeCoverage]
    public class TopoAddrVarInfo
    {
        /// <summary>
        /// The constructor does not touch TargetModuleTopologicNumberWithChannel, so it stays empty
        /// until the setter method or the property is used.
        /// </summary>
        public TopoAddrVarInfo(string varName, string dddtName, string dataType, ushort channelNumber,
                                HardwareReplacementConstants.Category category, HardwareReplacementConstants.ModuleFamily moduleFamily)
        {
            VarName = varName;
            DDDTName = dddtName;
            DataType = dataType;
            ChannelNumber = channelNumber;
            Category = category;
            ModuleFamily = moduleFamily;
        }

        public string VarName { get; private set; }

        public string DDDTName { get; private set; }

        public string DataType { get; private set; }

        public ushort ChannelNumber { get; private set; }

        public HardwareReplacementConstants.Category Category { get; private set; }

        public HardwareReplacementConstants.ModuleFamily ModuleFamily { get; private set; }

        /// <summary>
        /// used in case of topo address list for BMEHXMOs
        /// Module no(variable or fixed) + channel number
        /// </summary>
        [ExcludeFromCodeCoverage]
        public string TargetModuleTopologicNumberWithChannel { get; set; } = string.Empty;

        /// <summary>
        /// This does the same as assigning the property directly and does no checking, so passing
        /// null replaces the empty default with null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetTargetModuleTopologicNumberWithChannel(string channelTopologicAddr)
        {
            TargetModuleTopologicNumberWithChannel = channelTopologicAddr;
        }
    }
}
