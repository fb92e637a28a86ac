using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace SOCConverter
{
    /// <summary>
    /// This class hold the information for the graphic generation for the module.
    /// In GUI, the graphic is displayed as chunck based on number of outputs.
    /// This chunck information is required for the string weight calculation,
    /// else the graphic will not be proper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GraphicChunckInfo
    {
        public GraphicChunckInfo()
        {
            // All three tables start empty rather than null, so lookups and additions work before
            // any chunk or padding is recorded.
            chunckData = new List<XmlNode>();
            rowColsizePadding = new Dictionary<int, int>();
            graphicElementPadding = new Dictionary<int, Dictionary<int, GraphicElementType>>();
        }

        ~GraphicChunckInfo()
        {
        }

        /// <summary>
        /// This variable represent the number of chunck required for the module
        /// The chunck information of each node will be appended in a list.
        /// Index 0 : 1st chunck information
        /// Index 1 : 2nd chunck information
        /// </summary>
        public IList<XmlNode> chunckData { get; private set; }

        /// <summary>
        /// Diplay the table of padding size required to add for each row/coloumn
        /// when the break in the flow happens.
        /// The Key/Value here indicate,
        /// Key: Contains node depth information
        /// Value: Contains the padding size information
        /// </summary>
        public Dictionary<int, int> rowColsizePadding { get; private set; }

        /// <summary>
        /// This variable contains the element description which has resulted in
        /// display loss during the break in the flow. Example: LOAD does not allow short circuit,
        /// hence it will not consider to calculate the weight of string.
        /// </summary>
        public Dictionary<int, Dictionary<int, GraphicElementType>> graphicElementPadding { get; private set; }

        /// <summary>
        /// Append the chunck data for each chunck computation.
        /// </summary>
        /// <param name="rowData">Chunck Data</param>
        public void SetRowData(XmlNode rowData)
        {
            // Null chunks are skipped, so an index in chunckData counts the non-null chunks added,
            // not the calls made.
            if (rowData != null)
            {
                this.chunckData.Add(rowData);
            }
        }

        /// <summary>
        /// Update the padidng size when flow is broken, need to append the
        /// padidng size for the further row/ coloumns to adjust the weight
        /// of string.
        /// </summary>
        /// <param name="row">Row Position</param>
        /// <param name="padding">PaddingSize</param>
        public void UpdateRowColoumnSizePadding(int row, int padding)
        {
            // Padding for a row accumulates: adding 2 and then 3 to row 4 leaves 5, not 3.
            if (rowColsizePadding.ContainsKey(row))
            {
                rowColsizePadding[row] += padding;
            }
            else
            {
                rowColsizePadding.Add(row, padding);
            }
        }

        /// <summary>
        /// Update the graphic element padding as table.
        /// </summary>
        /// <param name="row">Row</param>
        /// <param name="col">Col</param>
        /// <param name="padding">Padding size to add</param>
        public void UpdateGraphicElementPadding(int row, int col, int padding)
        {
            // Cells are created on first use; a later call for the same row and column adds to the
            // stored padding instead of replacing it.
            if (graphicElementPadding.ContainsKey(row))
            {
                if (graphicElementPadding[row].ContainsKey(col))
                {
                    // An existing cell keeps its reset and short-circuit flags; only its size
                    // grows.
                    graphicElementPadding[row][col].UpdatePaddingSize(padding);
                }
                else
                {
                    graphicElementPadding[row].Add(col, new GraphicElementType(padding));
                }
            }
            else
            {
                // A row seen for the first time gets its own column table holding just this cell.
                var colData = new Dictionary<int, GraphicElementType>();
                colData.Add(col, new GraphicElementType(padding));
                graphicElementPadding.Add(row, colData);
            }
        }

        /// <summary>
        /// Once the padding upadte is done, reset the value of the padding size
        /// To get the correct weight of String.
        /// This will be reset, when the short circuit is found.
        /// </summary>
        /// <param name="row">Row Position</param>
        /// <param name="colPosition">Coloumn Position</param>
        public void ResetGraphicElementPadding(int row, int colPosition)
        {
            // Resetting a cell that was never padded does nothing and creates no entry, so the
            // table only holds cells that received padding.
            if (graphicElementPadding.ContainsKey(row) &&
                graphicElementPadding[row].ContainsKey(colPosition))
            {
                graphicElementPadding[row][colPosition].ResetPaddingSize();
            }
        }

        /// <summary>
        /// Recalculate the padding size when the short circuit is found.
        /// The combination of condition,load,condition/load can lead to shorcircuit in graphics.
        /// This function recalculate and adjust the padding size.
        /// </summary>
        /// <param name="row">Row Number</param>
        /// <param name="colPosition">Coloumn Postion</param>
        /// <param name="size">CalculatedShortCktPadding</param>
        public void ReCalculateShortCktPadding(int row, int colPosition, int size)
        {
            // As with the reset, only an existing cell is adjusted; a short circuit at an unpadded
            // position is ignored.
            if (graphicElementPadding.ContainsKey(row) &&
                graphicElementPadding[row].ContainsKey(colPosition))
            {
                graphicElementPadding[row][colPosition].AdjustShrtCktPaddingSize(size);
            }
        }
    }
}
