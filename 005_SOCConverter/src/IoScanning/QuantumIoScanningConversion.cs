/*
 * Implements the Quantum steps of I/O scanning conversion, and handles M340 sources on the same
 * paths by switching XML names whenever SourceisM340 is set: moduleATS instead of moduleQuantum,
 * and the m340 scanning node instead of the Quantum one. Scanner addresses are read from the
 * CommEthernet nodes and trimmed to module addresses. Each is then typed through
 * QuantumFamily.GetQuantumType of its part number to decide whether it stays on the coprocessor or
 * needs a BMENOC slot. Slot bookkeeping goes through the base-class members
 * GetFreeBmeNocSlotNumber and UpdateAvailableBmeNocSlots, shared by AllocateSlotNumbers and the
 * no-link NOC addition.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.ComponentModel.Design;
using SOCConverter.Constants;
using SOCInterfaces;
using SOCResources.Resources;
using SOCUtility;

namespace SOCConverter.IoScanning
{
    public class QuantumIoScanningConversion : BaseIoScanningConversionManager
    {
        /// <summary>
        /// Module XPath for Quantum sources; for M340 sources each method switches to _moduleAts,
        /// deciding anew on each call from SourceisM340.
        /// </summary>
        private readonly string _moduleQuantum = "//moduleQuantum";
        private readonly string _moduleAts = "//moduleATS";

        public QuantumIoScanningConversion(string family, string mainRackPartNumber)
            : base(family, mainRackPartNumber)
        { }

        #region Protected Overrider Methods
        /// <summary>
        /// To Get TopologyAddress Of Ethernet IO Scanners
        /// </summary>
        /// <param name="sourceApplication"></param>
        /// <returns></returns>
        protected override List<string> GetTopologyAddressOfEthernetIoScanners(XmlDocument sourceApplication)
        {
            var topologyAddresslist = new List<string>();
            try
            {
                XmlNodeList commEthernetNodeList = sourceApplication?.SelectNodes(ConverterConstants.CommEthernetNode);
                if (commEthernetNodeList is not null)
                {
                    foreach (var node in commEthernetNodeList)
                    {
                        var topologyAddress = ((XmlNode)node)?.Attributes?.GetNamedItem("topoAddress").Value;
                        // Everything from the first ':' onward is dropped, so an address "A:B"
                        // becomes "A".
                        if (topologyAddress is not null && topologyAddress.Contains(":"))
                        {
                            topologyAddress = topologyAddress.Substring(0, topologyAddress.IndexOf(":", System.StringComparison.Ordinal));
                        }
                        // For M340 sources an address with at least PeriodsInTopoWIthChannelLength
                        // periods carries a channel, and its last '.' segment is removed, leaving
                        // the module address that GetPartNumber and the no-link scan compare
                        // exactly.
                        if (topologyAddress is not null && SourceisM340)
                        {
                            //added below check for exact match for address
                            if (topologyAddress.Count((char c) => c == '.') >= ConverterConstants.PeriodsInTopoWIthChannelLength)
                            {
                                topologyAddress = topologyAddress.Substring(0, topologyAddress.LastIndexOf("."));
                            }
                        }
                        // Empty results are skipped; duplicates are kept, and after trimming, two
                        // nodes of the same module give the same address twice.
                        if (topologyAddress?.Length > 0)
                        {
                            topologyAddresslist.Add(topologyAddress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("QuantumIoScanningConversion", "GetTopologyAddressOfEthernetIoScanners", ex);
                throw new SOCConveterException("GetTopologyAddressOfEthernetIoScanners Failed");
            }

            return topologyAddresslist;
        }

        /// <summary>
        /// Added BmeNoc Modules for EthernetModule With No EthernetLink
        /// </summary>
        /// <param name="sourceApplication"></param>
        /// <param name="topologyAddresslist"></param>
        /// <param name="commModuleVersion"></param>
        protected override void AddBmeNocForEthernetModuleWithNoEthernetLink(XmlDocument sourceApplication, List<string> topologyAddresslist, string commModuleVersion)
        {
            // Adds a BMENOC for every NOE or NOC type module whose own address is not in the
            // scanner list; the match is on the module address itself, and a null list adds
            // nothing.
            XmlNodeList nodeList = sourceApplication?.SelectNodes(_moduleQuantum);
            if (SourceisM340)
            {
                nodeList = sourceApplication?.SelectNodes(_moduleAts);
            }

            if (nodeList != null)
            {
                foreach (XmlNode module in nodeList)
                {
                    var topologyAddress = module.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                    ConverterConstants.EnumQuantumType quantumType = QuantumFamily.GetQuantumType(GetPartNumber(topologyAddress, sourceApplication));

                    switch (quantumType)
                    {
                        case ConverterConstants.EnumQuantumType.QuantumNoe:
                        case ConverterConstants.EnumQuantumType.M340Noe:
                        case ConverterConstants.EnumQuantumType.M340Noc:
                        case ConverterConstants.EnumQuantumType.QuantumNoeVariant:
                            // A module already in the scanner list has an I/O scanning link and is
                            // left alone.
                            if (topologyAddresslist != null && !topologyAddresslist.Contains(topologyAddress))
                            {
                                // A result of -1 means no main-rack slot is free, so the module is
                                // only logged.
                                if (GetFreeBmeNocSlotNumber() == -1)
                                {
                                    SOCUtility.LogManager.WriteMessage("Module at topoaddress " + topologyAddress +
                                                                       "Cannot be replaced with BMENOC. Max 6 modules are already added.");
                                }
                                else
                                {
                                    if (CheckIsSelectedEthernetModuleCompatible(sourceApplication, topologyAddress))
                                    {
                                        var lastFreeSlotNumber = GetFreeBmeNocSlotNumber();
                                        string status = _pServerProxyManager.PServerIoScanningProxy.AddBMENOCModuleInMainRack(lastFreeSlotNumber, NocPartNumber, commModuleVersion);

                                        // Success needs a status other than the literal \0.0\0.0
                                        // and the Failure name; only then is the slot recorded as
                                        // holding a BMENOC.
                                        if (status != "\\0.0\\0.0")
                                        {
                                            if (status != PserverOperationStatus.Failure.ToString())
                                            {
                                                M580hasBmeNocConfigured = true;
                                                this.SlotNumbersOfBmeNoc.Add(lastFreeSlotNumber);
                                            }
                                        }

                                        // The slot is marked used whatever the status was.
                                        UpdateAvailableBmeNocSlots(lastFreeSlotNumber);

                                        var resultMessage = ResourceLoader.GetResource("NoIoscanningEthernetLink") as string;
                                        if (resultMessage != null)
                                        {
                                            resultMessage = string.Format(resultMessage, topologyAddress, lastFreeSlotNumber);
                                            SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(resultMessage);
                                        }
                                        // Default-NOC information is added for the two BMX NOC
                                        // 0401 part numbers or, whatever the NOC part number, for
                                        // an M340Noc source module, provided the recommendation
                                        // resource was found.
                                        if (resultMessage != null && (NocPartNumber is "BMX NOC 0401.2" or "BMX NOC 0401" || quantumType == ConverterConstants.EnumQuantumType.M340Noc))
                                        {
                                            AddInformationForDefaultNocModuleAddition(topologyAddress, status);
                                        }
                                    }
                                    else
                                    {
                                        AddInformationForInCompatibleCommunicationModule(topologyAddress);
                                    }
                                }
                            }
                            break;
                        default:
                            // Any other type, including NotSupported and QuantumCopro, is skipped
                            // without adding anything.
                            continue;
                    }
                }
            }
        }

        protected override string GetPartNumber(string topologyAddress, XmlDocument sourceApplication)
        {
            string partNumber = string.Empty;
            try
            {
                XmlNodeList nodeList = sourceApplication?.SelectNodes(_moduleQuantum);
                if (SourceisM340)
                {
                    nodeList = sourceApplication?.SelectNodes(_moduleAts);
                }

                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        if (node?.SelectSingleNode("./equipInfo/@topoAddress")?.Value == topologyAddress)
                        {
                            partNumber = node?.SelectSingleNode("./partItem/@partNumber")?.Value;
                            return partNumber;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "GetPartNumber", ex);
                throw new SOCConveterException("GetPartNumber Failed");
            }

            return partNumber;
        }

        /// <summary>
        /// Maps each supported scanner address to Free, when it is a QuantumCopro within scanline
        /// and size limits, or otherwise to a valid main-rack slot read from the address, or to
        /// FreeSlotNotFound. NotSupported addresses get no entry, and a duplicate address makes
        /// Dictionary.Add throw, surfacing as SOCConveterException.
        /// </summary>
        protected override Dictionary<string, int> AllocateSlotNumbers(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu)
        {
            var topologyAddressBmeNocSlotList = new Dictionary<string, int>();
            try
            {
                if (topologyAddresslist != null)
                {
                    foreach (var topologyAddress in topologyAddresslist)
                    {
                        ConverterConstants.EnumQuantumType quantumType = QuantumFamily.GetQuantumType(GetPartNumber(topologyAddress, sourceApplication));

                        var configScanLines = GetConfiguredScanlinesCount(topologyAddress, sourceApplication);
                        var total = GetUniqueIpAddressScanlinesCountOfTopoAddress(topologyAddress, sourceApplication);
                        IoScanningConfiguredSize configuredSize = GetConfiguredReadWriteSize(topologyAddress, sourceApplication, ProjectFamily);

                        if (quantumType != ConverterConstants.EnumQuantumType.NotSupported)
                        {
                            if (IsQuantumCoproWithScanlinesWithinLimit(quantumType, configScanLines, numberOfScanlinesBasedOnCpu) && IsConfiguredSizeWithinMaxCpuConfiguration(configuredSize))
                            {
                                topologyAddressBmeNocSlotList.Add(topologyAddress, (int)PserverBmeNocSlot.Free);
                            }
                            else
                            {
                                // Reads the single character after the last '.', so an address
                                // ending ".5" gives 5 and one ending ".12" gives 1; with no '.'
                                // the first character is read, a non-digit makes TryParse set 0,
                                // and an address ending in '.' throws.
                                int slotNumber = -1;
                                // Using lastindex as last index shows channel number. Retain port value for standard slot.
                                int.TryParse(topologyAddress.Substring(topologyAddress.LastIndexOf('.') + 1, 1), out slotNumber);

                                // Only a valid main-rack slot is used directly and passed to
                                // UpdateAvailableBmeNocSlots at once, before AssignFreeSlotNumbers
                                // runs on the finished map.
                                if (ValidBmenocMainRackSlotNumbers.Exists(value => value.Equals(slotNumber)))
                                {
                                    topologyAddressBmeNocSlotList.Add(topologyAddress, slotNumber);
                                    UpdateAvailableBmeNocSlots(slotNumber);
                                }
                                else
                                {
                                    topologyAddressBmeNocSlotList.Add(topologyAddress, (int)PserverBmeNocSlot.FreeSlotNotFound);
                                }
                            }
                        }
                    }
                }
                AssignFreeSlotNumbers(topologyAddressBmeNocSlotList);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "MigrateIoScanlinesFromLegacyToM580", ex);
                throw new SOCConveterException("MigrateIoScanlinesFromLegacyToM580 Failed");
            }
            return topologyAddressBmeNocSlotList;
        }

        /// <summary>
        /// NotSupported is never compatible, QuantumNoeVariant is compatible only when the NOC part
        /// number is one of the two BMX NOC 0401 values, and every other type is compatible.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected override bool CheckIsSelectedEthernetModuleCompatible(XmlDocument sourceApplication, string topoAddress)
        {
            ConverterConstants.EnumQuantumType quantumType = QuantumFamily.GetQuantumType(GetPartNumber(topoAddress, sourceApplication));
            if (quantumType != ConverterConstants.EnumQuantumType.NotSupported && quantumType != ConverterConstants.EnumQuantumType.QuantumNoeVariant)
            {
                return true;
            }
            else if (quantumType == ConverterConstants.EnumQuantumType.QuantumNoeVariant)
            {
                if (NocPartNumber is "BMX NOC 0401.2" or "BMX NOC 0401")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True once any QuantumCopro scanner exceeds its scanline limit or fails
        /// IsConfiguredSizeWithinMaxCpuConfiguration; the loop stops there, other types are
        /// ignored, and a null or empty list gives false.
        /// </summary>
        protected override bool IsNocRequiredForCopro(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu)
        {
            var isNocNeeded = false;
            if (topologyAddresslist != null)
            {
                foreach (var topologyAddress in topologyAddresslist)
                {
                    ConverterConstants.EnumQuantumType quantumType = QuantumFamily.GetQuantumType(GetPartNumber(topologyAddress, sourceApplication));
                    var configScanLines = GetConfiguredScanlinesCount(topologyAddress, sourceApplication);
                    var total = GetUniqueIpAddressScanlinesCountOfTopoAddress(topologyAddress, sourceApplication);
                    IoScanningConfiguredSize configuredSize = GetConfiguredReadWriteSize(topologyAddress, sourceApplication, ProjectFamily);

                    if (quantumType == ConverterConstants.EnumQuantumType.QuantumCopro)
                    {
                        if (!IsQuantumCoproWithScanlinesWithinLimit(quantumType, configScanLines, numberOfScanlinesBasedOnCpu) || !IsConfiguredSizeWithinMaxCpuConfiguration(configuredSize))
                        {
                            isNocNeeded = true;
                            break;
                        }
                    }
                }
            }

            return isNocNeeded;
        }

        /// <summary>
        /// The limit is ScanlineSupport64 when the CPU value equals that constant and
        /// ScanlineSupport128 otherwise; any type other than QuantumCopro gives false, and a count
        /// of -1 (no nbLine) passes.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static bool IsQuantumCoproWithScanlinesWithinLimit(ConverterConstants.EnumQuantumType quantumType, int nTotalScanlineCount, int numberOfScanlinesBasedOnCpu)
        {
            if (numberOfScanlinesBasedOnCpu == ConverterConstants.ScanlineSupport64)
            {
                return (quantumType == ConverterConstants.EnumQuantumType.QuantumCopro && nTotalScanlineCount <= ConverterConstants.ScanlineSupport64);
            }
            else
            {
                return (quantumType == ConverterConstants.EnumQuantumType.QuantumCopro && nTotalScanlineCount <= ConverterConstants.ScanlineSupport128);
            }
        }

        /// <summary>
        /// to get Configured Scanlines Count
        /// </summary>
        /// <param name="topologyAddress"></param>
        /// <param name="sourceApplication"></param>
        /// <returns></returns>
        protected override int GetConfiguredScanlinesCount(string topologyAddress, XmlDocument sourceApplication)
        {
            // Stays -1 when no matching node or no non-empty nbLine is found; a non-numeric nbLine
            // makes TryParse set 0.
            int scanlineCount = -1;
            try
            {
                // Uses starts-with, so the first CommEthernet node in document order whose address
                // begins with the module address is taken, including one with a ':' or channel
                // suffix; where one address is a prefix of another, such as "A.1" of "A.10",
                // whichever node comes first matches.
                XmlNode commEthernetNode = sourceApplication?.SelectSingleNode(ConverterConstants.CommEthernetNode + "[starts-with(@topoAddress,'" + topologyAddress + "')]");
                XmlNode? node = commEthernetNode?.SelectSingleNode("." + ConverterConstants.QuantumIoScanning);
                // For M340 sources the m340 scanning node is read in place of the Quantum one.
                if (SourceisM340)
                {
                    node = commEthernetNode?.SelectSingleNode("." + ConverterConstants.m340IoScanning);
                }
                var nbLine = node?.Attributes?.GetNamedItem("nbLine")?.Value;
                if (nbLine?.Length > 0)
                {
                    int.TryParse(nbLine, out scanlineCount);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "GetConfiguredScanlinesCount", ex);
                throw new SOCConveterException("GetConfiguredScanlinesCount Failed");
            }

            return scanlineCount;
        }
        #endregion
    }
}
