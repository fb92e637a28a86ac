using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Text.RegularExpressions;

using SOCUtility;
using SOCUtility.Common;
using SOCUtility.SystembitsHandling;
using SOCUtility.Statistics;

using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;


using SOCResources;

namespace SOCConverter
{
    public partial class LDConverter : GraphicConverter
    {
        #region METHODS

        /// <summary>
        /// This method checks if the instances has to be replaced in ld operate blocks
        /// </summary>
        /// <param name="program"></param>
        /// <returns></returns>
        private string CheckAdditionalDeviationForLDOperate(string program)
        {
            // Both copies start from the same text: replacements build up in replacedProgram,
            // while originalProgram is what analysis mode returns, so in that mode every
            // replacement is discarded.
            string replacedProgram = program;
            string originalProgram = program;
            FBMappingsManager fBMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // Each tag-identifier key that is flagged as a deviation and occurs anywhere in the
            // current text triggers one replacement pass. Replacements accumulate, so a later key
            // is tested against text that earlier passes already changed.
            foreach (string item in fBMappingsManager.TagIdentifiers.Keys)
            {
                if (fBMappingsManager.IsDeviation(item) && replacedProgram.Contains(item))
                {
                    // The mapped value for the key, not the key itself, is what
                    // ReplaceFBInLDOperate receives.
                    string newItem = fBMappingsManager.TagIdentifiers[item];
                    replacedProgram = ReplaceFBInLDOperate(replacedProgram, newItem);
                }
            }
            return (PerformOnlyAnalysis ? originalProgram : replacedProgram);
        }

        /// <summary>
        /// This method validates if the system project is Premium and whether the ld program has bits,words and double words
        /// </summary>
        /// <param name="programUnderConversion"></param>
        /// <returns></returns>
        private bool InvalidDescriptorTreatmentRequired(string programUnderConversion)
        {
            // The text is upper-cased before each test, so "%md4" matches "%MD". The "%S" test
            // also matches any "%SW…" address. The result is false for every non-premium family,
            // whatever the program holds.
            return
                StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium")
                 && (programUnderConversion.ToUpper().Contains("%MD")
                    || programUnderConversion.ToUpper().Contains("%MF")
                    || programUnderConversion.ToUpper().Contains("%KD")
                    || programUnderConversion.ToUpper().Contains("%KF")
                    || programUnderConversion.ToUpper().Contains("%S"));
        }

        /// <summary>
        /// This method updates the Invalid Descriptor Statistics.
        /// </summary>
        /// <param name="programTask">program Task.</param>
        /// <param name="programName">program Name.</param>
        private void UpdateAnalysisDataForInvalidDescriptors(string programTask, string programName)
        {
            AnalyzeHelper analysisHelper = new AnalyzeHelper();
            // Analysis mode feeds the invalid-descriptor statistics with WriteAddressData.
            // Conversion mode writes to the detailed report only in the mode combination tested
            // below; otherwise nothing is recorded.
            if (PerformOnlyAnalysis)
            {
                analysisHelper.UpdateInvalidDescriptorStatisticsData(programTask, WriteAddressData);
            }
            else
            {
                // Since && binds tighter than ||, the condition means StraightMode, or
                // DetailedMode together with FixInvalidDirectDesc.
                if (ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode || ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode && FixInvalidDirectDesc)
                {
                    // The entry is recorded as a LadderDiagram section of the given task and
                    // program.
                    analysisHelper.UpdateDetailedReportForInvalidDesc(programTask, programName, ProgramSectionType.LadderDiagram, DetailedReportGenerator.GetDetailedConversionReport());
                }
            }
        }

        /// <summary>
        /// This method returns ld programe with alignment constraint processed for all blocks
        /// </summary>
        /// <param name="graphicProgram"></param>
        /// <param name="inputData"></param>
        /// <returns></returns>
        private string ResolveAlignmentConstraintInAllBlocks(IGraphicalProgram graphicProgram, string inputData)
        {
            // The result stays empty in analysis mode, for non-premium projects, when the rebuilt
            // node has no parent, and when any step throws.
            string resultProgram = string.Empty;
            try
            {
                XmlDocument tempDoc = new XmlDocument();
                // Wrapping in <root> lets input with several top-level elements parse as one
                // document. Malformed input throws here and ends in the catch below.
                tempDoc.LoadXml("<root>" + inputData + "</root>");
                XmlNode sourceTempNode = tempDoc.DocumentElement;
                if (sourceTempNode != null)
                {
                    //Create type line as program.
                    List<XmlNode> ldProgramAsValidTypeLineChunks = _ldPreparation.CreateLdProgramValidTypeLineChunks(graphicProgram, sourceTempNode);
                    // The text boxes are sorted by Y position before any chunk is processed,
                    // because the later text-box offset step depends on that order. Analysis mode
                    // skips the sort since it emits no output.
                    if (!PerformOnlyAnalysis)
                        //Sorting the complete textbox list before processing
                        SortTextBoxListByPositionY();
                    // Chunks are processed in order, and each one appends exactly one
                    // GraphicChunckInfo. The entries in LdProgramChunckDetails therefore line up
                    // with the chunks used by the column-size step.
                    foreach (XmlNode typeLineProgram in ldProgramAsValidTypeLineChunks)
                    {
                        ProcessBlocksWhichNeedAlignmentConstraint(typeLineProgram);
                    }
                    if (!PerformOnlyAnalysis)
                    {
                        // Column sizes can only be computed after every chunk has recorded its row
                        // padding, because the calculation takes all chunks as input.
                        if (AdaptHlinkVlinkPhase)
                        {
                            //Calculate column size using all chunks as input and set column size for appropriate chunk.
                            LdVerticalAlignment.CalculateAndSetColoumnSize(LdProgramChunckDetails);

                            //Update column size terminating length for every chunk.
                            LdHorizontalAlignment.UpdateTerminatingLength(LdVerticalAlignment.UpdatedColoumnSize, LdProgramChunckDetails);
                        }
                        // The output is rebuilt from the chunk details only after padding and
                        // terminating lengths are set, so the new positions reflect the adjusted
                        // layout.
                        XmlNode ldOutPutSourceNode = _ldPreparation.BuildLdProgramFromChuncks();
                        // Text boxes are appended before link nodes. Both steps compare positions
                        // in this rebuilt output with the positions saved earlier.
                        if (ConversionPhase)
                        {
                            UpdateTextBoxNodes(ldOutPutSourceNode);
                            UpdateFBNodeListNodes(ldOutPutSourceNode);
                        }
                        // The parent's InnerXml includes the rebuilt node together with its
                        // siblings. A result is produced only for the premium family.
                        if (ldOutPutSourceNode != null && ldOutPutSourceNode.ParentNode != null && StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            resultProgram = ldOutPutSourceNode.ParentNode.InnerXml;
                    }
                    return resultProgram;//converted ld program
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInAllBlocks", ex);
            }
            return resultProgram;
        }

        /// <summary>
        /// This method updates the variables after Quantum transformation
        /// </summary>
        /// <param name="inputData"> input data </param>
        /// <param name="outputData"> outputData </param>
        private void UpdateVariableNamesForQuantum(string inputData, ref string outputData)
        {
            // The output starts as the input, and each mapping key is replaced in dictionary
            // enumeration order with plain String.Replace. Every occurrence is substituted,
            // including inside longer names, and a later key can match text produced by an earlier
            // replacement.
            outputData = inputData;
            foreach (string varName in variableMappingForQuantum.Keys)
            {
                if (StringUtility.Contains(outputData, varName))
                {
                    outputData = outputData.Replace(varName, variableMappingForQuantum[varName]);
                }
            }
        }

        /// <summary>
        /// This method updates the LinkFbNodeList Nodes.
        /// </summary>
        /// <param name="ldOutPutSourceNode">ld output source node</param>
        private void UpdateFBNodeListNodes(XmlNode ldOutPutSourceNode)
        {
            try
            {
                XmlNode linkFbNodeSource = null;
                // Nothing happens when no link nodes were collected. When some were, the list is
                // cleared at the end of this step so the next program starts empty.
                if (_linkFbNodeList.Count > 0)
                {
                    if (ldOutPutSourceNode != null)
                    {
                        // Final Y positions are read from the rebuilt output and keyed the same
                        // way as the initial positions saved before the rebuild.
                        _allFfbBlockFinalPosYValue = CreateDictionaryAllFfbBlock(ldOutPutSourceNode.ChildNodes);
                        _allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();
                        // Blocks present in both dictionaries get an offset of final minus
                        // initial. For example, initial "10" and final "14" give 4. A block
                        // missing from either side gets no entry, and a non-numeric value throws
                        // into the catch.
                        foreach (KeyValuePair<string, string> kvp in _allFfbBlockInitialPosYValue)
                        {
                            foreach (KeyValuePair<string, string> kvpInitial in _allFfbBlockFinalPosYValue)
                            {
                                if (kvp.Key == kvpInitial.Key)
                                {
                                    _allFfbBlockPosYDifferenceValue.Add(kvp.Key, int.Parse(kvpInitial.Value, CultureInfo.InvariantCulture) - int.Parse(kvp.Value, CultureInfo.InvariantCulture));
                                }
                            }
                        }
                        // Both position dictionaries are cleared so the next program does not
                        // compare against stale blocks.
                        _allFfbBlockInitialPosYValue.Clear();
                        _allFfbBlockFinalPosYValue.Clear();
                        // The link nodes are shifted by these per-block offsets and returned under
                        // one source node, whose children are appended below.
                        linkFbNodeSource = ProcessLinkFbNodeList(_linkFbNodeList, _allFfbBlockPosYDifferenceValue);
                    }
                    if (linkFbNodeSource != null)
                    {
                        foreach (XmlNode linkFbNode in linkFbNodeSource.ChildNodes)
                        {
                            if (ldOutPutSourceNode.OwnerDocument != null)
                            {
                                // The link nodes belong to another XmlDocument, so they must be
                                // imported before AppendChild; appending a foreign node throws.
                                XmlNode linkFbNodeDest = ldOutPutSourceNode.OwnerDocument.ImportNode(linkFbNode, true);
                                ldOutPutSourceNode.AppendChild(linkFbNodeDest);
                            }
                        }
                    }
                    _linkFbNodeList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateFBNodeListNodes", ex);
            }
        }

        /// <summary>
        /// This method updates the TextBox Nodes.
        /// </summary>
        /// <param name="ldOutPutSourceNode">ld output source node</param>
        private void UpdateTextBoxNodes(XmlNode ldOutPutSourceNode)
        {
            try
            {
                if (ldOutPutSourceNode != null)
                {
                    // Y positions for text boxes are measured from the same rebuilt output, but
                    // against their own initial snapshot, _allFfbBlockInitialPosYValueForTextBox.
                    Dictionary<string, string> ffbBlockPosYTextBox = CreateDictionaryAllFfbBlock(ldOutPutSourceNode.ChildNodes);
                    Dictionary<string, int> _allFfbBlockPosYDifferenceValueForTextBox = new Dictionary<string, int>();
                    // The offset is worked out as in the link-node step, final minus initial for
                    // each block present in both. For example, initial "20" and final "26" give 6.
                    foreach (KeyValuePair<string, string> kvp in _allFfbBlockInitialPosYValueForTextBox)
                    {
                        foreach (KeyValuePair<string, string> kvpInitial in ffbBlockPosYTextBox)
                        {
                            if (kvp.Key == kvpInitial.Key)
                            {
                                _allFfbBlockPosYDifferenceValueForTextBox.Add(kvp.Key, int.Parse(kvpInitial.Value, CultureInfo.InvariantCulture) - int.Parse(kvp.Value, CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    _allFfbBlockInitialPosYValueForTextBox.Clear();
                    ffbBlockPosYTextBox.Clear();
                    // Text boxes saved before the current instance are moved by the offsets. The
                    // sorted list is then added after them, so it comes last in the appended
                    // order.
                    ProcessTextBoxNodeListNew(_textBoxListBeforeCurrentInstance, _allFfbBlockPosYDifferenceValueForTextBox);
                    _textBoxListBeforeCurrentInstance.Clear();
                    if (SortTextBoxNodeList.Count > 0)
                    {
                        foreach (XmlNode node in SortTextBoxNodeList)
                        {
                            _updatedTextBoxList.Add(node);
                        }
                    }
                    // Each updated text box is deep-imported into the output document and appended
                    // at the end. The list is cleared afterwards so no box is added twice.
                    foreach (XmlNode textBoxNode in _updatedTextBoxList)
                    {
                        if (ldOutPutSourceNode.OwnerDocument != null)
                        {
                            XmlNode textBoxNodeDest = ldOutPutSourceNode.OwnerDocument.ImportNode(textBoxNode, true);
                            ldOutPutSourceNode.AppendChild(textBoxNodeDest);
                        }
                    }
                    _updatedTextBoxList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateTextBoxNodes", ex);
            }
        }

        /// <summary>
        /// This method processes boolean, word and double word network paths containing alignment constraint.
        /// </summary>
        /// <param name="ldProgramAsValidTypeLineChunk">ld program</param>
        private void ProcessBlocksWhichNeedAlignmentConstraint(XmlNode ldProgramAsValidTypeLineChunk)
        {
            // This scratch <networkLD> element collects the generated pull and push nodes. Its
            // children are copied into the chunk data and then emptied between the two steps.
            XmlDocument outputLdProgram = new XmlDocument();
            outputLdProgram.LoadXml("<networkLD></networkLD>");
            XmlNode destinationNode = outputLdProgram.DocumentElement;
            try
            {
                // The chunk entry is added before any processing, so LdProgramChunckDetails keeps
                // one entry per chunk even if a later step throws.
                GraphicChunckInfo chunckDetails = new GraphicChunckInfo();
                LdProgramChunckDetails.Add(chunckDetails);
                // The FFB flag is computed once per chunk and passed to every child. It changes
                // how width and padding are handled for compare and operate blocks.
                bool hasFfb = _ldPreparation.CheckDoesChunkHasFfbBlock(ldProgramAsValidTypeLineChunk);
                // Row numbers are 1-based and advance only for typeLine children. Other children
                // are skipped and take no row.
                int rowNumber = 0;
                foreach (XmlNode typeLine in ldProgramAsValidTypeLineChunk.ChildNodes)
                {
                    if (typeLine.Name.Equals("typeLine"))
                    {
                        // Each row gets a fresh <typeLine> element that collects its processed
                        // children and is stored as that row's data.
                        XmlDocument tempDoc = new XmlDocument();
                        tempDoc.LoadXml("<typeLine></typeLine>");
                        XmlNode typeLineSourceNode = tempDoc.DocumentElement;
                        int coilContactCount = 0;
                        rowNumber++;
                        int ffbYPosition = 0;
                        // Every row starts with zero padding. Block processing for that row may
                        // raise it.
                        if (AdaptHlinkVlinkPhase)
                        {
                            chunckDetails.UpdateRowColoumnSizePadding(rowNumber, 0);
                        }
                        foreach (XmlNode ldChildNode in typeLine.ChildNodes)
                        {
                            // The coil/contact count and the FFB Y position are passed by
                            // reference and reset for each row, so their totals never carry over
                            // to the next row.
                            ProcessTypelineChildNodesForAlignmentConstraint(ldChildNode, typeLineSourceNode, rowNumber, hasFfb, ref coilContactCount, ref ffbYPosition);
                        }
                        chunckDetails.SetRowData(typeLineSourceNode);
                    }
                }
                if (AdaptHlinkVlinkPhase)
                {
                    // Vertical link padding is set only after all rows of the chunk have their
                    // padding.
                    LdVerticalAlignment.UpdateVlinkPadding(chunckDetails);
                }
                if (ConversionPhase)
                {
                    // Pull nodes become new rows placed before the original rows of the chunk.
                    // Flip-flop mode skips this.
                    if (_pullNodeList.Count > 0 && !FlipFlopMode)
                    {
                        UpdateConvertedPullNodesToOutputLdProgram(destinationNode);
                        if (destinationNode != null)
                        {
                            // Inserting pull node i at position i keeps the pull nodes in their
                            // generated order, ahead of all original rows.
                            for (int destinationNodeChildNodeCount = 0; destinationNodeChildNodeCount < destinationNode.ChildNodes.Count; destinationNodeChildNodeCount++)
                            {
                                chunckDetails.chunckData.Insert(destinationNodeChildNodeCount, destinationNode.ChildNodes[destinationNodeChildNodeCount]);
                            }
                            // Padding keys are renumbered: pull rows take keys 1..p with padding
                            // 0, and the old values follow from p+1 in enumeration order. For
                            // example, {1:3, 2:0} with two pull nodes becomes {1:0, 2:0, 3:3,
                            // 4:0}.
                            var tempRowColSizePadding = new Dictionary<int, int>();
                            int index = 1;
                            foreach (var keyval in chunckDetails.rowColsizePadding)
                            {
                                tempRowColSizePadding.Add(index++, keyval.Value);
                            }
                            chunckDetails.rowColsizePadding.Clear();
                            for (int destinationNodeChildNodeCount = 0; destinationNodeChildNodeCount < destinationNode.ChildNodes.Count; destinationNodeChildNodeCount++)
                            {
                                chunckDetails.rowColsizePadding.Add(destinationNodeChildNodeCount + 1, 0);
                            }
                            var tempIndex = chunckDetails.rowColsizePadding.Count();
                            foreach (var keyval in tempRowColSizePadding)
                            {
                                chunckDetails.rowColsizePadding.Add(++tempIndex, keyval.Value);
                            }
                        }
                    }
                    // The scratch element is emptied even when no pull nodes were added, so the
                    // push step starts with no children.
                    if (destinationNode != null) destinationNode.InnerXml = string.Empty;
                    // Converted expressions are written into the chunk between the pull and push
                    // steps.
                    UpdateConvertedExpressionToOutputLdProgram(chunckDetails);
                    // Push nodes become rows after the original data, with zero padding.
                    if (_pushNodeList.Count > 0 && !FlipFlopMode)
                    {
                        UpdateConvertedPushNodesToOutputLdProgram(destinationNode);
                        if (destinationNode != null)
                        {
                            // The data count and padding count are read before the loop. Each push
                            // node then lands after the last existing row, and the keys continue
                            // from the current highest.
                            var chunckDataCount = chunckDetails.chunckData.Count;
                            var tempCount = chunckDetails.rowColsizePadding.Count();
                            for (int destinationNodeChildNodeCount = 0; destinationNodeChildNodeCount < destinationNode.ChildNodes.Count; destinationNodeChildNodeCount++)
                            {
                                chunckDetails.chunckData.Insert(destinationNodeChildNodeCount + chunckDataCount, destinationNode.ChildNodes[destinationNodeChildNodeCount]);
                                chunckDetails.rowColsizePadding.Add(++tempCount, 0);
                            }
                        }
                    }
                }
                // Temporary state is cleared after each chunk, so per-chunk lists do not leak into
                // the next chunk.
                CleanUpAllTemporaryData();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessBlocksWhichNeedAlignmentConstraint", ex);
            }
        }

        /// <summary>
        /// This method does align constraint for boolean, word and double word block data containing Arithmatic expression.
        /// </summary>
        /// <param name="inputNode">parent node</param>
        /// <param name="outputNode">destination node</param>
        /// <param name="rowNumber"> row number</param>
        /// <param name="ffbPresent">ffb present or not</param>
        private void ResolveAlignmentConstraintInCompareBlock(XmlNode inputNode, XmlNode outputNode, int rowNumber, bool ffbPresent)
        {
            try
            {
                // Only statements that need rewriting are returned. A block with none is left
                // untouched and produces no pull or push nodes.
                List<string> invalidCmpStatements = GetInvalidStatementsFromCompareBlock(inputNode);
                if (invalidCmpStatements.Count > 0)
                {
                    List<string> validBlockStatements = new List<string>();
                    foreach (string invalidCmpStmt in invalidCmpStatements)
                    {
                        //temporary indexing to check special char.
                        Dictionary<string, string> tempVarList = new Dictionary<string, string>();
                        string validCmpStatement = invalidCmpStmt;
                        // Each match covers a bracketed index, brackets included, for example
                        // "[i+1]".
                        MatchCollection matchedCollection = Regex.Matches(validCmpStatement, "\\[([^\\]]*)\\]", RegexOptions.IgnoreCase);
                        int tempVarCount = 0;
                        foreach (object indexstring in matchedCollection)
                        {
                            // Only indices that contain an arithmetic operator are swapped for
                            // placeholders, which keeps them out of the expression conversion. For
                            // example, "x := a[i+1] * b;" becomes "x := a[umactemp0] * b;" and is
                            // restored after conversion.
                            if (new[] { "+", "-", "*", "/" }.Any(c => indexstring.ToString().Contains(c)))
                            {
                                string tempName = "[umactemp" + tempVarCount.ToString() + "]";
                                tempVarList.Add(tempName, indexstring.ToString());
                                validCmpStatement = validCmpStatement.Replace(indexstring.ToString(), tempName);
                                tempVarCount++;
                            }
                        }
                        // PullList and PushList are cleared only at the end of this method. Their
                        // counts used below therefore cover every statement of the block.
                        string temp = ConvertExpressionForAlignmentConstraint(validCmpStatement);
                        //replace back temp indexing with original
                        if (tempVarList.Count > 0)
                        {
                            // Each placeholder is replaced with its saved index text, so the
                            // converted statement has its original indices back.
                            foreach (KeyValuePair<string, string> item in tempVarList)
                            {
                                if (temp.Contains(item.Key))
                                {
                                    temp = temp.Replace(item.Key, item.Value);
                                }
                            }
                        }
                        validBlockStatements.Add(temp);
                    }
                    if (ConversionPhase)
                    {
                        // The output order is fixed: pull nodes first, then the rewritten block
                        // itself, then push nodes.
                        UpdateValidStatementsInCompareBlock(validBlockStatements, inputNode);
                        PullXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);
                        // Width falls as pull and push nodes are added, starting from the compare
                        // block's base of 2. Example: 1 pull and 0 push gives width 1, and 2 pull
                        // and 1 push also gives 1. The result never falls below 1.
                        int newWidth = 2 - (PullList.Count + PushList.Count) >= 1 ? 2 - (PullList.Count + PushList.Count) : 1;
                        // The block's width attribute is changed only inside chunks that contain
                        // an FFB, outside flip-flop mode, and only when the attribute exists.
                        if (ffbPresent && !FlipFlopMode && inputNode?.Attributes?.GetNamedItem("width") != null) inputNode.Attributes.GetNamedItem("width").Value = (newWidth).ToString(CultureInfo.InvariantCulture);
                        // The block is deep-imported after its width is set, so the copy carries
                        // the new width.
                        if (outputNode.OwnerDocument != null) outputNode.AppendChild(outputNode.OwnerDocument.ImportNode(inputNode, true));
                        PushXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);
                    }
                    // Row padding grows with the pull and push counts only when the chunk has no
                    // FFB.
                    if (AdaptHlinkVlinkPhase && !ffbPresent)
                    {
                        UpdateRowColoumnSizepadding(rowNumber, PullList.Count, PushList.Count);
                    }
                    // Clearing the lists here means the next block starts its pull and push counts
                    // from zero.
                    invalidCmpStatements.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInCompareBlock", ex);
            }
        }

        /// <summary>
        /// This method does align constraint for boolean, word and double word block data containing Arithmatic expression.
        /// </summary>
        /// <param name="inputNode">parent node</param>
        /// <param name="outputNode">destination node</param>
        /// <param name="rowNumber">row number</param>
        /// <param name="ffbPresent">ffb present or not</param>
        private void ResolveAlignmentConstraintInOperateBlock(XmlNode inputNode, XmlNode outputNode, int rowNumber, bool ffbPresent)
        {
            try
            {
                // Same flow as the compare block, fed by the operate block's statements. The
                // bracketed-index placeholder step and the output order are identical.
                List<string> invalidCmpStatements = GetInvalidStatementsFromOperateBlock(inputNode);
                if (invalidCmpStatements.Count > 0)
                {
                    List<string> validBlockStatements = new List<string>();
                    foreach (string invalidCmpStmt in invalidCmpStatements)
                    {
                        //temporary indexing to check special char.
                        Dictionary<string, string> tempVarList = new Dictionary<string, string>();
                        string validCmpStatement = invalidCmpStmt;
                        MatchCollection matchedCollection = Regex.Matches(validCmpStatement, "\\[([^\\]]*)\\]", RegexOptions.IgnoreCase);
                        int tempVarCount = 0;
                        foreach (object indexstring in matchedCollection)
                        {
                            if (new[] { "+", "-", "*", "/" }.Any(c => indexstring.ToString().Contains(c)))
                            {
                                string tempName = "[umactemp" + tempVarCount.ToString() + "]";
                                tempVarList.Add(tempName, indexstring.ToString());
                                validCmpStatement = validCmpStatement.Replace(indexstring.ToString(), tempName);
                                tempVarCount++;
                            }
                        }
                        // Indices with operators have already been swapped for placeholders; they
                        // are restored right after conversion.
                        string temp = ConvertExpressionForAlignmentConstraint(validCmpStatement);
                        //replace back temp indexing with original
                        if (tempVarList.Count > 0)
                        {
                            foreach (KeyValuePair<string, string> item in tempVarList)
                            {
                                if (temp.Contains(item.Key))
                                {
                                    temp = temp.Replace(item.Key, item.Value);
                                }
                            }
                        }
                        validBlockStatements.Add(temp);
                    }
                    if (ConversionPhase)
                    {
                        // Statements are rewritten, and then pull nodes, the block and push nodes
                        // are emitted in that order.
                        UpdateValidStatementsInOperateBlock(validBlockStatements, inputNode);
                        PullXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);
                        // Same rule as the compare block, but with a base width of 4. Example: 1
                        // pull and 1 push gives width 2; the result never falls below 1.
                        int newWidth = 4 - (PullList.Count + PushList.Count) >= 1 ? 4 - (PullList.Count + PushList.Count) : 1;
                        // The width rule matches the compare block except for the base of 4. For
                        // example, 0 pull and 0 push gives width 4.
                        if (ffbPresent && !FlipFlopMode && inputNode?.Attributes != null && inputNode.Attributes.GetNamedItem("width") != null) inputNode.Attributes.GetNamedItem("width").Value = (newWidth).ToString(CultureInfo.InvariantCulture);
                        if (outputNode.OwnerDocument != null) outputNode.AppendChild(outputNode.OwnerDocument.ImportNode(inputNode, true));
                        PushXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);
                    }
                    // Padding is raised only for chunks without an FFB, using the counts from this
                    // block.
                    if (AdaptHlinkVlinkPhase && !ffbPresent)
                    {
                        UpdateRowColoumnSizepadding(rowNumber, PullList.Count, PushList.Count);
                    }
                    invalidCmpStatements.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInOperateBlock", ex);
            }
        }

        /// <summary>
        /// This method does align constraint for boolean, word and double word parameters for FFB.
        /// </summary>
        /// <param name="inputNode"> parent node </param>
        private void ResolveAlignmentConstraintInFfbBlock(XmlNode inputNode)
        {
            try
            {
                // Maps each FFB parameter that needs an alignment constraint to its current value.
                // It may be null or empty.
                Dictionary<string, string> invalidFfbParameter = GetVariablesWhichNeedAlignmentConstraint(inputNode);
                if (!PerformOnlyAnalysis)
                    ProcessAllTextBoxNodesAheadOfFfbNode(inputNode);
                if (invalidFfbParameter != null && invalidFfbParameter.Count > 0)
                {
                    // A valid replacement is built for each flagged parameter.
                    Dictionary<string, string> validFfbParameter = GetValidDataForInvalidAlignmentConstraint(invalidFfbParameter);
                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidParamsInFfbBlock(validFfbParameter, inputNode);
                        // Pull nodes are generated before push nodes, after the parameters have
                        // been updated.
                        PullXmlNodeGeneration();
                        PushXmlNodeGeneration();
                    }
                    // The lists are cleared in analysis mode as well, so leftover counts never
                    // reach the next block.
                    PullList.Clear();
                    PushList.Clear();
                    invalidFfbParameter.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInFfbBlock", ex);
            }
        }

        /// <summary>
        /// This method returns ld programe with Invalid Descriptor processed for all blocks
        /// </summary>
        /// <param name="inputData"></param>
        /// <returns></returns>
        private string ResolveInvalidDescriptorsInAllBlocks(IGraphicalProgram graphicProgram, string inputData)
        {
            try
            {
                string resultProgram = string.Empty;
                XmlDocument tempDoc = new XmlDocument();
                // Same wrapping as the alignment pass, so fragments with several roots parse as
                // one document.
                tempDoc.LoadXml(string.Format(CultureInfo.InvariantCulture, "<root>{0}</root>", inputData));
                XmlNode sourceTempNode = tempDoc.DocumentElement;
                if (sourceTempNode != null)
                {
                    //Create type line as program.
                    List<XmlNode> ldProgramAsValidTypeLineChunks = _ldPreparation.CreateLdProgramValidTypeLineChunks(graphicProgram, sourceTempNode);
                    // Address overlap checks and the text-box sort run only in the conversion
                    // phase, and both run before any chunk is processed.
                    if (ConversionPhase)
                        ValidateAddressOverlapping(ldProgramAsValidTypeLineChunks);
                    if (ConversionPhase)
                        SortTextBoxListByPositionY();
                    foreach (XmlNode typeLineProgram in ldProgramAsValidTypeLineChunks)
                    {
                        // Each chunk is processed in order and fills LdProgramChunckDetails for
                        // the column-size step below.
                        ProcessInvalidDescriptorBlocks(typeLineProgram);
                    }
                    // Unlike the alignment pass, column sizes here are computed without first
                    // checking for analysis mode.
                    if (AdaptHlinkVlinkPhase)
                    {
                        //Calculate column size using all chunks as input and set column size for appropriate chunk.
                        LdVerticalAlignment.CalculateAndSetColoumnSize(LdProgramChunckDetails);

                        //Update column size terminating length for every chunk.
                        LdHorizontalAlignment.UpdateTerminatingLength(LdVerticalAlignment.UpdatedColoumnSize, LdProgramChunckDetails);
                    }
                    if (!PerformOnlyAnalysis)
                    {
                        XmlNode ldOutPutSourceNode = this._ldPreparation.BuildLdProgramFromChuncks();
                        if (ConversionPhase)
                        {
                            UpdateTextBoxNodes(ldOutPutSourceNode);
                            UpdateFBNodeListNodes(ldOutPutSourceNode);
                            // Besides text boxes and link nodes, this pass also appends
                            // conversion-error nodes to the rebuilt output.
                            UpdateConvErrorNodes(ldOutPutSourceNode);
                        }
                        // This pass has no premium check: any rebuilt node with a parent yields a
                        // result.
                        if (ldOutPutSourceNode != null && ldOutPutSourceNode.ParentNode != null)
                            resultProgram = ldOutPutSourceNode.ParentNode.InnerXml;
                    }
                }
                return resultProgram;//converted ld program
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInAllBlocks", ex);
                // Any failure gives an empty string, which is the same result analysis mode
                // produces.
                return string.Empty;
            }
        }

        /// <summary>
        /// This method processes ld program to update System Bit information List.
        /// </summary>
        /// <param name="graphicProgram">ld program as IGraphicalProgram</param>
        /// <param name="inputData">input.</param>
        /// <returns>returns output string</returns>
        private string HandleSystemBitsInLD(IGraphicalProgram graphicProgram, string inputData)
        {
            // The input is the fallback. It is returned unchanged on error, in analysis mode, and
            // for non-premium projects.
            string output = inputData;

            try
            {
                var ldProgram = string.Empty;
                var tempDoc = new XmlDocument();
                // Two parses are used. The wrapped copy is split into chunks, and the unwrapped
                // copy receives the convError notes; that copy needs a single root element or
                // LoadXml throws.
                tempDoc.LoadXml(string.Format(CultureInfo.InvariantCulture, "<root>{0}</root>", inputData));
                var tempDoc2 = new XmlDocument();
                tempDoc2.LoadXml(inputData);
                var ldProgramToUpdateConvError = tempDoc2.DocumentElement;
                var sourceTempNode = tempDoc.DocumentElement;
                if (sourceTempNode != null)
                {
                    //Create type line as program.
                    var ldProgramAsValidTypeLineChunks = _ldPreparation.CreateLdProgramValidTypeLineChunks(graphicProgram, sourceTempNode);
                    foreach (var typeLineProgram in ldProgramAsValidTypeLineChunks)
                    {
                        var ffbPresent = _ldPreparation.CheckDoesChunkHasFfbBlock(typeLineProgram);
                        foreach (XmlNode ldChildNode in typeLineProgram.ChildNodes)
                        {
                            var parentNodeName = string.Empty;
                            // Both flags are reset for each child node. UpdateSystemBitorWordList
                            // sets them, and the checks below read them.
                            _convError = false;
                            _convErrorNotSupportedSystemBit = false;
                            // parentNodeName is the tag of the operate or compare block found in
                            // the child. It is used to find the matching elements in the copy
                            // being annotated.
                            var childNodes = GetListofElementsfromNodeandUpdateConvErrorInformation(ldChildNode, out parentNodeName);
                            foreach (var element in childNodes)
                            {
                                // Each collected piece is checked as a possible system bit or
                                // word, and the flags are re-read after every piece.
                                UpdateSystemBitorWordList(element);
                                // The "meaning has changed" note goes only on non-FFB nodes in
                                // conversion mode. FFB nodes get separate error blocks instead.
                                if (_convError && (!_isFfb && !PerformOnlyAnalysis))
                                {
                                    string newName = ldChildNode.InnerText +
                                           " \n{convError('System Bit / Word meaning has changed.Please make required adaptation and changes');}";
                                    // Every element with the same tag whose text equals the
                                    // child's text has its first child's text replaced by the text
                                    // plus the note. The flag is reset only when such a match is
                                    // found.
                                    foreach (XmlNode nodeTobeUpdated in ldProgramToUpdateConvError.GetElementsByTagName(parentNodeName))
                                    {
                                        if (nodeTobeUpdated.InnerText.Equals(ldChildNode.InnerText))
                                        {
                                            var convNode = nodeTobeUpdated.FirstChild;
                                            if (convNode != null)
                                                convNode.InnerText = newName;
                                            _convError = false;
                                        }
                                    }
                                }
                                // The undocumented-address note follows the same matching rule as
                                // the note above.
                                if (_convErrorNotSupportedSystemBit && (!_isFfb && !PerformOnlyAnalysis))
                                {
                                    string newName = ldChildNode.InnerText +
                                        " \n{convError('Usage of non documented System Bit or System Word – Please double check');}";
                                    foreach (XmlNode nodeTobeUpdated in ldProgramToUpdateConvError.GetElementsByTagName(parentNodeName))
                                    {
                                        if (nodeTobeUpdated.InnerText.Equals(ldChildNode.InnerText))
                                        {
                                            var convNode = nodeTobeUpdated.FirstChild;
                                            if (convNode != null)
                                                convNode.InnerText = newName;
                                            _convErrorNotSupportedSystemBit = false; //after adding conv error reset the flag.
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
                if (!PerformOnlyAnalysis)
                {
                    // The annotated copy's root element is the node whose content becomes the
                    // result.
                    XmlNode ldOutPutSourceNode = ldProgramToUpdateConvError;
                    // Error blocks collected for FFB system bits are appended only when there are
                    // any.
                    if (_convErrorNodeListWithInstanceSystemBits.Count > 0)
                    {
                        UpdateConvErrorNodesforSystemBit(ldOutPutSourceNode);
                    }
                    if (ldOutPutSourceNode != null && ldOutPutSourceNode.ParentNode != null)
                    {
                        // The annotated root's children are rewrapped in a fresh <networkLD>
                        // element. Only the premium family takes this text as the result.
                        var ldProgramXml = ldOutPutSourceNode.InnerXml;
                        var tempDoc3 = new XmlDocument();
                        tempDoc3.LoadXml(string.Format(CultureInfo.InvariantCulture, "<networkLD>{0}</networkLD>", ldProgramXml));
                        if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            ldProgram = tempDoc3.InnerXml;
                    }
                }
                // An empty result means nothing was produced, so the input is kept.
                if (ldProgram != string.Empty)
                {
                    output = ldProgram;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "AddConvErrorForSystemBitorWordOccurance", ex);
            }
            return output;
        }

        /// <summary>
        /// update system bit
        /// </summary>
        /// <param name="tagName">tag name to be checked</param>
        private void UpdateSystemBitorWordList(string tagName)
        {
            try
            {
                var unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;
                // The system bit and word lists are keyed by symbolic name. Any tag found in
                // either list, or any tag starting with "%s" in either case, is processed.
                Dictionary<string, Dictionary<string, int>> sb = unityModel.GetVariableInstancesData().SystemBitList;
                Dictionary<string, Dictionary<string, int>> sw = unityModel.GetVariableInstancesData().SystemWordList;
                var systemBitsHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                if (sb.ContainsKey(tagName) || sw.ContainsKey(tagName) || (tagName.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase) && tagName != string.Empty))
                {
                    var matchAdress = tagName;
                    // Symbolic names are turned into an upper-cased address. Direct addresses keep
                    // their text for matching, and the tag is upper-cased so the counts share one
                    // key.
                    if (!tagName.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                    {
                        matchAdress = systemBitsHandler.GenerateAdress(tagName);
                        matchAdress = matchAdress.ToUpper();
                    }
                    else
                    {
                        tagName = tagName.ToUpper();
                    }
                    // Out-of-range addresses are dropped before counting, so they are neither
                    // counted nor flagged.
                    if (!CheckIsAValidSystemBit(matchAdress))
                        return;
                    // Words are counted under the tag. For example, "%sw12" is counted twice in
                    // SytemWordListInLd["%SW12"] if it appears twice.
                    if (Regex.IsMatch(matchAdress, "%SW(\\d+)(\\.\\d+)?$", RegexOptions.IgnoreCase))
                    {
                        if (SytemWordListInLd.ContainsKey(tagName))
                        {
                            SytemWordListInLd[tagName]++;
                        }
                        else
                        {
                            SytemWordListInLd.Add(tagName, 1);
                        }
                    }
                    else if (Regex.IsMatch(matchAdress, "%[S](\\d+)$", RegexOptions.IgnoreCase))
                    {
                        if (SytemBitListInLd.ContainsKey(tagName))
                        {
                            SytemBitListInLd[tagName]++;
                        }
                        else
                        {
                            SytemBitListInLd.Add(tagName, 1);
                        }
                    }
                    // A bit inside a word is reduced to its word before the status lookup. For
                    // example, "%SW12.3" becomes "%SW12".
                    if (Regex.IsMatch(matchAdress, "%SW(\\d+)(\\.\\d+)"))
                    {
                        matchAdress = Regex.Match(matchAdress, "%SW(\\d+)").Value;
                    }
                    // A NotEqual status sets the flag the caller reads to add the "meaning has
                    // changed" note. The caller resets the flag once the note is written.
                    if ((MatchStatus)systemBitsHandler.GetMatchStatus(matchAdress, unityModel.GetProjectFamily()) == MatchStatus.NotEqual)
                    {
                        _convError = true;
                        _unityModel.SystemBitWordHasBeenProvided = true;
                    }
                    // The status is looked up a second time. A NotSupported result sets the flag
                    // the caller reads to add the undocumented-address note.
                    if ((!string.IsNullOrEmpty(matchAdress)) && (MatchStatus)systemBitsHandler.GetMatchStatus(matchAdress, unityModel.GetProjectFamily()) == MatchStatus.NotSupported)
                    {
                        _convErrorNotSupportedSystemBit = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateSystemBitorWordList", ex);
            }
        }

        /// <summary>
        /// check if is a valid system bit by checking its limits
        /// </summary>
        /// <param name="matchAddress">matched address</param>
        /// <returns>is a valid system bit</returns>
        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            // Addresses that match neither pattern are treated as valid.
            bool isValid = true;
            // The first run of digits is the index. For example, "%SW112.3" gives 112. An address
            // with no digits makes int.Parse throw, and the caller's catch logs it.
            int sbValue = int.Parse(Regex.Match(matchAddress, "\\d+").Value, CultureInfo.InvariantCulture);
            // A word index is valid from 0 to 763, except 110 through 115. For example, 112 is
            // rejected and 116 is accepted. Only a single digit after the dot matches this
            // pattern.
            if (Regex.IsMatch(matchAddress, "%SW(\\d+)(\\.\\d)?$", RegexOptions.IgnoreCase))
            {
                if ((sbValue < 0 || sbValue > 763) || (sbValue > 109 && sbValue < 116))
                {
                    isValid = false;
                }
            }
            else if (Regex.IsMatch(matchAddress, "%[S](\\d+)$", RegexOptions.IgnoreCase))
            {
                // A bit index is valid from 0 to 124. For example, "%S130" is rejected.
                if ((sbValue < 0 || sbValue > 124))
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// This method collects the variables used in operate, compare and FFB blocks of a node and adds conversion error blocks for FFB system bits.
        /// </summary>
        /// <param name="node">ld node</param>
        /// <param name="nodeName">name of the operate or compare block node</param>
        /// <returns>list of variables.</returns>
        private List<string> GetListofElementsfromNodeandUpdateConvErrorInformation(XmlNode node, out string nodeName)
        {
            // The out name stays empty unless an operate or compare block is found.
            nodeName = string.Empty;
            List<string> result = new List<string>();
            // The FFB flag is reset on every call. The caller reads it to decide whether to write
            // convError notes.
            _isFfb = false;
            try
            {
                var systemBitsHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                if (node != null)
                {
                    // Coils and contacts are handled for every node before any block search.
                    HandleCoilsandContactsForSystemBits(node);
                    XmlNode opBlockNode = node.SelectSingleNode(".//operateBlock");
                    XmlNode compareBlockNode = node.SelectSingleNode(".//compareBlock");
                    XmlNode ffbNode = node.SelectSingleNode(".//FFBBlock");
                    // Operate blocks come first, then compare blocks, then FFB. The first block
                    // with non-empty text returns at once; a block with empty text falls through
                    // to the next kind.
                    if (opBlockNode != null)
                    {
                        var opString = opBlockNode.InnerText;
                        nodeName = opBlockNode.Name;
                        if (opString != string.Empty)
                        {
                            // The text is split on _terminatingTokens without removing empty
                            // entries. Empty or partial pieces reach the caller and are checked
                            // like any other tag.
                            result.AddRange(opString?.Split(_terminatingTokens, StringSplitOptions.None));
                            return result;
                        }
                    }
                    if (compareBlockNode != null)
                    {
                        var cmpString = compareBlockNode.InnerText;
                        nodeName = compareBlockNode.Name;
                        if (cmpString != string.Empty)
                        {
                            result.AddRange(cmpString?.Split(_terminatingTokens, StringSplitOptions.None));
                            return result;
                        }
                    }
                    if (ffbNode != null)
                    {
                        _isFfb = true;
                        int posx = 0;
                        int posy = 0;
                        XmlNode objNode = node.SelectSingleNode(".//FFBBlock/objPosition");
                        // This selects both input and output variables that carry an
                        // effectiveParameter attribute, and collects those values as the FFB's
                        // tags.
                        XmlNodeList selectNodes = node.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                        if (selectNodes == null)
                        {
                            return null;
                        }
                        foreach (XmlNode item in selectNodes)
                        {
                            if (item?.Attributes != null && item.Attributes.Count > 0)
                            {
                                var effParamValue = item?.Attributes["effectiveParameter"]?.Value;
                                if (effParamValue != string.Empty)
                                    result.Add(effParamValue);
                            }
                        }
                        // Error blocks are placed at the FFB's objPosition. When that element or
                        // its attributes are missing, (0,0) is used.
                        if (objNode?.Attributes != null)
                        {
                            posy = int.Parse(objNode.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture);
                            posx = int.Parse(objNode.Attributes.GetNamedItem("posX").Value, CultureInfo.InvariantCulture);
                        }
                        foreach (var element in result)
                        {
                            if (element != string.Empty)
                            {
                                // A tag on the mismatch list gets a "changed meaning" error block.
                                // Only tags not on that list are checked against the unsupported
                                // list, and analysis mode creates neither.
                                if (CheckifTagisPresentinNonMatchSystemBitList(element) && (!PerformOnlyAnalysis))
                                {
                                    SystemBitHandlingNodeGeneratorForConvErrorBlock(posx, posy, element);
                                }
                                else if (CheckifTagisPresentinNonSupportedSystemBitList(element) && (!PerformOnlyAnalysis))
                                {
                                    SystemBitHandlingNodeGeneratorForUnsupportedConvErrorBlock(posx, posy, element);
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // After a failure, whatever was collected so far is returned and logged under the
                // method's lower-case name.
                LogManager.WriteErrorLog("LDConverter", "getListofElementsfromNode", ex);
            }
            return result;
        }
        #endregion
    }
}
