/*
 * Looks up a stored hash string for a help file by name. The path is cut to its file name and
 * lowercased, then looked up in a fixed table. A name that is not in the table gives an empty
 * string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace SOCConverterCore.FileHash
{
  [ExcludeFromCodeCoverage]
    class FileHashRepo
    {
        /// <summary>
        /// Keys are lowercase file names only, so they match the lowercased name that GetFileHash
        /// builds.
        /// </summary>
        private static IDictionary<string, string> HaspPairs = new Dictionary<string, string>()
        {
            {"unity m580 application converter - en.chm", "9BCF6B14A5AE9D48747D8B4C766C3EDD736732175BC2721F63613DA14F33EAE6"},
            {"unity m580 application converter - de.chm", "620929A18DDE5E0C2D0DB7813A266296239AB5D2830E99899D137F06242B6959"},
            {"unity m580 application converter - es.chm", "A32844D20A59080473D9DA44DFE41148E323AB128089E02FDB36671A75D8AB9B"},
            {"unity m580 application converter - fr.chm", "600E014BCDF7A578F531A9DA121F59B83C8409972B1A419846635B3C7B40D206"},
            {"unity m580 application converter - it.chm", "620A51234BF1FEECC916EEC5A6222E44A307287786D8ABA2F7D8C677D129CB99"},
            {"unity m580 application converter - zh.chm", "BC75B21D01CDB43B6FD057C361CC5FE463CFF67C9C45B21C6B55BFE103810700"}
        };

        public static string GetFileHash(string filePath)
        {
            // Directories are dropped before lookup, so a path ending in "...\UNITY M580
            // APPLICATION CONVERTER - EN.CHM" becomes the lowercase key for the English entry.
            var fileName = Path.GetFileName(filePath).ToLower();
            string preCalculatedHash;

            // Callers get string.Empty rather than null when no entry matches.
            return HaspPairs.TryGetValue(fileName, out preCalculatedHash) ? preCalculatedHash : string.Empty;
        }
    }
}
