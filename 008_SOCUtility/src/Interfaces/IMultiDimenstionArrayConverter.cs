using SOCUtility.Constants;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using System.Collections.Generic;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Analyze runs first, for the chosen pull or push operation, before any statement is
    /// generated.
    /// </summary>
    public interface IMultiDimenstionArrayConverter
    {
        /// <summary>
        /// Interface declaration of GeneratePullPushStatementForDataType method
        /// </summary>
        /// <param name="multiDimArrStructDfbParameters">Structure constituting multi dim arr structure dfb parameters</param>
        /// <param name="dfbDataInstances">Instance list of DFB data</param>
        /// <returns>Returns the push pull statement for a given VariableTag and Direct Address</returns>
        string GeneratePullPushStatementForDataType(
            MultiDimArrStructDfbParameters multiDimArrStructDfbParameters,
            List<DfbData> dfbDataInstances);

        /// <summary>
        /// Interface declaration of Analyze method, where the analysis happens initially.
        /// </summary>
        /// <param name="variableType">Variable Type</param>
        /// <param name="operation">Operation</param>
        void Analyze(string variableType, EnumConstants.PullPush operation);
    }
}
