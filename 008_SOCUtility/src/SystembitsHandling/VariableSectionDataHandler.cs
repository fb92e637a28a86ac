/*
 * Reads system bit and system word usage from the Unity model through SOCUtilityManager and sorts
 * each used address into match, not-match and not-supported row lists for the project family. Both
 * instance dictionaries map a tag name to an inner dictionary of address to occurrence count. The
 * Return methods refresh the SystemBitInstances and SystemWordInstances properties.
 * UpdateMatchAndNotMatchList then walks the bit dictionary it is given and the SystemWordInstances
 * property, range-checks each address, and asks SystemBitsHandler for descriptions and a match
 * status. It appends numerically sorted five-column rows to the caller's lists.
 */
#pragma warning disable S3604

namespace SOCUtility.SystemBitsHandling
{
    #region References

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using SystembitsHandling;
    using UnityDataModelInterfaces;

    #endregion

    /// <summary>
    /// Class consists of methods to get systembits and systemwords, Dictionaries
    /// to hold instances of match, notmatch, not supported bits
    /// </summary>
    public class VariableSectionDataHandler
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableSectionDataHandler" /> class.
        /// </summary>
        public VariableSectionDataHandler()
        {
            // Both dictionaries start empty, so the word pass in UpdateMatchAndNotMatchList finds
            // nothing to process until ReturnSystemwordinformation has replaced
            // SystemWordInstances.
            SystemWordInstances = new Dictionary<string, Dictionary<string, int>>();
            SystemBitInstances = new Dictionary<string, Dictionary<string, int>>();
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Gets the system word instances.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> SystemWordInstances { get; private set; }

        /// <summary>
        /// Gets the system bit instances.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> SystemBitInstances { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to gets all the systembits from the unity.
        /// Add these instances to dictionary.
        /// </summary>
        /// <returns>The Dictionary of systembits.</returns>
        public Dictionary<string, Dictionary<string, int>> Returnsystembitinformation()
        {
            // The null-conditional chain means a missing UnityModel or missing variable data
            // leaves SystemBitInstances null, and a null bit dictionary passed to
            // UpdateMatchAndNotMatchList makes it skip the bit pass.
            var unity = SOCUtilityManager.GetSOCUtility().UnityModel;
            SystemBitInstances = unity?.GetVariableInstancesData()?.SystemBitList;
            return SystemBitInstances;
        }

        /// <summary>
        /// Method to gets all the systemwords from the unity.
        /// Add these instances to dictionary.
        /// </summary>
        /// <returns>The Dictionary of systemwords.</returns>
        public Dictionary<string, Dictionary<string, int>> ReturnSystemwordinformation()
        {
            var unity = SOCUtilityManager.GetSOCUtility().UnityModel;
            // Only the UnityModel is null-checked here, and a null UnityModel sets
            // SystemWordInstances to null.
            SystemWordInstances = unity?.GetVariableInstancesData().SystemWordList;
            return SystemWordInstances;
        }

        /// <summary>
        /// Sorts the system bits and system words into the match, not match and not supported lists.
        /// </summary>
        /// <param name="matchList">The  Match list.</param>
        /// <param name="notMatchList"> Not Match List.</param>
        /// <param name="notSupportedList">Not Supported List.</param>
        /// <param name="systembitInstances">System Bit Instances List.</param>
        /// <param name="systemwordInstances">System Word Instances List.</param>
        public void UpdateMatchAndNotMatchList(List<List<string>> matchList, List<List<string>> notMatchList, List<List<string>> notSupportedList, Dictionary<string, Dictionary<string, int>> systembitInstances, Dictionary<string, Dictionary<string, int>> systemwordInstances)
        {
            // The project family is resolved once and passed to every description and status
            // lookup, so all rows from one call are judged against the same family.
            var family = SOCUtilityManager.GetSOCUtility().UnityModel.GetProjectFamily();
            var systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
            var tempMatchList = new List<List<string>>();
            var tempNotMatchList = new List<List<string>>();
            var tempNotSupportedList = new List<List<string>>();

            if (systembitInstances != null)
            {
                foreach (var variableDetails in systembitInstances)
                {
                    var tagname = variableDetails.Key;
                    // Entries stored under the key "TagNotDefined" get a null tag column in their
                    // rows, and the word pass below does the same.
                    if (string.Equals(tagname, "TagNotDefined"))
                    {
                        tagname = null;
                    }

                    foreach (var variable in variableDetails.Value)
                    {
                        string matchAddress = variable.Key;

                        if (!CheckIsAValidSystemBit(matchAddress))
                        {
                            // An address that fails the range check is skipped, and the remaining
                            // entries are still processed.
                            continue;
                        }

                        string occurances = variable.Value.ToString();
                        string sourcedescription = systemBitHandler.ReturnSourceString(matchAddress, family);
                        string destinationdescription = systemBitHandler.ReturnTargetDescriptionString(matchAddress, family);

                        // The row keeps the address in column 0, which the later numeric sort
                        // relies on.
                        var tempstring = UpdateList(matchAddress, tagname, occurances, sourcedescription, destinationdescription);

                        // The status is fetched and compared by its string form three times. The
                        // row goes to the list whose status matches, and a status other than
                        // Equal, NotEqual or NotSupported adds it to no list.
                        if (systemBitHandler.GetMatchStatus(matchAddress, family).ToString().Equals(MatchStatus.Equal.ToString()))
                        {
                            tempMatchList.Add(tempstring);
                        }

                        if (systemBitHandler.GetMatchStatus(matchAddress, family).ToString().Equals(MatchStatus.NotEqual.ToString()))
                        {
                            tempNotMatchList.Add(tempstring);
                        }


                        if (systemBitHandler.GetMatchStatus(matchAddress, family).ToString().Equals(MatchStatus.NotSupported.ToString()))
                        {
                            tempNotSupportedList.Add(tempstring);
                        }
                    }
                }
            }

            // Rows are ordered by the first run of digits in the address, so "%S9" comes before
            // "%S10" instead of after it as a plain string sort would place it.
            if (tempMatchList.Count > 0)
            {
                tempMatchList = tempMatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                // A null caller list is skipped by the null-conditional, and the rows meant for it
                // are dropped.
                matchList?.AddRange(tempMatchList.ToList());
                // Clearing the temporaries lets the word pass reuse them without appending the bit
                // rows a second time. Each output list therefore ends with sorted bit rows
                // followed by sorted word rows.
                tempMatchList.Clear();
            }

            if (tempNotMatchList.Count > 0)
            {
                tempNotMatchList = tempNotMatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                notMatchList?.AddRange(tempNotMatchList.ToList());
                tempNotMatchList.Clear();
            }

            if (tempNotSupportedList.Count > 0)
            {
                tempNotSupportedList = tempNotSupportedList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                notSupportedList?.AddRange(tempNotSupportedList.ToList());
                tempNotSupportedList.Clear();
            }

            // The word pass iterates the SystemWordInstances property, which holds whatever the
            // last ReturnSystemwordinformation call stored.
            foreach (var variableDetails in SystemWordInstances)
            {
                var tagname = variableDetails.Key;
                if (string.Equals(tagname, "TagNotDefined"))
                {
                    tagname = null;
                }

                foreach (var variable in variableDetails.Value)
                {
                    var matchAddress = variable.Key;
                    string tempmatchAddress = matchAddress;
                    // A word address with a bit suffix, such as "%SW12.3", is reduced to "%SW12"
                    // for the range check, description and status lookups, while tempmatchAddress
                    // keeps the full text for the row.
                    if (Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d+)"))
                    {
                        matchAddress = Regex.Match(matchAddress, @"%SW(\d+)").Value;
                    }

                    if (!CheckIsAValidSystemBit(matchAddress))
                    {
                        // An address that fails the range check is skipped, and the remaining
                        // entries are still processed.
                        continue;
                    }

                    string occurances = variable.Value.ToString();
                    string sourcedescription = systemBitHandler.ReturnSourceString(matchAddress, family);
                    string destinationdescription = systemBitHandler.ReturnTargetDescriptionString(matchAddress, family);

                    // The row shows the original address, so the sort below orders "%SW12.3" by
                    // 12, the same key as "%SW12".
                    var tempstring = UpdateList(tempmatchAddress, tagname, occurances, sourcedescription, destinationdescription);

                    if (systemBitHandler.GetMatchStatus(matchAddress, family).ToString().Equals(MatchStatus.Equal.ToString()))
                    {
                        tempMatchList?.Add(tempstring);
                    }

                    if (systemBitHandler.GetMatchStatus(matchAddress, family).ToString().Equals(MatchStatus.NotEqual.ToString()))
                    {
                        tempNotMatchList?.Add(tempstring);
                    }

                    if (systemBitHandler.GetMatchStatus(matchAddress, family).ToString().Equals(MatchStatus.NotSupported.ToString()))
                    {
                        tempNotSupportedList?.Add(tempstring);
                    }
                }
            }

            if (tempMatchList.Count > 0)
            {
                tempMatchList = tempMatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                matchList?.AddRange(tempMatchList.ToList());
                tempMatchList.Clear();
            }

            if (tempNotMatchList.Count > 0)
            {
                tempNotMatchList = tempNotMatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                notMatchList?.AddRange(tempNotMatchList.ToList());
                tempNotMatchList.Clear();
            }

            if (tempNotSupportedList.Count > 0)
            {
                tempNotSupportedList = tempNotSupportedList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                notSupportedList?.AddRange(tempNotSupportedList.ToList());
                tempNotSupportedList.Clear();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns false only when an address matches one of the two patterns and its first digit
        /// run lies outside that pattern's range. Any address matching neither pattern counts as
        /// valid.
        /// </summary>
        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            const string systemBit = @"%SW(\d+)(\.\d)?$";
            const string systemWord = @"%[S](\d+)$";
            bool validOrNot = true;
            // The number is the first digit run in the address. An address with no digits yields
            // an empty match value, which int.Parse rejects with a FormatException.
            var checkNumber = int.Parse(Regex.Match(matchAddress, @"\d+").Value, CultureInfo.InvariantCulture);
            // The first pattern, case-insensitive and unanchored at the start, accepts "%SW"
            // followed by digits and an optional dot with one digit. For example, "%SW800" gives
            // 800, which is above 763 and fails.
            if (Regex.IsMatch(matchAddress, systemBit, RegexOptions.IgnoreCase))
            {
                if (checkNumber < 0 || checkNumber > 763)
                {
                    validOrNot = false;
                }
            }
            else if (Regex.IsMatch(matchAddress, systemWord, RegexOptions.IgnoreCase))
            {
                // The second pattern accepts "%S" followed only by digits and checks them against
                // 0 to 124, so "%S130" fails and "%S124" passes.
                if (checkNumber < 0 || checkNumber > 124)
                {
                    validOrNot = false;
                }
            }

            return validOrNot;
        }

        /// <summary>
        /// Builds one five-column row in the fixed order address, tag, occurrence count, source
        /// description, target description. The sorts in UpdateMatchAndNotMatchList read column 0.
        /// </summary>
        private static List<string> UpdateList(string systemBit, string tagname, string occurances, string sourcedescription, string destinationdescription)
        {
            var datalist = new List<string>
            {
                systemBit,
                tagname,
                occurances,
                sourcedescription,
                destinationdescription
            };

            return datalist;
        }

        /// <summary>
        /// Gets the address details of the system bit.
        /// </summary>
        /// <param name="systemBit">The system bit.</param>
        /// <returns>Variable address for the given systembit.</returns>
        [ExcludeFromCodeCoverage]
        private static string GetVariableAddressforTag(string systemBit)
        {
            // The empty string is the result whenever no matching key is found or any step throws.
            string variableaddress = string.Empty;

            try
            {
                var unitymodel = SOCUtilityManager.GetSOCUtility().UnityModel;

                // Throwing here lands in the catch below, so a missing model also yields the empty
                // string.
                if (unitymodel == null)
                {
                    throw new ArgumentNullException(nameof(unitymodel));
                }

                var systemBitList = unitymodel.GetVariableInstancesData().SystemBitList;
                var systemWordList = unitymodel.GetVariableInstancesData().SystemWordList;

                // The key is looked up in the word dictionary first, so a key present in both
                // dictionaries is resolved from the word data.
                if (systemWordList.ContainsKey(systemBit))
                {
                    systemWordList.TryGetValue(systemBit, out var values);

                    if (values != null)
                    {
                        // The loop stops after the first inner entry, returning the first address
                        // key in the dictionary's enumeration order among that tag's addresses.
                        foreach (var value1 in values)
                        {
                            variableaddress = value1.Key;
                            break;
                        }
                    }
                }
                else if (systemBitList.ContainsKey(systemBit))
                {
                    systemBitList.TryGetValue(systemBit, out var values);

                    if (values != null)
                    {
                        // The bit branch takes the first address key in the same way as the word
                        // branch above.
                        foreach (var value1 in values)
                        {
                            variableaddress = value1.Key;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            return variableaddress;
        }
        #endregion
    }
}
