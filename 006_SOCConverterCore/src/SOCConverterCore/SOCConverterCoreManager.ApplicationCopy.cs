/*
 * Builds a converted application document by grafting parts of a source application's XML onto a
 * target template document. PrepareInput stages the source file in a temporary folder, either by
 * unpacking an archive or by copying a plain file. PrepareOutput unpacks the target default
 * application and loads its XML into _xmlM580AppDocument. The copy methods then import deep copies
 * of source nodes into the converted document, mostly as direct children of its ZEFExchangeFile
 * root, and SaveTo writes either that XML or a zip of the output folder. Most copy steps log and
 * swallow exceptions, so a failing step leaves the output partly filled, while PrepareInput and
 * the load in PrepareOutput wrap failures in SOCConveterException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using UnityDataModelInterfaces;
using SOCUtility;
using System.Windows;
using System.Resources;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using SOCResources.Resources;
using SOCConverterInterfaces;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using UnityDataModel;
using SOCInterfaces;
using HwIoModulesConverter;
using System.Collections.ObjectModel;
using SOCUtility.Constants;
using System.Text.RegularExpressions;
using static SOCUtility.Constants.EnumConstants;
using PServerProxy.Interfaces;

namespace SOCConverterCore
{
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        /// <summary>
        /// Finds a section body by scanning the children of every program element for an
        /// identProgram whose name matches ldSectionName and whose effective type matches
        /// sectionType, then returns the node right after that identProgram; null means no match.
        /// The comparison uses the task attribute when present and the type attribute otherwise, so
        /// for a task program sectionType must hold the task name. Matching is ordinal and
        /// case-sensitive, and the first match in document order wins. Each identProgram is
        /// expected to carry name and type attributes.
        /// </summary>
        private XmlNode GetLdNodeFromName(string ldSectionName, string sectionType, XmlDocument xmlConvertedApplicationDocument)
        {
            foreach (XmlNode progNode in xmlConvertedApplicationDocument.GetElementsByTagName("program"))
            {
                foreach (XmlNode node in progNode.ChildNodes)
                {
                    XmlNode currentNode = node as XmlNode;
                    if (currentNode == null)
                        continue;

                    if (currentNode.Name == "identProgram")
                    {
                        XmlAttributeCollection attrbCollection = (node as XmlNode).Attributes;
                        if (attrbCollection != null)
                        {
                            string filteredType = attrbCollection["type"].Value;
                            if (attrbCollection.GetNamedItem("task") != null)
                            {
                                filteredType = attrbCollection["task"].Value;
                            }
                            if (string.Equals(attrbCollection["name"].Value, ldSectionName) && filteredType.Equals(sectionType))
                            {
                                // The sibling is returned as found, so the caller receives
                                // whatever node follows, or null when identProgram is the last
                                // child of its program.
                                return (node as XmlNode).NextSibling;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Writes converted structured text back into the document. For each structured text
        /// project item, the matching section body is looked up by section name and type, and its
        /// InnerText is replaced by OutputCodeSection. Setting InnerText drops the existing
        /// children and stores the code as one escaped text node. Items with no matching section
        /// are skipped. An exception stops the loop and is only logged, so items before it keep
        /// their update and later ones are left unchanged.
        /// </summary>
        private void UpdateStSections(XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (IUnityProProjectItem unityAppItem in _unityModel.UnityProProjectItems)
                {
                    if (IsStSection(unityAppItem))
                    {
                        string secName = GetSectionName(unityAppItem);
                        string sectionType = GetSectionType(unityAppItem);
                        XmlNode currentNode = GetNodeFromName(secName, sectionType, xmlConvertedApplicationDocument);
                        if (currentNode != null)
                        {
                            currentNode.InnerText = unityAppItem.OutputCodeSection;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Same identProgram lookup as GetLdNodeFromName: the task attribute overrides type for the
        /// comparison, the first ordinal match wins, and the following sibling (or null) is
        /// returned. Example: an identProgram with name Main, type section and task MAST matches
        /// only when sectionName is Main and sectionType is MAST.
        /// </summary>
        private XmlNode GetNodeFromName(string sectionName, string sectionType, XmlDocument xmlConvertedApplicationDocument)
        {
            foreach (XmlNode progNode in xmlConvertedApplicationDocument.GetElementsByTagName("program"))
            {
                foreach (XmlNode node in progNode.ChildNodes)
                {
                    XmlNode currentNode = node as XmlNode;
                    if (currentNode == null)
                        continue;

                    if (currentNode.Name == "identProgram")
                    {
                        XmlAttributeCollection attrbCollection = (node as XmlNode).Attributes;
                        if (attrbCollection != null)
                        {
                            string filteredType = attrbCollection["type"].Value;
                            if (attrbCollection.GetNamedItem("task") != null)
                            {
                                filteredType = attrbCollection["task"].Value;
                            }
                            if (string.Equals(attrbCollection["name"].Value, sectionName) && filteredType.Equals(sectionType))
                            {
                                return (node as XmlNode).NextSibling;
                            }
                        }
                    }
                }
            }
            return null;
        }
        private string GetSectionType(IUnityProProjectItem projItem)
        {
            return projItem.SectionType;
        }
        private string GetSectionName(IUnityProProjectItem projItem)
        {
            return projItem.SectionName;
        }
        /// <summary>
        /// These predicates classify a project item solely by comparing ProgramType with one
        /// ProgramSectionType value; each returns false for every other kind.
        /// </summary>
        private bool IsStSection(IUnityProProjectItem projItem)
        {
            return projItem.ProgramType == ProgramSectionType.StructuredText;
        }
        private bool IsILSection(IUnityProProjectItem projItem)
        {
            return projItem.ProgramType == ProgramSectionType.InstructionList;
        }
        private bool IsLdSection(IUnityProProjectItem projItem)
        {
            return projItem.ProgramType == ProgramSectionType.LadderDiagram;
        }
        private bool IsSFCSection(IUnityProProjectItem projItem)
        {
            return projItem.ProgramType == ProgramSectionType.SequentialFunctionChart;
        }
        /// <summary>
        /// Static accessor returning the SocConverterCoreManager member through the
        /// ISOCConverterCoreManager interface.
        /// </summary>
        public static ISOCConverterCoreManager GetSocConverterCoreManager() => SocConverterCoreManager;

        /// <summary>
        /// Moves the variable declarations from the source document's dataBlock into the converted
        /// document's dataBlock. Unnamed constant-area variables are not copied as nodes; their
        /// initial value and comment go to the untagged direct descriptor list instead. Every other
        /// variables element is imported and then either merged into an existing entry with the
        /// same name or appended. Any exception is logged and ends the loop, and the variables
        /// processed so far stay in place.
        /// </summary>
        private void copyVariables(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                // Only the first dataBlock of the source is read, and SelectNodes("variables")
                // takes only its direct children with that name.
                XmlNode Node = xmlSelectedApplicationDocument.GetElementsByTagName("dataBlock").Item(0);
                if (Node != null)
                {
                    var nodeList = Node.SelectNodes("variables");
                    if (nodeList != null)
                        foreach (XmlNode currentNode in nodeList)
                        {
                            bool toProcess = true;
                            string topolAddress = _service.TryToGetAttribute(currentNode, "topologicalAddress");
                            string name = _service.TryToGetAttribute(currentNode, "name");
                            // Trimming keeps the address test independent of leading or trailing
                            // blanks. Inner spaces are removed only for the pattern test, so the
                            // descriptor list receives the address with them. Example: " %KD 12 "
                            // becomes "%KD 12", is tested as "%KD12", matches, and "%KD 12" is
                            // passed on.
                            topolAddress = topolAddress.Trim();
                            // The pattern needs %K followed by D or F and one or more digits at
                            // the end of the string, ignoring case: %kf7 matches, while %MW7 and
                            // %KD12.3 do not. Both an empty name and a match are required, so a
                            // named variable at such an address is still copied as a node.
                            if (name.Equals(string.Empty) && Regex.IsMatch(topolAddress.Replace(" ", string.Empty),
                                                        "%(K[D|F])(\\d+)$",
                                                        RegexOptions.IgnoreCase))
                            {
                                var initialValue = string.Empty;
                                var comment = string.Empty;
                                // Clearing toProcess is what keeps this variable out of the
                                // converted dataBlock, whether or not anything is written to the
                                // descriptor list.
                                toProcess = false;
                                var initValueNode = currentNode.SelectSingleNode("./variableInit/@value");
                                if (initValueNode != null)
                                {
                                    initialValue = initValueNode.Value;
                                }

                                var commentNode = currentNode.SelectSingleNode("./comment");
                                // A comment is taken only when its whole content is a single plain
                                // text child. InnerXml keeps entity escapes, so a comment reading
                                // a &amp; b yields the string a &amp; b, and a comment with child
                                // elements or mixed content is ignored.
                                if (commentNode != null && commentNode.ChildNodes.Count == 1 && commentNode.FirstChild.GetType() == typeof(XmlText))
                                {
                                    comment = commentNode.InnerXml;
                                }

                                // When both values are empty nothing is recorded, so such a
                                // variable disappears from the output entirely.
                                if (initialValue != string.Empty || comment != string.Empty)
                                {
                                    //Directly write to the untagged variable list.
                                    _unityModel.GetVariableInstancesData().UpdateUnTaggedDirectDescriptorlist(topolAddress,
                                        initialValue, comment);
                                }
                            }

                            if (toProcess)
                            {
                                // ImportNode creates a deep copy owned by the converted document,
                                // which is required before the node can be appended there; the
                                // source node itself is left as it is.
                                XmlNode nodeToBeImported = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                                XmlNode dataBlockNode = xmlConvertedApplicationDocument.GetElementsByTagName("dataBlock").Item(0);
                                if (dataBlockNode != null)
                                {
                                    bool toAppend = false;
                                    // Existing variables entries are matched by their name
                                    // attribute, and the first ordinal equal name is treated as
                                    // the same variable.
                                    var parentNodeList = dataBlockNode.SelectNodes("variables");
                                    if (parentNodeList != null)
                                        foreach (XmlNode varNode in parentNodeList)
                                        {
                                            var attributeNode = varNode != null ? varNode.Attributes?["name"] : null;
                                            if (nodeToBeImported.Attributes != null && attributeNode != null && nodeToBeImported.Attributes["name"] != null)
                                            {
                                                if (attributeNode.Value.Equals(nodeToBeImported.Attributes["name"]?.Value))
                                                {
                                                    // Children are merged only when the imported
                                                    // variable has strictly more child nodes than the
                                                    // existing one. Example: an imported entry with 3
                                                    // children against an existing one with 2 adds the
                                                    // missing ones. With 2 against 2 nothing is added,
                                                    // yet the entry still counts as found and is not
                                                    // appended again.
                                                    if (nodeToBeImported.ChildNodes.Count > varNode.ChildNodes.Count)
                                                    {
                                                        XmlNodeList newChildNodeList = nodeToBeImported.ChildNodes;
                                                        XmlNodeList parentNodeChildList = varNode.ChildNodes;
                                                        List<XmlNode> tempList = new List<XmlNode>();

                                                        foreach (XmlNode childNode in newChildNodeList)
                                                        {
                                                            bool isDuplicateNode = false;
                                                            // A child counts as already present when some
                                                            // existing child with an attribute collection has
                                                            // the same name attribute value. Two missing name
                                                            // attributes compare equal (null == null), so an
                                                            // unnamed child is treated as present whenever an
                                                            // existing child also lacks a name.
                                                            foreach (XmlNode parentNodeChild in parentNodeChildList)
                                                            {
                                                                if (parentNodeChild?.Attributes != null)
                                                                {
                                                                    if (parentNodeChild?.Attributes["name"]?.Value ==
                                                                        childNode?.Attributes["name"]?.Value)
                                                                    {
                                                                        isDuplicateNode = true;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if (!isDuplicateNode)
                                                            {
                                                                tempList.Add(childNode);
                                                            }
                                                        }
                                                        // New children are collected first and appended
                                                        // afterwards because AppendChild moves each node out
                                                        // of nodeToBeImported, which would change its live
                                                        // ChildNodes list while it is being enumerated.
                                                        foreach (XmlNode xNode in tempList)
                                                        {
                                                            varNode.AppendChild(xNode);
                                                        }
                                                    }
                                                    toAppend = true;
                                                    break;
                                                }
                                            }
                                        }
                                    // Only a variable with no same-named entry is appended as a
                                    // whole new node at the end of the dataBlock.
                                    if (!toAppend)
                                        dataBlockNode.AppendChild(nodeToBeImported);
                                }

                                string varNodeTopolAddr = _service.TryToGetAttribute(nodeToBeImported, "topologicalAddress");
                                if (varNodeTopolAddr != string.Empty)
                                {
                                    _service.SetAttribute(nodeToBeImported, "topologicalAddress", varNodeTopolAddr);
                                }
                            }

                        }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Copies the content header. The converted contentHeader gets the model's content name
        /// unless that name is Project (in any case, using current-culture rules), in which case
        /// the template's name stays. Deep copies of all children of the source contentHeader are
        /// then appended after the children the converted header already has. A null content name
        /// throws, and the exception is logged, which also skips the child copy.
        /// </summary>
        private void CopyContentHeaderSection(XmlDocument xmlSelectedAppDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                string contentName = _unityModel.GeneralInformations.Content.Name;
                if (xmlConvertedApplicationDocument != null && !contentName.Equals("Project", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The XPath //contentHeader picks the first contentHeader anywhere in the
                    // document. If it or its name attribute is missing, the rename is skipped
                    // silently.
                    XmlNode contentNode = xmlConvertedApplicationDocument.SelectSingleNode("//contentHeader");
                    if (contentNode?.Attributes?["name"] != null)
                    {
                        contentNode.Attributes["name"].Value = contentName;
                    }
                }

                if (xmlConvertedApplicationDocument != null)
                {
                    XmlNode convertedAppCHdrNode = xmlConvertedApplicationDocument.SelectSingleNode("//contentHeader");
                    XmlNode xmlSelectedAppCHdrNode = xmlSelectedAppDocument.SelectSingleNode("//contentHeader");

                    if (xmlSelectedAppCHdrNode != null)
                        if (xmlSelectedAppCHdrNode.ChildNodes.Count > 0)
                        {
                            // Importing does not change the source, so enumerating its ChildNodes
                            // while appending copies to the other document is stable.
                            foreach (XmlNode node in xmlSelectedAppCHdrNode.ChildNodes)
                            {
                                XmlNode nodeToBeAppended = xmlConvertedApplicationDocument.ImportNode(node, true);
                                if (convertedAppCHdrNode != null)
                                    convertedAppCHdrNode.AppendChild(nodeToBeAppended);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Decides how one imported source definition enters the converted document. The element
        /// name selects which attribute holds its type name, and that name is looked up among the
        /// nameOfFBType values of SupportedFbListFromTemplate. With no match, the node is appended
        /// to the ZEFExchangeFile root as is. With a match in StraightMode, or in DetailedMode with
        /// FixMissingffbs set, the template type name is handed to AddDfb and the source node is
        /// not appended. Any other mode appends it like the unmatched case.
        /// </summary>
        private void AppendCommonFBs(XmlNode currentNode, XmlDocument xmlConvertedApplicationDocument)
        {
            string attributeNameToCompareWithTemplateDb = "";
            XmlNode varNode = null;
            switch (currentNode.Name)
            {
                case "EFSource":
                    attributeNameToCompareWithTemplateDb = "nameOfEFType";
                    break;
                case "EFBSource":
                    attributeNameToCompareWithTemplateDb = "nameOfEFBType";
                    break;
                case "FBSource":
                    attributeNameToCompareWithTemplateDb = "nameOfFBType";
                    break;
                case "DDTSource":
                    attributeNameToCompareWithTemplateDb = "DDTName";
                    break;
                default:
                    // An element other than the four source kinds throws here. There is no catch
                    // in this method, so the exception reaches the caller's handler.
                    throw new SOCConveterException("AppendCommonFBs: cannot get Unity App Xml type");
            }

            bool bEqual = false;
            // The first template entry with an equal type name (ordinal, case-sensitive) wins, and
            // the loop stops there.
            foreach (XmlNode XmlNode in SOCUtilityManager.GetSOCUtility().SupportedFbListFromTemplate)
            {
                if (attributeNameToCompareWithTemplateDb != string.Empty && currentNode.Attributes != null && String.Equals(XmlNode.Attributes["nameOfFBType"].Value,currentNode.Attributes[attributeNameToCompareWithTemplateDb].Value))
                {
                    bEqual = true;
                    varNode = XmlNode;
                    break;
                }
            }

            if (!bEqual)
            {
                // SelectSingleNode on the document with a bare name matches only the root element.
                // If the root has another name, the node is dropped without notice.
                XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                if (nodeToAppnedCommentIn != null)
                    nodeToAppnedCommentIn.AppendChild(currentNode);
            }
            else
            {
                if (_SOCUtilityMgr.GetConverterSettingsManager().ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode ||
                    (_SOCUtilityMgr.GetConverterSettingsManager().ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode &&
                    _SOCUtilityMgr.GetConverterSettingsManager().FixMissingffbs == true)
                    )
                {
                    // AddDfb receives the template entry's nameOfFBType, which equals the source
                    // type name checked above, together with a null third argument.
                    AddDfb(varNode.Attributes["nameOfFBType"].Value, xmlConvertedApplicationDocument, null);
                }
                else
                {
                    XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppnedCommentIn != null)
                        nodeToAppnedCommentIn.AppendChild(currentNode);
                }
            }
        }
        /// <summary>
        /// Imports the source's DDT, EF, FB and EFB definitions in that order, so the appended
        /// nodes appear in the converted document grouped by kind in that order. Each element found
        /// anywhere in the source is deep-copied and handed to AppendCommonFBs. All four loops
        /// share one try block, so the first exception also ends the remaining loops and is only
        /// logged.
        /// </summary>
        private void copySources(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                // Names from GetLegacyUnSupportedDtmDdtReferences are compared without regard to
                // case. A DDTSource matching one of them, or lacking a DDTName attribute, is
                // skipped and never reaches AppendCommonFBs.
                List<string> dtmDdtRefNames = GetLegacyUnSupportedDtmDdtReferences();
                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("DDTSource"))
                {
                    string ddtname = currentNode.Attributes?.GetNamedItem("DDTName")?.Value;
                    if (ddtname == null || dtmDdtRefNames.Any(s => s.Equals(ddtname, StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }
                    XmlNode nodeToBeImported = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    AppendCommonFBs(nodeToBeImported, xmlConvertedApplicationDocument);
                }

                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("EFSource"))
                {
                    XmlNode nodeToBeImported = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    AppendCommonFBs(nodeToBeImported, xmlConvertedApplicationDocument);
                }

                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("FBSource"))
                {
                    XmlNode nodeToBeImported = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    AppendCommonFBs(nodeToBeImported, xmlConvertedApplicationDocument);
                }                

                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("EFBSource"))
                {
                    XmlNode nodeToBeImported = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    AppendCommonFBs(nodeToBeImported, xmlConvertedApplicationDocument);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }	
        /// <summary>
        /// Appends a deep copy of every animationTable in the source, wherever it sits, as a direct
        /// child of the converted root. Without a ZEFExchangeFile root, the copies are discarded.
        /// </summary>
        private void copyAnimationTables(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("animationTable"))
                {
                    XmlNode importedNode = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    XmlNode nodeToAppendMpyAt = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppendMpyAt != null)
                        nodeToAppendMpyAt.AppendChild(importedNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Follows the same pattern as copyAnimationTables for LL984Program elements: each is
        /// imported and appended under the converted root in source order.
        /// </summary>
        private void copyLL984Program(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("LL984Program"))
                {
                    XmlNode importedNode = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    XmlNode nodeToAppendMpyAt = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppendMpyAt != null)
                        nodeToAppendMpyAt.AppendChild(importedNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Unlike the other copy methods, this one replaces the inner XML of the IOScreen already
        /// present under the converted root instead of adding a new element, so the template
        /// element and its attributes stay. If the template has no IOScreen, nothing is copied. If
        /// the source has several, each overwrites the previous one and the last wins.
        /// </summary>
        private void copyIOScreen(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("IOScreen"))
                {
                    XmlNode importedNode = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    XmlNode nodeToAppendMpyAt = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppendMpyAt != null)
                    {
                        XmlNode xmlNode = nodeToAppendMpyAt.SelectSingleNode("IOScreen");
                        if (xmlNode != null)
                            xmlNode.InnerXml = importedNode.InnerXml;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Copies program sections except those bound to the AUX2 or AUX3 tasks. A program is
        /// copied when its identProgram child has no task attribute, or has a task other than
        /// exactly AUX2 or AUX3. The comparison is ordinal, so a differently cased value is copied.
        /// Programs without an identProgram child are not copied. Every SFCProgram is copied
        /// afterwards without any filter.
        /// </summary>
        private void copyPrograms(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("program"))
                {
                    // ./identProgram looks only at direct children, and only the first one is
                    // checked.
                    XmlNode taskProgram = currentNode.SelectSingleNode(@"./identProgram");
                    if (taskProgram != null)
                    {
                        if (taskProgram.Attributes != null && taskProgram.Attributes.GetNamedItem("task") != null)
                        {
                            if (taskProgram.Attributes.GetNamedItem("task").Value != "AUX2" && taskProgram.Attributes.GetNamedItem("task").Value != "AUX3")
                            {
                                XmlNode importedNode = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                                XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                                if (nodeToAppnedCommentIn != null)
                                    nodeToAppnedCommentIn.AppendChild(importedNode);
                            }
                        }
                        else
                        {
                            XmlNode importedNode = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                            XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                            if (nodeToAppnedCommentIn != null)
                                nodeToAppnedCommentIn.AppendChild(importedNode);
                        }
                    }
                }

                foreach (XmlNode currentNode in xmlSelectedApplicationDocument.GetElementsByTagName("SFCProgram"))
                {
                    XmlNode importedNode = xmlConvertedApplicationDocument.ImportNode(currentNode, true);
                    XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppnedCommentIn != null)
                        nodeToAppnedCommentIn.AppendChild(importedNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                    MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Replaces the template's logicConf with the source's and adapts it. The old logicConf
        /// under the root is removed, and the first source logicConf is imported and appended. Its
        /// resource element then gets a fixed resName and a resIdent built from GetTargetCPUString
        /// for TargetCPUSettings plus a fixed suffix. The AUX2 and AUX3 task descriptions are
        /// removed, matching copyPrograms, which leaves those tasks' programs out. A missing
        /// logicConf in either document makes the remove or import step throw, which ends the
        /// method through the handler.
        /// </summary>
        private void CopyLogicConf(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                if (xmlConvertedApplicationDocument != null)
                {
                    XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppnedCommentIn != null)
                        nodeToAppnedCommentIn.RemoveChild(nodeToAppnedCommentIn.SelectSingleNode("logicConf"));
                }

                if (xmlSelectedApplicationDocument != null && xmlConvertedApplicationDocument != null)
                {
                    XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppnedCommentIn != null)
                        nodeToAppnedCommentIn.AppendChild(xmlConvertedApplicationDocument.ImportNode((xmlSelectedApplicationDocument.GetElementsByTagName("logicConf"))[0], true));
                }

                if (xmlConvertedApplicationDocument != null)
                {
                    XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                    if (nodeToAppnedCommentIn != null)
                    {
                        XmlNode temp = nodeToAppnedCommentIn.SelectSingleNode("logicConf");

                        if (temp != null)
                        {
                            // Only the first direct resource child of logicConf is updated.
                            XmlNode resNode = temp.SelectSingleNode(@"./resource");
                            if (resNode != null)
                            {
                                _service.SetAttribute(resNode, "resName", "M580");
                                _service.SetAttribute(resNode, "resIdent", _service.GetTargetCPUString(TargetCPUSettings) + " 02.30");

                                // At most one taskDesc each for AUX2 and AUX3 is removed, and the
                                // attribute test is case-sensitive.
                                XmlNode parLLNewNode = temp.SelectSingleNode(".//taskDesc[@task=\"AUX2\"]");
                                if (parLLNewNode != null)
                                    resNode.RemoveChild(parLLNewNode);

                                parLLNewNode = temp.SelectSingleNode(".//taskDesc[@task=\"AUX3\"]");
                                if (parLLNewNode != null)
                                    resNode.RemoveChild(parLLNewNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// Swaps the template's settings for the source's and then forces the values listed in
        /// M580Settings.M580SettingDictionary. The override has to run after the source settings
        /// are appended, otherwise the forced values would be removed together with the template
        /// settings. A missing settings element in either document makes the remove or import step
        /// throw; the exception is logged and the later steps are not run.
        /// </summary>
        private void copySettings(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                //Removing the default settings from the current conversion file which loading from the template with default M580 cpu version
                XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                if (nodeToAppnedCommentIn != null)
                    nodeToAppnedCommentIn.RemoveChild(nodeToAppnedCommentIn.SelectSingleNode("settings"));

                // Replacing with source Unity Application Settings
                XmlNode nodeToAppnedCommentIn1 = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
                if (nodeToAppnedCommentIn1 != null)
                    nodeToAppnedCommentIn1.AppendChild(xmlConvertedApplicationDocument.ImportNode((xmlSelectedApplicationDocument.GetElementsByTagName("settings"))[0], true));

                //Apply M580 Specific settings                
                UpdateForM580SpecificSetting(xmlConvertedApplicationDocument);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Walks the children of the root's first settings element and looks up each ident
        /// attribute in M580Settings.M580SettingDictionary; for a known key, the value attribute is
        /// rebuilt with the dictionary value. Comment children are skipped, and nodes without an
        /// attribute collection, such as text, are passed over. Example: a child with ident K and
        /// value 0, where the dictionary maps K to 1, ends with value 1. There is no catch here, so
        /// exceptions reach copySettings' handler.
        /// </summary>
        private void UpdateForM580SpecificSetting(XmlDocument xmlConvertedApplicationDocument)
        {
            XmlNode nodeToAppnedCommentIn = xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile");
            if (nodeToAppnedCommentIn != null)
            {
                XmlNode nodeSetting = nodeToAppnedCommentIn.SelectSingleNode("settings");
                if (nodeSetting != null)
                    foreach (XmlNode nodeSet in nodeSetting.ChildNodes)
                    {
                        //Skip checking attributes for comment node
                        if (nodeSet != null && nodeSet.NodeType == XmlNodeType.Comment)
                        {
                            continue;
                        }

                        if (nodeSet?.Attributes != null)
                        {
                            var identValue = nodeSet != null ? nodeSet.Attributes["ident"]?.Value : null;
                            if (IsM580SpecificSettingKey(identValue))
                            {
                                XmlAttribute valueAttribute = xmlConvertedApplicationDocument.CreateAttribute("value");
                                // RemoveNamedItem tolerates a missing value attribute, so a known
                                // key without a prior value also receives one. The new attribute
                                // is appended, so it moves to the end of the attribute list.
                                if (nodeSet != null) nodeSet.Attributes.RemoveNamedItem("value");
                                valueAttribute = xmlConvertedApplicationDocument.CreateAttribute("value");
                                valueAttribute.Value = GetM580SpecificSettingValue(identValue);
                                if (nodeSet != null) nodeSet.Attributes.Append(valueAttribute);
                            }
                        }
                    }
            }
        }

        private bool IsM580SpecificSettingKey(string identKey)
        {
            return M580Settings.M580SettingDictionary.ContainsKey(identKey);
        }

        /// <summary>
        /// Meant to follow a successful IsM580SpecificSettingKey check, as
        /// UpdateForM580SpecificSetting does.
        /// </summary>
        private string GetM580SpecificSettingValue(string identKey)
        {
            return M580Settings.M580SettingDictionary[identKey];
        }

        private string PrepareInput(string selectedApplicationPath)
        {
            string unitproXefFile = selectedApplicationPath;
            try
            {
                if (_service.IsAZEFFile(selectedApplicationPath))
                {
                    UnityfileZefFilePath = selectedApplicationPath;
                    _service.CreateOriginalApplicationTempDirectory();
                    _service.UnzipDirectory(_service.PremiumTempPath, selectedApplicationPath);
                    unitproXefFile = _service.PremiumTempPath + @"\unitpro.xef";
                }
                else
                {
                    _service.CreateOriginalApplicationTempDirectory();
                    unitproXefFile = _service.PremiumTempPath + @"\unitpro.xef";
                    _service.CopyFile(selectedApplicationPath, unitproXefFile);
                    FileInfo fileinfo = new FileInfo(unitproXefFile);
                    // Clearing the read-only flag keeps the working copy writable, whatever
                    // attributes the copy carried over from the source.
                    fileinfo.IsReadOnly = false;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                        MethodInfo.GetCurrentMethod().Name, ex);
                throw new SOCConveterException("Cannot load original application XML file (" + ex.Message + ")");
            }
            return unitproXefFile;
        }
        /// <summary>
        /// Resets the output workspace and loads the target template. The temporary folder is
        /// deleted and recreated so nothing from an earlier conversion remains. The default
        /// application for TargetCPUSettings and selectedProjectType is then unpacked into
        /// ApplicationTempPath, and its XEF is loaded into _xmlM580AppDocument. Only the load is
        /// wrapped, so folder and unzip failures propagate unchanged. It has to run before SaveTo,
        /// which writes this document or zips this folder.
        /// </summary>
        private void PrepareOutput()
        {
            _service.DeleteM580TempDirectory();
            _service.CreateM580TempDirectory();
            _service.UnzipDirectory(_service.ApplicationTempPath, _service.GetTargetCPUDefaultApplicationPath(TargetCPUSettings, selectedProjectType));

            string m580XefPath = _service.GetM580XEFFilePath();
            try
            {
                _xmlM580AppDocument.Load(m580XefPath);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                        MethodInfo.GetCurrentMethod().Name, ex);
                throw new SOCConveterException("Cannot load M580 application XML file (" + ex.Message + ")");
            }
        }
        private void copyRackConf(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
        }
        /// <summary>
        /// Writes the conversion result to destPath. With BSaveAsXEF set, the in-memory
        /// _xmlM580AppDocument is saved as plain XML. Otherwise ApplicationTempPath is zipped to
        /// destPath and this method does not save the in-memory document, so the archive holds the
        /// folder's files as they are at that moment.
        /// </summary>
        private void SaveTo(string destPath)
        {
            string destinationFolderPath = _service.GetDirectoryPathFromFile(destPath);
            if (BSaveAsXEF)
            {
                _xmlM580AppDocument.Save(destPath);
            }
            else
            {
                // Zip the directory
                _service.ZipDirectory(_service.ApplicationTempPath, destPath);
            }
        }

        #region | Getters |
        /// <summary>
        /// The accessors in this region return the collaborator fields as they are; nothing is
        /// created on demand.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public ApplicationAnalyzer GetApplicationAnalyzer()
        {
            return _applicationAnalyzer;
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public ConfigurationConverter GetConfigurationConverter()
        {
            return _configurationConverter;
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public ConversionEngine GetConversionEngine()
        {
            return _conversionEngine;
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public DFBInstanceHandler GetDFBInstanceHandler()
        {
            return _dfbInstanceHandler;
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public DTMConfigurationManager GetDTMConfigurationManager()
        {
            return _dtmConfigurationManager;
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public VariableHandler GetVariableHandler()
        {
            return _variableHandler;
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public UnityFileParser GetUnityFileParser()
        {
            return _unityFileParser;
        }

        #endregion

        #region | Validations |
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void Validate(string inputFile)
        {
        }
        #endregion

        /// <summary>
        /// Public entry point that forwards to SaveTo, so BSaveAsXEF decides between plain XML and
        /// archive output.
        /// </summary>
        public void Save(string outputFileName)
        {
            SaveTo(outputFileName);
        }
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public IUnityModel GetUnityModel()
        {
            return _unityModel;
        }

        /// <summary>
        /// Releases the components first, then the application, then the broker. With no
        /// pServerProxyManager all three calls are skipped, and a call that throws prevents the
        /// later ones.
        /// </summary>
        public void ReleaseApplication()
        {
            pServerProxyManager?.ReleaseAllCompnents();
            pServerProxyManager?.ReleaseApplication();
            pServerProxyManager?.ReleasePServerBroker();
        }
        /// <summary>
        /// Copies the benefit estimation template into the estimation folder and returns the new
        /// path. The source file name and the output suffix come from resources. The target name
        /// joins the application file name, a fixed label and the time of day with colons turned
        /// into dashes; at 09:30:15.1234567 the time part is 09-30-15.1234567. The date is not part
        /// of the name, and File.Copy overwrites any file with the same name.
        /// </summary>
        private string GetEstimationFilePath(string unityfilePath)
        {
            string sourcePath = AppDomain.CurrentDomain.BaseDirectory + "\\\\Configuration\\\\Estimation\\\\" + SOCResources.Resources.ResourceLoader.GetResource("BenifitEstimationFilename");
            string applicationName = Path.GetFileName(unityfilePath);
            string targetTime = DateTime.Now.TimeOfDay.ToString().Replace(':', '-');
            string targetPath = Constants.FBM580AppDataEstimationPath + "\\" + applicationName + "_Conversion Benefit Estimation_" + targetTime + SOCResources.Resources.ResourceLoader.GetResource("BenifitEstimationFilenameOut");
            // The path is stored before the copy, so a failing copy still leaves it in AppSetting.
            SOCUtilityManager.GetSOCUtility().AppSetting.BenefitEstimationFilePathPath = targetPath;
            File.Copy(sourcePath, targetPath, true);
            return targetPath;
        }
        /// <summary>
        /// Creates a DFB section in XmlM580AppDocument for every name from the converter-added
        /// variables, followed by every FBList entry of the FB mappings model. AddRange appends the
        /// mapped names to the list object returned by GetNewDfbListfromConverterAddedVariables
        /// itself. A name present in both lists is passed twice, because nothing here removes
        /// duplicates. The method returns true unconditionally, so failures surface only as
        /// exceptions from the calls inside.
        /// </summary>
        private bool AddNewDfbDefinitions(List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbInstancesData)
        {
            var supportedFBList = _SOCUtilityMgr.SupportedFbListFromTemplate;

            List<string> tempNewDfbList = _unityModel.GetVariableInstancesData().GetNewDfbListfromConverterAddedVariables();
            tempNewDfbList.AddRange(SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBModel.FBList);

            foreach (var fb in tempNewDfbList)
            {
                CreateDfbSectionFromDfbName(fb, XmlM580AppDocument, dfbInstancesData);
            }
            return true;
        }
        /// <summary>
        /// Sets the taskType of the first taskDesc in document order to the name of selectedTask. A
        /// value that differs only in letter case is left untouched. A missing taskDesc or taskType
        /// leaves the document as is, and exceptions are logged.
        /// </summary>
        private void UpdateMastTask(XmlDocument m580Application)
        {
            try
            {
                var node = (m580Application.SelectSingleNode("//taskDesc"));
                if (node?.Attributes != null && node.Attributes["taskType"] != null)
                {
                    if (!selectedTask.ToString().Equals(node.Attributes["taskType"]?.Value, StringComparison.CurrentCultureIgnoreCase))
                    {
                        node.Attributes["taskType"].Value = selectedTask.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(MethodInfo.GetCurrentMethod().ReflectedType.Name,
                                         MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Chooses the CPU version string. The project types PremiumToM340Unity and
        /// QuantumToM340Unity go to GetCPUVersionForM340. Otherwise, UnityVersionNumber at or above
        /// UnityVersion_16_2 gives one fixed string, and exact equality with UnityVersion_16_1 or
        /// UnityVersion_16_0 gives another each. Every remaining version falls to a check of
        /// cpuName against five listed names. Example: a number equal to UnityVersion_16_1 returns
        /// "04.30" whatever cpuName is.
        /// </summary>
        private string GetCPUVersion(string cpuName)
        {
            if (selectedProjectType == SupportedLegacyProjectTypes.PremiumToM340Unity || selectedProjectType == SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                return GetCPUVersionForM340(cpuName);
            }
            else if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_16_2)
            {
                return "04.40";
            }
            else
            {
                // The double comparisons are exact, so a version below UnityVersion_16_2 that
                // equals neither constant reaches the name check.
                if (UnityVersionNumber == HardwareReplacementConstants.UnityVersion_16_1)
                {
                    return "04.30";
                }
                else if (UnityVersionNumber == HardwareReplacementConstants.UnityVersion_16_0)
                {
                    return "04.20";
                }
                else
                {
                    // Names are compared exactly, including spaces and letter case.
                    if (cpuName == "BME H58 4040" ||
                  cpuName == "BME H58 6040" ||
                  cpuName == "BME P58 4040" ||
                  cpuName == "BME P58 5040" ||
                  cpuName == "BME P58 6040")
                    {
                        return "02.30";
                    }
                    else
                    {
                        return "02.20";
                    }
                }
            }
        }

        /// <summary>
        /// The version threshold applies only to the four listed CPU names; any other name gets the
        /// fixed fallback whatever the version. Example: a listed name with UnityVersionNumber
        /// below UnityVersion_15_0 returns "02.70".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private string GetCPUVersionForM340(string cpuName)
        {
            if (cpuName == "BMX P34 2000" || cpuName == "BMX P34 20102" || cpuName == "BMX P34 2020" || cpuName == "BMX P34 20302")
            {
                if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_15_0)
                {
                    return "03.30";
                }
                else
                {
                    return "02.70";
                }
            }
            else
            {
                return "02.00";
            }
        }
        /// <summary>
        /// Stores the caller's collection instance itself, not a copy, so later changes made by the
        /// caller stay visible through SelectedRioDropsToBeMappedToEio.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void UpdateSelectedRioDropsToBeMappedToEio(ObservableCollection<String> selectedRioDrops)
        {
            SelectedRioDropsToBeMappedToEio = selectedRioDrops;
        }

        /// <summary>
        /// Keeps three copies of the CPU choice in step: the selectedCpuType field, the static
        /// benefit estimation statistics and the converter settings manager.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void SetSelectedCpu(string selectedCpu)
        {
            selectedCpuType = selectedCpu;
            SOCUtility.Statistics.BenefitEstimation.SelectedCpuType = selectedCpuType;
            SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().SetCpu(selectedCpuType);
        }

        /// <summary>
        /// Records the name only in the benefit estimation statistics; this method sets no field of
        /// the manager.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void SetOutputProjectFileName(string fileName)
        {
            SOCUtility.Statistics.BenefitEstimation.outputProjectFileName = fileName;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void SetSelectedBmeNoc(string selectedNoc)
        {
            selectedBMENOC = selectedNoc;
        }

        /// <summary>
        /// Consumed by UpdateMastTask, which writes this value's name into the first taskDesc.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void SetSelectedTask(EnumConstants.TaskType selectedTask)
        {
            this.selectedTask = selectedTask;
        }
        /// <summary>
        /// Forwards the drop type, bus, drop or rack number, replacement type and device list to
        /// HwIoModulesMappingManager. When that manager is null, the result is null instead of its
        /// answer.
        /// </summary>
        public string ValidateHardwareConfigurationSelection(SharedConstants.DropType dropType,ushort busNumber, ushort dropOrRackNumber, SharedConstants.ReplacementType replacementType, Dictionary<string,string> selectedX80DeviceList) => HwIoModulesMappingManager?.ValidateHwModulesConversion(dropType,busNumber, dropOrRackNumber, replacementType, selectedX80DeviceList);
       
        /// <summary>
        /// Returns null when HwIoModulesMappingManager is not set.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public Dictionary<SharedConstants.DropType, Dictionary<int, IList<int>>> GetConfiguredDropsOfBuses()
        => HwIoModulesMappingManager?.GetBusAndItsDropNumbers();

        /// <summary>
        /// Passes the version text only to the benefit estimation statistics; the numeric
        /// UnityVersionNumber is set separately by SetUnityVersionNumber.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void SetUnityVersion(string unityVersion)
        {
            SOCUtility.Statistics.BenefitEstimation.SetUnityVersion(unityVersion);
        }
        /// <summary>
        /// Stores the number that GetCPUVersion and GetCPUVersionForM340 compare against the
        /// UnityVersion constants. SetBmeNocDefaultPartNumber runs after the assignment, so each
        /// version change re-runs it with the new value already stored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void SetUnityVersionNumber(double unityVersionNumber)
        {
            UnityVersionNumber = unityVersionNumber;
            SetBmeNocDefaultPartNumber();
        }
    }
}
