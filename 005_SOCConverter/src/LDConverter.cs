/*
 * Converts or analyses one ladder (LD) section of a project as XML text: Quantum and M580
 * projects, and, on conversion, M340 applications given as input, go to a separate converter, and
 * every other section runs a chain of rewrite passes over its output code. Each pass parses the
 * current text, splits it into chunks of typeLine rows through the shared LdPreparation helper,
 * rewrites cloned nodes and rebuilds the text, and an empty result keeps the text as it was. The
 * phase flags ConversionPhase and AdaptHlinkVlinkPhase, and the chunk list LdProgramChunckDetails,
 * are shared with the helper objects built in the constructor. Convert clears that list around
 * each pass so chunks from one pass never leak into the next.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using SOCInterfaces;
using SOCResources;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Statistics;
using SOCConverterInterfaces;
using UnityDataModelInterfaces;
using SOCConverter.Constants;
using SOCConverter.LDConversion;





namespace SOCConverter
{
    [ExcludeFromCodeCoverage]
    public partial class LDConverter : GraphicConverter
    {

        #region Member variables

        #region CB_Analysis_Version1

        /// <summary>
        /// Tokens from the expression being converted, filled during
        /// ParseAndGenerateForDirectTopologicalAddr and read in order by
        /// ConvertExpressionForDirectTopologicalAddr, which clears this list after each expression
        /// so every expression starts from an empty list.
        /// </summary>
        private readonly List<String> _validTokens = new List<String>();

        public string PushPullStatement = string.Empty;

        // Logic to generate the expression for push needed
        private List<string> _listNeedPush = new List<string>();
        #endregion

        #region Quantum Conversion

        private Dictionary<string, string> variableMappingForQuantum;


        #endregion

        /// <summary>
        /// Maps each token in _validTokens to its candidate replacements; only the first entry of
        /// each list is ever substituted, and the map is cleared together with _validTokens once an
        /// expression is done.
        /// </summary>
        private readonly Dictionary<string, List<string>> _expressionMapping;

        /// <summary>
        /// Separators used to split an expression into tokens; '.' and '%' are not among them, so
        /// an address such as %IW1.2 stays whole as one token.
        /// </summary>
        private readonly string[] _terminatingTokens =
        {
            " ", ":=", ";", "*", "+", "-", "(", ")", "<", ">", "**", "/", "<=", ">=", "<>", "\r", "\n", ",", "=" ,"&"
        };

        private readonly List<XmlNode> _pushNodeList = new List<XmlNode>();

        private readonly List<XmlNode> _pullNodeList = new List<XmlNode>();

        private readonly List<XmlNode> _inputNodeList = new List<XmlNode>();

        public List<XmlNode> SortTextBoxNodeList = new List<XmlNode>();

        private List<XmlNode> _textBoxList = new List<XmlNode>();

        private List<XmlNode> _linkFbNodeList = new List<XmlNode>();

        private List<XmlNode> _updatedLinkFbNodeList = new List<XmlNode>();

        private int _spacingRows = 1;

        private Dictionary<string, string> _allFfbBlockInitialPosYValue = new Dictionary<string, string>();

        private Dictionary<string, string> _allFfbBlockInitialPosYValueForTextBox = new Dictionary<string, string>();

        private readonly Dictionary<string, XmlNode> _convErrorNodeListWithInstance = new Dictionary<string, XmlNode>();

        private readonly List<XmlNode> _convErrorNodeListWithInstanceSystemBits = new List<XmlNode>();

        private readonly List<XmlNode> _updatedconvErrorNodeList = new List<XmlNode>();

        private Dictionary<string, string> _allFfbBlockInitialPosYValueForConvError = new Dictionary<string, string>();

        private Dictionary<string, string> _allFfbBlockFinalPosYValue = new Dictionary<string, string>();

        private Dictionary<string, int> _allFfbBlockPosYDifferenceValue = new Dictionary<string, int>();

        private Dictionary<string, List<XmlNode>> _textBoxListBeforeCurrentInstance = new Dictionary<string, List<XmlNode>>();

        private List<XmlNode> _updatedTextBoxList = new List<XmlNode>();

        #endregion Member variables

        #region Properties

        #region Public

        /// <summary>
        /// Reset to 0 just before the alignment pass in Convert starts.
        /// </summary>
        public int IncremnetInPositionY { get; set; }

        public int CurrentPosY { get; set; }

        public int PositionX { get; set; }

        public int EmptylinesRowsCount { get; set; }

        public int NodeYPosition { get; set; }

        public int NodeXPosition { get; set; }

        private XmlNode LdSourceNode { get; set; }

        /// <summary>
        /// Refreshed from the unity model in Convert and in
        /// CheckIsAdaptationRequiredForAlignmentConstraint; a pass runs only if one of these
        /// variables appears by name in the section text.
        /// </summary>
        public IList<IVariable> UnityVariablesNeedAlignmentCorectionList { get; private set; }

        private readonly List<String> _addressOverlappingStringsList = new List<String>();

        /// <summary>
        /// One GraphicChunckInfo is added for each chunk that
        /// ProcessBlocksWhichNeedDirectTopoAddrHandling handles, so the list grows during a pass
        /// and Convert clears it before and after each pass.
        /// </summary>
        public List<GraphicChunckInfo> LdProgramChunckDetails { get; private set; }

        

        public  Dictionary<string, int> SytemWordListInLd;

        public Dictionary<string, int> SytemBitListInLd;

        public LdHorizontalAlignment LdHorizontalAlignment { get; private set; }

        public LdVerticalAlignment LdVerticalAlignment { get; private set; }

        /// <summary>
        /// True only while one of the AdaptProgramforPossibleHlinkVlivk... methods is running its
        /// resolver.
        /// </summary>
        public bool AdaptHlinkVlinkPhase { get; private set; }

        /// <summary>
        /// Set around each resolve pass in Convert; while true,
        /// ResolveDirectTopoAddressingInAllBlocks also sorts and updates text box and FB node
        /// lists.
        /// </summary>
        public bool ConversionPhase { get; private set; }

        private bool _isFfb = false;

        private XmlNode _pushNode;

        private XmlNode _pullNode;

        private LDConverterForQuantum lDConverterForQuantum;

        /// <summary>
        /// Helper that splits the program into typeLine chunks, adds converted nodes to rows and
        /// rebuilds the program; it gets this converter in its constructor, so it works on the same
        /// state.
        /// </summary>
        private readonly LdPreparation _ldPreparation;
        private readonly VariableTagModifier _tagModifier;

        #endregion Public

       


        #endregion Properties

        private const int MaxTagCharAllowed = 32;

        private const int MaxVariableNameCharAllowed = 27;

        private string _tempHeight = string.Empty;

        private bool _convError = false;

        private bool _convErrorNotSupportedSystemBit = false;
        private bool forcePushGeneration;

        #region Constructors

        /// <summary>
        /// The alignment helpers and the preparation helper all receive this instance, so they see
        /// the phase flags and the chunk list set here. Both phase flags start false, and
        /// forcePushGeneration starts false.
        /// </summary>
        public LDConverter()
        {
            PerformOnlyAnalysis = false;
            _expressionMapping = new Dictionary<string, List<string>>();
            variableMappingForQuantum = new Dictionary<string, string>();
            LdProgramChunckDetails = new List<GraphicChunckInfo>();
            lDConverterForQuantum = new LDConverterForQuantum();
            LdHorizontalAlignment = new LdHorizontalAlignment(this);
            LdVerticalAlignment = new LdVerticalAlignment(this);
            _ldPreparation = new LdPreparation(this);
            AdaptHlinkVlinkPhase = false;
            ConversionPhase = false;
            _tagModifier = new VariableTagModifier();
            SytemWordListInLd = new Dictionary<string, int>();
            SytemBitListInLd = new Dictionary<string, int>();
            forcePushGeneration = false;
        }

        #endregion constructor

        #region Destructor

        ~LDConverter()
        {
        }

        #endregion Destructor


        #region Analyze_Method

        /// <summary>
        /// Picks the analysis route by project family and always returns 0. Quantum and M580
        /// analysis goes to the Quantum converter. Every other family runs the full Convert with
        /// PerformOnlyAnalysis set, so the passes only count and report and do not rewrite the
        /// output.
        /// </summary>
        public override int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            // The family test goes through StringUtility.IsEqual; a null model skips it and takes
            // the else branch.
            if (unitymodel != null && (StringUtility.IsEqual(unitymodel.GetProjectFamily(), "quantum") || StringUtility.IsEqual(unitymodel.GetProjectFamily(), "M580")))
            {
                lDConverterForQuantum.Analyze(unityProProjectItem, unitymodel, dependencyData);
            }
            else
            {
                // Convert reads this flag at each pass to decide between reporting only and
                // writing the rewritten text into OutputCodeSection.
                PerformOnlyAnalysis = true;
                Convert(unityProProjectItem, unitymodel, dependencyData);
            }
            return 0;
        }

        #endregion

        #region Methods

        #region Public Methods

        #region Convert_Method

        /// <summary>
        /// Runs the LD passes in a fixed order. Preparation and adaptation come first, then invalid
        /// descriptor and alignment resolution for sections that are not DFB sections, then missing
        /// DFB, additional deviation and system bit handling, and last the direct topological
        /// address pass. Each later pass reads the OutputCodeSection left by the one before.
        /// Returns 0; any exception is logged and rethrown to the caller.
        /// </summary>
        public override int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            try
            {
                // Topological address handler and DFB data instances are taken from the dependency
                // data for use by the passes that follow.
                if (dependencyData != null)
                {
                    TopologicalAddrHandler = dependencyData?.TopologicalAddrHandler;
                    DfbDataInstances = dependencyData?.DfbdataInstances;
                }


                // Quantum, M580 or an M340 input application goes wholly to the Quantum converter,
                // and none of the passes below run.
                if (unityModel != null && (StringUtility.IsEqual(unityModel?.GetProjectFamily(), "quantum") || StringUtility.IsEqual(unityModel?.GetProjectFamily(), "M580") || unityModel.IsM340ApplicationAsInput))
                {
                    lDConverterForQuantum.Convert(unityProProjectItem, unityModel, dependencyData);
                }
                else
                {
                    // Clears any chunks left over from an earlier section before this one is
                    // processed.
                    ResetLdProgramList();
                    CurrentProjectItem = unityProProjectItem;
                    _unityModel = unityModel;
                    var unityGraphicProgram = unityProProjectItem as IGraphicalProgram;

                    // To avoid NULL source data.
                    unityProProjectItem.OutputCodeSection = unityProProjectItem.InputCodeSection;

                    // For an M580 input application the section is returned as it is; the copy
                    // made just above means its output equals its input.
                    if (unityModel != null && unityModel.IsM580ApplicationAsInput)
                    {
                        return 0;
                    }

                    var sourceProgram = unityProProjectItem.InputCodeSection;

                    // The detailed report is cleared only for a real conversion, so an analysis
                    // run leaves earlier report entries in place.
                    if (!PerformOnlyAnalysis)
                    {
                        DetailedReportGenerator.ClearDetailedConversionReport();
                    }

                    #region Ld_to_Ld_Conversion

                    // Every pass below needs the graphical program; for any other item type only
                    // the copied input remains as output.
                    if (unityGraphicProgram != null)
                    {
                        LdSourceNode = unityGraphicProgram.LdSourceNode;
                        unityGraphicProgram.ResetColoumnSize();

                        ResetLdProgramList();

                        // Preparation, and both adaptations below, run only on a real conversion
                        // and not in flip-flop mode; each is also gated by its own check of the
                        // mode and the fix settings.
                        if (!PerformOnlyAnalysis && !FlipFlopMode && CheckIsPreparationRequired(unityProProjectItem.InputCodeSection))
                        {
                            sourceProgram = _ldPreparation.PrepareProgramForConversion(unityGraphicProgram, unityProProjectItem.InputCodeSection);
                            ResetLdProgramList();

                        }

                        // resolvedProgram carries the text from one adaptation step to the next,
                        // starting from the prepared or the original input.
                        string resolvedProgram = sourceProgram;
                        if (!PerformOnlyAnalysis && !FlipFlopMode && CheckIsAdaptationRequiredForInvalidDesc(sourceProgram))
                        {
                            resolvedProgram = AdaptProgramforPossibleHlinkVlivkWrtInvalidDesc(unityGraphicProgram, sourceProgram);
                        }

                        // The alignment check looks at the text as the invalid descriptor
                        // adaptation left it, not at the original input.
                        if (!PerformOnlyAnalysis && !FlipFlopMode && CheckIsAdaptationRequiredForAlignmentConstraint(resolvedProgram))
                        {
                            resolvedProgram = AdaptProgramforPossibleHlinkVlivkWrtAlignConstraint(unityGraphicProgram, resolvedProgram);


                        }

                        // Statistics gathered while adapting are cleared so that the passes below
                        // report only their own findings.
                        CleanUpReportStatistics();
                        unityProProjectItem.OutputCodeSection = resolvedProgram;
                        // Invalid descriptor and alignment resolution are skipped for DFB
                        // sections.
                        if (unityProProjectItem.SectionType != DfbSection)
                        {
                            //Convert Invalid Direct Descriptor

                            if (InvalidDescriptorTreatmentRequired(resolvedProgram))
                            {
                                // Analysis always runs the resolver so that it can report;
                                // conversion runs it only when FixInvalidDirectDesc is set.
                                if (PerformOnlyAnalysis || FixInvalidDirectDesc)
                                {
                                    // During analysis ConversionPhase stays false, so the resolver
                                    // does not sort or update text box and FB node lists.
                                    SetConversionPhase(!PerformOnlyAnalysis);

                                    //Resolve all the invalid descriptors in the program
                                    string invalidProgram = ResolveInvalidDescriptorsInAllBlocks(unityGraphicProgram, resolvedProgram);

                                    // The resolver filled the chunk list, which is cleared so that
                                    // the alignment pass starts empty.
                                    ResetLdProgramList();

                                    SetConversionPhase(false);
                                    // An empty result means the resolver produced nothing, and the
                                    // output stays as it was.
                                    if (!PerformOnlyAnalysis && invalidProgram != string.Empty)
                                    {
                                        unityProProjectItem.OutputCodeSection = invalidProgram;
                                    }
                                    // Address overlap messages gathered during the pass go into
                                    // the report once each, and the list is emptied so they are
                                    // not added again for the next section.
                                    if (_addressOverlappingStringsList.Count > 0)
                                    {
                                        foreach (var mesg in _addressOverlappingStringsList)
                                        {
                                            DetailedReportGenerator.AddMessageToConversionReportForSpecialCase(mesg);
                                        }
                                        _addressOverlappingStringsList.Clear();
                                    }
                                    UpdateAnalysisDataForInvalidDescriptors(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                                    CleanUpReportStatistics();
                                }
                            }


                            // With a null model the list keeps whatever an earlier check stored in
                            // it.
                            if (unityModel != null)
                                UnityVariablesNeedAlignmentCorectionList = unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;

                            // The test is a case-insensitive substring search, so a variable named
                            // A1 also counts as present in text holding A10.
                            if (UnityVariablesNeedAlignmentCorectionList.Count > 0 && UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && unityProProjectItem.OutputCodeSection.IndexOf(variable.Name, StringComparison.OrdinalIgnoreCase) >= 0))
                            {
                                if (PerformOnlyAnalysis || FixAlignmentConstraint)
                                {
                                    // Unlike the invalid descriptor pass, this pass sets
                                    // ConversionPhase to true even during analysis.
                                    IncremnetInPositionY = 0;
                                    SetConversionPhase(true);
                                    //Resolve all the alignment mismatches in the program
                                    var updatedProgram = ResolveAlignmentConstraintInAllBlocks(unityGraphicProgram, unityProProjectItem.OutputCodeSection);
                                    ResetLdProgramList();

                                    SetConversionPhase(false);
                                    if (!PerformOnlyAnalysis && updatedProgram != string.Empty)
                                    {
                                        unityProProjectItem.OutputCodeSection = updatedProgram;
                                    }

                                    UpdateAnalysisDataForAlignmentConstraint(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                                    CleanUpReportStatistics();
                                }
                            }

                        }


                        // In StraightMode the missing block check always runs. In DetailedMode it runs
                        // only when FixMissingffbs is set, and it runs during analysis too.
                        if (ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode || (ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode && FixMissingffbs))
                        {
                            unityProProjectItem.OutputCodeSection = CheckMissingDFBsForLD(unityProProjectItem.OutputCodeSection);
                        }
                        // Same rule as the missing block check above, but in DetailedMode it
                        // depends on the FixAdditionalDeviation setting of the converter settings
                        // manager.
                        if (ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode || (ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAdditionalDeviation))
                        {
                            unityProProjectItem.OutputCodeSection = CheckAdditionalDeviationForLD(unityProProjectItem.OutputCodeSection);
                        }
                        // System bit handling runs for every section type and in both analysis and
                        // conversion; the statistics are updated right after it.
                        unityProProjectItem.OutputCodeSection = HandleSystemBitsInLD(unityGraphicProgram, unityProProjectItem.OutputCodeSection);
                        UpdateAnalysisDataForSystemBits(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                        //Resolve DirectTopoAddress convert program

                        if (unityProProjectItem.SectionType != DfbSection)
                        {
                            // The direct topological address pass only rewrites text, so it is
                            // skipped during analysis and for DFB sections.
                            if (!PerformOnlyAnalysis)
                            {
                                // Temporary data and the chunk list are cleared first, so the pass
                                // does not see state left by the earlier passes.
                                CleanUpAllTemporaryData();
                                SetConversionPhase(true);
                                ResetLdProgramList();
                                var directTopologicalAddrsResolvedProgram = ResolveDirectTopoAddressingInAllBlocks(unityGraphicProgram, unityProProjectItem.OutputCodeSection);
                                ResetLdProgramList();
                                SetConversionPhase(false);
                                // An empty result, for example from a project family other than
                                // premium, keeps the current output.
                                if (directTopologicalAddrsResolvedProgram != string.Empty)
                                {
                                    unityProProjectItem.OutputCodeSection = directTopologicalAddrsResolvedProgram;
                                }

                            }
                        }
                        // The log line shows whether the section was analysed or converted.
                        var message = "LD Conversion Succeeded for ";
                        if (PerformOnlyAnalysis)
                            message = "LD Analysis Succeeded for ";
                        LogManager.WriteMessage(message + unityProProjectItem.SectionName);
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // The error is logged under this class and method name, then rethrown with its
                // stack trace kept.
                LogManager.WriteErrorLog("LDConverter", "Convert", e);
                throw;
            }
            return 0;
        }

        /// <summary>
        /// Clears the list of chunks built during a pass; Convert calls this before and after each
        /// pass.
        /// </summary>
        private void ResetLdProgramList()
        {
            LdProgramChunckDetails.Clear();
        }

        #endregion Convert_Method

        #region Customization_Methods

        /// <summary>
        /// Rewrites direct topological addresses across all chunks and returns the rebuilt program
        /// text. It returns an empty string during analysis, when the project family is not
        /// premium, when the rebuilt node has no parent, or when parsing fails; Convert reads an
        /// empty result as "keep the current text".
        /// </summary>
        private string ResolveDirectTopoAddressingInAllBlocks(IGraphicalProgram graphicProgram, string inputData)
        {
            string processedData=string.Empty;

            try
            {
                var document = new XmlDocument();
                // Section text is a run of sibling elements, so it is wrapped in one root element
                // to form a well-formed document.
                document.LoadXml("<root>" + inputData + "</root>");

                var root = document.DocumentElement;

                if (root != null)
                {
                    // The preparation helper splits the root into chunks of typeLine rows, and
                    // each chunk is then handled on its own.
                    var ldProgramAsValidTypeLineChuncks = _ldPreparation.CreateLdProgramValidTypeLineChunks(graphicProgram,root);
                    // Text boxes are sorted by vertical position only in the conversion phase,
                    // before the chunks are processed.
                    if (ConversionPhase)
                    {
                        SortTextBoxListByPositionY();
                    }

                    var doc = new XmlDocument();
                    doc.LoadXml("<networkLD>\r\n                       </networkLD>");
                    foreach (var ldProgramAsValidTypeLineChunk in ldProgramAsValidTypeLineChuncks)
                    {
                        ProcessBlocksWhichNeedDirectTopoAddrHandling(ldProgramAsValidTypeLineChunk);
                    }

                    // During analysis nothing is rebuilt and the empty string is returned.
                    if (!PerformOnlyAnalysis)
                    {
                        var resolvedInvalidData = _ldPreparation.BuildLdProgramFromChuncks();
                        if (ConversionPhase)
                        {
                            UpdateTextBoxNodes(resolvedInvalidData);
                            UpdateFBNodeListNodes(resolvedInvalidData);
                        }
                        // The rebuilt node's parent holds all the rows, so its InnerXml is the new
                        // section text without the wrapper.
                        if (resolvedInvalidData != null && resolvedInvalidData.ParentNode != null)
                        {
                            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            {
                                processedData = resolvedInvalidData.ParentNode.InnerXml;
                            }
                        }
                    }
                    return processedData;
                }

            }
            catch (Exception e)
            {

                LogManager.WriteErrorLog("LDConverter", "ResolveDirectTopoAddressingInAllBlocks", e);
            }

            // Reached after a logged exception or a null root; processedData is still empty unless
            // it was set before the failure.
            return processedData;
        }

        /// <summary>
        /// Registers a new GraphicChunckInfo in LdProgramChunckDetails, then rebuilds each typeLine
        /// of the chunk in a new typeLine element and stores it as a row of that info. Rows are
        /// numbered from 1 in document order, and children that are not typeLine elements are
        /// skipped. Temporary data is cleared after each chunk, and an exception is logged without
        /// stopping the chunks that follow.
        /// </summary>
        private void ProcessBlocksWhichNeedDirectTopoAddrHandling(XmlNode ldProgramAsValidTypeLineChunk)
        {
            var doc = new XmlDocument();
            doc.LoadXml("<networkLD></networkLD>");
            var convertedLdProgramAsValidTypeLineChunck = doc.DocumentElement;

            try
            {
                // The info is added to the shared list before its rows are filled, so a failure
                // part way through leaves a partly filled chunk in the list.
                var graphicChunckInfo = new GraphicChunckInfo();

                LdProgramChunckDetails.Add(graphicChunckInfo);

                //Check does chunk has ffb
                var hasFfbBlock = _ldPreparation.CheckDoesChunkHasFfbBlock(ldProgramAsValidTypeLineChunk);

                var rowNumber = 0;

                foreach (XmlNode typeLineOfValidTypeLineChunk in ldProgramAsValidTypeLineChunk.ChildNodes)
                {
                    if (typeLineOfValidTypeLineChunk.Name.Equals("typeLine"))
                    {
                        var typeLineDoc = new XmlDocument();
                        typeLineDoc.LoadXml("<typeLine></typeLine>");
                        var convertedTypelineChunck = typeLineDoc.DocumentElement;

                        var nCoilInstanceCount = 0;
                        // rowNumber starts at 0 and is raised before use, so the first typeLine is
                        // row 1.
                        rowNumber += 1;
                        var nCurrentColPosition = 0;
                        foreach (XmlNode child in typeLineOfValidTypeLineChunk.ChildNodes)
                        {
                            ProcessTypelineChildNodesForDirectTopoAddrHandling(child, convertedTypelineChunck, rowNumber,
                                hasFfbBlock, ref nCoilInstanceCount, ref nCurrentColPosition);
                        }
                        // Each converted row is stored once its children have all been handled.
                        graphicChunckInfo.SetRowData(convertedTypelineChunck);
                    }
                }
                if (ConversionPhase && convertedLdProgramAsValidTypeLineChunck != null)
                    convertedLdProgramAsValidTypeLineChunck.InnerXml = "";
                CleanUpAllTemporaryData();
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "ProcessBlocksWhichNeedDirectTopoAddrHandling", e);
            }
        }

        /// <summary>
        /// Handles one row child: it deep-clones the child, rewrites direct addresses in the clone
        /// according to the element name, and appends the clone to the converted row. Element kinds
        /// with no handler are appended unchanged, so every child of the row is kept.
        /// </summary>
        private void ProcessTypelineChildNodesForDirectTopoAddrHandling(XmlNode child, XmlNode convertedTypelineChunck, int rowNumber, bool ffbPresent, ref int nCurrentColPosition, ref int shortCircuitPadding)
        {
            if (child != null)
            {
                
                // Handlers change only the clone, which leaves the source document untouched.
                var clonedChild = child.CloneNode(true);

                var doc = new XmlDocument();
                doc.LoadXml("<root></root>");
                var root = doc.DocumentElement;

                if (child.Name.Equals("FFBBlock"))
                {
                    HandleDirectTopologicalAddressInFfbBlock(clonedChild);
                }
                else if (child.Name.Equals("operateBlock"))
                {
                    HandleDirectTopologicalAddrInOperateBlock(clonedChild);
                }
                else if (child.Name.Equals("compareBlock"))
                {
                    HandleDirectTopologicalAddressInCompareBlock(clonedChild);
                }
                else if (child.Name.Equals("contact"))
                {
                    HandleDirectTopoAddrInCoilContact(clonedChild, ConverterConstants.controlType.Contact);
                }
                else if (child.Name.Equals("coil"))
                {
                    HandleDirectTopoAddrInCoilContact(clonedChild, ConverterConstants.controlType.Coil);
                }
                else if (child.Name.Equals("shortCircuit"))
                {
                    // For a shortCircuit only the first direct child element of each kind is
                    // handled, in the order operate, compare, coil, contact.
                    var hasOperateBlockNode = clonedChild.SelectSingleNode("./operateBlock");
                    if (hasOperateBlockNode != null)
                    {
                        HandleDirectTopologicalAddrInOperateBlock(hasOperateBlockNode);
                    }
                    var hasCompareBlockNode = clonedChild.SelectSingleNode("./compareBlock");
                    if (hasCompareBlockNode != null)
                    {
                        HandleDirectTopologicalAddressInCompareBlock(hasCompareBlockNode);
                    }

                    var hasCoilNode = clonedChild.SelectSingleNode("./coil");
                    if (hasCoilNode != null)
                    {
                        HandleDirectTopoAddrInCoilContact(hasCoilNode, ConverterConstants.controlType.Coil);
                    }

                    var hasContactNode = clonedChild.SelectSingleNode("./contact");
                    if (hasContactNode != null)
                    {
                        HandleDirectTopoAddrInCoilContact(hasContactNode, ConverterConstants.controlType.Contact);
                    }
                }
                // The clone goes into the converted row after all rewrites are done.
                _ldPreparation.AddConvertedNodeToChunck(convertedTypelineChunck, clonedChild, false);
            }
        }

        /// <summary>
        /// Finds a variable in the coil or contact that needs rewriting, converts it and writes it
        /// back into the variable name attribute of the node. An empty result from
        /// GetInvalidVariable leaves the node as it is.
        /// </summary>
        private void HandleDirectTopoAddrInCoilContact(XmlNode inputNode, ConverterConstants.controlType control)
        {
            try
            {
                var callDirectAddrHandlerForCoilVariable = string.Empty;

                //Get non-complaint variable
                callDirectAddrHandlerForCoilVariable = GetInvalidVariable(inputNode, control);

                if (callDirectAddrHandlerForCoilVariable != string.Empty)
                {
                    var convertedExpression = ConvertExpressionForDirectTopologicalAddr(callDirectAddrHandlerForCoilVariable);
                    UpdateValidVariableInCoilContact(convertedExpression, inputNode, control);
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "HandleDirectTopologicalAddressInCoilContact", e);
            }
        }

        /// <summary>
        /// Converts each flagged compare statement in turn, keeping the original order, and passes
        /// the results to UpdateValidStatementsInCompareBlock so they line up with the statements
        /// they replace.
        /// </summary>
        private void HandleDirectTopologicalAddressInCompareBlock(XmlNode inputNode)
        {
            try
            {
                var callDirectAddrHandlerForCompareBlocks = GetInvalidStatementsFromCompareBlock(inputNode);
                if (callDirectAddrHandlerForCompareBlocks.Count > 0)
                {
                    var validStatementsList = new List<string>();

                    foreach (var invalidStatement in callDirectAddrHandlerForCompareBlocks)
                    {

                        var processedStatement = ConvertExpressionForDirectTopologicalAddr(invalidStatement);
                        validStatementsList.Add(processedStatement);
                    }

                    UpdateValidStatementsInCompareBlock(validStatementsList, inputNode);
                    callDirectAddrHandlerForCompareBlocks.Clear();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "HandleDirectTopologicalAddrInCompareBlock", e);
            }
        }

        /// <summary>
        /// Works the same way as the compare block handler, but for operate block statements: each
        /// flagged statement is converted in order and the list is written back through
        /// UpdateValidStatementsInOperateBlock.
        /// </summary>
        private void HandleDirectTopologicalAddrInOperateBlock(XmlNode inputNode)
        {
            try
            {
                var callDirectAddrHandlerForOperateBlocks = GetInvalidStatementsFromOperateBlock(inputNode);
                if (callDirectAddrHandlerForOperateBlocks.Count > 0)
                {
                    var validStatementsList = new List<string>();

                    foreach (var invalidStatement in callDirectAddrHandlerForOperateBlocks)
                    {

                        var processedStatement = ConvertExpressionForDirectTopologicalAddr(invalidStatement);
                        validStatementsList.Add(processedStatement);
                    }

                    UpdateValidStatementsInOperateBlock(validStatementsList, inputNode);
                    callDirectAddrHandlerForOperateBlocks.Clear();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "HandleDirectTopologicalAddrInOperateBlock", e);
            }
        }

        private string ConvertExpressionForDirectTopologicalAddr(string expression)
        {
            try
            {
                // The test upper-cases the text, so lower-case addresses such as %iw also start a
                // rewrite.
                if (expression.ToUpper().Contains("%IW") || expression.ToUpper().Contains("%QW") || expression.ToUpper().Contains("%I") || expression.ToUpper().Contains("%Q"))
                {
                    ParseAndGenerateForDirectTopologicalAddr(expression);
                    foreach (var validToken in _validTokens)
                    {
                        // Each token is looked up in the map, and only the first of its candidate
                        // replacements is used.
                        var processedExp = _expressionMapping[validToken];
                        if (expression != null)
                        {
                            // The whole-token pattern keeps a short token from matching inside a
                            // longer one.
                            var tokenPattern = WholeTokenPattern(validToken);
                            var tokenMatch = Regex.Match(expression, tokenPattern);
                            // Example: in X:=T the token T first occurs at index 3, just after
                            // '=', which is not whitespace, so every T becomes " R" and the result
                            // is X:= R. In T+1 the index is 0 and T becomes R with no space.
                            var index = tokenMatch.Success ? tokenMatch.Index : -1;
                            if (index>0)
                            {
                                // The token's first occurrence decides the spacing, but every
                                // whole-token occurrence is rewritten. A space goes before the replacement
                                // unless that first occurrence starts the expression or follows
                                // whitespace. A token not found at all leaves the expression as it
                                // is.
                                expression = char.IsWhiteSpace(expression[index-1]) ? Regex.Replace(expression, tokenPattern, m => processedExp[0]) : Regex.Replace(expression, tokenPattern, m => " " + processedExp[0]);
                            }
                            else if (index == 0)
                            {
                                expression = Regex.Replace(expression, tokenPattern, m => processedExp[0]);
                            }

                        }
                    }
                    // Both collections are cleared so the next expression does not reuse tokens or
                    // replacements from this one.
                    _validTokens.Clear();
                    _expressionMapping.Clear();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "ConvertExpressionForDirectTopologicalAddr", e);
            }

            // Collapse runs of line breaks into a single newline.
            expression = Regex.Replace(expression, "[\\r\\n]{2,}", Environment.NewLine);
            return expression;
        }

        /// <summary>
        /// Writes the converted text into contactVariableName for a contact and into
        /// coilVariableName for anything else. If the node lacks that attribute, the lookup yields
        /// null, the resulting exception is logged, and the node is left unchanged.
        /// </summary>
        private void UpdateValidVariableInCoilContact(string validStatement, XmlNode inputNode, ConverterConstants.controlType controlType)
        {
            try
            {
                var varName = "coilVariableName";
                if (Equals(ConverterConstants.controlType.Contact, controlType))
                {
                    varName = "contactVariableName";
                }
                if (inputNode != null && inputNode.Attributes != null) inputNode.Attributes.GetNamedItem(varName).Value = validStatement;
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateValidVariableInCoilContact", e);
            }
        }

        /// <summary>
        /// Splits the expression on _terminatingTokens, drops empty pieces and pure digit pieces,
        /// and passes each remaining token to GenerateAndUpdateVariableParamsForDirectTopoAddr in
        /// order of appearance. For example, A+10 yields only A, since 10 is all digits.
        /// </summary>
        private void ParseAndGenerateForDirectTopologicalAddr(string expression)
        {
            try
            {
                var tokens = new List<string>();
                tokens.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.RemoveEmptyEntries));
                foreach (var token in tokens)
                {
                    // Whitespace-only pieces can remain after splitting on a space, for example
                    // tabs, and are skipped.
                    if (!token.All(Char.IsDigit) && token.Trim() != string.Empty)
                    {
                        GenerateAndUpdateVariableParamsForDirectTopoAddr( token);
                    }
                }                

            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateForDirectTopologicalAddr", e);
            }

        }

        /// <summary>
        /// Collects the direct addresses found in the FFB block, turns them into replacement data
        /// and writes that data back into the block's parameters; a null or empty result from the
        /// search leaves the block as it is.
        /// </summary>
        private void HandleDirectTopologicalAddressInFfbBlock(XmlNode inputNode)
        {
            try
            {
                var callDirectAddrHandlerFor = FindDirectTopologicalAddress(inputNode);
                if (callDirectAddrHandlerFor != null && callDirectAddrHandlerFor.Count > 0)
                {
                    var directTopologicalAddressFirstTokenDictionary = GetValidDataForDirectTopologicalAddress(callDirectAddrHandlerFor);
                    UpdateValidParamsInFfbBlock(directTopologicalAddressFirstTokenDictionary, inputNode);
                    callDirectAddrHandlerFor.Clear();
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("LDConverter", "ResolveAlignmentConstraintInFfbBlock", e);
            }
        }

        /// <summary>
        /// Runs the alignment resolver with AdaptHlinkVlinkPhase set, then copies the column size
        /// found by the vertical alignment helper into the program. The helper's size is reset to 0
        /// and the chunk list is cleared, so the next pass starts from zero.
        /// </summary>
        private string AdaptProgramforPossibleHlinkVlivkWrtAlignConstraint(IGraphicalProgram graphicProgram, string preparedProgram)
        {
            SetAdaptHlinkVlivkPhase(true);
            var morphedProgram = ResolveAlignmentConstraintInAllBlocks(graphicProgram, preparedProgram);
            SetAdaptHlinkVlivkPhase(false);
            // The column size must be read before SetColoumnSize(0) resets it.
            graphicProgram.UpdateColoumnSize(LdVerticalAlignment.UpdatedColoumnSize);
            LdVerticalAlignment.SetColoumnSize(0);
            ResetLdProgramList();
            return morphedProgram;
        }

        /// <summary>
        /// Reports whether alignment adaptation applies, and refreshes
        /// UnityVariablesNeedAlignmentCorectionList from _unityModel as a side effect. _unityModel
        /// must already be set, which Convert does before calling this. Outside StraightMode, and
        /// DetailedMode with FixAlignmentConstraint, it returns false without reading the model.
        /// </summary>
        private bool CheckIsAdaptationRequiredForAlignmentConstraint(string programUnderConversion)
        {
            var alignmentAdaptationNeeded = false;
            if (ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode || (ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode && FixAlignmentConstraint))
            {
                UnityVariablesNeedAlignmentCorectionList = _unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
                if (UnityVariablesNeedAlignmentCorectionList.Count > 0)
                {
                    // Case-insensitive substring search, so a variable name that appears only
                    // inside a longer identifier still counts as a match.
                    alignmentAdaptationNeeded = UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && programUnderConversion.IndexOf(variable.Name, StringComparison.OrdinalIgnoreCase) >= 0);
                }
            }
            return alignmentAdaptationNeeded;
        }


        /// <summary>
        /// Returns true only when the mode allows the fix and InvalidDescriptorTreatmentRequired
        /// finds something to treat in the text.
        /// </summary>
        private bool CheckIsAdaptationRequiredForInvalidDesc(string programUnderConversion)
        {
            var invalidDesAdaptationNeeded = false;
            // In StraightMode the check always runs. In DetailedMode it runs only when
            // FixInvalidDirectDesc is set.
            if (ConversionMode == SOCUtility.Constants.ConversionMode.StraightMode || (ConversionMode == SOCUtility.Constants.ConversionMode.DetailedMode && FixInvalidDirectDesc))
            {
                if (InvalidDescriptorTreatmentRequired(programUnderConversion))
                {
                    invalidDesAdaptationNeeded = true;
                }
            }
            return invalidDesAdaptationNeeded;
        }

        /// <summary>
        /// Same steps as the alignment adaptation, but it runs the invalid descriptor resolver
        /// while AdaptHlinkVlinkPhase is true.
        /// </summary>
        private string AdaptProgramforPossibleHlinkVlivkWrtInvalidDesc(IGraphicalProgram graphicProgram, string preparedProgram)
        {
            SetAdaptHlinkVlivkPhase(true);
            var morphedProgram = ResolveInvalidDescriptorsInAllBlocks(graphicProgram, preparedProgram);
            SetAdaptHlinkVlivkPhase(false);
            graphicProgram.UpdateColoumnSize(LdVerticalAlignment.UpdatedColoumnSize);
            LdVerticalAlignment.SetColoumnSize(0);
            ResetLdProgramList();
            return morphedProgram;
        }

        private void SetAdaptHlinkVlivkPhase(bool inProgres)
        {
            AdaptHlinkVlinkPhase = inProgres;
        }

        private void SetConversionPhase(bool inProgres)
        {
            ConversionPhase = inProgres;
        }

        /// <summary>
        /// Preparation is needed if either adaptation would run. The alignment check, which also
        /// refreshes the alignment variable list, is made only when the invalid descriptor check
        /// returns false.
        /// </summary>
        public bool CheckIsPreparationRequired(string programUnderConversion)
        {
            var preparationRequired = false;
            preparationRequired = CheckIsAdaptationRequiredForInvalidDesc(programUnderConversion);
            if (!preparationRequired)
            {
                preparationRequired = CheckIsAdaptationRequiredForAlignmentConstraint(programUnderConversion);
            }

            return preparationRequired;
        }

        /// <summary>
        /// Looks for FFB blocks that need to be replaced or adapted and returns the updated
        /// document text. Every match is counted in the statistics; blocks and parameters are
        /// rewritten only during a real conversion, and so are linked parameters at the end.
        /// Operate block statements go through CheckAdditionalDeviationForLDOperate in both modes.
        /// </summary>
        private string CheckAdditionalDeviationForLD(string program)
        {
            var fbMappingManager = SOCUtility.SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            // The link parameter collection of the shared mapping manager is cleared so that it
            // starts empty for this section.
            fbMappingManager.LDLinkParameters.Clear();
            var updatedProgram = program;
            var updatedProgramDocument = new XmlDocument();
            // Loaded without a wrapper element, so the text must already have a single root
            // element.
            updatedProgramDocument.LoadXml(updatedProgram);
            var nodes = updatedProgramDocument.SelectNodes("//typeLine/FFBBlock");
            if (nodes != null)
                foreach (XmlNode node in nodes)
                {
                    if (node?.Attributes != null)
                    {
                        // A block with no typeName attribute is treated like a non-deviating
                        // block, and only its parameters are checked.
                        var ffbName = node?.Attributes["typeName"]?.Value;
                        //Check if Deviation
                        if (ffbName != null && fbMappingManager.IsDeviation(ffbName) && fbMappingManager.TagIdentifiersForLD.ContainsKey(ffbName))
                        {
                            // A deviation is counted once per block, under the LD tag identifier
                            // of its type name.
                            new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, fbMappingManager.TagIdentifiersForLD[ffbName], 1);
                            if (!PerformOnlyAnalysis)
                            {
                                // The whole block is replaced only during conversion; in analysis
                                // it is only counted.
                                ReplaceFBInLD(node, ffbName, true);
                            }
                        }
                        else
                        {
                            // Covers input and output variables of the block description that
                            // carry an effectiveParameter attribute.
                            var parameterNodes =
                            node?.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                            if (parameterNodes != null)
                                foreach (XmlNode parameterNode in parameterNodes)
                                {
                                    if (parameterNode.Attributes != null)
                                    {
                                        var value = parameterNode.Attributes.GetNamedItem("effectiveParameter").Value;
                                        // \b keeps names that only end in ADDR from matching:
                                        // ADDR(x) matches, but MYADDR(x) does not, since Y and A
                                        // are both word characters.
                                        var isMatch = Regex.IsMatch(value, "\\bADDR[(]" );
                                        if (parameterNode.Attributes != null)
                                            if (isMatch)
                                            {
                                                new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, fbMappingManager.TagIdentifiersForLD["ADDR"], 1);
                                                if (!PerformOnlyAnalysis)
                                                {
                                                    // The lookahead keeps the opening parenthesis, so
                                                    // ADDR(x) becomes ADDM(x); each rewrite is also
                                                    // added to the conversion statistics with the
                                                    // replacement message.
                                                    value = Regex.Replace(value, "\\bADDR(?=[(])", "ADDM");
                                                    parameterNode.Attributes.GetNamedItem("effectiveParameter").Value = value;
                                                    var message = string.Format(SOCResources.Resources.ResourceLoader.GetResource("FbMappingReplacement") as string, "ADDR", "ADDM");
                                                    new AnalyzeHelper().UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType,
                                                        CurrentProjectItem.SectionName, message);
                                                }
                                            }

                                    }
                                }
                        }
                    }
                }
            /*Analysing the Operate block statements*/
            nodes = updatedProgramDocument.SelectNodes("//typeLine/operateBlock/statement");
            if (nodes != null)
                foreach (XmlNode node in nodes)
                {
                    // Each operate statement's text is replaced by whatever
                    // CheckAdditionalDeviationForLDOperate returns for it.
                    node.InnerText = CheckAdditionalDeviationForLDOperate(node.InnerText);
                }

            // Linked parameters are replaced only on a real conversion, after every block and
            // statement has been handled.
            if (!PerformOnlyAnalysis)
            {
                ReplaceLinkedParametersForLD(updatedProgramDocument);
            }

            // Serialises the whole document, so changes made to any node above appear in the
            // returned text.
            return updatedProgramDocument.InnerXml;
        }
        #endregion Customization_Methods




        #endregion Methods
        #endregion Methods

    }
}
