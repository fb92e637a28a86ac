/*
 * Rewrites a ladder-diagram section, held as XML text, in several passes run from Convert. Invalid
 * direct descriptors and alignment-sensitive variables are replaced by generated tags. Missing or
 * deviating function blocks are swapped for mapped ones, system bits and words are counted and
 * annotated, and direct topological addresses are replaced by variable names. Most passes wrap the
 * section in a root element, split it into chunks of typeLine nodes, rewrite coil, contact,
 * FFBBlock, operateBlock and compareBlock nodes in place, and import them into a fresh networkLD
 * element whose serialized text becomes the new section. Token state in _validTokens and
 * _expressionMapping is filled by the parse methods, consumed by the replace loops and then
 * cleared. Push and pull statements collected in PushList and PullList become template-built
 * blocks placed before and after the rewritten lines, positioned through CurrentPosY and
 * IncremnetInPositionY.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SOCConverter.Constants;
using SOCConverterInterfaces;
using Resources = SOCResources.Resources;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.Statistics;
using SOCUtility.SystembitsHandling;
using SOCUtility.TopoogicalAddrHandling;
using SOCUtility.VariableManager.VariableAddrGenerator;
using SOCUtility.VariableManager.VariableTagGenerator;
using SOCUtility.VariableManager.VariableTypeGenerator;
using SOCUtility.VariableManager;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using static SOCConverter.Constants.ConverterConstants;
using SOCResources.Resources;
using static SOCUtility.Common.StringUtility;
using static SOCUtility.Constants.EnumConstants;
using static SOCUtility.VariableManager.VariableManager;

namespace SOCConverter
{
    /// <summary>
    /// Converts one LD section per Convert call, and Analyze runs the same path for statistics
    /// only. The instance fields below are working state shared by the passes of one call. Some
    /// lists are cleared per chunk or per block, while the system bit and word counters are only
    /// ever added to inside this class, so they sum over every section this instance handles.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LDConverterForQuantum : GraphicConverter
    {
        /// <summary>
        /// Maps original statement or parameter text to its rewritten text.
        /// UpdateValidStatementsInCompareBlock, UpdateValidStatementsInOperateBlock and
        /// UpdateValidParamsInFfbBlock each add an entry only when the key is new, so the first
        /// rewrite of a text wins. UpdateVariableNamesForQuantum replays the map as plain text
        /// replacement. Convert clears it at the start of every section.
        /// </summary>
        private readonly Dictionary<string, string> variableMappingForQuantum;
        /// <summary>
        /// Counts per system word address, upper-cased with any bit suffix kept, for example
        /// "%SW12.3". UpdateSystemBitorWordList fills it, and UpdateAnalysisDataForSystemBits
        /// reports it.
        /// </summary>
        public Dictionary<string, int> SytemWordListInLdInQuantum;
        /// <summary>
        /// Counts per system bit, keyed by the tag exactly as written in the program rather than by
        /// the upper-cased address, so "%s5" and "%S5" are counted under separate keys.
        /// </summary>
        public Dictionary<string, int> SytemBitListInLdInQuantum;

        /// <summary>
        /// Running vertical offset for generated push and pull blocks. It grows by the empty-line
        /// rows and spacing rows taken while blocks are written out, and Convert resets it to 0
        /// before the alignment pass.
        /// </summary>
        public int IncremnetInPositionY { get; set; }
        /// <summary>
        /// Largest posY seen on the last FFBBlock of any processed typeLine.
        /// UpdatePositionYofPushPullBlocks places generated FFBBlocks at this value plus
        /// IncremnetInPositionY.
        /// </summary>
        public int CurrentPosY { get; set; }
        /// <summary>
        /// Used as posX for generated array and single-variable push and pull blocks. Nothing in
        /// this class assigns it, so it keeps whatever value callers set, or 0.
        /// </summary>
        public int PositionX { get; set; }
        /// <summary>
        /// Row count read from an emptyLine by UpdatePositionYofPushPullBlocks. It is added to
        /// IncremnetInPositionY and reset to 0 after each generated node.
        /// </summary>
        public int EmptylinesRowsCount { get; set; }

        /// <summary>
        /// LD source node of the program being converted. InvalidDescriptorTreatmentRequired
        /// searches its text, and SortTextBoxListByPositionY takes text boxes, FFB positions and
        /// linkFB nodes from it, so these read the original program rather than the current output
        /// text.
        /// </summary>
        private XmlNode LdSourceNode { get; set; }
        /// <summary>
        /// Elementary variables that the model marks for alignment correction. The alignment
        /// methods keep only tokens whose base name, with any index or member removed, is in this
        /// list (compared ignoring case).
        /// </summary>
        public IList<IVariable> UnityVariablesNeedAlignmentCorectionList { get; private set; }
        /// <summary>
        /// Tokens of the current expression or block that received a mapping in _expressionMapping.
        /// The replace loops walk this list in order and then clear it together with the mapping.
        /// </summary>
        private readonly List<string> _validTokens = new List<string>();

        /// <summary>
        /// Set by UpdateSystemBitorWordList when a system bit or word has status NotEqual.
        /// HandleSystemBitsInLD resets it for each typeLine and clears it once the line is
        /// annotated.
        /// </summary>
        private bool _convError;
        /// <summary>
        /// Set by UpdateSystemBitorWordList when a "%S" address has status NotSupported, and
        /// handled per typeLine like _convError.
        /// </summary>
        private bool _convErrorUnsupportedBits;
        /// <summary>
        /// True when GetListofElementsfromNode took its tokens from an FFBBlock. FFB lines get
        /// separate conversion-error blocks instead of an inline annotation.
        /// </summary>
        private bool _isFFB;

        /// <summary>
        /// Last push or pull statement produced. Each generator call overwrites it before the
        /// statement is added to PushList or PullList.
        /// </summary>
        public string PushPullStatement = string.Empty;
        /// <summary>
        /// Texts written by the current expression, such as assignment targets, an FB OUT target or
        /// a coil variable. CheckIsPushNeeded removes one matching entry per hit, so each written
        /// occurrence yields one push and later ones fall back to pull.
        /// </summary>
        private List<string> _listNeedPush = new List<string>();
        /// <summary>
        /// Separators used to split ST text into tokens. ":" alone, ".", "[" and "]" are not
        /// separators, so "%MD4:2", "a.b" and "arr[3]" stay whole, while "arr[i+1]" splits into
        /// "arr[i" and "1]". When two separators match at the same position, String.Split takes the
        /// earlier one, so "&lt;=" splits at "&lt;" and then "=", which only adds an empty entry.
        /// </summary>
        private readonly string[] _terminatingTokens = { " ", ":=", ";", "*", "+", "-", "(", ")", "<",
            ">", "**", "/", "<=", ">=", "<>", "\r", "\n", ",", "=", "&" };
        /// <summary>
        /// Token to parameter list. Index 0 is always the replacement text. Alignment entries hold
        /// tag, old address and old data type; descriptor entries hold tag, type and address;
        /// topological entries hold only the variable name.
        /// </summary>
        private readonly Dictionary<string, List<string>> _expressionMapping;
        /// <summary>
        /// Template-built push roots for the current chunk. Each entry is a wrapper element whose
        /// children are written after the chunk's rewritten typeLines.
        /// </summary>
        private readonly List<XmlNode> _pushNodeList = new List<XmlNode>();
        /// <summary>
        /// Template-built pull roots for the current chunk. Their children are written before the
        /// rewritten typeLines.
        /// </summary>
        private readonly List<XmlNode> _pullNodeList = new List<XmlNode>();
        private XmlNode _pushNode;
        private XmlNode _pullNode;
        /// <summary>
        /// Rewritten typeLines of the current chunk in document order. They are imported into the
        /// chunk output between the pull and push blocks and cleared afterwards.
        /// </summary>
        private readonly List<XmlNode> _inputNodeList = new List<XmlNode>();
        /// <summary>
        /// Source text boxes sorted by posY. ProcessAllTextBoxNodesAheadOfFfbNode removes the boxes
        /// it assigns to FFB instances, and UpdateTextBoxNodes appends whatever is left unchanged.
        /// </summary>
        public List<XmlNode> SortTextBoxNodeList = new List<XmlNode>();
        /// <summary>
        /// Holds the first non-empty group of text boxes found above an FFB instance; later groups
        /// do not replace it.
        /// </summary>
        private List<XmlNode> _textBoxList = new List<XmlNode>();
        /// <summary>
        /// linkFB nodes taken from the source program. UpdateFBNodeListNodes shifts their end
        /// points by how far the linked instances moved and appends them to the output.
        /// </summary>
        private List<XmlNode> _linkFbNodeList = new List<XmlNode>();
        private List<XmlNode> _updatedLinkFbNodeList = new List<XmlNode>();
        /// <summary>
        /// Rows added after each group of generated nodes. It starts at 1, becomes 2 whenever a
        /// generated node contains an FFBBlock, and is set to 0 once applied, so groups holding
        /// only operate blocks add no spacing.
        /// </summary>
        private int _spacingRows = 1;
        /// <summary>
        /// Instance name to source posY text, snapshotted by SortTextBoxListByPositionY for the
        /// linkFB shift.
        /// </summary>
        private Dictionary<string, string> _allFfbBlockInitialPosYValue = new Dictionary<string, string>();
        /// <summary>
        /// Second copy of the same snapshot, consumed and cleared by UpdateTextBoxNodes, so the
        /// text box and linkFB shifts each have their own data.
        /// </summary>
        private Dictionary<string, string> _allFfbBlockInitialPosYValueForTextBox = new Dictionary<string, string>();
        /// <summary>
        /// Instance name to posY text in the rebuilt output, compared with the source snapshot.
        /// </summary>
        private Dictionary<string, string> _allFfbBlockFinalPosYValue = new Dictionary<string, string>();
        /// <summary>
        /// Instance name to output posY minus source posY. For example, a block that moved from 10
        /// to 14 gets 4.
        /// </summary>
        private Dictionary<string, int> _allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();
        /// <summary>
        /// Text boxes claimed by each FFB instance, keyed by instance name, waiting to be shifted
        /// with that instance.
        /// </summary>
        private Dictionary<string, List<XmlNode>> _textBoxListBeforeCurrentInstance = new Dictionary<string, List<XmlNode>>();
        /// <summary>
        /// Text boxes ready to be appended to the output, shifted ones first and unclaimed ones
        /// after.
        /// </summary>
        private List<XmlNode> _updatedTextBoxList = new List<XmlNode>();
        /// <summary>
        /// Shortens generated tags longer than MaxTagCharAllowed.
        /// </summary>
        private readonly VariableTagModifier _tagModifier;
        /// <summary>
        /// Overlap messages built by ValidateAddressOverlapping. Convert adds each one to the
        /// conversion report and then clears the list.
        /// </summary>
        private readonly List<string> _addressOverlappingStringsList = new List<string>();
        /// <summary>
        /// Tags longer than this many characters are passed to _tagModifier.
        /// </summary>
        private const int MaxTagCharAllowed = 32;
        /// <summary>
        /// When a tag is too long and the base variable name is longer than this,
        /// GenerateAndUpdateVariableParamsForAlignmentConstraint uses the shortening call that also
        /// takes the base name.
        /// </summary>
        private const int MaxVariableNameCharAllowed = 27;
        private string _tempHeight = string.Empty;
        /// <summary>
        /// Conversion-error blocks queued for FFB lines that use changed or unsupported system
        /// bits. HandleSystemBitsInLD appends them to the section root.
        /// </summary>
        private List<XmlNode> _convErrorNodeListWithInstanceSystemBits = new List<XmlNode>();

        /// <summary>
        /// Set only while coils are handled in ResolveAlignmentConstraintInCoilContact.
        /// GetStringsWhichNeedPushForAlignmentConstraint then treats the whole coil variable text
        /// as written, so coils get push statements.
        /// </summary>
        private bool forcePushGeneration;

        public LDConverterForQuantum()
        {
            _expressionMapping = new Dictionary<string, List<string>>();
            PerformOnlyAnalysis = false;
            variableMappingForQuantum = new Dictionary<string, string>();
            _tagModifier = new VariableTagModifier();
            SytemWordListInLdInQuantum = new Dictionary<string, int>();
            SytemBitListInLdInQuantum = new Dictionary<string, int>();
            forcePushGeneration = false;
        }

        ~LDConverterForQuantum()
        {
        }

        /// <summary>
        /// This method Performs the analysis only.
        /// LDTag gen, varType gen and push pull statements gen are performed only to update count.
        /// </summary>
        /// <param name="unityProProjectItem">Unity ProProject Item</param>
        /// <param name="unitymodel">Unity Model</param>
        /// <param name="dependencyData">Global Data for several converters</param>
        /// <returns>Operation Result</returns>
        public override int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            // The converter methods read this flag to skip text rewriting and node generation
            // while still running the tag, type and push/pull analyzers that update the counts.
            PerformOnlyAnalysis = true;
            Convert(unityProProjectItem, unitymodel, dependencyData);
            // Always returns 0. Failures surface as exceptions rethrown by Convert.
            return 0;
        }

        /// <summary>
        /// This method Converts LD Program from Unity project model to Quantum Specific IEC Code
        /// </summary>
        /// <param name="unityProProjectItem">Unity Project Item</param>
        /// <param name="unityModel">Unity Model</param>
        /// <param name="dependencyData">Global Data for several converters</param>
        /// <returns>Operation Result</returns>
        public override int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            // Any exception from the passes below is logged and rethrown, so a failing section
            // stops the caller rather than returning partial output.
            try
            {
                // Without dependency data the topological handler and DFB instance data keep the
                // values from an earlier call.
                if (dependencyData != null)
                {
                    TopologicalAddrHandler = dependencyData.TopologicalAddrHandler;
                    DfbDataInstances = dependencyData.DfbdataInstances;
                }

                // Cleared so text replacements recorded for an earlier section are not replayed on
                // this one.
                variableMappingForQuantum.Clear();
                CurrentProjectItem = unityProProjectItem;
                _unityModel = unityModel;

                // Non-graphical items skip every pass and keep OutputCodeSection equal to
                // InputCodeSection.
                var ldProgram = unityProProjectItem as IGraphicalProgram;
                // Every later pass reads and writes OutputCodeSection, so they chain in the order
                // below; a pass that returns empty leaves the previous text in place.
                unityProProjectItem.OutputCodeSection = unityProProjectItem.InputCodeSection;
                if (ldProgram != null)
                {
                    // The descriptor, alignment, FB-mapping and system-bit passes run only when
                    // the model is known and the input is neither an M340 nor an M580 application.
                    if (unityModel != null && !(unityModel.IsM340ApplicationAsInput) && !(unityModel.IsM580ApplicationAsInput))
                    {
                        LdSourceNode = ldProgram.LdSourceNode;
                        // DFB sections skip the descriptor and alignment passes but still go
                        // through the FB-mapping and system-bit passes below.
                        if (unityProProjectItem.SectionType != DfbSection)
                        {
                            // Runs only for Premium projects whose source contains %MD, %MF, %KD
                            // or %KF.
                            if (InvalidDescriptorTreatmentRequired())
                            {
                                if (PerformOnlyAnalysis || FixInvalidDirectDesc)
                                {
                                    // This pass starts from InputCodeSection, so it is the first
                                    // pass to produce new text.
                                    var result = ResolveInvalidDescriptorsInAllBlocks(ldProgram, unityProProjectItem.InputCodeSection);
                                    // An empty result means analysis mode or a failure, and the
                                    // current output is kept.
                                    if (!PerformOnlyAnalysis && result != string.Empty)
                                    {
                                        unityProProjectItem.OutputCodeSection = result;
                                    }
                                    UpdateAnalysisDataForInvalidDescriptors(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                                    CleanUpReportStatistics();
                                }
                            }

                            // ValidateAddressOverlapping fills this list during the descriptor
                            // pass; the messages are reported once here for this section.
                            if (_addressOverlappingStringsList.Count>0)
                            {
                                foreach (var addressOverlappingString in _addressOverlappingStringsList)
                                {
                                    DetailedReportGenerator.AddMessageToConversionReportForSpecialCase(addressOverlappingString);
                                }

                                _addressOverlappingStringsList.Clear();
                            }

                            UnityVariablesNeedAlignmentCorectionList = unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
                            if (UnityVariablesNeedAlignmentCorectionList.Count > 0)
                            {
                                // Runs only if some flagged variable name appears in the current
                                // output, using a case-insensitive substring test, so a name
                                // inside a longer identifier also passes.
                                if (UnityVariablesNeedAlignmentCorectionList.Any(variable => (variable.Name != null) && (unityProProjectItem.OutputCodeSection.IndexOf(variable.Name, StringComparison.OrdinalIgnoreCase) >= 0)))
                                {
                                    if (PerformOnlyAnalysis || FixAlignmentConstraint)
                                    {
                                        // Reset so generated blocks in this pass are placed from
                                        // CurrentPosY with no leftover offset.
                                        IncremnetInPositionY = 0;
                                        var result = ResolveAlignmentConstraintInAllBlocks(ldProgram, unityProProjectItem.OutputCodeSection);
                                        if (!PerformOnlyAnalysis && result != string.Empty)
                                        {
                                            unityProProjectItem.OutputCodeSection = result;
                                        }
                                    }

                                    // Statistics are updated whenever a flagged variable appears,
                                    // even when FixAlignmentConstraint is off and nothing was
                                    // rewritten.
                                    UpdateAnalysisDataForAlignmentConstraint(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                                    CleanUpReportStatistics();
                                }
                            }
                        }

                        // Straight mode always replaces missing FBs; detailed mode does so only
                        // when FixMissingffbs is set.
                        if ((ConversionMode == ConversionMode.StraightMode) || ((ConversionMode == ConversionMode.DetailedMode)&& FixMissingffbs))
                        {
                            unityProProjectItem.OutputCodeSection = CheckMissingDFBsForLD(unityProProjectItem.OutputCodeSection);
                        }

                        // Same mode rule as above, using the FixAdditionalDeviation converter
                        // setting.
                        if ((ConversionMode == ConversionMode.StraightMode) || ((ConversionMode == ConversionMode.DetailedMode) && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAdditionalDeviation))
                        {
                            unityProProjectItem.OutputCodeSection = CheckAdditionalDeviationForLD(unityProProjectItem.OutputCodeSection);
                        }

                        // In analysis mode this returns the text unchanged and only the counters
                        // are updated.
                        unityProProjectItem.OutputCodeSection = HandleSystemBitsInLD(ldProgram, unityProProjectItem.OutputCodeSection);
                        UpdateAnalysisDataForSystemBits(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                    }
                    // The topological-address pass runs in conversion mode only, for non-DFB
                    // sections of non-M340 inputs, so M580 inputs reach it even though they skip
                    // the passes above.
                    if ((unityModel != null) && (unityProProjectItem.SectionType != DfbSection && (!(unityModel.IsM340ApplicationAsInput))) && (!PerformOnlyAnalysis))
                    {
                        // Leftover pull, push and typeLine nodes from the earlier passes are
                        // dropped so they cannot leak into this pass's output.
                        CleanUpAllTemporaryData();
                        var result = HandleDirectTopologicalAddressing(ldProgram, unityProProjectItem.OutputCodeSection);
                        if (result != string.Empty)
                        {
                            unityProProjectItem.OutputCodeSection = result;
                        }
                    }

                    var result_str = "LD Conversion Succeeded for ";
                    if (PerformOnlyAnalysis)
                    {
                        result_str = "LD Analysis Succeeded for ";
                    }
                    LogManager.WriteMessage(result_str + unityProProjectItem.SectionName);
                }
            }
            catch (Exception ex)
            {
                // The class name passed to the log is a fixed string and does not identify the
                // derived converter.
                LogManager.WriteErrorLog("LDConverter", "Convert", ex);
                throw;
            }

            return 0;
        }
        /// <summary>
        /// Rebuilds the section with direct topological addresses replaced by variable names. The
        /// result is the serialized networkLD element holding every rewritten chunk, or empty on
        /// failure, in which case Convert keeps the previous text.
        /// </summary>
        private string HandleDirectTopologicalAddressing(IGraphicalProgram graphicProgram, string inputData)
        {
            try
            {
                string result = string.Empty;
                var inputDataDoc = new XmlDocument();
                // Wrapping in a root element lets the section text hold several top-level
                // elements.
                inputDataDoc.LoadXml(string.Format("<root>{0}</root>", inputData));
                var inputDataDocElement = inputDataDoc.DocumentElement;
                if (inputDataDocElement != null)
                {
                    // Chunks are the typeLine groups returned by the program, with some pairs
                    // merged by CreateLdProgramValidTypeLineChunks.
                    List<XmlNode> ldProgramAsValidTypeLineChunks =
                        CreateLdProgramValidTypeLineChunks(graphicProgram, inputDataDocElement);

                    var outputLdDoc = new XmlDocument();
                    outputLdDoc.LoadXml("<networkLD>\r\n" +
                                        "                       </networkLD>");
                    var outputLdNode = outputLdDoc.DocumentElement;

                    foreach (var ldProgramAsValidTypeLineChunk in ldProgramAsValidTypeLineChunks)
                    {
                        // Each chunk is rewritten in place and copied into its own networkLD
                        // element.
                        var generatedLdPrg =
                            ProcessDirectTopologicalAddress(ldProgramAsValidTypeLineChunk);

                        if (outputLdNode != null)
                        {
                            foreach (var child in generatedLdPrg.ChildNodes)
                            {
                                if (outputLdNode.OwnerDocument != null)
                                {
                                    // ImportNode is needed because the node belongs to a different
                                    // XmlDocument; appending it directly would throw.
                                    var adoptedNode =
                                        outputLdNode.OwnerDocument.ImportNode((XmlNode)child, true);
                                    outputLdNode.AppendChild(adoptedNode);
                                }
                            }
                        }
                    }

                    if (outputLdNode != null)
                    {
                        if (outputLdNode.ParentNode != null)
                        {
                            // ParentNode of the root element is the document, so this is the whole
                            // networkLD element as text.
                            result = outputLdNode.ParentNode.InnerXml;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInAllBlocks", ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// Runs the coil, contact, FFB, operate and compare rewrites on each typeLine of the chunk,
        /// in that order, changing the nodes in place. It then copies the typeLines, through
        /// _inputNodeList, into a new networkLD element that it returns. On failure the returned
        /// element holds whatever was copied before the exception.
        /// </summary>
        private XmlNode ProcessDirectTopologicalAddress(XmlNode ldProgramAsValidTypeLineChunk)
        {
            var generateLDPrg = new XmlDocument();
            generateLDPrg.LoadXml("<networkLD>\r\n" +
                                  "                            </networkLD>");
            var outputLdNode = generateLDPrg.DocumentElement;
            try
            {
                foreach (XmlNode typeLine in ldProgramAsValidTypeLineChunk.ChildNodes)
                {
                    if ((typeLine != null))
                    {
                        // Coil and contact variables are rewritten before the block statements,
                        // but each handler only touches its own node type, so the order does not
                        // change the result.
                        XmlNodeList coilNodeList = typeLine.SelectNodes(".//coil");
                        if (coilNodeList != null && coilNodeList.Count > 0)
                        {
                            HandleDirectTopoAddrInCoilContact(typeLine, controlType.Coil);
                        }
                        XmlNodeList contactNodeList = typeLine.SelectNodes(".//contact");
                        if (contactNodeList != null && contactNodeList.Count > 0)
                        {
                            HandleDirectTopoAddrInCoilContact(typeLine, controlType.Contact);
                        }
                        XmlNodeList compareBlockNodeList = typeLine.SelectNodes(".//FFBBlock");
                        if (compareBlockNodeList != null && compareBlockNodeList.Count > 0)
                        {
                            HandleDirectTopologicalAddressInFfbBlock(typeLine);
                        }
                        XmlNodeList operateBlockNodeList = typeLine.SelectNodes(".//operateBlock");
                        if (operateBlockNodeList != null && operateBlockNodeList.Count > 0)
                        {
                            HandleDirectTopologicalAddrInOperateBlock(typeLine);
                        }
                        XmlNodeList ffbBlockNodeList = typeLine.SelectNodes(".//compareBlock");
                        if (ffbBlockNodeList != null && ffbBlockNodeList.Count > 0)
                        {
                            HandleDirectTopologicalAddrInCompareBlock(typeLine);
                        }

                        // Collected after rewriting so the copied typeLine already carries the new
                        // text.
                        _inputNodeList.Add(typeLine);
                    }
                }

                UpdateConvertedExpressionToOutputLdProgram(outputLdNode);

                // Cleared so the next chunk starts with an empty list.
                _inputNodeList.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessInvalidDescriptorBlocks", ex);
            }

            return outputLdNode;
        }
        /// <summary>
        /// Converts every coil or contact variable of the typeLine and writes the results back by
        /// position. The list holds every variable, not only topological ones;
        /// ConvertExpressionForDirectTopologicalAddr returns the other ones unchanged.
        /// </summary>
        private void HandleDirectTopoAddrInCoilContact(XmlNode inputNode, controlType controlType)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated = GetInvalidVariables(inputNode, controlType);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (var variable in listOfVariablesNeedToBeTreated)
                    {
                        validVarData.Add(ConvertExpressionForDirectTopologicalAddr(variable));
                    }

                    // The new values are written back by position, so the list must come from
                    // GetInvalidVariables on the same node and control type.
                    UpdateValidVariableInCoilContact(validVarData, inputNode, controlType);
                    listOfVariablesNeedToBeTreated.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverterForQuantum", "ResolveAlignmentConstraintInCoilContact", ex);
            }
        }

        /// <summary>
        /// Writes validStatements[index] to the variable attribute of each coil or contact in
        /// document order. A node without the attribute makes GetNamedItem return null, and the
        /// resulting exception is logged and stops the remaining writes.
        /// </summary>
        private void UpdateValidVariableInCoilContact(List<string> validStatements, XmlNode inputNode, controlType controlType)
        {
            try
            {
                int index = 0;

                string controlVariableName = "coilVariableName";
                string contacttype = "coil";

                // The parameter named controlType hides the enum type name here; the comparison
                // tests the argument against the Contact member.
                if (Equals(controlType.Contact, controlType))
                {
                    controlVariableName = "contactVariableName";
                    contacttype = "contact";
                }

                var coilOrContactNodeList = inputNode.SelectNodes($".//{contacttype}");
                if (coilOrContactNodeList != null)
                {
                    foreach (XmlNode node in coilOrContactNodeList)
                    {
                        if (node != null)
                        {
                            if (node.Attributes != null)
                            {
                                node.Attributes.GetNamedItem(controlVariableName).Value = validStatements[index];
                            }

                            index++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateValidVariableInCoilContact", ex);
            }
        }

        /// <summary>
        /// Reads each compareBlock expression, converts it and writes it back in the same order
        /// through UpdateValidStatementsInCompareBlock, which also records the old-to-new text for
        /// Quantum.
        /// </summary>
        private void HandleDirectTopologicalAddrInCompareBlock(XmlNode inputNode)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated = GetInvalidStatementsFromCompareBlock(inputNode);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (string variable in listOfVariablesNeedToBeTreated)
                    {
                        string convertedVariable = ConvertExpressionForDirectTopologicalAddr(variable);

                        validVarData.Add(convertedVariable);
                    }

                    UpdateValidStatementsInCompareBlock(validVarData, inputNode);
                    listOfVariablesNeedToBeTreated.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "HandleDirectTopologicalAddrInCompareBlock", ex);
            }
        }

        /// <summary>
        /// Same flow as the compare handler, applied to operateBlock statements.
        /// </summary>
        private void HandleDirectTopologicalAddrInOperateBlock(XmlNode inputNode)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated =
                    GetInvalidStatementsFromOperateBlock(inputNode);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (var variable in listOfVariablesNeedToBeTreated)
                    {
                        string convertedVariable = ConvertExpressionForDirectTopologicalAddr(variable);

                        validVarData.Add(convertedVariable);
                    }

                    UpdateValidStatementsInOperateBlock(validVarData, inputNode);
                    listOfVariablesNeedToBeTreated.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "HandleDirectTopologicalAddrInOperateBlock", ex);
            }
        }
        /// <summary>
        /// Replaces each direct topological address in an ST expression with the variable name
        /// found for it. The test below reduces to the text containing "%I" or "%Q", ignoring case,
        /// because "%IW" and "%QW" contain those. Text without either is returned unchanged except
        /// for the line-break clean-up at the end.
        /// </summary>
        private string  ConvertExpressionForDirectTopologicalAddr(string expression)
        {
            try
            {
                if (expression.ToUpper().Contains("%IW") ||
                    expression.ToUpper().Contains("%QW") ||
                    expression.ToUpper().Contains("%I") ||
                    expression.ToUpper().Contains("%Q"))
                {
                    // Fills _validTokens and _expressionMapping with the addresses that map to a
                    // variable.
                    ParseAndGenerateForDirectTopologicalAddr(expression);

                    foreach (var token in _validTokens)
                    {
                        List<string> generatedParameters = _expressionMapping[token];
                        if (expression != null)
                        {
                            var tokenPattern = WholeTokenPattern(token);
                            // Only the first whole-token match is used to decide whether a leading
                            // space is needed; the replacement below rewrites all of them.
                            var tokenMatch = Regex.Match(expression, tokenPattern);
                            var index = tokenMatch.Success ? tokenMatch.Index : -1;
                            if (index > 0)
                            {
                                // Every whole-token occurrence is rewritten. A space is
                                // inserted when the token directly follows a non-space character.
                                expression = !char.IsWhiteSpace(expression[index - 1]) ? Regex.Replace(expression, tokenPattern, m => " " + generatedParameters[0]) : Regex.Replace(expression, tokenPattern, m => generatedParameters[0]);
                            }
                            else if (index == 0)
                            {
                                // At the start of the text no separating space is needed. Example:
                                // "%I1.2 AND x" becomes "Var1 AND x".
                                expression = Regex.Replace(expression, tokenPattern, m => generatedParameters[0]);
                            }
                        }
                    }

                    // Cleared so the next expression starts with no tokens; on an exception the
                    // clear is skipped and the catch only logs.
                    _validTokens.Clear();
                    _expressionMapping.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ConvertExpressionForDirectTopologicalAddr", ex);
            }
            // Runs outside the try, so every result is normalized. Any run of two or more CR or LF
            // characters, including a single CRLF, becomes one Environment.NewLine.
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }
        /// <summary>
        /// Splits the expression, dropping empty entries, and sends each token that is not all
        /// digits to the generator, which records only tokens that match a topological address.
        /// Example: "%IW1.2 &gt; 5" gives "%IW1.2" and "5", and only "%IW1.2" is sent.
        /// </summary>
        private void ParseAndGenerateForDirectTopologicalAddr(string expression)
        {
            try
            {
                var expressionTokens = new List<string>();

                expressionTokens.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.RemoveEmptyEntries));

                foreach (string expressionToken in expressionTokens)
                {
                    if (!expressionToken.All(char.IsDigit) && expressionToken.Trim() != string.Empty)
                    {
                        GenerateAndUpdateVariableParamsForDirectTopoAddr(expressionToken);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateForDirectTopologicalAddr", ex);
            }
        }
        /// <summary>
        /// Finds FFB parameters holding topological addresses, maps them to variable names and
        /// writes the names back into effectiveParameter.
        /// </summary>
        private void HandleDirectTopologicalAddressInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var listOfVariablesNeedToBeTreated = FindDirectTopologicalAddress(inputNode);
                if ((listOfVariablesNeedToBeTreated != null) && (listOfVariablesNeedToBeTreated.Count > 0))
                {
                    // Keys are instanceName_formalParameter_nodeName, so each parameter of each
                    // block instance gets its own entry.
                    Dictionary<string, string> validVarData = GetValidDataForDirectTopologicalAddress(listOfVariablesNeedToBeTreated);

                    UpdateValidParamsInFfbBlock(validVarData, inputNode);
                    listOfVariablesNeedToBeTreated.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "HandleDirectTopologicalAddressInFfbBlock", ex);
            }
        }
        /// <summary>
        /// Converts each parameter value to a variable name under the same key. Values that produce
        /// no name are left out, so those parameters keep their text. Returns null on failure,
        /// which makes the later update fail and log.
        /// </summary>
        private Dictionary<string, string> GetValidDataForDirectTopologicalAddress(Dictionary<string, string> invalidVarData)
        {
            var validVarDataDic = new Dictionary<string, string>();
            try
            {

                foreach (var data in invalidVarData)
                {
                    var validStatements = ParseAndGenerateVariableForDirectTopoAdress(data.Value);
                    
                    if (validStatements != string.Empty)
                        validVarDataDic.Add(data.Key, validStatements);
                }

                // The generator adds to the shared token state, so it is cleared once all
                // parameters are done.
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidDataForDirectTopologicalAddress", ex);
                return null;
            }
            return validVarDataDic;

        }
        /// <summary>
        /// Removes spaces before lookup, so "%IW 1.2" is treated as "%IW1.2".
        /// </summary>
        private string ParseAndGenerateVariableForDirectTopoAdress(string token)
        {
            try
            {
                token = token.Replace(" ", "");
                return GenerateAndUpdateVariableParamsForDirectTopoAddr(token);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateVariableForDirectTopoAdress", ex);
                return string.Empty;
            }
        }
        /// <summary>
        /// For a token that matches a Quantum or Premium topological address, asks
        /// TopologicalAddrHandler for the variable. The first time a token is seen with a non-empty
        /// name, it is recorded in _validTokens and _expressionMapping. Returns the variable name,
        /// even for a token already recorded, or empty when there is no match or the lookup fails.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForDirectTopoAddr(string token)
        {
            string variableName = string.Empty;

            try
            {
                if (Helper.IsTopoAddressMatchingWithQuantumTopoAddr(token, _unityModel) || Helper.IsTopoAddressMatchingWithPremiumTopoAddr(token, _unityModel))
                {
                    TopoAddrVarInfo topoAddrVarInfo = TopologicalAddrHandler.GetVarInfoForDirectTopoAddr(token);
                    if (topoAddrVarInfo != null)
                    {
                        variableName = topoAddrVarInfo.VarName;
                        if (!_expressionMapping.ContainsKey(token) && variableName != string.Empty)
                        {
                            // The token is placed through Helper.InsertLongestFirst rather than
                            // appended.
                            Helper.InsertLongestFirst(_validTokens, token);
                            _expressionMapping.Add(token, new List<string> { variableName });

                            // Premium projects, and M580 inputs that contain only Premium content,
                            // also get ST linking code for the address.
                            if (_unityModel.GetProjectFamily() == "Premium" || _unityModel.IsM580ApplicationAsInputOnlyPremium)
                            {
                                AddSTLinkingCodeForDirectTopoAddress(token, topoAddrVarInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdateVarParamsForDirectTopoAddr", ex);
            }

            return variableName;
        }
        /// <summary>
        /// Collects FFB input and output parameters whose effectiveParameter matches a Premium or
        /// Quantum topological address. The key combines instance name, formal parameter and node
        /// name, for example "ADD_1_IN1_inputVariable". A duplicate key or a missing attribute
        /// raises an exception, and the method then returns null, which the caller checks.
        /// </summary>
        private Dictionary<string, string> FindDirectTopologicalAddress(XmlNode ldNodeData)
        {
            var listOfVariablesNeedToBeTreated = new Dictionary<string, string>();
            try
            {
                if (ldNodeData != null)
                {
                    XmlNodeList inputNodeListForInvalidDescriptorAddress = ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |" + ".//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (inputNodeListForInvalidDescriptorAddress == null)
                        return listOfVariablesNeedToBeTreated;

                    foreach (XmlNode node in inputNodeListForInvalidDescriptorAddress)
                    {
                        if (node != null && node.Attributes != null)
                        {
                            string variableName = string.Empty;

                            if (node.Attributes.GetNamedItem("effectiveParameter") != null)
                            {
                                variableName = node.Attributes.GetNamedItem("effectiveParameter").Value;
                            }

                            var formalParameter = node.Attributes.GetNamedItem("formalParameter").Value;

                            if (node.ParentNode != null && node.ParentNode.ParentNode != null && node.ParentNode.ParentNode.Attributes != null)
                            {
                                // The grandparent of an input or output variable is the FFBBlock,
                                // since descriptionFFB sits between them.
                                var instanceName = node.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                if (Helper.IsTopoAddressMatchingWithPremiumTopoAddr(variableName, _unityModel) || Helper.IsTopoAddressMatchingWithQuantumTopoAddr(variableName, _unityModel))
                                {
                                     listOfVariablesNeedToBeTreated.Add(instanceName + "_" + formalParameter + "_" + node.Name, variableName);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "FindDirectTopologicalAddress", ex);
                return null;
            }
            return listOfVariablesNeedToBeTreated;
        }

        /// <summary>
        /// Replaces function blocks marked as deviations. FFBBlocks directly under typeLine are
        /// counted and, when converting, rewritten through ReplaceFBInLD. Operate-block statements
        /// go through CheckAdditionalDeviationForLDOperate. Link end points are then renamed for
        /// any instances that were replaced. The program must be a single XML element, because it
        /// is loaded without a wrapper.
        /// </summary>
        private string CheckAdditionalDeviationForLD(string program)
        {
            FBMappingsManager fbManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // ReplaceFBInLD records old-to-new instance names here, and
            // ReplaceLinkedParametersForLD applies them, so entries from an earlier section must
            // not remain.
            fbManager.LDLinkParameters.Clear();

            var programDoc = new XmlDocument();
            programDoc.LoadXml(program);

            //Typelines typeLine.
            XmlNodeList blocks = programDoc.SelectNodes("//typeLine/FFBBlock");
            if (blocks != null)
            {
                foreach (XmlNode ffbBlock in blocks)
                {
                    if (ffbBlock?.Attributes != null)
                    {
                        string typeName = ffbBlock?.Attributes["typeName"]?.Value;
                        if ((typeName != null) && fbManager.IsDeviation(typeName) && fbManager.TagIdentifiersForLD.ContainsKey(typeName))
                        {
                            // Each matching block adds one to the missing-FFB statistics, in both
                            // analysis and conversion.
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, fbManager.TagIdentifiersForLD[typeName], 1);
                            if (!PerformOnlyAnalysis)
                            {
                                //We will replace the dfbName by other one
                                ReplaceFBInLD(ffbBlock, typeName, true);
                            }
                        }
                    }
                }
            }

            //OperateBlock.
            blocks = programDoc.SelectNodes("//typeLine/operateBlock/statement");
            if (blocks != null)
            {
                foreach (XmlNode stNode in blocks)
                {
                    // Every statement is rebuilt; in analysis mode the helper returns the original
                    // text.
                    stNode.InnerText = CheckAdditionalDeviationForLDOperate(stNode.InnerText);
                }
            }

            if (!PerformOnlyAnalysis)
            {
                ReplaceLinkedParametersForLD(programDoc);
            }

            return programDoc.InnerXml;
        }

        /// <summary>
        /// For each mapping key that is a deviation and appears in the text (a case-sensitive
        /// substring test), rewrites the text through ReplaceFBInLDOperate. In analysis mode the
        /// rewrite still runs so its statistics are counted, but the original text is returned.
        /// </summary>
        private string CheckAdditionalDeviationForLDOperate(string program)
        {
            string currentSt = program;
            string warnings = program;
            FBMappingsManager fbManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            foreach (string mapping in fbManager.TagIdentifiers.Keys)
            {
                if (fbManager.IsDeviation(mapping) && currentSt.Contains(mapping))
                {
                    string dfbName = fbManager.TagIdentifiers[mapping];
                    currentSt = ReplaceFBInLDOperate(currentSt, dfbName);
                }
            }

            if (PerformOnlyAnalysis)
            {
                return warnings;
            }
            return currentSt;
        }

        /// <summary>
        /// True only for Premium projects whose original LD source contains %MD, %MF, %KD or %KF,
        /// ignoring case. The test reads LdSourceNode, not the current output text.
        /// </summary>
        private bool InvalidDescriptorTreatmentRequired()
        {
            return IsEqual(_unityModel.GetProjectFamily(), "premium")&& (LdSourceNode.InnerXml.ToUpper().Contains("%MD") || LdSourceNode.InnerXml.ToUpper().Contains("%MF") || LdSourceNode.InnerXml.ToUpper().Contains("%KD") || LdSourceNode.InnerXml.ToUpper().Contains("%KF"));
        }

        /// <summary>
        /// Analysis mode reports the written addresses gathered in WriteAddressData. Conversion
        /// adds the detailed report in StraightMode, or in DetailedMode when
        /// FixInvalidDirectDesc is set.
        /// </summary>
        private void UpdateAnalysisDataForInvalidDescriptors(string programTask, string programName)
        {
            var analyzeHelper = new AnalyzeHelper();
            if (PerformOnlyAnalysis)
            {
                analyzeHelper.UpdateInvalidDescriptorStatisticsData(programTask, WriteAddressData);
            }
            else
            {
                if ((ConversionMode == ConversionMode.StraightMode) || (ConversionMode == ConversionMode.DetailedMode && FixInvalidDirectDesc))
                {
                    analyzeHelper.UpdateDetailedReportForInvalidDesc(programTask, programName, ProgramSectionType.LadderDiagram, DetailedReportGenerator.GetDetailedConversionReport());
                }
            }
        }

        /// <summary>
        /// This method resolve Alignment Constraint In All Blocks of Graphical Language
        /// </summary>
        /// <param name="graphicProgram">GraphicProgram</param>
        /// <param name="inputData">Input Data</param>
        /// <returns>Code after Alignment Constraint Replacement</returns>
        private string ResolveAlignmentConstraintInAllBlocks(IGraphicalProgram graphicProgram,
            string inputData)
        {
            string result = string.Empty;
            try
            {
                var inputDataDoc = new XmlDocument();
                inputDataDoc.LoadXml(string.Format("<root>{0}</root>", inputData));
                var inputDataDocElement = inputDataDoc.DocumentElement;
                if (inputDataDocElement != null)
                {
                    var ldProgramAsValidTypeLineChunks = CreateLdProgramValidTypeLineChunks(graphicProgram,
                        inputDataDocElement);

                    // Text box order and source FFB positions are captured before any chunk
                    // changes positions.
                    if (!PerformOnlyAnalysis)
                    {
                        SortTextBoxListByPositionY();
                    }

                    var outputLdDoc = new XmlDocument();
                    outputLdDoc.LoadXml("<networkLD>\r\n" +
                                        "                       </networkLD>");
                    var outputLdNode = outputLdDoc.DocumentElement;

                    foreach (XmlNode ldProgramAsValidTypeLineChunk in ldProgramAsValidTypeLineChunks)
                    {
                        // In analysis mode the chunk is still processed for statistics, but its
                        // output is dropped.
                        var generatedLdPrg =
                            ProcessBlocksWhichNeedAlignmentConstraint(ldProgramAsValidTypeLineChunk);

                        if (!PerformOnlyAnalysis)
                        {
                            if (outputLdNode != null)
                            {
                                foreach (XmlNode child in generatedLdPrg.ChildNodes)
                                {
                                    if (outputLdNode.OwnerDocument != null)
                                    {
                                        var adoptedNode =
                                            outputLdNode.OwnerDocument.ImportNode(child, true);
                                        outputLdNode.AppendChild(adoptedNode);
                                    }
                                }
                            }
                        }
                    }

                    if (!PerformOnlyAnalysis)
                    {
                        // Text boxes are appended before links; both are placed after all rung
                        // content.
                        UpdateTextBoxNodes(outputLdNode);
                        UpdateFBNodeListNodes(outputLdNode);

                        if (outputLdNode != null)
                        {
                            if (outputLdNode.ParentNode != null)
                            {
                                if (IsEqual(_unityModel.GetProjectFamily(), "premium"))
                                {
                                    // Premium returns the rebuilt tree, including generated blocks
                                    // and shifted text boxes and links.
                                    result = outputLdNode.ParentNode.InnerXml;
                                }
                                else if (IsEqual(_unityModel.GetProjectFamily(), "quantum"))
                                {
                                    // Quantum does not use the rebuilt tree. The result is the
                                    // original input text with each recorded old-to-new
                                    // replacement applied. Families other than Premium and Quantum
                                    // leave the result empty, and Convert keeps the previous text.
                                    UpdateVariableNamesForQuantum(inputData, ref result);
                                }
                            }
                        }
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInAllBlocks", ex);
            }

            return result;
        }

        /// <summary>
        /// Gets the program's chunks and merges a chunk with the next one when it has exactly two
        /// children, its first child holds an FFBBlock with enEnO set to "false", and its second
        /// child has one child whose first attribute is "1". The merged pair is handled as one
        /// chunk. A failure part-way, for example a block without enEnO, returns the unmerged list.
        /// </summary>
        private List<XmlNode> CreateLdProgramValidTypeLineChunks(IGraphicalProgram graphicProgram, XmlNode inputDataDocElement)
        {
            var ldProgramAsValidTypeLineChunks = graphicProgram.GetGraphicProgramBodyAsValidNodeChunk(inputDataDocElement);

            try
            {
                var processedTypelineChunks = new List<XmlNode>();
                for (int index = 0; index < ldProgramAsValidTypeLineChunks.Count; index++)
                {
                    if (index + 1 < ldProgramAsValidTypeLineChunks.Count &&
                        ldProgramAsValidTypeLineChunks[index].ChildNodes.Count == 2 && ldProgramAsValidTypeLineChunks[index].ChildNodes[1].ChildNodes.Count==1)
                    {
                        XmlNode typelineNodeWith1stChild = ldProgramAsValidTypeLineChunks[index].ChildNodes[0].SelectSingleNode("./FFBBlock");

                        if (typelineNodeWith1stChild != null && typelineNodeWith1stChild.Attributes != null && typelineNodeWith1stChild.Attributes.GetNamedItem("enEnO").Value == "false")
                        {
                            XmlAttributeCollection xmlAttributeCollection =
                                ldProgramAsValidTypeLineChunks[index].ChildNodes[1].ChildNodes[0].Attributes;

                            if (xmlAttributeCollection != null && xmlAttributeCollection[0].Value == "1")
                            {
                                // Enumerating an XmlNode yields its child nodes, so this joins the
                                // children of the two chunks into one list.
                                List<XmlNode> listofTwoConcatenatedNodes = ldProgramAsValidTypeLineChunks[index].Cast<XmlNode>() //First XML Node as IList
                                    .Concat(ldProgramAsValidTypeLineChunks[index + 1].Cast<XmlNode>()) //Second as IList
                                    .ToList();

                                var concatenatedTypelineNode = new XmlDocument();
                                // The merged chunk gets a new typeLine wrapper in its own
                                // document, and the children are deep-imported into it.
                                concatenatedTypelineNode.LoadXml("<typeLine>\r\n" +
                                                                 "                    </typeLine>");
                                var concatenatedTypelineDocEleem = concatenatedTypelineNode.DocumentElement;
                                foreach (XmlNode typeline in listofTwoConcatenatedNodes)
                                {
                                    if (concatenatedTypelineDocEleem != null)
                                    {                                       
                                        if (concatenatedTypelineDocEleem.OwnerDocument != null)
                                        {
                                            var adoptedNode = concatenatedTypelineDocEleem.OwnerDocument.ImportNode(typeline, true);
                                            concatenatedTypelineDocEleem.AppendChild(adoptedNode);
                                        }
                                    }
                                }

                                processedTypelineChunks.Add(concatenatedTypelineDocEleem);
                                // Skips the next chunk because it is already part of the merged
                                // one.
                                index++;
                            }
                            else
                            {
                                processedTypelineChunks.Add(ldProgramAsValidTypeLineChunks[index]);
                            }
                        }
                        else
                        {
                            processedTypelineChunks.Add(ldProgramAsValidTypeLineChunks[index]);
                        }

                    }
                    else
                    {
                        processedTypelineChunks.Add(ldProgramAsValidTypeLineChunks[index]);
                    }
                }
            
                return processedTypelineChunks;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateLdProgramValidTypeLineChunks", ex);

                return ldProgramAsValidTypeLineChunks;
            }

        }

        /// <summary>
        /// Starts from the original text and applies every recorded mapping as plain substring
        /// replacement of all occurrences, in dictionary enumeration order. Both sides are escaped
        /// because the section is serialized XML, where a statement "a&lt;b" appears as
        /// "a&amp;lt;b".
        /// </summary>
        private void UpdateVariableNamesForQuantum(string inputData,ref string outputData)
        {
            outputData = inputData;
            foreach (var variable in variableMappingForQuantum.Keys)
            {
                var escapedVariable = EscapeXmlText(variable);
                if (Contains(outputData, escapedVariable))
                {
                    outputData = outputData.Replace(escapedVariable, EscapeXmlText(variableMappingForQuantum[variable]));
                }            
            }

        }


        /// <summary>
        /// Escapes "&amp;" first so the entities added by the next two replacements are not escaped
        /// again. Example: "a&lt;b&amp;c" becomes "a&amp;lt;b&amp;amp;c". Quotes are not escaped.
        /// </summary>
        private static string EscapeXmlText(string text)
        {
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Shifts and appends the source linkFB nodes. For each instance present both in the source
        /// snapshot and in the output, the posY difference is computed, and every link end point
        /// that names that instance is moved by it. A posY that is not a number throws inside
        /// int.Parse, and the catch stops the update.
        /// </summary>
        private void UpdateFBNodeListNodes(XmlNode ldOutPutSourceNode)
        {
            try
            {
                XmlNode processedLinkFbNode = null;

                if (_linkFbNodeList.Count > 0)
                {

                    if (ldOutPutSourceNode != null)
                    {
                        // Final positions are read from the rebuilt output, so they include rows
                        // taken by generated blocks.
                        _allFfbBlockFinalPosYValue =
                            CreateDictionaryAllFfbBlock(ldOutPutSourceNode.ChildNodes);

                        _allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();

                        foreach (var initialData in _allFfbBlockInitialPosYValue)
                        {
                            foreach (var finalData in _allFfbBlockFinalPosYValue)
                            {
                                if (initialData.Key == finalData.Key)
                                {
                                    _allFfbBlockPosYDifferenceValue.Add(initialData.Key,
                                        int.Parse(finalData.Value, CultureInfo.InvariantCulture) -
                                        int.Parse(initialData.Value, CultureInfo.InvariantCulture));
                                }
                            }
                        }

                        // Clearing the snapshots means a later call without a new
                        // SortTextBoxListByPositionY finds no differences.
                        _allFfbBlockInitialPosYValue.Clear();
                        _allFfbBlockFinalPosYValue.Clear();
                        processedLinkFbNode = ProcessLinkFbNodeList(_linkFbNodeList, _allFfbBlockPosYDifferenceValue);
                    }
                    if (processedLinkFbNode != null)
                    {
                        // The helper returns a linkFB wrapper; only its children, the imported
                        // links, are appended.
                        foreach (XmlNode child in processedLinkFbNode.ChildNodes)
                        {
                            if (ldOutPutSourceNode.OwnerDocument != null)
                            {
                                var adoptedNode =
                                    ldOutPutSourceNode.OwnerDocument.ImportNode(child, true);
                                ldOutPutSourceNode.AppendChild(adoptedNode);
                            }
                        }
                    }

                    _linkFbNodeList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateFBNodeListNodes", ex);
            }
        }

        /// <summary>
        /// Shifts each group of claimed text boxes by how far its FFB instance moved, then appends
        /// the shifted boxes followed by the unclaimed ones. Example: boxes claimed by an instance
        /// that moved from 20 to 23 are moved down 3. Claimed boxes whose instance is missing from
        /// the output are not appended.
        /// </summary>
        private void UpdateTextBoxNodes(XmlNode ldOutPutSourceNode)
        {
            try
            {
                if (ldOutPutSourceNode != null)
                {
                    var allFfbBlockFinalPosYValue = CreateDictionaryAllFfbBlock(ldOutPutSourceNode.ChildNodes);

                    var allFfbBlockDifferenceValue = new Dictionary<string, int>();

                    foreach (var initialData in _allFfbBlockInitialPosYValueForTextBox)
                    {
                        foreach (var finalData in allFfbBlockFinalPosYValue)
                        {
                            if (initialData.Key == finalData.Key)
                            {
                                allFfbBlockDifferenceValue.Add(initialData.Key,
                                    int.Parse(finalData.Value, CultureInfo.InvariantCulture) -
                                    int.Parse(initialData.Value, CultureInfo.InvariantCulture));
                            }
                        }
                    }

                    _allFfbBlockInitialPosYValueForTextBox.Clear();
                    allFfbBlockFinalPosYValue.Clear();
                   ProcessTextBoxNodeListNew(_textBoxListBeforeCurrentInstance, allFfbBlockDifferenceValue);
                    _textBoxListBeforeCurrentInstance.Clear();

                    if (SortTextBoxNodeList.Count > 0)
                    {
                        // Boxes never claimed by an FFB instance are added without a position
                        // change.
                        _updatedTextBoxList.AddRange(SortTextBoxNodeList.Cast<XmlNode>().Select(textBox => textBox));
                    }

                    foreach (XmlNode textBox in _updatedTextBoxList)
                    {
                        if (ldOutPutSourceNode.OwnerDocument != null)
                        {
                            var adoptedNode =
                                ldOutPutSourceNode.OwnerDocument.ImportNode(textBox, true);
                            ldOutPutSourceNode.AppendChild(adoptedNode);
                        }
                    }

                    _updatedTextBoxList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateTextBoxNodes", ex);
            }

        }

        /// <summary>
        /// Runs the FFB, operate, compare, coil and contact alignment handlers on each typeLine of
        /// the chunk, changing the nodes in place. When converting, the output chunk holds the pull
        /// blocks, then the rewritten typeLines, then the push blocks. The node lists are cleared
        /// after every chunk, also in analysis mode.
        /// </summary>
        private XmlNode ProcessBlocksWhichNeedAlignmentConstraint(XmlNode ldProgramAsValidTypeLineChunk)
        {
            var generateLDPrg = new XmlDocument();
            generateLDPrg.LoadXml("<networkLD>\r\n" +
                                  "                            </networkLD>");
            var outputLdNode = generateLDPrg.DocumentElement;
            try
            {
                var typelineNodeList = ldProgramAsValidTypeLineChunk.ChildNodes;
                foreach (XmlNode typeLine in typelineNodeList)
                {
                    if ((typeLine != null))
                    {
                        XmlNodeList compareBlockNodeList = typeLine.SelectNodes(".//FFBBlock");
                        if (compareBlockNodeList != null && compareBlockNodeList.Count > 0)
                        {
                            ResolveAlignmentConstraintInFfbBlock(typeLine);
                        }
                        XmlNodeList operateBlockNodeList = typeLine.SelectNodes(".//operateBlock");
                        if (operateBlockNodeList != null && operateBlockNodeList.Count > 0)
                        {
                            ResolveAlignmentConstraintInOperateBlock(typeLine);
                        }
                        XmlNodeList ffbBlockNodeList = typeLine.SelectNodes(".//compareBlock");
                        if (ffbBlockNodeList != null && ffbBlockNodeList.Count > 0)
                        {
                            ResolveAlignmentConstraintInCompareBlock(typeLine);
                        }

                        XmlNodeList coilNodeList = typeLine.SelectNodes(".//coil");
                        if (coilNodeList != null && coilNodeList.Count > 0)
                        {
                            ResolveAlignmentConstraintInCoilContact(typeLine, controlType.Coil);
                        }
                        XmlNodeList contactNodeList = typeLine.SelectNodes(".//contact");
                        if (contactNodeList != null && contactNodeList.Count > 0)
                        {
                            ResolveAlignmentConstraintInCoilContact(typeLine, controlType.Contact);
                        }
                        _inputNodeList.Add(typeLine);
                    }
                }

                if (!PerformOnlyAnalysis)
                {
                    // The order sets the rung layout: generated pull blocks first, the original
                    // rung next, and push blocks last.
                    UpdateConvertedPullNodesToOutputLdProgram(outputLdNode);
                    UpdateConvertedExpressionToOutputLdProgram(outputLdNode);
                    UpdateConvertedPushNodesToOutputLdProgram(outputLdNode);
                }


                CleanUpAllTemporaryData();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessBlocksWhichNeedAlignmentConstraint", ex);
            }
            return outputLdNode;
        }

        /// <summary>
        /// Converts each compare expression. Bracket indexes containing +, -, * or / are first
        /// masked, because the tokenizer splits at those operators and the variable would not be
        /// recognized. Example: "arr[i+1] &gt; 5" becomes "arr[umactemp0] &gt; 5" for conversion,
        /// and "[i+1]" is put back afterwards. Push and pull nodes are generated when converting.
        /// </summary>
        private void ResolveAlignmentConstraintInCompareBlock(XmlNode inputNode)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated = GetInvalidStatementsFromCompareBlock(inputNode);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (string variable in listOfVariablesNeedToBeTreated)
                    {
                        Dictionary<string, string> tempVariable = new Dictionary<string, string>();
                        var processedvariable = variable;
                        // Matches each bracketed index with its brackets, for example "[i+1]".
                        MatchCollection regexmatches = Regex.Matches(processedvariable, @"\[([^\]]*)\]", RegexOptions.IgnoreCase);
                        int regexMatchIndex = 0;
                        foreach (var indexstring in regexmatches)
                        {
                            if (new[] { "+", "-", "*", "/" }.Any(c => indexstring.ToString().Contains(c)))
                            {
                                string tempString = "[umactemp" + regexMatchIndex.ToString() + "]";
                                tempVariable.Add(tempString, indexstring.ToString());
                                // The replace acts on all identical bracket texts at once; the
                                // counter only advances for masked indexes.
                                processedvariable = processedvariable.Replace(indexstring.ToString(), tempString);
                                regexMatchIndex++;
                            }
                        }
                        var convertedVariable = ConvertExpressionForAlignmentConstraint(processedvariable);
                        if (tempVariable.Count > 0)
                        {
                            foreach (var variableString in tempVariable)
                            {
                                if (convertedVariable.Contains(variableString.Key))
                                {
                                    // Restores the original index text in place of the
                                    // placeholder.
                                    convertedVariable = convertedVariable.Replace(variableString.Key, variableString.Value);
                                }
                            }
                        }
                        validVarData.Add(convertedVariable);
                    }

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidStatementsInCompareBlock(validVarData, inputNode);
                        PullXmlNodeGenerationForCompareAndOperateBlock();
                        PushXmlNodeGenerationForCompareAndOperateBlock();
                    }
                    // Cleared in both modes so statements from this block are not turned into
                    // nodes for the next one.
                    listOfVariablesNeedToBeTreated.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInCompareBlock", ex);
            }
        }

        /// <summary>
        /// Same flow as the compare handler for operate statements, without index masking.
        /// </summary>
        private void ResolveAlignmentConstraintInOperateBlock(XmlNode inputNode)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated =
                    GetInvalidStatementsFromOperateBlock(inputNode);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (var variable in listOfVariablesNeedToBeTreated)
                    {
                        string convertedVariable = ConvertExpressionForAlignmentConstraint(variable);

                        validVarData.Add(convertedVariable);
                    }

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidStatementsInOperateBlock(validVarData, inputNode);
                        PullXmlNodeGenerationForCompareAndOperateBlock();
                        PushXmlNodeGenerationForCompareAndOperateBlock();
                    }
                    listOfVariablesNeedToBeTreated.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInOperateBlock", ex);
            }
        }

        /// <summary>
        /// Rewrites FFB parameters that use alignment-flagged variables and generates FFB-style
        /// push and pull blocks for them. Text boxes just above the block are claimed first, using
        /// the original positions.
        /// </summary>
        private void ResolveAlignmentConstraintInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var listOfVariablesNeedToBeTreated = GetVariablesWhichNeedAlignmentConstraint(inputNode);

                if (!PerformOnlyAnalysis)
                {
                    ProcessAllTextBoxNodesAheadOfFfbNode(inputNode);
                }

                if ((listOfVariablesNeedToBeTreated != null) && (listOfVariablesNeedToBeTreated.Count > 0))
                {
                    Dictionary<string, string> validVarData = GetValidDataForInvalidAlignmentConstraint(listOfVariablesNeedToBeTreated);

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidParamsInFfbBlock(validVarData, inputNode);
                        PullXmlNodeGeneration();
                        PushXmlNodeGeneration();
                    }
                    PullList.Clear();
                    PushList.Clear();
                    listOfVariablesNeedToBeTreated.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInFfbBlock", ex);
            }
        }

        /// <summary>
        /// This method resolves Invalid Descriptor In All Blocks of Graphical Language Program
        /// </summary>
        /// <param name="graphicProgram">GraphicProgram</param>
        /// <param name="inputData">Input Data</param>
        /// <returns>Code after Invalid Descriptor Replacement</returns>
        private string ResolveInvalidDescriptorsInAllBlocks(IGraphicalProgram graphicProgram,
            string inputData)
        {
            try
            {
                var result = string.Empty;
                var inputDataDoc = new XmlDocument();
                inputDataDoc.LoadXml(string.Format("<root>{0}</root>", inputData));
                var inputDataDocElement = inputDataDoc.DocumentElement;
                if (inputDataDocElement != null)
                {
                    var ldProgramAsValidTypeLineChunks = CreateLdProgramValidTypeLineChunks(graphicProgram,
                        inputDataDocElement);

                    if (!PerformOnlyAnalysis)
                    {
                        // Reads the operate statements before they are rewritten to find
                        // overlapping %MW use.
                        ValidateAddressOverlapping(ldProgramAsValidTypeLineChunks);
                    }

                    if (!PerformOnlyAnalysis)
                    {
                        SortTextBoxListByPositionY();
                    }


                    var outputLdDoc = new XmlDocument();
                    outputLdDoc.LoadXml("<networkLD>\r\n" +
                                        "                       </networkLD>");
                    var outputLdNode = outputLdDoc.DocumentElement;

                    foreach (XmlNode ldProgramAsValidTypeLineChunk in ldProgramAsValidTypeLineChunks)
                    {
                        var generatedLdPrg =
                            ProcessInvalidDescriptorBlocks(ldProgramAsValidTypeLineChunk);
                        if (!PerformOnlyAnalysis)
                        {
                            if (outputLdNode != null)
                            {
                                foreach (XmlNode child in generatedLdPrg.ChildNodes)
                                {
                                    if (outputLdNode.OwnerDocument != null)
                                    {
                                        var adoptedNode =
                                            outputLdNode.OwnerDocument.ImportNode(child, true);
                                        outputLdNode.AppendChild(adoptedNode);
                                    }
                                }
                            }

                        }

                    }

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateTextBoxNodes(outputLdNode);
                        UpdateFBNodeListNodes(outputLdNode);

                        if (outputLdNode != null)
                        {
                            if (outputLdNode.ParentNode != null)
                            {
                                result = outputLdNode.ParentNode.InnerXml;
                            }
                        }

                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInAllBlocks", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// For each chunk, finds odd %MD or %MF descriptors in its operate statements, expands each
        /// to the %MW words it spans, and queues a message for each statement that mentions one of
        /// those words. Example: %MD5 spans %MW5 and %MW6, so "%MW6 := 1;" produces a message,
        /// while "%MW60" does not because the match may not be followed by a digit. The match is
        /// case-sensitive.
        /// </summary>
        private void ValidateAddressOverlapping(List<XmlNode> ldProgramAsValidTypeLineChunks)
        {
            foreach (var ldProgramAsValidTypeLineChunk in ldProgramAsValidTypeLineChunks)
            {
                List<string> listOfVariablesNeedToBeTreated = GetInvalidStatementsFromOperateBlock(ldProgramAsValidTypeLineChunk);

                var invalidDescriptors =
                    FindInvalidDescriptorsInOperateBlock(listOfVariablesNeedToBeTreated);

                var listOfAddresses = FindListOfAddresses(invalidDescriptors);

                foreach (var variable in listOfVariablesNeedToBeTreated)
                {
                    foreach (var address in listOfAddresses)
                    {
                        if (Regex.IsMatch(variable, Regex.Escape(address) + @"(?!\d)"))
                        {
                            _addressOverlappingStringsList.Add(Resources.ResourceLoader.GetResource("OverlappingMemoryUsage") as string + " " + address);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns %MD and %MF tokens whose first number is odd, such as "%MD7" or "%MD7[2]";
        /// "%MD8" is skipped. It also refreshes _listNeedPush and adds the written targets to
        /// WriteAddressData. A token with no digits makes int.Parse throw, and the exception passes
        /// to the caller.
        /// </summary>
        private List<string> FindInvalidDescriptorsInOperateBlock(List<string> operateBlockStatements)
        {
            var result = new List<string>();

            foreach (var operateBlockStatement in operateBlockStatements)
            {
                var expressionTokens = new List<string>();

                expressionTokens.AddRange(operateBlockStatement.Split(_terminatingTokens, StringSplitOptions.None));

                GetStringsWhichNeedPushForInvalidDescriptor(operateBlockStatement);

                expressionTokens.RemoveAll(x => x ==String.Empty);

                expressionTokens = GetValidTokensForInvalidDescriptor(expressionTokens);

                foreach (var token in expressionTokens)
                {
                    if ((token.ToUpper().StartsWith("%MD") || token.ToUpper().StartsWith("%MF")))
                    {
                        // The first run of digits is the base address, so "%MD7:2" is judged by 7.
                        if (int.Parse(Regex.Match(token, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) % 2 != 0)
                        {
                            result.Add(token);
                        }
                    }
                }
            }

            return result;

        }

        /// <summary>
        /// Expands odd double-word descriptors into the %MW words they cover; each regex is
        /// anchored, so a token matches at most one form. Examples: "%MD5" gives %MW5 and %MW6;
        /// "%MD5:3" gives 3 * 2 = 6 words, %MW5 to %MW10; "%MD5[2]" starts at 5 + 2 * 2 = 9 and
        /// gives %MW9 and %MW10.
        /// </summary>
        private List<string> FindListOfAddresses(List<string> listOfInvalidDescriptors)
        {

            var result = new List<string>();

            foreach (var invalidDescriptor in listOfInvalidDescriptors)
            {
                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)$", RegexOptions.IgnoreCase))
                {
                    var address = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);

                    result.Add("%MW" + address.ToString());
                    result.Add("%MW" + (address + 1).ToString());
                }

                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    var address = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    // The count after the colon is in double words, so it is doubled to get %MW
                    // words.
                    var count = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)$", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) * 2;


                    for (int i = 0; i < count; i++)
                    {
                        result.Add("%MW" + (address + i).ToString());
                    }
                }

                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    var address = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    // The index is in double words, so it is doubled to get the word offset.
                    var additionalAddress = int.Parse(Regex.Match(invalidDescriptor, @"\[(\d+)\]$", RegexOptions.IgnoreCase).ToString().Replace("[", string.Empty).Replace("]", string.Empty), CultureInfo.InvariantCulture) * 2;
                    var totalAddress = address + additionalAddress;
                
                        result.Add("%MW" + (totalAddress).ToString());
                        result.Add("%MW" + (totalAddress+ 1).ToString());
                    
                }

                // Example: for %MD5[2]:3 the base is 5, and i runs from 2 * 2 = 4 up to, but not
                // including, 4 + 3 * 2 = 10. That gives %MW9 to %MW14.
                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    var startingAddress = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    var endingAddress = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)$", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) * 2;
                    var additionalAddress = int.Parse(Regex.Match(invalidDescriptor, @"\[(\d+)\]", RegexOptions.IgnoreCase).ToString().Replace("[", string.Empty).Replace("]", string.Empty), CultureInfo.InvariantCulture) * 2;

                    var totalAddress = startingAddress;


                    for (int i = additionalAddress; i < additionalAddress + endingAddress; i++)
                    {
                        result.Add("%MW" + (totalAddress + i).ToString());
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// For each instance with both a claimed text-box group and a position difference, moves
        /// every box of the group by that difference and queues it for output. Boxes without
        /// objPosition are queued unchanged.
        /// </summary>
        private void ProcessTextBoxNodeListNew(Dictionary<string, List<XmlNode>> textBoxListBeforeCurrentInstance, Dictionary<string, int> allFfbBlockPosYDifferenceValue)
        {
            try
            {
                foreach (var instanceWiseData in textBoxListBeforeCurrentInstance)
                {
                    foreach (var instanceData in allFfbBlockPosYDifferenceValue)
                    {
                        if (instanceData.Key == instanceWiseData.Key)
                        {
                            foreach (var textBoxNode in instanceWiseData.Value)
                            {
                                var objPositionNode = textBoxNode.SelectSingleNode("./objPosition");
                                if (objPositionNode != null)
                                {
                                    if (objPositionNode.Attributes != null)
                                        objPositionNode.Attributes.GetNamedItem("posY").Value =
                                            (int.Parse(objPositionNode.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture) +
                                             instanceData.Value).ToString(CultureInfo.InvariantCulture);
                                }

                                _updatedTextBoxList.Add(textBoxNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessTextBoxNodeListNew", ex);
            }
        }

        /// <summary>
        /// Copies the links into a new linkFB wrapper and moves their end points. For each link,
        /// the first child is treated as the source and the second as the destination. The first
        /// attribute of each is compared with instance names, and the second attribute of its first
        /// child is taken as posY. Attributes are read by position, so their order in the source
        /// matters. The difference dictionary passed in is cleared at the end.
        /// </summary>
        private XmlNode ProcessLinkFbNodeList(List<XmlNode> linkFbNodeList, Dictionary<string, int> allFfbBlockDifferenceValue)
        {
            var linkFbDoc = new XmlDocument();
            linkFbDoc.LoadXml("<linkFB>\r\n" +
                                  "                       </linkFB>");
            var linkFbNode = linkFbDoc.DocumentElement;

            try
            {

                foreach (XmlNode linkFbBlock in linkFbNodeList)
                {
                    if (linkFbNode != null)
                    {
                        if (linkFbNode.OwnerDocument != null)
                        {
                            var adoptedNode = linkFbNode.OwnerDocument.ImportNode(linkFbBlock, true);
                            linkFbNode.AppendChild(adoptedNode);
                        }
                    }
                }

                if (linkFbNode != null)
                {
                    foreach (XmlNode node in linkFbNode)
                    {

                        //linkSource start.
                        XmlAttributeCollection firstAttributeCollectionofChildElement = node.ChildNodes[0].Attributes;

                        if (firstAttributeCollectionofChildElement != null)
                        {
                            // ReplaceLinkedParametersForLD re-creates parentObjectName with Remove
                            // and Append, which moves it to the end of the attribute list, so this
                            // positional read sees a different attribute for renamed links.
                            var firstAttribute = firstAttributeCollectionofChildElement[0].Value;

                            foreach (var data in allFfbBlockDifferenceValue)
                            {
                                if (data.Key == firstAttribute)
                                {
                                    XmlAttributeCollection newXmlAttributeCollection = node.ChildNodes[0].ChildNodes[0].Attributes;
                                    if (newXmlAttributeCollection != null)
                                    {
                                        int valueOfPosY = int.Parse(newXmlAttributeCollection[1].Value,
                                            CultureInfo.InvariantCulture);
                                        newXmlAttributeCollection[1].Value =
                                            (valueOfPosY + data.Value).ToString(
                                                CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                        //linkSource end

                        //linkDestination start.
                        XmlAttributeCollection attributeCollectionofSecondChildElement = node.ChildNodes[1].Attributes;

                        if (attributeCollectionofSecondChildElement != null)
                        {
                            var secondAttribute = attributeCollectionofSecondChildElement[0].Value;

                            foreach (var data in allFfbBlockDifferenceValue)
                            {
                                if (data.Key == secondAttribute)
                                {
                                    XmlAttributeCollection newXmlAttributeCollection = node.ChildNodes[1].ChildNodes[0].Attributes;
                                    if (newXmlAttributeCollection != null)
                                    {
                                        int valueOfPosY = int.Parse(newXmlAttributeCollection[1].Value, CultureInfo.InvariantCulture);
                                        newXmlAttributeCollection[1].Value = (valueOfPosY + data.Value).ToString(CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                        }
                        //linkDestination end.

                    }
                }


                allFfbBlockDifferenceValue.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessLinkFbNodeList", ex);
            }
            return linkFbNode;
        }

        /// <summary>
        /// Replaces %MD, %MF, %KD and %KF descriptors in an expression with generated tags and
        /// queues their push or pull statements. Text without them only gets the line-break
        /// clean-up. In analysis mode the tags are counted but the text is not changed.
        /// </summary>
        public string ConvertExpressionForInvalidDescriptor(string expression)
        {
            try
            {
                if (expression != null)
                {
                    if (expression.ToUpper().Contains("%MD") ||
                        expression.ToUpper().Contains("%MF") || (expression.ToUpper().Contains("%KD") || expression.ToUpper().Contains("%KF")))
                    {
                        // Fills _validTokens and _expressionMapping and generates push or pull
                        // statements for each descriptor.
                        ParseAndGenerateForExpressions(expression, string.Empty);

                        if (!PerformOnlyAnalysis)
                        {
                            foreach (var token in _validTokens)
                            {
                                List<string> generatedParameters = _expressionMapping[token];
                                // For repeated tokens, a regex replaces every occurrence that is
                                // not followed by ":digits", "[" or a word character, so "%MD4"
                                // does not match inside "%MD40" or "%MD4:2". Spaces after a match
                                // are consumed and one space is added. Example: "%MD4 + %MD4"
                                // becomes "TAG + TAG ".
                                if (CountStringOccurrences(expression, token) > 1)
                                {
                                    String Pattern = Regex.Escape(token) + @"\s*(?!:\s*\d+|\[|\w+)";
                                    String Replacement = generatedParameters[0] + " ";
                                    expression = Regex.Replace(expression, Pattern, Replacement);
                                }
                                else if (expression != null)
                                {
                                    // For a single occurrence, a space is inserted when the token
                                    // follows a non-space character. Example: "x:=%MD2;" becomes
                                    // "x:= TAG;".
                                    var index = expression.IndexOf(token, StringComparison.Ordinal);
                                    if (index > 0)
                                    {
                                        expression = !char.IsWhiteSpace(expression[index - 1]) ? expression.Replace(token, " " + generatedParameters[0]) : expression.Replace(token, generatedParameters[0]);
                                    }
                                    else if (index == 0)
                                    {
                                        expression = expression.Replace(token, generatedParameters[0]);
                                    }
                                }
                            }

                            _validTokens.Clear();
                            _expressionMapping.Clear();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ConvertExpressionForInvalidDescriptor", ex);
            }
            // Outside the try, so every returned expression has runs of CR and LF characters
            // collapsed to one Environment.NewLine.
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }

        /// <summary>
        /// This method converts the expression for variables which need alignment constraint treatment.
        /// </summary>
        /// <param name="expression">expression string</param>
        /// <returns>Validated Expression</returns>
        private string ConvertExpressionForAlignmentConstraint(string expression)
        {
            try
            {
                ParseAndGenerateForAlignmentConstraint(expression);
                if (!PerformOnlyAnalysis)
                {
                    foreach (var token in _validTokens)
                    {
                        List<string> generatedParameters = _expressionMapping[token];
                        expression = expression.Replace(token, generatedParameters[0]);
                    }
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ConvertExpressionForAlignmentConstraint", ex);
            }
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }


        /// <summary>
        /// This method Generates Variable Parametrs and Push pull statements are added to list.
        /// </summary>
        /// <param name="token">Token Input</param>
        private void GenerateAndUpdatePushPullStatementsForAlignmentConstraint(string token)
        {
            try
            {
                List<string> tokenParameters = _expressionMapping[token];

                // Built from mapping entries 0, 2 and 1 of the token's list.
                VariableToTokenMapping data = new VariableToTokenMapping(token, tokenParameters[0],tokenParameters[2],tokenParameters[1],"");

                if (PerformOnlyAnalysis)
                {
                    var pullPushGenerator = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, tokenParameters[2]) as IDataTypePushPullGenerator;
                    if (pullPushGenerator != null)
                        pullPushGenerator.Analyze(token);
                }
                else
                {
                    DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("OddAddressManipulation") as string, token, tokenParameters[1]);

                    if (CheckIsPushNeeded(token))
                    {
                        data.OperationType = "Push";
                        PushPullStatement =
                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, tokenParameters[2])
                                .GeneratePullPushStatementForDataType(data);
                        if (!PushPullStatement.Equals(string.Empty))
                        {
                            PushList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(data.OperationType, token);
                        }
                    }
                    else
                    {
                        data.OperationType = "Pull";
                        PushPullStatement =VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, tokenParameters[2]).GeneratePullPushStatementForDataType(data);
                        if (!PushPullStatement.Equals(string.Empty))
                        {
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(data.OperationType, token);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdatePushPullStatementsForAlignmentConstraint", ex);
            }
        }


        /// <summary>
        /// This method iterates the whole expression and converts the invalid variable which needs Alignment Constraint replacement
        /// </summary>
        /// <param name="expression">st expression</param>
        private void ParseAndGenerateForAlignmentConstraint(string expression)
        {
            try
            {
                if (CheckIfExpressionIsComment(expression))
                    return;

                expression = GetExpressionByExcludingComments(expression);

                var expressionTokens = new List<string>();
               
                expressionTokens.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.None));

                // Computed before the tokens are filtered; it also sets _listNeedPush, which
                // CheckIsPushNeeded reads later.
                List<string> listNeedPush = GetStringsWhichNeedPushForAlignmentConstraint(expression);

                expressionTokens.RemoveAll(x => x ==String.Empty);
                expressionTokens = GetValidTokensForAlignmentConstraint(expressionTokens);


                foreach (var token in expressionTokens)
                {
                    if (!token.All(char.IsDigit) && token.Trim() != string.Empty)
                    {
                        var variableTagExlucingIndex = token;
                        if (token.Contains("[") ||token.Contains("."))
                        {
                            //filtering the variable name exclude all type of index
                            variableTagExlucingIndex = (Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase)).ToString();
                        }
                        var elementaryVariables = _unityModel.GetVariableInstancesData().UnityElmentaryVariables;
                        // Looks in the full elementary variable list, not only the flagged one, so
                        // the parent data type and addresses are available.
                        var variable = elementaryVariables.FirstOrDefault(v =>(v.Name!=null)&& string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                        
                        //Multidimensional array and structure variables are handled by dedicated push/pull commands
                        if (variable != null)
                        {
                            if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                            {
                                if (CheckForMultiDimArrayStruct(variable.ParentVariableDataType))
                                {
                                    PullPush operation;
                                    string pushpullCommand = string.Empty;
                                    // A token with "[" but no "]" is a fragment left after
                                    // splitting inside an index. Example: "arr[i + 1]" yields
                                    // "arr[i". It counts as written when some written text, such
                                    // as "arr[i+1]", starts with the fragment.
                                    if (token.Contains("[") && !token.Contains("]"))
                                    {
                                        operation = PullPush.Pull;
                                        foreach (var pushVariable in listNeedPush.Where(pushVariable => pushVariable.StartsWith(token)))
                                        {
                                            operation = PullPush.Push;
                                        }
                                    }
                                    else
                                    {
                                        // Complete tokens must equal a written text exactly to
                                        // count as a push.
                                        operation = listNeedPush.Contains(token) ? PullPush.Push : PullPush.Pull;
                                    }

                                    if (variable.ParentVariableDataType == ParentDataType.IsStruct)
                                    {
                                        GeneratePushPullCommandsForDataStructure(variable, operation,
                                            DfbDataInstances, out pushpullCommand);
                                    }
                                    else
                                    {
                                        GeneratePushPullCommandsForMultiDimensionArray(variable, operation,
                                            DfbDataInstances, out pushpullCommand);
                                    }

                                    if (operation == PullPush.Push)
                                    {
                                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push",
                                            pushpullCommand);
                                    }

                                    if (operation == PullPush.Pull)
                                    {
                                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull",
                                            pushpullCommand);
                                    }

                                    // Arrays and structures handled by commands skip the generic
                                    // mapping below.
                                    continue;
                                }
                            }

                            if(PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                            {
                                if(CheckForOneDimArray(variable.ParentVariableDataType))
                                {
                                    PullPush operation;
                                    string pushpullCommand = string.Empty;
                                    if (token.Contains("[") && !token.Contains("]"))
                                    {
                                        operation = PullPush.Pull;
                                        foreach (var pushVariable in listNeedPush.Where(pushVariable => pushVariable.StartsWith(token)))
                                        {
                                            operation = PullPush.Push;
                                        }
                                    }
                                    else
                                    {
                                        operation = listNeedPush.Contains(token) ? PullPush.Push : PullPush.Pull;
                                    }

                                    GeneratePushPullCommandsForOneDimensionArray(variable,operation,
                                        DfbDataInstances, out pushpullCommand);

                                    // Uses the old type text when it declares an array, otherwise
                                    // the new type.
                                    var variabledatastring = variable.OldVariableDataType.ToUpper().Contains("ARRAY[") ? variable.OldVariableDataType : variable.NewVariableDataType;

                                    if (PerformOnlyAnalysis)
                                    {
                                        // Array name is the text before the last "[", or the whole
                                        // token when there is none; "arr[i" gives "arr".
                                        string arrayName =string.IsNullOrEmpty(Regex.Match(token, @".*(?=\[)").ToString()) ? token : Regex.Match(token, @".*(?=\[)").ToString();

                                        var pullPushGenerator = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(arrayName, variabledatastring) as IDataTypePushPullGenerator;
                                        if (pullPushGenerator != null)
                                            pullPushGenerator.Analyze(token);
                                    }
                                    else
                                    {
                                        var operationString = operation == PullPush.Pull ? "Pull" : "Push";
                                        var dfbName =
                                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, variabledatastring)
                                                .GetDfbInstanceNameForDataType(operationString);
                                        var dfbType =
                                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, variabledatastring)
                                                .GetDfbTypeForDataType(operationString);
                                        _unityModel.GetVariableInstancesData()
                                            .UpdateVariablelist(dfbName, dfbName, dfbType, dfbType, string.Empty);
                                        if (operation == PullPush.Push)
                                        {
                                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push",
                                                pushpullCommand);
                                        }

                                        if (operation == PullPush.Pull)
                                        {
                                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull",
                                                pushpullCommand);
                                        }
                                    }

                                    continue;
                                }
                            }

                            // Matches a name followed by a simple bracket index such as "arr[3]"
                            // or "arr[%MW5]". These get a generated tag, while plain names map to
                            // themselves.
                            if (
                                Regex.IsMatch(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase))
                            {
                                GenerateAndUpdateVariableParamsForAlignmentConstraint(token);
                            }
                            else if (!_expressionMapping.ContainsKey(token))
                            {
                                // A plain variable keeps its name as the replacement text; only
                                // the push or pull statement is added.
                                _expressionMapping.Add(token, new List<string> { variable.Name, variable.OldVariableAddress, variable.OldVariableDataType });
                            }
                            GenerateAndUpdatePushPullStatementsForAlignmentConstraint(token);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateForAlignmentConstraint", ex);
            }
        }

        /// <summary>
        /// Keeps trimmed tokens whose base name matches a flagged variable, ignoring case. Example:
        /// with arr flagged, "arr[2]", "5" and "x" give only "arr[2]".
        /// </summary>
        private List<string> GetValidTokensForAlignmentConstraint(List<string> expressionTokens)
        {
            var validTokens = new List<string>();

            try
            {
                foreach (var expressionToken in expressionTokens)
                {
                    var strtoken = expressionToken.Trim();
                    //Matching the variable excluding any index token
                    string variableTagExlucingIndex = strtoken;
                    if (strtoken.Contains("[") || strtoken.Contains("."))
                    {
                        variableTagExlucingIndex = (Regex.Match(strtoken, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase)).ToString();
                    }
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => (variable.Name!=null)&& string.Equals(variable.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        validTokens.Add(strtoken);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidTokensForAlignmentConstraint", ex);
            }

            return validTokens;
        }

        /// <summary>
        /// Treats text as a pure comment only when it both starts with "(*" and ends with "*)", so
        /// "(* a *) x := 1; (* b *)" counts as a comment and is skipped. Empty text is skipped too.
        /// </summary>
        private bool CheckIfExpressionIsComment(string expression)
        {
            return (expression.StartsWith("(*") && expression.EndsWith("*)")) || expression == string.Empty;
        }

        /// <summary>
        /// Returns the text after the last "*)". Example: "(* note *) x := %MD2;" gives " x :=
        /// %MD2;". Code before that comment is dropped as well, and "*)" at the very start leaves
        /// the text unchanged.
        /// </summary>
        private string GetExpressionByExcludingComments(string expressionWithComments)
        {
            try
            {
                string newExpression = expressionWithComments;
                string substring = "*)";
                int idxCommentEnd = expressionWithComments.LastIndexOf(substring, StringComparison.CurrentCulture);
                if (idxCommentEnd > 0)
                {
                    newExpression = expressionWithComments.Substring(idxCommentEnd + substring.Length);
                }
                return newExpression;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetExpressionByExcludingComments", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a new written-variable list for the expression: an FB output target, all of the
        /// text when forcePushGeneration is set, and every assignment target. Each candidate is
        /// kept only if its base name is a flagged variable. The list replaces _listNeedPush and is
        /// also added to WriteAddressData.
        /// </summary>
        public List<string> GetStringsWhichNeedPushForAlignmentConstraint(string expression)
        {
            _listNeedPush = new List<string>();
            try
            {
                //This checks if the Variable needs Alignment constraint is found in the Function.
                if (expression == null) return _listNeedPush;

                // Regex.Match never returns null, so without an "OUT =>" target this yields an
                // empty string.
                var outputVariableMatch =  Regex.Match(expression, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                string outPustVariable = string.Empty;
                if(outputVariableMatch!=null)
                {
                    outPustVariable = outputVariableMatch.ToString().Trim();
                }
                string variableTagExlucingIndex = outPustVariable;

                // For coils the whole variable text counts as written, so its later token gets a
                // push.
                if (forcePushGeneration)
                {
                    outPustVariable = expression;
                    variableTagExlucingIndex = expression;
                }

                if (outPustVariable != null && (outPustVariable.Contains("[")|| outPustVariable.Contains(".")))
                {
                    //filtering the variable name exclude all type of index
                    variableTagExlucingIndex = (Regex.Match(outPustVariable, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase)).ToString();
                }

                if (!string.IsNullOrEmpty(variableTagExlucingIndex))
                {
                    var outputVariableName = variableTagExlucingIndex.Trim();
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => (variable.Name != null) && string.Equals(variable.Name, outputVariableName, StringComparison.InvariantCultureIgnoreCase)) && outPustVariable != null)
                    {
                        _listNeedPush.Add(outPustVariable.Trim());
                    }
                }

                // Spaces are removed, but line breaks remain and serve as the whitespace the
                // lookbehind needs. Example: "x := a;\r\ny := b;" yields "x" and "y". A target
                // that follows ";" on the same line is not matched.
                var matches = Regex.Matches(expression.Replace(" ", string.Empty), @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)", RegexOptions.IgnoreCase);

                foreach (var variable in matches)
                {
                    variableTagExlucingIndex = ((Match)variable).Value;
                    variableTagExlucingIndex = variableTagExlucingIndex.Trim();
                    if (variableTagExlucingIndex.Contains("[") || (variableTagExlucingIndex.Contains(".")))
                    {
                        variableTagExlucingIndex = (Regex.Match(variableTagExlucingIndex, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase)).ToString();
                    }

                    if (UnityVariablesNeedAlignmentCorectionList.Any(var => (var.Name != null) && string.Equals(var.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        _listNeedPush.Add(((Match)variable).Value.Trim());
                    }
                }
                WriteAddressData.AddRange(_listNeedPush);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetStringsWhichNeedPushForAlignmentConstraint", ex);
            }
            return _listNeedPush;
        }

        /// <summary>
        /// Generates a tag, type and address for a descriptor token. In analysis mode only the tag
        /// analyzer runs and an empty string is returned. When converting, a valid tag is
        /// registered with the model, reported, mapped in _expressionMapping and added to
        /// _validTokens. A "NOT_SUPPORTED" tag is logged and the token itself is returned without a
        /// mapping.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForInvalidDescriptor(string token)
        {
            try
            {
                bool isValidTagFound = false;
                string variableName = string.Empty;
                string variableTag = string.Empty;
                if ((token.ToUpper().Contains("%MD") || token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") ||
                     token.ToUpper().Contains("%KF")))
                {


                    if (PerformOnlyAnalysis)
                    {
                        if (VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token) is IVariableTagGenerator tagGenerator) tagGenerator.Analyze(token);
                    }
                    else
                    {
                        variableTag = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);

                        // An over-long tag is kept for the report and replaced by a shortened one.
                        // Example: a 33-character tag is passed to
                        // GetNewVariableNameTaggedIndexVar.
                        if (variableTag.Length > MaxTagCharAllowed)
                        {
                            variableName = variableTag;
                            variableTag = _tagModifier.GetNewVariableNameTaggedIndexVar(variableTag);
                        }
                       
                        // The NOT_SUPPORTED test runs after shortening, so it checks the final
                        // tag.
                        if (variableTag != "NOT_SUPPORTED")
                        {
                            isValidTagFound = true;
                        }
                        else
                        {
                            LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                            variableTag = token;
                        }

                        string variableTypeTemp = VariableManager.VariableTypeGenFactory.GetDirectAddressHandler(token).GenerateVariableType(token);


                        string variableAddress = VariableManager.VariableAddrGenFactory.GetDirectAddressHandler(token).GenerateVariableAddress(token);


                        if (isValidTagFound)
                        {
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(token, variableTag, variableTypeTemp, variableTypeTemp, variableAddress);
                            _validTokens.Add(token);

                            // The report names the long tag only when shortening took place.
                            if (string.IsNullOrEmpty(variableName))
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementInvalidDesc") as string, token, variableTag);
                            }
                            else
                            { 
                                DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementInvalidDescVariableName") as string, token, variableName, variableTag);
                            }
                            if (!_expressionMapping.ContainsKey(token))
                            {
                                _expressionMapping.Add(token, new List<string> { variableTag, variableTypeTemp, variableAddress });

                            }
                        }
                    }
                }

                return variableTag;

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdateVariableParamsForInvalidDescriptor", ex);
                return string.Empty;
            }

        }


        /// <summary>
        /// Generates a tag for an indexed alignment-flagged token such as "arr[3]". Tokens whose
        /// base name is not flagged are returned unchanged. A tag over 32 characters is shortened,
        /// using the base name as well when that name is over 27 characters. A supported tag is
        /// registered with its new data type, reported and mapped; otherwise the token is returned.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForAlignmentConstraint(string token)
        {
            try
            {
                var variableTagExlucingIndex = token;
                string variableName = string.Empty;
                if (token.Contains("["))
                {
                    // A narrower pattern than elsewhere: only a simple bracket index is stripped,
                    // so "st.x" keeps the dot and its lookup fails.
                    variableTagExlucingIndex = (Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase)).ToString();
                }
                var variable = UnityVariablesNeedAlignmentCorectionList.FirstOrDefault(v => (v.Name!=null)&&string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));

                if (variable == null)
                {
                    return token;
                }

                string variableTag = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);

                if (variableTag.Length > MaxTagCharAllowed)
                {
                    variableName = variableTag;
                    if (variableTagExlucingIndex.Length > MaxVariableNameCharAllowed)
                    {
                        variableTag = _tagModifier.GetNewVariableNameIndexVar(variableTag, variableTagExlucingIndex);
                    }
                    else
                    {
                        variableTag = _tagModifier.GetNewVariableNameTaggedIndexVar(variableTag);
                    }
                }

                if (variableTag != "NOT_SUPPORTED")
                {
                    _validTokens.Add(token);
                    var variableDataType =VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variable.OldVariableDataType).GetNewDataType(variable.OldVariableDataType);
                    // Reported only when the handler gives a different type from the old one.
                    if (!variableDataType.Equals(variable.OldVariableDataType))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("TypeReplacement") as string, token, variable.OldVariableDataType, variableDataType);
                    }
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(token, variableTag, variable.OldVariableDataType, variableDataType, string.Empty);
                    if (string.IsNullOrEmpty(variableName))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementAlignmentConst") as string, token, variableTag);
                    }
                    else
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementAlignmentConstVariableName") as string, token, variableName, variableTag);
                    }
                    if (!_expressionMapping.ContainsKey(token))
                    {
                        _expressionMapping.Add(token, new List<string> { variableTag, variable.OldVariableAddress, variable.OldVariableDataType });
                    }
                }
                else
                {
                    LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                    variableTag = token;
                }
                return variableTag;

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdateVariableParamsForAlignmentConstraint", ex);
                return string.Empty;
            }

        }


        /// <summary>
        /// Creates the push or pull statement for a descriptor token that has a converter-added
        /// variable. A token found in the written list, which this call consumes, gets a push; any
        /// other gets a pull. Tokens without a variable, such as those with unsupported tags, are
        /// skipped. A non-empty statement also registers its conversion block instance.
        /// </summary>
        private void GenerateAndUpdatePushPullStatementsForInvalidDescriptors(string token, string pushPullFlag)
        {
            try
            {
                if (token.ToUpper().Contains("%MD") || token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") ||
                    token.ToUpper().Contains("%KF"))
                {
                    _unityModel.GetVariableInstancesData().ConverterAddedVariables.TryGetValue(token,
                        out var globaldataVariable);

                    if (globaldataVariable == null) return;

                    if (CheckIsPushNeeded(token))
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token)
                            .GeneratePullPushStatement(token, globaldataVariable.Name, "PUSH");

                        if (PushPullStatement != "")
                        {
                            PushList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push",
                                PushPullStatement);
                        }
                    }
                    else
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, globaldataVariable.Name, "PULL");
                        if (PushPullStatement != "")
                        {
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull",
                                PushPullStatement);
                        }
                    }
                    if (PushPullStatement != string.Empty)
                    {
                        GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdatePushPullStatementsForInvalidDescriptors", ex);
            }
        }
        /// <summary>
        /// Same as the expression version but for FFB parameters, where the direction comes from
        /// the parameter kind: "IN" gives a pull and anything else a push. The dictionary indexer
        /// throws when no variable was added for the token, and the catch only logs.
        /// </summary>
        private void GenPushPullStatementsForInvalidDescriptorInputOutputData(string token, string pushPullFlag)
        {
            try
            {
                var globaldataVariable = _unityModel.GetVariableInstancesData().ConverterAddedVariables[token];

                if (globaldataVariable == null) return;

                if (pushPullFlag == "IN")
                {
                    PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, globaldataVariable.Name, "PULL");
                    if (PushPullStatement != "")
                    {
                        PullList.Add(PushPullStatement);
                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                    }

                }
                else
                {
                    PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, globaldataVariable.Name, "PUSH");
                    if (PushPullStatement != "")
                    {
                        PushList.Add(PushPullStatement);
                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                    }
                }
                if (PushPullStatement == string.Empty) return;
                GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenPushPullStatementsForInvalidDescriptorInputOutputData", ex);
            }
        }

        /// <summary>
        /// This method iterates the whole expression and converts the invalid variable which needs to be replaced
        /// </summary>
        /// <param name="expression">st expression</param>
        /// <returns>Valid ST Statement</returns>
        private string ParseAndGenerateForExpressions(string expression, string pushPullFlag)
        {
            try
            {
                var expressionTokens = new List<string>();
                var variableTag = string.Empty;

                expressionTokens.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.None));

                GetStringsWhichNeedPushForInvalidDescriptor(expression);

                expressionTokens.RemoveAll(x => x ==String.Empty);
                expressionTokens = GetValidTokensForInvalidDescriptor(expressionTokens);

                foreach (var token in expressionTokens)
                {
                    if (!token.All(char.IsDigit) && token.Trim() != string.Empty)
                    {
                        variableTag = GenerateAndUpdateVariableParamsForInvalidDescriptor(token);

                        if (!PerformOnlyAnalysis)
                        {
                            GenerateAndUpdatePushPullStatementsForInvalidDescriptors(token, pushPullFlag);
                        }
                    }
                }

                return variableTag;

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateForExpressions", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// This method converts the invalid variable with valid ST Tag which needs to be replaced. Also Push pull statements are added. 
        /// </summary>
        /// <param name="token">Input string</param>
        /// <param name="pushPullFlag">Push Pull Tag</param>
        /// <returns>Valid ST Statement</returns>
        private string ParseAndGenerateInvalidDescriptorInputOutput(string token, string pushPullFlag)
        {
            try
            {
                // Spaces are removed first, so "%MD 4" is handled as "%MD4".
                token = token.Replace(" ", "");

                var variableTag = GenerateAndUpdateVariableParamsForInvalidDescriptor(token);

                if (!PerformOnlyAnalysis)
                {
                    GenPushPullStatementsForInvalidDescriptorInputOutputData(token, pushPullFlag);
                }

                return variableTag;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateInvalidDescriptorInputOutput", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// This method converts the invalid variable with valid ST Tag which needs to be replaced. Also Push pull statements are added. 
        /// </summary>
        /// <param name="token">Input string</param>
        /// <param name="pushPullFlag">Push Pull Tag</param>
        /// <returns>Valid ST Statement</returns>
        private string ParseAndGenerateAlignmentConstraintInputOutput(string token, string pushPullFlag)
        {
            try
            {
                token = token.Replace(" ", "");

                string variableTag = string.Empty;
                var variableTagExlucingIndex = token;
                if (token.Contains("[") || token.Contains("."))
                {
                    //filtering the variable name exclude all type of index
                    variableTagExlucingIndex = (Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase)).ToString();
                }
                var variable = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => (v.Name != null)&&string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                if (variable == null)
                {
                    return string.Empty;
                }

                //Multidimensional array and structure variables: push pull commands are generated and replaced accordingly
                if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                {
                    if (CheckForMultiDimArrayStruct(variable.ParentVariableDataType))
                    {
                        string pushpullCommand = string.Empty;
                        // Input parameters are read, so they get a pull; outputs get a push.
                        PullPush operation = pushPullFlag.Equals("IN", StringComparison.OrdinalIgnoreCase) ? PullPush.Pull : PullPush.Push;
                        if (variable.ParentVariableDataType == ParentDataType.IsStruct)
                        {
                            GeneratePushPullCommandsForDataStructure(variable, operation, DfbDataInstances, out pushpullCommand);
                        }
                        else
                        {
                            GeneratePushPullCommandsForMultiDimensionArray(variable, operation, DfbDataInstances, out pushpullCommand);
                        }

                        if (operation == PullPush.Push)
                        {
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", pushpullCommand);
                        }

                        if (operation == PullPush.Pull)
                        {
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", pushpullCommand);
                        }

                        return string.Empty;
                    }
                }

                if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                {
                    if (CheckForOneDimArray(variable.ParentVariableDataType))
                    {
                        PullPush operation;
                        string pushpullCommand = string.Empty;
                        operation = pushPullFlag.Equals("IN", StringComparison.OrdinalIgnoreCase) ? PullPush.Pull : PullPush.Push;
                        GeneratePushPullCommandsForOneDimensionArray(variable, operation, DfbDataInstances, out pushpullCommand);

                        var variabledatastring = variable.OldVariableDataType.ToUpper().Contains("ARRAY[") ? variable.OldVariableDataType : variable.NewVariableDataType;
                        if (PerformOnlyAnalysis)
                        {
                            string arrayName = string.IsNullOrEmpty(Regex.Match(token, @".*(?=\[)").ToString()) ? token : Regex.Match(token, @".*(?=\[)").ToString();

                            var pullPushGenerator = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(arrayName, variabledatastring) as IDataTypePushPullGenerator;
                            if (pullPushGenerator != null)
                                pullPushGenerator.Analyze(token);
                        }

                        if (!PerformOnlyAnalysis)
                        {
                            var operationString =
                                operation == PullPush.Pull ? "Pull" : "Push";

                            var dfbName =
                                VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, variabledatastring)
                                    .GetDfbInstanceNameForDataType(operationString);
                            var dfbType =
                                VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, variabledatastring)
                                    .GetDfbTypeForDataType(operationString);
                            _unityModel.GetVariableInstancesData()
                                .UpdateVariablelist(dfbName, dfbName, dfbType, dfbType, string.Empty);
                            if (operation == PullPush.Push)
                            {
                                _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push",
                                    pushpullCommand);
                            }

                            if (operation == PullPush.Pull)
                            {
                                _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull",
                                    pushpullCommand);
                            }
                        }

                        return string.Empty;
                    }
                }

                // Same simple-index pattern as the expression path: only tokens like "arr[3]" get
                // a tag.
                if (Regex.IsMatch(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase))
                {
                    variableTag = GenerateAndUpdateVariableParamsForAlignmentConstraint(token);
                }
                else
                {
                    try
                    {
                        if (!_expressionMapping.ContainsKey(token))
                        {
                            _expressionMapping.Add(token, new List<string> { variable.Name, variable.OldVariableAddress, variable.OldVariableDataType });

                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteErrorLog("FBDConverter", "ParseAndGenerateAlignmentConstraintInputOutput", ex);

                    }
                }



                // Needs the mapping added above; an unsupported indexed tag leaves none, and the
                // lookup failure is only logged.
                GenPushPullStatementsForAlignmentConstraintInputOutputData(token, pushPullFlag);

                return variableTag;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateAlignmentConstraintInputOutput", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Like the expression push/pull builder, but the direction comes from the flag: exactly
        /// "OUT" gives a push and any other value a pull.
        /// </summary>
        private void GenPushPullStatementsForAlignmentConstraintInputOutputData(string token, string pushPullFlag)
        {
            try
            {
                List<string> tokenParameters = _expressionMapping[token];

                VariableToTokenMapping data = new VariableToTokenMapping(token, tokenParameters[0], tokenParameters[2], tokenParameters[1],"");

                if (PerformOnlyAnalysis)
                {
                    var pullPushGenerator = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, tokenParameters[2]) as IDataTypePushPullGenerator;
                    if (pullPushGenerator != null)
                        pullPushGenerator.Analyze(token);
                }
                else
                {
                    DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("OddAddressManipulation") as string, token, tokenParameters[1]);

                    if (pushPullFlag.Equals("OUT"))
                    {
                        data.OperationType = "Push";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, tokenParameters[2]).GeneratePullPushStatementForDataType(data);
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(data.OperationType, token);
                        }
                    }
                    else
                    {

                        data.OperationType = "Pull";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, tokenParameters[2]).GeneratePullPushStatementForDataType(data);
                        if (PushPullStatement != string.Empty)
                        {
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(data.OperationType, token);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateInvalidDescriptorInputOutput", ex);
            }

        }

        /// <summary>
        /// Asks the data-type handler for the conversion block instance name and type of this
        /// operation and registers that instance as a variable, using the name for both old and new
        /// names.
        /// </summary>
        private void PushPullInstanceGeneratorForAlignmentConstraint(string pushPullType, string token)
        {
            try
            {
                List<string> variableDataType = _expressionMapping[token];

                var dfbName =
                    VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableDataType[2])
                        .GetDfbInstanceNameForDataType(pushPullType);
                var dfbType =
                    VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                            variableDataType[2])
                        .GetDfbTypeForDataType(pushPullType);

                _unityModel.GetVariableInstancesData()
                    .UpdateVariablelist(dfbName, dfbName, dfbType, dfbType, string.Empty);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushPullInstanceGeneratorForAlignmentConstraint", ex);
            }
        }


        /// <summary>
        /// Finds the conversion block named by the statement and registers its instance variable.
        /// Only the first name/type pair is used. The instance also gets a mapping entry pointing
        /// to itself; since it is never added to _validTokens, the replace loops do not rewrite it.
        /// </summary>
        private void GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(string pushPullStatementData)
        {
            try
            {
                var pushPullInstanceData = PushPullInstanceGenerator(pushPullStatementData);

                if (pushPullInstanceData != null && pushPullInstanceData.Count > 0)
                {
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(pushPullInstanceData[0], pushPullInstanceData[0], pushPullInstanceData[1], pushPullInstanceData[1], string.Empty);
                }

                if (pushPullInstanceData != null && pushPullInstanceData.Count > 0 && !_expressionMapping.ContainsKey(pushPullInstanceData[0]))
                {
                    _expressionMapping.Add(pushPullInstanceData[0], new List<string> { pushPullInstanceData[0], pushPullInstanceData[1],string.Empty});
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor", ex);
            }
        }

        /// <summary>
        /// Collapses whitespace runs to single spaces and collects every assignment target into
        /// _listNeedPush and WriteAddressData. Example: "%MD4 := %MD6 + 1;" gives ["%MD4"]. Unlike
        /// the alignment version, there is no check against a variable list.
        /// </summary>
        public void GetStringsWhichNeedPushForInvalidDescriptor(string expression)
        {
            
            try
            {
                _listNeedPush.Clear();
                if (expression == null) return;
                string pattern = @"\s+";
                string x = Regex.Replace(expression, pattern, " ");
                // ".?" in the pattern can take the space before ":=", so each value is trimmed.
                _listNeedPush = Regex.Matches(x, @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)",
                    RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Value.Trim()).ToList();
                WriteAddressData.AddRange(_listNeedPush);

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetStringsWhichNeedPushForInvalidDescriptor", ex);
            }

        }

        /// <summary>
        /// Maps marker text in a statement to an instance name and conversion block type. Example:
        /// a statement containing "Push_MD" gives ["Push_MD", "DINT_AS_INTS"]. All markers are
        /// tested, so a statement with several yields several pairs. The test is case-sensitive,
        /// and a statement with none gives an empty list.
        /// </summary>
        private List<string> PushPullInstanceGenerator(string pushPullStatement)
        {
            var pushPullInstanceDetails = new List<string>();
            try
            {
                if (pushPullStatement.Contains("Pull_MD"))
                {
                    pushPullInstanceDetails.Add("Pull_MD");
                    pushPullInstanceDetails.Add("INTS_AS_DINT");
                }

                if (pushPullStatement.Contains("Push_MD"))
                {
                    pushPullInstanceDetails.Add("Push_MD");
                    pushPullInstanceDetails.Add("DINT_AS_INTS");
                }

                if (pushPullStatement.Contains("Pull_ArMD"))
                {
                    pushPullInstanceDetails.Add("Pull_ArMD");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Push_ArMD"))
                {
                    pushPullInstanceDetails.Add("Push_ArMD");
                    pushPullInstanceDetails.Add("COPY_ARDINT_ARINT");
                }

                if (pushPullStatement.Contains("Pull_KD"))
                {
                    pushPullInstanceDetails.Add("Pull_KD");
                    pushPullInstanceDetails.Add("INTS_AS_DINT");
                }

                if (pushPullStatement.Contains("Pull_ArKD"))
                {
                    pushPullInstanceDetails.Add("Pull_ArKD");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Pull_MF"))
                {
                    pushPullInstanceDetails.Add("Pull_MF");
                    pushPullInstanceDetails.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Push_MF"))
                {
                    pushPullInstanceDetails.Add("Push_MF");
                    pushPullInstanceDetails.Add("REAL_AS_INTS");
                }

                if (pushPullStatement.Contains("Pull_ArMF"))
                {
                    pushPullInstanceDetails.Add("Pull_ArMF");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARREAL");
                }

                if (pushPullStatement.Contains("Push_ArMF"))
                {
                    pushPullInstanceDetails.Add("Push_ArMF");
                    pushPullInstanceDetails.Add("COPY_ARREAL_ARINT");
                }

                if (pushPullStatement.Contains("Pull_KF"))
                {
                    pushPullInstanceDetails.Add("Pull_KF");
                    pushPullInstanceDetails.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Pull_ArKF"))
                {
                    pushPullInstanceDetails.Add("Pull_ArKF");
                    pushPullInstanceDetails.Add("COPY_ARINT_ARREAL");
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushPullInstanceGenerator", ex);
            }

            return pushPullInstanceDetails;
        }

        /// <summary>
        /// Keeps trimmed tokens starting with "%". Example: "%MD4", "x" and "%MW2" give "%MD4" and
        /// "%MW2"; the generator then ignores the ones that are not descriptors.
        /// </summary>
        private List<string> GetValidTokensForInvalidDescriptor(List<string> expressionTokens)
        {
            var validTokens = new List<string>();

            try
            {
                foreach (var expressionToken in expressionTokens)
                {
                    var strtoken = expressionToken.Trim();

                    if (strtoken.StartsWith("%"))
                    {
                        validTokens.Add(strtoken);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidTokensForInvalidDescriptor", ex);
            }

            return validTokens;
        }


        /// <summary>
        /// Counts non-overlapping matches by moving past each one. Example: "aaaa" with "aa" gives
        /// 2. A null text or pattern gives 0.
        /// </summary>
        public int CountStringOccurrences(string text, string pattern)
        {
            // Count all occurrences of 'pattern' in 'text'.
            int count = 0;
            int i = 0;
            try
            {
                while (pattern!=null && text!=null && (i = text.IndexOf(pattern, i, System.StringComparison.InvariantCulture)) != -1)
                {
                    i+= pattern.Length;
                    count++;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CountStringOccurrences", ex);
            }
            return count;
            
        }
        /// <summary>
        /// Exact, case-sensitive match against the written list. The first hit is removed, and the
        /// method returns immediately, so the foreach never continues over the changed list, which
        /// would throw.
        /// </summary>
        private bool CheckIsPushNeeded(string varTag)
        {
            foreach (string s in _listNeedPush)
            {
                if (s == varTag)
                {
                    _listNeedPush.Remove(varTag);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Captures layout data from the original source before any rewrite: text boxes sorted by
        /// the second attribute of their objPosition (taken as posY, and 0 when objPosition is
        /// missing), two independent snapshots of FFB posY per instance, and all linkFB nodes.
        /// </summary>
        private void SortTextBoxListByPositionY()
        {
            try
            {
                List<XmlNode> textBoxNodeList = CreateTextBoxNodeList(LdSourceNode);

                SortTextBoxNodeList = textBoxNodeList.OrderBy(o =>
                {
                    var xmlAttributeCollection = o.SelectSingleNode("./objPosition")?.Attributes;

                    return xmlAttributeCollection != null ? int.Parse(xmlAttributeCollection[1].Value, CultureInfo.InvariantCulture) : 0;
                }).ToList();

                // The source node's first child is treated as the container of the typeLines
                // scanned for FFB positions.
                _allFfbBlockInitialPosYValue = CreateDictionaryAllFfbBlock(LdSourceNode.ChildNodes[0].ChildNodes);

                _allFfbBlockInitialPosYValueForTextBox =
                    CreateDictionaryAllFfbBlock(LdSourceNode.ChildNodes[0].ChildNodes);

                _linkFbNodeList = CreateLinkFBList(LdSourceNode);

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SortTextBoxListByPositionY", ex);
            }
        }

        /// <summary>
        /// Collects every linkFB element below the source node in document order.
        /// </summary>
        private List<XmlNode> CreateLinkFBList(XmlNode ldSourceNode)
        {
            var textBoxNodeListFromLd = new List<XmlNode>();

            try
            {
                if (ldSourceNode != null)
                {
                    XmlNodeList linkFbNodes = ldSourceNode.SelectNodes(".//linkFB");

                    if (linkFbNodes != null)
                        textBoxNodeListFromLd.AddRange(from XmlNode textBox in linkFbNodes select textBox);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateLinkFBList", ex);
            }

            return textBoxNodeListFromLd;
        }

        /// <summary>
        /// For each node in the list, looks at its direct children and records the posY of every
        /// FFBBlock not named with Push or Pull, so generated blocks are excluded. The first
        /// position per instance wins. Example: a typeLine holding FFBBlock "TON_1" at posY 12
        /// gives {"TON_1": "12"}. A block without instanceName ends the scan, and the partial
        /// dictionary is returned.
        /// </summary>
        private Dictionary<string, string> CreateDictionaryAllFfbBlock(XmlNodeList xmlNodeList)
        {
            var dataDic = new Dictionary<string, string>();

            try
            {
                foreach (XmlNode ffbBlocks in xmlNodeList)
                {
                    foreach (XmlNode ffbBlock in ffbBlocks)
                    {
                        if ((ffbBlock.Name == "FFBBlock") && (ffbBlock.Attributes != null))
                        {
                            string instanceName = ffbBlock.Attributes.GetNamedItem("instanceName").Value;

                            if (!(instanceName.Contains("Pull") || instanceName.Contains("Push")))
                            {

                                foreach (XmlNode block in ffbBlock)
                                {
                                    if (block.Name == "objPosition" && (block.Attributes != null) &&
                                        !dataDic.ContainsKey(instanceName))
                                        dataDic.Add(instanceName, block.Attributes.GetNamedItem("posY").Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateDictionaryAllFfbBlock", ex);
            }

            return dataDic;
        }

        /// <summary>
        /// Runs the FFB, operate and compare descriptor handlers on each typeLine; coils and
        /// contacts are not visited in this pass. When converting, it lays out pull blocks, the
        /// rewritten typeLines and push blocks, then clears the node lists.
        /// </summary>
        private XmlNode ProcessInvalidDescriptorBlocks(XmlNode ldProgramAsValidTypeLineChunk)
        {
            var generateLDPrg = new XmlDocument();
            generateLDPrg.LoadXml("<networkLD>\r\n" +
                                  "                            </networkLD>");
            var outputLdNode = generateLDPrg.DocumentElement;
            try
            {
                var typelineNodeList = ldProgramAsValidTypeLineChunk.ChildNodes;
               foreach (XmlNode typeLine in typelineNodeList)
                {
                    if ((typeLine != null))
                    {
                        XmlNodeList compareBlockNodeList = typeLine.SelectNodes(".//FFBBlock");
                        if (compareBlockNodeList != null && compareBlockNodeList.Count > 0)
                        {
                            ResolveInvalidDescriptorsInFfbBlock(typeLine);
                        }
                        XmlNodeList operateBlockNodeList = typeLine.SelectNodes(".//operateBlock");
                        if (operateBlockNodeList != null && operateBlockNodeList.Count > 0)
                        {
                            ResolveInvalidDescriptorsInOperateBlock(typeLine);
                        }
                        XmlNodeList ffbBlockNodeList = typeLine.SelectNodes(".//compareBlock");
                        if (ffbBlockNodeList != null && ffbBlockNodeList.Count > 0)
                        {
                            ResolveInvalidDescriptorsInCompareBlock(typeLine);
                        }

                        _inputNodeList.Add(typeLine);
                    }
                }

                if (!PerformOnlyAnalysis)
                {
                    UpdateConvertedPullNodesToOutputLdProgram(outputLdNode);
                    UpdateConvertedExpressionToOutputLdProgram(outputLdNode);
                    UpdateConvertedPushNodesToOutputLdProgram(outputLdNode);
                }

               CleanUpAllTemporaryData();

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessInvalidDescriptorBlocks", ex);
            }
            return outputLdNode;
        }

        /// <summary>
        /// Writes each generated pull root's children in order, setting FFB positions from
        /// CurrentPosY plus the offset. After each node the offset grows by its empty-line rows;
        /// after each root it grows by _spacingRows. Example: with CurrentPosY 20 and offset 0, the
        /// first FFB lands at 20. An emptyLine of 1 row and a spacing of 2 then move the next block
        /// to 23.
        /// </summary>
        private void UpdateConvertedPullNodesToOutputLdProgram(XmlNode outputLdNode)
        {
            try
            {
                foreach (var pullNodes in _pullNodeList)
                {
                    foreach (XmlNode generatedNode in pullNodes)
                    {
                        XmlNode updatedYPosBlock = UpdatePositionYofPushPullBlocks(generatedNode, IncremnetInPositionY);
                        if (outputLdNode != null)
                        {
                            if (outputLdNode.OwnerDocument != null)
                            {
                                var adoptedNode =
                                    outputLdNode.OwnerDocument.ImportNode(updatedYPosBlock, true);
                                outputLdNode.AppendChild(adoptedNode);
                            }
                        }

                        AdjustPositionY(EmptylinesRowsCount);
                        EmptylinesRowsCount = 0;
                    }

                    // Applied once per root; later roots get spacing only if they contain an
                    // FFBBlock.
                    AdjustPositionY(_spacingRows);
                    _spacingRows = 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedPullNodesToOutputLdProgram", ex);
            }
        }

        /// <summary>
        /// Same layout as the pull version, for the push roots written after the rung.
        /// </summary>
        private void UpdateConvertedPushNodesToOutputLdProgram(XmlNode outputLdNode)
        {
            try
            {
                foreach (var pushNodes in _pushNodeList)
                {
                    foreach (XmlNode generatedNode in pushNodes)
                    {
                        XmlNode updatedYPosBlock = UpdatePositionYofPushPullBlocks(generatedNode, IncremnetInPositionY);
                        if (outputLdNode != null)
                        {
                            if (outputLdNode.OwnerDocument != null)
                            {
                                var adoptedNode =
                                    outputLdNode.OwnerDocument.ImportNode(updatedYPosBlock, true);
                                outputLdNode.AppendChild(adoptedNode);
                            }
                        }

                        AdjustPositionY(EmptylinesRowsCount);
                        EmptylinesRowsCount = 0;
                    }

                    AdjustPositionY(_spacingRows);
                    _spacingRows = 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedPushNodesToOutputLdProgram", ex);
            }
        }

        /// <summary>
        /// Copies the rewritten typeLines into the output chunk in their original order.
        /// </summary>
        private void UpdateConvertedExpressionToOutputLdProgram(XmlNode outputLdNode)
        {
            try
            {
                foreach (var typeline in _inputNodeList)
                {
                    if (outputLdNode != null)
                    {
                        if (outputLdNode.OwnerDocument != null)
                        {
                            var adoptedNode =
                                outputLdNode.OwnerDocument.ImportNode(typeline, true);
                            outputLdNode.AppendChild(adoptedNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvertedExpressionToOutputLdProgram", ex);
            }
        }

        private void CleanUpAllTemporaryData()
        {
            _pullNodeList.Clear();
            _pushNodeList.Clear();
            _inputNodeList.Clear();
        }

        private void AdjustPositionY(int nValue)
        {
            IncremnetInPositionY += nValue;
        }

        /// <summary>
        /// Descriptor counterpart of the FFB alignment handler: claims text boxes above the block,
        /// rewrites parameters holding %MD, %MF, %KD or %KF, and generates FFB-style push and pull
        /// blocks when converting.
        /// </summary>
        private void ResolveInvalidDescriptorsInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var listOfVariablesNeedToBeTreated = FindInvalidDescriptor(inputNode);

                if (!PerformOnlyAnalysis)
                {
                    ProcessAllTextBoxNodesAheadOfFfbNode(inputNode);
                }

                if ((listOfVariablesNeedToBeTreated != null) && (listOfVariablesNeedToBeTreated.Count > 0))
                {
                    Dictionary<string, string> validVarData = GetValidDataForInvalidDescriptors(listOfVariablesNeedToBeTreated);

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidParamsInFfbBlock(validVarData, inputNode);
                        PullXmlNodeGeneration();
                        PushXmlNodeGeneration();
                    }
                    PullList.Clear();
                    PushList.Clear();
                    listOfVariablesNeedToBeTreated.Clear();
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInFfbBlock", ex);
            }
        }

        /// <summary>
        /// Uses the last FFBBlock of the typeLine. It raises CurrentPosY to that block's posY and
        /// assigns to its instance the text boxes whose posY is strictly between posY - 8 and posY.
        /// Example: a block at 20 claims boxes at 13 to 19. For generated Push or Pull instances
        /// nothing is changed. A repeated instance name makes the dictionary Add throw, and the box
        /// list is then not reduced.
        /// </summary>
        private void ProcessAllTextBoxNodesAheadOfFfbNode(XmlNode inputNode)
        {
            try
            {
                string currentInstanceName = string.Empty;
                var foundTextBoxList = new List<XmlNode>();
                var remainingTextBoxList = new List<XmlNode>();

                var ffbBlock = inputNode.SelectSingleNode(".//FFBBlock[position() = last()]");

                if (ffbBlock == null) return;

                var newObjPosition = ffbBlock.SelectSingleNode("./objPosition");

                if (newObjPosition == null || newObjPosition.Attributes == null) return;

                var posYValue = newObjPosition.Attributes.GetNamedItem("posY").Value;

                if (ffbBlock.Attributes != null) currentInstanceName = ffbBlock.Attributes.GetNamedItem("instanceName").Value;

                // A posY that is not a number parses as 0.
                int.TryParse(posYValue, out var posY);

                if (posY > CurrentPosY)
                {
                    CurrentPosY = posY;
                }

                foreach (XmlNode textBoxNode in SortTextBoxNodeList)
                {
                    var xmlAttributeCollection = textBoxNode.SelectSingleNode("./objPosition")?.Attributes;
                    if (xmlAttributeCollection != null &&
                        (textBoxNode.Attributes != null
                         && (int.Parse(xmlAttributeCollection[1].Value, CultureInfo.InvariantCulture) < posY
                             && int.Parse(xmlAttributeCollection[1].Value, CultureInfo.InvariantCulture) > (posY - 8))))
                    {
                        foundTextBoxList.Add(textBoxNode);
                    }
                    else
                    {
                        remainingTextBoxList.Add(textBoxNode);
                    }
                }

                if (!(currentInstanceName.Contains("Push") || currentInstanceName.Contains("Pull")))
                {
                    if (foundTextBoxList.Count > 0)
                    {
                        _textBoxListBeforeCurrentInstance.Add(currentInstanceName,
                            new List<XmlNode>(foundTextBoxList));
                    }
                    SortTextBoxNodeList.Clear();
                    SortTextBoxNodeList = remainingTextBoxList;

                    if (_textBoxList.Count == 0)
                    {
                        _textBoxList = foundTextBoxList;
                    }
                }
                 
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessAllTextBoxNodesAheadOfFfbNode", ex);
            }
        }

        /// <summary>
        /// Descriptor counterpart of the compare alignment handler; expressions are converted
        /// directly, without index masking.
        /// </summary>
        private void ResolveInvalidDescriptorsInCompareBlock(XmlNode inputNode)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated = GetInvalidStatementsFromCompareBlock(inputNode);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (string variable in listOfVariablesNeedToBeTreated)
                    {

                        string convertedVariable = ConvertExpressionForInvalidDescriptor(variable);

                        validVarData.Add(convertedVariable);
                    }

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidStatementsInCompareBlock(validVarData, inputNode);
                        PullXmlNodeGenerationForCompareAndOperateBlock();
                        PushXmlNodeGenerationForCompareAndOperateBlock();
                    }
                    listOfVariablesNeedToBeTreated.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInCompareBlock", ex);
            }
        }

        /// <summary>
        /// Descriptor counterpart of the operate alignment handler.
        /// </summary>
        private void ResolveInvalidDescriptorsInOperateBlock(XmlNode inputNode)
        {
            try
            {
                List<string> listOfVariablesNeedToBeTreated =
                    GetInvalidStatementsFromOperateBlock(inputNode);

                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    var validVarData = new List<string>();
                    foreach (var variable in listOfVariablesNeedToBeTreated)
                    {
                        string convertedVariable = ConvertExpressionForInvalidDescriptor(variable);

                        validVarData.Add(convertedVariable);
                    }

                    if (!PerformOnlyAnalysis)
                    {
                        UpdateValidStatementsInOperateBlock(validVarData, inputNode);
                        PullXmlNodeGenerationForCompareAndOperateBlock();
                        PushXmlNodeGenerationForCompareAndOperateBlock();
                    }
                    listOfVariablesNeedToBeTreated.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("LDConverter", "ResolveInvalidDescriptorsInOperateBlock", ex);
            }
        }

        /// <summary>
        /// Returns the expression text of every compareBlock in document order, not only invalid
        /// ones; filtering happens in the converters.
        /// </summary>
        private List<string> GetInvalidStatementsFromCompareBlock(XmlNode ldNodeData)
        {
            var listOfStatements = new List<string>();

            try
            {
                XmlNodeList compareBlockNodeList = ldNodeData.SelectNodes(".//compareBlock");
                if (compareBlockNodeList != null)
                {
                    foreach (object node in compareBlockNodeList)
                    {
                        XmlNode expNode = ((XmlNode)node).SelectSingleNode("./expression");
                        if (expNode != null)
                            listOfStatements.Add(expNode.InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetInvalidStatementsFromCompareBlock", ex);
            }

            return listOfStatements;
        }

        /// <summary>
        /// Writes back in the same order and with the same null filter as
        /// GetInvalidStatementsFromCompareBlock, so the index matches; the first old-to-new pair
        /// per text is also recorded for Quantum.
        /// </summary>
        private void UpdateValidStatementsInCompareBlock(List<string> validStatements, XmlNode inputNode)
        {
            try
            {
                int index = 0;
                XmlNodeList compareBlockNodeList = inputNode.SelectNodes(".//compareBlock");

                if (compareBlockNodeList != null)
                {
                    foreach (object node in compareBlockNodeList)
                    {
                        XmlNode expNode = ((XmlNode)node).SelectSingleNode("./expression");
                        if (expNode != null)
                        {
                            if ((!variableMappingForQuantum.ContainsKey(expNode.InnerText)))
                            {
                                variableMappingForQuantum.Add(expNode.InnerText, validStatements[index]);
                            }
                            expNode.InnerText = validStatements[index];
                            index++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateValidStatementsInCompareBlock", ex);
            }
        }

        /// <summary>
        /// Collects every textBox element below the source node in document order.
        /// </summary>
        private List<XmlNode> CreateTextBoxNodeList(XmlNode ldSourceNode)
        {
            var textBoxNodeListFromLd = new List<XmlNode>();

            try
            {
                if (ldSourceNode != null)
                {
                    XmlNodeList textBoxNodes = ldSourceNode.SelectNodes(".//textBox");

                    if (textBoxNodes != null)
                        textBoxNodeListFromLd.AddRange(from XmlNode textBox in textBoxNodes select textBox);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CreateTextBoxNodeList", ex);
            }

            return textBoxNodeListFromLd;
        }

        /// <summary>
        /// Each push statement becomes an operate block built from the template, so compare and
        /// operate rewrites get ST-style push code rather than FFB blocks.
        /// </summary>
        private void PushXmlNodeGenerationForCompareAndOperateBlock()
        {
            try
            {
                if (PushList.Count > 0)
                {
                    foreach (string pushLd in PushList)
                    {

                        _pushNode = NodeGeneratorForCompareAndOperateBlock(pushLd);
                        _pushNodeList.Add(_pushNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushXmlNodeGenerationForCompareAndOperateBlock", ex);
            }
        }

        private void PullXmlNodeGenerationForCompareAndOperateBlock()
        {
            try
            {
                if (PullList != null && PullList.Count > 0)
                {
                    foreach (string pullLd in PullList)
                    {

                        _pullNode = NodeGeneratorForCompareAndOperateBlock(pullLd);
                        _pullNodeList.Add(_pullNode);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullXmlNodeGenerationForCompareAndOperateBlock", ex);
            }
        }

        /// <summary>
        /// Reads the operate block template from the application folder on every call and sets its
        /// statement text. The template is wrapped in a root element, which is returned, so it may
        /// contain several top-level nodes. Returns null if reading or parsing fails.
        /// </summary>
        private XmlNode NodeGeneratorForCompareAndOperateBlock(string pullLd)
        {
            try
            {
                //Reading the operate block template
                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\OPERATE_BLOCK.xml");
                //Loading the content into the document
                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pullPushNode = pushPullDoc.DocumentElement;

                if (pullPushNode != null)
                {
                    XmlNode pullPushBlock = pullPushNode.SelectSingleNode(".//operateBlock/statement");

                    if (pullPushBlock != null)
                    {
                        pullPushBlock.InnerText = pullLd;

                    }
                }


                return pullPushNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "NodeGeneratorForCompareAndOperateBlock", ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the converted statements back to operate blocks in document order and records the
        /// first old-to-new text for Quantum, as the compare version does.
        /// </summary>
        private void UpdateValidStatementsInOperateBlock(List<string> validStatements, XmlNode inputNode)
        {
            try
            {
                int index = 0;
                XmlNodeList operateBlockNodeList = inputNode.SelectNodes(".//operateBlock");
                if (operateBlockNodeList != null)
                {
                    foreach (object node in operateBlockNodeList)
                    {
                        XmlNode expNode = ((XmlNode)node).SelectSingleNode("./statement");
                        if (expNode != null)
                        {
                            if ((!variableMappingForQuantum.ContainsKey(expNode.InnerText)))
                            {
                                variableMappingForQuantum.Add(expNode.InnerText, validStatements[index]);
                            }
                            expNode.InnerText = validStatements[index];
                            index++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateValidStatementsInOperateBlock", ex);
            }
        }

        /// <summary>
        /// Builds an FFB node for each push statement. The instance name is the leading run of name
        /// characters. Example: "Push_MD1(IN := x, LOW =&gt; %MW4, HIGH =&gt; %MW5);" gives
        /// "Push_MD1". The block type is the old data type of the converter-added variable with
        /// that name, or empty. The template depends on the name and the parameters present.
        /// </summary>
        private void PushXmlNodeGeneration()
        {
            try
            {
                if (PushList == null || PushList.Count <= 0) return;

                foreach (var pushLd in PushList)
                {
                    Match pushPullView = Regex.Match(pushLd, @"[a-zA-Z0-9_\s*]+(?=[\[*\(*\w*\s*_*:=*%*=>*\)*\]*])", RegexOptions.IgnoreCase);

                    string pushInstanceName = pushPullView.ToString();
                    pushInstanceName = pushInstanceName.Trim();
                    string pushInstanceType = string.Empty;
                    IVariable pushVariable = _unityModel.GetVariableInstancesData().ConverterAddedVariables.FirstOrDefault(variable => variable.Key.Equals(pushInstanceName)).Value;

                    if (pushVariable != null)
                    {
                        pushInstanceType = pushVariable.OldVariableDataType;
                    }

                    // Multi-dimensional array and structure instances use the array template with
                    // IN and OUT.
                    if (pushInstanceName.Contains("_MulDim") || pushInstanceName.Contains("_Struct"))
                    {
                        List<string> listPushPullPatterns = DataPushNodeGeneratorArrayVar(pushLd);

                        string positionX = PositionX.ToString(CultureInfo.InvariantCulture);
                        string positionY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);
                        _pushNode = PushNodeGeneratorArrayVar(pushInstanceName, pushInstanceType, listPushPullPatterns[0],
                            listPushPullPatterns[1], positionX, positionY);
                        _pushNodeList.Add(_pushNode);

                    }
                    else if (!pushInstanceName.Contains("_Ar"))
                    {
                        // Statements with LLOW and HHIGH use the four-word template; other
                        // non-array ones use the LOW/HIGH template.
                        if (pushLd.Contains("LLOW") && pushLd.Contains("HHIGH"))
                        {
                            List<string> listPushPullPatterns = DataPushNodeGeneratorSingleDtVar(pushLd);

                            _pushNode = PushNodeGeneratorSingleDtVar(pushInstanceName, pushInstanceType, listPushPullPatterns[0],
                                listPushPullPatterns[1], listPushPullPatterns[2], listPushPullPatterns[3], listPushPullPatterns[4]);

                        }
                        else
                        {
                            List<string> listPushPullPatterns = DataPushNodeGeneratorSingleVar(pushLd);

                            string positionX = PositionX.ToString(CultureInfo.InvariantCulture);
                            string positionY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);
                            _pushNode = PushNodeGeneratorSingleVar(pushInstanceName, pushInstanceType, listPushPullPatterns[0],
                                listPushPullPatterns[1], listPushPullPatterns[2], positionX, positionY);
                        }
                        _pushNodeList.Add(_pushNode);
                    }
                    else
                    {
                        List<string> listPushPullPatterns = DataPushNodeGeneratorArrayVar(pushLd);
                        string positionX = PositionX.ToString(CultureInfo.InvariantCulture);
                        string positionY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);
                        _pushNode = PushNodeGeneratorArrayVar(pushInstanceName, pushInstanceType, listPushPullPatterns[0],
                            listPushPullPatterns[1], positionX, positionY);
                        _pushNodeList.Add(_pushNode);

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushXmlNodeGeneration", ex);
            }
        }

        /// <summary>
        /// Fills the four-word push template: the instance name and type on the first FFBBlock, IN
        /// as the source, and LLOW, LOW, HIGH and HHIGH as destinations. Parameters missing from
        /// the template are skipped, and no position is set here.
        /// </summary>
        private XmlNode PushNodeGeneratorSingleDtVar(string pushInstanceName, string pushInstanceType, string inVarTag, string lLowAddress, string lowAddress, string highAddress, string hHighAddress)
        {
            try
            {
                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_DT_VAR_PUSH.xml");

                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pushPullNode = pushPullDoc.DocumentElement;
                if (pushPullNode != null)
                {
                    XmlNode singleDtPushPullGenrator = pushPullNode.SelectSingleNode("//FFBBlock");
                    if (singleDtPushPullGenrator != null)
                    {
                        if (singleDtPushPullGenrator.Attributes != null)
                        {
                            singleDtPushPullGenrator.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            singleDtPushPullGenrator.Attributes.GetNamedItem("typeName").Value = pushInstanceType;
                        }

                        XmlNode pushpullBlock = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (pushpullBlock != null)
                        {
                            pushpullBlock.Value = inVarTag;
                        }
                        XmlNode pushpullBlocklo = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (pushpullBlocklo != null)
                        {
                            pushpullBlocklo.Value = lowAddress;
                        }

                        XmlNode pushpullBlocklLow = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='LLOW']/@effectiveParameter");
                        if (pushpullBlocklLow != null)
                        {
                            pushpullBlocklLow.Value = lLowAddress;
                        }

                        XmlNode pushpullBlockHigh = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (pushpullBlockHigh != null)
                        {
                            pushpullBlockHigh.Value = highAddress;
                        }

                        XmlNode pushpullBlockHHigh = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='HHIGH']/@effectiveParameter");
                        if (pushpullBlockHHigh != null)
                        {
                            pushpullBlockHHigh.Value = hHighAddress;
                        }
                    }
                }

                return pushPullNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushNodeGeneratorSingleDtVar", ex);
                return null;
            }
        }

        /// <summary>
        /// Extracts the source and four destinations from a four-word push statement, in the order
        /// PushNodeGeneratorSingleDtVar expects. Example: "P(IN := v, LLOW =&gt; %MW1, LOW =&gt;
        /// %MW2, HIGH =&gt; %MW3, HHIGH =&gt; %MW4);" gives "v", "%MW1", "%MW2", "%MW3", "%MW4",
        /// each keeping the whitespace that follows its operator. A missing part becomes an empty
        /// string.
        /// </summary>
        private List<string> DataPushNodeGeneratorSingleDtVar(string pushLD)
        {
            var pushPullData = new List<string>();

            try
            {
                //Reading the entire Push LD
                //Filtering and Storing the tags needed to generate PushPull
                Match inVar = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)",
                    RegexOptions.IgnoreCase);
                // The comma in the lookbehind stops "LOW" from matching inside "LLOW", and
                // likewise for HIGH and HHIGH.
                Match lowAdr = Regex.Match(pushLD, @"(?<=,\s*LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match highAdr = Regex.Match(pushLD, @"(?<=,\s*HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match lLowAdr = Regex.Match(pushLD, @"(?<=LLOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match hHighAdr = Regex.Match(pushLD, @"(?<=,\s*HHIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)",
                    RegexOptions.IgnoreCase);


                pushPullData.Add(inVar.ToString());

                pushPullData.Add(lLowAdr.ToString());

                pushPullData.Add(lowAdr.ToString());
                pushPullData.Add(highAdr.ToString());
                pushPullData.Add(hHighAdr.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPushNodeGeneratorSingleDtVar", ex);
            }

            return pushPullData;
        }
        /// <summary>
        /// Pull counterpart of PushXmlNodeGeneration, choosing the template the same way.
        /// </summary>
        private void PullXmlNodeGeneration()
        {
            try
            {
                if (PullList == null || PullList.Count <= 0) return;

                foreach (var pullLd in PullList)
                {
                    Match pushPullView = Regex.Match(pullLd, @"[a-zA-Z0-9_\s*]+(?=[\[*\(*\w*\s*_*:=*%*=>*\)*\]*])", RegexOptions.IgnoreCase);

                    string pullInstanceName = pushPullView.ToString();
                    pullInstanceName = pullInstanceName.Trim();
                    string pullInstanceType = string.Empty;
                    IVariable pullVariable = _unityModel.GetVariableInstancesData().ConverterAddedVariables.FirstOrDefault(variable => variable.Key.Equals(pullInstanceName)).Value;
                    if (pullVariable != null)
                    {
                        pullInstanceType = pullVariable.OldVariableDataType;
                    }

                    if (pullInstanceName.Contains("_MulDim") || pullInstanceName.Contains("_Struct"))
                    {
                        List<string> pullLdPattern = DataPullNodeGeneratorArrayVar(pullLd);
                        string positionX = PositionX.ToString(CultureInfo.InvariantCulture);
                        string positionY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);
                        _pullNode = PullNodeGeneratorArrayVar(pullInstanceName, pullInstanceType, pullLdPattern[0],
                            pullLdPattern[1], positionX, positionY);
                        _pullNodeList.Add(_pullNode);

                    }
                    else if (!pullInstanceName.Contains("_Ar"))
                    {
                        if (pullLd.Contains("LLOW") && pullLd.Contains("HHIGH"))
                        {
                            List<string> pullLdPattern = DataPullNodeGeneratorSingleDtVar(pullLd);
                            _pullNode = PullNodeGeneratorSingleDtVar(pullInstanceName, pullInstanceType, pullLdPattern[0],
                                pullLdPattern[1], pullLdPattern[2], pullLdPattern[3], pullLdPattern[4]);

                        }
                        else
                        {
                            List<string> pullLdPattern = DataPullNodeGeneratorSingleVar(pullLd);

                            _pullNode = PullNodeGeneratorSingleVar(pullInstanceName, pullInstanceType, pullLdPattern[0],
                                pullLdPattern[1], pullLdPattern[2]);
                        }
                        _pullNodeList.Add(_pullNode);
                    }
                    else
                    {
                        List<string> pullLdPattern = DataPullNodeGeneratorArrayVar(pullLd);
                        string positionX = PositionX.ToString(CultureInfo.InvariantCulture);
                        string positionY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);
                        _pullNode = PullNodeGeneratorArrayVar(pullInstanceName, pullInstanceType, pullLdPattern[0],
                            pullLdPattern[1], positionX, positionY);
                        _pullNodeList.Add(_pullNode);

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullXmlNodeGeneration", ex);
            }
        }

        /// <summary>
        /// Fills the four-word pull template: LLOW, LOW, HIGH and HHIGH as sources and OUT as the
        /// target.
        /// </summary>
        private XmlNode PullNodeGeneratorSingleDtVar(string pullInstanceName, string pullInstanceType, string lLowAddress, string lowAddress, string highAddress, string hHighAddress, string outVarTag)
        {
            try
            {
                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_DT_VAR_PULL.xml");

                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pushPullNode = pushPullDoc.DocumentElement;
                if (pushPullNode != null)
                {
                    XmlNode singleDtPushPullGenrator = pushPullNode.SelectSingleNode("//FFBBlock");
                    if (singleDtPushPullGenrator != null)
                    {
                        if (singleDtPushPullGenrator.Attributes != null)
                        {
                            singleDtPushPullGenrator.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            singleDtPushPullGenrator.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }

                        XmlNode pullpushOutputBlock = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (pullpushOutputBlock != null)
                        {
                            pullpushOutputBlock.Value = outVarTag;
                        }
                        XmlNode pullpushBlockLlow = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='LLOW']/@effectiveParameter");
                        if (pullpushBlockLlow != null)
                        {
                            pullpushBlockLlow.Value = lLowAddress;
                        }
                        XmlNode pullpushBlockLow = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (pullpushBlockLow != null)
                        {
                            pullpushBlockLow.Value = lowAddress;
                        }

                        XmlNode pullpushBlockHigh = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (pullpushBlockHigh != null)
                        {
                            pullpushBlockHigh.Value = highAddress;
                        }

                        XmlNode pullpushBlockHHigh = singleDtPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='HHIGH']/@effectiveParameter");
                        if (pullpushBlockHHigh != null)
                        {
                            pullpushBlockHHigh.Value = hHighAddress;
                        }
                    }
                }

                return pushPullNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullNodeGeneratorSingleDtVar", ex);
                return null;
            }
        }

        /// <summary>
        /// Extracts the four source words and the target from a pull statement. Inputs use ":=" and
        /// the output uses "=&gt;", and HHIGH must be followed by a comma, that is, by the OUT
        /// argument. The order returned matches PullNodeGeneratorSingleDtVar.
        /// </summary>
        private List<string> DataPullNodeGeneratorSingleDtVar(string pullLD)
        {
            var pushPullData = new List<string>();

            try
            {
                //Reading the entire Pull LD
                //Filtering and Storing the tags needed to generate PushPull
                Match lowAdr = Regex.Match(pullLD, @"(?<=,\s*LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match highAdr = Regex.Match(pullLD, @"(?<=,\s*HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match lLowAdr = Regex.Match(pullLD, @"(?<=LLOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match hHighAdr = Regex.Match(pullLD, @"(?<=,\s*HHIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                Match outVar = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);


                pushPullData.Add(lLowAdr.ToString());
                pushPullData.Add(lowAdr.ToString());
                pushPullData.Add(highAdr.ToString());
                pushPullData.Add(hHighAdr.ToString());
                pushPullData.Add(outVar.ToString());

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPullNodeGeneratorSingleDtVar", ex);
            }

            return pushPullData;
        }


        /// <summary>
        /// Returns the statement text of every operateBlock in document order.
        /// </summary>
        private List<string> GetInvalidStatementsFromOperateBlock(XmlNode ldNodeData)
        {
            var listOfStatements = new List<string>();

            try
            {
                XmlNodeList compareNodeList = ldNodeData.SelectNodes(".//operateBlock");
                if (compareNodeList != null)
                {
                    foreach (object node in compareNodeList)
                    {
                        XmlNode statementNode = ((XmlNode)node).SelectSingleNode("./statement");
                        if (statementNode != null)
                            listOfStatements.Add(statementNode.InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetInvalidStatementsFromOperateBlock", ex);
            }

            return listOfStatements;
        }

        /// <summary>
        /// For each child FFBBlock of a generated node, sets posY to CurrentPosY plus the given
        /// offset and sets the spacing to 2. For an emptyLine that is its parent's only child,
        /// reads nbRows for the caller's offset. The node is changed in place and returned.
        /// </summary>
        private XmlNode UpdatePositionYofPushPullBlocks(XmlNode ldNodeData, int addoninPosY)
        {

            try
            {
                foreach (XmlNode node in ldNodeData)
                {
                    if (node.Name == "FFBBlock")
                    {
                        if (node.Attributes != null)
                        {
                            _tempHeight = node.Attributes.GetNamedItem("height").Value;

                            XmlNode newObjPosition = node.SelectSingleNode("./objPosition");
                            if ((newObjPosition != null) && (newObjPosition.Attributes != null))
                            {
                                newObjPosition.Attributes.GetNamedItem("posY").Value = (CurrentPosY + addoninPosY).ToString(CultureInfo.InvariantCulture);
                            }
                        }

                        _spacingRows = 2;
                    }

                    if (node.ParentNode != null && (node.ParentNode.ChildNodes.Count == 1 && (node.ParentNode.FirstChild.Name == "emptyLine" && node.Attributes!=null)))
                    {
                        EmptylinesRowsCount = 0;
                        EmptylinesRowsCount = int.Parse(node.Attributes.GetNamedItem("nbRows").Value,
                            CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdatePositionYofPushPullBlocks", ex);
            }

            return ldNodeData;
        }

        /// <summary>
        /// Array push: IN is a variable name, OUT is a % address that may include an index or
        /// length.
        /// </summary>
        private List<string> DataPushNodeGeneratorArrayVar(string pushLD)
        {
            var pushPullData = new List<string>();

            try
            {
                //Reading the entire Push LD
                //Filtering and Storing the tags needed to generate PushPull
                Match inVar = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)",
                    RegexOptions.IgnoreCase);

                Match outVar = Regex.Match(pushLD, @"(?<=OUT\s*=>)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);

                pushPullData.Add(inVar.ToString());
                pushPullData.Add(outVar.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPushNodeGeneratorArrayVar", ex);
            }

            return pushPullData;
        }

        /// <summary>
        /// Array pull: IN is a % address and OUT is a variable name, the reverse of the push form.
        /// </summary>
        private List<string> DataPullNodeGeneratorArrayVar(string pullLD)
        {
            var pushPullData = new List<string>();

            try
            {
                //Reading the entire Pull LD
                //Filtering and Storing the tags needed to generate PushPull

                Match inVar = Regex.Match(pullLD, @"(?<=IN\s*:=)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match outVar = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)",
                    RegexOptions.IgnoreCase);

                pushPullData.Add(inVar.ToString());
                pushPullData.Add(outVar.ToString());

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPullNodeGeneratorArrayVar", ex);
            }

            return pushPullData;
        }

        /// <summary>
        /// Single-variable push: one source and two destination words, LOW and HIGH, the latter
        /// ending the call.
        /// </summary>
        private List<string> DataPushNodeGeneratorSingleVar(string pushLD)
        {
            var pushPullData = new List<string>();

            try
            {
                //Reading the entire Push LD
                //Filtering and Storing the tags needed to generate PushPull
                Match inVar = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)",RegexOptions.IgnoreCase);
                Match lowAdr = Regex.Match(pushLD, @"(?<=LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",RegexOptions.IgnoreCase);
                Match highAdr = Regex.Match(pushLD, @"(?<=HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)",RegexOptions.IgnoreCase);

                //Storing the data needed to generate PushPull Statements
                pushPullData.Add(inVar.ToString());
                pushPullData.Add(lowAdr.ToString());
                pushPullData.Add(highAdr.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPushNodeGeneratorSingleVar", ex);
            }

            return pushPullData;
        }

        /// <summary>
        /// Single-variable pull: two source words and one output variable.
        /// </summary>
        private List<string> DataPullNodeGeneratorSingleVar(string pullLD)
        {
            var pushPullData = new List<string>();

            try
            {
                //Reading the entire Pull LD
                //Filtering and Storing the tags needed to generate PushPull
                Match lowAdr = Regex.Match(pullLD, @"(?<=LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match highAdr = Regex.Match(pullLD, @"(?<=HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match outVar = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);

                //Storing the data needed to generate PushPull Statements
                pushPullData.Add(lowAdr.ToString());
                pushPullData.Add(highAdr.ToString());
                pushPullData.Add(outVar.ToString());

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPullNodeGeneratorSingleVar", ex);
            }

            return pushPullData;
        }

        /// <summary>
        /// Fills the array push template with instance, type, position and the IN and OUT
        /// parameters. A failure to read or parse the template returns null.
        /// </summary>
        private XmlNode PushNodeGeneratorArrayVar(string pushInstanceName, string typeName, string inVar, string outVar, string instancePosX, string instancePosY)
        {
            try
            {
                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_ARRAY_VAR_PUSH.xml");

                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pushPullNode = pushPullDoc.DocumentElement;
                if (pushPullNode != null)
                {
                    XmlNode arrayPushPullGenrator = pushPullNode.SelectSingleNode("//FFBBlock");
                    if (arrayPushPullGenrator != null)
                    {
                        if (arrayPushPullGenrator.Attributes != null)
                        {
                            arrayPushPullGenrator.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            arrayPushPullGenrator.Attributes.GetNamedItem("typeName").Value = typeName;
                        }

                        XmlNode objPositionBlock = arrayPushPullGenrator.SelectSingleNode("./objPosition");
                        if (objPositionBlock != null && objPositionBlock.Attributes != null)
                        {
                            objPositionBlock.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionBlock.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }

                        XmlNode pushPullInBlock = arrayPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (pushPullInBlock != null)
                        {
                            pushPullInBlock.Value = inVar;
                        }
                        XmlNode pushPullOutBlock = arrayPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (pushPullOutBlock != null)
                        {
                            pushPullOutBlock.Value = outVar;
                        }
                    }
                }

                return pushPullNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushNodeGeneratorArrayVar", ex);
                return null;
            }


        }

        /// <summary>
        /// Fills the single-variable push template with instance, type, position, IN and the LOW
        /// and HIGH destinations.
        /// </summary>
        private XmlNode PushNodeGeneratorSingleVar(string pushInstanceName, string pushInstanceType, string inVarTag, string lowAddress, string highAddress, string instancePosX, string instancePosY)
        {
            try
            {

                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_VAR_PUSH.xml");

                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pushPullNode = pushPullDoc.DocumentElement;

                if (pushPullNode != null)
                {
                    XmlNode singlePushPullGenrator = pushPullNode.SelectSingleNode("//FFBBlock");
                    if (singlePushPullGenrator != null)
                    {
                        if (singlePushPullGenrator.Attributes != null)
                        {
                            singlePushPullGenrator.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            singlePushPullGenrator.Attributes.GetNamedItem("typeName").Value = pushInstanceType;
                        }


                        XmlNode objPositionBlock = singlePushPullGenrator.SelectSingleNode("./objPosition");
                        if (objPositionBlock != null && objPositionBlock.Attributes != null)
                        {
                            objPositionBlock.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionBlock.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }

                        XmlNode singlePushPullInput = singlePushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (singlePushPullInput != null)
                        {
                            singlePushPullInput.Value = inVarTag;
                        }
                        XmlNode singlePushPullOutputLow = singlePushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (singlePushPullOutputLow != null)
                        {
                            singlePushPullOutputLow.Value = lowAddress;
                        }

                        XmlNode singlePushPulloutputHigh = singlePushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (singlePushPulloutputHigh != null)
                        {
                            singlePushPulloutputHigh.Value = highAddress;
                        }


                    }
                }
                return pushPullNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushNodeGeneratorSingleVar", ex);
                return null;
            }



        }

        /// <summary>
        /// Fills the array pull template; unlike the push version it ignores the position
        /// arguments.
        /// </summary>
        private XmlNode PullNodeGeneratorArrayVar(string pullInstanceName, string pullInstanceType, string inVar, string outVar, string instancePosX, string instancePosY)
        {
            try
            {

                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_ARRAY_VAR_PULL.xml");

                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pushPullNode = pushPullDoc.DocumentElement;
                if (pushPullNode != null)
                {
                    XmlNode arrayPushPullGenrator = pushPullNode.SelectSingleNode("//FFBBlock");
                    if (arrayPushPullGenrator != null)
                    {
                        if (arrayPushPullGenrator.Attributes != null)
                        {
                            arrayPushPullGenrator.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            arrayPushPullGenrator.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }

                        XmlNode pushPullInput = arrayPushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (pushPullInput != null)
                        {
                            pushPullInput.Value = inVar;
                        }
                        XmlNode pushPullOutput = arrayPushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (pushPullOutput != null)
                        {
                            pushPullOutput.Value = outVar;
                        }
                    }
                }

                return pushPullNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullNodeGeneratorArrayVar", ex);
                return null;
            }

        }

        /// <summary>
        /// Fills the single-variable pull template with instance, type, OUT and the LOW and HIGH
        /// sources; no position is set.
        /// </summary>
        private XmlNode PullNodeGeneratorSingleVar(string pullInstanceName, string pullInstanceType, string lowAddress, string highAddress, string outVarTag)
        {
            try
            {

                string pushPullContent = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_VAR_PULL.xml");

                var pushPullDoc = new XmlDocument();
                pushPullDoc.LoadXml(string.Format("<root>{0}</root>", pushPullContent));

                var pushPullNode = pushPullDoc.DocumentElement;

                if (pushPullNode != null)
                {
                    XmlNode singlePushPullGenrator = pushPullNode.SelectSingleNode("//FFBBlock");
                    if (singlePushPullGenrator != null)
                    {
                        if (singlePushPullGenrator.Attributes != null)
                        {
                            singlePushPullGenrator.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            singlePushPullGenrator.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }

                        XmlNode singlePushPullOutput = singlePushPullGenrator.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (singlePushPullOutput != null)
                        {
                            singlePushPullOutput.Value = outVarTag;
                        }
                        XmlNode singlePushPullLow = singlePushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (singlePushPullLow != null)
                        {
                            singlePushPullLow.Value = lowAddress;
                        }

                        XmlNode singlePushPullHigh = singlePushPullGenrator.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (singlePushPullHigh != null)
                        {
                            singlePushPullHigh.Value = highAddress;
                        }
                    }
                }
                return pushPullNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullNodeGeneratorSingleVar", ex);
                return null;
            }



        }

        /// <summary>
        /// Rewrites FFB parameters using the same instance_formal_node keys the finders built.
        /// Empty values leave the parameter as is. Each rewritten value also records its first
        /// old-to-new pair for Quantum.
        /// </summary>
        private void UpdateValidParamsInFfbBlock(Dictionary<string, string> validVarData, XmlNode ldNodeData)
        {
            try
            {
                XmlNodeList inputNodeListForInvalidDescriptorAddress = ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |" +
                    ".//descriptionFFB/outputVariable[@effectiveParameter]");
                if (inputNodeListForInvalidDescriptorAddress == null)
                    return;

                foreach (XmlNode node in inputNodeListForInvalidDescriptorAddress)
                {
                    if (node != null && node.Attributes != null)
                    {
                        var formalParametername = node.Attributes.GetNamedItem("formalParameter").Value;

                        if (node.ParentNode != null && node.ParentNode.ParentNode != null && node.ParentNode.ParentNode.Attributes != null)
                        {
                            var instanceName = node.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                            var ddtNode = node;
                            foreach (var varData in validVarData.Where(varData => varData.Key == instanceName + "_" + formalParametername + "_" + ddtNode.Name))
                            {
                                if (varData.Value != string.Empty)
                                {
                                    if (!variableMappingForQuantum.ContainsKey(node.Attributes.GetNamedItem("effectiveParameter").Value))
                                    {
                                        variableMappingForQuantum.Add(node.Attributes.GetNamedItem("effectiveParameter").Value, varData.Value);
                                    }
                                    node.Attributes.GetNamedItem("effectiveParameter").Value = varData.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateValidParamsInFfbBlock", ex);
            }
        }

        /// <summary>
        /// Generates a tag for each descriptor parameter; a key containing "inputVariable" gives a
        /// pull, any other a push. Empty results are kept, and the update step skips them. Token
        /// state is cleared afterwards; on failure null is returned.
        /// </summary>
        private Dictionary<string, string> GetValidDataForInvalidDescriptors(Dictionary<string, string> invalidVarData)
        {
            var validVarData = new Dictionary<string, string>();

            try
            {
                foreach (var data in invalidVarData)
                {
                    var validStatements = ParseAndGenerateInvalidDescriptorInputOutput(data.Value, data.Key.Contains("inputVariable") ? "IN" : "OUT");
                    validVarData.Add(data.Key, validStatements);

                }

                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidDataForInvalidDescriptors", ex);
                return null;
            }
            return validVarData;
        }

        /// <summary>
        /// Alignment counterpart: only non-empty results are kept, which in practice means simple
        /// indexed tokens.
        /// </summary>
        private Dictionary<string, string> GetValidDataForInvalidAlignmentConstraint(Dictionary<string, string> invalidVarData)
        {
            var validVarData = new Dictionary<string, string>();

            try
            {
                foreach (var data in invalidVarData)
                {
                    var validStatements = ParseAndGenerateAlignmentConstraintInputOutput(data.Value, data.Key.Contains("inputVariable") ? "IN" : "OUT");

                    if (validStatements != string.Empty)
                        validVarData.Add(data.Key, validStatements);
                }

                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidDataForInvalidAlignmentConstraint", ex);
                return null;
            }
            return validVarData;
        }
        /// <summary>
        /// Collects FFB parameters whose base variable name is flagged for alignment, keyed like
        /// the other finders, with the value trimmed. Output parameters are also added to
        /// WriteAddressData. A duplicate key or a missing attribute makes it return null.
        /// </summary>
        private Dictionary<string, string> GetVariablesWhichNeedAlignmentConstraint(XmlNode ldNodeData)
        {
            var listOfVariablesNeedToBeTreated = new Dictionary<string, string>();

            try
            {
                XmlNodeList inputNodeListForInvalidDescriptorAddress = ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");

                if (inputNodeListForInvalidDescriptorAddress == null)
                    return listOfVariablesNeedToBeTreated;

                foreach (XmlNode node in inputNodeListForInvalidDescriptorAddress)
                {
                    if (node != null && node.Attributes != null)
                    {
                        string variableName = string.Empty;

                        if (node.Attributes.GetNamedItem("effectiveParameter") != null)
                        {
                            variableName = node.Attributes.GetNamedItem("effectiveParameter").Value;
                        }

                        var formalParameter = node.Attributes.GetNamedItem("formalParameter").Value;
                        variableName=variableName.Trim();

                        //Matching the variable excluding any index token
                        var variableTagExlucingIndex = variableName;
                        if (variableName.Contains("[") || variableName.Contains("."))
                        {
                            variableTagExlucingIndex = (Regex.Match(variableName, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase)).ToString();
                        }               
                        variableTagExlucingIndex = variableTagExlucingIndex.Trim();
                        if (UnityVariablesNeedAlignmentCorectionList.Any(variable => string.Equals(variable.Name, variableTagExlucingIndex, StringComparison.OrdinalIgnoreCase)))
                        {
                            if (node.ParentNode?.ParentNode?.Attributes != null)
                            {
                                var instanceName = node.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;

                                listOfVariablesNeedToBeTreated.Add(instanceName + "_" + formalParameter + "_" + node.Name, variableName);

                                if (node.Name.Contains("outputVariable"))
                                {
                                    WriteAddressData.Add(variableName);
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetVariablesWhichNeedAlignmentConstraint", ex);
                return null;
            }
            return listOfVariablesNeedToBeTreated;
        }

        /// <summary>
        /// Collects FFB parameters containing %MD, %MF, %KD or %KF, ignoring case, keyed by
        /// instance, formal parameter and node name; outputs are added to WriteAddressData.
        /// </summary>
        private Dictionary<string, string> FindInvalidDescriptor(XmlNode ldNodeData)
        {
            var listOfVariablesNeedToBeTreated = new Dictionary<string, string>();
            try
            {
                if (ldNodeData != null)
                {
                    XmlNodeList inputNodeListForInvalidDescriptorAddress = ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |" + ".//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (inputNodeListForInvalidDescriptorAddress == null)
                        return listOfVariablesNeedToBeTreated;

                    foreach (XmlNode node in inputNodeListForInvalidDescriptorAddress)
                    {
                        if (node != null && node.Attributes != null)
                        {
                            string variableName = string.Empty;

                            if (node.Attributes.GetNamedItem("effectiveParameter") != null)
                            {
                                variableName = node.Attributes.GetNamedItem("effectiveParameter").Value;
                            }

                            var formalParameter = node.Attributes.GetNamedItem("formalParameter").Value;

                            if (node.ParentNode != null && node.ParentNode.ParentNode != null && node.ParentNode.ParentNode.Attributes != null)
                            {
                                var instanceName = node.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                if (variableName.ToUpper().Contains("%MD") || variableName.ToUpper().Contains("%MF") || variableName.ToUpper().Contains("%KD") || variableName.ToUpper().Contains("%KF"))
                                {
                                    listOfVariablesNeedToBeTreated.Add(instanceName + "_" + formalParameter + "_" + node.Name, variableName);
                                    if (node.Name.Contains("outputVariable"))
                                    {
                                        WriteAddressData.Add(variableName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "FindInvalidDescriptor", ex);
                return null;
            }
            return listOfVariablesNeedToBeTreated;
        }

        /// <summary>
        /// Same structure as CheckAdditionalDeviationForLD for function blocks the mapping marks as
        /// missing. When converting, the replacement DFB section is created before the block is
        /// rewritten. The block's attribute changes only for mappings that need an instance, since
        /// ReplaceFBInLD is called with false.
        /// </summary>
        private string CheckMissingDFBsForLD(string program)
        {
            FBMappingsManager fbManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            fbManager.LDLinkParameters.Clear();

            var programDoc = new XmlDocument();
            programDoc.LoadXml(program);

            //Typelines typeLine.
            XmlNodeList blocks = programDoc.SelectNodes("//typeLine/FFBBlock");
            if (blocks != null)
            {
                foreach (XmlNode ffbBlock in blocks)
                {
                    if (ffbBlock?.Attributes != null)
                    {
                        string typeName = ffbBlock?.Attributes["typeName"]?.Value;
                        if ((typeName != null) && fbManager.IsMissingFuncionBlock(typeName) && fbManager.TagIdentifiersForLD.ContainsKey(typeName))
                        {
                            if (!PerformOnlyAnalysis)
                            {
                                fbManager.CreateDFBSectionFromDFBName(typeName);
                            }
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, fbManager.TagIdentifiersForLD[typeName], 1);
                            if (!PerformOnlyAnalysis)
                            {
                                ReplaceFBInLD(ffbBlock, typeName, false);
                            }
                        }
                    }
                }
            }

            //OperateBlock.
            blocks = programDoc.SelectNodes("//typeLine/operateBlock/statement");
            if (blocks != null)
            {
                foreach (XmlNode stNode in blocks)
                {
                    stNode.InnerText = CheckMissingDFBsForLDOperate(stNode.InnerText);
                }
            }

            if (!PerformOnlyAnalysis)
            {
                ReplaceLinkedParametersForLD(programDoc);
            }

            return programDoc.InnerXml;
        }

        /// <summary>
        /// Renames the parentObjectName of every linkSource and linkDestination whose old instance
        /// name was recorded by ReplaceFBInLD, so links follow the renamed block. Remove then
        /// Append puts the new attribute last in the element's list.
        /// </summary>
        private void ReplaceLinkedParametersForLD(XmlDocument ldProg)
        {
            FBMappingsManager fbManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();

            XmlNodeList sourceNodes = ldProg.SelectNodes("//linkSource");

            if (sourceNodes != null)
            {
                foreach (XmlNode sourceNode in sourceNodes)
                {
                    if (sourceNode?.Attributes != null)
                    {
                        string sourceInstance = sourceNode?.Attributes["parentObjectName"]?.Value;
                        if (fbManager.LDLinkParameters.ContainsKey(sourceInstance))
                        {
                            var attr = ldProg.CreateAttribute("parentObjectName");
                            attr.Value = fbManager.LDLinkParameters[sourceInstance];
                            sourceNode?.Attributes.Remove(sourceNode?.Attributes["parentObjectName"]);
                            sourceNode?.Attributes.Append(attr);
                        }
                    }
                }
            }

            sourceNodes = ldProg.SelectNodes("//linkDestination");

            if (sourceNodes != null)
            {
                foreach (XmlNode sourceNode in sourceNodes)
                {
                    if (sourceNode?.Attributes != null)
                    {
                        string destinationInstance = sourceNode?.Attributes["parentObjectName"]?.Value;
                        if (fbManager.LDLinkParameters.ContainsKey(destinationInstance))
                        {
                            var attr = ldProg.CreateAttribute("parentObjectName");
                            attr.Value = fbManager.LDLinkParameters[destinationInstance];
                            sourceNode?.Attributes.Remove(sourceNode?.Attributes["parentObjectName"]);
                            sourceNode?.Attributes.Append(attr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the marker "ReplaceWithInstance" when the mapping text contains it, otherwise
        /// null; callers replace the marker with a new instance name.
        /// </summary>
        private string RepalceWithInstance(string destExp)
        {
            if (destExp.Contains("ReplaceWithInstance"))
            {
                return "ReplaceWithInstance";

            }
            return null;
        }

        /// <summary>
        /// Applies each LD attribute adaptation mapped for the block type. A value containing the
        /// instance marker gets a new instance variable and replaces the attribute, and the old
        /// value is recorded in LDLinkParameters, whose Add throws on a repeated old value. Other
        /// values only add statistics unless the call comes from the deviation pass, which then
        /// writes the value too, switching the Q get/put names to P on Premium.
        /// </summary>
        private void ReplaceFBInLD(XmlNode currentNode, string dfbName, bool fromAdditionalDeviation)
        {
            FBMappingsManager fbManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();

            var ldConversionMapping = GetReplacingExpressionsForLD(dfbName);

            foreach (var mapping in ldConversionMapping)
            {
                var attrName = mapping.Key;
                var destExp = mapping.Value;

                var replWithInst = RepalceWithInstance(destExp);
                if (replWithInst != null)
                {
                    string instanceName = VarGenForMissingFB.GetInstance().CreateInstanceVariable(dfbName, PerformOnlyAnalysis);
                    string statisticsData = string.Format((Resources.ResourceLoader.GetResource("FbMappingInstantiation") as string), dfbName, instanceName);

                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, statisticsData);

                    destExp = destExp.Replace(replWithInst, instanceName);
                    if (currentNode.OwnerDocument != null)
                    {
                        var attribute = currentNode.OwnerDocument.CreateAttribute(attrName);
                        attribute.Value = destExp;
                        if (currentNode.Attributes != null)
                        {
                            XmlAttribute attrnode = currentNode.Attributes[attrName];
                            string oldValue = attrnode.Value;
                            currentNode.Attributes.Remove(attrnode);
                            currentNode.Attributes.Append(attribute);

                            SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().LDLinkParameters.Add(oldValue, destExp);
                        }
                    }
                }
                else if (destExp == "ReplaceWithOutInstance")
                {
                    string statisticsData = string.Format((Resources.ResourceLoader.GetResource("FbMappingReplacement") as string) + " DFB", dfbName + " EFB", dfbName);
                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, statisticsData);
                }
                else
                {
                    string statisticsData = string.Format((Resources.ResourceLoader.GetResource("FbMappingReplacement") as string), dfbName, destExp);
                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, statisticsData);
                }

                if (fromAdditionalDeviation && currentNode.OwnerDocument != null)
                {
                    var attribute = currentNode.OwnerDocument.CreateAttribute(attrName);

                    if ((destExp.Equals("GET_4X_Q")) && (IsEqual(_unityModel.GetProjectFamily(), "premium")))
                    {
                        destExp = "GET_4X_P";
                    }
                    else if ((destExp.Equals("PUT_4X_Q")) && (IsEqual(_unityModel.GetProjectFamily(), "premium")))
                    {
                        destExp = "PUT_4X_P";
                    }
                    attribute.Value = destExp;
                    if (currentNode.Attributes != null)
                    {
                        XmlAttribute attrnode = currentNode.Attributes[attrName];
                        string oldValue = attrnode.Value;
                        currentNode.Attributes.Remove(attrnode);
                        currentNode.Attributes.Append(attribute);
                    }
                }
            }
        }

        /// <summary>
        /// Returns name/value pairs of the adaptation attributes listed for the block in the
        /// mapping document, in document order. The block name is inserted as a quoted literal in
        /// the XPath.
        /// </summary>
        private List<KeyValuePair<string, string>> GetReplacingExpressionsForLD(string dfbName)
        {
            var ldConversions = new List<KeyValuePair<string, string>>();
            XmlNodeList nl = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBMappingDoc.SelectNodes(
                "//DFB[@name = " + "'" + dfbName + "'" +
                "]/Programs/LD/Adaptations/Attribute");
            if (nl != null)
            {
                foreach (XmlNode nlValue in nl)
                {
                    if (nlValue?.Attributes != null)
                    {
                        ldConversions.Add(new KeyValuePair<string, string>(nlValue?.Attributes["name"]?.Value, nlValue?.Attributes["value"]?.Value));
                    }
                }
            }

            return ldConversions;
        }

        /// <summary>
        /// Missing-block counterpart of CheckAdditionalDeviationForLDOperate, with a
        /// case-insensitive search and, when converting, creation of the DFB section.
        /// </summary>
        private string CheckMissingDFBsForLDOperate(string program)
        {
            string currentSt = program;
            string warnings = program;

            FBMappingsManager fbManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            foreach (string mapping in fbManager.TagIdentifiers.Keys)
            {
                if (fbManager.IsMissingFuncionBlock(mapping) && (currentSt.IndexOf(mapping, StringComparison.InvariantCultureIgnoreCase) >= 0))
                {
                    string dfbName = fbManager.TagIdentifiers[mapping];
                    if (!PerformOnlyAnalysis)
                    {
                        fbManager.CreateDFBSectionFromDFBName(dfbName);
                    }
                    currentSt = ReplaceFBInLDOperate(currentSt, dfbName);
                }
            }

            if (PerformOnlyAnalysis)
            {
                return warnings;
            }

            return currentSt;
        }

        /// <summary>
        /// The match count is taken once on the incoming text. Each loop step then replaces the
        /// next original match, searching from its position shifted by earlier replacements, so
        /// each occurrence gets its own instance name when the
        /// mapping asks for one. Example: two matches of a 'ReplaceWithInstance' mapping create two
        /// instances. Keys are regular expressions matched ignoring case.
        /// </summary>
        private string ReplaceFBInLDOperate(string currentSt, string dfbName)
        {
            string processingSt = currentSt;
            var replacingMappings = GetReplacingExpressions(dfbName);

            foreach (string key in replacingMappings.Keys)
            {
                string mapKey = key;
                string mapData = replacingMappings[key];
                var regEx = new Regex(mapKey, RegexOptions.IgnoreCase);

                string replWithInst = RepalceWithInstance(mapData);

                var currentStMatches = regEx.Matches(processingSt);
                int matches = currentStMatches.Count;
                int shift = 0;
                // Counts every match, including those in analysis mode.
                new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, dfbName, matches);

                for (int i = 0; i < matches; i++)
                {
                    if (replWithInst != null)
                    {
                        string instanceName = VarGenForMissingFB.GetInstance().CreateInstanceVariable(dfbName, PerformOnlyAnalysis);

                        string newMapData = mapData.Replace(replWithInst, instanceName);

                        if (!PerformOnlyAnalysis)
                        {
                            // The single-match rewrite is used only for the report text.
                            string origSt = currentStMatches[i].Value;
                            origSt = regEx.Replace(origSt, newMapData, 1);

                            string statisticsData = string.Format((Resources.ResourceLoader.GetResource("FbMappingInstantCompleteString") as string), dfbName, instanceName, origSt);
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, statisticsData);

                        }

                        // Replaces only the first match starting at the original match position
                        // moved by earlier length changes, so each occurrence gets its own
                        // instance name.
                        processingSt = regEx.Replace(processingSt, newMapData, 1, currentStMatches[i].Index + shift);
                        // Result expands any substitutions against this match, giving the exact
                        // length of the inserted text. Example: "FOO(" replaced by "BAR_1(" adds 2
                        // to shift.
                        shift += currentStMatches[i].Result(newMapData).Length - currentStMatches[i].Length;
                    }
                    else
                    {
                        string origSt = currentStMatches[i].Value;
                        origSt = regEx.Replace(origSt, mapData, 1);

                        // The Premium swap happens after the report text is built and changes
                        // mapData for the following matches too.
                        if ((mapData.Equals("GET_4X_Q")) && (IsEqual(_unityModel.GetProjectFamily(), "premium")))
                        {
                            mapData = "GET_4X_P";
                        }
                        else if ((mapData.Equals("PUT_4X_Q")) && (IsEqual(_unityModel.GetProjectFamily(), "premium")))
                        {
                            mapData = "PUT_4X_P";
                        }
                        processingSt = regEx.Replace(processingSt, mapData, 1, currentStMatches[i].Index + shift);
                        shift += currentStMatches[i].Result(mapData).Length - currentStMatches[i].Length;

                        if (!PerformOnlyAnalysis)
                        {
                            string statisticsData = string.Format((Resources.ResourceLoader.GetResource("FbMappingReplacement") as string), currentStMatches[i], origSt);
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, statisticsData);
                        }
                    }
                }

            }

            return processingSt;
        }

        /// <summary>
        /// Maps regex inputs to output texts for the block's ST replacements; a repeated input
        /// throws from Dictionary.Add.
        /// </summary>
        private Dictionary<string, string> GetReplacingExpressions(string dfbName)
        {
            var conversions = new Dictionary<string, string>();
            XmlNodeList nl = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBMappingDoc.SelectNodes(
                "//DFB[@name = " + "'" + dfbName + "'" +
                "]//ST//Replacement");
            if (nl != null)
            {
                foreach (XmlNode nlValue in nl)
                {
                    if (nlValue?.Attributes != null)
                    {
                        conversions.Add(nlValue?.Attributes["input"]?.Value, nlValue?.Attributes["output"]?.Value);
                    }
                }
            }

            return conversions;
        }

        /// <summary>
        /// Counts system bits and words in every typeLine and annotates blocks that use changed or
        /// undocumented ones. The wrapped copy is split into chunks and read; the unwrapped copy,
        /// which must be one XML element, receives the edits. Operate and compare blocks get a
        /// convError line added to their text, while FFB lines get queued error blocks appended to
        /// the root. Only Quantum projects return the edited text; otherwise the input is returned.
        /// </summary>
        private string HandleSystemBitsInLD(IGraphicalProgram graphicProgram, string inputData)
        {
            string result = inputData;
            try
            {
                string convErrorBlockOutputData = string.Empty;

                var inputDataDocForElements = new XmlDocument();
                inputDataDocForElements.LoadXml(string.Format("<root>{0}</root>", inputData));

                var inputSourceDoc = new XmlDocument();
                inputSourceDoc.LoadXml(inputData);
                var inputDataDocElementForElements = inputSourceDoc.DocumentElement;

                XmlNode inputSourceNode = inputDataDocForElements.DocumentElement;

                if (inputSourceNode != null)
                {
                    List<XmlNode> ldProgramAsValidTypeLineChunks =
                        CreateLdProgramValidTypeLineChunks(graphicProgram, inputSourceNode);

                    foreach (var ldProgramAsValidTypeLineChunk in ldProgramAsValidTypeLineChunks)
                    {
                        foreach (var typeLineNode in ldProgramAsValidTypeLineChunk.ChildNodes)
                        {
                            var typeline = (XmlNode)typeLineNode;
                            // Flags are per typeLine so an earlier line does not annotate this
                            // one.
                            _convError = false;
                            _convErrorUnsupportedBits = false;
                            var listOfVariablesNeedToBeTreated =
                                GetListofElementsfromNode(typeline, out var nodeName);

                            foreach (var variable in listOfVariablesNeedToBeTreated)
                            {
                                UpdateSystemBitorWordList(variable);

                                if (_convError && !_isFFB && !PerformOnlyAnalysis)
                                {
                                    string tagValue = typeline.InnerText +
                                                      " \n{convError('System Bit / Word meaning has changed.Please make required adaptation and changes');}";


                                    // Finds the edited document's blocks of the same kind whose
                                    // text equals this typeLine's text and rewrites their first
                                    // child. After the first edit the node differs from the
                                    // untouched copy, so the same flag raised again by another
                                    // token does not annotate it twice.
                                    foreach (XmlNode node in inputSourceDoc.GetElementsByTagName(nodeName))
                                    {
                                        if (node.InnerText.Equals(typeline.InnerText))
                                        {
                                            XmlNode child = node.FirstChild;
                                            if (child != null)
                                                child.InnerText = tagValue;

                                            _convError = false;
                                        }
                                    }
                                }

                                if (_convErrorUnsupportedBits && !_isFFB && !PerformOnlyAnalysis)
                                {
                                    string tagValue = typeline.InnerText +
                                                      " \n{convError('Usage of non documented System Bit or System Word – Please double check');}";


                                    foreach (XmlNode node in inputSourceDoc.GetElementsByTagName(nodeName))
                                    {
                                        if (node.InnerText.Equals(typeline.InnerText))
                                        {
                                            XmlNode child = node.FirstChild;
                                            if (child != null)
                                                child.InnerText = tagValue;

                                            _convErrorUnsupportedBits = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (!PerformOnlyAnalysis)
                {
                    var ldOutPutSourceNode = inputDataDocElementForElements;

                    if (_convErrorNodeListWithInstanceSystemBits.Count > 0)
                    {
                        UpdateConvErrorNodesforSystemBit(ldOutPutSourceNode);
                    }

                    if (ldOutPutSourceNode != null)
                    {
                        if (ldOutPutSourceNode.ParentNode != null)
                        {
                            var outputBuffer = ldOutPutSourceNode.InnerXml;

                            var doc = new XmlDocument();
                            // The root's content is re-wrapped in a networkLD element to form the
                            // returned section.
                            doc.LoadXml(string.Format("<networkLD>{0}</networkLD>", outputBuffer));

                            if (IsEqual(_unityModel.GetProjectFamily(), "Quantum"))
                            {
                                convErrorBlockOutputData = doc.InnerXml;
                            }
                        }
                    }
                }

                if (convErrorBlockOutputData != string.Empty)
                {
                    result = convErrorBlockOutputData;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "AddConvErrorForSystemBitorWordOccurance", ex);
            }

            return result;
        }

        private void UpdateConvErrorNodesforSystemBit(XmlNode ldOutPutSourceNode)
        {
            try
            {
                if (_convErrorNodeListWithInstanceSystemBits.Count > 0)
                {
                    foreach (XmlNode block in _convErrorNodeListWithInstanceSystemBits)
                    {
                        if (ldOutPutSourceNode.OwnerDocument != null)
                        {
                            var adoptedNode =
                                ldOutPutSourceNode.OwnerDocument.ImportNode(block, true);
                            ldOutPutSourceNode.AppendChild(adoptedNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateConvErrorNodesforSystemBit", ex);
            }
        }


 
        /// <summary>
        /// Returns the tokens to check for one typeLine. Coil and contact variables are counted
        /// directly and are not returned. An operate block with text returns its split tokens, or
        /// else a compare block with text. Otherwise each FFB parameter is returned in address
        /// form, and for a NotEqual or NotSupported status an error block is queued at the FFB
        /// position.
        /// </summary>
        private List<string> GetListofElementsfromNode(XmlNode node, out string nodeName)
        {
            var listofVariables = new List<string>();
            nodeName = string.Empty;
            _isFFB = false;

            SystemBitsHandler systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();

            try
            {
                if (node != null)
                {
                    HandleCoilsandContactsForSystemBits(node);
                    XmlNode operateBlockNode = node.SelectSingleNode(".//operateBlock");
                    XmlNode compareBlockNode = node.SelectSingleNode(".//compareBlock");
                    XmlNode ffbBlockNode = node.SelectSingleNode(".//FFBBlock");

                    if (operateBlockNode != null)
                    {
                        nodeName = operateBlockNode.Name;
                        var statementToSearch = operateBlockNode.InnerText;

                        if (statementToSearch != string.Empty)
                        {

                            // Empty split entries are kept; UpdateSystemBitorWordList ignores them
                            // unless the model lists an empty name.
                            listofVariables.AddRange(statementToSearch?.Split(_terminatingTokens, StringSplitOptions.None));
                            return listofVariables;
                        }
                    }

                    if (compareBlockNode != null)
                    {
                        nodeName = compareBlockNode.Name;
                        var expressionToSearch = compareBlockNode.InnerText;

                        if (expressionToSearch != string.Empty)
                        {
                            listofVariables.AddRange(expressionToSearch?.Split(_terminatingTokens, StringSplitOptions.None));
                            return listofVariables;
                        }
                    }

                    if (ffbBlockNode != null)
                    {
                        _isFFB = true;
                        int posx = 0;
                        int posy = 0;
                        XmlNode ffbBlockObjPosition = node.SelectSingleNode(".//FFBBlock/objPosition");
                        XmlNodeList listofEffectiveParameters = node.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                        if (listofEffectiveParameters == null)
                            return null;
                        foreach (XmlNode effectiveNode in listofEffectiveParameters)
                        {
                            if (effectiveNode?.Attributes != null && effectiveNode.Attributes.Count > 0)
                            {

                                string effectiveParameter = effectiveNode?.Attributes["effectiveParameter"]?.Value;
                                if(effectiveParameter!= null)
                                {
                                    if (!effectiveParameter.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        // Non-address names are converted to an address by the
                                        // system bit handler before checking.
                                        effectiveParameter = systemBitHandler.GenerateAdress(effectiveParameter);
                                    }
                                }
                                
                                if (effectiveParameter != string.Empty)
                                {
                                    listofVariables.Add(effectiveParameter);
                                }
                            }
                        }

                        if (ffbBlockObjPosition?.Attributes != null)
                        {
                            posy = int.Parse(ffbBlockObjPosition.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture);
                            posx = int.Parse(ffbBlockObjPosition.Attributes.GetNamedItem("posX").Value, CultureInfo.InvariantCulture);
                        }

                        foreach (var statement in listofVariables)
                        {
                            if (statement != string.Empty)
                            {
                                // Match status NotEqual queues the 'meaning changed' block; NotSupported
                                // queues the 'unsupported' one.
                                if ((MatchStatus)systemBitHandler.GetMatchStatus(statement, "Quantum") == MatchStatus.NotEqual && !PerformOnlyAnalysis)
                                {
                                    SystemBitHandlingNodeGeneratorForConvErrorBlock(posx, posy, statement);
                                }
                                else if ((MatchStatus)systemBitHandler.GetMatchStatus(statement, "Quantum") == MatchStatus.NotSupported && !PerformOnlyAnalysis)
                                {
                                    SystemBitHandlingNodeGeneratorForUnsupportedConvErrorBlock(posx, posy, statement);
                                }
                            }
                        }
                    }
                }

                return listofVariables;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "getListofElementsfromNode", ex);
            }

            return listofVariables;
        }

        /// <summary>
        /// Counts the variables of coils and contacts that are direct children of the node. A coil
        /// or contact without the variable attribute throws, and the catch skips the rest.
        /// </summary>
        private void HandleCoilsandContactsForSystemBits(XmlNode node)
        {
            XmlNode ldnode = node;
            try
            {
                XmlNodeList contactNode = ldnode.SelectNodes("contact");
                XmlNodeList coilNode = ldnode.SelectNodes("coil");

                if (contactNode != null)
                {
                    foreach (XmlNode inputcontactNode in contactNode)
                    {
                        if ((inputcontactNode.Attributes != null) && (inputcontactNode.Attributes["contactVariableName"].Value != null))
                        {
                            UpdateSystemBitorWordList(inputcontactNode.Attributes["contactVariableName"].Value);
                        }
                    }
                }

                if (coilNode != null)
                {
                    foreach (XmlNode inputcoilNode in coilNode)
                    {
                        if ((inputcoilNode.Attributes != null) && (inputcoilNode.Attributes["coilVariableName"].Value != null))
                        {
                            UpdateSystemBitorWordList(inputcoilNode.Attributes["coilVariableName"].Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter.cs", "HandleCoilsandContactsForSystemBits", ex);
            }

        }

        /// <summary>
        /// Loads the changed-meaning error template and places it two columns right of the FFB on
        /// the same row. Example: an FFB at (5, 12) gives a block at (7, 12). The block is queued
        /// for HandleSystemBitsInLD.
        /// </summary>
        private void SystemBitHandlingNodeGeneratorForConvErrorBlock(int convErrorX, int convErrorY, string tagValue)
        {
            try
            {
                string systemBitHandlingContent =
                File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory +
                                 "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK_SYSTEM_BITS.xml");
                if (tagValue == null)
                    return;
                var systemBitHandlingDocument = new XmlDocument();
                systemBitHandlingDocument.LoadXml(systemBitHandlingContent);

                var systemBitHandlingNode = systemBitHandlingDocument.DocumentElement;

                if (systemBitHandlingNode != null)
                {
                    XmlNode objPositionBlock = systemBitHandlingNode.SelectSingleNode("./objPosition");
                    if (objPositionBlock != null)
                    {
                        if (objPositionBlock.Attributes != null)
                        {
                            objPositionBlock.Attributes.GetNamedItem("posX").Value =
                                (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                            objPositionBlock.Attributes.GetNamedItem("posY").Value =
                                (convErrorY).ToString(CultureInfo.InvariantCulture);
                        }
                    }

                    _convErrorNodeListWithInstanceSystemBits.Add(systemBitHandlingNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingNodeGeneratorForConvErrorBlock", ex);
            }

        }

        /// <summary>
        /// Same as the changed-meaning version with the template for undocumented bits and words.
        /// </summary>
        private void SystemBitHandlingNodeGeneratorForUnsupportedConvErrorBlock(int convErrorX, int convErrorY, string tagValue)
        {
            try
            {
                string systemBitHandlingContent =
                File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory +
                                 "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK_UNSUPPORTED_SYSTEM_BITS.xml");
                if (tagValue == null)
                    return;
                var systemBitHandlingDocument = new XmlDocument();
                systemBitHandlingDocument.LoadXml(systemBitHandlingContent);

                var systemBitHandlingNode = systemBitHandlingDocument.DocumentElement;

                if (systemBitHandlingNode != null)
                {
                    XmlNode objPositionBlock = systemBitHandlingNode.SelectSingleNode("./objPosition");
                    if (objPositionBlock != null)
                    {
                        if (objPositionBlock.Attributes != null)
                        {
                            objPositionBlock.Attributes.GetNamedItem("posX").Value =
                                (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                            objPositionBlock.Attributes.GetNamedItem("posY").Value =
                                (convErrorY).ToString(CultureInfo.InvariantCulture);
                        }
                    }

                    _convErrorNodeListWithInstanceSystemBits.Add(systemBitHandlingNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingNodeGeneratorForConvErrorBlock", ex);
            }

        }
        /// <summary>
        /// Handles a tag that the model lists as a system bit or word, or that starts with "%s" in
        /// any case. Names are converted to an address and upper-cased, then checked for range.
        /// Words are counted by address and bits by the tag as written. Word bit suffixes are
        /// dropped before the status lookup, so "%SW12.3" is checked as "%SW12". The lookup uses
        /// the family of the model held by SOCUtilityManager.
        /// </summary>
        private void UpdateSystemBitorWordList(string tagName)
        {
            try
            {

                UnityDataModelInterfaces.IUnityModel unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;

                Dictionary<string, Dictionary<string, int>> systemBitList = unityModel.GetVariableInstancesData().SystemBitList;
                Dictionary<string, Dictionary<string, int>> systemWordList = unityModel.GetVariableInstancesData().SystemWordList;
                SystemBitsHandler systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                

                if (systemBitList.ContainsKey(tagName) || systemWordList.ContainsKey(tagName) || (tagName.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase) && tagName != string.Empty))
                {
                    string matchAddress = tagName;

                    if (!tagName.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                    {
                        matchAddress = systemBitHandler.GenerateAdress(tagName);
                    }

                    // Upper-cased after conversion so the word counters and patterns see one
                    // spelling.
                    matchAddress = matchAddress.ToUpper();

                    // Out-of-range addresses are neither counted nor flagged.
                    if (!CheckIsAValidSystemBit(matchAddress))
                    {
                        return;
                    }

                    if (Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d+)?$", RegexOptions.IgnoreCase))
                    {
                        if (SytemWordListInLdInQuantum.ContainsKey(matchAddress))
                        {
                            SytemWordListInLdInQuantum[matchAddress]++;
                        }
                        else
                        {
                            SytemWordListInLdInQuantum.Add(matchAddress, 1);
                        }
                    }
                    else if (Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                    {
                        if (SytemBitListInLdInQuantum.ContainsKey(tagName))
                        {
                            SytemBitListInLdInQuantum[tagName]++;
                        }
                        else
                        {
                            SytemBitListInLdInQuantum.Add(tagName, 1);
                        }
                    }


                    if (Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d+)"))
                    {
                        matchAddress = Regex.Match(matchAddress, @"%SW(\d+)").Value;
                    }


                    // NotEqual sets _convError, which leads to the 'meaning has changed' annotation.
                    // NotSupported sets _convErrorUnsupportedBits, which leads to the 'non documented'
                    // annotation.
                    if ((MatchStatus)systemBitHandler.GetMatchStatus(matchAddress, unityModel.GetProjectFamily()) == MatchStatus.NotEqual)
                    {
                        // Also marks on the model that a changed system bit or word was found.
                        _convError = true;
                        _unityModel.SystemBitWordHasBeenProvided = true;
                    }

                    if (matchAddress.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase) && !String.IsNullOrEmpty(matchAddress) && ((MatchStatus)systemBitHandler.GetMatchStatus(matchAddress, unityModel.GetProjectFamily()) == MatchStatus.NotSupported))
                    {
                        _convErrorUnsupportedBits = true;
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateSystemBitorWordList", ex);
            }
        }

        /// <summary>
        /// Checks the first number of the address: %SW words must be 0 to 763 and not 110 to 115,
        /// and %S bits must be 0 to 124. Example: "%SW112" is rejected and "%SW12.3" passes as 12.
        /// Other forms pass, and an address with no digits throws in int.Parse.
        /// </summary>
        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            bool flag = true;
            int tagAddress = int.Parse(Regex.Match(matchAddress, @"\d+").Value, CultureInfo.InvariantCulture);
            if (Regex.IsMatch(matchAddress,@"%SW(\d+)(\.\d+)?$", RegexOptions.IgnoreCase))
            {
                if(tagAddress<0 || tagAddress >763 || (tagAddress >109 && tagAddress <116))
                {
                    flag = false;
                }
            }
            else if (Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
            {
                if (tagAddress < 0 || tagAddress > 124)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Reports bit and word counts separately, each only when non-empty; the dictionaries are
        /// not cleared here.
        /// </summary>
        private void UpdateAnalysisDataForSystemBits(string programTask, string programName)
        {
            try
            {
                var analyzeHelper = new AnalyzeHelper();

                if (SytemBitListInLdInQuantum.Count > 0)
                {
                    analyzeHelper?.UpdateDetailedReportForSystemBits(programTask, programName, ProgramSectionType.LadderDiagram, SytemBitListInLdInQuantum);
                }

                if(SytemWordListInLdInQuantum.Count>0)
                {
                    analyzeHelper?.UpdateDetailedReportForSystemBits(programTask, programName, ProgramSectionType.LadderDiagram, SytemWordListInLdInQuantum);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateEvaluationReportDataForSystemBits", ex);
            }
        }

        #region ResolvingAlignmentConstraintInBlocks
        /// <summary>
        /// Processes coil and contact variables for alignment: coils are treated as written and get
        /// push statements, contacts get pull statements. The coil and contact attributes are not
        /// rewritten. The statements reach only the model's flip-flop sections, since PullList and
        /// PushList are cleared here without building nodes.
        /// </summary>
        private void ResolveAlignmentConstraintInCoilContact(XmlNode inputNode, controlType controlType)
        {
            try
            {
                var listOfVariablesNeedToBeTreated = GetInvalidVariables(inputNode, controlType);

                if (Equals(controlType, controlType.Coil))
                {
                    // Read by GetStringsWhichNeedPushForAlignmentConstraint through the conversion
                    // call below.
                    forcePushGeneration = true;
                }
                if (listOfVariablesNeedToBeTreated.Count > 0)
                {
                    foreach (var variable in listOfVariablesNeedToBeTreated)
                    {
                        ConvertExpressionForAlignmentConstraint(variable);
                    }
                    listOfVariablesNeedToBeTreated.Clear();
                    PullList.Clear();
                    PushList.Clear();
                }

                forcePushGeneration = false;
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("LDConverterForQuantum", "ResolveAlignmentConstraintInCoilContact", ex);
            }
        }

        /// <summary>
        /// Returns the variable attribute of every coil or contact below the node in document
        /// order, skipping nodes without it. Values are not filtered here; the converters decide
        /// which ones matter.
        /// </summary>
        private List<string> GetInvalidVariables(XmlNode ldNodeData, controlType controlType)
        {
            var listOfVariablesNeedToBeTreated = new List<string>();

            string controlVariableName = "coilVariableName";
            string nodeName = "coil";
            if (Equals(controlType.Contact, controlType))
            {
                controlVariableName = "contactVariableName";
                nodeName = "contact";
            }

            try
            {
                XmlNodeList inputNodeList = ldNodeData.SelectNodes($".//{nodeName}");
                if (inputNodeList != null)
                {
                    foreach (XmlNode node in inputNodeList)
                    {
                        var nodeValue = node?.Attributes?.GetNamedItem(controlVariableName)?.Value;

                        if (nodeValue != null)
                        {
                            listOfVariablesNeedToBeTreated.Add(nodeValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverterForQuantum", "GetInvalidVariables", ex);
            }

            return listOfVariablesNeedToBeTreated;
        }

        #endregion
    }
}
