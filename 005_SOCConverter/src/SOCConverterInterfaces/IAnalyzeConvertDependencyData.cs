using System.Collections.Generic;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;

namespace SOCConverterInterfaces
{
    /// <summary>
    /// Analysis results handed from the core to the converters (implemented by the core's
    /// AnalyzeConvertDependencyData).
    /// </summary>
    public interface IAnalyzeConvertDependencyData
    {
        /// <summary>
        /// DFB instances with their data types, used for the push/pull commands.
        /// </summary>
        List<DfbData> DfbdataInstances { get; }

        /// <summary>
        /// Names of the EF blocks of the source that M580 does not support.
        /// </summary>
        List<string> UnSupportedEfBlocks { get; }

        /// <summary>
        /// Handler that maps topological addresses to variables.
        /// </summary>
        TopologicalAddrHandler TopologicalAddrHandler { get; }
    }
}
