using System.Collections.Generic;
using System.Xml;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static SOCInterfaces.SharedConstants;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Model for Unity interface details.
    /// </summary>
    public interface IUnityModel
    {
        /// <summary>
        /// The central model of a loaded project: sections, variables, hardware tree and report
        /// repositories.
        /// </summary>
        List<IUnityProProjectItem> UnityProProjectItems { get; }
        IVariableInstancesData GetVariableInstancesData();
        string GetProjectFamily();
        /// <summary>
        /// Flip-flop statements grouped by task; UpdateFlipFLopSections adds to these lists.
        /// </summary>
        Dictionary<string, List<KeyValuePair<string, string>>> FlipFlopInfo { get; set; }
        void UpdateFlipFLopSections(string task, string operType, string statement);
        XmlDocument UnityDoc { get; set; }
        IGeneralInformation GeneralInformations { get; set; }
        Dictionary<string, XmlNode> SfcSectionList { get; }  // Sections and corresponding Sfc XMLs used by Instruction_List-B
        bool SystemBitWordHasBeenProvided { get; set; }

        IPlc Plc { get; }
        IHwMigrationReportRepository HwMigrationReportRepository { get; }
        IProgramConversionReportRepository ProgramConversionReportRepository { get; }

        /// <summary>
        /// Support depends on the replacement type, so the same part number can be supported in one
        /// mode and unsupported in another.
        /// </summary>
        bool IsModuleUnSupported(string modulePartNumber, ReplacementType replacementType);

        /// <summary>
        /// These flags record the input platform and change which rules apply. Set them before
        /// conversion starts.
        /// </summary>
        bool IsM580ApplicationAsInput { get; set; }

        bool IsM340ApplicationAsInput { get; set; }

        bool IsM580ApplicationAsInputOnlyPremium { get; set; }

        /// <summary>
        /// Extracted main rack from dataBlock in Mapx tag (if part number is not available in the coinfiguration files)
        /// </summary>
        string MainRack { get; }

        /// <summary>
        /// Extracted main rack part number from dataBlock in Mapx tag (if part number is not available in the coinfiguration files)
        /// </summary>
        /// <param name="mainRackPartNumber"></param>
        void SetMainRack(string mainRackPartNumber);

        /// <summary>
        /// Variables created by the converter, keyed by name, with their data type as the value.
        /// </summary>
        Dictionary<string, string> HelperVariables { get; }
        void AddHelperVariables(string variableName, string dataType);
        ISettingsInformation SettingsInformation { get; }

        ICpu Cpu { get; }
    }
}
