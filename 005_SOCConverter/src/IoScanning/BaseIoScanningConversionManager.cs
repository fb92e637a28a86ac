using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using PServerProxy;
using PServerProxy.Interfaces;
using SOCConverter.Constants;
using SOCConverter.IoScanning.STProgramSection;
using SOCConverterInterfaces;
using SOCResources.Resources;
using SOCUtility;
using UnityDataModelInterfaces;

namespace SOCConverter.IoScanning
{
    /// <summary>
    /// Slot markers used in the scanner-to-slot map, next to real main rack slot numbers.
    /// </summary>
    public enum PserverBmeNocSlot
    {
        /// <summary>
        /// The scanner stays on the CPU's own I/O scanner; no BME NOC is needed.
        /// </summary>
        Free = -2,

        /// <summary>
        /// The source slot is not a valid BME NOC slot; a free main rack slot must be found.
        /// </summary>
        FreeSlotNotFound = -3
    }

    /// <summary>
    /// Result of an engineering server operation, as text in the returned status.
    /// </summary>
    public enum PserverOperationStatus
    {
        Success,
        Failure
    }

    /// <summary>
    /// Common part of the I/O scanning conversion: it moves the scan lines of the legacy Ethernet
    /// scanners to generic Modbus devices under the M580 CPU or under BME NOC modules added to the
    /// main rack, and generates the ST programs that copy the device data to the legacy master
    /// objects. The family variants say how scanners, part numbers and slots are read.
    /// </summary>
    public abstract class BaseIoScanningConversionManager : IIoScanningConversionManager
    {
        #region Constants
        /// <summary>
        /// Topological address prefix of the modules of the main rack.
        /// </summary>
        protected const string MainRackStartingTopoAddress = @"\0.0\0.";

        /// <summary>
        /// Slots 0 and 1 hold the CPU; at most six network modules follow it.
        /// </summary>
        private const int FirstBmeNocSlot = 2;
        private const int MaxBmeNocModules = 6;
        private const int DefaultMainRackSlots = 8;

        /// <summary>
        /// Data size a scanner may exchange (bytes), for the CPU scanner and for a scanner module.
        /// </summary>
        private const uint MaxCpuInputSizeInBytes = 2048;
        private const uint MaxCpuOutputSizeInBytes = 2048;
        private const uint MaxInputSizeInBytes = 4096;
        private const uint MaxOutputSizeInBytes = 4096;

        private const string ModbusDeviceNameFormat = "Scanner{0}_Device{1}";
        #endregion

        #region Private data members
        private readonly List<int> _availableBmeNocSlots;
        private readonly MasterObjectFactory _masterObjectFactory = new MasterObjectFactory();
        #endregion

        #region Protected data members
        /// <summary>
        /// Engineering server proxy, taken when the migration starts.
        /// </summary>
        protected IPServerProxyManager _pServerProxyManager;

        /// <summary>
        /// Main rack slots that may receive a BME NOC module.
        /// </summary>
        protected readonly List<int> ValidBmenocMainRackSlotNumbers;

        /// <summary>
        /// Model of the source application.
        /// </summary>
        protected IUnityModel UnityModel { get; private set; }
        #endregion

        #region Constructor
        protected BaseIoScanningConversionManager(string family, string mainRackPartNumber)
        {
            ProjectFamily = family;
            MainRackPartNumber = mainRackPartNumber;
            ValidBmenocMainRackSlotNumbers = GetValidBmeNocSlots(mainRackPartNumber);
            _availableBmeNocSlots = new List<int>(ValidBmenocMainRackSlotNumbers);
            IoScanningInputPrograms = new List<string>();
            IoScanningOutputPrograms = new List<string>();
            IoScanningInputProgramNames = new List<string>();
            IoScanningOutputProgramNames = new List<string>();
            EthernetNodeList = new List<XmlNode>();
            SlotNumbersOfBmeNoc = new List<int>();
        }
        #endregion

        #region Properties
        public string ProjectFamily { get; }

        public string MainRackPartNumber { get; }

        /// <summary>
        /// Part number of the network module chosen for the target.
        /// </summary>
        public string NocPartNumber { get; protected set; }

        /// <summary>
        /// True when the source application is an M340 application.
        /// </summary>
        public bool SourceisM340 { get; protected set; }

        /// <summary>
        /// True once a BME NOC module was added to the main rack.
        /// </summary>
        public bool M580hasBmeNocConfigured { get; protected set; }

        public List<string> IoScanningInputPrograms { get; }

        public List<string> IoScanningOutputPrograms { get; }

        public List<string> IoScanningInputProgramNames { get; }

        public List<string> IoScanningOutputProgramNames { get; }

        public List<XmlNode> EthernetNodeList { get; }

        public List<int> SlotNumbersOfBmeNoc { get; }

        public bool IoScanningMappingPresent { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Moves the scan lines of every Ethernet scanner of the source to the M580: each scanner
        /// goes to the CPU scanner or to a BME NOC module, each scanned IP address becomes a generic
        /// Modbus device with its scan lines, and ST programs copy the device data to the legacy
        /// master objects. Ethernet modules without scanning get a BME NOC too.
        /// </summary>
        /// <returns>false when the migration failed; the failure is logged</returns>
        public bool MigrateIoScanlinesFromLegacyToM580(XmlDocument sourceApplication, IUnityModel unityModel, string nocPartNumber, int numberOfScanlinesBasedOnCpu)
        {
            try
            {
                SetSourceModel(unityModel);
                NocPartNumber = nocPartNumber;
                _pServerProxyManager = PServerProxyManager.GetPServerProxyInstance();
                if (_pServerProxyManager == null)
                {
                    LogManager.WriteMessage("I/O scanning migration needs an engineering server project.");
                    return false;
                }

                List<string> topologyAddresslist = GetTopologyAddressOfEthernetIoScanners(sourceApplication);
                Dictionary<string, int> scannerSlots = AllocateSlotNumbers(topologyAddresslist, sourceApplication, numberOfScanlinesBasedOnCpu);
                string commModuleVersion = GetCommModuleVersion(nocPartNumber);

                // In a new project the CPU is the only DTM, so the first one found is the CPU's.
                var knownDtmIds = new Dictionary<string, string>();
                string cpuDtmId = _pServerProxyManager.PServerIoScanningProxy.GetNewlyAddedModuleGuid(knownDtmIds);
                knownDtmIds.Add(ConverterConstants.m580CPUTopoAddress, cpuDtmId);

                int ethernetCardNum = 0;
                foreach (KeyValuePair<string, int> scanner in scannerSlots)
                {
                    ethernetCardNum++;
                    bool parentIsCpu = scanner.Value == (int)PserverBmeNocSlot.Free;
                    string parentDtmId = parentIsCpu ? cpuDtmId : AddBmeNocForScanner(sourceApplication, scanner.Key, scanner.Value, commModuleVersion, knownDtmIds);
                    if (string.IsNullOrEmpty(parentDtmId))
                    {
                        continue;
                    }

                    MigrateScanlinesOfScanner(sourceApplication, scanner.Key, parentDtmId, parentIsCpu, ethernetCardNum, knownDtmIds);
                    AddEthernetNode(sourceApplication, scanner.Key);
                }

                AddBmeNocForEthernetModuleWithNoEthernetLink(sourceApplication, topologyAddresslist, commModuleVersion);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "MigrateIoScanlinesFromLegacyToM580", ex);
                return false;
            }
        }

        /// <summary>
        /// Tells whether a coprocessor scanner exceeds what the selected CPU can scan.
        /// </summary>
        public bool IsNocRequiredForCoproModule(XmlDocument sourceApplication, IUnityModel unityModel, int numberOfScanlinesBasedOnCpu)
        {
            SetSourceModel(unityModel);
            return IsNocRequiredForCopro(GetTopologyAddressOfEthernetIoScanners(sourceApplication), sourceApplication, numberOfScanlinesBasedOnCpu);
        }

        /// <summary>
        /// Sums the read and write lengths (words) of the scan lines of the scanner at the address.
        /// </summary>
        public static IoScanningConfiguredSize GetConfiguredReadWriteSize(string topologyAddress, XmlDocument sourceApplication, string projectFamily)
        {
            var configuredSize = new IoScanningConfiguredSize();
            uint readSize = 0;
            uint writeSize = 0;
            XmlNode ioScanningNode = GetEthernetNode(sourceApplication, topologyAddress)?.SelectSingleNode("." + GetIoScanningPath(projectFamily, false));
            XmlNodeList scanlines = ioScanningNode?.SelectNodes("." + ConverterConstants.IoScanline);
            if (scanlines != null)
            {
                foreach (XmlNode scanline in scanlines)
                {
                    readSize += ReadLength(scanline, "RDCount");
                    writeSize += ReadLength(scanline, "WRCount");
                }
            }

            configuredSize.SetReadSize(readSize);
            configuredSize.SetWriteSize(writeSize);
            return configuredSize;
        }

        /// <summary>
        /// Fails the analysis when a scanner exchanges more data than an M580 scanner module takes.
        /// </summary>
        /// <exception cref="SOCConveterException">MaxConfigurationCheckFailed, with the scanner and sizes</exception>
        public static void CheckMaxInputOutputConfigurationSize(string topologyAddress, uint inputSizeInBytes, uint outputSizeInBytes)
        {
            if (inputSizeInBytes > MaxInputSizeInBytes || outputSizeInBytes > MaxOutputSizeInBytes)
            {
                throw new SOCConveterException(string.Format("MaxConfigurationCheckFailed {0}: {1}/{2} input bytes, {3}/{4} output bytes",
                    topologyAddress, inputSizeInBytes, MaxInputSizeInBytes, outputSizeInBytes, MaxOutputSizeInBytes));
            }
        }
        #endregion

        #region Protected methods
        protected abstract List<string> GetTopologyAddressOfEthernetIoScanners(XmlDocument sourceApplication);

        protected abstract void AddBmeNocForEthernetModuleWithNoEthernetLink(XmlDocument sourceApplication, List<string> topologyAddresslist, string commModuleVersion);

        protected abstract string GetPartNumber(string topologyAddress, XmlDocument sourceApplication);

        protected abstract Dictionary<string, int> AllocateSlotNumbers(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu);

        protected abstract bool CheckIsSelectedEthernetModuleCompatible(XmlDocument sourceApplication, string topoAddress);

        protected abstract bool IsNocRequiredForCopro(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu);

        protected abstract int GetConfiguredScanlinesCount(string topologyAddress, XmlDocument sourceApplication);

        /// <summary>
        /// First free BME NOC slot of the main rack, or -1 when all are taken.
        /// </summary>
        protected int GetFreeBmeNocSlotNumber()
        {
            return _availableBmeNocSlots.Count > 0 ? _availableBmeNocSlots[0] : -1;
        }

        /// <summary>
        /// Takes the slot out of the free pool.
        /// </summary>
        protected void UpdateAvailableBmeNocSlots(int slotNumber)
        {
            _availableBmeNocSlots.Remove(slotNumber);
        }

        /// <summary>
        /// Gives every scanner marked FreeSlotNotFound the next free slot; scanners left without a
        /// slot keep the marker.
        /// </summary>
        protected void AssignFreeSlotNumbers(Dictionary<string, int> topologyAddressBmeNocSlotList)
        {
            foreach (string topologyAddress in topologyAddressBmeNocSlotList.Keys.ToList())
            {
                if (topologyAddressBmeNocSlotList[topologyAddress] != (int)PserverBmeNocSlot.FreeSlotNotFound)
                {
                    continue;
                }

                int freeSlot = GetFreeBmeNocSlotNumber();
                if (freeSlot != -1)
                {
                    topologyAddressBmeNocSlotList[topologyAddress] = freeSlot;
                    UpdateAvailableBmeNocSlots(freeSlot);
                }
            }
        }

        /// <summary>
        /// Number of distinct IP addresses scanned by the scanner at the address.
        /// </summary>
        protected int GetUniqueIpAddressScanlinesCountOfTopoAddress(string topologyAddress, XmlDocument sourceApplication)
        {
            XmlNode ioScanningNode = GetEthernetNode(sourceApplication, topologyAddress)?.SelectSingleNode("." + GetIoScanningPath(ProjectFamily, SourceisM340));
            return IoScanningAnalyzeHelper.GetUniqueIpAddressScanlinesCountOfIoScanningNode(ioScanningNode);
        }

        /// <summary>
        /// True when the CPU's own scanner can take the scanner's data.
        /// </summary>
        protected bool IsConfiguredSizeWithinMaxCpuConfiguration(IoScanningConfiguredSize configuredSize)
        {
            return configuredSize != null &&
                   configuredSize.ReadSize * 2u <= MaxCpuInputSizeInBytes &&
                   configuredSize.WriteSize * 2u <= MaxCpuOutputSizeInBytes;
        }

        /// <summary>
        /// Notes in the report that the chosen network module was added with its default settings
        /// for the module at the address.
        /// </summary>
        protected void AddInformationForDefaultNocModuleAddition(string topologyAddress, string status)
        {
            LogManager.WriteMessage(NocPartNumber + " added with default settings at " + status + " for the module at " + topologyAddress);
            if (ResourceLoader.GetResource("DefaultNocModuleAdded") is string message)
            {
                SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(string.Format(message, NocPartNumber, topologyAddress, status));
            }
        }

        /// <summary>
        /// Notes in the report that the chosen network module cannot replace the module at the
        /// address, so its Ethernet services are not converted.
        /// </summary>
        protected void AddInformationForInCompatibleCommunicationModule(string topologyAddress)
        {
            LogManager.WriteMessage(NocPartNumber + " is not compatible with the module at " + topologyAddress);
            if (ResourceLoader.GetResource("IncompatibleCommunicationModule") is string message)
            {
                SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(string.Format(message, NocPartNumber, topologyAddress));
            }
        }
        #endregion

        #region Private methods
        private void SetSourceModel(IUnityModel unityModel)
        {
            UnityModel = unityModel;
            SourceisM340 = unityModel != null && unityModel.IsM340ApplicationAsInput;
        }

        /// <summary>
        /// Valid BME NOC slots of the main rack: from slot 2 up to the last slot of the rack, at
        /// most six. A part number that names no X80 backplane counts as an 8-slot rack.
        /// </summary>
        private static List<int> GetValidBmeNocSlots(string mainRackPartNumber)
        {
            int slotCount = DefaultMainRackSlots;
            Match rackSize = Regex.Match(mainRackPartNumber ?? string.Empty, @"XBP\s?(\d\d)", RegexOptions.IgnoreCase);
            if (rackSize.Success)
            {
                slotCount = int.Parse(rackSize.Groups[1].Value);
            }

            return Enumerable.Range(FirstBmeNocSlot, Math.Max(0, Math.Min(slotCount - FirstBmeNocSlot, MaxBmeNocModules))).ToList();
        }

        private static string GetCommModuleVersion(string nocPartNumber)
        {
            switch (nocPartNumber)
            {
                case ConverterConstants.BmeNoc0321:
                    return PServerConstants.BMENOC321Version;
                case ConverterConstants.BmeNoc0302:
                    return PServerConstants.BMENOC302Version;
                case ConverterConstants.BmxNoe0100_2:
                case ConverterConstants.BmxNoe0110_2:
                    return PServerConstants.BMXNOEVersion;
                case ConverterConstants.BmxNoc0401_2:
                    return PServerConstants.BMXNOC0401_2Version;
                case ConverterConstants.BmxNoc0401:
                    return PServerConstants.BMXNOC0401_Version;
                default:
                    return PServerConstants.BMENOCVersion;
            }
        }

        /// <summary>
        /// Adds the BME NOC module that takes over the scanner and returns its DTM id; empty when
        /// the scanner gets no module.
        /// </summary>
        private string AddBmeNocForScanner(XmlDocument sourceApplication, string topologyAddress, int slotNumber, string commModuleVersion, Dictionary<string, string> knownDtmIds)
        {
            if (slotNumber < 0)
            {
                if (ResourceLoader.GetResource("MaxAllowedMasterModules") is string message)
                {
                    message = string.Format(message, topologyAddress);
                    LogManager.WriteMessage(message);
                    SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(message);
                }
                return string.Empty;
            }

            if (!CheckIsSelectedEthernetModuleCompatible(sourceApplication, topologyAddress))
            {
                AddInformationForInCompatibleCommunicationModule(topologyAddress);
                return string.Empty;
            }

            string status = _pServerProxyManager.PServerIoScanningProxy.AddBMENOCModuleInMainRack(slotNumber, NocPartNumber, commModuleVersion);
            if (status == ConverterConstants.m580CPUTopoAddress || status == PserverOperationStatus.Failure.ToString())
            {
                LogManager.WriteMessage("No " + NocPartNumber + " could be added in slot " + slotNumber + " for the scanner at " + topologyAddress);
                return string.Empty;
            }

            M580hasBmeNocConfigured = true;
            SlotNumbersOfBmeNoc.Add(slotNumber);
            string nocDtmId = _pServerProxyManager.PServerIoScanningProxy.GetNewlyAddedModuleGuid(knownDtmIds);
            knownDtmIds[topologyAddress] = nocDtmId;
            return nocDtmId;
        }

        /// <summary>
        /// Creates one generic Modbus device per scanned IP address under the parent DTM, adds the
        /// scan lines to it and generates the input and output ST programs of the scanner.
        /// </summary>
        private void MigrateScanlinesOfScanner(XmlDocument sourceApplication, string topologyAddress, string parentDtmId, bool parentIsCpu, int ethernetCardNum, Dictionary<string, string> knownDtmIds)
        {
            XmlNode ioScanningNode = GetEthernetNode(sourceApplication, topologyAddress)?.SelectSingleNode("." + GetIoScanningPath(ProjectFamily, SourceisM340));
            XmlNodeList scanlineNodes = ioScanningNode?.SelectNodes("." + ConverterConstants.IoScanline);
            if (scanlineNodes == null || scanlineNodes.Count == 0)
            {
                return;
            }

            List<XmlNode> scanlines = scanlineNodes.Cast<XmlNode>().Where(line => GetIpAddress(line).Length > 0).ToList();
            Dictionary<string, int> scanlinesPerIp = scanlines.GroupBy(GetIpAddress).ToDictionary(group => group.Key, group => group.Count());
            var deviceAliasPerIp = new Dictionary<string, string>();
            var deviceDtmIdPerIp = new Dictionary<string, string>();
            var readOffsetPerIp = new Dictionary<string, int>();
            var writeOffsetPerIp = new Dictionary<string, int>();
            var inputSection = new StringBuilder();
            var outputSection = new StringBuilder();
            IPServerIoScanningProxy ioScanningProxy = _pServerProxyManager.PServerIoScanningProxy;
            string controlParameter = ioScanningProxy.GetControlParametersFromMasterDtm(parentDtmId);

            int scanlineNum = 0;
            foreach (XmlNode scanline in scanlines)
            {
                scanlineNum++;
                string ipAddress = GetIpAddress(scanline);
                if (!deviceDtmIdPerIp.ContainsKey(ipAddress))
                {
                    string deviceDtmId = ioScanningProxy.AddGenericModbusDevice(parentDtmId, string.Format(ModbusDeviceNameFormat, ethernetCardNum, deviceDtmIdPerIp.Count + 1));
                    knownDtmIds[ipAddress + "@" + topologyAddress] = deviceDtmId;
                    deviceDtmIdPerIp.Add(ipAddress, deviceDtmId);
                    deviceAliasPerIp.Add(ipAddress, ioScanningProxy.GetAliasName(deviceDtmId));
                    readOffsetPerIp.Add(ipAddress, 0);
                    writeOffsetPerIp.Add(ipAddress, 0);
                }

                string scanlineData = CreateScanlineData(scanline).GetScanlineData(NocPartNumber, ipAddress);
                if (!ioScanningProxy.AddScanlineToGenericModbusDevice(parentDtmId, deviceDtmIdPerIp[ipAddress], scanlineData, ipAddress, parentIsCpu, ref controlParameter))
                {
                    continue;
                }

                IoScanningMappingPresent = true;
                string readMasterObject = GetAttribute(scanline, "RDMaster");
                string writeMasterObject = GetAttribute(scanline, "WRMaster");
                var configuration = new ScanlineConfiguration(ipAddress, scanlineNum, ethernetCardNum);
                configuration.SetReadWriteParameters(readMasterObject, GetAttribute(scanline, "RDSlave"), GetAttribute(scanline, "RDCount"),
                                                     writeMasterObject, GetAttribute(scanline, "WRSlave"), GetAttribute(scanline, "WRCount"));
                bool mulScanlinesMappedToSameIp = scanlinesPerIp[ipAddress] > 1;

                BaseMasterObjectHandler inputHandler = _masterObjectFactory.GetMasterObjectHandler(readMasterObject, configuration);
                if (inputHandler != null)
                {
                    inputHandler.SetUnityModel(UnityModel);
                    inputSection.Append(inputHandler.GetInputSection(readOffsetPerIp[ipAddress], deviceAliasPerIp[ipAddress], mulScanlinesMappedToSameIp));
                }

                BaseMasterObjectHandler outputHandler = _masterObjectFactory.GetMasterObjectHandler(writeMasterObject, configuration);
                if (outputHandler != null)
                {
                    outputHandler.SetUnityModel(UnityModel);
                    outputSection.Append(outputHandler.GetOutputSection(writeOffsetPerIp[ipAddress], deviceAliasPerIp[ipAddress], mulScanlinesMappedToSameIp));
                }

                readOffsetPerIp[ipAddress] += (int)ReadLength(scanline, "RDCount");
                writeOffsetPerIp[ipAddress] += (int)ReadLength(scanline, "WRCount");
            }

            ioScanningProxy.AdaptAndInvokeSetControlParameter(parentDtmId, controlParameter);

            string suffix = "_" + ethernetCardNum;
            AddStProgram(parentIsCpu ? StProgramConstants.CpuInputStProgram + suffix : StProgramConstants.NocInputStProgram + suffix,
                         inputSection.ToString(), IoScanningInputPrograms, IoScanningInputProgramNames);
            AddStProgram(parentIsCpu ? StProgramConstants.CpuOutputStProgram + suffix : StProgramConstants.NocOutputStProgram + suffix,
                         outputSection.ToString(), IoScanningOutputPrograms, IoScanningOutputProgramNames);
        }

        /// <summary>
        /// Wraps the ST body in a program section of the MAST task and declares the loop variables
        /// that the generated code uses.
        /// </summary>
        private void AddStProgram(string programName, string stBody, List<string> programs, List<string> programNames)
        {
            if (string.IsNullOrEmpty(stBody))
            {
                return;
            }

            programs.Add(string.Format(StProgramConstants.StProgramStructure, programName, SecurityElement.Escape(stBody)));
            programNames.Add(programName);
            foreach (string helperVariable in new[] { StProgramConstants.LoopIndex, "LoopIndexForSwap", "BitLoopIndex", "Scan_Line_In_Offset", "Scan_Line_In_Len", "Scan_Line_Out_Offset", "Scan_Line_Out_Len" })
            {
                if (UnityModel?.HelperVariables != null && !UnityModel.HelperVariables.ContainsKey(helperVariable))
                {
                    UnityModel.AddHelperVariables(helperVariable, StProgramConstants.Int);
                }
            }
        }

        /// <summary>
        /// Keeps a copy of the scanner's Ethernet node for the target's comm network; its scan
        /// lines now live in the Modbus devices, so the scanning part is left out.
        /// </summary>
        private void AddEthernetNode(XmlDocument sourceApplication, string topologyAddress)
        {
            XmlNode ethernetNode = GetEthernetNode(sourceApplication, topologyAddress)?.CloneNode(true);
            if (ethernetNode == null)
            {
                return;
            }

            XmlNodeList ioScanningNodes = ethernetNode.SelectNodes(".//IOScanning");
            if (ioScanningNodes != null)
            {
                foreach (XmlNode ioScanningNode in ioScanningNodes.Cast<XmlNode>().ToList())
                {
                    ioScanningNode.ParentNode?.RemoveChild(ioScanningNode);
                }
            }

            EthernetNodeList.Add(ethernetNode);
        }

        private static IoScanlineData CreateScanlineData(XmlNode scanline)
        {
            return new IoScanlineData
            {
                UnitId = GetAttribute(scanline, "unitID"),
                HealthTimeOut = GetAttribute(scanline, "healthTimeOut"),
                RepatitiveRate = GetAttribute(scanline, "repRate"),
                RdMaster = GetAttribute(scanline, "RDMaster"),
                LastValue = GetAttribute(scanline, "lastVal"),
                ReadRefSlave = GetAttribute(scanline, "RDSlave"),
                ReadLength = GetAttribute(scanline, "RDCount"),
                WrMaster = GetAttribute(scanline, "WRMaster"),
                WriteRefSlave = GetAttribute(scanline, "WRSlave"),
                WriteLength = GetAttribute(scanline, "WRCount"),
                Description = GetAttribute(scanline, "description"),
                SlaveSyntaxType = GetAttribute(scanline, "SlaveSyntaxType"),
                MasterSlave = GetAttribute(scanline, "MasterSlave"),
                NbrSlavesLines = GetAttribute(scanline, "NbrSlavesLines"),
                RDLengthAsked = GetAttribute(scanline, "RDLengthAsked"),
                WRLengthAsked = GetAttribute(scanline, "WRLengthAsked"),
                DisplayChild = GetAttribute(scanline, "DisplayChild"),
                ControlMultiline = GetAttribute(scanline, "ControlMultiline"),
                GatewayBridgeDevice = GetAttribute(scanline, "GatewayBridgeDevice"),
                InternalIOSLineState = GetAttribute(scanline, "InternalIOSLineState"),
                DeviceType = GetAttribute(scanline, "DeviceType"),
                DeviceDTMProtocol = GetAttribute(scanline, "DeviceDTMProtocol"),
                DeviceName = GetAttribute(scanline, "DeviceName"),
                RDLengthRequired = GetAttribute(scanline, "RDLengthRequired"),
                WRLengthRequired = GetAttribute(scanline, "WRLengthRequired"),
                PrefixEnable = GetAttribute(scanline, "PrefixEnable")
            };
        }

        /// <summary>
        /// The scanner's Ethernet node: its topoAddress is the address itself, or the address
        /// followed by a port (":") or channel (".") part.
        /// </summary>
        private static XmlNode GetEthernetNode(XmlDocument sourceApplication, string topologyAddress)
        {
            XmlNodeList ethernetNodes = sourceApplication?.SelectNodes(ConverterConstants.CommEthernetNode);
            if (ethernetNodes == null || string.IsNullOrEmpty(topologyAddress))
            {
                return null;
            }

            foreach (XmlNode ethernetNode in ethernetNodes)
            {
                string nodeAddress = GetAttribute(ethernetNode, "topoAddress");
                if (nodeAddress == topologyAddress || nodeAddress.StartsWith(topologyAddress + ":") || nodeAddress.StartsWith(topologyAddress + "."))
                {
                    return ethernetNode;
                }
            }

            return null;
        }

        private static string GetIoScanningPath(string projectFamily, bool sourceIsM340)
        {
            if (sourceIsM340)
            {
                return ConverterConstants.m340IoScanning;
            }

            if (string.Equals(projectFamily, "Premium", StringComparison.OrdinalIgnoreCase))
            {
                return ConverterConstants.EtyIoScanning;
            }

            return string.Equals(projectFamily, "Quantum", StringComparison.OrdinalIgnoreCase) || string.Equals(projectFamily, "M580", StringComparison.OrdinalIgnoreCase)
                ? ConverterConstants.QuantumIoScanning
                : ConverterConstants.m340IoScanning;
        }

        /// <summary>
        /// Dotted IP address of the scan line; empty when the line has no complete address.
        /// </summary>
        private static string GetIpAddress(XmlNode scanline)
        {
            XmlNode ipNode = scanline?.SelectSingleNode("./IPAddress");
            string[] parts = { GetAttribute(ipNode, "IP0"), GetAttribute(ipNode, "IP1"), GetAttribute(ipNode, "IP2"), GetAttribute(ipNode, "IP3") };
            return parts.Any(string.IsNullOrEmpty) ? string.Empty : string.Join(".", parts);
        }

        private static uint ReadLength(XmlNode scanline, string attributeName)
        {
            return uint.TryParse(GetAttribute(scanline, attributeName), out uint length) ? length : 0u;
        }

        private static string GetAttribute(XmlNode node, string attributeName)
        {
            return node?.Attributes?.GetNamedItem(attributeName)?.Value ?? string.Empty;
        }
        #endregion
    }
}
