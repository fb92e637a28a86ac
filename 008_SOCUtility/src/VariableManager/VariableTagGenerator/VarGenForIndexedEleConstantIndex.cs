/*
 * Recognises direct addresses with a bracketed word index, such as %MD4[idx] or %KF2[ count ], and
 * derives variable names from them. IsMatch checks the shape, Analyze files an address into one of
 * four lists by its first three characters, and GenerateVariableTag produces the name. The single
 * static instance holds those lists until ResetAnalysisData clears them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForIndexedEleConstantIndex : BaseVariableTagGenerator
    {
        /// <summary>
        /// The constructor is private, so GetInstance always returns this one object and its lists.
        /// </summary>
        private static readonly VarGenForIndexedEleConstantIndex Instance = new VarGenForIndexedEleConstantIndex();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Empties all four lists. Without this call, addresses gathered in a previous pass are
            // still counted.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForIndexedEleConstantIndex GetInstance()
        {
            return Instance;
        }

        private VarGenForIndexedEleConstantIndex()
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
                // \w+ also matches pure digits, so "%MD4[7]" fits this pattern as well as the
                // immediate-index one. Spaces inside the brackets are allowed. A null address
                // throws inside Regex.IsMatch and ends up as false.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)\[\s*(\w+)\s*\]$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForIndexedEleConstantIndex", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // The prefix test is case-insensitive through ToUpper. Anything not starting %MD, %KD
            // or %MF, including null, is put in KfDirectAddresses.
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    // Example: "%MF3[ idx ]" would take the F branch, while "%MD3[ idx ]" becomes
                    // "MD3__idx". The spaces are outside group 3, so they drop out of the name.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]$", "$1$2__$3", RegexOptions.IgnoreCase);
                }
                else
                {
                    // An address matching neither pattern passes through Regex.Replace unchanged.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)\[\s*(\w+)\s*\]$", "$1$2__$3", RegexOptions.IgnoreCase);
                }

                // Any exception from the steps above is logged, and an empty string is returned.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForIndexedEleConstantIndex", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
