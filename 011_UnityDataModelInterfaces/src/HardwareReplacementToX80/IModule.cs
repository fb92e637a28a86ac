using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    /// <summary>
    /// One source module, with its mapping data, its target modules and the ST programs generated
    /// for it.
    /// </summary>
    public interface IModule
    {
        /// <summary>
        /// Src Category
        /// </summary>
        HardwareReplacementConstants.Category Category { get; }

        /// <summary>
        /// Src Family
        /// </summary>
        HardwareReplacementConstants.ModuleFamily Family { get; }

        /// <summary>
        /// Premiuim or Quantum or M580
        /// </summary>
        string ProjectFamily { get; }

        /// <summary>
        /// Source Mapping Type
        /// </summary>
        HardwareReplacementConstants.MappingType MappingType { get; }

        /// <summary>
        /// Conversion Mode
        /// </summary>
        HardwareReplacementConstants.RegisterType RegisterType { get; }

        /// <summary>
        /// srcModuleName '140XXXXXX'
        /// </summary>
        string SrcModuleName { get; }

        string SrcTopoAddress { get; }

        /// <summary>
        /// Slot position in the rack, set by SetPosition.
        /// </summary>
        ushort Position { get; }

        /// <summary>
        /// Input starting address after conversion
        /// </summary>
        uint InStartingAddr { get; }

        /// <summary>
        /// Op  starting address after conversion
        /// </summary>
        uint OpStartingAddr { get; }

        /// <summary>
        /// Number of modules count for one to many
        /// </summary>
        ushort TargetModuleCount { get; }

        /// <summary>
        /// List of target modules, need in ShrinkOne
        /// </summary>
        IList<ITargetModuleInfo> TargetModuleInfolist { get; }

        /// <summary>
        /// InStProgram
        /// </summary>
        string StInputProgram
        {
            get;
        }

        /// <summary>
        /// OutStProgram
        /// </summary>
        string StOutputProgram
        {
            get;
        }

        string HoldLastValue
        {
            get;
        }

        /// <summary>
        /// Word number mapped to a new word value, used to update the module configuration map.
        /// </summary>
        Dictionary<byte, ushort> ModuleInfoParameters
        {
            get;
        }

        Dictionary<int, IChannelParameterInfo> ModuleConfigParametersForPremium { get; }

        /// <summary>
        /// Generated variable names mapped to the topological addresses that the logic refers to.
        /// </summary>
        Dictionary<string, string> DirectTopoaddressesReferredInLogic { get; }

        Dictionary<string, string> LocatedTopoaddressesReferredInLogic { get; }

        /// <summary>
        /// Builds a target module entry. It is added to the list only through AddTargetModule.
        /// </summary>
        ITargetModuleInfo CreateTargetModuleInfo(string targetModuleName);

        void AddTargetModule(ITargetModuleInfo targetModule);

        /// <summary>
        /// Separate modes for input and output; turned into RegisterType.
        /// </summary>
        void SetRegisterType(string conversionModeIn, string conversionModeOp);

        /// <summary>
        /// Set the starting address of converted module
        /// </summary>
        /// <param name="inStartingAddr"></param>
        /// <param name="outStartingAddr"></param>
        void SetStartingAddr(uint inStartingAddr, uint outStartingAddr, HardwareReplacementConstants.Category inputOutput);

        /// <summary>
        /// Number Of modules count mapping for one to many
        /// </summary>
        /// <param name="targetModuleCount"></param>
        void SetTargetModuleCount(ushort targetModuleCount);

        /// <summary>
        /// Set the ST program for input or output converted modules
        /// </summary>
        /// <param name="stProgram"></param>
        /// <param name="category"></param>
        void SetStProgram(string stProgram, HardwareReplacementConstants.Category category);

        /// <summary>
        /// Retrun Mapping for 4x input and 4x output
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        string GetMapping(HardwareReplacementConstants.Category category);

        void AddDirectTopoaddress(string GeneratedVariableName, string topoAddress);

        void AddLocatedTopoaddress(string locatedVariableName, string topoAddress);

        /// <summary>
        /// Fresh conversion
        /// </summary>
        void ClearAllOutputDataForFreshConversion();

        /// <summary>
        /// Set the position of the module
        /// </summary>
        /// <param name="position"></param>
        void SetPosition(ushort position);

        /// <summary>
        /// Records a discrete module address that the logic uses as a word.
        /// </summary>
        void AddDiscreteWordTopoAddress(string directTopoAddr);

        /// <summary>
        /// Module configuration parameters, which need updates in modifyMap method which will be converted to modifymode method
        /// </summary>
        /// <param name="wordNum">To get he word number in map 16363xx31</param>
        /// <param name="wordValue">modified word value</param>
        void AddModuleInfoParameters(byte wordNum, ushort wordValue);


        void SetHoldLastValue(string holdLastVal);

        /// <summary>
        /// Channel parameters keyed by channel index; using the same index again clashes on the
        /// key.
        /// </summary>
        void AddModuleConfigParametersForPremium(int channelIndex, IChannelParameterInfo channelInfo);
    }
}
