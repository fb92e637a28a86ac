/*
 * Adds the results of I/O scanning and hardware migration into the target M580 / M340 application
 * XML, and also creates the Unity instance and project, reports progress, and resets conversion
 * state. The I/O scanning path adds a comm/network node built from the manager's Ethernet nodes,
 * then the generated input and output ST programs, then one sectionDesc per program name under the
 * MAST taskDesc of XmlM580AppDocument. The hardware-migration path collects the same kind of
 * programs from drops in _unityModel before following that path. Progress is tracked in the shared
 * currentPerc within a range set on ProgressUpdateHandler, and each phase sets the next phase's
 * range when it finishes. CreateNewUnityInstance assigns pServerProxyManager, which
 * CreateNewUnityProject then uses, so the instance must be created first.
 */
using Microsoft.Win32;
using PServerProxy;
using PServerProxy.Interfaces;
using Resources = SOCResources.Resources;
using SOCResources.Resources;
using SOCUtility;
using SOCUtility.Constants;
using SOCUtility.Statistics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Policy;
using System.Xml;
using System.Runtime.ExceptionServices;
using System.Security;
using static SOCUtility.Constants.EnumConstants;
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using UnityDataModelInterfaces.Constants;
using SOCInterfaces;
using UnityDataModelInterfaces;
using System.Reflection;
using System.Windows;
using SOCConverterInterfaces;

namespace SOCConverterCore
{
    /// <summary>
    /// Class file that exposes methods which can be used to migrate a Legacy Project to M580 / M340.
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        /// <summary>
        /// Runs only when the Modbus TCP I/O scanner translation setting is on and the license is
        /// not Basic. It adds the Ethernet comm nodes (Premium and Quantum sources only), then
        /// the generated ST programs, then their MAST task sections, in that order.
        /// </summary>
        private void UpdateIoScannerAdaptationsInTarget(IIoScanningConversionManager ioScanningConversionManager)
        {
            // Checked before anything else, so when the setting is off neither the manager nor the
            // license is looked at.
            if (!_SOCUtilityMgr.GetConverterSettingsManager().TranslateModbusTcpIoScanners)
            {
                return;
            }

            // The null check also covers the dereference of the manager's program-name lists
            // further down, which happens whatever the project type.
            if (ioScanningConversionManager == null || _SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.Basic)
            {
                return;
            }

            // For every other project type the Ethernet nodes are not added, but the ST programs
            // and MAST sections still are.
            if (this.selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity ||
                this.selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                // create comms node which will have list of ethernet nodes.
                this.CreateCommNodeWithEthernetNodes(ioScanningConversionManager);
            }

            // Get  ioscan created st programs to generated m580 / m340 application
            this.AddIoScanMigrationCreatedStPrograms(ioScanningConversionManager);

            // Only the program names are passed here; if both lists are empty, the MAST task is
            // left as it is.
            this.UpdateLogicConfSection(ioScanningConversionManager.IoScanningInputProgramNames, ioScanningConversionManager.IoScanningOutputProgramNames);
        }

        /// <summary>
        /// Builds a detached &lt;comm&gt;&lt;network/&gt;&lt;/comm&gt; tree in a scratch document
        /// and fills it with deep copies of the manager's Ethernet nodes. First each node's
        /// topoAddress is extended with ".0", so "0.3" becomes "0.3.0". The edit is made on the
        /// node in the manager's list, so that list keeps the new value. Using the original
        /// address, each matching legacy moduleATS with a configModule receives a copy of the
        /// template's channelATS. At the end the whole comm tree is imported into
        /// XmlM580AppDocument and appended as the last child of its root.
        /// </summary>
        private void CreateCommNodeWithEthernetNodes(IIoScanningConversionManager ioScanningConversionManager)
        {
            // Filled from the template's channelATS, and shared as the source of every
            // configModule copy made in the loop.
            XmlNode ethernetConfigModule = null;
            XmlDocument doc = new XmlDocument();
            // This is the root element of the target M580 document; when it is null, no channelATS
            // copies are made and the comm node is not appended.
            XmlNode legacyApplicationNode = this.XmlM580AppDocument?.DocumentElement;

            // create Comm node.
            doc.LoadXml("<comm><network></network></comm>");
            // commNode belongs to the scratch document, which is why it has to be imported before
            // it can join the target document.
            var commNode = doc.DocumentElement;

            // Every copied Ethernet node is appended under this one network element.
            XmlNode networkNode = commNode.SelectSingleNode("./network");

            // nothing to do
            if (ioScanningConversionManager.EthernetNodeList.Count == 0)
            {
                // Returning before the template is read means no template file is needed when
                // there are no Ethernet nodes.
                return;
            }

            List<XmlNode> ethernetNodeList = ioScanningConversionManager.EthernetNodeList;

            // The whole template file is read from the Templates\HwTemplates folder under the
            // application base directory; if it is missing, the read throws and the exception
            // leaves this method.
            string configModuleContentForNiN = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\HwTemplates\\M340_ConfigModule.xml");
            XmlDocument m340ConfigModuleXml = new XmlDocument();
            if (m340ConfigModuleXml != null)
            {
                // LoadXml throws on malformed template content, and nothing here catches it.
                m340ConfigModuleXml.LoadXml(configModuleContentForNiN);
            }

            if (m340ConfigModuleXml != null)
            {
                // Takes the first channelATS child of the template root; the same template node is
                // imported again for each matching module, so each module gets its own copy.
                ethernetConfigModule = m340ConfigModuleXml.DocumentElement.SelectSingleNode("./channelATS");
            }

            // Add copy EthernetNode under comm network         
            foreach (XmlNode node in ethernetNodeList)
            {
                // The original address has to be read before it is overwritten, because the
                // moduleATS lookup below matches on the old value, not the ".0" form.
                string pegasusTopoAdd = node?.Attributes.GetNamedItem("topoAddress")?.Value;
                // Appends a trailing ".0" level to the address, for example "0.2" becomes "0.2.0".
                string emkTopoAdd = pegasusTopoAdd + ".0";
                if (node != null)
                {
                    // Writes the new address into the list's node itself, before the copy is
                    // taken, so the copy under network carries the ".0" form too.
                    node.Attributes.GetNamedItem("topoAddress").Value = emkTopoAdd;

                    if (pegasusTopoAdd != null && legacyApplicationNode != null)
                    {
                        // The XPath searches the whole target document for a moduleATS whose
                        // equipInfo topoAddress equals the original address; the address is placed
                        // directly inside the quoted literal, and only the first match is used.
                        var ethernetModule = legacyApplicationNode.SelectSingleNode("//moduleATS[equipInfo/@topoAddress='" + pegasusTopoAdd + "']");
                        // Only modules that already have a configModule child receive the
                        // channelATS copy; modules without one are skipped silently.
                        var configModuleNode = ethernetModule?.SelectSingleNode("./configModule");

                        if (configModuleNode != null)
                        {
                            // The template node belongs to another XmlDocument and cannot be
                            // appended directly, so a deep copy owned by the target document is
                            // made for each module.
                            var newConfigModuleNode = this.XmlM580AppDocument.ImportNode(ethernetConfigModule, true);
                            configModuleNode.AppendChild(newConfigModuleNode);
                        }
                    }

                    // A deep copy is taken into the scratch document so it can go under
                    // networkNode; the node in the manager's list is left where it is.
                    var importedNode = doc.ImportNode(node, true);
                    if (importedNode != null)
                    {
                        // Nodes are appended in list order, so the network element keeps the
                        // manager's order of Ethernet nodes.
                        networkNode.AppendChild(importedNode);
                    }
                }
            }

            // add to M580App
            var tmpNode = this.XmlM580AppDocument.ImportNode(commNode, true);

            // The comm node is appended even if every list entry was null, in which case its
            // network element is empty.
            if (tmpNode != null && legacyApplicationNode != null)
            {
                legacyApplicationNode.AppendChild(tmpNode);
            }
        }

        /// <summary>
        /// Collects the hardware-migration input and output ST programs from the first drop of the
        /// main bus and from every drop of the Unknown bus category, then adds them and their MAST
        /// sections to the target. Contents and names are gathered in separate lists that grow
        /// together, one name per program.
        /// </summary>
        private void AddHwMigrationDataMappingStProgramsToOutput()
        {
            // Basic licenses get no hardware-migration programs, matching the guard used for the
            // I/O scanning programs.
            if (this._SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.Basic)
            {
                return;
            }

            // Each pair, such as inputPrograms and ioScanningInputProgramNames, is appended
            // together by GetInputOutputProgramsOfDrop, so index i in the names matches index i in
            // the contents.
            List<string> ioScanningInputProgramNames = new List<string>();
            List<string> inputPrograms = new List<string>();
            List<string> ioScanningOutputProgramNames = new List<string>();
            List<string> outputPrograms = new List<string>();

            // HwMigration programs are generated for the first bus which has a drop 0
            if (this._unityModel.Plc == null || this._unityModel.Plc.BusesInPlc == null)
            {
                // Without a PLC or bus map there is nothing to collect, and the Unknown-bus step
                // below is skipped as well.
                return;
            }

            // Only the first matching category is used, checked in this order: LocalQuantumBus,
            // XBus, XBusM580. Programs are taken only from the first drop of that
            // category's first bus.
            if (this._unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.LocalQuantumBus, out List<IBus> busList)
                || this._unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBus, out busList)
                || this._unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBusM580, out busList))
            {
                // busList[0] throws if the category's list is empty, and First() takes the first
                // entry the dictionary enumerates, throwing if the bus has no drops.
                IDrop cpuDrop = busList[0].DropsInBus.First().Value;

                // add HW config and backplane error program to Main CPU drop.
                if (this._unityModel.GetProjectFamily() == "Premium" || this._unityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    // M580-only-Premium input uses the first XBusM580 bus, otherwise the first
                    // XBus bus; the dictionary indexers throw if that category or drop key 0 is
                    // missing.
                    IDrop premiumMainDrop = this._unityModel.IsM580ApplicationAsInputOnlyPremium == true ? this._unityModel.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBusM580]?[0]?.DropsInBus[0] : this._unityModel.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBus]?[0]?.DropsInBus[0];
                    if (premiumMainDrop != null)
                    {
                        // Runs before the programs are read, so a program it adds to the main drop
                        // can be picked up by the collection below when that drop is cpuDrop.
                        premiumMainDrop.AddModErrorChannelErrStProgramToDrop();
                    }
                }

                // The CPU drop's programs go into the lists first, so they come ahead of the
                // Unknown-bus programs in both the program contents and the section order.
                GetInputOutputProgramsOfDrop(cpuDrop, Category.Input, ref inputPrograms, ref ioScanningInputProgramNames);
                GetInputOutputProgramsOfDrop(cpuDrop, Category.Output, ref outputPrograms, ref ioScanningOutputProgramNames);
            }

            // get st programs from all drops from skipped buses like AS-i, Sercos, Profibus, Ethernet and CANopen:
            // the model files these field buses under BusCategory.Unknown
            this.GetInputOutputProgramsOfBus(HwIOModuleDataConstants.BusCategory.Unknown, ref inputPrograms, ref ioScanningInputProgramNames, ref outputPrograms, ref ioScanningOutputProgramNames);

            // Inputs are added to the target before outputs.
            this.AddStProgramsToTargetApplication(inputPrograms, InputOutputType.Input);
            this.AddStProgramsToTargetApplication(outputPrograms, InputOutputType.Output);

            // Only the names reach the MAST task; the program contents were already added to the
            // target by the two calls above.
            this.UpdateLogicConfSection(ioScanningInputProgramNames, ioScanningOutputProgramNames);
        }

        /// <summary>
        /// Walks every bus of the given category and every drop in each bus, in dictionary order,
        /// adding that drop's input and output programs. If the category is absent, or a bus has a
        /// null drop map, the lists are left unchanged.
        /// </summary>
        private void GetInputOutputProgramsOfBus(HwIOModuleDataConstants.BusCategory busCategory, ref List<string> inputPrograms, ref List<string> inputProgramNames, ref List<string> outputPrograms, ref List<string> outputProgramNames)
        {
            if (this._unityModel.Plc.BusesInPlc.TryGetValue(busCategory, out List<IBus> busList))
            {
                foreach (IBus bus in busList)
                {
                    var dropList = bus.DropsInBus;
                    if (dropList != null)
                    {
                        foreach (KeyValuePair<UInt16, IDrop> dropNum in dropList)
                        {
                            GetInputOutputProgramsOfDrop(dropNum.Value, Category.Input, ref inputPrograms, ref inputProgramNames);
                            GetInputOutputProgramsOfDrop(dropNum.Value, Category.Output, ref outputPrograms, ref outputProgramNames);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each topological DDT reference, turns the literal assignment "DDT := address" into
        /// "address := DDT" everywhere in the program text. For example, with key "Drop1_In" and
        /// value "%MW100", "Drop1_In := %MW100" becomes "%MW100 := Drop1_In". The match is exact,
        /// with one space on each side of ":=", so text spaced any other way is not changed.
        /// </summary>
        private void SwapDataMappingForTopologicalAddressReferences(ref string outputProgram)
        {
            // The dictionary maps each DDT name (key) to its state RAM address (value); the same
            // static map is used for every output program.
            Dictionary<string, string> topoAddrDdtReferences = TopologicalAddrHandler.TopologicalAddressReferences;
            //HwMigration Data mapping program still has STBRam addresses as the data source value. Value assignment is strtOfDDT := STBRamAddress,
            // To Handle topo scenario we put the expression as STBRamAddress := strtOfDDT
            string dataMappingProgramContentForDDTandStrt = @"{DddtName} := {StateRamAddress}";
            string dataMappingProgramContentForStrtandSTB = @"{StateRamAddress} := {DddtName}";

            foreach (KeyValuePair<string, string> ddtAndStateRamReference in topoAddrDdtReferences)
            {
                // Builds the exact text to look for, DDT name on the left and address on the
                // right.
                var originalString = dataMappingProgramContentForDDTandStrt.Replace("{DddtName}", ddtAndStateRamReference.Key);
                originalString = originalString.Replace("{StateRamAddress}", ddtAndStateRamReference.Value);

                // Builds the replacement text with the two sides swapped.
                var changedString = dataMappingProgramContentForStrtandSTB.Replace("{DddtName}", ddtAndStateRamReference.Key);
                changedString = changedString.Replace("{StateRamAddress}", ddtAndStateRamReference.Value);
                // String.Replace changes every occurrence and returns a new string, so the result
                // has to be written back to the ref parameter.
                outputProgram = outputProgram.Replace(originalString, changedString);
            }
        }

        /// <summary>
        /// Adds a drop's program for one category only if the drop has one and its STSource holds
        /// text. Output programs have their topological assignments swapped before they are added.
        /// The name and the content are appended together, which keeps the two lists aligned.
        /// </summary>
        private void GetInputOutputProgramsOfDrop(IDrop drop, HardwareReplacementConstants.Category category, ref List<string> programData, ref List<string> programNames)
        {
            if (drop.StProgramsOfDrop.TryGetValue(category, out IStProgramOfHwMapping program))
            {
                // Programs whose STSource is missing or empty are skipped entirely, so neither
                // their name nor their content reaches the target.
                if (this.CheckDoesStSourceHasLinkingCode(program.ProgramData))
                {
                    programNames.Add(program.ProgramName);
                    // Because strings are immutable, the swap below changes only this local copy;
                    // program.ProgramData on the drop stays as it was.
                    string outputProgram = program.ProgramData;// to differentiate between input & output
                    if (category == Category.Output)
                    {
                        // Only output programs are swapped; input programs keep the "DDT :=
                        // address" direction.
                        this.SwapDataMappingForTopologicalAddressReferences(ref outputProgram);
                    }
                    programData.Add(outputProgram);
                }
            }
        }

        /// <summary>
        /// Parses the program XML and returns true when the first STSource element found anywhere
        /// in it has inner text of length above zero. Whitespace-only text therefore counts as
        /// having code. LoadXml throws XmlException for malformed or empty input, and the exception
        /// propagates to the caller.
        /// </summary>
        private bool CheckDoesStSourceHasLinkingCode(string programData)
        {
            XmlDocument masterTaskXmlDocument = new XmlDocument();
            masterTaskXmlDocument.LoadXml(programData);
            if (masterTaskXmlDocument != null)
            {
                XmlNode docNode = masterTaskXmlDocument.SelectSingleNode(".//STSource");
                if (docNode != null && docNode.InnerText.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        [ExcludeFromCodeCoverage]
        private void AddIoScanMigrationCreatedStPrograms(IIoScanningConversionManager ioScanningConversionManager)
        {
            if (!this._SOCUtilityMgr.GetConverterSettingsManager().TranslateModbusTcpIoScanners)
            {
                return;
            }

            // Uses the same guards as the caller, so it can also be called on its own without
            // adding programs for Basic licenses or a null manager.
            if (ioScanningConversionManager == null || this._SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.Basic)
            {
                return;
            }

            // Inputs are added before outputs; the section names for these programs are added
            // separately by UpdateLogicConfSection.
            this.AddStProgramsToTargetApplication(ioScanningConversionManager.IoScanningInputPrograms, InputOutputType.Input);
            this.AddStProgramsToTargetApplication(ioScanningConversionManager.IoScanningOutputPrograms, InputOutputType.Output);
        }

        /// <summary>
        /// Runs the legacy-to-M580 scanline translation inside its own progress range, from
        /// currentPerc up to _maxtimeForIoScanning. It reports 0 and 100 within that range, adds
        /// common recommendations when a mapping exists, then moves currentPerc to the range end
        /// and opens the next range up to _maxtimeForCopyOperation.
        /// </summary>
        private void PerformIoScanningMigrationFromLegacyToM580(IIoScanningConversionManager ioScanningConversionManager, int numberOfScanlinesBasedOnCpu)
        {
            if (!this._SOCUtilityMgr.GetConverterSettingsManager().TranslateModbusTcpIoScanners)
            {
                return;
            }

            // Only the Standard and Premium license types perform I/O scanning migration. All other
            // licenses return here.
            if (this._SOCUtilityMgr.LicenseType != EnumConstants.ConverterToolType.Standard && this._SOCUtilityMgr.LicenseType != EnumConstants.ConverterToolType.Premium)
            {
                // Basic and any other license type return here, before any progress range is
                // changed.
                return;
            }
            LogManager.WriteMessage("ioScanningConversion started");

            //Translate ioscan lines from legacy to m580
            this.SetProgressPercentRange(this.currentPerc, this._maxtimeForIoScanning);
            // This event is raised before the part number is looked up, so an unknown module name
            // throws after "IoScanningStart" is shown, leaving the I/O scanning range in place.
            this.UpdateProgressEvent(0, "IoScanning", "IoScanningStart");

            // Takes the source application document, the model, the spaced part number of the
            // selected module and the scanline count; the result only chooses the progress and log
            // text.
            bool isConversionSucceeded = ioScanningConversionManager.MigrateIoScanlinesFromLegacyToM580(this.XmlSelectedAppDocument, this._unityModel, this.GetBmeNocPartNumber(this.selectedBMENOC), numberOfScanlinesBasedOnCpu);
            // 100 is reported whether or not the conversion succeeded; only the description
            // differs.
            UpdateProgressEvent(100, "IoScanning", isConversionSucceeded ? "IoScanningEnd" : "IoScanningFailed");

            LogManager.WriteMessage(isConversionSucceeded ? "ioScanningConversion succeded" : "ioScanningConversion failed");

            // Recommendations depend on whether a mapping is present, not on whether the
            // conversion succeeded.
            if (ioScanningConversionManager.IoScanningMappingPresent)
            {
                UpdateCommonReccomendationsInReport();
            }

            // Sets currentPerc to the end of the I/O scanning range, so the next range starts
            // exactly where this one stopped.
            this.ResetProgressPercentage(this._maxtimeForIoScanning);
            this.SetProgressPercentRange(this._maxtimeForIoScanning, this._maxtimeForCopyOperation);
        }

        /// <summary>
        /// Gets the bme noc part number.
        /// </summary>
        /// <param name="bmeNocName">Name of the bme noc.</param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        private string GetBmeNocPartNumber(string bmeNocName)
        {
            // Maps the selected module name to its spaced part number, with the underscore suffix
            // turned into a dot, for example "BMENOC0301_3" becomes "BME NOC 0301.3".
            string bmeNocPartNumber = string.Empty;

            switch (bmeNocName)
            {
                case "BMENOC0301_3":
                    bmeNocPartNumber = "BME NOC 0301.3";
                    break;
                case "BMENOC0311_3":
                    bmeNocPartNumber = "BME NOC 0311.3";
                    break;
                case "BMENOC0301_4":
                    bmeNocPartNumber = "BME NOC 0301.4";
                    break;
                case "BMENOC0311_4":
                    bmeNocPartNumber = "BME NOC 0311.4";
                    break;
                case "BMENOC0321":
                    bmeNocPartNumber = "BME NOC 0321";
                    break;
                case "BMENOC0302":
                    bmeNocPartNumber = "BME NOC 0302";
                    break;
                case "BMXNOE0100_2":
                    bmeNocPartNumber = "BMX NOE 0100.2";
                    break;
                case "BMXNOE0110_2":
                    bmeNocPartNumber = "BMX NOE 0110.2";
                    break;
                case "BMXNOC0401_2":
                    bmeNocPartNumber = "BMX NOC 0401.2";
                    break;
                case "BMXNOC0401":
                    bmeNocPartNumber = "BMX NOC 0401";
                    break;
                default:
                    // Any name not listed, including null, which matches no case, throws here.
                    throw new Exception("Unknown Communication Module " + bmeNocName);
            }

            return bmeNocPartNumber;
        }

        /// <summary>
        /// Sets the progress percentage range.
        /// </summary>
        /// <param name="minimum">The minimum.</param>
        /// <param name="maximum">The maximum.</param>
        private void SetProgressPercentRange(double minimum, double maximum)
        {
            // After this call, ProgressUpdateHandler.Maximum is the upper bound that
            // UpdateProgressPercentage clamps to.
            ProgressUpdateHandler.CustomizeRange(minimum, maximum);
        }

        /// <summary>
        /// Sets the progress percentage.
        /// </summary>
        /// <param name="progressPercentage">The percentage.</param>
        [ExcludeFromCodeCoverage]
        private void ResetProgressPercentage(int progressPercentage)
        {
            // Unlike UpdateProgressPercentage, this sets currentPerc directly, with no check
            // against the range maximum.
            this.currentPerc = progressPercentage;
        }

        /// <summary>
        /// Creates a new Unity project with the default project name.
        /// </summary>
        private void CreateNewUnityProject()
        {
            try
            {
                // The default backplane part number; it is replaced only for Premium projects
                // whose main drop has a rack at position 0.
                string bmeXBP1200 = "BMEXBP1200";
                LogManager.WriteMessage("Unity project creation started");
                // M580 name and settings file are the defaults; the two M340 project types switch
                // both together.
                string m580ProjectName = this._service.DefaultM580ProjectName;
                string projectSettingsFile = "ProjectSettings_m580.txt";

                if (this.selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity ||
                    this.selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
                {
                    m580ProjectName = this._service.DefaultM340ProjectName;
                    projectSettingsFile = "ProjectSettings_m340.txt";
                }

                // Invoke PServer API to create a Project and Save as .stu.
                ProjectProperties projectProperties = new ProjectProperties(m580ProjectName, this._service.ConfigurationM580BaseAppDirectoryPath + "\\" + projectSettingsFile, this.selectedCpuType, this.GetCPUVersion(this.selectedCpuType));

                // The percentage shown is the value before this step's increment, which is applied
                // only after the project is created.
                this.UpdateProgressEvent(currentPerc, "ProjectCreationHeader", "ProjectCreationInProgress");

                // The family is compared as the exact string "Premium".
                if (_unityModel.GetProjectFamily() == "Premium")
                {
                    // The indexers throw if XBus is absent or the bus list is empty. Such an
                    // error is reported through the catch below.
                    IDrop mainDrop = this._unityModel?.Plc?.BusesInPlc?[HwIOModuleDataConstants.BusCategory.XBus][0]?.DropsInBus[0];
                    // A null main drop leaves the default backplane part number in place.
                    if (mainDrop != null)
                    {
                        //the auxiliary rack should be manually created in the target application side so send that rack part number to create project.
                        // we send the part number so that in target PServer we can map the same type CPU to the auxiliary rack.
                        IRack auxRack = mainDrop.RacksInDrop.Where(r => r.Position == 0).FirstOrDefault();
                        if (auxRack != null)
                        {
                            // The legacy rack's part number is mapped to an X80 rack and passed to
                            // CreateProject as a string.
                            bmeXBP1200 = auxRack.GetX80RackForLegacyRack(auxRack.PartNumber, false).ToString();
                        }
                    }
                }

                if (this._unityModel != null)
                {
                    // pServerProxyManager is assigned in CreateNewUnityInstance, so that must run
                    // first; otherwise this call throws and is reported through the catch below.
                    this.pServerProxyManager.PServerProjectProxy.CreateProject(projectProperties, this._unityModel?._sourceZefFile, this._unityModel.IsM580ApplicationAsInput, QuantumHardwareConfiguration.ErioBusNumber, QuantumHardwareConfiguration.ExistingErioDropNumbersList, this._unityModel.IsM580ApplicationAsInputOnlyPremium, PremiumHardwareConfiguration.ExistingLocalRacksWithAuxiliaryRackDictionary, bmeXBP1200);
                }

                // Clamped to the current range maximum, then shown with the completion text.
                this.UpdateProgressPercentage(this._timeForProgressIncrement);
                this.UpdateProgressEvent(currentPerc, "ProjectCreationHeader", "ProjectCreationCompleted");
                LogManager.WriteMessage("Unity project creation succeded");
            }

            catch (Exception ex)
            {
                // Any failure, whatever its cause, is shown as the eight security/administrator
                // guidance lines; the leading spaces indent the lines into two levels.
                this.UpdateProgressEvent(currentPerc, "ProjectCreationHeader", "SecurityAdminPrivilege");
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege1")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege2")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege3")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "            " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege4")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "            " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege5")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege6")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "            " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege7")?.ToString() });
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege8")?.ToString() });

                // Only the message is carried into the new exception; the original exception type
                // and stack are not kept.
                throw new SOCConveterException(ex?.Message);
            }
        }

        /// <summary>
        /// Creates the new unity instance.
        /// </summary>
        private void CreateNewUnityInstance()
        {
            try
            {
                // The in-progress text is shown with the old percentage and the completed text
                // with the incremented one.
                this.UpdateProgressEvent(currentPerc, "UnityCreationHeader", "UnityCreationInProgress");
                LogManager.WriteMessage("Unity Instance Creation started");
                this.UpdateProgressPercentage(this._timeForProgressIncrement);

                // The PServer is started for the configured Unity version, and the shared proxy
                // instance is then fetched and kept for the later project creation.
                PServerProxyManager.InstantiatePserver(this.UnityVersionNumber);
                this.pServerProxyManager = PServerProxyManager.GetPServerProxyInstance();

                this.UpdateProgressEvent(currentPerc, "UnityCreationHeader", "UnityCreationCompleted");
                LogManager.WriteMessage("Unity Instance Creation succeded");
            }
            catch (Exception ex)
            {
                // A message of exactly "UnitySecurityEnabled" gets its own resource text and no
                // guidance lines.
                if (ex != null && ex.Message.Equals("UnitySecurityEnabled"))
                {
                    this.UpdateProgressEvent(currentPerc, "UnityCreationHeader", "ConversionFailedForSecurityEnabled");
                    throw new SOCConveterException(Resources.ResourceLoader.GetResource("ConversionFailedForSecurityEnabled") as string);
                }
                else
                {
                    // Every other failure shows the security editor hint followed by seven
                    // guidance lines, one fewer than the project-creation failure shows.
                    this.UpdateProgressEvent(currentPerc, "UnityCreationHeader", "SecurityAdminPrivilege");
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("LaunchSecurityEditorMessage")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege1")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege2")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege3")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "            " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege4")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "            " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege5")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "      " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege6")?.ToString() });
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters { ProgressTextHeader = "            " + Resources.ResourceLoader.GetResource("SecurityAdminPrivilege7")?.ToString() });
                    throw new SOCConveterException(ex?.Message);
                }
            }
        }

        /// <summary>
        /// Adapts the aux2 aux3 task programs.
        /// </summary>
        private void AdaptAux2Aux3TaskPrograms()
        {
            // The Aux2/Aux3 task move is applied to the Unity file at UnityfilePath.
            this.MoveAux2Aux3TaskToMast(this.UnityfilePath);
        }

        /// <summary>
        /// Updates only progress bar percentage with specified increment.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UpdateProgressPercentage(double progressUpdateValue)
        {
            // Clamps at the range maximum, for example a maximum of 50, currentPerc 48 and an
            // increment of 5 give 50, not 53.
            if (this.currentPerc + progressUpdateValue > ProgressUpdateHandler.Maximum)
            {
                this.currentPerc = ProgressUpdateHandler.Maximum;
                return;
            }

            this.currentPerc += progressUpdateValue;
        }

        /// <summary>
        /// Updates the progress event.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="description">The description.</param>
        [ExcludeFromCodeCoverage]
        private void UpdateProgressEvent(double percentage, string caption, string description)
        {
            // Percentage, caption and description are passed straight to the handler; caption and
            // description are keys such as "IoScanning" and "IoScanningStart".
            ProgressUpdateHandler.RaiseProgressEventWrapper(percentage, caption, description);
        }

        private void HandleCyclicProgressControl(CyclicProgressHandler action)
        {
            // Raises the event with the enum member's name; with no subscribers nothing happens.
            PServerApiProgressEvent?.Invoke(action.ToString());
        }


        /// <summary>
        /// Resets data structures to prepare for fresh conversion
        /// </summary>
        private void ResetDataForFreshConversion()
        {
            // The range is reset before currentPerc is set, and a fresh conversion starts its
            // progress at 2.
            ProgressUpdateHandler.ResetRange();
            this.currentPerc = 2;

            // Clears the converter's own collections, the analyzer report, and the model's data
            // and reports, so results from an earlier run are not mixed into this one.
            this.refreshData.Clear();
            this.newVariables.Clear();
            Analyzer.GetInstance().ClearReportData();

            this._unityModel.ResetModelDataForFreshConversion();
            this._unityModel.HwMigrationReportRepository.ClearData();
            this._unityModel.ProgramConversionReportRepository.ClearData();

            this._unsupportedQuantumModuleListDetail.Clear();
            this._unsupportedQuantumModuleListDetailForConvError.Clear();
            this._unsupportedQuantumModuleTuples.Clear();
            this._unityModel.ElementaryVariableInstances.ClearGeneratedVarsToBeAddedToDataBlock();

            // Clears static recommendation and topological-addressing data, which otherwise lasts
            // from one run to the next.
            BenefitEstimation.ClearRecommendationData();
            BenefitEstimation.ClearTopoAddressingConversionData();
            //Remove AXBLK when FBTActive to False or User Deleted the block and re-execued the migration
            SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBModel.FBList.Clear();
            this._unsupportedQuantumModuleListDetailForConvError.Clear();
            // Clears user directory nodes held by the hardware I/O module mapping manager.
            HwIoModulesMappingManager.ClearUserDirectoryNodesOfRack();

            if (this._unityModel.GetProjectFamily() == "Premium" || this._unityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                // Uses the same main-drop selection as the hardware-migration program collection;
                // the dictionary indexers throw if the chosen bus category or drop 0 is missing.
                IDrop mainDrop = this._unityModel.IsM580ApplicationAsInputOnlyPremium == true ? this._unityModel.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBusM580]?[0]?.DropsInBus[0] : this._unityModel.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBus]?[0]?.DropsInBus[0];
                if (mainDrop != null)
                {
                    mainDrop.ClearAllOutputDataForFreshConversion();
                }
            }
        }

        /// <summary>
        /// Resets data structures to prepare for fresh analyze
        /// </summary>
        private void ResetDataForFreshAnalyze()
        {

            // Clears the Premium module lists and the conversion error dictionaries filled by an
            // earlier analysis.
            this._unsupportedPremiumModuleList.Clear();

            this._unsupportedPremiumModuleListDetail.Clear();

            this._unsupportedPremiumModuleListDetailForConvError.Clear();

            this._unsupportedPremiumModuleTuples.Clear();

            this.convErrorListDictionary.Clear();

            this.unsupportedPremiumModuleTuplesDictionary.Clear();

            // Quantum hardware configuration parameters are reset as well, and external references
            // are released last.
            this.ResetQuantumHardwareConfigParameters();

            this.ReleaseExternalReferences();
        }

        /// <summary>
        /// Releases the external references.
        /// </summary>
        public void ReleaseExternalReferences()
        {
            // A null mapping manager means there are no references to release.
            if (this.HwIoModulesMappingManager == null)
            {
                return;
            }

            this.HwIoModulesMappingManager.ReleaseAllReferences();
        }

        /// <summary>
        /// Removes the unsupported DDT instances from the data block.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void RemoveUnusedDdtInstanceFromDataBlock(XmlDocument xmlConvertedApplicationDocument)
        {
            // Removes every variables element directly under the first dataBlock whose typeName
            // matches one of four fixed DDT types or a DTM-derived name. A missing dataBlock
            // leaves the document unchanged.
            XmlNode node = xmlConvertedApplicationDocument.SelectSingleNode("//dataBlock");
            XmlNodeList variableNodeList = node?.SelectNodes("./variables");
            List<string> unsupportedVariables = new List<string>()
                                               {
                                                   "T_U_CRP_STD_IN",
                                                   "T_U_CRP_HSBY_IN",
                                                   "T_U_DROP_STD_IN",
                                                   "T_M_DROP_EXT_IN"
                                               };

            // The DTM-derived names are added to the same list, so both kinds are removed in one
            // pass.
            List<string> legacyUnsupportedDtmDDtReferences = this.GetLegacyUnSupportedDtmDdtReferences();

            unsupportedVariables.AddRange(legacyUnsupportedDtmDDtReferences);

            if (variableNodeList != null)
            {
                variableNodeList = node?.SelectNodes("./variables");
                if (variableNodeList != null)
                {
                    // The live node list is copied to a List first, because removing children of
                    // node while enumerating the live XmlNodeList would change it under the loop.
                    foreach (XmlNode variablesNode in variableNodeList.Cast<XmlNode>().ToList())
                    {
                        foreach (string unsupportedVariable in unsupportedVariables)
                        {
                            // The comparison with each name is exact and case-sensitive; a
                            // variables element without typeName is kept.
                            XmlAttribute attribute = variablesNode?.Attributes?.GetNamedItem("typeName") as XmlAttribute;

                            if (attribute != null && attribute.Value.Equals(unsupportedVariable))
                            {
                                // Once the element is removed, the inner loop stops, since the
                                // element is already gone and cannot match again.
                                node.RemoveChild(variablesNode);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "T_&lt;alias&gt;_IN" and "T_&lt;alias&gt;_OUT" for each DTMNode in the source
        /// application that has a non-empty aliasName, for example alias "Dev1" gives "T_Dev1_IN"
        /// and "T_Dev1_OUT". Repeated aliases give repeated names. When the input is already an
        /// M580 application the list is empty, so only the four fixed type names are removed.
        /// </summary>
        private List<string> GetLegacyUnSupportedDtmDdtReferences()
        {
            var unsupportedDtmDdtReferences = new List<string>();

            if (this._unityModel.IsM580ApplicationAsInput)
            {
                return unsupportedDtmDdtReferences;
            }

            foreach (XmlNode dtmMapping in this.XmlSelectedAppDocument.SelectNodes("//DTMNode"))
            {
                var aliasName = dtmMapping.Attributes?.GetNamedItem("aliasName")?.Value;
                if (!string.IsNullOrEmpty(aliasName))
                {
                    string unsupportedDdtInputName = "T_" + aliasName + "_IN";
                    string unsupportedDdtOutputName = "T_" + aliasName + "_OUT";
                    unsupportedDtmDdtReferences.Add(unsupportedDdtInputName);
                    unsupportedDtmDdtReferences.Add(unsupportedDdtOutputName);
                }
            }

            return unsupportedDtmDdtReferences;
        }

        /// <summary>
        /// Checks is it flip f lop mode.
        /// </summary>
        private bool CheckIsitFlipFLopMode()
        {
            // Reads the flip-flop mode setting from the converter settings each time it is called.
            return this._SOCUtilityMgr.GetConverterSettingsManager().FlipFLopMode;
        }

        /// <summary>
        /// Finds the MAST taskDesc in the target document, passes the input program count plus one
        /// (3 for two inputs) to UpdateSectionOrderOfExistingPrograms, then adds the input sections
        /// followed by the output sections. With no programs of either kind, nothing is changed.
        /// </summary>
        private void UpdateLogicConfSection(List<string> ioScanningInputPrograms, List<string> ioScanningOutputPrograms)
        {
            if (ioScanningInputPrograms.Count == 0 && ioScanningOutputPrograms.Count == 0)
            {
                return;
            }

            // Only the first MAST taskDesc matched anywhere under logicConf/resource is used; if
            // none is found, the null node is passed on and no output section is appended.
            XmlNode mastTaskNode = this.XmlM580AppDocument.SelectSingleNode(@"//logicConf/resource/taskDesc[@task=""MAST""]");

            this.UpdateSectionOrderOfExistingPrograms(mastTaskNode, ioScanningInputPrograms.Count + 1);

            this.AddInputIoScanProgramsToLogicConf(mastTaskNode, ioScanningInputPrograms);
            this.AddOutputIoScanProgramsToLogicConf(mastTaskNode, ioScanningOutputPrograms);
        }

        /// <summary>
        /// Appends one sectionDesc per output program name at the end of the MAST task, numbering
        /// them from one past the last existing section's SectionOrder. For example, if the last
        /// section has order 7, two outputs get 8 and 9.
        /// </summary>
        private void AddOutputIoScanProgramsToLogicConf(XmlNode logicConfMastTask, List<string> ioScanningOutputPrograms)
        {
            if (ioScanningOutputPrograms == null)
            {
                return;
            }

            // The default of 1 makes the first output section 2 when the task has no sectionDesc
            // or the last one has no SectionOrder.
            var maxsectionOrder = 1;

            var sectionOrderNodesList = logicConfMastTask?.SelectNodes("sectionDesc");

            if (sectionOrderNodesList != null)
            {
                // The last sectionDesc in document order is taken as holding the highest order;
                // with no sectionDesc, Item(-1) returns null and the default stays.
                var existingSectionOrderNode = sectionOrderNodesList.Item(sectionOrderNodesList.Count - 1);
                var sectionOrder = existingSectionOrderNode?.Attributes?.GetNamedItem("SectionOrder")?.Value;

                // The section order of the last program is our max section order.
                if (!string.IsNullOrEmpty(sectionOrder))
                {
                    // If the value is not an integer, TryParse sets the order to 0, so the outputs
                    // start at 1.
                    int.TryParse(sectionOrder, out maxsectionOrder);
                }
            }

            // Add programs after existing ones starting from the next available section order.
            maxsectionOrder++;

            foreach (var outputIoScanningProgram in ioScanningOutputPrograms)
            {
                // Each program gets its own order, and the counter is incremented right after so
                // the next program follows it.
                var section = string.Format("<sectionDesc name = \"{0}\" SectionOrder=\"{1}\"></sectionDesc>", outputIoScanningProgram, maxsectionOrder);

                maxsectionOrder++;
                XmlDocument mastTask = new XmlDocument();
                // The section is parsed in its own document and then imported into the MAST task's
                // owner document, because a node cannot be appended to another document without
                // being imported.
                mastTask.LoadXml(section);
                XmlElement rootChildelement = mastTask.DocumentElement;
                if (rootChildelement != null)
                {
                    var tempNode = logicConfMastTask?.OwnerDocument?.ImportNode(rootChildelement, true);

                    if (tempNode != null)
                    {
                        // Appended as the last child, after the existing and input sections, so
                        // document order matches SectionOrder.
                        logicConfMastTask.AppendChild(tempNode);
                    }
                }
            }
        }
    }
}
