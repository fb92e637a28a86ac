/*
 * Fills an Excel report workbook through the EPPlus OfficeOpenXml API with variable counts and
 * per-task statistics. One method sorts variables by elementary data type and by single-range
 * array type, then writes the totals into column 3 of the alignment-constraint worksheet. Two
 * helpers copy paired read/write statistics for eight tasks into consecutive rows of column 3,
 * fetching each value by reflection from the property name they are given. The invalid-descriptor
 * method opens the workbook file, points the shared static _invalidDescriptorsDataWorksheet at one
 * sheet, runs a fixed sequence of block writers at fixed start rows and saves the package. The
 * worksheet fields are static state shared by these methods, so each must refer to a worksheet
 * before a helper that writes to it is called.
 */
using OfficeOpenXml;
using SOCUtility.Constants;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
namespace SOCUtility.Statistics
{
    /// <summary>
    /// This class is used to create report overview
    /// </summary>
    public partial class BenefitEstimation
    {
        /// <summary>
        /// Find and fill number of occurrences of variables
        /// </summary>
        /// <param name="variableslist">List of variable</param>
        private static void FindAndFillOccurrenceOfVariables(IEnumerable<UnityDataModelInterfaces.IVariable> variableslist)
        {
            // Scalar tallies. Each one counts variables whose old data type is exactly that name,
            // ignoring case and surrounding whitespace. The patterns are anchored at both ends, so
            // "udint" adds to udintCount but never to dintCount.
            var dintCount = 0;
            var udintCount = 0;
            var dwordCount = 0;
            var realCount = 0;
            var dateCount = 0;
            var timeCount = 0;
            var todCount = 0;
            var dtCount = 0;
            // Array Type
            var arrDintCount = 0;
            var arrUDintCount = 0;
            var arrDwordCount = 0;
            var arrRealCount = 0;
            var arrDateCount = 0;
            var arrTimeCount = 0;
            var arrTodCount = 0;
            var arrDtCount = 0;

            // If variableslist is null the foreach throws, and this method has no catch for it. An
            // empty sequence leaves every count at zero, and those zeros are still written to the
            // sheet.
            foreach (var variable in variableslist)
            {
                // The array patterns test dt, which is the old type only when its upper-cased text
                // contains "ARRAY[" and otherwise is the new type. Old "ARRAY[1..4] OF DINT" with
                // new "MyType" keeps the old text. Old "DINT" with new "ARRAY[0..3] OF DINT" uses
                // the new text, so that variable adds to both dintCount and arrDintCount. A spaced
                // form such as "ARRAY [" lacks the searched text and also selects the new type. If
                // the chosen text is null, Regex.IsMatch throws ArgumentNullException.
                var dt = string.IsNullOrEmpty(variable.OldVariableDataType) ||
                         !variable.OldVariableDataType.ToUpper().Contains("ARRAY[")
                    ? variable.NewVariableDataType
                    : variable.OldVariableDataType;
                // Scalar patterns read only the old type. A null old type becomes empty so that
                // IsMatch always gets a string, and empty text matches none of the anchored
                // patterns.
                var oldDataType = variable.OldVariableDataType ?? string.Empty;
                // calculate total number of DINT variables     
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"DINT" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // The anchored, case-insensitive pattern means "  dint " counts here, while
                    // "UDINT" or "DINT_X" does not.
                    dintCount++;
                }

                // calculate total number of array DINT variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"DINT" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    // The array pattern allows whitespace between tokens, digits for both bounds
                    // and any number of dots between them, then OF and the element name at the
                    // very end. "array [ 0 .. 15 ] of dint" matches. A multi-range type such as
                    // "ARRAY[0..1,0..2] OF DINT" has a comma the pattern has no place for, and a
                    // type with non-numeric bounds has letters where digits are required. Neither
                    // is counted in any array tally.
                    arrDintCount++;
                }
                // calculate total number of UDINT variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"UDINT" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // Anchoring keeps this apart from the DINT test: "UDINT" matches only here.
                    udintCount++;
                }
                // calculate total number of array UDINT variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"UDINT" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    // "ARRAY[0..3] OF UDINT" lands only here, because the DINT array pattern needs
                    // DINT right after OF and optional whitespace, and the leading U stops it.
                    arrUDintCount++;
                }

                // calculate total number of DWORD variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"DWORD" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // Whole-name match, so a type whose name merely contains DWORD among other
                    // characters is not counted.
                    dwordCount++;
                }
                // calculate total number of array DWORD variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"DWORD" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    // Counted from dt, so an old scalar DWORD with a new DWORD array type
                    // increments both this and dwordCount.
                    arrDwordCount++;
                }
                // calculate total number of REAL variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"REAL" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // REAL is matched as a whole name only, case-insensitively.
                    realCount++;
                }
                // calculate total number of array REAL variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"REAL" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    arrRealCount++;
                }

                // calculate total number of Date variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"DATE" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // DATE and DT are separate anchored names, so "DATE" counts here and never in
                    // dtCount.
                    dateCount++;
                }
                // calculate total number of array Date variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"DATE" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    arrDateCount++;
                }
                // calculate total number of Time variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"TIME" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // TIME and TOD are distinct whole names, so neither pattern can match the
                    // other's type text.
                    timeCount++;
                }
                // calculate total number of array Time variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"TIME" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    arrTimeCount++;
                }
                // calculate total number of TOD variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"TOD" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // "tod" in any case counts here; a longer name starting with TOD does not.
                    todCount++;
                }
                // calculate total number of array TOD variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"TOD" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    arrTodCount++;
                }
                // calculate total number of DT variables      
                if (Regex.IsMatch(oldDataType, @"^\s*" + @"DT" + @"\s*$", RegexOptions.IgnoreCase))
                {
                    // Only the exact name DT counts here, not DINT, DATE or DWORD, even though
                    // they share a leading D.
                    dtCount++;
                }
                // calculate total number of array DT variables      
                if (Regex.IsMatch(dt, @"^\s*" + @"ARRAY" + @"\s*" + @"\[" + @"\s*" + @"\d+" + @"\s*" +
                                      @"\.*" +
                                      @"\s*" + @"\d+" + @"\s*" + @"\]" + @"\s*" + @"OF" + @"\s*" +
                                      @"DT" + @"\s*$",
                    RegexOptions.IgnoreCase))
                {
                    // "ARRAY[1..8] OF DT" lands here, and not in arrDateCount or arrDintCount,
                    // because each array pattern ends with its own element name followed by the
                    // end anchor.
                    arrDtCount++;
                }
            }

            // Results go to column 3 of the shared alignment-constraint sheet. Scalar totals fill
            // rows 2 to 9 in the order DINT, UDINT, DWORD, REAL, DATE, TIME, TOD, DT. Nothing here
            // assigns the field, so it must already hold a worksheet.
            _alignmentConstraintDataWorksheet.Cells[2, 3].Value = dintCount;
            _alignmentConstraintDataWorksheet.Cells[3, 3].Value = udintCount;
            _alignmentConstraintDataWorksheet.Cells[4, 3].Value = dwordCount;
            _alignmentConstraintDataWorksheet.Cells[5, 3].Value = realCount;
            _alignmentConstraintDataWorksheet.Cells[6, 3].Value = dateCount;
            _alignmentConstraintDataWorksheet.Cells[7, 3].Value = timeCount;
            _alignmentConstraintDataWorksheet.Cells[8, 3].Value = todCount;
            _alignmentConstraintDataWorksheet.Cells[9, 3].Value = dtCount;
       
            // Array Type
            _alignmentConstraintDataWorksheet.Cells[10, 3].Value = arrDintCount;
            // Array totals follow in rows 10 to 17 in the same type order, so arrDintCount sits in
            // row 10 and arrDtCount in row 17. Reordering either list changes which row holds
            // which type.
            _alignmentConstraintDataWorksheet.Cells[11, 3].Value = arrUDintCount;
            _alignmentConstraintDataWorksheet.Cells[12, 3].Value = arrDwordCount;
            _alignmentConstraintDataWorksheet.Cells[13, 3].Value = arrRealCount;
            _alignmentConstraintDataWorksheet.Cells[14, 3].Value = arrDateCount;
            _alignmentConstraintDataWorksheet.Cells[15, 3].Value = arrTimeCount;
            _alignmentConstraintDataWorksheet.Cells[16, 3].Value = arrTodCount;
            _alignmentConstraintDataWorksheet.Cells[17, 3].Value = arrDtCount;
           
        }

        /// <summary>
        /// Method to calculate alignment constraint data
        /// </summary>
        /// <param name="p">Start position incell</param>
        /// <param name="reportData">Report data</param>
        /// <param name="readStr">Read name</param>
        /// <param name="writeStr">Write name</param>
        private static void UpdateWorkSheetForAlignmentConstraintData(int p, Dictionary<Task, UnityTask> reportData,
            string readStr, string writeStr)
        {
            // Any exception inside, such as a task key missing from the dictionary or an unknown
            // property name, is logged and ends the method. Rows written before the failure keep
            // their new values.
            try
            {
                // A null dictionary writes nothing and logs nothing.
                if (reportData != null)
                {
                    // Each task fills two consecutive rows of column 3, read value then write
                    // value. The task order is MAST, FAST, AUX0, AUX1, AUX2, AUX3, Timer, Evt,
                    // giving sixteen rows from p to p + 15. With p = 20, MAST read goes to row 20,
                    // MAST write to 21, FAST read to 22, and Evt write to 35. Values are fetched
                    // by reflection on the runtime type of AlignmentConstraintStatistic, so
                    // readStr and writeStr must be exact public property names. GetProperty
                    // returns null for an unknown name, and the GetValue call on that null throws
                    // into the catch.
                    _alignmentConstraintDataWorksheet.Cells[p, 3].Value =
                        reportData[Task.MAST].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.MAST].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 1, 3].Value =
                        reportData[Task.MAST].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.MAST].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 2, 3].Value =
                        reportData[Task.FAST].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.FAST].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 3, 3].Value =
                        reportData[Task.FAST].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.FAST].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 4, 3].Value =
                        reportData[Task.AUX0].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX0].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 5, 3].Value =
                        reportData[Task.AUX0].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX0].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 6, 3].Value =
                        reportData[Task.AUX1].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX1].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 7, 3].Value =
                        reportData[Task.AUX1].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX1].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 8, 3].Value =
                        reportData[Task.AUX2].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX2].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 9, 3].Value =
                        reportData[Task.AUX2].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX2].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 10, 3].Value =
                        reportData[Task.AUX3].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX3].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 11, 3].Value =
                        reportData[Task.AUX3].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX3].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 12, 3].Value =
                        reportData[Task.Timer].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.Timer].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 13, 3].Value =
                        reportData[Task.Timer].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.Timer].AlignmentConstraintStatistic, null);
                    _alignmentConstraintDataWorksheet.Cells[p + 14, 3].Value =
                        reportData[Task.Evt].AlignmentConstraintStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.Evt].AlignmentConstraintStatistic, null);
                    // Evt write is the last row, p + 15, so another block on this sheet must start
                    // at p + 16 or later to avoid overwriting these rows.
                    _alignmentConstraintDataWorksheet.Cells[p + 15, 3].Value =
                        reportData[Task.Evt].AlignmentConstraintStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.Evt].AlignmentConstraintStatistic, null);
                }
            }
            catch (Exception exception)
            {
                // The class name, a method name and the exception are logged. Nothing is rethrown,
                // so callers cannot tell a failed write from success.
                LogManager.WriteErrorLog("BenefitEstimation",
                    nameof(UpdateWorkSheetForAlignmentConstraintData),
                    exception);
            }
        }

        /// <summary>
        /// Update Alignment Constraint Data Worksheet for Multi Dim Arrays and Array of Structures
        /// </summary>
        /// <param name="p">Starting peak column</param>
        /// <param name="reportData">Data which contains multiple tasks. To be write on each task sheet</param>
        /// <param name="readStr">Read name</param>
        /// <param name="writeStr">Write name</param>
        private static void UpdateWorkSheetForAlignmentConstraintDataForMultiDimArrayStruct(int p, Dictionary<Task, UnityTask> reportData,
            string readStr, string writeStr)
        {
            // Uses the same sixteen-row layout as the single-statistic version, but writes to the
            // separate multi-dimensional-array-and-structure sheet field and reads
            // AlignmentConstraintStatisticForMultiDimArrayStruct on each task.
            try
            {
                // A null dictionary leaves the sheet untouched and logs nothing.
                if (reportData != null)
                {
                    // With p = 2, MAST read lands in row 2 and MAST write in row 3, continuing in
                    // pairs through Evt write in row 17. The property is looked up by name on the
                    // runtime type, so the same exact-name rule applies.
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p, 3].Value = reportData[Task.MAST].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.MAST].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 1, 3].Value = reportData[Task.MAST].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.MAST].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 2, 3].Value = reportData[Task.FAST].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.FAST].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 3, 3].Value = reportData[Task.FAST].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.FAST].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 4, 3].Value = reportData[Task.AUX0].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.AUX0].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 5, 3].Value = reportData[Task.AUX0].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.AUX0].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 6, 3].Value = reportData[Task.AUX1].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.AUX1].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 7, 3].Value = reportData[Task.AUX1].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.AUX1].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 8, 3].Value = reportData[Task.AUX2].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.AUX2].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 9, 3].Value = reportData[Task.AUX2].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.AUX2].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 10, 3].Value = reportData[Task.AUX3].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.AUX3].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 11, 3].Value = reportData[Task.AUX3].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.AUX3].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 12, 3].Value = reportData[Task.Timer].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.Timer].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 13, 3].Value = reportData[Task.Timer].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.Timer].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 14, 3].Value = reportData[Task.Evt].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(readStr).GetValue(reportData[Task.Evt].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                    // Row p + 15 holds the last value, Evt's write count.
                    _alignmentConstraintDataWorksheetForMultiDimArrayStruct.Cells[p + 15, 3].Value = reportData[Task.Evt].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(writeStr).GetValue(reportData[Task.Evt].AlignmentConstraintStatisticForMultiDimArrayStruct, null);
                }
            }
            catch (Exception exception)
            {
                // Failures are logged and swallowed here too; rows written before the failing task
                // remain in the sheet.
                LogManager.WriteErrorLog("BenefitEstimation", nameof(UpdateWorkSheetForAlignmentConstraintData),
                    exception);
            }
        }

        /// <summary>
        /// Update Invalid Descriptors Data
        /// </summary>
        /// <param name="newFile">Current file</param>
        /// <param name="reportData">Report data</param>
        private static void UpdateInvalidDescriptorsData(FileInfo newFile, Dictionary<Task, UnityTask> reportData)
        {
            // Opening the package, picking the sheet and saving can each throw. Such failures are
            // logged and swallowed, and a failure before Save leaves the file as it was.
            try
            {
                // The using block disposes the package after Save, and the static field assigned
                // below still points at a sheet of that disposed package once the method returns.
                using (var package = new ExcelPackage(newFile))
                {
                    // The field must be set before the writers run, because
                    // UpdateWorkSheetForKdKfType writes to this shared static field rather than
                    // taking a sheet parameter. Index 3 selects the sheet by position, so
                    // inserting or reordering sheets in the workbook changes which sheet receives
                    // these values.
                    _invalidDescriptorsDataWorksheet = package.Workbook.Worksheets[3];
                    // Start rows form four groups: Md/Mf at 2, 21, 40 and 59 (19 apart), Kd/Kf at
                    // 78, 88, 98 and 108 (10 apart), array Md/Mf at 118, 135, 152 and 169 (17
                    // apart), and array Kd/Kf at 186, 195, 204 and 213 (9 apart). The last
                    // argument is true for the first eight calls and false for the eight array
                    // calls. Resizing any block means shifting every later start row.
                    UpdateWorkSheetForMdMfType(2, reportData, "MdRead", "MdWrite", true);
                    UpdateWorkSheetForMdMfType(21, reportData, "MdIndexSingleRead", "MdIndexSingleWrite", true);
                    UpdateWorkSheetForMdMfType(40, reportData, "MfRead", "MfWrite", true);
                    UpdateWorkSheetForMdMfType(59, reportData, "MfIndexSingleRead", "MfIndexSingleWrite", true);
                    // With flag true the Kd/Kf writer fills ten rows, p through p + 9, so this
                    // call covers 78 through 87 and ends just before the next start at 88.
                    UpdateWorkSheetForKdKfType(78, reportData, "KdRead", true);
                    UpdateWorkSheetForKdKfType(88, reportData, "KdIndexSingleRead", true);
                    UpdateWorkSheetForKdKfType(98, reportData, "KfRead", true);
                    UpdateWorkSheetForKdKfType(108, reportData, "KfIndexSingleRead", true);
                    // The array-named property pairs from here on all pass false as the flag.
                    UpdateWorkSheetForMdMfType(118, reportData, "MdArrayRead", "MdArrayWrite", false);
                    UpdateWorkSheetForMdMfType(135, reportData, "MdArrayIndexSingleRead", "MdArrayIndexSingleWrite",
                        false);
                    UpdateWorkSheetForMdMfType(152, reportData, "MfArrayRead", "MfArrayWrite", false);
                    UpdateWorkSheetForMdMfType(169, reportData, "MfArrayIndexSingleRead", "MfArrayIndexSingleWrite",
                        false);
                    // With false the Kd/Kf writer skips the SCREENS row and fills nine rows, so
                    // this call covers 186 through 194. That is why these starts are 9 apart
                    // instead of 10, and the last block ends at row 221.
                    UpdateWorkSheetForKdKfType(186, reportData, "KdArrayRead", false);
                    UpdateWorkSheetForKdKfType(195, reportData, "KdArrayIndexSingleRead", false);
                    UpdateWorkSheetForKdKfType(204, reportData, "KfArrayRead", false);
                    UpdateWorkSheetForKdKfType(213, reportData, "KfArrayIndexSingleRead", false);
                    package.Save();
                }
            }
            catch (Exception exception)
            {
                // The exception is logged with the class and method names and is not rethrown.
                LogManager.WriteErrorLog("BenefitEstimation", nameof(UpdateInvalidDescriptorsData),
               exception);
            }
        }

        /// <summary>
        /// Update statistics data for KD and KF types
        /// </summary>
        /// <param name="p">Position</param>
        /// <param name="reportData">Report data</param>
        /// <param name="readStr">Read value</param>
        /// <param name="flag">Flag</param>
        private static void UpdateWorkSheetForKdKfType(int p, Dictionary<Task, UnityTask> reportData,
            string readStr, bool flag)
        {
            try
            {
                // A null dictionary writes nothing and skips the log.
                if (reportData != null)
                {
                    // Writes one row per task, read value only: MAST, FAST, AUX0, AUX1, AUX2,
                    // AUX3, Timer and Evt at p through p + 7, then TABLES at p + 8. As in the
                    // alignment writers, each value comes by reflection from the readStr property
                    // of InvalidDescriptorStatistic. An unknown name or a task missing from the
                    // dictionary throws and is caught, leaving earlier rows written.
                    _invalidDescriptorsDataWorksheet.Cells[p, 3].Value =
                        reportData[Task.MAST].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.MAST].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 1, 3].Value =
                        reportData[Task.FAST].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.FAST].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 2, 3].Value =
                        reportData[Task.AUX0].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX0].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 3, 3].Value =
                        reportData[Task.AUX1].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX1].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 4, 3].Value =
                        reportData[Task.AUX2].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX2].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 5, 3].Value =
                        reportData[Task.AUX3].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX3].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 6, 3].Value =
                        reportData[Task.Timer].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.Timer].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 7, 3].Value =
                        reportData[Task.Evt].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.Evt].InvalidDescriptorStatistic, null);
                    // TABLES is written whatever the flag, so reportData must contain a TABLES
                    // entry on every call.
                    _invalidDescriptorsDataWorksheet.Cells[p + 8, 3].Value =
                        reportData[Task.TABLES].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.TABLES].InvalidDescriptorStatistic, null);
                    // The flag adds SCREENS at p + 9. With p = 78, TABLES lands on row 86 and
                    // SCREENS on 87. When false, row p + 9 is left untouched and the dictionary
                    // need not hold SCREENS.
                    if (flag)
                    {
                        _invalidDescriptorsDataWorksheet.Cells[p + 9, 3].Value =
                            reportData[Task.SCREENS].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                                .GetValue(reportData[Task.SCREENS].InvalidDescriptorStatistic, null);
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are logged and swallowed, so the caller's remaining block writers still
                // run.
                LogManager.WriteErrorLog("BenefitEstimation",
                    nameof(UpdateWorkSheetForKdKfType),
                    exception);
            }
        }
    }
}
