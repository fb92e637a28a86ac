/*
 * Describes the module that a source is mapped to: its name, topological address and device DDT,
 * plus separate input and output starting indexes and channel lengths.
 */
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface ITargetModuleInfo
    {
        string TargetModuleName { get; }
        string TargetTopoAddress { get; }
        string TargetModuleDeviceDDT { get; }
        uint InStartingDddtIndex { get; }
        uint InChannelLength { get; }
        uint OpStartingDddtIndex { get; }
        uint OpChannelLength { get; }
        Category Category { get; }
        /// <summary>
        /// No setter is declared here, so the category and mapping type are fixed from outside this
        /// interface.
        /// </summary>
        MappingType MappingType { get;  }

        void SetTargetModuleDeviceDDT(string targetModuleDeviceDDT);
        void SetTargetTopoAddress(string targetTopoAddress);
        /// <summary>
        /// Index and length come in as strings while the matching properties are uint, so
        /// implementers must convert them.
        /// </summary>
        void SetStartingDddtIndex(string startingIndex, Category inputOutput);
        void SetChannelLength(string channelLength, Category inputOutput);
    }
}
