/*
 * Builds HTML fragments for the conversion and evaluation reports and appends them to the class's
 * shared static ConversionReportString and EvaluationReportString builders. Each Update method
 * gathers rows from one source: the model's hardware migration repository, the Analyzer
 * singleton's initial-value data, the class's retention and dummy-DFB lists, or a system-bit
 * handler that sorts entries into matched, not-matched and not-supported groups. A section is a
 * one-cell header table followed by a body table of rows, and it is appended only when its source
 * has data. Helper methods return row fragments for the Update methods to embed. Every section is
 * appended, so the order in which the Update methods are called sets the order of sections in the
 * finished report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityDataModelInterfaces;

namespace SOCUtility.Statistics
{
    /// <summary>
    /// Handles the benefit statistics manager
    /// </summary>
    public partial class BenefitEstimation
    {
        /// <summary>
        /// Update the hw configuration replacement detail in the report
        /// </summary>
        /// <param name="unityModel">unityModel</param>
        private static void UpdateHardwareConfigurationReplacementDetail(IUnityModel unityModel)
        {
            // Holds the drop replacement rows; it is filled and used only when the condition below
            // holds.
            StringBuilder dropReport = new StringBuilder();
            // The drop table appears only when the project family is not "Premium" and the M580
            // input-only-Premium flag is false. For example, a "Premium" project with five mapping
            // entries gets no drop table, but it still reaches the Premium header choice below.
            if (unityModel.HwMigrationReportRepository.SourceDropToTargetDropMapping.Count > 0
                && unityModel.GetProjectFamily() != "Premium"
                && (!unityModel.IsM580ApplicationAsInputOnlyPremium))
            {
                // Each mapping entry becomes one two-column row with the source drop key first and
                // the target drop value second, in the dictionary's enumeration order.
                foreach (KeyValuePair<string, string> dropReplacement in unityModel.HwMigrationReportRepository.SourceDropToTargetDropMapping)
                {
                    dropReport.Append("<tr><td>" + dropReplacement.Key + "</td><td>" + dropReplacement.Value + "</td></tr>");
                }

                // The section has a header table holding the first resource text, then a body
                // table whose two column headers come from resources 2 and 3, followed by the
                // collected rows. The StringBuilder is turned into text through string
                // concatenation.
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" + 
                    SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationDropDetailInConvReport1") +
                    "</th></tr> </table><table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationDropDetailInConvReport2") +
                    "</th><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationDropDetailInConvReport3") +
                    "</th></tr>" + 
                    dropReport +
                    "</table>");
            }

            // Starts a separate builder for the single-column list of hardware conversion
            // messages.
            StringBuilder hardwareConfigReport = new StringBuilder();
            string tableHeader = string.Empty;

            // Uses the same Premium test as the drop table, so a Premium project skips the drop
            // table but gets the Premium wording for this header.
            if(unityModel.GetProjectFamily() == "Premium" || unityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                // The "as string" cast gives null when the resource is not a string, and
                // concatenating null adds nothing, so the header cell would be empty.
                tableHeader = SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationDetailInConvReportPremium") as string;
            }
            else
            {
                tableHeader = SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationDetailInConvReport") as string;
            }

            // The header chosen above is used only here. When the conversion list is empty, no
            // section is written at all.
            if (unityModel.HwMigrationReportRepository.HwMigrationConversionReport.Count > 0)
            {
                foreach (string hwCon in unityModel.HwMigrationReportRepository.HwMigrationConversionReport)
                {
                    // Each message becomes one single-cell row, and the message text is placed in
                    // the markup as it stands.
                    hardwareConfigReport.Append("<tr><td>" + hwCon + "</td></tr>");
                }

                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                        tableHeader +
                        "</th></tr> </table><table style=\"width:100%\">" +
                        hardwareConfigReport +
                        "</table>");
            }

            hardwareConfigReport.Clear();
        }

        /// <summary>
        /// Update the hardware configuration conversion report for local x-bus- replacement and retention list
        /// </summary>
        /// <param name="unityModel">unity model</param>
        private static void UpdateHardwareConfigurationLocalReplacementDetail(IUnityModel unityModel)
        {
            // This one builder serves both the retention table and the replacement table, so it is
            // cleared between them.
            StringBuilder dropReport = new StringBuilder();

            // The retention list holds integer rack numbers. The section is written only when the
            // list has at least one rack.
            if(HwConfigRackListPremiumRetention.Count > 0)
            {
                string tableHeader = SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationRackDetailInConvReportPremiumRetention") as string;
                // Fills the {BusName} placeholder in the header. The null-conditional call leaves
                // the header null if the resource was missing or not a string.
                tableHeader = tableHeader?.Replace("{BusName}", "Local X-Bus");

                foreach (int rack in HwConfigRackListPremiumRetention)
                {
                    // A retained rack gets the same number in both columns. For example, rack 3
                    // gives <tr><td>3</td><td>3</td></tr>.
                    dropReport.Append("<tr><td>" + rack.ToString() + "</td><td>" + rack.ToString() + "</td></tr>");
                }

                // The column headers come from the same two resources that the replacement table
                // below uses, so both tables have matching columns.
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                    tableHeader +
                    "</th></tr> </table><table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("HwConfigLocalDropDetailInConvReport2") +
                    "</th><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("HwConfigLocalDropDetailInConvReport3") +
                    "</th></tr>" +
                    dropReport +
                    "</table>");
            }

            // Without this Clear, the retention rows would be repeated at the top of the
            // replacement table that follows.
            dropReport.Clear();

            // The replacement table is written only when at least one local source rack is mapped,
            // and this does not depend on whether the retention table was written.
            if (unityModel.HwMigrationReportRepository.LocalSourceRackToTargetRacksMapping.Count > 0)
            {
                string tableHeader = string.Empty;

                // Premium projects and M580 input-only-Premium projects get the Premium
                // replacement header with "Local/ EIO" as the bus name. Other projects use the
                // first local-drop resource as the header.
                if (unityModel.GetProjectFamily() == "Premium" || unityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    tableHeader = SOCResources.Resources.ResourceLoader.GetResource("HardwareConfigurationRackDetailInConvReportPremiumReplacement") as string;
                    tableHeader = tableHeader?.Replace("{BusName}", "Local/ EIO");
                }
                else
                {
                    tableHeader = SOCResources.Resources.ResourceLoader.GetResource("HwConfigLocalDropDetailInConvReport1") as string;
                }

                // Each entry becomes a row with the source rack key and its target rack value,
                // which is a single string.
                foreach (KeyValuePair<string, string> dropReplacement in unityModel.HwMigrationReportRepository.LocalSourceRackToTargetRacksMapping)
                {
                    dropReport.Append("<tr><td>" + dropReplacement.Key + "</td><td>" + dropReplacement.Value + "</td></tr>");
                }

                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                    tableHeader +
                    "</th></tr> </table><table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("HwConfigLocalDropDetailInConvReport2") +
                    "</th><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("HwConfigLocalDropDetailInConvReport3") +
                    "</th></tr>" +
                    dropReport +
                    "</table>");
            }
        }

        /// <summary>
        /// Update the information of dummy dfb handler in conversion report
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static void UpdateDummyDfbHandlerDataInConvReport()
        {
            // Each entry in the shared DummyDfbHandlerReportData list becomes one single-cell row
            // under the empty-DFB replacement header.
            StringBuilder reportData = new StringBuilder();
            // When the list is empty, nothing is appended, so the report has no empty-DFB section.
            if (DummyDfbHandlerReportData.Count > 0)
            {
                foreach (string missingBlock in DummyDfbHandlerReportData)
                {
                    reportData.Append("<tr><td>" + missingBlock + "</td></tr>");
                }

                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                        SOCResources.Resources.ResourceLoader.GetResource("EmptyDfbReplacementInfoHeaderInConvReport") +
                        "</th></tr> </table><table style=\"width:100%\">" +
                        reportData +
                        "</table>");
            }

            reportData.Clear();
        }

        /// <summary>
        /// Updates the initial value information in conversion report.
        /// </summary>
        /// <param name="unityModel">The unity model.</param>
        private static void UpdateIntialValueInformationInConversionReport(IUnityModel unityModel)
        {
            // Any exception is logged and the section is dropped. The whole argument string is
            // built before the single Append call runs, so a failure cannot leave half a section
            // in the report.
            try
            {
                // Skips the section unless at least one of the ten initial-value categories holds
                // text.
                if (ReportIsNotEmpty())
                {
                    // The body table starts with an empty row, and the rows for all ten categories
                    // come from InitialValueDataForConversionReport.
                    ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\"> " +
                      SOCResources.Resources.ResourceLoader.GetResource("IntialValueConvReportHeader") +
                      "</th></tr> </table><table style=\"width:100%\"> <tr></tr>" +
                      InitialValueDataForConversionReport(unityModel) +
                      "</table>");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateIntialValueInformationInConversionReport), ex);
            }
        }

        /// <summary>
        /// InitialValueAnalysisData Collection Count comparison 
        /// </summary>
        /// <returns></returns>
        private static bool ReportIsNotEmpty()
        {
            // Reads the ten categories in turn from the Analyzer singleton's
            // InitialValueAnalysisData. Because || short-circuits, it returns true at the first
            // category with a non-zero Length, and it returns false only when all ten are empty.
            if (Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.KDEvenAddress].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.KDOddAddress].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.KFEvenAddress].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.KFOddAddress].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.SingleConstant].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.SingleVariable].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.ConstantArray].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.VariableArray].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.ConstantDataStruct].Length > 0 ||
                Analyzer.GetInstance().InitialValueAnalysisData[InitialValueDataTypes.VariableDataStruct].Length > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Initial value Data For Conversion Report
        /// </summary>
        /// <param name="unityModel">IUnityModel interface</param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        private static StringBuilder InitialValueDataForConversionReport(IUnityModel unityModel)
        {
            // With a null model, the builder comes back empty, so the caller writes the header
            // above an empty body table.
            StringBuilder reportData = new StringBuilder();
            // If any resource lookup or category read throws, the exception is caught here and the
            // rows built so far are still returned, so the section can end part-way through the
            // categories.
            try
            {
                if (unityModel != null)
                {
                    //Address
                    reportData.Append("<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("AddressDescription") + "</th></tr>");
                    // Each call adds at least one row, with "--" when a category is empty. The
                    // four address categories therefore always appear, in the order KD even, KD
                    // odd, KF even, KF odd.
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("KdHeader").ToString(), SOCResources.Resources.ResourceLoader.GetResource("EvenAddress").ToString(), InitialValueDataTypes.KDEvenAddress));
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("KdHeader").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.KDOddAddress));
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("KfHeader").ToString(), SOCResources.Resources.ResourceLoader.GetResource("EvenAddress").ToString(), InitialValueDataTypes.KFEvenAddress));
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("KfHeader").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.KFOddAddress));
                    // Adds a blank spacer cell between the address group and the tag group.
                    reportData.Append("<td>&nbsp;</td>");
                    //Tag
                    reportData.Append("<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("IecVariableTag") + "</th></tr>");
                    // The six tag categories follow in a fixed order. Each row's heading comes
                    // from its own resource, and the subheading comes from the resource named in
                    // the call.
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("SingleConstant").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.SingleConstant)); //single constant
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("SingleVarTag").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.SingleVariable)); //single variable
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("ConstantArray").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.ConstantArray)); //constant array
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("VariableArray").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.VariableArray)); //variable array
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("ConstantDataStrcut").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.ConstantDataStruct)); //constant data structure
                    reportData.Append(FetchInitialValueData(SOCResources.Resources.ResourceLoader.GetResource("VariableDataStruct").ToString(), SOCResources.Resources.ResourceLoader.GetResource("OddAddress").ToString(), InitialValueDataTypes.VariableDataStruct)); //variable data structure
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            // Returned even after a caught exception, carrying whatever rows were appended before
            // it.
            return reportData;
        }

        /// <summary>
        /// Fetching data from collection for report
        /// </summary>
        /// <param name="heading">heading string</param>
        /// <param name="subHeading">sub heading string</param>
        /// <param name="section">data structure Collection key</param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        private static string FetchInitialValueData(string heading, string subHeading, InitialValueDataTypes section)
        {
            // Builds the rows for one category. The heading and subheading go in the first two
            // cells, and each stored entry goes in the third.
            StringBuilder reportData = new StringBuilder();
            // The category's content is read twice from the singleton: once for this Length check
            // and once below for its text.
            if (Analyzer.GetInstance().InitialValueAnalysisData[section].Length > 0)
            {
                // Within a category's text, entries are separated by "<br><br>".
                // RemoveEmptyEntries drops the empty pieces left by leading, trailing or doubled
                // separators. For example, "A<br><br>B<br><br>" splits into ["A", "B"].
                string[] multiNameSeperatorValue = new string[] { "<br><br>" };
                // When the text is nothing but separators, the array is empty and the loop writes
                // no row. In that case the category vanishes from the table instead of showing
                // "--".
                string[] data = Analyzer.GetInstance().InitialValueAnalysisData[section].ToString().Split(multiNameSeperatorValue, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in data)
                {
                    reportData.Append("<tr><th>" + heading + "</th><th>" + subHeading + "</th><th>" + item + "</th></tr>");
                    // Blanking the heading and subheading after the first row means only that row
                    // shows them. For example, items A and B give (heading, subheading, A) and
                    // then (empty, empty, B), so each category reads as one block.
                    heading = string.Empty;
                    subHeading = string.Empty;
                }
            }
            else
            {
                // An empty category still gets one row so that it stays visible, with "--" in the
                // value cell.
                reportData.Append("<tr><th>" + heading + "</th><th>" + subHeading + "</th><th>--</th></tr>");
            }
            return reportData.ToString();
        }

        //Update list for Match,NotMatch,NotSupported for Dfb Section
        /// <summary>
        /// Update list for Match,NotMatch,NotSupported for Dfb Section
        /// </summary>
        /// <param name="reportData">Collection of Report Data</param>
        /// <param name="unityModel">IUnityModel interface</param>
        private static void UpdateSystemBitandWordInformationForDfbSectionConversionReport(Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            // The three lists start empty and are filled by
            // UpdateMatchandNotMatchListForDfbSection. The conversion report then shows only the
            // not-matched and not-supported groups.
            List<List<string>> matched = new List<List<string>>();
            List<List<string>> notMatched = new List<List<string>>();
            List<List<string>> notSupported = new List<List<string>>();
            UpdateMatchandNotMatchListForDfbSection(matched, notMatched, notSupported, reportData, unityModel);
            // Each group gets its own section only when it has entries. Its rows are formatted by
            // SystemBitandWordInformationforDfbSection, which also receives the task map.
            if (notMatched?.Count > 0)
            {
                ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                    SOCResources.Resources.ResourceLoader.GetResource("DFBLogicSection") +
                    " - " + SOCResources.Resources.ResourceLoader.GetResource("NotMatch") +
                    "</th></tr> </table><table style=\"width:100%\"><tr></tr>" + SystemBitandWordInformationforDfbSection(notMatched, reportData) +
                    "</table>");
            }
            // The not-supported header joins its parts with " : ", while the not-match header
            // above uses " - ".
            if (notSupported?.Count > 0)
            {
                ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                    SOCResources.Resources.ResourceLoader.GetResource("DFBLogicSection") + " : " +
                    SOCResources.Resources.ResourceLoader.GetResource("NotSupported") +
                    "</th></tr> </table><table style=\"width:100%\"><tr></tr>" + SystemBitandWordInformationforDfbSection(notSupported, reportData) +
                    "</table>");
            }
        }

        /// <summary>
        /// Update Conversion Report For OperatorScreen
        /// </summary>
        private static void UpdateConversionReportForOperatorScreen()
        {
            try
            {
                // A new handler is made on every call, so the operator screen data is gathered
                // again each time.
                SOCUtility.SystemBitsHandling.OperatorScreenSystemBitsHandling operatorScreenSystemBitsHandling = new SOCUtility.SystemBitsHandling.OperatorScreenSystemBitsHandling();
                if (operatorScreenSystemBitsHandling != null)
                {
                    // The two lists are read only after UpdateOperatorScreenData has run on this
                    // instance.
                    operatorScreenSystemBitsHandling?.UpdateOperatorScreenData();
                    // Each list maps a string key to a list of rows, and each row is a list of
                    // strings. Turning them into HTML is left to
                    // SystemBitandWordInformationOperatorScreen.
                    Dictionary<string, List<List<string>>> operatorScreenNonMatchList = operatorScreenSystemBitsHandling?.OperatorScreenNonMatchList;
                    Dictionary<string, List<List<string>>> operatorScreenNotSupportedList = operatorScreenSystemBitsHandling?.OperatorScreenNotSupportedList;
                    // A null or empty dictionary fails the "> 0" test through the null-conditional
                    // operator, so that section is skipped.
                    if (operatorScreenNonMatchList?.Count > 0)
                    {
                        ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                            SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                            SOCResources.Resources.ResourceLoader.GetResource("OperatorScreen") + " : " +
                            SOCResources.Resources.ResourceLoader.GetResource("NotMatch") +
                            "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                            SystemBitandWordInformationOperatorScreen(operatorScreenNonMatchList) +
                            "</table>");
                    }
                    if (operatorScreenNotSupportedList?.Count > 0)
                    {
                        ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                            SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                            SOCResources.Resources.ResourceLoader.GetResource("OperatorScreen") + " : " +
                            SOCResources.Resources.ResourceLoader.GetResource("NotSupported") +
                            "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                            SystemBitandWordInformationOperatorScreen(operatorScreenNotSupportedList) +
                            "</table>");
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and report building continues. A failure during the second
                // section still leaves the first section in the report, because each section is
                // appended separately.
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateConversionReportForOperatorScreen), ex);
            }
        }

        /// <summary>
        /// Update the conversion report for animation table
        /// </summary>
        /// <returns></returns>
        private static void UpdateConversionReportForAnimationTable()
        {
            try
            {
                // Follows the same pattern as the operator screen: a fresh handler is created and
                // then initialized, and only after that are its two lists read.
                SOCUtility.SystemBitsHandling.AnimationTableSystemBitsHandling animationTableSystemBitsHandlingObject = new SOCUtility.SystemBitsHandling.AnimationTableSystemBitsHandling();
                animationTableSystemBitsHandlingObject?.AnimationTableSystemBitsHandlingInitialize();
                Dictionary<string, List<List<string>>> animationTableNonMatchList = animationTableSystemBitsHandlingObject?.AnimationTableNonMatchList;
                Dictionary<string, List<List<string>>> animationTableNotSupportedList = animationTableSystemBitsHandlingObject?.AnimationTableNotSupportedList;
                // The not-match and not-supported sections are each written only when their
                // dictionary has entries, and their rows come from
                // SystemBitandWordInformationAnimationTable.
                if (animationTableNonMatchList?.Count > 0)
                {
                    ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                        SOCResources.Resources.ResourceLoader.GetResource("AnimationTable") +
                        " : " + SOCResources.Resources.ResourceLoader.GetResource("NotMatch") +
                        "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                        SystemBitandWordInformationAnimationTable(animationTableNonMatchList) +
                        "</table>");
                }
                if (animationTableNotSupportedList?.Count > 0)
                {
                    ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                        SOCResources.Resources.ResourceLoader.GetResource("AnimationTable") +
                        " : " + SOCResources.Resources.ResourceLoader.GetResource("NotSupported") +
                        "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                        SystemBitandWordInformationAnimationTable(animationTableNotSupportedList) +
                        "</table>");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateConversionReportForAnimationTable), ex);
            }
        }

        //Update System Bit and Word Information for Variable Section Conversion Report
        /// <summary>
        /// Update System Bit and Word Information for Variable Section Conversion Report
        /// </summary>
        private static void UpdateConverterReportForVariableSection()
        {
            try
            {
                // The match list is filled as well, but this conversion-report method writes only
                // the not-match and not-supported groups.
                List<List<string>> matchList = new List<List<string>>();
                List<List<string>> nonMatchList = new List<List<string>>();
                List<List<string>> notSupportedList = new List<List<string>>();
                // A new handler is created on every call. The word and bit dictionaries it returns
                // are passed both to the sorting step and to the row formatter.
                SOCUtility.SystemBitsHandling.VariableSectionDataHandler variableSectionDataHandler = new SOCUtility.SystemBitsHandling.VariableSectionDataHandler();
                Dictionary<string, Dictionary<string, int>> systemWordInformation = variableSectionDataHandler.ReturnSystemwordinformation(); // Returns SName as Key and TagName as values
                Dictionary<string, Dictionary<string, int>> systemBitInformation = variableSectionDataHandler.Returnsystembitinformation(); // Returns Sname as Key and Tagname as values
                // Fills the three lists from the bit and word dictionaries. The counts are checked
                // below, after this call has run.
                variableSectionDataHandler.UpdateMatchAndNotMatchList(matchList, nonMatchList, notSupportedList, systemBitInformation, systemWordInformation);
                // The not-match section is written before the not-supported section, and each is
                // written only when its list has entries.
                if (nonMatchList.Count > 0)
                {
                    ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                        SOCResources.Resources.ResourceLoader.GetResource("VariableSection") + " : " +
                        SOCResources.Resources.ResourceLoader.GetResource("NotMatch") +
                        "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                        VariableSectionSystemBitInformation(nonMatchList, systemBitInformation, systemWordInformation) +
                        "</table>");
                }
                if (notSupportedList.Count > 0)
                {
                    ConversionReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                        SOCResources.Resources.ResourceLoader.GetResource("VariableSection") + " : " +
                        SOCResources.Resources.ResourceLoader.GetResource("NotSupported") +
                        "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                        VariableSectionSystemBitInformation(notSupportedList, systemBitInformation, systemWordInformation) +
                        "</table>");
                }
            }
            catch (Exception ex)
            {
                // Logs under the method name given as a string literal, unlike the nameof form
                // used elsewhere.
                LogManager.WriteErrorLog(nameof(BenefitEstimation), "UpdateConverterReportForVariableSection", ex);
            }
        }

        /// <summary>
        /// Update the system bit and word information for conversion report
        /// </summary>
        /// <param name="reportData">report data</param>
        /// <param name="unityModel">Unity model</param>
        private static void UpdateSystemBitandWordInformationForConversionReport(Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            try
            {
                List<List<string>> matched = new List<List<string>>();
                List<List<string>> notMatched = new List<List<string>>();
                List<List<string>> notSupported = new List<List<string>>();
                // UpdateMatchAndNotMatchList sorts the logic section's entries from the task map
                // into the three lists. Only the two failure groups are shown below.
                UpdateMatchAndNotMatchList(matched, notMatched, notSupported, reportData, unityModel);
                if(notMatched.Count > 0)
                {
                    // The line break is appended as its own call, separately from the table that
                    // follows it.
                    ConversionReportString.Append("<br />");
                    ConversionReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                        SOCResources.Resources.ResourceLoader.GetResource("LogicSection") +
                        " : " + SOCResources.Resources.ResourceLoader.GetResource("NotMatch") +
                        "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                        SystemBitAndWordInformationNew(notMatched) +
                                             "</table>");
                }
                if (notSupported?.Count > 0)
                {
                    ConversionReportString.Append("<br />");
                    ConversionReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                        SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                        SOCResources.Resources.ResourceLoader.GetResource("LogicSection") +
                        " : " + SOCResources.Resources.ResourceLoader.GetResource("NotSupported") +
                        "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                        SystemBitAndWordInformationNew(notSupported) +
                        "</table>");
                }
            }
            catch (Exception ex)
            {
                // Logs under the class name given as a literal string, together with the method
                // name.
                LogManager.WriteErrorLog("BenefitEstimaiton", nameof(UpdateSystemBitandWordInformationForConversionReport), ex);
            }
        }

        /// <summary>
        /// Update Detailed Report For Variable Section
        /// </summary>
        private static void UpdateDetailedReportForVariableSection()
        {
            // The same grouping as UpdateConverterReportForVariableSection is rebuilt here with a
            // fresh handler, but the output goes to EvaluationReportString.
            List<List<string>> matchList = new List<List<string>>();
            List<List<string>> nonMatchList = new List<List<string>>();
            List<List<string>> notSupportedList = new List<List<string>>();
            SOCUtility.SystemBitsHandling.VariableSectionDataHandler variableSectionDataHandler = new SOCUtility.SystemBitsHandling.VariableSectionDataHandler();
            Dictionary<string, Dictionary<string, int>> systemWordInformation = variableSectionDataHandler.ReturnSystemwordinformation(); // Returns SName as Key and TagName as values
            Dictionary<string, Dictionary<string, int>> systemBitInformation = variableSectionDataHandler.Returnsystembitinformation(); // Returns Sname as Key and Tagname as values
            // This method has no try/catch, so an exception from the handler or the formatter
            // passes up to its caller.
            variableSectionDataHandler.UpdateMatchAndNotMatchList(matchList, nonMatchList, notSupportedList, systemBitInformation, systemWordInformation);
            // Unlike the conversion report, the evaluation report also lists matched entries.
            // Their header uses a different background color from the two failure groups.
            if (matchList.Count > 0)
            {
                EvaluationReportString.Append("<br /> <table style=\"width:100%\"> <tr><th style=\"background-color:#fcfd61\"> " +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                    SOCResources.Resources.ResourceLoader.GetResource("VariableSection") + " : " +
                    SOCResources.Resources.ResourceLoader.GetResource("Match") +
                    "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                    VariableSectionSystemBitInformation(matchList, systemBitInformation, systemWordInformation) +
                    "</table>");
            }
            if (nonMatchList.Count > 0)
            {
                EvaluationReportString.Append("<br /><table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                    SOCResources.Resources.ResourceLoader.GetResource("VariableSection") + " : " +
                    SOCResources.Resources.ResourceLoader.GetResource("NotMatch") +
                    "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                    VariableSectionSystemBitInformation(nonMatchList, systemBitInformation, systemWordInformation) +
                    "</table>");
            }
            // Writes the not-supported section, with its line break appended as a separate call
            // before the table.
            if (notSupportedList.Count > 0)
            {
                EvaluationReportString.Append("<br />");
                EvaluationReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#fdd761\"> " +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag") + ":" +
                    SOCResources.Resources.ResourceLoader.GetResource("VariableSection") + " : " +
                    SOCResources.Resources.ResourceLoader.GetResource("NotSupported") +
                    "</th></tr> </table><table style=\"width:100%\"><tr></tr>" +
                    VariableSectionSystemBitInformation(notSupportedList, systemBitInformation, systemWordInformation) +
                    "</table>");
            }
        }

        //To Update The System Bit and Word Information For Variable Section Conversion Report.
        /// <summary>
        /// To update System Bit and Word Information for Conversion Report
        /// </summary>
        /// <param name="matchList">Collection of MatchList</param>
        /// <param name="systembitInstances">Collection of system bits information</param>
        /// <param name="systemwordInstances">Collection of system words information</param>
        /// <returns></returns>
        private static StringBuilder VariableSectionSystemBitInformation(List<List<string>> matchList, Dictionary<string, Dictionary<string, int>> systembitInstances, Dictionary<string, Dictionary<string, int>> systemwordInstances)
        {
            // Returns a four-column table fragment: a header row, then one row per entry. An empty
            // list gives an empty builder, but every caller checks the count first.
            StringBuilder reportData = new StringBuilder();
            // The two dictionary parameters are not read in this method. Every value in the output
            // comes from the rows of the list.
            if (matchList.Count > 0)
            {
                reportData.Append("<tr><th style=\"background-color:#B2FFFF\">" + SOCResources.Resources.ResourceLoader.GetResource("SystemBit") +
                    "</th><th style=\"background-color:#B2FFFF\">" + SOCResources.Resources.ResourceLoader.GetResource("TagName") +
                    "</th><th style=\"background-color:#B2FFFF\">" + SOCResources.Resources.ResourceLoader.GetResource("SystemBitsAndWordsFunctionName") +
"</th><th style=\"background-color:#B2FFFF\">" + SOCResources.Resources.ResourceLoader.GetResource("SystemBitsAndWordsTargetFunctionName") + "</th></tr>");
                // Each row must have at least five elements. Indexes 0, 1, 3 and 4 are read and
                // index 2 is skipped, so a shorter row throws ArgumentOutOfRangeException.
                foreach (var match in matchList)
                {
                    string system = match[0];
                    string tasksTag = match[1];
                    string fromFunction = match[3];
                    // A source function equal to "• : •" under a current-culture comparison is
                    // replaced by the localized not-supported text.
                    if (fromFunction.Equals("• : •", StringComparison.CurrentCulture))
                        fromFunction = SOCResources.Resources.ResourceLoader.GetResource("NotSupportedString").ToString();
                    string toFunction = match[4];

                    // The system name is upper-cased using the current culture. For example, the
                    // row ["sys1", "T", "x", "• : •", "Fn"] gives the cells SYS1, T, the
                    // not-supported text, and Fn.
                    reportData.Append("<tr><td>" + system.ToUpper() + "</td><td>" + tasksTag + "</td><td>" + fromFunction + "</td><td>" + toFunction + "</td></tr>");
                }
            }
            return reportData;
        }
    }
}
