/*
 * Immutable description of one generated DFB instance: element type, array bounds, direction,
 * names and the filled template source. It also records the parent kind of the variable it was
 * made for.
 */
using SOCUtility.Constants;
using UnityDataModelInterfaces.Constants;

namespace SOCUtility.MultiDimArrayAndDataStruct.DFBHandler
{
    public class DfbData
    {
        public DfbData(EnumConstants.DataType type, int rowSize, int rowStartIndex, int coloumnSize, int colStartIndex, EnumConstants.PullPush dataTransferType, string instanceName, string dfbName, string dfbSource, ParentDataType parentDataType)
        {
            Type = type;
            RowSize = rowSize;
            RowStartIndex = rowStartIndex;
            ColoumnSize = coloumnSize;
            ColStartIndex = colStartIndex;
            DataTransferType = dataTransferType;
            InstanceName = instanceName;
            DfbName = dfbName;
            DfbSource = dfbSource;
            ParentDataType = parentDataType;
        }

        public ParentDataType ParentDataType { get; }
        public EnumConstants.DataType Type { get; }
        public EnumConstants.PullPush DataTransferType { get; }
        /// <summary>
        /// RowSize and ColoumnSize hold upper index bounds, not counts. For ARRAY[1..3,1..4] the
        /// handler stores RowStartIndex 1, RowSize 3, ColStartIndex 1 and ColoumnSize 4.
        /// </summary>
        public int RowSize { get; }
        public int RowStartIndex { get; }
        public int ColoumnSize { get; }
        public int ColStartIndex { get; }
        public string DfbName { get; }
        public string InstanceName { get; }
        public string DfbSource { get; }
    }
}
