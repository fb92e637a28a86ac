using System;
using System.Linq;
using UnityDataModelInterfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SOCUtility;


namespace SOCConverter
{
    [ExcludeFromCodeCoverage]
    public class VariableTagModifier
    {
        /// <summary>
        /// Tags longer than 32 characters are shortened down to this limit.
        /// </summary>
        private const int MaxTagCharAllowed = 32;
        /// <summary>
        /// The suffix counter is kept per instance. It is reset to 1 whenever a name is resolved,
        /// so numbering restarts for each new variable.
        /// </summary>
        private int _index = 1;  
        /// <summary>
        /// Shortened names handed out so far for the model being converted, by the long tag they
        /// replace: a long tag keeps its shortened name, and no other long tag gets that name.
        /// </summary>
        private static readonly Dictionary<string, string> ShortenedTags = new Dictionary<string, string>();
        private static IUnityModel _shortenedTagsModel;

        public VariableTagModifier()
        {
        }

        public string GetNewVariableNameTaggedIndexVar(string varTag)
        {
            if (varTag != null && (varTag.Length > VariableTagModifier.MaxTagCharAllowed))
            {
                if (GetShortenedTags().TryGetValue(varTag, out string shortenedTag))
                {
                    return shortenedTag;
                }
                int cummulatedCharToCutOff = varTag.Length - VariableTagModifier.MaxTagCharAllowed;
                // Characters are cut immediately after the first "__". For example, a 35-character
                // tag loses the 3 characters that follow that marker.
                int lastIndexAddrChanged = varTag.IndexOf("__", StringComparison.InvariantCulture);

                string varNameChanged = varTag.Remove(lastIndexAddrChanged + 2, cummulatedCharToCutOff);

                // The shortened name is checked against project variables. If it clashes, it
                // receives a numeric suffix or reuses a name that was already added for the same
                // address.
                varTag = ShortenedTags[varTag] = GetUniqueVariableName(varNameChanged, varNameChanged, string.Empty); //added for avoiding duplicate variable name

                return varTag;
            }
            // An empty string means no shortening was needed, or the tag was null.
            return string.Empty;
        }

        public string GetNewVariableNameIndexVar(string varTag, string variableTagExlucingIndex)
        {
            if (varTag != null && (varTag.Length > VariableTagModifier.MaxTagCharAllowed))
            {
                int cummulatedCharToCutOff = varTag.Length - VariableTagModifier.MaxTagCharAllowed;

                if (variableTagExlucingIndex != null)
                {
                    if (GetShortenedTags().TryGetValue(varTag, out string shortenedTag))
                    {
                        return shortenedTag;
                    }
                    // The overflow is trimmed from the end of the non-index part and that part is
                    // replaced inside the tag, so the index part is kept intact.
                    string variableTagExlucingIndexTrimmed = variableTagExlucingIndex.Remove(variableTagExlucingIndex.Length - cummulatedCharToCutOff, cummulatedCharToCutOff);
                    string varNameChanged = varTag.Replace(variableTagExlucingIndex, variableTagExlucingIndexTrimmed);

                    varTag = ShortenedTags[varTag] = GetUniqueVariableName(varNameChanged, varNameChanged, variableTagExlucingIndexTrimmed); //added for avoiding duplicate variable name
                }

                return varTag;
            }
            return string.Empty;
        }

        private static Dictionary<string, string> GetShortenedTags()
        {
            IUnityModel unityModel = SOCUtility.SOCUtilityManager.GetSOCUtility().UnityModel;
            if (!ReferenceEquals(unityModel, _shortenedTagsModel))
            {
                ShortenedTags.Clear();
                _shortenedTagsModel = unityModel;
            }
            return ShortenedTags;
        }

        /// <summary>
        /// Gets new unique variable name. This new variable name generated is unique for the complete project.
        /// </summary>
        private string GetUniqueVariableName(string directAddress, string varName, string variableTagExlucingIndex, bool bRecursive = false)
        {
            try
            {
                IUnityModel unityModel = SOCUtility.SOCUtilityManager.GetSOCUtility().UnityModel;
                // Work is done only when the name clashes with an existing elementary variable or
                // with a name already handed out for another long tag. A unique name is returned
                // unchanged.
                if (ShortenedTags.ContainsValue(varName) || !unityModel.GetVariableInstancesData().UnityElmentaryVariables.All(unityElmentaryVariable => unityElmentaryVariable.Name == null || !unityElmentaryVariable.Name.Equals(varName)))
                {
                    Dictionary<string, IVariable> convertedVariableDictionary = unityModel.GetVariableInstancesData().ConverterAddedVariables;
                    // If the converter already added a variable for this address, its name is
                    // reused instead of creating a new one.
                    if (convertedVariableDictionary.ContainsKey(directAddress))
                    {
                        convertedVariableDictionary.TryGetValue(directAddress, out IVariable foundVariable);
                        if (foundVariable != null)
                        {
                            _index = 1;  //resetting _index as it will be used for the next variable name
                            return foundVariable.Name;
                        }
                    }

                    if (bRecursive == true)
                    {
                        // On a recursive call the previous "_n" suffix is dropped first.
                        varName = varName.Remove(varName.LastIndexOf('_'));
                    }

                    // For example, "ABC__X" becomes "ABC__X_1", and on the next clash the counter
                    // gives "_2".
                    varName = varName + "_" + _index.ToString();
                    _index++;

                    // If the suffix pushes the name past 32 characters, the name is trimmed again
                    // and checked again recursively.
                    if (varName.Length > VariableTagModifier.MaxTagCharAllowed)
                    {
                        if (variableTagExlucingIndex == string.Empty)
                        {
                            int cummulatedCharToCutOff = varName.Length - VariableTagModifier.MaxTagCharAllowed;
                            int lastIndexAddrChanged = varName.IndexOf("__", StringComparison.InvariantCulture);
                            varName = varName.Remove(lastIndexAddrChanged + 2, cummulatedCharToCutOff);
                            return GetUniqueVariableName(directAddress, varName, string.Empty, true);
                        }
                        else
                        {
                            int cummulatedCharToCutOff = varName.Length - VariableTagModifier.MaxTagCharAllowed;
                            string variableTagExlucingIndexTrimmed = variableTagExlucingIndex.Remove(variableTagExlucingIndex.Length - cummulatedCharToCutOff, cummulatedCharToCutOff);
                            varName = varName.Replace(variableTagExlucingIndex, variableTagExlucingIndexTrimmed);
                            return GetUniqueVariableName(directAddress, varName, variableTagExlucingIndexTrimmed, true);
                        }
                    }
                    return GetUniqueVariableName(directAddress, varName, variableTagExlucingIndex, true);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and the current candidate name is returned as it
                // stands.
                LogManager.WriteErrorLog("BaseVariableTagGenerator", "GetUniqueVariableName", ex);
            }
            _index = 1;  //resetting _index as it will be used for the next variable name 
            return varName;
        }
    }
}
