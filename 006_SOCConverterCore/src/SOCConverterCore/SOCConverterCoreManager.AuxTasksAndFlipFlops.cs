/*
 * Post-processes a converted application and its hardware data as part of SOCConverterCoreManager.
 * It sorts Quantum rack modules, forcing their task code to "4", and checks part numbers against
 * the hardware mapping file. It prunes or corrects variables in the dataBlock, folds AUX2 and AUX3
 * sections into MAST, and adds generated flip-flop sections with their descriptors. It also
 * rewrites PLC memory sizes, rebuilds the Unity model from a file and builds the conversion
 * report. Most methods edit an XmlDocument in place. MoveAux2Aux3TaskToMast and UpdateUnityMode
 * work on a file path instead, so file edits reach the model only if they are saved before
 * UpdateUnityMode reads the file.
 */
namespace SOCConverterCore
{
    #region Using directives...

    using SOCInterfaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Text;
    using System.Xml;
    using SOCResources.Resources;
    using SOCUtility;
    using SOCUtility.Common;
    using SOCUtility.Constants;
    using SOCUtility.Statistics;
    #endregion

    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        #region Public Methods

        /// <summary>
        /// Find all IO modules other than(CPU,CRP,NRP,NOM,NWM,NOE,NOC & NOG and,NWM,GENNOM, ETC) in Quantum Base Rack.
        /// </summary>
        /// <param name="nodeList"></param>
        /// <returns></returns>
        private List<XmlNode> FindAllIOModulesInQuatumBaseRack(XmlNodeList nodeList)
        {
            // Part-number fragments that mark a rack node as not an IO module. They are matched as
            // substrings, so any part number containing "140CPU" is excluded.
            string[] Arrmodules; 
            // With a RIO bus present, the two 140NRP entries are left out of the list, so those
            // modules pass through as IO modules and are returned.
            if (_isRioBusPresent)
            {
                Arrmodules = new[] { "140CPU", "140CRP", "140EIA", "140NOC", "140NOE", "140NOG", "140NOM", "140NWM",
                "GENNOM", "PTQPDP", "140MSB10100", "140MSC10100", "141MMS42501", "141MMS53502", "140HLI34000", "140DCF07700", "140XCP90000" };
            }
            else
            {
                Arrmodules = new[] { "140CPU", "140CRP", "140EIA", "140NOC", "140NOE", "140NOG", "140NOM", "140NWM",
                "GENNOM", "PTQPDP", "140NRP95400","140NRP95401C", "140MSB10100", "140MSC10100", "141MMS42501", "141MMS53502", "140HLI34000", "140DCF07700", "140XCP90000" };
            }
            // Stays empty when nodeList is null. Nodes without a partItem element, or with a
            // partItem that has no attributes, are never added.
            List<XmlNode> clientModules = new List<XmlNode>();
            if (nodeList != null)
            {
                foreach (XmlNode rackNode in nodeList)
                {
                    // The partNumber attribute of the partItem child decides exclusion. A node
                    // whose partItem lacks that attribute has a null partNumber, matches nothing
                    // and is kept.
                    var partNumberNode = rackNode.SelectSingleNode("./partItem");
                    var valid = false;
                    if (partNumberNode?.Attributes != null)
                    {
                        var partNumber = partNumberNode?.Attributes["partNumber"]?.Value;

                        // Stops at the first fragment found anywhere in the part number, so the
                        // order of entries does not affect the result.
                        foreach (var module in Arrmodules)
                        {
                            if (null != partNumber && partNumber.Contains(module))
                            {
                                valid = true;
                                break;
                            }
                        }

                        if (!valid)
                        {
                            var moduleInfo = rackNode.SelectSingleNode("./moduleInfo");
                            if (moduleInfo?.Attributes != null)
                            {
                                // Any module whose quantumTask is not "4" is reported and then
                                // switched to "4". When the attribute is missing, Value is null,
                                // which also differs from "4", so the report still runs with the
                                // label "MAST".
                                if (moduleInfo?.Attributes["quantumTask"]?.Value != "4")
                                {
                                    XmlNode equipInfo;
                                    String[] Architectureslot = null;
                                    if ((equipInfo = rackNode.SelectSingleNode("./equipInfo")) != null && equipInfo?.Attributes != null)
                                    {
                                        // Takes the third backslash-separated segment of
                                        // topoAddress and splits it on dots. For a topoAddress of
                                        // "a\b\1.3" this yields ["1","3"], and the first two
                                        // pieces fill the last two placeholders of the message.
                                        Architectureslot =  equipInfo?.Attributes["topoAddress"]?.Value.Split('\\')[2].Split('.');
                                    }
                                    // Converts the task code held before the rewrite below into a
                                    // label for the message.
                                    string TaskDetail = FindAssignedTaskDetail(moduleInfo
                                        ?.Attributes["quantumTask"]?.Value);
                                    var partItemNode = rackNode.SelectSingleNode("./partItem");
                                    if (partItemNode?.Attributes != null)
                                    {
                                        string ModuleName = partItemNode?.Attributes["partNumber"]?.Value;
                                        if (Architectureslot != null)
                                        {
                                            // The message is only recorded when an equipInfo
                                            // element with attributes exists. Without it, the task
                                            // is still changed to "4" but no entry reaches
                                            // _dddtInstanceDetails.
                                            string messageInfo = String.Format(ResourceLoader.GetResource("SwitchingAllocatedTask") as string, ModuleName, TaskDetail, Architectureslot[0], Architectureslot[1]);
                                            _dddtInstanceDetails.Add(messageInfo);
                                        }
                                    }
                                    if (moduleInfo.Attributes["quantumTask"] != null)
                                    {
                                        // Runs after the message is built, so the report shows the
                                        // task the module had before. The null check skips nodes
                                        // without a quantumTask attribute.
                                        moduleInfo.Attributes["quantumTask"].Value = "4";
                                    }
                                }
                            }
                            // Added whether or not its task was changed, as long as no exclusion
                            // fragment matched.
                            clientModules.Add(rackNode);
                        }
                    }
                }
            }
            return clientModules;
        }
        
        [ExcludeFromCodeCoverage]
        private string FindAssignedTaskDetail(string value)
        {
            // Maps quantumTask codes to task labels, e.g. "5" gives "AUX0" and "8" gives "AUX3".
            // Every other value, including "4" and null, falls to "MAST".
            switch(value)
            {
                case "3":
                    return "FAST";
                case "5":
                    return "AUX0";
                case "6":
                    return "AUX1";
                case "7":
                    return "AUX2";
                case "8":
                    return "AUX3";
                default:
                    return "MAST";
            }
        }

        /// <summary>
        /// Determines whether premium modules are supported or not.
        /// </summary>
        /// <param name="partNumber"></param>
        /// <returns></returns>
        private bool CheckForPremiumPartNumber(string partNumber)
        {
            // Starts false, so a missing PremiumIO node or SupportedModules attribute makes the
            // part unsupported.
            bool isReplaceable = false;
            XmlDocument hwMappingDoc = new XmlDocument();
            // The mapping file is read from disk on each call, so checking many parts loads it
            // many times.
            hwMappingDoc.Load(Constants.HwMappingFilePath);
            XmlNode premiumIOConfigurationNode = hwMappingDoc.SelectSingleNode("/HWModuleList/PremiumIO");
            string supportedPremiumModules = string.Empty;
            if (null != premiumIOConfigurationNode?.Attributes)
            {
                supportedPremiumModules = premiumIOConfigurationNode?.Attributes["SupportedModules"]?.Value;
            }
            // SupportedModules is a comma-separated list compared element by element with exact
            // equality, not by substring. With "A, B", for instance, the second entry is " B" and
            // does not equal "B".
            if (supportedPremiumModules != null && supportedPremiumModules.Split(',').Contains(partNumber))
            {
                isReplaceable = true;
            }
            if (!isReplaceable)
            {
                // Every failing call appends the part number, so a part checked twice appears
                // twice in _unsupportedPremiumModuleList.
                _unsupportedPremiumModuleList.Add(partNumber);
            }

            return isReplaceable;
        }

        /// <summary>
        /// Determines whether quantum modules are supported or not.
        /// </summary>
        /// <param name="partNumber"></param>
        /// <returns></returns>
        private bool CheckForQuantumPartNumber(string partNumber)
        {
            // Same lookup as the premium check, but against the QuantumLocalIO node of the same
            // mapping file.
            bool isReplaceable = false;
            XmlDocument hwMappingDoc = new XmlDocument();
            hwMappingDoc.Load(Constants.HwMappingFilePath);
            XmlNode quantumLocalIOConfigurationNode = hwMappingDoc.SelectSingleNode("/HWModuleList/QuantumLocalIO");
            string supportedLocalQuantumModules = string.Empty;
            if (null != quantumLocalIOConfigurationNode?.Attributes)
            {
                supportedLocalQuantumModules = quantumLocalIOConfigurationNode?.Attributes["SupportedModules"]?.Value;
            }
            // An exact match in the list wins first. Only otherwise do the substring fallbacks
            // below run.
            if (supportedLocalQuantumModules != null && supportedLocalQuantumModules.Split(',').Contains(partNumber))
            {
                isReplaceable = true;
            }
            else
            {
                // Any CPU or power-supply part (substrings "140CPU" and "140CPS") counts as
                // replaceable even when it is not in the mapping list.
                if (partNumber.Contains("140CPU") || partNumber.Contains("140CPS"))
                {
                    isReplaceable = true;
                }
                else if ((partNumber.Contains("140NRP95400") || partNumber.Contains("140NRP95401C")) && _isRioBusPresent)
                {
                    // 140NRP parts count as replaceable only when a RIO bus is present. Otherwise
                    // they are recorded as unsupported.
                    isReplaceable = true;
                }
                else
                {
                    _unsupportedQuantumModuleList.Add(partNumber);
                }
            }
            
            // This override runs after the unsupported list was updated. A listed 140NOE or 140NOC
            // part can therefore return true while its entry added above stays in
            // _unsupportedQuantumModuleList.
            if(selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                if (partNumber.Contains("140NOE77100") || partNumber.Contains("140NOE77101") || partNumber.Contains("140NOE77110") || partNumber.Contains("140NOE77111") || partNumber.Contains("140NOC77100") || partNumber.Contains("140NOC77101"))
                {
                    isReplaceable = true;
                }
            }

            return isReplaceable;
        }

        /// <summary>
        /// Deletes unnamed MD, KD, MF and KF addresses from the data block.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument"></param>
        private void RemoveMDKDMFKFAddressFromDataBlock(XmlDocument xmlConvertedApplicationDocument)
        {
            // Any exception is caught and not rethrown. A failure part-way leaves the removals
            // made so far in the document, and the caller is not told.
            try
            {
                // Only the first dataBlock in the document is examined. With none, nothing
                // changes.
                var dataBlock = xmlConvertedApplicationDocument.SelectSingleNode("//dataBlock");
                if (null == dataBlock)
                {
                    return;
                }

                var variableInstacesNodes = dataBlock.SelectNodes("./variables");
                if (variableInstacesNodes != null)
                {
                    foreach (XmlNode variableInstance in variableInstacesNodes)
                    {
                        // Only unnamed variables are removed. A named variable at an %MD, %KD, %MF
                        // or %KF address stays.
                        if ((variableInstance.Attributes != null)
                            && (variableInstance.Attributes["name"] == null)
                            && (variableInstance.Attributes["topologicalAddress"] != null))
                        {
                            // The match is by substring, so any topologicalAddress containing one
                            // of the four markers qualifies.
                            if (variableInstance.Attributes["topologicalAddress"].Value.Contains("%MD")
                                || variableInstance.Attributes["topologicalAddress"].Value.Contains("%KD")
                                || variableInstance.Attributes["topologicalAddress"].Value.Contains("%MF")
                                || variableInstance.Attributes["topologicalAddress"].Value.Contains("%KF")
                                )
                            {
                                dataBlock.RemoveChild(variableInstance);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                exp.ToString();
            }
        }

        /// <summary>
        /// Corrects the address and type of variables that need alignment correction in the data block.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument"></param>
        private void RemoveOddAddressFromDataBlock(XmlDocument xmlConvertedApplicationDocument)
        {
            // Variables the Unity model flagged for alignment correction. Each one carries its old
            // type, its old and new address, and possibly a name.
            var oddAddressVars = _unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
            var dataBlock = xmlConvertedApplicationDocument.SelectSingleNode("//dataBlock");
            if (null == dataBlock)
            {
                return;
            }
            foreach (var variable in oddAddressVars)
            {
                var varType = variable.OldVariableDataType;
                var oldAddress = variable.OldVariableAddress;
                var varName = variable.Name;
                // Unnamed variables are found by old type plus old address. For example, type X at
                // %MW3 gives ./variables[@typeName="X" and @topologicalAddress="%MW3"].
                var xpath = "./variables[@typeName=\"" +
                            varType + "\"" + " and @topologicalAddress=\"" + oldAddress +
                            "\"" + "]";
                if (!string.IsNullOrEmpty(variable.Name))
                {
                    // A named variable is found by name alone, replacing the type and address
                    // query above.
                    xpath = "./variables[@name=\"" + varName + "\"]";
                }
                // Only the first matching node is corrected. Variables in the list that have no
                // node are skipped silently.
                var variableNode = dataBlock.SelectSingleNode(xpath);

                if ((variableNode != null) && (variableNode.Attributes != null))
                {
                    // Writes the new address and sets typeName to OldVariableDataType. Both
                    // attributes must exist on the node, or GetNamedItem returns null and the
                    // assignment throws.
                    variableNode.Attributes.GetNamedItem("topologicalAddress").Value =
                        variable.NewVariableAddress;
                    variableNode.Attributes.GetNamedItem("typeName").Value =
                        variable.OldVariableDataType;
                }
            }
        }

        /// <summary>
        /// Moves the sections of the AUX2 and AUX3 tasks to the MAST task.
        /// </summary>
        /// <param name="tempfilepath"></param>
        private void MoveAux2Aux3TaskToMast(string tempfilepath)
        {
            // Marks the report as having information for this step before any file work, so it is
            // set even if loading fails.
            BenefitEstimation.InformationAvailable = true;

            var srcConvertedXmlDocument = new XmlDocument();
            // The converted application is read from the temp file, edited in memory and saved
            // back to the same path at the end.
            using (var streamReaderFileXml = new StreamReader(tempfilepath))
            {
                srcConvertedXmlDocument.Load(streamReaderFileXml);
                streamReaderFileXml.Close();
            }
            
            XmlNode logicConfNode = srcConvertedXmlDocument.SelectSingleNode("//logicConf");
            if (logicConfNode != null)
            {
                var resourceNode = logicConfNode.SelectSingleNode("resource");
                XmlNodeList taskNodes = srcConvertedXmlDocument.SelectNodes("//taskDesc");

                if (resourceNode != null)
                {
                    List<KeyValuePair<string, XmlNode>> nodelist = new List<KeyValuePair<string, XmlNode>>();
                    // AUX2 and AUX3 task descriptors are looked up once, before any section is
                    // retasked. Either may be null when the task is absent.
                    var auxnode2 = resourceNode.SelectSingleNode(".//taskDesc[@task=\"AUX2\"]");
                    var auxnode3 = resourceNode.SelectSingleNode(".//taskDesc[@task=\"AUX3\"]");
                    string commentnodeAux2 = string.Empty;
                    string commentnodeAux3 = string.Empty;
                    if (auxnode2 != null)
                    {
                        var commentnode = auxnode2.SelectSingleNode("./comment");
                        // The task comment is used only when the comment element holds exactly one
                        // text node. Otherwise the section comments below receive nothing from the
                        // task.
                        if (null != commentnode && commentnode.ChildNodes.Count == 1
                            && commentnode.FirstChild.GetType() == typeof(XmlText))
                        {
                            commentnodeAux2 = commentnode.FirstChild.Value;
                        }
                    }
                    if (auxnode3 != null)
                    {
                        var commentnode = auxnode3.SelectSingleNode("./comment");
                        if (null != commentnode && commentnode.ChildNodes.Count == 1
                            && commentnode.FirstChild.GetType() == typeof(XmlText))
                        {
                            commentnodeAux3 = commentnode.FirstChild.Value;
                        }
                    }
                    string sectionNameAux2 = string.Empty;
                    string sectionNameAux3 = string.Empty;
                    // Will hold the highest SectionOrder among the MAST descriptors. It starts at
                    // 0, so new orders are never below 1.
                    var srDesc = 0;
                    // First pass handles AUX2 only. Because a separate pass follows for AUX3, all
                    // AUX2 descriptors are queued, and later appended, before any AUX3 descriptor.
                    foreach (XmlNode sectionNode in srcConvertedXmlDocument.GetElementsByTagName("program"))
                    {
                        XmlNode programNode = sectionNode.SelectSingleNode("./identProgram");
                        if ((programNode != null) && (programNode.Attributes != null)
                            &&(programNode.Attributes.GetNamedItem("task") != null)&&(programNode.Attributes.GetNamedItem("task").Value == "AUX2"))
                        {
                            sectionNameAux2 = programNode.Attributes.GetNamedItem("name").Value;
                            programNode.Attributes["task"].Value = "MAST";
                            string newname = "AUX2_" + sectionNameAux2;
                            // Names longer than 32 characters are cut to 31. A 30-character name
                            // becomes "AUX2_" plus 30, which is 35 characters, and keeps its first
                            // 31. A result of exactly 32 is kept whole.
                            newname = newname.Length > 32 ? newname.Substring(0,31): newname;

                            programNode.Attributes["name"].Value = newname;
                            // Finds the AUX2 descriptor whose name equals the section's old name.
                            // The pair is queued so that a matching descriptor can be rebuilt
                            // under MAST.
                            XmlNode taskNode = FindAuxNode(auxnode2, sectionNameAux2);
                            nodelist.Add(new KeyValuePair<string, XmlNode>("AUX2", taskNode));
                            var commentnode = programNode.SelectSingleNode("./comment");
                            if (null != commentnode)
                            {
                                if (commentnode.ChildNodes.Count == 1
                                    && commentnode.FirstChild.GetType() == typeof(XmlText))
                                {
                                    var comment = commentnode.FirstChild.Value;
                                    // With no task comment, the section comment is written back
                                    // unchanged. Otherwise the task comment goes first, then a
                                    // separator line, then the section's own comment.
                                    if (commentnodeAux2 == string.Empty)
                                    {
                                        commentnode.FirstChild.Value = comment;
                                    }
                                    else
                                    {
                                        commentnode.FirstChild.Value = commentnodeAux2 + "\n= = = = = = = = = = = = = = = = = = = = = = = = = =  = = = = = = = = = = = = = = = = \n" + comment;
                                    }
                                }
                            }
                            else
                            {
                                // A section without a comment element gets a new one holding the
                                // task comment, which may be empty.
                                CreateCommentNode(commentnodeAux2, programNode);
                            }
                        }
                    }
                    // Second pass, identical to the AUX2 one but for AUX3 sections and the AUX3
                    // task comment.
                    foreach (XmlNode sectionNode in srcConvertedXmlDocument.GetElementsByTagName("program"))
                    {
                        XmlNode programNode = sectionNode.SelectSingleNode("./identProgram");
                        if ((programNode != null) && (programNode.Attributes != null)
                            && (programNode.Attributes.GetNamedItem("task") != null) && (programNode.Attributes.GetNamedItem("task").Value == "AUX3"))
                        {
                            sectionNameAux3 = programNode.Attributes.GetNamedItem("name").Value;
                            programNode.Attributes["task"].Value = "MAST";
                            var newname = "AUX3_" + sectionNameAux3;
                            newname = newname.Length > 32 ? newname.Substring(0, 31) : newname;

                            programNode.Attributes["name"].Value = newname;
                            XmlNode taskNode = FindAuxNode(auxnode3, sectionNameAux3);
                            nodelist.Add(new KeyValuePair<string, XmlNode>("AUX3", taskNode));
                            var commentnode = programNode.SelectSingleNode("./comment");
                            if (null != commentnode)
                            {
                                if (commentnode.ChildNodes.Count == 1
                                    && commentnode.FirstChild.GetType() == typeof(XmlText))
                                {
                                    var comment = commentnode.FirstChild.Value;
                                    if (commentnodeAux3 == string.Empty)
                                    {
                                        commentnode.FirstChild.Value = comment;
                                    }
                                    else
                                    {
                                        commentnode.FirstChild.Value = commentnodeAux3 + "\n= = = = = = = = = = = = = = = = = = = = = = = = = =  = = = = = = = = = = = = = = = = \n" + comment;
                                    }
                                }
                            }
                            else
                            {
                                CreateCommentNode(commentnodeAux3, programNode);
                            }
                        }
                    }
                    if (nodelist != null)
                    {
                        // An AUX taskDesc that holds descriptors is removed, as its sections now
                        // run in MAST. An empty one stays in place.
                        if (auxnode2 != null && auxnode2.ChildNodes.Count > 0 && auxnode2.FirstChild.Attributes != null)
                        {
                            // Detaches the AUX2 descriptor from resourceNode only. The descriptor
                            // nodes already queued in nodelist are read later for their
                            // attributes.
                            resourceNode.RemoveChild(auxnode2);
                        }
                        if (auxnode3 != null && auxnode3.ChildNodes.Count > 0 && auxnode3.FirstChild.Attributes != null)
                        {
                            resourceNode.RemoveChild(auxnode3);
                        }

                        // Looks for the MAST taskDesc anywhere in the document and reuses
                        // logicConfNode as the target. If none is found, new descriptors go under
                        // the logicConf element itself.
                        if (taskNodes != null)
                        {
                            foreach (XmlNode taskNode in taskNodes)
                            {
                                if ((taskNode != null) && (taskNode.Attributes != null))
                                {
                                    if (taskNode?.Attributes["task"]?.Value == "MAST")
                                    {
                                        logicConfNode = taskNode;
                                        break;
                                    }
                                }
                            }
                        }
                        if (null != logicConfNode)
                        {
                            // Finds the highest SectionOrder among the target's children. For
                            // orders 1, 4 and 2, srDesc ends at 4.
                            foreach (XmlNode sectionDesc in logicConfNode.ChildNodes)
                            {
                                if (sectionDesc.Attributes != null && sectionDesc.Attributes["SectionOrder"] != null)
                                {
                                    // int.Parse throws on a non-numeric SectionOrder, and no
                                    // handler here catches it.
                                    int sectionOrder = int.Parse(sectionDesc.Attributes["SectionOrder"]?.Value, CultureInfo.InvariantCulture);
                                    if (srDesc <= sectionOrder)
                                    {
                                        srDesc = sectionOrder;
                                    }
                                }
                            }
                        }
                        int sectionorder = srDesc;
                        // Rebuilds each queued descriptor under the target. Originals named
                        // sectionDesc become sectionDesc with the next order, so with srDesc at 4
                        // two of them get 5 and 6. Other element names become SRDesc with no
                        // order.
                        foreach (KeyValuePair<string, XmlNode> node in nodelist)
                        {
                            XmlElement sectionDescNode = srcConvertedXmlDocument.CreateElement("SRDesc");
                            if (node.Value.Name.Equals("sectionDesc", StringComparison.InvariantCultureIgnoreCase))
                            {
                                sectionorder = sectionorder + 1;
                                sectionDescNode = srcConvertedXmlDocument.CreateElement("sectionDesc");
                            }

                            XmlAttribute attribute = srcConvertedXmlDocument.CreateAttribute("name");
                            // The prefix and 31-character cut match the program renaming above, so
                            // a descriptor found by the section's old name ends with the same name
                            // as the renamed section.
                            var nameattr = node.Key + "_" + node.Value?.Attributes?["name"]?.Value;
                            if (nameattr.Length > 32)
                            {
                                attribute.Value = nameattr.Substring(0, 31);
                            }
                            else
                            {
                                attribute.Value = nameattr;
                            }
                            
                            sectionDescNode.Attributes.Append(attribute);
                            if (node.Value.Name.Equals("sectionDesc", StringComparison.InvariantCultureIgnoreCase))
                            {
                                // activationCondition and logicCondition are copied only when the
                                // original descriptor has them.
                                if (node.Value.Attributes["activationCondition"] != null)
                                {
                                    attribute = srcConvertedXmlDocument.CreateAttribute("activationCondition");
                                    attribute.Value = node.Value?.Attributes?["activationCondition"]?.Value;
                                    sectionDescNode.Attributes.Append(attribute);
                                }

                                if (node.Value.Attributes["logicCondition"] != null)
                                {
                                    attribute = srcConvertedXmlDocument.CreateAttribute("logicCondition");
                                    attribute.Value = node.Value?.Attributes?["logicCondition"]?.Value;
                                    sectionDescNode.Attributes.Append(attribute);
                                }

                                attribute = srcConvertedXmlDocument.CreateAttribute("SectionOrder");
                                attribute.Value = sectionorder.ToString(CultureInfo.InvariantCulture);
                                sectionDescNode.Attributes.Append(attribute);
                            }

                            // Appended after all existing children, so moved sections run after
                            // the existing MAST sections in SectionOrder.
                            logicConfNode?.AppendChild(sectionDescNode);
                        }
                    }
                }
            }

            // Writes back to the same temp path, replacing the file that was read.
            srcConvertedXmlDocument?.Save(tempfilepath);
        }

        [ExcludeFromCodeCoverage]
        private XmlNode FindAuxNode(XmlNode nodeAux, string sectionNameAux)
        {
            // Returns the last child of the task descriptor whose name attribute equals the
            // section name, or null when none does.
            XmlNode auxValue = null;
            foreach (XmlNode sectionName in nodeAux.ChildNodes)
            {
                if (sectionName?.Attributes != null)
                {
                    if (sectionName?.Attributes["name"]?.Value == sectionNameAux)
                    {
                        auxValue = sectionName;
                    }
                }
            }
            return auxValue;
        }

        /// <summary>
        /// CreateCommentNode
        /// </summary>
        /// <param name="commentdata"></param>
        /// <param name="parentNode"></param>
        public void CreateCommentNode(string commentdata, XmlNode parentNode)
        {
            // We create a document with the node.
            XmlDocument document = new XmlDocument();

            // The text is escaped with SecurityElement.Escape before formatting, so characters
            // such as "<" or "&" become entities and LoadXml does not fail on them.
            string commentXml = "<comment>{0}</comment>";
            // Fill replacement place holder with element text
            commentXml = string.Format(commentXml, SecurityElement.Escape(commentdata));
            // Now, we create a DOM object from the XML.
            document.LoadXml(commentXml);

            // The comment is parsed in a scratch document and then brought in with ImportNode. A
            // node from another document cannot be appended directly, and the deep import copies
            // its text.
            if (document.DocumentElement != null)
            {
                XmlNode node = document.DocumentElement;

                // When parentNode is null or not in a document, nothing is appended and no error
                // is raised.
                if ((parentNode != null) && (parentNode.OwnerDocument != null))
                {
                    // We then append this node to the orginial xml document.
                    parentNode.AppendChild(parentNode.OwnerDocument.ImportNode(node, true));
                }
            }
        }

        /// <summary>
        /// Updates unity model with Converted Application XML.
        /// </summary>
        /// <param name="tempfilepath"></param>
        [ExcludeFromCodeCoverage]
        private void UpdateUnityMode(string tempfilepath)
        {
            // Any failure is rethrown as SOCConveterException carrying only the original message
            // text.
            try
            {
                //introduce clear as we are not saving unity model , this is required when conversion is called multiple time when conversionpopup used!
                _unityModel.UnityProProjectItems.Clear();
                // Rebuilds the model from the file on disk, so only edits saved to that path are
                // included.
                _unityModel.BuildModelFromXML(tempfilepath);
                // XmlSelectedAppDocument is taken from the rebuilt model, not from any document
                // edited earlier in memory.
                XmlSelectedAppDocument = _unityModel.UnityXmlDoc;
                // The utility manager receives the path and the three resolve options before
                // UpdateUnityModel is called, so that call sees the current settings.
                _SOCUtilityMgr.UnityfilePath = UnityfilePath;
                _SOCUtilityMgr.ResolveMissingFfBs = ResolveMissingFfBs;
                _SOCUtilityMgr.ResolveAlignmentConstraint = ResolveAlignmentConstraint;
                _SOCUtilityMgr.ResolveInvalidDescriptors = ResolveInvalidDescriptors;
                _SOCUtilityMgr.UpdateUnityModel(_unityModel);
                // The converter manager receives the same path and options, keeping both managers
                // in step after the rebuild.
                _SOCConverterMgr.UnityfilePath = UnityfilePath;
                _SOCConverterMgr.ResolveMissingFfBs = ResolveMissingFfBs;
                _SOCConverterMgr.ResolveAlignmentConstraint = ResolveAlignmentConstraint;
                _SOCConverterMgr.ResolveInvalidDescriptors = ResolveInvalidDescriptors;
            }
            catch (Exception exp)
            {
                throw new SOCUtility.SOCConveterException($"Error occured during Building Model({exp.Message})");
            }
        }
        #endregion

        /// <summary>
        /// Generates Conversion Report
        /// </summary>
        public bool GenerateConversionReport()
        {
            // Returns true only when the report is created. Any exception yields false and its
            // details are dropped.
            try
            {
                // BenefitEstimation is filled with rack mappings, unsupported-module lists,
                // variable data and dummy DFB data before CreateConversionReport, which is called
                // last.
                BenefitEstimation.UnsupportedModuleOnEioMovedFromRio = QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromRio;
                BenefitEstimation.UnsupportedModuleOnEioMovedFromDio = QuantumHardwareConfiguration.UnsupportedModuleOnEioMovedFromDio;
                BenefitEstimation.RioRackToEioRackMapping = QuantumHardwareConfiguration.RioRackToEioRackMapping;
                BenefitEstimation.DioRackToEioRackMapping = QuantumHardwareConfiguration.DioRackToEioRackMapping;
                BenefitEstimation.UnityMultiDimensionVariables = _unityModel.ElementaryVariableInstances.UnityMultiDimensionVariables;
                BenefitEstimation.UnityNestedDataStructureVariables = _unityModel.ElementaryVariableInstances.UnityNestedDataStructureVariables;
                BenefitEstimation.DummyDfbHandlerReportData = dummyDfbHandler.ConversionReportData;
                var analysisData = Analyzer.GetInstance().AnalysisData;
                BenefitEstimation.CreateConversionReport(_unityModel, analysisData, originalUnityFilePath);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        #region Private Methods

        /// <summary>
        /// Replaces unsupported variable types using the configured replacement types.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument"></param>
        private void ReplaceUnsupportedVariableType(XmlDocument xmlConvertedApplicationDocument)
        {
            // Types are replaced only in StraightMode, or in DetailedMode with
            // FixAdditionalDeviation set. In every other case the document is untouched.
            if((_SOCUtilityMgr.GetConverterSettingsManager().ConversionMode == ConversionMode.StraightMode) || (_SOCUtilityMgr.GetConverterSettingsManager().ConversionMode == ConversionMode.DetailedMode && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAdditionalDeviation))
            {
                // Each ReplacingVarType entry maps an existing typeName (Key) to its replacement
                // (Value). If one entry's Value is another entry's Key, whether that type is
                // replaced again depends on enumeration order.
                foreach (var entry in SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().ReplacingVarType)
                {
                    // The dataBlock lookup runs per entry. With no dataBlock, the method returns
                    // at the first entry.
                    var dataBlock = xmlConvertedApplicationDocument.SelectSingleNode("//dataBlock");
                    if (null == dataBlock)
                    {
                        return;
                    }

                    // Matches typeName exactly through XPath, so variables whose type only
                    // contains the key are not changed.
                    var xPathForUnityVariablesNode = "./variables[@typeName=\"" + entry.Key + "\"]";
                    var unityVariablesNodeList =
                        dataBlock.SelectNodes(xPathForUnityVariablesNode);
                    if (unityVariablesNodeList != null)
                    {
                        foreach (XmlNode unityVariablenode in unityVariablesNodeList)
                        {
                            if ((unityVariablenode != null) && (unityVariablenode.Attributes != null))
                            {
                                unityVariablenode.Attributes.GetNamedItem("typeName")
                                    .Value = entry.Value;
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Update Address range
        /// </summary>
        /// <param name="xmlDocument"></param>
        private void UpdateAddressRange(XmlDocument xmlDocument)
        {
            // Any exception, including from a missing sizing object, is rethrown as
            // SOCConveterException with a fixed message about the //IOConf/PLC node.
            try
            {
                // Only the first //IOConf/PLC node is updated, and only attributes already present
                // on it are changed. None are added.
                XmlNode memoryRange = xmlDocument.SelectSingleNode("//IOConf/PLC");
                if (memoryRange?.Attributes != null)
                {
                    if (memoryRange.Attributes["numberInternalWord"] != null)
                    {
                        // The internal word, internal bit and constant word counts are written
                        // whenever the attribute exists, even if the sizing value is empty.
                        memoryRange.Attributes["numberInternalWord"].Value =
                            _SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredMW;
                    }

                    // The input word and input bit counts are written only when their sizing
                    // values are non-empty, so an empty value keeps the existing count.
                    if (memoryRange.Attributes["numberInputWord"] != null &&
                        !string.IsNullOrEmpty(_SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredIW))
                    {
                        memoryRange.Attributes["numberInputWord"].Value =
                            _SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredIW;
                    }

                    if (memoryRange.Attributes["numberInternalBit"] != null)
                    {
                        memoryRange.Attributes["numberInternalBit"].Value =
                            _SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredM;
                    }

                    if (memoryRange.Attributes["numberInputBit"] != null &&
                        !string.IsNullOrEmpty(_SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredI))
                    {
                        memoryRange.Attributes["numberInputBit"].Value =
                            _SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredI;
                    }

                    if (memoryRange.Attributes["numberConstantWord"] != null)
                    {
                        memoryRange.Attributes["numberConstantWord"].Value =
                            _SOCUtilityMgr.VariableSizingInformation.ToBeConfiguredKW;
                    }
                }
            }
            catch (Exception)
            {
                throw new SOCUtility.SOCConveterException("Error in parsing //IOConf/PLC node in M580 output xml file");
            }
        }

        /// <summary>
        /// Update Flip Flop Sections
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument"></param>
        private void UpdateFlipFlopSections(XmlDocument xmlConvertedApplicationDocument)
        {
            // FlipFlopInfo is keyed by the task name that goes into the new section's task
            // attribute. Each value holds entries whose keys mark them as pull or push.
            foreach (var key in _unityModel.FlipFlopInfo.Keys)
            {
                var values = _unityModel.FlipFlopInfo[key];
                List<string> listpull = new List<string>();
                List<string> listpush = new List<string>();
                foreach (var value in values)
                {
                    // Entries whose key matches "pull" go to the pull list before the push check
                    // is made, so a key matching both counts as pull. Entries matching neither are
                    // ignored.
                    if (StringUtility.Contains(value.Key, "pull"))
                    {
                        listpull.Add(value.Value);
                    }
                    else if (StringUtility.Contains(value.Key, "push"))
                    {
                        listpush.Add(value.Value);
                    }
                }
                //create pull flipflop section
                CreateFlipFlopSection(key, listpull, xmlConvertedApplicationDocument, "Pull");
                //create push flipflop section
                CreateFlipFlopSection(key, listpush, xmlConvertedApplicationDocument, "Push");
            }
        }

        /// <summary>
        /// Creates FlipFlop section in application xml.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="vars"></param>
        /// <param name="xmlConvertedApplicationDocument"></param>
        /// <param name="opertype"></param>
        private void CreateFlipFlopSection(string key, List<string> vars, XmlDocument xmlConvertedApplicationDocument, string opertype)
        {
            // Removes empty strings from the caller's list in place. When nothing remains, no
            // section or descriptor is created.
            if (vars != null)
            {
                vars.RemoveAll(x => x == string.Empty);
                if (vars.Count > 0)
                {
                    string sectionname = string.Empty;
                    XmlElement sectionNode = xmlConvertedApplicationDocument.CreateElement("program");
                    XmlElement identnode = xmlConvertedApplicationDocument.CreateElement("identProgram");
                    XmlElement stsourceNode = xmlConvertedApplicationDocument.CreateElement("STSource");
                    XmlAttribute attribute = xmlConvertedApplicationDocument.CreateAttribute("name");
                    // Name follows key_opertype_Section. Key "MAST" with "Pull" gives
                    // "MAST_Pull_Section".
                    attribute.Value = key + "_" + opertype + "_Section";
                    sectionname = attribute.Value;
                    identnode.Attributes.Append(attribute);
                    attribute = xmlConvertedApplicationDocument.CreateAttribute("type");
                    attribute.Value = "section";
                    identnode.Attributes.Append(attribute);
                    attribute = xmlConvertedApplicationDocument.CreateAttribute("task");
                    attribute.Value = key;
                    identnode.Attributes.Append(attribute);
                    var stBuilder = new StringBuilder();
                    foreach (var flipflop in vars)
                    {
                        // A line is skipped when StringUtility.Contains finds its trimmed text in
                        // what has been built so far. Repeated lines, and lines contained in
                        // earlier ones, appear once.
                        if (!StringUtility.Contains(stBuilder.ToString(), flipflop.Trim()))
                        {
                            stBuilder.Append(flipflop);
                            stBuilder.Append("\n");
                        }
                    }

                    stsourceNode.InnerText = stBuilder.ToString();
                    sectionNode.AppendChild(identnode);
                    sectionNode.AppendChild(stsourceNode);
                    var logicconf = xmlConvertedApplicationDocument.SelectSingleNode("//logicConf");
                    // The program element goes directly under the root, before logicConf. If
                    // logicConf is missing, InsertBefore with a null reference appends it at the
                    // end.
                    xmlConvertedApplicationDocument.DocumentElement?.InsertBefore(sectionNode, logicconf);
                    // Switches the target from logicConf to the taskDesc whose task attribute
                    // equals the key. With no match, the descriptor is added to logicConf itself.
                    XmlNodeList srcDesc = xmlConvertedApplicationDocument.SelectNodes("//taskDesc");
                    if (srcDesc != null)
                    {
                        foreach (XmlNode node in srcDesc)
                        {
                            if (node.Attributes != null)
                            {
                                if (node.Attributes["task"]?.Value == key)
                                {
                                    logicconf = node;
                                    break;
                                }
                            }
                        }
                    }

                    // Start at the opposite extremes so the first SectionOrder read sets both.
                    // They are used only when at least one order was found.
                    int minValue = int.MaxValue;
                    int maxValue = int.MinValue;
                    if (logicconf != null)
                    {
                        bool canaddOrderSection = false;
                        foreach (XmlNode sectionDesc in logicconf.ChildNodes)
                        {
                            if (sectionDesc.Attributes?["SectionOrder"] != null)
                            {
                                int sectionOrder = int.Parse(sectionDesc.Attributes["SectionOrder"].Value, CultureInfo.InvariantCulture);
                                canaddOrderSection = true;
                                if (maxValue <= sectionOrder)
                                {
                                    maxValue = sectionOrder;
                                }

                                if (minValue >= sectionOrder)
                                {
                                    minValue = sectionOrder;
                                }
                            }
                        }

                        // create OrderSection
                        XmlElement sectionDescNode = xmlConvertedApplicationDocument.CreateElement("sectionDesc");
                        attribute = xmlConvertedApplicationDocument.CreateAttribute("name");
                        attribute.Value = sectionname;
                        sectionDescNode.Attributes.Append(attribute);
                        if (canaddOrderSection)
                        {
                            attribute = xmlConvertedApplicationDocument.CreateAttribute("SectionOrder");
                            if (StringUtility.Contains(opertype, "pull"))
                            {
                                // Pull runs before every existing section: it gets min minus one
                                // and goes first. For orders 2, 5 and 3, pull gets 1 and push gets
                                // 6.
                                attribute.Value = (minValue - 1).ToString(CultureInfo.InvariantCulture);
                                sectionDescNode.Attributes.Append(attribute);
                                logicconf.InsertBefore(sectionDescNode, logicconf.FirstChild);
                                // Returns right after inserting, so the push branch below is not
                                // also applied.
                                return;
                            }
                            if (StringUtility.Contains(opertype, "push"))
                            {
                                attribute.Value = (maxValue + 1).ToString(CultureInfo.InvariantCulture);
                                sectionDescNode.Attributes.Append(attribute);
                                logicconf.AppendChild(sectionDescNode);
                                return;
                            }
                        }
                        else
                        {
                            // With no SectionOrder on any child, the new descriptor is placed by
                            // position only, first for pull and last for push, and gets no order
                            // attribute.
                            if (StringUtility.Contains(opertype, "pull"))
                            {
                                logicconf.InsertBefore(sectionDescNode, logicconf.FirstChild);
                                return;
                            }
                            if (StringUtility.Contains(opertype, "push"))
                            {
                                logicconf.AppendChild(sectionDescNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns unique Section name
        /// </summary>
        /// <param name="sectionName"></param>
        /// <param name="xmlConvertedApplicationDocument"></param>
        /// <param name="bRecursive"></param>
        /// <returns></returns>
        private string GetUniqueSectionName(string sectionName, XmlDocument xmlConvertedApplicationDocument, bool bRecursive)
        {
            // Any exception is logged and the name built so far is returned, with _index reset.
            try
            {
                // Names are compared across every program's identProgram in the document with
                // exact equality.
                XmlNodeList sectionNodes = xmlConvertedApplicationDocument.SelectNodes(".//program");
                bool bNameExists = false;
                if (sectionNodes != null)
                {
                    foreach (XmlNode node in sectionNodes)
                    {
                        XmlNode identProgramNode = node.SelectSingleNode(".//identProgram");
                        if ((identProgramNode != null) && (identProgramNode.Attributes != null))
                        {
                            if (identProgramNode?.Attributes["name"]?.Value == sectionName)
                            {
                                bNameExists = true;
                                break;
                            }
                        }
                    }
                }
                if (bNameExists)
                {
                    if (bRecursive)
                    {
                        if (sectionName != null)
                        {
                            // On a recursive call the last two characters are dropped, removing
                            // the suffix added at the previous level before the next one is
                            // appended.
                            sectionName = sectionName.Remove(sectionName.Length - 2);
                        }
                    }
                    // Appends the shared counter and advances it. If "S" exists, "S_1" is tried
                    // next. If that also exists, "_1" is dropped and "S_2" is tried.
                    sectionName = sectionName + "_" + _index;
                    _index++;
                    return GetUniqueSectionName(sectionName, xmlConvertedApplicationDocument, true);
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("SOCConverterCore", "GetUniqueSectionName", exception);
            }
            // Reached only by the call that finds a free name, or after an exception. The counter
            // is reset so the next lookup starts again at "_1".
            _index = 1;
            return sectionName;
        }
        #endregion
    }
}
