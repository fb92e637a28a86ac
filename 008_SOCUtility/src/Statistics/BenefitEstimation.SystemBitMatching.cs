/*
 * Builds the system bit and word sections of the HTML evaluation report held in
 * EvaluationReportString. For logic sections, UpdateMatchAndNotMatchList and
 * UpdateMatchandNotMatchListForDfbSection walk every Task and ProgramSectionType pair and fetch
 * per-program tag counts through GetReportData. They resolve each tag to an address with
 * GetVariableAddressforTag and sort seven-column rows into match, not-match and not-supported
 * lists, using the status the SystemBitsHandler instance reports for the project family.
 * UpdateSystemBitAndWordInformation turns those lists into up to three HTML tables. Operator
 * screens and animation tables get the same three tables from lists their own handler classes
 * build, rendered row by row by UpdateInformationForOperatorScreen and UpdateInformation. Each
 * stage catches and logs its own exceptions, so a failure cuts the output short instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SOCUtility.SystembitsHandling;
using SOCUtility.SystemBitsHandling;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using MatchStatus = SOCUtility.SystembitsHandling.MatchStatus;

namespace SOCUtility.Statistics
{
    public partial class BenefitEstimation
    {
        /// <summary>
        /// Collects rows only for DerivedFunctionBlock sections or the DFBSECTION task.
        /// UpdateMatchAndNotMatchList takes every other combination, so between them each task and
        /// section pair is handled exactly once.
        /// </summary>
        private static void UpdateMatchandNotMatchListForDfbSection(List<List<string>> matchList,
            List<List<string>> notmatchList, List<List<string>> notSupportedList, Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            // These buffers hold the rows of one program only. After each program they are sorted,
            // copied into the caller's lists and cleared, so the caller's lists grow program by
            // program.
            List<List<string>> matchDetailedList = new List<List<string>>();
            List<List<string>> notmatchDetailedList = new List<List<string>>();
            List<List<string>> notSupportListDetailedList = new List<List<string>>();
            try
            {
                // The project family is read once and passed with every address to the handler, so
                // descriptions and match status are looked up for this project's family.
                string projectFamily = unityModel.GetProjectFamily();
                // One handler instance serves every source, target and status lookup in this pass.
                var sb = SystemBitsHandler.GetInstanceOfSystemBitHandler();

                // Every Task value is paired with every ProgramSectionType value. A pair that
                // reportData does not hold reaches GetReportData, which logs the failure and
                // returns an empty dictionary, so the pair adds no rows.
                Array enumValues = Enum.GetValues(typeof(Task));
                Array programValues = Enum.GetValues(typeof(ProgramSectionType));
                foreach (Task enumValue in enumValues)
                {
                    foreach (ProgramSectionType programvalues in programValues)
                    {
                        if ( programvalues == ProgramSectionType.DerivedFunctionBlock
                             || enumValue == Task.DFBSECTION)
                        {
                            string previousProgramName = string.Empty;
                            // Maps each program of this task and section to its
                            // tag-to-occurrence-count dictionary.
                            Dictionary<ProgramInfo, Dictionary<string, int>> objectInfo = GetReportData(
                                reportData,
                                enumValue, programvalues);
                            foreach (KeyValuePair<ProgramInfo, Dictionary<string, int>> item in objectInfo)
                            {
                                // ProgName is expected to contain '#'. The text before it goes to
                                // column 1 and the text after it goes to column 0 of the row.
                                // Without '#', progName[1] throws IndexOutOfRangeException. The
                                // catch at the end of the method then stops the whole pass, and
                                // the caller's lists keep only the rows added before that.
                                string[] progName = item.Key.ProgName.Split('#');
                                string programName = progName[0];
                                if (string.Equals(previousProgramName, programName))
                                {
                                    programName = string.Empty;
                                    previousProgramName = programName;
                                }

                                // Each entry pairs a key, either a variable name or a system
                                // address, with the number of times it occurs in this program.
                                foreach (KeyValuePair<string, int> value in item.Value)
                                {
                                    string tagName = value.Key;
                                    string addressofVariable = tagName;
                                    // A key starting with "%s" in either case is already a system
                                    // address, so it is used as is and the tag column is left
                                    // empty. Any other key is treated as a variable name and
                                    // resolved to its address, for example a named variable mapped
                                    // through the system word list to its %SW address.
                                    if (!tagName.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        addressofVariable = GetVariableAddressforTag(tagName);
                                    }
                                    else
                                    {
                                        tagName = string.Empty;
                                    }

                                    // The address before any trimming is kept for column 2, the
                                    // displayed and sorted column.
                                    string displayAddress = addressofVariable;
                                    // The pattern is not anchored, so it matches "%SW" followed by
                                    // digits, a dot and digits anywhere in the string. Only the
                                    // first "%SW<digits>" run is kept for the handler lookups.
                                    if (Regex.IsMatch(addressofVariable, @"%SW(\d+)(\.\d+)", RegexOptions.IgnoreCase))
                                    { 
                                        addressofVariable = Regex.Match(addressofVariable, @"%SW(\d+)", RegexOptions.IgnoreCase)
                                            .Value;
                                    }

                                    // The count is formatted with the current culture's integer
                                    // formatting.
                                    string occurances = value.Value.ToString();
                                    string sourceDescription = sb.ReturnSourceString(addressofVariable,
                                        projectFamily);
                                    string destinationDescription =
                                        sb.ReturnTargetDescriptionString(addressofVariable, projectFamily);
                                    // The row layout matches CreateRow, except that column 0
                                    // holds the text after '#' rather than the task name.
                                    List<string> list = CreateDfbSectionRow(progName[1], programName,
                                        displayAddress, tagName, occurances, sourceDescription, destinationDescription);
                                    // The status is fetched again for each of the three
                                    // comparisons and compared by enum name. A row enters at most
                                    // one list, and a status other than Equal, NotEqual or
                                    // NotSupported drops the row from every list.
                                    if (sb.GetMatchStatus(addressofVariable, projectFamily).ToString()
                                        .Equals(MatchStatus.Equal.ToString()))
                                    {
                                        matchDetailedList.Add(list);
                                    }

                                    if (sb.GetMatchStatus(addressofVariable, projectFamily).ToString().Equals(
                                            MatchStatus.NotEqual.ToString()))
                                    {
                                        notmatchDetailedList.Add(list);
                                    }

                                    if (sb.GetMatchStatus(addressofVariable, projectFamily).ToString().Equals(
                                            MatchStatus.NotSupported.ToString()))
                                    {
                                        notSupportListDetailedList.Add(list);
                                    }
                                }

                                // Rows are ordered by the first run of digits in the display
                                // address. For example, "%S7" sorts as 7 and "%SW12.3" as 12, so
                                // %S7 comes first. OrderBy is stable, so rows with equal numbers
                                // keep their insertion order. An address with no digit makes
                                // int.Parse throw FormatException, which ends the pass in the
                                // catch below.
                                matchDetailedList =
                                    matchDetailedList.OrderBy(o =>
                                            int.Parse(Regex.Match(o[2], @"\d+").Value, CultureInfo.InvariantCulture))
                                        .ToList();
                                notmatchDetailedList = notmatchDetailedList.OrderBy(o =>
                                        int.Parse(Regex.Match(o[2], @"\d+").Value, CultureInfo.InvariantCulture))
                                    .ToList();
                                notSupportListDetailedList = notSupportListDetailedList.OrderBy(o =>
                                        int.Parse(Regex.Match(o[2], @"\d+").Value, CultureInfo.InvariantCulture))
                                    .ToList();
                                // Sorting happens per program, so the caller's lists end up
                                // grouped by program in dictionary enumeration order, with
                                // addresses ascending inside each group.
                                matchList.AddRange(matchDetailedList.ToList());
                                notmatchList.AddRange(notmatchDetailedList.ToList());
                                notSupportedList.AddRange(notSupportListDetailedList.ToList());
                                // Clearing only empties the buffers for the next program. The
                                // caller's lists already hold the row references copied by
                                // AddRange.
                                matchDetailedList.Clear();
                                notmatchDetailedList.Clear();
                                notSupportListDetailedList.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows appended to the caller's lists before the failure remain there.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateMatchandNotMatchListForDfbSection", ex);
            }

        }
        /// <summary>
        /// Builds the seven-column row: the text after '#', the text before '#', the display
        /// address, the tag name (empty when the key was an address), the count, the source
        /// description and the target description.
        /// </summary>
        private static List<string> CreateDfbSectionRow(string dfbName, string logicSectionDetail, string systemAddress, string tagName,
            string occurances, string sourcedescription, string destinationdescription)
        {
            List<string> list = new List<string>();
            list?.Add(dfbName);
            list?.Add(logicSectionDetail);
            list?.Add(systemAddress);
            list?.Add(tagName);
            list?.Add(occurances);
            list?.Add(sourcedescription);
            list?.Add(destinationdescription);
            return list;
        }
        /// <summary>
        /// Appends the operator screen part of the report. The three dictionaries map each screen
        /// name to its rows, and each non-empty dictionary becomes a heading table followed by a
        /// details table.
        /// </summary>
        private static void UpdateDetailedReportForOperatorScreen()
        {
            // The handler is populated by UpdateOperatorScreenData before its three lists are read
            // below.
            var operatorScreenSystemBitsHandling = new OperatorScreenSystemBitsHandling();
            operatorScreenSystemBitsHandling?.UpdateOperatorScreenData();
            var operatorScreenMatchList = operatorScreenSystemBitsHandling?.OperatorScreenMatchList;
            var operatorScreenNonMatchList = operatorScreenSystemBitsHandling?.OperatorScreenNonMatchList;
            var operatorScreenNotSupportedList = operatorScreenSystemBitsHandling?.OperatorScreenNotSupportedList;
            // A single leading break is written only when at least one table follows, so a project
            // with no operator screen rows adds nothing to the report.
            if (operatorScreenMatchList?.Count > 0 || operatorScreenNonMatchList?.Count > 0 || operatorScreenNotSupportedList?.Count > 0)
            {
                EvaluationReportString.Append("<br />");
            }
            if (operatorScreenMatchList?.Count > 0)
            {
                // The match heading uses the #fcfd61 band, while the not-match and not-supported
                // headings share #fdd761. The empty row comes before the column header row that
                // SystemBitandWordInformationOperatorScreen supplies.
                EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#fcfd61\"> "
                                              + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                              + ":"
                                              + SOCResources.Resources.ResourceLoader.GetResource("OperatorScreen")
                                              + " : "
                                              + SOCResources.Resources.ResourceLoader.GetResource("Match")
                                              + "</th></tr> " +
                                              "</table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr></tr>" +
                                              SystemBitandWordInformationOperatorScreen(operatorScreenMatchList)
                                              + "</table>" +
                                              "<br />");
            }
            if (operatorScreenNonMatchList?.Count > 0)
            {
                EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#fdd761\"> "
                                              + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                              + ":"
                                              + SOCResources.Resources.ResourceLoader.GetResource("OperatorScreen")
                                              + " : "
                                              + SOCResources.Resources.ResourceLoader.GetResource("NotMatch")
                                              + "</th></tr> " +
                                              "</table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr></tr>" +
                                              SystemBitandWordInformationOperatorScreen(operatorScreenNonMatchList)
                                              + "</table>" +
                                              "<br />");
            }
            // The not-supported table writes its trailing break in a separate Append, which gives
            // the same output as the other two tables.
            if (operatorScreenNotSupportedList?.Count > 0)
            {
                EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#fdd761\"> "
                                              + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                              + ":"
                                              + SOCResources.Resources.ResourceLoader.GetResource("OperatorScreen")
                                              + " : "
                                              + SOCResources.Resources.ResourceLoader.GetResource(
                                                  "NotSupported")
                                              + "</th></tr> " +
                                              "</table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr></tr>" +
                                              SystemBitandWordInformationOperatorScreen(
                                                  operatorScreenNotSupportedList)
                                              + "</table>");
                EvaluationReportString.Append("<br />");
            }
        }
        /// <summary>
        /// Returns the StringBuilder typed as object. String concatenation in the caller calls
        /// ToString on it. If any row throws, the error is logged and the header plus the rows
        /// built so far are returned.
        /// </summary>
        private static object SystemBitandWordInformationOperatorScreen(
            Dictionary<string, List<List<string>>> operatorScreenMatchList)
        {
            StringBuilder systemBitandWordData = new StringBuilder();
            int rowIndex = 0;
            try
            {
                // The header has six cells, matching the six cells each row appends.
                systemBitandWordData.Append(
                    "<tr><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("TableDetails")
                    + "</th><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBit") + "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("TagName") + "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("Occurances") + "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitsAndWordsFunctionName") +
                    "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource(
                        "SystemBitsAndWordsTargetFunctionName") + "</th></tr>");

                foreach (KeyValuePair<string, List<List<string>>> item in operatorScreenMatchList)
                {
                    var operatorScreenname = item.Key;
                    var myList = item.Value;
                    // The counter restarts for each screen, so only the first row of a screen
                    // shows its name. For example, screen "A" with three rows renders "A", then
                    // two blank name cells.
                    rowIndex = 0;
                    foreach (List<string> matchListElement in myList)
                    {

                        UpdateInformationForOperatorScreen(operatorScreenname, matchListElement, rowIndex,
                            systemBitandWordData);
                        rowIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "SystemBitandWordInformationAnimationTable", ex);
            }
            return systemBitandWordData;
        }
        /// <summary>
        /// The row needs at least five entries, indexed 0 to 4. A shorter row throws
        /// ArgumentOutOfRangeException, which ends the table in the caller's catch.
        /// </summary>
        private static void UpdateInformationForOperatorScreen(string operatorScreenName, List<string> matchListElement,
            int i, StringBuilder data)
        {
            // A null row or builder is skipped without output.
            if (matchListElement == null || data == null)
            {
                return;
            }
            string operatorScreenNamedata = string.Empty;
            // Only the first row of a group (i == 0) gets the group name, and later rows get an
            // empty cell.
            if (i == 0)
            {
                operatorScreenNamedata = operatorScreenName;
            }

            string progname = matchListElement[0];
            string SystemBit = matchListElement[1];
            string tagname = matchListElement[2];
            string sourceDescription = matchListElement[3];
            // This exact placeholder string, compared with the current culture, is replaced by the
            // localized NotSupportedString text.
            if (sourceDescription.Equals("• : •", StringComparison.CurrentCulture))
            {
                sourceDescription = SOCResources.Resources.ResourceLoader.GetResource("NotSupportedString")
                    .ToString();
            }

            string destinationdescription = matchListElement[4];
            // Writes six cells in this order: group name, entry 0, entry 2, entry 1, entry 3 and
            // entry 4.
            data.Append("<tr><td>" + operatorScreenNamedata + "</td><td>" + progname + "</td><td>" + tagname + "</td><td>" +
                        SystemBit + "</td><td>" +
                        sourceDescription + "</td><td>" + destinationdescription + "</td></tr>");

        }
        /// <summary>
        /// Appends the animation table part of the report, following the same structure as the
        /// operator screen part.
        /// </summary>
        private static void UpdateDetailedReportForAnimationTable()
        {
            var animationTableSystemBitsHandling = new AnimationTableSystemBitsHandling();
            // The handler is initialised before its three lists are read.
            animationTableSystemBitsHandling?.AnimationTableSystemBitsHandlingInitialize();
            var animationTableMatchList = animationTableSystemBitsHandling?.AnimationTableMatchList;
            var animationTableNonMatchList = animationTableSystemBitsHandling?.AnimationTableNonMatchList;
            var animationTableNotSupportedList = animationTableSystemBitsHandling?.AnimationTableNotSupportedList;
            // The leading break is written only if some table follows.
            if (animationTableMatchList?.Count > 0 || animationTableNonMatchList?.Count > 0 || animationTableNotSupportedList?.Count > 0)
            {
                EvaluationReportString.Append("<br />");
            }
            if (animationTableMatchList?.Count > 0)
            {
                EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#fcfd61\"> "
                                              + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                              + ":"
                                              + SOCResources.Resources.ResourceLoader.GetResource("AnimationTable")
                                              + " : "
                                              + SOCResources.Resources.ResourceLoader.GetResource("Match")
                                              + "</th></tr> " +
                                              "</table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr></tr>" +
                                              SystemBitandWordInformationAnimationTable(animationTableMatchList)
                                              + "</table>" +
                                              "<br />");
            }
            if (animationTableNonMatchList?.Count > 0)
            {
                EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#fdd761\"> "
                                              + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                              + ":"
                                              + SOCResources.Resources.ResourceLoader.GetResource("AnimationTable")
                                              + " : "
                                              + SOCResources.Resources.ResourceLoader.GetResource("NotMatch")
                                              + "</th></tr> " +
                                              "</table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr></tr>" +
                                              SystemBitandWordInformationAnimationTable(animationTableNonMatchList)
                                              + "</table>" +
                                              "<br />");
            }
            // Unlike the other two tables, the not-supported table appends no trailing break.
            if (animationTableNotSupportedList?.Count > 0)
            {
                EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                              "<tr><th style=\"background-color:#fdd761\"> "
                                              + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                              + ":"
                                              + SOCResources.Resources.ResourceLoader.GetResource("AnimationTable")
                                              + " : "
                                              + SOCResources.Resources.ResourceLoader.GetResource(
                                                  "NotSupported")
                                              + "</th></tr> " +
                                              "</table>" +
                                              "<table style=\"width:100%\">" +
                                              "<tr></tr>" +
                                              SystemBitandWordInformationAnimationTable(
                                                  animationTableNotSupportedList)
                                              + "</table>");
            }
        }

        /// <summary>
        /// Builds a five-column header, without the occurrences column. Then it renders every
        /// table's rows, with the table name shown only on the first row of each table. On an
        /// exception, it logs and returns the partial builder.
        /// </summary>
        private static StringBuilder SystemBitandWordInformationAnimationTable(
            Dictionary<string, List<List<string>>> animationTableMatchList)
        {
            StringBuilder systemBitandWordData = new StringBuilder();
            int rowIndex = 0;
            try
            {
                systemBitandWordData.Append(
                    "<tr><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("TableDetails")
                    + "</th><th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBit") + "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("TagName") + "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource("SystemBitsAndWordsFunctionName") +
                    "</th>" +
                    "<th style=\"background-color:#B2FFFF\">" +
                    SOCResources.Resources.ResourceLoader.GetResource(
                        "SystemBitsAndWordsTargetFunctionName") + "</th></tr>");

                foreach (KeyValuePair<string, List<List<string>>> item in animationTableMatchList)
                {
                    var animationTablename = item.Key;
                    var myList = item.Value;
                    // The counter is reset per animation table, so each table's name heads only
                    // its first row.
                    rowIndex = 0;
                    foreach (List<string> matchListElement in myList)
                    {
                        UpdateInformation(animationTablename, matchListElement, rowIndex, systemBitandWordData);
                        rowIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BenefitEstimation", "SystemBitandWordInformationAnimationTable", ex);
            }
            return systemBitandWordData;
        }
        /// <summary>
        /// Writes a five-cell row from entries 0, 2, 3 and 4, after the group name. The row must
        /// have at least five entries, or indexing throws into the caller's catch.
        /// </summary>
        private static void UpdateInformation(string animationTablename, List<string> ListElement, int i,
            StringBuilder data)
        {
            if (ListElement == null || data == null)
            {
                return;
            }
            string animationTablenamedata = string.Empty;
            if (i == 0)
            {
                animationTablenamedata = animationTablename;
            }
            string progname = ListElement[0];
            string tagname = ListElement[2];
            string sourceDescription = ListElement[3];
            // The same placeholder replacement as in the operator screen rows.
            if (sourceDescription.Equals("• : •", StringComparison.CurrentCulture))
            {
                sourceDescription = SOCResources.Resources.ResourceLoader.GetResource("NotSupportedString")
                    .ToString();
            }
            string destinationdescription = ListElement[4];
            data.Append("<tr><td>" + animationTablenamedata + "</td><td>" + progname + "</td><td>" + tagname + "</td><td>" +
                        sourceDescription + "</td><td>" + destinationdescription + "</td></tr>");

        }
        /// <summary>
        /// Builds the logic section tables. Only UpdateMatchAndNotMatchList fills the lists here,
        /// so DerivedFunctionBlock sections and the DFBSECTION task do not appear in these three
        /// tables.
        /// </summary>
        private static void UpdateSystemBitAndWordInformation(Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            try
            {
                List<List<string>> matchList = new List<List<string>>();
                List<List<string>> notMatchList = new List<List<string>>();
                List<List<string>> notSupportedList = new List<List<string>>();
                // The lists start empty and are filled in task, section and program order, sorted
                // by address within each program.
                UpdateMatchAndNotMatchList(matchList, notMatchList, notSupportedList, reportData, unityModel);
                if (matchList?.Count > 0 || notMatchList?.Count > 0 || notSupportedList?.Count > 0)
                {
                    EvaluationReportString.Append("<br />");  // Adding a new line gap between table reports of each logic sections
                }
                if (matchList?.Count > 0)
                {
                    // Each non-empty list becomes a heading table labelled with SystemBitInfoTag,
                    // LogicSection and its status, followed by a table whose rows come from
                    // SystemBitAndWordInformationNew.
                    EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                                  "<tr><th style=\"background-color:#fcfd61\"> "
                                                  + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                                  + ":"
                                                  + SOCResources.Resources.ResourceLoader.GetResource("LogicSection")
                                                  + " : "
                                                  + SOCResources.Resources.ResourceLoader.GetResource("Match")
                                                  + "</th></tr> " +
                                                  "</table>" +
                                                  "<table style=\"width:100%\">" +
                                                  "<tr></tr>" +
                                                  SystemBitAndWordInformationNew(matchList)
                                                  + "</table>" +
                                                  "<br />");
                }
                if (notMatchList?.Count > 0)
                {
                    EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                                  "<tr><th style=\"background-color:#fdd761\"> "
                                                  + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                                  + ":"
                                                  + SOCResources.Resources.ResourceLoader.GetResource("LogicSection")
                                                  + " : "
                                                  + SOCResources.Resources.ResourceLoader.GetResource("NotMatch")
                                                  + "</th></tr> " +
                                                  "</table>" +
                                                  "<table style=\"width:100%\">" +
                                                  "<tr></tr>" +
                                                  SystemBitAndWordInformationNew(notMatchList)
                                                  + "</table>" +
                                                  "<br />");
                }
                if (notSupportedList?.Count > 0)
                {
                    EvaluationReportString.Append("<table style=\"width:100%\"> " +
                                                  "<tr><th style=\"background-color:#fdd761\"> "
                                                  + SOCResources.Resources.ResourceLoader.GetResource("SystemBitInfoTag")
                                                  + ":"
                                                  + SOCResources.Resources.ResourceLoader.GetResource("LogicSection")
                                                  + " : "
                                                  + SOCResources.Resources.ResourceLoader.GetResource(
                                                      "NotSupported")
                                                  + "</th></tr> " +
                                                  "</table>" +
                                                  "<table style=\"width:100%\">" +
                                                  "<tr></tr>" +
                                                  SystemBitAndWordInformationNew(
                                                      notSupportedList)
                                                  + "</table>" +
                                                  "<br />");
                }
            }
            catch (Exception ex)
            {
                // Anything already appended to EvaluationReportString before the failure stays in
                // the report.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateSystemBitandWordInformation", ex);
            }
        }

        /// <summary>
        /// Covers every task and section pair except DerivedFunctionBlock sections and the DFBSECTION
        /// task, which UpdateMatchandNotMatchListForDfbSection handles.
        /// </summary>
        private static void UpdateMatchAndNotMatchList(List<List<string>> matchList,
            List<List<string>> notMatchList, List<List<string>> notSupportedList, Dictionary<Task, UnityTask> reportData, IUnityModel unityModel)
        {
            try
            {
                // Per-program buffers that are sorted, flushed to the caller's lists and cleared
                // after each program.
                List<List<string>> matchDetailedList = new List<List<string>>();
                List<List<string>> notmatchDetailedList = new List<List<string>>();
                List<List<string>> notSupportedDetailedList = new List<List<string>>();
                string projectFamily = unityModel.GetProjectFamily();
                var sb = SystemBitsHandler.GetInstanceOfSystemBitHandler();

                // Walks the full Task by ProgramSectionType product, and the condition below skips
                // the DFB pairs.
                Array enumValues = Enum.GetValues(typeof(Task));
                Array programValues = Enum.GetValues(typeof(ProgramSectionType));
                foreach (Task enumValue in enumValues)
                {
                    foreach (ProgramSectionType programvalues in programValues)
                    {
                        // The previous-name tracker starts empty for every section type.
                        string previousProgramName = string.Empty;
                        if (programvalues != ProgramSectionType.DerivedFunctionBlock
                            && enumValue != Task.DFBSECTION)
                        {
                            foreach (KeyValuePair<ProgramInfo, Dictionary<string, int>> item in GetReportData(
                                         reportData, enumValue, programvalues))
                            {
                                // The whole ProgName is used here without any split on '#', so no
                                // separator is required.
                                string programName = item.Key.ProgName;
                                if (string.Equals(previousProgramName, programName))
                                {
                                    programName = string.Empty;
                                    previousProgramName = programName;
                                }

                                foreach (KeyValuePair<string, int> value in item.Value)
                                {
                                    string tagName = value.Key;
                                    string addressofVariable = tagName;
                                    // Keys starting with "%s" in either case are addresses, and
                                    // their tag column is blanked. Any other key is resolved as a
                                    // variable name.
                                    if (!tagName.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        addressofVariable = GetVariableAddressforTag(tagName);
                                    }
                                    else
                                    {
                                        tagName = string.Empty;
                                    }
                                    string displayAddress = addressofVariable;
                                    // Word bits such as "%SW7.2" are reduced to "%SW7" for lookup.
                                    // displayAddress keeps the bit suffix for display.
                                    if (Regex.IsMatch(addressofVariable, @"%SW(\d+)(\.\d+)", RegexOptions.IgnoreCase))
                                    {
                                        addressofVariable =
                                            Regex.Match(addressofVariable, @"%SW(\d+)", RegexOptions.IgnoreCase).Value;


                                    }

                                    string occurances = value.Value.ToString();
                                    string sourceDescription = sb.ReturnSourceString(addressofVariable,
                                        projectFamily);
                                    string destinationDescription =
                                        sb.ReturnTargetDescriptionString(addressofVariable, projectFamily);
                                    // Column 0 is the task name here. The rest of the layout
                                    // matches CreateDfbSectionRow.
                                    List<string> list = CreateRow(enumValue, programName, displayAddress, tagName, occurances, sourceDescription, destinationDescription);
                                    // The status is compared by enum name, three times per row. A
                                    // row goes into at most one list, and any other status drops
                                    // it.
                                    if (sb.GetMatchStatus(addressofVariable, projectFamily).ToString()
                                        .Equals(MatchStatus.Equal.ToString()))
                                    {
                                        matchDetailedList.Add(list);
                                    }

                                    if (sb.GetMatchStatus(addressofVariable, projectFamily).ToString().Equals(
                                            MatchStatus.NotEqual.ToString()))
                                    {
                                        notmatchDetailedList.Add(list);
                                    }

                                    if (sb.GetMatchStatus(addressofVariable, projectFamily).ToString().Equals(
                                            MatchStatus.NotSupported.ToString()))
                                    {
                                        notSupportedDetailedList.Add(list);
                                    }
                                }

                                // Ordered by the first digit run of the display address, for
                                // example "%SW3.1" as 3 before "%SW10" as 10. A row whose address
                                // has no digit throws FormatException and ends the pass.
                                matchDetailedList =
                                    matchDetailedList.OrderBy(o =>
                                            int.Parse(Regex.Match(o[2], @"\d+").Value, CultureInfo.InvariantCulture))
                                        .ToList();
                                notmatchDetailedList = notmatchDetailedList.OrderBy(o =>
                                        int.Parse(Regex.Match(o[2], @"\d+").Value, CultureInfo.InvariantCulture))
                                    .ToList();
                                notSupportedDetailedList = notSupportedDetailedList.OrderBy(o =>
                                        int.Parse(Regex.Match(o[2], @"\d+").Value, CultureInfo.InvariantCulture))
                                    .ToList();
                                // The sorted rows of this program are appended after the rows of
                                // earlier programs, and the buffers are cleared for the next
                                // program.
                                matchList.AddRange(matchDetailedList.ToList());
                                notMatchList.AddRange(notmatchDetailedList.ToList());
                                notSupportedList.AddRange(notSupportedDetailedList.ToList());
                                matchDetailedList.Clear();
                                notmatchDetailedList.Clear();
                                notSupportedDetailedList.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller's lists keep the rows appended before the failure, and the caller
                // still renders them.
                LogManager.WriteErrorLog("BenefitEstimation", "UpdateMatchandNotMatchList", ex);
            }
        }
        /// <summary>
        /// Column 0 is the Task enum member name from ToString. The other six columns are passed
        /// through unchanged.
        /// </summary>
        private static List<string> CreateRow(Task logictask, string logicsectiondetail, string systemAddress, string tagname,
            string occurances, string sourcedescription, string destinationdescription)
        {
            List<string> list = new List<string>();
            list?.Add(logictask.ToString());
            list?.Add(logicsectiondetail);
            list?.Add(systemAddress);
            list?.Add(tagname);
            list?.Add(occurances);
            list?.Add(sourcedescription);
            list?.Add(destinationdescription);
            return list;
        }

        /// <summary>
        /// Maps a variable name to its system address. The model is taken from SOCUtilityManager,
        /// not from a caller's parameter, and its system word and system bit lists each map a name
        /// to a dictionary keyed by address.
        /// </summary>
        private static string GetVariableAddressforTag(string objects)
        {
            string retval = string.Empty;
            var model = SOCUtilityManager.GetSOCUtility();
            IUnityModel unityModel = model.UnityModel;
            var booleanVariables = unityModel.GetVariableInstancesData().SystemBitList;
            var wordVariables = unityModel.GetVariableInstancesData().SystemWordList;
            // The word list is checked first, so a name present in both lists resolves to its word
            // address.
            if (wordVariables.ContainsKey(objects))
            {
                wordVariables.TryGetValue(objects, out var dict);
                if (dict != null)
                {
                    // Only the first key in enumeration order is taken, and its int value is
                    // ignored.
                    foreach (KeyValuePair<string, int> wordAddDict in dict)
                    {
                        retval = wordAddDict.Key;
                        break;
                    }
                }
            }
            else if (booleanVariables.ContainsKey(objects))
            {
                booleanVariables.TryGetValue(objects, out var dict);
                if (dict != null)
                {
                    foreach (KeyValuePair<string, int> booleanVariableDict in dict)
                    {
                        retval = booleanVariableDict.Key;
                        break;
                    }
                }
            }
            // The result is the empty string when the name is in neither list or its inner
            // dictionary is null or empty.
            return retval;
        }
        /// <summary>
        /// Returns the program-to-tag-count map for one task and section type. The Enum parameters
        /// are cast back to Task and ProgramSectionType.
        /// </summary>
        private static Dictionary<ProgramInfo, Dictionary<string, int>> GetReportData(Dictionary<Task, UnityTask> reportData, Enum enumValue,
            Enum programvalues)
        {
            Dictionary<ProgramInfo, Dictionary<string, int>> objectInfo =
                new Dictionary<ProgramInfo, Dictionary<string, int>>();
            try
            {
                // If the task entry or the section entry is null, the ?. chain yields null, and
                // that null is returned to the caller.
                objectInfo = reportData[(Task)enumValue]
                    ?.SystemBitInformation[(ProgramSectionType)programvalues]?.SystemBitorWordList;
            }
            catch (Exception ex)
            {
                // When an indexer throws, for example because reportData has no entry for this
                // task, the error is logged and the empty dictionary created above is returned, so
                // the caller adds no rows for the pair.
                LogManager.WriteErrorLog("BenefitEstimation", "GetReportData", ex);
            }
            return objectInfo;
        }
    }
}
