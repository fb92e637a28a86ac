using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using SOCUtility;
using UnityDataModelInterfaces;

namespace SOCConverter.LDConversion
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Class that gives the intormation regarding the horizontal alignment of Ld data
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LdHorizontalAlignment
    {
        private readonly LDConverter _ldConverter;

        public LdHorizontalAlignment(LDConverter ldConverter)
        {
            _ldConverter = ldConverter;
        }

        ~LdHorizontalAlignment()
        {
        }

        /// <summary>
        /// This function finds the length of Hlink from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetHlinkWidth(XmlNode inputNode)
        {
            // A missing or non-numeric nbCells counts as 0 cells, because TryParse yields 0 on
            // failure.
            var nLength = 0;

            if (inputNode?.Attributes != null && inputNode.Attributes.GetNamedItem("nbCells") != null)
            {
                int.TryParse(inputNode.Attributes.GetNamedItem("nbCells").Value, out nLength);
            }

            return nLength;
        }

        /// <summary>
        /// This function finds the length of EmptyCell from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetEmptyCellWidth(XmlNode inputNode)
        {
            // emptyCell keeps its width in the same nbCells attribute as HLink.
            return GetHlinkWidth(inputNode);
        }

        /// <summary>
        /// This function finds the length of OperateBlock from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetOperateBlockWidth(XmlNode inputNode)
        {
            var nLength = 0;

            if (inputNode?.Attributes != null && inputNode.Attributes.GetNamedItem("width") != null)
            {
                int.TryParse(inputNode.Attributes.GetNamedItem("width").Value, out nLength);
            }

            return nLength;
        }

        /// <summary>
        /// This function finds the length of CompareeBlock from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetCompareeBlockWidth(XmlNode inputNode)
        {
            // Compare blocks use the same width attribute as operate blocks.
            return GetOperateBlockWidth(inputNode);
        }

        /// <summary>
        /// This function finds the length of FfbBlock from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetFfbBlockWidth(XmlNode inputNode)
        {
            // Fixed at 2 cells, whatever the block's attributes.
            return 2;
        }

        /// <summary>
        /// This function finds the length of Contact from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetContactWidth(XmlNode inputNode)
        {
            // Fixed at 1 cell, whatever the contact's attributes.
            return 1;
        }

        /// <summary>
        /// This function finds the length of Vlink from their xml peresntation.
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        public int GetVlinkWidth(XmlNode inputNode)
        {
            // Fixed at 1 cell, whatever the VLink's attributes.
            return 1;
        }
        
        /// <summary>
        /// This function finds the total length of the elements inside a short circuit node.
        /// </summary>
        /// <param name="child"></param>
        /// <returns></returns>
        public int GetNodelengthOfShortCircuit(XmlNode child)
        {
            // Sums the first direct HLink, operateBlock, compareBlock and contact. VLinks, and
            // further nodes of a kind already counted, add nothing. Example: HLink nbCells="2"
            // plus a contact gives 3. A null node gives 0.
            var nCurrentColPosition = 0;

            // Considering HLink if node has Hlink.
            var hLink = child?.SelectSingleNode("./HLink");
            if (hLink != null)
            {
                 nCurrentColPosition = nCurrentColPosition + GetHlinkWidth(hLink);
            }

            // Considering operate block if it has
            var operateBlock = child?.SelectSingleNode("./operateBlock");
            if (operateBlock != null)
            {
                // Both block helpers read the width attribute, so the compare helper gives the
                // same result here.
                nCurrentColPosition = nCurrentColPosition + GetCompareeBlockWidth(operateBlock);
            }

            // Considering compare node (contact) length
            var compareNode = child?.SelectSingleNode("./compareBlock");
            if (compareNode != null)
            {
                nCurrentColPosition = nCurrentColPosition + GetOperateBlockWidth(compareNode);
            }

            // Considering contact if it has
            if (child?.SelectSingleNode("./contact") != null)
            {
                nCurrentColPosition = nCurrentColPosition + GetContactWidth(child?.SelectSingleNode("./contact"));
            }

            return nCurrentColPosition;
        }

        /// <summary>
        /// This function accepts the graphic typeline chunck input and inserts empty cell at the end of 
        /// typeline, where short circuits are not ended properly.
        /// ex: <shortCircuit>
        ///         <HLink nbCells="1"/>
        ///         <VLink id="7" h="4"/>
        ///     </shortCircuit>
        /// Has no response/action node, hence needs empty cell placed at the end
        /// </summary>
        /// <param name="graphicChuckDetails"></param>
        public void InsertHlinkInShortCircuits(GraphicChunckInfo graphicChuckDetails)
        {
            // Rows are numbered from 1 over every node in chunckData, the same numbering
            // UpdateTerminatingLength uses.
            var rowNumber = 0;

            if (graphicChuckDetails != null)
            {
                foreach (XmlNode child in graphicChuckDetails.chunckData)
                {
                    rowNumber++;
                    XmlNodeList shortCircuitNodes = child.SelectNodes("./shortCircuit");

                    if (shortCircuitNodes == null) continue;
                    foreach (XmlNode shortCircuitNode in shortCircuitNodes)
                    {
                        // Only a short circuit holding nothing but a single VLink counts as
                        // unclosed. It gets a 1-cell HLink, and its row size grows by 1 to match.
                        if (shortCircuitNode.SelectSingleNode("./HLink") == null && shortCircuitNode.ChildNodes.Count == 1 &&
                            shortCircuitNode.FirstChild.Name.Equals("VLink"))
                        {
                            // CreateHlinkNode builds the node in its own document, so it must be
                            // imported before appending.
                            if (shortCircuitNode.OwnerDocument != null) shortCircuitNode.AppendChild(shortCircuitNode.OwnerDocument.ImportNode(CreateHlinkNode(1), true));

                            graphicChuckDetails.UpdateRowColoumnSizePadding(rowNumber, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function stores the maximum coloumn width. this function also update the
        /// respective list of graphic elements with required Hlink for meeting max coloumn width across all typelines
        /// </summary>
        /// <param name="newColoumnSize"></param>
        public void UpdateTerminatingLength(int newColoumnSize, List<GraphicChunckInfo> graphicChunckInfos)
        {
            // Any exception is logged and ends the pass, leaving the remaining rows and chunks
            // unpadded.
            try
            {
                if (graphicChunckInfos != null)
                {
                    foreach (GraphicChunckInfo graphicChunckDetails in graphicChunckInfos)
                    {
                        var nRowNumber = 0;

                        foreach (XmlNode child in graphicChunckDetails.chunckData)
                        {
                            nRowNumber++;

                            if (graphicChunckDetails.rowColsizePadding.ContainsKey(nRowNumber) &&
                                newColoumnSize - graphicChunckDetails.rowColsizePadding[nRowNumber] > 0)
                            {
                                // Cells this row lacks to reach the common column size. Example:
                                // column size 10 with row size 7 gives 3 cells. Rows ending in
                                // emptyCell or emptyLine are left alone, and rowColsizePadding is
                                // not updated here.
                                var nPaddingLength = newColoumnSize - graphicChunckDetails.rowColsizePadding[nRowNumber];

                                //Check if the padding is needed
                                if (child.LastChild.Name.Equals("HLink") && nPaddingLength > 0)
                                {
                                    //If already value present, update HLink value with additional nPaddingLength
                                    if (child.LastChild.Attributes != null)
                                        child.LastChild.Attributes.GetNamedItem("nbCells").Value =
                                            (GetHlinkWidth(child.LastChild) + nPaddingLength).ToString();
                                }
                                else if (!child.LastChild.Name.Equals("emptyCell") &&
                                         !child.LastChild.Name.Equals("emptyLine"))
                                {
                                    // A trailing coil or control must stay last, so padding goes
                                    // before it, either widening an HLink already there or
                                    // inserting a new one.
                                    if (child.LastChild.Name.Equals("coil") ||
                                        child.LastChild.Name.Equals("control"))
                                    {
                                        if (nPaddingLength > 0)
                                        {

                                            if (child.LastChild.PreviousSibling != null &&
                                                child.LastChild.PreviousSibling.Name.Equals(
                                                    "HLink"))
                                            {
                                                if (child.LastChild.PreviousSibling.Attributes == null) continue;
                                                child.LastChild.PreviousSibling.Attributes
                                                    .GetNamedItem("nbCells").Value =
                                                    (GetHlinkWidth(child.LastChild.PreviousSibling) + nPaddingLength)
                                                    .ToString();
                                            }
                                            else
                                            {

                                                var newEmptyCellNode = CreateHlinkNode(nPaddingLength);

                                                if (child.OwnerDocument == null) continue;
                                                if (newEmptyCellNode != null)
                                                    child.InsertBefore(
                                                        child.OwnerDocument.ImportNode(newEmptyCellNode, true),
                                                        child.LastChild);
                                            }

                                            continue;
                                        }
                                    }

                                    // Any other last node gets a new HLink appended after it.
                                    var newHLinkNode = CreateHlinkNode(nPaddingLength);

                                    if (child.OwnerDocument != null && newHLinkNode != null)
                                        child.AppendChild(child.OwnerDocument.ImportNode(newHLinkNode, true));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateTerminatingLength", ex);
            }
        }

        /// <summary>
        /// This function creates a Hlink node mathcing the required width sent.
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public XmlNode CreateHlinkNode(int width)
        {
            // The node belongs to a new document of its own, so callers import it before inserting
            // it elsewhere.
            XmlDocument doc = new XmlDocument();
            string hLinkString = "<HLink nbCells=\"{0}\"></HLink>";
            hLinkString = string.Format(hLinkString, width.ToString());

            if (doc != null)
            {
                doc.LoadXml(hLinkString);
            }

            if(doc != null)
            { 
                XmlNode hLinkNode = doc.SelectSingleNode("HLink");

                if(hLinkNode != null)
                    return hLinkNode;
            }

            return null;
        }

        /// <summary>
        /// This function updates empty cell intended Hlink at specific place in graphic chunck.
        /// This function needs to be called for prparation phase.
        /// </summary>
        /// <param name="graphicChunckInfo"></param>
        /// <param name="child"></param>
        /// <param name="padding"></param>
        /// <param name="rowNumber"></param>
        public void UpdateHlinkEmptyCellWidth(GraphicChunckInfo graphicChunckInfo, XmlNode child, int padding, int rowNumber)
        {
            // Widens the HLink and the row's recorded size by the same amount, keeping the two in
            // step. A missing nbCells attribute throws.
            if(child?.Attributes != null)
            { 
                child.Attributes.GetNamedItem("nbCells").Value =
                    (GetHlinkWidth(child) + padding).ToString(CultureInfo.InvariantCulture);

                graphicChunckInfo?.UpdateRowColoumnSizePadding(rowNumber, padding);
            }
        }

        /// <summary>
        /// This function inserts a new Hlink padding at specific place in the graphic chunck.
        /// This function needs to be called for prparation phase
        /// </summary>
        /// <param name="graphicChunckInfo"></param>
        /// <param name="child"></param>
        /// <param name="padding"></param>
        /// <param name="rowNumber"></param>
        public void InsertHlinkBeforeChild(GraphicChunckInfo graphicChunckInfo, XmlNode child, int padding, int rowNumber)
        {
            // The new HLink goes directly before child, so child and every node after it move
            // right by padding cells, and the row's recorded size grows by padding.
            if(child?.ParentNode != null && child.ParentNode.OwnerDocument != null)
                child.ParentNode.InsertBefore(child.ParentNode.OwnerDocument.ImportNode(CreateHlinkNode(padding), true), child);

            graphicChunckInfo?.UpdateRowColoumnSizePadding(rowNumber, padding);
        }
    }
}
