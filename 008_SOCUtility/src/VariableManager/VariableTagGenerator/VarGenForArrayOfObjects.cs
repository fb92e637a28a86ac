/*
 * Recognises direct addresses of the form %MD<n>:<len> or %MF<n>:<len> (K in place of M is also
 * accepted, in any letter case) and turns them into variable names. IsMatch tests an address,
 * Analyze sorts it by prefix into one of four lists, and GenerateVariableTag builds the name. All
 * of this runs on one shared instance, whose lists keep growing until ResetAnalysisData empties
 * them.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForArrayOfObjects : BaseVariableTagGenerator
    {
        /// <summary>
        /// Built once when the type is first used. GetInstance gives every caller this same object,
        /// so the four lists are shared state.
        /// </summary>
        private static readonly VarGenForArrayOfObjects Instance = new VarGenForArrayOfObjects();

        public List<string> MdDirectAddresses { get; set; }
        public List<string> KdDirectAddresses { get; set; }
        public List<string> MfDirectAddresses { get; set; }
        public List<string> KfDirectAddresses { get; set; }

        public string ObjectType { get; set; }

        public override void ResetAnalysisData()
        {
            // Call this before a new pass, or addresses from earlier passes stay in the lists.
            MdDirectAddresses.Clear();
            KdDirectAddresses.Clear();
            MfDirectAddresses.Clear();
            KfDirectAddresses.Clear();
        }

        public static VarGenForArrayOfObjects GetInstance()
        {
            return Instance;
        }

        private VarGenForArrayOfObjects()
        {
            MdDirectAddresses = new List<string>();
            KdDirectAddresses = new List<string>();
            MfDirectAddresses = new List<string>();
            KfDirectAddresses = new List<string>();
            ObjectType = "ArrayObject";
        }

        public override bool IsMatch(string directAddress)
        {
            try
            {
                // A null address makes Regex.IsMatch throw ArgumentNullException, which the catch
                // logs and reports as false.
                return Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+):(\d+)$", RegexOptions.IgnoreCase) ||
                       Regex.IsMatch(directAddress, @"^%([M|K]F)(\d+):(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForArrayOfObjects", "IsMatch", exception);
                return false;
            }
        }

        public override void Analyze(string directAddress)
        {
            // Only the upper-cased first three characters choose the list, and the full pattern is
            // not re-checked here. Any other input, null included, falls through to
            // KfDirectAddresses.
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
                if (Regex.IsMatch(directAddress, @"^%([M|K]D)(\d+):(\d+)$", RegexOptions.IgnoreCase))
                {
                    // Example: "%MD10:5" becomes "MD10_L5". The captured letters keep their case,
                    // so "%md10:5" gives "md10_L5".
                    variableName = Regex.Replace(directAddress, @"^%([M|K]D)(\d+):(\d+)$", "$1$2_L$3", RegexOptions.IgnoreCase);
                }
                else
                {
                    // Used for the F forms. An address that fits neither pattern comes back from
                    // Regex.Replace unchanged.
                    variableName = Regex.Replace(directAddress, @"^%([M|K]F)(\d+):(\d+)$", "$1$2_L$3", RegexOptions.IgnoreCase);
                }

                // On any exception the catch below logs and returns an empty string instead of a
                // name.
                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("VarGenForArrayOfObjects", "GenerateVariableTag", ex);
                return String.Empty;
            }
        }
    }
}
