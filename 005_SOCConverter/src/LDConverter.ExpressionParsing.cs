/*
 * Scans ladder-logic expression text and single input/output pin tokens for variables that need
 * alignment correction or that use %MD, %MF, %KD or %KF direct addresses. For each one it
 * registers converted variables, expression mappings and push/pull statements in the unity model.
 * Expression parsing strips a leading "(* *)" comment, splits on _terminatingTokens and keeps only
 * tokens whose base name needs alignment correction. It then chooses Push or Pull per token from a
 * list of written targets, which must be built for the same expression first because _listNeedPush
 * is replaced on each build. With PerformOnlyAnalysis set, the one-dimension array and descriptor
 * paths call Analyze on their handlers instead of registering variables or flip-flop statements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using SOCUtility;
using SOCUtility.Constants;
using SOCUtility.Interfaces;

namespace SOCConverter
{
    public partial class LDConverter : GraphicConverter
    {
        #region parseAndGenerateForFixAlignmentConstraints

        /// <summary>
        /// Handles one whole expression and routes each kept token to one of three paths by the
        /// variable's parent data type. Structs and multi-dimension arrays, and then one-dimension
        /// arrays, get data-type push/pull commands, but only when PerformOnlyAnalysis or
        /// FixAlignmentInMultiDimArrStruct is set. Every other token gets a per-element tag or a
        /// mapping entry, followed by push/pull statements. A token counts as Push when it appears
        /// among the written targets from GetStringsWhichNeedPushForAlignmentConstraint; otherwise
        /// it is Pull.
        /// </summary>
        private void ParseAndGenerateForAlignmentConstraint(string expression)
        {
            try
            {
                // An expression that is empty, or that starts with "(*" and ends with "*)" as a
                // whole, yields no tokens, so nothing is generated for it.
                if (CheckIfExpressionIsComment(expression))
                {
                    return;
                }

                // Drops everything up to the last "*)". For example, "(* set *) X := Y;" becomes "
                // X := Y;", so words inside the comment are never taken as variable names.
                expression = GetExpressionByExcludingComments(expression);

                List<string> expressionTokens = new List<string>();
                // StringSplitOptions.None keeps the empty pieces between adjacent terminators;
                // they are removed two steps below.
                expressionTokens.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.None));

                // Built from the whole comment-free expression before the split tokens are
                // filtered, because assignment targets and "OUT =>" outputs are found from the
                // surrounding syntax that the split discards. Calling this also replaces the
                // contents of _listNeedPush.
                var listNeedPush = GetStringsWhichNeedPushForAlignmentConstraint(expression);

                expressionTokens.RemoveAll(x => x == string.Empty);

                // Trims each token and keeps only those whose base name is in
                // UnityVariablesNeedAlignmentCorectionList, so the lookups below run on candidates
                // only.
                expressionTokens = GetValidTokensForAlignmentConstraint(expressionTokens);

                foreach (var token in expressionTokens)
                {
                    // Numeric literals such as "10" and blank tokens name no variable and are
                    // skipped.
                    if (token.All(char.IsDigit) || token.Trim() == string.Empty) continue;
                    var variableTagExlucingIndex = token;
                    if (token.Contains("[") || token.Contains("."))
                    {
                        // Takes the first run of letters, digits, underscores, spaces or
                        // asterisks. The run stops at "[", "." or "%", and the lookahead can match
                        // empty, so it does not limit the result. For "Motor.Speed" this gives
                        // "Motor", and for "Buf[3]" it gives "Buf".
                        variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }

                    // The base name is looked up case-insensitively in UnityElmentaryVariables,
                    // which is a different list from the one the filter used. A token whose name
                    // is in the filter list but not in this one is skipped by the next line.
                    var variable = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => v.Name != null && String.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                    if (variable == null) continue;

                    // Analysis logic for array of struct and struct variables which need fix alignment, only when push/pull is present
                    if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                    {
                        // Structs and multi-dimension arrays are handled as a whole by one
                        // data-type push/pull command. The continue at the end of this block keeps
                        // the token out of the per-element tagging further down.
                        if (CheckForMultiDimArrayStruct(variable.ParentVariableDataType))
                        {
                            EnumConstants.PullPush inputOutputVariableNeedsPushPull;
                            var dfbStatementToAdd = string.Empty;

                            // A token with "[" but no "]" was cut off by the split inside an
                            // index; such a token defaults to a read (Pull).
                            if (token.Contains("[") && !token.Contains("]"))
                            {
                                inputOutputVariableNeedsPushPull = EnumConstants.PullPush.Pull;

                                // To handle some cases, array of struct will be used without index
                                foreach (var pushVariable in listNeedPush.Where(pushVariable => pushVariable.StartsWith(token)))
                                {
                                    // If any push entry begins with the truncated token, the
                                    // variable is written somewhere in this expression, so it is
                                    // switched to Push. All matches set the same value, so the
                                    // loop only needs one.
                                    inputOutputVariableNeedsPushPull = EnumConstants.PullPush.Push;
                                }
                            }
                            else
                            {
                                // A complete token is Push only if the push list holds exactly the
                                // same string. The comparison is case-sensitive, and entries taken
                                // from assignments have had their spaces removed.
                                inputOutputVariableNeedsPushPull = listNeedPush.Contains(token) ? EnumConstants.PullPush.Push : EnumConstants.PullPush.Pull;
                            }

                            // IsStruct goes to the data-structure builder. Any other parent type
                            // that passed the multi-dimension check goes to the multi-dimension
                            // array builder.
                            if (variable.ParentVariableDataType == ParentDataType.IsStruct)
                            {
                                GeneratePushPullCommandsForDataStructure(variable, inputOutputVariableNeedsPushPull, DfbDataInstances, out dfbStatementToAdd);
                            }
                            else
                            {
                                GeneratePushPullCommandsForMultiDimensionArray(variable, inputOutputVariableNeedsPushPull, DfbDataInstances, out dfbStatementToAdd);
                            }
                            // The generated statement goes into the push or pull flip-flop section
                            // of the current section type. Only one of the two ifs can fire, since
                            // the enum holds a single value.
                            if (inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Push)
                            {
                                this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "push", dfbStatementToAdd);
                            }
                            if (inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Pull)
                            {
                                this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "pull", dfbStatementToAdd);
                            }
                            continue;
                        }
                    }

                    if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                    {
                        // One-dimension arrays use the same Push/Pull decision as the block above.
                        // Outside analysis mode they also register the data-type DFB instance as a
                        // variable.
                        if (CheckForOneDimArray(variable.ParentVariableDataType))
                        {

                            EnumConstants.PullPush inputOutputVariableNeedsPushPull;
                            string dfbStatementToAdd = string.Empty;
                            if (token.Contains("[") && !token.Contains("]"))
                            {
                                inputOutputVariableNeedsPushPull = EnumConstants.PullPush.Pull;

                                // To handle some cases, array of struct will be used without index
                                foreach (var pushVariable in listNeedPush.Where(pushVariable => pushVariable.StartsWith(token)))
                                {
                                    inputOutputVariableNeedsPushPull = EnumConstants.PullPush.Push;
                                }
                            }
                            else
                            {
                                inputOutputVariableNeedsPushPull = listNeedPush.Contains(token) ? EnumConstants.PullPush.Push : EnumConstants.PullPush.Pull;
                            }

                            // The builder fills dfbStatementToAdd, but that statement is only
                            // written to a flip-flop section further down, after the analysis-only
                            // exit.
                            GeneratePushPullCommandsForOneDimensionArray(variable, inputOutputVariableNeedsPushPull, DfbDataInstances, out dfbStatementToAdd);

                            //// In order to get dataTypesForPushPullFb, no need for fix alignment
                            var parentDataType = variable.OldVariableDataType.ToUpper().Contains("ARRAY[") ? variable.OldVariableDataType : variable.NewVariableDataType;

                            if (PerformOnlyAnalysis)
                            {
                                Regex.Match(parentDataType.ToUpper(), @"(?<=^ARRAY\[\d+\.\.\d+]\sOF\s)\w+").ToString();
                                // This is a greedy match of everything before the last "[".
                                // "Buf[3]" gives "Buf" and "Grid[1][2]" gives "Grid[1]". A token
                                // without "[" matches empty, so the whole token is used.
                                string expr = string.IsNullOrEmpty(Regex.Match(token, @".*(?=\[)").ToString()) ? token : Regex.Match(token, @".*(?=\[)").ToString();
                                // The "as" cast yields null when the handler is not an
                                // IDataTypePushPullGenerator, so Analyze is only called on
                                // handlers of that interface.
                                var dataTypepushPullGenerator = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(expr, parentDataType) as IDataTypePushPullGenerator;
                                if (dataTypepushPullGenerator != null)
                                {
                                    dataTypepushPullGenerator.Analyze(token);
                                }
                            }

                            // In analysis mode the token stops here. No DFB variable and no
                            // flip-flop statement are added, and the token also skips the tagging
                            // path below.
                            if (PerformOnlyAnalysis) continue;

                            // The handler receives "Pull" or "Push" in this casing, while the
                            // flip-flop section names below are written in lower case.
                            var functionType = inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Pull ? "Pull" : "Push";

                            // The instance name and its type both come from a handler looked up by
                            // the variable's name rather than the token, so index text takes no
                            // part in this lookup.
                            var dfbInstanceNameForDataType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, parentDataType).GetDfbInstanceNameForDataType(functionType);
                            var dfbTypeForDataType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, parentDataType).GetDfbTypeForDataType(functionType);

                            // Add variables in Variables.csv
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(dfbInstanceNameForDataType, dfbInstanceNameForDataType, dfbTypeForDataType, dfbTypeForDataType, string.Empty);

                            // Update Flip-Flop statements
                            if (inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Push)
                            {
                                this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "push", dfbStatementToAdd);
                            }
                            if (inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Pull)
                            {
                                this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "pull", dfbStatementToAdd);
                            }
                            continue;
                        }
                    }

                    // Matches a name followed by one bracketed index without commas, such as
                    // "Buf[3]" or "Buf[ i ]"; these get a tag per element. "Buf[1,2]" or a plain
                    // name fails this test and only gets a mapping entry.
                    if (Regex.IsMatch(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase))
                    {
                        this.GenerateAndUpdateVariableParamsForAlignmentConstraint(token);
                    }
                    else if (!_expressionMapping.ContainsKey(token))
                    {
                        // The mapping keeps only the first entry per token, holding the variable
                        // name, old address and old data type in that order.
                        _expressionMapping.Add(token, new List<string> {
                            variable.Name,
                            variable.OldVariableAddress, variable.OldVariableDataType
                        });
                    }

                    // Runs for every token that reaches this point, whether indexed or plain,
                    // after its tag or mapping is in place.
                    GenerateAndUpdatePushPullStatementsForAlignmentConstraint(token);
                }
            }
            catch (Exception exception)
            {
                // An exception ends the loop, so tokens after the failing one in the same
                // expression are not processed.
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateForAlignmentConstraint", exception);
            }
        }

        /// <summary>
        /// Returns the trimmed tokens whose base name is in
        /// UnityVariablesNeedAlignmentCorectionList, using the same name regex as the main loop. On
        /// an exception it returns the tokens kept so far. Duplicate tokens are kept, so a variable
        /// used twice in one expression is processed twice.
        /// </summary>
        private List<string> GetValidTokensForAlignmentConstraint(List<string> expressionTokens)
        {
            List<string> validTokens = new List<string>();
            try
            {
                foreach (var token in expressionTokens)
                {
                    var tokenTrim = token.Trim();
                    var tokenwithoutIndex = tokenTrim;
                    if (tokenTrim.Contains("[") || tokenTrim.Contains("."))
                    {
                        tokenwithoutIndex = Regex.Match(tokenTrim, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && String.Equals(variable.Name, tokenwithoutIndex, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        validTokens.Add(tokenTrim);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidTokensForAlignmentConstraint", exception);
            }
            return validTokens;
        }

        private bool CheckIfExpressionIsComment(string expression)
        {
            // && binds tighter than ||, so the test is "starts with (* and ends with *)" or "is
            // exactly empty". Leading or trailing whitespace around a comment makes the first part
            // fail.
            return expression.StartsWith("(*") && expression.EndsWith("*)") || expression == string.Empty;
        }

        /// <summary>
        /// Returns the text after the last "*)". If the terminator is absent or sits at index 0,
        /// the input comes back unchanged; on an exception the result is empty.
        /// </summary>
        private string GetExpressionByExcludingComments(string expressionWithComments)
        {
            try
            {
                var exprNoComments = expressionWithComments;

                const string commentsTerminator = "*)";

                int commentsIndex = expressionWithComments.LastIndexOf(commentsTerminator, StringComparison.CurrentCulture);

                if (commentsIndex > 0)
                {
                    exprNoComments = expressionWithComments.Substring(commentsIndex + commentsTerminator.Length);
                }

                return exprNoComments;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GetExpressionByExcludingComments", exception);
                return string.Empty;
            }

        }

        /// <summary>
        /// Rebuilds _listNeedPush from scratch for one expression, so the list describes only the
        /// latest call. It collects written targets: the output bound with "OUT =&gt;" (or the
        /// whole expression when forcePushGeneration is set) and every left-hand side of ":=". An
        /// entry is kept only if its base name needs alignment correction, and it is stored with
        /// its index or member text. The list is also appended to WriteAddressData, which is not
        /// cleared here.
        /// </summary>
        public List<string> GetStringsWhichNeedPushForAlignmentConstraint(string expression)
        {
            _listNeedPush = new List<string>();
            #region stringsWhichNeedPush

            try
            {
                if (expression == null)
                    return _listNeedPush;

                // Captures the single word between "OUT =>" and ");". For example, "FB(IN := A,
                // OUT => Q1);" gives " Q1" before trimming. With no match the value is empty, and
                // the empty check below filters it out.
                var rightMostSubstring = Regex.Match(expression, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                var tokenToModify = string.Empty;

                var substring = rightMostSubstring?.ToString().Trim();
                tokenToModify = substring;
                var token = tokenToModify;

                // With forcePushGeneration, the whole expression is treated as the written target,
                // so its base name is cut from the start of the expression.
                if (forcePushGeneration)
                {
                    tokenToModify = expression;
                    token = expression;
                }
                if (tokenToModify != null)
                {
                    if (tokenToModify.Contains("[") || tokenToModify.Contains("."))
                    {
                        token = Regex.Match(tokenToModify, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }
                }

                if (token != null && token != "")
                {
                    string outPustVariable = token.Trim();

                    // The full trimmed text, with any index or member, is stored rather than the
                    // base name, so it can later be compared with whole tokens.
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && String.Equals(variable.Name, outPustVariable, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        if (tokenToModify != null) _listNeedPush.Add(tokenToModify.Trim());
                    }
                }

                // Spaces are removed before matching, so targets come back without spaces: "Buf
                // [2] := 5;" yields "Buf[2]". The lookahead requires ":=" right after the target.
                // The lookbehind allows the start of the text, whitespace, ":=", DO or THEN before
                // it.
                MatchCollection inputVariableCollection = Regex.Matches(expression.Replace(" ", string.Empty), @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)", RegexOptions.IgnoreCase);

                foreach (Match match in inputVariableCollection)
                {
                    token = match.Value;
                    token = token.Trim();

                    if (token.Contains("[") || token.Contains("."))
                    {
                        // The base name is used only for the list check; the entry actually added
                        // is the full match.
                        token = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                    }
                    if (UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && String.Equals(variable.Name, token, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        _listNeedPush.Add(match.Value.Trim());
                    }
                }

                // WriteAddressData grows on every call and can receive the same entry more than
                // once.
                WriteAddressData.AddRange(_listNeedPush);
                #endregion

            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GetStringsWhichNeedPushForAlignmentConstraint", exception);
            }

            return _listNeedPush;
        }

        /// <summary>
        /// Handles only tokens containing %MD, %MF, %KD or %KF in any case; other tokens return an
        /// empty tag. In analysis mode the handler only analyses the token and the tag stays empty.
        /// Otherwise the tag is generated and shortened if it exceeds MaxTagCharAllowed. On success
        /// the variable is registered, the token is added to _validTokens, and a report line and a
        /// mapping are added.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForInvalidDescriptor(string token)
        {
            try
            {
                bool variableGenerated = false;

                string variableTag = string.Empty;

                string oldVarNameTag = string.Empty;

                if (token.ToUpper().Contains("%MD") || token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") || token.ToUpper().Contains("%KF"))
                {
                    if (PerformOnlyAnalysis)
                    {
                        // The as cast and ?. skip analysis when the handler is not an
                        // IVariableTagGenerator.
                        var handler =
                            VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token) as IVariableTagGenerator;

                        handler?.Analyze(token);
                    }
                    else
                    {
                        variableTag = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);

                        // The long tag is kept in oldVarNameTag so the report can show both names.
                        // An empty oldVarNameTag later selects the shorter report message.
                        if (variableTag.Length > MaxTagCharAllowed)
                        {
                            oldVarNameTag = variableTag;
                            variableTag = _tagModifier.GetNewVariableNameTaggedIndexVar(variableTag);
                        }

                        // "NOT_SUPPORTED" is the generator's failure value. In that case the token
                        // itself becomes the returned tag, and the variable is not registered.
                        if (variableTag != "NOT_SUPPORTED")
                        {
                            variableGenerated = true;
                        }
                        else
                        {
                            LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                            variableTag = token;
                        }

                        // Type and address are computed even for an unsupported tag, but they are
                        // only used when a tag was generated.
                        var variableType = VariableManager.VariableTypeGenFactory.GetDirectAddressHandler(token).GenerateVariableType(token);
                        var variableAddress = VariableManager.VariableAddrGenFactory.GetDirectAddressHandler(token).GenerateVariableAddress(token);
                        if (variableGenerated)
                        {
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(token, variableTag, variableType, variableType, variableAddress);
                            _validTokens.Add(token);
                            if (string.IsNullOrEmpty(oldVarNameTag))
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(SOCResources.Resources.ResourceLoader.GetResource("DataReplacementInvalidDesc") as string, token, variableTag);
                            }
                            else
                            {
                                DetailedReportGenerator.AddMessageToConversionReport(SOCResources.Resources.ResourceLoader.GetResource("DataReplacementInvalidDescVariableName") as string, token, oldVarNameTag, variableTag);
                            }
                            if (!_expressionMapping.ContainsKey(token))
                            {
                                // This mapping holds tag, type and address in that order. The
                                // alignment mappings in this file hold name or tag, address and
                                // type instead.
                                _expressionMapping.Add(token, new List<string> {
                                variableTag,
                                variableType, variableAddress
                            });
                            }
                        }
                    }
                }
                return variableTag;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdateVariableParamsForInvalidDescriptor", exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gives an indexed token such as "Buf[3]" its own tag. The base name, cut with the
        /// single-index pattern, must be in UnityVariablesNeedAlignmentCorectionList; otherwise the
        /// token is returned unchanged. On success it registers the element with its old and new
        /// data types, adds report lines and a mapping, and returns the tag. "NOT_SUPPORTED"
        /// returns the token, and an exception returns empty.
        /// </summary>
        private string GenerateAndUpdateVariableParamsForAlignmentConstraint(string token)
        {
            try
            {
                string variableTagExlucingIndex = token;
                var variableTag = string.Empty;
                string oldVarNameTag = string.Empty;
                if (token.Contains("["))
                {
                    // For "Buf[3]" this gives "Buf"; the lookahead requires a closing "]" after
                    // the index.
                    variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=\[\s*%?\w*\d*_*\s*\])", RegexOptions.IgnoreCase).ToString();
                }
                var variable = UnityVariablesNeedAlignmentCorectionList.FirstOrDefault(v => v.Name != null && String.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                if (variable == null)
                {
                    return token;
                }

                // The tag handler is chosen from the full token, with its index included.
                variableTag = VariableManager.VariableTagGenFactory.GetDirectAddressHandler(token).GenerateVariableTag(token);

                if (variableTag.Length > MaxTagCharAllowed)
                {
                    oldVarNameTag = variableTag;
                    // If the base name alone exceeds MaxVariableNameCharAllowed, the name is
                    // passed to the shortener as well. Otherwise only the tag is shortened.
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

                    // The new type comes from the data-type handler for the old type. A
                    // TypeReplacement report line is added only when the two types differ.
                    var newdataType =
                        VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(token,
                                variable.OldVariableDataType)
                            .GetNewDataType(variable.OldVariableDataType);

                    if (!newdataType.Equals(variable.OldVariableDataType))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(
                            SOCResources.Resources.ResourceLoader.GetResource("TypeReplacement") as string, token,
                            variable.OldVariableDataType, newdataType);
                    }
                    // Registered under the full token, so each indexed element gets its own entry
                    // carrying both its old and new types.
                    _unityModel.GetVariableInstancesData().UpdateVariablelist(token, variableTag, variable.OldVariableDataType, newdataType, string.Empty);
                    if (string.IsNullOrEmpty(oldVarNameTag))
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(SOCResources.Resources.ResourceLoader.GetResource("DataReplacementAlignmentConst") as string, token, variableTag);
                    }
                    else
                    {
                        DetailedReportGenerator.AddMessageToConversionReport(SOCResources.Resources.ResourceLoader.GetResource("DataReplacementAlignmentConstVariableName") as string, token, oldVarNameTag, variableTag);
                    }
                    if (!_expressionMapping.ContainsKey(token))
                    {
                        _expressionMapping.Add(token, new List<string>
                        {
                            variableTag,
                            variable.OldVariableAddress, variable.OldVariableDataType
                        });
                    }
                }
                else
                {
                    LogManager.WriteMessage("Failed to Generate Tag for the variable" + token);
                    variableTag = token;
                }

                return variableTag;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdateVariableParamsForAlignmentConstraint", exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Emits one push or pull statement for a registered direct-address token. Tokens without
        /// one of the four descriptor prefixes, or with no entry in ConverterAddedVariables,
        /// produce nothing. CheckIsPushNeeded chooses PUSH or PULL, and the statement is stored in
        /// PushPullStatement. It is then added to PushList or PullList and to the matching
        /// flip-flop section, and its instance detail is recorded; an empty statement is dropped at
        /// each step.
        /// </summary>
        private void GenerateAndUpdatePushPullStatementsForInvalidDescriptors(string token, string pushPullFlag)
        {
            try
            {
                if (token.ToUpper().Contains("%MD") || token.ToUpper().Contains("%MF") || token.ToUpper().Contains("%KD") || token.ToUpper().Contains("%KF"))
                {
                    // TryGetValue leaves variables null when the token has no entry, and the
                    // method then returns without a statement.
                    _unityModel.GetVariableInstancesData().ConverterAddedVariables.TryGetValue(token, out var variables);
                    if (variables == null)
                    {
                        return;
                    }

                    if (CheckIsPushNeeded(token))
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, variables.Name, "PUSH");
                        if (PushPullStatement != string.Empty)
                        {
                            PushList.Add(PushPullStatement);
                            this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "push", PushPullStatement);
                        }
                    }

                    else
                    {
                        PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, variables.Name, "PULL");
                        if (PushPullStatement != string.Empty)
                        {
                            PullList.Add(PushPullStatement);
                            this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "pull", PushPullStatement);
                        }
                    }
                    if (PushPullStatement != string.Empty)
                    {
                        GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GenerateAndUpdatePushPullStatementsForInvalidDescriptors", exception);
            }
        }

        /// <summary>
        /// Single-pin version of the method above, where pushPullFlag sets the direction. "IN",
        /// matched case-sensitively, gives PULL and any other value gives PUSH. The entry is read
        /// with the indexer rather than TryGetValue, so any exception from a missing token is
        /// caught and logged.
        /// </summary>
        private void GenPushPullStatementsForInvalidDescriptorInputOutputData(string token, string pushPullFlag)
        {
            try
            {
                var variables =
                    _unityModel.GetVariableInstancesData().ConverterAddedVariables[token];

                if (variables == null)
                {
                    return;
                }

                if (pushPullFlag == "IN")
                {
                    PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, variables.Name, "PULL");
                    if (PushPullStatement != string.Empty)
                    {
                        PullList.Add(PushPullStatement);
                        this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "pull", PushPullStatement);
                    }
                }

                else
                {
                    PushPullStatement = VariableManager.VariablePushPullGenFactory.GetDirectAddressHandler(token).GeneratePullPushStatement(token, variables.Name, "PUSH");
                    if (PushPullStatement != string.Empty)
                    {
                        PushList.Add(PushPullStatement);
                        this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "push", PushPullStatement);
                    }
                }

                // PushPullStatement is a shared field, so this checks the statement just produced
                // by whichever branch ran.
                if (PushPullStatement == string.Empty) return;
                GenerateAndUpdatePushPullInstanceDetailForInvalidDescriptor(PushPullStatement);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "GenPushPullStatementsForInvalidDescriptorInputOutputData", exception);
            }
        }


        /// <summary>
        /// Runs the invalid-descriptor pass over one expression. It splits on _terminatingTokens,
        /// builds the push list and filters the tokens. It then tags each token and, outside
        /// analysis mode, emits its push/pull statement. Comments are not stripped on this path.
        /// The return value is the tag from the last token that was not skipped, or empty when no
        /// token remains.
        /// </summary>
        private string ParseAndGenerateForExpressions(string expression, string pushPullFlag)
        {
            try
            {

                List<string> expressionTokens = new List<string>();
                string variableTag = string.Empty;
                expressionTokens.AddRange(expression.Split(_terminatingTokens, StringSplitOptions.None));

                // Called before the tokens are filtered and classified; its result is not kept in
                // a local here.
                this.GetStringsWhichNeedPushForInvalidDescriptor(expression);

                expressionTokens.RemoveAll(x => x == string.Empty);
                expressionTokens = this.GetValidTokensForInvalidDescriptor(expressionTokens);
                foreach (var token in expressionTokens)
                {
                    if (token.All(char.IsDigit) || token.Trim() == string.Empty)
                    {
                        continue;
                    }
                    variableTag = this.GenerateAndUpdateVariableParamsForInvalidDescriptor(token);

                    if (!PerformOnlyAnalysis)
                    {
                        this.GenerateAndUpdatePushPullStatementsForInvalidDescriptors(token, pushPullFlag);
                    }
                }
                return variableTag;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateForExpressions", exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Handles one pin token. Spaces are removed first, so "%MD 10" becomes "%MD10" before
        /// tagging, and pushPullFlag then decides whether a pull or push statement is emitted.
        /// </summary>
        private string ParseAndGenerateInvalidDescriptorInputOutput(string token, string pushPullFlag)
        {
            try
            {
                token = token.Replace(" ", "");
                string variableTag = GenerateAndUpdateVariableParamsForInvalidDescriptor(token);

                if (!PerformOnlyAnalysis)
                {
                    GenPushPullStatementsForInvalidDescriptorInputOutputData(token, pushPullFlag);
                }
                return variableTag;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateInvalidDescriptorInputOutput", exception);
                return string.Empty;
            }
        }

        /// <summary>
        /// Single-pin counterpart of ParseAndGenerateForAlignmentConstraint, where direction comes
        /// from pushPullFlag instead of a push list: "IN" in any case gives Pull and anything else
        /// Push. Structs and multi-dimension and one-dimension arrays return empty after their
        /// commands, and an indexed element returns its new tag. A plain variable gets a mapping
        /// and returns empty, as do an unknown name and an exception.
        /// </summary>
        private string ParseAndGenerateAlignmentConstraintInputOutput(string token, string pushPullFlag)
        {
            try
            {
                // With every space removed, the name regex and lookups see "Buf[3]" even when the
                // pin was written "Buf [ 3 ]".
                token = token.Replace(" ", "");
                var variableTag = string.Empty;
                var variableTagExlucingIndex = token;
                if (token.Contains("[") || token.Contains("."))
                {
                    variableTagExlucingIndex = Regex.Match(token, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                }

                var variable = _unityModel.GetVariableInstancesData().UnityElmentaryVariables.FirstOrDefault(v => v.Name != null && String.Equals(v.Name, variableTagExlucingIndex, StringComparison.InvariantCultureIgnoreCase));
                if (variable == null)
                {
                    return string.Empty;
                }
                // In order to get dataTypesForPushPullFb, no need for align correction
                if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                {
                    if (CheckForMultiDimArrayStruct(variable.ParentVariableDataType))
                    {
                        EnumConstants.PullPush inputOutputVariableNeedsPushPull;
                        var dfbStatementToAdd = string.Empty;

                        // Case-insensitive here, unlike the exact "IN" test in the direct-address
                        // pin method.
                        inputOutputVariableNeedsPushPull = pushPullFlag.Equals("IN", StringComparison.OrdinalIgnoreCase) ? EnumConstants.PullPush.Pull : EnumConstants.PullPush.Push;
                        if (variable.ParentVariableDataType == ParentDataType.IsStruct)
                        {
                            GeneratePushPullCommandsForDataStructure(variable, inputOutputVariableNeedsPushPull, DfbDataInstances, out dfbStatementToAdd);
                        }
                        else
                        {
                            GeneratePushPullCommandsForMultiDimensionArray(variable, inputOutputVariableNeedsPushPull, DfbDataInstances, out dfbStatementToAdd);
                        }
                        if (inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Push)
                        {
                            this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "push", dfbStatementToAdd);
                        }
                        if (inputOutputVariableNeedsPushPull == EnumConstants.PullPush.Pull)
                        {
                            this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "pull", dfbStatementToAdd);
                        }
                        return string.Empty;
                    }
                }

                if (PerformOnlyAnalysis || FixAlignmentInMultiDimArrStruct)
                {
                    if (CheckForOneDimArray(variable.ParentVariableDataType))
                    {
                        EnumConstants.PullPush dataTypeFbVariableNeedsPushPull;
                        var dfbStatementToAdd = string.Empty;

                        dataTypeFbVariableNeedsPushPull = pushPullFlag.Equals("IN", StringComparison.OrdinalIgnoreCase) ? EnumConstants.PullPush.Pull : EnumConstants.PullPush.Push;

                        GeneratePushPullCommandsForOneDimensionArray(variable, dataTypeFbVariableNeedsPushPull, DfbDataInstances, out dfbStatementToAdd);

                        //// In order to get dataTypesForPushPullFb, no need for fix alignment
                        var parentDataType = variable.OldVariableDataType.ToUpper().Contains("ARRAY[") ? variable.OldVariableDataType : variable.NewVariableDataType;

                        if (PerformOnlyAnalysis)
                        {
                            Regex.Match(parentDataType.ToUpper(), @"(?<=^ARRAY\[\d+\.\.\d+]\sOF\s)\w+").ToString();
                            string expr = string.IsNullOrEmpty(Regex.Match(token, @".*(?=\[)").ToString()) ? token : Regex.Match(token, @".*(?=\[)").ToString();
                            var dataTypepushPullGenerator = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(expr, parentDataType) as IDataTypePushPullGenerator;
                            if (dataTypepushPullGenerator != null)
                            {
                                dataTypepushPullGenerator.Analyze(token);
                            }
                        }

                        // This path has no early exit for analysis mode; this check keeps variable
                        // and flip-flop registration out of analysis instead.
                        if (!PerformOnlyAnalysis)
                        {
                            var functionType = dataTypeFbVariableNeedsPushPull == EnumConstants.PullPush.Pull ? "Pull" : "Push";

                            var dfbInstanceNameForDataType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, parentDataType).GetDfbInstanceNameForDataType(functionType);
                            var dfbTypeForDataType = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(variable.Name, parentDataType).GetDfbTypeForDataType(functionType);

                            // Add variables in Variables.csv
                            _unityModel.GetVariableInstancesData().UpdateVariablelist(dfbInstanceNameForDataType, dfbInstanceNameForDataType, dfbTypeForDataType, dfbTypeForDataType, string.Empty);

                            // Update Flip-Flop statements
                            if (dataTypeFbVariableNeedsPushPull == EnumConstants.PullPush.Push)
                            {
                                this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "push", dfbStatementToAdd);
                            }
                            if (dataTypeFbVariableNeedsPushPull == EnumConstants.PullPush.Pull)
                            {
                                this._unityModel.UpdateFlipFLopSections(this.CurrentProjectItem.SectionType, "pull", dfbStatementToAdd);
                            }
                        }
                        return string.Empty;
                    }
                }
                // This is the same single-index test as in the expression loop: "Buf[3]" gets a
                // per-element tag, while plain or multi-index names only get a mapping.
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
                            _expressionMapping.Add(token, new List<string>
                            {
                                variable.Name,
                                variable.OldVariableAddress,
                                variable.OldVariableDataType
                            });
                        }
                    }
                    catch (Exception exception)
                    {
                        LogManager.WriteErrorLog("FBDConverter", "ParseAndGenerateAlignmentConstraintInputOutput", exception);
                    }
                }
                //update push-pull io imp
                this.GenPushPullStatementsForAlignmentConstraintInputOutputData(token, pushPullFlag);
                // Empty for a plain variable, because variableTag is only assigned on the indexed
                // path.
                return variableTag;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateAlignmentConstraintInputOutput", exception);
                return string.Empty;
            }
        }
        /// <summary>
        /// Removes every space so an address written with spaces reaches the tag generator as one
        /// string, then delegates to GenerateAndUpdateVariableParamsForDirectTopoAddr.
        /// </summary>
        private string ParseAndGenerateVariableForDirectTopoAdress(string token)
        {
            try
            {
                token = token.Replace(" ", "");

                return GenerateAndUpdateVariableParamsForDirectTopoAddr(token);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("LDConverter", "ParseAndGenerateVariableForDirectTopoAdress", exception);
                return string.Empty;
            }
        }

        #endregion
    }
}
