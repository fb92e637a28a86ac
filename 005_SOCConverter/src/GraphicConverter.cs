using System.Collections.Generic;
using System.Text.RegularExpressions;
using SOCUtility.Common;
using SOCUtility.Interfaces;
using SOCUtility.MultiDimArrayAndDataStruct;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.VariableManager;
using UnityDataModelInterfaces;
using Resources = SOCResources.Resources;

namespace SOCConverter
{
    /// <summary>
    /// Base class of the graphical converters (LD and FBD). It adds to the textual converter the
    /// data that the graphical sections collect, and push/pull generation that hands the statement
    /// back to the caller, which places it in the flip-flop sections instead of the pull/push lists.
    /// </summary>
    public abstract class GraphicConverter : TextualConverter
    {
        /// <summary>
        /// Matches the token only where it stands whole: neither neighbour is a character other
        /// than whitespace or one of the expression terminators.
        /// </summary>
        protected static string WholeTokenPattern(string token)
        {
            return "(?<![^\\s:;*+\\-()<>/,=&])" + Regex.Escape(token) + "(?![^\\s:;*+\\-()<>/,=&])";
        }

        #region Protected data members
        /// <summary>
        /// DFB instances with their data types, taken from the dependency data at conversion.
        /// </summary>
        protected List<DfbData> DfbDataInstances;

        /// <summary>
        /// Addresses written by the section (coils, output pins), used for the invalid descriptor
        /// statistics.
        /// </summary>
        protected List<string> WriteAddressData = new List<string>();
        #endregion

        #region Protected methods
        /// <summary>
        /// Generates the push/pull statement for a data structure variable and returns it instead
        /// of queuing it. In analysis-only mode only the statistics are gathered and the statement
        /// stays empty.
        /// </summary>
        /// <param name="varInformation">variable information</param>
        /// <param name="operationType">whether it is a pull or a push operation</param>
        /// <param name="dfbDataInstances">DFB instances with their data type information</param>
        /// <param name="pushPullStatement">the generated statement</param>
        protected void GeneratePushPullCommandsForDataStructure(IVariable varInformation,
                                                                SOCUtility.Constants.EnumConstants.PullPush operationType,
                                                                List<DfbData> dfbDataInstances,
                                                                out string pushPullStatement)
        {
            pushPullStatement = string.Empty;
            if (PerformOnlyAnalysis)
            {
                if (varInformation != null)
                {
                    DataStructureConverter.Analyze(varInformation.Name, operationType);
                }
                return;
            }

            pushPullStatement = UpdatePushPullStatement(
                DataStructureConverter.GeneratePullPushStatementForDataType(
                    new MultiDimArrStructDfbParameters(operationType, varInformation), dfbDataInstances));

            if (varInformation != null)
                DetailedReportGenerator.AddMessageToConversionReport((Resources.ResourceLoader.GetResource("StructManipulation")) as string, varInformation.Name, varInformation.OldVariableAddress);
        }

        /// <summary>
        /// Generates the push/pull statement for a multidimensional array variable and returns it
        /// instead of queuing it. In analysis-only mode only the statistics are gathered.
        /// </summary>
        /// <param name="varInformation">variable information</param>
        /// <param name="operationType">whether it is a pull or a push operation</param>
        /// <param name="dfbDataInstances">DFB instances with their data type information</param>
        /// <param name="pushPullStatement">the generated statement</param>
        protected void GeneratePushPullCommandsForMultiDimensionArray(IVariable varInformation,
                                                                      SOCUtility.Constants.EnumConstants.PullPush operationType,
                                                                      List<DfbData> dfbDataInstances,
                                                                      out string pushPullStatement)
        {
            pushPullStatement = string.Empty;
            if (PerformOnlyAnalysis)
            {
                if (varInformation != null)
                {
                    MultiDimensionArrConverter.Analyze(varInformation.NewVariableDataType, operationType);
                }
                return;
            }

            pushPullStatement = UpdatePushPullStatement(
                MultiDimensionArrConverter.GeneratePullPushStatementForDataType(
                    new MultiDimArrStructDfbParameters(operationType, varInformation), dfbDataInstances));

            if (varInformation != null)
                DetailedReportGenerator.AddMessageToConversionReport((Resources.ResourceLoader.GetResource("OddAddressManipulation")) as string, varInformation.Name, varInformation.OldVariableAddress);
        }

        /// <summary>
        /// Generates the push/pull statement for a one-dimensional array variable through the
        /// data type push/pull handler and returns it; empty when the handler has nothing to move.
        /// </summary>
        /// <param name="varInformation">variable information</param>
        /// <param name="operationType">whether it is a pull or a push operation</param>
        /// <param name="dfbDataInstances">DFB instances with their data type information</param>
        /// <param name="pushPullStatement">the generated statement</param>
        protected void GeneratePushPullCommandsForOneDimensionArray(IVariable varInformation,
                                                                    SOCUtility.Constants.EnumConstants.PullPush operationType,
                                                                    List<DfbData> dfbDataInstances,
                                                                    out string pushPullStatement)
        {
            pushPullStatement = string.Empty;
            if (varInformation == null)
            {
                return;
            }

            string dataType = varInformation.OldVariableDataType.ToUpper().Contains("ARRAY[") ? varInformation.OldVariableDataType : varInformation.NewVariableDataType;
            string operationTypeString = operationType == SOCUtility.Constants.EnumConstants.PullPush.Push ? "Push" : "Pull";
            VariableToTokenMapping varToTokenMapping = new VariableToTokenMapping(varInformation.Name, varInformation.Name, dataType, varInformation.OldVariableAddress, operationTypeString);

            pushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(varInformation.Name, dataType).GeneratePullPushStatementForDataType(varToTokenMapping);
            if (pushPullStatement != string.Empty)
            {
                pushPullStatement = UpdatePushPullStatement(pushPullStatement);
            }

            DetailedReportGenerator.AddMessageToConversionReport((Resources.ResourceLoader.GetResource("OddAddressManipulation")) as string, varInformation.Name, varInformation.OldVariableAddress);
        }
        #endregion
    }
}
