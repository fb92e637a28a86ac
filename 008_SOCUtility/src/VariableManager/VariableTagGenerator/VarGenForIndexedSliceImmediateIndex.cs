using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForIndexedSliceImmediateIndex : BaseVariableTagGenerator
    {
        /// <summary>
        /// Private construction means GetInstance always returns this object and its shared lists.
        /// </summary>
        private static readonly VarGenForIndexedSliceImmediateIndex Instance = new VarGenForIndexedSliceImmediateIndex();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Clears all four lists so a new analysis does not include earlier addresses.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForIndexedSliceImmediateIndex GetInstance()
        {
            return Instance;
        }

        private VarGenForIndexedSliceImmediateIndex()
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
                // Both the index and the length must be digits. Spaces are allowed inside the
                // brackets and around the colon, and a null input is reported as false by the
                // catch.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForIndexedSliceImmediateIndex", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // The list is chosen from the upper-cased prefix alone. Everything else, null
            // included, goes into KfDirectAddresses.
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    // Example: "%KF1[ 2 ] : 4" takes the F branch and becomes "KF1__I2_L4". For
                    // "%MD5[2]:3" this generator gives "MD5__I2_L3", while the constant-index
                    // slice generator gives "MD5__2_L3".
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", "$1$2__I$3_L$4", RegexOptions.IgnoreCase);
                }
                else
                {
                    // For F addresses. Input that fits neither pattern is left unchanged by
                    // Replace.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", "$1$2__I$3_L$4", RegexOptions.IgnoreCase);
                }

                // Any exception above is logged, and the method returns an empty string.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForIndexedSliceImmediateIndex", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
