/*
 * Turns a two-dimensional array variable into one call of the DFB that copies it to or from a
 * range of integers at the variable's old address. It also counts analysed arrays by element type.
 * The explicit interface members forward to the static methods, so interface callers and static
 * callers share one path. Generation reads bounds from the new data type and the integer
 * multiplier from the old one. It asks MultiDimensionArrDfbHandler for the instance name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;

namespace SOCUtility.MultiDimArrayAndDataStruct
{
    public abstract class MultiDimensionArrConverter : IMultiDimenstionArrayConverter
    {
        [ExcludeFromCodeCoverage]
        void IMultiDimenstionArrayConverter.Analyze(string variableDataType, EnumConstants.PullPush operation)
        {
            Analyze(variableDataType, operation);
        }

        string IMultiDimenstionArrayConverter.GeneratePullPushStatementForDataType(MultiDimArrStructDfbParameters multiDimArrStructDfbParameters, List<DfbData> dfbDataInstances)
        {
            return GeneratePullPushStatementForDataType(multiDimArrStructDfbParameters, dfbDataInstances);
        }

        [ExcludeFromCodeCoverage]
        public static string GeneratePullPushStatementForDataType(MultiDimArrStructDfbParameters multiDimArrStructDfbParameters, List<DfbData> dfbDataInstances)
        {
            if (multiDimArrStructDfbParameters != null)
            {
                // The same regex helpers the handler uses give the bounds here, so this count
                // describes the same shape as the returned instance.
                var rowSize = MultiDimensionArrDfbHandler.GetRowSize(multiDimArrStructDfbParameters.VarInformation.NewVariableDataType);
                var rowStartIndex = MultiDimensionArrDfbHandler.GetRowStartIndex(multiDimArrStructDfbParameters.VarInformation.NewVariableDataType);
                var colSize = MultiDimensionArrDfbHandler.GetColoumnSize(multiDimArrStructDfbParameters.VarInformation.NewVariableDataType);
                var colStartIndex = MultiDimensionArrDfbHandler.GetColoumnStartIndex(multiDimArrStructDfbParameters.VarInformation.NewVariableDataType);
                var multiplier = GetMultiplierToConvertToIntType(multiDimArrStructDfbParameters.VarInformation.OldVariableDataType);
                // dfbName is empty or null when the handler failed or got a null list, and
                // string.Format then writes it as empty text.
                var dfbName = SOCUtilityManager.GetSOCUtility().MultiDimensionArrDfbHandler.GetDfbInstance(multiDimArrStructDfbParameters, multiplier, dfbDataInstances);
                var rowCount = (rowSize - rowStartIndex) + 1;
                var colCount = (colSize - colStartIndex) + 1;
                // Unlike the handler's template count, this is the full total. ARRAY[1..3,1..4] OF
                // INT with multiplier 2 gives 3 * 4 * 2 = 24, so the integer operand is the old
                // address followed by :24.
                var count = (rowCount * colCount) * multiplier;
                var intVar = multiDimArrStructDfbParameters.VarInformation.OldVariableAddress + ":" + count;
                // Anything other than Pull is treated as push: the array goes IN and the integer
                // range comes OUT.
                if (multiDimArrStructDfbParameters.PullPushType != EnumConstants.PullPush.Pull)
                {
                    return string.Format("{0}(IN := {1}, OUT => {2});", dfbName, multiDimArrStructDfbParameters.VarInformation.Name, intVar);
                }
                // Pull reverses the direction: the integer range goes IN and the array comes OUT.
                return string.Format("{0}(IN := {1}, OUT => {2});", dfbName, intVar, multiDimArrStructDfbParameters.VarInformation.Name);
            }
            return null;
        }

        [ExcludeFromCodeCoverage]
        public static void Analyze(string variableDataType, EnumConstants.PullPush operation)
        {
            var type = MultiDimensionArrDfbHandler.GetDataType(variableDataType);
            // Types the regex cannot map to a supported type are not counted.
            if (type == EnumConstants.DataType.NOT_SUPPORTED)
            {
                return;
            }
            SOCUtilityManager.GetSOCUtility().MultiDimArrAndStructStatisticsData.UpdateMultiDimArrAnalysisCount(type, operation);
        }

        /// <summary>
        /// DT elements take 4 integers each, and every other result takes 2. That includes null
        /// text, which GetDataType maps to NOT_SUPPORTED.
        /// </summary>
        public static int GetMultiplierToConvertToIntType(string explicitDataType)
        {
            var type = MultiDimensionArrDfbHandler.GetDataType(explicitDataType);
            return type != EnumConstants.DataType.DT ? 2 : 4;
        }
    }
}
