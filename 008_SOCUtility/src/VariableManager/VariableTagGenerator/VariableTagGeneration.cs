/*
 * Builds variable names from indexed element references such as "Tab[3]" or "Tab[%MW10]". Each
 * class is a singleton that VariableTagGenFactory finds through GetInstance and IsMatch. Its
 * GenerateVariableTag rewrites the reference with a regex replacement. It then passes the result,
 * with the original text, to the base class's GetUniqueVariableName. Analyze and ResetAnalysisData
 * do nothing here, and failures are logged and give an empty string.
 */
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    public class VarGenForTaggedIndexedEleImmediateIndex : BaseVariableTagGenerator
    {
        private static readonly VarGenForTaggedIndexedEleImmediateIndex Instance = new VarGenForTaggedIndexedEleImmediateIndex();
        public string ObjectType { get; set; }
        private VarGenForTaggedIndexedEleImmediateIndex()
        {
            ObjectType = string.Empty;
        }

        public static VarGenForTaggedIndexedEleImmediateIndex GetInstance()
        {
            return Instance;
        }
        public override void Analyze(string directAddress)
        {
        }

        public override void ResetAnalysisData()
        {
        }
        /// <summary>
        /// Matches a name, possibly empty, followed by a bracketed decimal index with optional
        /// spaces inside, e.g. "Motor[ 3 ]". "[3]" alone also passes.
        /// </summary>
        public override bool IsMatch(string directAddress)
        {
            try
            {
                return Regex.IsMatch(directAddress, @"^(\w*)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForTaggedIndexedEleImmediateIndex", "IsMatch", exception);
                return false;
            }
        }
        public override string GenerateVariableTag(string directAddress)
        {
            string variableName;

            try
            {
                variableName = Regex.Replace(directAddress, @"^(\w*)\[\s*(\d+)\s*\]$", "$1__I$2", RegexOptions.IgnoreCase);

                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForTaggedIndexedEleImmediateIndex", "GenerateVariableTag", exception);
                return string.Empty;
            }
        }
    }

    public class VarGenForTaggedIndexedEleVariableConstIndex : BaseVariableTagGenerator
    {
        private static readonly VarGenForTaggedIndexedEleVariableConstIndex Instance = new VarGenForTaggedIndexedEleVariableConstIndex();
        public string ObjectType { get; set; }
        private VarGenForTaggedIndexedEleVariableConstIndex()
        {
            ObjectType = string.Empty;
        }
        public static VarGenForTaggedIndexedEleVariableConstIndex GetInstance()
        {
            return Instance;
        }
        public override void Analyze(string directAddress)
        {
        }
        public override void ResetAnalysisData()
        {
        }
        /// <summary>
        /// Accepts a bracketed %MW, %KW or %IW word address, or any word-character index. Because
        /// \w also covers digits, "Motor[3]" passes here as well as in the immediate-index
        /// generator, and the factory's iteration order decides which one is returned.
        /// </summary>
        public override bool IsMatch(string directAddress)
        {
            try
            {
                return Regex.IsMatch(directAddress, @"^(\w*)\[\s*%([M|K|I]W\d+)\s*\]$", RegexOptions.IgnoreCase)
                    || Regex.IsMatch(directAddress, @"^(\w*)\[\s*(\w+)\s*\]$", RegexOptions.IgnoreCase);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForTaggedIndexedEleVariableConstIndex", "IsMatch", exception);
                return false;
            }
        }
        public override string GenerateVariableTag(string directAddress)
        {
            string variableName;
            try
            {
                // The address form is checked first so that the percent sign is stripped. The
                // general pattern would not match it at all, since % is not a word character.
                if (Regex.IsMatch(directAddress, @"^(\w*)\[\s*%([M|K|I]W\d+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    // "Tab[%MW10]" becomes "Tab__MW10".
                    variableName = Regex.Replace(directAddress, @"^(\w*)\[\s*%([M|K|I]W\d+)\s*\]$", "$1__$2", RegexOptions.IgnoreCase);
                }
                else
                {
                    variableName = Regex.Replace(directAddress, @"^(\w*)\[\s*(\w+)\s*\]$", "$1__$2", RegexOptions.IgnoreCase);
                }

                return GetUniqueVariableName(directAddress, variableName, false);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("VarGenForTaggedIndexedEleVariableConstIndex", "GenerateVariableTag", exception);
                return string.Empty;
            }
        }
    }
}
