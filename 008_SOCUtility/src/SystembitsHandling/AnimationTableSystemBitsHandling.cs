/*
 * Scans every animationTable element of the loaded project XML and reports which system bits (%S)
 * and system words (%SW) its entries use, sorted into match, non-match and not-supported rows for
 * each table. For each table, child entries are resolved from tag name to address, filtered by
 * address range and counted into two occurrence dictionaries. The counts then become five-column
 * rows whose status and descriptions come from the shared SystemBitsHandler for the project
 * family. Rows are staged, sorted numerically, appended bits first and then words, and copied into
 * the public per-table dictionaries. All per-table state is then cleared before the next table.
 */
using System.Xml;
using System.Linq;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using SOCUtility.SystembitsHandling;

namespace SOCUtility.SystemBitsHandling
{
    public class AnimationTableSystemBitsHandling
    {
        /// <summary>
        /// Occurrence count per system-bit entry of the current table, keyed by the uppercased %S
        /// address or by the tag name when the entry names a variable.
        /// </summary>
        private Dictionary<string, int> _systemBitOccuranceList;
        /// <summary>
        /// Same as the bit counts, for system-word entries.
        /// </summary>
        private Dictionary<string, int> _systemWordOccuranceList;
        /// <summary>
        /// Rows for the table being processed, filled by UpdateMatchNotMatchList and cleared by
        /// FetchSystemBitInformation after they are copied out.
        /// </summary>
        private List<List<string>> _matchList;
        private List<List<string>> _nonMatchList;
        private List<List<string>> _notSupportedList;
        /// <summary>
        /// Staging lists for one group (bits, then words), so each group is sorted on its own
        /// before being appended; emptied after each group.
        /// </summary>
        private List<List<string>> _localmatchList;
        private List<List<string>> _localnonmatchList;
        private List<List<string>> _localnotSupportedList;
        /// <summary>
        /// Results for all processed tables, keyed by animation table name; each value is a copy of
        /// that table's rows, and a table gets no key in a category that has no rows.
        /// </summary>
        public Dictionary<string, List<List<string>>> AnimationTableMatchList;
        public Dictionary<string, List<List<string>>> AnimationTableNonMatchList;
        public Dictionary<string, List<List<string>>> AnimationTableNotSupportedList;
        public AnimationTableSystemBitsHandling()
        {
            _localmatchList = new List<List<string>>();
            _localnonmatchList = new List<List<string>>();
            _localnotSupportedList = new List<List<string>>();
            _systemBitOccuranceList = new Dictionary<string, int>();
            _systemWordOccuranceList = new Dictionary<string, int>();
            _matchList = new List<List<string>>();
            _nonMatchList = new List<List<string>>();
            _notSupportedList = new List<List<string>>();
            AnimationTableMatchList = new Dictionary<string, List<List<string>>>();
            AnimationTableNonMatchList = new Dictionary<string, List<List<string>>>();
            AnimationTableNotSupportedList = new Dictionary<string, List<List<string>>>();
        }

        /// <summary>
        /// Processes tables in document order; exceptions inside one table are caught in
        /// FetchSystemBitInformation, so they do not stop the loop.
        /// </summary>
        public void AnimationTableSystemBitsHandlingInitialize()
        {
            try
            {
                // With no document loaded, the null-conditional yields null and the loop is
                // skipped.
                XmlNodeList animTableNodes = SOCUtilityManager.GetSOCUtility().UnityModel.UnityDoc?.GetElementsByTagName("animationTable");
                if (animTableNodes != null)
                {
                    foreach (XmlNode animNode in animTableNodes)
                    {
                        FetchSystemBitInformation(animNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableSystemBitsHandling", "AnimationTableSystemBitsHandlingInitialize", ex);
            }
        }

        /// <summary>
        /// Turns the occurrence counts into rows. Bits are built and flushed before words, so each
        /// category list holds all bit rows followed by all word rows, each group sorted by the
        /// first number in its address column. Example: bit rows %S21 and %S3 plus word rows %SW10
        /// and %SW2 give %S3, %S21, %SW2, %SW10. The sort is numeric, so %S3 comes before %S21,
        /// unlike a string sort.
        /// </summary>
        private void UpdateMatchNotMatchList()
        {
            try
            {
                foreach (KeyValuePair<string, int> systembitEntry in _systemBitOccuranceList)
                {
                    UpdateList(systembitEntry.Key, systembitEntry.Value.ToString());
                }
                if (_localmatchList.Count > 0)
                {
                    // OrderBy is stable, so rows sharing a number (%SW10.1 and %SW10.2 both give
                    // 10) keep dictionary order; clearing afterwards lets the word pass start
                    // empty.
                    _localmatchList = _localmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    _matchList.AddRange(_localmatchList.ToList());
                    _localmatchList.Clear();
                }
                if (_localnonmatchList.Count > 0)
                {
                    _localnonmatchList = _localnonmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    _nonMatchList.AddRange(_localnonmatchList.ToList());
                    _localnonmatchList.Clear();
                }
                if (_localnotSupportedList.Count > 0)
                {
                    _localnotSupportedList = _localnotSupportedList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    _notSupportedList.AddRange(_localnotSupportedList.ToList());
                    _localnotSupportedList.Clear();
                }
                // Same staging as above, reusing the emptied local lists for system words.
                foreach (KeyValuePair<string, int> systemwordEntry in _systemWordOccuranceList)
                {
                    UpdateList(systemwordEntry.Key, systemwordEntry.Value.ToString());
                }
                if (_localmatchList.Count > 0)
                {
                    _localmatchList = _localmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    _matchList.AddRange(_localmatchList.ToList());
                    _localmatchList.Clear();
                }
                if (_localnonmatchList.Count > 0)
                {
                    _localnonmatchList = _localnonmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    _nonMatchList.AddRange(_localnonmatchList.ToList());
                    _localnonmatchList.Clear();
                }
                if (_localnotSupportedList.Count > 0)
                {
                    _localnotSupportedList = _localnotSupportedList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    _notSupportedList.AddRange(_localnotSupportedList.ToList());
                    _localnotSupportedList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateMatchNotMatchList", ex);
            }
        }
        /// <summary>
        /// Builds one row for an occurrence entry and files it by match status. Keys that are
        /// direct %S addresses get an empty tag column, and tag names are resolved to their address
        /// first. The full address, including any bit suffix, goes into the row, but descriptions
        /// and status are looked up on the word alone, so %SW10.3 is looked up as %SW10.
        /// </summary>
        private void UpdateList(string tagname, string occurance)
        {
            try
            {
                UnityDataModelInterfaces.IUnityModel unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;
                string matchAddress = tagname;
                string occurances = occurance;
                string tagName = tagname;
                if (tagname.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase))
                {
                    tagName = string.Empty;
                }
                SOCUtility.SystembitsHandling.SystemBitsHandler systemBitsHandler = SOCUtility.SystembitsHandling.SystemBitsHandler.GetInstanceOfSystemBitHandler();
                string projectFamily = unityModel.GetProjectFamily();
                if (!matchAddress.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                {
                    matchAddress = GetVariableAddressforTag(matchAddress);
                }
                string compareMatchAddress = matchAddress;
                // This test is case-sensitive and needs at least one digit after the dot;
                // addresses that fail it are looked up unchanged.
                if (Regex.IsMatch(matchAddress, $@"%SW(\d+)(\.\d+)"))
                {
                    matchAddress = Regex.Match(matchAddress, @"%SW(\d+)").Value;
                }
                string matchAddrSourceDesc = systemBitsHandler.ReturnSourceString(matchAddress, projectFamily);
                string matchAddrTargetDesc = systemBitsHandler.ReturnTargetDescriptionString(matchAddress, projectFamily);
                
                List<string> updateList = UpdateList(compareMatchAddress, occurances, tagName, matchAddrSourceDesc, matchAddrTargetDesc);
                
                // Status is requested separately for each test and compared by enum name; a status
                // other than these three files the row nowhere.
                if (systemBitsHandler.GetMatchStatus(matchAddress, projectFamily).ToString().Equals(MatchStatus.Equal.ToString()))
                {
                    _localmatchList.Add(updateList);
                }
                if (systemBitsHandler.GetMatchStatus(matchAddress, projectFamily).ToString().Equals(MatchStatus.NotEqual.ToString()))
                {
                    _localnonmatchList.Add(updateList);
                }
                if (systemBitsHandler.GetMatchStatus(matchAddress, projectFamily).ToString().Equals(MatchStatus.NotSupported.ToString()))
                {
                    _localnotSupportedList.Add(updateList);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableHandler", "UpdateList", ex);
            }
        }
        /// <summary>
        /// Range filter applied before counting. The number tested is the first digit run, so
        /// %SW50.3 gives 50. Words are rejected above 763 or from 110 to 115 (%SW112 fails), and
        /// bits above 124 (%S130 fails). Anything matching neither pattern is allowed here but then
        /// matches neither classification pattern in UpdateAnimationTableBitList, so it is not
        /// counted. An address with no digits makes int.Parse throw; the caller's catch logs it and
        /// the entry is not counted.
        /// </summary>
        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            bool isAllowed = true;
            int bitValue = int.Parse(Regex.Match(matchAddress, @"\d+").Value, System.Globalization.CultureInfo.InvariantCulture);
           
            // Only one digit may follow the dot, so %SW5.12 matches neither branch.
            if (Regex.IsMatch(matchAddress, $@"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase))
            {
                if (bitValue < 0 || bitValue > 763 || (bitValue > 109 && bitValue < 116))
                {
                    isAllowed = false;
                }
            }
            else if (Regex.IsMatch(matchAddress, $@"%[S](\d+)$", RegexOptions.IgnoreCase))
            {
                if (bitValue < 0 || bitValue > 124)
                {
                    isAllowed = false;
                }
            }

            return isAllowed;
        }
        /// <summary>
        /// Row layout shared by all result lists: address, occurrence count, tag name, source
        /// description, target description; index 0 is the sort key in UpdateMatchNotMatchList.
        /// </summary>
        private List<string> UpdateList(string objects, string occurances, string tagName, string sourcedescription, string destinationdescription)
        {
            var rightMatches = new List<string>
                {
                    objects,
                    occurances,
                    tagName,
                    sourcedescription,
                    destinationdescription
                };
            return rightMatches;
        }

        /// <summary>
        /// Resolves a variable name to its system address, checking the word table first and the
        /// bit table only if the name is not a word. The first key of the inner dictionary, in
        /// enumeration order, is returned. An unknown name yields an empty string.
        /// </summary>
        private static string GetVariableAddressforTag(string objects)
        {
            string address = string.Empty;
 
            UnityDataModelInterfaces.IUnityModel model = SOCUtilityManager.GetSOCUtility().UnityModel;
            var tagInfoData = model.GetVariableInstancesData();
            Dictionary<string, Dictionary<string, int>> systemBitList = tagInfoData.SystemBitList;
            Dictionary<string, Dictionary<string, int>> systemWordList = tagInfoData.SystemWordList;
            if (systemWordList.ContainsKey(objects))
            {
                systemWordList.TryGetValue(objects, out Dictionary<string, int> varWord);
                if (varWord != null)
                {
                    foreach (KeyValuePair<string, int> word in varWord)
                    {
                        address = word.Key;
                        break;
                    }
                }
            }
            else if (systemBitList.ContainsKey(objects))
            {
                systemBitList.TryGetValue(objects, out Dictionary<string, int> varWord);
                if (varWord != null)
                {
                    foreach (KeyValuePair<string, int> word in varWord)
                    {
                        address = word.Key;
                        break;
                    }
                }
            }
            return address;
        }

        /// <summary>
        /// Tables without a name attribute or without children are skipped. Each named child is
        /// counted, then rows are built and copied out. The per-table collections are cleared so
        /// counts do not carry into the next table.
        /// </summary>
        private void FetchSystemBitInformation(XmlNode animationTable)
        {
            try
            {
                if (animationTable?.Attributes?["name"] != null && animationTable.HasChildNodes)
                {
                    string animnName = animationTable.Attributes["name"]?.Value;
                    {
                        foreach (var animationTableElement in animationTable.ChildNodes)
                        {
                            // Children that are not elements or that lack a name attribute give
                            // null and are ignored.
                            string elementName = (animationTableElement as XmlNode)?.Attributes?["name"]?.Value;
                            if (elementName != null)
                            {
                                UpdateAnimationTableBitList(elementName);
                            }
                        }

                        // Order matters: rows must exist before they are copied, and clearing must
                        // come after the copy.
                        UpdateMatchNotMatchList();
                        UpdateAnalysisDataForAnimationTableElement(animnName);
                        _matchList.Clear();
                        _nonMatchList.Clear();
                        _notSupportedList.Clear();
                        _systemBitOccuranceList.Clear();
                        _systemWordOccuranceList.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableHandler", "FetchSystemBitInformation", ex);
            }

        }
        /// <summary>
        /// Copies each non-empty category into the public dictionaries under the table name. Only
        /// the outer list is new, so later clearing of the working lists leaves the stored rows
        /// intact. Dictionary.Add throws on a repeated table name; the exception is logged and
        /// later categories for that table are not stored.
        /// </summary>
        private void UpdateAnalysisDataForAnimationTableElement(string animationTableName)
        {
            try
            {
                if (_matchList != null && _matchList.Count > 0)
                {
                    List<List<string>> tempMatchList = new List<List<string>>(_matchList);
                    AnimationTableMatchList?.Add(animationTableName, tempMatchList);
                }

                if (_nonMatchList != null && _nonMatchList.Count > 0)
                {
                    List<List<string>> tempNonMatchList = new List<List<string>>(_nonMatchList);
                    AnimationTableNonMatchList?.Add(animationTableName, tempNonMatchList);
                }

                if (_notSupportedList != null && _notSupportedList.Count > 0)
                {
                    List<List<string>> tempNotSupportedList = new List<List<string>>(_notSupportedList);
                    AnimationTableNotSupportedList?.Add(animationTableName, tempNotSupportedList);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableHandler", "UpdateAnalysisData", ex);
            }
        }
        /// <summary>
        /// Counts one table entry. A tag name is resolved to an address for validation and
        /// classification, but it is counted under the tag name. A direct address is counted in
        /// upper case, so %s5 and %S5 share one key. Example: tag Pump resolving to %SW12.1 passes
        /// the range check and the word pattern, and the word count for Pump goes up.
        /// </summary>
        private void UpdateAnimationTableBitList(string elementName)
        {
            string matchAddress = elementName;
            try
            {
                if (elementName != null && !elementName.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase))
                {
                    elementName = GetVariableAddressforTag(matchAddress);
                }
                else
                {
                    matchAddress = matchAddress?.ToUpper();
                }

                // An empty resolved address skips the range check and then matches neither
                // pattern, so the entry is dropped.
                if (elementName != string.Empty && elementName != null && !CheckIsAValidSystemBit(elementName.ToUpper()))
                {
                    return;
                }

                // A word address can never match the bit pattern, because W sits between S and the
                // digits, so each entry lands in at most one group.
                bool isSystemWord = elementName != null && Regex.IsMatch(elementName, $@"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase);
                bool isSystemBit = elementName != null && Regex.IsMatch(elementName, $@"%[S](\d+)$", RegexOptions.IgnoreCase);
                
                if (isSystemWord)
                {
                    UpdateSystemWordList(matchAddress);
                }

                if (isSystemBit)
                {
                    UpdateSystemBitList(matchAddress);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableHandler", "UpdateAnimationTableBitList", ex);
            }
        }
        /// <summary>
        /// Starts new keys at 1 and increments existing ones; null is ignored.
        /// </summary>
        private void UpdateSystemBitList(string elementName)
        {
            try
            {
                if (elementName == null)
                {
                    return;
                }

                if (_systemBitOccuranceList.ContainsKey(elementName))
                {
                    _systemBitOccuranceList[elementName]++;
                }
                else
                {
                    _systemBitOccuranceList.Add(elementName, 1);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableHandler", "UpdateSystemBitList", ex);
            }
        }
        /// <summary>
        /// Same counting as UpdateSystemBitList, for system words.
        /// </summary>
        private void UpdateSystemWordList(string elementName)
        {
            try
            {
                if (elementName == null)
                {
                    return;
                }

                if (_systemWordOccuranceList.ContainsKey(elementName))
                {
                    _systemWordOccuranceList[elementName]++;
                }
                else
                {
                    _systemWordOccuranceList.Add(elementName, 1);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("AnimationTableHandler", "UpdateSystemWordList", ex);
            }
        }
    }
}
