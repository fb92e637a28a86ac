/*
 * Builds the HTML sections of the conversion report, plus one section of the evaluation report, by
 * appending table markup to the shared StringBuilders ConversionReportString and
 * EvaluationReportString. Each method reads static collections and flags, or the reportData
 * dictionary keyed by Task. Most methods append their section only when there is something to
 * show. Visible text comes from SOCResources.Resources.ResourceLoader.GetResource, except for the
 * I/O scanner table, whose text is written inline. Row fragments come from helpers such as
 * GetAlignmentConstraintDataForConversionReport and FindDfBsInTimerOrIOTasks. The methods only
 * append, so the order in which they are called sets the order of sections in the finished report.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using SOCUtility.Common;
using SOCUtility.Constants;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using SOCUtility.Statistics;

namespace SOCUtility.Statistics
{
    /// <summary>
    /// This class writes the formatted benefit estimation
    /// </summary>
    public partial class BenefitEstimation
    {
        #region Write Information on Reports

        /// <summary>
        /// Appends the unsupported-modules section only when UnsupportedModuleListTuples has
        /// entries. The whole argument string is built before Append runs, so if
        /// UnsupportedModuleListString throws, nothing is appended and the exception is only
        /// logged.
        /// </summary>
        private static void UpdateUnsupportedModuleDataInConversionReport()
        {
            try
            {
                if (UnsupportedModuleListTuples.Count > 0)
                {
                    // Cleared only on the branch that writes the section; when the tuple list is
                    // empty, the dictionary keeps whatever it already held.
                    UnsupportedModulesDetailDictionary.Clear();
                    // The yellow-backed header row holds the section title, and the second table
                    // holds the rows that UnsupportedModuleListString returns.
                    ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> " +
                                                  "<tr><th style=\"background-color:#FFFACD\">" +
                                                  SOCResources.Resources.ResourceLoader.GetResource(
                                                      "UnsupportedModulesDetailConversionReport") +
                                                  "</th></tr> </table>" +
                                                  "<table style=\"width:100%\">" +
                                                  "<tr></tr>" + UnsupportedModuleListString() + "</table>");
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so report generation goes on without
                // this section.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateUnsupportedModuleDataInReport", e);
            }
        }

        /// <summary>
        /// Update Information into Conversion Report.
        /// </summary>
        /// <param name="reportData">Contains all data for Missing FF and BS</param>
        /// <param name="unityModel">unityModel - UnityPLCModel</param>
        private static void UpdateInformationInConversionReport(Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            // Stays empty unless the FlipFLopMode converter setting is off. In that case four
            // resource lines are joined with line breaks inside a single table row.
            var flipFlopModeIssues = string.Empty;
            if (!SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FlipFLopMode)
            {
                flipFlopModeIssues = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("OnTheFlyModeIssues1") +
                                     "<br />" + SOCResources.Resources.ResourceLoader.GetResource("OnTheFlyModeIssues2") +
                                     "<br />" + SOCResources.Resources.ResourceLoader.GetResource("OnTheFlyModeIssues3") +
                                     "<br />" + SOCResources.Resources.ResourceLoader.GetResource("OnTheFlyModeIssues4") + "</th></tr>";
            }

            // Each optional fragment starts empty, so a condition that is not met adds nothing to
            // the final concatenation.
            var information1 = string.Empty;
            var information2 = string.Empty;
            var information3 = string.Empty;
            var hsbyModuleoutput = string.Empty;
            var hsbySpecialTaskNote = string.Empty;
            var hsbyWarning = string.Empty;
            // These builders gather one row per entry of DddtInstanceDetails and
            // recommendationData. Empty collections add no rows.
            StringBuilder warnAnimationScreenDetails = new StringBuilder();
            StringBuilder recommendationDetails = new StringBuilder();
            string stateRamIssuesWarning = string.Empty;
            string animationTableOperatorScreenWarning = string.Empty;
            string localRackWarning = string.Empty;
            string processLoopWarning = string.Empty;

            // GetElementsByTagName searches the whole document for elements with these tag names
            // at any depth. One match of either kind is enough to add the warning row.
            XmlNodeList animationTableNodeList = unityModel.UnityDoc.GetElementsByTagName("animationTable");
            XmlNodeList screenNodeList = unityModel.UnityDoc.GetElementsByTagName("screen");
            if (animationTableNodeList.Count > 0 || screenNodeList.Count > 0)
            {
                animationTableOperatorScreenWarning = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("AnimationTableOperatorScreenWarningMessage") +
                                                   "</th></tr>";
            }
            // InformationAvailable is a shared flag set elsewhere in the class. This method only
            // reads it.
            if (InformationAvailable)
            {
                //This information indicates about the wrong target information. This might be due to FF conversion, BS conversion, fallback orochi addresses
                information1 = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("Information1") +
                               "</th></tr>";
            }

            // The Timer and Evt entries must exist in reportData because
            // FindDfBsInTimerOrIOTasks indexes it directly.
            if (FindDfBsInTimerOrIOTasks(reportData, (int)Task.Timer)) //This is check if Time task contains BS,FF
            {
                // Added when the Timer task has at least one missing FF/BS entry in any of the
                // five section languages.
                information2 = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("Information2") +
                               "</th></tr>";
            }

            // Same test as above, applied to the Evt (IO event) task.
            if (FindDfBsInTimerOrIOTasks(reportData, (int)Task.Evt))  //This is check if IO task contains BS,FF
            {
                information3 = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("Information3") +
                               "</th></tr>";
            }
            // Both the local-rack and the warning row need a Hot Standby Quantum CPU and I/O
            // modules in the local rack.
            if (QuantumHardwareConfiguration.IsHsbyQuatumCpu && QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack)
            {
                hsbyModuleoutput = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("QuantumHSBYLocalIO") + "</th></tr>";
                hsbyWarning = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("WarningQuantumLocalIO") + "</th></tr>";
            }
            // The special-task note needs a Hot Standby CPU and the flag set for AUX0, AUX1, Timer
            // or Event tasks.
            if (QuantumHardwareConfiguration.IsHsbyQuatumCpu && QuantumHardwareConfiguration.HsbyAux0Or1OrTimerOrEventPresent)
            {
                hsbySpecialTaskNote = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("QuantumHsbyWithSpecialTaskNote") + "</th></tr>";
            }
            // Sets hsbyWarning whenever local-rack I/O modules are present, whether or not the CPU
            // is Hot Standby. When the branch above already ran, the same text is simply assigned
            // again.
            if (QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack)
            {
                hsbyWarning = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("WarningQuantumLocalIO") + "</th></tr>";
            }
            // This row and the X80 default-configuration row below are always included, whatever
            // the project contains.
            var orohiAddOverlap = "<tr><th>" +
                                  SOCResources.Resources.ResourceLoader.GetResource("OverlappingAddrSetting") +
                                  "</th></tr>";

            var x80DefaultConfigurationRow = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("X80IOModulesDefaultConfiguration") + "</th></tr>";

            var newFamilyInfoString = string.Empty;
            var artModulesInfoString = string.Empty;
            var unsupportedIoddtString = string.Empty;
            var mixedM340IoString = string.Empty;
            var unsupportedM340NonComplIO = string.Empty;

            // Both M340 rows appear only for a Quantum to M340 conversion.
            if (SelectcedConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity) //For Quantum to M340 project
            {
                mixedM340IoString = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("M340MixedConfiguration") + "</th></tr>";
                unsupportedM340NonComplIO = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("M340UnsupportedIoDdtMsg") + "</th></tr>";
            }

            //Message for exporting project in M580 Unity (for M340 to M580Unity)
            if (SelectcedConversionType == EnumConstants.SupportedLegacyProjectTypes.M340UnityToM580Unity)
            {
                // Only the M340 to M580 conversion type gets the export message.
                newFamilyInfoString = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("ExportProject") + "</th></tr>";
            }

            //Message for art modules(for M340 to M580Unity)
            if (AddMessageForARTModules)
            {
                // AddMessageForARTModules is a shared flag and is independent of the conversion
                // type checked here.
                artModulesInfoString = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("ArtModulesMsg") + "</th></tr>";
            }

            //For Premume to Unity Project
            if (SelectcedConversionType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                // Only the Premium to M340 conversion type gets the unsupported IODDT row.
                unsupportedIoddtString = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("UnsupportedIoddtVariables") +
                                 "</th></tr>";
            }

            // Unlike the conditional rows above, this unsupported-IODDT row is always included.
            var ddtUnsupportedInstance = "<tr><th>" +
                                         SOCResources.Resources.ResourceLoader.GetResource(
                                             "UnsupportedIoddtVariablesCH") + "</th></tr>";


            // Each entry becomes its own header-styled row. The entries are concatenated as they
            // are, without escaping.
            foreach (var dddt in DddtInstanceDetails)
            {
                warnAnimationScreenDetails.Append("<tr><th>" + dddt + "</th></tr>");
            }

            // recommendationData entries are emitted in enumeration order, one row each.
            foreach (var recommendedDetails in recommendationData)
            {
                recommendationDetails.Append("<tr><th>" + recommendedDetails + "</th></tr>");
            }

            // Added when VariableSizingInformation reports that the variable sizing limit was
            // exceeded.
            if (SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ExceedLimit)
            {
                stateRamIssuesWarning = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("StateRamExceed") + "</th></tr>";
            }

            //string optimizedDDT information
            var ddtOptInfo = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("JaldeMexRecommends") + "</th></tr>";

            //string DDTinformation which is not supported
            var ddtInfo = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("UnsupportedStructureVariables") + "</th></tr>";

            //string system word time difference information
            var systemWordTimeDiffInfo = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("SystemWordTimeDifferenceMsg") + "</th></tr>";

            // Needs both an application that is not flagged as M580 input-only Premium and at
            // least one existing Premium local rack number.
            if ((!unityModel.IsM580ApplicationAsInputOnlyPremium)
                && (PremiumHardwareConfiguration.ExistingLocalRacksNumbersList.Count > 0))
            {
                // The "as" cast yields null when the resource is not a string. The
                // null-conditional Replace then keeps it null, and concatenating null gives an
                // empty string, so the row becomes an empty header cell.
                string messageStringInitial = SOCResources.Resources.ResourceLoader.GetResource("SourceWithBothPremiumAndQuantum") as string;
                List<int> localRackNumberList = PremiumHardwareConfiguration.ExistingLocalRacksNumbersList;
                StringBuilder localRackNumbers = new StringBuilder();
                // The separator is appended after every number, including the last, but only when
                // there is more than one rack. For racks 1 and 2 the text becomes "1 , 2 , ", and
                // a single rack 4 gives "4".
                foreach (int rackNo in localRackNumberList)
                {
                    localRackNumbers.Append(rackNo);
                    if (localRackNumberList.Count > 1)
                    {
                        localRackNumbers.Append(" , ");
                    }
                }
                // Substitutes the rack list for the {racknumbers} placeholder in the resource
                // text.
                messageStringInitial = messageStringInitial?.Replace("{racknumbers}", localRackNumbers.ToString());
                localRackWarning = "<tr><th>" + messageStringInitial + "</th></tr>";
            }

            //Message for premium to unity process loop conversion
            if (unityModel.Cpu.ProcessLoopsData.Count > 0)
            {
                // The {count} placeholder takes the number of process loops on the CPU; for
                // example, three loops give "3".
                string processLoopMessage = SOCResources.Resources.ResourceLoader.GetResource("ProcessLoopMsg").ToString();
                string processLoopInfo = processLoopMessage.Replace("{count}", unityModel.Cpu.ProcessLoopsData.Count.ToString());

                processLoopWarning = "<tr><th>" + processLoopInfo + "</th></tr>";
            }

            // The concatenation order here fixes the display order of all rows under the
            // information heading. The StringBuilder fragments contribute their current text
            // through implicit ToString.
            ConversionReportString.Append(
                "<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                SOCResources.Resources.ResourceLoader.GetResource("InformationString") +
                "</th></tr> </table><table style=\"width:100%\">" + orohiAddOverlap + x80DefaultConfigurationRow + information1 +
                information2 + information3 + hsbyModuleoutput + hsbyWarning + hsbySpecialTaskNote + warnAnimationScreenDetails + recommendationDetails + stateRamIssuesWarning + flipFlopModeIssues +
                animationTableOperatorScreenWarning + ddtOptInfo + ddtInfo + localRackWarning + systemWordTimeDiffInfo + processLoopWarning + newFamilyInfoString + artModulesInfoString +
                unsupportedIoddtString + mixedM340IoString + unsupportedM340NonComplIO + ddtUnsupportedInstance +
                 "</table>");
        }

        /// <summary>
        /// Update the information for animationTable and screen in the evalution report.
        /// </summary>
        private static void UpdateInformationInEvalutionReport()
        {
            // Writes to EvaluationReportString, not to the conversion report. The section appears
            // only when local-rack I/O modules are present and contains only the local I/O warning
            // row.
            var hsbyWarning = string.Empty;

            if (QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack)
            {
                hsbyWarning = "<tr><th>" + SOCResources.Resources.ResourceLoader.GetResource("WarningQuantumLocalIO") + "</th></tr>";
                EvaluationReportString.Append(
               "<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
               SOCResources.Resources.ResourceLoader.GetResource("InformationString") +
               "</th></tr> </table><table style=\"width:100%\">" + hsbyWarning + "</table>");
            }
          
        }

        /// <summary>
        /// Appends a standalone warning table, with no section heading and no leading breaks, when
        /// the project document has any animationTable or screen element. The same test and message
        /// are used by the information table of UpdateInformationInConversionReport, so calling
        /// both shows the message twice. The attribute applies to the method even though it comes
        /// before the documentation comment.
        /// </summary>
        [ExcludeFromCodeCoverage]

        /// <summary>
        /// Update the information for animationTable and screen in the Conversion report.
        /// </summary>
        /// <param name="unityModel">unityModel - UnityPLCModel</param>
        private static void UpdateInformationInConversionForAnimationTableOperatorScreensReport(IUnityModel unityModel)
        {
            // Same whole-document tag search as in UpdateInformationInConversionReport.
            XmlNodeList animationTableNodeList = unityModel.UnityDoc.GetElementsByTagName("animationTable");
            XmlNodeList screenNodeList = unityModel.UnityDoc.GetElementsByTagName("screen");
            if (animationTableNodeList.Count > 0 || screenNodeList.Count > 0)
            {
                ConversionReportString.Append("<table style=\"width:100%\"> <tr><th>" +
                                              SOCResources.Resources.ResourceLoader.GetResource("AnimationTableOperatorScreenWarningMessage") +
                                              "</th></tr> </table>");
            }
        }

      

    
        /// <summary>
        /// Find whether Time Task or IO Tasks contains DF or BS.
        /// </summary>
        /// <param name="reportData">Contains all data for Missing FF and BS</param>
        /// <param name="taskValue">taskvalue -Task Information</param>
        /// <returns>true-information available,false-information not available</returns>
        private static bool FindDfBsInTimerOrIOTasks(Dictionary<Task, UnityTask> reportData, int taskValue)
        {
            // Adds the MissingFfBsStatisticReport counts of the five section languages for one
            // task. For example, counts of 2 in StructuredText and 0 elsewhere give 2, so the
            // method returns true. The int is cast back to Task for the lookup. The reportData
            // indexer throws KeyNotFoundException when the task is absent, and nothing here
            // catches it, so callers must make sure the task key exists.
            var infoPresent = 0;

            //Code to get statistics count for Section StructuredText, LadderDiagram, FunctionBlockDiagram,
            //InstructionList & SequentialFunctionChart and Update
            infoPresent = infoPresent + reportData[(Task)taskValue].MissingFfBsStatistics[ProgramSectionType.StructuredText].MissingFfBsStatisticReport.Count
                              + reportData[(Task)taskValue].MissingFfBsStatistics[ProgramSectionType.LadderDiagram].MissingFfBsStatisticReport.Count
                              + reportData[(Task)taskValue].MissingFfBsStatistics[ProgramSectionType.FunctionBlockDiagram].MissingFfBsStatisticReport.Count
                              + reportData[(Task)taskValue].MissingFfBsStatistics[ProgramSectionType.InstructionList].MissingFfBsStatisticReport.Count
                              + reportData[(Task)taskValue].MissingFfBsStatistics[ProgramSectionType.SequentialFunctionChart].MissingFfBsStatisticReport.Count;

            // Any total above zero counts as information being present.
            if (infoPresent > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a fixed table with seven rows, for I/O Scanner 0 through 6, whose other cells are
        /// left empty. The heading number and title are written inline rather than taken from
        /// resources, and no leading line breaks are added.
        /// </summary>
        [ExcludeFromCodeCoverage]
        /// <summary>
        /// Updates the IO Scanner Mb/TCP Translation Data in conversion report
        /// </summary>
        /// <param name="reportData">unityModel Data</param>
        private static void UpdateIoScannerTranslationDataInConversionReport(Dictionary<Task, UnityTask> reportData)
        {
            // The heading number is "3" only when _plcName is exactly "Quantum" (an ordinal,
            // case-sensitive comparison), and "6" otherwise.
            string heading = "6";
            if (_plcName == "Quantum")
            {
                heading = "3";
            }
            ConversionReportString.Append("<table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                                          heading + ": I/O Scanner MB / TCP Translation" +
                                          "</th></tr> </table><table style=\"width:100%\">" +
                                          "<tr><th style=\"background-color:#B2FFFF\">I/O Scanner </th><th style=\"background-color:#B2FFFF\">Slot Nb (Source PLC)</th><th style=\"background-color:#B2FFFF\"># Rows</th><th style=\"background-color:#B2FFFF\">Observation</th></tr>" +
                                          "<tr><td>I/O Scanner 0</td><td></td><td></td><td></td></tr>" +
                                          "<tr><td>I/O Scanner 1</td><td></td><td></td><td></td></tr>" +
                                          "<tr><td>I/O Scanner 2</td><td></td><td></td><td></td></tr>" +
                                          "<tr><td>I/O Scanner 3</td><td></td><td></td><td></td></tr>" +
                                          "<tr><td>I/O Scanner 4</td><td></td><td></td><td></td></tr>" +
                                          "<tr><td>I/O Scanner 5</td><td></td><td></td><td></td></tr>" +
                                          "<tr><td>I/O Scanner 6</td><td></td><td></td><td></td></tr></table>");
        }

        /// <summary>
        /// Update Additional deviations data for conversion report.
        /// </summary>
        /// <param name="reportData">Contains all data for Missing FF and BS</param>
        private static void UpdateAdditionalDeviationsDataInConversionReport(Dictionary<Task, UnityTask> reportData)
        {
            // The eight task results are concatenated only to test for emptiness, so the section
            // appears when at least one task yields text. Each helper call then runs again below
            // to build the rows, in the fixed order MAST, FAST, AUX0 to AUX3, TIME EVENT, IO
            // EVENT.
            if (!string.IsNullOrEmpty(GetMissingFfBsDataForConversionReport(reportData, "MAST", (int)Task.MAST, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "FAST", (int)Task.FAST, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "AUX0", (int)Task.AUX0, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "AUX1", (int)Task.AUX1, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "AUX2", (int)Task.AUX2, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "AUX3", (int)Task.AUX3, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer, "AdditionalDeviations") +
                                      GetMissingFfBsDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt, "AdditionalDeviations")))
            {
                // The resource key "AdditionalDeviations" supplies the section title and is also
                // passed to the helper for every task.
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> <tr><th style=\"background-color:#FFFACD\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("AdditionalDeviations") +
                                              "</th></tr> </table><table style=\"width:100%\">" +
                                              "<tr><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("Task") + "</th><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("Section") +
                                              "</th><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("Language") +
                                              "</th><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("Observation") +
                                              "</th></tr>"
                                             + GetMissingFfBsDataForConversionReport(reportData, "MAST", (int)Task.MAST, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "FAST", (int)Task.FAST, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "AUX0", (int)Task.AUX0, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "AUX1", (int)Task.AUX1, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "AUX2", (int)Task.AUX2, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "AUX3", (int)Task.AUX3, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer, "AdditionalDeviations")
                                             + GetMissingFfBsDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt, "AdditionalDeviations")
                                             + "</table>");
            }
        }

        /// <summary>
        /// Emits up to two independent tables: one for multi-dimension variables and one for nested
        /// data-structure variables. Each row shows the variable name and its OldVariableDataType.
        /// Either table is skipped when its collection is empty.
        /// </summary>
        [ExcludeFromCodeCoverage]
        /// <summary>
        /// Adding list of variables not supported in UnityLanguage to Conversion report for Premium variables.
        /// </summary>
        private static void UpdateNonSupportedVariablesInConversionReport()
        {
            // One builder is reused for both tables, which is why it is emptied between them.
            StringBuilder reportMessage = new StringBuilder();
            if (UnityMultiDimensionVariables.Count > 0)
            {
                foreach (IVariable variable in UnityMultiDimensionVariables)
                {
                    reportMessage.Append("<tr><td>" + variable.Name + "</td><td>" +
                                     variable.OldVariableDataType + "</td></tr>");
                }
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> " +
                                                "<tr><th style=\"background-color:#FFFACD\">" +
                                                "" + SOCResources.Resources.ResourceLoader.GetResource("NonSupportedVariablesInConversionReport1") + "</th></tr> </table>" +
                                                "<table style=\"width:100%\">" +
                                                "<tr><th style=\"background-color:#B2FFFF\">" +
                                                "" + SOCResources.Resources.ResourceLoader.GetResource("NonSupportedVariablesInConversionReport2") +
                                                "</th><th style=\"background-color:#B2FFFF\">" +
                                                "" + SOCResources.Resources.ResourceLoader.GetResource("NonSupportedVariablesInConversionReport3") +
                                                "</th></tr>" + reportMessage + "</table>");
                // Without this Clear, the nested-structure table would repeat every
                // multi-dimension row before its own.
                reportMessage.Clear();
            }
            if (UnityNestedDataStructureVariables.Count > 0)
            {
                foreach (IVariable variable in UnityNestedDataStructureVariables)
                {
                    reportMessage.Append("<tr><td>" + variable.Name + "</td><td>" +
                                     variable.OldVariableDataType + "</td></tr>");
                }
                // Shares the same column-header resources as the first table, so only the section
                // title (resource 4) tells the two apart.
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> " +
                                                "<tr><th style=\"background-color:#FFFACD\">" +
                                                "" + SOCResources.Resources.ResourceLoader.GetResource("NonSupportedVariablesInConversionReport4") + "</th></tr> </table>" +
                                                "<table style=\"width:100%\">" +
                                                "<tr><th style=\"background-color:#B2FFFF\">" +
                                                "" + SOCResources.Resources.ResourceLoader.GetResource("NonSupportedVariablesInConversionReport2") +
                                                "</th><th style=\"background-color:#B2FFFF\">" +
                                                "" + SOCResources.Resources.ResourceLoader.GetResource("NonSupportedVariablesInConversionReport3") +
                                                "</th></tr>" + reportMessage + "</table>");
            }
        }

        /// <summary>
        /// Updating message for mapping between Unsupported Modules and RIO to EIO Rack mapping
        /// </summary>
        private static void UpdateUnSupportedModulesAndRioToEioMappingInConvReport()
        {
            // Handles two independent outputs: the RIO to EIO drop mapping table and the list of
            // unsupported modules moved from RIO. Each is written only when its collection is
            // non-empty.
            StringBuilder reportMessageForRioMapping = new StringBuilder();
            StringBuilder reportMessageForModules = new StringBuilder();

            if (RioRackToEioRackMapping.Count > 0)
            {
                foreach (KeyValuePair<string, string> keyvalue in RioRackToEioRackMapping)
                {
                    // The key is prefixed with "RIO Drop " and the value goes in the second
                    // column. The DIO variant writes its keys without a prefix.
                    reportMessageForRioMapping.Append("<tr><td>" + "RIO Drop "+ keyvalue.Key + "</td><td>" +
                                                      keyvalue.Value + "</td></tr>");
                }
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#FFFACD\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("RioToEioDropConversionReportString1") + "</th></tr> </table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("RioToEioDropConversionReportString2") +
                                              "</th><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("RioToEioDropConversionReportString3") + "</th></tr>" +
                                              reportMessageForRioMapping + "</table>");
            }
            if (UnsupportedModuleOnEioMovedFromRio.Count > 0)
            {
                foreach (string unsupportedModule in UnsupportedModuleOnEioMovedFromRio)
                {
                    reportMessageForModules.Append("<tr><td>" + unsupportedModule + "</td></tr>");
                }
                // The module list follows directly after the mapping table, with no leading line
                // breaks and no yellow section heading. Its only heading is a single column-header
                // row.
                ConversionReportString.Append("<table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("RioToEioDropConversionReportString4") + "</th></tr>" +
                                              reportMessageForModules + "</table>");
            }

            // Both builders are local, so they are emptied here just before they go out of scope.
            reportMessageForRioMapping.Clear();
            reportMessageForModules.Clear();
        }

        [ExcludeFromCodeCoverage]
        /// <summary>
        /// Updating message for mapping between Unsupported Modules and DIO to EIO Rack mapping
        /// </summary>
        private static void UpdateUnSupportedModulesAndDioToEioMappingInConvReport()
        {
            // Mirrors the RIO method for DIO to EIO drops. The difference is that keys are written
            // as they are and the module list is preceded by line breaks.
            StringBuilder reportMessageForDioMapping = new StringBuilder();
            StringBuilder reportMessageForModules = new StringBuilder();

            if (DioRackToEioRackMapping.Count > 0)
            {
                foreach (KeyValuePair<string, string> keyvalue in DioRackToEioRackMapping)
                {
                    reportMessageForDioMapping.Append("<tr><td>" + keyvalue.Key + "</td><td>" +
                                                      keyvalue.Value + "</td></tr>");
                }
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#FFFACD\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("DioToEioDropConversionReportString1") + "</th></tr> </table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("DioToEioDropConversionReportString2") +
                                              "</th><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("DioToEioDropConversionReportString3") + "</th></tr>" +
                                              reportMessageForDioMapping + "</table>");
            }

            // Appended when modules were moved from DIO, whether or not the mapping table above
            // was written.
            if (UnsupportedModuleOnEioMovedFromDio.Count > 0)
            {
                foreach (string unsupportedModule in UnsupportedModuleOnEioMovedFromDio)
                {
                    reportMessageForModules.Append("<tr><td>" + unsupportedModule + "</td></tr>");
                }
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("DioToEioDropConversionReportString4") + "</th></tr>" +
                                              reportMessageForModules + "</table>");
            }

            reportMessageForDioMapping.Clear();
            reportMessageForModules.Clear();
        }

        [ExcludeFromCodeCoverage]
        /// <summary>
        /// Updating the message for topoligical addressing unresolved modules in Convesion Report
        /// </summary>
        private static void UpdateTopologicalAddressingConversionDataInConvReport()
        {
            // Lists each module string from TopologicalAddressingConversionReport, one per row,
            // under a single column-header-styled heading. No yellow section heading is used.
            StringBuilder reportMessageForModules = new StringBuilder();
            if (TopologicalAddressingConversionReport.Count > 0)
            {
                foreach (string unsupportedModule in TopologicalAddressingConversionReport)
                {
                    reportMessageForModules.Append("<tr><td>" + unsupportedModule + "</td></tr>");
                }
                ConversionReportString.Append("<br /><br /><table style=\"width:100%\"><tr><th style=\"background-color:#B2FFFF\">" +
                                              SOCResources.Resources.ResourceLoader.GetResource("TopologicalAddConversionHeading") + "</th></tr>" + 
                                              reportMessageForModules + "</table>");
            }

            reportMessageForModules.Clear();
        }

        #region Updating Report Data for Alignment Constraint

        /// <summary>
        /// Follows the same build-twice pattern as the additional-deviations section, with eight
        /// tasks in a fixed order. The helper catches its own exceptions and returns empty text, so
        /// a task missing from reportData drops only that task's rows. This catch covers failures
        /// outside the helper, such as resource lookup or appending.
        /// </summary>
        private static void UpdateAlignmentConstraintDataInConversionReport(Dictionary<Task, UnityTask> reportData)
        {
            try
            {
                // The section and its headings appear only if at least one task produced
                // alignment-constraint rows.
                if (!string.IsNullOrEmpty(GetAlignmentConstraintDataForConversionReport(reportData, "MAST", (int)Task.MAST) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "FAST", (int)Task.FAST) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "AUX0", (int)Task.AUX0) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "AUX1", (int)Task.AUX1) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "AUX2", (int)Task.AUX2) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "AUX3", (int)Task.AUX3) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer) +
                                          GetAlignmentConstraintDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt)))
                {
                    ConversionReportString.Append("<br /><br /><table style=\"width:100%\"> " +
                                                  "<tr> <th style=\"background-color:#FFFACD\">" +
                                                  SOCResources.Resources.ResourceLoader.GetResource("AlignmentConstraint") + "</th></tr></table>" +
                                                  "<table style=\"width:100%\">" +
                                                  "<tr><th style=\"background-color:#B2FFFF\">" +
                                                  SOCResources.Resources.ResourceLoader.GetResource("Task") +
                                                  "</th><th style=\"background-color:#B2FFFF\">" +
                                                  SOCResources.Resources.ResourceLoader.GetResource("Section") +
                                                  "</th><th style=\"background-color:#B2FFFF\">" +
                                                  SOCResources.Resources.ResourceLoader.GetResource("Language") +
                                                  "</th><th style=\"background-color:#B2FFFF\">" +
                                                  SOCResources.Resources.ResourceLoader.GetResource("Observation") + "</th></tr>"
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "MAST", (int)Task.MAST)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "FAST", (int)Task.FAST)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "AUX0", (int)Task.AUX0)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "AUX1", (int)Task.AUX1)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "AUX2", (int)Task.AUX2)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "AUX3", (int)Task.AUX3)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "TIME EVENT", (int)Task.Timer)
                                                 + GetAlignmentConstraintDataForConversionReport(reportData, "IO EVENT", (int)Task.Evt) + "</table>");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateAlignmentConstraintDataInConversionReport", ex);
            }
        }

        /// <summary>
        /// Get alignment constraint data for conversion report.
        /// </summary>
        /// <param name="reportData">Contains all data for Missing FF and BS</param>
        /// <param name="taskName">taskName - name of the task</param>
        /// <param name="taskValue">taskValue - value of the task</param>
        /// <returns>formatted string for alignment constraint data</returns>
        private static string GetAlignmentConstraintDataForConversionReport(Dictionary<Task, UnityTask> reportData, string taskName, int taskValue)
        {
            // Builds table rows for one task, one row per non-empty "<br>"-separated piece of each
            // AlignmentConstraintReport value. The task name is cleared after the first row it
            // writes, and the program name and language after the first row of each entry. For
            // example, MAST with program A "x<br>y<br>" and program B "z" yields (MAST, A, lang,
            // x), ("", "", "", y), ("", B, lang, z).
            try
            {
                var returnStr = new StringBuilder();
                // Throws KeyNotFoundException when the task is not in reportData. The catch below
                // turns that into an empty result.
                foreach (var valuePair in reportData[(Task)taskValue].AlignmentConstraintStatistic.AlignmentConstraintReport)
                {
                    // Program name and language are read again for each entry, so they reappear on
                    // that entry's first row even after being blanked.
                    string programName = valuePair.Key.ProgName;
                    string programlanguage = ProgramLanguageString(valuePair);
                    // Splitting with StringSplitOptions.None and then filtering empty strings
                    // drops the pieces that come from leading, trailing or doubled separators.
                    string[] splitter = { "<br>" };
                    var alignmentConstraintDetails = valuePair.Value.ToString().Split(splitter, StringSplitOptions.None).Where(x => !string.IsNullOrEmpty(x)).ToArray();
                    foreach (var value in alignmentConstraintDetails)
                    {
                        returnStr.Append("<tr><td>" + taskName + "</td><td>" + programName + "</td><td>" +
                                         programlanguage + "</td><td>" + value + "</td></tr>");
                        // taskName is the parameter itself, so once blanked it stays blank for all
                        // later entries of this task. An entry with no non-empty pieces writes
                        // nothing and leaves the names unchanged.
                        taskName = string.Empty;
                        programName = string.Empty;
                        programlanguage = string.Empty;
                    }
                }
                return returnStr.ToString();
            }
            catch (Exception ex)
            {
                // The exception is logged and all rows built so far are discarded; the empty
                // result makes the caller treat this task as having no data.
                LogManager.WriteErrorLog("BenefitEstimation", "GetAlignmentConstraintDataForConversionReport", ex);
                return string.Empty;
            }
        }

        #endregion
        #endregion
    }
}
