/*
 * Builds the evaluation report, an HTML page assembled in the shared static EvaluationReportString
 * and then written to disk and turned into a PDF, and fills an invalid-descriptor worksheet with
 * per-task statistics read through reflection. CreateEvaluationReport clears the builder and then
 * calls the section methods in a fixed order, so the order of those calls is the order of sections
 * in the page. Which sections appear depends on the PLC type string and on whether the model came
 * from an M580 application. The initial-value and DFB system-bit helpers each build an HTML
 * fragment and return it, or add it to the report only when there is data. Most methods catch and
 * log their own exceptions. InitialValueEvaluationReportData logs and rethrows, so its failures
 * end the whole report run in CreateEvaluationReport.
 */
namespace SOCUtility.Statistics
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Resources;
    using global::System.Text;

    using OfficeOpenXml;

    using SOCInterfaces;

    using Resources = SOCResources.Resources;

    using SOCUtility.Constants;
    using SOCUtility.UmacPdfGenerator;

    using UnityDataModelInterfaces;
    using UnityDataModelInterfaces.Constants;

    using File = global::System.IO.File;

    public partial class BenefitEstimation
    {
        /// <summary>
        /// Update Worksheet
        /// </summary>
        /// <param name="p">Row number</param>
        /// <param name="reportData">Report data containing descriptor list</param>
        /// <param name="readStr">String for read</param>
        /// <param name="writeStr">String for write</param>
        /// <param name="flag">Flag for condition to update</param>
        private static void UpdateWorkSheetForMdMfType(
            int p,
            Dictionary<Task, UnityTask> reportData,
            string readStr,
            string writeStr,
            bool flag)
        {
            // Any failure, such as a missing task key or a property name that does not exist, is
            // logged here. Cells already written before the failure keep their values.
            try
            {
                // With a null dictionary nothing is written and the worksheet keeps its previous
                // values.
                if (reportData != null)
                {
                    // Column 3 gets two consecutive rows per task, the readStr property then the
                    // writeStr property, for MAST, FAST, AUX0 to AUX3, Timer and Evt in that
                    // order. For example, with p = 10, MAST fills rows 10 and 11, and Evt fills
                    // rows 24 and 25. Each value is read by property name through reflection, so
                    // readStr and writeStr must name public properties of the
                    // InvalidDescriptorStatistic type. Otherwise GetProperty returns null and
                    // GetValue throws.
                    _invalidDescriptorsDataWorksheet.Cells[p, 3].Value =
                    reportData[Task.MAST].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                        .GetValue(reportData[Task.MAST].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 1, 3].Value =
                        reportData[Task.MAST].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.MAST].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 2, 3].Value =
                        reportData[Task.FAST].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.FAST].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 3, 3].Value =
                        reportData[Task.FAST].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.FAST].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 4, 3].Value =
                        reportData[Task.AUX0].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX0].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 5, 3].Value =
                        reportData[Task.AUX0].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX0].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 6, 3].Value =
                        reportData[Task.AUX1].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX1].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 7, 3].Value =
                        reportData[Task.AUX1].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX1].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 8, 3].Value =
                        reportData[Task.AUX2].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX2].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 9, 3].Value =
                        reportData[Task.AUX2].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX2].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 10, 3].Value =
                        reportData[Task.AUX3].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.AUX3].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 11, 3].Value =
                        reportData[Task.AUX3].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.AUX3].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 12, 3].Value =
                        reportData[Task.Timer].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.Timer].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 13, 3].Value =
                        reportData[Task.Timer].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.Timer].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 14, 3].Value =
                        reportData[Task.Evt].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.Evt].InvalidDescriptorStatistic, null);
                    _invalidDescriptorsDataWorksheet.Cells[p + 15, 3].Value =
                        reportData[Task.Evt].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                            .GetValue(reportData[Task.Evt].InvalidDescriptorStatistic, null);
                    // TABLES takes only one row, the readStr value. With p = 10 that is row 26, so
                    // the SCREENS pair that follows starts at row 27 rather than 28.
                    _invalidDescriptorsDataWorksheet.Cells[p + 16, 3].Value =
                        reportData[Task.TABLES].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.TABLES].InvalidDescriptorStatistic, null);
                    // When flag is false, rows p + 17 and p + 18 are left untouched, and the
                    // SCREENS entry does not need to exist in reportData.
                    if (flag)
                    {
                        _invalidDescriptorsDataWorksheet.Cells[p + 17, 3].Value =
                        reportData[Task.SCREENS].InvalidDescriptorStatistic.GetType().GetProperty(readStr)
                            .GetValue(reportData[Task.SCREENS].InvalidDescriptorStatistic, null);
                        _invalidDescriptorsDataWorksheet.Cells[p + 18, 3].Value =
                            reportData[Task.SCREENS].InvalidDescriptorStatistic.GetType().GetProperty(writeStr)
                                .GetValue(reportData[Task.SCREENS].InvalidDescriptorStatistic, null);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateWorkSheetForMdMfType", ex);
            }
        }

        /// <summary>
        /// To know the benefit of created application over the existing one.
        /// </summary>
        /// <param name="unityModel">Unity model reference</param>
        /// <param name="reportData">Report data per task</param>
        /// <param name="unityfilePath">Unity file path</param>
        /// <param name="plcType">Type of plc</param>
        public static void CreateEvaluationReport(
            IUnityModel unityModel,
            Dictionary<Task, UnityTask> reportData,
            string unityfilePath,
            string plcType)
        {
            // Any exception from the section builders, file writing or PDF generation is logged,
            // and the remaining steps are skipped. The file paths in the app settings keep
            // whatever values were assigned before the failure.
            try
            {
                // Stored in shared static state so that section builders called later can read the
                // PLC type without taking it as a parameter.
                _plcName = plcType;
                // Null when unityModel is null. The source-file section then receives a null
                // general-information object.
                IGeneralInformation dummyGeneralInformation = unityModel?.GeneralInformations;
                // The builder is static and shared by every section method, so it must be cleared
                // first. Otherwise text from a previous run would stay at the front of the new
                // report.
                EvaluationReportString.Clear();
                EvaluationReportString.Append(
                    "<html><meta charset=\"UTF-8\" /><head><style>table, th, td {border: 1px solid black;border-collapse: collapse;}th, td {padding: 2px;text-align: left; font-family:sans-serif; font-size:10pt;}</style></head><body>");
                UpdateSourceFileIDDataInReport(dummyGeneralInformation, unityfilePath, plcType);
                // Passing true sends the warning block to the evaluation report builder rather
                // than the conversion report builder.
                UpdateWarningMessageInReport(true);
                EvaluationReportString.Append("<br /><br />");
                // Missing FFB and invalid-descriptor sections are written only for the exact
                // string "Premium". The comparison is ordinal and case-sensitive.
                if (plcType == "Premium")
                {
                    UpdateMissingFfBsDataInReport(reportData);
                    UpdateInvalidDescriptorsDataInReport(reportData);
                }

                // The alignment-constraint section is always written, whatever the PLC type.
                UpdateAlignmentConstraintDataInReport(reportData, plcType);
                if (plcType == "Premium")
                {
                    UpdateAdditionalDeviationsDataInReport(reportData);
                }

                // The detailed sections are skipped both when the input is already an M580
                // application and when no model is supplied.
                if (unityModel != null && !unityModel.IsM580ApplicationAsInput)
                {
                    UpdateUnsupportedModuleDataInReport();
                    UpdateDetailedReportForVariableSection();
                    UpdateDetailedReportForAnimationTable();
                    UpdateDetailedReportForOperatorScreen();
                    UpdateSystemBitAndWordInformation(reportData, unityModel);
                    UpdateSystemBitandWordInformationForDfbSection(reportData, unityModel);
                    UpdateIntialValueInformationInEvaluationReport(unityModel);
                }

                // Closing information and the end tags are appended last, so any section added
                // after this call would fall outside the body.
                UpdateInformationInEvalutionReport();
                EvaluationReportString.Append("</body></html>");
                // Only the file name of the source path is kept, so the report is always placed in
                // the fixed report folder regardless of where the source file lives.
                string filename = Path.GetFileName(unityfilePath);
                // The time of day is used with colons replaced by hyphens so it can be part of a
                // file name. For example, 14:05:09.1234567 becomes 14-05-09.1234567. The HTML and
                // PDF names share this stamp, which pairs them, but runs on different days at the
                // same time of day would produce the same name.
                string dtStr = DateTime.Now.TimeOfDay.ToString().Replace(':', '-');
                string evaluationHtmlFilePath = Constants.FBM580AppDataReportPath + @"\\" + filename + "_EvaluationReport_" + dtStr + Resources.ResourceLoader.GetResource("EvaluationReportHtmlName");
                // The HTML has to be on disk before the PDF step, because the converter is given
                // this file path rather than the in-memory string.
                File.WriteAllText(evaluationHtmlFilePath, EvaluationReportString.ToString());
                // The HTML path is published to the app settings right after writing, before the
                // PDF exists.
                SOCUtilityManager.GetSOCUtility().AppSetting.EvolutionReportHtmlPath = evaluationHtmlFilePath;
                string evaluationPdfFilePath = Constants.FBM580AppDataReportPath + "\\" + filename + "_EvaluationReport_" + dtStr + Resources.ResourceLoader.GetResource("EvaluationReportPdfName");

                var appName = Resources.ResourceLoader.GetResource("ApplicationConversionToUnityM580").ToString();
                UmacHtmlToPdfConverter umacHtmlToPdfConverter = new UmacHtmlToPdfConverter();

                string imagePath = Path.Combine(
                    AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\V2.10",
                    "WarningIcon.png");
                var content = EvaluationReportString.ToString();
                var replacementValue = "<img src=\"" + imagePath + "\" style =\"width: 13px; height: 13px;> <\"img>";
                content.Replace("&#9888;", replacementValue);

                // The PDF is rendered from the HTML file just written, with the report title taken
                // from the EvaluationReport resource.
                umacHtmlToPdfConverter.GenerateNewPdf(
                    evaluationHtmlFilePath,
                    evaluationPdfFilePath,
                    Resources.ResourceLoader.GetResource("EvaluationReport").ToString(),
                    "Zallanex Electric");
                // Assigned only after GenerateNewPdf returns without throwing, so a failed
                // conversion leaves the previous PDF path in place.
                SOCUtilityManager.GetSOCUtility().AppSetting.EvolutionReportPdfPath = evaluationPdfFilePath;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "CreateEvaluationReport", ex);
            }
        }

        /// <summary>
        /// Update Initial Value Information In Evaluation Report
        /// </summary>
        /// <param name="unityModel">Input unitymodel</param>
        private static void UpdateIntialValueInformationInEvaluationReport(IUnityModel unityModel)
        {
            // An empty result means every counted object total was zero, or the model was null. In
            // that case the whole initial-value section, header included, is omitted.
            string evaulationReport = InitialValueEvaluationReportData(unityModel);
            if (!string.IsNullOrEmpty(evaulationReport))
            {
                // The header table and the data table are separate tables. The rows returned by
                // InitialValueEvaluationReportData are wrapped in the second one.
                EvaluationReportString.Append(
                    "<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\"> " +
                    Resources.ResourceLoader.GetResource("IntialValueHeader") + "</th></tr> </table><table style=\"width:100%\">" + evaulationReport + "</table>");
            }
        }

        /// <summary>
        /// For Evaluation Report Initial Value
        /// </summary>
        /// <param name="unityModel">Input unitymodel</param>
        /// <returns>Intital value data</returns>
        private static string InitialValueEvaluationReportData(IUnityModel unityModel)
        {
            // Rows are built here and returned only if the running total shows at least one
            // counted object.
            StringBuilder intialDataBuilder = new StringBuilder();
            // Sum of every count shown in the table. It decides whether the section is worth
            // emitting.
            int count = 0;
            try
            {
                // A null model produces no rows and leaves count at zero, so an empty string is
                // returned.
                if (unityModel != null)
                {
                    // The first header row leaves three columns blank and labels only the fourth,
                    // which holds the object counts for every row below.
                    intialDataBuilder.Append(
                        "<tr><th></th><th></th><th> </th><th>" + Resources.ResourceLoader.GetResource("NoOfObjects") + "</th></tr>");
                    // The KD and KF rows split the Analyzer counts by even and odd address. Each
                    // value is both displayed and added to count.
                    intialDataBuilder.Append(
                        "<tr><th>" + Resources.ResourceLoader.GetResource("AddressDescription") + "</th><th>" + Resources.ResourceLoader.GetResource("KdHeader") + "</th><th>" + Resources.ResourceLoader.GetResource("EvenAddress") + "</th><th>" + Analyzer.GetInstance().KdEvenAddressCount + "</th></tr>");
                    count = count + Analyzer.GetInstance().KdEvenAddressCount;
                    intialDataBuilder.Append("<tr><th/><th/><th>" + Resources.ResourceLoader.GetResource("OddAddress") + "</th><th>" + Analyzer.GetInstance().KdOddAddressCount + "</th></tr>");
                    count = count + Analyzer.GetInstance().KdOddAddressCount;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("KfHeader") + "</th><th>" + Resources.ResourceLoader.GetResource("EvenAddress") + "</th><th>" + Analyzer.GetInstance().KfEvenAddressCount + "</th></tr>");
                    count = count + Analyzer.GetInstance().KfEvenAddressCount;
                    intialDataBuilder.Append("<tr><th/><th/><th>" + Resources.ResourceLoader.GetResource("OddAddress") + "</th><th>" + Analyzer.GetInstance().KfOddAddressCount + "</th></tr>");
                    count = count + Analyzer.GetInstance().KfOddAddressCount;
                    // A single blank cell between the address rows and the IEC variable rows acts
                    // as a visual spacer in the rendered table.
                    intialDataBuilder.Append(
                        "<td>&nbsp;</td>");
                    // Each variable-category row takes its number from GetVariableInstancesData.
                    // Single variables and arrays use the OddAddress label, and data structures
                    // use EvenOddAddress.
                    intialDataBuilder.Append(
                        "<tr><th>" + Resources.ResourceLoader.GetResource("IecVariableTag") + "</th><th>" + Resources.ResourceLoader.GetResource("SingleVarTag") + "</th><th>" + Resources.ResourceLoader.GetResource("OddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().SingleVariableCount + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().SingleVariableCount;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("OneDimensionalArrayTag") + "</th><th>" + Resources.ResourceLoader.GetResource("OddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().OneDimensionVariableCount + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().OneDimensionVariableCount;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("TwoDimensionalArrayTag") + "</th><th>" + Resources.ResourceLoader.GetResource("OddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().TwoDimensionVariableCount + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().TwoDimensionVariableCount;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("AnyOtherTypeOfArray") + "</th><th>" + Resources.ResourceLoader.GetResource("OddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().AnyOtherTypeOfArray + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().AnyOtherTypeOfArray;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("NonNestedDataStruct") + "</th><th>" + Resources.ResourceLoader.GetResource("EvenOddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().NonNestedDataStuctureCount + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().NonNestedDataStuctureCount;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("NonNestedDataStructWithArray") + "</th><th>" + Resources.ResourceLoader.GetResource("EvenOddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().NonNestedDataStuctureCountWithArray + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().NonNestedDataStuctureCountWithArray;
                    intialDataBuilder.Append("<tr><th/><th>" + Resources.ResourceLoader.GetResource("AnyOtherTypeOfDataStructure") + "</th><th>" + Resources.ResourceLoader.GetResource("EvenOddAddress") + "</th><th>" + unityModel.GetVariableInstancesData().AnyOtherTypeOfDataStuctureCount + "</th></tr>");
                    count = count + unityModel.GetVariableInstancesData().AnyOtherTypeOfDataStuctureCount;
                }
            }
            catch (Exception ex)
            {
                // The error is logged here and then rethrown. The caller
                // UpdateIntialValueInformationInEvaluationReport has no handler, so the exception
                // ends the report in CreateEvaluationReport.
                LogManager.WriteErrorLog("BenefitEstimation", "InitialValueEvaluationReportData", ex);
                throw;
            }

            // Example: if all eleven counts are 0, count is 0 and an empty string is returned even
            // though the rows were built. If any one count is 3, the full table rows are returned.
            return count <= 0 ? string.Empty : intialDataBuilder.ToString();
        }

        /// <summary>
        /// Update Warning Message In Report
        /// </summary>
        /// <param name="flag">Flag for checking evaluation report</param>
        private static void UpdateWarningMessageInReport(bool flag)
        {
            // True targets the evaluation report and false targets the conversion report. Both
            // branches append the same warning paragraph, heading and message list, built from the
            // WarningMessage1 to WarningMessage10 resources.
            if (flag)
            {
                EvaluationReportString.Append("<br /><br />");
                EvaluationReportString.Append(
                    "<p style=\"font-family:sans-serif; font-size:10pt;\">" + Resources.ResourceLoader.GetResource("WarningMessage1") + "</p>");
                EvaluationReportString.Append(
                    "<table style=\"width:100%\"><tr><th style=\"font-size:12pt; text-align:center;\">&#9888; " + Resources.ResourceLoader.GetResource("WarningMessage2") + " </th></tr></table>");
                EvaluationReportString.Append(
                    "<table style=\"width:100%\"><tr><td align=\"left\"><strong>" + Resources.ResourceLoader.GetResource("WarningMessage3") + "</strong><br />" + Resources.ResourceLoader.GetResource("WarningMessage4") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage5") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage6") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage7") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage8") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage9") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage10") + " </td></tr></table>");
            }
            else
            {
                ConversionReportString.Append("<br /><br />");
                ConversionReportString.Append(
                    "<p style=\"font-family:sans-serif; font-size:10pt;\">" + Resources.ResourceLoader.GetResource("WarningMessage1") + "</p>");
                ConversionReportString.Append(
                    "<table style=\"width:100%\"><tr><th style=\"font-size:12pt; text-align:center;\">&#9888; " + Resources.ResourceLoader.GetResource("WarningMessage2") + " </th></tr></table>");
                ConversionReportString.Append(
                    "<table style=\"width:100%\"><tr><td align=\"left\"><strong>" + Resources.ResourceLoader.GetResource("WarningMessage3") + "</strong><br />" + Resources.ResourceLoader.GetResource("WarningMessage4") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage5") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage6") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage7") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage8") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage9") + "<br />" + Resources.ResourceLoader.GetResource("WarningMessage10") + " </td></tr></table>");
            }
        }

        /// <summary>
        /// For Updating System Bit and Word Information for Dfb Section in Evaluation Report.
        /// </summary>
        /// <param name="reportData"> downloadAlignmentData object</param>
        /// <param name="unityModel">Input unitymodel</param>    
        private static void UpdateSystemBitandWordInformationForDfbSection(
            Dictionary<Task, UnityTask> reportData,
            IUnityModel unityModel)
        {
            // Errors are logged and the method returns. Sections appended before the error stay in
            // the report.
            try
            {
                // Each inner list is one table row of seven strings: DFB name, logic section,
                // system bit, tag name, occurrences, source function and target function.
                // SystemBitandWordInformationforDfbSection reads them by those indexes.
                var match = new List<List<string>>();
                var notMatch = new List<List<string>>();
                var notSupported = new List<List<string>>();
                // The three lists are filled by this call and then rendered in the order match,
                // not match, not supported, each only when it is non-empty.
                UpdateMatchandNotMatchListForDfbSection(match, notMatch, notSupported, reportData, unityModel);
                // A single leading break is added only if at least one of the three tables will
                // follow.
                if (match?.Count > 0 || notMatch?.Count > 0 || notSupported?.Count > 0)
                {
                    EvaluationReportString.Append("<br />");
                }

                if (match?.Count > 0)
                {
                    // Match uses its own header colour. The not match and not supported tables
                    // share a second colour.
                    EvaluationReportString.Append(
                        "<table style=\"width:100%\"> <tr><th style=\"background-color:#fcfd61\"> " +
                        Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" + Resources.ResourceLoader.GetResource("DFBLogicSection") + " : " + Resources.ResourceLoader.GetResource("Match") + "</th></tr> </table>" +
                        "<table style=\"width:100%\"><tr></tr>" +
                        SystemBitandWordInformationforDfbSection(match, reportData) + "</table>" + "<br />");
                }

                if (notMatch?.Count > 0)
                {
                    EvaluationReportString.Append(
                        "<table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" + Resources.ResourceLoader.GetResource("DFBLogicSection") + " : " + Resources.ResourceLoader.GetResource("NotMatch") + "</th></tr> </table>" +
                        "<table style=\"width:100%\"><tr></tr>" +
                        SystemBitandWordInformationforDfbSection(notMatch, reportData) + "</table>" + "<br />");
                }
               
                if (notSupported?.Count > 0)
                {
                    // The not-supported table gets an extra break, so there is more space above it
                    // than above the other two tables.
                    EvaluationReportString.Append("<br />");
                    EvaluationReportString.Append(
                        "<table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" + Resources.ResourceLoader.GetResource("DFBLogicSection") + " : " + Resources.ResourceLoader.GetResource("NotSupported") + "</th></tr> </table>" +
                        "<table style=\"width:100%\"><tr></tr>" +
                        SystemBitandWordInformationforDfbSection(notSupported, reportData) + "</table>" + "<br />");
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateSystemBitandWordInformation", ex);
            }
        }

        /// <summary>
        /// Update System and Word Information for Dfb section.
        /// </summary>
        /// <param name="lists">list contains information </param>
        /// <param name="reportData">validate alignment data</param>
        /// <returns>Returns System and Word Information for Dfb section.</returns>
        private static StringBuilder SystemBitandWordInformationforDfbSection(
            List<List<string>> lists,
            Dictionary<Task, UnityTask> reportData)
        {
            // The result is returned even after an error, so the caller may receive a partly built
            // or empty fragment.
            StringBuilder systemBitandWordInformation = new StringBuilder();
            string programName = string.Empty;
            try
            {
                // Distinct DFB names are gathered from every system-bit entry of the DFBSECTION
                // task, keeping the order in which they are first seen. That order sets the
                // grouping of rows in the table.
                var systemBisOrWordDataDfb = reportData[Task.DFBSECTION].SystemBitInformation.Values;
                List<string> programList = new List<string>();
                foreach (var child in systemBisOrWordDataDfb)
                {
                    if (child.SystemBitorWordList.Count > 0)
                    {
                        var systemBitOrWordData = child.SystemBitorWordList.Keys;
                        if (systemBitOrWordData != null)
                        {
                            foreach (var childData in systemBitOrWordData)
                            {
                                // The DFB name is the second '#'-separated part of ProgName. For
                                // example, "A#Motor#B" gives "Motor". A ProgName with no '#' makes
                                // index 1 out of range, and the exception is caught below.
                                if (!programList.Contains(childData.ProgName.Split(new char[] { '#' })[1]))
                                {
                                    programList.Add(childData.ProgName.Split(new char[] { '#' })[1]);
                                }
                            }
                        }
                    }
                }

                var count = 0;
                var prevDfbName = string.Empty;
                // With no rows, not even the header row is emitted.
                if (lists.Count > 0)
                {
                    systemBitandWordInformation.Append(
                        "<tr><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("DfbName") + "</th><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("LogicSectionDetail") + "</th><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("SystemBit") + "</th><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("TagName") + "</th><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Occurances") + "</th><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("SystemBitsAndWordsFunctionName") + "</th><th style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("SystemBitsAndWordsTargetFunctionName") + "</th></tr>");
                    var programIndex = 0;
                    // Rows are printed grouped by DFB name in programList order, whatever their
                    // order in lists. A row whose DFB name is not in programList is never printed.
                    while (programIndex < programList.Count)
                    {
                        programName = programList[programIndex];
                        // Resetting count for each DFB makes its first row always show the DFB
                        // name and the logic section.
                        count = 0;
                        programIndex++;
                        if (programName != string.Empty)
                        {
                            foreach (var list in lists)
                            {
                                var dfbNameCell = list[0];
                                if (dfbNameCell == programName)
                                {
                                    var rowProgramName = list[0];
                                    // After the first row of a DFB, the DFB name cell is blanked
                                    // so the name appears only once per group.
                                    if ((count > 0) && (string.Equals(rowProgramName, programName)))
                                    {
                                        dfbNameCell = string.Empty;
                                    }

                                    var logicSectionCell = list[1];
                                    // The logic section is blanked when it repeats the previous
                                    // printed row within the same DFB. For example, rows P1/S1,
                                    // P1/S1 and P1/S2 render as P1 S1, then two blank cells, then
                                    // a blank cell and S2.
                                    if ((count > 0) && (string.Equals(rowProgramName, programName)) && prevDfbName == logicSectionCell)
                                    {
                                        logicSectionCell = string.Empty;
                                    }

                                    var systemBitCell = list[2];
                                    var tagNameCell = list[3];
                                    var occurrencesCell = list[4];
                                    var sourceFunctionCell = list[5];
                                    // A source function equal to this fixed literal is shown as
                                    // the localized NotSupportedString text instead.
                                    if (sourceFunctionCell.Equals("• : •", StringComparison.CurrentCulture))
                                    {
                                        sourceFunctionCell = Resources.ResourceLoader.GetResource("NotSupportedString").ToString();
                                    }

                                    var targetFunctionCell = list[6];
                                    count++;
                                    systemBitandWordInformation.Append(
                                        "<tr><td>" + dfbNameCell + "</td><td>" + logicSectionCell + "</td><td>" + systemBitCell + "</td><td>" + tagNameCell + "</td><td>" + occurrencesCell + "</td><td>" + sourceFunctionCell + "</td><td>" + targetFunctionCell + "</td></tr>");
                                    // The unblanked logic section is remembered so the next row is
                                    // compared against the real value, not the blanked cell.
                                    prevDfbName = list[1];
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors such as a missing DFBSECTION key or a ProgName without '#' are logged,
                // and the fragment built so far is returned.
                LogManager.WriteErrorLog("BenefitEstimation", "SystemBitandWordInformationnew", ex);
            }

            return systemBitandWordInformation;
        }
    }
}
