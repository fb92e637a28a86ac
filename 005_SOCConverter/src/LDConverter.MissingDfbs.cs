/*
 * Rewrites the function blocks in a Ladder Diagram (LD) program, passed as XML text, whose types
 * are reported missing, and records analysis and conversion statistics along the way.
 * CheckMissingDFBsForLD drives the work in three passes. First, FFBBlock elements get attribute
 * adaptations from the mapping document through ReplaceFBInLD. Second, operateBlock statements get
 * regex-based replacements through CheckMissingDFBsForLDOperate and are split into one block per
 * statement. Third, linkSource and linkDestination names are remapped from LDLinkParameters, the
 * dictionary shared on FBMappingsManager that the first pass fills. In analysis-only mode
 * statistics are still gathered, but the program text is left unchanged. The remaining helpers
 * report system bit and word usage and reset push/pull state for coil and contact alignment.
 */
using SOCConverter.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SOCUtility;

using SOCResources;
using SOCUtility.Common;
using SOCUtility.VariableManager.VariableTagGenerator;
using UnityDataModelInterfaces.Constants;
using SOCUtility.Statistics;

namespace SOCConverter
{
    public partial class LDConverter : GraphicConverter
    {
        /// <summary>
        /// Checks LD section for missing DFBs
        /// </summary>
        /// <param name="program">LD program current program string</param>
        /// <returns>string with inputs replaced with outputs absence of which is resolved in LD section</returns>
        private string CheckMissingDFBsForLD(string program)
        {
            FBMappingsManager fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // LDLinkParameters must start empty for each program so that old-name to new-name
            // pairs from a previous program cannot rename links in this one; the first pass fills
            // it and ReplaceLinkedParametersForLD reads it at the end.
            fbMappingsManager.LDLinkParameters.Clear();
            string currentOriginalProgramString = program;
            XmlDocument ldProg = new XmlDocument();
            ldProg.LoadXml(currentOriginalProgramString);

            // Matches FFBBlock elements that are direct children of a typeLine element at any
            // depth of the LD document.
            XmlNodeList FBBlocks = ldProg.SelectNodes("//typeLine/FFBBlock");
            if (FBBlocks != null)
            {
                foreach (XmlNode block in FBBlocks)
                {
                    if (block?.Attributes != null)
                    {
                        string missingDfb = block?.Attributes["typeName"]?.Value;
                        // A block is handled only when its typeName is reported missing and also
                        // has an entry in TagIdentifiersForLD, whose value is the name passed to
                        // the statistics; other blocks are left untouched.
                        if (missingDfb != null && fbMappingsManager.IsMissingFuncionBlock(missingDfb) && fbMappingsManager.TagIdentifiersForLD.ContainsKey(missingDfb))
                        {
                            if (!PerformOnlyAnalysis)
                            {
                                fbMappingsManager.CreateDFBSectionFromDFBName(missingDfb);
                            }
                            var missingDfbType = fbMappingsManager.TagIdentifiersForLD[missingDfb];
                            AnalyzeHelper analyzeHelper = new AnalyzeHelper();
                            // Each matching block adds one occurrence to the missing-FFB analysis
                            // statistics, in both analysis and conversion mode.
                            analyzeHelper.UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, missingDfbType,1);

                            if (!PerformOnlyAnalysis)
                            {
                                // Passing false means only adaptations carrying the instance
                                // marker rewrite an attribute here; the other adaptations only
                                // produce alert text.
                                ReplaceFBInLD(block, missingDfb, false);
                            }
                        }
                    }
                }
            }

            // The second pass handles operate blocks, whose ST statement text is converted as
            // plain text rather than as attributes.
            FBBlocks = ldProg.SelectNodes("//typeLine/operateBlock");
            if (FBBlocks != null)
            {
                foreach (XmlNode block in FBBlocks)
                {
                    if (!PerformOnlyAnalysis)
                    {
                        string[] splitSt = null;
                        XmlNode stNode = block.SelectSingleNode("./statement");
                        if (stNode != null)
                        {
                            string newSt = CheckMissingDFBsForLDOperate(stNode.InnerText);
                            // Semicolons are counted in the converted text; Trim only removes
                            // whitespace, so trimming afterwards does not change the count.
                            int count = newSt.Count(x => x == ';');
                            newSt = newSt.Trim();
                            if (count > 1)
                            {
                                // The first statement stays in the original block; each further
                                // statement goes into a new block inserted before it.
                                splitSt = newSt.Split(';');
                                // Example: "A:=B; C:=D;" splits into "A:=B", " C:=D" and a
                                // trailing empty string. The original block keeps "A:=B;", one new
                                // block gets " C:=D;", and the empty piece is skipped.
                                stNode.InnerText = splitSt[0] + ";";
                                for (int k = 1; k < splitSt.Length; k++)
                                {
                                    if (string.IsNullOrWhiteSpace(splitSt[k]))
                                    {
                                        continue;
                                    }
                                    XmlNode newBlk = NodeGeneratorForCompareAndOperateBlock(splitSt[k] + ";");
                                    if (newBlk?.Attributes != null)
                                    {
                                        // Each generated block gets "2" in its first attribute,
                                        // the same value the original block receives once
                                        // splitting is done.
                                        newBlk.Attributes[0].Value = "2";
                                    }
                                    if (block.ParentNode != null && block.ParentNode.OwnerDocument != null)
                                    {
                                        // The node is imported into this document before
                                        // insertion. Because every new block is inserted directly
                                        // before the original block, the final order is the block
                                        // for statement 2, then 3 and so on, then the original
                                        // block holding statement 1.
                                        block.ParentNode.InsertBefore(block.ParentNode.OwnerDocument.ImportNode(newBlk, true), block);
                                    }
                                }
                                if (block.Attributes != null)
                                {
                                    block.Attributes[0].Value = "2";
                                }
                            }
                            else
                            {
                                // The already converted text is reused for single-statement blocks.
                                stNode.InnerText = newSt;
                            }
                        }
                    }
                    else
                    {
                        XmlNode stNode = block.SelectSingleNode("./statement");
                        if (stNode != null)
                        {
                            // In analysis-only mode CheckMissingDFBsForLDOperate returns its
                            // input, so the text stays the same; the call is made only for the
                            // statistics it records.
                            stNode.InnerText = CheckMissingDFBsForLDOperate(stNode.InnerText);
                        }
                    }
                }
            }
            if (!PerformOnlyAnalysis)
            {
                // Links are remapped only after both passes, because LDLinkParameters is filled
                // while FFB blocks are replaced.
                ReplaceLinkedParametersForLD(ldProg);
            }
            // Returns the whole modified document serialized back to XML text.
            return ldProg.InnerXml;
        }

        /// <summary>
        /// Replace linkSource and linkDestination parameters based on statistics data
        /// </summary>
        /// <param name="ldProg"></param>
        private void ReplaceLinkedParametersForLD(XmlDocument ldProg)
        {
            FBMappingsManager fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // For every linkSource whose parentObjectName is a key in LDLinkParameters, the
            // attribute is removed and a new one holding the mapped name is appended, so it ends
            // up last in the attribute list.
            XmlNodeList types = ldProg.SelectNodes("//linkSource");
            if (types != null)
            {
                foreach (XmlNode type in types)
                {
                    if (type?.Attributes != null)
                    {
                        string parentObjectname = type?.Attributes["parentObjectName"]?.Value;
                        if (fbMappingsManager.LDLinkParameters.ContainsKey(parentObjectname))
                        {
                            XmlAttribute replaceNode = ldProg.CreateAttribute("parentObjectName");
                            replaceNode.Value = fbMappingsManager.LDLinkParameters[parentObjectname];
                            type?.Attributes.Remove(type?.Attributes["parentObjectName"]);
                            type?.Attributes.Append(replaceNode);
                        }
                    }
                }
            }

            // linkDestination elements get the same parentObjectName remapping as linkSource
            // elements.
            types = ldProg.SelectNodes("//linkDestination");
            if (types != null)
            {
                foreach (XmlNode type in types)
                {
                    if (type?.Attributes != null)
                    {
                        string parentObjectname = type?.Attributes["parentObjectName"]?.Value;
                        if (fbMappingsManager.LDLinkParameters.ContainsKey(parentObjectname))
                        {
                            XmlAttribute replaceNode = ldProg.CreateAttribute("parentObjectName");
                            replaceNode.Value = fbMappingsManager.LDLinkParameters[parentObjectname];
                            type?.Attributes.Remove(type?.Attributes["parentObjectName"]);
                            type?.Attributes.Append(replaceNode);
                        }
                    }
                }
            }
        }

        private string? RepalceWithInstance(string destExp)
        {
            // Returns the marker text itself when it occurs anywhere in the value, and null
            // otherwise; callers treat a non-null result both as the signal to create an instance
            // and as the text to replace.
            return destExp.Contains("ReplaceWithInstance") ? "ReplaceWithInstance" : null;
        }

        /// <summary>
        /// Replaces missing DFBs present in LD
        /// </summary>
        /// <param name="currentNode">XMLNode contating DFB</param>
        /// <param name="dfbName">name of the missing DFB present in LD</param>
        private void ReplaceFBInLD(XmlNode currentNode, string dfbName,bool fromAdditionalDeviation)
        {

            FBMappingsManager fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // Adaptations come back in mapping-document order as name/value pairs, where name is
            // the block attribute to change and value is its replacement.
            List<KeyValuePair<string, string>> replaceBlocks = GetReplacingExpressionsForLD(dfbName);
            foreach (KeyValuePair<string, string> kvp in replaceBlocks)
            {
                string attributeName = kvp.Key;
                string attributeValue = kvp.Value;

                string? instanceTag = RepalceWithInstance(attributeValue);
                if (instanceTag != null)
                {
                    // A fresh instance variable is created for each adaptation entry that carries
                    // the marker, not once per block.
                    string? instanceName = VarGenForMissingFB.GetInstance().CreateInstanceVariable(dfbName, PerformOnlyAnalysis);

                    string stForAlert = string.Format((SOCResources.Resources.ResourceLoader.GetResource("FbMappingInstantiation")) as string, dfbName, instanceName);
                    AnalyzeHelper analyzeHelper = new AnalyzeHelper();
                    analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, stForAlert);
                    
                    // Example: if the instance name were I1, a value of "ReplaceWithInstance.Q"
                    // would become "I1.Q".
                    attributeValue = attributeValue.Replace(instanceTag, instanceName);

                    if (currentNode.OwnerDocument != null)
                    {
                        XmlAttribute newNode = currentNode.OwnerDocument.CreateAttribute(attributeName);
                        newNode.Value = attributeValue;
                        if (currentNode.Attributes != null)
                        {
                            XmlAttribute oldNode = currentNode.Attributes[attributeName];
                            string instanceNameKey = oldNode.Value;
                            currentNode.Attributes.Remove(oldNode);
                            currentNode.Attributes.Append(newNode);
                            // The attribute's old value is stored as a key mapping to the new
                            // value, so links naming the old object are renamed later by
                            // ReplaceLinkedParametersForLD.
                            fbMappingsManager.LDLinkParameters.Add(instanceNameKey, attributeValue);
                        }
                    }
                }
                else if (attributeValue == "ReplaceWithOutInstance")
                {
                    // This branch only logs the alert; it reports "<name> EFB" being replaced by
                    // "<name>", with " DFB" appended to the resource format.
                    string oldCodeSting = dfbName + " EFB";
                    string newCodeSting = dfbName;

                    string baseString = SOCResources.Resources.ResourceLoader.GetResource("FbMappingReplacement") as string;
                    string stForAlert = string.Format(baseString + " DFB", oldCodeSting, newCodeSting);

                    AnalyzeHelper analyzeHelper = new AnalyzeHelper();
                    analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, stForAlert);
                }
                else
                {
                    // Any other value is only logged here as a replacement of the DFB name by that
                    // value; the attribute itself changes only in the block below.
                    string stForAlert = string.Format(SOCResources.Resources.ResourceLoader.GetResource("FbMappingReplacement") as string, dfbName, attributeValue);
                    AnalyzeHelper analyzeHelper = new AnalyzeHelper();
                    analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, stForAlert);
                }

                // With fromAdditionalDeviation set, the named attribute is overwritten with the
                // adaptation value whichever branch ran above; an attribute already set by the
                // instance branch is set again to the same value, without a second
                // LDLinkParameters entry.
                if (fromAdditionalDeviation)
                {
                    if (currentNode.OwnerDocument != null)
                    {
                        XmlAttribute newNode = currentNode.OwnerDocument.CreateAttribute(attributeName);

                        // For projects whose family compares equal to "premium", GET_4X_Q is
                        // written as GET_4X_P and PUT_4X_Q as PUT_4X_P; the alert logged above
                        // still shows the unadjusted value.
                        if (attributeValue.Equals("GET_4X_Q") &&
                            StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                        {
                            attributeValue = "GET_4X_P";
                        }

                        if (attributeValue.Equals("PUT_4X_Q") &&
                            StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                        {
                            attributeValue = "PUT_4X_P";
                        }
                        newNode.Value = attributeValue;
                        if (currentNode.Attributes != null)
                        {
                            XmlAttribute oldNode = currentNode.Attributes[attributeName];
                            string instanceNameKey = oldNode.Value;
                            currentNode.Attributes.Remove(oldNode);
                            currentNode.Attributes.Append(newNode);
                        }
                    }
                }
            }
        }


        private List<KeyValuePair<string, string>> GetReplacingExpressionsForLD(string dfbName)
        {
            List<KeyValuePair<string, string>> replaceBlocks = new();
            FBMappingsManager fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // Reads every Attribute element under Programs/LD/Adaptations of the DFB entry named
            // dfbName. Unlike GetReplacingExpressions, a list keeps document order and allows
            // repeated attribute names.
            XmlNodeList fbAttributeNodes = fbMappingsManager.FBMappingDoc.SelectNodes("//DFB[@name = '" + dfbName + "']/Programs/LD/Adaptations/Attribute");
            if (fbAttributeNodes != null)
            {
                foreach (XmlNode attribute in fbAttributeNodes)
                {
                    if (attribute?.Attributes != null)
                    {
                        replaceBlocks.Add(new KeyValuePair<string, string>(attribute?.Attributes["name"]?.Value, attribute?.Attributes["value"]?.Value));
                    }
                }
            }
            return replaceBlocks;
        }

        /// <summary>
        /// Replaces missing DFBs present in LD Operate Block
        /// </summary>
        /// <param name="program">LD Operate Block program string</param>
        /// <returns>LD Operate Block program string with missing DFBs replaced</returns>

        private string CheckMissingDFBsForLDOperate(string program)
        {
            string currentSt = program;
            string currentOriginalST = program;

            FBMappingsManager fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();

            // Every TagIdentifiers key is checked: it is handled when it is reported missing and
            // occurs anywhere in the text, ignoring case. Its mapped value is the DFB name used to
            // look up the replacements.
            foreach (string input in fbMappingsManager.TagIdentifiers.Keys)
            {
                if (fbMappingsManager.IsMissingFuncionBlock(input) && currentSt.IndexOf(input, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string dfbName = fbMappingsManager.TagIdentifiers[input];
                    if (!PerformOnlyAnalysis)
                    {
                        fbMappingsManager.CreateDFBSectionFromDFBName(dfbName);
                    }
                    // Replacements are chained, so each later key is searched in the text as
                    // already changed by earlier keys.
                    currentSt = ReplaceFBInLDOperate(currentSt, dfbName);
                }
            }
            // In analysis mode the replacements were still computed so that their statistics are
            // recorded, but the unmodified text is returned.
            if (PerformOnlyAnalysis)
            {
                //No Analysis support for LD Operate ST program
                return currentOriginalST;
            }
            return currentSt;
        }

        /// <summary>
        /// Replaces missing DFBs in LD Operate Block
        /// </summary>
        /// <param name="currentSt">Current Operate Block string</param>
        /// <param name="dfbName">Name of the missing DFB</param>
        /// <returns>LD OPerate Block program string with missing DFBs removed</returns>
        private string ReplaceFBInLDOperate(string currentSt, string dfbName)
        {
            string currentReplacedSt = currentSt;

            // Maps each replacement's input pattern to its output text for this DFB.
            Dictionary<string, string> replaceBlocks = GetReplacingExpressions(dfbName);

            foreach (var input in replaceBlocks.Keys)
            {
                var fbName = input;
                string fbReplaceName = replaceBlocks[input];
                // The input is used as a case-insensitive regular expression, so any regex
                // metacharacters in it are interpreted, not matched literally.
                Regex matchExpression = new Regex(fbName, RegexOptions.IgnoreCase);

                string? instanceTag = RepalceWithInstance(fbReplaceName);
                MatchCollection mc = matchExpression.Matches(currentReplacedSt);
                // The match count is taken once before any replacement; each pass then replaces
                // the next original match, searching from its position shifted by earlier
                // replacements.
                int count = mc.Count;
                int shift = 0;

                var analyzeHelper = new AnalyzeHelper();
                // Adds one statistics occurrence for each match of this pattern in the text as it
                // stood before this pattern's replacements.
                analyzeHelper.UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, dfbName, count);

                for (int i = 0; i < count; i++)
                {

                    if (instanceTag != null)
                    {
                        // Each match gets its own new instance variable, so two matches produce
                        // two different instance names.
                        string instanceName = VarGenForMissingFB.GetInstance().CreateInstanceVariable(dfbName, PerformOnlyAnalysis);
                        string fbReplacingName = fbReplaceName.Replace(instanceTag, instanceName);
                        if (!PerformOnlyAnalysis)
                        {
                            string oldCompleteStr = mc[i].Value;
                            // Builds the alert text by applying the replacement to the matched
                            // text alone, as the resource format pairs the matched text with its
                            // replacement.
                            oldCompleteStr = matchExpression.Replace(oldCompleteStr, fbReplacingName, 1);
                            //In Alert log strikeOut the input instance and append the output instance
                            string stForAlert = string.Format(SOCResources.Resources.ResourceLoader.GetResource("FbMappingInstantCompleteString") as string, dfbName, instanceName, oldCompleteStr);

                            analyzeHelper = new AnalyzeHelper();
                            analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, stForAlert);
                        }
                        // Replaces only the first match at or after the original match position
                        // plus the shift. Example: replacing "FOO" at index 10 with "BARBAZ" adds
                        // 3, so the next original match at 20 is searched from 23.
                        currentReplacedSt = matchExpression.Replace(currentReplacedSt, fbReplacingName, 1, mc[i].Index + shift);
                        // Result expands substitution tokens such as $1 the same way Replace does,
                        // so the shift equals the real change in length.
                        shift += mc[i].Result(fbReplacingName).Length - mc[i].Length;
                    }
                    else
                    {
                        string oldFBCompleteSt = mc[i].Value;
                        // The alert text is built before the premium adjustment below, so it shows
                        // the unadjusted output name.
                        oldFBCompleteSt = matchExpression.Replace(oldFBCompleteSt, fbReplaceName, 1);

                        if (fbReplaceName.Equals("GET_4X_Q") &&
                            StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                        {
                            // Reassigning fbReplaceName keeps the adjusted name for all later
                            // matches of this pattern.
                            fbReplaceName = "GET_4X_P";
                        }

                        if (fbReplaceName.Equals("PUT_4X_Q") &&
                            StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                        {
                            fbReplaceName = "PUT_4X_P";
                        }
                        currentReplacedSt = matchExpression.Replace(currentReplacedSt, fbReplaceName, 1, mc[i].Index + shift);
                        shift += mc[i].Result(fbReplaceName).Length - mc[i].Length;
                        if (!PerformOnlyAnalysis)
                        {
                            //In Alert log strikeOut the replaced FB and append the replacing FB
                            string stForAlert = string.Format(SOCResources.Resources.ResourceLoader.GetResource("FbMappingReplacement") as string, mc[i], oldFBCompleteSt);

                            analyzeHelper = new AnalyzeHelper();
                            analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, stForAlert);
                        }
                    }
                }
            }
            return currentReplacedSt;
        }

        /// <summary>
        /// Gets replacing expressions from the DFB mapping file, to be used for missing DFBs in LD Operate Block
        /// </summary>
        /// <param name="dfbName">Name of the missing DFB</param>
        /// <returns>Replacing expressions</returns>
        private Dictionary<string, string> GetReplacingExpressions(string dfbName)
        {
            Dictionary<string, string> replaceBlocks = new Dictionary<string, string>();
            // Collects Replacement elements at any depth under any ST element of the named DFB
            // entry; a repeated input value makes Dictionary.Add throw.
            XmlNodeList fbExpressionNodes = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBMappingDoc.SelectNodes("//DFB[@name = '" + dfbName + "']//ST//Replacement");
            if (fbExpressionNodes != null)
            {
                foreach (XmlNode expression in fbExpressionNodes)
                {
                    if (expression?.Attributes != null)
                    {
                        replaceBlocks.Add(expression?.Attributes["input"]?.Value, expression?.Attributes["output"]?.Value);
                    }
                }
            }
            return replaceBlocks;
        }


        /// <summary>
        /// Sets the system bit and system word usage of the LD section in to analysis.
        /// </summary>
        private void UpdateAnalysisDataForSystemBits(string programTask, string programName)
        {
            try
            {
                var analyzeHelper = new AnalyzeHelper();
                // Bits and words are reported by separate calls to the same method, each made only
                // when its list is non-empty, and both are filed under the Ladder Diagram section
                // type.
                if (SytemBitListInLd.Count > 0)
                {
                    analyzeHelper?.UpdateDetailedReportForSystemBits(programTask,
                                                                          programName,
                                                                          ProgramSectionType.LadderDiagram,
                                                                          SytemBitListInLd);
                }

                if (SytemWordListInLd.Count > 0)
                {
                    analyzeHelper?.UpdateDetailedReportForSystemBits(programTask,
                                                                          programName,
                                                                          ProgramSectionType.LadderDiagram,
                                                                          SytemWordListInLd);
                }
            }
            catch (Exception ex)
            {
                //Analyzing shouldn't stop conversion, hence dont throw the exception
                LogManager.WriteErrorLog(nameof(LDConverter), "UpdateEvaluationReportDataForSystemBits", ex);
            }
        }

        /// <summary>
        /// Generates IL instruction for alignment constraints present in coil.
        /// </summary>
        /// <param name="inputNode">Input variables</param>
        /// <param name="outputNode">Output variables</param>
        /// <param name="rowNumber">Contact row number</param>
        /// <param name="ffbPresent">FFB present post pre-converter and DFB checker </param>
        /// <param name="control">Control contact or coil</param>
        private void ResolveAlignmentConstraintInCoilContact(XmlNode inputNode, XmlNode outputNode, int rowNumber, bool ffbPresent, ConverterConstants.controlType control)
        {
            try
            {
                string variableName = string.Empty;
                // Reads the coil or contact variable name from the input node; an empty result
                // skips the clearing below.
                variableName = GetInvalidVariable(inputNode, control);
                if (Equals(control, ConverterConstants.controlType.Coil))
                {
                    // Push generation is forced only for coils, and is turned off again once the
                    // variable has been handled.
                    forcePushGeneration = true;
                }
                if (variableName != string.Empty)
                {
                    string assemblyCode = string.Empty;
                    assemblyCode= ConvertExpressionForAlignmentConstraint(variableName);
                    //Flush out last pull and Push
                    PullList.Clear();
                    PushList.Clear();
                }
                forcePushGeneration = false;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(LDConverter), "ResolveAlignmentConstraintInCoilContact", ex);
            }
        }

        /// <summary>
        /// Get the invalid variable in coil
        /// </summary>
        /// <param name="ldNodeData">LD input node</param>
        /// <param name="controlType">Controltype is contact or coil</param>
        /// <returns>Get the first contact in row</returns>
        private string GetInvalidVariable(XmlNode ldNodeData, ConverterConstants.controlType controlType)
        {
            string variableName = string.Empty;
            // Coils read coilVariableName and contacts read contactVariableName.
            string parameter = "coilVariableName";
            if (Equals(ConverterConstants.controlType.Contact, controlType))
            {
                parameter = "contactVariableName";
            }

            try
            {
                // The pattern match fails when the node, its attributes or the named item is
                // absent, leaving the empty-string default as the result.
                if (ldNodeData?.Attributes?.GetNamedItem(parameter)?.Value is string data)
                {
                    variableName = data;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(LDConverter), "GetInvalidVariable", ex);
            }
            return variableName;
        }
    }
}
