/*
 * Rewrites an IL program section through a chain of passes in Convert, each replacing
 * OutputCodeSection. Outside DFB sections, lines are grouped into blocks that end at a store or at
 * a closed CAL call. Blocks that use certain direct descriptors or alignment-listed variables get
 * renamed tokens, with generated pull statements before them and push statements after. Later
 * passes rewrite function blocks from mapping rules, flag system bits and words, and replace
 * topological addresses. Per-expression state (_validTokens, _expressionMapping, _listNeedPush,
 * PullList, PushList) is filled while parsing and reset around each block. Analyze runs the same
 * passes with PerformOnlyAnalysis set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Interfaces;
using SOCUtility.VariableManager;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using SOCConverterInterfaces;
using EnumConstants = SOCUtility.Constants.EnumConstants;
using ConversionMode = SOCUtility.Constants.ConversionMode;
using Resources = SOCResources.Resources;

namespace SOCConverter
{
    /// <summary>
    /// Converts IL source program and stores in target node 
    /// </summary>
    public class IlConverter : TextualConverter
    {
        /// <summary>
        /// A line whose instruction is ST or STN, after an optional comment or label.
        /// </summary>
        private const string StoreInstruction = @"^\s*(\(\*.*?\*\)\s*)?(\w+\s*:\s*)?STN?\b";
        /// <summary>
        /// Maps each token found in the current expression to its replacement data. The alignment
        /// and descriptor paths store [name or tag, address, data type], and the topological path
        /// stores only [variable name]. Entry 0 is always the text a token is rewritten to. Every
        /// add is guarded by ContainsKey, so a token is mapped once per expression. The Convert...
        /// methods clear the map after rewriting, so entries never outlive one block or line.
        /// </summary>
        readonly Dictionary<string, List<string>> _expressionMapping;

        /// <summary>
        /// Occurrence counts of system words found by SystemBitHandlingInIl. The key is the token
        /// as written: uppercased when it is a %S address, the symbolic name otherwise. Nothing in
        /// this class clears the counts, so they add up over every section this instance handles
        /// before UpdateReportDataForSystemBits reports them.
        /// </summary>
        public Dictionary<string, int> SystemWordListInIL;
        /// <summary>
        /// Same counting as SystemWordListInIL, but for addresses that are %S followed only by
        /// digits. For example, %S6 is counted here, while %SW6 and %SW6.2 are counted in the word
        /// list.
        /// </summary>
        public Dictionary<string, int> SystemBitListInIL;

        /// <summary>
        /// Variables the model marks as needing alignment correction. Convert reads this list again
        /// on each call, on the path for non-DFB sections. The token filters and the odd-address
        /// checks compare names against it while ignoring case. It is null until Convert has set
        /// it.
        /// </summary>
        public IList<IVariable> UnityVariablesNeedAlignmentCorectionList { get; private set; }

        /// <summary>
        /// Source XML node of the section, set in Convert before the descriptor check. That check
        /// reads its InnerXml, and the descriptor pass reads its InnerText. The descriptor pass
        /// therefore starts from the source node, not from the current OutputCodeSection.
        /// </summary>
        private XmlNode IlSourceNode { get; set; }

        /// <summary>
        /// Tokens to rewrite in the current expression, in the order they are replaced. Each entry
        /// must have a key in _expressionMapping, because the rewrite loops index the map with it.
        /// The Convert... methods clear both collections together.
        /// </summary>
        private readonly List<string> _validTokens = new List<string>();
        /// <summary>
        /// Shortens generated tags that are longer than MaxTagCharAllowed. Both the alignment path
        /// and the descriptor path use it.
        /// </summary>
        private readonly VariableTagModifier _tagModifier;
        /// <summary>
        /// Holds the last push or pull statement that was generated. Each generation call
        /// overwrites it, and the code reads it right away to decide whether the statement is
        /// listed and its instance registered.
        /// </summary>
        public string PushPullStatement = string.Empty;
        /// <summary>
        /// Separators used to cut an expression into tokens with String.Split. The characters '%',
        /// '.', '[' and ']' are not separators, so '%MD4', 'Tab[i]' and 'Rec.f' each stay one
        /// token. 'Tab[i, j]' is cut at the comma and space into 'Tab[i' and 'j]'. When separators
        /// overlap, as '&lt;' and '&lt;=', Split uses the one listed first. The leftover '=' is
        /// itself a separator, so the pieces come out the same.
        /// </summary>
        readonly string[] _terminatingTokens = new string[] { " ", ":=", ";", "*", "+", "-", "(", ")", "<", ">", "**", "/", "<=", ">=", "<>", "\r", "\n", "\t", ",", "=", "&" };
        /// <summary>
        /// Operands written in the block being processed, that is, store targets or CAL outputs.
        /// The GetStringsWhichNeedPush... methods fill it before tokens are processed.
        /// CheckIsPushNeeded consumes it and removes one entry each time it reports a push.
        /// </summary>
        private List<string> _listNeedPush = new List<string>();

        /// <summary>
        /// Contructor for ILConverter
        /// </summary>
        public IlConverter()
        {
            _expressionMapping = new Dictionary<string, List<string>>();
            // New instances start in conversion mode. Only Analyze switches PerformOnlyAnalysis
            // on.
            PerformOnlyAnalysis = false;
            _tagModifier = new VariableTagModifier();
            SystemWordListInIL = new Dictionary<string, int>();
            SystemBitListInIL = new Dictionary<string, int>();
        }

        /// <summary>
        /// Longest tag kept as generated. A longer tag, for example one of 40 characters, is passed
        /// to _tagModifier for shortening, and the report names both the original and the new tag.
        /// </summary>
        const int MaxTagCharAllowed = 32;
        /// <summary>
        /// Longest base name, before any index, for which the alignment path shortens a tag with
        /// GetNewVariableNameTaggedIndexVar. A 28-character base name uses
        /// GetNewVariableNameIndexVar instead.
        /// </summary>
        const int MaxVariableNameCharAllowed = 27;

        ~IlConverter()
        {
        }

        //Analyse the data and update the data to report
        public override int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            // Analysis runs the same passes as conversion. This flag is set here, and neither
            // Analyze nor Convert resets it, so later calls on this instance also run in analysis
            // mode.
            PerformOnlyAnalysis = true;
            Convert(unityProProjectItem, unitymodel, dependencyData);
            // Returns 0 whatever Convert produced. An exception from Convert is rethrown to the
            // caller of Analyze.
            return 0;
        }

        /// <summary>
        /// Converts IL source node and sets output code section
        /// </summary>
        /// <param name="unityProProjectItem"></param>
        /// <param name="unityModel"></param>
        /// <param name="dependencyData"></param>
        /// <returns></returns>
        public override int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel,
            IAnalyzeConvertDependencyData dependencyData)
        {
            // Each pass below reads and replaces OutputCodeSection, so their order decides which
            // rewrites later passes see. An exception is logged and then rethrown.
            try
            {

                // Stored for the helpers that report per section and for the flip-flop section
                // updates, which read SectionType, ProgramType and SectionName from it.
                CurrentProjectItem = unityProProjectItem;
                // Left null when no dependency data is given.
                TopologicalAddrHandler = dependencyData?.TopologicalAddrHandler;
                
                // Only textual programs are processed. For any other item the output stays a copy
                // of the input, and no success message is logged.
                var unitypro = unityProProjectItem as ITextualProgram;
                //initialize out program
                unityProProjectItem.OutputCodeSection = unityProProjectItem.InputCodeSection;
                // The helpers read the model through _unityModel, so it is stored before any pass
                // runs.
                _unityModel = unityModel;
                if (unitypro != null)
                {
                    string result;
                    
                    // The main passes run only when a model is present and the input application
                    // is neither of the two flagged kinds. Otherwise, only the topological pass
                    // further down may apply.
                    if (unityModel != null
                        && !unityModel.IsM580ApplicationAsInput
                        && !_unityModel.IsM340ApplicationAsInput)
                    {
                        // Set here so that the descriptor check and the descriptor pass can read
                        // the original XML text.
                        IlSourceNode = unitypro.IlSourceNode;

                        // DFB sections skip the descriptor, DFB-instance and alignment passes.
                        // They still go through the function-block, deviation and system-bit
                        // passes below.
                        if (unityProProjectItem.SectionType != DfbSection)
                        {
                            // Descriptor fixing is limited to one project family. The family name
                            // is compared without regard to case through StringUtility.IsEqual.
                            if (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            {
                                //Fixes Invalid Descriptors for IL
                                if (IlSourceNode.InnerXml.ToUpper().Contains("%MD")
                                    || IlSourceNode.InnerXml.ToUpper().Contains("%MF")
                                    || IlSourceNode.InnerXml.ToUpper().Contains("%KD")
                                    || IlSourceNode.InnerXml.ToUpper().Contains("%KF"))
                                {
                                    // In analysis the descriptors found here are always scanned.
                                    // Conversion rewrites them only when FixInvalidDirectDesc is
                                    // set.
                                    if (PerformOnlyAnalysis || FixInvalidDirectDesc)
                                    {
                                        // Reads the InnerText of the source node, so changes
                                        // already made to OutputCodeSection are not the input
                                        // here. An empty result, from a failure or from a section
                                        // with no lines, leaves the output as it was.
                                        result = ResolveInvalidDescriptors(IlSourceNode.InnerText);
                                        if (!PerformOnlyAnalysis && result != string.Empty)
                                        {
                                            unityProProjectItem.OutputCodeSection = result;
                                        }
                                        
                                        // Statistics are reported after every scan, in either
                                        // mode. The shared report counters are cleaned up
                                        // afterwards so the alignment pass starts fresh.
                                        UpdateAnalysisDataForInvalidDescriptors(unityProProjectItem.SectionType,unityProProjectItem.SectionName);

                                        CleanUpReportStatistics();
                                    }
                                }
                            }

                            // The DFB-instance adaptation rewrites text, so it runs only in
                            // conversion and only when dependency data is available.
                            if (!PerformOnlyAnalysis)
                            {
                                if (dependencyData != null)
                                    unityProProjectItem.OutputCodeSection =
                                        AdaptProgramToAddDfbInstanceSpecificData(unityProProjectItem.OutputCodeSection,
                                                                    dependencyData.UnSupportedEfBlocks);
                            }
                            
                            // Read again on each call, so the filters used by the alignment pass
                            // match the model's current list.
                            UnityVariablesNeedAlignmentCorectionList =
                                unityModel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;
                            
                            // A quick, case-sensitive substring test on the whole section.
                            // ResolveAlignmentConstraint then applies a whole-word test that
                            // ignores case.
                            if ((UnityVariablesNeedAlignmentCorectionList.Count > 0) &&
                                (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && unityProProjectItem.OutputCodeSection.Contains(variable.Name))))
                            {
                                // Analysis always scans here. Conversion runs the pass when
                                // FixAlignmentConstraint or FixAlignmentInMultiDimArrStruct is
                                // set.
                                if (PerformOnlyAnalysis || FixAlignmentConstraint || FixAlignmentInMultiDimArrStruct)
                                {
                                    //resolves alignment constraints for odd address variables sitting inside Commands CAL and ST
                                    if (dependencyData != null)
                                    {
                                        // Returns the section unchanged when it holds no
                                        // odd-address variable. After a failure it returns an
                                        // empty string, which the test below leaves unused.
                                        result = ResolveAlignmentConstraint(unityProProjectItem, dependencyData.DfbdataInstances);
                                        if (!PerformOnlyAnalysis && result != string.Empty)
                                        {
                                            unityProProjectItem.OutputCodeSection = result;
                                        }
                                        
                                        UpdateAnalysisDataForAlignmentConstraint(unityProProjectItem.SectionType, unityProProjectItem.SectionName);

                                        CleanUpReportStatistics();
                                    }
                                }
                            }

                        }

                        // The missing function-block pass runs in straight mode, or in detailed
                        // mode when FixMissingffbs is set. Only parts whose key is true go through
                        // CheckMissingDFBsForIL, and the other parts are kept verbatim. All parts
                        // are then joined back in their original order.
                        if ((ConversionMode == ConversionMode.StraightMode) ||
                            (ConversionMode == ConversionMode.DetailedMode && FixMissingffbs))
                        {
                            var programWithSeparatedCommentDetails = ProgramWithCommentSeparation.SeparateProgramAndComment(unityProProjectItem.OutputCodeSection);

                            List<KeyValuePair<bool, string>> inputCodeSection = new List<KeyValuePair<bool, string>>();

                            foreach (var splitText in programWithSeparatedCommentDetails)
                            {
                                if (splitText.Key == true)
                                {
                                    inputCodeSection.Add(new KeyValuePair<bool, string>(splitText.Key, CheckMissingDFBsForIL(splitText.Value)));
                                }
                                else
                                {
                                    inputCodeSection.Add(new KeyValuePair<bool, string>(splitText.Key, splitText.Value));
                                }
                            }
                            var builder = new StringBuilder();
                            foreach (var keyPair in inputCodeSection)
                            {
                                builder.Append(keyPair.Value);
                            }
                            unityProProjectItem.OutputCodeSection = builder.ToString();
                        }

                        // The deviation pass splits the text again, because the previous pass may
                        // have changed it. It then treats the parts the same way, using
                        // CheckAdditionalDeviationForIL.
                        if (ConversionMode == ConversionMode.StraightMode || (ConversionMode == ConversionMode.DetailedMode && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAdditionalDeviation))
                        {
                            var programWithSeparatedCommentDetails = ProgramWithCommentSeparation.SeparateProgramAndComment(unityProProjectItem.OutputCodeSection);

                            List<KeyValuePair<bool, string>> inputCodeSection = new List<KeyValuePair<bool, string>>();

                            foreach (var splitText in programWithSeparatedCommentDetails)
                            {
                                if (splitText.Key == true)
                                {
                                    inputCodeSection.Add(new KeyValuePair<bool, string>(splitText.Key, CheckAdditionalDeviationForIL(splitText.Value)));
                                }
                                else
                                {
                                    inputCodeSection.Add(new KeyValuePair<bool, string>(splitText.Key, splitText.Value));
                                }
                            }
                            var builder = new StringBuilder();
                            foreach (var keyPair in inputCodeSection)
                            {
                                builder.Append(keyPair.Value);
                            }
                            unityProProjectItem.OutputCodeSection = builder.ToString();
                        }

                        #region M340 system Bit Handling
                        // Runs on this path for DFB sections too, and its result replaces the
                        // output in every mode.
                        unityProProjectItem.OutputCodeSection = SystemBitHandlingInIl(unityProProjectItem.OutputCodeSection);
                        // Reports the counts gathered so far in SystemBitListInIL and
                        // SystemWordListInIL.
                        UpdateReportDataForSystemBits(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                        #endregion M340 system Bit Handling
                    }

                    // The topological address pass runs only in conversion and outside DFB
                    // sections. It also runs when the passes above were skipped because
                    // IsM580ApplicationAsInput was set.
                    if (_unityModel != null && unityProProjectItem.SectionType != DfbSection
                        &&
                        !_unityModel.IsM340ApplicationAsInput && !PerformOnlyAnalysis)
                    {
                        result = HandleDirectTopologicalAddressing(unityProProjectItem.OutputCodeSection);
                        // An empty result leaves the output unchanged.
                        if (result != string.Empty)
                        {
                            unityProProjectItem.OutputCodeSection = result;
                        }
                    }

                    // The message names the mode and the section. It is written only for textual
                    // programs that finished without an exception.
                    string convMessage = "IL Conversion Succeeded for ";
                    if (PerformOnlyAnalysis)
                        convMessage = "IL Analysis Succeeded for ";
                    LogManager.WriteMessage(convMessage + unityProProjectItem.SectionName);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "Convert", ex);
                // Logged under the class name and rethrown, so that Analyze and other callers see
                // the failure.
                throw ex;
            }
            return 0;
        }

        private string HandleDirectTopologicalAddressing(string iLSourceNode)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                var ILexpression = new List<string>();
                ILexpression.AddRange(iLSourceNode.Split(new[] {"\r\n"}, StringSplitOptions.None));
                // The last split part is dropped when it is the empty remainder after a final CRLF.
                // Each kept line is written back with a line break.
                if (ILexpression[ILexpression.Count - 1] == string.Empty)
                    ILexpression.RemoveAt(ILexpression.Count - 1);
                foreach (var ilLine in ILexpression)
                {
                    string str = ilLine;
                    if (str.ToUpper().Contains("%Q") ||
                        str.ToUpper().Contains("%QW") ||
                        str.ToUpper().Contains("%I") ||
                        str.ToUpper().Contains("%IW"))
                    {
                        // Converts the whole line at once. The per-line maps are filled and
                        // cleared inside this call.
                        str = GenerateDirectTopoAddrResolvedExpression(ilLine);
                    }
                    else
                    {
                        str = ilLine + Environment.NewLine;
                    }
                    sb.Append(str);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "HandleDirectTopologicalAddressing", ex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// generates the out program in which direct topological addresses found in input program are replaced
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        private string GenerateDirectTopoAddrResolvedExpression(string expression)
        {
            try
            {
                // Parsing fills _validTokens and _expressionMapping for this one line only.
                ParseAndGenerateForDirectTopoAddr(expression);

                foreach (var t in _validTokens)
                {
                    var parameters = _expressionMapping[t];
                    // Only the first occurrence decides whether a space is inserted, but Replace
                    // rewrites every occurrence. In 'AND(%I0.1)' the token follows '(', so it is
                    // replaced by a space and the mapped name. A token at index 0 is replaced as
                    // it is. A token no longer found, because an earlier replacement changed the
                    // line, is skipped.
                    var keyStartIndex = expression.IndexOf(t, StringComparison.Ordinal);
                    if (keyStartIndex > 0)
                    {
                        expression = char.IsWhiteSpace(expression[keyStartIndex - 1])
                                         ? expression.Replace(t, parameters[0])
                                         : expression.Replace(t, " " + parameters[0]);
                    }
                    else if (keyStartIndex == 0)
                    {
                        expression = expression.Replace(t, parameters[0]);
                    }
                }

                // Each line gets its line break here. The maps are cleared so that the next line
                // starts empty.
                expression = expression + Environment.NewLine;
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateDirectTopoAddrResolvedExpression", ex);
            }
            // Collapses any run of two or more CR or LF characters into one Environment.NewLine.
            // Blank lines left by the rewrite disappear, and a single CRLF pair is also matched
            // and rewritten.
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }

        /// <summary>
        /// parses expression to get tokens which need to be converted
        /// </summary>
        /// <param name="expression"></param>
        [ExcludeFromCodeCoverage]
        private void ParseAndGenerateForDirectTopoAddr(string expression)
        {
            try
            {
                // A line that is empty, or that starts with '(*' and ends with '*)', is treated as
                // a comment and produces no tokens.
                if (CheckIfExpressionIsComment(expression))
                {
                    return;
                }

                var expressions = new List<string>();

                #region Parse IL Tokens
                // Empty pieces are dropped here. The alignment and descriptor parsers instead
                // split with None and remove the empty pieces afterwards.
                expressions.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.RemoveEmptyEntries));

                foreach (var token in expressions)
                {
                    // Tokens made only of digits, such as the 5 in 'ADD 5', are constants and
                    // cannot be addresses.
                    if (token.All(char.IsDigit) || token.Trim() == string.Empty)   // skip all constants
                    {
                        continue;
                    }
                    GenerateAndUpdateVarParamsForDirectTopoAddr(token);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "ParseAndGenerateForDirectTopoAddr", ex);
            }
        }

        [ExcludeFromCodeCoverage]
        private void GenerateAndUpdateVarParamsForDirectTopoAddr(string token)
        {
            try
            {
                // A token is accepted only when Helper recognizes it as one of the two topological
                // address forms for the current model.
                if (Helper.IsTopoAddressMatchingWithQuantumTopoAddr(token, _unityModel)
                    || Helper.IsTopoAddressMatchingWithPremiumTopoAddr(token, _unityModel))
                {
                    // Looks up the variable that stands for the address. With no entry, or with an
                    // empty name, the token stays unmapped and unchanged in the output.
                    var topoAddrVarInfo = TopologicalAddrHandler.GetVarInfoForDirectTopoAddr(token);
                    string typeVarAddr = string.Empty;
                    if (topoAddrVarInfo != null)
                    {

                        typeVarAddr = topoAddrVarInfo.VarName;

                        if (!_expressionMapping.ContainsKey(token) && typeVarAddr != string.Empty)
                        {
                            #region Insert the token in the validToken List in Descending order of length
                            Helper.InsertLongestFirst(_validTokens, token);
                            #endregion Insert the token in the validToken List in Descending order of length

                            
                            _expressionMapping.Add(token, new List<string> { typeVarAddr });

                            // The family is compared with ==, so the case must match exactly here,
                            // unlike the StringUtility.IsEqual checks elsewhere. For that family,
                            // or when IsM580ApplicationAsInputOnlyPremium is set, linking code is
                            // also added for the address.
                            if (_unityModel.GetProjectFamily() == "Premium"
                                || _unityModel.IsM580ApplicationAsInputOnlyPremium)
                            {
                                AddSTLinkingCodeForDirectTopoAddress(token, topoAddrVarInfo);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAndUpdateVarParamsForDirectTopoAddr", ex);
            }
        }

        
        private string AdaptProgramToAddDfbInstanceSpecificData(string unityProProjectItemOutProgram,
                                                            List<string> unSupportedEfBlocks)
        {
            // Returns the text unchanged when it is empty, when the list is empty, or when no
            // listed name occurs in it.
            if (unityProProjectItemOutProgram == string.Empty || unSupportedEfBlocks.Count == 0)
            {
                return unityProProjectItemOutProgram;
            }

            //Search for the instances of Dfbs being used in current section
            if (!unSupportedEfBlocks.Any(unSupportedEfBlock => unityProProjectItemOutProgram.Contains(unSupportedEfBlock)))
            {
                return unityProProjectItemOutProgram;
            }

            foreach (string unSupportedEfBlock in unSupportedEfBlocks)
            {
                // The pattern needs a word boundary before the name and '(' after optional spaces.
                // With a block named FOO, 'FOO (IN:=x)' becomes 'CAL FOO (IN:=x)', while 'XFOO('
                // is left as it is.
                string pattern = string.Format(@"(\b{0}\s*\()", unSupportedEfBlock);
                if (unityProProjectItemOutProgram.Contains(unSupportedEfBlock))
                {
                    unityProProjectItemOutProgram = Regex.Replace(unityProProjectItemOutProgram, pattern, "CAL $1");
                }
            }

            return unityProProjectItemOutProgram;
        }

        public override ProgramSectionType GetProgramSectionType()
        {
            return ProgramSectionType.InstructionList;
        }

        private string CheckAdditionalDeviationForIL(string program)
        {
            string orginalProgram = program;
            // Space optimization runs first, so identifiers are searched in the optimized text.
            program = PerformSpaceOptimization(program);
            string feildBusCorrectProgram = program;
            var fBMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            foreach (string identifier in fBMappingsManager.TagIdentifiersForIL.Keys)
            {
                // The identifier test is a case-sensitive Contains. It runs on text that earlier
                // identifiers may already have rewritten.
                if (fBMappingsManager.IsDeviation(identifier) && feildBusCorrectProgram.Contains(identifier))
                {
                    string dFBName = fBMappingsManager.TagIdentifiersForIL[identifier];
                    // The DFB section is created and the replacement runs in analysis mode too,
                    // because ReplaceFBInIL also updates statistics. Only the returned text
                    // depends on the mode.
                    fBMappingsManager.CreateDFBSectionFromDFBName(dFBName);
                    feildBusCorrectProgram = ReplaceFBInIL(feildBusCorrectProgram, dFBName);
                }
            }
            // Analysis returns the text as given, before space optimization.
            if (PerformOnlyAnalysis)
                return orginalProgram;
            return feildBusCorrectProgram;
        }

        private string ResolveAlignmentConstraint(IUnityProProjectItem unityProProjectItem, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbDataInstances)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // Whole-word test that ignores case. Without a match the section is returned
                // unchanged.
                if (!CheckProgramContainsOddAddressVariable(unityProProjectItem.OutputCodeSection))
                {
                    return unityProProjectItem.OutputCodeSection;
                }

                // Items that are not textual programs are also returned unchanged.
                if (!(unityProProjectItem is ITextualProgram))
                {
                    return unityProProjectItem.OutputCodeSection;
                }

                //Split the lines and stored in ST block list
                var ILexpression = new List<string>();
                ILexpression.AddRange(unityProProjectItem.OutputCodeSection.Split(new[] { "\r\n" }, StringSplitOptions.None));
                // The last split part is dropped when it is the empty remainder after a final CRLF.
                if (ILexpression[ILexpression.Count - 1] == string.Empty)
                    ILexpression.RemoveAt(ILexpression.Count - 1);
                // Groups lines into blocks, so that each store or CAL is converted together with
                // the lines that feed it. For the lines 'LD a', 'ADD b', 'ST c', 'LD d', the
                // blocks are 'LD a', 'ADD b', 'ST c' together and a final 'LD d'. Each line is
                // followed by Environment.NewLine.
                var sTOrCALBlocks = new List<string>();
                var stoastCalBlockExpression = new StringBuilder();
                bool inCalBlock = false;
                //ST blocks are handled separately from the CAL statements
                foreach (var ilLine in ILexpression)
                {
                    // A line containing 'CAL ' in any case starts or extends a CAL block. The CAL
                    // line itself is not tested for a closing parenthesis. The block therefore
                    // runs to the next following line that ends with ')', which closes it.
                    if (ilLine.ToUpper().Contains("CAL "))
                    {
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                        inCalBlock = true;
                    }
                    else if (inCalBlock)
                    {
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                        if (ilLine.EndsWith(")"))
                        {
                            inCalBlock = false;
                            sTOrCALBlocks.Add(stoastCalBlockExpression.ToString());
                            stoastCalBlockExpression.Clear();
                        }
                    }
                    else if (Regex.IsMatch(ilLine, StoreInstruction, RegexOptions.IgnoreCase))
                    {
                        // A line whose instruction is ST or STN, in any case and after an optional
                        // comment or label, ends the current block. Each block therefore ends with
                        // its store.
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                        sTOrCALBlocks.Add(stoastCalBlockExpression.ToString());
                        stoastCalBlockExpression.Clear();
                    }
                    else
                    {
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                    }
                }

                // Lines after the last store or closed CAL form a final block.
                if (!string.IsNullOrEmpty(stoastCalBlockExpression.ToString()))
                {
                    sTOrCALBlocks.Add(stoastCalBlockExpression.ToString());
                }

                // A block without an odd-address variable is copied with one extra
                // Environment.NewLine after its own line breaks. Other blocks are converted.
                foreach (var stBlock in sTOrCALBlocks)
                {
                    if (!CheckStExpressionContainsOddAddressVariable(stBlock))
                    {
                        sb.Append(stBlock + Environment.NewLine);
                        continue;
                    }

                    var exp = GenerateAlignmentConstraintResolvedExpression(stBlock, dfbDataInstances);
                    sb.Append(exp);
                }

                return sb.ToString();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "ResolveAlignmentConstraint", ex);
                // Any failure returns an empty string. Convert ignores that result and keeps the
                // previous output.
                return string.Empty;
            }
        }

        private string GenerateAlignmentConstraintResolvedExpression(string expression, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbDataInstances)
        {
            try
            {
                var sb = new StringBuilder();

                // Renames the block's tokens. As a side effect it fills PullList and PushList.
                var outProgramPart = ConvertExpressionForAlignmentConstraint(expression, dfbDataInstances);

                string commentDeclaration = string.Empty;

                // Everything up to the last '*)' is treated as the block's leading comment and
                // written on its own line before the pull statements. The rest is the code, whose
                // spacing is normalized. A '*)' at index 0 is not taken as a comment end.
                var indexOfCommentEndSymbol = outProgramPart.LastIndexOf("*)", StringComparison.CurrentCulture);
                if (indexOfCommentEndSymbol > 0)
                {
                    commentDeclaration = 
                        outProgramPart.Substring(0, indexOfCommentEndSymbol) + "*)" + Environment.NewLine;
                    outProgramPart = outProgramPart.Substring(indexOfCommentEndSymbol + "*)".Length);
                    outProgramPart = GetSpaceOptimizedString(outProgramPart);
                }

                // Analysis produces no text. Only the side effects of parsing remain, such as
                // reports and registered variables.
                if (!PerformOnlyAnalysis)
                {
                    var pullStatement = GetPullStatementsOfExpression();
                    var pushStatement = GetPushStatementsOfExpression();

                    sb.Append(commentDeclaration);
                    // Pull statements go before the code and push statements after it, but only
                    // for the family checked here and only when FlipFlopMode is off. In every case
                    // the two getters above have already passed the statements to
                    // UpdateFlipFLopSections.
                    if (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode)
                    {
                        sb.Append(pullStatement);
                    }

                    sb.Append(outProgramPart + Environment.NewLine);

                    if (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode)
                    {
                        sb.Append(pushStatement + Environment.NewLine);
                    }
                }

                // Clears PullList and PushList, in analysis mode too, so that the next block
                // starts with none.
                CleanUpTemporaryData();

                return sb.ToString();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAlignmentConstraintResolvedExpression", ex);
                return string.Empty;
            }

        }

        /// <summary>
        /// iterates over the expression list and finds the new variable list
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        private string ConvertExpressionForAlignmentConstraint(string expression, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbDataInstances)
        {
            try
            {
                ParseAndGenerateForAlignmentConstraint(expression, dfbDataInstances);

                if (!PerformOnlyAnalysis)
                {
                    foreach (var t in _validTokens)
                    {
                        var parameters = _expressionMapping[t];
                        // Plain Replace rewrites every occurrence, including occurrences inside
                        // longer text. Only tokens in _validTokens are rewritten. The parser adds
                        // only indexed tokens that received a generated tag. Other mapped tokens
                        // keep their text and only get push or pull statements.
                        expression = expression.Replace(t, parameters[0]);
                    }
                }

                // Cleared in analysis mode too, so that each block is parsed against empty maps.
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "ConvertExpressionForAlignmentConstraint", ex);
            }
            // Collapses runs of CR and LF in the whole block, in the same way as the topological
            // pass.
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }

        /// <summary>
        /// parses the given instruction list and identify if the token is interesting or not (Interesting means being a service expression which includes mnemonic for parameter of type IL)
        /// If it is interesting with respect to our conversion then generate replacing expression and add it to instruction list, update D-Dictionaries wherever applicable.
        /// </summary>
        /// <param name="expression"></param>
        private void ParseAndGenerateForAlignmentConstraint(string expression, List<SOCUtility.MultiDimArrayAndDataStruct.DFBHandler.DfbData> dfbDataInstances)
        {
            try
            {
                if (CheckIfExpressionIsComment(expression))
                {
                    return;
                }

                // Drops everything up to the last '*)', so '(* note *)LD x' is parsed as 'LD x'.
                expression = GetExpressionByExcludingComments(expression);

                var expressions = new List<string>();

                #region Parse IL Tokens

                expressions.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.None));

                // The written operands are found before any token is processed, because the
                // push-or-pull choice below and CheckIsPushNeeded read them.
                List<string> pushVarNeeded = GetStringsWhichNeedPushForAlignmentConstraint(expression);
                expressions.RemoveAll(x => x == string.Empty);
                // Keeps only tokens whose base name is in the alignment list, ignoring case.
                expressions = GetValidTokensForAlignmentConstraint(expressions);
                foreach (var token in expressions)
                {
                    if (token.All(char.IsDigit))   // skip all constants
                    {
                        continue;
                    }

                    if (token.Trim() == string.Empty)  
                    {
                        continue;
                    }

                    var variableTagExlucingIndex = token;
                    if (token.Contains("[") || token.Contains("."))
                    {
                        // Takes the base name before any index or member: 'Tab[2]' gives 'Tab',
                        // and 'Rec.Field' gives 'Rec'. The lookahead has only optional parts. The
                        // match is therefore the leading run of letters, digits, underscores,
                        // spaces and '*'.
                        variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }
                    // The base name must name an elementary variable in the model, ignoring case.
                    // A token without one produces nothing.
                    var variableInfo = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault
                        (v => v.Name != null && v.Name.Equals(variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                    if (variableInfo != null)
                    { 
                        if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                        {
                            // Structure members and multi-dimensional arrays have their own
                            // push/pull generators and skip the rest of the loop body.
                            if (CheckForMultiDimArrayStruct(variableInfo.ParentVariableDataType))
                            {
                                var pushPull1 = EnumConstants.PullPush.Pull;

                                // A token cut at a comma, such as 'Tab[i' from 'Tab[i, j]', is a
                                // push when any written operand starts with it. A whole token is a
                                // push only when it appears exactly in the written list.
                                if (token.Contains("[") && !token.Contains("]"))
                                {
                                    pushPull1 = EnumConstants.PullPush.Pull;
                                    foreach (var expr in pushVarNeeded.Where(pushVariable => pushVariable.StartsWith(token)))
                                    {
                                        pushPull1 = EnumConstants.PullPush.Push;
                                    }
                                }
                                else
                                {
                                    pushPull1 = pushVarNeeded.Contains(token) ? EnumConstants.PullPush.Push : EnumConstants.PullPush.Pull;
                                }
                                
                                if (variableInfo.ParentVariableDataType == ParentDataType.IsStruct)
                                {
                                    GeneratePushPullCommandsForDataStructure(variableInfo, pushPull1, dfbDataInstances);
                                }
                                else
                                {
                                    GeneratePushPullCommandsForMultiDimensionArray(variableInfo, pushPull1, dfbDataInstances);
                                }
                                continue;
                            }
                        }

                        if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                        {
                            // One-dimensional arrays also skip the generic path, after their own
                            // push or pull generation.
                            if (CheckForOneDimArray(variableInfo.ParentVariableDataType))
                            {
                                var pushPull2 = EnumConstants.PullPush.Pull;

                                if (token.Contains("[") && !token.Contains("]"))
                                {
                                    pushPull2 = EnumConstants.PullPush.Pull;
                                    foreach (var expr in pushVarNeeded.Where(pushVariable => pushVariable.StartsWith(token)))
                                    {
                                        pushPull2 = EnumConstants.PullPush.Push;
                                    }
                                }
                                else
                                {
                                    pushPull2 = pushVarNeeded.Contains(token) ? EnumConstants.PullPush.Push : EnumConstants.PullPush.Pull;
                                }
                                GeneratePushPullCommandsForOneDimensionArray(variableInfo, pushPull2, dfbDataInstances);
                                // Uses the old data type when it is an array declaration, so the
                                // handler sees the array form. Otherwise it uses the new type.
                                var tokenDataType = variableInfo.OldVariableDataType.ToUpper().Contains("ARRAY[") ? variableInfo.OldVariableDataType : variableInfo.NewVariableDataType;

                                if (PerformOnlyAnalysis)
                                {
                                    // The regex is greedy, so the name is everything before the
                                    // last '['. A token without '[' is used whole.
                                    var varNameExcludingIndex = string.IsNullOrEmpty(Regex.Match(token, @".*(?=\[)").ToString()) ? token : Regex.Match(token, @".*(?=\[)").ToString();

                                    var handler =
                                        VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(
                                            varNameExcludingIndex,
                                            tokenDataType) as IDataTypePushPullGenerator;
                                    if (handler != null)
                                    {
                                        handler.Analyze(token);
                                    }
                                }
                                
                                if (PerformOnlyAnalysis) continue;

                                var pullOrPush = pushPull2 == EnumConstants.PullPush.Pull ? "Pull" : "Push";

                                // Registers the pull or push DFB instance for the array type as a
                                // variable of that DFB type. The name and the type are each given
                                // twice.
                                var dfbName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variableInfo.Name, tokenDataType).GetDfbInstanceNameForDataType(pullOrPush);
                                var typeName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variableInfo.Name, tokenDataType).GetDfbTypeForDataType(pullOrPush);

                                _unityModel.GetVariableInstancesData().UpdateVariablelist(dfbName, dfbName, typeName, typeName, string.Empty);

                                continue;
                            }
                        }

                        // Tokens of the form name[index] get a generated tag and join
                        // _validTokens. The index is made of word characters, optionally after
                        // '%'. Other tokens are mapped to their own variable name, address and
                        // type, so their text stays the same.
                        if (Regex.IsMatch(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase))
                        {
                            GenerateAndUpdateVariableParametersForAlignmentConstraint(token);
                        }
                        else if (!_expressionMapping.ContainsKey(token))
                        {
                            _expressionMapping.Add(token, new List<string> { variableInfo.Name, variableInfo.OldVariableAddress, variableInfo.OldVariableDataType });
                        }

                        // Runs for both kinds and reads the mapping just made. If no mapping was
                        // made, reading it throws inside that method and is logged there, and no
                        // statement is produced.
                        GenerateAndUpdatePushPullStatementsForAlignmentConstraint(token);
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "ParseAndGenerate", ex);
            }
        }

        private bool GenerateAndUpdateVariableParametersForAlignmentConstraint(string token)
        {
            var hasVariableAdded = false;
            try
            {
                #region Generate and update VariableList and writeDirectAddress based on token
                var variableTagExlucingIndex = token;
                var originalVariableName = string.Empty;
                if (token.Contains("["))
                {
                    // For 'Tab[ 3 ]' the base name is 'Tab'. It is then looked up among the
                    // model's elementary variables, ignoring case.
                    variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase).ToString();
                }
                // The comparison ignores case, as the caller's lookup does.
                var varInfo = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => v.Name != null && string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                if (varInfo == null)
                {
                    return false;
                }

                // A tag longer than MaxTagCharAllowed is shortened. When the base name alone is
                // longer than MaxVariableNameCharAllowed, the index-variable form is used,
                // otherwise the tagged-index form. The original tag is kept for the report.
                var tagName = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);
                if (tagName.Length > MaxTagCharAllowed)
                {
                    originalVariableName = tagName;

                    #region Variable name can have index if tag name is not matching criteria so do the procedure to remove index and update tagname accordingly
                    if (variableTagExlucingIndex.Length > MaxVariableNameCharAllowed)
                    {
                        tagName = _tagModifier.GetNewVariableNameIndexVar(tagName, variableTagExlucingIndex);
                    }
                    else
                    {
                        tagName = _tagModifier.GetNewVariableNameTaggedIndexVar(tagName);
                    }
                    #endregion
                }

                // 'NOT_SUPPORTED' marks a tag the factory could not build. Such a token is logged,
                // is added to neither collection, and the method returns false.
                if (tagName != "NOT_SUPPORTED")
                {
                    hasVariableAdded = true;
                    //calculate data types for pull and push using variable manager and virtualVariableList of type (List<IVariable>)
                    _validTokens.Add(token);
                    var originalTypeName = varInfo.OldVariableDataType;
                    // A change of type is reported before the variable is registered under its tag
                    // with both the old and the new type.
                    var newTypeName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, varInfo.OldVariableDataType).GetNewDataType(varInfo.OldVariableDataType);

                    if (!newTypeName.Equals(varInfo.OldVariableDataType))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("TypeReplacement") as string,
                             token, varInfo.OldVariableDataType, newTypeName);
                    }

                    _unityModel.GetVariableInstancesData().UpdateVariablelist(token, tagName, originalTypeName, newTypeName, string.Empty);
                    // The report message names the original tag only when the tag was shortened.
                    if (string.IsNullOrEmpty(originalVariableName))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementAlignmentConst") as string,
                    token, tagName);
                    }
                    else
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementAlignmentConstVariableName") as string,
                    token, originalVariableName, tagName);
                    }
                    if (!_expressionMapping.ContainsKey(token))
                    {
                        _expressionMapping.Add(token, new List<string> { tagName, varInfo.OldVariableAddress, varInfo.OldVariableDataType });
                    }
                }
                else
                {
                    LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAndUpdateVariableParametersForAlignmentConstraint", ex);
            }
            return hasVariableAdded;
        }

        private void GenerateAndUpdatePushPullStatementsForAlignmentConstraint(string token)
        {
            try
            {
                // The mapping holds [name or tag, address, type]. It is passed on as the token,
                // entry 0, entry 2 and entry 1, and the operation type is filled in below.
                var varParams = _expressionMapping[token];
                var parameters = new SOCUtility.Common.VariableToTokenMapping(token, varParams[0], varParams[2], varParams[1], "");
                if (PerformOnlyAnalysis)
                {
                    var handler =
                             VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, varParams[2]) as IDataTypePushPullGenerator;
                    if (handler != null)
                    {
                        handler.Analyze(token);
                    }
                }
                else
                {
                    DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("OddAddressManipulation") as string, token,
                             varParams[1]);
                 
                    // A token listed as written gets a push statement, and any other token gets a
                    // pull. CheckIsPushNeeded removes the entry, so a second occurrence of the
                    // same token in the block gets a pull.
                    if (CheckIsPushNeeded(token))
                    {
                        parameters.OperationType = "Push";
                        PushPullStatement =
                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, varParams[2]).
                                                                GeneratePullPushStatementForDataType(parameters);
                        // The model's flip-flop sections receive the raw statement before the
                        // empty check and before UpdatePushPullStatement rewrites it. The push and
                        // pull lists receive the rewritten form.
                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                        if (PushPullStatement != string.Empty)
                        {
                            PushPullStatement = UpdatePushPullStatement(PushPullStatement);
                            PushList.Add(PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(parameters.OperationType, token);
                        }
                    }
                    else
                    {
                        parameters.OperationType = "Pull";
                        PushPullStatement =
                            VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, varParams[2]).
                                                                GeneratePullPushStatementForDataType(parameters);
                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                        if (PushPullStatement != string.Empty)
                        {
                            PushPullStatement = UpdatePushPullStatement(PushPullStatement);
                            PullList.Add(PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(parameters.OperationType,token);
                        }
                    }

                    // Registers the four INT index variables that the rewritten single-value
                    // statements use. This happens on every conversion call, whether a push or a
                    // pull was made.
                    _unityModel.GetVariableInstancesData().UpdateVariablelist("Low_Index", "Low_Index", "INT", "INT", string.Empty);
                    _unityModel.GetVariableInstancesData().UpdateVariablelist("Hi_Index", "Hi_Index", "INT", "INT", string.Empty);
                    _unityModel.GetVariableInstancesData().UpdateVariablelist("LLow_Index", "LLow_Index", "INT", "INT", string.Empty);
                    _unityModel.GetVariableInstancesData().UpdateVariablelist("HHi_Index", "HHi_Index", "INT", "INT", string.Empty);

                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAndUpdatePushPullStatementsForAlignmentConstraint", ex);
            }
        }

        private void PushPullInstanceGeneratorForAlignmentConstraint(string pushPullType, string token)
        {
            try
            {
                var varParams = _expressionMapping[token];

                // The DFB instance name and type come from the handler for the token's data type
                // and the operation. Both name fields and both type fields of the variable get the
                // same values.
                var dfbName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, varParams[2]).GetDfbInstanceNameForDataType(pushPullType);
                var typeName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, varParams[2]).GetDfbTypeForDataType(pushPullType);

                _unityModel.GetVariableInstancesData().UpdateVariablelist(dfbName, dfbName, typeName, typeName, string.Empty);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "PushPullInstanceGeneratorForAlignmentConstraint", ex);
            }
        }

        /// <summary>
        /// Identifies whether each token of expression is direct variable declaration or not - if so retrieve them and proceed with further simulation processing, 
        /// else ignore them
        /// </summary>
        /// <param name="expressionTokens"></param>
        /// <returns></returns>
        private List<string> GetValidTokensForAlignmentConstraint(List<string> expressionTokens)
        {
            var validToken = new List<string>();
            try
            {
                foreach (var expression in expressionTokens)
                {
                    // Tokens are trimmed, and the trimmed text is what is kept. Later lookups and
                    // replacements therefore use the text without surrounding spaces.
                    var token = expression.Trim();
                    var tokenwithoutIndex = token;
                    if (token.Contains("[") || token.Contains("."))
                    {
                        tokenwithoutIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && string.Equals(variable.Name,
                                                                         tokenwithoutIndex,
                                                                         StringComparison.InvariantCultureIgnoreCase)))
                    {
                        validToken.Add(token);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GetValidTokensForAlignmentConstraint", ex);
            }
            return validToken;
        }

        public List<string> GetStringsWhichNeedPushForAlignmentConstraint(string expression)
        {
            // A new list replaces the old one, so written operands never carry over from an
            // earlier block.
            _listNeedPush = new List<string>();
            try
            {
                if (expression == null)
                {
                    return _listNeedPush;
                }

                var str = Regex.Replace(expression, @"\s+", " "); //replaces 1 or multiple whitespaces to 1 whitespace
                // In a CAL block the written operands are the values after '=>'. For 'CAL F(IN:=a,
                // OUT=>b)' the match is 'b'. Only names found in the alignment list, after
                // dropping an index, are kept.
                if (expression.ToUpper().Contains("CAL "))
                {
                    MatchCollection matchcoll = Regex.Matches(expression, @"(?<=[\p{L}\w]{1,}\s*=>\s*)(%?[\p{L}\w]{1,}\s*)(?=,*\)*)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    foreach (Match m in matchcoll)
                    {
                        var variableTagExlucingIndex = m.Value;
                        variableTagExlucingIndex = variableTagExlucingIndex.Trim();
                        if (variableTagExlucingIndex.Contains("["))
                        {
                         variableTagExlucingIndex = Regex.Match(variableTagExlucingIndex, @"[\s*\p{L}\w]{1,}(?=\[\s*%?\w*\d*_*\s*\])").ToString();
                        }
                        if (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && string.Equals(variable.Name,
                                                                                                                    variableTagExlucingIndex,
                                                                                                                    StringComparison.InvariantCultureIgnoreCase)))
                        {
                            _listNeedPush.Add(m.Value.Trim());
                        }
                    }
                }
                else
                {
                    // Otherwise the text, with whitespace collapsed, is cut at 'ST ' or 'ST%' in
                    // any of the four casings. The piece after the first cut is the stored
                    // operand, so 'LD x ST y' gives 'y'. When no marker is present, reading the
                    // second piece throws. The catch logs it, and the list stays empty.
                    var stParts = str.Split(new[] { "ST ", "sT ", "St ", "st ", "ST%", "sT%", "St%", "st%" }, StringSplitOptions.None);
                    var variableTagExlucingIndex = stParts[1].Trim();
                    if (stParts[1].Contains("[") || stParts[1].Contains("."))
                    {
                        variableTagExlucingIndex = Regex.Match(stParts[1], @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)").ToString();
                    }
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && string.Equals(variable.Name,
                                                                                                                   variableTagExlucingIndex,
                                                                                                                   StringComparison.InvariantCultureIgnoreCase)))
                    {
                        _listNeedPush.Add(stParts[1].Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GetStringsWhichNeedPush", ex);
            }
            // Found operands are also added to WriteDirectAddress, which the descriptor analysis
            // statistics read. This step runs after an exception too.
            WriteDirectAddress.AddRange(_listNeedPush);
            return _listNeedPush;
        }

        /// <summary>
        /// checks whether odd address variables are present in the given ST code or not
        /// </summary>
        /// <param name="inputStProgram"></param>
        /// <returns></returns>
        public bool CheckProgramContainsOddAddressVariable(string inputStProgram)
        {
            // A name counts only as a whole word: the characters just before and after it must not
            // be letters, digits or underscores, and the start or end of the text counts as a
            // boundary. With a listed name 'Val', 'LD Value' does not count but 'ST Val' does. The
            // search stops at the first word that counts.
            const string startAndEndVarTagDelimiter = "[a-zA-Z0-9_]+";
            var hasOddAddressVariable = false;

            if (string.IsNullOrEmpty(inputStProgram))
            {
                return hasOddAddressVariable;
            }
            foreach (var variable in UnityVariablesNeedAlignmentCorectionList)
            {
                if (variable.Name != null)
                {
                    // Each case-insensitive occurrence of each name is examined in turn.
                    var indexOfVariableTag = inputStProgram.IndexOf(variable.Name, StringComparison.OrdinalIgnoreCase);
                    while (indexOfVariableTag >= 0 && !hasOddAddressVariable)
                    {
                        var charBeforeVarTag = string.Empty;
                        var charAfterVarTag = string.Empty;
                        if (indexOfVariableTag > 0)
                        {
                            charBeforeVarTag = inputStProgram.Substring(indexOfVariableTag - 1, 1);
                        }

                        if (inputStProgram.Length > indexOfVariableTag + variable.Name.Length)
                        {
                            charAfterVarTag = inputStProgram.Substring(indexOfVariableTag + variable.Name.Length, 1);
                        }

                        var isCharbeforStartValid = Regex.IsMatch(charBeforeVarTag, startAndEndVarTagDelimiter);
                        var isCharAfterStartValid = Regex.IsMatch(charAfterVarTag, startAndEndVarTagDelimiter);

                        if (!isCharbeforStartValid && !isCharAfterStartValid)
                        {
                            hasOddAddressVariable = true;
                        }
                        // The next search starts one character after the previous match, so
                        // overlapping occurrences are examined as well.
                        indexOfVariableTag = indexOfVariableTag < inputStProgram.Length ? inputStProgram.IndexOf(variable.Name, indexOfVariableTag + 1, StringComparison.OrdinalIgnoreCase) : -1;
                    }
                }
            }

            return hasOddAddressVariable;
        }

        /// <summary>
        /// Checks if there is any odd address variable present in ST expression
        /// If yes return true else return false
        /// </summary>
        /// <param name="stExpression"></param>
        /// <returns></returns>
        public bool CheckStExpressionContainsOddAddressVariable(string stExpression)
        {
            // Applies the same whole-word test to a single block instead of a whole section.
            return CheckProgramContainsOddAddressVariable(stExpression);
        }

        private void UpdateAnalysisDataForInvalidDescriptors(string programTask, string programName)
        {
            // The helper is created for each call, so it holds no state between sections.
            var analyzeHelper = new SOCUtility.Statistics.AnalyzeHelper();
            // Analysis reports from WriteDirectAddress; conversion writes the detailed report only
            // in StraightMode, or in DetailedMode with the descriptor setting.
            if (PerformOnlyAnalysis)
            {
                analyzeHelper.UpdateInvalidDescriptorStatisticsData(programTask, WriteDirectAddress);
            }
            else if (ConversionMode == ConversionMode.StraightMode
                     || (ConversionMode == ConversionMode.DetailedMode && FixInvalidDirectDesc))
            {
                analyzeHelper.UpdateDetailedReportForInvalidDesc(programTask, programName,
                                                         ProgramSectionType.InstructionList,
                                                         DetailedReportGenerator.GetDetailedConversionReport());
            }
        }

        private string ResolveInvalidDescriptors(string iLSourceNode)
        {
            StringBuilder sb = new StringBuilder();
            // Uses the same block split as ResolveAlignmentConstraint. A CAL block runs to the
            // next following line that ends with ')', a store line closes a block, and the
            // remaining lines form a final block.
            var hasCALCommand = false;
            try
            {
                            
                var ILexpression = new List<string>();
                ILexpression.AddRange(iLSourceNode.Split(new[] { "\r\n" }, StringSplitOptions.None));
                // The text is split on CRLF and the last part is dropped when it is the empty
                // remainder after a final CRLF. Empty input gives no lines.
                if (ILexpression[ILexpression.Count - 1] == string.Empty)
                    ILexpression.RemoveAt(ILexpression.Count - 1);
                var sTOrCALBlocks = new List<string>();
                var stoastCalBlockExpression = new StringBuilder();

                foreach (var ilLine in ILexpression)
                {
                    //%KD/%MD/%MF/%KF only in ST (CAL allowed)
                    if (ilLine.ToUpper().Contains("CAL "))
                    {
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                        hasCALCommand = true;
                    } 
                    else if (hasCALCommand)
                    {
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                        if (ilLine.EndsWith(")"))
                        {
                            hasCALCommand = false;
                            sTOrCALBlocks.Add(stoastCalBlockExpression.ToString());
                            stoastCalBlockExpression.Clear();
                        }
                    }
                    else if (Regex.IsMatch(ilLine, StoreInstruction, RegexOptions.IgnoreCase))
                    {
                        // As in the alignment split, only a line whose instruction is ST or STN
                        // ends a block here.
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                        sTOrCALBlocks.Add(stoastCalBlockExpression.ToString());
                        stoastCalBlockExpression.Clear();
                    }
                    else
                    {
                        stoastCalBlockExpression.Append(ilLine + Environment.NewLine);
                    }
                }


                if (!string.IsNullOrEmpty(stoastCalBlockExpression.ToString()))
                {
                    sTOrCALBlocks.Add(stoastCalBlockExpression.ToString());
                }

                foreach (var block in sTOrCALBlocks)
                {
                    var exp = block;
                    // A block that uses any of the four descriptor forms, in any case, is
                    // converted. Other blocks are copied with one extra Environment.NewLine.
                    if (exp.ToUpper().Contains("%MD")
                        || exp.ToUpper().Contains("%KD")
                        || exp.ToUpper().Contains("%MF")
                        || exp.ToUpper().Contains("%KF"))
                    {
                        exp = GenerateInvalidDescriptorResolvedExpression(block);
                    }
                    else
                    {
                        exp = block + Environment.NewLine;
                    }
                    sb.Append(exp);
                }
            }
            catch (Exception ex)
            {
                // On an exception the text built so far is returned. Convert treats an empty
                // result as no change.
                LogManager.WriteErrorLog("ILConverter", "ResolveInvalidDescriptors", ex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// generates the out program which contains IL codes which are generated for invalid descriptors found in input program
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        private string GenerateInvalidDescriptorResolvedExpression(string expression)
        {
            var sb = new StringBuilder();
            try
            {
                // Renames descriptor tokens and fills PullList and PushList for this block.
                var outProgramPart = ConvertExpressionForInvalidDescriptor(expression);

                string commentDeclaration = string.Empty;
                // Splits off the leading comment in the same way as the alignment path, keeping it
                // on its own line.
                var indexOfCommentEndSymbol = outProgramPart.LastIndexOf("*)", StringComparison.CurrentCulture);
                if (indexOfCommentEndSymbol > 0)
                {
                    commentDeclaration = outProgramPart.Substring(0, indexOfCommentEndSymbol) + "*)" + Environment.NewLine;
                    outProgramPart = outProgramPart.Substring(indexOfCommentEndSymbol + "*)".Length);
                    outProgramPart = GetSpaceOptimizedString(outProgramPart);
                }

                if (!PerformOnlyAnalysis)
                {
                    var pullStatement = GetPullStatementsOfExpression();
                    var pushStatement = GetPushStatementsOfExpression();

                    sb.Append(commentDeclaration);
                                       
                    // The layout differs slightly from the alignment path: here the pull block
                    // gets a trailing line break, and the push block gets none. Pulls still come
                    // before the code and pushes after it.
                    if (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode)
                    {
                        sb.Append(pullStatement+Environment.NewLine);
                    }

                    sb.Append(outProgramPart + Environment.NewLine);

                    if (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode)
                    {
                        sb.Append(pushStatement);
                    }
                }

                // Clears the statement lists in analysis too, so that the next block starts with
                // empty lists.
                CleanUpTemporaryData();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("IlConverter", "GenerateInvalidDescriptorResolvedExpression", ex);
            }
            return sb.ToString();
        }

        private string GetPullStatementsOfExpression()
        {
            // Each pull statement is wrapped in line breaks, so consecutive statements have a
            // blank line between them. The joined text goes to the model's flip-flop sections for
            // the current section type, even when it is empty.
            var statements = new StringBuilder();
            foreach (var pullStatement in PullList)
            {
                statements.Append(Environment.NewLine);
                statements.Append(pullStatement);
                statements.Append(Environment.NewLine);
            }
            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", statements.ToString());
            return statements.ToString();
        }

        private string GetPushStatementsOfExpression()
        {
            // Each push statement is followed by one line break. The joined text goes to the
            // flip-flop sections, as it does for pulls.
            var statements = new StringBuilder();
            foreach (var pushStatement in PushList)
            {
                statements.Append(pushStatement);
                statements.Append(Environment.NewLine);
            }
            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", statements.ToString());
            return statements.ToString();
        }

        private void CleanUpTemporaryData()
        {
            // Only the statement lists are cleared here. The token maps are cleared by the
            // Convert... methods.
            PullList.Clear();
            PushList.Clear();
           
        }

        /// <summary>
        /// iterates over the expression list and finds the new variable list
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        private string ConvertExpressionForInvalidDescriptor(string expression)
        {
            try
            {
                // An expression without any of the four descriptor forms passes through unchanged,
                // apart from the CR/LF collapse at the end.
                if (expression != null && (expression.ToUpper().Contains("%MD")
                                                         || expression.ToUpper().Contains("%MF")
                                                         || expression.ToUpper().Contains("%KD")
                                                         || expression.ToUpper().Contains("%KF")))
                {
                    ParseAndGenerateForInvalidDecsriptor(expression);

                    if (!PerformOnlyAnalysis)
                    {
                        foreach (var t in _validTokens)
                        {
                            var parameters = _expressionMapping[t];
                            // A token used more than once is replaced through a regex with the tag
                            // followed by a space. The negative lookahead stops a match before
                            // ':', '[' or a word character. For the token '%MD10', neither
                            // '%MD100' nor '%MD10[' is touched.
                            if (CountStringOccurrences(expression, t) > 1)
                            {
                                var pattern = Regex.Escape(t) + @"\s*(?=:=)*\s*(?!:|\[|\w+)";

                                var replaceFrom = parameters[0] + " ";
                                expression = Regex.Replace(expression, pattern, replaceFrom);
                            }
                            else
                            {
                                // A single occurrence is replaced by position. A space is inserted
                                // when the character before it is not whitespace, so 'ST%MD4'
                                // becomes 'ST', a space, and the tag.
                                var keyStartIndex = expression.IndexOf(t, StringComparison.Ordinal);
                                if (keyStartIndex > 0)
                                {
                                    expression = char.IsWhiteSpace(expression[keyStartIndex - 1])
                                                     ? expression.Replace(t, parameters[0])
                                                     : expression.Replace(t, " " + parameters[0]);
                                }
                                else if (keyStartIndex == 0)
                                {
                                    expression = expression.Replace(t, parameters[0]);
                                }
                            }
                        }
                    }

                    // Cleared only when the expression held a descriptor, because otherwise the
                    // maps were not filled.
                    _validTokens.Clear();
                    _expressionMapping.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "ParseAndGenerate", ex);
            }
            expression = Regex.Replace(expression, @"[\r\n]{2,}", Environment.NewLine);
            return expression;
        }

        private bool CheckIfExpressionIsComment(string expression)
        {
            // An empty expression also counts as a comment, so the parsers return at once for it.
            return (expression.StartsWith("(*") && expression.EndsWith("*)")) || expression == string.Empty;
        }

        private string GetExpressionByExcludingComments(string expressionWithComments)
        {
            var expression = expressionWithComments;
            try
            {
                var commentIndexSymbol = "*)";
                // With no '*)', or with one at index 0, the text is returned unchanged. On an
                // error the original text is returned.
                var indexOfCommentEndSymbol = expressionWithComments.LastIndexOf(commentIndexSymbol, StringComparison.CurrentCulture);
                if (indexOfCommentEndSymbol > 0)
                {
                    expression = expressionWithComments.Substring(indexOfCommentEndSymbol + commentIndexSymbol.Length);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GetExpressionByExcludingComments", ex);
            }

            return expression;
        }

        public void GetStringsWhichNeedPushForInvalidDescriptor(string expression)
        {
            try
            {
                // Clears the list in place. The CAL branch then replaces it with a new list.
                _listNeedPush.Clear();
                if (expression == null)
                {
                    return;
                }

                var str = Regex.Replace(expression, @"\s+", " "); //replaces 1 or multiple whitespaces to 1 whitespace
                if (expression.ToUpper().Contains("CAL "))
                {
                    // Every value after '=>' is kept here, without the alignment-list filter that
                    // the alignment path applies.
                    _listNeedPush = (from Match m in Regex.Matches(expression, @"(?<=\w+\s*=>\s*)(%?\w+\s*)(?=,*\)*)", RegexOptions.Singleline | RegexOptions.IgnoreCase) select m.Value.Trim()).ToList();

                }
                else
                {
                    // The text after the first store marker is taken as the written operand, so
                    // 'ST %MD4' gives '%MD4'. As in the alignment path, text without a marker
                    // throws on reading the second piece, and the catch logs it.
                    var stParts = str.Split(new[] { "ST ", "sT ", "St ", "st ", "ST%", "sT%", "St%", "st%" }, StringSplitOptions.None);
                    _listNeedPush.Add(stParts[1].Trim());
                }
                // Recorded in WriteDirectAddress for the descriptor statistics in analysis.
                WriteDirectAddress.AddRange(_listNeedPush);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GetStringsWhichNeedPush", ex);
            }
        }

        /// <summary>
        /// Identifies whether each token of expression is direct variable declaration or not - if so retrieve them and proceed with further simulation processing,
        /// else ignore them
        /// </summary>
        /// <param name="expressionTokens"></param>
        /// <returns></returns>
        private List<string> GetValidTokensForInvalidDescriptor(List<string> expressionTokens)
        {
            var validTokens = new List<string>();

            foreach (var expression in expressionTokens)
            {
                var token = expression.Trim();
                // Keeps tokens that contain '%', cut so they start at the first '%'. '%MD4' stays
                // as it is, and 'ST%MD4' becomes '%MD4'. The descriptor kind is checked later.
                if (token.StartsWith("%"))
                {
                    validTokens.Add(token);
                }
                else if (token.Contains("%"))
                {
                    var start_index = token.IndexOf("%", StringComparison.Ordinal);
                    token = token.Substring(start_index);
                    validTokens.Add(token);
                }
            }

            return validTokens;
        }

        private void ParseAndGenerateForInvalidDecsriptor(string expression)
        {
            try
            {
                if (CheckIfExpressionIsComment(expression))
                {
                    return;
                }

                expression = GetExpressionByExcludingComments(expression);

                var expressions = new List<string>();
                #region Parse IL Tokens
                expressions.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.None));
                // Written operands are collected before any token is processed, because the
                // push-or-pull choice consumes them.
                GetStringsWhichNeedPushForInvalidDescriptor(expression);
                expressions.RemoveAll(x => x == string.Empty);
                expressions = GetValidTokensForInvalidDescriptor(expressions);

                foreach (var token in expressions)
                {
                    if (token.All(char.IsDigit) || token.Trim() == string.Empty)   // skip all constants
                    {
                        continue;
                    }

                    // Repeated tokens are processed once per occurrence. In 'LD %MD2' followed by
                    // 'ST %MD2', the first occurrence gets the push and the second gets a pull,
                    // because the choice follows call order rather than position.
                    GenerateAndUpdateVariableParametersForInvalidDescriptors(token);

                    // Analysis stops after the tag check, so no statements are built.
                    if (PerformOnlyAnalysis) continue;

                    GenerateAndUpdatePushPullStatementsForInvalidDescriptors(token);

                }
                #endregion
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "ParseAndGenerate", ex);
            }
        }

        private bool GenerateAndUpdateVariableParametersForInvalidDescriptors(string token)
        {
            var isParamAdded = false;

            try
            {
                string originalVariableName = string.Empty;
                if (token.ToUpper().Contains("%MD")
                    || token.ToUpper().Contains("%MF")
                    || token.ToUpper().Contains("%KD")
                    || token.ToUpper().Contains("%KF"))
                {
                    // Analysis only passes the token to the tag generator's Analyze.
                    if (PerformOnlyAnalysis)
                    {
                        var handler = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token) as IVariableTagGenerator;
                        if (handler != null)
                        {
                            handler.Analyze(token);
                        }
                    }
                    else
                    {
                        var tagName = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);
                        // A tag longer than MaxTagCharAllowed is shortened, always with the
                        // tagged-index form. This path does not look at the length of the base
                        // name.
                        if (tagName.Length > MaxTagCharAllowed)
                        {
                            originalVariableName = tagName;
                            tagName = _tagModifier.GetNewVariableNameTaggedIndexVar(tagName);
                        }
                        if (tagName != "NOT_SUPPORTED")
                        {
                            isParamAdded = true;
                        }
                        else
                        {
                            LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                        }


                        // Type and address are generated before the support check, but they are
                        // used only when the tag is supported.
                        var typeName = VariableManager.VariableTypeGenFactory.GetDirectAddressHandler(token).GenerateVariableType(token);
                        var addr = VariableManager.VariableAddrGenFactory.GetDirectAddressHandler(token).GenerateVariableAddress(token);
                        if (isParamAdded)
                        {
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(token, tagName, typeName, typeName, addr);

                            // The token is added to _validTokens once per occurrence, while the
                            // map entry is added only once.
                            _validTokens.Add(token);
                            if (string.IsNullOrEmpty(originalVariableName))
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementInvalidDesc") as string,
                                                                   token, tagName);
                            }
                            else
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(Resources.ResourceLoader.GetResource("DataReplacementInvalidDescVariableName") as string,
                                                                   token, originalVariableName, tagName);
                            }

                            //Add data to dictionary
                            if (!_expressionMapping.ContainsKey(token))
                            {
                                _expressionMapping.Add(token, new List<string> { tagName, addr, typeName });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAndUpdateVariableParametersForInvalidDescriptors", ex);
            }

            return isParamAdded;
        }

        private bool CheckIsPushNeeded(string varTag)
        {
            // Compares exactly, including case. The matching entry is removed and the method
            // returns at once, so the list is not enumerated after the change. Each entry grants
            // one push.
            foreach (var item in _listNeedPush)
            {
                if (item == varTag)
                {
                    _listNeedPush.Remove(varTag);
                    return true;
                }
            }
            return false;
        }

        private void GenerateAndUpdatePushPullStatementsForInvalidDescriptors(string token)
        {
            try
            {
                if (token.ToUpper().Contains("%MD")
                   || token.ToUpper().Contains("%MF")
                   || token.ToUpper().Contains("%KD")
                   || token.ToUpper().Contains("%KF"))
                {
                    IVariable varParams;
                    // Looks up ConverterAddedVariables by the token. Without an entry, for example
                    // when the tag was not supported, no statement is built.
                    _unityModel.GetVariableInstancesData().ConverterAddedVariables.TryGetValue(token, out varParams);
                    if (varParams == null)
                    {
                        return;
                    }
                    //If direct addressing variable is used with memory move (MOVE INT DINT , DINT INT) instruction only PUSH is happens if it is used with any other IL/ST instruction it will not have push so it is need to determine PUSH or PULL
                    if (CheckIsPushNeeded(token))
                    {
                        // The direct-address handler builds the statement from the descriptor and
                        // the registered variable name. As in the alignment path, the flip-flop
                        // sections receive it before UpdatePushPullStatement rewrites it.
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, varParams.Name, "PUSH");
                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", PushPullStatement);
                        if (!string.IsNullOrEmpty(PushPullStatement))
                        {
                            PushPullStatement = UpdatePushPullStatement(PushPullStatement);
                            PushList.Add(PushPullStatement);
                        }

                    }
                    else
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, varParams.Name, "PULL");
                        _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", PushPullStatement);
                        if (!string.IsNullOrEmpty(PushPullStatement))
                        {
                            PushPullStatement = UpdatePushPullStatement(PushPullStatement);
                            PullList.Add(PushPullStatement);
                        }
                    }

                    // Registers the instance named in the final statement, whether it was a push
                    // or a pull.
                    if (PushPullStatement != string.Empty)
                    {
                        GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAndUpdatePushPullStatementsForInvalidDescriptors", ex);
            }
        }

        [ExcludeFromCodeCoverage]
        private List<string> DataPushNodeGeneratorArrayVar(string pushLD)
        {

            List<string> pushNodes = new List<string>();
            try
            {
                // Extracts the IN value and the '%' target after 'OUT =>'. For 'F(IN := n, OUT =>
                // %A[i*2]);' it returns ' n' and ' %A[i*2]'. Each keeps its leading space, because
                // the match can start right after ':=' or '=>'. A part that is not found gives an
                // empty string.
                var datalength = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)", RegexOptions.IgnoreCase);
                var outAddrressvar = Regex.Match(pushLD, @"(?<=OUT\s*=>)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);
                pushNodes.Add(datalength.ToString());
                pushNodes.Add(outAddrressvar.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "DataPushNodeGeneratorArrayVar", ex);
            }
            return pushNodes;

        }

        [ExcludeFromCodeCoverage]
        private List<string> DataPullNodeGeneratorArrayVar(string pullLD)
        {
            List<string> pullNodes = new List<string>();
            try
            {
                // The pull mirror of the push form: it takes the '%' source after 'IN :=' and the
                // value after 'OUT =>', which must be followed by ');'.
                var inAddrressvar = Regex.Match(pullLD, @"(?<=IN\s*:=)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var datalength = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                pullNodes.Add(inAddrressvar.ToString());
                pullNodes.Add(datalength.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "DataPullNodeGeneratorArrayVar", ex);
            }
            return pullNodes;
        }

        [ExcludeFromCodeCoverage]
        private List<string> DataPushNodeGeneratorSingleVar(string pushLD)
        {
            List<string> pushNodes = new List<string>();
            try
            {
                // Returns [IN value, LOW target, HIGH target]. LOW must be followed by a comma and
                // whitespace, and HIGH by ');'. The address characters allowed include '*', '+',
                // ':', brackets and spaces, so 'LOW => %A[i*2]' yields ' %A[i*2]'.
                var datalength = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)", RegexOptions.IgnoreCase);
                var lowAddrressvar = Regex.Match(pushLD, @"(?<=LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var highAddrressvar = Regex.Match(pushLD, @"(?<=HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);
                pushNodes.Add(datalength.ToString());
                pushNodes.Add(lowAddrressvar.ToString());
                pushNodes.Add(highAddrressvar.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "DataPushNodeGeneratorSingleVar", ex);
            }
            return pushNodes;
        }

        [ExcludeFromCodeCoverage]
        private List<string> DataPullNodeGeneratorSingleVar(string pullLD)
        {
            List<string> pullNodes = new List<string>();
            try
            {
                // Returns [LOW source, HIGH source, OUT value] from the ':=' bindings. Both
                // sources must be followed by a comma and whitespace.
                var lowAddrressvar = Regex.Match(pullLD, @"(?<=LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var highAddrressvar = Regex.Match(pullLD, @"(?<=HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var datalength = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                pullNodes.Add(lowAddrressvar.ToString());
                pullNodes.Add(highAddrressvar.ToString());
                pullNodes.Add(datalength.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "DataPullNodeGeneratorSingleVar", ex);
            }
            return pullNodes;
        }
        #region Source Specific Conversions
        public override string UpdatePushPullStatement(string pushPullStatement)
        {
            // For the first family tested, or for the second one in FlipFlopMode, statements are
            // returned untouched. Otherwise they are rewritten into IL CAL form. A null statement
            // stays null.
            if (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "Quantum")
                || (SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "Premium") && FlipFlopMode))
            {
                return pushPullStatement;
            }
            // A statement without '*' needs no index arithmetic. The trailing ';' is dropped and
            // 'CAL ' is put in front, so 'F(IN := x);' becomes 'CAL F(IN := x)'.
            if (pushPullStatement != null && (!pushPullStatement.Contains("*")))
            {
                pushPullStatement = pushPullStatement.TrimEnd(';');
                pushPullStatement = "CAL " + pushPullStatement;
            }
            else if (pushPullStatement != null && (!pushPullStatement.Contains("_Ar")))
            {
                // A statement with an index product but no '_Ar' moves single values. The
                // four-index form is chosen when both LLOW and HHIGH appear.
                if (pushPullStatement.Contains("Push"))
                {
                    if (pushPullStatement.Contains("LLOW") && pushPullStatement.Contains("HHIGH"))
                    {
                        pushPullStatement = UpdatePushStatementSingleDtVar(pushPullStatement);
                    }
                    else
                    {
                        pushPullStatement = UpdatePushStatementSingleVar(pushPullStatement);
                    }
                }

                // Push and Pull are tested separately, so a rewritten push statement is tested
                // again for 'Pull'.
                if (pushPullStatement != null && pushPullStatement.Contains("Pull"))
                {
                    if (pushPullStatement.Contains("LLOW") && pushPullStatement.Contains("HHIGH"))
                    {
                        pushPullStatement = UpdatePullStatementSingleDtVar(pushPullStatement);
                    }
                    else
                    {
                        pushPullStatement = UpdatePullStatementSingleVar(pushPullStatement);
                    }
                }
            }
            else if (pushPullStatement != null)
            {
                // Statements containing '_Ar' move array slices and use one Slice_Index.
                if (pushPullStatement.Contains("Push"))
                {
                    pushPullStatement = UpdatePushStatementArrayVar(pushPullStatement);
                }

                if (pushPullStatement != null && pushPullStatement.Contains("Pull"))
                {
                    pushPullStatement = UpdatePullStatementArrayVar(pushPullStatement);
                }
            }
            return pushPullStatement;
        }

        [ExcludeFromCodeCoverage]
        private string UpdatePullStatementSingleDtVar(string pushPullStatement)
        {
            var builder = new StringBuilder();

            // Precondition: the LLOW source index has the form a*b. Without '*', reading index[1]
            // throws, and nothing here catches it. For ' %A[i*4]' it emits LD i, MUL 4, and then
            // stores the product and the next three values. With i = 2 that gives LLow_Index 8,
            // Low_Index 9, Hi_Index 10 and HHi_Index 11. The four sources are then replaced with
            // the array indexed by those variables.
            var pullStatement = DataPullNodeGeneratorSingleDtVar(pushPullStatement);
            var data = pullStatement[0];
            var variablePart = data.Split('[');
            var index = variablePart[1].TrimEnd(']').Split('*');
            builder.Append("LD " + index[0] + Environment.NewLine);
            builder.Append("MUL " + index[1] + Environment.NewLine);
            builder.Append("ST LLow_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST Low_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST Hi_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST HHi_Index" + Environment.NewLine);
            data = variablePart[0] + "[LLow_Index]";
            var varlow = variablePart[0] + "[Low_Index]";
            var varHigh = variablePart[0] + "[Hi_Index]";
            var varhhHigh = variablePart[0] + "[HHi_Index]";
            pushPullStatement = pushPullStatement.Replace(pullStatement[3], varhhHigh);
            pushPullStatement = pushPullStatement.Replace(pullStatement[2], varHigh);
            pushPullStatement = pushPullStatement.Replace(pullStatement[1], varlow);
            pushPullStatement = pushPullStatement.Replace(pullStatement[0], data);
            pushPullStatement = pushPullStatement.TrimEnd(';');
            builder.Append("CAL " + pushPullStatement + Environment.NewLine);
            return builder.ToString();
        }

        [ExcludeFromCodeCoverage]
        private List<string> DataPullNodeGeneratorSingleDtVar(string pullLD)
        {
            List<string> pullNodes = new List<string>();
            try
            {
                // LOW and HIGH must follow a comma, so their lookbehinds cannot match inside
                // 'LLOW' or 'HHIGH'. LLOW has no such requirement. The list is returned in the
                // order [LLOW, LOW, HIGH, HHIGH, OUT].
                var llowAddrressvar = Regex.Match(pullLD, @"(?<=,\s*LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var lhighAddrressvar = Regex.Match(pullLD, @"(?<=,\s*HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var llhighAddrressvar = Regex.Match(pullLD, @"(?<=LLOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var llhhighAddrressvar = Regex.Match(pullLD, @"(?<=,\s*HHIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var datalength = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                pullNodes.Add(llhighAddrressvar.ToString());
                pullNodes.Add(llowAddrressvar.ToString());
                pullNodes.Add(lhighAddrressvar.ToString());
                pullNodes.Add(llhhighAddrressvar.ToString());
                pullNodes.Add(datalength.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "DataPullNodeGeneratorSingleDtVar", ex);
            }
            return pullNodes;
        }

        [ExcludeFromCodeCoverage]
        private List<string> DataPushNodeGeneratorSingleDtVar(string pushLD)
        {
            List<string> pushNodes = new List<string>();
            try
            {
                // Returns [IN, LLOW, LOW, HIGH, HHIGH] taken from the '=>' bindings. HHIGH must be
                // the last binding, followed by ');'.
                var datalength = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)", RegexOptions.IgnoreCase);
                var lowAddrressvar = Regex.Match(pushLD, @"(?<=,\s*LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var highAddrressvar = Regex.Match(pushLD, @"(?<=,\s*HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var llowAddrressvar = Regex.Match(pushLD, @"(?<=LLOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                var lhighAddrressvar = Regex.Match(pushLD, @"(?<=,\s*HHIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);
                pushNodes.Add(datalength.ToString());
                pushNodes.Add(llowAddrressvar.ToString());
                pushNodes.Add(lowAddrressvar.ToString());
                pushNodes.Add(highAddrressvar.ToString());
                pushNodes.Add(lhighAddrressvar.ToString());

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "DataPushNodeGeneratorSingleDtVar", ex);
            }
            return pushNodes;
        }

        [ExcludeFromCodeCoverage]
        private string UpdatePushStatementSingleDtVar(string pushPullStatement)
        {
            var builder = new StringBuilder();

            // Builds the same index code as the pull form, but from the LLOW target, which is node
            // 1. Node 0 is the IN value and stays unchanged.
            var pushStatement = DataPushNodeGeneratorSingleDtVar(pushPullStatement);
            var varPart = pushStatement[1];
            var variablePart = varPart.Split('[');
            var index = variablePart[1].TrimEnd(']').Split('*');
            builder.Append("LD " + index[0] + Environment.NewLine);
            builder.Append("MUL " + index[1] + Environment.NewLine);
            builder.Append("ST LLow_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST Low_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST Hi_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST HHi_Index" + Environment.NewLine);
            varPart = variablePart[0] + "[LLow_Index]";
            var varlow = variablePart[0] + "[Low_Index]";
            var varHigh = variablePart[0] + "[Hi_Index]";
            var varhhHigh = variablePart[0] + "[HHi_Index]";
            pushPullStatement = pushPullStatement.Replace(pushStatement[4], varhhHigh);
            pushPullStatement = pushPullStatement.Replace(pushStatement[3], varHigh);
            pushPullStatement = pushPullStatement.Replace(pushStatement[2], varlow);
            pushPullStatement = pushPullStatement.Replace(pushStatement[1], varPart);
            pushPullStatement = pushPullStatement.TrimEnd(';');
            builder.Append("CAL " + pushPullStatement + Environment.NewLine);
            return builder.ToString();
        }

        [ExcludeFromCodeCoverage]
        private string UpdatePullStatementArrayVar(string pushPullStatement)
        {
            var builder = new StringBuilder();

            // For the IN source ' %A[i*2]' it emits LD i, MUL 2, ST Slice_Index, and rewrites the
            // source as ' %A[Slice_Index]'. Any text after ']' is kept after the new index.
            var pullStatement = DataPullNodeGeneratorArrayVar(pushPullStatement);
            var inAddrress = pullStatement[0];
            var variablePart = inAddrress.Split('[');
            var index = variablePart[1].Split(']');
            var offsetData = index[0].Split('*');
            builder.Append("LD " + offsetData[0] + Environment.NewLine);
            builder.Append("MUL " + offsetData[1] + Environment.NewLine);
            builder.Append("ST Slice_Index" + Environment.NewLine);
            inAddrress = variablePart[0] + "[Slice_Index]" + index[1];
            pushPullStatement = pushPullStatement.Replace(pullStatement[0], inAddrress);
            pushPullStatement = pushPullStatement.TrimEnd(';');
            builder.Append("CAL " + pushPullStatement + Environment.NewLine);
            return builder.ToString();
        }

        [ExcludeFromCodeCoverage]
        private string UpdatePushStatementArrayVar(string pushPullStatement)
        {
            var builder = new StringBuilder();
            // Does the same as the pull form, applied to the OUT target. 'F(IN := n, OUT =>
            // %A[i*2]);' becomes LD i, MUL 2, ST Slice_Index, followed by 'CAL F(IN := n, OUT =>
            // %A[Slice_Index])'.
            var pushStatement = DataPushNodeGeneratorArrayVar(pushPullStatement);
            var outAddrress = pushStatement[1];
            var variablePart = outAddrress.Split('[');
            var index = variablePart[1].Split(']');
            var offsetData = index[0].Split('*');
            builder.Append("LD " + offsetData[0] + Environment.NewLine);
            builder.Append("MUL " + offsetData[1] + Environment.NewLine);
            builder.Append("ST Slice_Index" + Environment.NewLine);
            outAddrress = variablePart[0] + "[Slice_Index]" + index[1];
            pushPullStatement = pushPullStatement.Replace(pushStatement[1], outAddrress);
            pushPullStatement = pushPullStatement.TrimEnd(';');
            builder.Append("CAL " + pushPullStatement + Environment.NewLine);
            return builder.ToString();
        }

        [ExcludeFromCodeCoverage]
        private string UpdatePullStatementSingleVar(string pushPullStatement)
        {
            var builder = new StringBuilder();
            // Builds two consecutive indexes from the LOW source. For ' %A[i*2]' with i = 3, the
            // code stores 6 in Low_Index and 7 in Hi_Index. The HIGH and LOW sources are then
            // replaced with the array indexed by Hi_Index and Low_Index.
            var pullStatement = DataPullNodeGeneratorSingleVar(pushPullStatement);
            var lowData = pullStatement[0];
            var variablePart = lowData.Split('[');
            var index = variablePart[1].TrimEnd(']').Split('*');
            builder.Append("LD " + index[0] + Environment.NewLine);
            builder.Append("MUL " + index[1] + Environment.NewLine);
            builder.Append("ST Low_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST Hi_Index" + Environment.NewLine);
            lowData = variablePart[0] + "[Low_Index]";
            var varHigh = variablePart[0] + "[Hi_Index]";
            pushPullStatement = pushPullStatement.Replace(pullStatement[1], varHigh);
            pushPullStatement = pushPullStatement.Replace(pullStatement[0], lowData);
            pushPullStatement = pushPullStatement.TrimEnd(';');
            builder.Append("CAL " + pushPullStatement + Environment.NewLine);
            return builder.ToString();
        }

        [ExcludeFromCodeCoverage]
        private string UpdatePushStatementSingleVar(string pushPullStatement)
        {

            var builder = new StringBuilder();
            // The push counterpart takes the index from the LOW target, which is node 1. Node 2,
            // the HIGH target, is replaced with the Hi_Index form.
            var pushStatement = DataPushNodeGeneratorSingleVar(pushPullStatement);
            var varData = pushStatement[1];
            var variablePart = varData.Split('[');
            var index = variablePart[1].TrimEnd(']').Split('*');
            builder.Append("LD " + index[0] + Environment.NewLine);
            builder.Append("MUL " + index[1] + Environment.NewLine);
            builder.Append("ST Low_Index" + Environment.NewLine);
            builder.Append("ADD 1" + Environment.NewLine);
            builder.Append("ST Hi_Index" + Environment.NewLine);
            varData = variablePart[0] + "[Low_Index]";
            var varHigh = variablePart[0] + "[Hi_Index]";
            pushPullStatement = pushPullStatement.Replace(pushStatement[2], varHigh);
            pushPullStatement = pushPullStatement.Replace(pushStatement[1], varData);
            pushPullStatement = pushPullStatement.TrimEnd(';');
            builder.Append("CAL " + pushPullStatement + Environment.NewLine);
            return builder.ToString();

        }

        private void GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(string pushPullStatement)
        {
            try
            {
                var dfbDetails = new List<string>();
                // Only the first name and type pair found is registered.
                dfbDetails = PushPullInstanceGenerator(pushPullStatement);
                if (dfbDetails != null && dfbDetails.Count > 0)
                {
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(dfbDetails[0], dfbDetails[0], dfbDetails[1], dfbDetails[1], string.Empty);
                }
                // Registers Low_Index, Hi_Index and Slice_Index as INT variables after every
                // statement, whether or not an instance was found.
                _unityModel.GetVariableInstancesData().UpdateVariablelist("Low_Index", "Low_Index", "INT", "INT", string.Empty);
                _unityModel.GetVariableInstancesData().UpdateVariablelist("Hi_Index", "Hi_Index", "INT", "INT", string.Empty);
                _unityModel.GetVariableInstancesData().UpdateVariablelist("Slice_Index", "Slice_Index", "INT", "INT", string.Empty);

                // The instance is also put in the map, with its type at index 1. It is not added
                // to _validTokens, so no text is replaced for it.
                if (dfbDetails != null && dfbDetails.Count > 0 && !_expressionMapping.ContainsKey(dfbDetails[0]))
                {
                    _expressionMapping.Add(dfbDetails[0], new List<string> { dfbDetails[0], dfbDetails[1], string.Empty });
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor", ex);
            }
        }

        //check for the key
        private List<string> PushPullInstanceGenerator(string pushPullStatement)
        {
            var dfbDetails = new List<string>();
            try
            {
                // Each test that matches appends an instance name and then its DFB type, so pairs
                // occupy even and odd slots. 'Pull_MD' does not match inside 'Pull_ArMD', which
                // keeps the array forms and single forms apart. A statement containing 'Push_MF'
                // gives ['Push_MF', 'REAL_AS_INTS']. When no name is found the list is empty.
                if (pushPullStatement.Contains("Pull_MD"))
                {
                    dfbDetails.Add("Pull_MD");
                    dfbDetails.Add("INTS_AS_DINT");
                }

                if (pushPullStatement.Contains("Push_MD"))
                {
                    dfbDetails.Add("Push_MD");
                    dfbDetails.Add("DINT_AS_INTS");
                }

                if (pushPullStatement.Contains("Pull_ArMD"))
                {
                    dfbDetails.Add("Pull_ArMD");
                    dfbDetails.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Push_ArMD"))
                {
                    dfbDetails.Add("Push_ArMD");
                    dfbDetails.Add("COPY_ARDINT_ARINT");
                }

                if (pushPullStatement.Contains("Pull_KD"))
                {
                    dfbDetails.Add("Pull_KD");
                    dfbDetails.Add("INTS_AS_DINT");
                }

                if (pushPullStatement.Contains("Pull_ArKD"))
                {
                    dfbDetails.Add("Pull_ArKD");
                    dfbDetails.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Pull_MF"))
                {
                    dfbDetails.Add("Pull_MF");
                    dfbDetails.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Push_MF"))
                {
                    dfbDetails.Add("Push_MF");
                    dfbDetails.Add("REAL_AS_INTS");
                }

                if (pushPullStatement.Contains("Pull_ArMF"))
                {
                    dfbDetails.Add("Pull_ArMF");
                    dfbDetails.Add("COPY_ARINT_ARREAL");
                }

                if (pushPullStatement.Contains("Push_ArMF"))
                {
                    dfbDetails.Add("Push_ArMF");
                    dfbDetails.Add("COPY_ARREAL_ARINT");
                }

                if (pushPullStatement.Contains("Pull_KF"))
                {
                    dfbDetails.Add("Pull_KF");
                    dfbDetails.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Pull_ArKF"))
                {
                    dfbDetails.Add("Pull_ArKF");
                    dfbDetails.Add("COPY_ARINT_ARREAL");
                }
            }
            catch (Exception ex)
            {

                LogManager.WriteErrorLog("ILConverter", "PushPullInstanceGenerator", ex);
            }
            return dfbDetails;
        }
        #endregion

        public int CountStringOccurrences(string text, string pattern)
        {
            int count = 0;
            int i = 0;
            // Counts non-overlapping occurrences using an InvariantCulture comparison. 'aaaa'
            // holds 'aa' twice, found at 0 and then at 2. A null text or a null pattern gives 0.
            while (pattern != null && text != null &&
                   (i = text.IndexOf(pattern, i, StringComparison.InvariantCulture)) != -1)
            {
                i += pattern.Length;
                count++;
            }
            return count;
        }

        private string CheckMissingDFBsForIL(string program)
        {
            string missingFeildBusCorrect = program;
            string originalProgram = program;
            var fBMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            foreach (string identifier in fBMappingsManager.TagIdentifiersForIL.Keys)
            {
                // Unlike the deviation pass, this identifier search ignores case. The replacement
                // and the statistics still run in analysis mode, which then returns the text it
                // was given.
                if (fBMappingsManager.IsMissingFuncionBlock(identifier) && missingFeildBusCorrect.IndexOf(identifier, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    string dFBName = fBMappingsManager.TagIdentifiersForIL[identifier];
                    fBMappingsManager.CreateDFBSectionFromDFBName(dFBName);
                    missingFeildBusCorrect = ReplaceFBInIL(missingFeildBusCorrect, dFBName);
                }
            }
            if (PerformOnlyAnalysis)
                return originalProgram;
            return missingFeildBusCorrect;
        }

        [ExcludeFromCodeCoverage]
        private string ReplaceFBInIL(string currentIL, string dfbName)
        {
            var expression = currentIL;
            // Each replacement rule of the named DFB pairs an input regex with an output text. The
            // input is matched ignoring case.
            Dictionary<string, string> replacingExpressions = GetReplacingExpressions(dfbName);
            foreach (string sourceExp in replacingExpressions.Keys)
            {
                string sourceExpWithoutComments = sourceExp;
                string destExp = replacingExpressions[sourceExp];
                Regex regex = new Regex(sourceExpWithoutComments, RegexOptions.IgnoreCase);
                string containsInstanceKeyword = RepalceWithInstance(destExp);
                MatchCollection matchColl = regex.Matches(expression);
                // All matches are found once, on the text before any change. Their count goes to
                // UpdateMissingFFBsStatisticsDataForAnalysis in both modes.
                int i = matchColl.Count;
                int shift = 0;
                var analyzeHelper = new SOCUtility.Statistics.AnalyzeHelper();
                analyzeHelper.UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType,CurrentProjectItem.ProgramType, dfbName, i);
                for (int j = 0; j < i; j++)
                {
                    // An output containing ReplaceWithInstance gets a new instance variable for
                    // each match, so two matches give two different instances.
                    if (containsInstanceKeyword != null)
                    {
                        var createInstanceVariable = SOCUtility.VariableManager.VariableTagGenerator.VarGenForMissingFB.GetInstance().CreateInstanceVariable(dfbName, PerformOnlyAnalysis);
                        string replacingExpWithInstance = destExp.Replace(containsInstanceKeyword, createInstanceVariable);
                        if (!PerformOnlyAnalysis)
                        {
                            string value = matchColl[j].Value;
                            value = regex.Replace(value, replacingExpWithInstance, 1);
                            string completeMessage = string.Format(Resources.ResourceLoader.GetResource("FbMappingInstantCompleteString") as string, dfbName, createInstanceVariable, value);
                            analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, completeMessage);
                        }

                        // Replaces the next original match, searching from its position shifted by
                        // earlier replacements, so matches are taken in order as the text changes.
                        expression = regex.Replace(expression, replacingExpWithInstance, 1, matchColl[j].Index + shift);
                        // Match.Result expands substitutions such as $1 to give the real length of
                        // the replacement. With matches of length 3 at 5 and at 20 and a result of
                        // 7 characters, the first replace adds 4 to shift. The second search then
                        // starts at 24.
                        shift += matchColl[j].Result(replacingExpWithInstance).Length - matchColl[j].Length;
                    }
                    else
                    {
                        if (!PerformOnlyAnalysis)
                        {
                            string value = matchColl[j].Value;
                            // For one family, two output names are swapped for alternates. destExp
                            // is changed only inside the conversion branch, and the changed value
                            // is then used for this match and for all later matches of the same
                            // rule.
                            if (destExp.Equals("GET_4X_Q") && SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            {
                                destExp = "GET_4X_P";
                            }
                            if (destExp.Equals("PUT_4X_Q") && SOCUtility.Common.StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            {
                                destExp = "PUT_4X_P";
                            }
                            value = regex.Replace(value, destExp, 1);
                            string completeMessage = string.Format(Resources.ResourceLoader.GetResource("FbMappingReplacement") as string, matchColl[j], value);
                            analyzeHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, completeMessage);
                        }

                        expression = regex.Replace(expression, destExp, 1, matchColl[j].Index + shift);
                        shift += matchColl[j].Result(destExp).Length - matchColl[j].Length;
                    }
                }

                // After each rule, the two characters backslash and n anywhere in the text become
                // real line breaks.
                expression = UpdateExpressionWithNewLine(expression);
            }
            return expression;
        }

        [ExcludeFromCodeCoverage]
        private string UpdateExpressionWithNewLine(string text)
        {
            text = text.Replace(@"\n", Environment.NewLine);
            return text;
        }

        [ExcludeFromCodeCoverage]
        private string RepalceWithInstance(string destExp)
        {
            if (destExp.Contains("ReplaceWithInstance"))
            {
                return "ReplaceWithInstance";
            }
            return null;
        }

        [ExcludeFromCodeCoverage]
        private Dictionary<string, string> GetReplacingExpressions(string dfbName)
        {
            Dictionary<string, string> replacingExpressions = new Dictionary<string, string>();
            // Selects every Replacement node under an IL element of the DFB whose name attribute
            // equals dfbName. Input attributes must differ between rules, because Dictionary.Add
            // throws on a repeated key.
            XmlNodeList nodeList = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBMappingDoc.SelectNodes("//DFB[@name = '" + dfbName + "']//IL//Replacement");
            if (nodeList != null)
            {
                foreach (XmlNode node in nodeList)
                {
                    if (node != null)
                        if (node.Attributes != null)
                            replacingExpressions.Add(node.Attributes["input"]?.Value, node.Attributes["output"]?.Value);
                }
            }

            return replacingExpressions;
        }
        /// <summary>
        /// Set at the start of Convert. The push/pull helpers and the statistics helpers read its
        /// SectionType, ProgramType and SectionName.
        /// </summary>
        public IUnityProProjectItem CurrentProjectItem { get; set; }

        //M340 System Bit Handling
        private string SystemBitHandlingInIl(string iLSourceNode)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                var ILexpression = new List<string>();
                ILexpression.AddRange(iLSourceNode.Split(new[] { "\r\n" }, StringSplitOptions.None));
                // The last split part is dropped when empty; an empty section yields an empty result.
                if (ILexpression[ILexpression.Count - 1] == string.Empty)
                    ILexpression.RemoveAt(ILexpression.Count - 1);

                // Reads the model from the global utility rather than from _unityModel. The keys
                // of its SystemBitList and SystemWordList are the symbolic names recognized in the
                // code.
                var unitymodel = SOCUtilityManager.GetSOCUtility().UnityModel;
                var unitySystemBitsInfo = unitymodel.GetVariableInstancesData().SystemBitList;
                var unitySystemWordsInfo = unitymodel.GetVariableInstancesData().SystemWordList;
                var systemBitsHandler = SOCUtility.SystembitsHandling.SystemBitsHandler.GetInstanceOfSystemBitHandler();

                foreach (var line in ILexpression)
                {
                    string entireLine = line;
                    string comment = string.Empty;
                    #region separate comment block if it eixists
                    // Text up to and including the last '*)' is split off as comment. '(* c *) LD
                    // %S6' gives the comment '(* c *)' and the code ' LD %S6'. A line with '(*'
                    // but no '*)' becomes comment entirely.
                    if (line.StartsWith("(*") ||
                        line.IndexOf("(*") > 1)
                    {
                        var startindex = line.LastIndexOf("*)");
                        var skipCount = startindex + "*)".Length;
                        if (startindex == -1)
                        {
                            startindex = line.Length - 2;
                            skipCount = line.Length;
                        }
                        comment = line.Substring(0, startindex + 2);

                        entireLine = line.Substring(skipCount);
                    }
                    // A line ending in '*)' is kept entirely as comment, and its code is not
                    // scanned.
                    if (line.EndsWith("*)"))
                    {
                        comment = line.Substring(0, line.Length);
                        entireLine = string.Empty;
                    }
                    #endregion
                    List<string> tokens = new List<string>();
                    tokens.AddRange(entireLine.Split(_terminatingTokens, StringSplitOptions.None));
                    bool isValidSystemWordation = false;
                    bool isValidSystemBit= false;

                    foreach (var item in tokens)
                    {
                        string matchItem = string.Empty;
                        // A token is examined when it is a known symbolic bit or word name, or
                        // when it starts with '%s' in any case.
                        if (((unitySystemBitsInfo.ContainsKey(item.Trim()) ||  unitySystemWordsInfo.ContainsKey(item.Trim()))
                            || item.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                            && item.Trim() != string.Empty)
                        {
                            string temp = item.Trim();
                            matchItem = item.Trim();
                            // The handler turns a symbolic name into an address, while the
                            // counting key keeps the symbolic name. A '%s' token is uppercased for
                            // both the address and the key.
                            if (!item.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                                matchItem = systemBitsHandler.GenerateAdress(item.Trim());
                            else
                                temp = item.Trim().ToUpper();
                            matchItem = matchItem.ToUpper();

                            // An address out of range is skipped entirely: it is not counted and
                            // gets no status check.
                            if (!CheckIsAValidSystemBit(matchItem))
                            {
                                continue;
                            }

                            // '%SW12' and '%SW12.3' count as words, and '%S6' counts as a bit.
                            // Other forms are not counted but still get a status check below.
                            if (Regex.IsMatch(matchItem, @"%SW(\d+)(\.\d+)?$", RegexOptions.IgnoreCase))
                            {
                                if (SystemWordListInIL.ContainsKey(temp))
                                    SystemWordListInIL[temp] = SystemWordListInIL[temp] + 1;
                                else
                                    SystemWordListInIL.Add(temp, 1);
                            }
                            else if (Regex.IsMatch(matchItem, @"%[S](\d+)$", RegexOptions.IgnoreCase))
                            {
                                if (SystemBitListInIL.ContainsKey(temp))
                                    SystemBitListInIL[temp] = SystemBitListInIL[temp] + 1;
                                else
                                    SystemBitListInIL.Add(temp, 1);
                            }
                        }

                        // The bit suffix is dropped before the status lookup, so '%SW12.3' is
                        // looked up as '%SW12'.
                        if (Regex.IsMatch(matchItem, @"%SW(\d+)(\.\d+)"))
                        {
                            matchItem = Regex.Match(matchItem, @"%SW(\d+)").Value;
                        }
                        // Every token gets a status lookup, including tokens that matched nothing.
                        // Those pass an empty string.
                        var matchStatus = (SOCUtility.SystembitsHandling.MatchStatus)systemBitsHandler.GetMatchStatus(matchItem, (unitymodel.GetProjectFamily()));
                        if (matchStatus == SOCUtility.SystembitsHandling.MatchStatus.NotSupported)
                        {
                            // A not-supported status sets SystemBitWordHasBeenProvided on
                            // _unityModel and sets the word flag. The bit flag also needs a
                            // non-empty address, and when it is set it selects the second message.
                            isValidSystemWordation = true;
                            _unityModel.SystemBitWordHasBeenProvided = true;
                        }

                        if (!string.IsNullOrEmpty(matchItem) 
                            && matchStatus == SOCUtility.SystembitsHandling.MatchStatus.NotSupported)
                        {
                            isValidSystemBit = true;
                        }

                    }
                        // Analysis writes no lines, so the returned text is then empty. Conversion
                        // writes back the comment and the code, adds the message to flagged lines,
                        // and ends each line with CRLF.
                        if (!PerformOnlyAnalysis)
                        {
                            if (isValidSystemWordation|| isValidSystemBit)
                            {
                                string errmsg = "\n{convError('System Bit / Word meaning has changed.Please make required adaptation and changes');}";
                                if (isValidSystemBit)
                                    errmsg = "\n{convError('Usage of non documented System Bit or System Word – Please double check');}";
                                string temp1 = comment + entireLine + " " + errmsg + "\r\n"; 
                                sb.Append(temp1);
                            }
                            else
                            {
                                sb.Append(comment + entireLine + "\r\n");
                            }
                        }
                  }
       
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "SystemBitHandlingforForDirectDescriptorsLD", ex);
            }

            return sb.ToString();
        }

        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            var validSystemBit = true;
            // Takes the first run of digits in the address. With no digits the address is invalid.
            var addressDigits = Regex.Match(matchAddress, @"\d+");
            if (!addressDigits.Success)
            {
                return false;
            }
            var actualAddress = int.Parse(addressDigits.Value, CultureInfo.InvariantCulture);
            // Word addresses are valid from 0 to 763, except 110 to 115, so '%SW112' is rejected.
            // Only a single digit after the dot fits this pattern.
            if( Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase))
            {
                if (actualAddress < 0 || actualAddress > 763 || (actualAddress > 109 && actualAddress < 116))
                {
                    validSystemBit = false;
                }
            }
            else if (Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase))
            {
                // Bit addresses are valid from 0 to 124, so '%S125' is rejected. Any other form is
                // accepted.
                if (actualAddress < 0 || actualAddress > 124)
                {
                    validSystemBit = false;
                }
            }


            return validSystemBit;
        }

        // DataDescriptorsHandling Update the Detailed Report
        private void UpdateReportDataForSystemBits(string programTask, string programName)
        {
            try
            {
                var analyzeHelper = new SOCUtility.Statistics.AnalyzeHelper();
                // Bits and words are reported in two separate calls. Each call is skipped when its
                // dictionary is empty.
                if (SystemBitListInIL.Count > 0)
                {
                    analyzeHelper.UpdateDetailedReportForSystemBits(programTask, programName,
                                                                     ProgramSectionType.InstructionList, SystemBitListInIL);
                }

                if (SystemWordListInIL.Count > 0)
                {
                    analyzeHelper.UpdateDetailedReportForSystemBits(programTask, programName,
                                                                     ProgramSectionType.InstructionList, SystemWordListInIL);
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("ILConverter", "UpdateReportDataForSystemBits", ex);
            }
        }
    }
}
