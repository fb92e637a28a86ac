/*
 * Runs the analysis checks and the main conversion of a legacy Premium, Quantum or M580 project
 * held in _unityModel. The analysis methods read the project XML to fill static CpuSelector and
 * QuantumHardwareConfiguration properties and to count communication modules for CPU sizing. When
 * a configuration exceeds a limit or holds an unsupported module, they stop by throwing
 * SOCConveterException with a localized resource message. Convert runs a fixed chain: IO scanning
 * migration, hardware migration, template export, section copy, topological address handling,
 * program conversion, target adaptation, IO vision patches and the final XEF save. Progress is
 * shared through the currentPerc field, which several methods here advance, and each conversion
 * ends by raising a success or failure product counter.
 */
using HwIoModulesConverter;
using HwIoModulesConverter.TopologicalAddressHandling;
using PServerProxy.Interfaces;
using SOCConverter.IoScanning;
using SOCConverterInterfaces;
using SOCInterfaces;
using SOCResources.Resources;
using SOCUtility;
using SOCUtility.Constants;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using UnityDataModel;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static SOCInterfaces.SharedConstants;
using static SOCUtility.Constants.EnumConstants;
using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;
using IPlc = UnityDataModelInterfaces.HardwareReplacementToX80.IPlc;

namespace SOCConverterCore
{
    public partial class SOCConverterCoreManager: ISOCConverterCoreManager, IConverterDependenyProperties
    {
        /// <summary>
        /// Fills cpuSelectionList with the CPUs that CpuSelector proposes. The hardware facts are
        /// written to static CpuSelector properties, and the instance only carries the conversion
        /// type. Several of those facts are read from QuantumHardwareConfiguration values that
        /// VerifyMaxEioRacksInConfiguration writes, so that check has to run first for them to be
        /// current.
        /// </summary>
        private void UpdateCpuSelectionData()
        {
            CpuSelector cpuSelector = new CpuSelector();
            cpuSelector.SetSelectedConversionType(selectedProjectType);
            // The family compare ignores case. Premium-to-M340 conversions skip this branch, so
            // the premium rack count and flag are not set for them. This method never resets them
            // either.
            if (_unityModel.GetProjectFamily().Equals("Premium", StringComparison.CurrentCultureIgnoreCase) && selectedProjectType != SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                // The "rackATS" search runs over the whole document, so every rack in the project
                // counts, not only the racks of the main bus.
                CpuSelector.PremiumRackCount = _unityModel.UnityDoc.GetElementsByTagName("rackATS").Count;
                CpuSelector.IsPremiumProject = true;
            }


            if (_unityModel.GetProjectFamily().Equals("Quantum", StringComparison.CurrentCultureIgnoreCase) ||
                _unityModel.GetProjectFamily().Equals("M580", StringComparison.CurrentCultureIgnoreCase))
            {
                // Both M340 targets are excluded, so Quantum or M580 sources going to M340 leave
                // the HSBY, IO and rack counts at whatever values they already held.
                if (selectedProjectType != SupportedLegacyProjectTypes.PremiumToM340Unity && selectedProjectType != SupportedLegacyProjectTypes.QuantumToM340Unity)
                {
                    CpuSelector.IsHsby = QuantumHardwareConfiguration.IsHsbyQuatumCpu;
                    // The flag is true if either local-rack module list is non-empty or the
                    // local-rack flag set by VerifyMaxEioRacksInConfiguration is on.
                    CpuSelector.IsAnIoModulePresent = QuantumHardwareConfiguration.IOModulesListPresentInQuatumLocalRack1.Count > 0 ||
                                                      QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack ||
                                                      QuantumHardwareConfiguration.IOModulesListPresentInQuatumLocalRack2.Count > 0;
                    CpuSelector.X80Count = QuantumHardwareConfiguration.X80EioRacks;
                    // This count is only 0 or 1. It follows the local-rack flag, not the number of
                    // local racks.
                    CpuSelector.QuantumLocalRackCount = QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack ? 1 : 0;

                    // A RIO bus, a DIO bus or both count as a single remote IO entry.
                    CpuSelector.RioCount = _isRioBusPresent || _isDioBusPresent ? 1 : 0;
                    CpuSelector.EioCount = QuantumHardwareConfiguration.QuantumEioRacks;
                }
            }

            // The NOC count is computed after the family-specific fields, whatever the project
            // family.
            CpuSelector.NoCCount = UpdateIoScanningDataForCpuSelection();
            List <string> cpus = cpuSelector.ReturnTheCpuSelected();
            // The list is cleared and refilled in place, so any holder of the same
            // cpuSelectionList reference sees the new selection.
            cpuSelectionList.Clear();
            cpuSelectionList.AddRange(cpus);
        }

        /// <summary>
        /// Returns the number of Ethernet communication modules in the source project, plus one if
        /// the coprocessor needs its own NOC. A failure while counting is logged and gives 0. The
        /// coprocessor query runs outside the try, so its exceptions reach the caller.
        /// </summary>
        private int UpdateIoScanningDataForCpuSelection()
        {
            var nocCount = 0;
            var isNocRequiredForCopro =
                _SOCConverterMgr.GetIoScanningConversionManager(
                    _unityModel.GetProjectFamily(), _unityModel.MainRack).IsNocRequiredForCoproModule(
                        _unityModel.UnityXmlDoc, _unityModel,
                        GetIOScanlinesBasedOnCPUSelected(selectedCpuType));
            try
            {
                nocCount = UpdateIoScanningDataForLegacyCpuSelection(isNocRequiredForCopro);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SocConverterCoreManager", MethodBase.GetCurrentMethod().Name, ex);
            }

            return nocCount;
        }

        /// <summary>
        /// Counts every partItem whose family is exactly "Communication" and whose partNumber
        /// contains a family-specific marker. For example, a Premium project with partItems
        /// TSXETY4103 and TSXETY5103 in the Communication family, and isNocRequiredForCopro true,
        /// returns 3.
        /// </summary>
        private int UpdateIoScanningDataForLegacyCpuSelection(bool isNocRequiredForCopro)
        {
            var nocCount = 0;
            string partFamily;
            var partNumber = string.Empty;
            string tagName = "//moduleATS";
            string partNumberSubstr = "ETY";

            try
            {
                // Only an exact, case-sensitive "Quantum" switches to Quantum modules and the
                // "NOE" marker. Every other family, M580 included, keeps the Premium defaults of
                // moduleATS and "ETY".
                if (_unityModel.GetProjectFamily().Equals("Quantum"))
                {
                    tagName = "//moduleQuantum";
                    partNumberSubstr = "NOE";
                }
                // The "//" prefix selects the matching modules at any depth in UnityDoc.
                var moduleListNodes = _unityModel.UnityDoc.SelectNodes(tagName);

                if (moduleListNodes != null)
                {
                    foreach (XmlNode node in moduleListNodes)
                    {
                        var itemLst = node.SelectNodes("partItem");
                        if (itemLst != null)
                        {
                            foreach (XmlNode item in itemLst)
                            {
                                partFamily = item?.Attributes?["family"] != null
                                    ? item.Attributes["family"]?.Value
                                    : string.Empty;
                                // Both the family check and the partNumber Contains check are
                                // case-sensitive. A partItem with no family attribute counts as
                                // empty and is skipped.
                                if (!string.IsNullOrEmpty(partFamily) &&
                                    string.Equals(partFamily, "Communication"))
                                {
                                    if (item?.Attributes?["partNumber"] != null)
                                    {
                                        partNumber = item.Attributes["partNumber"]?.Value;
                                        if (partNumber != null && partNumber.Contains(partNumberSubstr))
                                        {
                                            nocCount++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            // The coprocessor NOC is added after the scan, so a project with no matching module
            // still yields 1 when the coprocessor needs one.
            if (isNocRequiredForCopro)
            {
                nocCount++;
            }

            return nocCount;
        }

        /// <summary>
        /// Runs two checks on the Quantum source. It sets the local-rack IO flag from the modules
        /// on the Local Quantum Bus, and it records the EIO rack counts. It rejects the
        /// configuration when too many EIO racks sit alongside RIO drops.
        /// </summary>
        private void VerifyMaxEioRacksInConfiguration()
        {
            var moduleQuantumList = _unityModel.UnityXmlDoc.SelectSingleNode("//busQuantum[@busType='Local Quantum Bus']")
                ?.SelectNodes("./dropQuantum/rackQuantum/moduleQuantum");
            if (moduleQuantumList != null && moduleQuantumList.Count > 0)
            {
                // What happens next depends on how many nodes CheckIOModulesInQuatumBaseRack
                // returns. With none, the local-rack flag is left unchanged.
                var nodes = CheckIOModulesInQuatumBaseRack(moduleQuantumList);
                if (nodes.Count > 0)
                {
                    // With exactly one node, the flag depends only on whether a 140CRP93X00 module
                    // is on the local bus.
                    if (nodes.Count == 1)
                    {
                        Verify140Crp93X00Module(moduleQuantumList);
                    }
                    else if (VerifyAllModuleAre140Cps(nodes) == false)
                    {
                        QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack = true;
                    }
                }
            }


            XmlNode eioBusNode =
                _unityModel.UnityXmlDoc.SelectSingleNode("//busQuantum[@busType='ERIO bus']");
            // The EIO rack counts are only stored when an ERIO bus exists, so a project without
            // one keeps the previous QuantumEioRacks and X80EioRacks values.
            if (eioBusNode != null)
            {
                // Direct dropATS children are X80 EIO drops, and direct dropQuantum children are
                // Quantum EIO drops. Each drop counts as one rack.
                XmlNodeList x80Nodes = eioBusNode.SelectNodes("./dropATS");
                XmlNodeList quantumNodes = eioBusNode.SelectNodes("./dropQuantum");

                int numberOfX80Racks = 0;
                int numberOfQuantumRacks = 0;

                if (x80Nodes != null)
                {
                    numberOfX80Racks = x80Nodes.Count;
                }

                if (quantumNodes != null)
                {
                    numberOfQuantumRacks = quantumNodes.Count;
                }

                QuantumHardwareConfiguration.QuantumEioRacks = numberOfQuantumRacks;
                QuantumHardwareConfiguration.X80EioRacks = numberOfX80Racks;

                var totalEioRacks = numberOfX80Racks + numberOfQuantumRacks;

                var isRioDropPresentInMain = false;
                XmlNode rioBusNode =
                    _unityModel.UnityXmlDoc.SelectSingleNode("//busQuantum[@busType='RIO bus']");
                var rioDropnodes = rioBusNode?.SelectNodes("./dropQuantum");
                // The RIO flag becomes true as soon as the RIO bus has at least one dropQuantum
                // child, whatever the drop types.
                if (rioDropnodes != null && rioDropnodes.Count > 0)
                {
                    var numberOfLocalRackRioDrops = rioBusNode?.SelectNodes(
                        "./dropQuantum/partItem[@partNumber='QuantumDropforRIO']")
                        .Count;
                    var numberOfEpack80016Drops = rioBusNode?.SelectNodes(
                        "./dropQuantum/partItem[@partNumber='800IODrop']")
                        .Count;
                    var numberOfRsdrops = rioBusNode?.SelectNodes(
                            "./dropQuantum/partItem[@partNumber='SymaxDrop']")
                        .Count;
                    isRioDropPresentInMain = true;
                }

                // The limit is 30 EIO racks without HSBY and 29 with HSBY, and it applies only
                // when RIO drops also exist. For example, 25 X80 and 6 Quantum drops make 31,
                // which fails without HSBY; 30 drops pass without HSBY but fail with it. Without
                // RIO drops, no rack limit is enforced here.
                if (totalEioRacks > 30 && QuantumHardwareConfiguration.IsHsbyQuatumCpu == false && isRioDropPresentInMain)
                {
                    throw new SOCConveterException(ResourceLoader.GetResource("AnalyzeFailedMaxEIORacks") as string);
                }

                if (totalEioRacks > 29 && QuantumHardwareConfiguration.IsHsbyQuatumCpu && isRioDropPresentInMain)
                {
                    throw new SOCConveterException(ResourceLoader.GetResource("AnalyzeFailedMaxEIORacksHsby") as string);
                }
            }
        }

        /// <summary>
        /// Sets the local-rack IO flag to true if any module's first partItem has a partNumber
        /// containing "140CRP93X00", and to false otherwise. It always overwrites the flag.
        /// </summary>
        private static void Verify140Crp93X00Module(XmlNodeList moduleQuantumList)
        {
            var is140CRP93X00ModulePresent = false;
            foreach (XmlNode node in moduleQuantumList)
            {
                var partItemNode = node.SelectSingleNode("./partItem");
                if (partItemNode?.Attributes != null)
                {
                    string partNumber = partItemNode.Attributes["partNumber"]?.Value;
                    // The substring match means part numbers that only embed this text also count.
                    if (partNumber != null && partNumber.Contains("140CRP93X00"))
                    {
                        is140CRP93X00ModulePresent = true;
                        break;
                    }
                }
            }

            if (is140CRP93X00ModulePresent)
            {
                QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack = true;
                return;
            }

            QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack = false;
        }

        /// <summary>
        /// Returns true when every module whose first partItem has a partNumber contains "140CPS".
        /// Modules without a partItem or partNumber are ignored, so an empty list or a list of such
        /// modules also returns true.
        /// </summary>
        private static bool VerifyAllModuleAre140Cps(List<XmlNode> moduleQuantumList)
        {
            var isOtherModulesPresent = false;

            foreach (XmlNode node in moduleQuantumList)
            {
                var partItemNode = node.SelectSingleNode("./partItem");
                if (partItemNode?.Attributes != null)
                {
                    var partNumber = partItemNode.Attributes["partNumber"]?.Value;
                    if (partNumber != null && !partNumber.Contains("140CPS"))
                    {
                        isOtherModulesPresent = true;
                        break;
                    }
                }
            }


            if (isOtherModulesPresent)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Reports each unsupported Premium module as its own progress detail line. Each one
        /// advances the shared currentPerc by 0.2, so five entries move progress by 1.0 before
        /// later steps continue from there.
        /// </summary>
        private void UnsupportedPremiumModuleListDetail()
        {
            foreach (var unsupportedModuleDetail in _unsupportedPremiumModuleListDetail)
            {
                currentPerc = currentPerc + 0.2;
     
                var param = new ProgressUpdateparameters()
                {
                    ProgressPerc = currentPerc,
                    ProgressTextHeader = ResourceLoader.GetResource("SourceConfigurationAnalysis") as string,
                    ProgressTextDetail = unsupportedModuleDetail
                };
                ProgressUpdateHandler.RaiseProgressEvent(param);
            }
        }

        /// <summary>
        /// Does the same for the Quantum entries, with the same 0.2 step per entry on the shared
        /// currentPerc.
        /// </summary>
        private void UnsupportedQuantumModuleListDetail()
        {
            foreach (var unsupportedModuleDetail in _unsupportedQuantumModuleListDetail)
            {
                currentPerc = currentPerc + 0.2;
               
                var param = new ProgressUpdateparameters()
                {
                    ProgressPerc = currentPerc,
                    ProgressTextHeader = ResourceLoader.GetResource("SourceConfigurationAnalysis") as string,
                    ProgressTextDetail = unsupportedModuleDetail
                };
                ProgressUpdateHandler.RaiseProgressEvent(param);
            }
        }

        /// <summary>
        /// Checks only the first rack node, which is taken as the main rack. It throws on the first
        /// module whose partNumber contains an unsupported Ethernet adapter number.
        /// </summary>
        private void VerifyEthernetAdapterPresentMainRackForM340(XmlNodeList rackNodes)
        {
            if (rackNodes != null)
            {
                XmlNode rackNode = rackNodes[0];
                string[] notSupportedList = { "TSXESY007" };
                XmlNodeList moduleNodeList = rackNode.SelectNodes("./moduleATS");
                if (moduleNodeList != null)
                {
                    foreach (XmlNode node in moduleNodeList)
                    {
                        XmlNode partNode = node.SelectSingleNode("./partItem");
                        if (partNode?.Attributes != null)
                        {
                            string partNumber = partNode.Attributes["partNumber"]?.Value;
                            bool isUnsupportedModulePresent = false;
                            foreach (string module in notSupportedList)
                            {
                                // This is a substring match, so part numbers that only contain
                                // TSXESY007 are rejected as well.
                                if (partNumber != null && partNumber.Contains(module))
                                {
                                    isUnsupportedModulePresent = true;
                                    break;
                                }
                            }

                            if (isUnsupportedModulePresent)
                            {
                                throw new SOCConveterException(
                                    ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInMainRack") as
                                        string);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rejects the configuration if any entry of _unsupportedPremiumModuleList equals one of
        /// the listed Ethernet part numbers.
        /// </summary>
        private void VerifyEthernetAdapterPresentExtRack()
        {
            string[] notSupportedList =
                {
                    "TSXESY007", "TSXETC100", "TSXETC101",
                    "TSXETC101.2", "TSXETY110", "TSXETY120",
                    "TSXETY4103", "TSXETY5103", "TSXWMY100"
                };
            var containsRecord = false;

            foreach (var module in _unsupportedPremiumModuleList)
            {
                // The match is exact equality, unlike the substring test for the main rack. A part
                // number with any extra characters does not match.
                containsRecord = notSupportedList.Any(variable => variable == module);
                // containsRecord is overwritten on each pass, but the break keeps the first true
                // value. After the loop it is true exactly when some entry matched.
                if (containsRecord)
                {
                    break;
                }
            }

            if (containsRecord)
            {
                throw new SOCConveterException(ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInExtRack") as string);
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void VerifyMaxIoScanlinesSupported()
        {
            // The using declaration disposes the node list when the method returns, after the
            // helper has used it.
            using var iOScanningNodes = _unityModel.UnityXmlDoc.SelectNodes("//IOScanning");
            bool isBMEP58CPUPresent = false;
            // The flag passed to the helper is true only when the PLC part number is exactly
            // TSXP572634M.
            if(_unityModel.Plc.PartNumber.Equals("TSXP572634M"))
            {
                isBMEP58CPUPresent = true;
            }
            IoScanningAnalyzeHelper.VerifyMaxIoScanlinesSupported(iOScanningNodes, selectedProjectType, _unityModel.EthernetModulesList, isBMEP58CPUPresent);
        }

        private void VerifyAsiAdapterPresentExtRack()
        {
            // Only exact matches of TSXSAY100 or TSXSAY1000 in the unsupported Premium list stop
            // the analysis.
            var containsRecord = _unsupportedPremiumModuleList.Any(variable => variable ==
                                                                               "TSXSAY100" ||
                                                                               variable ==
                                                                               "TSXSAY1000");

            if (containsRecord)
            {
                throw new SOCConveterException(ResourceLoader.GetResource("AnalyzeFailedForAsiModuleInExtRack") as string);
            }
        }

        /// <summary>
        /// Handles IO modules found in the first Premium rack. The Standard tool lets the user
        /// accept the IO module replacement or cancel, and every other tool type rejects it
        /// outright. With no rack nodes, or no IO modules in the first rack, nothing happens.
        /// </summary>
        public void VerifyIOModulesInPremiumBaseRack(XmlNodeList rackNodes)
        {
            if (rackNodes != null)
            {
                var moduleNodes = CheckIOModulesInPremiumBaseRack(rackNodes[0]);
                if (moduleNodes.Count > 0)
                {
                    if (CurrentLanguage.ConverterToolType == "Standard")
                    {
                        MessageBoxResult? result = default;
                        // The dialog must run on the UI thread. Dispatcher.Invoke is synchronous,
                        // so result is already set when the check below reads it.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            result =
                                MessageBox.Show(Application.Current.MainWindow, ResourceLoader.GetResource
                                        ("IoModuleReplacementConfirmationStatement1") as string
                                    + Environment.NewLine
                                    + Environment.NewLine + ResourceLoader.GetResource("IoModuleReplacementConfirmationStatement2")
                                    + Environment.NewLine
                                    + Environment.NewLine + ResourceLoader.GetResource("IoModuleReplacementConfirmationStatement3"),
                                    ResourceLoader.GetResource("IoModuleReplacementConfirmationHeader") as string,
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Warning);
                        }));

                        // Only Cancel stops the analysis. OK lets the conversion go on with the IO
                        // modules in the base rack.
                        if (result == MessageBoxResult.Cancel)
                        {
                            throw new SOCConveterException(ResourceLoader.GetResource("AnalyzeFailedForIOModuleInBaseRack") as string);
                        }                    
                    }
                    else
                    {
                        throw new SOCConveterException(ResourceLoader.GetResource("AnalyzeFailedForIOModuleInBaseRack") as string);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the loaded application into the target project and saves it as an XEF file. The
        /// steps run in this order because later steps read state that earlier ones set: the target
        /// CPU, the new project, the exported template and the handler and list shared between
        /// program conversion and target adaptation.
        /// </summary>
        public void Convert()
        {
            // This becomes true only after the final save, so the finally block reports a failure
            // for an exception thrown at any step.
            bool bConversionSuccessful = false;

            try
            {
                var topoLocatedAddrSymbolNodeListForProgramBlock =
                    new List<DfbData>();
                
                // A deep clone, so the later steps can edit XmlSelectedAppDocument without
                // changing the model's UnityXmlDoc.
                XmlSelectedAppDocument = (XmlDocument)_unityModel.UnityXmlDoc.CloneNode(true);

                ResetDataForFreshConversion();
                // Unsupported modules found during analysis are carried into the conversion-error
                // list after the reset call.
                _unsupportedQuantumModuleListDetailForConvError.AddRange(_unsupportedQuantumModuleListAnalysisData);

                HandleCyclicProgressControl(EnumConstants.CyclicProgressHandler.START);
                // M340 targets always use BMXP342000. This is set before the project is created
                // and before the default template path is looked up from TargetCPUSettings.
                if (selectedProjectType == SupportedLegacyProjectTypes.PremiumToM340Unity ||
                    selectedProjectType == SupportedLegacyProjectTypes.QuantumToM340Unity)
                {
                    TargetCPUSettings = TargetCPU.BMXP342000;
                }

                CreateNewUnityInstance();
                CreateNewUnityProject();
                
               
                // The scanline count is taken once from the selected CPU type and handed to the IO
                // scanning migration.
                numberOfScanlinesBasedOnCpu = GetIOScanlinesBasedOnCPUSelected(selectedCpuType);

                var ioConversionManager =
                    _SOCConverterMgr.GetIoScanningConversionManager(_unityModel.GetProjectFamily(),
                        _unityModel.MainRack);
                // IO scanning runs first. Hardware migration then gets the BME NOC slot numbers
                // from the same manager instance.
                PerformIoScanningMigrationFromLegacyToM580(ioConversionManager, numberOfScanlinesBasedOnCpu);
                PerformHardwareMigration(ioConversionManager.SlotNumbersOfBmeNoc);

                HandleCyclicProgressControl(EnumConstants.CyclicProgressHandler.END);
                
                LogManager.WriteMessage("Export Project started");
                var targetCpuDefaultTemplatePath = _service.GetTargetCPUDefaultApplicationPath(TargetCPUSettings, selectedProjectType);

                // When pServerProxyManager is null, the export call is skipped.
                pServerProxyManager?.PServerProjectProxy.ExportProject(targetCpuDefaultTemplatePath);
                               
                LogManager.WriteMessage("Export Project succeded");

                LogManager.WriteMessage("Extracting xef started");
                PrepareOutput();                
                LogManager.WriteMessage("Extracting xef succeded");

                // Sections are copied and unsupported Quantum modules are listed only for inputs
                // that are not already M580 applications.
                if (!_unityModel.IsM580ApplicationAsInput)
                {
                    LogManager.WriteMessage(
                        "Copy section and identify unsupported Modules started");
                    CopyAllTheSectionsFromInputToOutput();
                    FillUnsupportedQuantumModuleListDetail();
                    LogManager.WriteMessage(
                        "Copy section and identify unsupported Modules succeded");
                }               

                LogManager.WriteMessage("Located Topo address handler started");
                // A new handler is built for each conversion and kept in TopologicalAddrHandler.
                // It is passed to both program conversion and target adaptation.
                TopologicalAddrHandler = new TopologicalAddrHandler(_unityModel);
                TopologicalAddrHandler.HandleLocatedTopologicalAddrRefference();

                LogManager.WriteMessage("Located Topo address handler succeded");

                LogManager.WriteMessage("Program conversion started");
                // The same list instance goes to both this call and the adaptation step, so
                // whatever program conversion adds is there when the target is adapted.
                ConvertProgramsToM580Compatible(topoLocatedAddrSymbolNodeListForProgramBlock, TopologicalAddrHandler);
                AddGenericMessagesToReport();
                LogManager.WriteMessage("Program conversion succeded");

                AddConvErrorBlockForIntialValueAndSystemBitAndGeneric(XmlM580AppDocument, _unityModel,
                    _initialValueCount);

                LogManager.WriteMessage("Adapt target appln started");
                AdaptTargetApplicationWithNecesaryChangesAfterConversion(ioConversionManager,
                    topoLocatedAddrSymbolNodeListForProgramBlock, TopologicalAddrHandler);
                LogManager.WriteMessage("Adapt target appln succeded");

                // The Quantum-only post-processing updates the Modbus system-bit data block and
                // switches local module IO vision to device DDT.
                if (_unityModel.GetProjectFamily()
                        .Equals("Quantum", StringComparison.CurrentCultureIgnoreCase))
                {
                    UpdateDataBlockWithSystemBitDataForModbus();
                    UpdateLocalModuleIoVision();
                }

                // Premium sources, and M580 inputs that only hold Premium hardware, switch only
                // the modules in reserved local X80 rack positions.
                if (_unityModel.GetProjectFamily().Equals("Premium", StringComparison.CurrentCultureIgnoreCase) || _isM580AsInputWithOnlyPremium)
                {                    
                    UpdateLocalModuleIoVisionM580WithOnlyPremium();
                }

                // From here the remaining progress range runs from the current percentage up to
                // the handler maximum, for the save phase.
                SetProgressPercentRange(currentPerc, ProgressUpdateHandler.Maximum);

                UpdateProgressEvent(currentPerc, "ConversionSaveStep",
                    "ConversionSaveStarted");
                LogManager.WriteMessage("Conversion Save Started");
                // The output document is written to the M580 XEF path before the application is
                // released.
                _xmlM580AppDocument.Save(_service.GetM580XEFFilePath());
                ReleaseApplication();
                UpdateProgressPercentage(ProgressUpdateHandler.Maximum - currentPerc);
                UpdateProgressPercentage(timeForOutputCreation);
                UpdateProgressEvent(currentPerc, "ConversionSaveStep",
                    "ConversionSaveDone");
                LogManager.WriteMessage("Conversion Save succeded");
                UpdateProgressEvent(currentPerc, "ConversionReportCompleted", string.Empty);

                bConversionSuccessful = true;
            }
            catch (Exception ex)
            {
                // The application is released on failure too, and the error goes on as a
                // SOCConveterException whose text includes the original message.
                ReleaseApplication();
                throw new SOCConveterException("Error occured during Conversion(" + ex.Message + ")");
            }
            finally
            {
                // The product counter is updated whether the conversion succeeded or failed.
                SendDataToSesuFncServer(_unityModel.GetProjectFamily(), bConversionSuccessful);
            }
        }

        /// <summary>
        /// Builds the EIO request zip for the Premium drops being turned into X80 drops, sends it
        /// through the configuration proxy and reports completion. Any error is logged under the
        /// name PerformHardwareMigration and rethrown as SOCConveterException carrying only the
        /// message.
        /// </summary>
        private void PerformPremiumHwConfiguration(XmlDocument xmlSelectedAppDocument,
            LegacyToX80ConversionDetails legacyDropsToX80DropsDetail)
        {
            try
            {
                PremiumHardwareConfiguration.CreateRequestZipFileForEioDropsPremium(XmlSelectedAppDocument,
                    legacyDropsToX80DropsDetail.EioDetails.EioQuantumToEioX80DropNodes, null);
                // The request file is always request.zip under Constants.RequestFileEioPath, the
                // folder the zip creation step above writes to.
                var requestfile = System.IO.Path.Combine(Constants.RequestFileEioPath, "request.zip");
                LogManager.WriteMessage("EIO Bus Import Request started");
                pServerProxyManager.PServerConfigurationProxy.Request(requestfile, currentPerc, "EIOBusImportRequestStart");
                ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration",
                    "EIOBusImportRequestComplete");
                LogManager.WriteMessage("EIO Bus Import Request Completed");
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, "PerformHardwareMigration", ex);
                throw new SOCConveterException(ex?.Message);
            }
        }

        /// <summary>
        /// Adds fixed information messages to the hardware migration report. The family checks here
        /// are exact, case-sensitive string comparisons.
        /// </summary>
        private void AddGenericMessagesToReport()
        {
            // Every family except Premium gets the LL984 and discrete IO messages, Quantum and
            // M580 included.
            if (_unityModel.GetProjectFamily() != "Premium")
            {
                var message = ResourceLoader.GetResource("Ll984Information") as string;
                _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(message);

                //adding the info message about the discrete cards present in application
                message = ResourceLoader.GetResource("DiscreteIoModuleInformation") as string;
                _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(message);
            }

            //Added to give message in the report
            if (_unityModel.GetProjectFamily() == "M580")
            {
                // The program unit notice is added only when the output document has at least one
                // programUnit element at any depth.
                if (XmlM580AppDocument?.SelectNodes(".//programUnit")?.Count > 0)
                {
                    var message = ResourceLoader.GetResource("ProgramUnitInformation") as string;
                    _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(message);
                }
            }

            //Added to give message in the report
            if ((selectedProjectType == SupportedLegacyProjectTypes.QuantumToM340Unity)
                || (selectedProjectType == SupportedLegacyProjectTypes.QuantumUnityToM580Unity)
                || (selectedProjectType == SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity))
            {
                // The redundant power supply message is added only when more than one power supply
                // was found for a Quantum source.
                if (_unityModel.PowerSupplyList.Count > 1)
                {
                    var message = ResourceLoader.GetResource("QuantumRedundantPowerSupplyInfo") as string;
                    _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(message);
                }
            }
        }

        /// <summary>
        /// Looks for unsupported modules on the Local Quantum Bus. With exactly two racks, each
        /// rack's modules are searched separately. Otherwise a single list spanning all racks is
        /// used. Projects without that bus are skipped.
        /// </summary>
        private void FillUnsupportedQuantumModuleListDetail()
        {
            var busQuantumNode = _unityModel.UnityXmlDoc.SelectSingleNode("//busQuantum[@busType='Local Quantum Bus']");
            var moduleQuantumList = busQuantumNode?.SelectNodes("./dropQuantum/rackQuantum/moduleQuantum");
            if (moduleQuantumList != null)
            {
                var rackNodes = busQuantumNode?.SelectNodes("./dropQuantum/rackQuantum");
                if (rackNodes != null && rackNodes.Count == 2)
                {
                    var moduleQuantumList1 = rackNodes[0]?.SelectNodes("./moduleQuantum");
                    var moduleQuantumList2 = rackNodes[1]?.SelectNodes("./moduleQuantum");
                    FindUnsupportedModulesInQuatumBaseRack(moduleQuantumList1);
                    FindUnsupportedModulesInQuatumBaseRack(moduleQuantumList2);
                }
                else
                {
                    FindUnsupportedModulesInQuatumBaseRack(moduleQuantumList);
                }
            }
        }

        /// <summary>
        /// Picks the success and failure counter names for the project family. The comparison is
        /// case-sensitive, and any other family increments no counter.
        /// </summary>
        private void SendDataToSesuFncServer(string projectFamily, bool bConversionSuccessful)
        {
            if (projectFamily.Equals("Premium"))
            {
                UpdateProdCounterBasedOnApplicationConversion(bConversionSuccessful,
                    Global.PremiumSuccessfulConversionCounter, Global.PremiumFailedConversionCounter);
            }
            else if (projectFamily.Equals("Quantum"))
            {
                UpdateProdCounterBasedOnApplicationConversion(bConversionSuccessful,
                    Global.QuantumSuccessfulConversionCounter, Global.QuantumFailedConversionCounter);
            }
            else if (projectFamily.Equals("M580"))
            {
                UpdateProdCounterBasedOnApplicationConversion(bConversionSuccessful,
                    Global.M580SuccessfulConversionCounter, Global.M580FailedConversionCounter);
            }
        }

        /// <summary>
        /// Increments exactly one of the two counters by 1, chosen by the success flag.
        /// </summary>
        private void UpdateProdCounterBasedOnApplicationConversion(bool bConversionSuccess,
            string ConversionSuccessCounter, string conversionFailedCounter)
        {
            if (bConversionSuccess)
            {
                Global.SutConnect.IncreaseProductCounter(Global.GroupSelector, ConversionSuccessCounter, 1);
            }
            else
            {
                Global.SutConnect.IncreaseProductCounter(Global.GroupSelector, conversionFailedCounter, 1);
            }
        }

        /// <summary>
        /// In the output's ATS bus, switches every module after the first from IO vision
        /// "topologic" to "device DDT". This relies on that value being the module's first
        /// attribute. Errors are logged and not rethrown, so the conversion continues.
        /// </summary>
        private void UpdateLocalModuleIoVision()
        {
            try
            {
                var docPath = new XmlDocument();
                // The path has no leading slash, so the search starts at the document node, and
                // the root element must be ZEFExchangeFile for anything to match.
                var xmlExchangeFileNode = XmlM580AppDocument.SelectSingleNode(
                    "ZEFExchangeFile/IOConf/PLC/configATS/busATS");
                if (xmlExchangeFileNode != null)
                {
                    var m580Modules = xmlExchangeFileNode.SelectNodes("./rackATS/moduleATS");
                    if (m580Modules != null)
                    {
                        var nodeCount = m580Modules.Count;
                        // The loop starts at index 1, so the first moduleATS in document order is
                        // never changed.
                        for (var count = 1; count < nodeCount; count++)
                        {
                            if (m580Modules[count].Attributes[0].Value == "topologic")
                            {
                                m580Modules[count].Attributes[0].Value = "device DDT";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Collects the reserved rack numbers of local X80 racks and their auxiliary racks, then
        /// switches "topologic" to "device DDT" only for modules in racks at those positions. For
        /// example, with reserved numbers 1 and 3, a module in the rack whose equipInfo position is
        /// "3" is switched, and one at position "2" is left as is. Errors are logged and not
        /// rethrown.
        /// </summary>
        private void UpdateLocalModuleIoVisionM580WithOnlyPremium()
        {
            try
            {
                var xmlFileInfo = new List<int>();
                var plc = _unityModel.Plc;
                List<IBus> lstBus=null;

                if (plc.BusesInPlc.ContainsKey(BusCategory.XBusM580))
                {
                    lstBus = plc?.BusesInPlc[BusCategory.XBusM580];
                }
                // When both XBusM580 and XBus buses exist, the XBus list overwrites the XBusM580
                // one, so only the XBus buses are scanned.
                if (plc.BusesInPlc.ContainsKey(BusCategory.XBus))
                {
                    lstBus = plc?.BusesInPlc[BusCategory.XBus];
                }
                if (lstBus != null)
                {
                    foreach (var bus in lstBus)
                    {
                        // Only bus 0 is scanned, and only its first drop; racks that are replaced
                        // (ReplacementType other than LocalX80) contribute no reserved positions.
                        if (bus.BusNumber == 0)
                        {
                            foreach (var rack in bus.DropsInBus[0].RacksInDrop)
                            {
                                if (rack.ReplacementType == ReplacementType.LocalX80)
                                {
                                    xmlFileInfo.AddRange(rack.M580ReservedRackNumbers);
                                }

                                if ((rack.AuxillaryRack != null) && (rack.AuxillaryRack.ReplacementType == ReplacementType.LocalX80))
                                {
                                    xmlFileInfo.AddRange(rack.AuxillaryRack.M580ReservedRackNumbers);
                                }
                            }
                        }
                    }
                }

                var docPath = new XmlDocument();
                var xmlExchangeFileNode = XmlM580AppDocument.SelectSingleNode(
                    "ZEFExchangeFile/IOConf/PLC/configATS/busATS");
                if (xmlExchangeFileNode != null)
                {
                    var m580Modules = xmlExchangeFileNode.SelectNodes("./rackATS/moduleATS");
                    if (m580Modules != null)
                    {
                        var nodeCount = m580Modules.Count;
                        // As in the Quantum variant, index 0 is skipped and only later modules are
                        // checked.
                        for (var count = 1; count < nodeCount; count++)
                        {
                            bool isReservedRackPosition = false;
                            foreach (var intFileInfo in xmlFileInfo)
                            {
                                // The rack position attribute is compared as a string with each
                                // reserved number's ToString form, so "03" would not match 3.
                                if (m580Modules[count]?.ParentNode?.SelectSingleNode("./equipInfo")?.Attributes["position"]?.Value == intFileInfo.ToString())
                                {
                                    isReservedRackPosition = true;
                                    break;
                                }
                            }

                            // Only modules in a reserved position whose first attribute is
                            // currently "topologic" are changed. Other IO vision values are left
                            // alone.
                            if (isReservedRackPosition && m580Modules[count].Attributes[0].Value == "topologic")
                            {
                                m580Modules[count].Attributes[0].Value = "device DDT";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
