using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityDataModelInterfaces;
using IUnityModel = UnityDataModelInterfaces.IUnityModel;

namespace SOCUtility
{
    /// <summary>
    /// This class is the helper class which offers the services for the following purposes.
    /// Creating the File from a source XML file.
    /// </summary>
    public static class Helper
    {
        private const string _strCommentStart = "(*";
        private const string _strCommentEnd = "*)";
        private const int _lengthComment = 2;
        private const int _returnErrorValue = -1;
        private const int _returnSuccesValue = 0;
        private const string _strSemicolon = ";";
        private const string _strSemicolon_Replacement = "##,##";
        private const string strThen = "THEN";
        private const string strThen_Replacement = "##t##";
        private const string strElse = "ELSE";
        private const string strElse_Replacement = "##e##";
        private const string strEndif = "END_IF";
        private const string strEndif_Replacement = "##nf##";
        private const string strIf = "IF";
        private const string strIf_Replacement = "##i##";
        private const string _strColon = ":";
        private const string _strColon_Replacement = "##colon##";

        /// <summary>
        /// CreateFileFromSourceData
        /// </summary>
        public static void CreateFileFromSourceData(string outputFileLocation, string outputFileName, XmlNode xmlDataNode)
        {
            // An existing file is overwritten. Both branches write the same content, namely the
            // inner XML of the node's parent, not the node itself.
            string fileName = Path.Combine(outputFileLocation, outputFileName);
            if (!File.Exists(fileName))
            {
                File.Create(fileName).Close();
                using (StreamWriter tw = new StreamWriter(fileName))
                {
                    // A null node or a node without a parent writes an empty line.
                    tw.WriteLine(xmlDataNode?.ParentNode?.InnerXml);
                    tw.Close();
                }
            }
            else if (File.Exists(fileName))
            {
                using (StreamWriter tw = new StreamWriter(fileName))
                {
                    tw.WriteLine(xmlDataNode?.ParentNode?.InnerXml);
                    tw.Close();
                }
            }
        }

        /// <summary>
        /// function to check if token is a indirect topological address
        /// specific to premium Ethernet I/O
        /// adjusted indirect topological address is a direct word variable %I
        ///            example of this type of topological address %I0.3.0:4
        /// </summary>
        /// <param name="token">variable name passed for checking</param>
        /// <param name="unityModel">unity model</param>
        /// <returns>true is matching to the pattern else false</returns>
        public static bool IsTopoAddressMatchingWithPremiumTopoAddrArray(string token, IUnityModel unityModel)
        {
            // Matches only for Premium projects or for M580 applications flagged as input-only
            // Premium; a null model always gives false.
            if (unityModel != null &&
                (unityModel.GetProjectFamily() == "Premium" ||
                 unityModel.IsM580ApplicationAsInputOnlyPremium))
            {
                if (Regex.IsMatch(token, @"%I\d+\.\d+\.\d+(\.0)?:\d+", RegexOptions.IgnoreCase) ||
                    Regex.IsMatch(token, @"%Q\d+\.\d+\.\d+(\.0)?:\d+", RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// function to check if token is a topological address of a Quantum I/O channel,
        /// e.g. %I\1.1\2.3.4 (bus.drop\rack.slot.channel) or, on the local drop, %IW2.3.4
        /// </summary>
        /// <param name="token">variable name passed for checking</param>
        /// <param name="unityModel">unity model</param>
        /// <returns>true is matching to the pattern else false</returns>
        /// <summary>
        /// Inserts the token before the first shorter one, so the list stays in descending order of
        /// length and a token that is a prefix of a longer one is replaced after it.
        /// </summary>
        public static void InsertLongestFirst(List<string> tokens, string token)
        {
            int index = tokens.FindIndex(t => t.Length < token.Length);
            if (index >= 0)
            {
                tokens.Insert(index, token);
            }
            else
            {
                tokens.Add(token);
            }
        }

        public static bool IsTopoAddressMatchingWithQuantumTopoAddr(string token, IUnityModel unityModel)
        {
            // Never matches for Premium projects or M580 applications flagged as input-only
            // Premium; a null model always gives false.
            if (unityModel != null && token != null &&
                unityModel.GetProjectFamily() != "Premium" &&
                !unityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                return Regex.IsMatch(token.Trim(), @"^%(IW|QW|I|Q)(\\\d+\.\d+\\)?\d+\.\d+\.\d+(\.0)?$", RegexOptions.IgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// function to check if token is a topological address of a Premium I/O channel,
        /// e.g. %I1.2.3 or %QW1.2.3
        /// </summary>
        /// <param name="token">variable name passed for checking</param>
        /// <param name="unityModel">unity model</param>
        /// <returns>true is matching to the pattern else false</returns>
        public static bool IsTopoAddressMatchingWithPremiumTopoAddr(string token, IUnityModel unityModel)
        {
            if (unityModel != null && token != null &&
                (unityModel.GetProjectFamily() == "Premium" ||
                 unityModel.IsM580ApplicationAsInputOnlyPremium))
            {
                return Regex.IsMatch(token.Trim(), @"^%(IW|QW|I|Q)\d+\.\d+\.\d+(\.0)?$", RegexOptions.IgnoreCase);
            }
            return false;
        }

        /// <summary>
        /// function to check if token is a channel module error topological address
        /// specific to premium Ethernet I/O
        /// </summary>
        /// <param name="token">variable name passed for checking</param>
        /// <param name="unityModel">unity model</param>
        /// <returns>true is matching to the pattern else false</returns>
        public static bool IsTopoAddressMatchingWithPremiumModErr(string token, IUnityModel unityModel)
        {
            if (unityModel != null &&
                (unityModel.GetProjectFamily() == "Premium" ||
                 unityModel.IsM580ApplicationAsInputOnlyPremium))
            {
                // Matches tokens such as %I1.2.MOD.ERR, in any case and anywhere in the token.
                if (Regex.IsMatch(token, @"%I\d+\.\d+\.MOD\.ERR", RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// function to check if token is a channel error topological address
        /// specific to premium Ethernet I/O
        /// </summary>
        /// <param name="token">variable name passed for checking</param>
        /// <param name="unityModel">unity model</param>
        /// <returns>true is matching to the pattern else false</returns>
        public static bool IsTopoAddressMatchingWithPremiumChannelErr(string token, IUnityModel unityModel)
        {
            if (unityModel != null &&
                (unityModel.GetProjectFamily() == "Premium" ||
                 unityModel.IsM580ApplicationAsInputOnlyPremium))
            {
                // Matches tokens such as %I1.2.3.ERR, with a numeric channel in place of MOD.
                if (Regex.IsMatch(token, @"%I\d+\.\d+\.\d+\.ERR", RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The Module parses the textual program content and segregates the comment blocks and uncommented blocks of program.
        /// It adds a handling for '(*' programs in the Xef content which have a following '(*' in the comment block.
        /// </summary>
        /// <param name="textualProgramBody">textual program body</param>
        /// <param name="instructionInfoList">instruction info list</param>
        /// <param name="nestedCommentsAllowed">determines nesting comments enabled or disabled</param>
        /// <param name="seggregateCommentAndUnCommentBlock">determines nesting segregate comment and Un comment block enabled or disabled</param>
        /// <param name="result">0 for processed successfully and -1 for not</param>
        /// <returns>unCommentedProgramBody if the program has only uncommented lines.</returns>
        [ExcludeFromCodeCoverage]
        public static string HandleCommentAndUnCommentedBlock(string textualProgramBody, List<InstructionInfo> instructionInfoList, bool nestedCommentsAllowed, bool seggregateCommentAndUnCommentBlock, out int result)
        {
            var unCommentedProgramBody = new System.Text.StringBuilder();
            string unCommentedTextualProgram = textualProgramBody;

            // A null body skips the loop and returns an empty string with a success result.
            if (null != textualProgramBody)
            {
                int length = textualProgramBody.Length;
                result = 0;
                int index = 0;
                while (index < length)
                {
                    // Each pass takes the first comment start at or after index; a later end
                    // marker must close it.
                    int commentStartIndex = textualProgramBody.IndexOf(_strCommentStart, index, (length - index), StringComparison.Ordinal);

                    if (commentStartIndex >= 0)
                    {
                        // The end is searched from index, not from the start marker, so a stray *)
                        // before (* makes end less than start, which is reported as an error
                        // below.
                        int commentEndIndex = textualProgramBody.IndexOf(_strCommentEnd, index, (length - index), StringComparison.Ordinal);
                        // Also false when no *) exists (end is -1), so an unclosed comment is an
                        // error.
                        if (commentStartIndex < commentEndIndex)
                        {
                            string unCommentedInstructionSubString = textualProgramBody.Substring(index, commentStartIndex - index);
                            string commentedInstructionSubString = textualProgramBody.Substring(commentStartIndex, commentEndIndex - commentStartIndex + _lengthComment);
                            int offsetIndex = 0;
                            // For handling the scenario (* comment start (* nestedCommentStart *) \r\n FIELD_1 := FIELD_2; (* checking again *) comment end *)
                            // We need to compute the index for getting exact * ) substring which determines the comment end. 
                            int nestedCount = nestedCommentsAllowed ? GetNestedOpeningCommentCount(commentedInstructionSubString, _strCommentStart, offsetIndex) : 0;
                            while (nestedCount > 0)
                            {
                                offsetIndex = commentedInstructionSubString.Length - _lengthComment;
                                for (var i = 0; i < nestedCount; i++)
                                {
                                    index = commentEndIndex + _lengthComment;
                                    commentEndIndex = textualProgramBody.IndexOf(_strCommentEnd, index, (length - index), StringComparison.Ordinal);
                                    if (commentStartIndex < commentEndIndex)
                                    {
                                        commentedInstructionSubString = textualProgramBody.Substring(commentStartIndex,
                                                                                                      commentEndIndex - commentStartIndex + _lengthComment);
                                    }
                                    else
                                    {
                                        // On any error the partly filled list is cleared and an
                                        // empty string is returned with result -1, so callers
                                        // never see partial output.
                                        LogManager.WriteExceptionLog(
                                            $"Program has incorrect comment blocks. Comment start position {commentStartIndex} is greater than comment end position {commentEndIndex}");
                                        result = _returnErrorValue;
                                        instructionInfoList?.Clear();
                                        return string.Empty;
                                    }
                                }
                                nestedCount = GetNestedOpeningCommentCount(commentedInstructionSubString, _strCommentStart, offsetIndex);
                            }
                            if (seggregateCommentAndUnCommentBlock)
                            {
                                // In segregate mode the text before the comment and the comment
                                // itself are stored in source order. The text before it may be
                                // empty when the comment starts at index.
                                instructionInfoList?.Add(new InstructionInfo(unCommentedInstructionSubString, false));
                                instructionInfoList?.Add(new InstructionInfo(commentedInstructionSubString, true));
                            }
                            else
                            {
                                // In merge mode, keywords, semicolons and colons inside the
                                // comment are masked so that later statement parsing does not
                                // treat the comment text as code.
                                commentedInstructionSubString = AdjustKeywordsAndSpecialCharactersOfCommentBlock(commentedInstructionSubString);
                                unCommentedProgramBody.Append(unCommentedInstructionSubString);
                                unCommentedProgramBody.Append(commentedInstructionSubString);
                            }
                            index = commentEndIndex + _lengthComment;
                            // This holds the rest of the text after the last comment; it becomes
                            // the trailing code block once no further comment start is found.
                            unCommentedTextualProgram = textualProgramBody.Substring(index);
                        }
                        else
                        {
                            LogManager.WriteExceptionLog(
                                $"Program has incorrect comment blocks. Comment start position {commentStartIndex} is greater than comment end position {commentEndIndex}");
                            result = _returnErrorValue;
                            instructionInfoList?.Clear();
                            return string.Empty;
                        }
                    }
                    else
                    {
                        if (seggregateCommentAndUnCommentBlock)
                        {
                            instructionInfoList?.Add(new InstructionInfo(unCommentedTextualProgram, false));
                        }
                        else
                        {
                            unCommentedProgramBody.Append(unCommentedTextualProgram);
                            // 's comment is digested, return the rest of the original input string
                        }
                        // Exit While: totally digested; assuming 's are in pair
                        index = textualProgramBody.Length;
                    }
                }
            }

            // The returned string is empty in segregate mode, because that mode only fills the
            // list.
            result = _returnSuccesValue;
            return unCommentedProgramBody.ToString();
        }




        /// <summary>
        /// AdjustKeywordsAndSpecialCharactersOfCommentBlock
        /// </summary>
        /// <param name="commentedSubString"></param>
        /// <returns></returns>
        private static string AdjustKeywordsAndSpecialCharactersOfCommentBlock(string commentedSubString)
        {
            // Each check uses > 0, so a token at position 0 is not detected there. A comment block
            // begins with (*, so in practice its content is never at position 0.
            if (commentedSubString.IndexOf(_strSemicolon, StringComparison.Ordinal) > 0)
                commentedSubString = commentedSubString.Replace(_strSemicolon, _strSemicolon_Replacement);
            if (commentedSubString.ToUpper().IndexOf(strThen, StringComparison.Ordinal) > 0)
                commentedSubString = Regex.Replace(commentedSubString, "then", strThen_Replacement, RegexOptions.IgnoreCase);
            if (commentedSubString.ToUpper().IndexOf(strElse, StringComparison.Ordinal) > 0)
                commentedSubString = Regex.Replace(commentedSubString, "else", strElse_Replacement, RegexOptions.IgnoreCase);
            if (commentedSubString.ToUpper().IndexOf(strEndif, StringComparison.Ordinal) > 0)
                commentedSubString = Regex.Replace(commentedSubString, "end_if", strEndif_Replacement, RegexOptions.IgnoreCase);
            // This runs after THEN, ELSE and END_IF have been masked, so the END_IF inside those
            // placeholders is not hit again. Any other word containing IF, such as DIFF, is still
            // altered.
            if (commentedSubString.ToUpper().IndexOf(strIf, StringComparison.Ordinal) > 0)
                commentedSubString = Regex.Replace(commentedSubString, "if", strIf_Replacement, RegexOptions.IgnoreCase);
            if (commentedSubString.ToUpper().IndexOf(_strColon, StringComparison.Ordinal) > 0)
                commentedSubString = Regex.Replace(commentedSubString, _strColon, _strColon_Replacement, RegexOptions.IgnoreCase);
            return commentedSubString;
        }

        /// <summary>
        /// A function that returns the count of nested comments from the given comment block
        /// </summary>
        /// <param name="text">the comment block text</param>
        /// <param name="value">(* comment symbol </param>
        /// <param name="pos">start position to search for nested comments, excluding the inner most comment</param>
        /// <returns>count of nested comments within given comment block</returns>
        [ExcludeFromCodeCoverage]
        private static int GetNestedOpeningCommentCount(string text, string value, int pos)
        {
            var count = 0;
            // The search starts two characters past pos, so the opening marker at pos is not
            // counted. For example, in the text (* a (* b *) c *) with pos 0, the count is 1.
            for (int loc = text.IndexOf(value, pos + _lengthComment); // offset 2 because the value length is 2, markers (* & *)
                loc != -1;
                loc = text.IndexOf(value, loc + value.Length))
            {
                count++;
            }
            return count;
        }
    }
}
