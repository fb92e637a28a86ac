/*
 * Constants for hardware I/O module handling: bus categories, index values, paths to the module
 * mapping workbooks, and regular expressions for topological addresses and supported data types.
 */
namespace UnityDataModelInterfaces.Constants
{
    /// <summary>
    /// Constants for elements
    /// </summary>
    public class HwIOModuleDataConstants
    {
        public enum BusCategory
        {
            LocalQuantumBus,
            DIObus, // DropAddr_DIOBusAddr_RackAddr e.g 2_2_0 --> premium hot standby
            RIObus, // DropAddr_RemoteIOPortAddr_RackAddr e.g 1_1_0 --> premium remote Io modules
            ERIObus, // driver : DropAddr_InterfaceAddr_BusBranchAddr_RackAddr e.g 1_1_0_0 --> premium expert in rack
            RIOMx80bus, // driver : DropAddr_InterfaceAddr_BusBranchAddr_RackAddr e.g 1_1_0_0 --> premium remote x80
            XBusM580, // driver : DropAddr_InterfaceAddr_BusBranchAddr_RackAddr e.g 0_1_1_1_0 -- M580
            BusRIODIO,
            XBus,
            XBusMicro,
            Unknown,
        }


        public const int Sheet = 0;
        public const int QuantumToX80RowStart = 2;
        public const int QuantumToX80RowTagsStart = 1;
        public const int QuantumToX80ColStart = 1;

        public const string QuantumHwIoModulesMappingFile = @"\Configuration\SupportedHwModules\LegacyToX80ModuleMapping.xlsx";
        public const string x80ModuleInfoFile = @"\Configuration\SupportedHwModules\X80ModuleInfo.xlsx";

        public const string TopologicalAddrRegex = @"^%Q\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$|^%I\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$|^%QW\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$|^%IW\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$";
        public const string TopologicalAddrRegex_Optimized = @"^%Q\d+\.\d+\.\d+(\.0)?$|^%I\d+\.\d+\.\d+(\.0)?$|^%QW\d+\.\d+\.\d+(\.0)?$|^%IW\d+\.\d+\.\d+(\.0)?$";
        /// <summary>
        /// Matches a module error address such as "%I1.2.MOD.ERR".
        /// </summary>
        public const string TopologicalAddrRegex_ModError = @"^%I\d+\.\d+\.MOD.ERR";
        /// <summary>
        /// Matches a channel error address such as "%I1.2.3.ERR".
        /// </summary>
        public const string TopologicalAddrRegex_ChannelError = @"^%I\d+\.\d+\.\d+\.ERR";

        public const string Variable = @"\w+\s*";

        /// <summary>
        /// Each alternative tests only the start of the type name, so "EBOOL" needs its own
        /// alternative because "^BOOL" cannot match it.
        /// </summary>
        public const string TopoAddressSupportedDataTypes = "^INT|^BOOL|^EBOOL";
    }
}
