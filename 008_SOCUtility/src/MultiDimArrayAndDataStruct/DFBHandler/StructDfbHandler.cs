using System;
using System.Collections.Generic;
using System.Xml;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace SOCUtility.MultiDimensionArrayAndDataStruct.DFBHandler
{
    /// <summary>
    /// Creates or reuses a push or pull block for each structure type and direction, and returns
    /// the call that copies a structure variable to or from the run of integer words at its old
    /// address.
    /// </summary>
    public class StructDfbHandler : BaseDfbHandler
    {
        /// <summary>
        /// Returns the transfer statement for the structure variable, e.g.
        /// "Push_MyDDT(IN := Var1, OUT => %MW100:6);" for a push; a pull swaps IN and OUT. Returns
        /// null when no parameters or no instance list are given, and an empty string when the
        /// block could not be created.
        /// </summary>
        public override string GetDfbInstance(MultiDimArrStructDfbParameters multiDimArrStructDfbParameters, int multiplier, List<DfbData> dfbDataInstances)
        {
            if (multiDimArrStructDfbParameters?.VarInformation == null || dfbDataInstances == null)
            {
                return null;
            }

            var variable = multiDimArrStructDfbParameters.VarInformation;
            var structType = (string.IsNullOrEmpty(variable.NewVariableDataType) ? variable.OldVariableDataType : variable.NewVariableDataType)?.Trim();
            var wordCount = GetWordCount(variable) * multiplier;

            DfbData dfbData = null;
            foreach (var dfb in dfbDataInstances)
            {
                // Only blocks made for structures of the same kind, type, size and direction are reused.
                if (dfb.ParentDataType.Equals(variable.ParentVariableDataType) &&
                    dfb.DataTransferType.Equals(multiDimArrStructDfbParameters.PullPushType) &&
                    dfb.RowSize.Equals(wordCount) &&
                    string.Equals(dfb.DfbName, GetDfbStatementName(structType, multiDimArrStructDfbParameters.PullPushType), StringComparison.Ordinal))
                {
                    dfbData = dfb;
                    break;
                }
            }

            if (dfbData == null)
            {
                dfbData = CreateNewDfbInstance(multiDimArrStructDfbParameters.PullPushType, structType, wordCount, variable.ParentVariableDataType);
                if (dfbData == null)
                {
                    return string.Empty;
                }
                dfbDataInstances.Add(dfbData);
                UpdateVariablesInModel(dfbData.InstanceName, dfbData.DfbName);
            }

            var intVar = variable.OldVariableAddress + ":" + wordCount;
            if (multiDimArrStructDfbParameters.PullPushType != EnumConstants.PullPush.Pull)
            {
                return string.Format("{0}(IN := {1}, OUT => {2});", dfbData.InstanceName, variable.Name, intVar);
            }
            return string.Format("{0}(IN := {1}, OUT => {2});", dfbData.InstanceName, intVar, variable.Name);
        }

        /// <summary>
        /// Loads DataStructure_PushFFBSource.xml or DataStructure_PullFFBSource.xml from the DFB
        /// package folder and fills its placeholders: {0} block type name, {1} upper bound of the
        /// 0-based integer buffer, {2} structure type.
        /// </summary>
        private DfbData CreateNewDfbInstance(EnumConstants.PullPush pushPullType, string structType, int wordCount, ParentDataType parentDataType)
        {
            DfbData dfbData = null;
            try
            {
                var ffbSourceTemplateFileName = pushPullType == EnumConstants.PullPush.Pull
                    ? "DataStructure_PullFFBSource.xml"
                    : "DataStructure_PushFFBSource.xml";
                var ffbSourceDocument = new XmlDocument();
                ffbSourceDocument.XmlResolver = null;
                ffbSourceDocument.Load(GetFfbSourceTemplateDirectoryPath() + ffbSourceTemplateFileName);

                var dfbStatementName = GetDfbStatementName(structType, pushPullType);
                var dfbInstanceName = (pushPullType == EnumConstants.PullPush.Pull ? "Pull_" : "Push_") + structType;
                var ffbSource = string.Format(ffbSourceDocument.OuterXml, dfbStatementName, wordCount - 1, structType);
                dfbData = new DfbData(EnumConstants.DataType.NOT_SUPPORTED, wordCount, 0, 0, 0, pushPullType, dfbInstanceName, dfbStatementName, ffbSource, parentDataType);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("StructDfbHandler", "CreateNewDfbInstance", ex);
            }
            return dfbData;
        }

        private static string GetDfbStatementName(string structType, EnumConstants.PullPush pushPullType)
        {
            return pushPullType == EnumConstants.PullPush.Pull
                ? "INTS_TO_" + structType
                : structType + "_TO_INTS";
        }

        /// <summary>
        /// Words the variable occupies: the sum over its children for a structure, otherwise the
        /// size of its type (ARRAY[a..b] OF T counts b - a + 1 elements).
        /// </summary>
        private static int GetWordCount(IVariable variable)
        {
            if (variable.Children != null && variable.Children.Count > 0)
            {
                var sum = 0;
                foreach (var child in variable.Children)
                {
                    sum += GetWordCount(child);
                }
                return sum;
            }

            return VariableSizingInfo.GetUnitCount(variable.OldVariableDataType ?? variable.NewVariableDataType, false, string.Empty);
        }
    }
}
