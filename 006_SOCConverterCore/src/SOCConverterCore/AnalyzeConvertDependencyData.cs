/*
 * Bundles three results shared by analysis and conversion (DFB instance data, the names of
 * unsupported EF blocks and a topological address handler) behind an interface. The constructor
 * stores the given list and handler references as they are, and the setters are private, so only
 * the constructor sets them.
 */
using System.Collections.Generic;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCConverterInterfaces;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;

namespace SOCConverterCore
{
    public class AnalyzeConvertDependencyData : IAnalyzeConvertDependencyData
    {
        public List<DfbData> DfbdataInstances { get; private set; }
        public List<string> UnSupportedEfBlocks { get; private set; }
        public TopologicalAddrHandler TopologicalAddrHandler { get; private set; }

        public AnalyzeConvertDependencyData(List<DfbData> dfbDataInstances, List<string> unSupportedEfBlocks, TopologicalAddrHandler topologicalAddrHandler)
        {
            DfbdataInstances = dfbDataInstances;
            UnSupportedEfBlocks = unSupportedEfBlocks;
            TopologicalAddrHandler = topologicalAddrHandler;
        }
    }
}
