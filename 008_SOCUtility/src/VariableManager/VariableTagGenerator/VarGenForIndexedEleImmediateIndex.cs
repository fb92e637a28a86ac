/*
 * Handles direct addresses whose bracketed index is a number, such as %MD4[7] or %KF2[ 15 ], and
 * turns them into variable names that mark the index with an I. IsMatch validates the form,
 * Analyze records each address in one of four prefix lists, and GenerateVariableTag builds the
 * name. These lists live on the one static instance and accumulate until ResetAnalysisData.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForIndexedEleImmediateIndex : BaseVariableTagGenerator
    {
        /// <summary>
        /// Shared singleton; every GetInstance call returns this object, so its lists are common to
        /// all callers.
        /// </summary>
        private static readonly VarGenForIndexedEleImmediateIndex Instance = new VarGenForIndexedEleImmediateIndex();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Clears the collected addresses so a new analysis starts from empty lists.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForIndexedEleImmediateIndex GetInstance()
        {
            return Instance;
        }

        private VarGenForIndexedEleImmediateIndex()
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
                // Only digits are accepted between the brackets, with optional surrounding spaces.
                // A null input throws in Regex.IsMatch, and the catch returns false.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForIndexedEleImmediateIndex", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // Sorting depends only on the upper-cased prefix. An address that is not %MD, %KD or
            // %MF, null included, goes to KfDirectAddresses.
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]$", "$1$2__I$3", RegexOptions.IgnoreCase);
                }
                else
                {
                    // For F addresses. Input that matches neither pattern is returned by Replace
                    // unchanged.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+)\[\s*(\d+)\s*\]$", "$1$2__I$3", RegexOptions.IgnoreCase);
                }

                // If anything above throws, the catch logs it and returns an empty string.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForIndexedEleImmediateIndex", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
