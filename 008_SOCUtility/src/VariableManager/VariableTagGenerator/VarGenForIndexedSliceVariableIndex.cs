/*
 * Handles slice addresses whose index is another word address, such as %MF8[%KW3]:2, and turns
 * them into variable names that embed the index address and the length. IsMatch validates the
 * form, Analyze stores each address in one of four prefix lists, and GenerateVariableTag builds
 * the name. The lists are held by the single static instance until ResetAnalysisData empties them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForIndexedSliceVariableIndex : BaseVariableTagGenerator
    {
        /// <summary>
        /// Shared singleton returned by GetInstance; its lists are visible to every caller.
        /// </summary>
        private static readonly VarGenForIndexedSliceVariableIndex Instance = new VarGenForIndexedSliceVariableIndex();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Empties the four lists at the start of a new pass.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForIndexedSliceVariableIndex GetInstance()
        {
            return Instance;
        }

        private VarGenForIndexedSliceVariableIndex()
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
                // The index must be a %MW<n>- or %KW<n>-style address and the length must be
                // digits. Spaces are allowed around both, and a null input throws in Regex.IsMatch
                // and comes back as false.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForIndexedSliceVariableIndex", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // Sorting relies only on the upper-cased prefix. An address that is not %MD, %KD or
            // %MF, including null, is added to KfDirectAddresses.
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    // Example: "%MD6[%MW12]:2" becomes "MD6__MW12_L2". The % of the index address
                    // sits outside group 3, so it is dropped from the name.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$", "$1$2__$3_L$4", RegexOptions.IgnoreCase);
                }
                else
                {
                    // F branch: "%MF8[%KW3]:2" becomes "MF8__KW3_L2". A string matching neither
                    // pattern is returned unchanged.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$", "$1$2__$3_L$4", RegexOptions.IgnoreCase);
                }

                // Exceptions are logged, and an empty string is returned in their place.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForIndexedSliceVariableIndex", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
