using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    /// <summary>
    /// Implementation of target module interface describing the in/out parameter
    /// of the target module
    /// </summary>
    public class TargetModuleInfo : ITargetModuleInfo
    {
        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="targetModuleName"></param>
        /// <param name="category"></param>
        /// <param name="mappingType"></param>
        public TargetModuleInfo(string targetModuleName, HardwareReplacementConstants.Category category, HardwareReplacementConstants.MappingType mappingType)
        {
            TargetModuleName = targetModuleName;
            Category = category;
            MappingType = mappingType;
        }

        /// <summary>
        /// "NA" means the value is absent and gives 0; any other text must be a non-negative whole
        /// number within uint range, or Convert throws.
        /// </summary>
        private uint GetIntValueOfData(string data)
        {
            uint value;
            if (data == "NA")
            {
                value = 0; // no data is present set the value to 0
            }
            else
            {
                value = System.Convert.ToUInt32(data);
            }

            return value;
        }

        /// <summary>
        /// Any category other than Input is stored as output length.
        /// </summary>
        public void SetChannelLength(string channelLength, HardwareReplacementConstants.Category inputOutput)
        {
            uint value = GetIntValueOfData(channelLength);
            if (inputOutput == HardwareReplacementConstants.Category.Input)
            {
                InChannelLength = value;
            }
            else
            {
                OpChannelLength = value;
            }
        }

        /// <summary>
        /// As with channel length, every non-Input category sets the output starting index.
        /// </summary>
        public void SetStartingDddtIndex(string startingindex, HardwareReplacementConstants.Category inputOutput)
        {
            uint value = GetIntValueOfData(startingindex);
            if (inputOutput == HardwareReplacementConstants.Category.Input)
            {
                InStartingDddtIndex = value;
            }
            else
            {
                OpStartingDddtIndex = value;
            }
        }

        public void SetTargetModuleDeviceDDT(string targetModuleDeviceDDT)
        {
            TargetModuleDeviceDDT = targetModuleDeviceDDT;
        }

        public void SetTargetTopoAddress(string targetTopoAddress)
        {
            TargetTopoAddress = targetTopoAddress;
        }

        /// <summary>
        /// Name of the target module
        /// </summary>
        public string TargetModuleName { get; }

        /// <summary>
        /// Target Module Topological address
        /// </summary>
        public string TargetTopoAddress { get; private set; }

        /// <summary>
        /// The target module DDT
        /// </summary>
        public string TargetModuleDeviceDDT { get; private set; }

        /// <summary>
        /// starting index which corresponds to the input data
        /// </summary>
        public uint InStartingDddtIndex { get; private set; }

        /// <summary>
        /// Length of input data
        /// </summary>
        public uint InChannelLength { get; private set; }

        /// <summary>
        /// Starting index whichcorrespond to the output data
        /// </summary>
        public uint OpStartingDddtIndex { get; private set; }

        /// <summary>
        /// Length of output data
        /// </summary>
        public uint OpChannelLength { get; private set; }

        /// <summary>
        /// Field mapping type
        /// </summary>
        public HardwareReplacementConstants.MappingType MappingType { get; private set; }

        /// <summary>
        /// EFB type (Input/Output) for which the target module is being derived
        /// </summary>
        public HardwareReplacementConstants.Category Category { get; private set; }
    }
}
