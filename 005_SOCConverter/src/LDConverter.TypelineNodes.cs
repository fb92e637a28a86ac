using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SOCConverter.Constants;
using SOCConverter.LDConversion;
using SOCResources.Resources;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Interfaces;
using SOCUtility.TopoogicalAddrHandling;

namespace SOCConverter
{
    /// <summary>
    /// Implementation of LD GraphicConverter
    /// </summary>
    public partial class LDConverter : GraphicConverter
    {
        #region Protected Method Section

        /// <summary>
        /// New method to generate the variable,params for direct topological address.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForDirectTopoAddr(string token)
        {
            // This length is local and starts at 0, so the check below always passes and every new
            // token is inserted at index 0 of _validTokens. The most recently resolved address
            // therefore sits at the front of the list.
            var tokenLength = 0;
            var tokenindex = 0;
            var variableName = string.Empty;

            try
            {
                if (Helper.IsTopoAddressMatchingWithQuantumTopoAddr(token, _unityModel)
                   || Helper.IsTopoAddressMatchingWithPremiumTopoAddr(token, _unityModel))
                {
                    // Only addresses that match the Quantum or Premium topological format reach
                    // this lookup. For any other token the method returns an empty string, and
                    // nothing is added to the mappings.
                    var lVarInfo = TopologicalAddrHandler.GetVarInfoForDirectTopoAddr(token);
                    if (lVarInfo != null)
                    {
                        variableName = lVarInfo.VarName;
                        // This guard registers each token only once. A repeated token returns its
                        // variable name again but adds no second mapping entry and no second
                        // linking code. An empty variable name is never registered.
                        if (!_expressionMapping.ContainsKey(token) && variableName != string.Empty)
                        {
                            if (token.Length >= tokenLength)
                            {
                                tokenLength = token.Length;
                                _validTokens.Insert(tokenindex, token);
                            }
                            else
                            {
                                _validTokens.Add(token);
                            }

                            // The mapping for a direct topological address holds a single element,
                            // the variable name. Code that reads indices 1 or 2 of a mapping entry
                            // expects the three-element entries built elsewhere.
                            _expressionMapping.Add(token, new List<string> { variableName });

                            // Adding link logic for direct topo address should work only in premium
                            if (_unityModel.GetProjectFamily() == "Premium" || _unityModel.IsM580ApplicationAsInputOnlyPremium)
                            {
                                // Linking code is added only for the Premium family, or for an
                                // M580 application whose input is Premium only. Other families
                                // still get the variable substitution.
                                AddSTLinkingCodeForDirectTopoAddress(token, lVarInfo);
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any failure is logged and swallowed. The caller receives whatever variableName
                // held at that point, which may be an empty string.
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdateVarParamsForDirectTopoAddr", ex);
            }

            return variableName;
        }

        /// <summary>
        /// New method to generate the push pull statements for IO constrained data.
        /// |NOTE|: This check was originally placed in the handling of quantum validation constraint [code structure] because
        /// variables had to be pre-generated and relevant addOn instruction added before processing could begin
        /// (unlike in the case of other validation constraints, Alignment could be processed after [and it still is!]) 
        /// </summary>
        /// <param name="token">Symbol @ Address</param>
        /// <param name="pushPullFlag">pushPullFlag</param>
        private void GenPushPullStatementsForAlignmentConstraintInputOutputData(string token, string pushPullFlag)
        {
            try
            {
                // The indexer throws if the token has no mapping. The catch below then logs the
                // error and no push or pull is produced.
                var SymbolToAddressMapping = _expressionMapping[token];

                // The constructor takes the mapping elements in the order 0, 2, 1, not in index
                // order. Keep this order if the layout of the mapping list changes.
                var mapping = new VariableToTokenMapping(
                    token,
                    SymbolToAddressMapping[0],
                    SymbolToAddressMapping[2],
                    SymbolToAddressMapping[1],
                    string.Empty) // blank string represents dummy io counter which was originally part of the function
                    ;
                
                // In analysis mode only the data type handler's analysis runs. Nothing is written
                // to the report, the push/pull lists or the flip-flop sections.
                if (PerformOnlyAnalysis)
                {
                    var dataTypeHandler =
                        VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                            SymbolToAddressMapping[2]);
                    // A null handler is tolerated here. On the conversion path below the handler
                    // is dereferenced directly, so a null handler there ends in the catch.
                    dataTypeHandler?.Analyze(token);
                }

                else
                {
                    // check odd address manipulation: adding result of comparision of token and push/pull statement variable to conversion report
                    DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("OddAddressManipulation") as string, token, SymbolToAddressMapping[1]);

            
                    // write push or pull pull statement
                    if (pushPullFlag.Equals("OUT"))
                    {
                        // Any flag other than "OUT" is treated as a pull, including null. A null
                        // flag makes Equals throw before either branch runs.
                        mapping.OperationType = "Push";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, SymbolToAddressMapping[2])
                                            .GeneratePullPushStatementForDataType(mapping);
                        // An empty statement means the handler generated nothing. In that case no
                        // list entry, section update or instance is added.
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                            // The instance is registered only after its statement is accepted, so
                            // the variable list never holds an instance that has no statement.
                            PushPullInstanceGeneratorForAlignmentConstraint(mapping.OperationType, token);
                        }
                    }
                    else
                    {
                        mapping.OperationType = "Pull";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, SymbolToAddressMapping[2])
                                           .GeneratePullPushStatementForDataType(mapping);
                        if (PushPullStatement != string.Empty)
                        {
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(mapping.OperationType, token);
                        }
                    }
                }
                

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateInvalidDescriptorInputOutput", ex);
            }
        }

        /// <summary>
        /// Generate the push/pull instance for Invalid Descriptor and update that into varlist file.
        /// </summary>
        /// <param name="pushPullType">Push/Pull Operation type</param>
        /// <param name="token">Symbol @ Address</param>
        private void PushPullInstanceGeneratorForAlignmentConstraint(string pushPullType,string token)
        {
            try
            {
                // This relies on element 2 of the mapping being present. A one-element mapping,
                // such as one from a direct topological address, throws here and is only logged.
                var SymbolToAddressMapping = _expressionMapping[token];

                var resultVariableName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, SymbolToAddressMapping[2])
                    .GetDfbInstanceNameForDataType(pushPullType);

                var resultVariableType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, SymbolToAddressMapping[2])
                    .GetDfbTypeForDataType(pushPullType);

                // The same name and type are passed twice. The instance name serves as both
                // arguments, and the DFB type fills both type arguments.
                _unityModel.GetVariableInstancesData().UpdateVariablelist(resultVariableName, resultVariableName, resultVariableType, resultVariableType, string.Empty);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushPullInstanceGeneratorForAlignmentConstraint", ex);
            }
        }

        /// <summary>
        /// Generate the push/pull instance for Invalid Descriptor and update that into varlist file.
        /// </summary>
        /// <param name="pushPullStatementData">Push/Pull statement for Invalid Descriptor</param>
        private void GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(string pushPullStatementData)
        {
            try
            {
                // The returned list holds pairs of instance name and DFB type. Only the first pair
                // is registered, even when the statement matched several markers.
                var pushPullInstanceDetail = PushPullInstanceGenerator(pushPullStatementData);
                if (pushPullInstanceDetail != null && pushPullInstanceDetail.Count > 0)
                {
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(pushPullInstanceDetail[0], pushPullInstanceDetail[0], pushPullInstanceDetail[1], pushPullInstanceDetail[1], string.Empty);
                }

                // The instance is added to the expression mapping once, as a three-element entry
                // with an empty third value. This keeps index 2 readable for later lookups.
                if ((pushPullInstanceDetail != null) && (pushPullInstanceDetail.Count > 0) && (!_expressionMapping.ContainsKey(pushPullInstanceDetail[0])))
                {
                    _expressionMapping.Add(pushPullInstanceDetail[0], new List<string> { pushPullInstanceDetail[0], pushPullInstanceDetail[1], string.Empty });
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor", ex);
            }
        }

        /// <summary>
        /// Parse the input string get a list of type variable that need to push
        /// The string can be used in Operate Block or In Compare Block 
        /// This are the variables in left side of ":=" or "="
        /// Algorithm: Use regex to find the pattern like "%"{.}+":=" or "%"{.}+"="
        /// </summary>
        /// <param name="expression">FFB could be Operate Block or Compare Block</param>
        public void GetStringsWhichNeedPushForInvalidDescriptor(string expression)
        {
            try
            {
                // The list is cleared before the null check, so a null expression leaves it empty
                // rather than holding the previous block's targets.
                _listNeedPush.Clear();
                if (expression == null)
                {
                    return;
                }

                // All whitespace runs are collapsed into single spaces. This lets the lookbehind
                // and lookahead in the pattern match across line breaks and tabs.
                string newString = Regex.Replace(expression, pattern: @"\s+", replacement: " ");

                // This captures each assignment target, meaning the text just before ":=". The
                // target may follow the start of the text, whitespace, ":=", DO or THEN, and may
                // carry an index or bit suffix. Example: "IF X THEN %MW10 := 5;" yields "%MW10". A
                // plain "=" comparison is not captured, because the lookahead requires ":=".
                _listNeedPush = Regex.Matches(newString, @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)", RegexOptions.IgnoreCase)
                                     .Cast<Match>().Select(m => m.Value.Trim()).ToList();
                // WriteAddressData is only appended to and never cleared here, so it accumulates
                // targets across every expression processed.
                WriteAddressData.AddRange(_listNeedPush);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetStringsWhichNeedPushForInvalidDescriptor", ex);
            }
        }

        /// <summary>
        /// Push Pull Instance Generate
        /// </summary>
        /// <param name="pushPullStatement">Push Pull statement</param>
        /// <returns>DFB Instance and format</returns>
        private List<string> PushPullInstanceGenerator(string pushPullStatement)
        {
            // An empty list is returned when no marker matches, or on an exception. Callers check
            // Count before indexing.
            List<string> pushPullInstanceDetails = new List<string>();

            try
            {
                // Each check is a substring test and the checks are independent, so one statement
                // can add several pairs. The order of these checks decides which pair comes first.
                if (pushPullStatement.Contains("Pull_MD"))
                {
                    pushPullInstanceDetails.Add("Pull_MD");
                    pushPullInstanceDetails.Add("INTS_AS_DINT");
                }

                if (pushPullStatement.Contains("Push_MD"))
                {
                    pushPullInstanceDetails.Add("Push_MD");
                    pushPullInstanceDetails.Add("DINT_AS_INTS");
                }

                if (pushPullStatement.Contains("Pull_ArMD"))
                {
                    pushPullInstanceDetails.Add("Pull_ArMD");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Push_ArMD"))
                {
                    pushPullInstanceDetails.Add("Push_ArMD");
                    pushPullInstanceDetails.Add("COPY_ARDINT_ARINT");
                }

                // Pull_KD and Pull_ArKD have no push counterpart here; only pull pairs are
                // produced for them.
                if (pushPullStatement.Contains("Pull_KD"))
                {
                    pushPullInstanceDetails.Add("Pull_KD");
                    pushPullInstanceDetails.Add("INTS_AS_DINT");
                }

                if (pushPullStatement.Contains("Pull_ArKD"))
                {
                    pushPullInstanceDetails.Add("Pull_ArKD");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Pull_MF"))
                {
                    pushPullInstanceDetails.Add("Pull_MF");
                    pushPullInstanceDetails.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Push_MF"))
                {
                    pushPullInstanceDetails.Add("Push_MF");
                    pushPullInstanceDetails.Add("REAL_AS_INTS");
                }

                if (pushPullStatement.Contains("Pull_ArMF"))
                {
                    pushPullInstanceDetails.Add("Pull_ArMF");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARREAL");
                }

                if (pushPullStatement.Contains("Push_ArMF"))
                {
                    pushPullInstanceDetails.Add("Push_ArMF");
                    pushPullInstanceDetails.Add("COPY_ARREAL_ARINT");
                }

                if (pushPullStatement.Contains("Pull_KF"))
                {
                    pushPullInstanceDetails.Add("Pull_KF");
                    pushPullInstanceDetails.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Pull_ArKF"))
                {
                    pushPullInstanceDetails.Add("Pull_ArKF");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARREAL");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushPullInstanceGenerator", ex);
            }

            return pushPullInstanceDetails;
        }

        /// <summary>
        /// Parse the input string and use regex to find the valid token
        /// This function does not add or remove the elements
        /// </summary>
        /// <param name="expressionTokens">list of token</param>
        /// <returns>return the list of token</returns>
        private List<string> GetValidTokensForInvalidDescriptor(List<string> expressionTokens)
        {
            List<string> listPushPull = new List<string>();
            try
            {
                foreach (string str in expressionTokens)
                {
                    // Only tokens that start with "%" after trimming are kept, and their original
                    // order is preserved. A null element throws, which ends the loop; the catch
                    // then logs it and returns the tokens collected so far.
                    var token = str.Trim();
                    if (token.StartsWith("%"))
                        listPushPull.Add(token);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidTokensForInvalidDescriptor", ex);
            }

            return listPushPull;
        }

        /// <summary>
        /// Return the number of occurrences of a pattern in the string
        /// </summary>
        /// <param name="text">Search string</param>
        /// <param name="pattern">pattern</param>
        /// <returns>number of occurrences of a pattern</returns>
        public int CountStringOccurrences(string text, string pattern)
        {
            // Loop through all instances of the string 'text'.
            int count = 0;
            int i = 0;
            try
            {
                // Matches do not overlap, because the search resumes after the whole pattern.
                // Example: text "aaaa" with pattern "aa" gives 2. A null text or pattern gives 0.
                // An empty pattern would never advance, so callers must pass a non-empty pattern.
                while (pattern != null && text != null && (i = text.IndexOf(pattern, i, StringComparison.InvariantCulture)) != -1)
                {
                    i += pattern.Length;
                    count++;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CountStringOccurrences", ex);
            }
            return count;
        }

        /// <summary>
        /// Check varTag is in listNeedPush 
        /// </summary>
        /// <param name="varTag">VariableTag</param>
        /// <returns>flag</returns>
        private bool CheckIsPushNeeded(string varTag)
        {
            foreach (var element in _listNeedPush)
            {
                if (element == varTag)
                {
                    // Only the first equal entry is removed. A tag that was assigned twice returns
                    // true for two calls. The immediate return keeps the removal from disturbing
                    // the running foreach.
                    _listNeedPush.Remove(varTag);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// This sorts the text boxes by their Y position. It also snapshots the initial Y position
        /// of every FFB block, and every linkFB node, from the unconverted source.
        /// </summary>
        private void SortTextBoxListByPositionY()
        {
            try
            {
                var textBoxNodeList = CreateTextBoxNodeList(LdSourceNode);
                SortTextBoxNodeList = textBoxNodeList.OrderBy((XmlNode o) =>
                {
                    var attributeCollection = o.SelectSingleNode("./objPosition")?.Attributes;
                    // The second attribute of objPosition is taken as the Y value by position, not
                    // by name. A node with no objPosition sorts as 0. A non-numeric value throws,
                    // and the catch then leaves the sorted list and the dictionaries below
                    // unassigned.
                    return attributeCollection != null ? int.Parse(attributeCollection[1].Value, CultureInfo.InvariantCulture) : 0;
                }).ToList();

                // Three separate dictionaries are built from the same source so that the FFB, text
                // box and conversion error handlers can each change their own copy without
                // affecting the others.
                _allFfbBlockInitialPosYValue = CreateDictionaryAllFfbBlock(LdSourceNode.ChildNodes[0].ChildNodes);
                _allFfbBlockInitialPosYValueForTextBox = CreateDictionaryAllFfbBlock(LdSourceNode.ChildNodes[0].ChildNodes);
                _allFfbBlockInitialPosYValueForConvError = CreateDictionaryAllFfbBlock(LdSourceNode.ChildNodes[0].ChildNodes);
                _linkFbNodeList = CreateLinkFBList(LdSourceNode);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SortTextBoxListByPositionY", ex);
            }
        }

        /// <summary>
        /// This searches the whole subtree for linkFB elements at any depth. The overload below
        /// looks only at the direct entries of the given list.
        /// </summary>
        private List<XmlNode> CreateLinkFBList(XmlNode ldSourceNode)
        {
            var linkFbNodeList = new List<XmlNode>();
            try
            {
                if (ldSourceNode != null)
                {
                    var xmlNodeList = ldSourceNode.SelectNodes(".//linkFB");
                    if (xmlNodeList != null)
                    {
                        linkFbNodeList.AddRange(xmlNodeList.Cast<XmlNode>());
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateLinkFBList", ex);
            }

            return linkFbNodeList;
        }

        private List<XmlNode> CreateLinkFBList(XmlNodeList xmlNodeList)
        {
            var linkFbNodeList = new List<XmlNode>();
            try
            {
                foreach (XmlNode node in xmlNodeList)
                {
                    if (node.Name == "linkFB")
                        linkFbNodeList.Add(node);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateLinkFBList", ex);
            }

            return linkFbNodeList;
        }

        /// <summary>
        /// This function creates a dictionary with all FfbBlock is stored with their Posy value
        /// </summary>
        /// <param name="xmlNodeList">Node List</param>
        /// <returns>Dictionary of all FfbBlock's instance name with their Posy value</returns>
        private Dictionary<string, string> CreateDictionaryAllFfbBlock(XmlNodeList xmlNodeList)
        {
            var ffbBlockList = new Dictionary<string, string>();
            try
            {
                foreach (XmlNode childrenNode in xmlNodeList)
                {
                    foreach (XmlNode childrenNode1 in childrenNode)
                    {
                        // The nesting is two levels deep: list entries, then their children. FFB
                        // blocks placed deeper are not recorded.
                        if ((childrenNode1.Name == "FFBBlock") && (childrenNode1.Attributes != null))
                        {
                            // A block without an instanceName attribute throws here, and the
                            // remaining blocks are skipped.
                            var instanceName = childrenNode1.Attributes.GetNamedItem("instanceName").Value;
                            // Generated Push and Pull instances are excluded, so only blocks from
                            // the source program keep their initial Y position.
                            if ((!instanceName.Contains("Pull")) && (!instanceName.Contains("Push")))
                            {
                                foreach (XmlNode childrenNode2 in childrenNode1)
                                {
                                    if ((childrenNode2.Name == "objPosition") && (childrenNode2.Attributes != null))
                                    {
                                        // Dictionary.Add throws on a duplicate instance name. The
                                        // exception is caught and the dictionary is returned with
                                        // only the entries added before it.
                                        ffbBlockList.Add(instanceName, childrenNode2.Attributes.GetNamedItem("posY")
                                            .Value);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateDictionaryAllFfbBlock", ex);
            }
            return ffbBlockList;
        }

        /// <summary>
        /// This function processes all invalid descripter blocks one by one
        /// Resolve invalid descripter in each operate block or compare block and add that to a proper chunk of data
        /// In case of premium this will create push pull data chunks
        /// </summary>
        /// <param name="ldProgramAsValidTypeLineChunk">LD XML node list with validated data</param>
        /// <returns>undefined</returns>
        private void ProcessInvalidDescriptorBlocks(XmlNode ldProgramAsValidTypeLineChunk)
        {
            // This document acts as a scratch buffer. It is filled first with pull rows, then
            // cleared and filled with push rows before each group is copied into the chunk.
            var outputDoc = new XmlDocument();
            outputDoc.LoadXml("<networkLD></networkLD>");
            var outputLdNode = outputDoc.DocumentElement;
            try
            {
                GraphicChunckInfo graphicChuckDetails = new GraphicChunckInfo();

                // The chunk is added to the program details before it is filled. Later changes to
                // its rows and padding are therefore seen through that list.
                LdProgramChunckDetails.Add(graphicChuckDetails);
                int noOfRows = 0;
                var bIsFfbBlockPresent = _ldPreparation.CheckDoesChunkHasFfbBlock(ldProgramAsValidTypeLineChunk);
                foreach (XmlNode network in ldProgramAsValidTypeLineChunk.ChildNodes)
                {
                    if (network.Name.Equals("typeLine"))
                    {
                        XmlDocument typelineChunckDoc = new XmlDocument();
                        // Prepare chunk for converted typeline
                        typelineChunckDoc.LoadXml("<typeLine></typeLine>");
                        XmlNode convertedTypelineChunck = typelineChunckDoc.DocumentElement;
                        int nCurrentColptosition = 0;
                        int shortCircuitPadding = 0;

                        // Rows are numbered from 1, matching the keys used in rowColsizePadding.
                        noOfRows++;
                        if (AdaptHlinkVlinkPhase)
                        {
                            // Add entry in the map with the key as the row number and the value 
                            // with an initial default value, which may get changed later
                            graphicChuckDetails.UpdateRowColoumnSizePadding(noOfRows, 0);
                        }

                        foreach (XmlNode element in network.ChildNodes)
                        {
                            ProcessTypelineChildNodes(element, convertedTypelineChunck, noOfRows, bIsFfbBlockPresent,
                                ref nCurrentColptosition, ref shortCircuitPadding);
                        }

                        // Each typeLine becomes one row of chunk data, even when none of its
                        // children needed converting.
                        graphicChuckDetails.SetRowData(convertedTypelineChunck);
                    }
                }
                if (AdaptHlinkVlinkPhase)
                {
                    // Vertical link padding is computed only after every row of the chunk has
                    // reported its column sizes.
                    LdVerticalAlignment.UpdateVlinkPadding(graphicChuckDetails);
                }

                if (ConversionPhase)
                {
                    // Generated pull rows are placed in the chunk only outside flip-flop mode. In
                    // flip-flop mode the statements go to the flip-flop sections instead.
                    if ((_pullNodeList.Count > 0) && (!FlipFlopMode))
                    {
                        UpdateConvertedPullNodesToOutputLdProgram(outputLdNode);

                        if (outputLdNode != null)
                        {
                            // Even when there are "pull" nodes, the rows get added to the output,
                            // which has to be dealt with.
                            // (a) "pull" XML nodes always appear at the beginning of LD program
                            // (b) The emptyNodes simply need to be inserted in the remaining portion of the output
                            // Shift all the remaining contents by the number of "Pull" nodes added
                            for (var nodeIndex = 0; nodeIndex < outputLdNode.ChildNodes.Count; nodeIndex++)
                            {
                                // Pull rows are inserted at the front of the chunk, in their
                                // generation order, so they run before the converted logic.
                                graphicChuckDetails.chunckData.Insert(nodeIndex, outputLdNode.ChildNodes[nodeIndex]);
                            }

                            // Shift the dictionary values too
                            var rowKeyValues = new Dictionary<int, int>();
                            // This renumbers the padding entries behind the pull rows. Example:
                            // with three existing rows and two pull rows, old keys 1 to 3 become
                            // keys 3 to 5, and keys 1 and 2 get padding 0. The renumbering follows
                            // enumeration order, which for this dictionary matches the order the
                            // rows were added.
                            var rowNdx = 1;
                            // Retain all the standard values first
                            foreach (var kvp in graphicChuckDetails.rowColsizePadding)
                            {
                                rowKeyValues.Add(rowNdx++, kvp.Value);
                            }

                            graphicChuckDetails.rowColsizePadding.Clear();
                            // Clear the present old values and update with default value of 0
                            for (var nodeIndex = 0; nodeIndex < outputLdNode.ChildNodes.Count; nodeIndex++)
                            {
                                graphicChuckDetails.rowColsizePadding.Add(nodeIndex + 1, 0);
                            }

                            // Start filling up the standard values at the 'shifted' positions
                            var currentLastKeyVal = graphicChuckDetails.rowColsizePadding.Count();
                            foreach (var kvp in rowKeyValues)
                            {
                                graphicChuckDetails.rowColsizePadding.Add(++currentLastKeyVal, kvp.Value);
                            }
                        }
                    }

                    if (outputLdNode != null)
                    {
                        // The buffer is emptied so that the push rows below are not mixed with the
                        // pull rows already copied.
                        outputLdNode.InnerXml = "";
                    }

                    // The Y shift accumulated so far, including the shift from the pull rows, is
                    // applied to every row, pull rows included.
                    UpdateConvertedExpressionToOutputLdProgram(graphicChuckDetails);

                    if ((_pushNodeList.Count > 0) && (!FlipFlopMode))
                    {
                        UpdateConvertedPushNodesToOutputLdProgram(outputLdNode);

                        if (outputLdNode != null)
                        {
                            /*
                             * Assume that "push" donot happen on the first row itself - which is valid according to
                             * the validation logic.
                             * Hence each node inserted here is paired by an appropiate rowColPadding key and value
                             */
                            var existingRowLength = graphicChuckDetails.chunckData.Count;
                            // Push rows are appended after the last row, and their keys continue
                            // from the current entry count. Example: five rows plus two push rows
                            // gives new keys 6 and 7, each with padding 0. This holds only while
                            // the keys run from 1 to Count with no gaps.
                            var rowNdx = graphicChuckDetails.rowColsizePadding.Count(); // count all key value pair entries so far
                            for (var nodeIndex = 0; nodeIndex < outputLdNode.ChildNodes.Count; nodeIndex++)
                            {
                                // Copy from the buffer to the converted chuck node data
                                graphicChuckDetails.chunckData.Insert(nodeIndex + existingRowLength, outputLdNode.ChildNodes[nodeIndex]);
                                // Add an entry in the rowColsizePadding dictionary as well, since the node row is being added
                                // with the value being 0, for the column padding (which is default)
                                graphicChuckDetails.rowColsizePadding.Add(++rowNdx, 0);
                            }

                        }
                    }
                }

                // The node lists are cleared only for the Premium family. For other families they
                // carry over to the next chunk.
                CleanUpAllTemporaryData();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessInvalidDescriptorBlocks", ex);
            }
        }

        private void UpdateConvertedExpressionToOutputLdProgram(GraphicChunckInfo graphicChuckDetails)
        {
            try
            {
                var chunckDataLength = graphicChuckDetails.chunckData.Count;
                for (var lIndex = 0; lIndex < chunckDataLength; lIndex++)
                {
                    // Every row is shifted by the same accumulated offset. This offset grows as
                    // push and pull rows add empty lines.
                    graphicChuckDetails.chunckData[lIndex] = UpdatePositionYofLdBlocks(graphicChuckDetails.chunckData[lIndex], IncremnetInPositionY);
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedExpressionToOutputLdProgram", exception);
            }
        }

        /// <summary>
        /// Analyzes and processes the typeline child nodes accordingly
        /// by repeatedly invoking methods to analyze nodes
        /// </summary>
        /// <param name="child">Current child node</param>
        /// <param name="convertedTypelineChunck">Function modifies converted tyepline chunck node</param>
        /// <param name="rowNumber">Row number corresponding to this typline child node</param>
        /// <param name="ffbBlockPresent">whether FFBBlock is present in this LD program</param>
        protected void ProcessTypelineChildNodes(XmlNode child, XmlNode convertedTypelineChunck, int rowNumber, bool ffbBlockPresent, ref int nCurrentColPosition, ref int shortCircuitPadding)
        {
            if (child != null)
            {
                // The node is cloned so that the original child stays unchanged for the layout
                // phase and for the width calculations.
                var childNode = child.CloneNode(true);
                bool blockToConvert = false;
                XmlDocument copyChildDoc = new XmlDocument();
                // Creating a dummy deep copy of the child node, since the child node may me modified in the next step
                copyChildDoc.LoadXml("<root></root>");
                XmlNode copyChild = copyChildDoc.DocumentElement;
                // Dummy variable for AddConvertedNodeToChunck function to use,
                // But in this case the FFB block width will not be considered for HLink calculations
                int ffbInputWidth = 0;
                if (child.Name.Equals("FFBBlock"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        // During the layout phase each node adds its width to the running column
                        // position. That position then places short circuits and links in the
                        // following row.
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetFfbBlockWidth(child);
                    }

                    // FFB blocks are resolved in place on the clone and are not flagged as
                    // converted. The clone itself, not the copy, is what gets added to the chunk.
                    ResolveInvalidDescriptorsInFfbBlock(childNode);
                }
                else if (child.Name.Equals("operateBlock"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetOperateBlockWidth(child);
                    }

                    blockToConvert = true;
                    // Operate and compare blocks write their converted form into copyChild, and
                    // that copy is what goes into the chunk.
                    ResolveInvalidDescriptorsInOperateBlock(childNode, copyChild, rowNumber, ffbBlockPresent);
                }
                else if (child.Name.Equals("compareBlock"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetCompareeBlockWidth(child);
                    }

                    blockToConvert = true;
                    ResolveInvalidDescriptorsInCompareBlock(childNode, copyChild, rowNumber, ffbBlockPresent);
                }
                else if (child.Name.Equals("HLink")
                         || child.Name.Equals("emptyCell"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetHlinkWidth(child);
                    }
                }
                else if (child.Name.Equals("contact"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetContactWidth(child);
                    }
                }
                // The below codes corresponding to short circuit and VLinks
                // are repeated from Quantum Converter
                else if (child.Name.Equals("shortCircuit"))
                {
                    //shortCircuitPadding represents the maximum padding needed due to short circuit nodes
                    //in a row and nCurrentColPosition represents the column position of these short circuit nodes.
                    _ldPreparation.ProcessShortCircuitNode(child, rowNumber, ref shortCircuitPadding, ref nCurrentColPosition);

                    // For the next row in the chunk
                    if (AdaptHlinkVlinkPhase)
                    {
                        //Processing position for creation of short circuit in the next row.
                        _ldPreparation.AddNextTypelineShortCircuitReference(rowNumber + 1, nCurrentColPosition, ffbInputWidth);
                    }

                    // For Flip/Flop unwanted complemented contact added in the block operate and compare
                    if (FlipFlopMode)
                    {
                        // In flip-flop mode a short circuit can wrap an operate or compare block.
                        // Those inner blocks are resolved as well so that unwanted complemented
                        // contacts are handled.
                        var operateBlockNode = childNode.SelectSingleNode("./operateBlock");

                        if (operateBlockNode != null)
                        {
                            ResolveInvalidDescriptorsInOperateBlock(operateBlockNode, copyChild, rowNumber, ffbBlockPresent);
                        }

                        var compareBlockNode = childNode.SelectSingleNode("./compareBlock");

                        if (compareBlockNode != null)
                        {
                            ResolveInvalidDescriptorsInCompareBlock(compareBlockNode, copyChild, rowNumber, ffbBlockPresent);
                        }
                    }
                }
                else if (child.Name.Equals("VLink"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        // No height value is to be updated for the VLink, since the height is fixed.
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetVlinkWidth(child);
                        // Add entry in the next row, if there is short circuit connect under this vertical link
                        _ldPreparation.AddNextTypelineShortCircuitReference(rowNumber + 1, nCurrentColPosition, ffbInputWidth);
                    }
                }

                // The layout phase always adds the untouched original node. The conversion phase
                // adds either the converted copy or the clone, depending on blockToConvert.
                if (AdaptHlinkVlinkPhase)
                {
                    // The main purpose of this hook is to fix Hlink & Vlink width issue
                    // Original child node is not going to be changed under adaption phase.
                    _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, child, false);
                    // This must run after the node has been added, because it uses the column
                    // position that now includes this node's width.
                    _ldPreparation.UpdatePreviousTypelineShortCircuitReference(rowNumber, nCurrentColPosition, ref shortCircuitPadding);
                }
                else
                {
                    if (blockToConvert)
                    {
                        _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, copyChild, true);
                    }
                    else
                    {
                        _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, childNode, false);
                    }
                }

           
            }
        }

        /// <summary>
        /// Analyzes and processes the typeline child nodes accordingly
        /// by repeatedly invoking methods to analyze nodes
        /// </summary>
        /// <param name="child">Current child node</param>
        /// <param name="convertedTypelineChunck">Function modifies converted tyepline chunck node</param>
        /// <param name="rowNumber">Row number corresponding to this typline child node</param>
        /// <param name="ffbPresent">whether FFBBlock is present in this LD program</param>
        private void ProcessTypelineChildNodesForAlignmentConstraint(XmlNode child, XmlNode convertedTypelineChunck, int rowNumber, bool ffbPresent, ref int nCurrentColPosition, ref int shortCircuitPadding)
        {
            if (child != null)
            {
                var childNode = child.CloneNode(true);
                bool blockToConvert = false;
                XmlDocument copyChildDoc = new XmlDocument();
                // Creating a dummy deep copy of the child node, since the child node may me modified in the next step
                copyChildDoc.LoadXml("<root></root>");
                XmlNode copyChild = copyChildDoc.DocumentElement;
                // Dummy variable for AddConvertedNodeToChunck function to use,
                // But in this case the FFB block width will not be considered for HLink calculations
                int ffbInputWidth = 0;
                if (child.Name.Equals("FFBBlock"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetFfbBlockWidth(child);
                    }

                    // This mirrors ProcessTypelineChildNodes but applies the alignment constraint
                    // resolvers. It also handles coils and contacts, which are converted only in
                    // flip-flop mode.
                    ResolveAlignmentConstraintInFfbBlock(childNode);
                }
                else if (child.Name.Equals("operateBlock"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetOperateBlockWidth(child);
                    }

                    blockToConvert = true;
                    ResolveAlignmentConstraintInOperateBlock(childNode, copyChild, rowNumber, ffbPresent);
                }
                else if (child.Name.Equals("compareBlock"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetCompareeBlockWidth(child);
                    }

                    blockToConvert = true;
                    ResolveAlignmentConstraintInCompareBlock(childNode, copyChild, rowNumber, ffbPresent);
                }
                else if (child.Name.Equals("HLink")
                         || child.Name.Equals("emptyCell"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetHlinkWidth(child);
                    }
                }
                else if (child.Name.Equals("contact"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetContactWidth(child);

                    }
                    if (FlipFlopMode)
                    {
                        // Complemented contact conversion for Flip/Flop
                        ResolveAlignmentConstraintInCoilContact(childNode, copyChild, rowNumber, ffbPresent, ConverterConstants.controlType.Contact);
                    }
                }
                else if (child.Name.Equals("coil"))
                {
                    // The coil conversions are taking place only under Flip/Flop, and for non-flip/flop
                    // code will just pass this point
                    if (FlipFlopMode)
                    {
                        // Complemented coil conversion for Flip/Flop
                        ResolveAlignmentConstraintInCoilContact(childNode, copyChild, rowNumber, ffbPresent, ConverterConstants.controlType.Coil);
                    }
                }
                else if (child.Name.Equals("shortCircuit"))
                {
                    //shortCircuitPadding represents the maximum padding needed due to short circuit nodes
                    //in a row and nCurrentColPosition represents the column position of these short circuit nodes.
                    _ldPreparation.ProcessShortCircuitNode(child, rowNumber, ref shortCircuitPadding, ref nCurrentColPosition);

                    // For the next row in the chunk
                    if (AdaptHlinkVlinkPhase)
                    {
                        //Processing position for creation of short circuit in the next row.
                        _ldPreparation.AddNextTypelineShortCircuitReference(rowNumber + 1, nCurrentColPosition, ffbInputWidth);
                    }

                    // For Flip/Flop unwanted complemented contact added in the block operate and compare
                    if (FlipFlopMode)
                    {
                        var operateBlockNode = childNode.SelectSingleNode("./operateBlock");

                        if (operateBlockNode != null)
                        {
                            ResolveAlignmentConstraintInOperateBlock(operateBlockNode, copyChild, rowNumber, ffbPresent);
                        }

                        var compareBlockNode = childNode.SelectSingleNode("./compareBlock");

                        if (compareBlockNode != null)
                        {
                            ResolveAlignmentConstraintInCompareBlock(compareBlockNode, copyChild, rowNumber, ffbPresent);
                        }

                        // Within a short circuit in flip-flop mode, coils and contacts are also
                        // resolved here, not only operate and compare blocks.
                        var coilBlockNode = childNode.SelectSingleNode("./coil");

                        if (coilBlockNode != null)
                        {
                            ResolveAlignmentConstraintInCoilContact(coilBlockNode, copyChild, rowNumber, ffbPresent, ConverterConstants.controlType.Coil);
                        }

                        var contactBlockNode = childNode.SelectSingleNode("./contact");

                        if (contactBlockNode != null)
                        {
                            ResolveAlignmentConstraintInCoilContact(contactBlockNode, copyChild, rowNumber, ffbPresent, ConverterConstants.controlType.Contact);
                        }
                    }
                }
                else if (child.Name.Equals("VLink"))
                {
                    if (AdaptHlinkVlinkPhase)
                    {
                        // No height value is to be updated for the VLink, since the height is fixed.
                        nCurrentColPosition = nCurrentColPosition + LdHorizontalAlignment.GetVlinkWidth(child);
                        // Add entry in the next row, if there is short circuit connect under this vertical link
                        _ldPreparation.AddNextTypelineShortCircuitReference(rowNumber + 1, nCurrentColPosition, ffbInputWidth);
                    }
                }

                if (AdaptHlinkVlinkPhase)
                {
                    // The main purpose of this hook is to fix Hlink & Vlink width issue
                    // Original child node is not going to be changed under adaption phase.
                    _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, child, false);
                    _ldPreparation.UpdatePreviousTypelineShortCircuitReference(rowNumber, nCurrentColPosition, ref shortCircuitPadding);
                }
                else
                {
                    if (blockToConvert)
                    {
                        _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, copyChild, true);
                    }
                    else
                    {
                        _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, childNode, false);
                    }
                }

            }
        }

        private void UpdateConvertedPullNodesToOutputLdProgram(XmlNode outputLdNode)
        {
            try
            {
                foreach (var node in _pullNodeList)
                {
                    foreach (XmlNode element in node)
                    {
                        // Each element is shifted by the offset accumulated so far. Rows generated
                        // later therefore sit lower than earlier ones.
                        XmlNode convertedNode = UpdatePositionYofPushPullBlocks(element, IncremnetInPositionY);

                        // The converted node belongs to another document, so it has to be imported
                        // before it can be appended to the buffer.
                        if (outputLdNode != null && outputLdNode.OwnerDocument != null)
                        {
                            var importedNode = outputLdNode.OwnerDocument.ImportNode(convertedNode, true);
                            outputLdNode.AppendChild(importedNode);
                        }

                        // The empty lines produced by this element move every following node down.
                        // The counter is reset so the same lines are not counted twice.
                        AdjustPositionY(EmptylinesRowsCount);
                        EmptylinesRowsCount = 0;
                    }

                    // The spacing rows are added once per group of nodes, after all of that
                    // group's elements have been placed.
                    AdjustPositionY(_spacingRows);
                    _spacingRows = 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedPullNodesToOutputLdProgram", ex);
            }
        }

        private void UpdateConvertedPushNodesToOutputLdProgram(XmlNode outputLdNode)
        {
            try
            {
                foreach (var node in _pushNodeList)
                {
                    foreach (XmlNode element in node)
                    {
                        XmlNode convertedNode = UpdatePositionYofPushPullBlocks(element, IncremnetInPositionY);

                        if (outputLdNode != null && outputLdNode.OwnerDocument != null)
                        {
                            var importedNode = outputLdNode.OwnerDocument.ImportNode(convertedNode, true);
                            outputLdNode.AppendChild(importedNode);
                        }

                        AdjustPositionY(EmptylinesRowsCount);
                        EmptylinesRowsCount = 0;
                    }

                    AdjustPositionY(_spacingRows);
                    _spacingRows = 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedPushNodesToOutputLdProgram", ex);
            }
        }

        private void UpdateConvertedExpressionToOutputLdProgram(XmlNode outputLdNode)
        {
            try
            {
                foreach (var node in _inputNodeList)
                {
                    XmlNode convertedNode = UpdatePositionYofLdBlocks(node, IncremnetInPositionY);

                    if (outputLdNode != null && outputLdNode.OwnerDocument != null)
                    {
                        var importedNode = outputLdNode.OwnerDocument.ImportNode(convertedNode, true);
                        outputLdNode.AppendChild(importedNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedExpressionToOutputLdProgram", ex);
            }
        }

        private void CleanUpAllTemporaryData()
        {
            // The family name is compared through StringUtility here, while other checks compare
            // against "Premium" directly.
            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
            {
                _pullNodeList.Clear();
                _pushNodeList.Clear();
                _inputNodeList.Clear();
            }
        }

        private void AdjustPositionY(int nValue)
        {
            // This offset only grows during a conversion, and every Y position update reads it.
            IncremnetInPositionY += nValue;
        }

        /// <summary>
        /// This function resolves invalid descriptors in a FFB blocks by replacing the invalid descriptor by proper variable/constant
        /// It also adds push and pull node to the data list if there are variables in the block which need push or pull statement for safety purpose
        /// </summary>
        /// <param name="ffbBlockNode">FFB node</param>
        /// <returns>returns the node list</returns>
        private void ResolveInvalidDescriptorsInFfbBlock(XmlNode ffbBlockNode)
        {
            try
            {
                // Find all invalid descriptors in operate block and compare block
                var invalidDescriptors = FindInvalidDescriptor(ffbBlockNode);

                // Update all invalid descriptors text box with relevant symbol name
                if (!PerformOnlyAnalysis)
                {
                    // The text boxes in front of the block are updated even when the block holds
                    // no invalid descriptor.
                    ProcessAllTextBoxNodesAheadOfFfbNode(ffbBlockNode);
                }

                if (invalidDescriptors != null && invalidDescriptors.Count > 0)
                {
                    // Get valid rest of parameters and description
                    var listValidParams = GetValidDataForInvalidDescriptors(invalidDescriptors);

                    if (!PerformOnlyAnalysis)
                    {
                        // Update ffb with rest of relevant parameters and descriptions
                        UpdateValidParamsInFfbBlock(listValidParams, ffbBlockNode);

                        // Generate Pull nodes
                        PullXmlNodeGeneration();

                        // Generate Push nodes
                        PushXmlNodeGeneration();
                    }

                    // The lists are cleared in analysis mode too, so statements never carry over
                    // from one block to the next.
                    PullList.Clear();
                    PushList.Clear();

                    // Clear the tokens in use for the next block
                    invalidDescriptors.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInFfbBlock", ex);
            }
        }
        #endregion
    }
}
