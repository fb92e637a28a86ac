#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Xml;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCInterfaces;
using SOCUtility;
using SOCUtility.TopoogicalAddrHandling;
using UnityDataModelInterfaces.HardwareReplacementToX80;

#endregion

namespace SOCConverterCore
{
    /// <summary>
    /// Preparation of the Quantum and M580 hardware data at analysis, the ERIO drop pool at
    /// conversion, and the adaptations of located variables, alias objects and unsupported blocks
    /// in the target application.
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        #region Constants

        /// <summary>
        /// Quantum bus types of the source XEF.
        /// </summary>
        private const string QuantumLocalBusXPath = "//busQuantum[@busType='Local Quantum Bus']";
        private const string QuantumErioBusXPath = "//busQuantum[@busType='ERIO bus']";
        private const string QuantumRioBusXPath = "//busQuantum[@busType='RIO bus']";

        /// <summary>
        /// Buses of an M580 source XEF.
        /// </summary>
        private const string M580EioBusXPath = "//busATS[@name='BusRIODIO']";
        private const string M580RioBusXPath = "//busQuantum[@busType='RIOMx80 bus']";

        /// <summary>
        /// Drop part numbers of the Quantum RIO bus, and of the S908 RIO bus of an M580 source.
        /// </summary>
        private const string QuantumRioDropPartNumber = "QuantumDropforRIO";
        private const string S800RioDropPartNumber = "800IODrop";
        private const string SymaxRioDropPartNumber = "SymaxDrop";
        private const string M580QuantumRioDropPartNumber = "QuantumDropM580S908RIO";
        private const string M580S800RioDropPartNumber = "800IODropM580";

        /// <summary>
        /// Part number stems of the hot standby CPUs and of the Concept hot standby module.
        /// </summary>
        private static readonly string[] QuantumHsbyCpuPartNumbers = { "140CPU671", "140CPU672" };
        private const string QuantumHsbyModulePartNumber = "140CHS";
        private const string M580HsbyCpuPartNumber = "BMEH58";

        /// <summary>
        /// Tasks whose presence keeps the M580 hot standby CPUs out of the CPU choice.
        /// </summary>
        private static readonly string[] Aux0Or1Tasks = { "AUX0", "AUX1" };
        private static readonly string[] TimerOrEventTaskPrefixes = { "TIMER", "EVT", "EVENT" };

        #endregion Constants

        #region Analysis preparation

        /// <summary>
        /// Sets QuantumHardwareConfiguration.IsHsbyQuatumCpu: the source CPU is a Quantum hot
        /// standby CPU (140 CPU 671/672) or the local rack holds a 140 CHS hot standby module.
        /// </summary>
        private void VerifyHsbyQuatumCpuPresence()
        {
            string plcPartNumber = _unityModel.Plc?.PartNumber ?? string.Empty;
            bool isHsbyCpu = QuantumHsbyCpuPartNumbers.Any(cpu => plcPartNumber.Replace(" ", string.Empty).StartsWith(cpu, StringComparison.OrdinalIgnoreCase));

            if (!isHsbyCpu)
            {
                XmlNodeList localModules = _unityModel.UnityXmlDoc.SelectNodes(QuantumLocalBusXPath + "/dropQuantum/rackQuantum/moduleQuantum/partItem/@partNumber");
                if (localModules != null)
                {
                    isHsbyCpu = localModules.Cast<XmlNode>().Any(partNumber => partNumber.Value.StartsWith(QuantumHsbyModulePartNumber, StringComparison.OrdinalIgnoreCase));
                }
            }

            QuantumHardwareConfiguration.IsHsbyQuatumCpu = isHsbyCpu;
            LogManager.WriteMessage("Quantum hot standby CPU present: " + isHsbyCpu);
        }

        /// <summary>
        /// Sets Aux0Or1OrTimerOrEventPresent from the source tasks (the CPU choice leaves out the
        /// M580 hot standby CPUs then), and QuantumHardwareConfiguration.HsbyAux0Or1OrTimerOrEventPresent
        /// when the CPU is a hot standby one (the evaluation report notes it).
        /// </summary>
        private void VerifyHsbyQuatumCpuWithSpecialTasks()
        {
            Aux0Or1OrTimerOrEventPresent = IsAux0Or1OrTimerOrEventTaskConfigured();
            QuantumHardwareConfiguration.HsbyAux0Or1OrTimerOrEventPresent = QuantumHardwareConfiguration.IsHsbyQuatumCpu && Aux0Or1OrTimerOrEventPresent;
            LogManager.WriteMessage("Aux0/Aux1/timer/event task present: " + Aux0Or1OrTimerOrEventPresent);
        }

        /// <summary>
        /// Reads the local rack, ERIO, RIO and DIO drops of a Quantum source into
        /// QuantumHardwareConfiguration and fills the RIO drops offered for the move to EIO, the
        /// free EIO drops and the unsupported modules of the local rack.
        /// </summary>
        private void PreparationForQuantumApplication()
        {
            try
            {
                XmlDocument sourceDocument = _unityModel.UnityXmlDoc;

                ReadEioDrops(sourceDocument.SelectSingleNode(QuantumErioBusXPath));
                ReadRioDrops(sourceDocument.SelectSingleNode(QuantumRioBusXPath));
                ReadDioDrops(sourceDocument);
                ReadQuantumLocalRacks(sourceDocument.SelectSingleNode(QuantumLocalBusXPath));

                UpdateFreeEioDrops();
                FillUnsupportedQuantumModuleListDetail();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the EIO and RIO drops of an M580 source, its hot standby CPU and its special
        /// tasks; the Premium local racks and Quantum EIO drops are read by the model.
        /// </summary>
        private void PreparationForM580Application()
        {
            try
            {
                XmlDocument sourceDocument = _unityModel.UnityXmlDoc;
                string plcPartNumber = _unityModel.Plc?.PartNumber ?? string.Empty;

                QuantumHardwareConfiguration.isM580Flag = true;
                QuantumHardwareConfiguration.IsHsbyQuatumCpu = plcPartNumber.Replace(" ", string.Empty).StartsWith(M580HsbyCpuPartNumber, StringComparison.OrdinalIgnoreCase);
                Aux0Or1OrTimerOrEventPresent = IsAux0Or1OrTimerOrEventTaskConfigured();
                QuantumHardwareConfiguration.HsbyAux0Or1OrTimerOrEventPresent = QuantumHardwareConfiguration.IsHsbyQuatumCpu && Aux0Or1OrTimerOrEventPresent;

                ReadEioDrops(sourceDocument.SelectSingleNode(M580EioBusXPath));
                ReadRioDrops(sourceDocument.SelectSingleNode(M580RioBusXPath));

                UpdateFreeEioDrops();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
                throw;
            }
        }

        /// <summary>
        /// Lists the unsupported modules of a Quantum local rack: each module that
        /// CheckForQuantumPartNumber refuses is reported in the analysis, in the conversion errors
        /// and in the unsupported module table (part number, rack, slot).
        /// </summary>
        /// <param name="moduleQuantumList">moduleQuantum nodes of the local rack</param>
        private void FindUnsupportedModulesInQuatumBaseRack(XmlNodeList moduleQuantumList)
        {
            if (moduleQuantumList == null)
            {
                return;
            }

            foreach (XmlNode moduleNode in moduleQuantumList)
            {
                string partNumber = moduleNode.SelectSingleNode("./partItem/@partNumber")?.Value;
                if (string.IsNullOrEmpty(partNumber) || CheckForQuantumPartNumber(partNumber))
                {
                    continue;
                }

                string rack = moduleNode.ParentNode?.SelectSingleNode("./equipInfo/@position")?.Value ?? string.Empty;
                string slot = moduleNode.SelectSingleNode("./equipInfo/@position")?.Value ?? string.Empty;

                _unsupportedQuantumModuleListDetail.Add(partNumber + " (" + rack + "." + slot + ")");
                _unsupportedQuantumModuleListDetailForConvError.Add("\n{convError('Invalid Quantum module reference " + partNumber + " in source configuration: rack " + rack + ", slot " + slot + "; Check module mapping and make required adaptations in M580 project (e.g.variable list, logic...)');}");
                _unsupportedQuantumModuleTuples.Add(new Tuple<string, string, string>(partNumber, rack, slot));
            }
        }

        /// <summary>
        /// Clears the hardware data read at analysis (QuantumHardwareConfiguration,
        /// PremiumHardwareConfiguration and this manager's drop lists, flags, unsupported Quantum
        /// module lists and DDDT messages), so that a new analysis starts from an empty
        /// configuration.
        /// </summary>
        private void ResetQuantumHardwareConfigParameters()
        {
            QuantumHardwareConfiguration.IsHsbyQuatumCpu = false;
            QuantumHardwareConfiguration.HsbyAux0Or1OrTimerOrEventPresent = false;
            QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack = false;
            QuantumHardwareConfiguration.TwoRacksPresentInQuatumLocalDrop = false;
            QuantumHardwareConfiguration.IOModulesListPresentInQuatumLocalRack1 = new List<XmlNode>();
            QuantumHardwareConfiguration.IOModulesListPresentInQuatumLocalRack2 = new List<XmlNode>();
            QuantumHardwareConfiguration.ExistingErioDropNumbersList.Clear();
            QuantumHardwareConfiguration.ExistingQuantumErioDropNumbersList.Clear();
            QuantumHardwareConfiguration.AvailableErioDropNumbersList.Clear();
            QuantumHardwareConfiguration.AvailableErioDropNumbersListUsed = false;
            QuantumHardwareConfiguration.FirstEioDropNumberForQerioOrQsa = 0;
            QuantumHardwareConfiguration.SecondEioDropNumberForQErioOrQsa = 0;
            QuantumHardwareConfiguration.QLocalRackNumber = string.Empty;
            QuantumHardwareConfiguration.QLocalSecondRackNumber = string.Empty;
            QuantumHardwareConfiguration.QCpuPositionOnLocalRack = 0;
            QuantumHardwareConfiguration.QCrpPositionOnLocalRack = 0;
            QuantumHardwareConfiguration.QPowerSupplyPositionOnLocalRack = 0;
            QuantumHardwareConfiguration.QPowerSupplyNumberOnLocalRack = string.Empty;
            QuantumHardwareConfiguration.QPowerSupplyPresentOnLocalRack = false;
            QuantumHardwareConfiguration.PremiumLocalIoRacks = 0;
            QuantumHardwareConfiguration.QuantumEioRacks = 0;
            QuantumHardwareConfiguration.X80EioRacks = 0;
            QuantumHardwareConfiguration.QuantumRioRacks = 0;
            QuantumHardwareConfiguration.S800EioRacks = 0;
            QuantumHardwareConfiguration.SyMaxEioRacks = 0;
            QuantumHardwareConfiguration.ErioBusNumber = 0;
            QuantumHardwareConfiguration.RioBusNumber = 0;
            QuantumHardwareConfiguration.NewDddtInstanceDetail.Clear();
            QuantumHardwareConfiguration.TotalAvaliableErioDrops = 0;
            QuantumHardwareConfiguration.SourceRioDropNumbersList.Clear();
            QuantumHardwareConfiguration.SourceDioDropNumbersList.Clear();
            QuantumHardwareConfiguration.SelectedDioDropNumbersList = new Dictionary<ushort, IList<string>>();
            QuantumHardwareConfiguration.RioQuantumDropConvertedToX80NumbersList = new List<string>();
            QuantumHardwareConfiguration.SourceRioDropNodesList = new List<XmlNode>();
            QuantumHardwareConfiguration.SourceDioDropNodesList = new Dictionary<ushort, List<XmlNode>>();
            QuantumHardwareConfiguration.SelectedDioDropNodesList = new List<XmlNode>();
            QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromRio = new List<string>();
            QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromDio = new List<string>();
            QuantumHardwareConfiguration.RioRackToEioRackMapping = new Dictionary<string, string>();
            QuantumHardwareConfiguration.DioRackToEioRackMapping = new Dictionary<string, string>();
            QuantumHardwareConfiguration.DioRackTopoToEioRackTopoMapping = new Dictionary<string, string>();
            QuantumHardwareConfiguration.isM580Flag = false;
            PremiumHardwareConfiguration.ExistingLocalRacksNumbersList.Clear();
            PremiumHardwareConfiguration.ExistingLocalRacksWithAuxiliaryRackDictionary.Clear();

            // The setter hands the empty selection on to QuantumHardwareConfiguration.
            SelectedRioDropsToBeMappedToEio = new ObservableCollection<string>();
            // A new collection, not a cleared one: the UI's view of the last analysis stays on the
            // old collection until it reloads, so the analysis thread never changes a bound one.
            RioDropsConfiguredInSource = new ObservableCollection<string>();
            TotalAvailableFreeEioDrops = 0;
            _isQuantumRioRacksPresent = false;
            Aux0Or1OrTimerOrEventPresent = false;
            _isErioBusPresent = false;
            _isRioBusPresent = false;
            _isDioBusPresent = false;
            _unsupportedQuantumModuleList.Clear();
            _unsupportedQuantumModuleListAnalysisData.Clear();
            _unsupportedQuantumModuleListDetail.Clear();
            _unsupportedQuantumModuleTuples.Clear();
            _dddtInstanceDetails.Clear();
        }

        #endregion Analysis preparation

        #region Conversion

        /// <summary>
        /// Refills QuantumHardwareConfiguration.AvailableErioDropNumbersList before the hardware
        /// migration: every ERIO drop number that no source drop uses, since each conversion takes
        /// its EIO drop numbers from this pool again.
        /// </summary>
        private void UpdateAvailableErioDropNumbsList()
        {
            QuantumHardwareConfiguration.UpdateAvailableErioDropNumbersList(GetFreeErioDropNumbers());
            QuantumHardwareConfiguration.AvailableErioDropNumbersListUsed = false;
            QuantumHardwareConfiguration.TotalAvaliableErioDrops = QuantumHardwareConfiguration.AvailableErioDropNumbersList.Count;
        }

        /// <summary>
        /// Gives the located variables of direct topological addresses whose drop stays a Quantum
        /// drop on the EIO bus the state RAM address that now holds their data (the mapping made by
        /// the topological address handler).
        /// </summary>
        private void CopyStateRamDataToDirectTopoVariables()
        {
            if (TopologicalAddrHandler == null)
            {
                return;
            }

            try
            {
                XmlNode dataBlock = XmlM580AppDocument.SelectSingleNode("//dataBlock");
                if (dataBlock == null)
                {
                    return;
                }

                foreach (KeyValuePair<string, string> locatedVariable in _unityModel.GetVariableInstancesData().LocatedvariablesOfTopoAddress)
                {
                    if (string.IsNullOrEmpty(locatedVariable.Value)
                        || !TopologicalAddrHandler.TopoToStateRamMapping.TryGetValue(locatedVariable.Key, out TopoAddrVarInfo stateRamInfo)
                        || string.IsNullOrEmpty(stateRamInfo?.VarName))
                    {
                        continue;
                    }

                    XmlAttribute topologicalAddress = GetDataBlockVariable(dataBlock, locatedVariable.Value)?.Attributes?["topologicalAddress"];
                    if (topologicalAddress != null)
                    {
                        topologicalAddress.Value = stateRamInfo.VarName.ToUpper();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Replaces the unsupported EF, EFB and DFB blocks of the target application with the empty
        /// placeholder DFBs of the dummy DFB handler: the blocks' types are removed, the
        /// placeholders added, and the IL calls and variables of the FB sources adapted.
        /// </summary>
        private void HandleUnSupportedBlocksWithEmptyDfbs()
        {
            if (dummyDfbHandler == null)
            {
                return;
            }

            try
            {
                dummyDfbHandler.CreateEmptyDfbsForUnSupportedBlocks();
                RemoveReferencesOfUnSupportedBlocksFromTargetAppln();
                AddDumyDfbsToTargetApplication();
                AddNewVariablesAndAdaptIlProgramInFbSource();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Located variables of direct topological addresses whose module was replaced by an X80
        /// module are reached through an alias of the module's device DDT: their topological
        /// address is removed from the target dataBlock.
        /// </summary>
        /// <param name="topologicalAddrHandler">Topological address handler of the conversion</param>
        private void AdaptLocatedvariablesOfTopoAddress(TopologicalAddrHandler topologicalAddrHandler)
        {
            if (topologicalAddrHandler == null)
            {
                return;
            }

            try
            {
                XmlNode dataBlock = XmlM580AppDocument.SelectSingleNode("//dataBlock");
                if (dataBlock == null)
                {
                    return;
                }

                IEnumerable<AliasObjectData> locatedAliases = topologicalAddrHandler.DDDTToAliasObjectMapping.Values
                    .SelectMany(aliases => aliases)
                    .Where(alias => alias.LocatedVariable);

                foreach (AliasObjectData alias in locatedAliases)
                {
                    XmlNode variableNode = GetDataBlockVariable(dataBlock, alias.VariableName);
                    XmlAttribute topologicalAddress = variableNode?.Attributes?["topologicalAddress"];
                    if (topologicalAddress != null && string.Equals(topologicalAddress.Value.Trim(), alias.DirectTopoAddr.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        variableNode.Attributes.Remove(topologicalAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Writes the alias objects of each device DDT instance into the target dataBlock: under
        /// the instance, the channel element (e.g. DIS_CH_IN) holds one alias element per channel
        /// naming the variable that stands for it.
        /// </summary>
        /// <param name="dddtToAliasObjectMapping">Device DDT instance name to its alias objects</param>
        /// <param name="topologicalAddrHandler">Topological address handler giving the XML forms</param>
        private void UpdateDataBlockWithAliasObjects(Dictionary<string, List<AliasObjectData>> dddtToAliasObjectMapping, TopologicalAddrHandler topologicalAddrHandler)
        {
            if (dddtToAliasObjectMapping == null || topologicalAddrHandler == null)
            {
                return;
            }

            try
            {
                XmlNode dataBlock = XmlM580AppDocument.SelectSingleNode("//dataBlock");
                if (dataBlock == null)
                {
                    return;
                }

                foreach (KeyValuePair<string, List<AliasObjectData>> dddtAliases in dddtToAliasObjectMapping)
                {
                    XmlNode dddtInstance = GetDataBlockVariable(dataBlock, dddtAliases.Key);
                    if (dddtInstance == null)
                    {
                        LogManager.WriteMessage("Device DDT instance " + dddtAliases.Key + " not found in the dataBlock; its aliases are not written.");
                        continue;
                    }

                    foreach (AliasObjectData alias in dddtAliases.Value)
                    {
                        string channelTypeName = topologicalAddrHandler.GetChannelTypeName(alias.Category, alias.Family);
                        string aliasXml = topologicalAddrHandler.GetXmlStringForAliasInstance(alias, alias.Family);
                        if (string.IsNullOrEmpty(channelTypeName) || string.IsNullOrEmpty(aliasXml))
                        {
                            continue;
                        }

                        XmlNode channelNode = dddtInstance.SelectSingleNode("./instanceElementDesc[@name=\"" + channelTypeName + "\"]")
                                              ?? dddtInstance.AppendChild(ImportXmlFragment(topologicalAddrHandler.GetXmlStringForDiscreteChanel(alias.Category, alias.Family)));

                        MergeInstanceElementDesc(channelNode, ImportXmlFragment(aliasXml));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(GetType().Name, MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #endregion Conversion

        #region Private helpers

        /// <summary>
        /// True when the source holds an AUX0 or AUX1 task, or a timer or event task or section
        /// (a timer or event section carries its kind in identProgram/@type: "Timer", "Evt").
        /// </summary>
        private bool IsAux0Or1OrTimerOrEventTaskConfigured()
        {
            XmlDocument sourceDocument = _unityModel.UnityXmlDoc;
            IEnumerable<string> taskNames = sourceDocument.SelectNodes("//taskDesc/@task").Cast<XmlNode>()
                .Concat(sourceDocument.SelectNodes("//program/identProgram/@task").Cast<XmlNode>())
                .Concat(sourceDocument.SelectNodes("//program/identProgram/@type").Cast<XmlNode>())
                .Select(task => task.Value.Trim().ToUpperInvariant());

            return taskNames.Any(task => Aux0Or1Tasks.Contains(task) || TimerOrEventTaskPrefixes.Any(task.StartsWith));
        }

        /// <summary>
        /// Reads the ERIO bus number and its X80 and Quantum drop numbers.
        /// </summary>
        private void ReadEioDrops(XmlNode eioBusNode)
        {
            if (eioBusNode == null)
            {
                return;
            }

            QuantumHardwareConfiguration.ErioBusNumber = GetBusNumber(eioBusNode);
            foreach (XmlNode dropNode in eioBusNode.SelectNodes("./dropATS|./dropQuantum"))
            {
                if (int.TryParse(dropNode.Attributes?["dropNumber"]?.Value, out int dropNumber))
                {
                    QuantumHardwareConfiguration.ExistingErioDropNumbersList.Add(dropNumber);
                    if (dropNode.Name == "dropQuantum" && !QuantumHardwareConfiguration.ExistingQuantumErioDropNumbersList.Contains(dropNumber))
                    {
                        QuantumHardwareConfiguration.ExistingQuantumErioDropNumbersList.Add(dropNumber);
                    }
                }
            }

            _isErioBusPresent = QuantumHardwareConfiguration.ExistingErioDropNumbersList.Count > 0;
        }

        /// <summary>
        /// Reads the RIO bus number and its drops (a Quantum source's RIO bus, an M580 source's S908
        /// RIO bus); the drops of Quantum racks are the ones offered for the move to EIO.
        /// </summary>
        private void ReadRioDrops(XmlNode rioBusNode)
        {
            if (rioBusNode == null)
            {
                return;
            }

            QuantumHardwareConfiguration.RioBusNumber = GetBusNumber(rioBusNode);
            foreach (XmlNode dropNode in rioBusNode.SelectNodes("./dropQuantum"))
            {
                string dropNumber = dropNode.Attributes?["dropNumber"]?.Value;
                if (string.IsNullOrEmpty(dropNumber))
                {
                    continue;
                }

                QuantumHardwareConfiguration.SourceRioDropNumbersList.Add(dropNumber);
                QuantumHardwareConfiguration.SourceRioDropNodesList.Add(dropNode);

                string dropPartNumber = dropNode.SelectSingleNode("./partItem/@partNumber")?.Value;
                int racksInDrop = dropNode.SelectNodes("./rackQuantum").Count;
                if (dropPartNumber == S800RioDropPartNumber || dropPartNumber == M580S800RioDropPartNumber)
                {
                    QuantumHardwareConfiguration.S800EioRacks += racksInDrop;
                }
                else if (dropPartNumber == SymaxRioDropPartNumber)
                {
                    QuantumHardwareConfiguration.SyMaxEioRacks += racksInDrop;
                }
                else if (dropPartNumber == QuantumRioDropPartNumber || dropPartNumber == M580QuantumRioDropPartNumber)
                {
                    QuantumHardwareConfiguration.QuantumRioRacks += racksInDrop;
                    RioDropsConfiguredInSource.Add(dropNumber);
                }
            }

            _isRioBusPresent = QuantumHardwareConfiguration.SourceRioDropNumbersList.Count > 0;
            _isQuantumRioRacksPresent = RioDropsConfiguredInSource.Count > 0;
        }

        /// <summary>
        /// Reads the drops of every DIO bus of the model, per bus number.
        /// </summary>
        private void ReadDioDrops(XmlDocument sourceDocument)
        {
            if (_unityModel.Plc?.BusesInPlc == null
                || !_unityModel.Plc.BusesInPlc.TryGetValue(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.DIObus, out List<IBus> dioBuses))
            {
                return;
            }

            foreach (IBus dioBus in dioBuses)
            {
                XmlNodeList dropNodes = sourceDocument.SelectNodes("//busQuantum[@busNumber='" + dioBus.BusNumber + "']/dropQuantum");
                List<XmlNode> busDropNodes = dropNodes?.Cast<XmlNode>().ToList() ?? new List<XmlNode>();
                QuantumHardwareConfiguration.SourceDioDropNodesList[dioBus.BusNumber] = busDropNodes;

                foreach (ushort dropNumber in dioBus.DropsInBus.Keys)
                {
                    QuantumHardwareConfiguration.SourceDioDropNumbersList.Add(dropNumber.ToString());
                }
            }

            _isDioBusPresent = QuantumHardwareConfiguration.SourceDioDropNumbersList.Count > 0;
        }

        /// <summary>
        /// Reads the racks of the Quantum local drop: rack numbers, the I/O modules of each rack,
        /// and the CPU, CRP and power supply positions.
        /// </summary>
        private void ReadQuantumLocalRacks(XmlNode localBusNode)
        {
            XmlNodeList localRacks = localBusNode?.SelectNodes("./dropQuantum/rackQuantum");
            if (localRacks == null || localRacks.Count == 0)
            {
                return;
            }

            QuantumHardwareConfiguration.TwoRacksPresentInQuatumLocalDrop = localRacks.Count == 2;
            QuantumHardwareConfiguration.QLocalRackNumber = localRacks[0].SelectSingleNode("./equipInfo/@position")?.Value ?? string.Empty;
            QuantumHardwareConfiguration.IOModulesListPresentInQuatumLocalRack1 = FindAllIOModulesInQuatumBaseRack(localRacks[0].SelectNodes("./moduleQuantum"));
            if (localRacks.Count == 2)
            {
                QuantumHardwareConfiguration.QLocalSecondRackNumber = localRacks[1].SelectSingleNode("./equipInfo/@position")?.Value ?? string.Empty;
                QuantumHardwareConfiguration.IOModulesListPresentInQuatumLocalRack2 = FindAllIOModulesInQuatumBaseRack(localRacks[1].SelectNodes("./moduleQuantum"));
            }

            foreach (XmlNode moduleNode in localRacks[0].SelectNodes("./moduleQuantum"))
            {
                string partNumber = moduleNode.SelectSingleNode("./partItem/@partNumber")?.Value ?? string.Empty;
                int.TryParse(moduleNode.SelectSingleNode("./equipInfo/@position")?.Value, out int position);

                if (partNumber.StartsWith("140CPU", StringComparison.OrdinalIgnoreCase))
                {
                    QuantumHardwareConfiguration.QCpuPositionOnLocalRack = position;
                }
                else if (partNumber.StartsWith("140CRP", StringComparison.OrdinalIgnoreCase))
                {
                    QuantumHardwareConfiguration.QCrpPositionOnLocalRack = position;
                }
                else if (partNumber.StartsWith("140CPS", StringComparison.OrdinalIgnoreCase))
                {
                    QuantumHardwareConfiguration.QPowerSupplyPositionOnLocalRack = position;
                    QuantumHardwareConfiguration.QPowerSupplyNumberOnLocalRack = partNumber;
                    QuantumHardwareConfiguration.QPowerSupplyPresentOnLocalRack = true;
                }
            }
        }

        /// <summary>
        /// Fills the free ERIO drop pool; the local rack with I/O modules takes one of them as an
        /// EIO drop, the rest are offered for the RIO drops moved to EIO.
        /// </summary>
        private void UpdateFreeEioDrops()
        {
            UpdateAvailableErioDropNumbsList();
            int eioDropsForLocalRack = QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack ? 1 : 0;
            TotalAvailableFreeEioDrops = Math.Max(0, QuantumHardwareConfiguration.AvailableErioDropNumbersList.Count - eioDropsForLocalRack);
        }

        /// <summary>
        /// ERIO drop numbers 1 to HardwareReplacementConstants.EioDropCount that no source drop
        /// uses.
        /// </summary>
        private static List<int> GetFreeErioDropNumbers()
        {
            return Enumerable.Range(1, HardwareReplacementConstants.EioDropCount)
                .Except(QuantumHardwareConfiguration.ExistingErioDropNumbersList)
                .ToList();
        }

        /// <summary>
        /// Bus number of a bus node: its busNumber attribute, else its equipInfo position, else 0.
        /// </summary>
        private static int GetBusNumber(XmlNode busNode)
        {
            if (int.TryParse(busNode.Attributes?["busNumber"]?.Value, out int busNumber)
                || int.TryParse(busNode.SelectSingleNode("./equipInfo/@position")?.Value, out busNumber))
            {
                return busNumber;
            }

            return 0;
        }

        /// <summary>
        /// The dataBlock variable of the given name, or null.
        /// </summary>
        private static XmlNode GetDataBlockVariable(XmlNode dataBlock, string variableName)
        {
            if (string.IsNullOrEmpty(variableName))
            {
                return null;
            }

            return dataBlock.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(node => node.Name == "variables" && node.Attributes?["name"]?.Value == variableName);
        }

        /// <summary>
        /// Adds an element under the parent; an instanceElementDesc the parent already holds under
        /// the same name gets the new element's children merged into it, so what it held before
        /// (e.g. an initial value) is kept.
        /// </summary>
        private static void MergeInstanceElementDesc(XmlNode parent, XmlNode element)
        {
            string name = element.Attributes?["name"]?.Value?.Trim();
            XmlNode existing = parent.ChildNodes.Cast<XmlNode>()
                .FirstOrDefault(node => node.Name == element.Name && node.Attributes?["name"]?.Value?.Trim() == name);

            if (existing == null)
            {
                parent.AppendChild(element);
                return;
            }

            if (element.Name != "instanceElementDesc")
            {
                // A leaf of the same name (e.g. the Alias attribute) is replaced by the new one.
                parent.ReplaceChild(element, existing);
                return;
            }

            foreach (XmlNode child in element.ChildNodes.Cast<XmlNode>().ToList())
            {
                MergeInstanceElementDesc(existing, child);
            }
        }

        /// <summary>
        /// Parses one XML element into a node of the target application.
        /// </summary>
        private XmlNode ImportXmlFragment(string xml)
        {
            XmlDocument fragment = new XmlDocument();
            fragment.LoadXml(xml);
            return XmlM580AppDocument.ImportNode(fragment.DocumentElement, true);
        }

        #endregion Private helpers
    }
}
