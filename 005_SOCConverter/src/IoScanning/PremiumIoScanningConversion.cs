/*
 * Implements the Premium-family steps of I/O scanning conversion for the base manager. It reads
 * Ethernet scanner topology addresses from the source application XML, resolves each address to a
 * module part number and a Premium type, and uses that type to decide whether a scanner stays on
 * the coprocessor or needs a BMENOC slot in the main rack. Every decision rests on the part number
 * lookup, because type, compatibility and scanline limits are all derived from GetPremiumType of
 * that part number. AllocateSlotNumbers and AddBmeNocForEthernetModuleWithNoEthernetLink both take
 * main-rack slots through the base-class members GetFreeBmeNocSlotNumber and
 * UpdateAvailableBmeNocSlots, so they share that slot state. XML and lookup failures are logged
 * and rethrown as SOCConveterException.
 */
using SOCConverter.Constants;
using SOCResources.Resources;
using SOCUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using static SOCUtility.PremiumFamily;

namespace SOCConverter.IoScanning
{
    public class PremiumIoScanningConversion : BaseIoScanningConversionManager
    {
        /// <summary>
        /// XPath matching every moduleATS element anywhere in the document; both the no-link scan
        /// and the part number lookup iterate over it in document order.
        /// </summary>
        private string moduleATS = "//moduleATS";
        /// <summary>
        /// Part number that FetchPartNumber does not return as is, but replaces with the part
        /// number of the module at a fixed rack address.
        /// </summary>
        private string tsxETYPort = "TSXETYPORT";
        public PremiumIoScanningConversion(string family, string mainRackPartNumber)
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
                // A null document makes this list null, so the method returns an empty list rather
                // than throwing.
                XmlNodeList commEthernetNodeList = sourceApplication?.SelectNodes(ConverterConstants.CommEthernetNode);
                if (commEthernetNodeList is not null)
                {
                    foreach (var node in commEthernetNodeList)
                    {
                        var topologyAddress = ((XmlNode)node)?.Attributes?.GetNamedItem("topoAddress").Value;
                        // Addresses are kept in document order and duplicates are not removed; a
                        // node whose address is empty is skipped.
                        if (topologyAddress?.Length > 0)
                        {
                            topologyAddresslist.Add(topologyAddress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the XPath or attribute access is logged and replaced by a
                // SOCConveterException, so callers only ever see that exception type.
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "GetTopologyAddressOfEthernetIoScanners", ex);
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
            // Walks every moduleATS module and, for Ety or EtcEtyVariant modules none of whose
            // channels appears among the scanner addresses, adds a BMENOC to the main rack in a
            // free slot. A module with no channelATS children always qualifies, while a null
            // topologyAddresslist disqualifies any module that has at least one channel.
            XmlNodeList nodeList = sourceApplication?.SelectNodes(moduleATS);
            if (nodeList != null)
            {
                foreach (XmlNode module in nodeList)
                {
                    // Stays true only if no channel of this module is already listed as a scanner;
                    // true means a BMENOC is to be added for the module.
                    var isModuleExist = true;
                    var topologyAddress = module.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                    EnumPremiumType premiumType = GetPremiumType(GetPartNumber(topologyAddress, sourceApplication));
                    if (premiumType is EnumPremiumType.PremiumEty or EnumPremiumType.PremiumEtcEtyVariant)
                    {
                        XmlNodeList childNodes = module.SelectNodes("./configModule/channelATS");

                        if (childNodes != null)
                        {
                            foreach (XmlNode childNode in childNodes)
                            {

                                // A channel address is the module address, a '.', and the
                                // channelATS number; for example module "R.3" with channel number
                                // 0 gives "R.3.0", which is then compared against the scanner
                                // list.
                                var nodeTopoaddress = topologyAddress + ".";
                                nodeTopoaddress += childNode?.Attributes?.GetNamedItem("number")?.Value;

                                if (topologyAddresslist == null || topologyAddresslist.Contains(nodeTopoaddress))
                                {
                                    isModuleExist = false;
                                    break;
                                }
                            }

                            if (isModuleExist)
                            {
                                // A result of -1 means no main-rack slot is left; the module is
                                // then only reported through the MaxAllowedMasterModules text,
                                // formatted with the module address, and nothing is added.
                                if (GetFreeBmeNocSlotNumber() == -1)
                                {
                                    var message = ResourceLoader.GetResource("MaxAllowedMasterModules") as string;
                                    if (message != null)
                                    {
                                        message = string.Format(message, topologyAddress);
                                        SOCUtility.LogManager.WriteMessage(message);
                                        SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(message);
                                    }
                                }
                                else
                                {
                                    if (CheckIsSelectedEthernetModuleCompatible(sourceApplication, topologyAddress))
                                    {
                                        // Asked again for the slot that is passed to the proxy;
                                        // this same slot is the one recorded and marked used
                                        // below.
                                        var lastFreeSlotNumber = GetFreeBmeNocSlotNumber();
                                        string status = _pServerProxyManager.PServerIoScanningProxy.AddBMENOCModuleInMainRack(lastFreeSlotNumber, NocPartNumber, commModuleVersion);

                                        // The module counts as configured only if the proxy status
                                        // is neither the literal \0.0\0.0 nor the Failure status
                                        // name; only then is the slot added to
                                        // SlotNumbersOfBmeNoc.
                                        if (status != "\\0.0\\0.0")
                                        {
                                            if (status != PserverOperationStatus.Failure.ToString())
                                            {
                                                M580hasBmeNocConfigured = true;
                                                this.SlotNumbersOfBmeNoc.Add(lastFreeSlotNumber);
                                            }
                                        }

                                        // Called whatever the status was, so the slot is taken
                                        // even when adding the module did not succeed.
                                        UpdateAvailableBmeNocSlots(lastFreeSlotNumber);

                                        // The recommendation text gets the module address as
                                        // format argument 0 and the slot number as argument 1.
                                        var resultMessage = ResourceLoader.GetResource("NoIoscanningEthernetLink") as string;
                                        if (resultMessage != null)
                                        {
                                            resultMessage = string.Format(resultMessage, topologyAddress, lastFreeSlotNumber);
                                            SOCUtility.Statistics.BenefitEstimation.UpdateRecommendationData(resultMessage);
                                        }
                                        // Default-NOC information is recorded only for the two BMX
                                        // NOC 0401 part numbers, and only when the recommendation
                                        // resource was found.
                                        if (NocPartNumber is "BMX NOC 0401.2" or "BMX NOC 0401" && resultMessage is not null)
                                        {
                                            AddInformationForDefaultNocModuleAddition(topologyAddress, status);
                                        }

                                    }
                                    else
                                    {
                                        // An incompatible module gets no slot and no proxy call,
                                        // only an information entry.
                                        AddInformationForInCompatibleCommunicationModule(topologyAddress);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Resolves a topology address to a part number by matching it either to a moduleATS
        /// address or to one of that module's channel addresses, so "R.3.0" resolves to the module
        /// at "R.3". The first match in document order goes through FetchPartNumber; no match
        /// returns an empty string, and failures are logged and rethrown as SOCConveterException.
        /// </summary>
        protected override string GetPartNumber(string topologyAddress, XmlDocument sourceApplication)
        {
            string partNumber = string.Empty;
            try
            {
                XmlNodeList nodeList = sourceApplication?.SelectNodes(moduleATS);
                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        string topoAddress = node.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                        // The module's own address is tested before any of its channel addresses.
                        if (topoAddress == topologyAddress)
                            return FetchPartNumber(node, sourceApplication);

                        else
                        {
                            XmlNodeList childNodes = node.SelectNodes("./configModule/channelATS");
                            if (childNodes != null)
                            {
                                foreach (XmlNode childNode in childNodes)
                                {
                                    var nodeTopoaddress = topoAddress + ".";
                                    nodeTopoaddress += childNode?.Attributes?.GetNamedItem("number")?.Value;
                                    if (nodeTopoaddress == topologyAddress)
                                        return FetchPartNumber(node, sourceApplication);
                                }
                            }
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
        /// Moved TSXETYPORT logic to premium SOC converter as this logic specific to premium copro.
        /// </summary>
        /// <param name="moduleAts"></param>
        /// <param name="sourceApplication"></param>
        /// <returns></returns>
        private string FetchPartNumber(XmlNode moduleAts, XmlDocument sourceApplication)
        {
            // Null when the module has no partItem/@partNumber attribute.
            string partNumber = moduleAts?.SelectSingleNode("./partItem/@partNumber")?.Value;
            // For TSXETYPORT the part number of the module whose equipInfo address is \0.0\0.0 is
            // used instead, or of the one at \0.0\0.1 when the first is absent; if neither exists
            // the result is null. sourceApplication is non-null on every call, since GetPartNumber
            // reaches this only after selecting nodes from it.
            if (partNumber == tsxETYPort)
            {
                XmlNode equipNode = sourceApplication.SelectSingleNode("//moduleATS/equipInfo[@topoAddress=\"\\0.0\\0.0\"]") ?? sourceApplication.SelectSingleNode("//moduleATS/equipInfo[@topoAddress=\"\\0.0\\0.1\"]");
                partNumber = equipNode?.ParentNode?.SelectSingleNode("./partItem/@partNumber")?.Value;
            }
            return partNumber;
        }

        /// <summary>
        /// Builds a map from scanner address to BMENOC slot: the Free marker for a coprocessor
        /// within scanline and size limits, a main-rack slot read from the address when that slot
        /// is valid, or FreeSlotNotFound otherwise. Only PremiumCopro can get Free, because
        /// IsPremiumCoproWithScanlinesWithinLimit is false for every other type. A duplicate
        /// address makes Dictionary.Add throw, which ends up as SOCConveterException.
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
                        EnumPremiumType premiumType = GetPremiumType(GetPartNumber(topologyAddress, sourceApplication));
                        var configScanLines = GetConfiguredScanlinesCount(topologyAddress, sourceApplication);
                        var total = GetUniqueIpAddressScanlinesCountOfTopoAddress(topologyAddress, sourceApplication);
                        IoScanningConfiguredSize configuredSize = GetConfiguredReadWriteSize(topologyAddress, sourceApplication, ProjectFamily);

                        // Scanners of the NotSupported type get no entry in the map at all.
                        if (premiumType != EnumPremiumType.NotSupported)
                        {
                            // Do not go for BME increase count for premium coprocessor but increase size for digital and analog points.
                            if (IsPremiumCoproWithScanlinesWithinLimit(premiumType, configScanLines, numberOfScanlinesBasedOnCpu) && IsConfiguredSizeWithinMaxCpuConfiguration(configuredSize))
                            {
                                topologyAddressBmeNocSlotList.Add(topologyAddress, (int)PserverBmeNocSlot.Free);
                            }
                            else
                            {
                                // Addresses outside the main rack that exceed the limits get no
                                // entry at all.
                                if (topologyAddress.StartsWith(MainRackStartingTopoAddress))
                                {
                                    int slotNumber = -1;
                                    // The slot is the single character just before the last '.',
                                    // so an address ending in "4.1" gives slot 4; only one digit
                                    // is read, and a non-digit makes TryParse set 0.
                                    int.TryParse(topologyAddress.Substring((topologyAddress.LastIndexOf('.') - 1), 1), out slotNumber);

                                    // A valid main-rack slot is used as is and passed to
                                    // UpdateAvailableBmeNocSlots right away, before
                                    // AssignFreeSlotNumbers runs.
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
                }
                // Runs once after the loop, when every slot read from an address has already gone
                // through UpdateAvailableBmeNocSlots, and receives the same dictionary instance
                // that is returned.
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
        /// NotSupported is never compatible, and PremiumEtcEtyVariant is compatible only with the two
        /// listed module part numbers; every other type is compatible.
        /// </summary>
        protected override bool CheckIsSelectedEthernetModuleCompatible(XmlDocument sourceApplication, string topoAddress)
        {
            // The type comes from GetPartNumber, so channel addresses resolve to their module and
            // TSXETYPORT is replaced as in FetchPartNumber.
            EnumPremiumType premType = GetPremiumType(GetPartNumber(topoAddress, sourceApplication));
            if (premType != EnumPremiumType.NotSupported && premType != EnumPremiumType.PremiumEtcEtyVariant)
            {
                return true;
            }
            else if (premType == EnumPremiumType.PremiumEtcEtyVariant)
            {
                if (NocPartNumber is "BMX NOC 0401.2" or "BMX NOC 0401")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as one PremiumCopro scanner exceeds its scanline limit or fails
        /// IsConfiguredSizeWithinMaxCpuConfiguration; the loop stops there, other types never set
        /// it, and a null or empty list gives false.
        /// </summary>
        protected override bool IsNocRequiredForCopro(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu)
        {
            var isNocNeeded = false;
            if (topologyAddresslist != null)
            {
                foreach (var topologyAddress in topologyAddresslist)
                {
                    EnumPremiumType premiumType = GetPremiumType(GetPartNumber(topologyAddress, sourceApplication));
                    var configScanLines = GetConfiguredScanlinesCount(topologyAddress, sourceApplication);
                    var total = GetUniqueIpAddressScanlinesCountOfTopoAddress(topologyAddress, sourceApplication);
                    IoScanningConfiguredSize configuredSize = GetConfiguredReadWriteSize(topologyAddress, sourceApplication, ProjectFamily);

                    if (premiumType is EnumPremiumType.PremiumCopro)
                    {
                        if (!IsPremiumCoproWithScanlinesWithinLimit(premiumType, configScanLines, numberOfScanlinesBasedOnCpu) || !IsConfiguredSizeWithinMaxCpuConfiguration(configuredSize))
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
        /// The limit is ScanlineSupport64 when the CPU value equals exactly that constant and
        /// ScanlineSupport128 for any other value; non-coprocessor types always give false. A count
        /// of -1 from GetConfiguredScanlinesCount, meaning no nbLine was found, is within either
        /// limit.
        /// </summary>
        private static bool IsPremiumCoproWithScanlinesWithinLimit(EnumPremiumType premiumType, int nTotalscanlineCount, int numberOfScanlinesBasedOnCpu)
        {
            if (numberOfScanlinesBasedOnCpu == ConverterConstants.ScanlineSupport64)
            {
                return (premiumType == EnumPremiumType.PremiumCopro && nTotalscanlineCount <= ConverterConstants.ScanlineSupport64);
            }
            else
            {
                return (premiumType == EnumPremiumType.PremiumCopro && nTotalscanlineCount <= ConverterConstants.ScanlineSupport128);
            }
        }

        /// <summary>
        /// Calculate Scanlines Total Count For Each TOPOADDRESS
        /// </summary>
        /// <param name="sourceApplication"></param>
        /// <param name="topologyAddress"></param>
        /// <returns></returns>
        protected override int GetConfiguredScanlinesCount(string topologyAddress, XmlDocument sourceApplication)
        {
            // Stays -1 when no CommEthernet node has exactly this address or it has no non-empty
            // nbLine; a non-numeric nbLine makes TryParse set 0 instead.
            int nbLineValue = -1;
            try
            {
                XmlNode commEthernetNode = sourceApplication?.SelectSingleNode(ConverterConstants.CommEthernetNode + "[@topoAddress=\"" + topologyAddress + "\"]");
                string nbLine = commEthernetNode?.SelectSingleNode("." + ConverterConstants.EtyIoScanning)?.Attributes?.GetNamedItem("nbLine")?.Value;
                if (nbLine?.Length > 0)
                {
                    int.TryParse(nbLine, out nbLineValue);
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog("BaseIoScanningConversionManager", "GetConfiguredScanlinesCount", ex);
                throw new SOCConveterException("GetConfiguredScanlinesCount Failed");
            }

            return nbLineValue;
        }
        #endregion
    }
}
