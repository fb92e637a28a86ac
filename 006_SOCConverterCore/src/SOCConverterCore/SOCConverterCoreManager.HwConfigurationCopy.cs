/*
 * Builds parts of the target application XML during a conversion. It inserts generated program
 * references into the logic configuration and the target document, renumbers SectionOrder
 * attributes, writes fixed project settings, and copies rack and I/O configuration from the source
 * document. Hardware copying has the QuantumHardwareConfiguration helper build a request zip, then
 * passes its path to pServerProxyManager.PServerConfigurationProxy.Request. The methods share
 * instance state with the rest of the partial class: sectionOrderCollection,
 * convErrorListDictionary, unsupportedPremiumModuleTuplesDictionary, the bus-presence flags, and
 * drop lists stored on QuantumHardwareConfiguration. CopyPremiumHwConfiguration relies on
 * RemoveUnsupportedPremiumModules having filled the per-rack dictionaries before it looks racks up
 * in them.
 */
using System;
using System.Xml;
using System.Linq;
using System.Xml.Xsl;
using System.Collections;
using System.Collections.Generic;

using SOCUtility;
using SOCUtility.Common;
using SOCInterfaces;
using SOCUtility.Constants;
using PServerProxy.Interfaces;
using System.IO;
using HwIoModulesConverter;
using System.IO.Compression;
using System.Windows;
using SOCUtility.Statistics;
using System.Runtime.CompilerServices;
using EnumConstants = SOCUtility.Constants.EnumConstants;

namespace SOCConverterCore
{
    /// <summary>
    /// Contains method managing the overall process for model conversion
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        #region ModelProgramsProxyRequest methods

        /// <summary>
        /// Function adds input I/O scan ST programs to ProgLogic file
        /// </summary>
        /// <param name="logicConfMastTask">reference to ProgLogic/masterTask node</param>
        /// <param name="ioScanningInputPrograms">ST input programs</param>
        private void AddInputIoScanProgramsToLogicConf(XmlNode logicConfMastTask, List<string> ioScanningInputPrograms)
        {
            // A null list leaves the document untouched; an empty list also adds nothing because
            // the loop body never runs.
            if (ioScanningInputPrograms == null)
            {
                return;
            }
            // tempXmlNode holds the last inserted node, so each later program goes directly after
            // the previous one and the new block keeps the list order.
            XmlNode tempXmlNode = null;
            XmlNode xmlNodeFristSectionDesc = null;
            // Only direct sectionDesc children are selected. If logicConfMastTask is null the list
            // is null and no anchor is chosen, and ImportNode later yields null, so nothing is
            // inserted.
            XmlNodeList xmlNodeListSectionDesc = logicConfMastTask?.SelectNodes("sectionDesc");
            if (xmlNodeListSectionDesc != null && xmlNodeListSectionDesc.Count > 0)
            {
                xmlNodeFristSectionDesc = xmlNodeListSectionDesc.Item((0));
            }
            // New sections are numbered from 1 in list order. Existing sections keep their values
            // here; UpdateSectionOrderOfExistingPrograms can shift them by the number of programs
            // added.
            int sectionOrder = 1;
            foreach (string eachProg in ioScanningInputPrograms)
            {
                // The name is placed into the markup unescaped, so a name holding a quote or angle
                // bracket makes LoadXml throw an XmlException.
                string sectionDecXml = string.Format("<sectionDesc name = \"{0}\" SectionOrder=\"{1}\"></sectionDesc>", eachProg, sectionOrder);
                sectionOrder++;
                XmlDocument sectionDescRequestDocument;
                sectionDescRequestDocument = new XmlDocument();
                sectionDescRequestDocument.LoadXml(sectionDecXml);
                XmlElement xmlElementSectionDesc = sectionDescRequestDocument.DocumentElement;
                if (xmlElementSectionDesc != null)
                {
                    // ImportNode copies the element from its temporary document into the logic
                    // document, because a node can only be inserted into the document that owns
                    // it.
                    XmlNode importedSectionDescNode = logicConfMastTask?.OwnerDocument?.ImportNode(xmlElementSectionDesc, true);
                    if (importedSectionDescNode != null)
                    {
                        // The first program goes before the existing first sectionDesc, and
                        // clearing the anchor makes later programs follow tempXmlNode. Example:
                        // existing sections [X, Y] and input [A, B] give [A, B, X, Y].
                        if (xmlNodeFristSectionDesc != null)
                        {
                            tempXmlNode = logicConfMastTask.InsertBefore(importedSectionDescNode, xmlNodeFristSectionDesc);
                            xmlNodeFristSectionDesc = null;
                        }
                        else if (tempXmlNode != null)
                        {
                            tempXmlNode = logicConfMastTask.InsertAfter(importedSectionDescNode, tempXmlNode);
                        }
                        else
                        {
                            // With no existing sectionDesc, the block is appended after any other
                            // children of the task node.
                            tempXmlNode = logicConfMastTask.AppendChild(importedSectionDescNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shifts each sectionDesc SectionOrder by updateCount, for example "3" with updateCount 2
        /// becomes "5". A missing or non-numeric value parses as 0, but only nodes that already
        /// carry the attribute are written, so nodes without it stay unchanged.
        /// </summary>
        private void UpdateSectionOrderOfExistingPrograms(XmlNode logicConfMastTask, int updateCount)
        {
            int count = 0;
            XmlNodeList xmlNodeListSectionDesc = logicConfMastTask?.SelectNodes("sectionDesc");
            if (xmlNodeListSectionDesc == null)
            {
                return;
            }
            while (count < xmlNodeListSectionDesc.Count)
            {
                XmlNode currentNodeSectionDesc = xmlNodeListSectionDesc.Item(count);
                count++;
                string strSectionOrder = currentNodeSectionDesc?.Attributes?.GetNamedItem("SectionOrder")?.Value;
                int nSectionOrder = 0;
                //convert string value to integer
                int.TryParse(strSectionOrder, out nSectionOrder);
                nSectionOrder = nSectionOrder + updateCount;
                if (currentNodeSectionDesc?.Attributes?["SectionOrder"] != null)
                {
                    currentNodeSectionDesc.Attributes["SectionOrder"].Value = nSectionOrder.ToString();
                }
            }
        }

        /// <summary>
        /// Function updates order of existin programs only when extra programs are there.
        /// integration applications can have extra programs as part of application with out any entries in logic file or Event Task section .
        /// Hence ordering needs to be updated based on number of order of extra programs whose order starts from 0
        /// </summary>
        /// <param name="logicConfMastTask"></param>
        private void UpdateSectionOrderDictionaryForExistingPrograms(XmlNode logicConfMastTask)
        {
            // Works in two passes over the same node list: the first builds a name-to-order map,
            // and the second writes the possibly renumbered order back to every node.
            int count = 0;
            int sectionOrderCount = 0;
            XmlNodeList xmlNodeListSectionDesc = logicConfMastTask?.SelectNodes("sectionDesc");
            // sectionOrderCollection is a shared field. It is cleared so that orders from an
            // earlier call cannot leak into this one, and it is left filled for
            // RetrieveCorrectSectionOrderValue to read.
            sectionOrderCollection.Clear();
            if (xmlNodeListSectionDesc == null)
            {
                return;
            }
            while (count < xmlNodeListSectionDesc.Count)
            {
                XmlNode currentNodeSectionDesc = xmlNodeListSectionDesc.Item(count);
                count++;
                string strSectionOrder = currentNodeSectionDesc?.Attributes?.GetNamedItem("SectionOrder")?.Value;
                string strNameAttributeValue = currentNodeSectionDesc?.Attributes?.GetNamedItem("name")?.Value;
                int nSectionOrder = 0;
                //convert string value to integer
                int.TryParse(strSectionOrder, out nSectionOrder);
                // Nodes with an empty or missing name are not mapped. For a repeated name only the
                // first node's order is kept, so later duplicates take that same order in the
                // second pass.
                if (!string.IsNullOrEmpty(strNameAttributeValue) && !sectionOrderCollection.ContainsKey(strNameAttributeValue))
                {
                    sectionOrderCollection.Add(strNameAttributeValue, nSectionOrder);

                }
            }
            sectionOrderCount = 0;
            // Renumbers the map only when a ReadMe_First or General_Global_Errors section exists.
            // Otherwise the second pass rewrites the numbers it read, adding 0 where the attribute
            // was absent.
            SetCorrectSectionOrderValue(sectionOrderCollection);
            count = 0;
            while (count < xmlNodeListSectionDesc.Count)
            {
                XmlNode currentNodeSectionDesc = xmlNodeListSectionDesc.Item(count);
                count++;
                string strSectionOrder = currentNodeSectionDesc?.Attributes?.GetNamedItem("SectionOrder")?.Value;
                string strNameAttributeValue = currentNodeSectionDesc?.Attributes?.GetNamedItem("name")?.Value;
                int nSectionOrder = 0;
                //convert string value to integer
                int.TryParse(strSectionOrder, out nSectionOrder);
                // Nodes with no name are not in the map and keep their parsed order, which is 0
                // when the attribute is missing or not numeric.
                int correctSectionOrder = RetrieveCorrectSectionOrderValue(strNameAttributeValue, nSectionOrder, sectionOrderCount);

                if (currentNodeSectionDesc?.Attributes?["SectionOrder"] != null)
                {
                    currentNodeSectionDesc.Attributes["SectionOrder"].Value = correctSectionOrder.ToString();
                }
                else
                {
                    // A node without SectionOrder gets a new attribute, so after this pass every
                    // sectionDesc in the list carries one.
                    XmlAttribute attrSectionOrder = currentNodeSectionDesc?.OwnerDocument?.CreateAttribute("SectionOrder");
                    if (attrSectionOrder != null)
                    {
                        attrSectionOrder.Value = correctSectionOrder.ToString();
                        currentNodeSectionDesc?.Attributes.SetNamedItem(attrSectionOrder);
                    }
                }
            }
        }

        /// <summary>
        /// Checks if the section name is present in the section order collection, if present, returns its stored order, otherwise the nSectionOrder passed as parameter
        /// </summary>
        /// <param name="strSectionOrderName"></param>
        /// <param name="nSectionOrder"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private int RetrieveCorrectSectionOrderValue(string strSectionOrderName, int nSectionOrder, int count)
        {
            // Falls back to the caller's parsed order when the name is null or absent from
            // sectionOrderCollection.
            int newSectionOrder = nSectionOrder;
            if (strSectionOrderName != null && sectionOrderCollection.ContainsKey(strSectionOrderName))
            {
                newSectionOrder = sectionOrderCollection[strSectionOrderName];
            }
            return newSectionOrder;
        }

        /// <summary>
        /// Renumbers values in place from 0: ReadMe_First first, General_Global_Errors next, then
        /// every other name in the order the dictionary's Keys returns them. Example: keys Main,
        /// ReadMe_First, Alarms with no General_Global_Errors become ReadMe_First 0, Main 1, Alarms
        /// 2. If neither special name is present the map is left unchanged.
        /// </summary>
        private void SetCorrectSectionOrderValue(Dictionary<string, int> sectionOrderCollection)
        {
            if ((sectionOrderCollection.ContainsKey("ReadMe_First"))
                || (sectionOrderCollection.ContainsKey("General_Global_Errors")))
            {
                int numberOfPrograms = sectionOrderCollection.Count;
                int correctSectionOrder = 0;
                int i = 0;
                if (sectionOrderCollection.ContainsKey("ReadMe_First"))
                {
                    sectionOrderCollection["ReadMe_First"] = correctSectionOrder;
                    correctSectionOrder++;
                }

                if (sectionOrderCollection.ContainsKey("General_Global_Errors"))
                {
                    sectionOrderCollection["General_Global_Errors"] = correctSectionOrder;
                    correctSectionOrder++;
                }
                List<string> keys = new List<string>();
                // The keys are copied into a list, so the loop walks that list while it assigns
                // new values through the dictionary indexer.
                keys = sectionOrderCollection.Keys.ToList();
                int totalCount = keys.Count;
                while (i < totalCount)
                {
                    // The special names were already numbered above, so they are skipped here to
                    // avoid giving them a second number.
                    if (keys[i].Equals("General_Global_Errors") || keys[i].Equals("ReadMe_First"))
                    {
                        i++;
                        continue;
                    }
                    sectionOrderCollection[keys[i]] = correctSectionOrder;
                    correctSectionOrder++;
                    i++;
                }
            }
        }

        /// <summary>
        /// Function adds ST programs to target application
        /// </summary>
        /// <param name="programs">list of all ST programs</param>
        private void AddStProgramsToTargetApplication(List<string> programs, EnumConstants.InputOutputType type)
        {
            // An empty list returns at once; a null list throws NullReferenceException here.
            if (programs.Count == 0)
            {
                return;
            }
            // Programs are inserted under the root element of XmlM580AppDocument. If that document
            // is null, refNode is null and every insert is skipped.
            XmlNode refNode = XmlM580AppDocument?.DocumentElement;
            XmlNode tempXmlNode = null;
            XmlNode xmlNodePreviousData = null;
            // The anchor is the first program element anywhere in the document. InsertBefore
            // requires it to be a direct child of the root and throws ArgumentException otherwise.
            XmlNodeList xmlNodeListSelectPropramInTargetApp = XmlM580AppDocument?.SelectNodes("//program");
            if (xmlNodeListSelectPropramInTargetApp != null && xmlNodeListSelectPropramInTargetApp != null && xmlNodeListSelectPropramInTargetApp.Count > 0)
            {
                xmlNodePreviousData = xmlNodeListSelectPropramInTargetApp.Item(0);
            }

            foreach (string strProgram in programs)
            {
                XmlDocument programRequestDocument;
                programRequestDocument = new XmlDocument();
                // Each string must be a complete XML fragment with a single root element, or
                // LoadXml throws XmlException.
                programRequestDocument.LoadXml(strProgram);
                XmlElement programRefDocumentElement = programRequestDocument.DocumentElement;
                if (programRefDocumentElement != null)
                {
                    XmlNode importedProgramNode = refNode?.OwnerDocument?.ImportNode(programRefDocumentElement, true);
                    if (importedProgramNode != null)
                    {
                        // Input programs are appended to the end of the root in list order. Any
                        // other type goes before the existing programs, as in the sectionDesc
                        // insertion above. Example: existing programs [P, Q] and outputs [A, B]
                        // give [A, B, P, Q].
                        if (type.Equals(EnumConstants.InputOutputType.Input))
                        {
                            if (refNode != null)
                            {
                                refNode.AppendChild(importedProgramNode);
                            }
                        }
                        else
                        {
                            if (xmlNodePreviousData != null)
                            {
                                tempXmlNode = refNode?.InsertBefore(importedProgramNode, xmlNodePreviousData);
                                // Clearing the anchor makes each later program go after the one
                                // just inserted.
                                xmlNodePreviousData = null;
                            }
                            else if (tempXmlNode != null)
                            {
                                tempXmlNode = refNode?.InsertAfter(importedProgramNode, tempXmlNode);
                            }
                            else
                            {
                                // When the document has no program element yet, the first program
                                // is appended and later ones follow it.
                                tempXmlNode = refNode?.AppendChild(importedProgramNode);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// update the General, Program and Overlapping Address
        /// Settings
        /// </summary>
        /// <param name="xmlM580AppDocument">xmlM580AppDocument</param>
        private void UpdateSettings(XmlDocument xmlM580AppDocument)
        {
             // Five settings are written in this fixed order. Each helper finds its entry by the
             // ident attribute of an entryvalue under a settings element.
             SetEnhancedMode(xmlM580AppDocument);
             UpdateGeneralProjectSettings(xmlM580AppDocument);
             UpdateProgramProjectSettings(xmlM580AppDocument);
             UpdateOverlappingAddressSetting(xmlM580AppDocument);
             UpdateLanguageSettings(xmlM580AppDocument);
        }

        private void UpdateLanguageSettings(XmlDocument xmlM580AppDocument)
        {
            Set984Settings(xmlM580AppDocument);
        }

        /// <summary>
        /// Only the five listed CPU type strings, compared with ordinal string equality, get
        /// unity.with984 set to 1. Any other value of selectedCpuType leaves the document unchanged
        /// and logs nothing.
        /// </summary>
        private void Set984Settings(XmlDocument xmlM580AppDocument)
        {
              if( selectedCpuType == "BME P58 4040" ||
                 selectedCpuType == "BME P58 5040" ||
                 selectedCpuType == "BME P58 6040" ||

                 selectedCpuType == "BME H58 4040" ||
                 selectedCpuType == "BME H58 6040" )
            {
                string xpath = @"//settings/entryvalue[@ident=""unity.with984""]";

                XmlNode xmlNode = xmlM580AppDocument?.SelectSingleNode(xpath);

                // Unlike UpdateM580RecommendedProjectSettings, a missing entry or value attribute
                // is not created. The method logs an error and leaves the document as it was.
                if ((xmlNode != null) && (xmlNode.Attributes != null))
                {
                    if (xmlNode.Attributes["value"] != null)
                    {
                        xmlNode.Attributes["value"].Value = "1";
                        return;
                    }
                }
                LogManager.WriteExceptionLog("Error : Unable to set the unity.with984 field to 1 for the CPU" + selectedCpuType);
            }
        }

        /// <summary>
        /// update program Project Settings
        /// </summary>
        /// <param name="xmlM580AppDocument"></param>
        private void UpdateProgramProjectSettings(XmlDocument xmlM580AppDocument)
        {
            UpdateM580RecommendedProjectSettings(xmlM580AppDocument, "emptyParam", "1");
        }

        /// <summary>
        /// update General Project Settings
        /// </summary>
        /// <param name="xmlM580AppDocument"></param>
        private void UpdateGeneralProjectSettings(XmlDocument xmlM580AppDocument)
        {
            UpdateM580RecommendedProjectSettings(xmlM580AppDocument, "paramNotAssign", "0");
        }

        private void SetEnhancedMode(XmlDocument xmlM580AppDocument)
        {
        
            UpdateM580RecommendedProjectSettings(xmlM580AppDocument, "IOScanningMode", "1");
        }

        /// <summary>
        /// Sets the settings entry whose ident is "unity." followed by key to value, or creates
        /// that entry when it is absent. Example: key IOScanningMode with value 1 looks for ident
        /// unity.IOScanningMode; if none exists, it appends an entryvalue element with that ident
        /// and value 1 to the first settings element.
        /// </summary>
        private void UpdateM580RecommendedProjectSettings (XmlDocument xmlM580AppDocument, string key, string value)
        {
            // The lookup xpath and the new element use the same unity. prefix, so an entry created
            // here is found by the lookup on a later call.
            string xpath = @"//settings/entryvalue[@ident=""unity.{0}""]";

            xpath = string.Format(xpath, key);

            XmlNode xmlNode = xmlM580AppDocument?.SelectSingleNode(xpath);

            if ((xmlNode != null) && (xmlNode.Attributes != null))
            {
                xmlNode.Attributes["value"].Value = value;
            }
            else
            {
                XmlNode xmlNodeSettings = xmlM580AppDocument?.SelectSingleNode(@"//settings");

                XmlDocument xmlDocumentEntryValue = new XmlDocument();

                string strEntryValue = @"<entryvalue ident=""unity.{0}"" value=""{1}""></entryvalue>";

                strEntryValue = string.Format(strEntryValue, key, value);

                xmlDocumentEntryValue.LoadXml(strEntryValue);

                // Without a settings element nothing is added and no error is reported.
                if (xmlDocumentEntryValue.DocumentElement == null || xmlNodeSettings == null)
                {
                    return;
                }

                // The node is imported through the XmlM580AppDocument property but appended under
                // a node of the parameter document. Both must therefore be the same document for
                // AppendChild to accept it.
                XmlNode xmlNodeEntryValue = XmlM580AppDocument.ImportNode(xmlDocumentEntryValue.DocumentElement, true);
                xmlNodeSettings.AppendChild(xmlNodeEntryValue);
            }
        }

        /// <summary>
        /// Updates the overlapping Address
        /// with in the M580 device
        /// </summary>
        /// <param name="xmlM580AppDocument">xmlM580AppDocument</param>
        private void UpdateOverlappingAddressSetting(XmlDocument xmlM580AppDocument)
        {
            // Only an existing unity.overlOfAdd entry is set to 0; no entry is created when it is
            // missing.
            string defaultValue = "0";

            XmlNode xmlNodeUnityOverlOfAdd = xmlM580AppDocument?.SelectSingleNode(@"//settings/entryvalue[@ident=""unity.overlOfAdd""]");

            if ((xmlNodeUnityOverlOfAdd != null) && (xmlNodeUnityOverlOfAdd.Attributes != null))
            {
                xmlNodeUnityOverlOfAdd.Attributes["value"].Value = defaultValue;
            }
        }

        /// <summary>
        /// Function that updates the Quantum IO modules/Remote/Distributed module configuration.
        /// </summary>
        /// <param name="xmlSelectedAppDocument">Complete dom of ultimate Target/Result App</param>
        /// <param name="legacyDropsToX80DropsDetail">Details of the Quantum drops of the EIO, RIO and DIO buses converted to X80</param>
        private void CopyQuantumHwConfiguration(XmlDocument xmlSelectedAppDocument, LegacyToX80ConversionDetails legacyDropsToX80DropsDetail)
        {
            // Any failure is logged and rethrown as SOCConveterException carrying only the
            // original message, so callers see a single exception type.
            try
            {
                //EIO quantum drops - Converted and not converted
                IList<XmlNode> eioQtmDropNodes = legacyDropsToX80DropsDetail.EioDetails.EioQuantumToEioX80DropNodes;
                IList<String> eioQtmDropNumbers = legacyDropsToX80DropsDetail.EioDetails.EioQuantumDropNumbersConvertedToX80;

                //RIO quantum drops - converted only
                IList<XmlNode> rioQtmDropNodes = legacyDropsToX80DropsDetail.RioDetails.RioQuantumToEioX80DropNodes;
                // The drop lists are stored on QuantumHardwareConfiguration.
                // FindRioBusAdditionRequiredOrNot and the count checks below read them from there.
                QuantumHardwareConfiguration.RioQuantumDropConvertedToX80NumbersList = legacyDropsToX80DropsDetail.RioDetails.RioQuantumDropNumbersConvertedToX80;

                //DIO quantum drops - converted only
                IList<XmlNode> dioQuantumDrops = GetX80NodesOfDioQuantumForAllDioBus(legacyDropsToX80DropsDetail.DioDetails);

                //Sets IsM580 flag - To verify the source project family
                QuantumHardwareConfiguration.isM580Flag = StringUtility.IsEqual(_unityModel.GetProjectFamily(), "M580");
                // This branch refreshes the selected drop lists and lets
                // FindRioBusAdditionRequiredOrNot prune the RIO bus in xmlSelectedAppDocument.
                // That can flip _isRioBusPresent to false and _isErioBusPresent to true before the
                // branch choice below.
                if ( _SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.None)
                {
                    // Updates local rack, RIO bus moved to EIO, and all DIO bus EIO Quantum drop numbers
                    QuantumHardwareConfiguration.SelectedRioDropNumbersList = legacyDropsToX80DropsDetail.RioDetails.RioQtmDropNumbersMovedToEioQuantum;
                    QuantumHardwareConfiguration.SelectedDioDropNumbersList = GetAllDioBusSelectedDrops(legacyDropsToX80DropsDetail.DioDetails);
                    FindRioBusAdditionRequiredOrNot(xmlSelectedAppDocument);
                }

                // There are three outcomes. With the RIO bus present and I/O in the local rack, an
                // EIO request and then a RIO request are sent. With the RIO bus present and no
                // local I/O, each request is sent only when its own condition holds. With no RIO
                // bus, one EIO request is sent if an ERIO or DIO bus or local I/O exists, and
                // otherwise nothing is sent.
                if (_isRioBusPresent)
                {   
                    //condition when any Io Modules are there in Quantum. 
                    if (QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack)
                    {   
                        // EIO Request
                        QuantumHardwareConfiguration.CreateRequestZipFileForEioDrops(xmlSelectedAppDocument, _isRioBusPresent, eioQtmDropNodes, eioQtmDropNumbers, rioQtmDropNodes, dioQuantumDrops);
                        // The proxy receives request.zip inside Constants.RequestFileEioPath after
                        // the zip-building call above. In every branch the EIO request goes before
                        // the RIO request.
                        string requestFilePathEio = Path.Combine(Constants.RequestFileEioPath, "request.zip");
                        LogManager.WriteMessage("EIO Bus Import Request started");
                        pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathEio, currentPerc, "EIOBusImportRequestStart");
                        SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "EIOBusImportRequestComplete");
                        LogManager.WriteMessage("EIO Bus Import Request Completed");
                        
                        // RIO Request/ DIO Request
                        QuantumHardwareConfiguration.CreateRequestZipFileForRioDrops(xmlSelectedAppDocument);
                        string requestFilePathRio = Path.Combine(Constants.RequestFileRioPath, "request.zip");
                        LogManager.WriteMessage("RIO Bus Import Request started");
                        pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathRio, currentPerc, "RIOBusImportRequestStart");
                        SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "RIOBusImportRequestComplete");
                        LogManager.WriteMessage("RIO Bus Import Request Completed");
                    }
                    else
                    {
                        // The EIO request is skipped only when there is no ERIO bus and all four
                        // drop collections are empty.
                        if (_isErioBusPresent ||
                            (QuantumHardwareConfiguration.SelectedRioDropNumbersList.Count > 0) ||
                            (QuantumHardwareConfiguration.SelectedDioDropNumbersList.Count > 0) ||
                            (QuantumHardwareConfiguration.RioQuantumDropConvertedToX80NumbersList.Count > 0) ||
                            (dioQuantumDrops.Count > 0))
                        {
                            QuantumHardwareConfiguration.CreateRequestZipFileForEioDrops(xmlSelectedAppDocument, _isRioBusPresent, eioQtmDropNodes, eioQtmDropNumbers, rioQtmDropNodes, dioQuantumDrops);
                            string requestFilePathEio = Path.Combine(Constants.RequestFileEioPath, "request.zip");
                            LogManager.WriteMessage("EIO Bus Import Request started");
                            pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathEio, currentPerc, "EIOBusImportRequestStart");
                            SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "EIOBusImportRequestComplete");
                            LogManager.WriteMessage("EIO Bus Import Request Completed");
                        }
                        // Here the boolean result of CreateRequestZipFileForRioDrops decides
                        // whether a RIO request is sent. The branch above ignores that result and
                        // always sends.
                        if (QuantumHardwareConfiguration.CreateRequestZipFileForRioDrops(xmlSelectedAppDocument))
                        {
                            string requestFilePathRio = Path.Combine(Constants.RequestFileRioPath, "request.zip");
                            LogManager.WriteMessage("RIO Bus Import Request started");
                            pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathRio, currentPerc, "RIOBusImportRequestStart");
                            SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "RIOBusImportRequestComplete");
                            LogManager.WriteMessage("RIO Bus Import Request Completed");
                        }
                    }  
                }
                else if(_isErioBusPresent ||
                    _isDioBusPresent ||
                    QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack)
                {
                    QuantumHardwareConfiguration.CreateRequestZipFileForEioDrops(xmlSelectedAppDocument, _isRioBusPresent, eioQtmDropNodes, eioQtmDropNumbers, rioQtmDropNodes, dioQuantumDrops);
                    string requestFilePathEio = Path.Combine(Constants.RequestFileEioPath, "request.zip");
                    LogManager.WriteMessage("EIO Bus Import Request statred");
                    pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathEio, currentPerc, "EIOBusImportRequestStart");
                    SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "EIOBusImportRequestComplete");
                    LogManager.WriteMessage("EIO Bus Import Request Completed");
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "CopyQuantumHwConfiguration", exception);
                throw new SOCConveterException(exception.Message);
            }
        }

        /// <summary>
        /// Maps each DIO bus number to its drops moved to EIO. Buses with no such drops are left
        /// out, so an empty input gives an empty map. A repeated DioBusNumber makes Dictionary.Add
        /// throw ArgumentException, which CopyQuantumHwConfiguration rethrows as
        /// SOCConveterException.
        /// </summary>
        private Dictionary<ushort, IList<string>> GetAllDioBusSelectedDrops(List<DioDetails> dioDetails)
        {
            Dictionary<ushort, IList<string>> dioQtmDropsMovedToEioQuantumDictionary = new Dictionary<ushort, IList<string>>();
            foreach (DioDetails eachDioDetail in dioDetails)
            {
                if (eachDioDetail.DioQtmDropNumbersMovedToEioQuantum.Count > 0)
                {
                    // The list object from eachDioDetail is stored as the value itself.
                    dioQtmDropsMovedToEioQuantumDictionary.Add(eachDioDetail.DioBusNumber, eachDioDetail.DioQtmDropNumbersMovedToEioQuantum);
                }
            }
            return dioQtmDropsMovedToEioQuantumDictionary;
        }

        /// <summary>
        /// Concatenates the converted drop nodes of every DIO bus, in bus order, into one new list.
        /// For example, buses holding 2 and 3 nodes give a list of 5.
        /// </summary>
        private IList<XmlNode> GetX80NodesOfDioQuantumForAllDioBus(List<DioDetails> dioDetails)
        {
            List<XmlNode> dioQuantumToEioX80DropNodesList = new List<XmlNode>();
            foreach (DioDetails eachDioDetail in dioDetails)
            {
                dioQuantumToEioX80DropNodesList.AddRange(eachDioDetail.DioQuantumToEioX80DropNodes);
            }
            return dioQuantumToEioX80DropNodesList;
        }

        /// <summary>
        /// Removes, from the first matching bus only, each dropQuantum whose dropNumber appears in
        /// SelectedRioDropNumbersList or RioQuantumDropConvertedToX80NumbersList. If that leaves
        /// the bus with no drops, the RIO bus is treated as absent and an ERIO bus as present.
        /// </summary>
        private void FindRioBusAdditionRequiredOrNot(XmlDocument xmlSelectedAppDocument)
        {
            string xpathbusQuantumForX80 = "//busQuantum[@busType='RIO bus']";
            // _isM580AsInput picks which of the two busType values the xpath matches.
            if (_isM580AsInput)
            {
                //Older TOM is used to detect old M580 inputs, with TOM 1.1 need to use new busType value
                xpathbusQuantumForX80 = "//busQuantum[@busType='RIOMx80 bus']";
            }
            // With a null document or no matching bus, nothing is removed and the flags stay
            // unchanged.
            XmlNodeList busQuntumForX80 = xmlSelectedAppDocument?.SelectNodes(xpathbusQuantumForX80);

            if (busQuntumForX80 != null && busQuntumForX80.Count > 0)
            {
                // Only direct dropQuantum children of the first matching bus are considered.
                XmlNodeList drops = busQuntumForX80[0].SelectNodes("./dropQuantum");
                if (drops != null)
                {
                    foreach (XmlNode dropQuntum in drops)
                    {
                        foreach (String selectedDrop in QuantumHardwareConfiguration.SelectedRioDropNumbersList)
                        {
                            if (dropQuntum.Attributes != null && dropQuntum.Attributes["dropNumber"].Value == selectedDrop)
                            {
                                // Once a node is removed its ParentNode is null, so a second
                                // matching number in either list changes nothing further.
                                dropQuntum.ParentNode?.RemoveChild(dropQuntum);
                            }
                        }
                        foreach (String qtmDropConvertedToX80 in QuantumHardwareConfiguration.RioQuantumDropConvertedToX80NumbersList)
                        {
                            if (dropQuntum.Attributes != null && dropQuntum.Attributes["dropNumber"].Value == qtmDropConvertedToX80)
                            {
                                dropQuntum.ParentNode?.RemoveChild(dropQuntum);
                            }
                        }
                    }
                }
                // The drops are selected again so the count reflects the removals. A bus that had
                // no drops to begin with also reaches count 0 here and flips the flags.
                drops = busQuntumForX80[0].SelectNodes("./dropQuantum");
                if (drops != null && drops.Count <= 0)
                {
                    _isRioBusPresent = false;
                    _isErioBusPresent = true;
                }
            }
        }
        /// <summary>
        /// Decides the EIO bus number. A value of 2 means no move. A value of 0 becomes 3 with a
        /// move request when RioBusNumber is 2, or becomes 2 with no request otherwise. Any other
        /// number is sent unchanged in a move request. Example: ErioBusNumber 0 and RioBusNumber 2
        /// send a request for bus 3.
        /// </summary>
        private void MoveEioBusRequest()
        {
            if (QuantumHardwareConfiguration.ErioBusNumber != 2)
            {
                if (QuantumHardwareConfiguration.ErioBusNumber == 0)
                {
                    if (QuantumHardwareConfiguration.RioBusNumber == 2)
                    {
                        QuantumHardwareConfiguration.ErioBusNumber = 3;
                        // The zip is built for the number just assigned, then its request.zip path
                        // under Constants.RequestFileMoveEioBusPath is passed to the proxy.
                        QuantumHardwareConfiguration.CreateRequestZipFileForMoveEioBus(QuantumHardwareConfiguration.ErioBusNumber.ToString());
                        string requestFilePathEio = Path.Combine(Constants.RequestFileMoveEioBusPath, "request.zip");
                        LogManager.WriteMessage("Move Eio Bus Request Started");
                        pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathEio, currentPerc, "MoveEioBusRequestStart");
                        SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "MoveEioBusRequestComplete");
                        LogManager.WriteMessage("Move Eio Bus Request completed");
                    }
                    else
                    {
                        QuantumHardwareConfiguration.ErioBusNumber = 2;
                    }
                }
                else
                {
                    QuantumHardwareConfiguration.CreateRequestZipFileForMoveEioBus(QuantumHardwareConfiguration.ErioBusNumber.ToString());
                    string requestFilePathEio = Path.Combine(Constants.RequestFileMoveEioBusPath, "request.zip");
                    LogManager.WriteMessage("Move Eio Bus Request started");
                    pServerProxyManager.PServerConfigurationProxy.Request(requestFilePathEio, currentPerc, "MoveEioBusRequestStart");
                    SOCUtility.ProgressUpdateHandler.RaiseProgressEventWrapper(currentPerc, "HwMigration", "MoveEioBusRequestComplete");
                    LogManager.WriteMessage("Move Eio Bus Request completed");
                }
            }
        }

        /// <summary>
        /// Function that updates the premium IO modules configuration.
        /// </summary>
        /// <param name="xmlSelectedApplicationDocument">M580 Serial Source project Dom</param>
        /// <param name="xmlConvertedApplicationDocument">Converted project Dom</param>
        private void CopyPremiumHwConfiguration(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            //Method retrieves valid Premium modules from base rack
            XmlNodeList rackNodes = xmlSelectedApplicationDocument.GetElementsByTagName("rackATS");
            // The Convert flag removes unsupported modules without recording error text. It also
            // adds per-rack entries with empty lists to the shared dictionaries for rack numbers
            // not yet present. The first rackATS element is not returned, so this method never
            // copies it.
            List<XmlNode> finalRacks = RemoveUnsupportedPremiumModules(rackNodes, "Convert");

            // Method gets the list of Non-empty Premium Racks
            List<int> listPremiumRacks = HwIoModulesMappingManager.GetPremiumRetentionRackNumbers();
            // BenefitEstimation receives the result of a separate call to the same method.
            BenefitEstimation.HwConfigRackListPremiumRetention = HwIoModulesMappingManager.GetPremiumRetentionRackNumbers();

            // Clear the required list used only for analysis case
            if (_SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.None)
            {
                // These shared lists are cleared so that only the retained racks handled below add
                // entries to them.
                _unsupportedPremiumModuleListDetailForConvError.Clear();
                _unsupportedPremiumModuleTuples.Clear();
            }

            foreach (XmlNode rackNode in finalRacks)
            {
                // Returns the final rack node with a unreferences invalid premium modules
                XmlNode finalRackNode = rackNode;

                // Identifies the relevant position of premium rack
                int costomerRakNumber;
                // A missing or non-numeric position leaves the number at 0, which is also the key
                // RemoveUnsupportedPremiumModules used for such a rack.
                int.TryParse(finalRackNode?.SelectSingleNode("./equipInfo")?.Attributes["position"]?.Value, out costomerRakNumber);

                // Analysis case
                if (_SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.None)
                {
                    // If premium retention is not enabled, skip supported & unsupported premium modules in that rack. So, not need to converted anything. Just copies to final xml document
                    if (!listPremiumRacks.Contains(costomerRakNumber))
                    {
                        // The continue also skips the import below, so a rack outside the
                        // retention list is not added to the converted document.
                        continue;
                    }

                    // Add the convErrorList, supported and unsupported tuple to right list
                    foreach (string convErrorString in convErrorListDictionary[costomerRakNumber])
                    {
                        // The indexers need an entry for costomerRakNumber.
                        // RemoveUnsupportedPremiumModules adds one for each rack it returns unless
                        // the key already existed, in which case the older lists are used.
                        _unityModel.HwMigrationReportRepository.HwMigrationConvError.Add(convErrorString);
                    }
                    foreach (Tuple<string, string, string> moduleTuple in unsupportedPremiumModuleTuplesDictionary[costomerRakNumber])
                    {
                        _unsupportedPremiumModuleTuples.Add(moduleTuple);
                    }
                }

                // Applies Xslt transforms for all the valid premium modules, adds 'assignToCpu' attribute, 'Ethernet Port' support
                if (!_isM580AsInputWithOnlyPremium)
                {
                    // When _isM580AsInputWithOnlyPremium is set, the rack is imported filtered but
                    // untransformed.
                    finalRackNode = PremiumHardwareConfiguration.PremiumHardwareConfigurationXsltTransform(finalRackNode);
                }

                // Import twisted target premium rack node to production configuration
                XmlNode impPremiumRackNode = xmlConvertedApplicationDocument.ImportNode(finalRackNode, true);
                // If the busATS path does not exist, the null-conditional call skips AppendChild
                // and the imported rack is not attached anywhere.
                xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile/IOConf/PLC/configATS/busATS")?.AppendChild(impPremiumRackNode);
            }
        }

        /// <summary>
        /// Function that verifies the premium part-number in source config against available target premium part numbers
        /// </summary>
        /// <param name="rackNodes">Input M580 racks</param>
        /// <param name="flag">Convert or Analyze</param>
        /// <returns></returns>
        private List<XmlNode> RemoveUnsupportedPremiumModules(XmlNodeList rackNodes, string flag)
        {
            // Returns the racks from index 1 onward, each with its unsupported moduleATS children
            // removed in place, so the source document itself is modified. Index 0 is neither
            // checked nor returned.
            List<XmlNode> validRacksList = new List<XmlNode>();

            int rackCount = rackNodes.Count;
            for (int j = 1; j < rackCount; j++)
            {
                // gets the irrelavant modes-slot details 
                int rackNumber;
                // A missing position parses as 0, so several such racks share key 0 and only the
                // first one's lists are stored.
                int.TryParse(rackNodes[j]?.SelectSingleNode("./equipInfo")?.Attributes["position"]?.Value, out rackNumber);
                List<string> convErrorList = new List<string>();
                List<Tuple<string, string, string>> moduleTuples = new List<Tuple<string, string, string>>();

                // Verifies the part number
                XmlNodeList moduleNodes = rackNodes[j].SelectNodes("./moduleATS");
                if (moduleNodes != null)
                {
                    foreach (XmlNode moduleNode in moduleNodes)
                    {
                        XmlNode partItemNode = moduleNode.SelectSingleNode("./partItem");
                        if (partItemNode?.Attributes != null)
                        {
                            string partnumber = partItemNode?.Attributes["partNumber"]?.Value;

                            // Only modules that fail CheckForPremiumPartNumber are reported and
                            // removed. Modules without a partItem element or attributes stay in
                            // the rack.
                            if (!CheckForPremiumPartNumber(partnumber))
                            {
                                string[] location = null;
                                XmlNode locationNode = moduleNode.SelectSingleNode("./equipInfo");
                                if (locationNode?.Attributes != null)
                                {
                                    // The third backslash-separated part of topoAddress is split
                                    // on dots into rack and slot; for example, a third part of 2.4
                                    // gives rack 2 and slot 4. A topoAddress with fewer than three
                                    // parts makes the [2] index throw IndexOutOfRangeException.
                                    location = locationNode?.Attributes["topoAddress"]?.Value.Split('\\')[2].Split('.');
                                }
                                // Only the Analyze flag records messages and tuples. Both go to
                                // the shared lists and to this rack's own lists, which are stored
                                // by rack number below.
                                if (location != null && flag == "Analyze")
                                {
                                    // This to overide the part number of advance module in messages
                                    if (partnumber == "TSXCSY164Advanced")
                                    {
                                        // The part number gains a space only for the message text;
                                        // the removal below does not depend on it.
                                        partnumber = "TSXCSY164 Advanced";
                                    }
                                    // The resource text is formatted with the part number, rack
                                    // and slot, in that order.
                                    string convErrorString = string.Format(SOCResources.Resources.ResourceLoader.GetResource("InvalidPremiumModuleInAnalysis") as string, partnumber, location[0], location[1]);
                                    _unsupportedPremiumModuleListDetail.Add(convErrorString);

                                    // For Analysis report, using same errorString with different (source rack) locations used for corr errors.
                                    string convErrorStr = "\n{convError('Invalid Premium module reference " + partnumber + " in source configuration: rack " + location[0] + ", slot " + location[1] + "; Check module mapping and make required adaptations in M580 project (e.g.variable list, logic...)');}";
                                    _unsupportedPremiumModuleListDetailForConvError.Add(convErrorStr);
                                    convErrorList.Add(convErrorStr);
                                    _unsupportedPremiumModuleTuples.Add(new Tuple<string, string, string>(partnumber, location[0], location[1]));
                                    moduleTuples.Add(new Tuple<string, string, string>(partnumber, location[0], location[1]));
                                }

                                // Remove the invalid module reference
                                moduleNode.ParentNode?.RemoveChild(moduleNode);
                            }
                        }
                    }
                }
                
                // Entries are added only for rack numbers not yet present, so lists from an
                // earlier call for the same number are kept. With the Convert flag the stored
                // lists are empty.
                if (!convErrorListDictionary.ContainsKey(rackNumber))
                {
                    convErrorListDictionary.Add(rackNumber, convErrorList);
                }
                if (!unsupportedPremiumModuleTuplesDictionary.ContainsKey(rackNumber))
                {
                    unsupportedPremiumModuleTuplesDictionary.Add(rackNumber, moduleTuples);
                }
                // A rack is returned even when every module in it was removed.
                validRacksList.Add(rackNodes[j]);
            }
            return validRacksList;
        }

        /// <summary>
        /// Identifies the remote IO modules in the source premium rack
        /// </summary>
        /// <param name="rackNode"></param>
        /// <returns></returns>
        private List<XmlNode> CheckIOModulesInPremiumBaseRack(XmlNode rackNode)
        {
            // A module counts as I/O when its part number contains none of these strings anywhere
            // as a substring. One entry therefore also excludes any longer part number that
            // contains it.
            string[] commonInValidPremiumRefString = { "TSXP57", "TSXH57", "TSXPCI57", "TSXESY007", "TSXETC100", "TSXETC101", "TSXETC101.2", "TSXETY110", "TSXETY120", "TSXETY4103", "TSXETY5103",
                "TSXWMY100","TSXIBY100","TSXPBY100", "TSXSAY100", "TSXSAY1000", "TSXSCY11601", "TSXSCY21601", "TSXETYPORT" };

            List<XmlNode> IOModulesXMLNodes = new List<XmlNode>();

            XmlNodeList moduleNodes = rackNode.SelectNodes("./moduleATS");

            if (moduleNodes != null)
            {
                foreach (XmlNode moduleNode in moduleNodes)
                {
                    XmlNode partItemNode = moduleNode.SelectSingleNode("./partItem");
                    // Modules lacking a partItem element or attributes are excluded. A partItem
                    // without a partNumber attribute gives null, matches nothing and is included.
                    if (partItemNode?.Attributes != null)
                    {
                        string partnumber = partItemNode?.Attributes["partNumber"]?.Value;

                        bool found = false;

                        foreach (string commonPremiumIds in commonInValidPremiumRefString)
                        {
                            if (partnumber != null && partnumber.Contains(commonPremiumIds))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            IOModulesXMLNodes.Add(moduleNode);
                        }
                    }
                }
            }
            return IOModulesXMLNodes;
        }

        /// <summary>
        /// Identifies the Remote IO modules in the source quatum rack
        /// </summary>
        private List<XmlNode> CheckIOModulesInQuatumBaseRack(XmlNodeList nodeList)
        {
            // The same substring rule applies as in the rack version: any part number containing
            // one of these entries is excluded.
            string[] commonRemoteModulesPartnamber = { "140CPU", "140CRP", "140EIA", "140NOC", "140NOE",
                "140NOG", "140NOM", "140NWM","GENNOM", "PTQPDP","140NRP",
                "140MSB10100","140MSC10100","141MMS42501","141MMS53502"};
            List<XmlNode> IOModulesXMLNodes = new List<XmlNode>();

            // A null node list yields an empty list.
            if (nodeList != null)
            {
                foreach (XmlNode eachNode in nodeList)
                {
                    XmlNode partItemNode = eachNode.SelectSingleNode("./partItem");
                    if (partItemNode?.Attributes != null)
                    {
                        string partnumber = partItemNode?.Attributes["partNumber"]?.Value;

                        bool found = false;

                        foreach (string commonRemoteIds in commonRemoteModulesPartnamber)
                        {
                            if (partnumber != null && partnumber.Contains(commonRemoteIds))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            IOModulesXMLNodes.Add(eachNode);
                        }
                    }
                }
            }
            return IOModulesXMLNodes;
        }
    }
}
