/*
 * Rewrites the XML body of one FBD section so that it fits the target platform. Convert runs a
 * fixed chain of passes, and each pass parses the current section text, rebuilds or patches it,
 * and hands the result to the next pass. The passes replace %MD/%MF/%KD/%KF descriptors and
 * alignment-constrained variables with new variables moved by generated pull and push blocks, swap
 * missing or deviating function blocks for mapped ones, mark system bits and words with conv error
 * blocks, and replace direct topological addresses with variable names. Analyze runs the same
 * chain with PerformOnlyAnalysis set, so it gathers statistics while diagram changes are skipped.
 * Per-block lists, token maps and the PositionY/IncremnetInPositionY layout state are shared by
 * the methods of a pass and cleared after each block, so those methods must run in the order the
 * passes call them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SOCConverterInterfaces;
using SOCResources;
using SOCResources.Resources;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.Statistics;
using SOCUtility.SystembitsHandling;
using SOCUtility.TopoogicalAddrHandling;
using SOCUtility.VariableManager;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using Constants = SOCUtility.Constants.EnumConstants;
using CommonStringUtility = SOCUtility.Common.StringUtility;

namespace SOCConverter
{
    /// <summary>
    /// Holds per-section and per-block working state in fields and has no locking, so one instance
    /// handles one section at a time and calls on it must not overlap; every pass it runs is
    /// started from Convert.
    /// </summary>
    public class FBDConverter : GraphicConverter
    {

        /// <summary>
        /// Maps each original effectiveParameter text that a pass replaced to its new variable
        /// name. UpdateValidParamsInFfbBlock keeps the first mapping seen for a given text, and
        /// UpdateVariableNamesForQuantum uses the map to patch the raw section text for Quantum
        /// output and for Premium in flip-flop mode.
        /// </summary>
        private Dictionary<string, string> variableMappingForQuantum;
        /// <summary>
        /// Vertical cursor for rebuilding one block. It starts at the block's posY, gives the y of
        /// newly generated pull and push blocks, grows as text boxes and blocks are placed, and is
        /// set back to zero after each block in conversion.
        /// </summary>
        public int PositionY { get; set; }
        /// <summary>
        /// X coordinate given to the generated pull and push blocks; it is set to the current
        /// block's posX before they are built, so they line up with that block.
        /// </summary>
        public int PositionX { get; set; }

        /// <summary>
        /// Height attribute of the last FFB block positioned by one of the UpdatePositionYof
        /// methods; those methods use it to advance both the cursor and the accumulated shift.
        /// </summary>
        public int NodeHeight { get; set; }

        [ExcludeFromCodeCoverage]
        public int NodeYPosition { get; set; }

        [ExcludeFromCodeCoverage]
        public int NodeXPosition { get; set; }
        /// <summary>
        /// Tokens handled for the current block's parameters; the GetValidData methods clear it,
        /// together with _expressionMapping, once the data for a block has been built.
        /// </summary>
        private readonly List<string> _validTokens = new List<string>();
        /// <summary>
        /// Token to replacement data for the current block. The list layout depends on the pass:
        /// invalid descriptors store name, type, address; the alignment pass stores name, address,
        /// type; direct topological addressing stores only the variable name. Code that reads an
        /// entry must use the layout of its own pass.
        /// </summary>
        private readonly Dictionary<string, List<string>> _expressionMapping;
        /// <summary>
        /// Last push or pull statement produced. Each generation call overwrites it, and the code
        /// reads it right afterwards to decide whether the statement is recorded.
        /// </summary>
        public string PushPullStatement = string.Empty;
        /// <summary>
        /// Number of uses of each upper-cased %SW address across the sections handled by this
        /// converter, filled by UpdateSystemBitorWordList and sent to the detailed report.
        /// </summary>
        public Dictionary<string, int> SystemWordListinFBD;
        /// <summary>
        /// Number of uses of each upper-cased %S bit address, filled and reported the same way as
        /// the word counts.
        /// </summary>
        public Dictionary<string, int> SystemBitListinFBD;
        public bool converrflag;
        /// <summary>
        /// Most recent generated push block, held only until it is added to _pushNodeList.
        /// </summary>
        private XmlNode _pushNode;
        /// <summary>
        /// Most recent generated pull block, held only until it is added to _pullNodeList.
        /// </summary>
        private XmlNode _pullNode;
        /// <summary>
        /// Rows added to IncremnetInPositionY after each generated pull template, on top of the
        /// height-plus-two that positioning the block already added.
        /// </summary>
        private const int SpacingRows = 1;
        private readonly VariableTagModifier _tagModifier;
        /// <summary>
        /// A generated tag longer than this is shortened through _tagModifier, and the long form is
        /// kept so the report can show both names.
        /// </summary>
        private const int MaxTagCharAllowed = 32;
        /// <summary>
        /// In the alignment pass, when a tag must be shortened, a base name longer than this
        /// selects GetNewVariableNameIndexVar instead of GetNewVariableNameTaggedIndexVar.
        /// </summary>
        private const int MaxVariableNameCharAllowed = 27;
        /// <summary>
        /// Whether the last FFB block handled by the invalid descriptor or topological pass had
        /// parameters replaced; it decides where the two rows per text box are added to PositionY.
        /// </summary>
        private bool _conversionDone;
        /// <summary>
        /// The section's original graphic source. Text boxes, link lines and initial block
        /// positions are read from it and not from the text being converted, and
        /// InvalidDescriptorTreatmentRequired searches its XML.
        /// </summary>
        private XmlNode FbdSourceNode { get; set; }
        /// <summary>
        /// Tokens that are pushed when no direction flag is passed; CheckIsPushNeeded removes a
        /// token the first time it matches.
        /// </summary>
        private List<string> _listNeedPush = new List<string>();
        /// <summary>
        /// Elementary variables that the model marks as needing an alignment correction. Convert
        /// loads the list before the alignment pass, and that pass looks names up in it without
        /// regard to case.
        /// </summary>
        public IList<IVariable> UnityVariablesNeedAlignmentCorectionList { get; private set; }
        /// <summary>
        /// Total downward shift applied to nodes during one rebuild. Each generated pull or push
        /// block adds its height plus two, each pull template one more row, and an FFB block adds
        /// its height only when pull or push blocks belong to it. Convert resets the shift before
        /// the alignment pass.
        /// </summary>
        public int IncremnetInPositionY { get; set; }

        private readonly string[] _terminatingTokens = {" ", ":=", ";", "*", "+", "-", "(", ")", "<", ">", "**", "/", "<=", ">=", "<>", "\r", "\n", ",", "=", "&"};
        /// <summary>
        /// Template roots of the push blocks for the current block; they are emitted after the
        /// block and cleared by CleanUpAllTemporaryData.
        /// </summary>
        private readonly List<XmlNode> _pushNodeList = new List<XmlNode>();
        /// <summary>
        /// Template roots of the pull blocks for the current block; they are emitted before the
        /// block and cleared by CleanUpAllTemporaryData.
        /// </summary>
        private readonly List<XmlNode> _pullNodeList = new List<XmlNode>();
        /// <summary>
        /// Nodes to emit for the current chunk: the block itself or its rewritten copy, or any
        /// non-FFB chunk that the pass keeps.
        /// </summary>
        private readonly List<XmlNode> _inputNodeList = new List<XmlNode>();
        /// <summary>
        /// Text boxes of the source that have not been emitted yet, sorted by posY. Each block
        /// takes the boxes above it, and UpdateTextBoxListNodes appends whatever remains after the
        /// last block.
        /// </summary>
        public List<XmlNode> SortTextBoxNodeList = new List<XmlNode>();
        /// <summary>
        /// Text boxes taken for the current block; they are emitted ahead of its pull blocks.
        /// </summary>
        private List<XmlNode> _textBoxList = new List<XmlNode>();
        /// <summary>
        /// All linkFB nodes of the source. Link chunks are skipped while blocks are rebuilt, and
        /// these copies are appended afterwards with their endpoints shifted.
        /// </summary>
        private List<XmlNode> _linkFbNodeList = new List<XmlNode>();
        /// <summary>
        /// Instance name to posY of each source FFB block before conversion; it is compared with
        /// the final positions to find how far each block moved, so that links can follow.
        /// </summary>
        private Dictionary<string, string> _allFfbBlockInitialPosYValue = new Dictionary<string, string>();
        /// <summary>
        /// Instance name to posY of each FFB block in the rebuilt output, read after all chunks
        /// have been appended.
        /// </summary>
        private Dictionary<string, string> _allFfbBlockFinalPosYValue = new Dictionary<string, string>();
        /// <summary>
        /// Final posY minus initial posY per instance; ProcessLinkFbNodeList adds these amounts to
        /// the link endpoints.
        /// </summary>
        private Dictionary<string, int> _allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();
        /// <summary>
        /// Same initial snapshot as _allFfbBlockInitialPosYValue, kept separately because
        /// UpdateConvErrorNodes and UpdateFBNodeListNodes each clear the copy they use.
        /// </summary>
        private Dictionary<string, string> _allFfbBlockInitialPosYValueForConvError = new Dictionary<string, string>();
        /// <summary>
        /// Leftover text boxes with their final posY, waiting to be appended.
        /// </summary>
        private List<XmlNode> _updatedTextBoxList = new List<XmlNode>();
        /// <summary>
        /// Instance name to the conv error block made for an address overlap in that block. Because
        /// the map is keyed by instance, a second Add for the same block throws inside
        /// NodeGeneratorForConvErrorBlock and is only logged, so each block keeps at most one such
        /// conv error.
        /// </summary>
        private readonly Dictionary<string, XmlNode> _convErrorNodeListWithInstance = new Dictionary<string, XmlNode>();
        /// <summary>
        /// Overlap conv error blocks whose posY has already been shifted, ready to append.
        /// </summary>
        private readonly List<XmlNode> _updatedconvErrorNodeList = new List<XmlNode>();
        /// <summary>
        /// Overlap report messages produced by ValidateAddressOverlapping; Convert moves them into
        /// the detailed report.
        /// </summary>
        private readonly List<string> _addressOverlappingStringsList = new List<string>();

        /// <summary>
        /// Conv error blocks for system bits and words; they are placed at their block's position
        /// and never shifted afterwards.
        /// </summary>
        private readonly List<XmlNode> _convErrorNodeListWithInstanceSystemBits = new List<XmlNode>();

        /// <summary>
        /// Starts in conversion mode; Analyze switches PerformOnlyAnalysis on before it runs the
        /// same path.
        /// </summary>
        public FBDConverter()
        {
            _expressionMapping = new Dictionary<string, List<string>>();
            PerformOnlyAnalysis = false;
            variableMappingForQuantum = new Dictionary<string, string>();
            _tagModifier = new VariableTagModifier();
            SystemBitListinFBD = new Dictionary<string, int>();
            SystemWordListinFBD = new Dictionary<string, int>();
        }

        ~FBDConverter()
        {
        }

        /// <summary>
        /// Runs the full conversion path with PerformOnlyAnalysis set, so the passes collect
        /// statistics and report data while diagram changes are skipped. The SystemBitsHandler
        /// instance is requested before any pass uses it. The return value is always 0, and
        /// exceptions from Convert propagate to the caller.
        /// </summary>
        public override int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel,
            IAnalyzeConvertDependencyData dependencyData)
        {
            PerformOnlyAnalysis = true;
            SystemBitsHandler.GetInstanceOfSystemBitHandler();
            Convert(unityProProjectItem, unitymodel, dependencyData);
            return 0;
        }
        
        /// <summary>
        /// Runs the passes in a fixed order on OutputCodeSection, each one reading the text the
        /// previous one left. A pass that fails or returns an empty string leaves the text as it
        /// was. The return value is 0, and any exception is logged and rethrown.
        /// </summary>
        public override int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            try
            {
                // Without dependency data, the DFB instances and the topological handler keep
                // whatever values they already had.
                if (dependencyData != null)
                {
                    DfbDataInstances = dependencyData.DfbdataInstances;
                    TopologicalAddrHandler = dependencyData.TopologicalAddrHandler;
                }
                CurrentProjectItem = unityProProjectItem;
                _unityModel = unityModel;
                // An item that is not a graphical program gets its input copied to its output
                // unchanged, and no success message is logged.
                var graphicProg = unityProProjectItem as IGraphicalProgram;
                // Starting from an unchanged copy lets every later step read OutputCodeSection and
                // replace it only when the step produced a result.
                unityProProjectItem.OutputCodeSection = unityProProjectItem.InputCodeSection;
                if (graphicProg != null)
                {

                    FbdSourceNode = graphicProg.LdSourceNode;
                    string inputcodesection;
                    // M580 and M340 inputs skip every step inside this block; for M580 input only
                    // the direct topological step below can still run.
                    if (unityModel != null && !(unityModel.IsM580ApplicationAsInput || _unityModel.IsM340ApplicationAsInput))
                    {
                        // DFB sections skip the invalid descriptor and alignment passes but still
                        // go through the function block, deviation and system bit steps that
                        // follow.
                        if (unityProProjectItem.SectionType != DfbSection)
                        {
                            //All conversions are carried out on unityProProjectItem.InputCodeSection.
                            if (InvalidDescriptorTreatmentRequired())
                            {
                                // Analysis always walks the blocks to collect data, while
                                // conversion does so only when FixInvalidDirectDesc is set. The
                                // result is kept only in conversion, and an empty string means the
                                // pass failed or produced nothing.
                                if (PerformOnlyAnalysis || FixInvalidDirectDesc)
                                {
                                    inputcodesection = ResolveInvalidDescriptorsInAllBlocks(graphicProg,
                                        unityProProjectItem.InputCodeSection);
                                    if (!PerformOnlyAnalysis && inputcodesection != string.Empty)
                                    {
                                        unityProProjectItem.OutputCodeSection = inputcodesection;
                                    }
                                }

                                // Runs whenever such descriptors exist, even when
                                // FixInvalidDirectDesc is not set, so the report still lists them.
                                UpdateAnalysisDataForInvalidDescriptors(unityProProjectItem.SectionType,
                                    unityProProjectItem.SectionName);
                                CleanUpReportStatistics();
                            }

                            // The overlap messages were gathered during the invalid descriptor
                            // pass in conversion; clearing the list after reporting keeps the next
                            // section from reporting them again.
                            if (_addressOverlappingStringsList.Count > 0)
                            {
                                foreach (var str in _addressOverlappingStringsList)
                                {
                                    DetailedReportGenerator.AddMessageToConversionReportForSpecialCase(str);
                                }
                                _addressOverlappingStringsList.Clear();
                            }

                            // The condition below asks whether any variable needing an alignment
                            // correction is named anywhere in the current text, compared without
                            // regard to case; an IndexOf result that is not below zero means the
                            // name was found.
                            UnityVariablesNeedAlignmentCorectionList = unityModel.GetVariableInstancesData()
                                .UnityElmentaryVariablesNeedAlignmentCorrection;
                            if (UnityVariablesNeedAlignmentCorectionList.Count > 0
                                && UnityVariablesNeedAlignmentCorectionList.Any(variable =>
                                    variable.Name != null &&
                                    !(unityProProjectItem.OutputCodeSection.IndexOf(variable.Name,
                                        StringComparison.OrdinalIgnoreCase) < 0)))
                            {
                                // Same gating as the invalid descriptor pass, with
                                // FixAlignmentConstraint as the switch.
                                if (PerformOnlyAnalysis || FixAlignmentConstraint)
                                {
                                    // The layout cursor and the accumulated shift restart at zero,
                                    // so positions from the invalid descriptor pass do not carry
                                    // over into this rebuild.
                                    PositionY = 0;
                                    IncremnetInPositionY = 0;
                                    // This pass reads OutputCodeSection and so sees descriptors
                                    // already replaced by the pass above, which read
                                    // InputCodeSection.
                                    inputcodesection = ResolveAlignmentConstraintInAllBlocks(graphicProg,
                                        unityProProjectItem.OutputCodeSection);
                                    if (!PerformOnlyAnalysis && inputcodesection != string.Empty)
                                    {
                                        unityProProjectItem.OutputCodeSection = inputcodesection;
                                    }

                                    UpdateAnalysisDataForAlignmentConstraint(unityProProjectItem.SectionType,
                                        unityProProjectItem.SectionName);
                                    CleanUpReportStatistics();
                                }
                            }
                        }

                        #region FixMissingFFBs

                        // && binds tighter than ||. StraightMode always runs this step,
                        // DetailedMode runs it only when FixMissingffbs is set, and any other mode
                        // skips it.
                        if ((ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode
                             || ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode && FixMissingffbs))
                        {
                            // Replaces function blocks that have a missing-FB mapping. In analysis
                            // it only counts them, but the text is reserialized and reassigned
                            // either way.
                            unityProProjectItem.OutputCodeSection = CheckMissingDFBsForFDB(
                                unityProProjectItem.OutputCodeSection);
                        }

                        #endregion

                        #region AdditionalDeviation

                        // Same precedence as above. StraightMode always runs the deviation
                        // step, and DetailedMode runs it only with FixAdditionalDeviation set.
                        if ((ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode
                             || ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode
                             && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager()
                                 .FixAdditionalDeviation))
                        {
                            // Same mechanism for blocks listed as additional deviations, whose
                            // attributes are overwritten with the mapped values.
                            unityProProjectItem.OutputCodeSection = CheckAdditionalDeviationForDFB(
                                unityProProjectItem.OutputCodeSection);
                        }

                        #endregion

                        // Runs in analysis and in conversion. Conv error blocks are added only in
                        // conversion, so otherwise the text comes back unchanged.
                        unityProProjectItem.OutputCodeSection =
                            HandleSystemBitsInFBD(graphicProg, unityProProjectItem.OutputCodeSection);
                        // Reports the system bit and word counts that have built up on this
                        // converter.
                        UpdateReportDataForSystemBits(unityProProjectItem.SectionType,
                            unityProProjectItem.SectionName);
                    }

                    #region DirectTopo

                    // Runs only in conversion, with a loaded model, for a non-DFB section of an
                    // input other than M340; M580 input that skipped the steps above still gets
                    // this one.
                    if ((_unityModel == null || unityProProjectItem.SectionType == DfbSection ||
                         _unityModel.IsM340ApplicationAsInput || PerformOnlyAnalysis) == false)
                    {
                        // An empty result, which also covers a parse failure, keeps the previous
                        // text.
                        inputcodesection = HandleDirectTopologicalAddressing(graphicProg,
                            unityProProjectItem.OutputCodeSection);
                        if (inputcodesection != string.Empty)
                        {
                            unityProProjectItem.OutputCodeSection = inputcodesection;
                        }
                    }

                    #endregion

                    // Logged only after every pass has returned without throwing.
                    var logMessagePrefix = "FBD Conversion Succeeded for ";
                    if (PerformOnlyAnalysis)
                    {
                        logMessagePrefix = "FBD Analysis Succeeded for ";
                    }

                    LogManager.WriteMessage(logMessagePrefix + unityProProjectItem.SectionName);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so callers still receive it.
                LogManager.WriteErrorLog("FBDConverter", "Convert", ex);
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Rebuilds the section with direct topological addresses in FFB block parameters replaced
        /// by variable names. Every chunk, text boxes and links included, is copied in its original
        /// order, and no position is changed. Returns the new networkFBD markup, or an empty string
        /// on any failure.
        /// </summary>
        private string HandleDirectTopologicalAddressing(IGraphicalProgram graphicProgram, string inputData)
        {
            var outputProgram = string.Empty;
            try
            {
                //breaks the source program into nodes
                var progDoc = new XmlDocument();
                // Wrapping the text in a root element lets it parse even when it holds several
                // top-level nodes.
                progDoc.LoadXml(string.Format("<root>{0}</root>", inputData));
                var programList = progDoc.DocumentElement;

                if (programList != null)
                {
                    // The program body is split into chunks, and each chunk is processed on its
                    // own below.
                    var fbdProgramChunks = graphicProgram.GetGraphicProgramBodyAsValidNodeChunk(programList);

                    var convFBDDoc = new XmlDocument();
                    convFBDDoc.LoadXml("<networkFBD>\r\n                       </networkFBD>");
                    var convertedFBDProg = convFBDDoc.DocumentElement;

                    // Each chunk comes back as its own networkFBD fragment, whose children are
                    // imported here in chunk order.
                    foreach (XmlNode initialFbdProgramChunk in fbdProgramChunks)
                    {
                        var ffbProgramChunk = ProcessDirectTopoAddressInBlocks(initialFbdProgramChunk);

                        if (convertedFBDProg != null)
                            foreach (XmlNode childNode in ffbProgramChunk.ChildNodes)
                            {
                                if (convertedFBDProg.OwnerDocument != null)
                                {
                                    var importedNode = convertedFBDProg.OwnerDocument.ImportNode(childNode, true);
                                    convertedFBDProg.AppendChild(importedNode);
                                }
                            }
                    }
                    // The document's InnerXml is the full markup of the networkFBD element, not
                    // just its children.
                    if (!PerformOnlyAnalysis && convertedFBDProg != null && convertedFBDProg.ParentNode != null)
                        outputProgram = convertedFBDProg.ParentNode.InnerXml;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including text that does not parse as XML, leaves the return value
                // as an empty string.
                LogManager.WriteErrorLog("FBDConverter", "ResolveInvalidDescriptorsInAllBlocks", ex);
            }
            return outputProgram;
        }

        /// <summary>
        /// Turns one chunk into a networkFBD fragment: FFB blocks go through topological
        /// replacement, and any other chunk is copied unchanged. The shared node lists are cleared
        /// afterwards so the next chunk starts empty. Returns null on failure, which makes the
        /// caller's loop throw and its catch return an empty result.
        /// </summary>
        private XmlNode ProcessDirectTopoAddressInBlocks(XmlNode fbdProgramChunk)
        {
            try
            {
                //To start a new progTaskElement
                var newTaskDoc = new XmlDocument();
                newTaskDoc.LoadXml("<networkFBD>\r\n                        </networkFBD>");
                var ffbProgramChunk = newTaskDoc.DocumentElement;

                if (fbdProgramChunk.Name == "FFBBlock")
                {
                    // Direct Topological Address /Signal Address is in FFB blocks only.
                    HandleDirectTopoAddrInFfbBlock(fbdProgramChunk);
                }
                else
                {
                    _inputNodeList.Add(fbdProgramChunk);
                }


                UpdateConvertedExpressionOfDirectTopoToOpFbdProgram(ffbProgramChunk);
                _inputNodeList.Clear();
                _textBoxList.Clear();
                return ffbProgramChunk;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ProcessDirectTopoAddressInBlocks", ex);
                return null;
            }
        }

        /// <summary>
        /// Imports each node gathered in _inputNodeList into the fragment's document and appends
        /// it, in list order.
        /// </summary>
        private void UpdateConvertedExpressionOfDirectTopoToOpFbdProgram(XmlNode outputFbdNode)
        {
            try
            {
                foreach (var inputNode in _inputNodeList)
                {
                    if (outputFbdNode?.OwnerDocument != null)
                    {
                        var nodeToAdd = outputFbdNode.OwnerDocument.ImportNode(inputNode, true);
                        outputFbdNode.AppendChild(
                            nodeToAdd);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateConvertedExpressionOfDirectTopoToOpFbdProgram", ex);
            }
        }

        /// <summary>
        /// Collects the block's topological parameters. When there is at least one, a rewritten
        /// copy of the block is queued; otherwise the original block is queued. _conversionDone
        /// records which of the two happened.
        /// </summary>
        private void HandleDirectTopoAddrInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var invalidVarData = FindDirectTopoAddress(inputNode);
                if (invalidVarData.Count > 0)
                {
                    var validDataForInvalidDesc = GetValidDataForDirectTopoAddress(invalidVarData);
                    //makes a new inputNode which has the valid descriptors converted to symbolic variables
                    var nodeWithConvertedDescriptors =
                        UpdateValidParamsInFfbBlock(validDataForInvalidDesc, inputNode);
                    _inputNodeList.Add(nodeWithConvertedDescriptors);
                    invalidVarData.Clear();
                    _conversionDone = true;
                }
                else
                {
                    _conversionDone = false;
                    _inputNodeList.Add(inputNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ResolveInvalidDescriptorsInFfbBlock", ex);
                return;
            }
        }

        /// <summary>
        /// Maps each parameter key to its replacement name and leaves out parameters that have no
        /// replacement, so UpdateValidParamsInFfbBlock changes only the others. The per-block token
        /// state is cleared afterwards. Returns null if an exception escapes.
        /// </summary>
        private Dictionary<string, string> GetValidDataForDirectTopoAddress(
            Dictionary<string, string> invalidVarData)
        {
            var validVariableData = new Dictionary<string, string>();
            try
            {
                foreach (var varParamData in invalidVarData)
                {
                    var validVarParamData = ParseAndGenerateForDirectTopoAddr(varParamData.Value);
                    if (string.IsNullOrEmpty(validVarParamData) == false)
                        validVariableData.Add(varParamData.Key, validVarParamData);
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GetValidDataForDirectTopoAddress", ex);
                return null;
            }
            return validVariableData;
        }

        /// <summary>
        /// Spaces are removed, and values made only of digits are skipped. An empty string also
        /// counts as all digits, so it is skipped too and an empty string is returned.
        /// </summary>
        private string ParseAndGenerateForDirectTopoAddr(string expression)
        {
            try
            {
                expression = expression.Replace(" ", "");
                var newVariableParameterString = string.Empty;

                if (expression.All(char.IsDigit) == false && expression.Trim() != string.Empty)
                {
                    newVariableParameterString = GenerateAndUpdateVariableForDirectTopoAddress(expression);
                }
                return newVariableParameterString;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ParseAndGenerateForDirectTopoAddr", ex);
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Returns the variable name the topological handler holds for an address that either
        /// Helper check accepts as a Quantum or Premium topological address, or an empty string. A
        /// token seen for the first time in this block is recorded in _validTokens and
        /// _expressionMapping, and for Premium or Premium-only M580 input it also gets its ST
        /// linking code.
        /// </summary>
        private string GenerateAndUpdateVariableForDirectTopoAddress(string token)
        {
            try
            {
                var maxlength = 0;
                var insertList = 0;
                var replacementExpression = string.Empty;
                if (Helper.IsTopoAddressMatchingWithQuantumTopoAddr(token, _unityModel) ||
                    Helper.IsTopoAddressMatchingWithPremiumTopoAddr(token, _unityModel))
                {
                    var topoAddrVarInfo = TopologicalAddrHandler.GetVarInfoForDirectTopoAddr(token);

                    if (topoAddrVarInfo != null)
                    {
                        replacementExpression = topoAddrVarInfo.VarName;
                        // A token already mapped for this block still returns its name but does
                        // not get its linking code a second time.
                        if (!_expressionMapping.ContainsKey(token) && replacementExpression != string.Empty)
                        {
                            // maxlength is a local that starts at zero, so this test always
                            // succeeds and each new token is inserted at the front of
                            // _validTokens.
                            if (token.Length >= maxlength)
                            {
                                maxlength = token.Length;
                                _validTokens.Insert(insertList, token);
                            }
                            else
                            {
                                _validTokens.Add(token);
                            }
                            _expressionMapping.Add(token, new List<string> {replacementExpression});

                            if (_unityModel.GetProjectFamily() == "Premium" || _unityModel.IsM580ApplicationAsInputOnlyPremium)
                            {
                                AddSTLinkingCodeForDirectTopoAddress(token, topoAddrVarInfo);
                            }
                        }
                    }
                }
                return replacementExpression;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GenerateAndUpdateVariableForDirectTopoAddress", ex);
                return string.Empty;
            }
        }

        private Dictionary<string, string> FindDirectTopoAddress(XmlNode fbdNodeData)
        {
            var result = new Dictionary<string, string>();
            try
            {
                if (fbdNodeData != null)
                {
                    //Check which of the input variables are Direct Topological Address Signal Address.
                    var xmlNodeList =
                        fbdNodeData.SelectNodes(
                            ".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (xmlNodeList == null)
                        return result;
                    foreach (XmlNode childNode in xmlNodeList)
                    {
                        if (childNode != null && childNode.Attributes != null)
                        {
                            var effectiveParameterName = string.Empty;
                            if (childNode.Attributes.GetNamedItem("effectiveParameter") != null)
                            {
                                effectiveParameterName = childNode.Attributes.GetNamedItem("effectiveParameter").Value;
                            }
                            var parameterName = childNode.Attributes.GetNamedItem("formalParameter").Value;

                            // inputVariable and outputVariable sit inside descriptionFFB, so their
                            // grandparent is the FFB block that supplies the instance name.
                            if (childNode.ParentNode != null && childNode.ParentNode.ParentNode != null &&
                                childNode.ParentNode.ParentNode.Attributes != null)
                            {
                                var instanceName =
                                    childNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                if ((effectiveParameterName.ToUpper().Contains("%IW") ||
                                     effectiveParameterName.ToUpper().Contains("%QW") || 
                                     effectiveParameterName.ToUpper().Contains("%I") || 
                                     effectiveParameterName.ToUpper().Contains("%Q")))
                                    result.Add(instanceName + "_" + parameterName + "_" + childNode.Name,
                                        effectiveParameterName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "FindDirectTopoAddress", ex);
                return result;
            }
            return result;
        }
        
        /// <summary>
        /// Scans the parameters of every chunk for system bits and words, adds conv error blocks
        /// for tags that do not match or are not supported, and counts valid uses for the report.
        /// The input text is returned unchanged when the conv error list is empty or when anything
        /// fails.
        /// </summary>
        private string HandleSystemBitsInFBD(IGraphicalProgram graphicProgram, string inputData)
        {
            var outputProgram = inputData;
            try
            {
                var outputProgramLocal = inputData;
                //breaks the source program into nodes 
                var progDoc = new XmlDocument();
                // progDoc is used only to split the chunks. The conv error blocks are appended to
                // a second document loaded from the same text, so that text must be a single
                // well-formed element.
                progDoc.LoadXml(string.Format("<root>{0}</root>", inputData));
                var docForResult = new XmlDocument();
                docForResult.LoadXml(inputData);
                var resultDoc = docForResult.DocumentElement;
                var programList = progDoc.DocumentElement;
                if (programList != null)
                {
                    var fbdProgramChunks = graphicProgram.GetGraphicProgramBodyAsValidNodeChunk(programList);
                    //To start a new progTaskElement
                    var newTaskDoc = new XmlDocument();
                    newTaskDoc.LoadXml("<networkFBD>\r\n                       </networkFBD>");
                    
                    foreach (var initialFbdProgramChunk in fbdProgramChunks)
                    {
                        var validNodes = FindInvalidDescriptorforSystemBitHandling(initialFbdProgramChunk);
                        foreach (var tagName in validNodes)
                        {
                            UpdateSystemBitorWordList(tagName);
                        }
                    }

                    if (_convErrorNodeListWithInstanceSystemBits.Count > 0)
                    {
                        
                        // Conv error blocks go to the end of the section's root element, after all
                        // existing nodes.
                        var convertedFBDProg = resultDoc;
                        var convertedDoc = new XmlDocument();
                        UpdateConvErrorNodesforSystemBit(convertedFBDProg);
                        if (convertedFBDProg?.ParentNode != null)
                        {
                            // The root's children are wrapped in a fresh networkFBD element, so
                            // the output root is networkFBD whatever the input root was called.
                            var finalResult = convertedFBDProg.InnerXml;
                            convertedDoc.LoadXml(string.Format("<networkFBD>{0}</networkFBD>", finalResult));
                        }
                        outputProgramLocal = convertedDoc.InnerXml;
                    }
                }
                outputProgram = outputProgramLocal;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "AddConvErrorForSystemBitorWordOccurance", ex);
            }
            return outputProgram;
        }

        /// <summary>
        /// Counts one use of a tag that is a known system bit or word name, or a %S address. Names
        /// are turned into their address through GenerateAdress and everything is upper-cased, so
        /// %sw10 and %SW10 share one entry. Addresses outside CheckIsAValidSystemBit's ranges are
        /// not counted. A %SW address, with or without a bit suffix, goes to the word counts, a
        /// bare %S address goes to the bit counts, and any other form is dropped.
        /// </summary>
        private void UpdateSystemBitorWordList(string tagName)
        {
            try
            {
                var matchAddress = tagName;
                var unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;
                var directAddressList = unityModel.GetVariableInstancesData().SystemBitList;
                var indirectAddressList = unityModel.GetVariableInstancesData().SystemWordList;
                var systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                // && binds tighter than ||, so the empty-string test guards only the %S prefix
                // case.
                if (directAddressList.ContainsKey(tagName) || indirectAddressList.ContainsKey(tagName) ||
                    tagName.StartsWith("%S",StringComparison.CurrentCultureIgnoreCase) && tagName!=string.Empty)
                {
                    // Names found in the model's system bit or word lists are mapped to their
                    // address; %S tags are only upper-cased.
                    if (!tagName.StartsWith("%S", StringComparison.CurrentCultureIgnoreCase))
                    {
                        matchAddress = systemBitHandler.GenerateAdress(tagName).ToUpper();
                    }
                    else
                    {
                        matchAddress = matchAddress.ToUpper();
                    }

                    if (CheckIsAValidSystemBit(matchAddress) == false)
                    {
                        return;
                    }
                    // Example: %SW50 seen twice gives a count of 2 under %SW50, while %SW50.3 gets
                    // an entry of its own.
                    if (Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d+)?$", RegexOptions.IgnoreCase))
                    {
                        if (SystemWordListinFBD.ContainsKey(matchAddress))
                        {
                            SystemWordListinFBD[matchAddress]++;
                        }
                        else
                        {
                            SystemWordListinFBD.Add(matchAddress, 1);
                        }
                    }
                    else if (Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                    {
                        if (SystemBitListinFBD.ContainsKey(matchAddress))
                        {
                            SystemBitListinFBD[matchAddress]++;
                        }
                        else
                        {
                            SystemBitListinFBD.Add(matchAddress, 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateSystemBitorWordList", ex);
            }
        }

        /// <summary>
        /// Checks the first run of digits in the address, so %SW50.3 is checked as 50. Word
        /// addresses are accepted from 0 to 763 except 110 to 115, bit addresses from 0 to 124, and
        /// any other form passes; for example %SW112 and %S125 are rejected and %SW116 passes. An
        /// address with no digits throws from int.Parse, and the caller's catch handles it.
        /// </summary>
        private bool CheckIsAValidSystemBit (string matchAddress)
        {
            bool isValid = true;
            var indexString = int.Parse(Regex.Match(matchAddress, @"\d+").Value, CultureInfo.InvariantCulture);
            if (Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase))

            {
                //No need to check the credentials to be reserved area (Compatibility) are for words already checked while generating the system bits.
                if (indexString < 0 || indexString > 763 ||(indexString>109 && indexString<116))
                {
                    isValid = false;
                }
            }
            else if (Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
            {
                if (indexString < 0 || indexString > 124)
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Appends each queued system bit conv error block, imported into the target document, to
        /// the end of the given node.
        /// </summary>
        private void UpdateConvErrorNodesforSystemBit(XmlNode fbdOutPutSourceNode)
        {
            try
            {
                if (_convErrorNodeListWithInstanceSystemBits.Count > 0)
                {
                    foreach (var convErrorNode in _convErrorNodeListWithInstanceSystemBits)
                    {
                        if (fbdOutPutSourceNode.OwnerDocument != null)
                        {
                            var nodeToAdd = fbdOutPutSourceNode.OwnerDocument.ImportNode(convErrorNode, true);
                            fbdOutPutSourceNode.AppendChild(nodeToAdd);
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
        /// Loads the conv error template for a non-matching system bit or word from the
        /// application's Templates folder, places it two columns to the right of the block's x at
        /// the block's y, and queues its root. The template is read from disk on every call, and a
        /// null tag returns without queuing anything.
        /// </summary>
        private void SystemBitHandlingNodeGeneratorForConvErrorBlock( int convErrorX, int convErrorY, string tagValue)
        {
            try
            {
                var nodeDataFromTemplate = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory+ "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK_SYSTEM_BITS.xml");
                if (tagValue == null) return;
                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(nodeDataFromTemplate);
                var comNode = nodeDoc.DocumentElement;

                if (comNode != null)
                {
                    var objPositionNode = comNode.SelectSingleNode("./objPosition");
                    if (objPositionNode != null && objPositionNode.Attributes != null)
                    {
                        objPositionNode.Attributes.GetNamedItem("posX").Value = (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                        objPositionNode.Attributes.GetNamedItem("posY").Value = convErrorY.ToString(CultureInfo.InvariantCulture);
                    }

                    _convErrorNodeListWithInstanceSystemBits.Add(comNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingNodeGeneratorForConvErrorBlock", ex);
            }
        }

        /// <summary>
        /// Same as the non-matching case but uses the unsupported-system-bit template; it is also
        /// placed two columns to the right of the block at the block's y.
        /// </summary>
        private void SystemBitHandlingNodeGeneratorForUnsupportedConvErrorBlock(int convErrorX, int convErrorY, string tagValue)
        {
            try
            {
                var nodeDataFromTemplate = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK_UNSUPPORTED_SYSTEM_BITS.xml");
                if (tagValue == null) return;
                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(nodeDataFromTemplate);
                var comNode = nodeDoc.DocumentElement;

                if (comNode != null)
                {
                    var objPositionNode = comNode.SelectSingleNode("./objPosition");
                    if (objPositionNode != null && objPositionNode.Attributes != null)
                    {
                        objPositionNode.Attributes.GetNamedItem("posX").Value = (convErrorX + 2).ToString(CultureInfo.InvariantCulture);
                        objPositionNode.Attributes.GetNamedItem("posY").Value = convErrorY.ToString(CultureInfo.InvariantCulture);
                    }

                    _convErrorNodeListWithInstanceSystemBits.Add(comNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingNodeGeneratorForConvErrorBlock", ex);
            }
        }

        /// <summary>
        /// Returns true when the handler reports the tag as NotEqual for the project family.
        /// It then also sets SystemBitWordHasBeenProvided on the model. Callers evaluate this check
        /// before testing PerformOnlyAnalysis, so the flag is set in analysis as well.
        /// </summary>
        private bool CheckifTagisPresentinNonMatchSystemBitList(string tagValue)
        {
            var tagIsPresentInNMList = false;
            try
            {
                var systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                // A non-empty address from GenerateAdress replaces the tag; otherwise the tag is
                // checked as it was given.
                var matchaddress=systemBitHandler.GenerateAdress(tagValue);
                if (matchaddress != string.Empty)
                    tagValue = matchaddress;
                // A %SW word with a bit suffix is reduced to the word, so %SW12.3 is looked up as
                // %SW12.
                if (Regex.IsMatch(tagValue, @"%SW(\d+)(\.\d+)", RegexOptions.IgnoreCase))
                {
                    tagValue = Regex
                        .Match(tagValue, @"%SW(\d+)", RegexOptions.IgnoreCase)
                        .Value.ToUpper();
                }
                // The match status is requested for the project family, so the same tag can pass
                // on one family and be flagged on another.
                var systemBitMatchStatus = (MatchStatus)systemBitHandler.GetMatchStatus(tagValue,_unityModel.GetProjectFamily());
                if ((systemBitMatchStatus) == MatchStatus.NotEqual)
                {
                    tagIsPresentInNMList = true;
                    _unityModel.SystemBitWordHasBeenProvided = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CheckifTagisPresentinNonMatchSystemBitList", ex);
            }
            return tagIsPresentInNMList;
        }

        /// <summary>
        /// Returns true only for %S tags that the handler reports as NotSupported. It is consulted
        /// only when the not-identified check fails, so one tag gets at most one conv error block.
        /// </summary>
        private bool CheckifTagisPresentInUnSupportedSystemBitList(string tagValue)
        {
            var tagIsPresentInUSList = false;
            try
            {
                var systemBitHandler = SystemBitsHandler.GetInstanceOfSystemBitHandler();
                var matchaddress=systemBitHandler.GenerateAdress(tagValue);
                if (matchaddress != string.Empty)
                    tagValue = matchaddress;
                // Same reduction of a bit suffix to its word as in the not-identified check.
                if (Regex.IsMatch(tagValue, @"%SW(\d+)(\.\d+)", RegexOptions.IgnoreCase))
                {
                    tagValue = Regex
                        .Match(tagValue, @"%SW(\d+)", RegexOptions.IgnoreCase)
                        .Value.ToUpper();
                }
                // Only %S tags reach the handler here, so a name that GenerateAdress could not
                // turn into an address is never reported as unsupported.
                if (tagValue.StartsWith("%S",StringComparison.CurrentCultureIgnoreCase)&& !string.IsNullOrEmpty(tagValue))
                {
                    var systemBitMatchStatus = (MatchStatus)systemBitHandler.GetMatchStatus(tagValue,_unityModel.GetProjectFamily());
                    if ((systemBitMatchStatus) == MatchStatus.NotSupported)
                    {
                        tagIsPresentInUSList = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "CheckifTagisPresentinNonMatchSystemBitList", ex);
            }
            return tagIsPresentInUSList;
        }

        /// <summary>
        /// Collects the effectiveParameter values of a chunk's FFB inputs and outputs, turns values
        /// that do not start with %S into addresses through GenerateAdress, and drops empty
        /// results. In conversion each tag then gets at most one conv error block at the chunk's
        /// position. The collected tags are returned for counting, and a chunk without parameters
        /// returns an empty list.
        /// </summary>
        private List<string> FindInvalidDescriptorforSystemBitHandling(XmlNode fbdProgramChunk)
        {
            var tagvaluefrominvaliddescriptor=new List<string>();
            var positionx=0;
            var positiony = 0;
            try
            {
                if (fbdProgramChunk != null)
                {
                    var nodeobjposition = fbdProgramChunk.SelectSingleNode("./objPosition");
                    var nodeList = fbdProgramChunk.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");

                    if (nodeobjposition?.Attributes != null)
                    {
                       // Position stays at zero when the chunk has no objPosition; a non-numeric
                       // posY or posX throws before any tag is collected, and the catch returns an
                       // empty list.
                       positiony = int.Parse(nodeobjposition.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture);
                       positionx = int.Parse(nodeobjposition.Attributes.GetNamedItem("posX").Value, CultureInfo.InvariantCulture);
                    }

                    if (nodeList != null)
                    {
                        foreach (XmlNode xmlNode in nodeList)
                        {
                            if (xmlNode?.Attributes != null && xmlNode.Attributes.Count > 0)
                            {
                                var instanceName = xmlNode?.Attributes["effectiveParameter"]?.Value;
                                // Values that already start with %S, in any case, are kept as they
                                // are.
                                if (instanceName != null && !instanceName.StartsWith("%s",StringComparison.CurrentCultureIgnoreCase))
                                {
                                    var systembithandler =
                                        SystemBitsHandler.GetInstanceOfSystemBitHandler();
                                    instanceName = systembithandler.GenerateAdress(instanceName);
                                }

                                if (instanceName != string.Empty)
                                    tagvaluefrominvaliddescriptor.Add(instanceName);
                            }
                        }
                    }

                    foreach (var variabletag in tagvaluefrominvaliddescriptor)
                    {
                        if (variabletag != string.Empty)
                        {
                            if (CheckifTagisPresentinNonMatchSystemBitList(variabletag) && !PerformOnlyAnalysis)
                            {
                                // The block's position is used rather than the parameter's, so
                                // several conv error blocks of one block share the same spot.
                                SystemBitHandlingNodeGeneratorForConvErrorBlock(positionx, positiony, variabletag); 
                            }
                            else if (CheckifTagisPresentInUnSupportedSystemBitList(variabletag) && !PerformOnlyAnalysis)
                            {
                                SystemBitHandlingNodeGeneratorForUnsupportedConvErrorBlock(positionx, positiony,variabletag);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "FindInvalidDescriptorNew", ex);
            }
            return tagvaluefrominvaliddescriptor;
        }

        #region AdditionalDeviation
        /// <summary>
        /// Counts each FFB block whose type is listed as an additional deviation and has an FBD tag
        /// identifier, and in conversion rewrites it through ReplaceFBInFBD in deviation mode.
        /// FBDLinkParameters is cleared first, since ReplaceLinkedParametersForFBD retargets links
        /// only from entries recorded during this call. Returns the reserialized document, so the
        /// input must be one well-formed XML element.
        /// </summary>
        private string CheckAdditionalDeviationForDFB(string program)
        {
            var additionalDeviationsList = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            additionalDeviationsList.FBDLinkParameters.Clear();
            var outProgram = program;
            var programDoc = new XmlDocument();
            programDoc.LoadXml(outProgram);
            // Only FFB blocks that are direct children of a networkFBD element are examined.
            var xmlNodeList = programDoc.SelectNodes("//networkFBD/FFBBlock");

            if (xmlNodeList != null)
            {
                foreach (XmlNode childNode in xmlNodeList)
                {
                    if (childNode?.Attributes != null)
                    {
                        var typeName = childNode?.Attributes["typeName"]?.Value;
                        // The type must be a deviation and must also have an FBD tag identifier,
                        // because that identifier is what the statistics entry receives.
                        if (typeName != null && (additionalDeviationsList.IsDeviation(typeName) && additionalDeviationsList.TagIdentifiersForFBD.ContainsKey(typeName)))
                        {
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType,
                                CurrentProjectItem.ProgramType, additionalDeviationsList.TagIdentifiersForFBD[typeName], 1);
                            if (!PerformOnlyAnalysis)
                            {
                                ReplaceFBInFBD(childNode, typeName, true);
                            }
                        }
                    }

                }
            }
            if (!PerformOnlyAnalysis)
            {
                // Runs after all blocks so that every rename ReplaceFBInFBD recorded is applied to
                // the link lines.
                ReplaceLinkedParametersForFBD(programDoc);
            }
            return programDoc.InnerXml;
        }
        #endregion

        /// <summary>
        /// True for Premium projects whose source contains %MD, or for a project of any family
        /// whose source contains %MF, %KD, %KF or %S, matched in upper case. The whole source XML
        /// is searched, not only parameters, so such text in a text box also starts the pass.
        /// </summary>
        private bool InvalidDescriptorTreatmentRequired()
        {
            return (CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") &&
                    FbdSourceNode.InnerXml.ToUpper().Contains("%MD")) ||
                   FbdSourceNode.InnerXml.ToUpper().Contains("%MF") ||
                   FbdSourceNode.InnerXml.ToUpper().Contains("%KD") ||
                   FbdSourceNode.InnerXml.ToUpper().Contains("%KF")||    //there exists a &kd or &kf in the section
                   FbdSourceNode.InnerXml.ToUpper().Contains("%S");
        }

        public override ProgramSectionType GetProgramSectionType()
        {
            return ProgramSectionType.FunctionBlockDiagram;
        }

        /// <summary>
        /// In analysis, statistics come from WriteAddressData, which holds the values written by
        /// output pins. In conversion the detailed report is updated only for StraightMode,
        /// or for DetailedMode with FixInvalidDirectDesc set.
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
                if (ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode
                    || (ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode &&
                        FixInvalidDirectDesc))
                {
                    analyzeHelper.UpdateDetailedReportForInvalidDesc(programTask, programName,
                        ProgramSectionType.FunctionBlockDiagram,
                        DetailedReportGenerator.GetDetailedConversionReport());
                }
            }
        }


        /// <summary>
        /// Rebuilds the section so that parameters using alignment-constrained variables go through
        /// new variables moved by generated pull and push blocks. In analysis only the data
        /// gathering runs and an empty string is returned. The conversion output depends on the
        /// family: Premium outside flip-flop mode gets the rebuilt diagram, Quantum or Premium in
        /// flip-flop mode gets the input text with names substituted, and any other family gets an
        /// empty string, so Convert keeps its text.
        /// </summary>
        private string ResolveAlignmentConstraintInAllBlocks(IGraphicalProgram graphicProgram, string inputData)
        {
            //breaks the source program into nodes so later the ffb blocks should be sorted by pos_y position and then converted to op_graphic
            var outputProgram = string.Empty;
            try
            {
                var progDoc = new XmlDocument();
                progDoc.LoadXml("<root>" + inputData + "</root>");
                var programList = progDoc.DocumentElement;

                if (programList != null)
                {
                    var fbdProgramChunks = graphicProgram.GetGraphicProgramBodyAsValidNodeChunk(programList);

                    // Must run before the blocks: it loads the sorted text boxes, the initial
                    // block positions and the link lines that the later steps consume.
                    if (PerformOnlyAnalysis == false)
                    {
                        SortTextBoxListByPositionY();
                    }
                    // FFB blocks are processed in posY order, so each one takes the text boxes
                    // above it and the shift grows from top to bottom.
                    var sortedprogramchunks = SortFfbNodeListInProgramChunks(fbdProgramChunks);

                    var convFBDDoc = new XmlDocument();
                    convFBDDoc.LoadXml("<networkFBD>\r\n                       </networkFBD>");
                    var convertedFBDProg = convFBDDoc.DocumentElement;


                    foreach (var initialFbdProgramChunk in sortedprogramchunks)
                    {
                        var ffbProgramChunk = ProcessBlocksWhichNeedAlignmentConstraint(initialFbdProgramChunk);

                        // In conversion a null fragment from a failed chunk makes this loop throw,
                        // and the catch then returns an empty string.
                        if (PerformOnlyAnalysis == false && convertedFBDProg != null)
                            foreach (XmlNode childNode in ffbProgramChunk.ChildNodes)
                            {
                                if (convertedFBDProg.OwnerDocument != null)
                                {
                                    var importedNode = convertedFBDProg.OwnerDocument.ImportNode(childNode, true);
                                    convertedFBDProg.AppendChild(importedNode);
                                }
                            }
                    }

                    if (PerformOnlyAnalysis == false)
                    {
                        // After all blocks come the text boxes left below the last block, then the
                        // link lines with endpoints shifted by how far their blocks moved.
                        UpdateTextBoxListNodes(convertedFBDProg);
                        UpdateFBNodeListNodes(convertedFBDProg);

                        if (CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(),"premium") && FlipFlopMode == false)
                        {
                            if (convertedFBDProg != null && convertedFBDProg.ParentNode != null)
                                outputProgram = convertedFBDProg.ParentNode.InnerXml;
                        }
                        else if (CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(),"quantum") ||  (CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(),"premium") && FlipFlopMode))
                        {
                            // Here the rebuilt document is not used: the output is the original
                            // input with each replaced parameter text substituted. The pull and
                            // push logic exists only in the statements already passed to
                            // UpdateFlipFLopSections.
                            outputProgram = UpdateVariableNamesForQuantum(inputData);
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ResolveAlignmentConstraintInAllBlocks", ex);
            }
            return outputProgram;
        }

        /// <summary>
        /// Applies variableMappingForQuantum as plain text replacement over the whole section, one
        /// key at a time in dictionary order. String.Replace is an exact, case-sensitive match that
        /// changes every occurrence, including ones outside the block the mapping came from.
        /// </summary>
        private string UpdateVariableNamesForQuantum(string inputData)
        {
            var outputProgram = inputData;
            foreach (string key in variableMappingForQuantum.Keys)
            {
                if (CommonStringUtility.Contains(outputProgram, key))
                {
                    outputProgram = outputProgram.Replace(key, variableMappingForQuantum[key]);
                }
            }
            return outputProgram;
        }
        /// <summary>
        /// Turns one chunk into a networkFBD fragment for the alignment pass. Text boxes and link
        /// lines are skipped because they are added again separately. In conversion the fragment
        /// receives, in this order, the text boxes above the block, its pull blocks, the block, and
        /// its push blocks, and then PositionY returns to zero. The per-chunk lists are cleared in
        /// both modes.
        /// </summary>
        private XmlNode ProcessBlocksWhichNeedAlignmentConstraint(XmlNode fbdProgramChunk)
        {
            try
            {
                //To start a new progTaskElement
                var newTaskDoc = new XmlDocument();
                newTaskDoc.LoadXml("<networkFBD>\r\n                        </networkFBD>");
                var ffbProgramChunk = newTaskDoc.DocumentElement;

                if (fbdProgramChunk.Name == "FFBBlock")
                {
                    ResolveAlignmentConstraintInFfbBlock(fbdProgramChunk);
                }
                else if (fbdProgramChunk.Name != "textBox" && fbdProgramChunk.Name != "linkFB")
                {
                    _inputNodeList.Add(fbdProgramChunk);
                }

                if (PerformOnlyAnalysis == false)
                {
                    UpdateConvertedTextBoxesToOutputFbdProgram(ffbProgramChunk);
                    UpdateConvertedPullNodesToOutputFbdProgram(ffbProgramChunk);
                    UpdateConvertedExpressionToOutputFbdProgram(ffbProgramChunk);
                    UpdateConvertedPushNodesToOutputFbdProgram(ffbProgramChunk);
                    PositionY = 0;
                }

                CleanUpAllTemporaryData();
                return ffbProgramChunk;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ProcessInvalidDescriptorBlocks", ex);
                return null;
            }
        }

        /// <summary>
        /// Finds the block's parameters that use alignment-constrained variables and builds their
        /// replacements. In conversion it then queues a rewritten copy together with generated pull
        /// and push blocks, while a block without such parameters is queued unchanged. Unlike the
        /// invalid descriptor pass, this method leaves _conversionDone as it was.
        /// </summary>
        private void ResolveAlignmentConstraintInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var variablesWhichNeedAlignmentConstraint = GetVariablesWhichNeedAlignmentConstraint(inputNode);

                if (PerformOnlyAnalysis == false)
                {
                    var positionYValue = GetFFBPositionY(inputNode);
                    // The text boxes above this block are taken out of SortTextBoxNodeList, so
                    // each one is emitted once, just before the first block below it.
                    _textBoxList = GetTextBoxListBeforeCurrentInputNode(positionYValue, SortTextBoxNodeList);
                    // A missing or unreadable posY sets the cursor to zero.
                    int.TryParse(positionYValue, out var currentPY);
                    PositionY = currentPY;
                }
                if (variablesWhichNeedAlignmentConstraint.Count > 0)
                {
                    var processedData =
                        GetValidDataForInvalidAlignmentConstraint(variablesWhichNeedAlignmentConstraint);
                    if (PerformOnlyAnalysis == false)
                    {
                        // Generated pull and push blocks share the x of the block they serve.
                        PositionX = 0;
                        PositionX = int.Parse(GetFFBPositionX(inputNode), CultureInfo.InvariantCulture);
                        var nodeWithConvertedDescriptors = UpdateValidParamsInFfbBlock(processedData, inputNode);
                        _inputNodeList.Add(nodeWithConvertedDescriptors);
                        PullXmlNodeGeneration();
                        PushXmlNodeGeneration();
                    }
                    // Cleared here so that the next block's statements start from empty lists.
                    PullList.Clear();
                    PushList.Clear();
                    variablesWhichNeedAlignmentConstraint.Clear();
                }
                else
                {
                    _inputNodeList.Add(inputNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ResolveAlignmentConstraintInFfbBlock", ex);
            }
        }

        /// <summary>
        /// Returns instanceName_formalParameter_elementName mapped to the trimmed
        /// effectiveParameter for every parameter whose base name matches a variable in
        /// UnityVariablesNeedAlignmentCorectionList, ignoring case. The base name is the leading
        /// identifier before any index or member. Output parameters are also added to
        /// WriteAddressData.
        /// </summary>
        private Dictionary<string, string> GetVariablesWhichNeedAlignmentConstraint(XmlNode inputNode)
        {
            var result = new Dictionary<string, string>();
            try
            {
                var xmlNodeList =
                    inputNode.SelectNodes(
                        ".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                if (xmlNodeList == null)
                    return result;
                foreach (XmlNode childNode in xmlNodeList)
                {
                    if (childNode?.Attributes != null)
                    {

                        var effectiveParameterName = string.Empty;
                        if (childNode.Attributes.GetNamedItem("effectiveParameter") != null)
                        {
                            effectiveParameterName = childNode.Attributes.GetNamedItem("effectiveParameter").Value;
                        }
                        var parameterName = childNode.Attributes.GetNamedItem("formalParameter").Value;
                        effectiveParameterName = effectiveParameterName.Trim();
                        var tokenwithoutIndex = effectiveParameterName;
                        // The pattern keeps the first run of letters, digits, underscores, spaces
                        // or asterisks, and its lookahead is entirely optional, so Arr[3] gives
                        // Arr and Rec.Val gives Rec.
                        if (effectiveParameterName.Contains("[") || effectiveParameterName.Contains("."))
                        {
                            tokenwithoutIndex = Regex.Match(effectiveParameterName,
                                @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)",
                                RegexOptions.IgnoreCase).ToString();
                        }

                        tokenwithoutIndex = tokenwithoutIndex.Trim();

                        
                        var correctVariableFound = UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && string.Equals(variable.Name, tokenwithoutIndex, StringComparison.InvariantCultureIgnoreCase));
                        if (correctVariableFound)
                        {
                            if (childNode.ParentNode?.ParentNode?.Attributes != null)
                            {
                                var instanceName =
                                    childNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                
                                result.Add(instanceName + "_" + parameterName + "_" + childNode.Name,
                                    effectiveParameterName);

                                if (childNode.Name.Contains("outputVariable"))
                                {
                                    WriteAddressData.Add(effectiveParameterName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GetVariablesWhichNeedAlignmentConstraint", ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Builds the replacement for each key, passing IN for input parameters and OUT for
        /// outputs, and keeps only non-empty results, so parameters handled purely by push and pull
        /// statements stay as written in the block.
        /// </summary>
        private Dictionary<string, string> GetValidDataForInvalidAlignmentConstraint(
            Dictionary<string, string> invalidVarData)
        {
            var validVariableData = new Dictionary<string, string>();
            try
            {
                foreach (var varParamData in invalidVarData)
                {

                    var variableParameterString = ParseAndGenerateAlignmentConstraintInputOutput(varParamData.Value,
                        varParamData.Key.Contains("inputVariable") ? "IN" : "OUT");
                    if (string.IsNullOrEmpty(variableParameterString?.ToString()) == false)
                        validVariableData.Add(varParamData.Key, variableParameterString.ToString());
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBConverter", "GetValidDataForInvalidAlignmentConstraint", ex);
                return null;
            }
            return validVariableData;
        }

        /// <summary>
        /// Decides how one parameter that uses an alignment-constrained variable is handled and
        /// returns its replacement text, or an empty string when the parameter stays as written.
        /// Inputs become pulls and outputs become pushes. With FixAlignmentInMultiDimArrStruct set,
        /// or in analysis, multi-dimension arrays, structures and one-dimension arrays get
        /// statements for the whole variable; otherwise an element with a single index gets a new
        /// tag, and a plain variable keeps its name and only gets statements.
        /// </summary>
        private object ParseAndGenerateAlignmentConstraintInputOutput(string token, string pushPullFlag)
        {
            try
            {
                token = token.Replace(" ", "");
                var newVariableParameterString = string.Empty;
                var variableTagExlucingIndex = token;
                if (token.Contains("[") || token.Contains("."))
                {
                    variableTagExlucingIndex = Regex.Match(token,
                        @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)",
                        RegexOptions.IgnoreCase).ToString();
                }

                // The lookup searches all elementary variables of the model, not only the
                // alignment list; a token with no such variable returns an empty string and stays
                // unchanged.
                var unityVariable =
                    _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v =>
                        v.Name != null && string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                if (unityVariable == null)
                    return string.Empty;

                //Multi dim array for alignment constraint
                if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                {
                    // Whole-structure statements go only to the flip-flop sections; no pull or
                    // push block is drawn for them and the parameter is left as written.
                    if (CheckForMultiDimArrayStruct(unityVariable.ParentVariableDataType))
                    {
                        EnumConstants.PullPush operationType = pushPullFlag.Equals("IN", StringComparison.OrdinalIgnoreCase)
                            ? EnumConstants.PullPush.Pull
                            : EnumConstants.PullPush.Push; //operation type
                        string stStatement;
                        if (unityVariable.ParentVariableDataType == ParentDataType.IsStruct)
                        {
                            GeneratePushPullCommandsForDataStructure(unityVariable, operationType, DfbDataInstances,
                                out stStatement);
                        }
                        else
                        {
                            GeneratePushPullCommandsForMultiDimensionArray(unityVariable, operationType, DfbDataInstances,
                                out stStatement);
                        }

                        if (operationType == EnumConstants.PullPush.Push)
                        {
                            _unityModel.UpdateFlipFLopSections(
                                CurrentProjectItem.SectionType, "push", stStatement);
                            
                        }
                        if (operationType == EnumConstants.PullPush.Pull)
                        {
                            _unityModel.UpdateFlipFLopSections(
                                CurrentProjectItem.SectionType, "pull", stStatement);
                        }

                        return string.Empty;
                    }
                }
                
                //one dim array for alignment constraint.
                if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                {
                    if (CheckForOneDimArray(unityVariable.ParentVariableDataType))
                    {
                        EnumConstants.PullPush operationType;
                        var stStatement = string.Empty;

                        operationType = pushPullFlag.Equals("IN", StringComparison.OrdinalIgnoreCase)
                            ? EnumConstants.PullPush.Pull
                            : EnumConstants.PullPush.Push;
                        GeneratePushPullCommandsForOneDimensionArray(unityVariable, operationType, DfbDataInstances,
                            out stStatement);
                        
                        // The array type comes from the old data type when that is an ARRAY
                        // declaration, otherwise from the new one.
                        var oneDimType = unityVariable.OldVariableDataType.ToUpper().Contains("ARRAY[")
                            ? unityVariable.OldVariableDataType
                            : unityVariable.NewVariableDataType;
                        if (PerformOnlyAnalysis)
                        {
                            // The handler is keyed by the text before the last '[' in the token,
                            // or by the whole token when it has no index.
                            var variableNameToReplace = string.IsNullOrEmpty(
                                Regex.Match(token, @".*(?=\[)").ToString())
                                ? token
                                : Regex.Match(token, @".*(?=\[)").ToString();
                            var varAddress =
                                VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variableNameToReplace, oneDimType) as IDataTypePushPullGenerator;
                            if (varAddress != null)
                                varAddress.Analyze(token);
                        }


                        if (PerformOnlyAnalysis == false)
                        {
                            var pushPullStatementForAnalyze = operationType == EnumConstants.PullPush.Pull
                                ? "Pull"
                                : "Push";
                            // The instance the statement uses is added to the variable list under
                            // its own name and type.
                            var instanceName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(unityVariable.Name, oneDimType).GetDfbInstanceNameForDataType(pushPullStatementForAnalyze);

                            var type = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(unityVariable.Name, oneDimType).GetDfbTypeForDataType(pushPullStatementForAnalyze);
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(instanceName, instanceName, type, type,
                                    string.Empty); //adding variable to the symbol editor
                            
                            if (operationType == EnumConstants.PullPush.Push)
                                _unityModel.UpdateFlipFLopSections(
                                    CurrentProjectItem.SectionType, "push", stStatement);
                            if (operationType == EnumConstants.PullPush.Pull)
                                _unityModel.UpdateFlipFLopSections(
                                    CurrentProjectItem.SectionType, "pull", stStatement);

                        }

                        return string.Empty;
                    }
                }


                //alignment constraint to single dt var
                if (Regex.IsMatch(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase))
                {
                    newVariableParameterString = GenerateAndUpdateVariableParamsForAlignmentConstraint(token);
                }
                else
                {
                    try
                    {
                        // The entry holds name, address and type in that order, which is the
                        // layout GenPushPullStatementsForAlignmentConstraintInputOutputData reads.
                        if (!_expressionMapping.ContainsKey(token))
                            _expressionMapping.Add(token,
                                new List<string> {unityVariable.Name, unityVariable.OldVariableAddress, unityVariable.OldVariableDataType});
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteErrorLog("FBDConverter", "ParseAndGenerateAlignmentConstraintInputOutput", ex);
                    }
                }
                // Runs for both branches and needs the _expressionMapping entry created just above
                // or by the tag generator.
                GenPushPullStatementsForAlignmentConstraintInputOutputData(token, pushPullFlag);
                return newVariableParameterString;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ParseAndGenerateAlignmentConstraintInputOutput", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the push or pull statement for one mapped token. The mapping entry is read as
        /// name, address, type and passed on as name, type, address. In analysis the handler only
        /// analyses the token. In conversion the replacement is reported, OUT tokens become push
        /// statements and any other flag a pull, and each non-empty statement is queued for a
        /// block, sent to the flip-flop sections and gets its DFB instance declared. A token with
        /// no mapping throws, and the exception is only logged.
        /// </summary>
        private void GenPushPullStatementsForAlignmentConstraintInputOutputData(string token, string pushPullFlag)
        {
            try
            {
                var variableDictionaryItem = _expressionMapping[token];
                var variableToken = new VariableToTokenMapping(token, variableDictionaryItem[0],
                    variableDictionaryItem[2], variableDictionaryItem[1], "");
                if (PerformOnlyAnalysis)
                {
                    var varAddress = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableDictionaryItem[2]) as IDataTypePushPullGenerator;
                    if (varAddress != null)
                        varAddress.Analyze(token);
                }
                if (PerformOnlyAnalysis == false)
                {
                    //Reporting for analysis /conversion
                    DetailedReportGenerator.AddMessageToConversionReport(
                        ResourceLoader.GetResource("OddAddressManipulation") as string, token,
                        variableDictionaryItem[1]);

                    if (pushPullFlag.Equals("OUT"))
                    {
                        variableToken.OperationType = "Push";
                        PushPullStatement =
                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                                variableDictionaryItem[2]).GeneratePullPushStatementForDataType(variableToken);
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push",
                                PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(variableToken.OperationType, token);
                        }
                    }
                    else
                    {
                        variableToken.OperationType = "Pull";
                        PushPullStatement =
                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                                variableDictionaryItem[2]).GeneratePullPushStatementForDataType(variableToken);
                        if (PushPullStatement != string.Empty)
                        {
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull",
                                PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(variableToken.OperationType, token);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GenPushPullStatementsForAlignmentConstraintInputOutputData",
                    ex);
            }
        }

        /// <summary>
        /// Declares the DFB instance a push or pull statement uses, with the instance name and type
        /// the data type handler gives for that operation.
        /// </summary>
        private void PushPullInstanceGeneratorForAlignmentConstraint(string pushPullType, string token)
        {
            try
            {
                var variableDictionaryItem = _expressionMapping[token];

                var instanceName =
                    VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                        variableDictionaryItem[2]).GetDfbInstanceNameForDataType(pushPullType);
                var pullPushData =
                    VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                        variableDictionaryItem[2]).GetDfbTypeForDataType(pushPullType);
                _unityModel.GetVariableInstancesData().UpdateVariablelist(instanceName, instanceName, pullPushData,
                    pullPushData, string.Empty); //adding variable to the symbol editor
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PushPullInstanceGeneratorForAlignmentConstraint", ex);
            }
        }

        /// <summary>
        /// Generates a tag for an indexed element of an alignment-constrained variable and
        /// registers it with its possibly changed data type. Returns the token unchanged when its
        /// base name is not in the alignment list or no tag can be generated, and an empty string
        /// on an exception.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForAlignmentConstraint(string token)
        {
            try
            {
                var variableTagExlucingIndex = token;
                var variableTagForReporting = string.Empty;
                if (token.Contains("["))
                {
                    variableTagExlucingIndex = Regex.Match(token,
                        @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])",
                        RegexOptions.IgnoreCase).ToString();
                }
                var unityVariable =
                    UnityVariablesNeedAlignmentCorectionList.FirstOrDefault(v => v.Name != null && string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                if (unityVariable == null)
                    return token;
                var newVariableName =
                    VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);
                // Example: a generated tag of 40 characters gets shortened; with a base name of 30
                // characters, which exceeds 27, the index-variable variant is used, and with a
                // shorter base name the tagged variant. The long form is kept for the report.
                if (newVariableName.Length > MaxTagCharAllowed)
                {
                    variableTagForReporting = newVariableName;
                    if (variableTagExlucingIndex.Length > MaxVariableNameCharAllowed)
                    {
                        newVariableName = _tagModifier.GetNewVariableNameIndexVar(newVariableName, variableTagExlucingIndex);
                    }
                    else
                    {
                        newVariableName = _tagModifier.GetNewVariableNameTaggedIndexVar(newVariableName);
                    }
                }
                if (newVariableName != "NOT_SUPPORTED")
                {
                    _validTokens.Add(token);
                    // The type handler may give a new data type for the element; a change is
                    // reported on its own, and the variable is registered from token to tag with
                    // both the old and the new type.
                    string variableType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, unityVariable.OldVariableDataType).GetNewDataType(unityVariable.OldVariableDataType);
                    if (!variableType.Equals(unityVariable.OldVariableDataType))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("TypeReplacement") as string, token, unityVariable.OldVariableDataType, variableType);
                    }
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(token, newVariableName, unityVariable.OldVariableDataType, variableType, string.Empty);
                    if (string.IsNullOrEmpty(variableTagForReporting))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementAlignmentConst") as string, token, newVariableName);
                    }
                    else
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementAlignmentConstVariableName") as string, token, variableTagForReporting, newVariableName);
                    }
                    // The entry layout is name, address, type, the same as in the caller's
                    // plain-variable branch.
                    if (!_expressionMapping.ContainsKey(token))
                        _expressionMapping.Add(token, new List<string> { newVariableName, unityVariable.OldVariableAddress, unityVariable.OldVariableDataType });
                }
                else
                {
                    LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                    newVariableName = token;
                }
                return newVariableName;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GenerateAndUpdateVariableParamsForAlignmentConstraint", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds the section so that %MD, %MF, %KD and %KF parameters use new variables, with
        /// pull blocks drawn above and push blocks below each changed block for Premium outside
        /// flip-flop mode. In conversion the source is first checked for word addresses that
        /// overlap those descriptors, and conv error blocks are added for them. Returns the new
        /// networkFBD markup, or an empty string in analysis or on failure.
        /// </summary>
        private string ResolveInvalidDescriptorsInAllBlocks(IGraphicalProgram graphicProgram,
            string inputData)
        {
            //breaks the source program into nodes so later the ffb blocks should be sorted by pos_y position and then converted to op_graphic
            var outputProgram = string.Empty;
            try
            {
                var progDoc = new XmlDocument();
                progDoc.LoadXml(string.Format("<root>{0}</root>", inputData));
                var programList = progDoc.DocumentElement;
                if (programList != null)
                {
                    var fbdProgramChunks = graphicProgram.GetGraphicProgramBodyAsValidNodeChunk(programList);
                    
                    if (PerformOnlyAnalysis == false)
                    {
                        // Loads the text box, link and initial position data that the steps after
                        // the rebuild consume.
                        SortTextBoxListByPositionY();
                    }

                    if (PerformOnlyAnalysis == false)
                    {
                        // Works on the unsorted chunks; it only queues conv error blocks and
                        // report messages, and these are placed after the rebuild.
                        ValidateAddressOverlapping(fbdProgramChunks);
                    }

                    var sortedprogramchunks = SortFfbNodeListInProgramChunks(fbdProgramChunks);
                    var convFBDDoc = new XmlDocument();
                    convFBDDoc.LoadXml("<networkFBD>\r\n                       </networkFBD>");
                    var convertedFBDProg = convFBDDoc.DocumentElement;


                    foreach (var initialFbdProgramChunk in sortedprogramchunks)
                    {
                        var ffbProgramChunk = ProcessInvalidDescriptorBlocks(initialFbdProgramChunk);

                        if (PerformOnlyAnalysis == false && convertedFBDProg != null)
                            foreach (XmlNode childNode in ffbProgramChunk.ChildNodes)
                            {
                                if (convertedFBDProg.OwnerDocument != null)
                                {
                                    var importedNode = convertedFBDProg.OwnerDocument.ImportNode(childNode, true);
                                    convertedFBDProg.AppendChild(importedNode);
                                }
                            }
                    }

                    if (PerformOnlyAnalysis == false)
                    {
                        // Append order after the rebuilt blocks: leftover text boxes, link lines,
                        // then conv error blocks, each shifted to follow its block.
                        UpdateTextBoxListNodes(convertedFBDProg);
                        UpdateFBNodeListNodes(convertedFBDProg);
                        UpdateConvErrorNodes(convertedFBDProg);
                        if (convertedFBDProg != null && convertedFBDProg.ParentNode != null)
                            outputProgram = convertedFBDProg.ParentNode.InnerXml;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ResolveInvalidDescriptorsInAllBlocks", ex);
            }
            return outputProgram;
        }

        /// <summary>
        /// Shifts each queued overlap conv error block by the posY change of its block and appends
        /// it. The change is final posY minus initial posY per instance, and a conv error block
        /// whose instance has no entry in both snapshots is not appended. Both snapshots are
        /// cleared afterwards.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UpdateConvErrorNodes(
            XmlNode ldOutPutSourceNode)
        {
            if (_convErrorNodeListWithInstance.Count > 0 && ldOutPutSourceNode != null)
            {
                //reducing no of blocks to process by with difference + no of blocks have ffbBlock.
                var allFfbBlockFinalPosYValueForConvError = CreateDictionaryAllFfbBlock(ldOutPutSourceNode.ChildNodes);
                var allFfbBlockPosYDifferenceValueForConvError = new Dictionary<string, int>();
                foreach (var i in _allFfbBlockInitialPosYValueForConvError)
                {
                    foreach (var j in allFfbBlockFinalPosYValueForConvError)
                    {
                        if (i.Key == j.Key)
                        {
                            allFfbBlockPosYDifferenceValueForConvError.Add(i.Key,
                                int.Parse(j.Value, CultureInfo.InvariantCulture) -
                                int.Parse(i.Value, CultureInfo.InvariantCulture));
                        }
                    }
                }
                _allFfbBlockInitialPosYValueForConvError.Clear();
                allFfbBlockFinalPosYValueForConvError.Clear();
                ProcessConvErrorNodeList(allFfbBlockPosYDifferenceValueForConvError);
                foreach (var convErrorNode in _updatedconvErrorNodeList)
                {
                    if (ldOutPutSourceNode.OwnerDocument != null)
                    {
                        var nodeToAdd = ldOutPutSourceNode.OwnerDocument.ImportNode(convErrorNode, true);
                        ldOutPutSourceNode.AppendChild(nodeToAdd);
                    }
                }
                _updatedconvErrorNodeList.Clear();
            }
        }

        /// <summary>
        /// Example: a conv error block at posY 10 for instance ADD_3, whose block moved from 10 to
        /// 17, ends up at 17. Instance names are unique keys in both maps, so each matching node is
        /// queued once.
        /// </summary>
        private void ProcessConvErrorNodeList(Dictionary<string, int> allFfbBlockPosYDifferenceValue)
        {
            foreach (var convNodePair in _convErrorNodeListWithInstance)
            {
                foreach (var ffbBlockPosYDifferencepair in allFfbBlockPosYDifferenceValue)
                {
                    if (convNodePair.Key == ffbBlockPosYDifferencepair.Key)
                    {
                        var objPositionNode = convNodePair.Value.SelectSingleNode("./objPosition");
                        if (objPositionNode?.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posY").Value =
                                (int.Parse(objPositionNode.Attributes.GetNamedItem("posY").Value,
                                     CultureInfo.InvariantCulture) + ffbBlockPosYDifferencepair.Value)
                                .ToString(CultureInfo.InvariantCulture);
                        }
                        _updatedconvErrorNodeList.Add(convNodePair.Value);
                    }
                }
            }
        }

        /// <summary>
        /// First collects every invalid descriptor value in the section and expands them into the
        /// %MW words they occupy, then searches every chunk for those words. A chunk that uses one
        /// gets a report message and a conv error block at its position, keyed by its instanceName.
        /// </summary>
        private void ValidateAddressOverlapping(List<XmlNode> initialFbdProgramChunks)
        {
            var listOfOverlappingInvaliddescriptorvalue = new List<string>();
            foreach (var initialFbdProgramChunk in initialFbdProgramChunks)
            {
                // FindInvalidDescriptor also adds output descriptors to WriteAddressData during
                // this scan.
                var invalidVarData = FindInvalidDescriptor(initialFbdProgramChunk);
                if (invalidVarData != null && invalidVarData.Count > 0)
                {
                    foreach (var varParamData in invalidVarData)
                    {
                        listOfOverlappingInvaliddescriptorvalue.Add(varParamData.Value);
                    }
                }
            }

            var kdmdAddressList = FindListOfAddresses(listOfOverlappingInvaliddescriptorvalue);

            foreach (var initialFbdProgramChunk in initialFbdProgramChunks)
            {
                foreach (string invalidAddress in kdmdAddressList)
                {
                    // The negative lookahead stops %MW1 from matching inside %MW10, and the search
                    // covers the whole XML of the chunk, not only its parameters.
                    if (Regex.IsMatch(initialFbdProgramChunk.InnerXml, Regex.Escape(invalidAddress) + @"(?!\d)"))
                    {
                        _addressOverlappingStringsList.Add(ResourceLoader.GetResource("OverlappingMemoryUsage") as string + " " + invalidAddress);
                        var instanceName = string.Empty;
                        if (initialFbdProgramChunk.Attributes != null)
                        {
                            instanceName = initialFbdProgramChunk.Attributes.GetNamedItem("instanceName").Value;
                        }
                        var posy = 0;
                        var posx = 0;
                        var nodeobjposition = initialFbdProgramChunk.SelectSingleNode("./objPosition");
                        if (nodeobjposition?.Attributes != null)
                        {
                            posy = int.Parse(nodeobjposition.Attributes.GetNamedItem("posY").Value, CultureInfo.InvariantCulture);
                            posx = int.Parse(nodeobjposition.Attributes.GetNamedItem("posX").Value, CultureInfo.InvariantCulture);
                        }
                        NodeGeneratorForConvErrorBlock(posx, posy, instanceName);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the overlap conv error template from the Templates folder on each call and places
        /// it six columns to the right of the block's x at the block's y.
        /// </summary>
        private void NodeGeneratorForConvErrorBlock(int convErrorX, int convErrorY, string instancename)
        {
            try
            {
                var nodeDataFromTemplate = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\CONVERROR_BLOCK.xml");
                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(nodeDataFromTemplate);
                var comNode = nodeDoc.DocumentElement;

                if (comNode != null)
                {
                    var objPositionNode = comNode.SelectSingleNode("./objPosition");
                    if (objPositionNode != null && objPositionNode.Attributes != null)
                    {
                        objPositionNode.Attributes.GetNamedItem("posX").Value = (convErrorX + 6).ToString(CultureInfo.InvariantCulture);
                        objPositionNode.Attributes.GetNamedItem("posY").Value = convErrorY.ToString(CultureInfo.InvariantCulture);
                    }
                    _convErrorNodeListWithInstance.Add(instancename, comNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "NodeGeneratorForConvErrorBlock", ex);
            }
        }

        /// <summary>
        /// Expands each %MD or %MF descriptor into the %MW words it covers, two words for each
        /// double word: %MD10 gives %MW10 and %MW11, %MD10:3 gives %MW10 to %MW15, and %MD10[2]
        /// gives %MW14 and %MW15. %KD, %KF and other forms add nothing, and the result can hold
        /// duplicates when descriptors overlap.
        /// </summary>
        private List<string> FindListOfAddresses(List<string> listOfInvalidDescriptors)
        {
            var invalidVarData = new List<string>();
            foreach (var invalidDescriptor in listOfInvalidDescriptors)
            {
                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)$", RegexOptions.IgnoreCase))
                {
                    var indexvalue = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    invalidVarData.Add("%MW" + indexvalue);
                    invalidVarData.Add("%MW" + (indexvalue + 1));
                }

                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    var indexvalue = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    var arraylength = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)$", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) * 2;
                    for (var sp = 0; sp < arraylength; sp++)
                    {
                        invalidVarData.Add("%MW" + (indexvalue + sp));
                    }
                }

                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)\[\s*(\d+)\s*\]$", RegexOptions.IgnoreCase))
                {
                    var indexvalue = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    var arrayIndex = int.Parse(Regex.Match(invalidDescriptor, @"\[(\d+)\]$", RegexOptions.IgnoreCase).ToString().Replace("[", string.Empty).Replace("]", string.Empty), CultureInfo.InvariantCulture) * 2;
                    var finaladdress = indexvalue + arrayIndex;
                    invalidVarData.Add("%MW" + (finaladdress));
                    invalidVarData.Add("%MW" + (finaladdress + 1));
                }

                // The loop runs from twice the index for twice the length, counted from the base.
                // %MD10[2]:5 gives %MW14 to %MW23.
                if (Regex.IsMatch(invalidDescriptor, @"^%(M[D|F])(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$", RegexOptions.IgnoreCase))
                {
                    var indexvalue = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture);
                    var arraylength = int.Parse(Regex.Match(invalidDescriptor, @"(\d+)$", RegexOptions.IgnoreCase).ToString(), CultureInfo.InvariantCulture) * 2;
                    var arrayIndextostart = int.Parse(Regex.Match(invalidDescriptor, @"\[(\d+)\]", RegexOptions.IgnoreCase).ToString().Replace("[", string.Empty).Replace("]", string.Empty), CultureInfo.InvariantCulture) * 2;
                    var finaladdress = indexvalue ;
                    for (var sp = arrayIndextostart; sp < arrayIndextostart + arraylength; sp++)
                    {
                        invalidVarData.Add("%MW" + (finaladdress + sp));
                    }
                }
            }
            return invalidVarData;
        }
        /// <summary>
        /// Returns the FFB blocks ordered by the integer value of the second attribute of each
        /// block's first child, followed by all other chunks in their original order; a block whose
        /// first child has no attributes sorts as zero. OrderBy is stable, so blocks at equal
        /// positions keep source order. Returns null on failure.
        /// </summary>
        private List<XmlNode> SortFfbNodeListInProgramChunks(List<XmlNode> initialFbdProgramChunks)
        {
            try
            {
                var ffbList = new List<XmlNode>();
                var nonffbList = new List<XmlNode>();
                foreach (var chunkedFbdProgram in initialFbdProgramChunks)
                {
                    if (chunkedFbdProgram.Name == "FFBBlock")
                    {
                        ffbList.Add(chunkedFbdProgram);
                    }
                    else
                    {
                        nonffbList.Add(chunkedFbdProgram);
                    }
                }

                return
                    ffbList.OrderBy(o =>
                    {
                        var nodeListAttributeOfFfbChild = o.ChildNodes[0].Attributes;
                        return nodeListAttributeOfFfbChild != null
                            ? int.Parse(nodeListAttributeOfFfbChild[1].Value, CultureInfo.InvariantCulture)
                            : 0;
                    }).ToList().Concat(nonffbList).ToList();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "SortFfbNodeListInProgramChunks", ex);
                return null;
            }
        }

        /// <summary>
        /// Appends the text boxes that no block took, all placed one row above the current
        /// PositionY; with PositionY at 20, each goes to posY 19.
        /// </summary>
        private void UpdateTextBoxListNodes(XmlNode fbdOutPutSourceNode)
        {
            try
            {
                if (SortTextBoxNodeList.Count > 0)
                {
                    ProcessTextBoxNodeList(SortTextBoxNodeList, PositionY.ToString(CultureInfo.InvariantCulture));
                    foreach (var textBoxNode in _updatedTextBoxList)
                    {
                        if (fbdOutPutSourceNode != null && fbdOutPutSourceNode.OwnerDocument != null)
                        {
                            var nodeToAdd = fbdOutPutSourceNode.OwnerDocument.ImportNode(textBoxNode, true);
                            fbdOutPutSourceNode.AppendChild(nodeToAdd);
                        }
                    }
                    _updatedTextBoxList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateTextBoxListNodes", ex);
            }
        }

        private void ProcessTextBoxNodeList(List<XmlNode> list, string posY)
        {
            try
            {
                foreach (var textBoxNode in list)
                {
                    var objPositionNode = textBoxNode.SelectSingleNode("./objPosition");
                    if (objPositionNode != null && objPositionNode.Attributes != null)
                    {
                        objPositionNode.Attributes.GetNamedItem("posY").Value =
                            (int.Parse(posY, CultureInfo.InvariantCulture) - 1).ToString(CultureInfo.InvariantCulture);
                    }
                    _updatedTextBoxList.Add(textBoxNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ProcessTextBoxNodeList", ex);
            }
        }

        /// <summary>
        /// Shifts the endpoints of every source link line by how far the blocks it connects moved,
        /// then appends the links after the blocks. The amount is final minus initial posY per
        /// instance, and both snapshots and the link list are cleared afterwards.
        /// </summary>
        private void UpdateFBNodeListNodes(XmlNode fbdOutPutSourceNode)
        {
            try
            {
                XmlNode nodeToAdd = null;
                if (_linkFbNodeList.Count > 0)
                {
                    if (fbdOutPutSourceNode != null)
                    {
                        _allFfbBlockFinalPosYValue = CreateDictionaryAllFfbBlock(fbdOutPutSourceNode.ChildNodes);
                        _allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();
                        foreach (var i in _allFfbBlockInitialPosYValue)
                        {
                            foreach (var j in _allFfbBlockFinalPosYValue)
                            {
                                if (i.Key == j.Key)
                                {
                                    _allFfbBlockPosYDifferenceValue.Add(i.Key,
                                        int.Parse(j.Value, CultureInfo.InvariantCulture) -
                                        int.Parse(i.Value, CultureInfo.InvariantCulture));
                                }
                            }
                        }
                        _allFfbBlockInitialPosYValue.Clear();
                        _allFfbBlockFinalPosYValue.Clear();
                        nodeToAdd = ProcessLinkFbNodeList(_linkFbNodeList, _allFfbBlockPosYDifferenceValue);
                    }

                    if (nodeToAdd != null)
                    {
                        foreach (XmlNode linkFbNode in nodeToAdd)
                        {
                            if (fbdOutPutSourceNode.OwnerDocument != null)
                            {
                                var innernodeToAdd = fbdOutPutSourceNode.OwnerDocument.ImportNode(linkFbNode, true);
                                fbdOutPutSourceNode.AppendChild(innernodeToAdd);
                            }
                        }
                    }
                    _linkFbNodeList.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateFBNodeListNodes", ex);
            }
        }

        /// <summary>
        /// Copies the links under a temporary linkFB wrapper. For each link it reads the parent
        /// object name from the first attribute of its first and second child, and adds that
        /// block's posY change to the second attribute of the child's own first child. The code
        /// relies on attribute and child positions, not names, so the source must keep that order.
        /// Example: a point at 12 on a block that moved by 7 goes to 19. Returns the wrapper, whose
        /// children are the links.
        /// </summary>
        private XmlNode ProcessLinkFbNodeList(List<XmlNode> linkFbNodeList,
            Dictionary<string, int> allFfbBlockDifferenceValue)
        {
            var newTaskDoc = new XmlDocument();
            newTaskDoc.LoadXml("<linkFB>\r\n                       </linkFB>");
            var nodeLink = newTaskDoc.DocumentElement;
            try
            {
                foreach (var linkFbNode in linkFbNodeList)
                {
                    if (nodeLink != null && nodeLink.OwnerDocument != null)
                    {
                        var nodeToAdd = nodeLink.OwnerDocument.ImportNode(linkFbNode, true);
                        nodeLink.AppendChild(nodeToAdd);
                    }
                }

                if (nodeLink != null)
                    foreach (XmlNode linkFbNode in nodeLink)
                    {

                        var nodeListAttributeOfSourceChild = linkFbNode.ChildNodes[0].Attributes;
                        if (nodeListAttributeOfSourceChild != null)
                        {
                            var nameOfSourceFFB = nodeListAttributeOfSourceChild[0].Value;

                            foreach (var items in from items in allFfbBlockDifferenceValue
                                                  where items.Key == nameOfSourceFFB
                                                  select items)
                            {
                                var nodeListAttributeOfSourceFFB = linkFbNode.ChildNodes[0].ChildNodes[0].Attributes;

                                if (nodeListAttributeOfSourceFFB != null)
                                {
                                    var posValueOfLinkFB = int.Parse(nodeListAttributeOfSourceFFB[1].Value,
                                        CultureInfo.InvariantCulture);
                                    nodeListAttributeOfSourceFFB[1].Value = (posValueOfLinkFB + items.Value)
                                        .ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }

                        var nodeListAttributeOfDestChild = linkFbNode.ChildNodes[1].Attributes;
                        if (nodeListAttributeOfDestChild != null)
                        {
                            var nameOfDestFFB = nodeListAttributeOfDestChild[0].Value;
                            foreach (var items in from items in allFfbBlockDifferenceValue
                                                  where items.Key == nameOfDestFFB
                                                  select items)
                            {
                                var nodeListAttributeOfDestFFB = linkFbNode.ChildNodes[1].ChildNodes[0].Attributes;
                                if (nodeListAttributeOfDestFFB != null)
                                {
                                    var posValueOfLinkFB =  int.Parse(
                                        nodeListAttributeOfDestFFB[1].Value,
                                        CultureInfo.InvariantCulture);
                                    nodeListAttributeOfDestFFB[1].Value = (posValueOfLinkFB + items.Value)
                                        .ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }

                // Clearing this also empties the caller's _allFfbBlockPosYDifferenceValue, since
                // both names refer to the same dictionary.
                allFfbBlockDifferenceValue.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ProcessLinkFbNodeList", ex);
            }
            return nodeLink;
        }

        /// <summary>
        /// For a token containing %MD, %MF, %KD or %KF, analysis only lets the address handler
        /// analyse it and returns an empty string. Conversion generates a tag, type and address,
        /// registers the new variable, reports the replacement, and maps the token to name, type,
        /// address. Any other token returns an empty string.
        /// </summary>
        private string GenerateAndUpdateVariableParametersForInvalidDescriptors(string token)
        {
            try
            {
                var variableTagForReporting = string.Empty;
                var variableTag_continue = false;
                var newVariableName = string.Empty;

                if (token.ToUpper().Contains("%MD") || token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") || token.ToUpper().Contains("%KF"))
                {
                    if (PerformOnlyAnalysis)
                    {
                        var varAddress = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token) as IVariableTagGenerator;
                        if (varAddress != null)
                            varAddress.Analyze(token);
                    }
                    else
                    {
                        newVariableName = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);
                        // A tag longer than 32 characters is shortened, and the long form goes
                        // into the report.
                        if (newVariableName.Length > MaxTagCharAllowed)
                        {
                            variableTagForReporting = newVariableName;
                            newVariableName = _tagModifier.GetNewVariableNameTaggedIndexVar(newVariableName);
                        }
                        if (newVariableName != "NOT_SUPPORTED")
                        {
                            variableTag_continue = true;
                        }
                        else
                        {
                            //When invalid descriptor generation failed, just reset variableTag to directAddress and continue. 
                            //But log the warning
                            LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                            // Returning the token keeps the parameter as written, and no variable
                            // is registered or mapping added for it.
                            newVariableName = token;
                        }
                        // Type and address are generated even when tag generation failed, but they
                        // are used only when it succeeded.
                        var varType = VariableManager.VariableTypeGenFactory.GetDirectAddressHandler(token).GenerateVariableType(token);
                        var varAddr = VariableManager.VariableAddrGenFactory.GetDirectAddressHandler(token).GenerateVariableAddress(token);
                        if (variableTag_continue)
                        {
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(token, newVariableName, varType, varType, varAddr);
                            _validTokens.Add(token);
                            if (string.IsNullOrEmpty(variableTagForReporting))
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementInvalidDesc") as string, token, newVariableName);
                            }
                            else
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementInvalidDescVariableName") as string, token, variableTagForReporting, newVariableName);
                            }
                            if (!_expressionMapping.ContainsKey(token))
                                _expressionMapping.Add(token, new List<string> { newVariableName, varType, varAddr });
                        }
                    }

                }
                return newVariableName;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GenerateAndUpdateVariableParametersForInvalidDescriptors", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a pull statement for an input descriptor and a push statement for an output,
        /// using the variable found in ConverterAddedVariables under this token; when no such
        /// variable exists nothing is produced. Each non-empty statement is queued for drawing,
        /// sent to the flip-flop sections and gets its DFB instance declared. With an empty flag
        /// the direction comes from _listNeedPush.
        /// </summary>
        private void GenerateAndUpdatePushPullStatementsForInvalidDescriptors(string token, string pushPullFlag)
        {
            try
            {
                if (token.ToUpper().Contains("%MD") || token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") || token.ToUpper().Contains("%KF"))
                {
                    _unityModel.GetVariableInstancesData().ConverterAddedVariables.TryGetValue(token, out var unityVariable);
                    if (unityVariable == null)
                        return;
                    if (pushPullFlag != string.Empty)
                    {
                        if (pushPullFlag == "IN")
                        {
                            PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, unityVariable.Name, "PULL");
                            if (PushPullStatement != "")
                            {
                                PullList.Add(PushPullStatement);
                                //Updating the instance details
                                _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                            }
                        }
                        else
                        {
                            PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, unityVariable.Name, "PUSH");
                            if (PushPullStatement != "")
                            {
                                PushList.Add(PushPullStatement);
                                //Updating the instance details
                                _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                            }
                        }
                    }
                    else if (CheckIsPushNeeded(token))
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, unityVariable.Name, "PUSH");
                        if (PushPullStatement != "")
                        {
                            PushList.Add(PushPullStatement);
                            //Updating the instance details
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                        }
                    }
                    else
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, unityVariable.Name, "PULL");
                        if (PushPullStatement != "")
                        {
                            PullList.Add(PushPullStatement);
                            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                        }
                    }
                    // Every branch above has just assigned PushPullStatement, so this tests the
                    // statement built for this token.
                    if (PushPullStatement != string.Empty)
                    {
                        //Generation and Updating DfbInstances
                        GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GenerateAndUpdatePushPullStatementsForInvalidDescriptors", ex);
            }
        }

        /// <summary>
        /// Removes spaces, skips values that are empty or made only of digits, then generates the
        /// replacement; push and pull statements are built only in conversion.
        /// </summary>
        private string ParseAndGenerateInvalidDescriptorInputOutput(string expression, string pushPullFlag)
        {
            try
            {
                expression = expression.Replace(" ", "");
                var newVariableParameterString = string.Empty;
                if (expression.All(char.IsDigit) == false && expression.Trim() != string.Empty)
                {
                    newVariableParameterString = GenerateAndUpdateVariableParametersForInvalidDescriptors(expression);

                    //no need to introduce push/pull instance in analysis mode.
                    if (PerformOnlyAnalysis == false)
                    {
                        GenerateAndUpdatePushPullStatementsForInvalidDescriptors(expression, pushPullFlag);
                    }
                }
                return newVariableParameterString;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ParseAndGenerateInvalidDescriptorInputOutput", ex);
                return string.Empty;
            }
        }

        /// <summary>
        /// Declares the DFB instance named by a statement and maps that name to name, type and an
        /// empty address. Only the first name and type pair from the detail list is used.
        /// </summary>
        private void GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(string pushPullStatementData)
        {
            try
            {
                var pushPullInstanceDetail = PushPullInstanceGenerator(pushPullStatementData);

                if (pushPullInstanceDetail != null && pushPullInstanceDetail.Count > 0)
                {
                    var instanceName = pushPullInstanceDetail[0];
                    var type = pushPullInstanceDetail[1];

                    _unityModel.GetVariableInstancesData().UpdateVariablelist(instanceName, instanceName, type, type,
                        string.Empty); //adding variable to the symbol editor
                }

                if (pushPullInstanceDetail != null && pushPullInstanceDetail.Count > 0)
                {
                    //Update _PushPullInstanceDetails for putting the push and pull code into PLC
                    if (!_expressionMapping.ContainsKey(pushPullInstanceDetail[0]))
                        _expressionMapping.Add(pushPullInstanceDetail[0], new List<string> { pushPullInstanceDetail[0], pushPullInstanceDetail[1], string.Empty });
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor",
                    ex);
            }
        }

        /// <summary>
        /// Appends an instance name and DFB type for each pattern found in the statement, tested by
        /// substring in the order below, so callers that read the first pair get the earliest
        /// match. A statement that matches no pattern gives an empty list. For example, a statement
        /// containing Pull_MD gives Pull_MD and INTS_AS_DINT.
        /// </summary>
        private List<string> PushPullInstanceGenerator(string pushPullStatement)
        {
            var pushPullInstanceDetail = new List<string>();
            try
            {
                //Pull_MD pull_md_inst(In := to_dint(MW100, MW101), Out => MD104);
                if (pushPullStatement.Contains("Pull_MD"))
                {
                    pushPullInstanceDetail.Add("Pull_MD");
                    pushPullInstanceDetail.Add("INTS_AS_DINT");
                }
                //Push_MD push_md_inst(In := MD100, Out => to_int(MW100, MW101));
                if (pushPullStatement.Contains("Push_MD"))
                {
                    pushPullInstanceDetail.Add("Push_MD");
                    pushPullInstanceDetail.Add("DINT_AS_INTS");
                }
                //Pull_ArMD pull_armd_inst(In := (ARRAY[0..9] OF INT)(Addr(MW100)), Out => MD0);
                if (pushPullStatement.Contains("Pull_ArMD"))
                {
                    pushPullInstanceDetail.Add("Pull_ArMD");
                    pushPullInstanceDetail.Add("COPY_ARINT_ARDINT");
                }
                //Push_ArMD push_armd_inst(In := MD100, Out => (ARRAY[0..9] OF INT)(Addr(MW0)));
                if (pushPullStatement.Contains("Push_ArMD"))
                {
                    pushPullInstanceDetail.Add("Push_ArMD");
                    pushPullInstanceDetail.Add("COPY_ARDINT_ARINT");
                }
                //Pull_KD pull_kd_inst(In := to_dint(MW100, MW101), Out => KD104);
                if (pushPullStatement.Contains("Pull_KD"))
                {
                    pushPullInstanceDetail.Add("Pull_KD");
                    pushPullInstanceDetail.Add("INTS_AS_DINT");
                }
                //Pull_ArKD pull_arkd_inst(In := (ARRAY[0..9] OF INT)(Addr(MW100)), Out => KD0);
                if (pushPullStatement.Contains("Pull_ArKD"))
                {
                    pushPullInstanceDetail.Add("Pull_ArKD");
                    pushPullInstanceDetail.Add("COPY_ARINT_ARDINT");
                }
                //Pull_MF pull_mf_inst(In := to_real(MW100, MW101), Out => MF104);
                if (pushPullStatement.Contains("Pull_MF"))
                {
                    pushPullInstanceDetail.Add("Pull_MF");
                    pushPullInstanceDetail.Add("INTS_AS_REAL");
                }
                //Push_MF push_mf_inst(In := MF100, Out => to_int(MW100, MW101));
                if (pushPullStatement.Contains("Push_MF"))
                {
                    pushPullInstanceDetail.Add("Push_MF");
                    pushPullInstanceDetail.Add("REAL_AS_INTS");
                }
                //Pull_ArMF pull_armf_inst(In := (ARRAY[0..9] OF INT)(Addr(MW100)), Out => %MF0);
                if (pushPullStatement.Contains("Pull_ArMF"))
                {
                    pushPullInstanceDetail.Add("Pull_ArMF");
                    pushPullInstanceDetail.Add("COPY_ARINT_ARREAL");
                }
                //Push_ArMF push_armf_inst(In := %MF100, Out => (ARRAY[0..9] OF INT)(Addr(MW0)));
                if (pushPullStatement.Contains("Push_ArMF"))
                {
                    pushPullInstanceDetail.Add("Push_ArMF");
                    pushPullInstanceDetail.Add("COPY_ARREAL_ARINT");
                }
                //Pull_KF pull_kf_inst(In := to_real(MW100, MW101), Out => KF104);
                if (pushPullStatement.Contains("Pull_KF"))
                {
                    pushPullInstanceDetail.Add("Pull_KF");
                    pushPullInstanceDetail.Add("INTS_AS_REAL");
                }
                //Pull_ArKF pull_arkf_inst(In := (ARRAY[0..9] OF INT)(Addr(MW100)), Out => KF0);
                if (pushPullStatement.Contains("Pull_ArKF"))
                {
                    pushPullInstanceDetail.Add("Pull_ArKF");
                    pushPullInstanceDetail.Add("COPY_ARINT_ARREAL");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PushPullInstanceGenerator", ex);
            }
            return pushPullInstanceDetail;
        }

        /// <summary>
        /// Returns true and removes the entry the first time the tag is found in _listNeedPush, so
        /// a repeated tag is pushed once and pulled after that. Returning right after Remove keeps
        /// the loop from going on over the changed list.
        /// </summary>
        private bool CheckIsPushNeeded(string varTag)
        {
            foreach (var pushSymbol in _listNeedPush)
            {
                if (pushSymbol == varTag)
                {
                    _listNeedPush.Remove(varTag);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads, from the original source, all text boxes sorted by posY, two snapshots of the
        /// initial posY of the FFB blocks among the children of the source's first child, and all
        /// link lines. The sort key is the second attribute of each text box's objPosition, and a
        /// box without one sorts as zero.
        /// </summary>
        private void SortTextBoxListByPositionY()
        {
            try
            {
                var initialTextBoxList = CreateTextBoxNodeList(FbdSourceNode);
                SortTextBoxNodeList =
                    initialTextBoxList.OrderBy(o =>
                    {
                        var nodeListAttributeOfTextBoxChild = o.SelectSingleNode("./objPosition")?.Attributes;
                        return nodeListAttributeOfTextBoxChild != null
                            ? int.Parse(nodeListAttributeOfTextBoxChild[1].Value, CultureInfo.InvariantCulture)
                            : 0;
                    }).ToList();

                // Only blocks that are children of the source's first child are tracked, so blocks
                // elsewhere get no position change for their links or conv error blocks.
                _allFfbBlockInitialPosYValue = CreateDictionaryAllFfbBlock(FbdSourceNode.ChildNodes[0].ChildNodes);
                _allFfbBlockInitialPosYValueForConvError =
                    CreateDictionaryAllFfbBlock(FbdSourceNode.ChildNodes[0].ChildNodes);
                _linkFbNodeList = CreateLinkFBList(FbdSourceNode);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "SortTextBoxListByPositionY", ex);
            }
        }

        /// <summary>
        /// Collects every linkFB element anywhere under the source node in document order; a null
        /// source gives an empty list.
        /// </summary>
        private List<XmlNode> CreateLinkFBList(XmlNode fbdSourceNode)
        {
            var linkFBNodeList = new List<XmlNode>();
            try
            {
                if (fbdSourceNode != null)
                {
                    var linkFBList = fbdSourceNode.SelectNodes(".//linkFB");
                    if (linkFBList != null)
                        linkFBNodeList.AddRange(linkFBList.Cast<XmlNode>());
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "CreateLinkFBList", ex);
            }
            return linkFBNodeList;
        }

        /// <summary>
        /// Maps instance name to posY for the FFB blocks in the list, skipping instances whose name
        /// contains Pull or Push; that excludes the generated blocks, and also any source block
        /// with those words in its name. The first objPosition child wins, and a repeated instance
        /// name keeps its first value.
        /// </summary>
        private Dictionary<string, string> CreateDictionaryAllFfbBlock(XmlNodeList xmlNodeList)
        {
            var result = new Dictionary<string, string>();
            try
            {
                foreach (XmlNode ffbBlockNode in xmlNodeList)
                {
                    if (ffbBlockNode.Name == "FFBBlock" && ffbBlockNode.Attributes != null)
                    {
                        var instanceName = ffbBlockNode.Attributes.GetNamedItem("instanceName").Value;

                        if (!instanceName.Contains("Pull") && !instanceName.Contains("Push"))
                        {
                            foreach (XmlNode instanceNode in ffbBlockNode)
                            {

                                if (instanceNode.Name == "objPosition" && instanceNode.Attributes != null &&
                                    !result.ContainsKey(instanceName))
                                    result.Add(instanceName, instanceNode.Attributes.GetNamedItem("posY").Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "CreateDictionaryAllFfbBlock", ex);
            }
            return result;
        }

        /// <summary>
        /// Per-chunk rebuild for the invalid descriptor pass. It works like the alignment version,
        /// except that pull and push blocks are drawn only for Premium outside flip-flop mode; for
        /// other cases the block's statements still reach UpdateFlipFLopSections, but no blocks are
        /// drawn.
        /// </summary>
        private XmlNode ProcessInvalidDescriptorBlocks(XmlNode fbdProgramChunk)
        {
            try
            {
                //To start a new progTaskElement
                var newTaskDoc = new XmlDocument();
                newTaskDoc.LoadXml("<networkFBD>\r\n                        </networkFBD>");
                var ffbProgramChunk = newTaskDoc.DocumentElement;

                if (fbdProgramChunk.Name == "FFBBlock")
                {
                    ResolveInvalidDescriptorsInFfbBlock(fbdProgramChunk);
                }
                else if (fbdProgramChunk.Name != "textBox" && fbdProgramChunk.Name != "linkFB")
                {
                    _inputNodeList.Add(fbdProgramChunk);
                }
                if (PerformOnlyAnalysis == false)
                {
                    UpdateConvertedTextBoxesToOutputFbdProgram(ffbProgramChunk);
                    if (CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && FlipFlopMode == false)
                        UpdateConvertedPullNodesToOutputFbdProgram(ffbProgramChunk);
                    UpdateConvertedExpressionToOutputFbdProgram(ffbProgramChunk);
                    if (CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && FlipFlopMode == false)
                        UpdateConvertedPushNodesToOutputFbdProgram(ffbProgramChunk);
                    PositionY = 0;
                }
                CleanUpAllTemporaryData();
                return ffbProgramChunk;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ProcessInvalidDescriptorBlocks", ex);
                return null;
            }
        }

        /// <summary>
        /// Appends each generated pull block shifted by the accumulated offset, and after each
        /// template adds one spacing row to the offset.
        /// </summary>
        private void UpdateConvertedPullNodesToOutputFbdProgram(XmlNode outputFbdNode)
        {
            try
            {
                foreach (var nodeData in _pullNodeList)
                {
                    foreach (XmlNode node in nodeData)
                    {
                        var posY = UpdatePositionYofPullBlocks(node,
                            PositionY.ToString(CultureInfo.InvariantCulture));
                        if (outputFbdNode != null && outputFbdNode.OwnerDocument != null)
                        {
                            var nodeToAdd = outputFbdNode.OwnerDocument.ImportNode(posY, true);
                            outputFbdNode.AppendChild(nodeToAdd);
                        }
                    }
                    // One spacing row is added per pull template, not per node inside it.
                    AdjustPositionY(SpacingRows);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateConvertedPullNodesToOutputFbdProgram", ex);
            }
        }

        /// <summary>
        /// Appends each generated push block shifted by the accumulated offset; unlike pull
        /// templates, no extra spacing row follows.
        /// </summary>
        private void UpdateConvertedPushNodesToOutputFbdProgram(XmlNode outputFbdNode)
        {
            try
            {
                foreach (var nodeData in _pushNodeList)
                {
                    foreach (XmlNode node in nodeData)
                    {
                        var posY = UpdatePositionYofPushBlocks(node,
                            PositionY.ToString(CultureInfo.InvariantCulture));

                        if (outputFbdNode != null && outputFbdNode.OwnerDocument != null)
                        {
                            var nodeToAdd = outputFbdNode.OwnerDocument.ImportNode(posY, true);
                            outputFbdNode.AppendChild(nodeToAdd);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateConvertedPushNodesToOutputFbdProgram", ex);
            }
        }

        /// <summary>
        /// Appends the text boxes above the current block, each shifted by the accumulated offset.
        /// Together with UpdatePositionYofTextBoxBlocks, this advances PositionY by two rows per
        /// text box whether or not the block was converted.
        /// </summary>
        private void UpdateConvertedTextBoxesToOutputFbdProgram(XmlNode outputFbdNode)
        {
            try
            {
                foreach (var node in _textBoxList)
                {
                    var posY = UpdatePositionYofTextBoxBlocks(node,
                        PositionY.ToString(CultureInfo.InvariantCulture));

                    if (outputFbdNode != null && outputFbdNode.OwnerDocument != null)
                    {
                        var nodeToAdd = outputFbdNode.OwnerDocument.ImportNode(posY, true);
                        outputFbdNode.AppendChild(nodeToAdd);
                    }

                    if (_conversionDone)
                    {
                        PositionY = PositionY + 2;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateConvertedTextBoxesToOutputFbdProgram", ex);
            }
        }

        /// <summary>
        /// Appends the block, or whatever else was queued for the chunk, shifted by the accumulated
        /// offset.
        /// </summary>
        private void UpdateConvertedExpressionToOutputFbdProgram(XmlNode outputFbdNode)
        {
            try
            {
                foreach (var node in _inputNodeList)
                {
                    var posY = UpdatePositionYofFbdBlocks(node,
                        PositionY.ToString(CultureInfo.InvariantCulture));
                    if (outputFbdNode != null && outputFbdNode.OwnerDocument != null)
                    {
                        var nodeToAdd = outputFbdNode.OwnerDocument.ImportNode(posY, true);
                        outputFbdNode.AppendChild(nodeToAdd);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateConvertedExpressionToOutputFbdProgram", ex);
            }
        }

        /// <summary>
        /// Clears the per-chunk node lists; _expressionMapping and _validTokens were already
        /// cleared by the GetValidData methods.
        /// </summary>
        private void CleanUpAllTemporaryData()
        {
            _pullNodeList.Clear();
            _pushNodeList.Clear();
            _inputNodeList.Clear();
            _textBoxList.Clear();
        }

        private void AdjustPositionY(int nValue)
        {
            IncremnetInPositionY += nValue;
        }


        /// <summary>
        /// Finds the block's invalid descriptors, takes the text boxes above it and sets the cursor
        /// to its posY. When any descriptor exists, it builds replacements and, in conversion, a
        /// rewritten copy plus its pull and push blocks; otherwise the block is queued unchanged.
        /// _conversionDone records whether descriptors were found, in analysis as well.
        /// </summary>
        private void ResolveInvalidDescriptorsInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var invalidVarData = FindInvalidDescriptor(inputNode);
                if (PerformOnlyAnalysis == false)
                {
                    var positionYValue = GetFFBPositionY(inputNode);
                    _textBoxList = GetTextBoxListBeforeCurrentInputNode(positionYValue, SortTextBoxNodeList);
                    int.TryParse(positionYValue, out var currentPY);
                    PositionY = currentPY;
                }
                if (invalidVarData.Count > 0)
                {
                    var validDataForInvalidDesc = GetValidDataForInvalidDescriptors(invalidVarData);
                    if (PerformOnlyAnalysis == false)
                    {
                        //makes a new inputNode which has the valid descriptors converted to symbolic variables
                        var nodeWithConvertedDescriptors =
                            UpdateValidParamsInFfbBlock(validDataForInvalidDesc, inputNode);
                        _inputNodeList.Add(nodeWithConvertedDescriptors);
                        PullXmlNodeGeneration();
                        PushXmlNodeGeneration();
                    }
                    PullList.Clear();
                    PushList.Clear();
                    invalidVarData.Clear();
                    _conversionDone = true;
                }
                else
                {
                    _conversionDone = false;
                    _inputNodeList.Add(inputNode);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "ResolveInvalidDescriptorsInFfbBlock", ex);
            }
        }


        //For creating list of text boxes as an input node list from source node
        private List<XmlNode> CreateTextBoxNodeList(XmlNode fbdSourceNode)
        {
            var textBoxNodeList = new List<XmlNode>();
            try
            {
                if (fbdSourceNode != null)
                {
                    var textBoxList = fbdSourceNode.SelectNodes(".//textBox");
                    if (textBoxList != null)
                        textBoxNodeList.AddRange(textBoxList.Cast<XmlNode>());
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "CreateTextBoxNodeList", ex);
            }
            return textBoxNodeList;
        }

        /// <summary>
        /// Re-arrange textBoxList before ffbBlock node based on FFB conversion.
        /// </summary>
        private List<XmlNode> GetTextBoxListBeforeCurrentInputNode(string currentPosY,
            List<XmlNode> sortTextBoxNodeList)
        {
            // Splits the text boxes by a strict comparison with the block's posY: boxes above it
            // go to the result, and the rest, including any without objPosition, become the new
            // SortTextBoxNodeList. With boxes at 3, 12 and 30 and a block at 15, the boxes at 3
            // and 12 are returned and only the one at 30 remains.
            var textBoxListBeforeCurrentInputNode = new List<XmlNode>();
            try
            {
                var textBoxNodesAfter = new List<XmlNode>();
                foreach (var textBoxNode in sortTextBoxNodeList)
                {
                    var nodeListAttributeOfTextBoxChild =
                        textBoxNode.SelectSingleNode("./objPosition")?.Attributes;

                    // The second attribute of objPosition is read as posY, and the block position
                    // is parsed with the current culture; an empty block posY throws, and
                    // SortTextBoxNodeList then stays as it was.
                    if (nodeListAttributeOfTextBoxChild != null && textBoxNode.Attributes != null &&
                        int.Parse(nodeListAttributeOfTextBoxChild[1].Value, CultureInfo.InvariantCulture) <
                        int.Parse(currentPosY))
                    {
                        textBoxListBeforeCurrentInputNode.Add(textBoxNode);
                    }
                    else
                    {
                        textBoxNodesAfter.Add(textBoxNode);
                    }
                }
                SortTextBoxNodeList.Clear();
                SortTextBoxNodeList = textBoxNodesAfter;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GetTextBoxListBeforeCurrentInputNode", ex);
            }
            return textBoxListBeforeCurrentInputNode;
        }

        /// <summary>
        /// Return pos_y node value of current feed forward block(ffb).
        /// </summary>
        /// <param name="inputNode"></param>
        /// <returns></returns>
        private string GetFFBPositionY(XmlNode inputNode)
        {
            // The result stays an empty string when the block has no objPosition.
            var positionYValue = string.Empty;
            try
            {

                var nodeobjposition = inputNode.SelectSingleNode("./objPosition");
                if (nodeobjposition != null && nodeobjposition.Attributes != null)
                {
                    positionYValue = nodeobjposition.Attributes.GetNamedItem("posY").Value;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GetFFBPositionY", ex);
            }
            return positionYValue;

        }

        /// <summary>
        /// Returns the posX text of the block's objPosition, or an empty string when the block has
        /// none.
        /// </summary>
        private string GetFFBPositionX(XmlNode inputNode)
        {
            var positionXValue = string.Empty;
            try
            {
                var nodeobjposition = inputNode.SelectSingleNode("./objPosition");
                if (nodeobjposition != null && nodeobjposition.Attributes != null)
                {
                    positionXValue = nodeobjposition.Attributes.GetNamedItem("posX").Value;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GetFFBPositionX", ex);
            }
            return positionXValue;

        }


        /// <summary>
        /// Generates a push FFB block with the newly added variable details for converting invalid descriptors.
        /// </summary>
        private void PushXmlNodeGeneration()
        {
            try
            {
                if (PushList != null && PushList.Count > 0)
                {
                    foreach (var pushFbd in PushList)
                    {
                        // The instance name is the first run of letters, digits, underscores,
                        // spaces or asterisks in the statement, trimmed.
                        var pullInstanceMatch = Regex.Match(pushFbd,
                            @"[a-zA-Z0-9_\s*]+(?=[\[*\(*\w*\s*_*:=*%*=>*\)*\]*])", RegexOptions.IgnoreCase);
                        var pushInstanceName = pullInstanceMatch.ToString();
                        pushInstanceName = pushInstanceName.Trim();

                        // To get the typename of pushfb
                        var pushInstanceType = string.Empty;
                        // The block's typeName is the OldVariableDataType of the converter-added
                        // variable keyed by that name; without one the type stays empty.
                        var unityVariable =
                            _unityModel.GetVariableInstancesData().ConverterAddedVariables.FirstOrDefault(
                                variable => variable.Key.Equals(pushInstanceName)).Value;
                        if (unityVariable != null)
                        {
                            pushInstanceType = unityVariable.OldVariableDataType;
                        }
                        // Names containing _MulDim, _Struct or _Ar use the array template with IN
                        // and OUT. Other names use the four-output template when the statement
                        // names LLOW and HHIGH, and the two-output template otherwise.
                        if (pushInstanceName.Contains("_MulDim") || pushInstanceName.Contains("_Struct"))
                        {
                            // Get Variable value
                            var arrayData = DataPushNodeGeneratorArrayVar(pushFbd);
                            var xPos = PositionX.ToString(CultureInfo.InvariantCulture);
                            var yPos = PositionY.ToString(CultureInfo.InvariantCulture);
                            _pushNode = PushNodeGeneratorArrayVar(pushInstanceName, pushInstanceType, arrayData[0],
                                arrayData[1], xPos, yPos);
                            // Adding Push FBD
                            _pushNodeList.Add(_pushNode);
                        }
                        else if (!pushInstanceName.Contains("_Ar"))
                        {
                            var xPos = PositionX.ToString(CultureInfo.InvariantCulture);
                            var yPos = PositionY.ToString(CultureInfo.InvariantCulture);

                            if (pushFbd.Contains("LLOW") && pushFbd.Contains("HHIGH"))
                            {
                                var singleDtData = DataPushNodeGeneratorSingleDtVar(pushFbd);
                                // The four-output generator takes y before x, unlike the array
                                // generator, so the arguments must follow each signature.
                                _pushNode = PushNodeGeneratorSingleDtVar(pushInstanceName, pushInstanceType,
                                    singleDtData[0], singleDtData[1], singleDtData[2],
                                    singleDtData[3], singleDtData[4], yPos, xPos);
                            }
                            else
                            {
                                var singleData = DataPushNodeGeneratorSingleVar(pushFbd);
                                _pushNode = PushNodeGeneratorSingleVar(pushInstanceName, pushInstanceType,
                                    singleData[0], singleData[1], singleData[2], xPos, yPos);
                            }
                            _pushNodeList.Add(_pushNode);
                        }
                        else
                        {
                            var arrayData = DataPushNodeGeneratorArrayVar(pushFbd);
                            var xPos = PositionX.ToString(CultureInfo.InvariantCulture);
                            var yPos = PositionY.ToString(CultureInfo.InvariantCulture);
                            _pushNode = PushNodeGeneratorArrayVar(pushInstanceName, pushInstanceType, arrayData[0],
                                arrayData[1], xPos, yPos);
                            _pushNodeList.Add(_pushNode);

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PushXmlNodeGeneration", ex);
            }
        }

        /// <summary>
        /// Get the value of tokens of a pushing SingleData type variable.
        /// </summary>
        /// <returns>list contain pull token</returns>
        private List<string> DataPushNodeGeneratorSingleDtVar(string pushFbd)
        {
            var singleDtData = new List<string>();
            try
            {
                // IN is the identifier after IN := up to a comma and whitespace. Each output is an
                // address starting with one % after its name and =>, ending at a comma and
                // whitespace, except HHIGH, which ends at ');'. A pattern that finds nothing adds
                // an empty string, so the list keeps five entries in the order IN, LLOW, LOW,
                // HIGH, HHIGH.
                var inMatch = Regex.Match(pushFbd, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var lLowMatch = Regex.Match(pushFbd, @"(?<=LLOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                // The leading comma keeps LOW and HIGH from matching inside LLOW and HHIGH.
                var lowMatch = Regex.Match(pushFbd, @"(?<=,\s*LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var highMatch = Regex.Match(pushFbd, @"(?<=,\s*HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var hHighMatch = Regex.Match(pushFbd, @"(?<=,\s*HHIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)",
                   RegexOptions.IgnoreCase);

                singleDtData.Add(inMatch.ToString());
                singleDtData.Add(lLowMatch.ToString());
                singleDtData.Add(lowMatch.ToString());
                singleDtData.Add(highMatch.ToString());
                singleDtData.Add(hHighMatch.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "DataPushNodeGeneratorSingleDtVar", ex);
            }
            return singleDtData;
        }

        /// <summary>
        /// Generate push doubleData Node and Update  data
        /// </summary>
        private XmlNode PushNodeGeneratorSingleDtVar(string pushInstanceName, string pushInstanceType,
            string inVarTag, string lLowAddress, string lowAddress, string highAddress, string hHighAddress,
            string instancePosY, string instancePosX)
        {
            try
            {
                // The template is read from disk on every call and wrapped in a root element so it
                // may hold several top-level nodes; //FFBBlock picks the first FFB block in it.
                var pushFbdBlockForSingleDataType =
                    File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\FBDSINGLE_DT_VAR_PUSH.xml");
                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(string.Format("<root>{0}</root>", pushFbdBlockForSingleDataType));
                var fbdOutPutSourceNode = nodeDoc.DocumentElement;

                if (fbdOutPutSourceNode != null)
                {
                    var ffbBlockNode = fbdOutPutSourceNode.SelectSingleNode("//FFBBlock");
                    if (ffbBlockNode != null)
                    {
                        if (ffbBlockNode.Attributes != null)
                        {
                            ffbBlockNode.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            ffbBlockNode.Attributes.GetNamedItem("typeName").Value = pushInstanceType;
                        }
                        var objPositionNode = ffbBlockNode.SelectSingleNode("./objPosition");
                        if (objPositionNode != null && objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }
                        // Parameters absent from the template are skipped without error.
                        var nodesNeedUpdate = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (nodesNeedUpdate != null)
                        {
                            nodesNeedUpdate.Value = inVarTag;
                        }
                        var lLowParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='LLOW']/@effectiveParameter");
                        if (lLowParameter != null)
                        {
                            lLowParameter.Value = lLowAddress;
                        }

                        var lowParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (lowParameter != null)
                        {
                            lowParameter.Value = lowAddress;
                        }
                        var highParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (highParameter != null)
                        {
                            highParameter.Value = highAddress;
                        }
                        var hHighParameter = ffbBlockNode.SelectSingleNode(
                           "./descriptionFFB/outputVariable[@formalParameter='HHIGH']/@effectiveParameter");
                        if (hHighParameter != null)
                        {
                            hHighParameter.Value = hHighAddress;
                        }
                    }
                }
                // The root wrapper is returned, so callers iterate its children when positioning
                // and importing.
                return fbdOutPutSourceNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PushNodeGeneratorSingleDtVar", ex);
                return null;
            }
        }

        /// <summary>
        /// Generates a pull FFB block with the newly added variable details for converting invalid descriptors.
        /// </summary>
        private void PullXmlNodeGeneration()
        {
            try
            {
                if (PullList != null && PullList.Count > 0)
                {
                    foreach (var pullFbd in PullList)
                    {
                        // Name extraction, type lookup and template choice work as in
                        // PushXmlNodeGeneration, using the pull templates.
                        var pullInstanceMatch = Regex.Match(pullFbd,
                            @"[a-zA-Z0-9_\s*]+(?=[\[*\(*\w*\s*_*:=*%*=>*\)*\]*])", RegexOptions.IgnoreCase);
                        var pullInstanceName = pullInstanceMatch.ToString();
                        pullInstanceName = pullInstanceName.Trim();

                        // To get the typename of pullMW
                        var pullInstanceType = string.Empty;
                        var unityVariable =
                            _unityModel.GetVariableInstancesData().ConverterAddedVariables.FirstOrDefault(
                                variable => variable.Key.Equals(pullInstanceName)).Value;
                        if (unityVariable != null)
                        {
                            pullInstanceType = unityVariable.OldVariableDataType;
                        }

                        if (pullInstanceName.Contains("_MulDim") || pullInstanceName.Contains("_Struct"))
                        {
                            // Get Variable value
                            var arrayData = DataPullNodeGeneratorArrayVar(pullFbd);
                            var xPos = PositionX.ToString(CultureInfo.InvariantCulture);
                            var yPos = PositionY.ToString(CultureInfo.InvariantCulture);
                            _pullNode = PullNodeGeneratorArrayVar(pullInstanceName, pullInstanceType, arrayData[0],
                                arrayData[1], xPos, yPos);
                            // Adding Pull FBD
                            _pullNodeList.Add(_pullNode);
                        }
                        else if (!pullInstanceName.Contains("_Ar"))
                        {
                            var xPos = PositionX.ToString(CultureInfo.InvariantCulture);
                            var yPos = PositionY.ToString(CultureInfo.InvariantCulture);

                            if (pullFbd.Contains("LLOW") && pullFbd.Contains("HHIGH"))
                            {
                                var singleDtData = DataPullNodeGeneratorSingleDtVar(pullFbd);
                                _pullNode = PullNodeGeneratorSingleDtVar(pullInstanceName, pullInstanceType, singleDtData[0],
                                    singleDtData[1], singleDtData[2],
                                    singleDtData[3], singleDtData[4], yPos, xPos);
                            }
                            else
                            {
                                var singleData = DataPullNodeGeneratorSingleVar(pullFbd);
                                // PullNodeGeneratorSingleVar takes y before x, unlike
                                // PushNodeGeneratorSingleVar, and the arguments here follow that
                                // order.
                                _pullNode = PullNodeGeneratorSingleVar(pullInstanceName, pullInstanceType,
                                    singleData[0], singleData[1], singleData[2], yPos, xPos);
                            }
                            _pullNodeList.Add(_pullNode);
                        }
                        else
                        {
                            var arrayData = DataPullNodeGeneratorArrayVar(pullFbd);
                            var xPos = PositionX.ToString(CultureInfo.InvariantCulture);
                            var yPos = PositionY.ToString(CultureInfo.InvariantCulture);
                            _pullNode = PullNodeGeneratorArrayVar(pullInstanceName, pullInstanceType, arrayData[0],
                                arrayData[1], xPos, yPos);
                            _pullNodeList.Add(_pullNode);

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PullXmlNodeGeneration", ex);
            }
        }

        /// <summary>
        /// Get the value of tokens of a pulling SingleData type variable.
        /// </summary>
        /// <returns>list contain pull token</returns>
        private List<string> DataPullNodeGeneratorSingleDtVar(string pullFbd)
        {
            var singleDtData = new List<string>();
            try
            {
                // The inputs are addresses starting with one % after LLOW, LOW, HIGH and HHIGH
                // with :=, each ending at a comma and whitespace; OUT is the identifier after OUT
                // => ending at ');'. Missing matches add empty strings, which keeps the order
                // LLOW, LOW, HIGH, HHIGH, OUT.
                var lLowMatch = Regex.Match(pullFbd, @"(?<=LLOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var lowMatch = Regex.Match(pullFbd, @"(?<=,\s*LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var highMatch = Regex.Match(pullFbd, @"(?<=,\s*HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var hHighMatch = Regex.Match(pullFbd, @"(?<=,\s*HHIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                   RegexOptions.IgnoreCase);
                var outMatch = Regex.Match(pullFbd, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)",RegexOptions.IgnoreCase);
                singleDtData.Add(lLowMatch.ToString());
                singleDtData.Add(lowMatch.ToString());
                singleDtData.Add(highMatch.ToString());
                singleDtData.Add(hHighMatch.ToString());
                singleDtData.Add(outMatch.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "DataPullNodeGeneratorSingleDtVar", ex);
            }
            return singleDtData;
        }

        /// <summary>
        /// Generate pull doubleData Node and Update  data
        /// </summary>
        private XmlNode PullNodeGeneratorSingleDtVar(string pullInstanceName, string pullInstanceType,
            string lLowAddress, string lowAddress, string highAddress, string hHighAddress, string outVarTag, 
            string instancePosY, string instancePosX)
        {
            try
            {
                // Same template handling as the push version: OUT receives the variable and LLOW
                // to HHIGH the address texts.
                var pullFbdBlockForSingleDataType =
                    File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\FBDSINGLE_DT_VAR_PULL.xml");
                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(string.Format("<root>{0}</root>", pullFbdBlockForSingleDataType));
                var fbdOutPutSourceNode = nodeDoc.DocumentElement;

                if (fbdOutPutSourceNode != null)
                {
                    var ffbBlockNode = fbdOutPutSourceNode.SelectSingleNode("//FFBBlock");
                    if (ffbBlockNode != null)
                    {
                        if (ffbBlockNode.Attributes != null)
                        {
                            ffbBlockNode.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            ffbBlockNode.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }
                        var objPositionNode = ffbBlockNode.SelectSingleNode("./objPosition");
                        if (objPositionNode != null && objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }
                        var nodesNeedUpdate = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (nodesNeedUpdate != null)
                        {
                            nodesNeedUpdate.Value = outVarTag;
                        }
                        var lLowParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='LLOW']/@effectiveParameter");
                        if (lLowParameter != null)
                        {
                            lLowParameter.Value = lLowAddress;
                        }
                        var lowParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (lowParameter != null)
                        {
                            lowParameter.Value = lowAddress;
                        }
                        var highParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (highParameter != null)
                        {
                            highParameter.Value = highAddress;
                        }
                        var hHighParameter = ffbBlockNode.SelectSingleNode(
                           "./descriptionFFB/inputVariable[@formalParameter='HHIGH']/@effectiveParameter");
                        if (hHighParameter != null)
                        {
                            hHighParameter.Value = hHighAddress;
                        }
                    }
                }
                return fbdOutPutSourceNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PullNodeGeneratorSingleVar", ex);
                return null;
            }

        }

        /// <summary>
        /// Return pos_y node value of textBox block with some adjustment.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodePosY"></param>
        /// <returns></returns>
        private XmlNode UpdatePositionYofTextBoxBlocks(XmlNode node, string nodePosY)
        {
            try
            {
                if (node.Name == "textBox")
                {
                    var objPositionNode = node.SelectSingleNode("./objPosition");
                    if (objPositionNode != null)
                    {
                        if (objPositionNode.Attributes != null)
                        {
                            // posY moves down by the accumulated shift; a text box at 8 with a
                            // shift of 12 goes to 20.
                            objPositionNode.Attributes.GetNamedItem("posY").Value =
                                (int.Parse(objPositionNode.Attributes.GetNamedItem("posY").Value,
                                     CultureInfo.InvariantCulture) + IncremnetInPositionY).ToString(
                                        CultureInfo.InvariantCulture);
                        }

                        if (_conversionDone == false)
                        {
                            PositionY = PositionY + 2;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdatePositionYofFbdBlocks", ex);
            }
            return node;
        }
        /// <summary>
        /// Return pos_y node value of current pull block with some adjustment.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodePosY"></param>
        /// <returns></returns>
        private XmlNode UpdatePositionYofPullBlocks(XmlNode node, string nodePosY)
        {
            try
            {
                if (node.Name == "FFBBlock" && node.Attributes != null)
                {
                    // A missing or non-numeric height throws before anything changes, so the node
                    // is returned as it was and the error is logged.
                    NodeHeight = int.Parse(node.Attributes.GetNamedItem("height").Value, CultureInfo.InvariantCulture);
                    var objPositionNode = node.SelectSingleNode("./objPosition");
                    if (objPositionNode != null)
                    {
                        if (objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posY").Value =
                                (int.Parse(objPositionNode.Attributes.GetNamedItem("posY").Value,
                                     CultureInfo.InvariantCulture) + IncremnetInPositionY).ToString(
                                        CultureInfo.InvariantCulture);
                        }
                        // Worked case with a shift of 0: a pull block of height 4 created at 10
                        // stays at 10, PositionY and the shift both grow by 6, and the spacing row
                        // the caller adds brings the shift to 7.
                        PositionY = PositionY + NodeHeight + 2;
                        IncremnetInPositionY = IncremnetInPositionY + NodeHeight + 2;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdatePositionYofPullBlocks", ex);
            }
            return node;
        }

        /// <summary>
        /// Return pos_y node value of current fbd(MF/MD) block with some adjustment.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodePosY"></param>
        /// <returns></returns>
        private XmlNode UpdatePositionYofFbdBlocks(XmlNode node, string nodePosY)
        {
            try
            {
                if (node.Name == "FFBBlock" && node.Attributes != null)
                {
                    NodeHeight = int.Parse(node.Attributes.GetNamedItem("height").Value, CultureInfo.InvariantCulture);
                    var objPositionNode = node.SelectSingleNode("./objPosition");
                    if (objPositionNode != null)
                    {
                        if (objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posY").Value =
                                (int.Parse(objPositionNode.Attributes.GetNamedItem("posY").Value,
                                     CultureInfo.InvariantCulture) + IncremnetInPositionY).ToString(
                                        CultureInfo.InvariantCulture);
                        }
                        // The shift grows by the block height only when pull or push blocks belong
                        // to this chunk. Continuing the worked case, a block of height 5 at 10
                        // moves to 17 and the shift becomes 12, so a push block created at 10 then
                        // lands at 22.
                        PositionY = PositionY + NodeHeight;
                        if (_pullNodeList.Count > 0 || _pushNodeList.Count > 0)
                        {
                            IncremnetInPositionY = IncremnetInPositionY + NodeHeight;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdatePositionYofFbdBlocks", ex);
            }
            return node;
        }

        /// <summary>
        /// Return pos_y node value of current push block with some adjustment.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodePosY"></param>
        /// <returns></returns>
        private XmlNode UpdatePositionYofPushBlocks(XmlNode node, string nodePosY)
        {
            try
            {
                if (node.Name == "FFBBlock" && node.Attributes != null)
                {
                    NodeHeight = int.Parse(node.Attributes.GetNamedItem("height").Value, CultureInfo.InvariantCulture);
                    var objPositionNode = node.SelectSingleNode("./objPosition");
                    if (objPositionNode != null)
                    {
                        if (objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posY").Value =
                                (int.Parse(objPositionNode.Attributes.GetNamedItem("posY").Value,
                                     CultureInfo.InvariantCulture) + IncremnetInPositionY).ToString(
                                        CultureInfo.InvariantCulture);
                        }
                        // Same growth as for a pull block, but no spacing row follows.
                        PositionY = PositionY + NodeHeight + 2;
                        IncremnetInPositionY = IncremnetInPositionY + NodeHeight + 2;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdatePositionYofPullBlocks", ex);
            }
            return node;
        }


        /// <summary>
        /// Get the value of tokens of a pushing ArrayData type variable.
        /// </summary>
        /// <returns>list contain push token</returns>
        private List<string> DataPushNodeGeneratorArrayVar(string pushFBD)
        {
            var arrayData = new List<string>();
            try
            {
                // IN is the identifier after IN := before a comma and whitespace. OUT is the
                // address text starting with one % after OUT => up to ');', which may include
                // brackets, colons and plus signs. Missing matches give empty strings.
                var inMatch = Regex.Match(pushFBD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var outMatch = Regex.Match(pushFBD, @"(?<=OUT\s*=>)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=\);\s*)",
                    RegexOptions.IgnoreCase);

                arrayData.Add(inMatch.ToString());
                arrayData.Add(outMatch.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "DataPushNodeGeneratorArrayVar", ex);
            }
            return arrayData;
        }

        /// <summary>
        /// Get the value of tokens of a pulling ArrayData type variable.
        /// </summary>
        /// <returns>list contain pull token</returns>
        private List<string> DataPullNodeGeneratorArrayVar(string pullFBD)
        {
            var arrayData = new List<string>();
            try
            {
                // Reverse of the push case: IN is the % address text and OUT is the identifier.
                var inMatch = Regex.Match(pullFBD, @"(?<=IN\s*:=)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var outMatch = Regex.Match(pullFBD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)",
                    RegexOptions.IgnoreCase);

                arrayData.Add(inMatch.ToString());
                arrayData.Add(outMatch.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "DataPullNodeGeneratorArrayVar", ex);
            }
            return arrayData;
        }


        /// <summary>
        /// Get the value of tokens of a pushing SingleData type variable.
        /// </summary>
        /// <returns>list contain push token</returns>
        private List<string> DataPushNodeGeneratorSingleVar(string pushFBD)
        {
            var singleData = new List<string>();
            try
            {
                var inMatch = Regex.Match(pushFBD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)",
                    RegexOptions.IgnoreCase);
                // In this statement form LOW and HIGH are matched without a leading comma, because
                // it has no LLOW or HHIGH; HIGH ends at ');'.
                var lowMatch = Regex.Match(pushFBD, @"(?<=LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var highMatch = Regex.Match(pushFBD, @"(?<=HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)",
                    RegexOptions.IgnoreCase);

                singleData.Add(inMatch.ToString());
                singleData.Add(lowMatch.ToString());
                singleData.Add(highMatch.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "DataPushNodeGeneratorSingleVar", ex);
            }
            return singleData;
        }

        /// <summary>
        /// Get the value of tokens of a pulling SingleData type variable.
        /// </summary>
        /// <returns>list contain pull token</returns>
        private List<string> DataPullNodeGeneratorSingleVar(string pullFBD)
        {
            var singleData = new List<string>();
            try
            {
                // LOW and HIGH addresses follow :=, and OUT follows =>; the list order LOW, HIGH,
                // OUT matches the parameters of PullNodeGeneratorSingleVar.
                var lowMatch = Regex.Match(pullFBD, @"(?<=LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var highMatch = Regex.Match(pullFBD, @"(?<=HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)",
                    RegexOptions.IgnoreCase);
                var outMatch = Regex.Match(pullFBD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)",
                    RegexOptions.IgnoreCase);

                singleData.Add(lowMatch.ToString());
                singleData.Add(highMatch.ToString());
                singleData.Add(outMatch.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "DataPullNodeGeneratorSingleVar", ex);
            }
            return singleData;
        }


        /// <summary>
        /// Generate push arrayData Node and Update  data
        /// </summary>
        private XmlNode PushNodeGeneratorArrayVar(string pushInstanceName, string typeName,
            string inVar, string outVar, string instancePosX, string instancePosY)
        {
            try
            {
                // Fills the array push template with instance name and type, position, the
                // variable in IN and the address text in OUT.
                var pushFbdBlockForArrayData =
                    File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\FBDARRAY_VAR_PUSH.xml");

                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(string.Format("<root>{0}</root>", pushFbdBlockForArrayData));
                var fbdOutPutSourceNode = nodeDoc.DocumentElement;

                if (fbdOutPutSourceNode != null)
                {
                    var ffbBlockNode = fbdOutPutSourceNode.SelectSingleNode("//FFBBlock");
                    if (ffbBlockNode != null)
                    {
                        if (ffbBlockNode.Attributes != null)
                        {
                            ffbBlockNode.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            ffbBlockNode.Attributes.GetNamedItem("typeName").Value = typeName;
                        }
                        var objPositionNode = ffbBlockNode.SelectSingleNode("./objPosition");
                        if (objPositionNode != null && objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }
                        var nodesNeedUpdate = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (nodesNeedUpdate != null)
                        {
                            nodesNeedUpdate.Value = inVar;
                        }
                        var outParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (outParameter != null)
                        {
                            outParameter.Value = outVar;
                        }
                    }
                }
                return fbdOutPutSourceNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PushNodeGeneratorArrayVar", ex);
                return null;
            }
        }

        /// <summary>
        /// Generate push singleData Node and Update Form data
        /// </summary>
        private XmlNode PushNodeGeneratorSingleVar(string pushInstanceName, string pushInstanceType,
            string inVarTag, string lowAddress, string highAddress, string instancePosX, string instancePosY)
        {
            try
            {
                // Fills the two-output push template: IN gets the variable, and LOW and HIGH get
                // the two address texts.
                var pushFbdBlockForSingleData =
                    File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\FBDSINGLE_VAR_PUSH.xml");

                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(string.Format("<root>{0}</root>", pushFbdBlockForSingleData));
                var fbdOutPutSourceNode = nodeDoc.DocumentElement;

                if (fbdOutPutSourceNode != null)
                {
                    var ffbBlockNode = fbdOutPutSourceNode.SelectSingleNode("//FFBBlock");
                    if (ffbBlockNode != null)
                    {
                        if (ffbBlockNode.Attributes != null)
                        {
                            ffbBlockNode.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            ffbBlockNode.Attributes.GetNamedItem("typeName").Value = pushInstanceType;
                        }
                        var objPositionNode = ffbBlockNode.SelectSingleNode("./objPosition");
                        if (objPositionNode != null && objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }
                        var nodesNeedUpdate = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (nodesNeedUpdate != null)
                        {
                            nodesNeedUpdate.Value = inVarTag;
                        }
                        var lowParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (lowParameter != null)
                        {
                            lowParameter.Value = lowAddress;
                        }
                        var highParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (highParameter != null)
                        {
                            highParameter.Value = highAddress;
                        }
                    }
                }
                return fbdOutPutSourceNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PushNodeGeneratorSingleVar", ex);
                return null;
            }
        }

        /// <summary>
        /// Generate pull arrayData Node and Update  data 
        /// </summary>
        private XmlNode PullNodeGeneratorArrayVar(string pullInstanceName, string pullInstanceType,
            string inVar, string outVar, string instancePosX, string instancePosY)
        {
            try
            {
                // Fills the array pull template: IN gets the address text and OUT the variable.
                var pullFbdBlockForArrayData =
                    File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\FBDARRAY_VAR_PULL.xml");

                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(string.Format("<root>{0}</root>", pullFbdBlockForArrayData));
                var fbdOutPutSourceNode = nodeDoc.DocumentElement;

                if (fbdOutPutSourceNode != null)
                {
                    var ffbBlockNode = fbdOutPutSourceNode.SelectSingleNode("//FFBBlock");
                    if (ffbBlockNode != null)
                    {
                        if (ffbBlockNode.Attributes != null)
                        {
                            ffbBlockNode.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            ffbBlockNode.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }
                        var objPositionNode = ffbBlockNode.SelectSingleNode("./objPosition");
                        if (objPositionNode != null && objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }
                        var nodesNeedUpdate = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (nodesNeedUpdate != null)
                        {
                            nodesNeedUpdate.Value = inVar;
                        }
                        var outParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (outParameter != null)
                        {
                            outParameter.Value = outVar;
                        }
                    }

                }
                return fbdOutPutSourceNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PullNodeGeneratorArrayVar", ex);
                return null;
            }
        }

        /// <summary>
        /// Generate pull singleData Node and Update  data
        /// </summary>
        private XmlNode PullNodeGeneratorSingleVar(string pullInstanceName, string pullInstanceType,
            string lowAddress, string highAddress, string outVarTag, string instancePosY, string instancePosX)
        {
            try
            {
                // Fills the two-output pull template: LOW and HIGH get the address texts and OUT
                // the variable.
                var pullFbdBlockForSingleData =
                    File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\FBDSINGLE_VAR_PULL.xml");
                var nodeDoc = new XmlDocument();
                nodeDoc.LoadXml(string.Format("<root>{0}</root>", pullFbdBlockForSingleData));
                var fbdOutPutSourceNode = nodeDoc.DocumentElement;

                if (fbdOutPutSourceNode != null)
                {
                    var ffbBlockNode = fbdOutPutSourceNode.SelectSingleNode("//FFBBlock");
                    if (ffbBlockNode != null)
                    {
                        if (ffbBlockNode.Attributes != null)
                        {
                            ffbBlockNode.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            ffbBlockNode.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }
                        var objPositionNode = ffbBlockNode.SelectSingleNode("./objPosition");
                        if (objPositionNode != null && objPositionNode.Attributes != null)
                        {
                            objPositionNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                            objPositionNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                        }
                        var nodesNeedUpdate = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (nodesNeedUpdate != null)
                        {
                            nodesNeedUpdate.Value = outVarTag;
                        }
                        var lowParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (lowParameter != null)
                        {
                            lowParameter.Value = lowAddress;
                        }
                        var highParameter = ffbBlockNode.SelectSingleNode(
                            "./descriptionFFB/inputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (highParameter != null)
                        {
                            highParameter.Value = highAddress;
                        }

                    }
                }
                return fbdOutPutSourceNode;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "PullNodeGeneratorSingleVar", ex);
                return null;
            }

        }

        /// <summary>
        /// Returns a copy of the block, imported into a new document, in which each parameter whose
        /// key has a non-empty replacement is rewritten; the source node is not modified. The first
        /// time a given original text is replaced, the pair is recorded in
        /// variableMappingForQuantum. Returns null on failure.
        /// </summary>
        private XmlNode UpdateValidParamsInFfbBlock(Dictionary<string, string> validVarData,
            XmlNode fbdNodeData)
        {

            try
            {
                //To start a new progTaskElement
                var newTaskDoc = new XmlDocument();
                // The wrapper element only hosts the imported copy, and its first child is the
                // block that gets returned.
                newTaskDoc.LoadXml("<FFBBlock>\r\n                       </FFBBlock>");
                var fbOutputBlock = newTaskDoc.DocumentElement;

                if (fbOutputBlock != null && fbOutputBlock.OwnerDocument != null)
                {
                    var nodeToAdd = fbOutputBlock.OwnerDocument.ImportNode(fbdNodeData, true);
                    fbOutputBlock.AppendChild(nodeToAdd);
                }

                if (fbOutputBlock != null)
                {
                    //Check which of the input variables are invalid diectDescriptors.
                    var xmlNodeList =
                        fbOutputBlock.SelectNodes(
                            ".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (xmlNodeList == null)
                        return fbOutputBlock.ChildNodes[0];

                    foreach (XmlNode childNode in xmlNodeList)
                    {
                        if (childNode != null && childNode.Attributes != null)
                        {
                            var formalParameterName = childNode.Attributes.GetNamedItem("formalParameter").Value;
                            if (childNode.ParentNode != null && childNode.ParentNode.ParentNode != null &&
                                childNode.ParentNode.ParentNode.Attributes != null)
                            {
                                var instanceName =
                                    childNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                var node = childNode;
                                // The key is rebuilt the same way the Find methods built it, so
                                // only the parameter that produced the entry matches.
                                foreach (var varData in validVarData.Where(varData =>
                                             varData.Key ==
                                             instanceName + "_" + formalParameterName + "_" + node.Name))
                                {
                                    // To Check WriteTag value is not empty, for Output invalid desc a FBD/LD without variables would be generated.
                                    if (varData.Value != string.Empty)
                                    {
                                        if (!variableMappingForQuantum.ContainsKey(childNode.Attributes
                                                .GetNamedItem("effectiveParameter").Value))
                                        {
                                            variableMappingForQuantum.Add(
                                                childNode.Attributes.GetNamedItem("effectiveParameter")
                                                        .Value,
                                                        varData.Value);
                                        }
                                        childNode.Attributes.GetNamedItem("effectiveParameter").Value =
                                            varData.Value;
                                    }
                                }
                            }
                        }
                    }
                }
                return fbOutputBlock?.ChildNodes[0];
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateValidParamsInFfbBlock", ex);
                return null;
            }
        }

        /// <summary>
        /// Unlike the alignment and topological versions, this keeps empty replacements too, and
        /// UpdateValidParamsInFfbBlock then skips them. Returns null if an exception escapes.
        /// </summary>
        private Dictionary<string, string> GetValidDataForInvalidDescriptors(
            Dictionary<string, string> invalidVarData)
        {
            var validVariableData = new Dictionary<string, string>();
            try
            {
                foreach (var varParamData in invalidVarData)
                {
                    var variableParameterString = ParseAndGenerateInvalidDescriptorInputOutput(varParamData.Value,
                        varParamData.Key.Contains("inputVariable") ? "IN" : "OUT");
                    validVariableData.Add(varParamData.Key, variableParameterString);
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "GetValidDataForInvalidDescriptors", ex);
                return null;
            }
            return validVariableData;
        }


        /// <summary>
        /// Finds the inputs and outputs of a block whose effective parameter is an invalid descriptor (%MD, %MF, %KD, %KF).
        /// </summary>
        /// <param name="fbdNodeData"></param>
        /// <returns></returns>
        private Dictionary<string, string> FindInvalidDescriptor(XmlNode fbdNodeData)
        {
            //INTERG_1983797169174809521_%MD0_IN1  or "INTERG_1983797169174809521_%MD0_IN2"
            var result = new Dictionary<string, string>();
            try
            {
                if (fbdNodeData != null)
                {
                    //Check which of the input variables are invalid diectDescriptors.
                    var xmlNodeList =
                        fbdNodeData.SelectNodes(
                            ".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (xmlNodeList == null)
                        return result;
                    foreach (XmlNode childNode in xmlNodeList)
                    {
                        if (childNode != null && childNode.Attributes != null)
                        {
                            var effectiveParameterName = string.Empty;
                            if (childNode.Attributes.GetNamedItem("effectiveParameter") != null)
                            {
                                effectiveParameterName = childNode.Attributes.GetNamedItem("effectiveParameter").Value;
                            }
                            var parameterName = childNode.Attributes.GetNamedItem("formalParameter").Value;

                            if (childNode.ParentNode != null && childNode.ParentNode.ParentNode != null &&
                                childNode.ParentNode.ParentNode.Attributes != null)
                            {
                                var instanceName =
                                    childNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                // The test is a substring test on the upper-cased value, so
                                // %md10[2] and expressions containing a descriptor match as well.
                                if (effectiveParameterName.ToUpper().Contains("%MD") ||
                                    effectiveParameterName.ToUpper().Contains("%MF") ||
                                    effectiveParameterName.ToUpper().Contains("%KD") ||
                                    effectiveParameterName.ToUpper().Contains("%KF"))
                                {
                                    result.Add(instanceName + "_" + parameterName + "_" + childNode.Name,
                                        effectiveParameterName);
                                    if (childNode.Name.Contains("outputVariable"))
                                    {
                                        WriteAddressData.Add(effectiveParameterName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "FindInvalidDescriptor", ex);
                return result;
            }
            return result;
        }

        #region FixMissingFFBs
        /// <summary>
        /// Counts each FFB block whose type has a missing-FB mapping and an FBD tag identifier. In
        /// conversion it creates the DFB section for that type, rewrites the block, and afterwards
        /// retargets link lines to renamed instances. Like the deviation pass, it clears
        /// FBDLinkParameters first and returns the reserialized document.
        /// </summary>
        private string CheckMissingDFBsForFDB(string program)
        {
            var missingDFBmappingList = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            missingDFBmappingList.FBDLinkParameters.Clear();
            var outProgram = program;
            var programDoc = new XmlDocument();
            programDoc.LoadXml(outProgram);
            var xmlNodeList = programDoc.SelectNodes("//networkFBD/FFBBlock");

            if (xmlNodeList != null)
            {
                foreach (XmlNode childNode in xmlNodeList)
                {
                    if (childNode?.Attributes != null)
                    {
                        var typeName = childNode?.Attributes["typeName"]?.Value;
                        if (typeName != null && (missingDFBmappingList.IsMissingFuncionBlock(typeName) && missingDFBmappingList.TagIdentifiersForFBD.ContainsKey(typeName)))
                        {
                            //Create a DFBData for the missing DFB
                            if (!PerformOnlyAnalysis)
                            {
                                missingDFBmappingList.CreateDFBSectionFromDFBName(typeName);
                            }
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType,
                                CurrentProjectItem.ProgramType, missingDFBmappingList.TagIdentifiersForFBD[typeName], 1);
                            if (!PerformOnlyAnalysis)
                            {
                                ReplaceFBInFBD(childNode, typeName, false);
                            }
                        }
                    }

                }
            }
            if (!PerformOnlyAnalysis)
            {
                ReplaceLinkedParametersForFBD(programDoc);
            }
            return programDoc.InnerXml;
        }

        /// <summary>
        /// For every linkSource and linkDestination whose parentObjectName was recorded as renamed,
        /// replaces that attribute with one holding the new name. Remove followed by Append moves
        /// the attribute to the end of the element's attribute list, which matters to code that
        /// reads link attributes by position.
        /// </summary>
        private void ReplaceLinkedParametersForFBD(XmlDocument fbdProg)
        {
            var additionalDeviationsList = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            var sourceLinks = fbdProg.SelectNodes("//linkSource");
            if (sourceLinks != null)
            {
                foreach (XmlNode childNode in sourceLinks)
                {
                    if (childNode?.Attributes != null)
                    {
                        var parentObjectName = childNode?.Attributes["parentObjectName"]?.Value;
                        if (additionalDeviationsList.FBDLinkParameters.ContainsKey(parentObjectName))
                        {
                            var parentAtt = fbdProg.CreateAttribute("parentObjectName");
                            parentAtt.Value = additionalDeviationsList.FBDLinkParameters[parentObjectName];

                            childNode?.Attributes.Remove(childNode.Attributes["parentObjectName"]);
                            childNode?.Attributes.Append(parentAtt);
                        }
                    }
                }
            }
            sourceLinks = fbdProg.SelectNodes("//linkDestination");
            if (sourceLinks != null)
            {
                foreach (XmlNode childNode in sourceLinks)
                {
                    if (childNode?.Attributes != null)
                    {
                        var parentObjectName = childNode?.Attributes["parentObjectName"]?.Value;
                        if (additionalDeviationsList.FBDLinkParameters.ContainsKey(parentObjectName))
                        {
                            var parentAtt = fbdProg.CreateAttribute("parentObjectName");
                            parentAtt.Value = additionalDeviationsList.FBDLinkParameters[parentObjectName];

                            childNode?.Attributes.Remove(childNode.Attributes["parentObjectName"]);
                            childNode?.Attributes.Append(parentAtt);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies each attribute adaptation of the DFB mapping to the block. A value containing
        /// ReplaceWithInstance creates an instance variable, puts its name in place of the marker,
        /// writes the attribute and records the old value against the new one for link retargeting;
        /// ReplaceWithOutInstance and other values are only reported at first. In deviation mode
        /// every adaptation then also writes its value into the attribute, with GET_4X_Q and
        /// PUT_4X_Q changed to their _P forms on Premium.
        /// </summary>
        private void ReplaceFBInFBD(XmlNode currentNode, string dfbName, bool fromAdditionalDeviation)
        {
            foreach (var replacingExpression in GetReplacingExpressionsForFBD(dfbName))
            {
                var missingXmlAttribute = replacingExpression.Key;
                var missingXmlAttributeValue = replacingExpression.Value;

                var functionBlockType = RepalceWithInstance(missingXmlAttributeValue);

                if (functionBlockType != null)
                {
                    var functionblockinstanceName = SOCUtility.VariableManager.VariableTagGenerator.VarGenForMissingFB.GetInstance()
                        .CreateInstanceVariable(dfbName, PerformOnlyAnalysis);
                    missingXmlAttributeValue = missingXmlAttributeValue.Replace(functionBlockType,
                        functionblockinstanceName);
                    var reportmessage = string.Format(ResourceLoader.GetResource("FbMappingInstantiation") as string, dfbName,
                        functionblockinstanceName);
                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType,
                        CurrentProjectItem.ProgramType,
                        CurrentProjectItem.SectionName, reportmessage);

                    if (currentNode.OwnerDocument != null)
                    {
                        var missingElement = currentNode.OwnerDocument.CreateAttribute(missingXmlAttribute);

                        missingElement.Value = missingXmlAttributeValue;

                        //RemoveAndReplaceTheAttributedElements
                        if (currentNode.Attributes != null)
                        {
                            // The attribute must exist on the block, or a NullReferenceException
                            // reaches Convert. It is removed and added again with the new value,
                            // and the old value becomes the key ReplaceLinkedParametersForFBD
                            // searches for.
                            var elementNode = currentNode.Attributes[missingXmlAttribute];
                            var oldelmntvalue = elementNode.Value;
                            currentNode.Attributes.Remove(elementNode);
                            currentNode.Attributes.Append(missingElement);
                            SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBDLinkParameters.Add(
                                oldelmntvalue, missingXmlAttributeValue);
                        }
                    }
                }
                else if (missingXmlAttributeValue == "ReplaceWithOutInstance")
                {
                    var reportmessage = string.Format((ResourceLoader.GetResource("FbMappingReplacement") as string) + " DFB",
                        dfbName + " EFB", dfbName);
                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType,
                        CurrentProjectItem.ProgramType,
                        CurrentProjectItem.SectionName, reportmessage);
                }
                else
                {
                    var reportmessage = string.Format(ResourceLoader.GetResource("FbMappingReplacement") as string, dfbName,
                        missingXmlAttributeValue);
                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType,
                        CurrentProjectItem.ProgramType,
                        CurrentProjectItem.SectionName, reportmessage);
                }
                // In deviation mode this runs for every adaptation, so an instance adaptation is
                // written a second time with the value already substituted.
                if (fromAdditionalDeviation && currentNode.OwnerDocument != null)
                {
                    var missingElement = currentNode.OwnerDocument.CreateAttribute(missingXmlAttribute);
                    if (missingXmlAttributeValue.Equals("GET_4X_Q") && CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(),"premium"))
                        missingXmlAttributeValue = "GET_4X_P";
                    if (missingXmlAttributeValue.Equals("PUT_4X_Q") && CommonStringUtility.IsEqual(_unityModel.GetProjectFamily(),"premium"))
                        missingXmlAttributeValue = "PUT_4X_P";

                    missingElement.Value = missingXmlAttributeValue;

                    //RemoveAndReplaceTheAttributedElements
                    if (currentNode.Attributes != null)
                    {
                        var elementNode = currentNode.Attributes[missingXmlAttribute];
                        var oldelmntvalue = elementNode.Value;
                        currentNode.Attributes.Remove(elementNode);
                        currentNode.Attributes.Append(missingElement);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Returns the marker text when the value contains it, so the caller can replace it;
        /// otherwise returns null.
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
        /// Reads name and value pairs, in document order, from the FBD adaptation attributes of the
        /// DFB with this name in the mapping document; a missing name or value attribute gives a
        /// null entry.
        /// </summary>
        private List<KeyValuePair<string, string>> GetReplacingExpressionsForFBD(string dfbName)
        {
            var result = new List<KeyValuePair<string, string>>();
            //Get all attribute mapping for the LDMissingFB nodes of the DFB from the XML document
            var attributeNodeList = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBMappingDoc.SelectNodes(
                "//DFB[@name = '" + dfbName + "']/Programs/FBD/Adaptations/Attribute");
            if (attributeNodeList != null)
                foreach (XmlNode childNode in attributeNodeList)
                {
                    if (childNode?.Attributes != null)
                    {
                        result.Add(new KeyValuePair<string, string>(
                            childNode?.Attributes["name"]?.Value,
                            childNode?.Attributes["value"]?.Value));
                    }
                }
            return result;
        }
        #endregion
        
        /// <summary>
        /// Sends each non-empty count dictionary to the detailed report for this section.
        /// </summary>
        private void UpdateReportDataForSystemBits(string programTask, string programName)
        {
            try
            {
                var analyzeHelper = new AnalyzeHelper();
                if (SystemBitListinFBD.Count > 0)
                {
                    analyzeHelper.UpdateDetailedReportForSystemBits(programTask, programName,
                        ProgramSectionType.FunctionBlockDiagram, SystemBitListinFBD);
                }
                if (SystemWordListinFBD.Count > 0)
                {
                    analyzeHelper.UpdateDetailedReportForSystemBits(programTask, programName,
                        ProgramSectionType.FunctionBlockDiagram, SystemWordListinFBD);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("FBDConverter", "UpdateReportDataForSystemBits", ex);
            }
        }
    }
}
