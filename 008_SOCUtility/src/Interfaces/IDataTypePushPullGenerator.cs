using SOCUtility.Common;
using UnityDataModelInterfaces;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Analyze prepares the token mapping that GeneratePullPushStatementForDataType later consumes,
    /// so it is called first.
    /// </summary>
    public interface IDataTypePushPullGenerator
    {
        /// <summary>
        /// Interface declaration of GeneratePullPushStatementForDataType method
        /// </summary>
        /// <param name="stVariableToTokenMapping">Structure having all Variable Tokens and Direct Address Info</param>
        /// <returns>Returns the push pull statement for a given VariableTag and Direct Address</returns>
        string GeneratePullPushStatementForDataType(VariableToTokenMapping stVariableToTokenMapping);

        /// <summary>
        /// Interface declaration of common method used to extract DFB Instance name corresponding to Float
        /// </summary>
        /// <param name="pushPullType">Pull Push Type</param>
        /// <returns>Returns the corresponding DFB Instance Name</returns>
        string GetDfbInstanceNameForDataType(string pushPullType);

        /// <summary>
        /// Interface declaration of common method used to find the corresponding DFB Type
        /// </summary>
        /// <param name="pushPullType">Pull Push Type</param>
        /// <returns>Returns the corresponding DFB Type</returns>
        string GetDfbTypeForDataType(string pushPullType);

        /// <summary>
        /// Interface declaration of a method used find the new data type given the old data type
        /// </summary>
        /// <param name="oldDataType">Old data type</param>
        /// <returns>The new data type corresponding to old data type</returns>
        string GetNewDataType(string oldDataType);

        /// <summary>
        /// Analyze the specific data type and prepare the corresponding ST Variable To Token mapping
        /// </summary>
        void Analyze(string variableTag);
    }
}
