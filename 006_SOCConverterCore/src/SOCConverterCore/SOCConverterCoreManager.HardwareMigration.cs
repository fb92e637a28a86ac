/*
 * Runs the hardware migration step of a conversion and then applies a fixed sequence of edits to
 * the converted target document. PerformHardwareMigration prepares EIO bus and drop data, replaces
 * legacy drops with X80 hardware or parses M340 local racks, adds racks to the local bus through
 * the project proxy, and copies Premium or Quantum hardware configuration. Report messages
 * collected along the way go into HwMigrationReportRepository.
 * AdaptTargetApplicationWithNecesaryChangesAfterConversion later turns those messages into error
 * sections in XmlM580AppDocument. The methods share the source document XmlSelectedAppDocument,
 * the target XmlM580AppDocument, _unityModel, static QuantumHardwareConfiguration data and the
 * progress value currentPerc.
 */
using SOCConverter;
using SOCConverterInterfaces;
using SOCInterfaces;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.MultiDimArrayAndDataStruct;
using SOCUtility.TopoogicalAddrHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using System.IO.Compression;
using System.Xml;
using UnityDataModel.Constants;
using HwIoModulesConverter;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCResources.Resources;
using static SOCUtility.Constants.EnumConstants;

namespace SOCConverterCore
{
    public partial class SOCConverterCoreManager: ISOCConverterCoreManager, IConverterDependenyProperties
    {
        /// <summary>
        /// The result depends on input family and license. With a Basic or Standard license and
        /// M340 input, the method returns after adding local racks, so the end progress event and
        /// the Quantum/M580 copy never run. Any other license skips the replacement block, and the
        /// Quantum/M580 copy receives a freshly constructed LegacyToX80ConversionDetails.
        /// </summary>
        private void PerformHardwareMigration(List<int> slotNumbersOfBmeNoc)
        {
            try
            {
                ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "HwMigrationStart");
                LogManager.WriteMessage("HwMigration Started");
                // EIO setup is skipped for M340 input, and MoveEioBusRequest runs only when the
                // input is neither M340 nor M580. The drop list is refreshed before it is handed
                // to HwIoModulesMappingManager, so the mapping manager sees the updated numbers.
                if (!_isM340AsInput)
                {
                    UpdateAvailableErioDropNumbsList();
                    if (!_isM580AsInput)
                    {
                        MoveEioBusRequest();
                    }
                    HwIoModulesMappingManager.SetEioBusNumber(QuantumHardwareConfiguration.ErioBusNumber);
                    HwIoModulesMappingManager.SetAvailableEioDrops(QuantumHardwareConfiguration.AvailableErioDropNumbersList);
                }
                // This default instance is what reaches CopyQuantumHwConfiguration when the
                // license block below does not run.
                LegacyToX80ConversionDetails legacyToX80ConversionDetails = new LegacyToX80ConversionDetails();
                if (_SOCUtilityMgr.LicenseType == ConverterToolType.Basic || _SOCUtilityMgr.LicenseType == ConverterToolType.Standard)
                {
                    if (_isM340AsInput)
                    {
                        HwIoModulesMappingManager.ParseM340LocalRacksData();
                        AddRacksToLocalBus(HwIoModulesMappingManager.X80RacksToBeAddedInLocalBus);
                        // This early return leaves the method before the HwMigrationEnd progress
                        // event and the success log message.
                        return;
                    }
                    // The replacement runs first, so the DIO report, the rack list and the
                    // retention rack numbers read next come from the state it leaves in the
                    // mapping manager.
                    HwIoModulesMappingManager.ReplaceLegacyDropsToX80(slotNumbersOfBmeNoc);
                    AddDioBusDataToConversionReport();
                    AddRacksToLocalBus(HwIoModulesMappingManager.X80RacksToBeAddedInLocalBus);
                    HwIoModulesMappingManager.GetPremiumRetentionRackNumbers();
                    // The add-module request is sent only when the mapping manager flags it and
                    // the source Quantum CPU is not a hot-standby CPU. It sends request.zip from
                    // the request directory constant.
                    if (HwIoModulesMappingManager.ImportAddModuleRequestForLocalX80 && !SOCUtility.QuantumHardwareConfiguration.IsHsbyQuatumCpu)
                    {
                        var x80FileAddModuleFullPath = Path.Combine(SOCUtility.Constants.Constants.RequestFileAddModulePath, "request.zip");
                        pServerProxyManager.PServerConfigurationProxy.Request(x80FileAddModuleFullPath, currentPerc,"AddModuleRequestStart");
                        SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc,"HwMigration", "AddModuleRequestComplete");
                    }
                    legacyToX80ConversionDetails = HwIoModulesMappingManager.GetLegacyToX80ConversionDetails();
                    // The drop numbers still free after replacement are written back to
                    // QuantumHardwareConfiguration so later steps use the reduced list.
                    QuantumHardwareConfiguration.UpdateAvailableErioDropNumbersList(legacyToX80ConversionDetails.AvailableErioDropNumbers);
                    // Premium hardware configuration runs for Premium projects other than
                    // PremiumToM340Unity, and for M580 input that holds only Premium hardware.
                    if ((_unityModel.GetProjectFamily() == "Premium" && selectedProjectType != EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
                        || (_unityModel.GetProjectFamily() == "M580" && _isM580AsInputWithOnlyPremium))
                    {
                        PerformPremiumHwConfiguration(XmlSelectedAppDocument, legacyToX80ConversionDetails);
                    }
                }
                // This block runs under any license. The two DIO error lists get their topo
                // address placeholder filled with the EIO rack the drop was moved to.
                if (_unityModel.GetProjectFamily() == "Quantum" || _unityModel.GetProjectFamily() == "M580")
                {
                    CopyQuantumHwConfiguration(XmlSelectedAppDocument, legacyToX80ConversionDetails);
                    var dioPowerSupplyDrops = HwIoModulesMappingManager.GetNoPowerSupplyConvErrorListForDioBus();
                    var dioNoPsNoEmptySlotDrops = HwIoModulesMappingManager.GetNoPsNoEmptySlotConvErrorListForDioBus();
                    SetDropsMovedToEioTargetTopoAddr(dioPowerSupplyDrops);
                    SetDropsMovedToEioTargetTopoAddr(dioNoPsNoEmptySlotDrops);
                }
                // Progress ends 2.0 above the start value, which marks the share this step takes
                // of the overall progress.
                ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc + 2.0, "HwMigration", "HwMigrationEnd");
                LogManager.WriteMessage("HwMigration Succeded");
            }
            catch (Exception ex)
            {
                // The exception is logged in full and rethrown as SOCConveterException carrying
                // only its message text.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "PerformHardwareMigration", ex);
                throw new SOCConveterException(ex.Message);
            }
        }

        [ExcludeFromCodeCoverage]
        private void AddDioBusDataToConversionReport()
        {
            // Only Quantum projects have DIO bus data to report, so other families return before
            // anything is added.
            if (!StringUtility.IsEqual(_unityModel.GetProjectFamily(), "Quantum"))
            {
                return;
            }
            if (_unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.DIObus, out var dioBusList))
            {
                foreach (IBus dioBus in dioBusList)
                {
                    string text = string.Empty;
                    if (dioBus.TopoAddrOfDropConverted.Count > 0)
                    {
                        // Except yields the distinct drop numbers of the bus that are missing from
                        // the converted list. For drops 1, 2, 3, 4 with 1 and 3 converted,
                        // excludeDrops is [2, 4] and {droplist} becomes "2,4".
                        List<ushort> excludeDrops = dioBus.DropsInBus.Keys.Except(dioBus.TopoAddrOfDropConverted).ToList();
                        // When every drop was converted, text stays string.Empty and no report
                        // line is added for that bus.
                        if (excludeDrops.Count > 0)
                        {
                            text = ResourceLoader.GetResource("DioSomeDropNotConvertedMsg") as string;
                            if (text != null)
                            {
                                text = text.Replace("{Network number}", dioBus.BusNumber.ToString());
                                text = text.Replace("{droplist}", string.Join(",", excludeDrops));
                            }
                        }
                    }
                    else
                    {
                        // A bus with no converted drop at all gets the message that names only the
                        // network number.
                        text = ResourceLoader.GetResource("DioNoDropConvertedMsg") as string;
                        if (text != null)
                        {
                            text = text.Replace("{Network number}", dioBus.BusNumber.ToString());
                        }
                    }
                    // A missing resource leaves text null, which still differs from string.Empty,
                    // so it is passed on to the report.
                    if (text != string.Empty)
                    {
                        _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(text);
                    }
                }
            }
        }

        [ExcludeFromCodeCoverage]
        private void SetDropsMovedToEioTargetTopoAddr(Dictionary<string, string> dioPowerSupplyDrops)
        {
            foreach (KeyValuePair<string, string> convError in dioPowerSupplyDrops)
            {
                string sourceTopoAddress = convError.Key;
                if (!SOCUtility.QuantumHardwareConfiguration.DioRackTopoToEioRackTopoMapping.ContainsKey(sourceTopoAddress))
                {
                    continue;
                }
                string targetTopoAddr = SOCUtility.QuantumHardwareConfiguration.DioRackTopoToEioRackTopoMapping[sourceTopoAddress];
                // Replace matches the placeholder exactly, trailing space included, so messages
                // without that exact text stay unchanged.
                string convErrorMsg = convError.Value.Replace("{topo address }", targetTopoAddr);
                // The same message goes into both the error list and the conversion data, so it
                // shows in the report and later in the unsupported-modules section.
                _unityModel.HwMigrationReportRepository.AddHwMigrationConvError(convErrorMsg);
                _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(convErrorMsg);
            }
        }

        private void AddRacksToLocalBus(Dictionary<int, string> X80RacksList)
        {
            // Nothing is added when the list is empty or when the selected target CPU is hot
            // standby.
            if (X80RacksList.Count==0 || SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().IsSelectedTargetCpuIsHsby) return;
            foreach (var rack in X80RacksList)
            {
                // Key 0 is the main rack, which is replaced instead of added. For {0:"A", 2:"B"},
                // the main rack becomes "A" and a rack "B" is added at number 2.
                if (rack.Key == 0)
                {
                    ReplaceMainRack(rack.Value);
                }
                else
                {
                    this.pServerProxyManager.PServerProjectProxy.AddRack(rack.Key, rack.Value);
                }
            }
        }

        private void ReplaceMainRack(string partNumber)
        {
            this.pServerProxyManager.PServerProjectProxy.ReplaceMainRack(partNumber);
        }

        [ExcludeFromCodeCoverage]
        private static void UpdateCommonReccomendationsInReport()
        {
            // Each recommendation is added only when its resource string exists, so a missing
            // resource just drops that line.
            string resource = ResourceLoader.GetResource("EthernetServicesUnconfigured") as string;
            if (resource != null)
            {
                SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(resource);
            }
            resource = ResourceLoader.GetResource("RepRateValueAdaptation") as string;
            if (resource != null)
            {
                SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(resource);
            }
        }
        [ExcludeFromCodeCoverage]
        private void CreateErrorSectionForUnSupportedModules()
        {
            // Both lists go through the same section builder under different section names, and an
            // empty list produces no section.
            if (_unsupportedPremiumModuleListDetailForConvError.Count > 0)
            {
                CreateUnsupportedPremiumModulesErrorSection("Unsupported_Premium_Modules", _unsupportedPremiumModuleListDetailForConvError, XmlM580AppDocument);
            }
            if (_unsupportedQuantumModuleListDetailForConvError.Count > 0)
            {
                CreateUnsupportedPremiumModulesErrorSection("Unsupported_Modules", _unsupportedQuantumModuleListDetailForConvError, XmlM580AppDocument);
            }
        }

        /// <summary>
        /// The order of steps matters. Hardware copies come first, then data block cleanup, then
        /// the variable, address and settings updates. Error sections are built only after every
        /// hardware error has been collected. Most steps run only under a Basic or Standard
        /// license.
        /// </summary>
        private void AdaptTargetApplicationWithNecesaryChangesAfterConversion(IIoScanningConversionManager ioScanningConversionManager, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbdataInstances, TopologicalAddrHandler topologicalAddrHandler)
        {
            // Premium hardware and the rack user directory nodes are copied for Premium projects
            // and for M580 input holding only Premium hardware.
            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "Premium") || _isM580AsInputWithOnlyPremium)
            {
                CopyPremiumHwConfiguration(XmlSelectedAppDocument, XmlM580AppDocument);
                CopyPremiumUserDirectoryNodesOfRack(XmlM580AppDocument);
            }
            // Each entry must hold at least two strings. The format puts item[1] into {0} and
            // item[0] into {1}.
            foreach (List<string> item in QuantumHardwareConfiguration.NewDddtInstanceDetail)
            {
                if (ResourceLoader.GetResource("BmxCraModuleDddtInstanceDetail1") is string resource)
                {
                    _dddtInstanceDetails.Add(string.Format(resource, item[1], item[0]));
                }
            }
            // Unused DDT instances are removed before the details list is published to the benefit
            // estimation.
            RemoveUnusedDdtInstanceFromDataBlock(XmlM580AppDocument);
            SOCUtility.Statistics.BenefitEstimation.DddtInstanceDetails = _dddtInstanceDetails;
            UpdateMastTask(XmlM580AppDocument);
            // Under any other license the method ends after the MAST task update.
            if (_SOCUtilityMgr.LicenseType == ConverterToolType.Standard || _SOCUtilityMgr.LicenseType == ConverterToolType.Basic)
            {
                UpdateIoScannerAdaptationsInTarget(ioScanningConversionManager);
                CopyStateRamDataToDirectTopoVariables();
                AddHelperVariablesToDataEditor();
                AddNewDfbDefinitions(dfbdataInstances);
                UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonFBSections");
                // Missing function blocks are filled in only for Premium projects and only when
                // the setting asks for it.
                if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && _SOCUtilityMgr.GetConverterSettingsManager().FixMissingffbs)
                {
                    InitializeFunctionBlock(XmlSelectedAppDocument, XmlM580AppDocument);
                }
                UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonSource");
                UpdateProgramSections(XmlM580AppDocument);
                ReplaceUnsupportedVariableType(XmlM580AppDocument);
                // Odd addresses are removed from both the model variables and the data block, so
                // the two stay consistent.
                if (_SOCUtilityMgr.GetConverterSettingsManager().FixAlignmentConstraint)
                {
                    RemoveOddAddressOfUnityVariables();
                    RemoveOddAddressFromDataBlock(XmlM580AppDocument);
                }
                
                RemoveMDKDMFKFAddressFromDataBlock(XmlM580AppDocument);
                HandleUnSupportedBlocksWithEmptyDfbs();
                // The topological variables are added to the model first. Then the XML for added
                // variables is built and written, and only then is the data block node refreshed
                // from the model.
                topologicalAddrHandler.UpdateModelWithNewVarsOfTopologicalAddress();
                List<string> unityVariables = _unityModel.GetVariableInstancesData().BuildXmlStringsForAddedVariables() as List<string>;
                UpdateVariablesSection(unityVariables, false);
                AdaptLocatedvariablesOfTopoAddress(topologicalAddrHandler);
                XmlNode dataBlockNode3 = XmlM580AppDocument.SelectSingleNode("//dataBlock");
                _unityModel.ElementaryVariableInstances.UpdateM580DataBlock(dataBlockNode3);
                if (_SOCUtilityMgr.GetConverterSettingsManager().HandleInitialValues)
                {
                    // The handler must initialize before the initial-value XML strings below are
                    // built, which is why the two checks of the same flag run in this order.
                    var initialValueHandler = new InitialValueHandler(_unityModel);
                    initialValueHandler.Initialize();
                }
                if (_SOCUtilityMgr.GetConverterSettingsManager().HandleInitialValues)
                {

                    List<string> inititalvariables = _unityModel.GetVariableInstancesData().BuildXmlStringsForIvVariables() as List<string>;
                    UpdateDataBlockVariablesForInitialValue(inititalvariables, false);
                    // The list is cleared after its strings are written; the null-conditional
                    // covers a build result that is not a List<string>.
                    inititalvariables?.Clear();
                }
                if (CheckIsitFlipFLopMode())
                {
                    UpdateFlipFlopSections(XmlM580AppDocument);
                }
                CopyConfigurationFromLegacyToX80ForLocalBusModules();
                UpdateAddressRange(XmlM580AppDocument);
                UpdateSettings(XmlM580AppDocument);

                // Animation tables are handled when the setting is on, for M580 input holding only
                // Premium hardware, or for PL7 projects. Only the Premium-only M580 case first
                // copies tables and screens from the source.
                if (_SOCUtilityMgr.GetConverterSettingsManager().HandleAnimationTableOperatorScreen || _isM580AsInputWithOnlyPremium || selectedProjectType == SupportedLegacyProjectTypes.PremiumPL7ToM580Unity)
                {
                    if (_isM580AsInputWithOnlyPremium)
                        UpdateAnimationTableData(XmlSelectedAppDocument, XmlM580AppDocument);
                    HandleAnimationTableAndOperatorScreen(topologicalAddrHandler);
                }
                // Hardware errors must be gathered into the lists before the sections are created
                // from them. This includes analog alerts raised earlier by
                // CopyConfigurationFromLegacyToX80ForLocalBusModules.
                CopyHardwareConvErrorToUnSupportedModulesProgram();
                CreateErrorSectionForUnSupportedModules();
                UpdateDataBlockWithAliasObjects(topologicalAddrHandler.DDDTToAliasObjectMapping, topologicalAddrHandler);
                AddHwMigrationDataMappingStProgramsToOutput();
                HandleVariablesWithNoNameInDataBlock(topologicalAddrHandler);

                CopyContentHeaderSection(XmlSelectedAppDocument, XmlM580AppDocument);

                UpdateDFBSectionWithVariableInformation();

                // The MAST task description is passed as found; if the path matches nothing, the
                // node is null.
                var sections = XmlM580AppDocument.SelectSingleNode(@"//logicConf/resource/taskDesc[@task=""MAST""]");
                UpdateSectionOrderDictionaryForExistingPrograms(sections);
            }
        }

        private void HandleVariablesWithNoNameInDataBlock(TopologicalAddrHandler topologicalAddrHandler)
        {
            //Remove the variables without name from the datablock when their topological address is already mapped to a named variable

            //Get the dataBlock node
            var dataBlockNode = XmlM580AppDocument.GetElementsByTagName("dataBlock").Item(0);
            // Unnamed nodes are collected first and removed afterwards, because removing children
            // while enumerating the live ChildNodes list would disturb the iteration.
            List<XmlNode> nonameVariablesList = new List<XmlNode>();
            string AdditionalZero = ".0";

            if (dataBlockNode != null)
            {
                foreach (XmlNode node in dataBlockNode!.ChildNodes)
                {
                    // A node counts as unnamed when its name attribute is missing or empty. Nodes
                    // without attributes also count.
                    if (node?.Attributes?.GetNamedItem("name") == null || node?.Attributes?.GetNamedItem("name")?.Value == string.Empty)
                    {
                        nonameVariablesList.Add(node);
                    }
                }
            }

            foreach (XmlNode nonameVariable in nonameVariablesList)
            {
                var unNamedvariableTopoAddr = nonameVariable?.Attributes?.GetNamedItem("topologicalAddress")?.Value;
                if (!string.IsNullOrEmpty(unNamedvariableTopoAddr))
                {
                    var mapping = topologicalAddrHandler.TopoToVariableMapping;
                    var locatedvariablesOfTopoAddress = _unityModel.ElementaryVariableInstances.LocatedvariablesOfTopoAddress;
                    // A match needs a non-empty variable name, and topo addresses are compared
                    // case-insensitively, with or without a trailing ".0". An unnamed "X.0"
                    // matches a mapped key "X", and an unnamed "X" matches a key "X.0". Both the
                    // handler mapping and the located-variable map are checked.
                    if (mapping.Any(v => v.Key.Equals(unNamedvariableTopoAddr, StringComparison.OrdinalIgnoreCase) && v.Value.VarName.Length > 0) || mapping.Any(v => ((v.Key + AdditionalZero).Equals(unNamedvariableTopoAddr,StringComparison.OrdinalIgnoreCase)) && v.Value.VarName.Length > 0) ||
                        mapping.Any(v => (v.Key.Equals(unNamedvariableTopoAddr + AdditionalZero,StringComparison.OrdinalIgnoreCase)) && v.Value.VarName.Length > 0) ||
                        (locatedvariablesOfTopoAddress.Any(v => v.Key.Equals(unNamedvariableTopoAddr,StringComparison.OrdinalIgnoreCase) && v.Value.Length > 0) ||
                        locatedvariablesOfTopoAddress.Any(v => (v.Key + AdditionalZero).Equals(unNamedvariableTopoAddr,StringComparison.OrdinalIgnoreCase) && v.Value.Length > 0) ||
                        locatedvariablesOfTopoAddress.Any(v => v.Key.Equals(unNamedvariableTopoAddr + AdditionalZero,StringComparison.OrdinalIgnoreCase) && v.Value.Length > 0)))

                    {
                        // Unnamed nodes without a topological address, or with no named match,
                        // stay in the data block.
                        dataBlockNode.RemoveChild(nonameVariable);
                    }
                }
            }
        }
        /// <summary>
        /// Any exception is logged and swallowed, so the conversion continues even when this copy
        /// stops partway.
        /// </summary>
        private void UpdateAnimationTableData(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                var animationTableNodeList = xmlSelectedApplicationDocument.GetElementsByTagName("animationTable");
                // Each source table is imported as a deep copy and replaces the earliest remaining
                // table in the target. Imports are appended at the end, so two source and two
                // target tables directly under the root are swapped one for one.
                foreach (XmlNode? element in animationTableNodeList)
                {
                    XmlNode animationTableNode = xmlConvertedApplicationDocument.ImportNode(element, true);
                    XmlNode? zefExchangeFileNode = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (zefExchangeFileNode != null)
                    {
                        XmlNode? nodeToRemoveAndReplace = xmlConvertedApplicationDocument.SelectSingleNode(@"//animationTable");
                        // If the target has no animationTable, or that table is not a direct child
                        // of the root, RemoveChild throws. The catch then ends both copy loops.
                        zefExchangeFileNode.RemoveChild(nodeToRemoveAndReplace);
                        zefExchangeFileNode.AppendChild(animationTableNode);
                    }
                }
                var operatorScreenList = xmlSelectedApplicationDocument.GetElementsByTagName("IOScreen");
                // Operator screens follow the same replace-and-append pattern as animation tables.
                foreach (XmlNode? element in operatorScreenList)
                {
                    XmlNode operatorscreenNode = xmlConvertedApplicationDocument.ImportNode(element, true);
                    XmlNode? zefExchangeFileNode = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (zefExchangeFileNode != null)
                    {
                        XmlNode? nodeToRemoveAndReplace = xmlConvertedApplicationDocument.SelectSingleNode(@"//IOScreen");
                        zefExchangeFileNode.RemoveChild(nodeToRemoveAndReplace);
                        zefExchangeFileNode.AppendChild(operatorscreenNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateAnimationTableData", ex);
            }
        }

        private void AddHelperVariablesToDataEditor()
        {
            foreach (KeyValuePair<string, string> helperVariable in _unityModel.HelperVariables)
            {
                // The value is passed for two parameters and the last two are empty. If the
                // variable data is null, the variable is skipped.
                _unityModel.GetVariableInstancesData()?.AddGeneratedOutputVarsToVariablelist(helperVariable.Key, helperVariable.Value, helperVariable.Value, "", "");
            }
        }

        private void CopyPremiumUserDirectoryNodesOfRack(XmlDocument xmlConvertedApplicationDocument)
        {
            foreach (XmlNode? item in HwIoModulesMappingManager.GetUserDirectoryNodesOfRack())
            {
                // Nodes from the source document must be imported before they can be appended
                // here. If the target has no ZEFExchangeFile root, the nodes are dropped.
                XmlNode node = xmlConvertedApplicationDocument.ImportNode(item, deep: true);
                xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile")?.AppendChild(node);
            }
        }

        [ExcludeFromCodeCoverage]
        private void CopyHardwareConvErrorToUnSupportedModulesProgram()
        {
            // When hardware errors exist, the list and tuples are cleared and refilled from them;
            // otherwise earlier entries are kept.
            if (_unityModel.HwMigrationReportRepository.HwMigrationConvError.Count > 0)
            {
                _unsupportedQuantumModuleTuples.Clear();
                _unsupportedQuantumModuleListDetailForConvError.Clear();
                _unsupportedQuantumModuleListDetailForConvError.AddRange(_unityModel.HwMigrationReportRepository.HwMigrationConvError);
            }
            if (_unityModel.ProgramConversionReportRepository.ProgramAnalysisConvError.Count > 0 || _unityModel.ProgramConversionReportRepository.ProgramConversionConvError.Count > 0)
            {
                // Program analysis and conversion errors are appended after the hardware errors.
                _unsupportedQuantumModuleListDetailForConvError.AddRange(_unityModel.ProgramConversionReportRepository.ProgramAnalysisConvError);
                _unsupportedQuantumModuleListDetailForConvError.AddRange(_unityModel.ProgramConversionReportRepository.ProgramConversionConvError);
            }
            if (SOCUtility.QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromDio.Count > 0)
            {
                foreach (string convError in SOCUtility.QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromDio)
                {
                    // For an error "M1" the entry becomes a newline followed by {convError('M1;
                    // Check module mapping ...');}.
                    var msg = "\n{convError('" + convError + "; Check module mapping and make required adaptations in M580 project (e.g.variable list, logic...)');}";
                    _unsupportedQuantumModuleListDetailForConvError.Add(msg);
                }
            }
            if (SOCUtility.QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromRio.Count > 0)
            {
                foreach (string convError in SOCUtility.QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromRio)
                {
                    var msg = "\n{convError('" + convError + "; Check module mapping and make required adaptations in M580 project (e.g.variable list, logic...)');}";
                    _unsupportedQuantumModuleListDetailForConvError.Add(msg);
                }
            }
        }

        private void CopyConfigurationFromLegacyToX80ForLocalBusModules()
        {
            // The first bus category found wins, checked in the order LocalQuantumBus, then
            // XBusM580, then XBus. Only the first bus and its first drop are processed.
            if (_unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.LocalQuantumBus, out List<IBus> buses) || _unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBusM580, out buses) || _unityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBus, out buses))
            {
                if (buses.Count <= 0)
                {
                    return;
                }
                // Only the first bus of the winning category is used.
                IBus? localBus = buses[0];

                if (localBus is null)
                {
                    return;
                }

                if (localBus.DropsInBus.Count <= 0)
                {
                    return;
                }
                // Only the first drop of the bus dictionary is read.
                IDrop localDrop = localBus.DropsInBus.First().Value;
                foreach (IRack localRack in localDrop.RacksInDrop)
                {
                    // Each rack and its chain of auxiliary racks is walked until AuxillaryRack is
                    // null.
                    for (IRack rackToRead = localRack; rackToRead != null; rackToRead = rackToRead.AuxillaryRack)
                    {
                        // Modules are copied when either the rack or the whole drop is marked for
                        // local X80 replacement.
                        if (rackToRead.ReplacementType == SharedConstants.ReplacementType.LocalX80 || localDrop.ReplacementType == SharedConstants.ReplacementType.LocalX80)
                        {
                            foreach (IModule module in rackToRead.ModulesInRack)
                            {
                                IList<ITargetModuleInfo> targetModules = module.TargetModuleInfolist;
                                CopyConfigurationToTarget(module, targetModules);
                            }
                        }
                    }
                }
            }
        }

        private void CopyConfigurationToTarget(IModule module, IList<ITargetModuleInfo> targetModules)
        {
            // The category counter starts at 3 for Analog modules and at 1 for any other family.
            // It is passed by ref together with the bit-field and auto-mode channel state, so all
            // target modules of one source module share the same running values.
            byte initialCategoryValue = 1;
            // Auto-mode channel number shared by all target modules of this source module.
            int dIAutoModeChannelNumber = 0;
            // Two-byte bit-field state filled in by the discrete mapping.
            byte[] bfNumbersAvailable = new byte[2];
            if (module.Family == HardwareReplacementConstants.ModuleFamily.Analog)
            {
                initialCategoryValue = 3;
            }

            foreach (ITargetModuleInfo targetModule in targetModules)
            {
                string targetModuleTopoAddr = targetModule.TargetTopoAddress;
                // The target module node is the moduleATS parent of the equipInfo whose
                // topoAddress matches. Targets not present in the document are skipped.
                XmlNode targetModuleATSXmlNode = XmlM580AppDocument.SelectSingleNode("//moduleATS/equipInfo[@topoAddress=\"" + targetModuleTopoAddr + "\"]")?.ParentNode;
                if (targetModuleATSXmlNode == null)
                {
                    continue;
                }
                // Input and output modules of the Discrete family use either the Premium
                // mapping or the general mapping, depending on the source project. Only the
                // general mapping threads the shared counters through.
                if (module.Family == HardwareReplacementConstants.ModuleFamily.Discrete && (module.Category == HardwareReplacementConstants.Category.Input || module.Category == HardwareReplacementConstants.Category.Output))
                {
                    if (_unityModel.GetProjectFamily() == "Premium" || _unityModel.IsM580ApplicationAsInputOnlyPremium)
                    {
                        ConfigurationDataMapping.UpdateSrcModuleConfiguredDataFromPremiumToTargetDiscrete(module, targetModuleATSXmlNode);
                    }
                    else
                    {
                        ConfigurationDataMapping.UpdateSrcModuleConfiguredDataToTargetDiscrete(module, targetModuleATSXmlNode, ref initialCategoryValue, ref bfNumbersAvailable, ref dIAutoModeChannelNumber);
                    }
                }
                // Analog outputs and discrete modules of other categories get no configuration
                // copy here.
                if (module.Family == HardwareReplacementConstants.ModuleFamily.Analog && module.Category == HardwareReplacementConstants.Category.Input)
                {
                    if (_unityModel.GetProjectFamily() == "Premium" || _unityModel.IsM580ApplicationAsInputOnlyPremium)
                    {
                        ConfigurationDataMapping.UpdateSrcModuleConfiguredDataFromPremiumToTargetAnalog(module, targetModuleATSXmlNode);
                    }
                    else
                    {
                        // An alert is raised when the analog mapping returns true or when the
                        // source module has an enable/disable property. The Premium analog branch
                        // never raises it.
                        if (ConfigurationDataMapping.UpdateSrcModuleConfiguredDataToTargetAnalog(module, targetModuleATSXmlNode, ref initialCategoryValue) || HwIoModulesConverter.Helper.CheckDoesModuleHasEnableDisableProperty(module.SrcModuleName))
                        {
                            AddConvErrorForAnalogModule(module);
                        }
                    }
                }
            }
        }

        [ExcludeFromCodeCoverage]
        private void AddConvErrorForAnalogModule(IModule srcModule)
        {
            // A missing resource makes ToString throw on null.
            string message = ResourceLoader.GetResource("AnalogModulesGenericAlertMsg").ToString();
            // The first target module address stands in the message, so the module needs at least
            // one target.
            message = message.Replace("{x80 topo address}", srcModule.TargetModuleInfolist[0].TargetTopoAddress);
            message = message.Replace("{quantum topo address}", srcModule.SrcTopoAddress);
            // The alert goes to both conversion data and errors, so
            // CopyHardwareConvErrorToUnSupportedModulesProgram later carries it into the
            // unsupported-modules section.
            _unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(message);
            _unityModel.HwMigrationReportRepository.AddHwMigrationConvError(message);
        }
    }
}
