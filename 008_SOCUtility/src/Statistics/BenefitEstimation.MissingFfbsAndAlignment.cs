/*
 * Builds HTML fragments for a report about a Unity file and appends them, in call order, to the
 * shared EvaluationReportString buffer: a source-file identification table, three missing-FFB
 * tables (Orange, Green and Blue subsets) with instance counts per language, and
 * alignment-constraint tables per task and read/write direction. Each section builder concatenates
 * rows from a per-row helper. A helper returns an empty string when its total is not positive or
 * an exception occurs, so such rows are dropped, and a section with no rows is left out together
 * with its headings. Missing-FFB counts come from MissingFfbDataForAllLanguage. Alignment counts
 * are read by reflection from the AlignmentConstraintStatistic of each task in reportData, using
 * property names passed as strings. Exceptions are logged through LogManager and not rethrown.
 */
namespace SOCUtility.Statistics
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Resources = SOCResources.Resources;
    using UnityDataModelInterfaces;

    /// <summary>
    /// This class evaluate the unity file for the benefit estimation and save the results into html reports
    /// </summary>
    public partial class BenefitEstimation
    {
        /// <summary>
        /// Writes the source-file identification block. A heading table comes first, then a table
        /// of label/value rows for file name, project version, generating product, date, CPU
        /// family, part number and firmware version. Labels come from resources looked up by key,
        /// and values are inserted as they are. Any exception, for example a null path, Header or
        /// PlcInfo, is caught and logged, so building the rest of the report carries on.
        /// </summary>
        private static void UpdateSourceFileIDDataInReport(IGeneralInformation generalInformation, string unityfilePath, string plcType)
        {
            try
            {
                // The file name is the segment after the last Path.DirectorySeparatorChar. For
                // example, "C:\work\app1" on Windows splits into "C:", "work" and "app1", and
                // "app1" is kept. A path without that separator is kept whole, including a path
                // that uses only '/' on Windows.
                var unityFilePathWithoutDirectory = unityfilePath.Split(Path.DirectorySeparatorChar);
                // Count() - 1 is the last index. Split on a non-null string always returns at
                // least one element, so this index is never negative.
                var unityfileName = unityFilePathWithoutDirectory[unityFilePathWithoutDirectory.Count() - 1];
                // The heading table's only header cell is the SourceFileID resource. The details
                // table opened by the next append stays open until the append after the date row
                // closes it.
                EvaluationReportString.Append(
                    "<table style=\"width:100%\"><tr><th style=\"background-color:#FFFACD\">" +
                    Resources.ResourceLoader.GetResource("SourceFileID") + " </th></tr></table>");
                EvaluationReportString.Append(
                    "<table style=\"width:100%\"><tr><td>" + Resources.ResourceLoader.GetResource("Name_Lbl") +
                    " </td><th>" + unityfileName + "</th></tr><tr><td>" +
                    Resources.ResourceLoader.GetResource("ProjectVersion") + ": </td><th>" +
                    generalInformation.Content.Version + "</th></tr><tr><td>" +
                    Resources.ResourceLoader.GetResource("GeneratedWith") + ": </td><th>" +
                    generalInformation.Header.Product + "</th></tr>");
                // A null DateTime still produces a Date row, with an empty cell, so the table
                // keeps the same rows either way.
                if (generalInformation.Header.DateTime != null)
                {
                    // Only the segment after the first '#' is shown: "A#B" shows "B", and "A#B#C"
                    // still shows "B". A value with no '#' makes timeStamps[1] throw, and that
                    // ends in the catch below.
                    var timeStamps = generalInformation.Header.DateTime.Split(new[] { '#' });
                    EvaluationReportString.Append(
                        "<tr><td>" + Resources.ResourceLoader.GetResource("Date") + ": </td><th>" + timeStamps[1] +
                        "</th></tr>");
                }
                else
                {
                    EvaluationReportString.Append(
                        "<tr><td>" + Resources.ResourceLoader.GetResource("Date") + ": </td><td> </td></tr>");
                }

                // CPU family is the plcType argument, not a value from generalInformation, while
                // part number and firmware version come from PlcInfo. This append closes the
                // details table.
                EvaluationReportString.Append(
                    "<tr><td>" + Resources.ResourceLoader.GetResource("CPUFamily") + ": </td><th>" + plcType +
                    "</th></tr><tr><td>" + Resources.ResourceLoader.GetResource("Type") + ": </td><th>" +
                    generalInformation.PlcInfo.PartNumber + "</th></tr><tr><td>" +
                    Resources.ResourceLoader.GetResource("FirmwareVersion") + ": </td><th>" +
                    generalInformation.PlcInfo.Version + "</th></tr></table>");
            }
            catch (Exception e)
            {
                // The exception is logged instead of rethrown, so a failure in this block does not
                // stop the remaining sections from being appended.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateSourceFileIDDataInReport", e);
            }
        }
        /// <summary>
        /// Appends the three missing-FFB sections in the order Orange, Green, Blue. A section with
        /// no instances of any of its names returns an empty string and adds nothing, not even its
        /// heading.
        /// </summary>
        private static void UpdateMissingFfBsDataInReport(Dictionary<Task, UnityTask> reportData)
        {
            EvaluationReportString.Append(MissingFfBsOrangeDataForReport(reportData));
            EvaluationReportString.Append(MissingFfBsGreenDataForReport(reportData));
            EvaluationReportString.Append(MissingFfBsBlueDataForReport(reportData));
        }
        /// <summary>
        /// Blue subset: twelve fixed names, each turned into a row by GetMissingFfBsData, under a
        /// first-column heading taken from the PL7_EFs resource.
        /// </summary>
        private static string MissingFfBsBlueDataForReport(Dictionary<Task, UnityTask> reportData)
        {
            // The order of concatenation is the row order in the table. A name whose total is zero
            // contributes an empty string, so only names with instances appear.
            var missingFfBsString =
                GetMissingFfBsData(reportData, "ADD_TOD_PL7") + GetMissingFfBsData(reportData, "SUB_TOD_PL7") +
                GetMissingFfBsData(reportData, "ADD_DT_PL7") + GetMissingFfBsData(reportData, "SUB_DT_PL7") +
                GetMissingFfBsData(reportData, "TIME_DINT_TO_STRING") +
                GetMissingFfBsData(reportData, "DATE_DINT_TO_STRING") +
                GetMissingFfBsData(reportData, "DT_ARINT_TO_STRING") +
                GetMissingFfBsData(reportData, "TOD_DINT_TO_STRING") +
                GetMissingFfBsData(reportData, "DAY_OF_WEEK") + GetMissingFfBsData(reportData, "DELTA_D") +
                GetMissingFfBsData(reportData, "DELTA_DT") + GetMissingFfBsData(reportData, "DELTA_TOD");
            // An empty string here means no row survived. In that case the whole section, headings
            // included, is skipped and string.Empty is returned.
            if (missingFfBsString != string.Empty)
            {
                // The header columns LD, FBD, ST, IL and Total must stay in step with the cell
                // order GetMissingFfBsData writes: language indexes 1, 2, 0 and 3, then their sum.
                return "<table style=\"width:100%\"> <tr> <th style=\"background-color:#FFFACD\">" +
                       Resources.ResourceLoader.GetResource("MissingFFBs") + " - \"" +
                       Resources.ResourceLoader.GetResource("Blue") + "\" " +
                       Resources.ResourceLoader.GetResource("Subset") + "</th></tr></table> <table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("PL7_EFs") + "</th><th style=\"background-color:#B2FFFF\">LD - " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">FBD- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">ST- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th>\t<th style=\"background-color:#B2FFFF\">IL- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th>\t<th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Total") + "- " + Resources.ResourceLoader.GetResource("NumberofInstances") +
                       "</th></tr>" + missingFfBsString + "</table><br /><br />";
            }

            return string.Empty;
        }
        /// <summary>
        /// Green subset: seven names under the PL7_EFBs_and_Procedures heading, following the same
        /// rule of leaving out a section that has no rows.
        /// </summary>
        private static string MissingFfBsGreenDataForReport(Dictionary<Task, UnityTask> reportData)
        {
            var missingFfBsString = GetMissingFfBsData(reportData, "PL7_DRUM") +
                                    GetMissingFfBsData(reportData, "PL7_TON") +
                                    GetMissingFfBsData(reportData, "PL7_TOF") +
                                    GetMissingFfBsData(reportData, "PL7_TP") + GetMissingFfBsData(reportData, "FTON") +
                                    GetMissingFfBsData(reportData, "FTOF") + GetMissingFfBsData(reportData, "FTP");
            if (missingFfBsString != string.Empty)
            {
                return "<table style=\"width:100%\"> <tr> <th style=\"background-color:#FFFACD\">" +
                       Resources.ResourceLoader.GetResource("MissingFFBs") + " - \"" +
                       Resources.ResourceLoader.GetResource("Green") + "\" " +
                       Resources.ResourceLoader.GetResource("Subset") + "</th></tr> </table> <table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("PL7_EFBs_and_Procedures") +
                       "</th><th style=\"background-color:#B2FFFF\">LD - " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">FBD- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">ST- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th>\t<th style=\"background-color:#B2FFFF\">IL- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th>\t<th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Total") + "- " + Resources.ResourceLoader.GetResource("NumberofInstances") +
                       "</th></tr>" + missingFfBsString + "</table><br /><br />";
            }

            return string.Empty;
        }
        /// <summary>
        /// Orange subset: five names under the PL7_3_SFBs heading. It appears first in the report
        /// because UpdateMissingFfBsDataInReport appends it first.
        /// </summary>
        private static string MissingFfBsOrangeDataForReport(Dictionary<Task, UnityTask> reportData)
        {
            var missingFfBsString =
                GetMissingFfBsData(reportData, "PL7_3_TIMER") + GetMissingFfBsData(reportData, "PL7_COUNTER") +
                GetMissingFfBsData(reportData, "PL7_MONOSTABLE") +
                GetMissingFfBsData(reportData, "PL7_REGISTER_32") +
                GetMissingFfBsData(reportData, "PL7_REGISTER_255");
            if (missingFfBsString != string.Empty)
            {
                return "<table style=\"width:100%\"> <tr> <th style=\"background-color:#FFFACD\">" +
                       Resources.ResourceLoader.GetResource("MissingFFBs") + " - \"" +
                       Resources.ResourceLoader.GetResource("Orange") + "\" " +
                       Resources.ResourceLoader.GetResource("Subset") + "</th></tr></table><table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("PL7_3_SFBs") + "</th><th style=\"background-color:#B2FFFF\">LD - " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">FBD- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">ST- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">IL- " +
                       Resources.ResourceLoader.GetResource("NumberofInstances") + "</th><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Total") + "- " + Resources.ResourceLoader.GetResource("NumberofInstances") +
                       "</th></tr>" + missingFfBsString + "</table><br /><br />";
            }

            return string.Empty;
        }
        /// <summary>
        /// Builds one table row for dfbName: four per-language counts from
        /// MissingFfbDataForAllLanguage and a total cell. Each count is fetched twice, once parsed
        /// for the total and once as text for its cell, so the helper has to return the same value
        /// both times. Example: indexes 1, 2, 0 and 3 return "2", "0", "1" and "0", giving cells 2,
        /// 0, 1, 0 and a total of 3, so the row is returned.
        /// </summary>
        private static string GetMissingFfBsData(Dictionary<Task, UnityTask> reportData, string dfbName)
        {
            try
            {
                // int.Parse with InvariantCulture accepts only integer text such as "12". Text
                // like "1.5", an empty string or null throws, and the catch turns that into an
                // empty string, which drops the row.
                var total = int.Parse(MissingFfbDataForAllLanguage(reportData, dfbName, 1), CultureInfo.InvariantCulture) +
                            int.Parse(MissingFfbDataForAllLanguage(reportData, dfbName, 2), CultureInfo.InvariantCulture) +
                            int.Parse(MissingFfbDataForAllLanguage(reportData, dfbName, 0), CultureInfo.InvariantCulture) +
                            int.Parse(MissingFfbDataForAllLanguage(reportData, dfbName, 3), CultureInfo.InvariantCulture);
                // Writing cells in the order 1, 2, 0, 3 puts index 1 under LD, 2 under FBD, 0
                // under ST and 3 under IL, matching the section headers.
                var missingFfBsString = "<tr><td>" + dfbName + "</td><td>" +
                                        MissingFfbDataForAllLanguage(reportData, dfbName, 1) + "</td><td>" +
                                        MissingFfbDataForAllLanguage(reportData, dfbName, 2) + "</td><td>" +
                                        MissingFfbDataForAllLanguage(reportData, dfbName, 0) + "</td><td>" +
                                        MissingFfbDataForAllLanguage(reportData, dfbName, 3) + "</td><th style=\"background-color:#B2FFFF\">" +
                                        total + "</th></tr>";
                // Rows with a total of zero or less are left out. This is what lets a whole
                // section disappear when nothing is missing.
                if (total > 0)
                {
                    return missingFfBsString;
                }

                return string.Empty;
            }
            catch (Exception e)
            {
                // A failure in any lookup drops only this row. The other names and sections are
                // still built.
                LogManager.WriteErrorLog("BenefitEstimation", "GetMissingFfBsData", e);
                return string.Empty;
            }
        }
        /// <summary>
        /// Appends the four alignment-constraint sections in the order single variables, arrays,
        /// multi-dimensional arrays, structures. Each section is left out when it produces no rows.
        /// </summary>
        private static void UpdateAlignmentConstraintDataInReport(Dictionary<Task, UnityTask> reportData, string plcType)
        {
            EvaluationReportString.Append(AlignmentConstraintSingleVarDataForReport(reportData, plcType));
            EvaluationReportString.Append(AlignmentConstraintArrayVarDataForReport(reportData, plcType));
            EvaluationReportString.Append(AlignmentConstraintMultiDimArrayVarDataForReport(reportData, plcType));
            EvaluationReportString.Append(AlignmentConstraintStructVarDataForReport(reportData, plcType));
        }
        /// <summary>
        /// Structure section: sixteen rows, one per task and direction. The tasks are MAST, FAST,
        /// AUX0 to AUX3, Timer shown as TIME EVENT and Evt shown as IO EVENT, each with READ before
        /// WRITE. Each row carries a single count, so the table has only Logic and Total columns.
        /// </summary>
        private static string AlignmentConstraintStructVarDataForReport(Dictionary<Task, UnityTask> reportData, string plcType)
        {
            // Each Task is passed to the per-row helper as an int index, and the row labels are
            // literal text rather than resources. Only the two property names StructRead and
            // StructWrite are used, once per task.
            var alignmentConstraintString = GetStringAlignmentConstraintForStruct(reportData, (int)Task.MAST, "MAST - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.MAST, "MAST - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.FAST, "FAST - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.FAST, "FAST - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX0, "AUX0 - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX0, "AUX0 - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX1, "AUX1 - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX1, "AUX1 - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX2, "AUX2 - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX2, "AUX2 - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX3, "AUX3 - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.AUX3, "AUX3 - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.Timer, "TIME EVENT - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.Timer, "TIME EVENT - WRITE", "StructWrite") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.Evt, "IO EVENT - READ", "StructRead") +
                                            GetStringAlignmentConstraintForStruct(reportData, (int)Task.Evt, "IO EVENT - WRITE", "StructWrite");
            // If no task and direction has a positive count, the section, headings included, is
            // left out.
            if (alignmentConstraintString != string.Empty)
            {
                return "<table style=\"width:100%\"><tr><th style=\"background-color:#FFFACD\">" +
                       Resources.ResourceLoader.GetResource("AlignmentConstraint") + " - " +
                       Resources.ResourceLoader.GetResource("StructureVariables") + "</th></tr></table><table style=\"width:100%\"> <tr><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Logic") + "</th><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Total") + "</th></tr>" + alignmentConstraintString + "</table><br /><br />";
            }

            return string.Empty;
        }
        /// <summary>
        /// Returns a two-cell row with logicArea and the count for propertyName under task
        /// indexNum. It returns an empty string when the count is not positive or when the lookup
        /// throws.
        /// </summary>
        private static string GetStringAlignmentConstraintForStruct(Dictionary<Task, UnityTask> reportData, int indexNum, string logicArea, string propertyName)
        {
            try
            {
                // The count is read through the multi-dimensional array helper, keyed by the
                // property name in propertyName.
                int totalNoAlignmentConstraints = GetTheValidDataAlignmentConstraintForMultiDimArray(propertyName, reportData, indexNum);
                // A count of zero yields no row, which keeps quiet tasks out of the structure
                // table.
                if (totalNoAlignmentConstraints > 0)
                {
                    return "<tr><td>" + logicArea + "</td><td>" + totalNoAlignmentConstraints + "</td></tr>";
                }

                return string.Empty;
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "GetStringAlignmentConstraint", e);
                return string.Empty;
            }
        }
        /// <summary>
        /// Single-variable section: sixteen rows, eight tasks with READ before WRITE, each summing
        /// eight per-type counts. The property names follow the pattern type, then "Single", then
        /// direction, for example "DintSingleRead". They are resolved by reflection, so they must
        /// match the property names on AlignmentConstraintStatistic exactly.
        /// </summary>
        private static string AlignmentConstraintSingleVarDataForReport(Dictionary<Task, UnityTask> reportData, string plcType)
        {
            // The arguments after logicArea are in DINT, UDINT, DWORD, REAL, DATE, TIME, TOD, DT
            // order, which is the column order of the header below. Swapping two names puts counts
            // in the wrong columns without raising any error.
            var alignmentConstraintString = GetStringAlignmentConstraint(reportData, (int)Task.MAST, "MAST - READ", "DintSingleRead",
                "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead", "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.MAST, "MAST - WRITE", "DintSingleWrite",
                                                "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite", "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.FAST, "FAST - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.FAST, "FAST - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX0, "AUX0 - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX0, "AUX0 - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX1, "AUX1 - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX1, "AUX1 - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX2, "AUX2 - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX2, "AUX2 - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX3, "AUX3 - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.AUX3, "AUX3 - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.Timer, "TIME EVENT - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.Timer, "TIME EVENT - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.Evt, "IO EVENT - READ", "DintSingleRead", "UdintSingleRead", "DwordSingleRead", "RealSingleRead", "DateSingleRead",
                                                "TimeSingleRead", "TodSingleRead", "DtSingleRead") +
                                            GetStringAlignmentConstraint(reportData, (int)Task.Evt, "IO EVENT - WRITE", "DintSingleWrite", "UdintSingleWrite", "DwordSingleWrite", "RealSingleWrite", "DateSingleWrite",
                                                "TimeSingleWrite", "TodSingleWrite", "DtSingleWrite");
            // With every row empty, the section is left out and string.Empty is returned.
            if (alignmentConstraintString != string.Empty)
            {
                // The header has ten columns: Logic, eight type columns and Total. These match the
                // ten cells per row produced by GetStringAlignmentConstraint.
                return "<table style=\"width:100%\"><tr><th style=\"background-color:#FFFACD\">" +
                       Resources.ResourceLoader.GetResource("AlignmentConstraint") + " - " +
                       Resources.ResourceLoader.GetResource("SingleVariables") + "</th></tr></table><table style=\"width:100%\"> <tr><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Logic") + "</th><th style=\"background-color:#B2FFFF\">DINT</th><th style=\"background-color:#B2FFFF\">UDINT</th><th style=\"background-color:#B2FFFF\">DWORD</th>\t<th style=\"background-color:#B2FFFF\">REAL</th>\t<th style=\"background-color:#B2FFFF\">DATE</th><th style=\"background-color:#B2FFFF\">TIME</th><th style=\"background-color:#B2FFFF\">TOD</th>\t<th style=\"background-color:#B2FFFF\">DT</th>\t<th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Total") + "</th>\t</tr>" +
                       alignmentConstraintString + "</table><br /><br />";
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds one row for a task and direction. Each of the eight property names is turned into
        /// a count, the counts fill the type cells, and their sum fills the Total cell. Each count
        /// is read twice, once for the sum and once for its cell. Example: DintSingleRead = 2 and
        /// RealSingleRead = 1 with the rest 0 give cells 2, 0, 0, 1, 0, 0, 0, 0 and a total of 3.
        /// </summary>
        private static string GetStringAlignmentConstraint(Dictionary<Task, UnityTask> reportData, int indexNum, string logicArea, string dintProperty,
            string udintProperty, string dwordProperty, string realProperty, string dateProperty, string timeProperty, string todProperty, string dtProperty)
        {
            try
            {
                // A name that cannot be resolved counts as 0 here instead of failing, because
                // GetTheValidDataAlignmentConstraint catches its own errors. Such a failure shows
                // up only in the error log, not in the row.
                var totalNoAlignmentConstraints =
                    GetTheValidDataAlignmentConstraint(dintProperty, reportData, indexNum) + GetTheValidDataAlignmentConstraint(udintProperty, reportData, indexNum) + GetTheValidDataAlignmentConstraint(dwordProperty, reportData, indexNum) +
                    GetTheValidDataAlignmentConstraint(realProperty, reportData, indexNum) +
                    GetTheValidDataAlignmentConstraint(dateProperty, reportData, indexNum) +
                    GetTheValidDataAlignmentConstraint(timeProperty, reportData, indexNum) +
                    GetTheValidDataAlignmentConstraint(todProperty, reportData, indexNum) +
                    GetTheValidDataAlignmentConstraint(dtProperty, reportData, indexNum);
                var alignmentConstraintString = "<tr><td>" + logicArea + "</td><td>" + GetTheValidDataAlignmentConstraint(dintProperty, reportData, indexNum) +
                                                "</td><td>" + GetTheValidDataAlignmentConstraint(udintProperty, reportData, indexNum) + "</td><td>" +
                                                GetTheValidDataAlignmentConstraint(dwordProperty, reportData, indexNum) + "</td><td>" +
                                                GetTheValidDataAlignmentConstraint(realProperty, reportData, indexNum) + "</td><td>" +
                                                GetTheValidDataAlignmentConstraint(dateProperty, reportData, indexNum) + "</td><td>" +
                                                GetTheValidDataAlignmentConstraint(timeProperty, reportData, indexNum) + "</td><td>" +
                                                GetTheValidDataAlignmentConstraint(todProperty, reportData, indexNum) + "</td><td>" +
                                                GetTheValidDataAlignmentConstraint(dtProperty, reportData, indexNum) + "</td><th style=\"background-color:#B2FFFF\">" + totalNoAlignmentConstraints + "</th></tr>";
                // Rows with a total of zero are dropped. A whole section is left out when all of
                // its rows are dropped.
                if (totalNoAlignmentConstraints > 0)
                {
                    return alignmentConstraintString;
                }

                return string.Empty;
            }
            catch (Exception e)
            {
                // This method and GetStringAlignmentConstraintForStruct both log under the name
                // GetStringAlignmentConstraint, so a log entry alone does not tell which section
                // it came from.
                LogManager.WriteErrorLog("BenefitEstimation", "GetStringAlignmentConstraint", e);
                return string.Empty;
            }
        }
        /// <summary>
        /// Reads one count. It looks up reportData by the Task whose value is indexNum and takes
        /// that task's AlignmentConstraintStatistic. It then finds the public property named
        /// inputString on the object's runtime type and parses the value's ToString() as an
        /// integer. It returns 0 for an empty name and for any failure.
        /// </summary>
        private static int GetTheValidDataAlignmentConstraint(string inputString, Dictionary<Task, UnityTask> reportData, int indexNum)
        {
            try
            {
                // An empty name is the only case skipped without an exception. A null name passes
                // this check, GetProperty(null) throws ArgumentNullException, and the catch yields
                // 0.
                if (inputString != string.Empty)
                {
                    // Cases that end in the catch: the Task key missing from reportData, a null
                    // AlignmentConstraintStatistic, no public property with that exact
                    // case-sensitive name (GetProperty returns null, so the GetValue call throws),
                    // a null property value, or text that is not an integer within int range.
                    return int.Parse(
                        reportData[(Task)indexNum].AlignmentConstraintStatistic.GetType()
                            .GetProperty(inputString)
                            .GetValue(
                                reportData[(Task)indexNum].AlignmentConstraintStatistic, null).ToString(),
                        CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                // Each failure is logged once per call. Since GetStringAlignmentConstraint reads
                // every count twice, one bad name produces two log entries for each row that uses
                // it.
                LogManager.WriteErrorLog("BenefitEstimation", "GetTheValidDataAlignmentConstraint", e);
            }

            // 0 stands both for no constraints and for a failed lookup, and the report shows both
            // the same way.
            return 0;
        }
        /// <summary>
        /// Array section: the same sixteen task and direction rows and eight type columns as the
        /// single-variable section. It reads properties named type, then "Array", then direction,
        /// such as "DintArrayRead".
        /// </summary>
        private static string AlignmentConstraintArrayVarDataForReport(Dictionary<Task, UnityTask> reportData, string plcType)
        {
            // Row order is MAST, FAST, AUX0 to AUX3, TIME EVENT and IO EVENT, with READ before
            // WRITE. The argument order again follows the header's type columns.
            var alignmentConstraintString =
                GetStringAlignmentConstraint(reportData, (int)Task.MAST, "MAST - READ", "DintArrayRead", "UdintArrayRead",
                    "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraint(reportData, (int)Task.MAST, "MAST - WRITE", "DintArrayWrite", "UdintArrayWrite",
                    "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.FAST, "FAST - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.FAST, "FAST - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.AUX0, "AUX0 - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.AUX0, "AUX0 - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.AUX1, "AUX1 - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.AUX1, "AUX1 - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.AUX2, "AUX2 - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.AUX2, "AUX2 - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.AUX3, "AUX3 - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.AUX3, "AUX3 - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.Timer, "TIME EVENT - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.Timer, "TIME EVENT - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") + GetStringAlignmentConstraint(reportData, (int)Task.Evt, "IO EVENT - READ",
                    "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") + GetStringAlignmentConstraint(reportData, (int)Task.Evt, "IO EVENT - WRITE",
                    "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite");
            // With no row that has a positive total, the array section is left out.
            if (alignmentConstraintString != string.Empty)
            {
                // The column layout is the same as the single-variable header, and only the
                // section title resource, ArrayofVariables, differs.
                return "<table style=\"width:100%\"><tr><th style=\"background-color:#FFFACD\">" +
                       Resources.ResourceLoader.GetResource("AlignmentConstraint") + " - " +
                       Resources.ResourceLoader.GetResource("ArrayofVariables") + "</th></tr></table><table style=\"width:100%\"> <tr><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Logic") + "</th><th style=\"background-color:#B2FFFF\">DINT</th><th style=\"background-color:#B2FFFF\">UDINT</th><th style=\"background-color:#B2FFFF\">DWORD</th><th style=\"background-color:#B2FFFF\">REAL</th><th style=\"background-color:#B2FFFF\">DATE</th><th style=\"background-color:#B2FFFF\">TIME</th><th style=\"background-color:#B2FFFF\">TOD</th><th style=\"background-color:#B2FFFF\">DT</th><th style=\"background-color:#B2FFFF\">" +
                       Resources.ResourceLoader.GetResource("Total") + "</th></tr>" + alignmentConstraintString + "</table><br /><br />";
            }

            return string.Empty;
        }
    }
}
