/*
 * Rewrites the text of one Structured Text section during conversion, or walks the same path for
 * analysis, by running a fixed series of passes over the section's output text. Convert may first
 * encode keywords into markers, and may stop early for a section made only of comments. Depending
 * on family flags, section type and settings, it then resolves %MD/%MF/%KD/%KF descriptors,
 * rewrites odd-address variables, substitutes missing or deviating function blocks and flags
 * system bits and words. Finally it replaces direct topological addresses and decodes the markers.
 * The per-line passes share _validTokens, _expressionMapping, _listNeedPush and the inherited
 * PullList/PushList: parsing one line fills them and rewriting that line clears them, so one line
 * must be finished before the next starts. The IF/ELSIF/END_IF fields buffer output inside an
 * outermost IF block and are reset when a resolve pass completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using SOCConverterInterfaces;
using SOCResources;
using SOCResources.Resources;
using UnityDataModelInterfaces;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.Statistics;
using SOCUtility.SystembitsHandling;
using SOCUtility.TopoogicalAddrHandling;
using SOCUtility.VariableManager;
using ProgramSectionType = UnityDataModelInterfaces.Constants.ProgramSectionType;
using ParentDataType = UnityDataModelInterfaces.Constants.ParentDataType;
using PullPush = SOCUtility.Constants.EnumConstants.PullPush;

namespace SOCConverter
{

    /// <summary>
    /// This class handles the conversion of ST code
    /// </summary>
    public class STConverter : TextualConverter
    {
        /// <summary>
        /// Maps each token found on the line being rewritten to its replacement fields. Index 0 is
        /// always the replacement text. Descriptor and alignment entries add an address at index 1
        /// and a data type at index 2, and pull/push helper entries hold the DFB type at index 1.
        /// The parse helpers fill it and the rewrite methods clear it after each line.
        /// </summary>
        private readonly Dictionary<string, List<string>> _expressionMapping;
        /// <summary>
        /// Tokens from the current line that will be substituted, in the order the rewrite loops
        /// visit them. Each one must also be a key of _expressionMapping, because the rewrite loops
        /// index the mapping directly.
        /// </summary>
        private readonly List<string> _validTokens = new List<string>();
        /// <summary>
        /// Produces a shorter name when a generated tag is longer than MaxTagCharAllowed.
        /// </summary>
        private readonly VariableTagModifier _tagModifier;
        //TC_30 changes
        private const int MaxTagCharAllowed = 32;
        /// <summary>
        /// A generated tag longer than 32 characters is renamed. If the variable name before the
        /// index is also longer than this 27-character limit, the alignment pass uses the renaming
        /// call that also receives that name.
        /// </summary>
        private const int MaxVariableNameCharAllowed = 27;

        /// <summary>
        /// Last pull or push statement generated for a token. It is overwritten for every token,
        /// and an empty string means the generator returned nothing, so nothing is queued.
        /// </summary>
        public string PushPullStatement = string.Empty;

        /// <summary>
        /// The list of White Space separators
        /// </summary>
        private readonly string[] _terminatingTokens = { " ", ":=", ";", "*", "+", "-", "(", ")", "<", ">", "**", "/", "<=", ">=", "<>", "\r", "\n", ",", "=", "&" };


        /// <summary>
        /// Maps a bracketed word index such as "[%MW10/2]" to the temporary variable name made for
        /// it ("MW10_Exp"). HandlingIndexIsStatedAsAnExpression clears and refills it for each
        /// descriptor line.
        /// </summary>
        private readonly Dictionary<string, string> _matchDictionary = new Dictionary<string, string>();

        /// <summary>
        /// Assignments such as "MW10_Exp := %MW10/2;" that must appear before the rewritten line so
        /// the temporary index variable holds its value. They are written out and cleared in
        /// GenerateInvalidDescriptorResolvedExpression.
        /// </summary>
        private readonly List<string> _expressionList = new List<string>();

        /// <summary>
        /// Section name used in AddConvError messages. While it is still empty, no error is
        /// recorded.
        /// </summary>
        private string currentProcessingProgramName = string.Empty;

        /// <summary>
        /// Variables the model reports as needing alignment correction. Convert reloads this list
        /// for every non-DFB section it processes, and the alignment pass only rewrites names found
        /// in it.
        /// </summary>
        private IList<IVariable> _unityvariablesNeedAlignmentCorrectionList;
        public IList<IVariable> UnityVariablesNeedAlignmentCorrectionList
        {
            get { return _unityvariablesNeedAlignmentCorrectionList; }
            private set { _unityvariablesNeedAlignmentCorrectionList = value; }
        }

        /// <summary>
        /// Written operands of the line being parsed, meaning text directly before ':=' or bound to
        /// an OUT parameter. CheckIsPushNeeded removes an entry when it matches, so one listed
        /// target yields one push.
        /// </summary>
        private List<string> _listNeedPush = new List<string>();

        #region STMode handling


        /// <summary>
        /// Output fragments held back while an outermost IF block is open. They are appended to the
        /// result, in order, on the line where that block's END_IF is seen, or when the pass ends.
        /// </summary>
        private List<string> listOfIfEndifBlock = new List<string>();
        /// <summary>
        /// Indices in listOfIfEndifBlock of lines that contained IF. The last entry marks where
        /// pull statements for an ELSIF line are inserted. Its count tells whether an IF opens the
        /// outermost block (count 0) or an END_IF closes it (count 1).
        /// </summary>
        private List<int> pointerIf = new List<int>();

        /// <summary>
        /// True from the line that opens an outermost IF block until the line with its final
        /// END_IF. While it is set, output goes into listOfIfEndifBlock instead of straight to the
        /// result.
        /// </summary>
        private bool ifBlockStarted;
        /// <summary>
        /// Per-line flags set by StatusOfFlagForIfEndifElseif. Both resolve passes clear them at
        /// the end of every processed line.
        /// </summary>
        private bool elsifPresent;
        private bool ifPresent;
        /// <summary>
        /// Set only when END_IF is seen while pointerIf holds exactly one entry, so the buffered
        /// block is flushed on that line.
        /// </summary>
        private bool lastEndifPresent;
        private bool endifPresent;
        /// <summary>
        /// These patterns are matched case-insensitively against a whole line. Each accepts its
        /// keyword at the start of the line, after whitespace, or directly after the "*)" that
        /// closes a comment.
        /// </summary>
        private const string ifRegx = @"^IF|\s+IF\s+|(?<=\*\))IF";
        private const string endifRegx = @"^END_IF|\s+END_IF|(?<=\*\))END_IF";
        private const string elsifRegx = @"^ELSIF|\s+ELSIF|(?<=\*\))ELSIF";
        #endregion

        #region System BIt And Words In St

        /// <summary>
        /// Usage counts of system words and bits found in ST text. A symbolic name is counted as
        /// written; a direct %S address is counted in upper case. HandleSystemBitInSt only adds to
        /// these counts.
        /// </summary>
        private Dictionary<string, int> systemWordListInSt;
        private Dictionary<string, int> systemBitListInSt;
        /// <summary>
        /// Read by callers and passed to the detailed report by UpdateReportDataForSystemBits.
        /// </summary>
        public Dictionary<string, int> SystemWordListInSt
        {
            get { return systemWordListInSt; }
            private set { systemWordListInSt = value; }
        }
        public Dictionary<string, int> SystemBitListInSt
        {
            get { return systemBitListInSt; }
            private set { systemBitListInSt = value; }
        }
        #endregion
        /// <summary>
        /// Constructor for STConverter
        /// </summary>
        public STConverter()
        {
            // Per-line token mapping, reused by every rewrite pass and cleared after each line.
            _expressionMapping = new Dictionary<string, List<string>>();
            // Conversion is the default mode; Analyze switches analysis on before calling Convert.
            PerformOnlyAnalysis = false;
            // Both dictionaries must exist before HandleSystemBitInSt increments entries in them.
            SystemBitListInSt = new Dictionary<string, int>();
            SystemWordListInSt = new Dictionary<string, int>();
            // A single tag shortener is kept for the converter's lifetime and used by both the
            // descriptor and alignment passes.
            _tagModifier = new VariableTagModifier();
        }

        /// <summary>
        /// Destructor for STConverter
        /// </summary>
        ~STConverter()
        {

        }
        /// <summary>
        /// Runs the Analysis for ST section.It sets the PerformOnlyAnalysis property to true and the calls the Convert.
        /// </summary>
        /// <param name="unityProProjectItem"> Object of the Section for which the Analysis to be done, here its ST</param>
        /// <param name="unitymodel">Unity DataModel object</param>
        /// <returns>status of the Analysis</returns>
        public override int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            //(as per the Parent Interface(ConverterBase.Analyze method )
            //unityProProjectItem is proxy for the section data (Loadpxp data)
            PerformOnlyAnalysis = true;
            // Analysis goes through the same Convert path with PerformOnlyAnalysis set. The passes
            // then count statistics and analyse tokens instead of replacing them. The return value
            // is 0 whatever Convert returns.
            Convert(unityProProjectItem, unitymodel, dependencyData);
            return 0;
        }

        /// <summary>
        /// Adds a manual-check error naming the current section to the analysis list or the
        /// conversion list, depending on PerformOnlyAnalysis. Callers use it when comment splitting
        /// or keyword encoding reports failure.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddConvError()
        {
          
            // An empty name means Convert has not set a section yet, so no message is written.
            if (currentProcessingProgramName == string.Empty)
            {
                return;
            }
            if (PerformOnlyAnalysis)
            {
                var message = "UMAC failed to analyse the program "+ currentProcessingProgramName+ ". Please verify manually";
                _unityModel.ProgramConversionReportRepository.AddAnalysisConvError(message);
            }
            else
            {
                var message = "UMAC failed to convert the program "+ currentProcessingProgramName + ". Please verify manually";
                _unityModel.ProgramConversionReportRepository.AddConversionConvError(message);
            }
        }

        /// <summary>
        /// Converts text-based programming languages, including IL, ST.
        /// </summary>
        /// <param name="unityProProjectItem">Exchanges ST and IL  programming language data with Unity Pro data objects.</param>
        /// <param name="unitymodel"> The Unity data model repository.</param>
        /// <returns>
        /// Provides an integer return code to the calling application to indicate
        /// whether the conversion operation succeeded or failed.
        /// </returns>
        public override int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            // Exceptions are logged and rethrown to the caller. The only -1 return is for failed
            // keyword encoding; every other completed path returns 0.
            try
            {
                _unityModel = unitymodel;

                // The topological handler and CurrentProjectItem are only updated when dependency
                // data is given. ReplaceFBInST, the pull/push helpers and the topological pass
                // later read them.
                if (dependencyData != null)
                {
                    TopologicalAddrHandler = dependencyData.TopologicalAddrHandler;
                    CurrentProjectItem = unityProProjectItem;
                }

                // converter is null when the item is not an ITextualProgram. The rewriting block
                // below is then skipped.
                var converter = unityProProjectItem as ITextualProgram;
                currentProcessingProgramName = unityProProjectItem.SectionName;
                //FBD files no need of ffb message check.Since the message is already got inserted
                //and also there is a possibility to cross the limit of 10000 characters,whereas the Encoding
                //function will be having the limit of EncodingDecoding.stringSize(ex:10000 characters)
                if (_unityModel != null &&
                    unityProProjectItem.SectionType != DfbSection && !_unityModel.IsM340ApplicationAsInput)
                {
                      // Starts at -1 so that failure is visible below, both when encoding fails
                      // and when converter is null and ?. skips the call.
                      var noOfCharConvt = -1;

                        //Encoding section is going to call for unity application so that we will have the extracted code.
                        //For unity application only we need this check since for M340 we had the absense of the function FbRecognizeOnly.
                        var encodedinput = converter?.EncodeKeyWordsAndSpecialCharacters(unityProProjectItem.InputCodeSection,
                            unitymodel?.SettingsInformation.AllowNestedComments == "1", out noOfCharConvt);

                    // If encoding failed, the section is passed through unchanged and an error is
                    // recorded.
                    if (noOfCharConvt == -1)
                    {
                        unityProProjectItem.OutputCodeSection = unityProProjectItem.InputCodeSection;
                        AddConvError();
                        return -1;
                    }
                    // The encoded text becomes the input for all later passes. Decoding at the end
                    // runs under the same three conditions, on the way out.
                    unityProProjectItem.InputCodeSection = encodedinput;
                   
                }
                
                // Output starts as a copy of the (possibly encoded) input. Each later pass reads
                // OutputCodeSection and writes its result back, so the passes apply in the order
                // they appear here.
                unityProProjectItem.OutputCodeSection = unityProProjectItem.InputCodeSection;


                if (unityProProjectItem.InputCodeSection != null)
                {
                    // Trimmed copy used for the comment-only test. Later passes reuse program for
                    // their results.
                    var program = unityProProjectItem.InputCodeSection.Trim();
                    if (!_unityModel.IsM340ApplicationAsInput)
                    {
                        //If there is a line which starts and ends with comment signs , generally will be used to mark program code
                        // as a mark of Execution unchanged.
                        if (program.StartsWith("(*") && program.EndsWith("*)"))
                        {
                            // Splits the text at every "*)". If every piece starts with "(*", the
                            // section holds only comments and Convert returns 0 without changing
                            // anything. Example: "(* a *) X := 1; (* b *)" gives "(* a " and " X
                            // := 1; (* b ", so the passes run.
                            var splittedData = program.Split(new string[] { "*)" }, StringSplitOptions.RemoveEmptyEntries);
                            var byPass = false;
                            foreach (var data in splittedData)
                            {
                                // After the loop, byPass holds the value for the first piece that
                                // is not a comment, or true if there is none.
                                byPass = data.Trim().Replace("/r/n", "").StartsWith("(*");
                                if (!byPass)
                                    break;
                            }
                            if (byPass)
                                return 0;

                        }
                    }

                    if (converter != null)
                    {
                        //In order to handle invalid %MD\%KD\%MF\%KF usages for premium.
                        //SplitMode is not valid for %M usages
                        //Splitmode will handle it only with Warning message for Kf and Kd for now.
                     
                        if (unitymodel != null && (!unitymodel.IsM580ApplicationAsInput && !_unityModel.IsM340ApplicationAsInput))
                        {
                            // DFB sections skip the descriptor and alignment passes but still go
                            // through the FFB, deviation and system bit passes below.
                            if (unityProProjectItem.SectionType != DfbSection)
                            {
                                //Adaptation for invalid%MD/%MF/%KD/%KF for Premium and quantum family
                                if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                                {
                                    // Analysis always runs this pass so occurrences are counted.
                                    // Conversion runs it only when FixInvalidDirectDesc is set.
                                    if (PerformOnlyAnalysis || FixInvalidDirectDesc)
                                    {
                                        // An empty result means the pass failed or produced
                                        // nothing, and the current output is then kept.
                                        program = ResolveInvalidDescriptors(converter.ConvertProgramToList());
                                        if (!PerformOnlyAnalysis && program != string.Empty)
                                        {
                                            unityProProjectItem.OutputCodeSection = program;
                                        }
                                        // The section type is passed as the first argument, which
                                        // UpdateAnalysisDataForInvalidDescriptors receives as
                                        // programTask.
                                        UpdateAnalysisDataForInvalidDescriptors(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                                        CleanUpReportStatistics();
                                    }
                                }
                                //Analyzing for Variables Needing out of alignment correction
                                UnityVariablesNeedAlignmentCorrectionList = unitymodel.GetVariableInstancesData().UnityElmentaryVariablesNeedAlignmentCorrection;

                                // The pass is entered only if some listed name occurs anywhere in
                                // the output, ignoring case. This is a plain substring test, and
                                // CheckProgramContainsOddAddressVariable later applies the
                                // whole-identifier test line by line.
                                if (UnityVariablesNeedAlignmentCorrectionList.Count > 0 && (UnityVariablesNeedAlignmentCorrectionList.Any(variable => variable.Name != null && unityProProjectItem.OutputCodeSection.IndexOf(variable.Name, StringComparison.OrdinalIgnoreCase) >= 0)))
                                {
                                    
                                    // Analysis always enters. Conversion enters when either
                                    // alignment fix setting is on.
                                    if (PerformOnlyAnalysis || FixAlignmentConstraint || FixAlignmentInMultiDimArrStruct)
                                    {
                                        //Adaptation for Array[index] and DataStructure.Element usage in a place where ODD address is not allowed
                                        if (dependencyData != null)
                                        {
                                            // DFB data instances are passed on to the structure
                                            // and multi-dimension array handlers used by the
                                            // alignment pass.
                                            program = ResolveAlignmentConstraint(unityProProjectItem, dependencyData.DfbdataInstances);
                                        }
                                        // As above, an empty pass result leaves the current output
                                        // in place.
                                        if (!PerformOnlyAnalysis && program != string.Empty)
                                        {
                                            unityProProjectItem.OutputCodeSection = program;
                                        }
                                        UpdateAnalysisDataForAlignmentConstraint(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                                        CleanUpReportStatistics();

                                    }
                                }
                            }

                            // The missing-FFB substitution always runs in StraightMode. In
                            // DetailedMode it runs only when FixMissingffbs is set.
                            if (ConversionMode == ConversionMode.StraightMode || (ConversionMode == ConversionMode.DetailedMode && FixMissingffbs) )
                            {
                                // Pieces whose key is true are rewritten by CheckMissingDFBsForST;
                                // the others are copied. All pieces are joined again in their
                                // original order.
                                var data = ProgramWithCommentSeparation.SeparateProgramAndComment(unityProProjectItem.OutputCodeSection);
                                var convertedPrgram = new List<KeyValuePair<bool, string>>();
                                foreach (var separatedprogram in data)
                                {
                                    if (separatedprogram.Key)
                                    {
                                        convertedPrgram.Add(new KeyValuePair<bool, string>(separatedprogram.Key, CheckMissingDFBsForST(separatedprogram.Value)));
                                    }
                                    else
                                    {
                                        convertedPrgram.Add(new KeyValuePair<bool, string>(separatedprogram.Key, separatedprogram.Value));
                                    }
                                }

                                var builder = new StringBuilder();
                                foreach (var str in convertedPrgram)
                                {
                                    builder.Append(str.Value);
                                }
                                unityProProjectItem.OutputCodeSection = builder.ToString();
                            }
                            // Same split, rewrite and join as above, for additional deviations,
                            // controlled by the FixAdditionalDeviation setting in DetailedMode.
                            if (ConversionMode == ConversionMode.StraightMode || (ConversionMode == ConversionMode.DetailedMode && SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAdditionalDeviation))
                            {
                                var data = ProgramWithCommentSeparation.SeparateProgramAndComment(unityProProjectItem.OutputCodeSection);
                                var convertedPrgram = new List<KeyValuePair<bool, string>>();
                                foreach (var separatedprogram in data)
                                {
                                    if (separatedprogram.Key)
                                    {
                                        convertedPrgram.Add(new KeyValuePair<bool, string>(separatedprogram.Key, CheckAdditionalDeviationForST(separatedprogram.Value)));
                                    }
                                    else
                                    {
                                        convertedPrgram.Add(new KeyValuePair<bool, string>(separatedprogram.Key, separatedprogram.Value));
                                    }
                                }
                                var builder = new StringBuilder();
                                foreach (var str in convertedPrgram)
                                {
                                    builder.Append(str.Value);
                                }
                                unityProProjectItem.OutputCodeSection = builder.ToString();
                            }
                          //handle system bit is handled before topodirect address because system bit is UMAC internal and its convertion should not be visible to topodirect
                            unityProProjectItem.OutputCodeSection = HandleSystemBitInSt(converter?.GetTextualProgramBodyAsList(unityProProjectItem.OutputCodeSection));
                            // Passes the system bit and word counts, as they now stand, to the
                            // detailed report.
                            UpdateReportDataForSystemBits(unityProProjectItem.SectionType, unityProProjectItem.SectionName);
                        }

                        //Direct topological addressing is not needed for Unity Pro L as there ,there is no PushPull possibilites.
                          
                        if (_unityModel != null && unityProProjectItem.SectionType != DfbSection && !_unityModel.IsM340ApplicationAsInput)
                        {
                            // The topological addresses are replaced only during conversion. An
                            // empty result keeps the current output.
                            if (!PerformOnlyAnalysis)
                            {
                                program = HandleDirectTopologicalAddressing(converter?.GetTextualProgramBodyAsList(unityProProjectItem.OutputCodeSection));
                                if (program != string.Empty)
                                {
                                    unityProProjectItem.OutputCodeSection =  program;
                                }
                            }
                            // Turns the markers from keyword encoding back into text. It runs
                            // under the same condition that enabled encoding earlier.
                            unityProProjectItem.OutputCodeSection = DecodeKeyWordsAndSpecialCharacters(unityProProjectItem.OutputCodeSection);
                        }


                        // The log text shows whether this run was an analysis or a conversion.
                        var logEntryForConvertion = "ST Conversion Succeeded for ";
                        if (PerformOnlyAnalysis)
                            logEntryForConvertion = "ST Analysis Succeeded for ";
                        LogManager.WriteMessage(logEntryForConvertion + unityProProjectItem.SectionName);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "Convert", e);
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Replaces each marker with its keyword or character through plain string replacement.
        /// None of the markers contains another, so the order of the calls does not change the
        /// result.
        /// </summary>
        private string DecodeKeyWordsAndSpecialCharacters(string convertedProgram)
        {
            convertedProgram = convertedProgram.Replace("##,##", ";");
            convertedProgram = convertedProgram.Replace("##t##", "THEN");
            convertedProgram = convertedProgram.Replace("##e##", "ELSE");
            convertedProgram = convertedProgram.Replace("##nf##", "END_IF");
            convertedProgram = convertedProgram.Replace("##i##", "IF");
            convertedProgram = convertedProgram.Replace("##colon##", ":");
            return convertedProgram;
        }

        private string HandleDirectTopologicalAddressing(List<string> textualProgramBody)
        {
            var textualprogramBody = new StringBuilder();
            try
            {
                foreach (var stline in textualProgramBody)
                {
                    var convertedLine = stline;
                    if (stline.ToUpper().Contains("%IW") || stline.ToUpper().Contains("%QW") || stline.ToUpper().Contains("%I") ||
                        stline.ToUpper().Contains("%Q"))
                    {
                        convertedLine = ConvertExpressionForDirectTopoAddrHandling(stline);
                    }
                    // An empty converted line is left out of the output.
                    if (convertedLine != string.Empty)
                        textualprogramBody.Append(convertedLine);
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateInvalidDescriptorResolvedExpression", e);
            }
            return textualprogramBody.ToString();
        }

        /// <summary>
        /// Parses one line to collect topological address tokens with their variable names, then
        /// replaces each token with its name. The token order comes from Helper.InsertLongestFirst.
        /// Both shared collections are cleared afterwards so the next line starts empty. On an
        /// exception, the partly rewritten line is returned.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private string ConvertExpressionForDirectTopoAddrHandling(string expression)
        {
            try
            {
                ParseAndGenerateForDirectTopoAddrHandling(expression);
                foreach (var token in _validTokens)
                {
                    var variableFields = _expressionMapping[token];
                    if (expression != null)
                    {
                        var indexToken = expression.IndexOf(token, StringComparison.Ordinal);
                        if (indexToken > 0)
                        {
                            // Replace changes every occurrence, but the spacing check uses only
                            // the first one. If that occurrence follows a non-space character, a
                            // space is put in front so the name does not join the text before it.
                            // Example: in "X:=%I1.2" the token sits at index 3 after '=', giving
                            // "X:= Name".
                            expression = !char.IsWhiteSpace(expression[indexToken - 1]) ? expression.Replace(token, " " + variableFields[0]) : expression.Replace(token, variableFields[0]);
                        }
                        else if (indexToken == 0)
                        {
                            expression = expression.Replace(token, variableFields[0]);
                        }
                    }
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "ConvertExpressionForDirectTopoAddrHandling", e);
            }
            return expression;
        }

        /// <summary>
        /// Skips lines that are empty or entirely a comment. The rest is split on
        /// _terminatingTokens, dropping empty pieces, and each token that is not all digits is
        /// checked as a possible topological address.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ParseAndGenerateForDirectTopoAddrHandling(string expression)
        {
            try
            {
                if (CheckIfExpressionIsComment(expression) == true)

                    return;

                var expressionTokens = new List<string>();
                expressionTokens.AddRange((expression.Split(_terminatingTokens, StringSplitOptions.RemoveEmptyEntries)));

                foreach (var token in expressionTokens)
                {

                    // All-digit tokens such as "5" are constants and cannot be addresses.
                    if (!token.All(Char.IsDigit) && token.Trim() != string.Empty)
                    {
                        GenerateAndUpdateVarParamsForDirectTopoAddr(token);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "ParseAndGenerateForDirectTopoAddrHandling", e);
            }
        }

        /// <summary>
        /// Registers a token that matches either family's topological address format and has a
        /// variable name from TopologicalAddrHandler. A token is registered once per line, and an
        /// empty variable name leaves it as written. For the "Premium" family, or when
        /// IsM580ApplicationAsInputOnlyPremium is set, linking code for the address is also added.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void GenerateAndUpdateVarParamsForDirectTopoAddr(string token)
        {
            try
            {
                if (Helper.IsTopoAddressMatchingWithQuantumTopoAddr(token, _unityModel) || Helper.IsTopoAddressMatchingWithPremiumTopoAddr(token, _unityModel))
                {
                    
                    var topoAddrVarInfo =  TopologicalAddrHandler.GetVarInfoForDirectTopoAddr(token);
                    var varName = string.Empty;
                    if (topoAddrVarInfo != null)
                    {
                        varName = topoAddrVarInfo.VarName;
                        if (!_expressionMapping.ContainsKey(token) && varName != string.Empty)
                        {
                            Helper.InsertLongestFirst(_validTokens, token);
                            _expressionMapping.Add(token, new List<string> { varName });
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
        }

        /// <summary>
        /// Scans each line for system bits and words and counts them. In conversion, it adds a
        /// convError call after any line whose bit or word has changed meaning or is not documented
        /// for the project family. A token qualifies if it is a key in the model's system bit or
        /// word dictionaries, in which case GenerateAdress turns the symbolic name into an address,
        /// or if it starts with "%S" in any case.
        /// </summary>
        private string HandleSystemBitInSt(List<string> textualProgramBody)
        {
            var textualprogramBody = new StringBuilder();
            try
            {
                var unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;
                var sysBitdict = unityModel.GetVariableInstancesData().SystemBitList;
                var sysWorddict = unityModel.GetVariableInstancesData().SystemWordList;
                foreach (var stline in textualProgramBody)
                {

                    var convertedLine = stline.ToString();
                    var prefix = string.Empty;
                    var postfix = string.Empty;
                    var refering = string.Empty;
                    var sysBitWord = false;
                    var notDocSysBitWord = false;
                    var tokens = new List<string>();
                    // Empty pieces are kept. refering is not reset between tokens, so the status
                    // checks below run on every token using the last address found so far on this
                    // line.
                    tokens.AddRange(convertedLine.Split(_terminatingTokens, StringSplitOptions.None));
                    var bitWordGenerator = SystemBitsHandler.GetInstanceOfSystemBitHandler();

                    //Verifying System Bit and word usage in st section
                    foreach (var token in tokens)
                    {
                        if (sysBitdict.ContainsKey(token.Trim()) || sysWorddict.ContainsKey(token.Trim()) || (token.Trim().StartsWith("%s", StringComparison.CurrentCultureIgnoreCase) && token.Trim() != string.Empty))
                        {
                            var tokentrim = token.Trim();
                            // A bare "%S" (compared before trimming) has no number and is skipped.
                            if (token.ToUpper() == "%S")
                                continue;
                            refering = token.Trim();
                            if (!token.Trim().StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                            {
                                refering = bitWordGenerator.GenerateAdress(token.Trim());
                            }
                            else
                            {
                                // Direct addresses are counted in upper case, so "%s5" and "%S5"
                                // share one entry. Symbolic names are counted as written.
                                tokentrim = tokentrim.ToUpper();
                            }
                            refering = refering.ToUpper();
                            // An address outside the ranges accepted by CheckIsAValidSystemBit is
                            // neither counted nor checked for its status.
                            if (!CheckIsAValidSystemBit(refering))
                                continue;

                            // A word may carry a bit suffix. "%SW12.3" and "%SW12" count as words,
                            // and "%S7" counts as a bit.
                            if ((Regex.IsMatch(refering, @"%SW(\d+)(\.\d+)?$", RegexOptions.IgnoreCase)))
                            {
                                if (SystemWordListInSt.ContainsKey(tokentrim))
                                    SystemWordListInSt[tokentrim]++;
                                else
                                    SystemWordListInSt.Add(tokentrim, 1);
                            }
                            else if ((Regex.IsMatch(refering, @"%[S](\d+)$", RegexOptions.IgnoreCase)))
                            {
                                if (SystemBitListInSt.ContainsKey(tokentrim))
                                    SystemBitListInSt[tokentrim]++;
                                else
                                    SystemBitListInSt.Add(tokentrim, 1);
                            }
                        }

                        // The status lookup uses the word without its bit suffix, so "%SW12.3" is
                        // checked as "%SW12".
                        if (Regex.IsMatch(refering, @"%SW(\d+)(\.\d+)"))
                        {
                            refering = Regex.Match(refering, @"%SW(\d+)").Value.ToUpper();
                        }
                        // NotEqual means the meaning differs for the family and also sets
                        // SystemBitWordHasBeenProvided on the model. NotSupported means the bit or
                        // word is undocumented. Both flags stay set until the line is written.
                        if ((MatchStatus)bitWordGenerator.GetMatchStatus(refering, unityModel.GetProjectFamily()) == MatchStatus.NotEqual)
                        {
                            sysBitWord = true;
                            _unityModel.SystemBitWordHasBeenProvided = true;
                        }
                        if(!string.IsNullOrEmpty(refering))
                        {
                            if ((MatchStatus)bitWordGenerator.GetMatchStatus(refering, unityModel.GetProjectFamily()) == MatchStatus.NotSupported)
                            {
                                notDocSysBitWord = true;
                            }
                        }
                        
                    }

                    // In analysis mode nothing is appended, so the method returns an empty string.
                    if (!PerformOnlyAnalysis)
                    {
                        if (sysBitWord || notDocSysBitWord)
                        {
                            var modString = "\n{convError('System Bit / Word meaning has changed.Please make required adaptation and changes');}";
                            if (notDocSysBitWord)
                            {
                                // When both flags are set, the undocumented-usage message replaces
                                // the changed-meaning message.
                                modString = "\n{convError('Usage of non documented System Bit or System Word – Please double check');}";
                            }
                            // prefix and postfix are still empty here, so the line is written as
                            // it was, followed by a space, the convError call on a new line, and a
                            // newline.
                            var converted_line = prefix + stline + postfix + " " + modString + Environment.NewLine;
                            textualprogramBody.Append(converted_line);
                            sysBitWord = false;
                            notDocSysBitWord = false;
                        }
                        else
                        {
                            textualprogramBody.Append(stline);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "HandleSystemBitInST", e);
            }
            return textualprogramBody?.ToString();
        }
        /// <summary>
        /// Accepts word numbers 0 to 763 except 110 to 115, and bit numbers 0 to 124. Text matching
        /// neither pattern is accepted. The number checked is the first run of digits, so "%SW12.3"
        /// checks 12. Examples: "%SW112" is rejected, "%S124" is accepted and "%S125" is rejected.
        /// </summary>
        private bool CheckIsAValidSystemBit(string matchAddress)
        {
            var isValid = true;
            int.TryParse(Regex.Match(matchAddress, @"\d+").Value, out var index);
            if ((Regex.IsMatch(matchAddress, @"%SW(\d+)(\.\d)?$", RegexOptions.IgnoreCase)))
            {
                if (index < 0 || index > 763
                    || index > 109 && index < 116)
                {
                    isValid = false;
                }

            }
            else if ((Regex.IsMatch(matchAddress, @"%[S](\d+)$", RegexOptions.IgnoreCase)))
            {
                if (index < 0 || index > 124)
                {
                    isValid = false;
                }
            }

            return isValid;

        }

        /// <summary>
        /// Verifying and doing DFB substitution with (*Unity Replaced by 'ff' library 'blockName' and consider this name a part of the application*)
        /// For DFBs like GET and PUT.
        /// </summary>
        /// <param name="program">represents the program/String which needs to be process/adapt crossponding to additional deviation</param>
        /// <returns>Processed string</returns>
        private string CheckAdditionalDeviationForST(string program)
        {
            // For each identifier that the FB mappings manager marks as a deviation and that
            // occurs in the text (case-sensitive), the calls are rewritten by ReplaceFBInST.
            // Search and replacement work on the space-optimized text. Analysis returns the
            // original text, but ReplaceFBInST has still recorded its statistics.
            var newProgram = program;
            program = PerformSpaceOptimization(program);     // Trim unwanted Tab or Space                           
            // In conversion the space-optimized text is returned even when nothing was replaced,
            // so the original spacing is not kept.
            var replacedProgram = program;
            var fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();
            foreach (var identifier in fbMappingsManager.TagIdentifiers.Keys)
            {
                if (fbMappingsManager.IsDeviation(identifier) == false)
                {
                    continue;
                }
                if (replacedProgram.Contains(identifier))
                {
                    var dfbName = fbMappingsManager.TagIdentifiers[identifier];
                    replacedProgram = ReplaceFBInST(replacedProgram, dfbName);
                }
            }

            return (PerformOnlyAnalysis ? newProgram : replacedProgram);
        }

        /// <summary>
        /// Passes the bit counts and the word counts to the detailed report, each only when it has
        /// entries. Exceptions are logged, not rethrown.
        /// </summary>
        private void UpdateReportDataForSystemBits(string programTask, string programName)
        {
            try
            {
                var obj = new AnalyzeHelper();

                if (SystemBitListInSt.Count > 0)
                {
                    obj.UpdateDetailedReportForSystemBits(programTask, programName, ProgramSectionType.StructuredText, SystemBitListInSt);
                }
                if (SystemWordListInSt.Count > 0 && SystemWordListInSt != null && SystemWordListInSt.Count > 0)
                {
                    obj.UpdateDetailedReportForSystemBits(programTask, programName, ProgramSectionType.StructuredText, SystemWordListInSt);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "UpdateReportDataForSystemBits", ex);
            }

        }

        /// <summary>
        /// Analysis passes WriteDirectAddress, the written operands gathered while parsing, to the
        /// statistics. Conversion updates the detailed report under the same mode and
        /// FixInvalidDirectDesc condition that enabled the pass.
        /// </summary>
        private void UpdateAnalysisDataForInvalidDescriptors(string programTask, string programName)
        {
            var obj = new AnalyzeHelper();
            if (PerformOnlyAnalysis)
            {
                obj.UpdateInvalidDescriptorStatisticsData(programTask, WriteDirectAddress);
            }
            else
            {
                if (ConversionMode == ConversionMode.StraightMode || (ConversionMode == ConversionMode.DetailedMode && FixInvalidDirectDesc))
                {
                    obj.UpdateDetailedReportForInvalidDesc(programTask, programName, ProgramSectionType.StructuredText, DetailedReportGenerator.GetDetailedConversionReport());
                }
            }
        }

        /// <summary>
        /// Runs the descriptor pass over the line list. An exception gives an empty string, which
        /// Convert treats as leaving the output unchanged.
        /// </summary>
        private string ResolveInvalidDescriptors(List<string> stProgramDatalist)
        {
            var textualprogramBody = new StringBuilder();
            try
            {
                textualprogramBody.Append(GenerateInvalidDescriptorResolvedExpression(stProgramDatalist));

            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "ResolveInvalidDescriptors", e);
            }
            return textualprogramBody.ToString();
        }

        /// <summary>
        /// Sets the per-line IF flags for one line. ifBlockStarted is set only when IF appears
        /// while no IF line is recorded in pointerIf. lastEndifPresent is set only when END_IF
        /// appears with exactly one recorded, meaning the outermost block closes here.
        /// </summary>
        private void StatusOfFlagForIfEndifElseif(string expression)
        {
            if (Regex.IsMatch(expression, ifRegx, RegexOptions.IgnoreCase))
            {
                if (pointerIf.Count == 0)
                {
                    ifBlockStarted = true;
                    ifPresent = true;
                }
                if (Regex.IsMatch(expression, ifRegx, RegexOptions.IgnoreCase))
                    ifPresent = true;
            }
            if (Regex.IsMatch(expression, endifRegx, RegexOptions.IgnoreCase))
            {
                if (pointerIf.Count == 1)
                {
                    lastEndifPresent = true;
                    endifPresent = true;
                }
                if (Regex.IsMatch(expression, endifRegx, RegexOptions.IgnoreCase))
                    endifPresent = true;
            }
            if (Regex.IsMatch(expression, elsifRegx, RegexOptions.IgnoreCase))
            {
                elsifPresent = true;
            }
        }
        /// <summary>
        /// Returns all block state to "outside any IF". GenerateInvalidDescriptorResolvedExpression
        /// calls it on each of its exits, and the alignment pass calls it when it completes.
        /// </summary>
        private void ResetIfBlockState()
        {
            listOfIfEndifBlock.Clear();
            pointerIf.Clear();
            ifBlockStarted = false;
            lastEndifPresent = false;
            elsifPresent = false;
            ifPresent = false;
            endifPresent = false;
        }

        /// <summary>
        /// Processes the section one line at a time. A line whose code has no %MD/%KD/%MF/%KF is
        /// copied unchanged. Otherwise, indexed words are moved to temporaries, descriptors are
        /// replaced by generated variables, and for the "premium" family outside FlipFlopMode,
        /// pulls are written before the line and pushes after it. A -1 status from comment
        /// splitting ends the pass with an empty string.
        /// </summary>
        private string GenerateInvalidDescriptorResolvedExpression(List<string> stProgramDatalist)
        {
            var textualprogramBody = new StringBuilder();
            try
            {
                foreach (var rawExpression in stProgramDatalist)
                {
                    // Receives the comment splitter's status for the line. -1 means the line could
                    // not be split into comment and code.
                    var result = -1;
                    var tempStringForIndex = new StringBuilder();
                    var expression = rawExpression;
                    var data = expression.Trim();
                    // Lines that are blank after trimming are dropped from the output.
                    if (data.Length == 0) continue;

                    // The IF flags are taken from the whole untrimmed line, comments included.
                    StatusOfFlagForIfEndifElseif(expression);
                    var value = CheckExpressionContainsInvalidDescriptor(data, out result);
                    if (result == -1)
                    {
                        AddConvError();
                        ResetIfBlockState();
                        return string.Empty;
                    }

                    if (value)
                    {
                        
                        // if there is an variable which has its index stated as a variable , should be resolved first.

                        expression = HandlingIndexIsStatedAsAnExpression(expression);
                        // Parsing fills PullList, PushList and the token mapping. The result still
                        // contains any leading comments, which are separated next.
                        var invalidDescResolvedExpression = ConvertExpressionForInvalidDescriptor(expression);
                        string commentInvalidDescResolvedExpression;
                        string codeInvalidDescResolvedExpression;
                        var noOfCharProcessed = -1;
                        var commentedAndUncommentedBlockSeggrationData = new List<InstructionInfo>();
                        //seggregating the content into commented block and code block , so that the pushpull instraction 
                        //will be generated at code block top.
                        GetCommentedBlockAndCodeBlock(invalidDescResolvedExpression, out commentInvalidDescResolvedExpression,
                            out codeInvalidDescResolvedExpression, commentedAndUncommentedBlockSeggrationData, out noOfCharProcessed);
                        // A split failure here also ends the pass with an empty string after
                        // recording an error.
                        if (noOfCharProcessed == -1)
                        {
                            AddConvError();
                            ResetIfBlockState();
                            return string.Empty;
                        }
                        // Only the last segment from the splitter is treated as code. It is
                        // space-optimized and becomes the rewritten statement.
                        invalidDescResolvedExpression = GetSpaceOptimizedString(codeInvalidDescResolvedExpression);

                        if (!PerformOnlyAnalysis)
                        {
                            // Both calls also store the statements in the model's flip-flop
                            // sections for this section type, whether or not they are written
                            // inline below.
                            var pullStatements = GetPullStatementsOfExpression();
                            var pushStatements = GetPushStatementsOfExpression();
                            // STD mode handling (Unity 3.9) start
                            if (!ifBlockStarted)
                            {
                                // Per line, the order of output is: comments, index temporary
                                // assignments, pulls, a newline, the rewritten code, then a
                                // newline and the pushes.
                                tempStringForIndex.Append(commentInvalidDescResolvedExpression);
                            }
                            else
                            {
                                listOfIfEndifBlock.Add(commentInvalidDescResolvedExpression);
                            }

                            if (!PerformOnlyAnalysis)
                            {
                                if (_expressionList.Count>0)
                                {
                                    foreach (var input in _expressionList)
                                    {
                                        if (!ifBlockStarted)
                                        {
                                            tempStringForIndex.Append(input + Environment.NewLine);
                                        }
                                        else
                                        {
                                            listOfIfEndifBlock.Add(input + Environment.NewLine);
                                        }
                                    }
                                }
                                _expressionList.Clear();
                            }

                            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode)
                            {
                                if (!ifBlockStarted)
                                {
                                    tempStringForIndex.Append(pullStatements);
                                }
                                else if (!elsifPresent)
                                {
                                    listOfIfEndifBlock.Add(pullStatements);
                                }
                                else
                                {
                                    // An ELSIF condition has no place for statements between
                                    // branches, so its pulls are inserted just before the most
                                    // recently recorded IF line. That IF line moves down one
                                    // place, and its recorded index is raised by one to keep
                                    // pointing at it.
                                    var inserPos = pointerIf[pointerIf.Count - 1];
                                    pullStatements += Environment.NewLine;
                                    listOfIfEndifBlock.Insert(inserPos, pullStatements);
                                    if (pointerIf.Count > 0)
                                        pointerIf.RemoveAt(pointerIf.Count - 1);
                                    pointerIf.Add(++inserPos);
                                }
                            }
                            // A separating newline is added only when there are pulls and the code
                            // does not already start on a new line.
                            if (pullStatements!="" && !invalidDescResolvedExpression.StartsWith(Environment.NewLine))
                            {
                                if (!ifBlockStarted)
                                {
                                    tempStringForIndex.Append(Environment.NewLine);
                                }
                                else
                                {
                                    listOfIfEndifBlock.Add(Environment.NewLine);
                                }
                            }
                            if (!ifBlockStarted)
                            {
                                tempStringForIndex.Append(invalidDescResolvedExpression);

                            }
                            else
                            {
                                listOfIfEndifBlock.Add(invalidDescResolvedExpression);
                                // An IF line inside the block is recorded so that later ELSIF
                                // pulls can be placed before it.
                                if (ifPresent)
                                {
                                    pointerIf.Add(listOfIfEndifBlock.Count - 1);
                                }
                            }

                            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode && pushStatements!="")
                            {
                                if (!ifBlockStarted)
                                {
                                    tempStringForIndex.Append(Environment.NewLine);
                                    tempStringForIndex.Append(pushStatements);
                                }
                                else
                                {
                                    listOfIfEndifBlock.Add(Environment.NewLine);
                                    listOfIfEndifBlock.Add(pushStatements);
                                }
                            }
                        }

                        // Pull and push lists are emptied after each line so their statements are
                        // not written again on the next line.
                        CleanUpTemporaryData();
                        // Inside a block, this line's output is already in the buffer, so nothing
                        // is appended to the result here.
                        if (!ifBlockStarted)
                        {
                            textualprogramBody.Append(tempStringForIndex);
                        }
                    }
                    else if (!string.IsNullOrEmpty(expression.Trim()))
                    {
                        var temp = expression;
                        // An END_IF on a copied line removes the most recent recorded IF index.
                        if (endifPresent)
                        {
                            if (pointerIf.Count > 0)
                                pointerIf.RemoveAt(pointerIf.Count - 1);
                        }
                        if (ifBlockStarted)
                        {
                            listOfIfEndifBlock.Add(temp);
                            if (ifPresent)
                            {
                                pointerIf.Add(listOfIfEndifBlock.Count - 1);
                            }
                        }
                        else
                        {
                            textualprogramBody.Append(temp);
                        }
                        // STD mode handling (Unity 3.9) end
                    }
                    // When the outermost END_IF was seen on this line, the whole buffered block is
                    // appended in order and block mode ends.
                    if (lastEndifPresent)
                    {
                        foreach (var block in listOfIfEndifBlock)
                        {
                            textualprogramBody.Append(block);
                        }
                        lastEndifPresent = false;
                        listOfIfEndifBlock.Clear();
                        ifBlockStarted = false;
                    }
                    // Per-line flags are cleared so the next line is judged on its own text.
                    elsifPresent = false;
                    ifPresent = false;
                    endifPresent = false;

                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateInvalidDescriptorResolvedExpression", e);
            }
            // A block still open when the lines run out, or when an exception stops the loop, is
            // appended as buffered.
            foreach (var block in listOfIfEndifBlock)
            {
                textualprogramBody.Append(block);
            }
            ResetIfBlockState();
            return textualprogramBody.ToString();
        }

        /// <summary>
        /// Returns true when any code segment (not a comment) of the line mentions %MD, %KD, %MF or
        /// %KF in any case, so descriptors that appear only inside comments do not count. result
        /// carries the splitter's status, -1 on failure.
        /// </summary>
        private bool CheckExpressionContainsInvalidDescriptor(string invalidDescResolvedExpression, out int result)
        {
            string commentInvalidDescResolvedExpression;
            string codeInvalidDescResolvedExpression;
            var commentedAndUncommentedBlockSeggrationData = new List<InstructionInfo>();
            //seggregating the content into commented block and code block , so that the pushpull instraction 
            //will be generated at code block top.
            GetCommentedBlockAndCodeBlock(invalidDescResolvedExpression, out commentInvalidDescResolvedExpression,
                out codeInvalidDescResolvedExpression, commentedAndUncommentedBlockSeggrationData, out result);

            foreach (var data in commentedAndUncommentedBlockSeggrationData)
            {
                if (!data.IsComment && data.InstructionStatement != string.Empty)
                {
                    var stExpression = data.InstructionStatement;
                    if (stExpression.ToUpper().Contains("%MD") ||
                        stExpression.ToUpper().Contains("%KD") ||
                        stExpression.ToUpper().Contains("%MF") ||
                        stExpression.ToUpper().Contains("%KF"))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds descriptors indexed by a word with a divisor, such as "%MD4[%MW10/2]". For each
        /// one it creates a temporary, rewrites the index to use it and queues an assignment to it.
        /// Trace: the key "[%MW10/2]" gives the name "MW10_Exp", the line becomes "%MD4[MW10_Exp]",
        /// and "MW10_Exp := %MW10/2;" is queued in _expressionList.
        /// </summary>
        private string HandlingIndexIsStatedAsAnExpression(string expression)
        {
            _expressionList.Clear();
            _matchDictionary.Clear();
            // Matches a descriptor with its number, followed by a bracketed %MW or %KW word and a
            // divisor, in any case and with optional spaces inside the brackets.
            var indexResolveRegex = new Regex(@"%([M|K][D|F])(\d+)\[\s*%([M|K]W\d+\/\d+)\s*\]", RegexOptions.IgnoreCase);
            var matchResult = indexResolveRegex.Matches(expression);
            if (matchResult.Count > 0)
            {
                foreach (var match in matchResult)
                {
                    var indexAddress = CreateVariableForIndexElements(match.ToString());
                    // The temporary is declared in the model as an INT only during conversion.
                    // Analysis still rewrites the text.
                    if (!PerformOnlyAnalysis)
                    {
                        _unityModel.GetVariableInstancesData().UpdateVariablelist(indexAddress, indexAddress, "INT", "INT", "");
                    }
                }

                foreach (var replacementExpression in _matchDictionary)
                {
                    var input = replacementExpression.Key.Replace("[", "");
                    input = input.Replace("]", "");
                    expression = expression.Replace(input, replacementExpression.Value);
                    var validationExpression = replacementExpression.Value + " := " + input + ";";
                    if (!_expressionList.Contains(validationExpression))
                        _expressionList.Add(validationExpression);
                }

            }
            return expression;
        }

        /// <summary>
        /// Builds the temporary name from the bracketed index: brackets are removed, the text is
        /// cut at '/', '%' is removed and "_Exp" is added. Example: "[%KW7/3]" gives "KW7_Exp". The
        /// divisor is not part of the name. Only the first index text seen for a key is stored.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private string CreateVariableForIndexElements(string match)
        {
            var result = Regex.Match(match, @"\[\s*%([M|K]W\d+\/\d+)\s*\]", RegexOptions.IgnoreCase).ToString();
            var resultBck = result;
            result = result.Replace("[", "");
            result = result.Replace("]", "");
            result = result.Split('/')[0].Replace("%", "");
            result = result + "_Exp";
            if (!_matchDictionary.ContainsKey(resultBck))
            {
                _matchDictionary.Add(resultBck, result);
            }
            return result;
        }
        /// <summary>
        /// For a descriptor token, analysis only calls the handler's Analyze. Conversion generates
        /// a tag, type and address through the VariableManager factories, shortens a tag longer
        /// than 32 characters, declares the variable, reports the replacement and maps the token to
        /// {tag, address, type}. Returns true only when the tag is not "NOT_SUPPORTED".
        /// </summary>
        private bool GenerateAndUpdateVariableParametersForInvalidDescriptors(string token)
        {
            var isResolved = false;
            var unityAddedValue = string.Empty;
            try
            {
                // %MD/%MF/%KD/%KF description
                if (token.ToUpper().Contains("%MD") ||  token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") || token.ToUpper().Contains("%KF"))
                {
                    if (PerformOnlyAnalysis)
                    {
                        (VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token) as IVariableTagGenerator)?.Analyze(token);
                    }
                    else
                    {
                        var directAddressVariable = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);
                        //TC_30 changes start
                        if (directAddressVariable.Length > MaxTagCharAllowed)

                        {
                            // The long tag is kept so the report can show both the generated name
                            // and the shortened one.
                            unityAddedValue = directAddressVariable;
                            directAddressVariable = _tagModifier.GetNewVariableNameTaggedIndexVar(directAddressVariable);
                        }
                        if (directAddressVariable != "NOT_SUPPORTED")
                        {
                            isResolved = true;
                        }
                        else
                        {
                            LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                        }
                        var datatype = VariableManager.VariableTypeGenFactory.GetDirectAddressHandler(token).GenerateVariableType(token);
                        var address = VariableManager.VariableAddrGenFactory.GetDirectAddressHandler(token).GenerateVariableAddress(token);
                        if (isResolved)
                        {
                            //UpdateVariablelist is precautionary memeory - if value is not present , need to write it
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(token, directAddressVariable, datatype, datatype, address);
                            // The token is queued for substitution, while its mapping is added
                            // only the first time.
                            _validTokens.Add(token);
                            if (string.IsNullOrEmpty(unityAddedValue))
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementInvalidDesc") as string, token, directAddressVariable);
                            }
                            else
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementInvalidDescVariableName") as string, token, unityAddedValue, directAddressVariable);
                            }
                            // add token only if it is not present
                            if (!_expressionMapping.ContainsKey(token))
                                _expressionMapping.Add(token, new List<string> { directAddressVariable, address, datatype });
                            //TC_30 changes end
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdateVariableParametersForInvalidDescriptors", e);
            }
            return isResolved;
        }

        /// <summary>
        /// Looks up the variable the model holds for the descriptor. If there is none, no statement
        /// is produced. A written operand gets a PUSH statement in PushList; any other token gets a
        /// PULL in PullList. The helper instance that the statement uses is then declared.
        /// </summary>
        private void GenerateAndUpdatePushPullStatementsForInvalidDescriptors(string token)
        {
            try
            {
                if (token.ToUpper().Contains("%MD") ||
                        token.ToUpper().Contains("%MF") ||
                        token.ToUpper().Contains("%KD") ||
                        token.ToUpper().Contains("%KF"))
                {

                    _unityModel.GetVariableInstancesData().ConverterAddedVariables.TryGetValue(token, out var variable);
                    if (variable == null)
                        return;
                    if (CheckIsPushNeeded(token))
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, variable.Name, "PUSH");
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                        }
                    }
                    else
                    {
                        PushPullStatement =
                            VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token)
                                .GeneratePullPushStatement(token, variable.Name, "PULL");
                        if (PushPullStatement != string.Empty)
                        {
                            PullList.Add(PushPullStatement);
                        }
                    }
                    if (PushPullStatement != string.Empty)
                    {
                        GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
                    }
                }

            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdatePushPullStatementsForInvalidDescriptors", e);
            }
        }
        /// <summary>
        /// Collects the line's written operands first, because CheckIsPushNeeded depends on them.
        /// It then splits the line on the terminators, drops empty pieces, reduces tokens to their
        /// '%' part, and handles each non-numeric one: variable creation always, and pull/push
        /// generation only in conversion.
        /// </summary>
        private void ParseAndGenerateForInvalidDecsriptor(string expression)
        {

            try
            {
                if (CheckIfExpressionIsComment(expression) == true)
                    return;

                var expressionTokens = new List<string>();
                expressionTokens.AddRange((expression.Split(_terminatingTokens, StringSplitOptions.None)));
                GetStringsWhichNeedPushForInvalidDescriptor(expression);
                expressionTokens.RemoveAll(x => x == string.Empty);
                // Tokens without '%' are removed, and text before the first '%' is cut off, e.g.
                // "NOT%MD4" becomes "%MD4".
                expressionTokens = RemoveUnwantedStringFromTokens(expressionTokens);
                foreach (var token in expressionTokens)
                {
                    if (!token.All(Char.IsDigit) && token.Trim() != string.Empty)
                    {
                        GenerateAndUpdateVariableParametersForInvalidDescriptors(token);
                        if (!PerformOnlyAnalysis)
                        {
                            GenerateAndUpdatePushPullStatementsForInvalidDescriptors(token);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "ParseAndGenerate", ex);
            }
        }

        /// <summary>
        /// Keeps only trimmed tokens that contain '%', each starting from its first '%'. Token
        /// order is kept.
        /// </summary>
        private List<string> RemoveUnwantedStringFromTokens(List<string> expressionTokens)
        {
            var updatedexpressionTokens = new List<string>();
            foreach (var token in expressionTokens)
            {
                var data = token.Trim();
                if (!data.StartsWith("%") && data.Contains("%"))
                {
                    var index = data.IndexOf("%", StringComparison.Ordinal);
                    data = data.Substring(index);
                    updatedexpressionTokens.Add(data);
                }
                else if (data.StartsWith("%"))
                {
                    updatedexpressionTokens.Add(data);
                }

            }
            return updatedexpressionTokens;
        }

        /// <summary>
        /// Declares the helper instance named in a pull or push statement, using its DFB type, and
        /// maps the instance name to itself. Only the first name/type pair is used. Example: a
        /// statement containing "Pull_MD" declares "Pull_MD" with type INTS_AS_DINT.
        /// </summary>
        private void GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(string pushPullStatement)
        {
            try
            {
                var dataTypedfbnameArray = new List<string>();
                dataTypedfbnameArray = PushPullInstanceGenerator(pushPullStatement);
                if (dataTypedfbnameArray != null && dataTypedfbnameArray.Count > 0)
                {
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(dataTypedfbnameArray[0], dataTypedfbnameArray[0], dataTypedfbnameArray[1], dataTypedfbnameArray[1], string.Empty);
                }
                if (dataTypedfbnameArray != null && dataTypedfbnameArray.Count > 0)
                    if (!_expressionMapping.ContainsKey(dataTypedfbnameArray[0]))
                        _expressionMapping.Add(dataTypedfbnameArray[0], new List<string> { dataTypedfbnameArray[0], dataTypedfbnameArray[1], string.Empty });
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor", ex);
            }

        }
        /// <summary>
        /// Controls the actual call for ST section in Convert, for invalid Descriptors
        /// </summary>
        /// <param name="expression">ST section line, which needs an adaption for Invalid Descriptors</param>
        /// <returns>Adapted ST section line</returns>
        public string ConvertExpressionForInvalidDescriptor(string expression)
        {
            // Handles one line for the descriptor pass. Parsing fills the token list; in
            // conversion each token is then replaced by its generated variable. On an exception
            // the partly rewritten line is returned.
            try
            {
                if (expression != null
                    && (expression.ToUpper().Contains("%MD") ||
                    expression.ToUpper().Contains("%MF") ||
                    expression.ToUpper().Contains("%KD") ||
                    expression.ToUpper().Contains("%KF")))
                {
                    ParseAndGenerateForInvalidDecsriptor(expression);
                    if (!PerformOnlyAnalysis)
                    {
                        foreach (var token in _validTokens)
                        {
                            var variableFields = _expressionMapping[token];
                            // A token that occurs more than once is replaced by a regex. The regex
                            // will not replace it when a word character follows it, so "%MD1"
                            // inside "%MD10" is left alone, nor when it is followed by '[' or by a
                            // ':' that is not part of ':='. Example with tag T: "%MD2 := %MD2 +
                            // 1;" becomes "T := T + 1;".
                            if (CountStringOccurrences(expression, token) > 1)
                            {
                                //Matches starting and ending are set to avoid the inner match of word and op changes
                                var regx = Regex.Escape(token) + @"\s*(?=:=)*\s*(?!:(?!=)|\[|\w+)";
                                var replacement = variableFields[0] + " ";
                                expression = Regex.Replace(expression, regx, replacement);
                            }
                            else
                            {
                                if (expression != null)
                                {
                                    // A single occurrence is replaced with plain Replace, with a
                                    // space in front when the character before it is not
                                    // whitespace.
                                    var indexToken = expression.IndexOf(token, StringComparison.Ordinal);
                                    if (indexToken > 0)
                                    {
                                        expression = !char.IsWhiteSpace(expression[indexToken - 1]) ? expression.Replace(token, " " + variableFields[0]) : expression.Replace(token, variableFields[0]);
                                    }
                                    else if (indexToken == 0)
                                    {
                                        expression = expression.Replace(token, variableFields[0]);
                                    }
                                }
                            }
                        }
                    }
                    // These are cleared in analysis too, so the next line starts with no tokens.
                    _validTokens.Clear();
                    _expressionMapping.Clear();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "ParseAndGenerate", ex);
            }
            return expression;
        }

        /// <summary>
        /// Finds assignment targets and reduces each to its '%' part. Spaces are removed before
        /// matching. Trace: "IF X THEN %MD4 := 1;" becomes "IFXTHEN%MD4:=1;", whose first match is
        /// "IFXTHEN%MD4", and cutting at '%' gives "%MD4". The results replace _listNeedPush and
        /// are also appended to WriteDirectAddress.
        /// </summary>
        public void GetStringsWhichNeedPushForInvalidDescriptor(string expression)
        {
            try
            {
                _listNeedPush.Clear();
                // A null line leaves the list empty.
                if (expression == null) return;
                _listNeedPush = Regex.Matches(expression.Replace(" ", string.Empty), @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)", RegexOptions.IgnoreCase).Cast<Match>().Select(m => m.Value.Trim()).ToList();

                var updatedlistNeedPush = new List<string>();
                foreach (var push in _listNeedPush)
                {
                    var data = push;
                    if (!push.StartsWith("%"))
                    {
                        var index = push.IndexOf("%", StringComparison.Ordinal);
                        // A match without '%' has index -1 and is kept as it is.
                        data = index > 0 ? push.Substring(index) : push;
                    }
                    updatedlistNeedPush.Add(data.Trim());
                }
                _listNeedPush.Clear();
                _listNeedPush = updatedlistNeedPush;
                WriteDirectAddress.AddRange(_listNeedPush);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "GetStringsWhichNeedPush", ex);
            }
        }

        /// <summary>
        /// Maps a helper name found in a statement to the instance name and the DFB type it is
        /// declared with. Only twelve names are recognised. Each test is a substring test, every
        /// test that matches adds a pair, and an unknown statement gives an empty list.
        /// </summary>
        private List<string> PushPullInstanceGenerator(string pushPullStatement)
        {
            var dataTypedfbname = new List<string>();
            try
            {
                if (pushPullStatement.Contains("Pull_MD"))
                {
                    dataTypedfbname.Add("Pull_MD");
                    dataTypedfbname.Add("INTS_AS_DINT");
                }
                if (pushPullStatement.Contains("Push_MD"))
                {
                    dataTypedfbname.Add("Push_MD");
                    dataTypedfbname.Add("DINT_AS_INTS");
                }
                if (pushPullStatement.Contains("Pull_ArMD"))
                {
                    dataTypedfbname.Add("Pull_ArMD");
                    dataTypedfbname.Add("COPY_ARINT_ARDINT");
                }
                if (pushPullStatement.Contains("Push_ArMD"))
                {
                    dataTypedfbname.Add("Push_ArMD");
                    dataTypedfbname.Add("COPY_ARDINT_ARINT");
                }
                if (pushPullStatement.Contains("Pull_KD"))
                {
                    dataTypedfbname.Add("Pull_KD");
                    dataTypedfbname.Add("INTS_AS_DINT");
                }
                if (pushPullStatement.Contains("Pull_ArKD"))
                {
                    dataTypedfbname.Add("Pull_ArKD");
                    dataTypedfbname.Add("COPY_ARINT_ARDINT");
                }

                if (pushPullStatement.Contains("Pull_MF"))
                {
                    dataTypedfbname.Add("Pull_MF");
                    dataTypedfbname.Add("INTS_AS_REAL");
                }
                if (pushPullStatement.Contains("Push_MF"))
                {
                    dataTypedfbname.Add("Push_MF");
                    dataTypedfbname.Add("REAL_AS_INTS");
                }
                if (pushPullStatement.Contains("Pull_ArMF"))
                {
                    dataTypedfbname.Add("Pull_ArMF");
                    dataTypedfbname.Add("COPY_ARINT_ARREAL");
                }
                if (pushPullStatement.Contains("Push_ArMF"))
                {
                    dataTypedfbname.Add("Push_ArMF");
                    dataTypedfbname.Add("COPY_ARREAL_ARINT");
                }
                if (pushPullStatement.Contains("Pull_KF"))
                {
                    dataTypedfbname.Add("Pull_KF");
                    dataTypedfbname.Add("INTS_AS_REAL");
                }

                if (pushPullStatement.Contains("Pull_ArKF"))
                {
                    dataTypedfbname.Add("Pull_ArKF");
                    dataTypedfbname.Add("COPY_ARINT_ARREAL");
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "PushPullInstanceGenerator", ex);
            }
            return dataTypedfbname;
        }

        /// <summary>
        /// Runs the alignment pass over the current output split into lines. An item that is not a
        /// textual program keeps its output, and an exception gives an empty string, which Convert
        /// treats as no change.
        /// </summary>
        private string ResolveAlignmentConstraint(IUnityProProjectItem unityProProjectItem, List<DfbData> dfbDataInstances)
        {
            try
            {
                var parsingProgram = new StringBuilder();
                var converter = unityProProjectItem as ITextualProgram;
                if (converter == null)
                {
                    return unityProProjectItem.OutputCodeSection;
                }
                var stProgramDatalist = converter.GetTextualProgramBodyAsList(unityProProjectItem.OutputCodeSection);
                parsingProgram.Append(GenerateAlignmentConstraintResolvedExpression(stProgramDatalist, dfbDataInstances));
                return parsingProgram.ToString();
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "ResolveAlignmentConstraint", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true when a code segment of the line contains, as a whole identifier, any name
        /// from UnityVariablesNeedAlignmentCorrectionList. Comment segments are ignored. result
        /// carries the splitter's status, -1 on failure.
        /// </summary>
        public bool CheckProgramContainsOddAddressVariable(string inputStProgram, out int result)
        {
            //IdentifierNames allowed
            const string identifierNames = @"[a-zA-Z0-9_]+";
            string commentBlock;
            string codeBlock;
            var commentedAndUncommentedBlockSeggrationData = new List<InstructionInfo>();
            //seggregating the content into commented block and code block , so that the pushpull instraction 
            //will be generated at code block top.
            GetCommentedBlockAndCodeBlock(inputStProgram, out commentBlock,
                out codeBlock, commentedAndUncommentedBlockSeggrationData, out result);

            foreach (var data in commentedAndUncommentedBlockSeggrationData)
            {
                if (!data.IsComment && data.InstructionStatement != string.Empty)
                {
                    var odddAddressUsage = false;
                    foreach (var o in UnityVariablesNeedAlignmentCorrectionList)
                    {
                        // Match variable instances case-insensitively.
                        if (o.Name != null)
                        {
                            // Each case-insensitive occurrence of each name is tested in turn.
                            // It counts only when the characters on both sides are not letters,
                            // digits or '_', so "Var1" inside "Var10" is not taken as a use of
                            // Var1.
                            int position = data.InstructionStatement.IndexOf(o.Name, StringComparison.OrdinalIgnoreCase);
                            while (position >= 0 && !odddAddressUsage)
                            {

                                string prefix = string.Empty;
                                string postfix = string.Empty;
                                if (position > 0)
                                    prefix = data.InstructionStatement.Substring(position - 1, 1);
                                if (data.InstructionStatement.Length > position + o.Name.Length)
                                    postfix = data.InstructionStatement.Substring(position + o.Name.Length, 1);

                                var preValidation = Regex.IsMatch(prefix, identifierNames);
                                var postValidation = Regex.IsMatch(postfix, identifierNames);

                                if (preValidation == false && postValidation == false)
                                {
                                    odddAddressUsage = true;
                                }
                                // The search restarts one character after the last hit, so
                                // overlapping occurrences are also tested. The loop stops at the
                                // first whole-identifier hit.
                                position = position < data.InstructionStatement.Length ? data.InstructionStatement.IndexOf(o.Name, position + 1, StringComparison.OrdinalIgnoreCase) : -1;
                            }
                        }
                    }

                    // One matching segment is enough to return true.
                    if (odddAddressUsage)
                    {
                        return true;
                    }
                }
            }



            return false;
        }

        /// <summary>
        /// Same test as CheckProgramContainsOddAddressVariable, applied to a single line.
        /// </summary>
        public bool CheckStExpressionContainsOddAddressVariable(string stExpression, out int result)
        {
            return CheckProgramContainsOddAddressVariable(stExpression, out result);
        }

        /// <summary>
        /// Uses the same IF buffering and write order as the descriptor pass, but tests for
        /// odd-address variables and has no index-temporary step. Bracketed indices containing + -
        /// * or / are first swapped for "[umactemp0]", "[umactemp1]" and so on, so tokenizing on
        /// operators keeps them whole, and they are restored afterwards. Example: "A[i+1] := 0" is
        /// parsed as "A[umactemp0] := 0".
        /// </summary>
        private string GenerateAlignmentConstraintResolvedExpression(List<string> expressionList, List<DfbData> dfbDataInstances)
        {
            var resultExpression = new StringBuilder();    // output
            try
            {

                foreach (var expression in expressionList)
                {
                    var tempStringForIndex = new StringBuilder();

                    var result = -1;
                    StatusOfFlagForIfEndifElseif(expression);
                    var value = CheckStExpressionContainsOddAddressVariable(expression, out result);
                    // A line that cannot be split ends the pass with an empty string, which
                    // Convert treats as no change.
                    if (result == -1)
                    {
                        AddConvError();
                        return string.Empty;
                    }
                    if (value == false)
                    {
                        // An END_IF on a copied line removes the most recent recorded IF index, as
                        // in the descriptor pass.
                        if (endifPresent)
                        {
                            if (pointerIf.Count > 0)
                                pointerIf.RemoveAt(pointerIf.Count - 1);
                        }
                        if (ifBlockStarted)
                        {
                            listOfIfEndifBlock.Add(expression);
                            if (ifPresent)
                            {
                                pointerIf.Add(listOfIfEndifBlock.Count - 1);
                            }
                        }
                        else
                        {
                            resultExpression.Append(expression);
                        }
                        // STD mode handling (Unity 3.9) end
                    }
                    else
                    {
                        var unityAddedVar = new Dictionary<string, string>();
                        var stResolveArrStructIndex = expression;
                        var matchResult = Regex.Matches(stResolveArrStructIndex, @"\[([^\]]*)\]", RegexOptions.IgnoreCase);
                        var n = 0;
                        foreach (var indexstring in matchResult)
                        {
                            if (new[] { "+", "-", "*", "/" }.Any(c => indexstring.ToString().Contains(c)))
                            {
                                var tempIndexUpdate = "[" + @"umactemp" + n.ToString() + "]";
                                unityAddedVar.Add(tempIndexUpdate, indexstring.ToString());
                                stResolveArrStructIndex = stResolveArrStructIndex.Replace(indexstring.ToString(), tempIndexUpdate);
                                n++;
                            }
                        }
                        // Replacements and pull/push statements are produced for the line with the
                        // placeholders in it.
                        var convertedExpression = ConvertExpressionForAlignmentConstraint(stResolveArrStructIndex, dfbDataInstances);
                        if (unityAddedVar.Count > 0)
                        {
                            foreach (var indexVar in unityAddedVar)
                            {
                                // A placeholder is restored only where it still appears in the
                                // converted text.
                                if (convertedExpression.Contains(indexVar.Key))
                                {
                                    convertedExpression = convertedExpression.Replace(indexVar.Key, indexVar.Value);
                                }
                            }
                        }
                        string commentconvertedExpression;
                        string codeconvertedExpression;
                        var noOfCharProcessed = -1;
                        var commentedAndUncommentedBlockSeggrationData = new List<InstructionInfo>();
                        //seggregating the content into commented block and code block , so that the pushpull instraction 
                        //will be generated at code block top.
                        GetCommentedBlockAndCodeBlock(convertedExpression, out commentconvertedExpression,
                            out codeconvertedExpression, commentedAndUncommentedBlockSeggrationData, out noOfCharProcessed);
                        if (noOfCharProcessed == -1)
                        {
                            AddConvError();
                            return string.Empty;
                        }
                        // The last splitter segment is treated as the code that is written out.
                        convertedExpression = GetSpaceOptimizedString(codeconvertedExpression);
                        if (!PerformOnlyAnalysis)
                        {
                            var pullStatements = GetPullStatementsOfExpression();
                            var pushStatements = GetPushStatementsOfExpression();

                            if (!ifBlockStarted)
                            {
                                tempStringForIndex.Append(commentconvertedExpression);
                            }
                            else
                            {
                                listOfIfEndifBlock.Add(commentconvertedExpression);
                            }

                            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode)
                            {
                                if (!ifBlockStarted)
                                {
                                    tempStringForIndex.Append(pullStatements);
                                }
                                else if (!elsifPresent)
                                {
                                    listOfIfEndifBlock.Add(pullStatements);
                                }
                                else
                                {
                                    // ELSIF pulls go just before the most recently recorded IF
                                    // line, and that index is raised by one, as in the descriptor
                                    // pass.
                                    var inserPos = pointerIf[pointerIf.Count - 1];
                                    pullStatements += Environment.NewLine;
                                    listOfIfEndifBlock.Insert(inserPos, pullStatements);
                                    if (pointerIf.Count > 0)
                                        pointerIf.RemoveAt(pointerIf.Count - 1);
                                    pointerIf.Add(++inserPos);
                                }
                            }

                            if (pullStatements != "" && !convertedExpression.StartsWith(Environment.NewLine))
                            {
                                if (!ifBlockStarted)
                                {
                                    tempStringForIndex.Append(Environment.NewLine);
                                }
                                else
                                {
                                    listOfIfEndifBlock.Add(Environment.NewLine);
                                }
                            }
                            if (!ifBlockStarted)
                            {
                                tempStringForIndex.Append(convertedExpression);

                            }
                            else
                            {
                                listOfIfEndifBlock.Add(convertedExpression);
                                if (ifPresent)
                                {
                                    pointerIf.Add(listOfIfEndifBlock.Count - 1);
                                }
                            }
                            if (StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium") && !FlipFlopMode && pushStatements != "")
                            {
                                if (!ifBlockStarted)
                                {
                                    tempStringForIndex.Append(Environment.NewLine);
                                    tempStringForIndex.Append(pushStatements);
                                }
                                else
                                {
                                    listOfIfEndifBlock.Add(Environment.NewLine);
                                    listOfIfEndifBlock.Add(pushStatements);
                                }
                            }
                        }
                        // Per-line pull and push statements are cleared before the next line.
                        CleanUpTemporaryData();
                        if (!ifBlockStarted)
                        {
                            resultExpression.Append(tempStringForIndex);
                        }
                    }
                    // When the outermost block closes on this line, the buffer is appended and
                    // block mode ends.
                    if (lastEndifPresent)
                    {
                        foreach (var data in listOfIfEndifBlock)
                        {
                            resultExpression.Append(data);
                        }
                        lastEndifPresent = false;
                        listOfIfEndifBlock.Clear();
                        ifBlockStarted = false;
                    }

                    elsifPresent = false;
                    ifPresent = false;
                    endifPresent = false;
                }



                // A block left open at the end of the lines is appended as buffered.
                foreach (var block in listOfIfEndifBlock)
                {
                    resultExpression.Append(block);
                }
                ResetIfBlockState();
                return resultExpression.ToString();
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAlignmentConstraintResolvedExpression", e);
            }
            return string.Empty;
        }


        /// <summary>
        /// Splits text into segments with Helper.HandleCommentAndUnCommentedBlock. The last segment
        /// is returned as the code block, whatever its kind, and all earlier segments are joined
        /// into the comment block. The caller's list receives every segment. Nested comments are
        /// allowed when AllowNestedComments is "1".
        /// </summary>
        private void GetCommentedBlockAndCodeBlock(string chunkData, out string commentBlock, out string codeBlock, List<InstructionInfo> commentedAndUncommentedBlockSeggrationData, out int result)
        {
            commentBlock = string.Empty;
            codeBlock = string.Empty;
            //Checking to see whether which all lines are commented lines
            Helper.HandleCommentAndUnCommentedBlock(chunkData, commentedAndUncommentedBlockSeggrationData, _unityModel.SettingsInformation.AllowNestedComments == "1", true, out result);
            for (int i = 0; i < commentedAndUncommentedBlockSeggrationData.Count; i++)
            {
                if (i == commentedAndUncommentedBlockSeggrationData.Count - 1)
                {
                    codeBlock = commentedAndUncommentedBlockSeggrationData[i].InstructionStatement;
                }
                else
                {
                    commentBlock = commentBlock + commentedAndUncommentedBlockSeggrationData[i].InstructionStatement;
                }
            }
        }

        /// <summary>
        /// Parses the line for odd-address tokens, then in conversion replaces each queued token
        /// everywhere with index 0 of its mapping. Only
        /// GenerateAndUpdateVariableParametersForAlignmentConstraint queues tokens, so a plain
        /// elementary variable keeps its name and only gains pull/push statements.
        /// </summary>
        private string ConvertExpressionForAlignmentConstraint(string expression, List<DfbData> dfbDataInstances)
        {
            try
            {
                ParseAndGenerateForAlignmentConstraint(expression, dfbDataInstances);
                if (!PerformOnlyAnalysis)
                {
                    foreach (var token in _validTokens)
                    {
                        var variableFields = _expressionMapping[token];
                        expression = expression.Replace(token, variableFields[0]);
                    }
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "ConvertExpressionForAlignmentConstraint", e);
            }
            return expression;
        }

        /// <summary>
        /// For an indexed token such as "Arr[5]", finds the elementary variable named by the text
        /// before the bracket. It generates a replacement tag and shortens it if longer than 32
        /// characters. The variable is declared with a possibly changed data type, the change is
        /// reported, and the token is mapped to {tag, old address, old type}. Returns true unless
        /// the tag is "NOT_SUPPORTED".
        /// </summary>
        private bool GenerateAndUpdateVariableParametersForAlignmentConstraint(string token)
        {
            var isResolved = false;
            var tempVariableName = string.Empty;
            try
            {
                var variableTagExlucingIndex = token;
                if (token.Contains("["))
                {
                    variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase).ToString();
                }
                // Only a variable whose name equals the text before the bracketed index proceeds.
                // For "Arr[5]" that text is "Arr". The comparison ignores case.
                var variable = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => v.Name != null && string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                // Tokens whose base name is not an elementary variable in the model are left
                // alone.
                if (variable == null)
                {
                    return false;
                }

                var directAddressVariable = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);
                //TC_30 changes start
                if (directAddressVariable.Length > MaxTagCharAllowed)
                {
                    tempVariableName = directAddressVariable;
                    // A base name longer than 27 characters makes the shortener take that name
                    // into account.
                    if (variableTagExlucingIndex.Length > MaxVariableNameCharAllowed)
                    {
                        directAddressVariable = _tagModifier.GetNewVariableNameIndexVar(directAddressVariable, variableTagExlucingIndex);
                    }
                    else
                    {
                        directAddressVariable = _tagModifier.GetNewVariableNameTaggedIndexVar(directAddressVariable);
                    }

                }
                if (directAddressVariable != "NOT_SUPPORTED")
                {
                    isResolved = true;
                    _validTokens.Add(token);
                    // Adaptation to Booleans in a Ton structure member will change its type to INT.
                    var newDataType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variable.OldVariableDataType).GetNewDataType(variable.OldVariableDataType);
                    if (!newDataType.Equals(variable.OldVariableDataType))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("TypeReplacement") as string, token,
                       variable.OldVariableDataType, newDataType);
                    }
                    if (string.IsNullOrEmpty(tempVariableName))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementAlignmentConst") as string, token, directAddressVariable);

                    }
                    else
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("DataReplacementAlignmentConstVariableName") as string, token, tempVariableName, directAddressVariable);

                    }
                    //TC_30 changes end

                    _unityModel.GetVariableInstancesData().UpdateVariablelist(token, directAddressVariable, variable.OldVariableDataType, newDataType, string.Empty);
                    if (!_expressionMapping.ContainsKey(token))
                        _expressionMapping.Add(token, new List<string> { directAddressVariable, variable.OldVariableAddress, variable.OldVariableDataType });
                }
                else
                {
                    LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdateVariableParametersForAlignmentConstraint", e);
            }
            return isResolved;
        }

        private void GenerateAndUpdatePushPullStatementsForAlignmentConstraint(string token)
        {
            try
            {
                var variableFields = _expressionMapping[token];
                // The mapping must already exist. Note that the constructor takes the data type
                // (index 2) before the address (index 1).
                var tokenMapping = new VariableToTokenMapping(token, variableFields[0], variableFields[2], variableFields[1], "");
                if(PerformOnlyAnalysis)
                {
                    
                    (VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableFields[2]) as IDataTypePushPullGenerator)?.Analyze(token);
                }
                else
                {

                    DetailedReportGenerator.AddMessageToConversionReport(ResourceLoader.GetResource("OddAddressManipulation") as string, token, variableFields[1]);

                    // A written operand gets a Push statement in PushList; any other token gets a
                    // Pull in PullList. In both cases the helper instance used is declared.
                    if (CheckIsPushNeeded(token))
                    {
                        tokenMapping.OperationType = "Push";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableFields[2]).GeneratePullPushStatementForDataType(tokenMapping);
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(tokenMapping.OperationType, token);
                        }
                    }
                    else
                    {
                        tokenMapping.OperationType = "Pull";
                        PushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableFields[2]).GeneratePullPushStatementForDataType(tokenMapping);
                        if (PushPullStatement != string.Empty)
                        {
                            PullList.Add(PushPullStatement);
                            PushPullInstanceGeneratorForAlignmentConstraint(tokenMapping.OperationType, token);
                        }
                    }
                   
                }
                

            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GenerateAndUpdatePushPullStatementsForAlignmentConstraint", e);
            }
        }

        /// <summary>
        /// Declares the DFB instance for the statement. Its name and type both come from the data
        /// type handler chosen by the token and its old type, for the given "Push" or "Pull".
        /// </summary>
        private void PushPullInstanceGeneratorForAlignmentConstraint(string pushPullType, string token)
        {
            try
            {
                var variableFields = _expressionMapping[token];
                var dataTypedfbnameArray = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableFields[2]).GetDfbInstanceNameForDataType(pushPullType);
                var dfbName = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token, variableFields[2]).GetDfbTypeForDataType(pushPullType);
                _unityModel.GetVariableInstancesData().UpdateVariablelist(dataTypedfbnameArray, dataTypedfbnameArray, dfbName, dfbName, string.Empty);
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "PushPullInstanceGeneratorForAlignmentConstraint", e);
            }
        }

        /// <summary>
        /// Keeps tokens whose base name, the part before any index or member, matches a name in the
        /// correction list, ignoring case. Example: "Tab[2].x" gives the base name "Tab" and is
        /// kept if "Tab" is listed. Exceptions are logged and return the tokens kept so far.
        /// </summary>
        private List<string> GetValidTokensForAlignmentConstraint(List<string> expressionTokens)
        {
            var validTokens = new List<string>();
            try
            {
                foreach (var token in expressionTokens)
                {
                    var data = token.Trim();
                    var tokenwithoutIndex = data;
                    if (data.Contains("[") || data.Contains("."))
                    {
                        tokenwithoutIndex = Regex.Match(data, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }
                    if (UnityVariablesNeedAlignmentCorrectionList.Any(variable => variable.Name != null && string.Equals(variable.Name, tokenwithoutIndex, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        validTokens.Add(data);
                    }
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GetValidTokensForAlignmentConstraint", e);
            }

            return validTokens;
        }

        /// <summary>
        /// For each odd-address token, chooses the handling by the variable's parent type.
        /// Structures and multi-dimension arrays get generated commands, and one-dimension arrays
        /// get commands plus a declared helper instance. Other tokens go through the tag/mapping
        /// path and GenerateAndUpdatePushPullStatementsForAlignmentConstraint. The array and
        /// structure branches run only in analysis or with FixAlignmentInMultiDimArrStruct;
        /// otherwise those variables fall through to the last path.
        /// </summary>
        private void ParseAndGenerateForAlignmentConstraint(string expression, List<DfbData> dfbDataInstances)
        {
            try
            {
                if (CheckIfExpressionIsComment(expression))

                    return;

                var expressionTokens = new List<string>();
                expressionTokens.AddRange((expression.Split(_terminatingTokens, StringSplitOptions.None)));

                //check if the push pull statemetns needs to be there
                var stringsWhichNeedPush = GetStringsWhichNeedPushForAlignmentConstraint(expression);

                // Empty pieces left by the split are removed before the tokens are filtered.
                expressionTokens.RemoveAll(x => x == string.Empty);
                // Retrieving the valid tokens for ODD address correction
                expressionTokens = GetValidTokensForAlignmentConstraint(expressionTokens);
                foreach (var token in expressionTokens)
                {
                    if (!token.All(Char.IsDigit) && token.Trim() != string.Empty)
                    {
                        var variableTagExlucingIndex = token;
                        if (token.Contains("[") || token.Contains("."))
                        {
                            variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                        }

                        var variable = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => v.Name != null && string.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                        if (variable != null)
                        {
                            if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                            {
                                if (CheckForMultiDimArrayStruct(variable.ParentVariableDataType))
                                {
                                    PullPush pullOrPush;
                                    // A token with '[' but no ']' is an index cut by the
                                    // tokenizer, e.g. "Arr[ k]" split at the space into "Arr[". It
                                    // is pushed if any written operand starts with it. Otherwise
                                    // Push is chosen only for an exact written operand.
                                    if (token.Contains("[") &&
                                        !token.Contains("]"))
                                    {
                                        pullOrPush = PullPush.Pull;
                                        foreach (
                                            var pushVariable in
                                                stringsWhichNeedPush.Where(
                                                    pushVariable => pushVariable.StartsWith(token)))
                                        {
                                            pullOrPush = PullPush.Push;
                                        }
                                    }
                                    else
                                    {
                                        pullOrPush = stringsWhichNeedPush.Contains(token) ? PullPush.Push : PullPush.Pull;
                                    }

                                    // Structures are handled before arrays, and both skip the tag
                                    // path through continue.
                                    if (variable.ParentVariableDataType == ParentDataType.IsStruct)
                                    {
                                        GeneratePushPullCommandsForDataStructure(variable, pullOrPush, dfbDataInstances);
                                        continue;
                                    }
                                    GeneratePushPullCommandsForMultiDimensionArray(variable, pullOrPush,
                                        dfbDataInstances);
                                    continue;
                                }
                            }

                            if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                            {
                                if (CheckForOneDimArray(variable.ParentVariableDataType))
                                {
                                    PullPush pullOrPush;
                                    if (token.Contains("[") &&
                                        !token.Contains("]"))
                                    {
                                        pullOrPush = PullPush.Pull;
                                        foreach (
                                            var pushVariable in
                                                stringsWhichNeedPush.Where(
                                                    pushVariable => pushVariable.StartsWith(token)))
                                        {
                                            pullOrPush = PullPush.Push;
                                        }
                                    }
                                    else
                                    {
                                        pullOrPush = stringsWhichNeedPush.Contains(token) ? PullPush.Push : PullPush.Pull;
                                    }

                                    GeneratePushPullCommandsForOneDimensionArray(variable, pullOrPush, dfbDataInstances);

                                    // The array type is taken from the old type when it is an
                                    // ARRAY declaration, otherwise from the new type.
                                    var checkDataType = variable.OldVariableDataType.ToUpper().Contains("ARRAY[")
                                        ? variable.OldVariableDataType
                                        : variable.NewVariableDataType;

                                    if (PerformOnlyAnalysis)
                                    {
                                        var regex = new Regex(@"(?<=^ARRAY\[\d+\.\.\d+]\sOF\s)\w+");
                                        var match = regex.Match(checkDataType.ToUpper());
                                        //Regular expression to match string before '[' character 
                                        var varName = string.IsNullOrEmpty(Regex.Match(token, @".*(?=\[)").ToString()) ? token : Regex.Match(token, @".*(?=\[)").ToString();
                                        (VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(varName, checkDataType) as IDataTypePushPullGenerator)?.Analyze(token);
                                    }
                                    // Analysis stops here for the array. Conversion declares the
                                    // Pull or Push helper instance for it.
                                    if (PerformOnlyAnalysis)
                                        continue;
                                    var pullPush = pullOrPush == PullPush.Pull ? "Pull" : "Push";
                                    var dataTypedfbnameArray =
                                        VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(
                                                variable.Name, checkDataType)
                                            .GetDfbInstanceNameForDataType(pullPush);
                                    var dfbName =
                                        VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(
                                                variable.Name, checkDataType)
                                            .GetDfbTypeForDataType(pullPush);
                                    _unityModel.GetVariableInstancesData().UpdateVariablelist(
                                        dataTypedfbnameArray, dataTypedfbnameArray, dfbName,
                                        dfbName, string.Empty);
                                    continue;
                                }
                            }

                            // An indexed token with a simple index gets a generated replacement
                            // tag. A plain token is mapped to the variable's own name, so its text
                            // stays and only statements are added.
                            if (Regex.IsMatch(token,
                                @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase))
                            {
                                GenerateAndUpdateVariableParametersForAlignmentConstraint(token);
                            }
                            else if (!_expressionMapping.ContainsKey(token))
                                _expressionMapping.Add(token,
                                    new List<string>
                                    {
                                        variable.Name,
                                        variable.OldVariableAddress,
                                        variable.OldVariableDataType
                                    });
                            // Runs for both paths and reads the mapping added just above.
                            GenerateAndUpdatePushPullStatementsForAlignmentConstraint(token);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "ParseAndGenerate", ex);
            }

        }

        /// <summary>
        /// Collects written operands of odd-address variables. These are assignment targets found
        /// with the same pattern as the descriptor pass, plus the variable bound to an OUT
        /// parameter. A target is kept only if its base name is in the correction list. The results
        /// replace _listNeedPush and are also appended to WriteDirectAddress.
        /// </summary>
        public List<string> GetStringsWhichNeedPushForAlignmentConstraint(string expression)
        {
            _listNeedPush = new List<string>();
            try
            {
                if (expression == null) return _listNeedPush;
                var matches = Regex.Matches(expression.Replace(" ", string.Empty), @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)", RegexOptions.IgnoreCase);

                // Only the first binding directly followed by ')' is taken. Example: "(IN := x,
                // OUT => Y)" gives "Y". The spaces are kept for this match.
                var matchOutPut = Regex.Match(expression, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\)\s*)", RegexOptions.IgnoreCase);
                if (matchOutPut.ToString() != "")
                {
                    var outPustVariable = matchOutPut.ToString().Trim();
                    //Checking whether variable is odd and variable exist
                    if (UnityVariablesNeedAlignmentCorrectionList.Any(variable => (variable.Name != null) && (string.Equals(variable.Name, outPustVariable, StringComparison.InvariantCultureIgnoreCase))))
                    {
                        _listNeedPush.Add(matchOutPut.ToString().Trim());
                    }
                }

                foreach (Match match in matches)
                {

                    var variableTagExlucingIndex = match.ToString();
                    variableTagExlucingIndex = variableTagExlucingIndex.Trim();
                    if (variableTagExlucingIndex.Contains("[") || variableTagExlucingIndex.Contains("."))
                    {
                        variableTagExlucingIndex = Regex.Match(variableTagExlucingIndex, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)").ToString();
                    }

                    if (UnityVariablesNeedAlignmentCorrectionList.Any(variable => variable.Name != null && string.Equals(variable.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        _listNeedPush.Add(match.Value.Trim());
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("STConverter", "GetStringsWhichNeedPush", ex);
            }

            WriteDirectAddress.AddRange(_listNeedPush);
            return _listNeedPush;
        }

        /// <summary>
        /// Joins PullList with a newline before each statement, so non-empty text starts with a
        /// line break and an empty list gives "". The text is also stored in the model's flip-flop
        /// section for the current section type.
        /// </summary>
        private string GetPullStatementsOfExpression()
        {
            var pullExpression = new StringBuilder();
            foreach (var pull in PullList)
            {
                pullExpression.Append(Environment.NewLine);
                pullExpression.Append(pull);
            }

            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "pull", pullExpression.ToString());
            return pullExpression.ToString();
        }

        /// <summary>
        /// Joins PushList with a newline after each statement and stores the text in the model's
        /// flip-flop section, as for pulls.
        /// </summary>
        private string GetPushStatementsOfExpression()
        {
            var pushExpression = new StringBuilder();
            foreach (var push in PushList)
            {
                pushExpression.Append(push);
                pushExpression.Append(Environment.NewLine);
            }
            _unityModel.UpdateFlipFLopSections(CurrentProjectItem.SectionType, "push", pushExpression.ToString());
            return pushExpression.ToString();
        }

        /// <summary>
        /// Empties the inherited pull and push lists filled while parsing one line.
        /// </summary>
        private void CleanUpTemporaryData()
        {
            PullList.Clear();
            PushList.Clear();
        }
        /// <summary>
        /// True for an empty string or for text that starts with "(*" and ends with "*)". The text
        /// is not trimmed first, so surrounding whitespace makes the test false.
        /// </summary>
        private bool CheckIfExpressionIsComment(string expression)
        {
            // Also checking for empty expression as we will also do not need to process the empty expression
            return (expression.StartsWith("(*") && expression.EndsWith("*)") || expression == string.Empty);
        }

        /// <summary>
        /// Returns the text after the last "*)" when that marker is past position 0; otherwise
        /// returns the text unchanged. Example: "(* c *) X := 1;" gives " X := 1;".
        /// </summary>
        [ExcludeFromCodeCoverage]
        private string GetExpressionByExcludingComments(string expressionWithComments)
        {
            var expression = expressionWithComments;
            try
            {
                const string commentEnd = "*)";
                var fetchComment = expressionWithComments.LastIndexOf(commentEnd, StringComparison.CurrentCulture);
                if (fetchComment > 0)
                {
                    expression = expressionWithComments.Substring(fetchComment + commentEnd.Length);
                }

            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog("STConverter", "GetExpressionByExcludingComments", e);
            }
            return expression;
        }

        /// <summary>
        /// Counts non-overlapping occurrences, continuing after each match, and returns 0 when
        /// either argument is null. Example: "aaa" with "aa" counts 1.
        /// </summary>
        public int CountStringOccurrences(string text, string pattern)
        {
            // Loop through all instances of 'pattern' in 'text'.
            var count = 0;
            for (var i = 0; pattern != null && text != null && (i = text.IndexOf(pattern, i, StringComparison.InvariantCulture)) != -1; i += pattern.Length)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Returns true and removes the first equal entry, comparing exactly, including case.
        /// Returning right after Remove ends the loop before the changed list is enumerated again.
        /// </summary>
        private bool CheckIsPushNeeded(string varTag)
        {

            foreach (var variable in _listNeedPush)
            {
                if (variable == varTag)
                {
                    _listNeedPush.Remove(varTag);
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// For each identifier that the FB mappings manager marks as a missing function block and
        /// that occurs in the text (ignoring case), conversion first creates that DFB's section.
        /// Both modes then run ReplaceFBInST so its statistics are recorded, but analysis returns
        /// the original text.
        /// </summary>
        private string CheckMissingDFBsForST(string program)
        {
            var srcExp = program;
            var resultExp = program;
            var fbMappingsManager = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager();

            foreach (var identifier in fbMappingsManager.TagIdentifiers.Keys)
            {
                if (fbMappingsManager.IsMissingFuncionBlock(identifier) == false)
                {
                    continue;
                }

                if (resultExp.IndexOf(identifier, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    var dfbName = fbMappingsManager.TagIdentifiers[identifier];
                    if (PerformOnlyAnalysis == false)
                    {
                        //generate DFB section for this DFB
                        fbMappingsManager.CreateDFBSectionFromDFBName(dfbName);
                    }
                    resultExp = ReplaceFBInST(resultExp, dfbName);
                }
            }

            return (PerformOnlyAnalysis ? srcExp : resultExp);
        }

        /// <summary>
        /// Applies each search/replacement pair defined for the DFB. Matches are found once, then
        /// replaced one at a time at their original index plus shift, the total length change so
        /// far. Example: a 5-character match at 10 replaced by 8 characters gives shift 3, so a
        /// match found at 20 is replaced at 23.
        /// </summary>
        private string ReplaceFBInST(string currentSt, string dfbName)
        {
            var currentExp = currentSt;
            var replacingExpressions = GetReplacingExpressions(dfbName);
            foreach (var key in replacingExpressions.Keys)
            {
                var regexString = key;
                var destExp = replacingExpressions[key];
                var regexObj = new Regex(regexString, RegexOptions.IgnoreCase);
                var str_ReplaceWithInstance = RepalceWithInstance(destExp);
                var matches = regexObj.Matches(currentExp);
                var occurances = matches.Count;
                var shift = 0;
                var statisticsHelper = new AnalyzeHelper();
                // Occurrence counts are recorded in both modes, before any replacement is made.
                statisticsHelper.UpdateMissingFFBsStatisticsDataForAnalysis(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, dfbName, occurances);
                for (var i = 0; i < occurances; i++)
                {
                    if (str_ReplaceWithInstance != null)
                    {
                        // Each match gets a fresh instance name in place of the placeholder. The
                        // analysis flag is passed to the generator.
                        var instanceLabel = SOCUtility.VariableManager.VariableTagGenerator.VarGenForMissingFB.GetInstance().CreateInstanceVariable(dfbName, PerformOnlyAnalysis);
                        var currentDestExp = destExp.Replace(str_ReplaceWithInstance, instanceLabel);
                        if (!PerformOnlyAnalysis)
                        {
                            var srcExp = matches[i].Value;
                            srcExp = regexObj.Replace(srcExp, currentDestExp, 1);
                            var detailedSubstitutionExp = string.Format(ResourceLoader.GetResource("FbMappingInstantCompleteString") as string, dfbName, instanceLabel, srcExp);
                            statisticsHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, detailedSubstitutionExp);
                        }
                        // A count of 1 with a start index rewrites only this match. Result expands
                        // any substitutions in the replacement, so shift grows by the real length
                        // difference.
                        currentExp = regexObj.Replace(currentExp, currentDestExp, 1, matches[i].Index + shift);
                        shift += matches[i].Result(currentDestExp).Length - matches[i].Length;
                    }
                    else
                    {
                        var srcExp = matches[i].Value;
                        // For Premium sources GET_4X_Q is replaced with GET_4X_P.
                        if (destExp.Equals("GET_4X_Q") && StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            destExp = "GET_4X_P";
                        if (destExp.Equals("PUT_4X_Q") && StringUtility.IsEqual(_unityModel.GetProjectFamily(), "premium"))
                            destExp = "PUT_4X_P";
                        srcExp = regexObj.Replace(srcExp, destExp, 1);
                        currentExp = regexObj.Replace(currentExp, destExp, 1, matches[i].Index + shift);
                        shift += matches[i].Result(destExp).Length - matches[i].Length;
                        if (!PerformOnlyAnalysis)
                        {
                            // In conversion, each plain replacement is reported with the original
                            // match and its replaced form.
                            var detailedReplacedExp = string.Format(ResourceLoader.GetResource("FbMappingReplacement") as string, matches[i], srcExp);
                            statisticsHelper.UpdateMissingFFBsStatisticsDataForConversion(CurrentProjectItem.SectionType, CurrentProjectItem.ProgramType, CurrentProjectItem.SectionName, detailedReplacedExp);
                        }
                    }
                }
            }

            return currentExp;
        }
        /// <summary>
        /// Returns the placeholder text when destExp contains it, otherwise null. ReplaceFBInST
        /// uses null to choose plain substitution.
        /// </summary>
        private string RepalceWithInstance(string destExp)
        {
            return destExp.Contains("ReplaceWithInstance") ? "ReplaceWithInstance" : null;
        }
        /// <summary>
        /// Reads every Replacement node under the ST element of the DFB whose name attribute equals
        /// dfbName. Each node's input attribute becomes a key, used by ReplaceFBInST as a
        /// case-insensitive regex, and its output attribute becomes the value. No matching node
        /// gives an empty dictionary.
        /// </summary>
        private Dictionary<string, string> GetReplacingExpressions(string dfbName)
        {
            var searchReplaceExps = new Dictionary<string, string>();
            var dfbNodes = SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBMappingDoc.SelectNodes("//DFB[@name = '" + dfbName + "']//ST//Replacement");
            if (dfbNodes != null)
            {
                foreach (XmlNode node in dfbNodes)
                {
                    if (node.Attributes != null)
                        searchReplaceExps.Add(node.Attributes["input"].Value, node.Attributes["output"].Value);
                }
            }
            return searchReplaceExps;
        }


    }
}
