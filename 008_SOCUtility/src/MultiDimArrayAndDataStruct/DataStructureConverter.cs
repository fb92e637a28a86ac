/*
 * Sends pull and push statement generation for structure variables to the utility's
 * StructDfbHandler with a fixed multiplier of 1. It also counts analysed structure transfers per
 * direction.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SOCUtility.Constants;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;


namespace SOCUtility.MultiDimArrayAndDataStruct
{
    public class DataStructureConverter
    {
        static readonly int Multiplier = 1;

        /// <summary>
        /// Returns the struct handler's result for these parameters and the caller's
        /// dfbDataInstances list.
        /// </summary>
        public static string GeneratePullPushStatementForDataType(MultiDimArrStructDfbParameters multiDimArrStructDfbParameters, List<DfbData> dfbDataInstances)
        {
            return SOCUtilityManager.GetSOCUtility().StructDfbHandler.GetDfbInstance(multiDimArrStructDfbParameters, Multiplier, dfbDataInstances);
        }

        [ExcludeFromCodeCoverage]
        public static void Analyze(string variableTag, EnumConstants.PullPush operation)
        {
            SOCUtilityManager.GetSOCUtility().MultiDimArrAndStructStatisticsData.UpdateStructAnalysisCount(operation);
        }
    }
}
