/*
 * Fills fixed cells of a benefit-estimation Excel workbook with counts gathered from a converted
 * project, using EPPlus. Each update step opens its own ExcelPackage on the same file, writes one
 * worksheet chosen by index, and saves, so a later step loads what earlier ones saved. The counts
 * come from the per-task report data (missing function blocks, system bits and words), from the
 * variable list (multi-dimensional arrays and structures), and from static collections and
 * singletons (hardware racks, IO scanners, analyzer address counts). Helpers that fill one sheet
 * reach it through static worksheet fields, which the calling method assigns inside its package
 * scope before calling them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using SOCInterfaces;
using SOCUtility.Constants;
using SOCUtility.SystembitsHandling;
using UnityDataModelInterfaces;

namespace SOCUtility.Statistics
{
    public partial class BenefitEstimation
    {
        public static bool InformationAvailable;

        private static ExcelWorksheet _invalidDescriptorsDataWorksheet;

        /// <summary>
        /// Assigned by UpdateAlignmentConstraintData inside its package scope before the per-type
        /// row calls run, because those calls receive no worksheet argument.
        /// </summary>
        private static ExcelWorksheet _alignmentConstraintDataWorksheet;

        /// <summary>
        /// Assigned by UpdateAlignmentConstraintDataForMultiDimArrayStruct, then written through by
        /// FindAndFillOccurrenceOfMultiDimArrayStructVariables. It keeps pointing at that package's
        /// sheet after the package is disposed.
        /// </summary>
        private static ExcelWorksheet
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct;

        /// <summary>
        /// Assigned by UpdateMissingFfbData and read by UpdateWorkSheetForMissingFfb, which has no
        /// worksheet parameter. If that helper runs before any assignment, the null field throws
        /// inside its try, and the error is only logged.
        /// </summary>
        private static ExcelWorksheet _missingFfbDataWorksheet;


        private static string _plcName;

        public static Dictionary<string, List<string>> ReportIDCardInfo { get; set; }

        /// <summary>
        /// Readable from anywhere, but written only through SetConversionType within this class.
        /// </summary>
        public static EnumConstants.SupportedLegacyProjectTypes SelectcedConversionType { get; private set; }

        /// <summary>
        /// Sets the selected legacy conversion type
        /// </summary>
        /// <param name="selectcedConversionType"></param>
        public static void SetConversionType(EnumConstants.SupportedLegacyProjectTypes selectcedConversionType)
        {
            BenefitEstimation.SelectcedConversionType = selectcedConversionType;
        }

        /// <summary>
        /// The set add messge for art.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public static void SetAddMessgeForART()
        {
            // The flag stays true once set, and this method offers no way to clear it.
            BenefitEstimation.AddMessageForARTModules = true;
        }


        /// <summary>
        /// Updates Excel file with data from our tool.
        /// </summary>
        /// <param name="estimationFileName"></param>
        public static void UpdateBenefitEstimationExcel(string estimationFileName, Dictionary<Task, UnityTask> reportData, IList<IVariable> variableslist)
        {
            // The six steps run in this order, and each opens and saves the file itself.
            // UpdateIoConfigData and UpdateIoScannerData have no catch of their own. An exception
            // in the first therefore skips every later step and lands in the catch below. The
            // middle four steps catch and log internally, so the sequence goes on past their
            // failures.
            try
            {
                // One FileInfo serves all steps. Each step builds a new ExcelPackage from it, so a
                // later step sees an earlier step's cells only because that step called Save.
                var newFile = new FileInfo(estimationFileName);

                UpdateIoConfigData(newFile);
                UpdateInvalidDescriptorsData(newFile, reportData);
                UpdateAlignmentConstraintData(newFile, reportData, variableslist);
                UpdateAlignmentConstraintDataForMultiDimArrayStruct(newFile, reportData, variableslist);
                UpdateMissingFfbData(newFile, reportData);
                UpdateIoScannerData(newFile);
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller gets no sign that the workbook
                // may be only partly updated.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateBenefitEstimationExcel", e);
            }
        }

        /// <summary>
        /// Writes one row per IoScannerDictionary entry into the sheet at index 6, starting at row
        /// 2, in the dictionary's enumeration order. With three entries, rows 2 to 4 are filled
        /// with the key in column 2 and the value in column 3. Rows below the last entry keep their
        /// old contents. An empty dictionary writes nothing, but the file is still saved.
        /// </summary>
        private static void UpdateIoScannerData(FileInfo newFile)
        {
            using (var p = new ExcelPackage(newFile))
            {
                // Despite its name, this local holds the sheet at index 6, which receives the
                // scanner entries.
                var invalidDescriptorsDataWorksheet = p.Workbook.Worksheets[6];
                if (invalidDescriptorsDataWorksheet != null)
                {
                    // Row 1 is left alone, so each entry's row is its position in the enumeration
                    // plus 2.
                    var rowNumber = 2;
                    foreach (var item in IoScannerDictionary)
                    {
                        invalidDescriptorsDataWorksheet.Cells[rowNumber, 2].Value = item.Key;
                        invalidDescriptorsDataWorksheet.Cells[rowNumber, 3].Value = item.Value;
                        rowNumber++;
                    }
                }

                // Save runs whether or not the sheet was found.
                p.Save();
            }
        }

        /// <summary>
        /// Copies six rack counts from QuantumHardwareConfiguration into column 3, rows 2 to 7, of
        /// the sheet at index 1. Each rack family has one fixed row, in the order written below.
        /// </summary>
        private static void UpdateIoConfigData(FileInfo newFile)
        {
            using (var p = new ExcelPackage(newFile))
            {
                // As in UpdateIoScannerData, the index picks the sheet, not the local's name.
                var invalidDescriptorsDataWorksheet = p.Workbook.Worksheets[1];

                if (invalidDescriptorsDataWorksheet != null)
                {
                    invalidDescriptorsDataWorksheet.Cells[2, 3].Value = QuantumHardwareConfiguration.PremiumLocalIoRacks;
                    invalidDescriptorsDataWorksheet.Cells[3, 3].Value = QuantumHardwareConfiguration.QuantumEioRacks;
                    invalidDescriptorsDataWorksheet.Cells[4, 3].Value = QuantumHardwareConfiguration.X80EioRacks;
                    invalidDescriptorsDataWorksheet.Cells[5, 3].Value = QuantumHardwareConfiguration.QuantumRioRacks;
                    invalidDescriptorsDataWorksheet.Cells[6, 3].Value = QuantumHardwareConfiguration.S800EioRacks;
                    invalidDescriptorsDataWorksheet.Cells[7, 3].Value = QuantumHardwareConfiguration.SyMaxEioRacks;
                }

                p.Save();
            }
        }

        /// <summary>
        /// Kept apart from UpdateBenefitEstimationExcel because the counting needs the IUnityModel
        /// for the project family. The FileInfo is created outside any try here, so an exception
        /// from it reaches the caller, while errors inside UpdateSystemBitData are logged there.
        /// </summary>
        public static void UpdateBenefitEstimationExcelforSystemBit(string estimationFileName,
            Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            var newFile = new FileInfo(estimationFileName);

            UpdateSystemBitData(newFile, reportData, unityModel);
        }

        /// <summary>
        /// Walks every report entry and normalises each address. It drops addresses the handler
        /// rates NotSupported for the project family, then counts distinct system words and
        /// distinct system bits separately. Only the two totals are written.
        /// </summary>
        private static void UpdateSystemBitData(FileInfo newFile, Dictionary<Task, UnityTask> reportData,
            IUnityModel unityModel)
        {
            // The duplicate checks below rely on List.Contains with default string equality, which
            // is case-sensitive. Only exact repeats are merged.
            var distinctSystemBits = new List<string>();
            var distinctSystemWords = new List<string>();

            try
            {
                // Read once before the loops and passed to every GetMatchStatus call, so all
                // addresses are judged against the same family.
                var projectFamily = unityModel.GetProjectFamily();
                var systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                // The loops visit the full cross product of Task and ProgramSectionType values and
                // ask GetReportData for each pair.
                var tasks = Enum.GetValues(typeof(Task));
                var programSectionTypes =
                    Enum.GetValues(typeof(UnityDataModelInterfaces.Constants.ProgramSectionType));

                // The four nested loops flatten the data. Each task and section pair yields items,
                // and each item's Value yields pairs whose Key is the address text being counted.
                foreach (Task? task in tasks)
                foreach (UnityDataModelInterfaces.Constants.ProgramSectionType programSectionType in
                         programSectionTypes)
                foreach (var item in GetReportData(reportData, task, programSectionType))
                foreach (var valuepair in item.Value)
                {
                    var systemAddress = valuepair.Key;

                    // A key that does not already start with %s, in any case, is turned into an
                    // address by the handler and upper-cased. A key that does start with it keeps
                    // its own case.
                    if (!systemAddress.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                        systemAddress = systemBitHandler.GenerateAdress(systemAddress).ToUpper();

                    // A word address with a bit suffix is cut back to the word. %SW12.3 matches,
                    // and the second regex keeps %SW12, so a bit access counts toward its word.
                    // This check is case-sensitive, unlike the two tests below.
                    if (Regex.IsMatch(systemAddress, @"%SW(\d+)(\.\d+)"))
                        systemAddress = Regex.Match(systemAddress, @"%SW(\d+)").Value;

                    // Addresses the handler rates NotSupported for this family are skipped before
                    // counting, so they appear in neither total.
                    if (systemBitHandler.GetMatchStatus(systemAddress, projectFamily).Equals(
                        MatchStatus.NotSupported))
                        continue;

                    // Counts as a word when the text contains %SW and digits at the end,
                    // optionally followed by a dot and one digit. %SW12 from the trim above lands
                    // here.
                    if (Regex.IsMatch(systemAddress, @"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase))
                    {
                        if (!distinctSystemWords.Contains(systemAddress))
                            distinctSystemWords.Add(systemAddress);
                    }
                    else if (Regex.IsMatch(systemAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase) &&
                             !distinctSystemBits.Contains(systemAddress))
                    {
                        distinctSystemBits.Add(systemAddress);
                    }
                }

                // The file is opened only after all counting is done, so an exception while
                // counting leaves the workbook unopened and unsaved.
                using (var p = new ExcelPackage(newFile))
                {
                    var systemBitWorksheet = p.Workbook.Worksheets[7];

                    if (systemBitWorksheet != null)
                    {
                        // On the sheet at index 7, row 2 column 2 gets the distinct bit count and
                        // row 2 column 3 the distinct word count.
                        systemBitWorksheet.Cells[2, 2].Value = distinctSystemBits?.Count;
                        systemBitWorksheet.Cells[2, 3].Value = distinctSystemWords?.Count;
                    }

                    p.Save();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("BenefitEstimation.cs", "UpdateSystemBitData", e);
            }
        }


        /// <summary>
        /// Fills the missing function-block sheet at index 2 in 22 blocks of five rows, one block
        /// per name, then saves once.
        /// </summary>
        private static void UpdateMissingFfbData(FileInfo newFile, Dictionary<Task, UnityTask> reportData)
        {
            int rowNumberForMissingFfb;

            try
            {
                using (var p = new ExcelPackage(newFile))
                {
                    // Must be set before the calls below, which write through this static field
                    // instead of taking the sheet as an argument.
                    _missingFfbDataWorksheet = p.Workbook.Worksheets[2];
                    // Base row 2, and each call adds a multiple of 5, so the blocks tile rows 2 to
                    // 111 without gaps. PL7_COUNTER gets rows 7 to 11 and ADDR gets rows 107 to
                    // 111.
                    rowNumberForMissingFfb = 2;

                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb, reportData, "PL7_3_TIMER");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 5, reportData, "PL7_COUNTER");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 10, reportData, "PL7_MONOSTABLE");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 15, reportData, "PL7_REGISTER_32");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 20, reportData, "PL7_REGISTER_255");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 25, reportData, "PL7_DRUM");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 30, reportData, "PL7_TON");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 35, reportData, "PL7_TOF");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 40, reportData, "PL7_TP");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 45, reportData, "FTON");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 50, reportData, "FTOF");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 55, reportData, "FTP");

                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 60, reportData, "ADD_TOD_PL7");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 65, reportData, "SUB_TOD_PL7");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 70, reportData, "ADD_DT_PL7");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 75, reportData, "SUB_DT_PL7");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 80, reportData, "TIME_DINT_TO_STRING");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 85, reportData, "DATE_DINT_TO_STRING");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 90, reportData, "DT_ARINT_TO_STRING");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 95, reportData, "TOD_DINT_TO_STRING");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 100, reportData, "DAY_OF_WEEK");
                    UpdateWorkSheetForMissingFfb(rowNumberForMissingFfb + 105, reportData, "ADDR");


                    // A failure inside one block is caught by UpdateWorkSheetForMissingFfb, so the
                    // remaining blocks and this Save still run.
                    p.Save();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateMissingFfbData", e);
            }
        }

        /// <summary>
        /// Writes one five-row block in column 3. The first row gets the total for section value 1
        /// and the second a literal "0". The third, fourth and fifth rows get section values 2, 0
        /// and 3, in that order. All values are written as strings.
        /// </summary>
        private static void UpdateWorkSheetForMissingFfb(int rowNumber, Dictionary<Task, UnityTask> reportData,
            string dfbName)
        {
            try
            {
                _missingFfbDataWorksheet.Cells[rowNumber, 3].Value =
                    MissingFfbDataForAllLanguage(reportData, dfbName, 1);

                // This row is always the text "0" and is never computed from the report data.
                _missingFfbDataWorksheet.Cells[rowNumber + 1, 3].Value = "0";

                _missingFfbDataWorksheet.Cells[rowNumber + 2, 3].Value =
                    MissingFfbDataForAllLanguage(reportData, dfbName, 2);

                _missingFfbDataWorksheet.Cells[rowNumber + 3, 3].Value =
                    MissingFfbDataForAllLanguage(reportData, dfbName, 0);

                _missingFfbDataWorksheet.Cells[rowNumber + 4, 3].Value =
                    MissingFfbDataForAllLanguage(reportData, dfbName, 3);
            }
            catch (Exception e)
            {
                // Catching here keeps one failing block from stopping the rest. Rows written
                // before the failure stay in the sheet.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateWorkSheetForMissingFfb", e);
            }
        }

        /// <summary>
        /// Sums the count stored under dfbName in each of eight tasks (MAST, FAST, AUX0 to AUX3,
        /// Timer, Evt), for the section obtained by casting programtype to ProgramSectionType. Key
        /// comparison is exact and case-sensitive. For example, MAST holding 2 and FAST holding 1
        /// for PL7_TON, with the rest empty, returns "3".
        /// </summary>
        private static string MissingFfbDataForAllLanguage(Dictionary<Task, UnityTask> reportData, string dfbName,
            int programtype)
        {
            // Declared outside the try, so a failed lookup still returns the sum gathered from the
            // tasks read before it.
            var count = 0;

            try
            {
                // The Dictionary indexer throws if reportData has no MAST entry. The catch then
                // logs the error and returns the count reached so far.
                var masterMissingFfbData = reportData[Task.MAST].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                // Null or empty statistics add nothing. Otherwise every pair is scanned, and each
                // pair whose Key equals dfbName adds its value.
                if (masterMissingFfbData != null && masterMissingFfbData.Count != 0)
                    // For Master task data
                    foreach (var valuepair in masterMissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;

                var fastMissingFfbData = reportData[Task.FAST].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (fastMissingFfbData != null && fastMissingFfbData.Count != 0)
                    // For fast task data
                    foreach (var valuepair in fastMissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;


                var aux0MissingFfbData = reportData[Task.AUX0].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (aux0MissingFfbData != null && aux0MissingFfbData.Count != 0)
                    // Aux0 task data
                    foreach (var valuepair in aux0MissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;

                var aux1MissingFfbData = reportData[Task.AUX1].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (aux1MissingFfbData != null && aux1MissingFfbData.Count != 0)
                    // Aux1 task data
                    foreach (var valuepair in aux1MissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;

                var aux2MissingFfbData = reportData[Task.AUX2].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (aux2MissingFfbData != null && aux2MissingFfbData.Count != 0)
                    // For Aux2 data
                    foreach (var valuepair in aux2MissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;

                var aux3MissingFfbData = reportData[Task.AUX3].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (aux3MissingFfbData != null && aux3MissingFfbData.Count != 0)
                    // For Aux3 data
                    foreach (var valuepair in aux3MissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;

                var timerMissingFfbData = reportData[Task.Timer].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (timerMissingFfbData != null && timerMissingFfbData.Count != 0)
                    // For timer task data
                    foreach (var valuepair in timerMissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;

                var eventMissingFfbData = reportData[Task.Evt].MissingFfBsStatistics[
                    (UnityDataModelInterfaces.Constants.ProgramSectionType)programtype].FfbAnalysisData;

                if (eventMissingFfbData != null && eventMissingFfbData.Count != 0)
                    // For event task data
                    foreach (var valuepair in eventMissingFfbData)
                        if (valuepair.Key == dfbName)
                            count += valuepair.Value;
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "MissingFfbDataForAllLanguage", e);
            }

            // Invariant culture keeps the digits free of culture formatting. The result is "0"
            // when nothing matched or when the very first lookup failed.
            return count.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fills the sheet at index 4 in three stages. Sixteen row calls come first: eight
        /// single-value types, then the same eight as arrays. Each call starts 16 rows after the
        /// previous one (18, 34 up to 258) and is paired with a read key and a write key. A pass
        /// over the variable list follows, then one Save.
        /// </summary>
        private static void UpdateAlignmentConstraintData(FileInfo newFile, Dictionary<Task, UnityTask> reportData,
            IEnumerable<IVariable> variableslist)
        {
            try
            {
                using (var p = new ExcelPackage(newFile))
                {
                    // Assigned before the calls below, which receive no worksheet argument.
                    _alignmentConstraintDataWorksheet = p.Workbook.Worksheets[4];

                    UpdateWorkSheetForAlignmentConstraintData(18, reportData, "DintSingleRead", "DintSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(34, reportData, "UdintSingleRead", "UdintSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(50, reportData, "DwordSingleRead", "DwordSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(66, reportData, "RealSingleRead", "RealSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(82, reportData, "DateSingleRead", "DateSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(98, reportData, "TimeSingleRead", "TimeSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(114, reportData, "TodSingleRead", "TodSingleWrite");
                    UpdateWorkSheetForAlignmentConstraintData(130, reportData, "DtSingleRead", "DtSingleWrite");

                    UpdateWorkSheetForAlignmentConstraintData(146, reportData, "DintArrayRead",
                        "DintArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(162, reportData, "UdintArrayRead",
                        "UdintArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(178, reportData, "DwordArrayRead",
                        "DwordArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(194, reportData, "RealArrayRead", "RealArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(210, reportData, "DateArrayRead", "DateArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(226, reportData, "TimeArrayRead", "TimeArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(242, reportData, "TodArrayRead", "TodArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintData(258, reportData, "DtArrayRead", "DtArrayWrite");

                    // Runs inside the package scope and before Save. If it throws, the catch below
                    // is reached and nothing from this method is saved.
                    FindAndFillOccurrenceOfVariables(variableslist);

                    p.Save();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateAlignmentConstraintData", e);
            }
        }

        /// <summary>
        /// Same pattern for the sheet at index 5: nine row calls starting at rows 12 to 140 in
        /// steps of 16 (eight array types, then structures). A count pass over the variables then
        /// fills rows 2 to 10, followed by one Save.
        /// </summary>
        private static void UpdateAlignmentConstraintDataForMultiDimArrayStruct(FileInfo newFile,
            Dictionary<Task, UnityTask> reportData, IEnumerable<IVariable> variableslist)
        {
            try
            {
                using (var p = new ExcelPackage(newFile))
                {
                    // Must be assigned before FindAndFillOccurrenceOfMultiDimArrayStructVariables
                    // runs, because that method writes only through this field.
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct = p.Workbook.Worksheets[5];

                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(12, reportData,
                        "DintArrayRead",
                        "DintArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(28, reportData,
                        "UdintArrayRead",
                        "UdintArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(44, reportData,
                        "DwordArrayRead",
                        "DwordArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(60, reportData,
                        "RealArrayRead", "RealArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(76, reportData,
                        "TimeArrayRead", "TimeArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(92, reportData,
                        "DateArrayRead", "DateArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(108, reportData,
                        "TodArrayRead", "TodArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(124, reportData,
                        "DtArrayRead", "DtArrayWrite");
                    UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(140, reportData, "StructRead",
                        "StructWrite");

                    FindAndFillOccurrenceOfMultiDimArrayStructVariables(variableslist);

                    p.Save();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateAlignmentConstraintDataForMultiDimArrayStruct",
                    e);
            }
        }

        /// <summary>
        /// Counts variables whose type text is a two-range array of one of eight element types, and
        /// variables whose parent type text is IsStruct. The nine counts go to column 3, rows 2 to
        /// 10. The array patterns end in different ]OF suffixes, so a variable adds to at most one
        /// array count, plus the structure count independently.
        /// </summary>
        private static void FindAndFillOccurrenceOfMultiDimArrayStructVariables(IEnumerable<IVariable> variableslist)
        {
            var DIntArrayRubygrabber = 0;
            var UDintArrayRubygrabber = 0;
            var DWordArrayRubygrabber = 0;
            var RealArrayRubygrabber = 0;
            var TimeArrayRubygrabber = 0;
            var DateArrayRubygrabber = 0;
            var TODArrayRubygrabber = 0;
            var DTArrayRubygrabber = 0;
            var structType = 0;

            // A null NewVariableDataType throws here without a local catch. The caller then logs
            // the error and skips its Save.
            foreach (var variable in variableslist)
            {
                // Spaces are removed first, so ARRAY[0..9, 0..4] OF DINT becomes
                // ARRAY[0..9,0..4]OFDINT and matches. The pattern reads digits, two or more of any
                // character, digits, a comma, the same again, then ]OFDINT at the very end. Case
                // is ignored.
                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDINT$", RegexOptions.IgnoreCase))
                    DIntArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFUDINT$", RegexOptions.IgnoreCase))
                    UDintArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDWORD$", RegexOptions.IgnoreCase))
                    DWordArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFREAL$", RegexOptions.IgnoreCase))
                    RealArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDATE$", RegexOptions.IgnoreCase))
                    DateArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFTIME$", RegexOptions.IgnoreCase))
                    TimeArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFTOD$", RegexOptions.IgnoreCase))
                    TODArrayRubygrabber++;

                if (Regex.IsMatch(variable.NewVariableDataType.Replace(" ", string.Empty),
                        @"^ARRAY\[\d+..\d+,\d+..\d+]OFDT$", RegexOptions.IgnoreCase))
                    DTArrayRubygrabber++;

                // The ToString text is compared, so only a value whose text is exactly IsStruct
                // counts. This test does not depend on the array checks above.
                if (variable.ParentVariableDataType.ToString() == "IsStruct") structType++;
            }


            // Rows 2 to 10 follow the order DINT, UDINT, DWORD, REAL, TIME, DATE, TOD, DT, then
            // structure. Note that TIME sits above DATE here.
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[2, 3].Value = DIntArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[3, 3].Value = UDintArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[4, 3].Value = DWordArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[5, 3].Value = RealArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[6, 3].Value = TimeArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[7, 3].Value = DateArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[8, 3].Value = TODArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[9, 3].Value = DTArrayRubygrabber;
            _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[10, 3].Value = structType;
        }


        /// <summary>
        /// Fills column 5 of the sheet at index 8. Rows 3 to 6 get address counts from the Analyzer
        /// singleton, and rows 8 to 11 and 13 to 15 get variable instance counts from the model.
        /// Rows 7 and 12 are left untouched. A null model skips everything, so the file is neither
        /// opened nor saved.
        /// </summary>
        public static void UpdateBenefitEstimationExcelforIntialValue(string estimationFileName,
            IUnityModel unityModel)
        {
            try
            {
                var newFile = new FileInfo(estimationFileName);

                if (unityModel != null)
                    using (var p = new ExcelPackage(newFile))
                    {
                        var serverUsageWorksheet = p.Workbook.Worksheets[8];
                        if (serverUsageWorksheet != null)
                        {
                            // Each cell calls Analyzer.GetInstance() again. Rows 3 to 6 take the
                            // even and odd counts in Kd, Kd, Kf, Kf order.
                            serverUsageWorksheet.Cells[3, 5].Value = Analyzer.GetInstance().KdEvenAddressCount;
                            serverUsageWorksheet.Cells[4, 5].Value = Analyzer.GetInstance().KdOddAddressCount;
                            serverUsageWorksheet.Cells[5, 5].Value = Analyzer.GetInstance().KfEvenAddressCount;
                            serverUsageWorksheet.Cells[6, 5].Value = Analyzer.GetInstance().KfOddAddressCount;

                            // GetVariableInstancesData is called anew for every cell. Keep each
                            // row paired with its property: row 8 single, 9 one-dimension, 10
                            // two-dimension, 11 other arrays, and 13 to 15 the three structure
                            // counts.
                            serverUsageWorksheet.Cells[8, 5].Value =
                                unityModel.GetVariableInstancesData().SingleVariableCount;
                            serverUsageWorksheet.Cells[9, 5].Value =
                                unityModel.GetVariableInstancesData().OneDimensionVariableCount;
                            serverUsageWorksheet.Cells[10, 5].Value =
                                unityModel.GetVariableInstancesData().TwoDimensionVariableCount;
                            serverUsageWorksheet.Cells[11, 5].Value =
                                unityModel.GetVariableInstancesData().AnyOtherTypeOfArray;
                            serverUsageWorksheet.Cells[13, 5].Value =
                                unityModel.GetVariableInstancesData().NonNestedDataStuctureCount;
                            serverUsageWorksheet.Cells[14, 5].Value =
                                unityModel.GetVariableInstancesData().NonNestedDataStuctureCountWithArray;
                            serverUsageWorksheet.Cells[15, 5].Value =
                                unityModel.GetVariableInstancesData().AnyOtherTypeOfDataStuctureCount;
                        }

                        // Save sits inside the null check, so it runs only when a model was given.
                        p.Save();
                    }
            }
            catch (Exception e)
            {
                // Logged only, so the caller is not told that the sheet may not have been written.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateBenefitEstimationExcelforIntialValue", e);
            }
        }
    }
}
