/*
 * Handles direct addresses indexed by another word address, such as %MD4[%MW12] or %KF2[ %KW3 ],
 * and derives variable names that embed the index address. IsMatch checks the form, Analyze sorts
 * each address into one of four lists by prefix, and GenerateVariableTag builds the name. The
 * lists belong to the single static instance and persist until ResetAnalysisData.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForIndexedEleVariableIndex : BaseVariableTagGenerator
    {
        /// <summary>
        /// One instance for the whole program; GetInstance returns it, so state is shared across
        /// callers.
        /// </summary>
        private static readonly VarGenForIndexedEleVariableIndex Instance = new VarGenForIndexedEleVariableIndex();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Empties the four prefix lists before a fresh pass.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForIndexedEleVariableIndex GetInstance()
        {
            return Instance;
        }

        private VarGenForIndexedEleVariableIndex()
        {
            MdDirectAddresses = new List<string>();
            KdDirectAddresses = new List<string>();
            MfDirectAddresses = new List<string>();
            KfDirectAddresses = new List<string>();
            ObjectType = "IndexObject";
        }

        public override bool IsMatch(string directAddress)
        {
            try
            {
                // The index must itself be a %MW<n>- or %KW<n>-style address, optionally padded
                // with spaces. A null input throws in Regex.IsMatch and is reported as false.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)\[\s*%([M|K]W\d+)\s*\]$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForIndexedEleVariableIndex", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // The upper-cased first three characters pick the list. Every other input, including
            // null, lands in KfDirectAddresses.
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    // Example: "%MD4[%MW12]" becomes "MD4__MW12". The inner % lies outside group
                    // 3, so it is not copied into the name.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]$", "$1$2__$3", RegexOptions.IgnoreCase);
                }
                else
                {
                    // For F addresses. A string fitting neither pattern comes back from Replace
                    // unchanged.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)\[\s*%([M|K]W\d+)\s*\]$", "$1$2__$3", RegexOptions.IgnoreCase);
                }

                // Exceptions from the regex steps are logged, and an empty string is returned.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForIndexedEleVariableIndex", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
