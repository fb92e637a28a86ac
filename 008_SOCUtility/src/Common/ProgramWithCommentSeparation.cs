/*
 * Splits structured text into ordered pieces, marking program text true and each comment,
 * delimiters included, false.
 */
using System.Collections.Generic;

namespace SOCUtility.Common
{
    /// <summary>
    /// A class to extract the program without commented code
    /// </summary>
    public class ProgramWithCommentSeparation
    {
        /// <summary>
        /// Method to separate program and comment
        /// </summary>
        /// <param name="program">program</param>
        /// <returns>Extracted program alone</returns>
        public static List<KeyValuePair<bool, string>> SeparateProgramAndComment(string program)
        {
            var listOfPgmAndCmt = new List<KeyValuePair<bool, string>>();

            var fullPgm = program;

            var index = fullPgm.IndexOf("(*", System.StringComparison.Ordinal);

            while (index != -1)
            {
                if (index != 0)
                {
                    listOfPgmAndCmt.Add(new KeyValuePair<bool, string>(true, fullPgm.Substring(0, index)));
                    fullPgm = fullPgm.Remove(0, index);
                }

                // The first closing marker ends the comment, so nesting is not tracked. For
                // "a(*b*)c" the pieces are (true,"a"), (false,"(*b*)") and (true,"c").
                index = fullPgm.IndexOf("*)", System.StringComparison.Ordinal);
                listOfPgmAndCmt.Add(new KeyValuePair<bool, string>(false, fullPgm.Substring(0, index + 2)));
                fullPgm = fullPgm.Remove(0, index + 2);

                index = fullPgm.IndexOf("(*", System.StringComparison.Ordinal);
            }

            // The remaining text is always added, even when empty; a leading comment adds no empty
            // program piece.
            listOfPgmAndCmt.Add(new KeyValuePair<bool, string>(true, fullPgm));

            return listOfPgmAndCmt;
        }
    }
}
