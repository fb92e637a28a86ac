using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.PushPullGenerator
{
    /// <summary>
    /// Class to generate push and pull code from loc IO List
    /// based on address access pattern
    /// </summary>
    public class PushPullGenForIndexedSliceConstIndex : BaseVariablePushPullGenerator
    {
        /// <summary>
        /// implementation of Singleton Pattern
        /// </summary>
        private static readonly PushPullGenForIndexedSliceConstIndex Instance = new PushPullGenForIndexedSliceConstIndex();

        /// <summary>
        /// implementation of Singleton Pattern
        /// </summary>
        /// <returns></returns>
        public static PushPullGenForIndexedSliceConstIndex GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// implementation of Singleton Pattern
        /// </summary>
        private PushPullGenForIndexedSliceConstIndex()
        {

        }

        /// <summary>
        /// check whether this is a valid digit array variable with 
        /// indexed slice access pattern with numeric final address
        /// </summary>
        /// <param name="directAddress"></param>
        /// <returns></returns>
        public static bool IsMatch(string directAddress)
        {
            try
            {
                // Accepts a prefix, a base number, one index name in brackets (spaces allowed
                // inside), a colon and a trailing number, in any letter case. For example,
                // "%MD100[i]:4" matches, while "%MD100[i+1]:4" and "%MW100[i]:4" do not.
                return Regex.IsMatch(directAddress, "^%(MD)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase) ||
                   Regex.IsMatch(directAddress, "^%(MF)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase) ||
                   Regex.IsMatch(directAddress, "^%(KD)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase) ||
                   Regex.IsMatch(directAddress, "^%(KF)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                // Exceptions (for example, Regex throws ArgumentNullException on null input) are
                // logged and treated as no match.
                LogManager.WriteErrorLog("PushPullGenForIndexedSliceConstIndex", "IsMatch", ex);
                return false;
            }
        }

        /// <summary>
        /// generate push or pull code for MD and MF variable
        /// </summary>
        /// <param name="directAddress"></param>
        /// <param name="variableTag"></param>
        /// <param name="pushInstance"></param>
        /// <param name="pullInstance"></param>
        /// <param name="pushPullType"></param>
        /// <returns></returns>
        private static string ForMDMF(string directAddress, string variableTag, string pushInstance, 
            string pullInstance, string pushPullType)
        {
            try
            {
                // The prefix letters hold no digits, so the first digit run is always the base
                // number after %MD or %MF.
                Match firstPortion = Regex.Match(directAddress, @"(\d+)", RegexOptions.IgnoreCase);
                // Anchored at the end, so this picks the number after the colon, not the base
                // number or digits in the index name.
                Match numericPortion = Regex.Match(directAddress, @"(\d+)$", RegexOptions.IgnoreCase);
                // Group 1 is the index name inside the brackets that directly precede ":number" at
                // the end; spaces inside the brackets are not part of it.
                string variablePortion = Regex.Match(directAddress, @"\[\s*(\w+)\s*\]\s*(?=:\s*(\d+)$)", RegexOptions.IgnoreCase).Groups[1].Value;

                variablePortion = variablePortion.Replace("[", string.Empty);
                variablePortion = variablePortion.Replace("]", string.Empty);

                // For "%MD100[i]:4" the result is "%MW100[i * 2]:8": the base number stays the
                // same, and both the index expression and the trailing number are doubled. MF
                // addresses also map to %MW.
                string arrWord = "%MW" + firstPortion + "[" + variablePortion + " * 2]:" +
                               (int.Parse(numericPortion.ToString(), CultureInfo.InvariantCulture) * 2);

                // A push copies the variable tag into the word array, and a pull copies the word
                // array back into the tag.
                string pushStatement = string.Format("{0} (IN := {1}, OUT => {2});", 
                    pushInstance, variableTag, arrWord);
                string pullStatement = string.Format("{0} (IN := {1}, OUT => {2});", 
                    pullInstance, arrWord, variableTag);

                // Only the exact, case-sensitive "PUSH" gives a push statement. Any other value,
                // including null, gives a pull.
                if (pushPullType == "PUSH")
                {
                    return pushStatement;
                }
                else
                {
                    return pullStatement;
                }
            }
            catch (Exception ex)
            {
                // If int.Parse overflows on a very long trailing number, the error is logged and
                // an empty string is returned.
                LogManager.WriteErrorLog("PushPullGenForIndexedSliceConstIndex", "ForMDMF", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// generate pull code for KD and KF variable
        /// </summary>
        /// <param name="directAddress"></param>
        /// <param name="variableTag"></param>
        /// <param name="pullInstance"></param>
        /// <returns></returns>
        private static string ForKDKF(string directAddress, string variableTag, string pullInstance)
        {
            try
            {
                Match firstPortion = Regex.Match(directAddress, @"(\d+)", RegexOptions.IgnoreCase);
                Match numericPortion = Regex.Match(directAddress, @"(\d+)$", RegexOptions.IgnoreCase);
                string variablePortion = Regex.Match(directAddress, @"\[\s*(\w+)\s*\]\s*(?=:\s*(\d+)$)", RegexOptions.IgnoreCase).Groups[1].Value;

                variablePortion = variablePortion.Replace("[", string.Empty);
                variablePortion = variablePortion.Replace("]", string.Empty);

                // KD and KF map onto %KW with the same doubling, e.g. "%KD10[j]:3" becomes
                // "%KW10[j * 2]:6". Only a pull statement is ever produced for them.
                string arrWord = "%KW" + firstPortion + "[" + variablePortion + " * 2]:" +
                               (int.Parse(numericPortion.ToString(), CultureInfo.InvariantCulture) * 2);

                string pullStatement = string.Format("{0} (IN := {1}, OUT => {2});", 
                    pullInstance, arrWord, variableTag);

                return pullStatement;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("PushPullGenForIndexedSliceConstIndex", "ForKDKF", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// generate push or pull code from MD,MF,KD and KF Data type variable
        /// </summary>
        /// <param name="directAddress"></param>
        /// <param name="variableTag"></param>
        /// <param name="pushPullType"></param>
        /// <returns></returns>
        public override string GeneratePullPushStatement(string directAddress, string variableTag, string pushPullType)
        {
            try
            {
                // The four prefixes never match the same address, so the order of checks does not
                // change the result. An address matching none of them yields an empty string.
                if (Regex.IsMatch(directAddress, "^%(MD)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase))
                {
                    return ForMDMF(directAddress, variableTag, "Push_ArMD", "Pull_ArMD", pushPullType);
                }
                else if (Regex.IsMatch(directAddress, "^%(MF)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase))
                {
                    return ForMDMF(directAddress, variableTag, "Push_ArMF", "Pull_ArMF", pushPullType);
                }
                else if (Regex.IsMatch(directAddress, "^%(KD)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase))
                {
                    return ForKDKF(directAddress, variableTag, "Pull_ArKD");
                }
                else if (Regex.IsMatch(directAddress, "^%(KF)(\\d+)\\[\\s*(\\w+)\\s*\\]\\s*:\\s*(\\d+)$", RegexOptions.IgnoreCase))
                {
                    return ForKDKF(directAddress, variableTag, "Pull_ArKF");
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("PushPullGenForIndexedSliceConstIndex", "GeneratePullPushStatement", ex);
                return string.Empty;
            }
        }
    }
}
