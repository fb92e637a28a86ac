/*
 * Handles slice addresses with a word index and a length, such as %MD5[n]:3 or %KF2[ idx ] : 4,
 * and builds variable names that carry both. IsMatch validates the shape, Analyze puts each
 * address in one of four prefix lists, and GenerateVariableTag creates the name. The lists sit on
 * the one static instance and grow until ResetAnalysisData clears them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForIndexedSliceConstIndex : BaseVariableTagGenerator
    {
        /// <summary>
        /// The single shared object handed out by GetInstance; all callers see the same lists.
        /// </summary>
        private static readonly VarGenForIndexedSliceConstIndex Instance = new VarGenForIndexedSliceConstIndex();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Resets the collected addresses; skipping it carries earlier addresses into the next
            // pass.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForIndexedSliceConstIndex GetInstance()
        {
            return Instance;
        }

        private VarGenForIndexedSliceConstIndex()
        {
            MdDirectAddresses = new List<string>();
            KdDirectAddresses = new List<string>();
            MfDirectAddresses = new List<string>();
            KfDirectAddresses = new List<string>();
            ObjectType = "SliceObject";
        }

        public override bool IsMatch(string directAddress)
        {
            try
            {
                // Spaces are allowed inside the brackets and around the colon. \w+ also matches
                // digits, so "%MD5[2]:3" fits here as well as in the immediate-index slice
                // generator. A null input becomes false through the catch.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForIndexedSliceConstIndex", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // Only the upper-cased prefix decides the list. Anything not %MD, %KD or %MF, null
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    // Example: "%MD5[n]:3" becomes "MD5__n_L3", with group 3 as the index and
                    // group 4 as the length after _L. Whitespace is not captured, so "%MD5[ n ] :
                    // 3" gives the same name.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$", "$1$2__$3_L$4", RegexOptions.IgnoreCase);
                }
                else
                {
                    // For F addresses. A string matching neither pattern passes through Replace
                    // unchanged.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$", "$1$2__$3_L$4", RegexOptions.IgnoreCase);
                }

                // If a step above throws, the catch logs it and returns an empty string.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForIndexedSliceConstIndex", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
