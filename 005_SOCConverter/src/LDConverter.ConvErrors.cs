/*
 * Checks ladder networks for odd double-word or float memory addresses and unsupported system
 * bits, queues marker blocks built from XML templates, and rewrites expressions that use such
 * addresses. ValidateAddressOverlapping expands odd descriptors into word addresses and, when one
 * of those words also appears in the same network, queues a marker keyed by an FFB block's
 * instance name. After the output is built, UpdateConvErrorNodes compares each block's initial and
 * final posY, shifts the queued markers by the difference and appends them to the output node.
 * System-bit markers go to a separate list that UpdateConvErrorNodesforSystemBit appends without
 * any shift. The expression converters read _validTokens and _expressionMapping, which the parse
 * calls they make just before are expected to fill, and they clear both afterwards outside
 * analysis-only mode.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.SystembitsHandling;
using SOCResources.Resources;
using UnityDataModelInterfaces;

#endregion

namespace SOCConverter
{
    /// <summary>
    /// The LDConverter class is designed to convert graphical programs into a transferable format.
    /// It serves as a tool to parse XML nodes for LDConverter operations.
    /// </summary>
    public partial class LDConverter : GraphicConverter
    {
        #region Private Methods
        /// <summary>
        /// Handles the contacts and coils and cross-check with the system bits.
        /// </summary>
        /// <param name="node">The coils and contacts node which needs to be handled with cross check with system bits.</param>
        private void HandleCoilsandContactsForSystemBits(XmlNode node)
        {
            XmlNode coilsContactsNode = node;
            try
            {
                // SelectNodes with a bare name matches only direct child elements, so contacts or
                // coils nested deeper under this node are not visited.
                XmlNodeList contacts = coilsContactsNode.SelectNodes("contact");
                XmlNodeList coils = coilsContactsNode.SelectNodes("coil");


                if (contacts != null)
                {
                    foreach (XmlNode contact in contacts)
                    {
                        if (contact.Attributes != null && contact.Attributes["contactVariableName"].Value != null)
                        {
                            // Every contact name is passed on, duplicates included, and all
                            // contacts are handled before any coil.
                            UpdateSystemBitorWordList(contact.Attributes["contactVariableName"].Value);
                        }
                    }
                }

                if (coils != null)
                {
                    foreach (XmlNode coil in coils)
                    {
                        if (coil.Attributes != null && coil.Attributes["coilVariableName"].Value != null)
                        {
                            UpdateSystemBitorWordList(coil.Attributes["coilVariableName"].Value);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and swallowed, so the contacts or coils after the
                // failing one are not passed on.
                LogManager.WriteErrorLog("LDConverter.cs", "HandleCoilsandContactsForSystemBits", ex);
            }
        }
        /// <summary>
        /// Checks if enum type is present as systembit In add-on variable pool
        /// </summary>
        /// <param name="tagValue">Enum type name</param>
        private bool CheckifTagisPresentinNonMatchSystemBitList(string tagValue)
        {
            // Starts false, so an exception anywhere in the check also yields false.
            bool status = false;
            try
            {
                SystemBitsHandler systemBitListHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                string generatedAddress = systemBitListHandler.GenerateAdress(tagValue);
                // A non-empty generated address replaces the tag before the checks. An empty
                // result keeps the tag as given, so a tag that is already an address is checked
                // directly.
                if (generatedAddress != string.Empty)
                {
                    tagValue = generatedAddress;
                }
                // Only %S system addresses can be flagged, and only a NotSupported status counts
                // here, as in the sibling method.
                if (tagValue.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The status is asked for the Premium project family and cast to MatchStatus.
                    // No status other than NotSupported sets the flag.
                    MatchStatus matchStatus = (MatchStatus)systemBitListHandler.GetMatchStatus(tagValue, EnumConstants.ProjectFamily.Premium.ToString());
                    if (matchStatus == MatchStatus.NotSupported)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CheckifTagisPresentinNonMatchSystemBitList", ex);
            }
            return status;
        }

        /// <summary>
        /// Checks if enum type is present as systembit In unsupported.
        /// </summary>
        /// <param name="tagValue">Enum type name</param>
        /// <returns>true if valid</returns>
        private bool CheckifTagisPresentinNonSupportedSystemBitList(string tagValue)
        {
            // Same result rule as CheckifTagisPresentinNonMatchSystemBitList, so false is also
            // returned when an exception is caught.
            bool status = false;
            try
            {
                var systemBitListHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                string generatedAddress = systemBitListHandler.GenerateAdress(tagValue);
                if (generatedAddress != string.Empty)
                {
                    // As in the sibling method, a generated address takes the place of the tag
                    // name for both the status lookup and the prefix test.
                    tagValue = generatedAddress;
                }               
                MatchStatus matchStatus = (MatchStatus)systemBitListHandler.GetMatchStatus(tagValue, EnumConstants.ProjectFamily.Premium.ToString());
                // GetMatchStatus is called before this prefix check, so it runs even for tags that
                // are not system bits. Only a NotSupported status on a %S address returns true.
                if (tagValue.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase) && !String.IsNullOrEmpty(tagValue))
                {                  
                    if (matchStatus == MatchStatus.NotSupported)
                    {
                        status = true;
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CheckifTagisPresentinNonMatchSystemBitList", ex);
            }
            return status;
        }

        /// <summary>
        /// It updates the Conv Error nodes for System bit
        /// </summary>
        /// <param name="ldOutPutSourceNode">ldOutPutSourceNode to which the  Conv Error nodes to be added</param>
        private void UpdateConvErrorNodesforSystemBit(XmlNode ldOutPutSourceNode)
        {
            try
            {
                // Nodes queued by the two system-bit generator methods are appended here with no
                // position change, unlike the instance-keyed markers handled by
                // UpdateConvErrorNodes.
                if (_convErrorNodeListWithInstanceSystemBits.Count > 0)
                {
                    foreach (var convErrorNode in _convErrorNodeListWithInstanceSystemBits)
                    {
                        if (ldOutPutSourceNode.OwnerDocument != null)
                        {
                            // Each queued node belongs to its own template document, so it has to
                            // be deep-imported into the output document before AppendChild can
                            // accept it. A node is skipped when the output node has no owner
                            // document.
                            XmlNode importNode = ldOutPutSourceNode.OwnerDocument.ImportNode(convErrorNode, true);
                            ldOutPutSourceNode.AppendChild(importNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvErrorNodesforSystemBit", ex);
            }
        }

        /// <summary>
        ///  Generates conv error block if system bit is not supported.
        /// </summary>
        /// <param name="convErrorX">Conv error X position</param>
        /// <param name="convErrorY">Conv error Y position</param>
        /// <param name="tagValue">MD/MF</param>
        private void SystemBitHandlingNodeGeneratorForConvErrorBlock(int convErrorX, int convErrorY, string tagValue)
        {
            try
            {
                // The template is read from Templates\GraphicTemplates under the application base
                // directory on every call, before the null check, so a missing file is logged even
                // when no marker would be built.
                string tempNodeData = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK_SYSTEM_BITS.xml");
                
                    // A null tag returns without queuing anything. The tag value plays no other
                    // part in the marker.
                    if (tagValue == null) return;
                                
                XmlDocument xmltempDoc = new XmlDocument();
                XmlNode returnNode;

                    // Each call parses a fresh document, so every queued marker is a separate node
                    // tree that can be repositioned or imported on its own.
                    xmltempDoc.LoadXml(tempNodeData);

                    returnNode = xmltempDoc.DocumentElement;

                if (returnNode != null)
                {
                    XmlNode objposition = returnNode.SelectSingleNode("./objPosition");

                    if (objposition != null && objposition.Attributes != null)
                    {
                        // The marker sits two units to the right of the given X on the same row.
                        // For X = 10 and Y = 5 it gets posX 12 and posY 5, written with the
                        // invariant culture so no digit grouping appears.
                        objposition.Attributes.GetNamedItem("posX").Value = (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                        objposition.Attributes.GetNamedItem("posY").Value = convErrorY.ToString(CultureInfo.InvariantCulture);
                    }
                    // Queued for UpdateConvErrorNodesforSystemBit, which appends it unchanged.
                    _convErrorNodeListWithInstanceSystemBits.Add(returnNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingNodeGeneratorForConvErrorBlock", ex);
            }
        }

        /// <summary>
        ///  Generates conv error block if system bit is not supported.
        /// </summary>
        /// <param name="convErrorX">Conv error X position</param>
        /// <param name="convErrorY">Conv error Y position</param>
        /// <param name="tagValue">MD/MF</param>
        private void SystemBitHandlingNodeGeneratorForUnsupportedConvErrorBlock(int convErrorX, int convErrorY, string tagValue)
        {
            try
            {
                // Same steps as SystemBitHandlingNodeGeneratorForConvErrorBlock except for the
                // template file, and both add to the same system-bit list.
                string tempNodeData = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK_UNSUPPORTED_SYSTEM_BITS.xml");
                if (tagValue == null) return;
                XmlDocument xmltempDoc = new XmlDocument();
                XmlNode returnNode;

                xmltempDoc.LoadXml(tempNodeData);

                returnNode = xmltempDoc.DocumentElement;

                if (returnNode != null)
                {
                    XmlNode objposition = returnNode.SelectSingleNode("./objPosition");

                    if (objposition != null && objposition.Attributes != null)
                    {
                        // Same placement rule as the other generators: X plus 2, Y unchanged.
                        objposition.Attributes.GetNamedItem("posX").Value = (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                        objposition.Attributes.GetNamedItem("posY").Value = convErrorY.ToString(CultureInfo.InvariantCulture);
                    }
                    _convErrorNodeListWithInstanceSystemBits.Add(returnNode);
                }


            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingNodeGeneratorForConvErrorBlock", ex);
            }
        }

        /// <summary>
        ///  Find the invalid descriptor for System Bit conversion
        /// </summary>
        /// <param name="ldNodeData">ldNodeData</param>
        private XmlNodeList FindInvalidDescriptorforSystemBitHandling(XmlNode ldNodeData, out int xpos, out int ypos)
        {
            // Returns null when the node is null, when no matching variable exists, or on an
            // exception. The coordinates stay 0 when no position is found.
            XmlNodeList tempNodeList = null;
            int convErrorX = 0;
            int convErrorY = 0;
            try
            {
                if (ldNodeData != null)
                {
                    // SelectSingleNode returns the first FFBBlock position in document order, so
                    // only the first block in the subtree supplies the coordinates.
                    XmlNode objPosition = ldNodeData.SelectSingleNode(".//FFBBlock/objPosition");
                    // The union keeps document order and takes only input or output variables that
                    // carry an effectiveParameter attribute.
                    XmlNodeList descriptionFFBlocks = ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (objPosition != null && objPosition.Attributes != null)
                    {
                        // Y is parsed before X, so if the posX parse throws, the out values carry
                        // the parsed Y and an X of 0.
                        convErrorY = int.Parse(objPosition.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture);
                        convErrorX = int.Parse(objPosition.Attributes.GetNamedItem("posX").Value, CultureInfo.InvariantCulture);
                    }
                    if (descriptionFFBlocks != null && descriptionFFBlocks.Count != 0)
                    {
                        tempNodeList = descriptionFFBlocks;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "FindInvalidDescriptorNew", ex);
            }
            // The out parameters are set after the try block, so they are assigned even when an
            // exception was logged.
            xpos = convErrorX;
            ypos = convErrorY;
            return tempNodeList;
        }
        /// <summary>
        /// It updates the ConvError nodes by checking if the Y value of the ffb block is changed or not.
        /// </summary>
        /// <param name="ldOutPutSourceNode">Node to which ConvError nodes to be added</param>
        private void UpdateConvErrorNodes(XmlNode ldOutPutSourceNode)
        {
            // Nothing happens unless at least one instance-keyed marker is queued and there is an
            // output node to append to.
            if (_convErrorNodeListWithInstance.Count > 0 && ldOutPutSourceNode != null)
            {
                // Final values are read from the output node's children and matched by key against
                // the values recorded before the program nodes were generated.
                Dictionary<string, string> allFfbBlockAfterGeneratingAllProgramNodes = CreateDictionaryAllFfbBlock(ldOutPutSourceNode.ChildNodes);
                Dictionary<string, int> allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();

                foreach (KeyValuePair<string, string> keypair in _allFfbBlockInitialPosYValueForConvError)
                {
                    foreach (KeyValuePair<string, string> allFfbBlockKeyValue in allFfbBlockAfterGeneratingAllProgramNodes)
                    {
                        if (keypair.Key == allFfbBlockKeyValue.Key)
                        {
                            // The shift is final minus initial. A block that starts at posY 10 and
                            // ends at 14 gives +4. Both dictionaries have unique keys, so each key
                            // is added at most once.
                            allFfbBlockPosYDifferenceValue.Add(keypair.Key, int.Parse(allFfbBlockKeyValue.Value, CultureInfo.InvariantCulture) - int.Parse(keypair.Value, CultureInfo.InvariantCulture));
                        }
                    }
                }
                // Both dictionaries are emptied so that the next network or section starts from
                // new initial values.
                _allFfbBlockInitialPosYValueForConvError.Clear();
                allFfbBlockAfterGeneratingAllProgramNodes.Clear();
                // Only markers whose instance key has a recorded shift reach the updated list.
                // Markers for blocks absent from the output are not appended.
                ProcessConvErrorNodeList(allFfbBlockPosYDifferenceValue);
                foreach (var convErrorNode in _updatedconvErrorNodeList)
                {
                    if (ldOutPutSourceNode.OwnerDocument != null)
                    {
                        XmlNode importNode = ldOutPutSourceNode.OwnerDocument.ImportNode(convErrorNode, true);
                        ldOutPutSourceNode.AppendChild(importNode);
                    }
                }

                // Emptied after appending so a later call does not append the same markers again.
                _updatedconvErrorNodeList.Clear();
            }
        }



        /// <summary>
        /// Shifts each queued marker whose instance name has a recorded posY difference and
        /// collects it for appending. The node is changed in place, so a marker at posY 12 with a
        /// shift of +4 ends at 16. A shift of 0 still adds the marker.
        /// </summary>
        private void ProcessConvErrorNodeList(Dictionary<string, int> allFfbBlockPosYDifferenceValue)
        {

            foreach (KeyValuePair<string, XmlNode> convErrorEntry in _convErrorNodeListWithInstance)
            {
                foreach (KeyValuePair<string, int> keyValuePair in allFfbBlockPosYDifferenceValue)
                {
                    if (convErrorEntry.Key == keyValuePair.Key)
                    {
                        XmlNode convErrorPosition = convErrorEntry.Value.SelectSingleNode("./objPosition");
                        if (convErrorPosition != null && convErrorPosition.Attributes != null)
                        {
                            convErrorPosition.Attributes.GetNamedItem("posY").Value = (int.Parse(convErrorPosition.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture) + keyValuePair.Value).ToString(CultureInfo.InvariantCulture);
                        }
                        _updatedconvErrorNodeList.Add(convErrorEntry.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Validates addresses for overlaping.
        /// </summary>
        /// <param name="ldProgramAsValidTypeLineChunks">ld program split up</param>
        private void ValidateAddressOverlapping(List<XmlNode> ldProgramAsValidTypeLineChunks)
        {
            // Each chunk is checked on its own: descriptors and word addresses are gathered per
            // network, and matches are searched only in that network's XML.
            foreach (var program in ldProgramAsValidTypeLineChunks)
            {
                GetInvalidStatementsFromOperateBlock(program);
                List<string> listOfInvalidDescriptors = new List<string>();
                foreach (XmlNode childnode in program.ChildNodes)
                {
                    // Only the values of the returned dictionary are used as descriptor strings.
                    // The keys are ignored.
                    Dictionary<string, string> invalidDescriptorsInFFBBlocks = FindInvalidDescriptorNew(childnode);
                    if (invalidDescriptorsInFFBBlocks != null && invalidDescriptorsInFFBBlocks.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> keyValuePair in invalidDescriptorsInFFBBlocks)
                        {
                            listOfInvalidDescriptors.Add(keyValuePair.Value);
                        }
                    }
                }
                // Odd double-word or float descriptors become the list of word addresses they
                // cover, duplicates kept.
                List<string> findListOfAddresses = FindListOfAddresses(listOfInvalidDescriptors);

                foreach (string address in findListOfAddresses)
                {
                    // The address must not be followed by another digit in the network's XML, so
                    // "%MW1" does not match "%MW10" or "%MW123".
                    if (Regex.IsMatch(program.InnerXml, Regex.Escape(address) + @"(?!\d)"))
                    {
                        // One message is added for each matching address, so an address listed
                        // twice gives two messages.
                        _addressOverlappingStringsList.Add((ResourceLoader.GetResource("OverlappingMemoryUsage") as string) + " " + address);
                        int convErrorX = 0;
                        int convErrorY = 0;

                        // The XPath picks every FFBBlock that is last among its siblings, and
                        // SelectSingleNode returns the first of those in document order. That
                        // block anchors the marker.
                        XmlNode lastNodeInNetwork = program.SelectSingleNode(".//FFBBlock[position() = last()]");
                        if (lastNodeInNetwork != null)
                        {
                            XmlNode lastNodeInNetworkPosition = lastNodeInNetwork.SelectSingleNode("./objPosition");
                            string instancnename = string.Empty;
                            if (lastNodeInNetwork.Attributes != null)
                            {
                                // The instance name stays empty when the block has no attributes,
                                // and it then becomes the marker's key.
                                instancnename = lastNodeInNetwork.Attributes.GetNamedItem("instanceName").Value;
                            }
                            if (lastNodeInNetworkPosition != null && lastNodeInNetworkPosition.Attributes != null)
                            {
                                convErrorY = int.Parse(lastNodeInNetworkPosition.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture);
                                convErrorX = int.Parse(lastNodeInNetworkPosition.Attributes.GetNamedItem("posX").Value, CultureInfo.InvariantCulture);
                            }
                            // A marker is queued only when the network has an FFB block. Without a
                            // position it is placed at X 2, Y 0.
                            NodeGeneratorForConvErrorBlock(convErrorX, convErrorY, instancnename);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the ConvError blocks in the output xml.
        /// </summary>
        private void NodeGeneratorForConvErrorBlock(int convErrorX, int convErrorY, string instancename)
        {
            try
            {
                // Same template loading and placement as the system-bit generators, but the marker
                // is keyed by instance name so UpdateConvErrorNodes can shift it with its block.
                string tempNodeData = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK.xml");
                XmlDocument xmltempDoc = new XmlDocument();
                XmlNode returnNode;

                xmltempDoc.LoadXml(tempNodeData);

                returnNode = xmltempDoc.DocumentElement;

                if (returnNode != null)
                {
                    XmlNode objposition = returnNode.SelectSingleNode("./objPosition");

                    if (objposition != null && objposition.Attributes != null)
                    {
                        objposition.Attributes.GetNamedItem("posX").Value = (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                        objposition.Attributes.GetNamedItem("posY").Value = convErrorY.ToString(CultureInfo.InvariantCulture);
                    }
                    // Add with an instance name already present throws. The exception is logged
                    // and the earlier marker for that instance is kept.
                    _convErrorNodeListWithInstance.Add(instancename, returnNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "NodeGeneratorForConvErrorBlock", ex);
            }
        }
        /// <summary>
        /// Number of invalid descriptors in opeate Block
        /// </summary>
        /// <param name="operateBlockStatements">expressions in operate Block</param>
        private List<string> FindInvalidDescriptorsInOperateBlock(List<string> operateBlockStatements)
        {
            List<string> listOfInvalidDescriptors = new List<string>();
            foreach (string statement in operateBlockStatements)
            {
                List<string> descriptorTokens = new List<string>();

                // Tokens are split on _terminatingTokens, empty pieces are dropped, and
                // GetValidTokensForInvalidDescriptor filters the rest before the address test.
                descriptorTokens.AddRange(statement.Split(_terminatingTokens, StringSplitOptions.None));
                // Called for each statement for its effect on the converter's state. Its return
                // value is not used here.
                GetStringsWhichNeedPushForInvalidDescriptor(statement);
                descriptorTokens.RemoveAll(x => x == String.Empty);
                descriptorTokens = GetValidTokensForInvalidDescriptor(descriptorTokens);
                foreach (string desc in descriptorTokens)
                {
                    if ((desc.ToUpper().StartsWith("%MD")) ||
                        (desc.ToUpper().StartsWith("%MF")))
                    {
                        // Only the first run of digits is tested. "%MD5" is odd and listed, "%MD4"
                        // is not, and "%MD4[1]" is judged by 4 alone.
                        if (int.Parse(Regex.Match(desc, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) % 2 != 0)
                        {
                            listOfInvalidDescriptors.Add(desc);
                        }
                    }
                }
            }
            return listOfInvalidDescriptors;
        }
        /// <summary>
        /// Finds the word addresses covered by the invalid descriptors.
        /// </summary>
        /// <param name="listOfInvalidDescriptors">Number of invalid descriptors</param>
        private List<string> FindListOfAddresses(List<string> listOfInvalidDescriptors)
        {
            // The four anchored patterns cannot match the same string, so each descriptor expands
            // at most once. A descriptor matching none adds nothing.
            List<string> listOfValidAddresses = new List<string>();

            foreach (string invaliddesc in listOfInvalidDescriptors)
            {
                if (Regex.IsMatch(invaliddesc, @"^%(M[D|F])(\d+)$", RegexOptions.IgnoreCase))
                {
                    // A plain descriptor covers two words starting at its number: "%MD5" gives
                    // %MW5 and %MW6.
                    int start = int.Parse(Regex.Match(invaliddesc, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);

                    listOfValidAddresses.Add("%MW" + start.ToString());
                    listOfValidAddresses.Add("%MW" + (start + 1).ToString());
                }
                if (Regex.IsMatch(invaliddesc, @"^%(M[D|F])(\d+)\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    int start = int.Parse(Regex.Match(invaliddesc, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    // The trailing number is a count of double words, doubled into words. "%MD5:3"
                    // gives end 6, so %MW5 through %MW10 are listed.
                    int end = int.Parse(Regex.Match(invaliddesc, @"(\d+)$", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) * 2;

                    for (int i = 0; i < end; i++)
                    {
                        listOfValidAddresses.Add("%MW" + (start + i).ToString());
                    }
                }
                if (Regex.IsMatch(invaliddesc, @"^%(M[D|F])(\d+)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    int registerAddress = int.Parse(Regex.Match(invaliddesc, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);

                    // The bracket text is matched with its brackets, which are stripped before
                    // parsing. The index is doubled because each element spans two words.
                    int index = int.Parse(Regex.Match(invaliddesc, @"\[(\d+)\]$", RegexOptions.IgnoreCase).ToString().Replace("[", string.Empty).Replace("]", string.Empty), CultureInfo.InvariantCulture) * 2;

                    // For "%MD5[2]" the index becomes 4, so %MW9 and %MW10 are listed.
                    int newIndex = registerAddress + index;
                    listOfValidAddresses.Add("%MW" + newIndex.ToString());
                    listOfValidAddresses.Add("%MW" + (newIndex + 1).ToString());

                }
                if (Regex.IsMatch(invaliddesc, @"^%(M[D|F])(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    int registerAddress = int.Parse(Regex.Match(invaliddesc, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);

                    int end = int.Parse(Regex.Match(invaliddesc, @"(\d+)$", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) * 2;

                    // Both bounds are doubled word offsets added to the base. For "%MD5[1]:4",
                    // start = 2 and end = 8, so %MW7 through %MW14 are listed. The loop runs from
                    // start to start plus end, covering the whole length after the index.
                    int start = int.Parse(Regex.Match(invaliddesc, @"\[(\d+)\]", RegexOptions.IgnoreCase).ToString().Replace("[", string.Empty).Replace("]", string.Empty), CultureInfo.InvariantCulture) * 2;

                    int index = registerAddress;
                    for (int i = start; i < start + end; i++)
                    {
                        listOfValidAddresses.Add("%MW" + (index + i).ToString());
                    }
                }
            }
            return listOfValidAddresses;
        }

        /// <summary>
        /// It updates the Y position of the TextBox nodes relative to the given Y value.
        /// </summary>
        /// <param name="list">TextBox list</param>
        /// <param name="posY">TextBox posY</param>
        private void ProcessTextBoxNodeList(List<XmlNode> list, string posY)
        {
            try
            {
                // The countdown stacks the boxes in rows just above posY in list order. Three
                // boxes with posY "20" get 17, 18 and 19.
                int count = list.Count();

                foreach (XmlNode textbox in list)
                {
                    XmlNode posTextbox = textbox.SelectSingleNode("./objPosition");
                    if (posTextbox != null && posTextbox.Attributes != null)
                    {
                        posTextbox.Attributes.GetNamedItem("posY").Value = (int.Parse(posY, CultureInfo.InvariantCulture) - count).ToString(CultureInfo.InvariantCulture);
                    }
                    // Every box is added to _updatedTextBoxList, including one that has no
                    // objPosition.
                    _updatedTextBoxList.Add(textbox);
                    count--;
                }
            }
            catch (Exception ex)
            {
                // A posY that does not parse is logged here, and boxes already added stay in the
                // updated list.
                LogManager.WriteErrorLog("LDConverter", "ProcessTextBoxNodeList", ex);
            }
        }

        /// <summary>
        /// It updates the TextBox nodes by checking if the Y value of the ffb block is changed or not.
        /// </summary>
        /// <param name="textBoxListBeforeCurrentInstance">TextBox lists by instance name</param>
        /// <param name="allFfbBlockPosYDifferenceValue">All Ffb block Y difference</param>
        private void ProcessTextBoxNodeListNew(Dictionary<string, List<XmlNode>> textBoxListBeforeCurrentInstance, Dictionary<string, int> allFfbBlockPosYDifferenceValue)
        {
            try
            {

                // Only text boxes whose instance name has a recorded difference are shifted and
                // added. Boxes under any other key are left out of _updatedTextBoxList.
                foreach (KeyValuePair<string, List<XmlNode>> keyValuePairs in textBoxListBeforeCurrentInstance)
                {
                    foreach (KeyValuePair<string, int> keyValuePair in allFfbBlockPosYDifferenceValue)
                    {
                        if (keyValuePair.Key == keyValuePairs.Key)
                        {
                            foreach (XmlNode textBox in keyValuePairs.Value)
                            {
                                XmlNode posTextbox = textBox.SelectSingleNode("./objPosition");
                                if (posTextbox != null && posTextbox.Attributes != null)
                                {
                                    // The shift adds the block's posY difference to the box's own
                                    // posY. A box at 8 with a shift of +3 moves to 11.
                                    posTextbox.Attributes.GetNamedItem("posY").Value = (int.Parse(posTextbox.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture) + keyValuePair.Value).ToString(CultureInfo.InvariantCulture);
                                }
                                _updatedTextBoxList.Add(textBox);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessTextBoxNodeListNew", ex);
            }
        }

        /// <summary>
        /// It updates the LinkFB nodes by checking if the Y value of the ffb block is changed or not.
        /// </summary>
        /// <param name="linkFbNodeList">linkFb list</param>
        /// <param name="allFfbBlockDifferenceValue">All Ffb block Y difference</param>
        private XmlNode ProcessLinkFbNodeList(List<XmlNode> linkFbNodeList, Dictionary<string, int> allFfbBlockDifferenceValue)
        {
            XmlDocument xmltempDoc = new XmlDocument();
            // With the XmlDocument default of not preserving whitespace, the whitespace inside the
            // literal is dropped, so the wrapper's children are only the imported link nodes.
            xmltempDoc.LoadXml("<linkFB>\r\n                       </linkFB>");
            XmlNode returnNode = xmltempDoc.DocumentElement;
            try
            {
                foreach (XmlNode convErrorNode in linkFbNodeList)
                {
                    if (returnNode != null && returnNode.OwnerDocument != null)
                    {
                        // The link nodes are deep-imported into the new wrapper, so the
                        // adjustments below change the copies and leave the input nodes untouched.
                        XmlNode importNode = returnNode.OwnerDocument.ImportNode(convErrorNode, true);
                        returnNode.AppendChild(importNode);
                    }
                }
                if (returnNode != null)
                {
                    foreach (XmlNode childNode in returnNode)
                    {
                        //Matching inputFB instance in Difference list
                        XmlAttributeCollection inputFbObjPositionAttributes = childNode.ChildNodes[0].Attributes;
                        if (inputFbObjPositionAttributes != null)
                        {
                            // Attributes are read by position. The first attribute of a link's
                            // first child is taken as the input block's instance name, so
                            // attribute order in the source XML matters.
                            string inputFbinstancename = inputFbObjPositionAttributes[0].Value;

                            foreach (KeyValuePair<string, int> keyValuePair in allFfbBlockDifferenceValue)
                            {
                                if (keyValuePair.Key == inputFbinstancename)
                                {
                                    XmlAttributeCollection portPositionAttributes = childNode.ChildNodes[0].ChildNodes[0].Attributes;
                                    if (portPositionAttributes != null)
                                    {
                                        // The second attribute of the port's first child is
                                        // treated as its Y value and shifted by the block's
                                        // difference. A Y of 30 with +4 becomes 34.
                                        int ypos = int.Parse(portPositionAttributes[1].Value, CultureInfo.InvariantCulture);
                                        portPositionAttributes[1].Value = ((ypos + keyValuePair.Value).ToString(CultureInfo.InvariantCulture));
                                    }
                                }
                            }
                        }

                        //Matching outputFB instance in Difference list
                        XmlAttributeCollection outputFbObjPositionAttributes = childNode.ChildNodes[1].Attributes;
                        if (outputFbObjPositionAttributes != null)
                        {
                            string outputFbinstancename = outputFbObjPositionAttributes[0].Value;
                            foreach (KeyValuePair<string, int> keyValuePair in allFfbBlockDifferenceValue)
                            {
                                if (keyValuePair.Key == outputFbinstancename)
                                {
                                    XmlAttributeCollection portPositionAttributes = childNode.ChildNodes[1].ChildNodes[0].Attributes;
                                    if (portPositionAttributes != null)
                                    {
                                        int ypos = int.Parse(portPositionAttributes[1].Value, CultureInfo.InvariantCulture);
                                        portPositionAttributes[1].Value = ((ypos + keyValuePair.Value).ToString(CultureInfo.InvariantCulture));
                                    }
                                }
                            }
                        }
                    }
                }
                // The caller's dictionary is emptied, so the same differences cannot be used for
                // anything after this call.
                allFfbBlockDifferenceValue.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessLinkFbNodeList", ex);
            }
            // The wrapper is returned even after a logged exception, holding whatever adjustments
            // were made before the failure.
            return returnNode;
        }

        /// <summary>
        /// Converts the input expression as a valid expression by replacing the MD and MF with MW.
        /// </summary>
        /// <param name="expression">The expression to be converted.</param>
        /// <returns>A valid expression based on the provided input.</returns>
        public string ConvertExpressionForInvalidDescriptor(string expression)
        {
            try
            {
                if (expression != null)
                {
                    // The check is case-insensitive, and expressions without these four prefixes
                    // come back unchanged apart from the newline collapse at the end.
                    if (expression.ToUpper().Contains("%MD") || expression.ToUpper().Contains("%MF") || expression.ToUpper().Contains("%KD") || expression.ToUpper().Contains("%KF"))
                    {
                        // The loop below reads _validTokens and _expressionMapping after this
                        // call, and the first mapping entry for each token is its replacement
                        // text.
                        ParseAndGenerateForExpressions(expression, string.Empty);

                        if (!PerformOnlyAnalysis)
                        {
                            foreach (var token in _validTokens)
                            {
                                // A token with no mapping entry throws here. The exception is
                                // logged, and the expression keeps any replacements made before
                                // it.
                                List<string> mappingList = _expressionMapping[token];

                                if (CountStringOccurrences(expression, token) > 1)
                                {
                                    // The lookahead skips occurrences followed by ":digits", a
                                    // bracket or more word characters, so "%MD5:2" and "%MD51" are
                                    // not touched when the token is "%MD5". Trailing whitespace is
                                    // consumed and replaced by one space.
                                    string pattern = Regex.Escape(token) + @"\s*(?!:\s*\d+|\[|\w+)";
                                    string replacement = mappingList[0] + " ";

                                    expression = Regex.Replace(expression, pattern, replacement);

                                }
                                else if (expression != null)
                                {
                                    // An ordinal search is case-sensitive, so a token found only
                                    // in another case leaves the expression unchanged.
                                    int index = expression.IndexOf(token, StringComparison.Ordinal);
                                    if (index > 0)
                                    {
                                        // A space is inserted when the token is glued to the
                                        // previous character. With replacement V, "(%MD5)" becomes
                                        // "( V)".
                                        expression = char.IsWhiteSpace(expression[index - 1]) ? expression.Replace(token, mappingList[0]) : expression.Replace(token, " " + mappingList[0]);
                                    }
                                    else if (index == 0)
                                    {
                                        expression = expression.Replace(token, mappingList[0]);
                                    }
                                }
                            }
                            // In analysis-only mode no replacement is made and these collections
                            // are not cleared here.
                            _validTokens.Clear();
                            _expressionMapping.Clear();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ConvertExpressionForInvalidDescriptor", ex);
            }
            // Any run of two or more CR or LF characters becomes one newline, so "\r\n\r\n" and a
            // single "\r\n" both become Environment.NewLine.
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }
        /// <summary>
        /// Converts the input expression as a valid expression by replacing the MD and MF with MW.
        /// </summary>
        /// <param name="expression">The expression to be converted.</param>
        /// <returns>Converted expression</returns>
        private string ConvertExpressionForAlignmentConstraint(string expression)
        {
            try
            {
                // The substitution below reads _validTokens and _expressionMapping after this
                // call, and each token is replaced by the first entry of its mapping.
                ParseAndGenerateForAlignmentConstraint(expression);

                if (!PerformOnlyAnalysis)
                {
                    foreach (var token in _validTokens)
                    {
                        List<string> mappingList = _expressionMapping[token];

                        // Plain Replace changes every occurrence of the token, with none of the
                        // spacing or suffix checks used by ConvertExpressionForInvalidDescriptor.
                        expression = expression.Replace(token, mappingList[0]);
                    }
                }
                // Unlike ConvertExpressionForInvalidDescriptor, both collections are cleared in
                // analysis-only mode too.
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ConvertExpressionForAlignmentConstraint", ex);
            }
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }
        /// <summary>
        /// Generates push pull statements for alignment constraints.
        /// </summary>
        /// <param name="token">The token used to construct the push pull statements.</param>
        private void GenerateAndUpdatePushPullStatementsForAlignmentConstraint(string token)
        {
            try
            {
                // The mapping list is read by position: the entries at index 0, 2 and 1 go to the
                // mapping object, and index 2 also selects the data type handler.
                List<string> variableMapping = _expressionMapping[token];

                VariableToTokenMapping pushPullVariableMapping = new VariableToTokenMapping(token,variableMapping[0], variableMapping[2], variableMapping[1],"");


                if (PerformOnlyAnalysis)
                {
                    // In analysis mode the handler is used only when it implements
                    // IDataTypePushPullGenerator, and no statement or report message is produced.
                    if (VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableMapping[2]) is IDataTypePushPullGenerator variableManager)
                    {
                        variableManager.Analyze(token);
                    }
                }

                else
                {
                    // The report line pairs the OddAddressManipulation message with the token and
                    // its second mapping entry.
                    DetailedReportGenerator.AddMessageToConversionReport
                        (ResourceLoader.GetResource("OddAddressManipulation") as string, token, variableMapping[1]);

                    // CheckIsPushNeeded picks one direction, so each call generates either a push
                    // or a pull statement, never both.
                    if (CheckIsPushNeeded(token))
                    {
                        pushPullVariableMapping.OperationType = "Push";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableMapping[2]).
                            GeneratePullPushStatementForDataType(pushPullVariableMapping);

                        // An empty statement is dropped: nothing goes into the lists, the
                        // flip-flop sections or the instance generator.
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                            // The statement is recorded in PushList and also passed to the model's
                            // flip-flop section for the current section type.
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint("Push", token);
                        }
                    }
                    else
                    {
                        pushPullVariableMapping.OperationType = "Pull";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableMapping[2])
                            .GeneratePullPushStatementForDataType(pushPullVariableMapping);

                        if (PushPullStatement != string.Empty)
                        {
                            // The pull path mirrors the push path, using PullList and the "pull"
                            // section name.
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint("Pull", token);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing mapping entry for the token, is logged, and
                // no statement is recorded for that token.
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdatePushPullStatementsForAlignmentConstraint", ex);
            }
        }
        #endregion
    }
}
