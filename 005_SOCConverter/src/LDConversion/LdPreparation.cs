using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SOCUtility;
using UnityDataModelInterfaces;

namespace SOCConverter.LDConversion
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// This is the Preparation class for Ladder Diagram Converter. It prepares the necessary data required 
    /// to adjust the graphic elements and their position in the application specific data before providing it to 
    /// the converter 
    /// </summary>
    [ExcludeFromCodeCoverage]
    class LdPreparation
    {
        LdHorizontalAlignment _ldHorizontalAlignment;

        LdVerticalAlignment _ldVerticalAlignment;

        /// <summary>
        /// Same list instance as the converter's LdProgramChunckDetails, so chunks added here are
        /// seen by the converter and by the alignment helpers that receive it.
        /// </summary>
        private List<GraphicChunckInfo> _ldProgramChunckDetails;

        private LDConverter _ldConveter;

        /// <summary>
        /// True only while PrepareProgramForConversion measures the networks. Outside the
        /// converter's HLink/VLink adapt phase, ProcessShortCircuitNode records short-circuit data
        /// only while this is true.
        /// </summary>
        public bool PreparationPhase { get; private set; }

        public LdPreparation(LDConverter ldConverter)
        {
            _ldVerticalAlignment = ldConverter.LdVerticalAlignment;
            _ldHorizontalAlignment = ldConverter.LdHorizontalAlignment;
            _ldProgramChunckDetails = ldConverter.LdProgramChunckDetails;
            _ldConveter = ldConverter;
            PreparationPhase = false;
        }

        ~LdPreparation()
        {
        }

        /// <summary>
        /// this function does the below functions:
        /// 1. Category basec temporary grouping of typelines for alignment detection.
        /// 2. Updates the typeline row size(height) actual as well as  virtual required in case short circuit handling.
        /// 3. Store each typeline width and data with their respective details (row and column)
        /// 4. associate each shortcircuit with immediate preceeding typeline, for this the typeline row also needs to be known.
        /// 5. Identify pout short circuits which are not closing properly, used for alignment algorithm.
        /// 6. This function also verify the validity of graphical elements and does the required adjustment i.e. removal of invalid typeline/Hlink/Vlink etc.
        /// GetGraphicProgramBodyAsValidNodeChunk - This function does the below things:
        /// >> grouping of typelines based on their category 
        /// >> merging of vlinks (continious vlinks get clubbed into a typeline)
        /// outputs list of grouped typelines.
        /// This function provides type line category wise groups, merging of vlinks in a seperate group. On top
        /// of it groups the typelines in steps of 5.
        /// <returns></returns>
        /// </summary>
        #pragma warning disable S3776 // Cognitive Complexity of methods should not be too high.
        public string PrepareProgramForConversion(IGraphicalProgram graphicProgram, string inputData)
        {
            // Stays empty if the input cannot be parsed, so a parse failure returns an empty
            // string rather than the input.
            string output = string.Empty;
            
            try
            {
                PreparationPhase = true;
                XmlDocument doc = new XmlDocument();
                // LoadXml needs a single root element, and inputData may hold several sibling
                // networks, so it is wrapped before parsing.
                string body = string.Format("<root>{0}</root>", inputData);
                doc.LoadXml(body);
                XmlNode input = doc.DocumentElement;
                // From here on, a failure returns the input unprepared, because the catch leaves
                // output as it is.
                output = inputData;

                //*****Updating Row Size and virtual size for each typeline and also checking whether its a short circut input
                //*****fetch row size while processing each node in the typeline chunk
                //*****Identify the preceeding typeline graphic chunck & store the typelines in seperate chuncks 
                //*****only in case resulted new chunk is a valid ST body
                if (input != null)
                {
                    // Each returned node is one network, and its typeLine children are its graphic
                    // rows.
                    List<XmlNode> templdProgramAsValidTypeLineChunks = CreateLdProgramValidTypeLineChunks(graphicProgram, input);

                    // Networks are handled one at a time. The column size for the whole program is
                    // computed only after this loop, once every network has been measured.
                    foreach (XmlNode ldProgramAsValidTypeLineChunk in templdProgramAsValidTypeLineChunks)
                    {
                        // Added to the shared list before its rows are measured, because the
                        // short-circuit handlers always write into the last entry of that list.
                        GraphicChunckInfo graphicChunckDetails = new GraphicChunckInfo();

                        _ldProgramChunckDetails.Add(graphicChunckDetails);

                        // Rows are numbered from 1, and only typeLine children count, so other
                        // child nodes do not shift the numbering.
                        int typelineRowNumber = 0;

                        bool isFfbBlockPresent = CheckDoesChunkHasFfbBlock(ldProgramAsValidTypeLineChunk);

                        foreach (XmlNode child in ldProgramAsValidTypeLineChunk.ChildNodes)
                        {
                            if (child.Name.Equals("typeLine"))
                            {
                                typelineRowNumber++;

                                // Registers the row with no added padding before its nodes are
                                // walked, because short-circuit handling reads this row's size
                                // from rowColsizePadding.
                                graphicChunckDetails.UpdateRowColoumnSizePadding(typelineRowNumber, 0);

                                graphicChunckDetails.SetRowData(child);

                                // Networks with an FFB block anywhere inside are stored but not
                                // measured, so they get no short-circuit padding and no inserted
                                // HLinks.
                                if (!isFfbBlockPresent)
                                {
                                    // Column position and running padding start at zero for every
                                    // row and carry from node to node through the ref parameters.
                                    int nCurrentColPosition = 0;
                                    int shortCircuitPadding = 0;

                                    foreach (XmlNode typeLineChild in child.ChildNodes)
                                    {
                                        PrepareTypelineChildNodes(typeLineChild, typelineRowNumber, ref nCurrentColPosition, 
                                            ref shortCircuitPadding);
                                    }
                                }
                            }
                        }

                        //When typeline chunck has invalid ST body, conversion would not happen. 
                        //At that time we do not need to do below actions
                        if (!isFfbBlockPresent && _ldConveter.CheckIsPreparationRequired(ldProgramAsValidTypeLineChunk.OuterXml))
                        {
                            //Adjust respective node posion based on preceeding typeline with short circuit in value at specific row
                            _ldVerticalAlignment.AdjustNodePositionWrtPreviousShortCkt(graphicChunckDetails, this.PreparationPhase);

                            //Insert HLink in any unclosed short circut response node so that all short circuits ends with same column posion
                            _ldHorizontalAlignment.InsertHlinkInShortCircuits(graphicChunckDetails);
                        }
                    }

                    //Calculate Coloumn size in terms of respective graphic element width for the biggest row size in Ld program 
                    _ldVerticalAlignment.CalculateAndSetColoumnSize(_ldProgramChunckDetails);

                    //Check created Hlinks has correct alignment compared to already present HLinks, in respective typelines
                    _ldHorizontalAlignment.UpdateTerminatingLength(_ldVerticalAlignment.UpdatedColoumnSize, _ldProgramChunckDetails);

                    //Update the coloumn size in project settings so that editor should display appropreatly with graphics and errors
                    graphicProgram.UpdateColoumnSize(_ldVerticalAlignment.UpdatedColoumnSize);

                    //Set Row Num and Coloumn number back to default value
                    _ldVerticalAlignment.SetColoumnSize(0);
                }

                PreparationPhase = false;
                
                //Rebuild the Ld data from prepared chuncks
                XmlNode preparedBodyXmlNode = BuildLdProgramFromChuncks();

                // BuildLdProgramFromChuncks returns the document element, whose parent is its
                // XmlDocument. Output is therefore the full networkLD element with its wrapper
                // tag, built from every entry of the shared chunk list in order.
                if (preparedBodyXmlNode?.ParentNode != null)
                {
                    output = preparedBodyXmlNode.ParentNode.InnerXml;
                }
            }
            catch (Exception ex)
            {
                // Logged only. The caller gets output as it stood: the input unchanged, or an
                // empty string if parsing failed.
                LogManager.WriteErrorLog("LDConverter", "PrepareProgramForConversion", ex);
            }

            return output;
        }
        #pragma warning restore S3776 // Cognitive Complexity of methods should not be too high.

        /// <summary>
        /// This function checks given network is having ffb block, to determine whether network is ST body or not
        /// </summary>
        /// <param name="ldProgramAsValidTypeLineChunk"></param>
        /// <returns></returns>
        public bool CheckDoesChunkHasFfbBlock(XmlNode ldProgramAsValidTypeLineChunk)
        {            
            bool bFunctionBlockInst = false;
            
            // The ".//" path matches at any depth, so an FFB block nested inside a row or a short
            // circuit still counts.
            XmlNodeList ffbBlockNodeList = ldProgramAsValidTypeLineChunk.SelectNodes(".//FFBBlock");

            if (ffbBlockNodeList != null && ffbBlockNodeList.Count > 0)
            {
                bFunctionBlockInst = true;
            }

            return bFunctionBlockInst;
        }

        /// <summary>
        /// This function segregates the graphical graphicProgram as a list of valid typeline chunks
        /// Vlinks, are removed and added to the next typeline as needed. The obtained data is 
        ///	used by the converter further.
        /// This funcitons has also clubbed multiple vlinks are presented in a single groop.
        /// </summary>
        /// <returns></returns>
        public List<XmlNode> CreateLdProgramValidTypeLineChunks(IGraphicalProgram graphicProgram, XmlNode inputDataDocElement)
        {
            // Outside the try, so a failure here reaches the caller's handler instead of the one
            // below.
            List<XmlNode> templdProgramAsValidTypeLineChunks = graphicProgram.GetGraphicProgramBodyAsValidNodeChunk(inputDataDocElement);

            try
            {

                List<XmlNode> ldProgramAsValidTypeLineChunks = new List<XmlNode>();
                for (int i = 0; i < templdProgramAsValidTypeLineChunks.Count; i++)
                {
                    // Merge rule: a chunk is joined with the chunk after it when it has exactly
                    // two children, its first child holds a direct FFBBlock with enEnO "false",
                    // and its second child has exactly one child whose first attribute is "1". All
                    // other chunks pass through unchanged.
                    if (i + 1 < templdProgramAsValidTypeLineChunks.Count &&
                        templdProgramAsValidTypeLineChunks[i].ChildNodes.Count == 2 &&
                        templdProgramAsValidTypeLineChunks[i].ChildNodes[1].ChildNodes.Count == 1)
                    {
                        XmlNode ffbBlock = templdProgramAsValidTypeLineChunks[i].ChildNodes[0].SelectSingleNode("./FFBBlock");

                        if (ffbBlock != null && ffbBlock.Attributes != null && ffbBlock.Attributes.GetNamedItem("enEnO").Value == "false")
                        {
                            XmlAttributeCollection atrList = templdProgramAsValidTypeLineChunks[i].ChildNodes[1].ChildNodes[0].Attributes;
                            // atrList[0] is the first attribute by position, whatever its name.
                            if (atrList != null && atrList[0].Value == "1")
                            {
                                // Children of this chunk come first, then those of the next chunk,
                                // so row order is kept.
                                List<XmlNode> mergedChunck = (templdProgramAsValidTypeLineChunks[i].Cast<XmlNode>().Concat(templdProgramAsValidTypeLineChunks[i + 1].Cast<XmlNode>())).ToList();

                                // The merged nodes belong to other documents, so they are imported
                                // into a fresh one instead of being appended directly.
                                XmlDocument doc = new XmlDocument();
                                doc.LoadXml("<typeLine></typeLine>");
                                XmlNode mergedTypeLine = doc.DocumentElement;

                                foreach (XmlNode xnNode in mergedChunck)
                                {
                                    if (mergedTypeLine != null && mergedTypeLine.OwnerDocument != null)
                                    {
                                        XmlNode importNode = mergedTypeLine.OwnerDocument.ImportNode(xnNode, true);
                                        mergedTypeLine.AppendChild(importNode);
                                    }
                                }

                                // The merged chunk is a new typeLine wrapper holding deep copies,
                                // so edits to it do not reach the original chunks.
                                ldProgramAsValidTypeLineChunks.Add(mergedTypeLine);
                                // Skips the following chunk, which is now part of the merged one.
                                i++;
                            }
                            else
                            {
                                ldProgramAsValidTypeLineChunks.Add(templdProgramAsValidTypeLineChunks[i]);
                            }
                        }
                        else
                        {
                            ldProgramAsValidTypeLineChunks.Add(templdProgramAsValidTypeLineChunks[i]);
                        }
                    }
                    else
                    {
                        ldProgramAsValidTypeLineChunks.Add(templdProgramAsValidTypeLineChunks[i]);
                    }
                }

                return ldProgramAsValidTypeLineChunks;
            }
            catch (Exception ex)
            {
                // Any exception during merging drops the partial list, so the chunks are returned
                // exactly as received.
                LogManager.WriteErrorLog("LDConverter", "CreateLdProgramValidTypeLineChunks", ex);
            }

            return templdProgramAsValidTypeLineChunks;
        }

        /// <summary>
        /// This function stores the details of each node in the typelines with their respective rows and columns,
        /// accoriding to their on screen representation. This vital data is used by the ldHorizontalAlignment instance
        /// for finding required padding for each node, to maintain the Ld graphics, diesplayed in HMI.
        /// </summary>
        /// <param name="child"></param>
        /// <param name="rowNumber"></param>
        /// <param name="nCurrentColPosition">-- As per discussion with Ld Editor Team, Short Circuit with operate node or compare node consider as length "1" with (TRUE/FALSE) as compare or operate node value.</param>
        public void PrepareTypelineChildNodes(XmlNode child, int rowNumber, ref int nCurrentColPosition, ref int shortCircuitPadding)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<root></root>");
            XmlNode root = doc.DocumentElement;

            // Widths in cells: FFBBlock 2, contact 1, VLink 1, HLink and emptyCell their nbCells,
            // and operate and compare blocks their width attribute. Any other node leaves the
            // position unchanged. Example: contact, then HLink nbCells="3", then contact ends at
            // column 5.
            if (child.Name.Equals("FFBBlock"))
            {
                nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetFfbBlockWidth(child);
            }
            else if (child.Name.Equals("operateBlock"))
            {
                nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetOperateBlockWidth(child);
            }
            else if (child.Name.Equals("compareBlock"))
            {
                nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetCompareeBlockWidth(child);
            }
            else if (child.Name.Equals("HLink") || child.Name.Equals("emptyCell"))
            {
                nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetHlinkWidth(child);
            } 
            else if (child.Name.Equals("contact"))
            {
                nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetContactWidth(child);
            }
            else if (child.Name.Equals("shortCircuit"))
            {
                //This function is used to update the current column position because of the shortcircuit length.
                //It also updates the shortCircuitPadding with the current length of the row.
                ProcessShortCircuitNode(child, rowNumber, ref shortCircuitPadding, ref nCurrentColPosition);
            }
            else if (child.Name.Equals("VLink"))
            {
                nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetVlinkWidth(child);
            }            
        }

        /// <summary>
        /// Works on the last chunk in the list. It records padding only when this row already has
        /// an entry at this column and the row size exceeds shortCircuitPadding. Example: row size
        /// 6 with shortCircuitPadding 2 stores 4 at the column, then shortCircuitPadding becomes 6.
        /// </summary>
        public void UpdatePreviousTypelineShortCircuitReference(int rowNumber, int nCurrentColPosition, ref int shortCircuitPadding)
        {
            GraphicChunckInfo graphicChunckInfo = _ldProgramChunckDetails[_ldProgramChunckDetails.Count - 1];

            if (graphicChunckInfo.graphicElementPadding.ContainsKey(rowNumber) &&
                graphicChunckInfo.graphicElementPadding[rowNumber].ContainsKey(nCurrentColPosition) &&
                graphicChunckInfo.rowColsizePadding[rowNumber] - shortCircuitPadding > 0)
            {
                graphicChunckInfo.UpdateGraphicElementPadding(rowNumber, nCurrentColPosition, graphicChunckInfo.rowColsizePadding[rowNumber] - shortCircuitPadding);
                shortCircuitPadding = _ldProgramChunckDetails[_ldProgramChunckDetails.Count - 1].rowColsizePadding[rowNumber];
            }
        }

        /// <summary>
        /// Writes into the last chunk in the list, so the chunk being measured must already be
        /// added.
        /// </summary>
        public void AddNextTypelineShortCircuitReference(int rowNumber, int nCurrentColPosition, int padding)
        {
            _ldProgramChunckDetails[_ldProgramChunckDetails.Count - 1].UpdateGraphicElementPadding(rowNumber, nCurrentColPosition, padding);
        }

        /// <summary>
        /// This function helps to store the short circuit value in currentcolumn position (and refer the same for alignment), 
        /// as well as update the nCurrentColPosition with shortcircuit length for further referncing.
        /// The information about short circuit nodes are refered by funciton - AdjustNodePositionWrtPreviousShortCkt
        /// when trying to adjust graphic on top of preceeding typeline position, either by virtual column or by Hlink insertion.
        /// </summary>
        /// <param name="child"></param>
        /// <param name="rowNumber"></param>
        /// <param name="shortCircuitPadding"></param>
        /// <param name="nCurrentColPosition"></param>
        public void ProcessShortCircuitNode(XmlNode child, int rowNumber, ref int shortCircuitPadding, ref int nCurrentColPosition)
        {
            try
            {
                // Always the last chunk, which is the one PrepareProgramForConversion is
                // measuring.
                GraphicChunckInfo graphicChunckInfo = _ldProgramChunckDetails[_ldProgramChunckDetails.Count - 1];

                //Condition to check if this is the refreshed network or not.
                if (_ldConveter.AdaptHlinkVlinkPhase)
                {
                    // Adapt phase: the stored value is the row size gained since the previous
                    // short circuit. Example: row size 5 with shortCircuitPadding 2 stores 3 at
                    // the column after this short circuit, then shortCircuitPadding becomes 5.
                    nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetNodelengthOfShortCircuit(child);

                    //Update in global rows for next refresh
                    graphicChunckInfo.UpdateGraphicElementPadding(rowNumber,
                        nCurrentColPosition, graphicChunckInfo.rowColsizePadding[rowNumber] - shortCircuitPadding);

                    // This will be use to find the length of previous typeline shortcircuit node
                    shortCircuitPadding = _ldProgramChunckDetails[_ldProgramChunckDetails.Count - 1].rowColsizePadding[rowNumber];
                }
                else
                {
                    // Outside both the adapt phase and PreparationPhase, this branch records
                    // nothing and leaves nCurrentColPosition unchanged.
                    XmlNode child1 = child.SelectSingleNode("./operateBlock");
                    XmlNode child2 = child.SelectSingleNode("./compareBlock");

                    // A flag, not a width: 1 when the short circuit has a direct operateBlock or
                    // compareBlock child, otherwise 0.
                    var bIsShortCircuitPresent = 0;
                    if (child1 != null || child2 != null)
                    {
                        bIsShortCircuitPresent = 1;
                    }

                    //As operate node of length "1" we have to take in account on this.
                    if (PreparationPhase)
                    {
                        //get shortcircuit length
                        nCurrentColPosition = nCurrentColPosition + _ldHorizontalAlignment.GetNodelengthOfShortCircuit(child);
                        // The column stored is the one after the short circuit's own length, and
                        // the value stored is the flag above.
                        graphicChunckInfo.UpdateGraphicElementPadding(rowNumber,
                            nCurrentColPosition, bIsShortCircuitPresent);
                    }
                }
            }
            catch (Exception ex)
            {                
                // Logged only, so the row walk continues with the next node.
                LogManager.WriteErrorLog("LDConverter", "ProcessShortCircuitNode", ex);
            }
        }

        /// <summary>
        /// This function does the below things,
        /// 1.Appends converted nodes to the converted typeline chunk
        /// 2.Takes care of appending the child nodes in the case of ST app, where in only typeline is needed
        /// In case of non ST app, typleine along with its child are to be appended.
        /// </summary>
        #pragma warning disable S3776 // Cognitive Complexity of methods should not be too high.
        public void AddConvertedNodeToChunck(XmlNode convertedTypelineChunck, XmlNode outputNode, bool bConsiderChilds)
        {

            // False appends the node itself; true appends only its children, without the wrapper.
            if (!bConsiderChilds)
            {
                // Nodes from other documents are deep-copied with ImportNode. If
                // convertedTypelineChunck is itself an XmlDocument, its OwnerDocument is null and
                // nothing is appended.
                if (convertedTypelineChunck.OwnerDocument != null) 
                    convertedTypelineChunck.AppendChild(convertedTypelineChunck.OwnerDocument.ImportNode(outputNode, true));
            }
            else
            {
                foreach (XmlNode child in outputNode.ChildNodes)
                {
                    if (convertedTypelineChunck.OwnerDocument != null) 
                        convertedTypelineChunck.AppendChild(convertedTypelineChunck.OwnerDocument.ImportNode(child, true));
                }
            }
        }
        #pragma warning restore S3776 // Cognitive Complexity of methods should not be too high.

        /// <summary>
        /// Builds Ld application data from list of typeline chunks
        /// </summary>
        /// <returns></returns>
        public XmlNode BuildLdProgramFromChuncks()
        {
            XmlDocument concatedData = new XmlDocument();

            concatedData.LoadXml("<networkLD> </networkLD>");

             XmlNode xNode = concatedData.DocumentElement;

            if (xNode != null)
            {
                // Chunks and their rows keep list order. Each node is a deep copy, so later edits
                // to chunk data do not change the result.
                foreach (var docData in _ldProgramChunckDetails)
                {
                    foreach (XmlNode tNode in docData.chunckData)
                    {
                        if (xNode.OwnerDocument != null)
                        {
                            XmlNode importNode = xNode.OwnerDocument.ImportNode(tNode, true);
                            xNode.AppendChild(importNode);
                        }
                    }
                }
            }

            return xNode;
        }

        /// <summary>
        /// Splits chunks containing vlinks so that consecutive vlink typelines are clubbed with the following typeline.
        /// </summary>
        /// <param name="templdProgramAsValidTypeLineChunks"></param>
        /// <returns></returns>
        private List<XmlNode> CreateChuncksWrtVlinksConnection(List<XmlNode> templdProgramAsValidTypeLineChunks)
        {
            XmlDocument updatedXmlDoc = new XmlDocument();
            updatedXmlDoc.LoadXml("<typeLine>\r\n                          </typeLine>");
            XmlNode updateNode = updatedXmlDoc.DocumentElement;
            List<XmlNode> ldProgramAsValidTypeLineChunks = templdProgramAsValidTypeLineChunks;

            List<XmlNode> updatedLdProgramAsValidTypeLineChunks = new List<XmlNode>();
            List<XmlNode> vlinkXmlNodeList = new List<XmlNode>();
            for (int chunkNumber = 0; chunkNumber < ldProgramAsValidTypeLineChunks.Count; chunkNumber++)
            {
                if (ldProgramAsValidTypeLineChunks[chunkNumber].InnerXml.Contains("VLink"))
                {
                    XmlNodeList typeLineList = ldProgramAsValidTypeLineChunks[chunkNumber].SelectNodes("./typeLine");
                    if (typeLineList != null)
                        for (int typeLineNumber = 0; typeLineNumber < typeLineList.Count; typeLineNumber++)
                        {
                            if (typeLineList[typeLineNumber].InnerXml.Contains("VLink"))
                            {
                                vlinkXmlNodeList.Add(typeLineList[typeLineNumber]);
                                int j = typeLineNumber + 1;
                                for (; j < typeLineList.Count; j++)
                                {
                                    if (typeLineList[j].InnerXml.Contains("VLink"))
                                    {
                                        vlinkXmlNodeList.Add(typeLineList[j]);
                                    }
                                    else
                                    {
                                        vlinkXmlNodeList.Add(typeLineList[j]);

                                        break;
                                    }
                                }
                                typeLineNumber = j;
                                foreach (XmlNode child in vlinkXmlNodeList)
                                {
                                    if (updateNode != null && updateNode.OwnerDocument != null)
                                    {
                                        XmlNode newChildNode = updateNode.OwnerDocument.ImportNode(child, true);
                                        updateNode.AppendChild(newChildNode);
                                    }
                                }

                                if (updateNode != null)
                                {
                                    XmlNode lastXmlNode = updateNode.Clone();
                                    updatedLdProgramAsValidTypeLineChunks.Add(lastXmlNode);
                                }

                                vlinkXmlNodeList.Clear();

                                if (updateNode != null)
                                {
                                    updateNode.InnerXml = "";
                                }
                            }
                            else if (typeLineList[typeLineNumber].InnerXml.Contains("operateBlock") &&
                                !typeLineList[typeLineNumber].InnerXml.Contains("FFBBlock"))
                            {
                                if (updateNode != null && updateNode.OwnerDocument != null)
                                {
                                    XmlNode newChildNode = updateNode.OwnerDocument.ImportNode(typeLineList[typeLineNumber], true);
                                    updateNode.AppendChild(newChildNode);
                                }

                                if (updateNode != null)
                                {
                                    XmlNode lastXmlNode = updateNode.Clone();
                                    updatedLdProgramAsValidTypeLineChunks.Add(lastXmlNode);
                                }

                                if (updateNode != null) updateNode.InnerXml = "";
                            }
                            else
                            {
                                vlinkXmlNodeList.Add(typeLineList[typeLineNumber]);
                            }
                        }
                }
                else
                {
                    updatedLdProgramAsValidTypeLineChunks.Add(ldProgramAsValidTypeLineChunks[chunkNumber]);
                }
            }

            if (vlinkXmlNodeList.Count > 0)
            {
                foreach (XmlNode child in vlinkXmlNodeList)
                {
                    if (updateNode != null && updateNode.OwnerDocument != null)
                    {
                        XmlNode newChildNode = updateNode.OwnerDocument.ImportNode(child, true);
                        updateNode.AppendChild(newChildNode);
                    }
                }

                if (updateNode != null)
                {
                    XmlNode lastXmlNode = updateNode.Clone();
                    updatedLdProgramAsValidTypeLineChunks.Add(lastXmlNode);
                }
            }

            return updatedLdProgramAsValidTypeLineChunks;
        }
    }
}
