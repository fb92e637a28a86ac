/*
 * Adapts the converted M580 application XML (XmlM580AppDocument) after legacy content from
 * XmlSelectedAppDocument has been copied into it. Unsupported EF, EFB and DFB blocks are handled
 * through dummyDfbHandler: dummy declarations are inserted ahead of the data block when one
 * exists, the matching original source elements are removed, IL calls are rewritten with CAL, and
 * local variables are added to FBSource nodes. Other helpers move data-block variables into DFB
 * private sections, add Modbus system words, rebuild animation tables and operator screens, and
 * write the ReadMe_First convError text. The rest run program conversion under license checks and
 * copy M340 I/O modules while generating state-RAM linking programs. All of them edit the shared
 * target document in place and report progress through currentPerc.
 */
using SOCConverter;
using SOCConverter.DummyDFB;
using SOCUtility;
using SOCUtility.Constants;
using SOCUtility.ConvErrorSections;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCConverterInterfaces;
using UnityDataModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using HwIoModulesConverter;
using HwIoModulesConverter.TopologicalAddressHandling;using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using SOCUtility.Statistics;
using UnityDataModelInterfaces.Constants;
using SOCInterfaces;
using SOCUtility.ContextConversion;

namespace SOCConverterCore
{
    /// <summary>
    /// SystemOnChip Converter Engine managers
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        #region Private Helpers

        /// <summary>
        /// Adds the new variables and adapt il program in FB source.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddNewVariablesAndAdaptIlProgramInFbSource()
        {
            // Only the unsupported EF list drives this adaptation. Unsupported EFB and DFB blocks
            // are not rewritten here.
            List<string> unsupportedEFBlocks = dummyDfbHandler.UnsupportedEfBlocksInSource;

            // An empty list means no IL code needs CAL and no pointer variables are added, so the
            // target is left untouched.
            if (unsupportedEFBlocks.Count == 0)
            {
                return;
            }

            // The null-conditional makes an absent target document yield null, which ends the
            // method the same way as a document with no FBSource elements.
            XmlNodeList instances = XmlM580AppDocument?.SelectNodes("//FBSource");

            if (instances == null || instances.Count == 0)
            {
                return;
            }

            // Every FBSource node is paired with every unsupported EF block. For example, two
            // FBSource nodes and three blocks give six passes, each doing the IL rewrite first and
            // then the optional variable insertion.
            foreach (XmlNode fbInstance in instances)
            {
                foreach (string efBlock in unsupportedEFBlocks)
                {
                    // CAL should replace the instance call as M580 does not supports EF block.
                    AdaptIlProgramOfFbSource(fbInstance, efBlock);


                    // The variable is added only when the block name occurs somewhere in the
                    // FBSource program content. The IL rewrite above runs whether or not this test
                    // succeeds.
                    if (IsBlockPresentInDfb(fbInstance, efBlock))
                    {
                        // If the current efBlock is present in the instance, the pointerDefinition variables are added.
                        string xmlString = string.Format("<variables name=\"{0}\" typeName=\"{1}\" />", efBlock, efBlock);

                        // The fragment is parsed in its own throw-away document. It must be
                        // imported into the target before appending, because XmlNode.AppendChild
                        // throws ArgumentException for a node owned by a different document.
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(xmlString);
                        // Only a direct child privateLocalVariables of this FBSource is
                        // considered. A section nested deeper is not found here.
                        XmlNode localVariables = fbInstance.SelectSingleNode("./privateLocalVariables");

                        XmlElement newVariableNode = xmlDocument.DocumentElement;
                        // ImportNode with deep=true creates a new node owned by the target
                        // document, carrying the name and typeName attributes of the fragment.
                        XmlNode newVariable = XmlM580AppDocument.ImportNode(newVariableNode, true);
                        if (newVariable != null)
                        {
                            // Some projects may not have the localVariable section defined inside the DFB instance hence appending newVariable to appropriate node.
                            if (localVariables != null)
                            {
                                // The new declaration goes at the end of the existing section.
                                // Each (FBSource, block) pair is visited once per call, so one
                                // call adds at most one declaration per pair.
                                localVariables.AppendChild(newVariable);
                            }
                            else
                            {
                                // Add privateLocalVariables section inside DFB instance.
                                XmlDocument privateLocalVariablesDoc = new XmlDocument();
                                // The empty section is parsed and imported in the same way as the
                                // variable, so that it belongs to the target document.
                                privateLocalVariablesDoc.LoadXml("<privateLocalVariables></privateLocalVariables>");

                                XmlElement localVariableNode = privateLocalVariablesDoc.DocumentElement;

                                XmlNode localVariable = XmlM580AppDocument.ImportNode(localVariableNode, true);

                                // The new section is appended as the last child of the FBSource
                                // node, after its program and any other existing children.
                                fbInstance.AppendChild(localVariable);

                                // The variable is added to the freshly attached section. Later
                                // blocks in the same FBSource then find this section through the
                                // lookup above and append to it.
                                localVariable.AppendChild(newVariable);
                            }   
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Replaces the inner block called by 'CAL' in IL code.
        /// </summary>
        /// <param name="dfbNode"></param>
        /// <param name="efBlock"></param>
        [ExcludeFromCodeCoverage]
        private void AdaptIlProgramOfFbSource(XmlNode dfbNode, string efBlock)
        {
            // Retrieving the IL Program Node
            XmlNode ilPrgNode = dfbNode.SelectSingleNode("./FBProgram/ILSource");

            // Only an ILSource under FBProgram is rewritten; other FBProgram children are left as
            // they are. When IL is present, the block name is placed unescaped into a regex
            // matching it as a whole word followed by optional whitespace and an opening
            // parenthesis. "CAL $1" then prefixes every match, so "BLK1 (IN:=x)" becomes "CAL BLK1
            // (IN:=x)". The plain Contains test only avoids the regex and the InnerXml
            // reassignment when the name is absent.
            if (ilPrgNode == null)
            {
                return;
            }
            // Replacing the instance call as CAL in IL Code
            string regExPattern = string.Format("(\\b{0}\\s*\\()", efBlock);

            // Checking if the dummy block name is present inside the IL code
            if (ilPrgNode.InnerXml.Contains(efBlock))
            {
                // Since the Ef block is not supported in M580, CAL should replace the instance call
                ilPrgNode.InnerXml = Regex.Replace(ilPrgNode.InnerXml, regExPattern, "CAL $1");
            }
        }

        /// <summary>
        /// Determines whether the block is used in the program of the DFB.
        /// </summary>
        /// <param name="dfbNode">The DFB node.</param>
        /// <param name="efBlock">The block name.</param>
        [ExcludeFromCodeCoverage]
        private bool IsBlockPresentInDfb(XmlNode dfbNode, string efBlock)
        {
            // OuterXml of each FBProgram child includes element names and attribute text as well
            // as program text, so a name found in markup also counts. The search stops at the
            // first child containing it.
            foreach (XmlNode programNode in dfbNode.SelectNodes("./FBProgram/*"))
            {
                if (programNode.OuterXml.Contains(efBlock))
                {
                    return true;
                }
            }

            // A DFB without an FBProgram element, or with an empty one, also reaches this result.
            return false;
        }

        /// <summary>
        /// Adds the dumy DFBS to target application.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddDumyDfbsToTargetApplication()
        {
            // Adding EFB Dummy blocks
            List<XmlNode> dummyDfbBlockList = dummyDfbHandler.BlockTypeToDummyDfbMap[EnumConstants.BlockType.EFB];

            // The three categories are added in the order EFB, EF, DFB. Because AddBlocks inserts
            // each node directly before the same dataBlock, they keep this order ahead of it.
            AddBlocks(dummyDfbBlockList);

            // Adding EF dummy blocks
            dummyDfbBlockList = dummyDfbHandler.BlockTypeToDummyDfbMap[EnumConstants.BlockType.EF];

            AddBlocks(dummyDfbBlockList);

            // Adding DFB dummy blocks
            dummyDfbBlockList = dummyDfbHandler.BlockTypeToDummyDfbMap[EnumConstants.BlockType.DFB];

            AddBlocks(dummyDfbBlockList);
        }

        /// <summary>
        /// Adds the blocks.
        /// </summary>
        /// <param name="dummyDfbBlockList">The dummy dfb block list.</param>
        private void AddBlocks(List<XmlNode> dummyDfbBlockList)
        {
            // Each dummy declaration is deep-imported into the target. The data block and root
            // lookups are repeated for every node, so earlier insertions are visible to later
            // ones.
            foreach (XmlNode opFile in dummyDfbBlockList)
            {
                XmlNode dfbBlock = XmlM580AppDocument.ImportNode(opFile, true);
                // //dataBlock returns the first data block in document order. It must be a direct
                // child of ZEFExchangeFile, because InsertBefore throws ArgumentException when the
                // reference node is not a child of the node it is called on.
                XmlNode dataBlockRef = XmlM580AppDocument.SelectSingleNode("//dataBlock");
                XmlNode zefExchangeFileNode = XmlM580AppDocument.SelectSingleNode("//ZEFExchangeFile");

                // Without the root element, the method logs and returns, and every remaining dummy
                // declaration in the list is skipped as well.
                if (zefExchangeFileNode == null)
                {
                    LogManager.WriteMessage("ZefExchageFile Node Reference Not found.");
                    return;
                }

                if (dataBlockRef != null)
                {
                    // Inserting before the same reference keeps list order. For example, nodes A
                    // then B give A, B, dataBlock.
                    zefExchangeFileNode.InsertBefore(dfbBlock, dataBlockRef);
                }
                else
                {
                    LogManager.WriteMessage("DataBlock Node Reference Not found.");
                    // With no data block, the declaration goes to the end of the root element, and
                    // the message is logged once for every node added this way.
                    zefExchangeFileNode.AppendChild(dfbBlock);
                }
            }
        }

        /// <summary>
        /// Removes this USF blocks list
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void RemoveReferencesOfUnSupportedBlocksFromTargetAppln()
        {
            // Each unsupported category maps to its own source element and type-name attribute.
            // The three lists are handled independently, so a name present in several lists is
            // looked up under each element kind.
            List<string> listUSFs = dummyDfbHandler.UnsupportedEfbBlocksInSource;
            RemoveBlocks(listUSFs, "EFBSource", "nameOfEFBType");

            listUSFs = dummyDfbHandler.UnsupportedEfBlocksInSource;
            RemoveBlocks(listUSFs, "EFSource", "nameOfEFType");

            listUSFs = dummyDfbHandler.UnsupportedDfbBlocksInSource;
            RemoveBlocks(listUSFs, "FBSource", "nameOfFBType");
        }

        /// <summary>
        /// Removes the blocks.
        /// </summary>
        /// <param name="blocksList">The blocks list.</param>
        /// <param name="source">The source.</param>
        /// <param name="attribute">The attribute.</param>
        private void RemoveBlocks(List<string> blocksList, string source, string attribute)
        {
            // Only the first element matching each name is removed, because the lookup uses
            // SelectSingleNode. A duplicate declaration of the same type would remain.
            foreach (string blockName in blocksList)
            {
                // Builds the path by concatenation. For example, source "EFSource", attribute
                // "nameOfEFType" and name "BLK" give //EFSource[@nameOfEFType="BLK"], a match
                // anywhere in the document.
                string usfXpath = "//" + source + "[@" + attribute + "=\"" + blockName + "\"]";
                XmlNode node = XmlM580AppDocument.SelectSingleNode(usfXpath);

                if (node != null)
                {
                    XmlNode zefNode = XmlM580AppDocument.SelectSingleNode("//ZEFExchangeFile");

                    // RemoveChild requires the found element to be a direct child of
                    // ZEFExchangeFile. A match nested elsewhere makes it throw ArgumentException,
                    // which is not caught here.
                    if(zefNode != null)
                        zefNode.RemoveChild(node);
                    else
                        LogManager.WriteExceptionLog("Failed to find reference to zefExchangeFile");
                }
            }
        }

        /// <summary>
        /// Adds the Modbus base offset system words to the data block.
        /// </summary>
        private void UpdateDataBlockWithSystemBitDataForModbus()
        {
            // The catch block rethrows the original exception unchanged, so failures propagate to
            // the caller with their stack trace.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // The XmlNodeList indexer returns null when the document has no dataBlock element,
                // which the check below relies on instead of an exception.
                XmlNode dataBlock = XmlM580AppDocument.GetElementsByTagName("dataBlock")[0];

                // Four INT variables, bound to %SW138 through %SW141, each get an initial value of
                // 1 and a descriptive comment. The whitespace around some fragments is allowed by
                // LoadXml.
                List<string> systemBitInitialValue = new List<string>{
                            "<variables name=\"sw138\" typeName=\"INT\" topologicalAddress=\"%SW138\"> <comment>Modbus Discrete Inputs base offset</comment> <variableInit value=\"1\"></variableInit> </variables>\n",
                            " <variables name=\"sw139\" typeName=\"INT\" topologicalAddress=\"%SW139\"> <comment>Modbus Discrete Outputs(coils) base offset</comment> <variableInit value=\"1\"></variableInit> </variables>\n ",
                            "<variables name=\"sw140\" typeName=\"INT\" topologicalAddress=\"%SW140\"> <comment>Modbus Input Registers base offset</comment> <variableInit value=\"1\"></variableInit> </variables>\n",
                            "<variables name=\"sw141\" typeName=\"INT\" topologicalAddress=\"%SW141\"> <comment>Modbus Holding Registers base offset</comment> <variableInit value=\"1\"></variableInit> </variables>\n"};
                if (dataBlock != null)
                {
                    foreach (string element in systemBitInitialValue)
                    {
                        // The same scratch document is reloaded for every fragment, so each
                        // LoadXml replaces the previous content before the import.
                        xmlDoc.LoadXml(element);
                        if (xmlDoc.DocumentElement != null)
                        {
                            XmlNode variableNode = XmlM580AppDocument.ImportNode(xmlDoc.DocumentElement, true);

                            // The declarations are appended at the end of the data block. Nothing
                            // checks for existing sw138 to sw141 declarations, so a second call
                            // appends them again.
                            dataBlock.AppendChild(variableNode);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// Copies the variable section in FBS from legacy project to M580.
        /// </summary>
        private void UpdateDFBSectionWithVariableInformation()
        {
            // Seeking project's dfb variable usage information
            Dictionary<string, List<string>> dfbDictionary = _unityModel.GetVariableInstancesData().DfbDictionary;
            
            //Getting all the FBSource(dfb instance) nodes in legacy project to M580
            XmlNodeList dfbList = XmlM580AppDocument.SelectNodes("//FBSource");

            // dfbDictionary comes from the model and maps an FB type name to a list of names.
            // These names are later matched both against FBSource content and against variables in
            // the data block.
            if (dfbList != null)
            {
                // Every FBSource node in the target is passed along, including ones whose type has
                // no entry in the dictionary, which the callee skips.
                UpdateDFBSectionWithPrivateVariableInformation(dfbDictionary, dfbList);
            }
        }

        /// <summary>
        /// Updates the DFB section with private variable information.
        /// </summary>
        /// <param name="dfbDictionary">The DFB dictionary.</param>
        /// <param name="dfbList">The FBSource nodes.</param>
        private void UpdateDFBSectionWithPrivateVariableInformation(Dictionary<string, List<string>> dfbDictionary, XmlNodeList dfbList)
        {
            try
            {
                foreach (XmlNode dfbNode in dfbList)
                {
                    // Nodes without attributes, or without nameOfFBType, are passed over silently.
                    if (dfbNode?.Attributes != null)
                    {
                        // If the nameOfFBType attribute is present in the FBSource node
                        if (dfbNode?.Attributes["nameOfFBType"] != null)
                        {
                            // Retrieve the dfb nameOfFBType attribute value
                            string dfbNameOfFbType = dfbNode?.Attributes["nameOfFBType"]?.Value;

                            // Retrieve the dfb block name based on the nameOfFBType attribute value.
                            List<string> value = dfbDictionary.ContainsKey(dfbNameOfFbType) ? dfbDictionary[dfbNameOfFbType] : null;

                            // A type name missing from the dictionary gives null and the node is
                            // skipped. An entry with an empty list reaches the callee but changes
                            // nothing.
                            if (value != null)
                            {
                                // Updates in place the FBSource node taken from the target
                                // document.
                                UpdateDFBSectionInformation(dfbNode, value);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Updates the private variable DFB section Information.
        /// </summary>
        /// <param name="dfbNode">The DFB node.</param>
        /// <param name="value">The value.</param>
        private void UpdateDFBSectionInformation(XmlNode dfbNode, List<string> value)
        {
            try
            {
                // Each name is tested with a substring search over the whole FBSource InnerXml.
                // For example, a name "V1" is also found when only "V10" appears there.
                foreach (var element in value)
                {
                    // Checking whether the variable information exists in the dfb declaration
                    if (dfbNode.InnerXml.Contains(element))
                    {
                        // Copying all the variable information for the DFB to M580
                        UpdateVariableSectionForDFB(dfbNode, element);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Updates the DFB variable section information.
        /// </summary>
        /// <param name="dfbNode">The m580 DFB node in to which the variables should be copied.</param>
        /// <param name="element">The DFB declaration node name.</param>
        [ExcludeFromCodeCoverage]
        private void UpdateVariableSectionForDFB(XmlNode dfbNode, string element)
        {
            // The catch block rethrows the exception unchanged.
            try
            {
                // Getting the variable declarations for the DFB that are present in dataBlock section
                XmlNode variable = XmlM580AppDocument.SelectSingleNode("//dataBlock")?.SelectSingleNode($"./variables[@name=\"{element}\"]");

                // Clone is a deep copy within the same document, so the data-block declaration
                // stays where it is and the copy needs no import. With no matching variable, the
                // clone is null.
                XmlNode clonedVariableDclNode = variable?.Clone();

                // If the DFB already has privateLocalVariables section, then the variable is appended to that section
                XmlNode privateLocalVarNode = dfbNode.SelectSingleNode(".//privateLocalVariables");

                // Unlike the "./" lookups elsewhere, ".//" finds a privateLocalVariables element
                // at any depth under the FBSource node.
                if (privateLocalVarNode != null)
                {
                    privateLocalVarNode.AppendChild(clonedVariableDclNode);
                }
                else
                {
                    // Need to add the privateLocalVariables as variable declarations for the DFB is in the m580 data block
                    XmlNode privateLocalVariables = dfbNode.OwnerDocument?
                        .CreateElement("element",
                            "privateLocalVariables", String.Empty);

                    // The new element comes from the FBSource's own document via the prefix, local
                    // name and namespace overload of CreateElement. It is null only when the node
                    // has no owner document.
                    if (privateLocalVariables != null)
                    {
                        // Here the original declaration is imported rather than cloned. ImportNode
                        // within the same document still makes a new deep copy, so the data block
                        // keeps its declaration.
                        privateLocalVariables
                            .AppendChild(privateLocalVariables.OwnerDocument?
                                .ImportNode(variable, true));
                        
                        // The section is attached last, after its child has been added, and
                        // becomes the final child of the FBSource node.
                        dfbNode.AppendChild(privateLocalVariables);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        ///  Adds the conv error variable in read me first.
        /// </summary>
        /// <param name="sourceApplication">Context to take information from</param>
        /// <param name="unityModel">The unity model.</param>
        /// <param name="initialValueCount">The initial value count.</param>
        private void AddConvErrorBlockForIntialValueAndSystemBitAndGeneric(XmlDocument sourceApplication, UnityModel unityModel, 
            int initialValueCount)
        {
            try
            {
                string conErr = string.Empty;

                // Example: with initialValueCount 2 and neither model flag set, the text starts
                // with the initial-value message. The check below then appends "\n", and the next
                // message adds its own "\n", leaving one blank line between them.
                if (initialValueCount > 0)
                {
                    conErr = "\n{ convError('Please check the initial values, after conversion'); }";
                }

                // Each conditional message first adds a newline when text already exists. This
                // keeps a blank line between messages without a leading blank line.
                if (unityModel.SystemBitWordHasBeenProvided)
                {
                    if (!String.IsNullOrEmpty(conErr))
                    {
                        conErr += "\n";
                    }
                    
                    conErr += "\n{ convError('System Bit / Word meaning has changed.Please make required adaptation and changes'); }";
                }

                if (unityModel.SfcTransitionSourcePresent)
                {
                    if (!String.IsNullOrEmpty(conErr))
                    {
                        conErr += "\n";
                    }
                    
                    conErr += "\n{ convError('SFC Transition sections are not considered for conversion. Please make required changes and adaptation accordingly'); }";
                }

                if (!string.IsNullOrEmpty(conErr))
                {
                    conErr += "\n";
                }
                // From here on, several messages are appended unconditionally, so the text is
                // never empty when the section is created below.
                conErr += "\n{ convError('For projects with more than one task, you can assign separate instances of PUSH and PULL DFBs. For example, create a new instance for each task by prefixing the task name with the DFB name (e.g. MAST_Pull_DINT or FAST_Push_REAL)'); }";

                conErr += "\n{ convError('We suggest that you check the converted I/O configuration parameters against those of the corresponding legacy modules.'); }";
                conErr += "\n{ convError('There are unsupported variables within derived data types (DDTs). Review the application and make any necessary changes.'); }";

                // The family is read from the _unityModel field, not from the unityModel
                // parameter. Equals is an ordinal, case-sensitive comparison, and a null family
                // name would throw NullReferenceException, which is rethrown.
                string familyName = _unityModel.GetProjectFamily();
                if (familyName.Equals("Quantum") || familyName.Equals("M580"))
                {
                    conErr += "\n{ convError('UMAC currently does not interrogate LL984 sections/ logic of a legacy project during conversion.  UMAC features for odd addressed 32-bit data types and topological addressing (but not limited to these) are not modified in the LL984 sections/ logic during conversion.  If the legacy project uses these within its LL984 section/ logic, user interaction will be required.'); }";
                    conErr += "\n{ convError('For discrete I/O modules configured for register and using topological addressing currently are not translated. User must review the application and make necessary changes.'); }";
                    conErr += "\n{ convError('If the converted project has ERIO drops, a Replace Processor operation must be performed to properly configure the device list in the M580’s Communication DTM.  If this is not done, some ERIO drops may not be operational.  If the replacement M580 CPU part number is not what is in the system, a second Replace Processor operation will be necessary.'); }";
                }

                // The Program Unit message needs a source document. ".//programUnit" looks for
                // programUnit elements anywhere in it.
                if (familyName.Equals("M580") && sourceApplication != null)
                {
                    // When SelectNodes returns null, the lifted comparison is false, so no message
                    // is added.
                    if (sourceApplication.SelectNodes(".//programUnit")?.Count > 0)
                    {
                        conErr += "\n{ convError('UMAC currently does not interrogate Program Unit sections/ logic during conversion.  If input project uses these Program Unit sections/ logic, user interaction will be required.'); }";
                    }
                }

                // These three checks compare the single selectedProjectType field with different
                // values, so at most one of them adds text.
                if(selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity)
                {
                    conErr += "\n{ convError('If the project analyze generates I/O module errors “At least one module configuration needs State RAM address. Configure CPU with Mixed topological and State RAM.” perform an export and import of the project.'); }";
                }                

                if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity)
                {
                    conErr += "\n{ convError('Premium modules with variables of type IO DDT is not available in its X80 replacement. The variable will need to be manually added to the X80 channel using an X80 IO DDT type (example: _STD use _BMX)'); }";
                }

                if (selectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
                {
                    conErr += "\n{ convError('The M340’s Memory Management selection needs manually changed to Mixed Topological and State Ram'); }";
                    conErr += "\n{ convError('If the Quantum project used IO DDT variable assignments, UMAC did not automatically make these assignments due to IO DDT structure differences. Manual editing will be required to assign the variables to the channels, to link the IO DDT variable to the topological address etc.'); }";
                }
               
                // This closing message is unconditional, so it always ends the text regardless of
                // project type or family.
                conErr += "\n{ convError('Legacy IO modules that use IO DDT variables and are being replaced by two X80 modules will require the second module channel variable %CH topological address to be manually edited with the replacement module channel %CH topological address.'); }";
                
                if (!string.IsNullOrEmpty(conErr))
                {
                    new ConvErrorSectionGenrator().CreateUnsupportedErrorSection("ReadMe_First", new List<string>() { conErr }, sourceApplication);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This method will update the animation table and operator screen section from premium according to m580 naming convention and
        /// increase the data length for premium to be m580 compitable , generate dictionary info for animation table and operator screen section.
        /// </summary>
        /// <param name="topologicalAddrHandler"></param>
        private void HandleAnimationTableAndOperatorScreen(TopologicalAddrHandler topologicalAddrHandler)
        {
            // Animation tables are handled completely before operator screens. After both, the
            // model's collected variables are inserted into the same data block.
            try
            {
                AnimationTableConverter animationTableConverter = new AnimationTableConverter(topologicalAddrHandler);
                // Both converters and the final insertion share this first data block, which is
                // null when the target has none.
                XmlNode dataBlock = XmlM580AppDocument.GetElementsByTagName("dataBlock")[0];
                XmlNodeList animationTableNodeList = XmlM580AppDocument.GetElementsByTagName("animationTable");
                animationTableConverter.PopulateAnimationTableElements(_unityModel, dataBlock, animationTableNodeList);
                // Deletion and addition run only when the converter found something to change, and
                // deletions are applied before the new variables are added.
                if (animationTableConverter.AddressTobeAdded.Count > 0 || animationTableConverter.AddressTobeDeleted.Count > 0)
                {
                    AdaptAnimationTableForM580(animationTableConverter.AddressTobeDeleted);
                    AddNewGeneratedAddressTokens(animationTableConverter.AddressTobeAdded, dataBlock);
                }
                    // Operator screens follow the same populate, delete and add sequence with a
                    // converter of their own.
                    OperatorScreenConverter operatorScreenConverter = new OperatorScreenConverter(topologicalAddrHandler);
                XmlNodeList screenList = XmlM580AppDocument.GetElementsByTagName("screen");
                operatorScreenConverter.PopulateOperatorScreenElements(_unityModel, dataBlock, screenList);

                if (operatorScreenConverter.AddressTobeAdded.Count > 0 || operatorScreenConverter.AddressTobeDeleted.Count > 0)
                {
                    AdaptOperatorScreenForM580(operatorScreenConverter.AddressTobeDeleted);
                    AddNewGeneratedAddressTokens(operatorScreenConverter.AddressTobeAdded, dataBlock);
                }

                // The result must be a List<string>. The "as" cast yields null for any other type,
                // and iterating it in the callee then throws.
                List<string> variablesXmlString =
                    _unityModel
                        .GetVariableInstancesData()
                        .BuildXmlStringsForAnimationTableOperatorScreensVariables() as List<string>;

                // The variables go into the shared data block, each one placed ahead of any
                // LoopIndex declaration.
                UpdateDataBlockVariablesForAnimationTableOperatorScreen(variablesXmlString, false, dataBlock);
            }
            catch (Exception e)
            {
                // The error is logged with the class and method names and then rethrown with its
                // stack trace intact.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "HandleAnimationTableAndOperatorScreen", e);
                throw;
            }
        }

        /// <summary>
        /// Adapts the operator screen for m580.
        /// </summary>
        /// <param name="addressTobeDeleted">The address tobe deleted.</param>
        private void AdaptOperatorScreenForM580(Dictionary<string, List<string>> addressTobeDeleted)
        {
            try
            {
                // GetElementsByTagName returns every screen element in the target, at any depth.
                XmlNodeList screenNodeList = XmlM580AppDocument.GetElementsByTagName("screen");
                if (addressTobeDeleted.Count > 0 && screenNodeList != null)
                {
                    foreach (XmlNode screenNode in screenNodeList)
                    {
                        // Only object elements that are direct children of a screen are examined,
                        // and only their direct varAnim and varPilot children.
                        XmlNodeList objectNodeList = screenNode.SelectNodes("object");
                        if (objectNodeList != null)
                        {
                            foreach (XmlNode objNode in objectNodeList)
                            {
                                XmlNodeList varAnimNodeList = objNode.SelectNodes("varAnim");
                                XmlNodeList varPilotNodeList = objNode.SelectNodes("varPilot");
                                if (varAnimNodeList != null)
                                {
                                    foreach (XmlNode varAnimNode in varAnimNodeList)
                                    {
                                        // Nodes without a name attribute can never match, so they
                                        // are skipped before the dictionary scan.
                                        if (varAnimNode?.Attributes != null && varAnimNode.Attributes["name"] != null)
                                        {
                                            // Each key of the dictionary is compared with the
                                            // node's name by ordinal equality. Keys are unique, so
                                            // a node is removed at most once; the list values are
                                            // not used here.
                                            foreach (var item in addressTobeDeleted)
                                            {
                                                if (item.Key.Equals(varAnimNode.Attributes["name"]?.Value) && varAnimNode != null)
                                                {
                                                    // The node is detached from its object, which leaves
                                                    // the object and its other children in place.
                                                    objNode.RemoveChild(varAnimNode);
                                                }                                                
                                            }                                            
                                        }
                                    }
                                }
                                if (varPilotNodeList != null)
                                {
                                    foreach (XmlNode varPilotNode in varPilotNodeList)
                                    {
                                        if (varPilotNode?.Attributes != null && varPilotNode.Attributes["name"] != null)
                                        {
                                            foreach (var item in addressTobeDeleted)
                                            {
                                                // varPilot nodes are matched and removed with the
                                                // same rule as varAnim nodes.
                                                if (item.Key.Equals(varPilotNode?.Attributes["name"]?.Value) && varPilotNode != null)
                                                {
                                                    objNode.RemoveChild(varPilotNode);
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
            catch (Exception e)
            {
                // The error is logged and rethrown.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateDataBlockVariablesForInitialValue", e);
                throw;
            }
        }

        /// <summary>
        /// Adds the new generated address tokens.
        /// </summary>
        /// <param name="addressTobeAdded">The address tobe added.</param>
        /// <param name="dataBlock">The data block.</param>
        private void AddNewGeneratedAddressTokens(Dictionary<string, List<string>> addressTobeAdded, XmlNode dataBlock)
        {
            try
            {
                // Each entry describes one generated address. Its value list must hold at least
                // three items, or indexing throws ArgumentOutOfRangeException, which is logged and
                // rethrown.
                if (addressTobeAdded.Count > 0)
                {
                    foreach (var item in addressTobeAdded)
                    {
                        string additionalTopoAddress = string.Empty;
                        // When the helper accepts the key, the key is wrapped in brackets (key K
                        // gives "[K]"). Otherwise an empty string is passed.
                        if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddr(item.Key, _unityModel))
                        {
                            additionalTopoAddress = "[" + item.Key + "]";
                        }
                        // Item 0 is passed first, item 1 is passed for two consecutive parameters,
                        // an empty string follows, and item 2 comes after it.
                        List<string> genericTypeAndArrayValues = item.Value;
                        // The model call receives the data block together with the values, and
                        // runs once for every entry in the dictionary.
                        _unityModel.GetVariableInstancesData().UpdateNewAnimationTableOperatorScreenVariables(item.Key,
                            genericTypeAndArrayValues[0], genericTypeAndArrayValues[1], genericTypeAndArrayValues[1], "",
                            genericTypeAndArrayValues[2], additionalTopoAddress, dataBlock);
                    }
                }

            }
            catch (Exception e)
            {
                // The error is logged and rethrown.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "AddNewGeneratedAddressTokensForAnimationTable", e);
                throw;
            }
        }

        /// <summary>
        /// Adapts the animation table for m580.
        /// </summary>
        /// <param name="addressTobeDeleted">Generic addresses that needed to be deleted from the m580 animation table section.</param>
        private void AdaptAnimationTableForM580(Dictionary<string, List<string>> addressTobeDeleted)
        {
            try
            {
                // All animationTable elements in the target are scanned, at any depth.
                XmlNodeList animationtableNodeList = XmlM580AppDocument.GetElementsByTagName("animationTable");
                if (addressTobeDeleted.Count > 0 && animationtableNodeList != null)
                {
                    foreach (XmlNode animationTableNode in animationtableNodeList)
                    {
                        // Only elementDescription nodes that are direct children of a table are
                        // matched against the dictionary keys.
                        XmlNodeList elementDescriptionNodeList = animationTableNode.SelectNodes("elementDescription");
                        if (elementDescriptionNodeList != null)
                        {
                            foreach (XmlNode elementDescriptionNode in elementDescriptionNodeList)
                            {
                                if (elementDescriptionNode?.Attributes != null && elementDescriptionNode.Attributes["name"] != null)
                                {
                                    foreach (var item in addressTobeDeleted)
                                    {
                                        // Matching uses ordinal equality on the name attribute.
                                        // Unique keys mean at most one removal per node.
                                        if (item.Key.Equals(elementDescriptionNode?.Attributes["name"]?.Value) && elementDescriptionNode.ParentNode != null && elementDescriptionNode != null)
                                        {
                                            // The node is removed through its parent, which here
                                            // is the animationTable being scanned.
                                            elementDescriptionNode.ParentNode.RemoveChild(elementDescriptionNode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateDataBlockVariablesForInitialValue", e);
                throw;
            }
        }

        /// <summary>
        /// Appends the initial variable informations from unity mode to data block.
        /// </summary>
        /// <param name="variablesXmlString">The variables XML string.</param>
        /// <param name="bClearExistingVariables">if set to <c>true</c> [b clear existing variables].</param>
        [ExcludeFromCodeCoverage]
        private void UpdateDataBlockVariablesForInitialValue(List<string> variablesXmlString, bool bClearExistingVariables)
        {
            // Unlike the neighbouring helpers, the catch block here logs and does not rethrow. A
            // malformed fragment stops the loop at that entry, and the entries already appended
            // stay in the data block.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Only the first data block is used. When there is none, the method does nothing.
                XmlNode dataBlock = XmlM580AppDocument.GetElementsByTagName("dataBlock")[0];
                if (dataBlock != null)
                {
                    foreach (string element in variablesXmlString)
                    {
                        // LoadXml throws XmlException on a malformed string, which lands in the
                        // catch block below.
                        xmlDoc.LoadXml(element);
                        if (xmlDoc.DocumentElement != null)
                        {
                            XmlNode variableNode = XmlM580AppDocument.ImportNode(xmlDoc.DocumentElement, true);

                            // Declarations are appended at the end of the data block in list
                            // order.
                            dataBlock.AppendChild(variableNode);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateDataBlockVariablesForInitialValue", e);
            }
        }

        /// <summary>
        /// Imports each XML fragment as a declaration into the data block passed in by the caller.
        /// Unlike the initial-value variant, it does no data-block lookup of its own and rethrows
        /// after logging.
        /// </summary>
        private void UpdateDataBlockVariablesForAnimationTableOperatorScreen(List<string> variablesXmlString
                                                        , bool bClearExistingVariables, XmlNode dataBlock)
        {
            try
            {
                // One scratch document is reused, with each LoadXml replacing its content before
                // the import.
                XmlDocument xmlDoc = new XmlDocument();
                XmlNode dataBlockNode = dataBlock;

                if (dataBlockNode != null)
                {
                    foreach (string element in variablesXmlString)
                    {
                        xmlDoc.LoadXml(element);
                        if (xmlDoc.DocumentElement != null)
                        {
                            // Every imported variable is inserted before the first LoopIndex
                            // declaration. The lookup uses "./", so only direct children of the
                            // data block are searched, and its result is used as the reference
                            // node. If there is no LoopIndex there, InsertBefore receives null and
                            // appends at the end.
                            XmlNode nextNodeElement = dataBlockNode.SelectSingleNode("./variables[@name=\"LoopIndex\"]");
                            XmlNode variableNode = XmlM580AppDocument.ImportNode(xmlDoc.DocumentElement, true);

                            // Because the LoopIndex lookup repeats for every fragment, insertion
                            // order is kept. For example, fragments A then B give A, B, LoopIndex.
                            // With no LoopIndex they are simply appended in order.
                            dataBlockNode.InsertBefore(variableNode, nextNodeElement);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "UpdateDataBlockVariablesForInitialValue", e);
                throw;
            }
        }

        /// <summary>
        /// Convert the dfb instance, transformed the references from GF(Genral Function block)
        /// to specific DFB(general Function block) components.
        /// </summary>
        /// <param name="dfbdataInstances">The dfbdata instances.</param>
        /// <param name="topologicalAddrHandler"></param>
        private void ConvertProgramsToM580Compatible(List<DfbData> dfbdataInstances, TopologicalAddrHandler topologicalAddrHandler)
        {
            // The start event is sent for every license type.
            UpdateProgressEvent(currentPerc, "ConversionHeader", "ConversionHeaderStarted");

            // Program conversion runs only for Standard and Premium licenses. Other licenses still
            // get both progress events.
            if (_SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.Standard ||
                _SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.Premium)
            {
                // The progress range of the conversion follows the one of the copy operation
                ProgressUpdateHandler.CustomizeRange(_maxtimeForCopyOperation, timeForConversion);
                // The program converter receives the model together with the DFB data, the
                // unsupported EF block names and the topological address handler, bundled into one
                // dependency object.
                _SOCConverterMgr.GetProgramConverter()
                    .Convert(_unityModel, 
                                new AnalyzeConvertDependencyData(dfbdataInstances, dummyDfbHandler.UnsupportedEfBlocksInSource,topologicalAddrHandler));
                // currentPerc advances only when conversion ran. For other licenses the done event
                // reports the percentage reached before this method.
                currentPerc = timeForConversion;
            }

            // The done event follows the start event for every license type, whether or not
            // conversion ran.
            UpdateProgressEvent(currentPerc, "ConversionHeader", "ConversionHeaderDone");
        }

        /// <summary>
        /// Copys all the sections.
        /// </summary>
        private void CopyAllTheSectionsFromInputToOutput()
        {
            // Variables and animation tables are copied first, each announced by its own progress
            // event.
            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonVariables");
            copyVariables(XmlSelectedAppDocument,XmlM580AppDocument);

            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonAnimationTable");
            copyAnimationTables(XmlSelectedAppDocument, XmlM580AppDocument);

            
            // These four copies run without a progress event of their own.
            copyUserDirectory(XmlSelectedAppDocument, XmlM580AppDocument);
            copyHyperLink(XmlSelectedAppDocument, XmlM580AppDocument);
            copyLL984Program(XmlSelectedAppDocument, XmlM580AppDocument);
            copyIOScreen(XmlSelectedAppDocument, XmlM580AppDocument);

            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonPrpgramConf");
            // Programs, logic configuration and rack configuration follow, each with its own
            // event.
            copyPrograms(XmlSelectedAppDocument, XmlM580AppDocument);

            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonLogicConf");
            CopyLogicConf(XmlSelectedAppDocument, XmlM580AppDocument);

            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonRackConf");
            copyRackConf(XmlSelectedAppDocument, XmlM580AppDocument);

            // This is the only percentage update in this method. It comes after rack configuration
            // and before sources are copied.
            UpdateProgressPercentage(timeForCopyCommon);
            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonStepDone");

            UpdateProgressEvent(currentPerc, "CopyCommonStep", "CopyCommonSource");
            // Sources are copied after the common step has been reported as done.
            copySources(XmlSelectedAppDocument, XmlM580AppDocument);

            // Settings are copied only when the CopySettingsSettings flag is set.
            if(CopySettingsSettings)
            {
                copySettings(XmlSelectedAppDocument, XmlM580AppDocument);
            }

            // I/O modules are copied, and linking code generated, only when the input project is
            // an M340.
            if (_isM340AsInput)
            {
                CopyIoModules(XmlSelectedAppDocument, XmlM580AppDocument);
            }

            // The state-RAM warning is checked after all copies, using sizing information held by
            // the shared utility manager.
            if (SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ExceedLimit)
            {
                UpdateProgressEvent(currentPerc, "ATTENTION4", "StateRamExceed");
            }
        }

        private void CopyIoModules(XmlDocument xmlSelectedAppDocument, XmlDocument xmlM580AppDocument)
        {
            // Racks come from the first drop of the first XBus bus in the model, so the model
            // needs at least one XBus bus with at least one drop.
            IList<IRack> racks =_unityModel.Plc.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBus][0].DropsInBus[0].RacksInDrop;
            // Makes sure the ART convError message is added at most once per call, even when
            // several ART modules are found.
            bool isArtModuleMaintained = false;
            foreach (var rack in racks)
            {
                // Source and target racks are paired by position. For example, position 0 gives
                // //rackATS[equipInfo/@position='0'] in both documents.
                int rackPosition = rack.Position;
                XmlNode sourceRackAtsNode = xmlSelectedAppDocument.SelectSingleNode(string.Format("//rackATS[equipInfo/@position='{0}']", rackPosition));
                XmlNode targetRackAtsNode = xmlM580AppDocument.SelectSingleNode(string.Format("//rackATS[equipInfo/@position='{0}']", rackPosition));
                                
                if (sourceRackAtsNode != null)
                {                    
                    // Only direct moduleATS children of the source rack are considered.
                    XmlNodeList moduleAtsNodeList = sourceRackAtsNode.SelectNodes("./moduleATS");                    
                    // The IOVision attribute is created in the source document because it is
                    // attached to a clone owned by that document. The later deep import carries
                    // the value "topologic" into the target.
                    XmlAttribute iovision = xmlSelectedAppDocument.CreateAttribute("IOVision");
                    iovision.Value = "topologic";
                    foreach (XmlNode moduleAtsNode in moduleAtsNodeList)
                    {
                        // A module with no family attribute, or any family other than Analog,
                        // Discrete or Counting, is not copied.
                        string family = moduleAtsNode.SelectSingleNode("./partItem/@family")?.Value;
                        string legacyPartNumber = moduleAtsNode.SelectSingleNode("./partItem/@partNumber")?.Value;

                        // Counting modules are converted as well
                        if (!string.IsNullOrEmpty(family) && (family == "Analog" || family == "Discrete" || family == "Counting"))
                        {
                            if(legacyPartNumber != null)
                            {
                                // Part numbers are tested with Contains, so any part number
                                // containing BMXART0414 or BMXART0814 triggers the message, but
                                // only for the first such module.
                                if((legacyPartNumber.Contains("BMXART0414") || legacyPartNumber.Contains("BMXART0814")) && !isArtModuleMaintained)
                                {
                                    isArtModuleMaintained = true;
                                    AddConvErrorForARTModules();
                                }
                            }
                            // The deep clone keeps the source document unchanged when the
                            // attribute is added.
                            XmlNode clonedModuleAtsNode = moduleAtsNode.CloneNode(true);                            

                            clonedModuleAtsNode.Attributes.Append(iovision);

                            XmlNode importedModuleAtsNode = xmlM580AppDocument.ImportNode(clonedModuleAtsNode, true);
                            // The copy goes to the end of the target rack with the same position,
                            // so the target is expected to contain such a rackATS.
                            targetRackAtsNode.AppendChild(importedModuleAtsNode);

                            // The linking code is generated from the original source module node,
                            // not from the copied one.
                            GeneratelinkingCodeFromM340StateRamToM580Topologic(moduleAtsNode);
                        }
                    }
                }
            }

            // After all racks are processed, the input and output programs collected by the
            // generator are added to the target. Null-conditional access passes null when no
            // mapping manager is set.
            AddStProgramsToTargetApplication(HwIoModulesMappingManager?.StateRamToTopologicProgramGenerator.GetInputPrograms(),
                                                   EnumConstants.InputOutputType.Input);
            AddStProgramsToTargetApplication(HwIoModulesMappingManager?.StateRamToTopologicProgramGenerator.GetOutputPrograms(),
                                                   EnumConstants.InputOutputType.Output);

            // The logic configuration is updated with the names of the generated input and output
            // programs.
            UpdateLogicConfSection(HwIoModulesMappingManager?.StateRamToTopologicProgramGenerator.inputProgramNames,
                                       HwIoModulesMappingManager?.StateRamToTopologicProgramGenerator.outputProgramNames);
        }

        /// <summary>
        /// Adds a fixed convError message to the shared unsupported-module list and marks the ART
        /// case in BenefitEstimation.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddConvErrorForARTModules()
        {
            string resultString = string.Empty;
            resultString = "\n {convError('UMAC is unable to maintain the ART module during conversion because of version restrictions. This module will need to be manually added, its channels configured and the project application adapted as necessary');}";
            _unsupportedQuantumModuleListDetailForConvError.Add(resultString);
            BenefitEstimation.SetAddMessgeForART();
        }

        /// <summary>
        /// Builds one module's channel ranges from its partFlagConf attributes and hands them,
        /// together with the X80 replacement data, to the state-RAM-to-topologic program generator.
        /// </summary>
        private void GeneratelinkingCodeFromM340StateRamToM580Topologic(XmlNode moduleAtsNode)
        {
            // The None license type only copies modules and generates no linking code.
            if (_SOCUtilityMgr.LicenseType == EnumConstants.ConverterToolType.None)
            {
                return;
            }

            string partNumber = moduleAtsNode.SelectSingleNode("./partItem/@partNumber")?.Value;
            string moduleTopoAddress = moduleAtsNode.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
            
            // Only a direct configModule/partFlagConf child is used. A module without it produces
            // no linking code, although it has already been copied.
            XmlNode partFlagConfNode = moduleAtsNode.SelectSingleNode("./configModule/partFlagConf");

            if (partFlagConfNode == null)
            {
                return;
            }

            ModuleChannelInfo moduleInfo = new ModuleChannelInfo();
            moduleInfo.ModuleTopoAddress = moduleTopoAddress;

            // Each of the eight range values is kept as a string and is null when its attribute is
            // missing. The word attributes use the singular names Start_InputWord, Nb_InputWord,
            // Start_OutputWord and Nb_OutputWord.
            moduleInfo.StartInputBytes = partFlagConfNode.Attributes?.GetNamedItem("Start_InputBytes")?.Value;
            moduleInfo.NbInputBytes = partFlagConfNode.Attributes?.GetNamedItem("Nb_InputBytes")?.Value;

            moduleInfo.StartInputWords = partFlagConfNode.Attributes?.GetNamedItem("Start_InputWord")?.Value;
            moduleInfo.NbInputWords = partFlagConfNode.Attributes?.GetNamedItem("Nb_InputWord")?.Value;

            moduleInfo.StartOutputBytes = partFlagConfNode.Attributes?.GetNamedItem("Start_OutputBytes")?.Value;
            moduleInfo.NbOutputBytes = partFlagConfNode.Attributes?.GetNamedItem("Nb_OutputBytes")?.Value;

            moduleInfo.StartOutputWords = partFlagConfNode.Attributes?.GetNamedItem("Start_OutputWord")?.Value;
            moduleInfo.NbOutputWords = partFlagConfNode.Attributes?.GetNamedItem("Nb_OutputWord")?.Value;

            // The X80 replacement data is looked up by the legacy part number, which may be null
            // when the module has no partNumber attribute.
            X80IoModuleData x80ModuleInfo = HwIoModulesMappingManager?.GetX80ModuleInfo(partNumber);

            HwIoModulesMappingManager?.StateRamToTopologicProgramGenerator.GenerateLinkingCodeFromStateRamToTopologic(moduleInfo, x80ModuleInfo);
        }

        private void copyHyperLink(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {

                // Every hyperLink element, at any depth in the source, is deep-imported and
                // appended at the end of the target root. "ZEFExchangeFile" is relative to the
                // document, so it matches only a root element of that name; otherwise the ?. skips
                // the append.
                foreach (XmlNode node in xmlSelectedApplicationDocument.GetElementsByTagName("hyperLink"))
                {
                    XmlNode node1 = xmlConvertedApplicationDocument.ImportNode(node, true);
                    xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile")?.AppendChild(node1);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so a failure ends the copy at that element
                // while earlier copies remain.
                LogManager.WriteErrorLog("SOCConverterCoreManager", "copyHyperLink", e);
            }
        }

        private void copyUserDirectory(XmlDocument xmlSelectedApplicationDocument, XmlDocument xmlConvertedApplicationDocument)
        {
            try
            {
                // userDirectory elements are copied with the same rule, including the same root
                // lookup and the same handling of errors.
                foreach (XmlNode node in xmlSelectedApplicationDocument.GetElementsByTagName("userDirectory"))
                {
                    XmlNode node1 = xmlConvertedApplicationDocument.ImportNode(node, true);
                    xmlConvertedApplicationDocument.SelectSingleNode("ZEFExchangeFile")?.AppendChild(node1);
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("SOCConverterCoreManager", "copyUserDirectory", e);
            }
        }
        #endregion   

    }
}
