/*
 * Does two jobs. It turns bare direct addresses such as %MD7 or %KF3 into variable names, using
 * the same IsMatch, Analyze and GenerateVariableTag flow as the other generators, with four shared
 * prefix lists on one static instance. It also creates instance variables for a given type name,
 * choosing a name with a numeric suffix that is not yet taken. A name counts as taken if it
 * belongs to an elementary variable in the model or to a variable already added by the converter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityDataModelInterfaces;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForMissingFB : BaseVariableTagGenerator
    {
        /// <summary>
        /// The only instance, handed out by GetInstance. The lists and the uniqueness checks all
        /// act on shared state.
        /// </summary>
        private static readonly VarGenForMissingFB Instance = new VarGenForMissingFB();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Clears the prefix lists. The converter-added variables created below are not touched
            // here.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForMissingFB GetInstance()
        {
            return Instance;
        }

        private VarGenForMissingFB()
        {
            MdDirectAddresses = new List<string>();
            KdDirectAddresses = new List<string>();
            MfDirectAddresses = new List<string>();
            KfDirectAddresses = new List<string>();
            ObjectType = "SingleObject";
        }

        public override bool IsMatch(string directAddress)
        {
            try
            {
                // Only a prefix and a number are accepted, with nothing after them. Errors are
                // logged under the source name "VarGenForSingleObject", and a null input yields
                // false.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForSingleObject", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // The upper-cased first three characters choose the list. Any other input, null
            // included, goes to KfDirectAddresses.
            if (directAddress != null && directAddress.ToUpper().StartsWith("%MD"))
            {
                MdDirectAddresses.Add(directAddress);
            }
            else if (directAddress != null && directAddress.ToUpper().StartsWith("%KD"))
            {
                KdDirectAddresses.Add(directAddress);
            }
            else if (directAddress != null && directAddress.ToUpper().StartsWith("%MF"))
            {
                MfDirectAddresses.Add(directAddress);
            }
            else
            {
                KfDirectAddresses.Add(directAddress);
            }
        }

        public override string GenerateVariableTag(string directAddress)
        {
            string variableName;
            try
            {
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)$", RegexOptions.IgnoreCase))
                {
                    // Example: "%MD7" becomes "MD7". Only the leading % is removed, and the letter
                    // case is kept as written.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)$", "$1$2", RegexOptions.IgnoreCase);
                }
                else
                {
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)$", "$1$2", RegexOptions.IgnoreCase);
                }

                // On an exception the catch logs it and returns an empty string.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForSingleObject", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }

        /// <summary>
        /// Builds a variable of type dfbName under a new unique name, passing dfbName as the second
        /// and third arguments and empty strings for the rest. When onlyAnalysis is true nothing is
        /// recorded, so repeated calls return the same name. When it is false, the name is
        /// registered and the next call moves to the next suffix. Example: with no existing "Fb_0",
        /// two calls with false return "Fb_0" and then "Fb_1".
        /// </summary>
        public string CreateInstanceVariable(string dfbName, bool onlyAnalysis)
        {
            string instanceName = GetUniqueName(dfbName);
            IVariable variable = SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData()
                .CreateVariableInfo(instanceName, dfbName, dfbName, "", "", "");
            if (!onlyAnalysis)
            {
                // Adding the name to ConverterAddedVariables is what lets IsUnique reject it on
                // later calls.
                SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData().ConverterAddedVariables.Add(instanceName, variable);
            }

            if (!onlyAnalysis)
            {
                // DfbList gets the bare instance name as well, but only when the result is being
                // applied rather than just analysed.
                SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData().DfbList.Add(instanceName);
            }

            return instanceName;
        }

        private string GetUniqueName(string dfbName)
        {
            // The suffix starts at 0 and rises by one until IsUnique accepts a name. "Fb_0" is
            // tried first, then "Fb_1", and so on.
            int i = 0;
            string instanceName = dfbName + "_" + i;
            while (!IsUnique(instanceName))
            {
                i++;
                instanceName = dfbName + "_" + i;
            }

            return instanceName;
        }

        private bool IsUnique(string name)
        {
            // Elementary variables with a null Name are skipped. The others are compared with
            // string.Equals, which is ordinal and case-sensitive.
            bool isUnique = SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData().UnityElmentaryVariables.All(
                unityElmentaryVariable => unityElmentaryVariable.Name == null || !unityElmentaryVariable.Name.Equals(name));
            if (!isUnique)
            {
                return false;
            }

            // The second check compares the candidate against converter-added variable keys using
            // StringUtility.IsEqual rather than Equals.
            foreach (var variableName in SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData().ConverterAddedVariables.Keys)
            {
                if (SOCUtility.Common.StringUtility.IsEqual(name, variableName))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
