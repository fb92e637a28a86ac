using SOCUtility;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace SOCConverter.LDConversion
{
    /// <summary>
    /// Arrange the programshortCircuit blocks vertically
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LdVerticalAlignment
    {
        private readonly LDConverter _ldConverter;
        /// <summary>
        /// Gets the updated coloumn size.
        /// </summary>
        /// <value>
        /// The updated coloumn size.
        /// </value>
        public int UpdatedColoumnSize { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LdVerticalAlignment" /> class.
        /// </summary>
        /// <param name="ldConverter">The ldConverter object.</param>
        public LdVerticalAlignment(LDConverter ldConverter)
        {
            UpdatedColoumnSize = 0;
            _ldConverter = ldConverter;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="LdVerticalAlignment"/> class.
        /// </summary>
        ~LdVerticalAlignment()
        {
        }

        /// <summary>
        /// Adjust the next rows from vlink positions
        /// </summary>
        /// <param name="graphicChunckInfo">Graphic Chunk Information</param>
        /// <param name="preparationPhase"></param>
        public void AdjustNodePositionWrtPreviousShortCkt(GraphicChunckInfo graphicChunckInfo, bool preparationPhase)
        {
            try
            {
                // rowNumber is a 1-based key into graphicElementPadding, while chunckData is
                // 0-based. The row itself is chunckData[rowNumber - 1], and chunckData[nextRow]
                // starting at nextRow = rowNumber is the row below, whose padding key is nextRow +
                // 1.
                int rowNumber = 1;
                Dictionary<int, Dictionary<int, GraphicElementType>> graphicElementPadding = graphicChunckInfo?.graphicElementPadding;
                while (graphicChunckInfo != null && rowNumber <= graphicChunckInfo.chunckData.Count)
                {
                    if (!graphicElementPadding.ContainsKey(rowNumber))
                    {
                        rowNumber++;
                        continue;
                    }

                    var shortCktsPaddingAtCurRow = graphicElementPadding[rowNumber];
                    //From the next row
                    int nextRow = rowNumber;
                    bool currentRow = true;
                    while (nextRow < graphicChunckInfo.chunckData.Count)
                    {
                        Dictionary<int, NodeData> currentRowNodesTobeUpdated = new Dictionary<int, NodeData>();
                        Dictionary<int, List<int>> shortCktstoBeResetBelow = new Dictionary<int, List<int>>();
                        Dictionary<int, NodeData> nodestobeProcessed = new Dictionary<int, NodeData>();
                        Dictionary<int, int> otherShortCktstobeResetdownthebelow = new Dictionary<int, int>();
                        XmlNode typelineNode = graphicChunckInfo.chunckData[nextRow];
                        // Rows holding only an emptyLine are skipped before currentRow is cleared.
                        // The parent-row update therefore happens on the first non-empty row
                        // below.
                        if (typelineNode.ChildNodes.Count == 1 && typelineNode.FirstChild.Name.Equals("emptyLine"))
                        {
                            nextRow++;
                            continue;
                        }

                        foreach (KeyValuePair<int, GraphicElementType> shortCircuit in shortCktsPaddingAtCurRow)
                        {
                            // This runs only for the first processed row below, so the parent row
                            // is widened once per column, to the largest padding found down that
                            // column.
                            if (currentRow)
                            {
                                //last short Circuit
                                UpdateMaxShrtCktPaddingtoParent(shortCircuit, rowNumber, graphicChunckInfo, currentRowNodesTobeUpdated);
                            }

                            int maximumPaddingneededForColoumn = shortCircuit.Value.PaddingSize;
                            int columnPosition = shortCircuit.Key;
                            // The lower row's padding key is nextRow + 1. Without an entry it
                            // reads as 0, and the full column maximum is required.
                            int currentPaddingPlus = GetCurrentNodeShortCktPaddingForColoumn(shortCircuit.Key, nextRow + 1, graphicChunckInfo);
                            XmlNode realTargetNode = GetNodeAtPostion(columnPosition, typelineNode);
                            if (realTargetNode != null)
                            {
                                // Example: maximum 4 and current 1 give 3 cells added to the node
                                // ending at this column in the row below. Zero or negative means
                                // nothing is queued.
                                int reqPadding = maximumPaddingneededForColoumn - currentPaddingPlus;
                                if (reqPadding > 0)
                                {
                                    NodeData nodedata = new NodeData { Data = realTargetNode, Padding = reqPadding };
                                    nodestobeProcessed.Add(shortCircuit.Key, nodedata);
                                }

                                // Any node other than a VLink or shortCircuit ends the branch in
                                // this column. The column is marked as last only once, and its
                                // padding entry at rowNumber is reset so later rows do not pad it
                                // again.
                                if (!realTargetNode.Name.Equals("VLink") && !realTargetNode.Name.Equals("shortCircuit"))
                                {
                                    if (!shortCircuit.Value.LastShortCircuit)
                                    {
                                        shortCircuit.Value.SetlastShortCircuit(true);
                                        if (reqPadding > 0)
                                        {
                                            // The list holds {padding, 0-based row where the
                                            // branch ended}. UpdateAdjacentShortCircuitPadding
                                            // reads it in that order and uses the row + 1 as the
                                            // key for the isolated-short-circuit fallback.
                                            shortCktstoBeResetBelow.Add(shortCircuit.Key, new List<int> { maximumPaddingneededForColoumn, nextRow });
                                        }

                                        graphicChunckInfo.ResetGraphicElementPadding(rowNumber, shortCircuit.Key);
                                    }
                                }
                                else if (realTargetNode.Name.Equals("shortCircuit"))
                                {
                                    // A shortCircuit below continues the branch. Its own entry at
                                    // key nextRow + 1 is reset, so this column is not padded a
                                    // second time when that row becomes rowNumber.
                                    otherShortCktstobeResetdownthebelow.Add(shortCircuit.Key, nextRow + 1);
                                }
                            }
                        }

                        if (currentRow)
                        {
                            // The parent row is padded before the row below, and both happen
                            // before adjacent padding is shifted, so the shifted amounts do not
                            // widen nodes in this same pass.
                            AddPaddingtoTargetNodes(currentRowNodesTobeUpdated, graphicChunckInfo, rowNumber, preparationPhase);
                        }

                        AddPaddingtoTargetNodes(nodestobeProcessed, graphicChunckInfo, nextRow + 1, preparationPhase);
                        UpdateAdjacentShortCircuitPadding(shortCktstoBeResetBelow, graphicChunckInfo, rowNumber);
                        ResetSubsequentShortCktPadding(otherShortCktstobeResetdownthebelow, graphicChunckInfo);
                        currentRow = false;
                        nextRow++;
                    }

                    // Runs only after every row below has been padded. GetNodeAtPostion above
                    // therefore measured this row with the blocks still inside their shortCircuit
                    // elements.
                    GetBlocksOfShortCircuitOut(graphicChunckInfo.chunckData[rowNumber - 1], true);
                    rowNumber++;
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and swallowed. XML changes and padding resets made before
                // the failure remain in place.
                LogManager.WriteErrorLog("LDConverter", "AdjustNodePositionWrtPreviousShortCkt", exception);
            }
        }

        /// <summary>
        /// Calculates the and set coloumn size.
        /// </summary>
        /// <param name="ldProgramChunckDetails">The LDDetails object.</param>
        public void CalculateAndSetColoumnSize(List<GraphicChunckInfo> ldProgramChunckDetails)
        {
            // Returns the widest row padding across all chunks. It is 0 for a null or empty list,
            // and non-positive values never raise it. Rows of 3 and 7 give 7.
            int maxColoumnSize = 0;
            if (ldProgramChunckDetails != null)
            {
                foreach (GraphicChunckInfo graphicDetails in ldProgramChunckDetails)
                {
                    foreach (KeyValuePair<int, int> rowvalue in graphicDetails.rowColsizePadding)
                    {
                        if (rowvalue.Value > maxColoumnSize)
                        {
                            maxColoumnSize = rowvalue.Value;
                        }
                    }
                }
            }

            SetColoumnSize(maxColoumnSize);
        }

        /// <summary>
        /// Sets the size of the coloumn.
        /// </summary>
        /// <param name="size">The size.</param>
        public void SetColoumnSize(int size)
        {
            UpdatedColoumnSize = size;
        }

        /// <summary>
        /// Gets the node at postion.
        /// </summary>
        /// <param name="colPosition">The col position.</param>
        /// <param name="typelineNode">The typeline node.</param>
        /// <returns>Typeline at the coloumn position</returns>
        public XmlNode GetNodeAtPostion(int colPosition, XmlNode typelineNode)
        {
            if (typelineNode == null)
            {
                return null;
            }

            int count = 0;
            foreach (XmlNode child in typelineNode.ChildNodes)
            {
                if (child.Name.Equals("FFBBlock"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetFfbBlockWidth(child);
                }
                else if (child.Name.Equals("operateBlock"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetOperateBlockWidth(child);
                }
                else if (child.Name.Equals("compareBlock"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetCompareeBlockWidth(child);
                }
                else if (child.Name.Equals("HLink") || child.Name.Equals("emptyCell"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetHlinkWidth(child);
                }
                else if (child.Name.Equals("shortCircuit"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetNodelengthOfShortCircuit(child);
                }
                else if (child.Name.Equals("VLink"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetVlinkWidth(child);
                }
                else if (child.Name.Equals("contact"))
                {
                    count += _ldConverter.LdHorizontalAlignment.GetContactWidth(child);
                }

                // Returns the first child whose cumulative width equals colPosition, i.e. the
                // element that ends at that column. With widths 2 and 3, position 5 returns the
                // second child, and position 3 returns null because no element ends there.
                // Children with other names add no width.
                if (count == colPosition)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Resets the padding of the subsequent short circuit elements
        /// </summary>
        /// <param name="shortCktsPaddingTobeReset">The Target nodes. which need to be set padding</param>
        /// <param name="graphicChunckInfo">GraphicChunck Information containing data</param>
        private void ResetSubsequentShortCktPadding(Dictionary<int, int> shortCktsPaddingTobeReset, GraphicChunckInfo graphicChunckInfo)
        {
            foreach (KeyValuePair<int, int> keypair in shortCktsPaddingTobeReset)
            {
                graphicChunckInfo.ResetGraphicElementPadding(keypair.Value, keypair.Key);
            }
        }

        /// <summary>
        /// ReCalculates the padding for the shorcircui padding
        /// </summary>
        /// <param name="shortCktsPaddingTobeReset">The short CKTS padding tobe reset.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        private void ReCalculateShortCktPadding(Dictionary<int, List<int>> shortCktsPaddingTobeReset, GraphicChunckInfo graphicChunckInfo)
        {
            foreach (KeyValuePair<int, List<int>> keypair in shortCktsPaddingTobeReset)
            {
                graphicChunckInfo.ReCalculateShortCktPadding(keypair.Value[0], keypair.Key, keypair.Value[1]);
            }
        }

        /// <summary>
        /// Adds the paddingto target nodes.
        /// </summary>
        /// <param name="nodestobeProcessed">The Target nodes. which need to be set padding</param>
        /// <param name="graphicChunckInfo">GraphicChunck Information containing data</param>
        /// <param name="row">The row.</param>
        /// <param name="preparationPhase"></param>
        private void AddPaddingtoTargetNodes(Dictionary<int, NodeData> nodestobeProcessed, GraphicChunckInfo graphicChunckInfo, int row, bool preparationPhase)
        {
            foreach (KeyValuePair<int, NodeData> keypair in nodestobeProcessed)
            {
                UpdateNodeWidth(keypair.Value.Data, graphicChunckInfo, row, keypair.Value.Padding, preparationPhase);
            }
        }

        /// <summary>
        /// Updates the width of the node.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <param name="rowNumber">The row number.</param>
        /// <param name="padding">The padding.</param>
        /// <param name="bPreparationPhase">whether short circuit is going to be in preperation phase or not</param>
        protected void UpdateNodeWidth(XmlNode child, GraphicChunckInfo graphicChunckInfo, int rowNumber, int padding, bool bPreparationPhase)
        {
            if (child != null)
            {
                if (child.Name.Equals("HLink") || child.Name.Equals("emptyCell"))
                {
                    // Links and empty cells are widened in place.
                    _ldConverter.LdHorizontalAlignment.UpdateHlinkEmptyCellWidth(graphicChunckInfo, child, padding, rowNumber);
                    return;
                }
            }

            if (child != null)
            {
                if (child.Name.Equals("operateBlock") || child.Name.Equals("compareBlock") || child.Name.Equals("contact") || child.Name.Equals("VLink"))
                {
                    if (child.PreviousSibling != null)
                    {
                        if (child.PreviousSibling.Name.Equals("HLink") || child.PreviousSibling.Name.Equals("emptyCell"))
                        {
                            if (child.PreviousSibling.Attributes != null && child.PreviousSibling.Attributes.GetNamedItem("nbCells") != null)
                            {
                                _ldConverter.LdHorizontalAlignment.UpdateHlinkEmptyCellWidth(graphicChunckInfo, child.PreviousSibling, padding, rowNumber);
                            }

                            // A preceding link without nbCells receives no padding, and no new
                            // link is inserted either.
                            return;
                        }
                    }

                    // A node that directly follows a shortCircuit is left unpadded.
                    if (child.PreviousSibling != null && child.PreviousSibling.Name.Equals("shortCircuit"))
                    {
                        return;
                    }

                    // With no link in front to stretch, a new HLink carrying the padding is
                    // inserted before the node.
                    _ldConverter.LdHorizontalAlignment.InsertHlinkBeforeChild(graphicChunckInfo, child, padding, rowNumber);
                    return;
                }
            }

            if (child != null && child.Name.Equals("shortCircuit"))
            {
                // This call is not only a check. With bNested false it moves the shortCircuit's
                // direct operateBlock and compareBlock children out into the row, just before the
                // shortCircuit, before the padding decision below is made.
                bool isBlockofShortCircuitOut = GetBlocksOfShortCircuitOut(child, false);

                //Don't update node positions if there is an operate block or compare block inside a short circuit element 
                //and if short circuit is in preperation phase
                if (!bPreparationPhase || !isBlockofShortCircuitOut)
                {
                    if (child.PreviousSibling != null)
                    {
                        if (child.PreviousSibling.Name.Equals("HLink") || child.PreviousSibling.Name.Equals("emptyCell"))
                        {
                            // The width update is applied to the preceding link, not to the
                            // shortCircuit node itself.
                            _ldConverter.LdHorizontalAlignment.UpdateHlinkEmptyCellWidth(graphicChunckInfo, child.PreviousSibling, padding, rowNumber);
                            return;
                        }
                    }

                    // Only a direct HLink child is considered. A child HLink without nbCells gets
                    // no padding, and no new link is inserted in that case.
                    XmlNode hlinkNode = child.SelectSingleNode("./HLink");
                    if (hlinkNode != null)
                    {
                        if (hlinkNode.Attributes != null)
                        {
                            if (hlinkNode.Attributes.GetNamedItem("nbCells") != null)
                            {
                                _ldConverter.LdHorizontalAlignment.UpdateHlinkEmptyCellWidth(graphicChunckInfo, hlinkNode, padding, rowNumber);
                                return;
                            }
                        }
                    }
                    else
                    {
                        _ldConverter.LdHorizontalAlignment.InsertHlinkBeforeChild(graphicChunckInfo, child, padding, rowNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the blocks of short circuit out.
        /// </summary>
        /// <param name="typelineNode">The typeline node.</param>
        /// <param name="bNested">check whether short circuit blocks need to be searched recursively insdide a short circuit</param>
        /// <return>bool value specifying if there are any operate blocks in the short ciruit node that needs to be relocated</return>
        public bool GetBlocksOfShortCircuitOut(XmlNode typelineNode, bool bNested)
        {
            bool returnvalue = false;
            try
            {
                if (typelineNode != null)
                {
                    // Without bNested, only direct children of the given node are searched, and
                    // the caller passes a shortCircuit. With bNested, the caller passes a row and
                    // the blocks are looked for one level down inside its shortCircuit children.
                    var nodelist = typelineNode.SelectNodes("./operateBlock");
                    var comparenodelist = typelineNode.SelectNodes("./compareBlock");
                    if (bNested)
                    {
                        nodelist = typelineNode.SelectNodes("./shortCircuit/operateBlock");
                        comparenodelist = typelineNode.SelectNodes("./shortCircuit/compareBlock");
                    }

                    // The result reflects whether any blocks were found before relocation, so it
                    // stays true even though the lists are emptied out of their shortCircuit by
                    // the loops below.
                    if ((nodelist != null && nodelist.Count > 0) || (comparenodelist != null && comparenodelist.Count > 0))
                    {
                        returnvalue = true;
                    }

                    if (nodelist != null)
                    {
                        foreach (XmlNode node in nodelist)
                        {
                            if (!bNested)
                            {
                                if (typelineNode.ParentNode != null && node.ParentNode != null && node.ParentNode.OwnerDocument != null)
                                {
                                    // The copy must be inserted before the original is removed.
                                    // node.ParentNode is both the insertion reference and the way
                                    // to reach OwnerDocument, and it is null once the node is
                                    // detached. ImportNode into the node's own document returns a
                                    // deep copy, so the original still has to be removed.
                                    typelineNode.ParentNode.InsertBefore(node.ParentNode.OwnerDocument.ImportNode(node, true), node.ParentNode);
                                    typelineNode.RemoveChild(node);
                                }
                            }
                            else
                            {
                                if (node.ParentNode != null && node.ParentNode.OwnerDocument != null)
                                {
                                    // Nested case: the block sits inside one of the row's
                                    // shortCircuit children. Its copy goes into the row just
                                    // before that shortCircuit, and then it is removed from the
                                    // shortCircuit.
                                    typelineNode.InsertBefore(node.ParentNode.OwnerDocument.ImportNode(node, true), node.ParentNode);
                                    node.ParentNode.RemoveChild(node);
                                }
                            }
                        }
                    }

                    if (comparenodelist == null)
                    {
                        return returnvalue;
                    }

                    {
                        foreach (XmlNode node in comparenodelist)
                        {
                            // Same relocation rules as for operateBlock: the copy is inserted
                            // first, then the original is removed.
                            if (!bNested)
                            {
                                if (typelineNode.ParentNode != null && node.ParentNode != null && node.ParentNode.OwnerDocument != null)
                                {
                                    typelineNode.ParentNode.InsertBefore(node.ParentNode.OwnerDocument.ImportNode(node, true), node.ParentNode);
                                    typelineNode.RemoveChild(node);
                                }
                            }
                            else
                            {
                                if (node.ParentNode != null && node.ParentNode.OwnerDocument != null)
                                {
                                    typelineNode.InsertBefore(node.ParentNode.OwnerDocument.ImportNode(node, true), node.ParentNode);
                                    node.ParentNode.RemoveChild(node);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A failure mid-way leaves any blocks already moved in their new place, and
                // returns whatever was found before the error.
                LogManager.WriteErrorLog("LDConverter", "GetBlocksOfShortCircuitOut", exception);
            }

            return returnvalue;
        }

        /// <summary>
        /// Updates the padding for the rest of the vlink positions
        /// </summary>
        /// <param name="graphicChunckInfo">Graphic Chunkinformation for whcih padding need to applies</param>
        public void UpdateVlinkPadding(GraphicChunckInfo graphicChunckInfo)
        {
            try
            {
                int rowNumber = 1;
                Dictionary<int, Dictionary<int, GraphicElementType>> graphicElementPadding = graphicChunckInfo?.graphicElementPadding;
                while (graphicChunckInfo != null && rowNumber <= graphicChunckInfo.chunckData.Count)
                {
                    if (!graphicElementPadding.ContainsKey(rowNumber))
                    {
                        rowNumber++;
                        continue;
                    }

                    var shortCktsPaddingAtCurRow = graphicElementPadding[rowNumber];

                    //From the next row
                    int nextRow = rowNumber;
                    bool currentRow = true;
                    //Travel through all the rows after the vlink node
                    while (nextRow < graphicChunckInfo.chunckData.Count)
                    {
                        Dictionary<int, NodeData> currentRowNodesTobeUpdated = new Dictionary<int, NodeData>();
                        Dictionary<int, NodeData> nodestobeProcessed = new Dictionary<int, NodeData>();
                        Dictionary<int, List<int>> shortCktColumnsTobeReset = new Dictionary<int, List<int>>();
                        XmlNode typelineNode = graphicChunckInfo.chunckData[nextRow];
                        Dictionary<int, List<int>> shortCktsToBeResetOnColumn = new Dictionary<int, List<int>>();
                        //Go through all the short circuit padding
                        foreach (KeyValuePair<int, GraphicElementType> shortCircuit in shortCktsPaddingAtCurRow)
                        {
                            if (currentRow)
                            {
                                //last short Circuit
                                UpdateMaxShrtCktPaddingtoParent(shortCircuit, rowNumber, graphicChunckInfo, currentRowNodesTobeUpdated);
                            }

                            int maximuPaddingneededForColoumn = shortCircuit.Value.PaddingSize;
                            //Take the position of the corresponding column
                            int columnPosition = shortCircuit.Key;
                            int currentPaddingPlus = GetCurrentNodeShortCktPaddingForColoumn(shortCircuit.Key, nextRow + 1, graphicChunckInfo);
                            XmlNode realTargetNode = GetNodeAtPostion(columnPosition, typelineNode);
                            if (realTargetNode != null)
                            {
                                //Calculate the difference between current padding assigned to that column and the maximum required
                                int reqPadding = maximuPaddingneededForColoumn - currentPaddingPlus;
                                if (reqPadding > 0)
                                {
                                    NodeData nodedata = new NodeData { Data = realTargetNode, Padding = reqPadding };
                                    nodestobeProcessed.Add(shortCircuit.Key, nodedata);
                                }

                                //Identify single node which is current node at rowNumber + 1
                                //If a short circuit is at the position, then insert required width to hthe hlink in then next line
                                if (!realTargetNode.Name.Equals("VLink") && !realTargetNode.Name.Equals("shortCircuit"))
                                {
                                    if (!shortCircuit.Value.LastShortCircuit)
                                    {
                                        shortCircuit.Value.SetlastShortCircuit(true);
                                        // Stored as {row key, padding}. ReCalculateShortCktPadding
                                        // passes Value[0] as the first argument and Value[1] as
                                        // the third, so the call becomes (row key, column,
                                        // padding).
                                        shortCktColumnsTobeReset.Add(shortCircuit.Key, new List<int> { nextRow + 1, maximuPaddingneededForColoumn });
                                        // Unlike AdjustNodePositionWrtPreviousShortCkt, this is
                                        // recorded even when reqPadding is not positive.
                                        shortCktsToBeResetOnColumn.Add(shortCircuit.Key, new List<int> { maximuPaddingneededForColoumn, nextRow });
                                        graphicChunckInfo.ResetGraphicElementPadding(rowNumber, shortCircuit.Key);
                                    }
                                }
                                else if (realTargetNode.Name.Equals("shortCircuit"))
                                {
                                    shortCktColumnsTobeReset.Add(shortCircuit.Key, new List<int> { nextRow + 1, maximuPaddingneededForColoumn });
                                }
                            }
                        }

                        if (currentRow)
                        {
                            AddPaddingtoTargetNodes(currentRowNodesTobeUpdated, graphicChunckInfo, rowNumber, false);
                        }

                        // Always called with preparationPhase false, so shortCircuit nodes are
                        // widened even when they held blocks. Note that UpdateNodeWidth still
                        // relocates those blocks first.
                        AddPaddingtoTargetNodes(nodestobeProcessed, graphicChunckInfo, nextRow + 1, false);
                        UpdateAdjacentShortCircuitPadding(shortCktsToBeResetOnColumn, graphicChunckInfo, rowNumber);
                        ReCalculateShortCktPadding(shortCktColumnsTobeReset, graphicChunckInfo);
                        currentRow = false;
                        nextRow++;
                    }

                    rowNumber++;
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateVlinkPadding", exception);
            }
        }

        /// <summary>
        /// Updates the maximum SHRT CKT paddingto parent.
        /// </summary>
        /// <param name="shortCktColPadding">The short CKT col padding.</param>
        /// <param name="curRowNumber">The cur row number.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <param name="nodetobeProcessed">The nodetobe processed.</param>
        private void UpdateMaxShrtCktPaddingtoParent(KeyValuePair<int, GraphicElementType> shortCktColPadding, int curRowNumber, GraphicChunckInfo graphicChunckInfo, Dictionary<int, NodeData> nodetobeProcessed)
        {
            int maximuPaddingneededForColoumn = GetMaxPaddingForShrtCktColoumn(shortCktColPadding, curRowNumber, graphicChunckInfo);
            UpdateParentNode(curRowNumber, shortCktColPadding.Key, maximuPaddingneededForColoumn, graphicChunckInfo, nodetobeProcessed);
        }

        /// <summary>
        /// Updates the parent node.
        /// </summary>
        /// <param name="curRowNumber">The cur row number.</param>
        /// <param name="colPosition">The col position.</param>
        /// <param name="maxPadding">The max padding.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <param name="nodetobeProcessed">The nodetobe processed.</param>
        private void UpdateParentNode(int curRowNumber, int colPosition, int maxPadding, GraphicChunckInfo graphicChunckInfo, Dictionary<int, NodeData> nodetobeProcessed)
        {
            // Returns 0 when this row has no entry for the column, so the whole maximum then
            // becomes the required padding.
            int curpaddinginPercent = GetCurrentNodeShortCktPaddingForColoumn(colPosition, curRowNumber, graphicChunckInfo);

            // Example: maximum 3 and current 1 give 2 extra cells on the node ending at this
            // column, and the same 2 are recorded against this row's entry.
            int reqPadding = maxPadding - curpaddinginPercent;
            //Update the node only if the maximum padding is more than the current padding
            if (reqPadding > 0)
            {
                XmlNode parentNode = GetNodeAtPostion(colPosition, graphicChunckInfo.chunckData[curRowNumber - 1]);
                if (parentNode != null)
                {
                    NodeData nodedata = new NodeData { Data = parentNode, Padding = reqPadding };
                    // Keys are unique here: this is called once per column of the current row, and
                    // the dictionary is rebuilt for every row below.
                    nodetobeProcessed.Add(colPosition, nodedata);

                    //Update the required padding out here
                    graphicChunckInfo.UpdateGraphicElementPadding(curRowNumber, colPosition, reqPadding);
                }
            }
        }

        /// <summary>
        /// Gets the current node short CKT padding for coloumn.
        /// </summary>
        /// <param name="colPosition">The col position.</param>
        /// <param name="rowUnderProcess">The row under process.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <returns>padding for the current row and colposition in axis</returns>
        private int GetCurrentNodeShortCktPaddingForColoumn(int colPosition, int rowUnderProcess, GraphicChunckInfo graphicChunckInfo)
        {
            if (graphicChunckInfo.graphicElementPadding.ContainsKey(rowUnderProcess)
                && graphicChunckInfo.graphicElementPadding[rowUnderProcess].ContainsKey(
                    colPosition))
            {
                return graphicChunckInfo.graphicElementPadding[rowUnderProcess][colPosition].PaddingSize;
            }

            return 0;
        }

        /// <summary>
        /// Gets the maximum padding for SHRT CKT coloumn.
        /// </summary>
        /// <param name="shortCktColPadding">The short CKT col padding.</param>
        /// <param name="curRowNumber">The cur row number.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <returns>the maximum padding required for that column position</returns>
        private int GetMaxPaddingForShrtCktColoumn(KeyValuePair<int, GraphicElementType> shortCktColPadding, int curRowNumber, GraphicChunckInfo graphicChunckInfo)
        {
            int maximumPaddingNeeded = shortCktColPadding.Value.PaddingSize;
            // Scans row keys from curRowNumber + 1 up to chunckData.Count - 1 and stops at the
            // first row without an entry for this column. With paddings 1, 3, none, 5 in rows 2 to
            // 5 for the same column, starting at row 2 gives 3.
            for (int rowCnt = curRowNumber + 1; rowCnt < graphicChunckInfo.chunckData.Count; rowCnt++)
            {
                if (!graphicChunckInfo.graphicElementPadding.ContainsKey(rowCnt) || !graphicChunckInfo.graphicElementPadding[rowCnt].ContainsKey(shortCktColPadding.Key))
                {
                    //No padding information.
                    break;
                }

                int reqPaddingPercentage = graphicChunckInfo.graphicElementPadding[rowCnt][shortCktColPadding.Key].PaddingSize;
                if (reqPaddingPercentage > maximumPaddingNeeded)
                {
                    maximumPaddingNeeded = reqPaddingPercentage;
                }
            }
            return maximumPaddingNeeded;
        }

        /// <summary>
        /// Updates the adjacent short circuit padding.
        /// </summary>
        /// <param name="adjacentPaddinglist">The adjacent paddinglist.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <param name="rowNumber">The row number.</param>
        private void UpdateAdjacentShortCircuitPadding(Dictionary<int, List<int>> adjacentPaddinglist, GraphicChunckInfo graphicChunckInfo, int rowNumber)
        {
            foreach (KeyValuePair<int, List<int>> paddingInfo in adjacentPaddinglist)
            {
                bool paddingApplied = false;
                int colPosition = paddingInfo.Key;
                int curPadding = paddingInfo.Value[0];
                int vlinklastPosition = paddingInfo.Value[1];

                // rowNumber must be a key of graphicElementPadding. Both callers only reach here
                // for rows that have one.
                foreach (KeyValuePair<int, GraphicElementType> shortCktPaddingInfo in graphicChunckInfo.graphicElementPadding[rowNumber])
                {
                    if (shortCktPaddingInfo.Key > colPosition)
                    {
                        // The padding goes to the first entry in enumeration order that lies right
                        // of the column and has not been reset.
                        if (!shortCktPaddingInfo.Value.PaddingReset)
                        {
                            //Add padding Here
                            shortCktPaddingInfo.Value.UpdatePaddingSize(curPadding);
                            paddingApplied = true;
                            break;
                        }
                    }
                }

                // Fallback when no entry on the current row took the padding: look in the row
                // where the branch ended.
                if (!paddingApplied)
                {
                    //Check in the next row
                    UpdateIsolatedShortCircuits(colPosition, curPadding, graphicChunckInfo, vlinklastPosition);
                }
            }
        }

        /// <summary>
        /// Updates the isolated short circuits. To fine isolated short circuit and apply padding for them
        /// Only used in case of nested short circuit.
        /// </summary>
        /// <param name="colPosition">The column position for the Vlink.</param>
        /// <param name="curPadding">The current padding for Vlink.</param>
        /// <param name="graphicChunckInfo">The graphic chunck information.</param>
        /// <param name="vlinklastPosition">The last Position of vlink.</param>
        private void UpdateIsolatedShortCircuits(int colPosition, int curPadding, GraphicChunckInfo graphicChunckInfo, int vlinklastPosition)
        {
            var graphicElementPadding = graphicChunckInfo.graphicElementPadding;
            // vlinklastPosition is the 0-based index of the row that ended the branch, so + 1 is
            // that row's key in graphicElementPadding.
            if (graphicElementPadding.ContainsKey(vlinklastPosition + 1))
            {
                foreach (KeyValuePair<int, GraphicElementType> shortCktPaddingInfo in graphicElementPadding[
                    vlinklastPosition + 1])
                {
                    // Only the first entry in enumeration order right of the column gets the
                    // padding.
                    if (shortCktPaddingInfo.Key > colPosition)
                    {
                        graphicChunckInfo.graphicElementPadding[vlinklastPosition + 1][shortCktPaddingInfo.Key].
                            UpdatePaddingSize(curPadding);
                        break;
                    }
                }
            }
        }
    }
}
