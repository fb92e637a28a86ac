/*
 * Builds the HTML tables for alignment-constraint and invalid-address-descriptor statistics, and
 * assembles, saves and converts the full conversion report. Each table method calls a row builder
 * once per task area and read/write direction. Each row builder pulls counts by property name, by
 * reflection, from that task's statistics object in reportData. A row is produced only when its
 * counts add up to more than zero, and a table only when at least one row exists, so empty
 * sections disappear from the report. The results go into the shared static builders
 * EvaluationReportString and ConversionReportString, and CreateConversionReport clears and refills
 * the latter before writing it to an HTML file and then to a PDF made from that file.
 */
using SOCResources.Resources;
using SOCUtility.Constants;
using SOCUtility.UmacPdfGenerator;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityDataModelInterfaces;

namespace SOCUtility.Statistics
{
    public partial class BenefitEstimation
    {
        /// <summary>
        /// Returns the multidimensional-array alignment table as an HTML string, or an empty string
        /// when no task has a nonzero count. The rows come from 16 calls, one read row and one
        /// write row for each of MAST, FAST, AUX0 to AUX3, the timer task and the I/O event task,
        /// and their order here is the row order in the table.
        /// </summary>
        private static string AlignmentConstraintMultiDimArrayVarDataForReport(Dictionary<Task, UnityTask> reportData, string plcType)
        {
            // Each call returns either one complete table row or an empty string, so plain
            // concatenation keeps only the rows that have data. The eight property names must be
            // given in the same order as the DINT through DT column headers below, otherwise the
            // counts land under the wrong type.
            string strAlignmentTableData =
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.MAST, "MAST - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.MAST, "MAST - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.FAST, "FAST - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.FAST, "FAST - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX0, "AUX0 - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
               GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX0, "AUX0 - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
               GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX1, "AUX1 - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX1, "AUX1 - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX2, "AUX2 - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX2, "AUX2 - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX3, "AUX3 - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.AUX3, "AUX3 - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.Timer, "TIME EVENT - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.Timer, "TIME EVENT - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.Evt, "IO EVENT - READ", "DintArrayRead", "UdintArrayRead", "DwordArrayRead", "RealArrayRead", "DateArrayRead", "TimeArrayRead", "TodArrayRead", "DtArrayRead") +
                GetStringAlignmentConstraintForMultiDimArray(reportData, (int)Task.Evt, "IO EVENT - WRITE", "DintArrayWrite", "UdintArrayWrite", "DwordArrayWrite", "RealArrayWrite", "DateArrayWrite", "TimeArrayWrite", "TodArrayWrite", "DtArrayWrite");

            // An empty result means every row had a zero total, and the whole section, title
            // included, is then left out.
            if (strAlignmentTableData != string.Empty)
            {
                // A one-cell title table is followed by a second table whose header row has a
                // Logic column, eight type columns and a Total column. That makes ten cells, which
                // matches the ten cells each row builder emits.
                return "<table style=\"width:100%\">" +
                       "<tr><th style=\"background-color:#FFFACD\">" + ResourceLoader.GetResource("AlignmentConstraint")?.ToString() + " - " + ResourceLoader.GetResource("MultiDimArrayofVariables")?.ToString() + "</th></tr>" +
                       "</table>" +
                       "<table style=\"width:100%\">" +
                       " <tr><th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Logic")?.ToString() + "</th>" +
                       "<th style=\"background-color:#B2FFFF\">DINT</th>" +
                       "<th style=\"background-color:#B2FFFF\">UDINT</th>" +
                       "<th style=\"background-color:#B2FFFF\">DWORD</th>" +
                       "<th style=\"background-color:#B2FFFF\">REAL</th>" +
                       "<th style=\"background-color:#B2FFFF\">DATE</th>" +
                       "<th style=\"background-color:#B2FFFF\">TIME</th>" +
                       "<th style=\"background-color:#B2FFFF\">TOD</th>" +
                       "<th style=\"background-color:#B2FFFF\">DT</th>" +
                       "<th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Total")?.ToString() + "</th></tr>" +
                       strAlignmentTableData +
                       "</table><br /><br />";
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds one table row for a task area, or returns an empty string. For example, if
        /// DintArrayRead is 2, RealArrayRead is 1 and the other six are 0, totalData is 3 and the
        /// row reads MAST - READ, 2, 0, 0, 1, 0, 0, 0, 0, with 3 in the highlighted total cell.
        /// </summary>
        private static string GetStringAlignmentConstraintForMultiDimArray(Dictionary<Task, UnityTask> reportData,
            int indexNum, string logicArea, string dintProperty, string udintProperty, string dwordProperty, string realProperty, string dateProperty, string timeProperty,
            string todProperty, string dtProperty)
        {
            try
            {
                // Each count is fetched here for the sum and then fetched again for its own cell
                // below, so every property is read by reflection twice per row.
                int totalData = GetTheValidDataAlignmentConstraintForMultiDimArray(dintProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(udintProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(dwordProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(realProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(dateProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(timeProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(todProperty, reportData, indexNum) +
                                GetTheValidDataAlignmentConstraintForMultiDimArray(dtProperty, reportData, indexNum);
                // The total cell is a th with the header colour, which sets it apart from the
                // plain td data cells.
                string stringSearch = "<tr><td>" + logicArea + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(dintProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(udintProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(dwordProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(realProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(dateProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(timeProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(todProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataAlignmentConstraintForMultiDimArray(dtProperty, reportData, indexNum).ToString() + "</td><th style=\"background-color:#B2FFFF\">" + totalData.ToString() + "</th></tr>";

                // Only a positive total keeps the row, so a task area whose counts are all zero
                // produces no row at all.
                if (totalData > 0)
                {
                    return stringSearch;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {

                // Any exception drops only this row, and the rest of the table is still built. The
                // error is logged under the label GetStringAlignmentConstraint.
                LogManager.WriteErrorLog("BenefitEstimation", "GetStringAlignmentConstraint", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads one count by name from the AlignmentConstraintStatisticForMultiDimArrayStruct of
        /// the task selected by indexNum. An empty name or a null reportData gives 0 without
        /// logging. A failure such as a missing task key or a value that does not parse is logged,
        /// and it also gives 0.
        /// </summary>
        private static int GetTheValidDataAlignmentConstraintForMultiDimArray(string inputString, Dictionary<Task, UnityTask> reportData, int indexNum)
        {
            try
            {
                // An empty property name is how a caller asks for a column that should always show
                // 0.
                if (inputString != "" && reportData != null)
                {
                    // GetProperty returns null for an unknown name, the null-conditional chain
                    // then yields null, and ?? turns that into an empty string. int.Parse then
                    // throws on the empty string, and the catch below reports it as 0. Invariant
                    // culture keeps parsing from depending on the machine's locale.
                    return int.Parse(reportData[(Task)indexNum].AlignmentConstraintStatisticForMultiDimArrayStruct.GetType().GetProperty(inputString)?.GetValue(reportData[(Task)indexNum].AlignmentConstraintStatisticForMultiDimArrayStruct, null)?.ToString() ?? string.Empty, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "GetTheValidDataAlignmentConstraintForMultiDimArray", ex);
            }
            // Reached for an empty name, a null reportData, or any caught exception.
            return 0;
        }

        /// <summary>
        /// Appends the single-variable table and then the array table to EvaluationReportString,
        /// and this order is the order in which they appear in the report. Either table may add
        /// nothing if all its counts are zero.
        /// </summary>
        private static void UpdateInvalidDescriptorsDataInReport(Dictionary<Task, UnityTask> reportData)
        {
            EvaluationReportString.Append(InvalidDescriptorsSingleVarDataForReport(reportData));
            EvaluationReportString.Append(InvalidDescriptorsArrayVarDataForReport(reportData));
        }

        /// <summary>
        /// Returns the single-variable invalid-descriptor table as HTML, or an empty string. It has
        /// 19 possible rows: read and write for the eight tasks, one row for animation tables, and
        /// read and write for screens.
        /// </summary>
        private static string InvalidDescriptorsSingleVarDataForReport(Dictionary<Task, UnityTask> reportData)
        {
            // Write rows pass empty names for the %KD and %KF columns, so those four cells always
            // show 0 on write rows and add nothing to the total. The animation-tables row uses
            // only the read properties.
            string strInvalidAddressData =
                GetStringInvalidAddressDescriptors(reportData, (int)Task.MAST, "MAST - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.MAST, "MAST - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.FAST, "FAST - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.FAST, "FAST - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX0, "AUX0 - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX0, "AUX0 - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX1, "AUX1 - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX1, "AUX1 - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX2, "AUX2 - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead",
                    "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX2, "AUX2 - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX3, "AUX3 - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead",
                    "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX3, "AUX3 - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Timer, "TIME EVENT - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead",
                    "MfRead", "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Timer, "TIME EVENT - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Evt, "IO EVENT - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead",
                    "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Evt, "IO EVENT - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.TABLES, "Animation Tables", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead",
                    "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.SCREENS, "SCREENS - READ", "MdRead", "MdIndexSingleRead", "KdRead", "KdIndexSingleRead", "MfRead",
                    "MfIndexSingleRead", "KfRead", "KfIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.SCREENS, "SCREENS - WRITE", "MdWrite", "MdIndexSingleWrite", "", "", "MfWrite",
                    "MfIndexSingleWrite", "", "");
            // If no row survived, the section is left out completely.
            if (strInvalidAddressData != string.Empty)
            {
                // The header order %MD, %MD[i], %KD, %KD[i], %MF, %MF[i], %KF, %KF[i] must match
                // the order of the property arguments given to each row call.
                return "<table style=\"width:100%\">" +
                    " <tr>" +
                    "<th style=\"background-color:#FFFACD\">" + ResourceLoader.GetResource("InvalidAddressDescriptors")?.ToString() + " - " + ResourceLoader.GetResource("SingleVariables")?.ToString() + "</th></tr>" +
                    " </table>" +
                    "<table style=\"width:100%\">" +
                    "<tr><th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Logic")?.ToString() + "</th>" +
                    "<th style=\"background-color:#B2FFFF\">%MD</th>" +
                    "<th style=\"background-color:#B2FFFF\">%MD[i]</th>" +
                    "<th style=\"background-color:#B2FFFF\">%KD</th>" +
                    "<th style=\"background-color:#B2FFFF\">%KD[i]</th>" +
                    "<th style=\"background-color:#B2FFFF\">%MF</th>" +
                    "<th style=\"background-color:#B2FFFF\">%MF[i]</th>" +
                    "<th style=\"background-color:#B2FFFF\">%KF</th>" +
                    "<th style=\"background-color:#B2FFFF\">%KF[i]</th>" +
                    "<th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Total")?.ToString() + "</th></tr>" +
                    strInvalidAddressData +
                    "</table><br /><br />";
            }
            return string.Empty;
        }

        /// <summary>
        /// Array counterpart of the single-variable table. It uses the same 19 task rows, but the
        /// property names contain "Array", and write rows again leave the %KD and %KF columns
        /// empty.
        /// </summary>
        private static string InvalidDescriptorsArrayVarDataForReport(Dictionary<Task, UnityTask> reportData)
        {
            string strInvalidAddressData =
                GetStringInvalidAddressDescriptors(reportData, (int)Task.MAST, "MAST - READ", "MdArrayRead", "MdArrayIndexSingleRead",
                    "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.MAST, "MAST - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.FAST, "FAST - READ", "MdArrayRead", "MdArrayIndexSingleRead",
                    "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.FAST, "FAST - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX0, "AUX0 - READ", "MdArrayRead", "MdArrayIndexSingleRead",
                    "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX0, "AUX0 - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX1, "AUX1 - READ", "MdArrayRead", "MdArrayIndexSingleRead",
                    "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX1, "AUX1 - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX2, "AUX2 - READ", "MdArrayRead", "MdArrayIndexSingleRead",
                    "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX2, "AUX2 - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX3, "AUX3 - READ", "MdArrayRead", "MdArrayIndexSingleRead",
                    "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.AUX3, "AUX3 - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Timer, "TIME EVENT - READ", "MdArrayRead",
                    "MdArrayIndexSingleRead", "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Timer, "TIME EVENT - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Evt, "IO EVENT - READ", "MdArrayRead",
                    "MdArrayIndexSingleRead", "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.Evt, "IO EVENT - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.TABLES, "Animation Tables", "MdArrayRead",
                    "MdArrayIndexSingleRead", "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.SCREENS, "SCREENS - READ", "MdArrayRead",
                    "MdArrayIndexSingleRead", "KdArrayRead", "KdArrayIndexSingleRead", "MfArrayRead", "MfArrayIndexSingleRead", "KfArrayRead", "KfArrayIndexSingleRead") +
                GetStringInvalidAddressDescriptors(reportData, (int)Task.SCREENS, "SCREENS - WRITE", "MdArrayWrite",
                    "MdArrayIndexSingleWrite", "", "", "MfArrayWrite", "MfArrayIndexSingleWrite", "", "");
            if (strInvalidAddressData != string.Empty) 
            { 
               // Same layout as the single-variable table, but every column header carries the :L
               // suffix.
               return "<table style=\"width:100%\">" +
                  " <tr> " +
                  "<th style=\"background-color:#FFFACD\">" + ResourceLoader.GetResource("InvalidAddressDescriptors")?.ToString() + " - " + ResourceLoader.GetResource("ArrayofVariables")?.ToString() + "</th></tr>" +
                  " </table>" +
                  "<table style=\"width:100%\">" +
                " <tr><th style=\"background-color:#B2FFFF\">"  + ResourceLoader.GetResource("Logic")?.ToString() + "</th>" +
                "<th style=\"background-color:#B2FFFF\">%MD:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%MD[i]:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%KD:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%KD[i]:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%MF:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%MF[i]:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%KF:L</th>" +
                "<th style=\"background-color:#B2FFFF\">%KF[i]:L</th>" +
                "<th style=\"background-color:#B2FFFF\">" + ResourceLoader.GetResource("Total")?.ToString() + "</th></tr>" +
                 strInvalidAddressData +
                "</table><br /><br />";
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds one invalid-descriptor row from up to eight counts plus their total, or returns
        /// an empty string when the total is not positive. For example, MdRead 4 and
        /// KfIndexSingleRead 1 give total 5, with cells 4, 0, 0, 0, 0, 0, 0, 1 and a total cell of
        /// 5.
        /// </summary>
        private static string GetStringInvalidAddressDescriptors(Dictionary<Task, UnityTask> reportData,
            int indexNum, string logicArea, string mdProperty, string mdIndexProperty, string kdProperty, string kdIndexProperty, string mfProperty, string mfIndexProperty,
            string kfProperty, string kfIndexProperty)
        {
            try
            {
                // As in the alignment row builder, each count is read once here and once again for
                // its cell.
                int totalData = GetTheValidDataInvalidDescriptor(mdProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(mdIndexProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(kdProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(kdIndexProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(mfProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(mfIndexProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(kfProperty, reportData, indexNum) +
                                GetTheValidDataInvalidDescriptor(kfIndexProperty, reportData, indexNum);
                // Empty property names come back as 0 from the getter, so write rows show 0 in the
                // %KD and %KF cells.
                string stringSearch = "<tr><td>" + logicArea + "</td><td>" + GetTheValidDataInvalidDescriptor(mdProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataInvalidDescriptor(mdIndexProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataInvalidDescriptor(kdProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataInvalidDescriptor(kdIndexProperty, reportData, indexNum).ToString() +  "</td><td>" + GetTheValidDataInvalidDescriptor(mfProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataInvalidDescriptor(mfIndexProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataInvalidDescriptor(kfProperty, reportData, indexNum).ToString() + "</td><td>" + GetTheValidDataInvalidDescriptor(kfIndexProperty, reportData, indexNum).ToString() +  "</td><th style=\"background-color:#B2FFFF\">" + totalData.ToString() + "</th></tr>";

                // Rows whose total is 0 are left out of the table.
                if (totalData > 0)
                {
                    return stringSearch;
                }

                return string.Empty;
            }
            catch (Exception ex)
            {

                // GetTheValidDataInvalidDescriptor has no catch of its own, so a missing task key,
                // an unknown property or an unparsable value lands here. The whole row is then
                // dropped instead of showing a 0 cell.
                LogManager.WriteErrorLog("BenefitEstimation", "GetStringInvalidAddressDescriptors", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads one count by property name from the task's InvalidDescriptorStatistic. An empty
        /// name or a null reportData returns 0. Other failures are thrown to the caller, not caught
        /// here.
        /// </summary>
        private static int GetTheValidDataInvalidDescriptor(string inputString, Dictionary<Task, UnityTask> reportData, int indexNum)
        {
            // The empty-name check is what makes the unused %KD and %KF write columns come out as
            // 0.
            if (inputString != "" && reportData != null)
            {
                // An unknown property name follows the null chain to an empty string, and
                // int.Parse then throws FormatException to the caller.
                return int.Parse(reportData[(Task)indexNum].InvalidDescriptorStatistic.GetType()
                    .GetProperty(inputString)?.GetValue(reportData[(Task)indexNum].InvalidDescriptorStatistic, null)
                    ?.ToString() ?? string.Empty, CultureInfo.InvariantCulture);
            }

            return 0;
        }
        
        /// <summary>
        /// This function creates the conversion report
        /// </summary>
        /// <param name="unityModel">unity model instance.</param>
        /// <param name="reportData">report data that needs to be inserted.</param>
        /// <param name="unityfilePath">unity file path.</param>
        public static void CreateConversionReport(IUnityModel unityModel, Dictionary<Task, UnityTask> reportData, string unityfilePath)
        {
            // Any exception in the steps below is logged and stops the remaining ones. The report
            // files may then not be written, or the stored paths may not be updated.
            try
            {
                // A null unityModel gives null general information here, and the model-specific
                // block below is skipped.
                IGeneralInformation unityGeneralInformations = unityModel?.GeneralInformations;
                // ConversionReportString is static and shared, so it is cleared here. Without
                // this, the content of an earlier report would come before the new one.
                ConversionReportString.Clear();
                // Opens the document and sets the UTF-8 charset and the table borders, padding and
                // font used by every section appended later.
                ConversionReportString.Append("<html><meta charset=\"UTF-8\"><head><style>table, th, td {border: 1px solid black;border-collapse: collapse;}th, td {padding: 2px;text-align: left; font-family:sans-serif; font-size:10pt;}</style></head><body>");
                // The sections are appended in call order, and that order is the order in which
                // they appear in the report.
                UpdateSourceFileIDDataInConversionReport(unityGeneralInformations, unityfilePath);
                UpdateWarningMessageInReport(false);
                // These two sections appear only when _plcName is "Premium".
                if (_plcName == "Premium")
                {
                    UpdateMissingFfBsDataInConversionReport(reportData);
                    UpdateInvalidDescriptorsDataInConversionReport(reportData);
                }
                // The alignment section is added for every PLC type.
                UpdateAlignmentConstraintDataInConversionReport(reportData);
                if (_plcName == "Premium")
                {
                    UpdateAdditionalDeviationsDataInConversionReport(reportData);
                }
                // These sections need a non-null model and are skipped when the input is already
                // an M580 application.
                if (unityModel != null && !unityModel.IsM580ApplicationAsInput)
                {
                    UpdateUnsupportedModuleDataInConversionReport();
                    UpdateSectionDescListDataInReport();
                    UpdateConverterReportForVariableSection();
                    UpdateConversionReportForAnimationTable();
                    UpdateConversionReportForOperatorScreen();
                    UpdateSystemBitandWordInformationForConversionReport(reportData, unityModel);
                    UpdateSystemBitandWordInformationForDfbSectionConversionReport(reportData, unityModel);
                    UpdateIntialValueInformationInConversionReport(unityModel);
                    UpdateNonSupportedVariablesInConversionReport();
                }
                // The remaining sections are appended whatever the PLC type or input kind. Several
                // of them receive unityModel directly.
                UpdateUnSupportedModulesAndRioToEioMappingInConvReport();
                UpdateUnSupportedModulesAndDioToEioMappingInConvReport();
                UpdateDummyDfbHandlerDataInConvReport();
                UpdateHardwareConfigurationLocalReplacementDetail(unityModel);
                UpdateHardwareConfigurationReplacementDetail(unityModel);
                UpdateHardwareConfigurationReplacementDetailUnsupportedModule(unityModel);
                UpdateTopologicalAddressingConversionDataInConvReport();
                UpdateInformationInConversionReport(reportData, unityModel);
                // The report name combines the source file name, including its extension, with the
                // current time of day.
                var unityFileNameWitghExtension = Path.GetFileName(unityfilePath);
                var time = DateTime.Now.TimeOfDay;
                // TimeSpan text such as 14:05:09.1234567 becomes 14-05-09.1234567, because colons
                // are not allowed in Windows file names. The stamp includes only the time of day,
                // not the date.
                var timeString = time.ToString().Replace(':', '-');
                // For a source file plant.stu, the name becomes
                // plant.stu_ConversionReport_14-05-09.1234567, followed by the suffix taken from
                // the ConversionReportHtmlName resource.
                var filePathConvHtml = Constants.Constants.FBM580AppDataReportPath + "\\\\" + unityFileNameWitghExtension + "_ConversionReport_" + timeString + SOCResources.Resources.ResourceLoader.GetResource("ConversionReportHtmlName");
                // File.WriteAllText replaces any existing file with the same name. The HTML must
                // exist on disk before GenerateNewPdf runs, because that call is given this file
                // path.
                File.WriteAllText(filePathConvHtml, ConversionReportString.ToString());
                // Records where the HTML report was saved so that other parts of the application
                // can find it.
                SOCUtilityManager.GetSOCUtility().AppSetting.ConversionReportHtmlPath = filePathConvHtml;
                // The PDF path shares the HTML name's stem and timestamp, and its suffix comes
                // from the ConversionReportPdfName resource.
                var filePathConvPdf = Constants.Constants.FBM580AppDataReportPath + "\\" + unityFileNameWitghExtension + "_ConversionReport_" + timeString + SOCResources.Resources.ResourceLoader.GetResource("ConversionReportPdfName");
                var strHeader = string.Empty;
                var strWarningFootNote = string.Empty;
                // ReportIDCardInfo takes priority, and the app-setting dictionary is the fallback.
                // When both are null, the PDF header and footnote stay empty.
                if (ReportIDCardInfo != null)
                {
                    // The header joins the first three entries of the "Customer" list with " - ".
                    // The footnote is the first entry of "Conversion Execution".
                    strHeader = ReportIDCardInfo["Customer"][0] + " - " + ReportIDCardInfo["Customer"][1] + " - " + ReportIDCardInfo["Customer"][2];
                    strWarningFootNote = ReportIDCardInfo["Conversion Execution"][0];

                }
                else
                if (SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation != null)
                {
                    // The fallback reads the CUSTOMER_COMPANY, PLANT and PLC keys for the header
                    // and COMPANY_EXECUTION for the footnote. A missing key throws and ends report
                    // creation through the catch.
                    strHeader = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["CUSTOMER_COMPANY"] + " - " + SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["PLANT"] + " - " + SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["PLC"];
                    strWarningFootNote = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["COMPANY_EXECUTION"];
                }
                var appReportTitle = SOCResources.Resources.ResourceLoader.GetResource("ApplicationConversionToUnityM580").ToString();
                UmacHtmlToPdfConverter umacHtmlToPdfConverter = new UmacHtmlToPdfConverter();
                var imgPathPdf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\V2.10", "WarningIcon.png");
                var updateString = ConversionReportString.ToString();
                var imgStr = "<img src=\"" + imgPathPdf + "\" style =\"width: 13px; height: 13px; \">";
                // The PDF is rendered from the saved HTML file, not from the in-memory builder, so
                // the HTML file must be written first.
                umacHtmlToPdfConverter.GenerateNewPdf(filePathConvHtml, filePathConvPdf, strHeader, strWarningFootNote);
                // The PDF path is stored only after generation returns. If generation fails, the
                // HTML path is already updated but this setting keeps its previous value.
                SOCUtilityManager.GetSOCUtility().AppSetting.ConversionReportPdfPath = filePathConvPdf;
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown, so callers get no signal that the report
                // was incomplete.
                LogManager.WriteErrorLog("BenefitEstimation", "CreateConversionReport", ex);
            }
        }

        /// <summary>
        /// Appends a single-column table listing the modules in HwMigrationUnSupportedModules,
        /// under a Premium or non-Premium title. Nothing is appended when the list is empty.
        /// </summary>
        private static void UpdateHardwareConfigurationReplacementDetailUnsupportedModule(IUnityModel unityModel)
        {
            StringBuilder strbUnsupportedModuleInPartOfAppConv = new StringBuilder();
            var strHeaderDetailOfUnsupportedModule = string.Empty;
            // The Premium title is used when the project family is Premium, or when the input is
            // an M580 application flagged as Premium-only.
            if (unityModel.GetProjectFamily() == "Premium" || unityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                strHeaderDetailOfUnsupportedModule = ResourceLoader.GetResource("HardwareConfigurationDetailUnsupportedModuleInConvReportPremium") as string;
            }
            else
            {
                strHeaderDetailOfUnsupportedModule = ResourceLoader.GetResource("HardwareConfigurationDetailUnsupportedModuleInConvReport") as string;
            }
            // An empty list adds neither the title nor the table.
            if (unityModel.HwMigrationReportRepository.HwMigrationUnSupportedModules.Count > 0)
            {
                foreach (var unsupportedModule in unityModel.HwMigrationReportRepository.HwMigrationUnSupportedModules)
                {
                    // Each entry is concatenated into a one-cell row, so its string form is what
                    // appears in the report.
                    strbUnsupportedModuleInPartOfAppConv.Append("<tr><td>" + unsupportedModule + "</td></tr>");
                }
                // Concatenating the StringBuilder calls its ToString, so all the collected rows go
                // between the table tags. The two line breaks put space before this section.
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\">" +
                    " <tr><th style=\"background-color:#FFFACD\">" + strHeaderDetailOfUnsupportedModule +
                    "</th></tr>" +
                    " </table>" +
                    "<table style=\"width:100%\">" +
                    strbUnsupportedModuleInPartOfAppConv +
                    "</table>");
            }
            strbUnsupportedModuleInPartOfAppConv.Clear();
        }

     
    }
}
