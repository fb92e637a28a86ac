/*
 * Finds or creates the DFB instance that copies a two-dimensional array variable to or from a
 * block of integers. The static regex helpers parse bounds and element type from the variable's
 * new data type text. GetDfbInstance searches the caller's list of DfbData for an equal entry.
 * Only on a miss does it build one from an XML template, add it to that list and register it in
 * the Unity model. That list is the shared state that lets variables of the same shape reuse one
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using SOCUtility.Constants;
using UnityDataModelInterfaces.Constants;

namespace SOCUtility.MultiDimArrayAndDataStruct.DFBHandler
{
    public class MultiDimensionArrDfbHandler : BaseDfbHandler
    {
        /// <summary>
        /// Returns the reused or new instance name. It returns string.Empty when building fails,
        /// and null when the parameters or the list are null.
        /// </summary>
        public override string GetDfbInstance(MultiDimArrStructDfbParameters multiDimArrStructDfbParameters, int multiplier, List<DfbData> dfbDataInstances)
        {
            if (multiDimArrStructDfbParameters != null)
            {
                var scalarDataType = multiDimArrStructDfbParameters.VarInformation.NewVariableDataType;
                var type = GetDataType(scalarDataType);
                var rowSize = GetRowSize(scalarDataType);
                var rowStartIndex = GetRowStartIndex(scalarDataType);
                var coloumnSize = GetColoumnSize(scalarDataType);
                var colStartIndex = GetColoumnStartIndex(scalarDataType);

                if (dfbDataInstances != null)
                {
                    foreach (var dfb in dfbDataInstances)
                    {
                        // Entries recorded with a nested-structure or explicit-array parent are
                        // never offered for reuse here. Any other candidate must match direction,
                        // element type and all four bounds.
                        if (dfb.ParentDataType.Equals(ParentDataType.IsNestedDataStruct))
                        {
                            continue;
                        }

                        if (dfb.ParentDataType.Equals(ParentDataType.IsExplicitArray))
                        {
                            continue;
                        }

                        if (!dfb.DataTransferType.Equals(multiDimArrStructDfbParameters.PullPushType))
                        {
                            continue;
                        }

                        if (!dfb.Type.Equals(type))
                        {
                            continue;
                        }
                        if (!dfb.RowSize.Equals(rowSize))
                        {
                            continue;
                        }
                        if (!dfb.RowStartIndex.Equals(rowStartIndex))
                        {
                            continue;
                        }
                        if (!dfb.ColoumnSize.Equals(coloumnSize))
                        {
                            continue;
                        }

                        if (dfb.ColStartIndex.Equals(colStartIndex))
                        {
                            return dfb.InstanceName;
                        }
                    }
                    // On a miss, the new entry is added to dfbDataInstances so the next variable
                    // with the same shape and direction gets this name back.
                    var newDfbInstance = CreateNewDfbInstance(multiDimArrStructDfbParameters.PullPushType, type, rowSize, rowStartIndex, coloumnSize, colStartIndex, multiplier, multiDimArrStructDfbParameters.VarInformation.ParentVariableDataType);
                    if (newDfbInstance == null)
                    {
                        return string.Empty;
                    }
                    dfbDataInstances.Add(newDfbInstance);
                    // Registers a variable named after the instance, typed with the DFB statement
                    // name, e.g. Pull_MulDimArrINT_1x3_1x4 of type ARR_TO_MulDimArrINT_1x3_1x4.
                    updateVariablesInModel(newDfbInstance.InstanceName, newDfbInstance.DfbName);
                    return newDfbInstance.InstanceName;
                }
            }
            return null;
        }

        /// <summary>
        /// Any failure, including a missing template or a format error, is logged and yields null.
        /// </summary>
        private DfbData CreateNewDfbInstance(EnumConstants.PullPush pushPullType, EnumConstants.DataType dataType, int rowSize, int rowStartIndex, int colSize, int colStartIndex, int multiplier, ParentDataType parentDataType)
        {
            DfbData dfbData = null;
            try
            {
                var ffbSourceTemplateFileName = "MultiDimensionArr_PushFFBSource.xml";
                if (pushPullType == EnumConstants.PullPush.Pull)
                {
                    ffbSourceTemplateFileName = "MultiDimensionArr_PullFFBSource.xml";
                }

                var ffbSourceFilePath = GetFfbSourceTemplateDirectoryPath() + ffbSourceTemplateFileName;
                var ffbSourceDocument = new XmlDocument();
                // Clearing XmlResolver stops the loader from fetching external resources
                // referenced by the template.
                ffbSourceDocument.XmlResolver = null;
                ffbSourceDocument.Load(ffbSourceFilePath);
                var dfbInstanceName = GetDfbInstanceName(rowSize, rowStartIndex, colSize, colStartIndex, dataType);
                string dfbStementName;
                string intToArrDataTypeInDfbName;
                string arrToIntDataTypeInDfbName;
                // For INT with bounds 1..3 and 1..4 the base name is MulDimArrINT_1x3_1x4. Pull
                // gives statement ARR_TO_MulDimArrINT_1x3_1x4, instance Pull_MulDimArrINT_1x3_1x4
                // and the pair Pull_INT / INTS_AS_INT. Push gives MulDimArrINT_1x3_1x4_TO_ARR,
                // Push_MulDimArrINT_1x3_1x4 and Push_INT / INT_AS_INTS.
                if (pushPullType == EnumConstants.PullPush.Pull)
                {
                    dfbStementName = "ARR_TO_" + dfbInstanceName;
                    dfbInstanceName = "Pull_" + dfbInstanceName;
                    arrToIntDataTypeInDfbName = "INTS_AS_" + dataType.ToString().Trim().ToUpper();
                    intToArrDataTypeInDfbName = "Pull_" + dataType.ToString().Trim().ToUpper();
                }
                else
                {
                    dfbStementName = dfbInstanceName + "_TO_ARR";
                    dfbInstanceName = "Push_" + dfbInstanceName;
                    arrToIntDataTypeInDfbName = dataType.ToString().Trim().ToUpper() + "_AS_INTS";
                    intToArrDataTypeInDfbName = "Push_" + dataType.ToString().Trim().ToUpper();
                }

                var rowCount = (rowSize - rowStartIndex) + 1;
                var colCount = (colSize - colStartIndex) + 1;
                // Row and column counts are inclusive, and count is one less than the integer
                // total: bounds 1..3 and 1..4 with multiplier 2 give 3 * 4 * 2 - 1 = 23.
                var count = (rowCount * colCount) * multiplier - 1;
                updateVariablesInModel(intToArrDataTypeInDfbName, arrToIntDataTypeInDfbName);
                // The template's whole XML text is the format string. Placeholders {0} to {6} take
                // the statement name, count, row start, row bound, column start, column bound and
                // type. Any other brace in the template must be doubled, or Format throws.
                var ffbSource = string.Format(ffbSourceDocument.OuterXml, dfbStementName, count, rowStartIndex, rowSize, colStartIndex, colSize, dataType);
                dfbData = new DfbData(dataType, rowSize, rowStartIndex, colSize, colStartIndex, pushPullType, dfbInstanceName, dfbStementName, ffbSource, parentDataType);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("MultiDimensionArrDfbHandler", "CreateNewDfbInstance", ex);
            }
            return dfbData;
        }

        /// <summary>
        /// Passes the name for both name arguments and the type for both type arguments, with an
        /// empty last argument.
        /// </summary>
        private void updateVariablesInModel(string name, string type)
        {
            SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData().UpdateVariablelist(name, name, type, type, string.Empty);
        }

        /// <summary>
        /// Joins start x bound for rows, then for columns, e.g. MulDimArrINT_1x3_1x4 for INT with
        /// bounds 1..3 and 1..4.
        /// </summary>
        private string GetDfbInstanceName(int rowsize, int rowStartIndex, int colSize, int colStartIndex, EnumConstants.DataType dataType)
        {
            var arrIndexString = rowStartIndex.ToString() + "x" + rowsize.ToString() +
                                 "_" + colStartIndex.ToString() + "x" + colSize.ToString();
            return "MulDimArr" + dataType.ToString().ToUpper() + "_" + arrIndexString;
        }

        /// <summary>
        /// Spaces are removed first. The word after OF is taken only when the text is an upper-case
        /// two-dimensional ARRAY[a..b,c..d] declaration, where any two or more characters count as
        /// the separator; otherwise an empty match value is passed on. Null gives NOT_SUPPORTED.
        /// </summary>
        public static EnumConstants.DataType GetDataType(string multiDimArrDataType)
        {
            if (multiDimArrDataType != null)
            {
                var regexMatch = Regex.Match(multiDimArrDataType?.Replace(" ", string.Empty), @"(?<=^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OF)\w+$");
                return Constants.Constants.GetDataTypeAsEnum(regexMatch.Value);
            }
            return EnumConstants.DataType.NOT_SUPPORTED;
        }

        /// <summary>
        /// The four bound readers share this pattern and return 0 when it does not match. This one
        /// takes the number after the first separator, e.g. 3 from ARRAY[1..3, 1..4] OF INT.
        /// </summary>
        public static int GetRowSize(string multiDimArrDataType)
        {
            var rowsize = 0;
            if (multiDimArrDataType != null)
            {
                int.TryParse(Regex.Match(multiDimArrDataType.Replace(" ", string.Empty), @"(?<=^ARRAY\[\d+.{2,})\d+(?=,\d+.{2,}\d+]OF\w+$)").Value, out rowsize);
            }
            return rowsize;
        }

        /// <summary>
        /// Takes the first number inside the brackets, e.g. 1 from ARRAY[1..3,1..4]OFINT.
        /// </summary>
        public static int GetRowStartIndex(string multiDimArrDataType)
        {
            var rowStartIndex = 0;
            if (multiDimArrDataType != null)
            {
                int.TryParse(Regex.Match(multiDimArrDataType.Replace(" ", string.Empty), @"(?<=^ARRAY\[)\d+(?=.{2,}\d+,\d+.{2,}\d+]OF\w+$)").Value, out rowStartIndex);
            }
            return rowStartIndex;
        }

        /// <summary>
        /// Takes the number just before the closing bracket, e.g. 4.
        /// </summary>
        public static int GetColoumnSize(string multiDimArrDataType)
        {
            var colSize = 0;
            if (multiDimArrDataType != null)
            {
                int.TryParse(Regex.Match(multiDimArrDataType.Replace(" ", string.Empty), @"(?<=^ARRAY\[\d+.{2,}\d+,\d+.{2,})\d+(?=]OF\w+$)").Value, out colSize);
            }
            return colSize;
        }

        /// <summary>
        /// Takes the number right after the comma, e.g. 1.
        /// </summary>
        public static int GetColoumnStartIndex(string multiDimArrDataType)
        {
            var colStartIndex = 0;
            if (multiDimArrDataType != null)
            {
                int.TryParse(Regex.Match(multiDimArrDataType.Replace(" ", string.Empty), @"(?<=^ARRAY\[\d+.{2,}\d+,)\d+(?=.{2,}\d+]OF\w+$)").Value, out colStartIndex);
            }
            return colStartIndex;
        }
    }
}
