/*
 * Counts how often each screen's objects reference PLC system bits and system words, either
 * directly through a %S or %SW address or through a variable mapped to one, and sorts those
 * references into match, non-match and not-supported tables. UpdateOperatorScreenData finds the
 * first IOScreen element of the loaded document. FetchSystemBitInformation then walks its screens,
 * pages and objects and passes each object name to UpdateOperatorScreenSystemBitList, which
 * validates the reference and counts it. After each screen, UpdateMatchNotMatchList builds rows
 * through UpdateList and SystemBitsHandler, and UpdateAnalysisData copies that screen's lists into
 * the public dictionaries. The counts and per-screen lists are shared instance state, so they are
 * cleared before the next screen is processed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityDataModelInterfaces;

namespace SOCUtility.SystemBitsHandling
{
    using SOCUtility.SystembitsHandling;
    /// <summary>
    /// Handler to track system bit operator screen
    /// </summary>
    internal class OperatorScreenSystemBitsHandling
    {
        /// <summary>
        /// Per-screen count of system bit references, keyed by the object name as counted: the
        /// variable name, or the upper-cased %S address. It is emptied after each screen.
        /// </summary>
        private Dictionary<string, int> _systemBitOccuranceList;
        /// <summary>
        /// Same as the bit counts, but for system word references, including single bits of a word
        /// such as %SW50.3.
        /// </summary>
        private Dictionary<string, int> _systemWordOccuranceList;

        /// <summary>
        /// Rows for the screen being processed, with bit rows first and word rows after them. Each
        /// row holds address, count, variable name, source description and target description.
        /// These lists are emptied once the screen is stored.
        /// </summary>
        private List<List<string>> _matchList;
        private List<List<string>> _nonMatchList;
        private List<List<string>> _notSupportedList;

        /// <summary>
        /// Staging lists that UpdateList fills for one kind at a time (bits, then words). This lets
        /// that kind be sorted by address number before it is appended to the screen lists. They
        /// are empty between uses.
        /// </summary>
        private List<List<string>> _localmatchList;
        private List<List<string>> _localnonmatchList;
        private List<List<string>> _localnotSupportedList;

        /// <summary>
        /// Dictionary of operator screen and associate matchlist
        /// </summary>
        public Dictionary<string, List<List<string>>> OperatorScreenMatchList;

        /// <summary>
        /// Dictionary of operator screen and associate nonmatchlist
        /// </summary>
        public Dictionary<string, List<List<string>>> OperatorScreenNonMatchList;

        /// <summary>
        ///  Dictionary of operator screen and associate NotSupportedlist
        /// </summary>
        public Dictionary<string, List<List<string>>> OperatorScreenNotSupportedList;

        /// <summary>
        /// Constructor
        /// </summary>
        public OperatorScreenSystemBitsHandling()
        {
            _systemBitOccuranceList = new Dictionary<string, int>();
            _systemWordOccuranceList = new Dictionary<string, int>();

            _matchList = new List<List<string>>();
            _nonMatchList = new List<List<string>>();

            _localmatchList = new List<List<string>>();
            _localnonmatchList = new List<List<string>>();

            // Entries are only ever added, keyed by screen name, and are never removed. A screen
            // with no rows in a category gets no key in that dictionary.
            OperatorScreenMatchList = new Dictionary<string, List<List<string>>>();
            OperatorScreenNonMatchList = new Dictionary<string, List<List<string>>>();
            OperatorScreenNotSupportedList = new Dictionary<string, List<List<string>>>();
            _notSupportedList = new List<List<string>>();
            _localnotSupportedList = new List<List<string>>();
        }

        public void UpdateOperatorScreenData()
        {
            try
            {
                // The null-conditional on UnityDoc turns a missing document into null, which
                // GetOperatorScreenElement passes on and FetchSystemBitInformation skips. Any
                // exception is logged, not rethrown.
                XmlNodeList operatorScreenElement = SOCUtilityManager.GetSOCUtility().UnityModel.UnityDoc?.GetElementsByTagName("IOScreen");
                XmlNode operatorScreen = GetOperatorScreenElement(operatorScreenElement);
                FetchSystemBitInformation(operatorScreen);
            }
            catch (Exception msg)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateOperatorScreenData", msg);
            }
        }

        private void FetchSystemBitInformation(XmlNode operatorScreen)
        {
            try
            {
                string operatorScreenName = string.Empty;

                // Children of the IOScreen element are treated as screens, their children as
                // pages, and the pages' children as objects. Only an object's name attribute is
                // read.
                XmlNodeList operatorScreenPages = operatorScreen?.ChildNodes;

                if (operatorScreenPages != null)
                {
                    foreach (XmlNode childNode in operatorScreenPages)
                    {
                        // The screen name becomes the key of this screen's entries in the public
                        // dictionaries.
                        operatorScreenName = childNode?.Attributes?["name"].Value;

                        XmlNodeList pages = childNode?.ChildNodes;
                        if (pages != null)
                        {
                            foreach (var page in pages)
                            {
                                XmlNodeList objects = ((XmlNode)page)?.ChildNodes;
                                if (objects != null)
                                {
                                    foreach (var obj in objects)
                                    {
                                        string operatorScreenObjectName = ((XmlNode)obj)?.Attributes?["name"]?.Value;
                                        if (operatorScreenObjectName != null)
                                        {
                                            UpdateOperatorScreenSystemBitList(operatorScreenObjectName);
                                        }
                                    }
                                }
                            }
                        }

                        // Classifying, storing and clearing once per screen keeps one screen's
                        // counts out of the next screen's rows. Without the Clear calls below,
                        // rows would pile up across screens.
                        UpdateMatchNotMatchList();
                        UpdateAnalysisData(operatorScreenName);

                        _systemBitOccuranceList.Clear();
                        _systemWordOccuranceList.Clear();

                        _matchList.Clear();
                        _nonMatchList.Clear();
                        _notSupportedList.Clear();
                    }
                }
            }
            catch (Exception error)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "FetchSystemBitInformation", error);
            }
        }

        private void UpdateAnalysisData(string operatorScreenName)
        {
            try
            {
                if (_matchList != null && _matchList.Count > 0)
                {
                    // The outer list is copied because _matchList is cleared right after this
                    // method returns. The row lists inside are shared with the copy, not
                    // duplicated.
                    List<List<string>> copyList = new List<List<string>>(_matchList);
                    // A screen name that is already present makes Add throw. The exception is
                    // logged, and any later categories for that name are not stored.
                    OperatorScreenMatchList?.Add(operatorScreenName, copyList);
                }

                if (_nonMatchList != null && _nonMatchList.Count > 0)
                {
                    List<List<string>> copyList = new List<List<string>>(_nonMatchList);
                    OperatorScreenNonMatchList?.Add(operatorScreenName, copyList);
                }

                if (_notSupportedList != null && _notSupportedList.Count > 0)
                {
                    List<List<string>> copyList = new List<List<string>>(_notSupportedList);
                    OperatorScreenNotSupportedList?.Add(operatorScreenName, copyList);
                }
            }
            catch (Exception msg) 
            { 
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateAnalysisData", msg);
            }
        }


        private void UpdateMatchNotMatchList()
        {
            try
            {
                var project =  SOCUtilityManager.GetSOCUtility().UnityModel.GetProjectFamily();
                string sourceDescription = string.Empty;
                string destinationDescription = string.Empty;

                // Bits are classified and sorted before words, so each screen list holds sorted
                // bit rows followed by sorted word rows.
                foreach (KeyValuePair<string, int> instance in _systemBitOccuranceList)
                {
                    UpdateList(instance.Key, instance.Value.ToString());
                }

                if (_localmatchList.Count > 0)
                {
                    // The sort key is the first run of digits in the row's address, so "%S12"
                    // gives 12 and "%SW50.3" gives 50. OrderBy is stable, so rows with equal
                    // numbers keep their insertion order. A row with no digits makes int.Parse
                    // throw, which ends this method after logging.
                    _localmatchList = _localmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                    _matchList.AddRange(_localmatchList.ToList());
                    // Clearing the staging list here lets the word pass below reuse it.
                    _localmatchList.Clear();
                }

                if (_localnonmatchList.Count > 0)
                {
                    _localnonmatchList = _localnonmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                    _nonMatchList.AddRange(_localnonmatchList.ToList());
                    _localnonmatchList.Clear();
                }

                if (_localnotSupportedList.Count > 0)
                {
                    _localnotSupportedList = _localnotSupportedList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                    _notSupportedList.AddRange(_localnotSupportedList.ToList());
                    _localnotSupportedList.Clear();
                }

                foreach (KeyValuePair<string, int> instance in _systemWordOccuranceList)
                {
                    UpdateList(instance.Key, instance.Value.ToString());
                }

                if (_localmatchList.Count > 0)
                {
                    _localmatchList = _localmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                    _matchList.AddRange(_localmatchList.ToList());
                    _localmatchList.Clear();
                }

                if (_localnonmatchList.Count > 0)
                {
                    _localnonmatchList = _localnonmatchList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                    _nonMatchList.AddRange(_localnonmatchList.ToList());
                    _localnonmatchList.Clear();
                }

                if (_localnotSupportedList.Count > 0)
                {
                    _localnotSupportedList = _localnotSupportedList.OrderBy(o => int.Parse(Regex.Match(o[0], @"\d+").Value, CultureInfo.InvariantCulture)).ToList();
                    _notSupportedList.AddRange(_localnotSupportedList.ToList());
                    _localnotSupportedList.Clear();
                }
            }
            catch (Exception msg)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateMatchNotMatchList", msg);
            }
        }

        private void UpdateList(string tagname, string occurance)
        {
            string variableAddress = string.Empty;
            try
            {
                IUnityModel socModel = SOCUtilityManager.GetSOCUtility().UnityModel;
                string objectname = tagname;
                string objectnoOfOccurances = occurance;
                string sourceObj = tagname;
                string sourceDescription = string.Empty;
                string destinationDescription = string.Empty;
                // When the name is itself a %S or %SW address there is no variable name, so the
                // third column is left empty. Otherwise that column holds the variable name.
                if(tagname.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase))
                {
                    sourceObj = string.Empty;
                }

                SystemBitsHandler systemBitsHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                var unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;
                string project = socModel.GetProjectFamily();

                variableAddress = objectname;
                // Variable names are resolved to their address again, in the same way as during
                // counting.
                if (!objectname.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                {
                    variableAddress = GetVariableAddressforTag(objectname);
                }

                // The row keeps the full address, including any bit suffix.
                var sbit = variableAddress;

                // For a bit of a word, descriptions and status are looked up for the whole word;
                // for example "%SW50.3" is looked up as "%SW50".
                if (Regex.IsMatch(variableAddress, @"%SW(\d+)(\.\d+)"))
                {
                    variableAddress = Regex.Match(variableAddress, @"%SW(\d+)").Value;
                }

                sourceDescription = systemBitsHandler.ReturnSourceString(variableAddress, project);
                destinationDescription = systemBitsHandler.ReturnTargetDescriptionString(variableAddress, project);
                List<string> resultList = CreateRow(sbit, objectnoOfOccurances, sourceObj, sourceDescription, destinationDescription); 

                // The row goes to the list that matches the returned status. A status other than
                // these three leaves the row out of every list.
                if (systemBitsHandler.GetMatchStatus(variableAddress, project).ToString().Equals(MatchStatus.Equal.ToString()))
                {
                    _localmatchList.Add(resultList);
                }

                if (systemBitsHandler.GetMatchStatus(variableAddress, project).ToString().Equals(MatchStatus.NotEqual.ToString()))
                {
                    _localnonmatchList.Add(resultList);
                }

                if (systemBitsHandler.GetMatchStatus(variableAddress, project).ToString().Equals(MatchStatus.NotSupported.ToString()))
                {
                    _localnotSupportedList.Add(resultList);
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("", "UpdateList", exception);
            }
        }

        /// <summary>
        /// Column 0 is the sort key used by UpdateMatchNotMatchList, and the column order is the
        /// order the stored rows keep.
        /// </summary>
        private List<string> CreateRow(string objects, string occurances, string tagName, string sourcedescription, string destinationdescription)
        {
            return new List<string> {objects, occurances, tagName, sourcedescription, destinationdescription };
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static string GetVariableAddressforTag(string objects)
        {
            string address = string.Empty;
            var socModel = SOCUtilityManager.GetSOCUtility().UnityModel;
            // Both maps go from variable name to its addresses. The word map is checked first, so
            // a name found in both maps resolves to a word.
            Dictionary<string, Dictionary<string, int>> sysBitVarlist = socModel.GetVariableInstancesData().SystemBitList;
            Dictionary<string, Dictionary<string, int>> sysWordVarlist = socModel.GetVariableInstancesData().SystemWordList;
            if (sysWordVarlist.ContainsKey(objects))
            {
                sysWordVarlist.TryGetValue(objects, out var configInstance);
                if (configInstance != null)
                {
                    // Only the first address enumerated from the inner dictionary is used.
                    foreach (var instance in configInstance)
                    {
                        address = instance.Key;
                        break;
                    }
                }
            }
            else if (sysBitVarlist.ContainsKey(objects))
            {
                sysBitVarlist.TryGetValue(objects, out var configInstance);
                if (configInstance != null)
                {
                    foreach (var instance in configInstance)
                    {
                        address = instance.Key;
                        break;
                    }
                }
            }
            // The result is empty when the name is in neither map; callers then treat the object
            // as neither a system bit nor a system word.
            return address;
        }
        private void UpdateOperatorScreenSystemBitList(string operatorObjectName)
        {
            var tagName = operatorObjectName;
            try
            {
                // Variable names are replaced by their address for validation and pattern
                // matching, but counting uses tagName. Two variables on the same address are
                // therefore counted separately.
                if (!operatorObjectName.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase))
                {
                    operatorObjectName = GetVariableAddressforTag(tagName);
                }
                else
                {
                    // Upper-casing makes "%s12" and "%S12" share one count key.
                    tagName = tagName.ToUpper();
                }

                // An empty address skips validation and matches neither pattern below, so the
                // object is ignored.
                if (operatorObjectName != string.Empty)
                {
                    if (!CheckIsAValidSystemBit(operatorObjectName))
                    {
                        return;
                    }
                }

                // The word pattern allows one optional digit after a dot. The bit pattern needs
                // only digits after %S, so a word such as %SW5 never counts as a bit.
                bool isXMLSystemWord = Regex.IsMatch(operatorObjectName, @"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase);
                bool isXMLSystemBit = Regex.IsMatch(operatorObjectName, @"%[S](\d+)$", RegexOptions.IgnoreCase);

                if (isXMLSystemWord)
                {
                    UpdateSystemWordList(tagName);
                }

                if (isXMLSystemBit)
                {
                    UpdateSystemBitList(tagName);
                }
            }
            catch (Exception error)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateOperatorScreenSystemBitList", error);
            }
        }

        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            bool isValid = true;
            // The number checked is the first digit run; for example "%SW50.3" gives 50. An
            // address with no digits throws, and the caller logs the exception and skips the
            // object.
            int currentSystemBit = int.Parse(Regex.Match(matchAddress, @"\d+").Value, CultureInfo.InvariantCulture);
            bool isXMLSystemWord = Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase);
            bool isXMLSystemBit = Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase);
            if (isXMLSystemWord)
            {
                // Words are valid from 0 to 763, except 110 to 115. For example, %SW112 is
                // rejected and %SW116 is kept.
                if (currentSystemBit < 0 || currentSystemBit > 763)
                {
                    isValid = false;
                }
                else if (currentSystemBit > 109 && currentSystemBit < 116)
                {
                    isValid = false;
                }
            }
            else if (isXMLSystemBit)
            {
                // Bits are valid from 0 to 124, so %S130 is rejected.
                if (currentSystemBit < 0 || currentSystemBit > 124)
                {
                    isValid = false;
                }
            }

            // An address matching neither pattern is reported valid; the caller's own patterns
            // then drop it.
            return isValid;
        }

        private void UpdateSystemBitList(string operatorObjectName)
        {
            try
            {
                // An empty name is ignored and never becomes a key.
                if (operatorObjectName == string.Empty)
                {
                    return;
                }

                // The first occurrence stores 1, and each later occurrence adds 1.
                if (_systemBitOccuranceList.ContainsKey(operatorObjectName))
                {
                    _systemBitOccuranceList[operatorObjectName] = _systemBitOccuranceList[operatorObjectName] + 1;
                }
                else
                {
                    _systemBitOccuranceList.Add(operatorObjectName, 1);
                }
            }
            catch (Exception error)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateSystemBitList", error);
            }
        }

        private void UpdateSystemWordList(string operatorObjectName)
        {
            try
            {
                // An empty name is ignored, as in the bit counter.
                if (operatorObjectName == string.Empty)
                {
                    return;
                }

                // The first occurrence stores 1, and each later occurrence adds 1.
                if (_systemWordOccuranceList.ContainsKey(operatorObjectName))
                {
                    _systemWordOccuranceList[operatorObjectName] = _systemWordOccuranceList[operatorObjectName] + 1;
                }
                else
                {
                    _systemWordOccuranceList.Add(operatorObjectName, 1);
                }
            }
            catch (Exception error)
            {
                LogManager.WriteErrorLog("OperatorScreenSystemBitsHandling", "UpdateSystemWordList", error);
            }
        }

        private XmlNode GetOperatorScreenElement(XmlNodeList operatorScreenElement)
        {
            XmlNode operatorScreen = null;
            if (operatorScreenElement != null)
            {
                // Only the first IOScreen element in document order is used. A null or empty list
                // gives null.
                foreach (var element in operatorScreenElement)
                {
                    operatorScreen = (XmlNode)element;
                    break;
                }
            }

            return operatorScreen;
        }
    }
}
