/*
 * Validates the I/O scanning setup in a legacy application's XML and pulls per-module scan line
 * data from it. VerifyMaxIoScanlinesSupported checks each scanning node's nbLine count against the
 * target's limit, counting distinct device IP addresses when the raw count is too high.
 * GetIoScanningConfiguredSlots maps module slot numbers to scan line counts, and
 * PerformMaxConfigurationCheckOnIoScanningNodes runs a read/write size check for each Ethernet
 * module address. The static DuplicateIPConfigured flag is set as a side effect of IP counting and
 * stays set until ResetFlags is called, so it must be reset before another application is
 * analysed.
 */
using System;
using System.Xml;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using SOCConverter.Constants;
using SOCUtility;
using Resources = SOCResources.Resources;

namespace SOCConverter.IoScanning
{
    public static class IoScanningAnalyzeHelper
    {
        /// <summary>
        /// Static and shared by all callers. Only the IP counting method sets it, and only
        /// ResetFlags clears it.
        /// </summary>
        public static bool DuplicateIPConfigured { get; private set; } = false;
        /// <summary>
        /// Marks a slot or scan line count that could not be read. Entries holding it are left out
        /// of the slot dictionary.
        /// </summary>
        private const int InvalidNumber = -1;

        public static void ResetFlags()
        {
            DuplicateIPConfigured = false;
        }
        /// <summary>
        /// Analyze if IOSCANNING nodes exceed max scanline size M580/N4 = 128 , M340/S90 = 64
        /// </summary>
        /// <param name="ioscanningNodeList"></param>
        /// <param name="selectedProjectType"></param>
        /// <exception cref="SOCConveterException"> throw error if exceed max iscanline size for particular project type </exception>
        public static void VerifyMaxIoScanlinesSupported(XmlNodeList ioscanningNodeList,
            SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes selectedProjectType,
            Dictionary<string, string> ethernetModulesList,
            bool hasCPU2634)
        {
            // Default limit and message; the two M340 target types replace both below.
            int maxScanlineSupported = ConverterConstants.ScanlineSupport128;
            string resourceID = "AnalyzeFailedForMaxIoScanlinesCheck";
            if (selectedProjectType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity
                || selectedProjectType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                maxScanlineSupported = ConverterConstants.ScanlineSupport64;
                resourceID = "MaxIoScanlinesCheckForM340";

                // On M340 targets, more than two Ethernet module entries fail before any scan line
                // is looked at. For example, 3 entries throw, while null or 2 entries pass.
                if(ethernetModulesList!=null && ethernetModulesList.Count > 2)
                {
                    throw new SOCConveterException(Resources.ResourceLoader.GetResource("MaxEthernetModulesCheckForM340") as string);
                    
                }
            }

            if (ioscanningNodeList != null)
            {
                foreach (var node in ioscanningNodeList)
                {
                    // A missing or non-numeric nbLine leaves scanlineCount at 0, because TryParse
                    // writes 0 on failure, so such a node passes every check below.
                    string nbLine = (node as XmlNode)?.Attributes?.GetNamedItem("nbLine")?.Value;
                    int scanlineCount = 0;
                    int.TryParse(nbLine, out scanlineCount);

                    //Check scanning service enabled for M340 .
                    if(hasCPU2634 && scanlineCount >= 1)
                    {
                        // The CPU flag only matters on M340 targets, where a single scan line is
                        // already enough to fail.
                        if (selectedProjectType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity
                        || selectedProjectType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
                        {
                               
                                throw new SOCConveterException(Resources.ResourceLoader.GetResource("M340ProcessorErrorIOScanning") as string);
                           
                        }
                    }

                        // Above the limit, M340 targets fail outright. Other targets count only
                        // distinct IP addresses: 130 lines with 120 distinct addresses pass, and
                        // 129 distinct addresses fail.
                        if (scanlineCount > maxScanlineSupported)
                    {
                        if (selectedProjectType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity
                        || selectedProjectType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
                        {
                            throw new SOCConveterException(Resources.ResourceLoader.GetResource(resourceID) as string);
                        }

                        // Counting can also set DuplicateIPConfigured as a side effect.
                        int count = GetUniqueIpAddressScanlinesCountOfIoScanningNode(node as XmlNode);
                        if (count > ConverterConstants.ScanlineSupport128)
                        {
                            throw new SOCConveterException(Resources.ResourceLoader.GetResource(resourceID) as string);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Number of slots configured with IoScanning among M340 Ethernet Modules.
        /// </summary>
        /// <param name="sourceApplication"></param>
        /// <returns></returns>
        public static Dictionary<int, int> GetIoScanningConfiguredSlots(XmlDocument sourceApplication,string projectFamily)
        {
            // Maps slot number to scan line count. Add throws on a repeated slot; that exception
            // is caught below, so the caller gets the entries collected up to that point.
            Dictionary<int, int> ioScannerNodeList = new Dictionary<int, int>();
            try
            {
                XmlNodeList m340CommEthernetNodeList = sourceApplication?.SelectNodes(ConverterConstants.CommEthernetNode);
                if (m340CommEthernetNodeList != null)
                {
                    foreach (XmlNode commEthernetNode in m340CommEthernetNodeList)
                    {
                        var topoAddress = commEthernetNode?.Attributes?.GetNamedItem("topoAddress").Value;
                        if (topoAddress?.Length > 0)
                        {
                            int moduleSlotNumber = GetSlotNumberFromTopologyAddress(topoAddress);
                            // Quantum projects read the scanning node from a different child path;
                            // every other family uses the Ethernet I/O scanning path.
                            var ioScanningNode = commEthernetNode?.SelectSingleNode("." + ConverterConstants.EtyIoScanning);
                            if (projectFamily != null && projectFamily.Equals("Quantum"))
                            {
                                ioScanningNode = commEthernetNode?.SelectSingleNode("." + ConverterConstants.QuantumIoScanningNode);
                            }
                            var scanLines = ioScanningNode?.Attributes?.GetNamedItem("nbLine")?.Value;
                            // Stays -1 when the attribute is absent or empty. A non-numeric value
                            // makes TryParse write 0, so that module is recorded with 0 scan
                            // lines.
                            int nbScanLines = InvalidNumber;
                            if (!string.IsNullOrEmpty(scanLines))
                            {
                                int.TryParse(scanLines, out nbScanLines);
                            }

                            // A module is added only when both its slot and its count were read.
                            if (moduleSlotNumber != -1 && nbScanLines != -1)
                            {
                                ioScannerNodeList.Add(moduleSlotNumber, nbScanLines);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, and the dictionary built so far is still
                // returned.
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "GetIoScanningConfiguredSlots", ex);
            }
            return ioScannerNodeList;
        }

        private static int GetSlotNumberFromTopologyAddress(string topoAddress)
        {
            int moduleBaseMapAddress = InvalidNumber;
            // Takes the digits after a backslash, number, any character, number, backslash,
            // number, any character. For example, "\1.0\0.3" gives "3" and "\2.1\0.12" gives "12".
            string slotNumber = Regex.Match(topoAddress, "(?<=\\\\\\d+.\\d+\\\\\\d+.)\\d+").Value;
            // No match means the address has no slot part, so the sentinel is returned.
            if (slotNumber == string.Empty)
            {
                return moduleBaseMapAddress;
            }

            // The match holds only digits, so parsing fails only on overflow, and then TryParse
            // writes 0.
            int.TryParse(slotNumber, out moduleBaseMapAddress);
            return moduleBaseMapAddress;
        }

        /// <summary>
        /// Perform Max Input Write Configuration check on IoScanning nodes
        /// </summary>
        /// <param name="sourceApplication">XmlDocument instance containing original XEF data</param>
        public static void PerformMaxConfigurationCheckOnIoScanningNodes(XmlDocument sourceApplication, string projectFamily)
        {
            // Throws if the addresses cannot be read, so no check runs on partial data.
            List<string> topologyAddressList = GetTopologyAddressOfEthernetIoScanners(sourceApplication, projectFamily);
            foreach (var topologyAddress in topologyAddressList)
            {
                IoScanningConfiguredSize configuredSize = BaseIoScanningConversionManager.GetConfiguredReadWriteSize(topologyAddress, sourceApplication, projectFamily);
                // Passes twice the configured read and write sizes; for example, a read size of
                // 100 is checked as 200.
                BaseIoScanningConversionManager.CheckMaxInputOutputConfigurationSize(topologyAddress, configuredSize.ReadSize * 2u, configuredSize.WriteSize * 2u);
            }
        }

        private static List<string> GetTopologyAddressOfEthernetIoScanners(XmlDocument sourceApplication, string projectFamily)
        {
            List<string> topologyAddressList = new List<string>();
            try
            {
                XmlNodeList m340CommEthernetNodeList = sourceApplication?.SelectNodes(ConverterConstants.CommEthernetNode);
                if (m340CommEthernetNodeList != null)
                {
                    foreach (XmlNode commEthernetNode in m340CommEthernetNodeList)
                    {
                        string topologyAddress = commEthernetNode?.Attributes?.GetNamedItem("topoAddress").Value;
                        // Quantum addresses are cut at the first colon, so "A:B" becomes "A". This
                        // family comparison ignores case, unlike the exact "Quantum" match in
                        // GetIoScanningConfiguredSlots.
                        if (projectFamily.Equals("Quantum", StringComparison.OrdinalIgnoreCase) && topologyAddress != null && topologyAddress.Contains(":"))
                        {
                            topologyAddress = topologyAddress.Substring(0, topologyAddress.IndexOf(":", StringComparison.Ordinal));
                        }
                        if (topologyAddress?.Length > 0)
                        {
                            topologyAddressList.Add(topologyAddress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BaseIoScanningConversionManager", "GetTopologyAddressOfEthernetIoScanners", ex);
                // The original exception reaches only the log; callers see a single generic
                // failure.
                throw new SOCConveterException("GetTopologyAddressOfEthernetIoScanners Failed");
            }
            return topologyAddressList;
        }
        /// <summary>
        /// Get unique count of scanlines ip Addresses
        /// </summary>
        /// <param name="ioscanningNode"></param>
        /// <returns></returns>
        public static int GetUniqueIpAddressScanlinesCountOfIoScanningNode(XmlNode ioscanningNode)
        {
            // Holds each complete address once, in order of first appearance; its length is the
            // result.
            List<string> scanlineIPAddressesList = new List<string>();
            var scanlineNodes = ioscanningNode?.ChildNodes; // Device scanline nodes.
            if (scanlineNodes != null)
            {
                foreach (var node in scanlineNodes)
                {
                    XmlNode ipNode = (node as XmlNode)?.SelectSingleNode("./IPAddress");
                    string ip0 = ipNode?.Attributes?.GetNamedItem("IP0")?.Value;
                    string ip1 = ipNode?.Attributes?.GetNamedItem("IP1")?.Value;
                    string ip2 = ipNode?.Attributes?.GetNamedItem("IP2")?.Value;
                    string ip3 = ipNode?.Attributes?.GetNamedItem("IP3")?.Value;

                    // All four parts must be present and non-empty. Incomplete addresses are
                    // neither counted nor treated as duplicates.
                    if (ip0 != null && ip0.Length > 0 && ip1 != null && ip1.Length > 0 && ip2 != null && ip2.Length > 0 && ip3 != null && ip3.Length > 0)
                    {
                        string ipAddress = ip0 + "." + ip1 + "." + ip2 + "." + ip3;
                        if (!scanlineIPAddressesList.Contains(ipAddress))
                        {
                            scanlineIPAddressesList.Add(ipAddress);
                        }
                        else
                        {
                            // The repeat does not change the count; the flag stays set after this
                            // method returns.
                            DuplicateIPConfigured = true;
                        }
                    }
                }
            }
            return scanlineIPAddressesList.Count;
        }
    }
}
