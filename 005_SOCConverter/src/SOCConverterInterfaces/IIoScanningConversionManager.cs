using System.Collections.Generic;
using System.Xml;
using UnityDataModelInterfaces;

namespace SOCConverterInterfaces
{
    /// <summary>
    /// Migrates the Ethernet I/O scanning of a legacy project to M580 and holds what the
    /// migration produced for the target application.
    /// </summary>
    public interface IIoScanningConversionManager
    {
        /// <summary>
        /// ST programs (program XML) copying the scanned inputs.
        /// </summary>
        List<string> IoScanningInputPrograms { get; }

        /// <summary>
        /// ST programs (program XML) copying the scanned outputs.
        /// </summary>
        List<string> IoScanningOutputPrograms { get; }

        /// <summary>
        /// Section names of the input programs.
        /// </summary>
        List<string> IoScanningInputProgramNames { get; }

        /// <summary>
        /// Section names of the output programs.
        /// </summary>
        List<string> IoScanningOutputProgramNames { get; }

        /// <summary>
        /// Ethernet nodes to be placed under comm/network of the target.
        /// </summary>
        List<XmlNode> EthernetNodeList { get; }

        /// <summary>
        /// Main rack slots that received a BME NOC.
        /// </summary>
        List<int> SlotNumbersOfBmeNoc { get; }

        /// <summary>
        /// True once at least one scan line was mapped to the M580 scanner.
        /// </summary>
        bool IoScanningMappingPresent { get; }

        /// <summary>
        /// Moves the scan lines of the source application to the M580 I/O scanner.
        /// </summary>
        bool MigrateIoScanlinesFromLegacyToM580(XmlDocument sourceApplication, IUnityModel unityModel, string nocPartNumber, int numberOfScanlinesBasedOnCpu);

        /// <summary>
        /// Tells whether a coprocessor scanner exceeds what the CPU can scan, so an extra NOC is needed.
        /// </summary>
        bool IsNocRequiredForCoproModule(XmlDocument sourceApplication, IUnityModel unityModel, int numberOfScanlinesBasedOnCpu);
    }
}
