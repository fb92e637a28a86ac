/*
 * Loads a system bit and system word comparison table from an Excel workbook and answers lookups
 * about it. A single shared instance builds four lists at type initialization: bits and words for
 * the Premium family, and bits and words for the Quantum family. All four come from the same two
 * worksheets, read through different column offsets by UpdateList. The public methods take an
 * address such as %S12 or %SW12 and a family name. They pick one list by family and by the W after
 * %S, then match the address's first digit run against each row's code. From the matched row they
 * return the source text, the target text or the match status. GenerateAdress instead asks the
 * Unity model for the instances recorded for an address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using OfficeOpenXml;
using UnityDataModelInterfaces;

namespace SOCUtility.SystembitsHandling
{
    /// <summary>
    /// Reads the comparison workbook once and serves lookups from the in-memory lists; the lists
    /// are never changed after construction.
    /// </summary>
    public class SystemBitsHandler
    {
        #region Variables Declaration.

        /// <summary>
        /// Created during static initialization, so the workbook is read when the type is first
        /// touched; an exception thrown by Initialize then surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly SystemBitsHandler InstanceOfSystemBitsHandler = new SystemBitsHandler();
        /// <summary>
        /// Rows of worksheet 0 read with the Premium column offsets; each entry holds the code from
        /// the first used column, the source and target names and descriptions, and a MatchStatus.
        /// </summary>
        private readonly List<SystemBitsDefinition> _premiumConversionSystemBits;
        private readonly List<SystemBitsDefinition> _quantumConversionSystemBits;
        /// <summary>
        /// Rows of worksheet 1, the words sheet, read with the same Premium offsets as the bits
        /// list.
        /// </summary>
        private readonly List<SystemBitsDefinition> _premiumConversionSystemWords;
        private readonly List<SystemBitsDefinition> _quantumConversionSystemWords;
        #endregion

        #region Setting Up Excelsheet

        /// <summary>
        /// Every caller shares this one instance and therefore the same loaded lists.
        /// </summary>
        public static SystemBitsHandler GetInstanceOfSystemBitHandler()
        {
            return InstanceOfSystemBitsHandler;
        }

        /// <summary>
        /// This class constructor invokes the initializer to initialize the component.
        /// </summary>
        private SystemBitsHandler()
        {
            // The lists must exist before Initialize runs, because UpdateList only appends to
            // them.
            _premiumConversionSystemBits = new List<SystemBitsDefinition>();
            _quantumConversionSystemBits = new List<SystemBitsDefinition>();
            _premiumConversionSystemWords = new List<SystemBitsDefinition>();
            _quantumConversionSystemWords = new List<SystemBitsDefinition>();
            Initialize();
        }

        /// <summary>
        /// This method opens the comparison workbook and builds the system bits and words lists from it.
        /// </summary>
        private void Initialize()
        {
            SOCUtilityManager.GetSOCUtility().UnityModel.GetProjectFamily();
            // The path is the application base directory, then Templates\ExcelComparisonSheet\,
            // then the file name from the resource entry; if that entry is null, the path ends at
            // the folder.
            var excelPackage = new ExcelPackage(new FileInfo(AppDomain.CurrentDomain.BaseDirectory + @"\Templates\ExcelComparisonSheet\" + SOCResources.Resources.ResourceLoader.GetResource("SystemBitsAndWordsFilename")?.ToString()));
            try
            {
                // Premium is built before Quantum, but the two are independent, since each fills
                // only its own two lists from the same worksheets.
                BuildDatabaseforPremium(excelPackage.Workbook);
                BuilDatabaseforQuantum(excelPackage.Workbook);
                excelPackage.Dispose();
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so a workbook that cannot be read stops
                // construction of the singleton.
                LogManager.WriteErrorLog("SystemBitsHandler", "LoadExcelSheet", ex);
                throw;
            }
        }

        /// <summary>
        /// This method reads the excel sheet and stores the details in a list to access the details further.
        /// </summary>
        /// <param name="workbook">The comparison workbook.</param>
        private void BuildDatabaseforPremium(ExcelWorkbook workbook)
        {
            // Worksheet 0 holds the system bits and worksheet 1 the system words, for both
            // families.
            ExcelWorksheet workSheet = workbook?.Worksheets[0];
            ExcelWorksheet workSheetWord = workbook?.Worksheets[1];
            try
            {
                // With the used range starting at A1, source name is column 4 (1+3), source
                // description column 6 (1+5), target name column 23 and target description column
                // 25.
                UpdateList(_premiumConversionSystemBits, workSheet, "Premium", 5, 24, 3, 22);
                UpdateList(_premiumConversionSystemWords, workSheetWord, "Premium", 5, 24, 3, 22);
            }

            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SystemBitsHandler", "LoadExcelSheet", ex);
            }
        }

        /// <summary>
        /// This method returns the source-string by verifying the variable-address(%SWxx/%Sxx) which are provided as parameters.
        /// </summary>
        public string ReturnSourceString(string variableaddres, string family)
        {
            try
            {
                string sourcestring = string.Empty;
                // Takes the first run of digits as the lookup key, so "%SW17" gives "17"; a null
                // address throws here and the catch returns an empty string.
                string resultString = Regex.Match(variableaddres, @"\d+").Value;

                if (family != null && family.Equals("Premium", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Anything not starting with %sw, in any letter case, goes to the bits list,
                    // so "%S17" searches the bits and "%SW17" the words.
                    if (variableaddres != null && variableaddres.StartsWith("%sw", StringComparison.CurrentCultureIgnoreCase))
                    {
                        sourcestring = _premiumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitName + " : " +
                                     _premiumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitDescription;
                    }
                    else
                    {
                        sourcestring = _premiumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitName + " : " +
                                     _premiumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitDescription;
                    }

                }
                else if (family != null && family.Equals("Quantum", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (variableaddres != null && variableaddres.StartsWith("%sw", StringComparison.CurrentCultureIgnoreCase))
                    {
                        sourcestring = _quantumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitName + " : " +
                                     _quantumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitDescription;
                    }
                    else
                    {
                        sourcestring = _quantumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitName + " : " +
                                     _quantumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).SourceSystemBitDescription;
                    }
                }
                // Gives "name : description"; it stays empty when the family is neither Premium
                // nor Quantum.
                return sourcestring;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("", "ReturnSourceString", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// This method returns match-status of the system bit by looking-up for it's source and target in the list.
        /// </summary>
        public Enum GetMatchStatus(string variableAddress, string family)
        {
            // Stays NotSupported for an empty address, an unknown family, or an address that
            // matches neither pattern.
            MatchStatus matchStatus = MatchStatus.NotSupported;
            try
            {
                string resultString = Regex.Match(variableAddress, @"\d+").Value;
                // An empty address skips every lookup, so the default is returned without touching
                // the lists.
                if (variableAddress != string.Empty)
                    if (family != null && family.Equals("Premium", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The pattern is anchored only at the end, so "%SW5" and "X%sw5" both
                        // select the words list; "%S5" fails here and falls to the bits pattern
                        // below.
                        if (Regex.IsMatch(variableAddress, @"%[S]W(\d+)$", RegexOptions.IgnoreCase))
                            matchStatus = _premiumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).MatchStatus;

                        else if (Regex.IsMatch(variableAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                            matchStatus = _premiumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).MatchStatus;
                    }
                    else if (family != null && family.Equals("Quantum", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (Regex.IsMatch(variableAddress, @"%[S]W(\d+)$", RegexOptions.IgnoreCase))
                            matchStatus = _quantumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).MatchStatus;

                        else if (Regex.IsMatch(variableAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                            matchStatus = _quantumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).MatchStatus;
                    }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SystemBitsHandler", "GetMatchStatus" + variableAddress + " " + Regex.Match(variableAddress, @"\d+").Value, ex);
            }
            return matchStatus;
        }

        /// <summary>
        /// Ignores the Excel lists and returns the first key of the instance dictionary the Unity
        /// model records for this address, or an empty string when the address is unknown.
        /// </summary>
        public string GenerateAdress(string variableAddress)
        {
            string targetvariable = string.Empty;

            try
            {
                IUnityModel unitymodel = SOCUtilityManager.GetSOCUtility().UnityModel;
                Dictionary<string, Dictionary<string, int>> systemBitsInstances = unitymodel.GetVariableInstancesData().SystemBitList;
                Dictionary<string, Dictionary<string, int>> systemBitsWordsInstances = unitymodel.GetVariableInstancesData().SystemWordList;

                // The words dictionary is checked first, so an address present in both
                // dictionaries takes its word entry.
                if (systemBitsWordsInstances.ContainsKey(variableAddress))
                {
                    Dictionary<string, int> addressList;
                    systemBitsWordsInstances.TryGetValue(variableAddress, out addressList);
                    if (addressList != null)
                        foreach (KeyValuePair<string, int> entry in addressList)
                        {
                            // Only the first entry in the dictionary's enumeration order is taken;
                            // the loop breaks straight after it.
                            targetvariable = entry.Key;
                            break;
                        }
                }
                else if (systemBitsInstances.ContainsKey(variableAddress))
                {
                    Dictionary<string, int> addressList;
                    systemBitsInstances.TryGetValue(variableAddress, out addressList);
                    if (addressList != null)
                        foreach (KeyValuePair<string, int> entry in addressList)
                        {
                            targetvariable = entry.Key;
                            break;
                        }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SystemBitsHandling", "GenerateAdress", ex);
            }
            return targetvariable;
        }

        public string ReturnTargetDescriptionString(string variableAddress, string family)
        {
            string targetDescriptionString = string.Empty;
            try
            {
                // Uses the same digit key and pattern choice as GetMatchStatus, but reads the
                // target name and description columns.
                string resultString = Regex.Match(variableAddress, @"\d+").Value;
                if (family != null && family.Equals("Premium", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (Regex.IsMatch(variableAddress, @"%[S]W(\d+)$", RegexOptions.IgnoreCase))
                        targetDescriptionString = _premiumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitName + " : " +
                                    _premiumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitDescription;

                    else if (Regex.IsMatch(variableAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                        targetDescriptionString = _premiumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitName + " : " +
                               _premiumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitDescription;
                }
                else if (family != null && family.Equals("Quantum", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (Regex.IsMatch(variableAddress, @"%[S]W(\d+)$", RegexOptions.IgnoreCase))
                        targetDescriptionString = _quantumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitName + " : " +
                            _quantumConversionSystemWords.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitDescription;

                    else if (Regex.IsMatch(variableAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                        targetDescriptionString = _quantumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitName + " : " +
                   _quantumConversionSystemBits.Find(item => item.SystemBitCodeName == resultString).TargetSystemBitDescription;
                }
                // A row whose target name and description are both the "•" marker reads as "• : •"
                // and is replaced by the unsupported-platform text.
                if (targetDescriptionString != string.Empty && targetDescriptionString.Equals("• : •")) {
                    targetDescriptionString = "<i>Not Supported on M580 platform</i>";
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SystemBitsHandler", "ReturnTargetDescriptionString", ex);
            }
            return targetDescriptionString;
        }

        #endregion
        /// <summary>
        /// Appends one definition per data row of the sheet; the numeric offsets are added to the
        /// start cell's row number to give column indexes, and that start value alone gives the
        /// code column.
        /// </summary>
        private void UpdateList(List<SystemBitsDefinition> list, ExcelWorksheet excelWorksheet, string projectfamily, int sourcedescriptionoffset, int targetdescriptionoffset, int sourcenameoffset, int targetnameoffset)
        {
            try
            {
                // An empty sheet has no Dimension, so both cells stay null and nothing is added.
                var startcell = excelWorksheet?.Dimension?.Start;
                var endcell = excelWorksheet?.Dimension?.End;
                if (startcell != null && endcell != null)
                {
                    int startrow = startcell.Row;
                    // The first two rows of the used range are skipped; with a range starting at
                    // row 1, data is read from row 3 to the last used row.
                    for (int row = (startcell.Row + 2); row <= endcell.Row; row++)
                    {
                        string sourcename = string.Empty;
                        string targetname = string.Empty;
                        string sourcedescription = string.Empty;
                        string targetdescription = string.Empty;

                        // Empty cells leave the field as an empty string, so no name or
                        // description passed on is null.
                        object sourceNameCell = excelWorksheet?.Cells[row, startrow + sourcenameoffset].Value;
                        if (sourceNameCell != null)
                            sourcename = Convert.ToString(sourceNameCell);
                        object targetNameCell = excelWorksheet?.Cells[row, startrow + targetnameoffset].Value;
                        if (targetNameCell != null)
                            targetname = Convert.ToString(targetNameCell);
                        object sourceDescriptionCell = excelWorksheet?.Cells[row, startrow + sourcedescriptionoffset].Value;
                        if (sourceDescriptionCell != null)
                            sourcedescription = Convert.ToString(sourceDescriptionCell);
                        object targetDescriptionCell = excelWorksheet?.Cells[row, startrow + targetdescriptionoffset].Value;
                        if (targetDescriptionCell != null)
                            targetdescription = Convert.ToString(targetDescriptionCell);
                        // The code cell's text becomes SystemBitCodeName, which the lookups
                        // compare with the digits taken from an address.
                        list.Add(new SystemBitsDefinition(excelWorksheet?.Cells[row, startrow].Value.ToString(), sourcename, targetname, sourcedescription, targetdescription));
                        // Status is set on the row just added: a source name of "•" gives
                        // NotSupported, identical names give Equal (two empty names included), and
                        // any other pair gives NotEqual, since the source name is never null by
                        // this point.
                        if (sourcename != null && sourcename.Equals("•"))
                            list[list.Count - 1].MatchStatus = MatchStatus.NotSupported;
                        else if (string.Equals(sourcename, targetname))
                            list[list.Count - 1].MatchStatus = MatchStatus.Equal;
                        else if ((sourcename != null && !sourcename.Equals("•")) && (targetname != null && targetname.Equals("•")) || (sourcename != null && !sourcename.Equals(targetname)))
                            list[list.Count - 1].MatchStatus = MatchStatus.NotEqual;

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SystemBitHandler", "UpdateList", ex);
            }
        }
        /// <summary>
        /// Same as the Premium build, but the source name and description come from columns 10 and
        /// 12 past the start, while the target columns are shared.
        /// </summary>
        private void BuilDatabaseforQuantum(ExcelWorkbook workbook)
        {
            ExcelWorksheet workSheet = workbook.Worksheets[0];
            ExcelWorksheet workSheetWord = workbook.Worksheets[1];
            try
            {
                UpdateList(_quantumConversionSystemBits, workSheet,"Quantum", 12, 24, 10, 22);
                UpdateList(_quantumConversionSystemWords, workSheetWord, "Quantum", 12, 24, 10, 22);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SystemBitsHandler", "LoadExcelSheet", ex);
            }
        }
    }
}
