/*
 * Writes converted logic back into an XML application document and adds the generated sections the
 * converted project needs. UpdateProgramSections walks the unity model's project items by kind and
 * overwrites the matching source bodies of FBD, LD, IL, SFC and DFB sections.
 * UpdateOutpWithRefreshSection finds instances of DFB types flagged for refresh and rebuilds the
 * shared refreshData field as a map from task to instance names. From that map it calls
 * CreateRefreshSection once per task, which inserts a program before logicConf and registers it in
 * the task's taskDesc, or in a Timer event descriptor. Other helpers add an error-message section,
 * import DFB type definitions before dataBlock, rebuild dataBlock variables and clear addresses on
 * flagged variables.
 */
namespace SOCConverterCore
{

    #region Namespace

    using SOCInterfaces;
    using SOCUtility;
    using SOCUtility.Common;
    using SOCUtility.Constants;
    using SOCUtility.MultiDimArrayAndDataStruct;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using UnityDataModel;
    using UnityDataModelInterfaces;

    #endregion

    /// <summary>
    /// SOCConverterCoreManager
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        /// <summary>
        ///     Inserts the unsupported premium modules error section.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="vars">The variables.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void CreateUnsupportedPremiumModulesErrorSection(string key, List<string> vars, XmlDocument xmlConvertedApplicationDocument)
        {
            // The key goes through GetUniqueSectionName before it is used. The returned value
            // becomes both the program's name attribute and, through newHeaderSectionName, the
            // sectionDesc name below, so the two always agree.
            key = GetUniqueSectionName(key, xmlConvertedApplicationDocument, false);
            XmlElement programElement = xmlConvertedApplicationDocument.CreateElement("program");
            XmlElement identProgramElement = xmlConvertedApplicationDocument.CreateElement("identProgram");
            XmlElement sourceElement = xmlConvertedApplicationDocument.CreateElement("STSource");
            XmlAttribute nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("name");
            nameOfAttributeType.Value = key;
            // nameOfAttributeType is reused for every later attribute, so the section name is
            // captured here while it still holds it.
            var newHeaderSectionName = nameOfAttributeType.Value;
            identProgramElement.Attributes.Append(nameOfAttributeType);

            nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("type");
            nameOfAttributeType.Value = "section";
            identProgramElement.Attributes.Append(nameOfAttributeType);

            nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("task");
            // The section is bound to the MAST task, which is the same task whose taskDesc is
            // searched below for the descriptor entry.
            nameOfAttributeType.Value = "MAST";
            identProgramElement.Attributes.Append(nameOfAttributeType);

            var logBldr = new StringBuilder();
            var strComment =
                $"The messages in this section {key} were added to inform you of conversion areas that need reviewing. Review each error message and make the appropriate project change to address its situation before deleting the message";
            // The header becomes a convError call wrapped in braces, preceded by a newline, so it
            // forms the first statement of the ST text and the messages follow it.
            var comment = "\n{convError('" + strComment + "');}";

            logBldr.Append(comment);
            foreach (var item in vars)
            {
                // A message is appended only if the text built so far does not already contain it,
                // as StringUtility.Contains reports. For example, vars ["X;", "X;"] yields one
                // "X;" line. A message that already appears inside the header or inside an earlier
                // message is also dropped.
                if (!StringUtility.Contains(logBldr.ToString(), item))
                {
                    logBldr.Append(item);
                    logBldr.Append("\n");
                }
            }

            sourceElement.InnerText = logBldr.ToString();

            programElement.AppendChild(identProgramElement);
            programElement.AppendChild(sourceElement);

            // The new program is placed before the first logicConf node in the document. If there
            // is none, SelectSingleNode returns null and InsertBefore with a null reference
            // appends the program at the end of the root.
            var secondLastChild = xmlConvertedApplicationDocument.SelectSingleNode("//logicConf");
            xmlConvertedApplicationDocument.DocumentElement?.InsertBefore(programElement, secondLastChild);

            //Find the taskDesc MAST node in whole document
            var taskDescCollection = xmlConvertedApplicationDocument.SelectNodes("//taskDesc");
            // logicConf is the fallback target, so if no taskDesc has task="MAST", the sectionDesc
            // entry is put directly into logicConf.
            XmlNode taskDesc = secondLastChild;

            if (taskDescCollection != null)
            {
                foreach (XmlNode taskDescEntry in taskDescCollection)
                {
                    if (taskDescEntry?.Attributes != null)
                    {
                        if (taskDescEntry?.Attributes["task"]?.Value == "MAST")
                        {
                            taskDesc = taskDescEntry;
                            break;
                        }
                    }
                }
            }

            // Only minOrder feeds the new entry. It starts at int.MaxValue, so the first
            // SectionOrder seen replaces it.
            var minOrder = int.MaxValue;
            var maxOrder = int.MinValue;
            if (taskDesc != null)
            {
                var hasSectOrder = false;
                foreach (XmlNode sectionDesc in taskDesc.ChildNodes)
                {
                    if (sectionDesc.Attributes?["SectionOrder"] != null)
                    {
                        // SectionOrder must be an integer in invariant format. A non-numeric value
                        // makes int.Parse throw out of this method after the program element has
                        // already been inserted.
                        var sectionOrder = int.Parse(sectionDesc.Attributes["SectionOrder"].Value, CultureInfo.InvariantCulture);
                        hasSectOrder = true;
                        if (maxOrder <= sectionOrder)
                            maxOrder = sectionOrder;
                        if (minOrder >= sectionOrder)
                            minOrder = sectionOrder;
                    }
                }

                {
                    var newSectionDecEntry = xmlConvertedApplicationDocument.CreateElement("sectionDesc");
                     nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("name");
                    nameOfAttributeType.Value = newHeaderSectionName;
                    newSectionDecEntry.Attributes.Append(nameOfAttributeType);

                    if (hasSectOrder == true)
                    {
                        nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("SectionOrder");
                        // The new entry is ordered just ahead of the smallest existing order. For
                        // example, with orders 3, 5 and 7 it gets 2, and with a minimum of 0 it
                        // gets -1, so the error section is listed first.
                        nameOfAttributeType.Value = (minOrder - 1).ToString(CultureInfo.InvariantCulture);
                        newSectionDecEntry.Attributes.Append(nameOfAttributeType);
                        // In both branches the descriptor goes in as the first child. The only
                        // difference is whether a SectionOrder attribute is written, which happens
                        // only when at least one sibling already has one.
                        taskDesc.InsertBefore(newSectionDecEntry, taskDesc.FirstChild);
                    }
                    else
                        taskDesc.InsertBefore(newSectionDecEntry, taskDesc.FirstChild);
                }
            }
        }

        /// <summary>
        /// Initializes the function block.
        /// </summary>
        /// <param name="xmlSelectedApplicationDocument">The XML selected application document.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void InitializeFunctionBlock(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                // Any exception from building refresh sections is logged and swallowed here, so a
                // failure partway leaves the sections already inserted in place and does not stop
                // the caller.
                UpdateOutpWithRefreshSection(xmlConvertedApplicationDocument);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "copyVariables", ex);
            }
        }

        /// <summary>
        /// Updates the outp with refresh section.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void UpdateOutpWithRefreshSection(XmlDocument xmlConvertedApplicationDocument)
        {
            #region Populate dfb list

            SOCUtility.Constants.ConversionMode conversionMode = SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().ConversionMode;
            // Refresh sections are built only in straight mode, or in detailed mode with
            // FixMissingffbs set. In any other mode this method does nothing, and refreshData
            // keeps whatever it held before.
            if (conversionMode == SOCUtility.Constants.ConversionMode.StraightMode || (conversionMode == SOCUtility.Constants.ConversionMode.DetailedMode  
                    && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixMissingffbs==true))
            {
                // Maps each variable name whose type needs refresh to the task or type names of
                // every program that mentions it. A name can list the same task more than once.
                Dictionary<string, List<string>> dfbInstances = new Dictionary<string, List<string>>();
                // Each dataBlock/variables element is one declared variable. Its typeName
                // attribute selects the DFB mapping and its name attribute is the instance name
                // searched for in program text.
                XmlNodeList variables = xmlConvertedApplicationDocument.SelectNodes("//dataBlock/variables");
                XmlNodeList convertedPrograms = xmlConvertedApplicationDocument.SelectNodes("//program");
                XmlNodeList convertedSfcPrograms = xmlConvertedApplicationDocument.SelectNodes("//SFCProgram");
                if (variables != null)
                    foreach (XmlNode variable in variables)
                    {
                        if (variable?.Attributes != null)
                        {
                            string typeName = variable?.Attributes["typeName"]?.Value;
                            // IsRefreshRequired looks up typeName among the DFB entries of the FB
                            // mapping document. Variables of any other type are ignored.
                            if (IsRefreshRequired(typeName))
                            {
                                string name = variable?.Attributes["name"]?.Value;
                                List<string> tasks = new List<string>();
                                if (name != null && convertedPrograms != null)
                                    foreach (XmlNode program in convertedPrograms)
                                    {
                                        // The match is a search over the program's whole XML. Any
                                        // program whose text contains the instance name as a whole
                                        // identifier counts as using it.
                                        if (ContainsWholeName(program.InnerXml, name))
                                        {
                                            XmlNode identProgramNode = program.SelectSingleNode("identProgram");
                                            if (identProgramNode != null)
                                            {
                                                // The task attribute is preferred. A program without
                                                // one contributes its type attribute instead, so a
                                                // program with type="Timer" yields the key "Timer",
                                                // which CreateRefreshSection routes into its timer
                                                // branch.
                                                if (identProgramNode.Attributes?["task"] != null)
                                                {
                                                    tasks.Add(identProgramNode.Attributes["task"].Value);
                                                }
                                                else if (identProgramNode.Attributes != null)
                                                {
                                                    tasks.Add(identProgramNode?.Attributes["type"]?.Value);
                                                }
                                            }
                                        }
                                    }
                                // SFC programs contribute only their identProgram task value, with
                                // no fallback to type.
                                if (convertedSfcPrograms != null)
                                    foreach (XmlNode sfcProgram in convertedSfcPrograms)
                                    {
                                        if (name != null && ContainsWholeName(sfcProgram.InnerXml, name))
                                        {
                                            XmlNode identProgramNode = sfcProgram.SelectSingleNode("identProgram");
                                            if (identProgramNode?.Attributes != null)
                                                tasks.Add(identProgramNode?.Attributes["task"]?.Value);
                                        }
                                    }

                                // An instance that no program mentions gets an empty list and so
                                // creates no refresh entry. A second variable with the same name
                                // makes Dictionary.Add throw, which ends this method and is logged
                                // by InitializeFunctionBlock.
                                dfbInstances.Add(name, tasks);
                            }
                        }
                    }

                // refreshData is a field that is rebuilt here as the inverse map, from task to
                // distinct instance names. For example, {FB1:[MAST, MAST, FAST], FB2:[MAST]}
                // becomes {MAST:[FB1, FB2], FAST:[FB1]}, and the Contains check removes the
                // repeated MAST entry for FB1.
                refreshData.Clear();
                foreach (var item in dfbInstances.Keys)
                {
                    foreach (var item1 in dfbInstances[item])
                    {
                        if (!refreshData.ContainsKey(item1))
                            refreshData.Add(item1, new List<string>());
                        List<string> values = refreshData[item1];
                        if (!values.Contains(item))
                            values.Add(item);
                    }
                }

                #endregion

                foreach (var refreshdata in refreshData.Keys)
                {
                    List<string> dfbInstanceNames = refreshData[refreshdata];
                    if (dfbInstanceNames.Count > 0)
                    {
                        // CreateRefreshSection changes only the XML document, not refreshData, so
                        // iterating its keys while sections are added is unaffected.
                        CreateRefreshSection(refreshdata, dfbInstanceNames, xmlConvertedApplicationDocument);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the refresh section.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="vars">The variables.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void CreateRefreshSection(string key, List<string> vars, XmlDocument xmlConvertedApplicationDocument)
        {
            XmlElement programElement = xmlConvertedApplicationDocument.CreateElement("program");
            XmlElement identProgramElement = xmlConvertedApplicationDocument.CreateElement("identProgram");
            XmlElement sourceElement = xmlConvertedApplicationDocument.CreateElement("STSource");
            XmlAttribute nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("name");
            string newHeaderSectionName = string.Empty;
            // The check is an ordinal, case-sensitive substring test. Keys such as "MAST" get an
            // ordinary section bound to that task, while any key containing "Timer" gets a
            // timer-typed program with a generated event descriptor.
            if (!key.Contains("Timer"))
            {
                // The name is the task key plus "_DFBs_Refresh", so "MAST" gives
                // "MAST_DFBs_Refresh". The task attribute repeats the key so the section runs in
                // that task.
                nameOfAttributeType.Value = key + "_DFBs_Refresh";
                newHeaderSectionName = nameOfAttributeType.Value;
                identProgramElement.Attributes.Append(nameOfAttributeType);
                nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("type");
                nameOfAttributeType.Value = "section";
                identProgramElement.Attributes.Append(nameOfAttributeType);
                nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("task");
                nameOfAttributeType.Value = key;
                identProgramElement.Attributes.Append(nameOfAttributeType);
            }
            else
            {
                // The timer program starts out with the same key-based name. When the key is
                // exactly "Timer", it is renamed below to match the new EVTDesc name.
                nameOfAttributeType.Value = key + "_DFBs_Refresh";
                newHeaderSectionName = nameOfAttributeType.Value;
                identProgramElement.Attributes.Append(nameOfAttributeType);
                nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("type");
                nameOfAttributeType.Value = "Timer";
                identProgramElement.Attributes.Append(nameOfAttributeType);
                nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("timeBase");
                // The same value of 10 is written to both timeBase and preset, and phase is 0. All
                // three use culture-default int formatting, which for these values gives plain
                // digits.
                int timeBase = 10;
                nameOfAttributeType.Value = timeBase.ToString();
                identProgramElement.Attributes.Append(nameOfAttributeType);
                nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("preset");
                nameOfAttributeType.Value = timeBase.ToString();
                identProgramElement.Attributes.Append(nameOfAttributeType);
                nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("phase");
                nameOfAttributeType.Value = 0.ToString();
                identProgramElement.Attributes.Append(nameOfAttributeType);
            }


            var logBldr = new StringBuilder();
            // Each instance becomes one call statement on its own line. For example, vars [FB1,
            // FB2] gives "FB1();\nFB2();\n".
            foreach (var item in vars)
            {
                logBldr.Append(item);
                logBldr.Append("();");
                logBldr.Append("\n");
            }

            sourceElement.InnerText = logBldr.ToString();

            programElement.AppendChild(identProgramElement);
            programElement.AppendChild(sourceElement);

            // As with the error section, the program goes before the first logicConf node, or at
            // the end of the root if there is none.
            var secondLastChild = xmlConvertedApplicationDocument.SelectSingleNode("//logicConf");

            xmlConvertedApplicationDocument.DocumentElement?.InsertBefore(programElement, secondLastChild);

            if (!key.Contains("Timer"))
            {
                //Find the taskDesc node of the task in whole document
                var taskDescCollection = xmlConvertedApplicationDocument.SelectNodes("//taskDesc");
                if (taskDescCollection != null)
                    foreach (XmlNode taskDescEntry in taskDescCollection)
                    {
                        if (taskDescEntry?.Attributes != null)
                        {
                            if (taskDescEntry?.Attributes["task"]?.Value == key)
                            {
                                secondLastChild = taskDescEntry;
                                break;
                            }
                        }
                    }

                if (secondLastChild != null)
                {
                    // lastOrder starts at the child count plus one and rises to the largest
                    // SectionOrder, and the new entry takes one more. For example, three children
                    // with orders 1, 2 and 3 give 5, and orders 2, 8 and 9 give 10. The new order
                    // is therefore above both the child count and every existing order.
                    var lastOrder = secondLastChild.ChildNodes.Count + 1;
                    var hasSectOrder = false;
                    foreach (XmlNode sectionDesc in secondLastChild.ChildNodes)
                    {
                        if (sectionDesc.Attributes?["SectionOrder"] != null)
                        {
                            var ord = int.Parse(sectionDesc.Attributes["SectionOrder"].Value, CultureInfo.InvariantCulture);
                            hasSectOrder = true;
                            if (lastOrder <= ord)
                                lastOrder = ord;
                        }
                    }

                    {
                        var newSectionDecEntry = xmlConvertedApplicationDocument.CreateElement("sectionDesc");
                        nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("name");
                        nameOfAttributeType.Value = newHeaderSectionName;
                        newSectionDecEntry.Attributes.Append(nameOfAttributeType);
                        if (hasSectOrder == true)
                        {
                            nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("SectionOrder");
                            nameOfAttributeType.Value = (lastOrder + 1).ToString(CultureInfo.InvariantCulture);
                            newSectionDecEntry.Attributes.Append(nameOfAttributeType);
                        }

                        // The descriptor is appended as the last child, so the refresh section
                        // comes after the task's existing sections. This is the opposite of the
                        // error section, which is inserted first.
                        secondLastChild.AppendChild(newSectionDecEntry);
                    }
                }
            }
            else
            {
                // secondLastChild is reset to logicConf because the program insertion above reused
                // the variable. The timer event descriptor lives under logicConf's resource child,
                // and without a resource nothing more is done.
                secondLastChild = xmlConvertedApplicationDocument.SelectSingleNode("//logicConf");
                var resource = secondLastChild?.SelectSingleNode("resource");
                if (resource != null)
                {
                    XmlNodeList resourceChild = resource.ChildNodes;
                    int count = 0;
                    foreach (XmlNode res in resourceChild)
                    {
                        // Counts EVTDesc children whose name starts with "Timer", ignoring case,
                        // before the new one is added. The count becomes the new index, so
                        // existing Timer0 and Timer1 give Timer2. Each such element must carry a
                        // name attribute, because GetNamedItem is dereferenced directly.
                        if (res.Attributes != null && res.Name == "EVTDesc" && res.Attributes.GetNamedItem("name").Value.StartsWith("Timer", true, CultureInfo.CurrentUICulture))
                        {
                            count++;
                            secondLastChild = res;
                        }
                    }
                    {
                        var newResourceTimerEntry = xmlConvertedApplicationDocument.CreateElement("EVTDesc");
                        nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("name");
                        nameOfAttributeType.Value = "Timer" + count;
                        newResourceTimerEntry.Attributes.Append(nameOfAttributeType);
                        nameOfAttributeType = xmlConvertedApplicationDocument.CreateAttribute("FMId");
                        // FMId is written as an empty attribute.
                        nameOfAttributeType.Value = "";
                        newResourceTimerEntry.Attributes.Append(nameOfAttributeType);
                        {
                            var lastChild = resource.LastChild;
                            // The new descriptor goes just before the resource's current last
                            // child. If resource has no children, LastChild is null and the
                            // descriptor is appended.
                            resource.InsertBefore(newResourceTimerEntry, lastChild);
                            foreach (XmlNode program in xmlConvertedApplicationDocument.GetElementsByTagName("program"))
                            {
                                // Only a program whose first child carries exactly the name
                                // "Timer_DFBs_Refresh" is matched. That is the name the timer
                                // branch above produces when the key is exactly "Timer".
                                if (program?.FirstChild.Attributes != null && program.FirstChild.Attributes["name"].Value == "Timer_DFBs_Refresh")
                                {
                                    secondLastChild = program;
                                    break;
                                }
                            }

                            // The matched program's identProgram is renamed to the new event name,
                            // for example Timer2, so the section and its EVTDesc share one name.
                            if (secondLastChild.FirstChild.Attributes != null) 
                                secondLastChild.FirstChild.Attributes["name"].Value = "Timer" + count;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Removes the odd address of unity variables.
        /// </summary>
        private void RemoveOddAddressOfUnityVariables()
        {
            // Declared outside the try so the failure message can name the variable being
            // processed when the exception happened. It is still empty if the failure comes before
            // the first named variable.
            string variableName = string.Empty;
            try
            {
                // For each variable flagged for alignment correction, only the first elementary
                // variable with an exactly equal name, compared ordinally and case-sensitively,
                // has NewVariableAddress cleared. Flagged variables with no name or no match are
                // skipped.
                IList<IVariable> variables = _unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
                if (variables != null)
                    foreach (var variable in variables)
                    {
                        if (variable.Name != null)
                        {
                            variableName = variable.Name;
                            // ReSharper disable once PossibleNullReferenceException
                            IVariable matchingElementaryVariable = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => v.Name != null && variable.Name.Equals(v.Name ?? string.Empty));
                            if (matchingElementaryVariable != null)
                            {
                                matchingElementaryVariable.NewVariableAddress = string.Empty;
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "RemoveOddAddressOfUnityVariables", ex);
                // The name is concatenated with no separator after "Variable".
                LogManager.WriteMessage("Failed to delete the odd address of Variable" + variableName);
            }
        }

        /// <summary>
        /// Determines whether the text contains the name as a whole identifier.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private static bool ContainsWholeName(string text, string name)
        {
            // The lookbehind and lookahead reject a letter, digit or underscore on either side,
            // and the name is escaped, so regex characters in it are matched literally. Matching
            // ignores case. For example, "FB1" matches "fb1();" but not "FB10" or "MyFB1". Because
            // callers pass InnerXml, hits inside tag and attribute text count too.
            return Regex.IsMatch(text, "(?<![A-Za-z0-9_])" + Regex.Escape(name) + "(?![A-Za-z0-9_])", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Is the dfb name needs refersh based on the dfbname.
        /// </summary>
        /// <param name="dfbname"></param>
        /// <returns></returns>
        private bool IsRefreshRequired(string dfbname)
        {
            bool IsRefreshRequired = false;
            // Scans every DFB element in the FB mapping document. A DFB whose name equals dfbname,
            // compared case-sensitively, requires refresh if any of its Refresh children has value
            // "yes" in any case. The break leaves only the child loop, and the result cannot go
            // back to false.
            XmlNodeList dfbs = _SOCUtilityMgr.GetFBMappingsManager().FBMappingDoc.SelectNodes("//DFB");
            if (dfbs != null)
                foreach (XmlNode dfb in dfbs)
                {
                    if (dfb?.Attributes != null)
                    {
                        if (string.Equals(dfb?.Attributes["name"]?.Value, dfbname))
                        {
                            foreach (XmlNode child in dfb.ChildNodes)
                            {
                                if (child?.Name == "Refresh")
                                {
                                    if (child?.Attributes != null)
                                    {
                                        if (string.Equals(child?.Attributes["value"]?.Value, "yes", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            IsRefreshRequired = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            return IsRefreshRequired;
        }

        /// <summary>
        /// Creates the DFB section from DFB name.
        /// </summary>
        /// <param name="dfbName">Name of the DFB.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        /// <param name="dfbInstancesData"></param>
        private void CreateDfbSectionFromDfbName(string dfbName, XmlDocument xmlConvertedApplicationDocument, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbInstancesData)
        {
            // Keeps each DFB type from being imported twice into the converted document. If an
            // FBSource for that type already exists, nothing is added.
            if (IsDFBPresent(dfbName, xmlConvertedApplicationDocument)) return;
            AddDfb(dfbName, xmlConvertedApplicationDocument,dfbInstancesData);
        }

        /// <summary>
        /// Adds the dfb.
        /// </summary>
        /// <param name="dfbName">Name of the dfb.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        /// <param name="dfbInstancesData">The dfb instances data.</param>
        private void AddDfb(string dfbName, XmlDocument xmlConvertedApplicationDocument, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbInstancesData = null)
        {
            // Selects an FBSource whose nameOfFBType equals the DFB name exactly. The same
            // expression is used by IsDFBPresent.
            string xPathToFb = "//FBSource[@nameOfFBType = \"" + dfbName + "\"]";
            //Gets templates containing supported dfbs
            XmlDocument templateDocument = _SOCUtilityMgr.FbTemplateDocumentDoc;
            if (templateDocument != null)
            {
                // The static template document is tried first, and the dynamic DFB data only when
                // the template has no match. If both fail, a message is logged and nothing is
                // inserted. When no template document is loaded, nothing happens and nothing is
                // logged.
                XmlNode node = templateDocument.SelectSingleNode(xPathToFb) ?? GetFbSourceFromDynamicDfbs(dfbName, dfbInstancesData);
                if (node != null)
                {
                    AddFBSource(node, xmlConvertedApplicationDocument);
                }
                else
                    LogManager.WriteMessage("Could not find expected DFB in template" + dfbName);
            }
        }

        /// <summary>
        /// Gets the FB source from dynamic DFBs.
        /// </summary>
        /// <param name="dfbName">Name of the DFB.</param>
        /// <param name="dfbInstancesData">The dfb instances data.</param>
        /// <returns></returns>
        private XmlNode GetFbSourceFromDynamicDfbs(string dfbName, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbInstancesData)
        {
            // A null list means there are no dynamic definitions, so the caller falls back to
            // logging the type as missing.
            if (dfbInstancesData == null)
                return null;

            foreach (var dfbData in dfbInstancesData)
            {
                // Entries with an IsNotDefined parent data type are ignored. The first entry with a
                // matching name wins, and its source text is parsed fresh and returned as the
                // first node of that parsed document.
                if (dfbData.ParentDataType == UnityDataModelInterfaces.Constants.ParentDataType.IsNotDefined || !dfbData.DfbName.Equals(dfbName)) 
                    continue;
                string source = dfbData.DfbSource;
                var doc = new XmlDocument();
                // DfbSource must be well-formed XML, otherwise LoadXml throws out through AddDfb.
                // The element is expected as the first node, because FirstChild returns any node
                // kind, including a leading declaration or comment.
                doc.LoadXml(source);
                return doc.FirstChild;
            }
            return null;
        }

        /// <summary>
        /// Adds the FB source.
        /// </summary>
        /// <param name="fbSourceNode">The fb source node.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void AddFBSource(XmlNode fbSourceNode, XmlDocument xmlConvertedApplicationDocument)
        {
            // The node belongs to another XmlDocument, so it is deep-copied into the target
            // document before it can be inserted.
            XmlNode cNode = xmlConvertedApplicationDocument.ImportNode(fbSourceNode, true);
            XmlNode aNode = xmlConvertedApplicationDocument.SelectSingleNode("//dataBlock");
            // DFB definitions go before the first dataBlock. Without a dataBlock, the null
            // reference makes InsertBefore append the node at the end of the root.
            xmlConvertedApplicationDocument.DocumentElement?.InsertBefore(cNode, aNode);
        }

        /// <summary>
        /// Determines whether the specified DFB name is present.
        /// </summary>
        /// <param name="dfbName">Name of the DFB.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        /// <returns>
        ///   <c>true</c> if the specified DFB name is present; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDFBPresent(string dfbName, XmlDocument xmlConvertedApplicationDocument)
        {
            string xPathToDfb = "//FBSource[@nameOfFBType = \"" + dfbName + "\"]";
            if (xmlConvertedApplicationDocument.SelectSingleNode(xPathToDfb) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Updates the variables section.
        /// </summary>
        /// <param name="variablesXmlString">The variables XML string.</param>
        /// <param name="bClearExistingVariables">if set to <c>true</c> [b clear existing variables].</param>
        private void UpdateVariablesSection(List<string> variablesXmlString, bool bClearExistingVariables)
        {
            // One scratch document is reused for every string, and each LoadXml call replaces its
            // previous content.
            XmlDocument newSourceXmlTemp = new XmlDocument();
            // Works on the XmlM580AppDocument property rather than on a document parameter, and
            // only on its first dataBlock. If that document has no dataBlock, the call does
            // nothing.
            XmlNode variablesSourceNode = XmlM580AppDocument.GetElementsByTagName("dataBlock").Item(0);
            if (variablesSourceNode != null)
            {
                if (bClearExistingVariables)
                    variablesSourceNode.RemoveAll();

                foreach (string xmlString in variablesXmlString)
                {
                    // Each string must be well-formed XML with a single root element, or LoadXml
                    // throws. Roots are imported and appended in list order.
                    newSourceXmlTemp.LoadXml(xmlString);
                    // ReSharper disable once PossibleNullReferenceException
                    if (newSourceXmlTemp.DocumentElement != null)
                    {
                        XmlNode variablesTemp = XmlM580AppDocument.ImportNode(newSourceXmlTemp.DocumentElement, true);
                        variablesSourceNode.AppendChild(variablesTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the program sections.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        [ExcludeFromCodeCoverage]
        private void UpdateProgramSections(XmlDocument xmlConvertedApplicationDocument)
        {
            // The updaters run in a fixed order over the same document. Each of the shown ones
            // catches and logs its own exceptions, so a failure in one does not stop the ones
            // after it.
            UpdateStSections(xmlConvertedApplicationDocument);
            UpdateLdSections(xmlConvertedApplicationDocument);
            UpdateFbdSections(xmlConvertedApplicationDocument);
            UpdateILSections(xmlConvertedApplicationDocument);
            UpdateSFCSections(xmlConvertedApplicationDocument);
            UpdateDFBSections(xmlConvertedApplicationDocument);
        }

        /// <summary>
        /// Updates the dfb sections.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void UpdateDFBSections(XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (var projItem in _unityModel.UnityProProjectItems)
                {
                    // Only items whose ProgramType is DerivedFunctionBlock are handled. Their
                    // section name and type are worked out per item and passed on with the item,
                    // whose subPrograms carry the converted code.
                    if (IsDFBSection(projItem))
                    {
                        string sectionName = GetSectionName(projItem);
                        string sectionType = GetSectionType(projItem);
                        GetDFBNodeFromName(sectionName, sectionType, xmlConvertedApplicationDocument,
                            projItem);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateILSections", ex);
            }
        }

        /// <summary>
        /// Gets the dfb node from name.
        /// </summary>
        /// <param name="dfbSectionName">Name of the dfb section.</param>
        /// <param name="sectionType">Type of the section.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        /// <param name="projItem"></param>
        /// <returns></returns>
        private void GetDFBNodeFromName(string dfbSectionName, string sectionType, XmlDocument xmlConvertedApplicationDocument, IUnityProProjectItem projItem)
        {
            // Every FBSource is visited, and those whose nameOfFBType differs from the section
            // name are skipped. Each FBProgram child of a matching FBSource is then filled from
            // the item's sub-programs.
            foreach (XmlNode programNode in xmlConvertedApplicationDocument.GetElementsByTagName("FBSource"))
            {
                if (programNode != null && programNode.Attributes != null)
                {
                    if (programNode?.Attributes["nameOfFBType"]?.Value != dfbSectionName)
                        continue;
                }
                if (programNode != null)
                    foreach (var child in programNode.ChildNodes)
                    {
                        var childNode = child as XmlNode;
                        if (childNode != null && childNode.Name == "FBProgram")
                        {
                            XmlNode source = childNode?.FirstChild;
                            var sourceName = source?.Name;
                            if(sourceName?.Equals("comment") == true)
                            {
                                // One leading comment element is skipped, so sourceName names the
                                // actual source element that follows it.
                                source = source.NextSibling;
                                sourceName = source?.Name;
                            }
                            if (childNode.Attributes != null)
                            {
                                string name = childNode?.Attributes["name"]?.Value;
                                
                                if (projItem is DfbProgram dfbProgram)
                                {
                                    foreach (var item in dfbProgram.subPrograms)
                                    {
                                        // Only the part of the sub-program's SectionName before
                                        // the first '#' is compared with the FBProgram name. For
                                        // example, "Main#2" matches an FBProgram named "Main".
                                        if (item.SectionName.Split('#')[0] == name)
                                        {
                                            if (sourceName == "STSource" || sourceName == "ILSource" )
                                                source.InnerText = item.OutputCodeSection;
                                            if (sourceName == "FBDSource")
                                            {
                                                var fbdNode = childNode?.SelectSingleNode("./FBDSource");
                                                // FBD and LD output is XML markup, so it replaces
                                                // InnerXml. The element's own attributes stay, and
                                                // UpdateRowValue then enlarges the row count if the
                                                // new blocks need it.
                                                fbdNode.InnerXml = item.OutputCodeSection;
                                                UpdateRowValue(fbdNode);
                                            }
                                            else if (sourceName == "LDSource")
                                            {
                                                var ldSource = childNode?.SelectSingleNode("./LDSource");
                                                ldSource.InnerXml = item.OutputCodeSection;
                                                if (item is IGraphicalProgram ldProgram && ldSource.Attributes != null)
                                                    {
                                                        var attr = ldSource.Attributes.GetNamedItem("nbColumns");
                                                        // nbColumns is overwritten with the column count
                                                        // reported by the converted LD program. The
                                                        // attribute has to exist on LDSource, because it is
                                                        // dereferenced directly.
                                                        var coloumnSize = ldProgram.GetUpdatedColoumnSize();
                                                        attr.Value = coloumnSize.ToString();
                                                    }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Determines whether the specified proj item is dfb section.
        /// </summary>
        /// <param name="projItem">The proj item.</param>
        /// <returns>
        ///   <c>true</c> if the specified proj item is dfb section; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDFBSection(IUnityProProjectItem projItem)
        {
            // Items of this kind are routed to UpdateDFBSections instead of the per-language
            // updaters.
            return (projItem.ProgramType == UnityDataModelInterfaces.Constants.ProgramSectionType.DerivedFunctionBlock);
        }

        /// <summary>
        /// Updates the sfc sections.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void UpdateSFCSections(XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (var projItem in _unityModel.UnityProProjectItems)
                {
                    // Only SFC items are handled. Their name and type are used to find the
                    // SFCProgram, and the item itself supplies the action code.
                    if (IsSFCSection(projItem))
                    {
                        string sectionName = GetSectionName(projItem);
                        string sectionType = GetSectionType(projItem);
                        GetSFCNodeFromName(sectionName, sectionType, xmlConvertedApplicationDocument,
                            projItem);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateILSections", ex);
            }
        }

        /// <summary>
        /// Gets the SFC node from name.
        /// </summary>
        /// <param name="sFCSectionName">
        /// Name of the SFC section.
        /// </param>
        /// <param name="sectionType">
        /// Type of the section.
        /// </param>
        /// <param name="xmlConvertedApplicationDocument">
        /// The XML converted application document.
        /// </param>
        /// <param name="projectItem">The proj item.</param>
        /// <returns></returns>
        private void GetSFCNodeFromName(string sFCSectionName, 
            string sectionType,
            XmlDocument xmlConvertedApplicationDocument,
            IUnityProProjectItem projectItem)
        {
            var containsAttributes = false;
            XmlNode solutionNode = null;
            // Matches the identProgram name and task exactly. Every SFCProgram is scanned without
            // stopping, so if several match, the last one wins.
            foreach (XmlNode programNode in xmlConvertedApplicationDocument.GetElementsByTagName("SFCProgram"))
            {
                foreach (var child in programNode.ChildNodes)
                {
                    var childNode = child as XmlNode;
                    if (childNode != null && childNode.Name == "identProgram")
                    {
                        var attrColl = (child as XmlNode).Attributes;
                        if (attrColl != null &&
                            string.Equals(attrColl["name"].Value, sFCSectionName) &&
                            string.Equals(attrColl["task"].Value, sectionType))
                        {
                            containsAttributes = true;
                            solutionNode = programNode;
                            continue;
                        }
                    }
                }
            }

            if (containsAttributes == true)
            {
                // For the quantum and M580 families, the chart body is replaced wholesale with the
                // stored SFC section from SfcSectionList, if there is an entry for that name and
                // both nodes exist.
                if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "quantum") || StringUtility.IsEqual(_unityModel.GetProjectFamily(), "M580"))
                {
                    var chartSourceNode = solutionNode.SelectSingleNode("./chartSource");
                    if (_unityModel.SfcSectionList.ContainsKey(sFCSectionName))
                    {
                        XmlNode sfcSection = _unityModel.SfcSectionList[sFCSectionName];
                        if (sfcSection != null && chartSourceNode != null)
                        {
                            chartSourceNode.InnerXml = sfcSection.InnerXml;
                        }
                    }
                }
                var actionNodeList = solutionNode.SelectNodes("./actionSource");
                if (actionNodeList != null && actionNodeList.Count > 0)
                {
                    foreach (var actionNode in actionNodeList)
                    {
                        var reqdActionNode = actionNode as XmlNode;
                        if (reqdActionNode?.Attributes != null)
                        {
                            string name = reqdActionNode?.Attributes["name"]?.Value;
                            if (projectItem is SfcProgram sfcProgram)
                            {
                                foreach (var item in sfcProgram.subPrograms)
                                {
                                    // Unlike the DFB lookup, action names must equal the
                                    // sub-program SectionName exactly, with no '#' split.
                                    if (item.SectionName == name)
                                    {
                                        if (item.ProgramType == UnityDataModelInterfaces.Constants.ProgramSectionType.FunctionBlockDiagram)
                                        {
                                            var fbdSource = reqdActionNode?.SelectSingleNode("./FBDSource");
                                            fbdSource.InnerXml = item.OutputCodeSection;
                                            UpdateRowValue(fbdSource);
                                        }
                                        else if (item.ProgramType == UnityDataModelInterfaces.Constants.ProgramSectionType.LadderDiagram)
                                        {
                                            var ldSource = reqdActionNode?.SelectSingleNode("./LDSource");
                                            ldSource.InnerXml = item.OutputCodeSection;
                                            if (item is IGraphicalProgram ldProgram && ldSource.Attributes != null)
                                            {
                                                XmlNode attr = ldSource.Attributes.GetNamedItem("nbColumns");
                                                var coloumnSize = ldProgram.GetUpdatedColoumnSize();
                                                attr.Value = coloumnSize.ToString();
                                            }
                                        }
                                        else
                                        {
                                            // Any other action kind, such as text code, is written
                                            // as InnerText of the action's first child.
                                            reqdActionNode.FirstChild.InnerText = item.OutputCodeSection;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates the il sections.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void UpdateILSections(XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (var projItem in _unityModel.UnityProProjectItems)
                {
                    if (IsILSection(projItem))
                    {
                        string sectionName = GetSectionName(projItem);
                        string sectionType = GetSectionType(projItem);
                        // Despite its name, the node returned by GetNodeFromName holds IL text.
                        // Its content is replaced by the item's output as escaped text.
                        XmlNode selectedFbdNode = GetNodeFromName(sectionName, sectionType, xmlConvertedApplicationDocument);
                        if (selectedFbdNode != null)
                        {
                            selectedFbdNode.InnerText = projItem.OutputCodeSection;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateILSections", ex);
            }
        }

        /// <summary>
        /// Updates the FBD sections.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void UpdateFbdSections(XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (var projItem in _unityModel.UnityProProjectItems)
                {
                    if (IsFbdSection(projItem))
                    {
                        string sectionName = GetSectionName(projItem);
                        string sectionType = GetSectionType(projItem);
                        XmlNode selectedFbdNode = GetFbdNodeFromName(sectionName, sectionType, xmlConvertedApplicationDocument);
                        if (selectedFbdNode != null)
                        {
                            // The output must be a well-formed XML fragment. An exception from any
                            // item is logged once and ends the loop, so later FBD sections keep
                            // their old content.
                            selectedFbdNode.InnerXml = projItem.OutputCodeSection;
                            UpdateRowValue(selectedFbdNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateFbdSections", ex);
            }
        }

        /// <summary>
        /// Updates the row value.
        /// </summary>
        /// <param name="selectedFbdNode">The selected FBD node.</param>
        private static void UpdateRowValue(XmlNode selectedFbdNode)
        {
            int rowNumber = 0;
            // The predicate picks FFBBlocks that are last among their siblings, and
            // SelectSingleNode returns the first of those in document order. When all blocks share
            // one parent, that is simply the last block.
            XmlNode lastFFB = selectedFbdNode.SelectSingleNode(".//FFBBlock[position() = last()]");
            if (lastFFB != null)
            {
                XmlNode lastObjPosition = lastFFB.SelectSingleNode("./objPosition");
                if (lastObjPosition != null)
                    if (lastObjPosition.Attributes != null)
                    {
                        // The row needed is the last block's posY plus 10. A missing posY
                        // attribute or a non-numeric value makes this throw.
                        rowNumber = int.Parse(lastObjPosition.Attributes.GetNamedItem("posY").Value,
                            CultureInfo.InvariantCulture);
                        rowNumber += 10;
                    }
            }

            if (selectedFbdNode.Attributes != null)
            {
                // The first attribute of the FBD element is read as the current row count and must
                // parse as an integer.
                int currentrowValue = int.Parse(selectedFbdNode.Attributes[0].Value, CultureInfo.InvariantCulture);
                int newRowNumber = rowNumber / 10;
                // The value is only ever raised. For example, posY 47 gives 57, then 5 rows; with
                // a current value of 3 it becomes 6, and with 5 or more it is unchanged. With no
                // blocks the need is 0, so nothing changes.
                if (newRowNumber > currentrowValue)
                {
                    newRowNumber = (rowNumber / 10) + 1; {
                        selectedFbdNode.Attributes[0].Value = newRowNumber.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the FBD node from name.
        /// </summary>
        /// <param name="fbdSectionName">Name of the fbd section.</param>
        /// <param name="sectionType">Type of the section.</param>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        /// <returns></returns>
        private XmlNode GetFbdNodeFromName(string fbdSectionName, string sectionType, XmlDocument xmlConvertedApplicationDocument)
        {
            // Returns the sibling right after the first identProgram that matches. The compared
            // type is the task attribute when present, otherwise the type attribute. For example,
            // name="Main" type="section" task="MAST" matches the section type "MAST".
            foreach (var programNode in xmlConvertedApplicationDocument.GetElementsByTagName("program"))
            {
                // ReSharper disable once AccessToModifiedClosureWarning
                foreach (var child in (programNode as XmlNode).ChildNodes)
                {
                    var childNode = child as XmlNode;
                    if (childNode != null && childNode.Name == "identProgram")
                    {
                        var attrColl = (child as XmlNode).Attributes;
                        if (attrColl != null)
                        {
                            var type = attrColl["type"].Value;
                            if (attrColl.GetNamedItem("task") != null)
                            {
                                type = attrColl["task"].Value;
                            }

                            if (string.Equals(attrColl["name"].Value, fbdSectionName) && type.Equals(sectionType))
                            {
                                return (child as XmlNode).NextSibling;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether the specified proj item is FBD section.
        /// </summary>
        /// <param name="projItem">The proj item.</param>
        /// <returns>
        ///   <c>true</c> if the specified proj item is FBD section; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFbdSection(IUnityProProjectItem projItem)
        {
            // Items of this kind are handled by UpdateFbdSections.
            return (projItem.ProgramType == UnityDataModelInterfaces.Constants.ProgramSectionType.FunctionBlockDiagram);
        }

        /// <summary>
        /// Updates the ld sections.
        /// </summary>
        /// <param name="xmlConvertedApplicationDocument">The XML converted application document.</param>
        private void UpdateLdSections(XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (var projItem in _unityModel.UnityProProjectItems)
                {
                    if (IsLdSection(projItem))
                    {
                        string sectionName = GetSectionName(projItem);
                        string sectionType = GetSectionType(projItem);
                        XmlNode selectedLdNode = GetLdNodeFromName(sectionName, sectionType, xmlConvertedApplicationDocument);
                        
                        if (selectedLdNode != null)
                        {
                            // The LD body is replaced with the converted markup, and nbColumns is
                            // then set from the program's updated column count. Like FBD, the
                            // first exception is logged and ends the loop for the rest of the LD
                            // items.
                            selectedLdNode.InnerXml = projItem.OutputCodeSection;
                            if (projItem is IGraphicalProgram ldProject && selectedLdNode.Attributes != null)
                            {
                                XmlNode attr = selectedLdNode.Attributes.GetNamedItem("nbColumns");
                                attr.Value = ldProject.GetUpdatedColoumnSize().ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateLdSections", ex);
            }
        }
    }
}
