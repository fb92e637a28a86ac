/*
 * Describes one source I/O module being converted and the targets chosen for it. The constructor
 * works out Category from the input and output reference offsets, or from the part number prefix
 * for Premium projects and M580 applications that use only Premium. It then stores the starting
 * addresses and the mapping type, and both of those steps read Category. After that, callers add
 * referenced addresses, target modules, parameters and ST programs.
 * ClearAllOutputDataForFreshConversion drops only the target list and the programs.
 */
using System.Collections.Generic;
using SOCUtility;
using SOCUtility.Common;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class Module : IModule
    {
        public string SrcModuleName { get; }
        public string SrcTopoAddress { get; }

        public ModuleFamily Family { get; }

        public string ProjectFamily { get; }

        public ushort Position { get; private set; }

        public Category Category { get; private set; }

        public MappingType MappingType { get; private set; }

        public uint InStartingAddr { get; private set; }

        public uint OpStartingAddr { get; private set; }

        public ushort TargetModuleCount { get; private set; }

        public string TargetTopoAddress { get; private set; }

        public IList<ITargetModuleInfo> TargetModuleInfolist { get; private set; }

        public Dictionary<string, string> DirectTopoaddressesReferredInLogic { get; private set; } = new Dictionary<string, string>();
        
        public Dictionary<string, string> LocatedTopoaddressesReferredInLogic { get; private set; } = new Dictionary<string, string>();
        
        public List<string> DiscreteWordTopoAddressReferredInLogic { get; private set; } = new List<string>();

        public Dictionary<byte, ushort> ModuleInfoParameters { get; private set; } = new Dictionary<byte, ushort>();

        public Dictionary<int, IChannelParameterInfo> ModuleConfigParametersForPremium { get; private set; } = new Dictionary<int, IChannelParameterInfo>();

        public string StInputProgram { get; private set; }

        public string StOutputProgram { get; private set; }

        public RegisterType RegisterType { get; private set; } = RegisterType.None;

        public string HoldLastValue { get; private set; } = "0";

        /// <summary>
        /// When true, Category and MappingType follow the Premium rules, whatever the project
        /// family says.
        /// </summary>
        private bool M580WithOnlyPremium;
        public Module(ModuleFamily family, string srcModuleName, string srcTopoAddress, ushort inputRefOffset, ushort outputRefOffset, ushort inputIsRegister, ushort outputIsRegister,string projectFamily, bool isM580ApplicationAsInputOnlyPremium)
        {
            Family = family;
            ProjectFamily = projectFamily;
            SrcModuleName = srcModuleName;
            SrcTopoAddress = srcTopoAddress;
            M580WithOnlyPremium = isM580ApplicationAsInputOnlyPremium;
            TargetModuleInfolist = new List<ITargetModuleInfo>();
            // The order matters: AdjustCategory overrides SetCategory, and SetStartingAddr and
            // SetMappingType both depend on the final Category.
            SetCategory(inputRefOffset,outputRefOffset);
            AdjustCategory( SrcModuleName);
            // The reference offsets are passed as the starting addresses.
            SetStartingAddr(inputRefOffset,outputRefOffset,Category);
            SetMappingType(inputIsRegister,outputIsRegister);
        }

        public void AddDiscreteWordTopoAddress(string directTopoAddr)
        {
            if ( !DiscreteWordTopoAddressReferredInLogic.Contains(directTopoAddr))
            {
                DiscreteWordTopoAddressReferredInLogic.Add(directTopoAddr);
            }
        }

        private void AdjustCategory(string srcModuleName) 
        {
            // This part number is always treated as Output, whatever category the offsets gave.
            if (srcModuleName.Equals("140DDO88500",System.StringComparison.InvariantCultureIgnoreCase))
            {
                Category = Category.Output;
            }
        }

        public void AddDirectTopoaddress(string GeneratedVariableName, string topoAddress)
        {
            // Dictionary.Add throws on a variable name that is already present, unlike the methods
            // that first check for duplicates.
            DirectTopoaddressesReferredInLogic.Add(GeneratedVariableName,topoAddress);
        }

        public void AddLocatedTopoaddress(string locatedVariableName,string topoAddress)
        {
            LocatedTopoaddressesReferredInLogic.Add(locatedVariableName,topoAddress);
        }

        public void SetTargetTopoAddress(string targetTopoAddress)
        {
            TargetTopoAddress = targetTopoAddress;
        }

        public void SetCategory(ushort inputRefOffset, ushort outputRefOffset)
        {
            if (StringUtility.IsEqual(ProjectFamily, "Premium") || M580WithOnlyPremium)
            {
                SetCategoryForPremiumFamily();
                return;
            }
            // If both offsets are 0, none of these branches runs and Category keeps its previous
            // or default value.
            if (inputRefOffset >= 1 && outputRefOffset == 0)
            {
                Category = Category.Input;
            }
            if (inputRefOffset == 0 && outputRefOffset >= 1)
            {
                Category = Category.Output;
            }
            if (inputRefOffset >= 1 && outputRefOffset >= 1)
            {
                Category = Category.InOut;
            }
        }

        private void SetCategoryForPremiumFamily()
        {
            // StartsWith is case-sensitive here. Any other prefix leaves Category unchanged and
            // only logs a message.
            if ((SrcModuleName.StartsWith("TSXAEY")) || (SrcModuleName.StartsWith("TSXDEY")))
            {
                Category = Category.Input;
            }
            else if ((SrcModuleName.StartsWith("TSXASY")) || (SrcModuleName.StartsWith("TSXDSY")))
            {
                Category = Category.Output;
            }
            else
            {
                LogManager.WriteMessage("Premium Part Number does not start with TSXAEY\\TSXASY and TSXDEY\\TSXDSY");
            }
        }
        
        /// <summary>
        /// Only the addresses for the given category are written; the other one keeps its current
        /// value.
        /// </summary>
        public void SetStartingAddr(uint instartingAddr, uint outStartingAddr, Category inputOutput)
        {
            if (inputOutput == Category.Input)
            {
                InStartingAddr = instartingAddr;
            }
            if (inputOutput == Category.Output)
            {
                OpStartingAddr = outStartingAddr;
            }
            if (inputOutput == Category.InOut)
            {
                InStartingAddr = instartingAddr;
                OpStartingAddr = outStartingAddr;
            }
        }

        public void SetTargetModuleCount(ushort targetModuleCount)
        {
            TargetModuleCount = targetModuleCount;
        }

        public void SetStProgram(string stProgram,Category category)
        {
            // Every category except Input, including InOut, is stored as the output program.
            if (category == Category.Input)
            {
                StInputProgram = stProgram;
            }
            else
            {
                StOutputProgram = stProgram;
            }
        }

        public void AddTargetModule(ITargetModuleInfo targetModule)
        {
            TargetModuleInfolist.Add(targetModule);
        }

        public ITargetModuleInfo CreateTargetModuleInfo(string targetModuleName)
        {
            // The new target takes the module's Category and MappingType as they are at the time
            // of the call.
            return new TargetModuleInfo(targetModuleName,Category,MappingType);
        }

        public void SetMappingType(ushort inputIsRegister, ushort outputIsRegister)
        {
            if (StringUtility.IsEqual(ProjectFamily, "Premium") || M580WithOnlyPremium)
            {
                SetMappingTypeForPremium();
                return;
            }
            // A register flag of 1 gives EBOOL mapping, any other value INT. For InOut only
            // the input flag is considered.
            if (Category == Category.Input )
            {
                MappingType = (inputIsRegister == 1) ? MappingType.EBOOL : MappingType.INT;
            }
            else if (Category == Category.Output)
            {
                MappingType = (outputIsRegister == 1) ? MappingType.EBOOL : MappingType.INT;
            }
            else if (Category == Category.InOut)
            {
                MappingType = (inputIsRegister == 1) ? MappingType.EBOOL : MappingType.INT;
            }

        }
        private void SetMappingTypeForPremium()
        {
            // Families other than Analog and Discrete leave MappingType unchanged.
            if (Family == ModuleFamily.Analog)
            {
                MappingType = MappingType.INT;
            }
            else if (Family == ModuleFamily.Discrete)
            {
                MappingType = MappingType.EBOOL;
            }
        }
        
        public string GetMapping(Category category)
        {
            if (category == Category.Input)
            {
                // Outputs map to memory bits or words (%M or %MW), not %Q. Any category other than
                // Input or Output returns an empty string.
                return (MappingType == MappingType.EBOOL ) ? "%I" : "%IW";
            }
            else if (category == Category.Output)
            {
                return (MappingType == MappingType.EBOOL) ? "%M" : "%MW";
            }

            return string.Empty;
        }

        public void ClearAllOutputDataForFreshConversion()
        {
            // Referenced addresses, parameters, register type and hold value survive, so they must
            // not be re-added as if new.
            TargetModuleInfolist.Clear();
            StInputProgram = string.Empty;
            StOutputProgram = string.Empty;
        }

        public void SetPosition(ushort position) 
        {
            Position = position;
        }

        public void SetRegisterType(string conversionModeIn,string conversionModeOp)
        {
            // Both modes must be present even when the category needs only one; otherwise
            // RegisterType stays None. Non-numeric text makes Convert.ToUInt16 throw.
            if(string.IsNullOrEmpty(conversionModeIn) || string.IsNullOrEmpty(conversionModeOp))
            {
                return;
            }
            if (Category == Category.Input)
            {
                // With input mode "1" the register type is Bcd; any other number, such as "0" or
                // "2", gives Binary.
                if (System.Convert.ToUInt16(conversionModeIn) == 1)
                {
                    RegisterType = RegisterType.Bcd;
                }
                else
                {
                    RegisterType = RegisterType.Binary;
                }
            }
            if (Category == Category.Output)
            {
                if (System.Convert.ToUInt16(conversionModeOp) == 1)
                {
                    RegisterType = RegisterType.Bcd;
                }
                else
                {
                    RegisterType = RegisterType.Binary;
                }
            }
            if (Category == Category.InOut)
            {
                // A mixed module becomes Bcd if either direction is in mode 1.
                if (System.Convert.ToUInt16(conversionModeIn) == 1 || System.Convert.ToUInt16(conversionModeOp) == 1)
                {
                    RegisterType = RegisterType.Bcd;
                }
                else
                {
                    RegisterType = RegisterType.Binary;
                }
            }
        }
        
        public void AddModuleInfoParameters(byte wordNum,ushort wordValue)
        {
            // The first value given for a word number is kept; later values for it are ignored.
            if (!ModuleInfoParameters.ContainsKey(wordNum))
            {
                ModuleInfoParameters.Add(wordNum,wordValue);
            }
        }

        public void AddModuleConfigParametersForPremium(int channelIndex, IChannelParameterInfo channelInfo)
        {
            // A channel is stored only for Analog or Discrete modules with non-null info and a
            // non-empty fallback field (FallbackStatus for Analog, FallbackMode for Discrete);
            // otherwise the call does nothing.
            if (!ModuleConfigParametersForPremium.ContainsKey(channelIndex))
            {
                if (Family == ModuleFamily.Analog)
                {
                    if ((channelInfo != null) && (channelInfo.FallbackStatus != string.Empty))
                    {
                         ModuleConfigParametersForPremium.Add(channelIndex, channelInfo);
                    }
                }
                else if (Family == ModuleFamily.Discrete)
                {
                    if ((channelInfo != null) && (channelInfo.FallbackMode != string.Empty))
                    {
                        ModuleConfigParametersForPremium.Add(channelIndex, channelInfo);
                    }
                }
            }
        }

        public void SetHoldLastValue(string holdLastVal)
        {
            // Null or empty input keeps the current value, which starts as "0".
            if (!string.IsNullOrEmpty(holdLastVal))
            {
               HoldLastValue = holdLastVal;
            }
        }
    }
}
