using System;

namespace SOCUtility.Common
{
    public class StringUtility
    {
        /// <summary>
        /// This flag is never changed within the class shown, so only the case-insensitive branches
        /// run.
        /// </summary>
        private static bool ignoreCase = true;

        /// <summary>
        /// Check whether a string contains the substring given in the argument, whether comparison is to be performed
        /// with case or not is determined by the boolean.
        /// If ignoreCase is true: case will be ignored, comparison is done as if both the arguments
        /// are in lower case.
        /// If ignoreCase is false: Comparison is performed as provided.
        /// </summary>
        /// <param name="input">The string to be scanned</param>
        /// <param name="txt">The substring that is to be checked</param>
        /// <returns>A boolean value indicating whether the input contains the specified substring</returns>
        public static bool Contains(string input, string txt)
        {
            if(ignoreCase)
            {
                // ToLower uses the current culture, so the result can vary by locale, for example
                // with the Turkish dotted and dotless i.
                return txt != null && input != null && input.ToLower().Contains(txt.ToLower());
            }

            // A null on either side returns false rather than throwing.
            return txt != null && input != null && input.Contains(txt);
        }

        /// <summary>
        /// Check whether a string equals to the string given in the argument, whether comparison is to be performed
        /// with case or not is determined by the boolean.
        /// If ignoreCase is true: case will be ignored, comparison is done as if both the arguments
        /// are in lower case.
        /// If ignoreCase is false: Comparison is performed as provided.
        /// </summary>
        /// <param name="input">The string to be scanned</param>
        /// <param name="txt">The substring that is to be checked</param>
        /// <returns>A boolean value indicating whether the input equals the specified substring</returns>
        public static bool IsEqual(string input, string txt)
        {
            if(ignoreCase)
            {
                // Both sides are lowercased and then also compared ignoring case, so the
                // lowercasing does not change the outcome except where culture casing rules
                // differ.
                return txt != null && input != null && input.ToLower().Equals(
                           txt.ToLower(),
                           StringComparison.InvariantCultureIgnoreCase);
            }
            
            return txt != null && input != null && input.Equals(txt);
        }
    }
}
