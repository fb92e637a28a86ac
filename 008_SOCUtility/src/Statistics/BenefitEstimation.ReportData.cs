/*
 * Builds the HTML sections of a conversion report and holds the static lists, maps and settings
 * that report code reads and fills. The three Update...InConversionReport methods append straight
 * to the shared static ConversionReportString, so the order in which callers invoke them fixes the
 * order of sections. For invalid address descriptors and missing FFBs, a per-task helper turns one
 * task's entries into table rows, and the matching Update method writes a titled four-column table
 * only when some task yields rows. Exceptions in these methods are caught and logged, so bad input
 * drops rows or part of a section instead of stopping the report. Recommendation and
 * topological-addressing messages are kept in lists through small add and clear methods.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using Resources = SOCResources.Resources;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace SOCUtility.Statistics
{
    public partial class BenefitEstimation
    {
        private static readonly StringBuilder EvaluationReportString = new StringBuilder();

        /// <summary>
        /// Shared HTML buffer that the Update...InConversionReport methods only append to; because
        /// it is static, text from every call stays in it until something outside these methods
        /// resets it.
        /// </summary>
        private static readonly StringBuilder ConversionReportString = new StringBuilder();

        public static List<Tuple<string, string, string>> UnsupportedModuleListTuples = new List<Tuple<string, string, string>>();

        public static List<string> DddtInstanceDetails = new List<string>();

        public static List<Tuple<string, string, string>> SectionDescListTuples = new List<Tuple<string, string, string>>();

        public static Dictionary<int, int> IoScannerDictionary = new Dictionary<int, int>();

        public static IList<IVariable> UnityMultiDimensionVariables = new List<IVariable>();

        public static IList<IVariable> UnityNestedDataStructureVariables = new List<IVariable>();

        private static readonly Dictionary<string, List<string>> UnsupportedModulesDetailDictionary = new Dictionary<string, List<string>>();

        private static readonly List<string> recommendationData = new List<string>();

        public static List<string> UnsupportedModuleOnEioMovedFromRio = new List<string>();

        public static List<string> UnsupportedModuleOnEioMovedFromDio = new List<string>();

        public static Dictionary<string, string> RioRackToEioRackMapping = new Dictionary<string, string>();

        public static Dictionary<string, string> DioRackToEioRackMapping = new Dictionary<string, string>();

        // Topogical addressing
        public static List<string> DummyDfbHandlerReportData = new List<string>();
        /// <summary>
        /// Printed as the destination file name in the project identification section.
        /// </summary>
        public static string outputProjectFileName = string.Empty;
        /// <summary>
        /// Printed in the Type cell next to the source project date in the project identification
        /// section.
        /// </summary>
        public static string SelectedCpuType = string.Empty;
        /// <summary>
        /// Set through SetUnityVersion and printed as the Unity reference version; it stays empty
        /// if SetUnityVersion has not been called before the identification section is built.
        /// </summary>
        private static string unityVersion = string.Empty;

        /// <summary>
        /// Method to update invalid address descriptors in conversion report
        /// </summary>
        /// <param name="reportData">Report Data</param>
        private static void UpdateInvalidDescriptorsDataInConversionReport(Dictionary<Task, UnityTask> reportData)
        {
            // If the HTML header cannot be built, the exception is logged and no part of this
            // section is appended, because the whole section is written with a single Append.
            try
            {
                // Each task helper is called twice, once to test for rows and once to build the
                // table, so the section header is only written when at least one task yields a
                // row. The Task passed with each label must be the task that label names.
                if (!string.IsNullOrEmpty(GetInvalidAddressDescriptorsDataForConversionReport(reportData, "MAST", (int)Task.MAST) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "FAST", (int)Task.FAST) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX0", (int)Task.AUX0) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX1", (int)Task.AUX1) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX2", (int)Task.AUX2) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX3", (int)Task.AUX3) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt)))
                {
                    // A yellow title table followed by a cyan header row with four columns: Task,
                    // Section, Language and Observation. The rows built by the helpers fill those
                    // columns in that order, and the closing table tag ends the block.
                    ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr> <th " +
                        "style=\"background-color:#FFFACD\">" + Resources.ResourceLoader.GetResource("InvalidAddressDescriptors") + "</th></tr></table>" +
                        "<table style=\"width:100%\"><tr><th " +
                        "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Task") + "</th><th " +
                        "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Section") + "</th><th " +
                        "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Language") + "</th><th " +
                        "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Observation") + "</th></tr>" +
                        GetInvalidAddressDescriptorsDataForConversionReport(reportData, "MAST", (int)Task.MAST) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "FAST", (int)Task.FAST) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX0", (int)Task.AUX0) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX1", (int)Task.AUX1) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX2", (int)Task.AUX2) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "AUX3", (int)Task.AUX3) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer) +
                                GetInvalidAddressDescriptorsDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt) + "</table>");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateInvalidDescriptorsDataInConversionReport), ex);
            }
        }

        /// <summary>
        /// Method to get invalid descriptor data for each task
        /// </summary>
        /// <param name="reportData">report data</param>
        /// <param name="taskName">name of the task</param>
        /// <param name="taskValue">enum value of the task</param>
        /// <returns>string value for the task</returns>
        private static string GetInvalidAddressDescriptorsDataForConversionReport(Dictionary<Task, UnityTask> reportData, string taskName, int taskValue)
        {
            // Returns an empty string when the task has no descriptor messages, which is what lets
            // the caller skip the whole section.
            StringBuilder conversionReportBuilder = new StringBuilder();
            try
            {
                // Indexing the dictionary throws KeyNotFoundException when reportData has no entry
                // for this task; the catch below logs it, and the rows built so far are returned,
                // none in that case.
                foreach (KeyValuePair<ProgramInfo, StringBuilder> allProgram in reportData[(Task)taskValue].InvalidDescriptorStatistic.InvalidDescriptorReport)
                {
                    string programName = allProgram.Key.ProgName;
                    // Resolved once for each program before its rows are written, so the language
                    // shows only on that program's first row.
                    string programLang = ProgramLanguageString(allProgram);
                    string textBlock = allProgram.Value.ToString();
                    if (!string.IsNullOrEmpty(textBlock))
                    {
                        // Each program's StringBuilder holds messages separated by "<br>". Empty
                        // pieces are dropped, so "a<br><br>b<br>" gives exactly two rows, "a" and
                        // "b".
                        foreach (string uniqueValueTextBlock in textBlock.Split(new[] { "<br>" }, StringSplitOptions.None).Where(x => !string.IsNullOrEmpty(x)).ToArray())
                        {
                            conversionReportBuilder.Append("<tr><td>" + taskName + "</td><td>" + programName + "</td><td>" + programLang + "</td><td>" + uniqueValueTextBlock + "</td></tr>");
                            // The task name is cleared after the first row and never restored,
                            // while the program name and language are reset for each program.
                            // Example: MAST with P1 holding two messages and P2 holding one gives
                            // the rows "MAST|P1|lang|m1", "|||m2" and "|P2|lang|m3".
                            taskName = string.Empty;
                            programName = string.Empty;
                            programLang = string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(GetInvalidAddressDescriptorsDataForConversionReport), ex);
            }

            return conversionReportBuilder.ToString();
        }

        /// <summary>
        /// method to get program language for given instance
        /// </summary>
        /// <param name="allProgram">key value pair of program name and string builder</param>
        /// <returns>program language for given instance</returns>
        private static string ProgramLanguageString(KeyValuePair<ProgramInfo, StringBuilder> allProgram)
        {
            // Compares enum names as strings, and at most one of the four checks can match. Any
            // other program type leaves the Language cell empty.
            string progLang = string.Empty;
            if (allProgram.Key.ProgType.ToString() == ProgramSectionType.LadderDiagram.ToString())
            {
                progLang = Resources.ResourceLoader.GetResource("Ladder_Diagram").ToString();
            }

            if (allProgram.Key.ProgType.ToString() == ProgramSectionType.StructuredText.ToString())
            {
                progLang = Resources.ResourceLoader.GetResource("Structured_Text").ToString();
            }

            if (allProgram.Key.ProgType.ToString() == ProgramSectionType.FunctionBlockDiagram.ToString())
            {
                progLang = Resources.ResourceLoader.GetResource("Function_Bloc_Diagram").ToString();
            }

            if (allProgram.Key.ProgType.ToString() == ProgramSectionType.InstructionList.ToString())
            {
                progLang = Resources.ResourceLoader.GetResource("Instruction_List").ToString();
            }

            return progLang;
        }
        
        /// <summary>
        /// Method to update missing ffbs data in conversion report
        /// </summary>
        /// <param name="reportData">Report Data</param>
        private static void UpdateMissingFfBsDataInConversionReport(Dictionary<Task, UnityTask> reportData)
        {
            // Passing "MissingFfBs" as the access point keeps only messages that do not contain
            // "ADDM", so messages that do contain it never appear in this section.
            try
            {
                if (!string.IsNullOrEmpty(GetMissingFfBsDataForConversionReport(reportData, "MAST", (int)Task.MAST, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "FAST", (int)Task.FAST, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "AUX0", (int)Task.AUX0, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "AUX1", (int)Task.AUX1, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "AUX2", (int)Task.AUX2, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "AUX3", (int)Task.AUX3, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer, "MissingFfBs") +
                                GetMissingFfBsDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt, "MissingFfBs")))
                {
                    // Same table layout as the invalid descriptor section, with the MissingFFBs
                    // resource as the title.
                    ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr> <th " +
                                              "style=\"background-color:#FFFACD\">" + Resources.ResourceLoader.GetResource("MissingFFBs") +
                                              "</th></tr></table><table style=\"width:100%\"><tr><th " +
                                              "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Task") + "</th><th " +
                                              "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Section") + "</th><th " +
                                              "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Language") + "</th><th " +
                                              "style=\"background-color:#B2FFFF\">" + Resources.ResourceLoader.GetResource("Observation") + "</th></tr>" +
                                              GetMissingFfBsDataForConversionReport(reportData, "MAST", (int)Task.MAST, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "FAST", (int)Task.FAST, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "AUX0", (int)Task.AUX0, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "AUX1", (int)Task.AUX1, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "AUX2", (int)Task.AUX2, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "AUX3", (int)Task.AUX3, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer, "MissingFfBs") +
                                              GetMissingFfBsDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt, "MissingFfBs") + "</table>");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateMissingFfBsDataInConversionReport), ex);
            }
        }

        /// <summary>
        /// Method to get missing ffbs data for each task
        /// </summary>
        /// <param name="reportData">report data</param>
        /// <param name="taskName">name of the task</param>
        /// <param name="taskValue">enum value of the task</param>
        /// <returns>string value for the task</returns>
        private static string GetMissingFfBsDataForConversionReport(Dictionary<Task, UnityTask> reportData, string taskName, int taskValue, string accessPoint)
        {
            // Concatenates four language passes in a fixed order: Ladder Diagram, Structured Text,
            // Function Block Diagram and Instruction List. Each label is paired with the integer
            // that is cast to ProgramSectionType for the lookup, so a label and its number must
            // name the same language, or rows get the wrong Language text.
            return GetMissingFfBsDataForConversionReportForLanguages(reportData, taskName, taskValue, Resources.ResourceLoader.GetResource("Ladder_Diagram").ToString(), 1, accessPoint)
                   + GetMissingFfBsDataForConversionReportForLanguages(reportData, taskName, taskValue, Resources.ResourceLoader.GetResource("Structured_Text").ToString(), 0, accessPoint)
                   + GetMissingFfBsDataForConversionReportForLanguages(reportData, taskName, taskValue, Resources.ResourceLoader.GetResource("Function_Bloc_Diagram").ToString(), 2, accessPoint)
                   + GetMissingFfBsDataForConversionReportForLanguages(reportData, taskName, taskValue, Resources.ResourceLoader.GetResource("Instruction_List").ToString(), 3, accessPoint);
        }

        /// <summary>
        /// Method to get missing ffbs data for each task in each language
        /// </summary>
        /// <param name="reportData">report data</param>
        /// <param name="taskName">name of the task</param>
        /// <param name="taskValue">enum value of the task</param>
        /// <param name="langName">programming language being used</param>
        /// <param name="langValue">enum value of the programming language</param>
        /// <returns>string value for the task and language</returns>
        private static string GetMissingFfBsDataForConversionReportForLanguages(Dictionary<Task, UnityTask> reportData, string taskName, int taskValue, string langName, int langValue, string accessPoint)
        {
            StringBuilder conversionReportBuilder = new StringBuilder();
            // Copies kept so the task and language labels can be restored after each network. The
            // per-row blanking below clears the parameters themselves.
            string tempTaskName = taskName;
            string tempLangName = langName;
            // The filter key that splits messages between the "AdditionalDeviations" access point
            // (messages containing it) and every other access point (messages without it).
            const string ADDMsearchKey = "ADDM";
            try
            {
                // Two dictionary lookups, one by task and then one by language. If either key is
                // missing, KeyNotFoundException is caught and logged and an empty string is
                // returned, so that task and language simply add no rows.
                Dictionary<string, StringBuilder> missingFfBsStatisticReport = reportData[(Task)taskValue].MissingFfBsStatistics[(ProgramSectionType)langValue].MissingFfBsStatisticReport;
                if (missingFfBsStatisticReport != null && missingFfBsStatisticReport.Count != 0)
                {
                    foreach (KeyValuePair<string, StringBuilder> missingFfBsStat in missingFfBsStatisticReport)
                    {
                        // Messages are "<br>"-separated. Empty pieces are dropped before rows are
                        // built, as in the descriptor helper.
                        string[] missingFfBs = missingFfBsStat.Value.ToString().Split(new[] { "<br>" }, StringSplitOptions.None).Where(x => !string.IsNullOrEmpty(x)).ToArray();
                        // The dictionary key is the network identifier, shown in the Section
                        // column.
                        string iec61131NetworkNum = missingFfBsStat.Key.ToString(CultureInfo.InvariantCulture);
                        foreach (string ffb in missingFfBs)
                        {
                            // Only the AdditionalDeviations access point keeps messages that
                            // contain the key; any other access point value, including
                            // "MissingFfBs", keeps only the messages without it.
                            if (accessPoint == "AdditionalDeviations")
                            {
                                if (ffb.Contains(ADDMsearchKey))
                                {
                                    conversionReportBuilder.Append("<tr><td>" + taskName + "</td><td>" + iec61131NetworkNum + "</td><td>" + langName + "</td><td>" + ffb + "</td></tr>");
                                }
                            }
                            else
                            {
                                if (!ffb.Contains(ADDMsearchKey))
                                {
                                    conversionReportBuilder.Append("<tr><td>" + taskName + "</td><td>" + iec61131NetworkNum + "</td><td>" + langName + "</td><td>" + ffb + "</td></tr>");
                                }
                            }

                            // Cleared after every message, whether or not it produced a row, so
                            // that within one network only the first row repeats the task, network
                            // and language. Example: network "12" holding "F1<br>F2" gives
                            // "MAST|12|LD|F1" and "|||F2".
                            taskName = string.Empty;
                            langName = string.Empty;
                            iec61131NetworkNum = string.Empty;
                        }

                        // Restored for the next network, whose first row shows the task and
                        // language again; the network number is reassigned at the top of the outer
                        // loop.
                        taskName = tempTaskName;
                        langName = tempLangName;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(GetMissingFfBsDataForConversionReportForLanguages), ex);
            }

            return conversionReportBuilder.ToString();
        }

        /// <summary>
        /// Method to update source file IDs of the conversion in conversion report.
        /// </summary>
        /// <param name="generalInformation">unity code file contents</param>
        /// <param name="unityfilePath">unity file path</param>
        private static void UpdateSourceFileIDDataInConversionReport(IGeneralInformation generalInformation, string unityfilePath)
        {
            try
            {
                // All identification fields default to empty strings, so when neither source below
                // is available the report still renders with blank cells.
                string customerCompany = string.Empty;
                string customerPlant = string.Empty;
                string customerPlc = string.Empty;
                string sCompanyExecution = string.Empty;
                string sNameExecution = string.Empty;
                // A fixed target family, used both in the derived destination name and in the CPU
                // family row.
                string targetCpuFamily = "M580/M340"; /* unity M580 */

                // Values from ReportIDCardInfo take precedence over the application settings. The
                // "Customer" entry must hold at least three values and "Conversion Execution" at
                // least two. A missing key or a short list throws before anything is appended, so
                // the exception is logged and this section is left out entirely.
                if (ReportIDCardInfo != null)
                {
                    customerCompany = ReportIDCardInfo["Customer"][0];
                    customerPlant = ReportIDCardInfo["Customer"][1];
                    customerPlc = ReportIDCardInfo["Customer"][2];
                    sCompanyExecution = ReportIDCardInfo["Conversion Execution"][0];
                    sNameExecution = ReportIDCardInfo["Conversion Execution"][1];
                }
                else if (SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation != null)
                {
                    customerCompany = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["CUSTOMER_COMPANY"];
                    customerPlant = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["PLANT"];
                    customerPlc = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["PLC"];
                    sCompanyExecution = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["COMPANY_EXECUTION"];
                    sNameExecution = SOCUtilityManager.GetSOCUtility().AppSetting.ReportIDInformation["NAME_EXECUTION"];
                }

                /* title row */
                ConversionReportString.Append("<table style=\"width:100%\"><tr><th style=\"background-color:#FFFACD\">" + Resources.ResourceLoader.GetResource("ProjectIdentification") + "</th></tr></table>");

                // The source name is the text after the last backslash; a path without one is used
                // whole. Example: "D:\\work\\Plant.abc" gives "Plant.abc".
                string[] pieces = unityfilePath.Split('\\');
                string sourceFileName = pieces[pieces.Count() - 1];

                /* empty line */
                ConversionReportString.Append("<br/>");

                /* Comp & plant names, setting date */
                ConversionReportString.Append("<table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\" colspan=\"2\">" + Resources.ResourceLoader.GetResource("CustomerLbl") + "</th><th " + "style=\"background-color:#B2FFFF\" colspan=\"2\">" +
                                              Resources.ResourceLoader.GetResource("ConversionExecution") + "</th></tr><tr><td>" + Resources.ResourceLoader.GetResource("CompanyLbl") + " </td><th>" + SecurityElement.Escape(customerCompany) + "</th><td>" +
                                              Resources.ResourceLoader.GetResource("CompanyLbl") + " </td><th>" + SecurityElement.Escape(sCompanyExecution) + "</th></tr>" +
                                              "<tr><td>" + Resources.ResourceLoader.GetResource("Plant_Site_Lbl") + " </td><th>" + SecurityElement.Escape(customerPlant) + "</th><td>" + Resources.ResourceLoader.GetResource("Name_Lbl") + " </td><th>" + SecurityElement.Escape(sNameExecution) +
                                              "</th></tr><tr><td>" + Resources.ResourceLoader.GetResource("PLC_Name_Lbl") + " </td><th>" + SecurityElement.Escape(customerPlc) + "</th><td>" + Resources.ResourceLoader.GetResource("Date") + ": </td><th>" + DateTime.Now.ToString() + "</th></tr></table>");

                /* empty line */
                ConversionReportString.Append("<br/>");

                /* source - destination files, customer/plc/... */
                string destinationFileName = sourceFileName;
                destinationFileName = destinationFileName.Substring(0, destinationFileName.Length - 4);
                destinationFileName = destinationFileName + " - " + targetCpuFamily + ".zef";
                ConversionReportString.Append("<table style=\"width:100%\">" +
                                              "<tr>" +
                                              "<th style=\"background-color:#B2FFFF\" colspan=\"2\">" + Resources.ResourceLoader.GetResource("SourceFile") + "</th>" +
                                              "<th style=\"background-color:#B2FFFF\" colspan=\"2\">" + Resources.ResourceLoader.GetResource("DestFile") + "</th>" +
                                              "</tr>" +
                                              "<tr>" +
                                              "<td>" + Resources.ResourceLoader.GetResource("Name_Lbl") + " </td><th>" + sourceFileName + "</th>" +
                                              "<td>" + Resources.ResourceLoader.GetResource("Name_Lbl") + " </td><th>" + outputProjectFileName + "</th>" +
                                              "</tr>" +
                                              "<tr>" +
                                              "<td>" + Resources.ResourceLoader.GetResource("ProjectVersion") + ": </td><th>" + generalInformation.Content.Version + "</th>" +
                                              "<td>Unity Ref Version: </td><th>" + unityVersion + "</th>" +
                                              "</tr>" +
                                              "<tr>" +
                                              "<td>" + Resources.ResourceLoader.GetResource("GeneratedWith") + ": </td><th>" + generalInformation.Header.Product + "</th>" +
                                              "<td>" + Resources.ResourceLoader.GetResource("CPUFamily") + ": </td><th>" + targetCpuFamily + "</th>" +
                                              "</tr>");

                // The header date is shown as the text after the first '#'. Example: "a#b" shows
                // "b". A value without '#' makes the index throw, and everything from this row
                // onwards is skipped. A null value writes an empty date cell instead.
                if (generalInformation.Header.DateTime != null)
                {
                    string[] headerDateParts = generalInformation.Header.DateTime.Split('#');
                    ConversionReportString.Append("<tr><td>" + Resources.ResourceLoader.GetResource("Date") + ": </td><th>" + headerDateParts[1]
                                                                + "</th><td>" + Resources.ResourceLoader.GetResource("Type") + ": </td><th>" + SelectedCpuType + "</th>" + "</tr>");
                }
                else
                {
                    ConversionReportString.Append("<tr><td>" + Resources.ResourceLoader.GetResource("Date") + ": </td><td> </td>" + "<td>" +
                                                  Resources.ResourceLoader.GetResource("Type") + ": </td><th>" + SelectedCpuType + "</th>" + "</tr>");
                }

                // Three further rows follow, showing the CPU family name, the PLC part number and
                // the firmware version, each with two empty cells to keep four columns; the table
                // is closed at the end.
                ConversionReportString.Append("<tr><td>" + Resources.ResourceLoader.GetResource("CPUFamily") +
                                              ": </td><th>" + _plcName + "</th><td></td><td></td>" + "</tr>" + "<tr><td>" +
                                              Resources.ResourceLoader.GetResource("Type") + ": </td><th>" + generalInformation.PlcInfo.PartNumber +
                                              "</th><td></td><td></td></tr>" + "<tr><td>" + Resources.ResourceLoader.GetResource("FirmwareVersion") + ": </td><th>" + generalInformation.PlcInfo.Version +
                                              "</th><td></td><td></td></tr></table>");

                // Combines the executing assembly's version with the converter tool type from the
                // current language resources.
                string toolVersionText = "Version : " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version + " (" + Resources.CurrentLanguage.ConverterToolType + ")";

                string toolTitleText = "Unity M580 Application Converter Tool " + toolVersionText;

                /* painting */
                ConversionReportString.Append("<table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\" colspan=\"4\">" + toolTitleText + "</th></tr></table>");
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(BenefitEstimation), nameof(UpdateSourceFileIDDataInConversionReport), ex);
            }
        }

        /// <summary>
        /// Messages are appended in call order, and duplicates are kept.
        /// </summary>
        public static void UpdateRecommendationData(string recommendationDatatoUser)
        {
            recommendationData.Add(recommendationDatatoUser);
        }

        /// <summary>
        /// Empties the list; call it between conversions so that earlier recommendations are not
        /// carried over.
        /// </summary>
        public static void ClearRecommendationData()
        {
            recommendationData.Clear();
        }

        /// <summary>
        /// Stores the version printed in the identification section. A later call replaces an
        /// earlier value.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static void SetUnityVersion(string version)
        {
            unityVersion = version;
        }

        // Topological Addressing
        private static List<string> TopologicalAddressingConversionReport = new List<string>();

        /// <summary>
        /// Keeps only the first occurrence of each message and preserves insertion order, using an
        /// ordinal List.Contains check. Example: adding "A", "B" and then "A" leaves ["A", "B"].
        /// </summary>
        public static void AddTopoAddressingConversionData(string conversionData)
        {
            if (!TopologicalAddressingConversionReport.Contains(conversionData))
            {
                TopologicalAddressingConversionReport.Add(conversionData);
            }
        }

        /// <summary>
        /// Empties the list, so the next AddTopoAddressingConversionData accepts messages that were
        /// seen before.
        /// </summary>
        public static void ClearTopoAddressingConversionData()
        {
            TopologicalAddressingConversionReport.Clear();
        }

        public static List<int> HwConfigRackListPremiumRetention = new List<int>();

        private static bool AddMessageForARTModules = false;
    }
}
