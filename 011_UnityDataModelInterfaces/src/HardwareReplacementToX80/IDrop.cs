/*
 * Describes one drop in a hardware replacement: its part number, drop number, racks, replacement
 * type and source topological address. It also holds what a conversion produces for the drop: ST
 * programs per category, source-to-target drop numbers, modules with several replacement choices,
 * and module and channel error linking code. ClearAllOutputDataForFreshConversion is declared for
 * clearing that output before a new run.
 */
using static SOCInterfaces.SharedConstants;
using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface IDrop
    {
        /// <summary>
        /// Get part number
        /// </summary>
        string PartNumber { get; }


        ushort DropNumber { get; }

        /// <summary>
        /// Racks under rack, This will provide drop details
        /// </summary>        
        IList<IRack> RacksInDrop { get; }

        ReplacementType ReplacementType { get; }

        string SrcTopoAddress { get; }

        string SrcDropComment { get; }


        /// <summary>
        /// Keyed by Category, so the drop holds at most one program object each for Input, Output,
        /// InOut and None.
        /// </summary>
        Dictionary<HardwareReplacementConstants.Category, IStProgramOfHwMapping> StProgramsOfDrop { get; }

        /// <summary>
        /// One source drop number maps to a list, so a single source drop can become several target
        /// drops.
        /// </summary>
        Dictionary<int, IList<int>> SourceToTargetDropNumbers { get; }

        Dictionary<string, string> ModuleWithMultipleReplacementChoices { get; }

        /// <summary>
        /// Per module, the candidate replacements are kept as a list of strings;
        /// UpdateRepoOfModuleWithMultipleReplacementOption takes a Unity version number as a
        /// double, such as 16.1.
        /// </summary>
        Dictionary<string, List<string>> ModuleWithMultipleReplacementChoicesWrtUnityVersion { get; }


        Dictionary<string, string> InputModuleErrChannelErrLinkingCode { get; }

        Dictionary<string, string> OutputModuleErrChannelErrLinkingCode { get; }

        void AddRackToDrop(IRack rack);

        void SetReplacementType(ReplacementType replacementType);

        /// <summary>
        /// Each call names the category and a program key, together with that program's text.
        /// </summary>
        void SetStProgram(HardwareReplacementConstants.Category category, string stProgramkey, string stProgramData);

        void SetSourceToTargetDropNumbers(int sourceDropNumber, IList<int> targetDropNumbers);

        void ClearAllOutputDataForFreshConversion();

        void CreateTopoAddrToStateRamlinking(string directTopoAddr, string varName,
            HardwareReplacementConstants.Category category,
         string stateRamAddress);

        void GenerateTopologicalAddressStProgram();


        /// <summary>
        /// Option to update for modules with multiple replacement choices List from model file
        /// </summary>
        /// <param name="modulePartNumber"></param>
        /// <param name="unityVersionNumber"></param>
        void UpdateRepoOfModuleWithMultipleReplacementOption(string modulePartNumber, double unityVersionNumber);


        bool CheckIsItModuleWithMultipleReplacementChoices(string srcModuleName);

        /// <summary>
        /// Option to update for modules with multiple replacement choices Dictionary for each module
        /// </summary>
        /// <param name="selectedX80DeviceList"></param>
        void UpdateSelectionForModuleWithMultipleReplacementChoices(Dictionary<string, string> selectedX80DeviceList);

        void AddDirectTopoAddrWithArrayStProgram(string directTopoAddrWithArray, string stProgram);

        /// <summary>
        /// Tests the same address key that AddDirectTopoAddrWithArrayStProgram registers a program
        /// under.
        /// </summary>
        bool DoesStProgramExistsForDirectTopoAddrWithArray(string directTopoAddrWithArray);

        /// <summary>
        /// The category argument decides whether the code is filed under
        /// InputModuleErrChannelErrLinkingCode or OutputModuleErrChannelErrLinkingCode.
        /// </summary>
        void AddModuleErrChannelErrLinkingCode(string directTopoAddr, string stProgram, HardwareReplacementConstants.Category category);

        void AddModErrorChannelErrStProgramToDrop();
    }
}
