/*
 * Gathers the text constants that convert percent-style memory addresses and tagged variables into
 * plain identifiers and then emit declarations and function block calls for them. The regex
 * families come in pairs: a match pattern captures the area, the number and any index or length,
 * and its replacement rebuilds an identifier, with __I marking an immediate index, __ marking a
 * variable or constant index, and _L marking a length. Type keyword patterns recognise data types
 * and pull array bounds out of them. Composite format templates, block names and index multipliers
 * are the pieces from which call statements are assembled.
 */
using System;

namespace SOCUtility.Constants
{
    /// <summary>
    /// Encapulates all the Constants used in RegularExpressionUtilitiesClass
    /// </summary>
    public class RegularExpressionsConstants
    {
        /// <summary>
        /// Matches addresses written without a percent sign, with an underscore before the count.
        /// For "MD10_5", group 1 is "MD", group 2 is "10" and group 3 is "5", and the replacement
        /// below turns it into "MD10_L5".
        /// </summary>
        public const string RegexLegacyArrayMdkdPattern = @"^([M|K]D)(\d+)_(\d+)$";
        public const string RegexLegacyArrayMfkfPattern = @"^([M|K]F)(\d+)_(\d+)$";
        //Used for replacing the ARRAY MD. patter with the supported single element MD
        public const string RegexLegacyArrayReplacement = "$1$2_L$3";

        /// <summary>
        /// Regex pattern for Single object direct addres matching
        /// </summary>
        public const string RegexSingleObjectMdkdPattern = @"^%([M|K]D)(\d+)$";
        /// <summary>
        /// The replacement below drops only the leading percent sign, so "%MF7" becomes "MF7". The
        /// MD/KD twin above behaves the same way.
        /// </summary>
        public const string RegexSingleObjectMfkfPattern = @"^%([M|K]F)(\d+)$";
        //This patterns will be used for Percent address replacement
        public const string RegexSingleObjectReplacement = @"$1$2";

        /// <summary>
        /// Regex pattern for ArrayObject direct addres matching
        /// </summary>
        public const string RegexArrayObjectMdkdPattern = @"^%([M|K]D)(\d+):(\d+)$";
        /// <summary>
        /// Base address and length are separated by a bare colon, and no whitespace is allowed
        /// around it here. "%MD10:5" becomes "MD10_L5" with the replacement below.
        /// </summary>
        public const string RegexArrayObjectMfkfPattern = @"^%([M|K]F)(\d+):(\d+)$";
        //This patterns will be used for Percent address replacement
        public const string RegexArrayObjectReplacement = @"$1$2_L$3";

        /// <summary>
        /// Regex pattern for IndexedElement(Immediate index) direct addres matching
        /// </summary>
        public const string RegexIndexedEleImmIndexMdkdPattern = @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]$";
        public const string RegexIndexedEleImmIndexMfkfPattern = @"^%([M|K]F)(\d+)\[\s*(\d+)\s*\]$";
        //This patterns will be used for Percent address replacement
        public const string RegexIndexedEleImmIndexReplacement = @"$1$2__I$3";

        /// <summary>
        /// Regex pattern for IndexedElement(VariableIndex) direct addres matching
        /// </summary>
        public const string RegexIndexedEleVarIndexMdkdPattern = @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]$";
        /// <summary>
        /// Group 3 keeps the word area and number but not its percent sign. "%KF2[%MW4]" becomes
        /// "KF2__MW4".
        /// </summary>
        public const string RegexIndexedEleVarIndexMfkfPattern = @"^%([M|K]F)(\d+)\[\s*%([M|K]W\d+)\s*\]$";
        //This patterns will be used for Percent address replacement
        public const string RegexIndexedEleVarIndexReplacement = @"$1$2__$3";

        /// <summary>
        /// Regex pattern for IndexedElement(ConstIndex) direct addres matching
        /// </summary>
        public const string RegexIndexedEleConstIndexMdkdPattern = @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]$";
        /// <summary>
        /// \w+ also matches digits, so "%MD10[3]" fits this pattern as well as the immediate one
        /// and would come out as "MD10__3". Only trying the immediate pattern first gives the __I
        /// form. "%MD10[MAX]" becomes "MD10__MAX".
        /// </summary>
        public const string RegexIndexedEleConstIndexMfkfPattern = @"^%([M|K]F)(\d+)\[\s*(\w+)\s*\]$";
        //This patterns will be used for Percent address replacement
        public const string RegexIndexedEleConstIndexReplacement = @"$1$2__$3";

        /// <summary>
        /// Regex pattern for IndexedSlice(Immediate index) direct addres matching
        /// </summary>
        public const string RegexIndexedSliceImmIndexMdkdPattern = @"^%([M|K]D)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$";
        /// <summary>
        /// Group 4 is the length after the closing bracket, and spaces are allowed around the
        /// colon. "%MD10[3] : 4" becomes "MD10__I3_L4".
        /// </summary>
        public const string RegexIndexedSliceImmIndexMfkfPattern = @"^%([M|K]F)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$";
        //This patterns will be used for Percent address replacement
        public const string RegexIndexedSliceImmIndexReplacement = @"$1$2__I$3_L$4";

        /// <summary>
        /// Regex pattern for IndexedSlice (Variable index) direct addres matching
        /// </summary>
        public const string RegexIndexedSliceVarIndexMdkdPattern = @"^%([M|K]D)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$";
        /// <summary>
        /// "%MD10[%KW1]:4" becomes "MD10__KW1_L4": the index word is embedded after the double
        /// underscore and the length after _L.
        /// </summary>
        public const string RegexIndexedSliceVarIndexMfkfPattern = @"^%([M|K]F)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$";
        //This patterns will be used for Percent address replacement
        public const string RegexIndexedSliceVarIndexReplacement = @"$1$2__$3_L$4";




        /// <summary>
        /// Regex pattern for IndexedSlice (Const index) direct addres matching
        /// </summary>
        public const string RegexIndexedSliceConstIndexMdkdPattern = @"^%([M|K]D)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$";
        /// <summary>
        /// Like the constant element pattern, this one also accepts a numeric index. "%MD10[3]:4"
        /// matches both, and the immediate slice pattern yields the __I form only if it is checked
        /// first.
        /// </summary>
        public const string RegexIndexedSliceConstIndexMfkfPattern = @"^%([M|K]F)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$";
        //This patterns will be used for Percent address replacement
        public const string RegexIndexedSliceConstIndexReplacement = @"$1$2__$3_L$4";




        /// <summary>
        /// Regex pattern for Single object direct addres matching
        /// </summary>
        public const string RegexSingleObjectMdMfPattern = @"^%(M[D|F])(\d+)$";
        /// <summary>
        /// These group addresses by memory area (M or K) instead of by D or F, so group 1 holds the
        /// full area-and-type pair, such as "MF" or "KD".
        /// </summary>
        public const string RegexSingleObjectKdkfPattern = @"^%(K[D|F])(\d+)$";


        /// <summary>
        /// Regex pattern for ArrayObject direct addres matching
        /// </summary>
        public const string RegexArrayObjectMdMfPattern = @"^%(M[D|F])(\d+)\s*:\s*(\d+)$";
        /// <summary>
        /// Unlike the colon form above, spaces around the colon are accepted. "%KD4 : 2" gives
        /// groups "KD", "4" and "2".
        /// </summary>
        public const string RegexArrayObjectKdkfPattern = @"^%(K[D|F])(\d+)\s*:\s*(\d+)$";


        #region Tagged Variable Addresses

        /// <summary>
        /// Literal prefixes of the word addresses that appear as variable indexes in the patterns
        /// above.
        /// </summary>
        public const string MwAddress = @"%MW";
        public const string KwAddress = @"%KW";

        #endregion

        #region Variable Declaration
        /// <summary>
        /// A composite format filled with the upper bound. string.Format(ArrayDintType, 9) gives
        /// "ARRAY[0..9] OF DINT", which declares ten elements starting at index 0.
        /// </summary>
        public const string ArrayDintType = "ARRAY[0..{0}] OF DINT";
        public const string ArrayRealType = "ARRAY[0..{0}] OF REAL";

        /// <summary>
        /// Exact type keywords used when writing declarations; the regex recognisers further down
        /// accept these with surrounding whitespace.
        /// </summary>
        public const string DintType = "DINT";
        public const string UdintType = "UDINT";
        public const string DwordType = "DWORD";
        public const string DateType = "DATE";
        public const string TimeType = "TIME";
        public const string TodType = "TOD";
        public const string DtType = "DT";
        public const string RealType = "REAL";
        public const string BoolType = "BOOL";
        public const string EboolType = "EBOOL";
        public const string ByteType = "BYTE";
        public const string IntType = "INT";
        public const string UintType = "UINT";
        public const string WordType = "WORD";
        public const string StringType = "STRING";

        #endregion

        #region Conversions
        /// <summary>
        /// Names of the conversion functions emitted between INT and the listed types, in both
        /// directions.
        /// </summary>
        public const string IntToBool = "INT_TO_BOOL";
        public const string IntToByte = "INT_TO_BYTE";
        public const string IntToUint = "INT_TO_UINT";
        public const string IntToWord = "INT_TO_WORD";
        public const string IntToString = "INT_TO_STRING";
        public const string BoolToInt = "BOOL_TO_INT";
        public const string ByteToInt = "Byte_TO_INT";
        public const string UintToInt = "UINT_TO_INT";
        public const string WordToInt = "WORD_TO_INT";
        public const string StringToInt = "STRING_TO_INT";
        #endregion


        #region Single Object Push/Pull Pattern

        /// <summary>
        /// Templates for string.Format, with {0} as the block name. For a push, {1} is the input
        /// and {2} and {3} receive the two word halves. For example, PushDint, "MD10", "A" and "B"
        /// give "Push_DINT (IN := MD10, LOW =&gt; A, HIGH =&gt; B);". The pull template reverses
        /// the roles and writes the result to {3}.
        /// </summary>
        public const string RegexSingleObjectPushPattern = @"{0} (IN := {1}, LOW => {2}, HIGH => {3});";
        public const string RegexSingleObjectPullPattern = @"{0} (LOW := {1}, HIGH := {2}, OUT=> {3});";

        /// <summary>
        /// Push and pull share identical text, so the block name passed as {0} is the only thing
        /// that tells the two array calls apart.
        /// </summary>
        public const string RegexArrayObjectPushPattern = @"{0} (IN := {1}, OUT => {2});";
        public const string RegexArrayObjectPullPattern = @"{0} (IN := {1}, OUT => {2});";

        /// <summary>
        /// One pattern per area and type for each address form. The captured groups match those of
        /// the combined [M|K] patterns above, which lets a caller select by exact area and type.
        /// </summary>
        public const string RegexSingleObjectMdPattern = @"^%(MD)(\d+)$";
        public const string RegexSingleObjectMfPattern = @"^%(MF)(\d+)$";
        public const string RegexSingleObjectKdPattern = @"^%(KD)(\d+)$";
        public const string RegexSingleObjectKfPattern = @"^%(KF)(\d+)$";

        public const string RegexArrayObjectMdPattern = @"^%(MD)(\d+)\s*:\s*(\d+)$";
        public const string RegexArrayObjectMfPattern = @"^%(MF)(\d+)\s*:\s*(\d+)$";
        public const string RegexArrayObjectKdPattern = @"^%(KD)(\d+)\s*:\s*(\d+)$";
        public const string RegexArrayObjectKfPattern = @"^%(KF)(\d+)\s*:\s*(\d+)$";


        public const string RegexIndexedEleImmIndexMdPattern = @"^%(MD)(\d+)\[\s*(\d+)\s*\]$";
        public const string RegexIndexedEleImmIndexMfPattern = @"^%(MF)(\d+)\[\s*(\d+)\s*\]$";
        public const string RegexIndexedEleImmIndexKdPattern = @"^%(KD)(\d+)\[\s*(\d+)\s*\]$";
        public const string RegexIndexedEleImmIndexKfPattern = @"^%(KF)(\d+)\[\s*(\d+)\s*\]$";

        /// <summary>
        /// The index word may be either an M or a K word address; group 3 keeps it without the
        /// percent sign.
        /// </summary>
        public const string RegexIndexedEleVarIndexMdPattern = @"^%(MD)(\d+)\[\s*%([M|K]W\d+)\s*\]$";
        public const string RegexIndexedEleVarIndexMfPattern = @"^%(MF)(\d+)\[\s*%([M|K]W\d+)\s*\]$";
        public const string RegexIndexedEleVarIndexKdPattern = @"^%(KD)(\d+)\[\s*%([M|K]W\d+)\s*\]$";
        public const string RegexIndexedEleVarIndexKfPattern = @"^%(KF)(\d+)\[\s*%([M|K]W\d+)\s*\]$";

        public const string RegexIndexedEleConstIndexMdPattern = @"^%(MD)(\d+)\[\s*(\w+)\s*\]$";
        public const string RegexIndexedEleConstIndexMfPattern = @"^%(MF)(\d+)\[\s*(\w+)\s*\]$";
        public const string RegexIndexedEleConstIndexKdPattern = @"^%(KD)(\d+)\[\s*(\w+)\s*\]$";
        public const string RegexIndexedEleConstIndexKfPattern = @"^%(KF)(\d+)\[\s*(\w+)\s*\]$";

        public const string RegexIndexedSliceImmIndexMdPattern = @"^%(MD)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceImmIndexMfPattern = @"^%(MF)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceImmIndexKdPattern = @"^%(KD)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceImmIndexKfPattern = @"^%(KF)(\d+)\[\s*(\d+)\s*\]\s*:\s*(\d+)$";

        public const string RegexIndexedSliceVarIndexMdPattern = @"^%(MD)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceVarIndexMfPattern = @"^%(MF)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceVarIndexKdPattern = @"^%(KD)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceVarIndexKfPattern = @"^%(KF)(\d+)\[\s*%([M|K]W\d+)\s*\]\s*:\s*(\d+)$";

        public const string RegexIndexedSliceConstIndexMdPattern = @"^%(MD)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceConstIndexMfPattern = @"^%(MF)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceConstIndexKdPattern = @"^%(KD)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$";
        public const string RegexIndexedSliceConstIndexKfPattern = @"^%(KF)(\d+)\[\s*(\w+)\s*\]\s*:\s*(\d+)$";

        /// <summary>
        /// Index forms for tagged variables. "Speed[3]" becomes "Speed__I3". \w* also allows an
        /// empty name, so "[3]" becomes "__I3".
        /// </summary>
        public const string RegexTaggedVariableWithImmediateIndex = @"^(\w*)\[\s*(\d+)\s*\]$";
        public const string RegexTaggedVarWithImmedIndexReplacement = "$1__I$2";
        /// <summary>
        /// This form also admits IW input words as indexes. With the replacement two lines down,
        /// "Speed[%IW2]" becomes "Speed__IW2".
        /// </summary>
        public const string RegexTaggedVariableWithVarConstIndex = @"^(\w*)\[\s*%([M|K|I]W\d+)\s*\]$";
        /// <summary>
        /// This shares its replacement with the form above: "Speed[Idx]" becomes "Speed__Idx". It
        /// also matches "Speed[3]", so the immediate form must be tried first to get __I.
        /// </summary>
        public const string RegexTaggedVariableWithTaggedIndex = @"^(\w*)\[\s*(\w+)\s*\]$";
        public const string RegexTaggedVariableWithVarConstIndexReplacement = "$1__$2";

        /// <summary>
        /// Recognisers for a bare type keyword and for an array of it, with optional padding;
        /// "ARRAY[0..9] OF DINT" matches the array form.
        /// </summary>
        public const string DintDataType = @"^\s*DINT\s*$";
        public const string DintArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*DINT\s*$";
        /// <summary>
        /// The lookahead requires the closing bracket and the element type to follow, so only the
        /// upper bound is matched: "ARRAY[0..9] OF DINT" yields "9".
        /// </summary>
        public const string RegexArraySizeDint = @"\d+\s*(?=\]\s*OF\s*DINT\s*$)";
        /// <summary>
        /// This finds the lower bound only when ".." sits directly before the upper bound and "]".
        /// "ARRAY[0..9] OF DINT" yields "0", but "ARRAY[0 .. 9] OF DINT" yields no match.
        /// </summary>
        public const string RegexArrayStartingSizeDint = @"\d+\s*(?=\.\.\d+\]\s*OF\s*DINT\s*$)";

        /// <summary>
        /// The UDINT, DWORD, REAL, TIME, DATE, TOD and DT groups repeat the DINT set, changing only
        /// the type keyword.
        /// </summary>
        public const string UdintDataType = @"^\s*UDINT\s*$";
        public const string UdintArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*UDINT\s*$";
        public const string RegexArraySizeUdint = @"\d+\s*(?=\]\s*OF\s*UDINT\s*$)";
        public const string RegexArrayStartingSizeUdint = @"\d+\s*(?=\.\.\d+\]\s*OF\s*UDINT\s*$)";

        public const string DwordDataType = @"^\s*DWORD\s*$";
        public const string DwordArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*DWORD\s*$";
        public const string RegexArraySizeDword = @"\d+\s*(?=\]\s*OF\s*DWORD\s*$)";
        public const string RegexArrayStartingSizeDword = @"\d+\s*(?=\.\.\d+\]\s*OF\s*DWORD\s*$)";

        public const string RealDataType = @"^\s*REAL\s*$";
        public const string RealArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*REAL\s*$";
        public const string RegexArraySizeReal = @"\d+\s*(?=\]\s*OF\s*REAL\s*$)";
        public const string RegexArrayStartingSizeReal = @"\d+\s*(?=\.\.\d+\]\s*OF\s*REAL\s*$)";

        public const string TimeDataType = @"^\s*TIME\s*$";
        public const string TimeArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*TIME\s*$";
        public const string RegexArraySizeTime = @"\d+\s*(?=\]\s*OF\s*TIME\s*$)";
        public const string RegexArrayStartingSizeTime = @"\d+\s*(?=\.\.\d+\]\s*OF\s*TIME\s*$)";

        public const string DateDataType = @"^\s*DATE\s*$";
        public const string DateArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*DATE\s*$";
        public const string RegexArraySizeDate = @"\d+\s*(?=\]\s*OF\s*DATE\s*$)";
        public const string RegexArrayStartingSizeDate = @"\d+\s*(?=\.\.\d+\]\s*OF\s*DATE\s*$)";

        public const string TodDataType = @"^\s*TOD\s*$";
        public const string TodArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*TOD\s*$";
        public const string RegexArraySizeTod = @"\d+\s*(?=\]\s*OF\s*TOD\s*$)";
        public const string RegexArrayStartingSizeTod = @"\d+\s*(?=\.\.\d+\]\s*OF\s*TOD\s*$)";

        public const string DtDataType = @"^\s*DT\s*$";
        public const string DtArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*DT\s*$";
        public const string RegexArraySizeDt = @"\d+\s*(?=\]\s*OF\s*DT\s*$)";
        public const string RegexArrayStartingSizeDt = @"\d+\s*(?=\.\.\d+\]\s*OF\s*DT\s*$)";

        /// <summary>
        /// The remaining array types have a recogniser only, with no bound-extraction pattern
        /// alongside.
        /// </summary>
        public const string BoolArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*BOOL\s*$";

        public const string ByteArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*BYTE\s*$";

        public const string IntArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*Int\s*$";

        public const string WordArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*WORD\s*$";

        public const string UintArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*UINT\s*$";

        public const string EboolArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*EBOOL\s*$";

        public const string StringArrayDataType = @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*STRING\s*$";

        /// <summary>
        /// A single name made of letters, digits or underscores, with optional surrounding
        /// whitespace.
        /// </summary>
        public const string RegexSingleObjectVariableTag = @"^\s*[\p{L}\w]{1,}\s*$";
        /// <summary>
        /// Captures the name and the index separately: "Speed[3]" gives "Speed" and "3". Spaces
        /// inside the brackets stop the match.
        /// </summary>
        public const string RegexIndexImmediatevariableTag = @"^\s*([\p{L}\w]{1,})\[(\d+)\]\s*$";
        /// <summary>
        /// Both \w* and \d* may match nothing, so an empty index such as "Speed[]" is also
        /// accepted.
        /// </summary>
        public const string RegexTaggedVariableIndexVariableTag = @"^\s*[\p{L}\w]{1,}\[\s*\w*\d*\s*\]\s*$";
        /// <summary>
        /// The index must be an MW or IW word address; group 1 captures it without the percent
        /// sign.
        /// </summary>
        public const string RegexUnTaggedVariableIndexVariableTag = @"^\s*[\p{L}\w]{1,}\[\s*%([M|I]W\d+)\s*\]\s*$";

        /// <summary>
        /// Here the leading character class itself includes whitespace and the asterisk as well as
        /// letters, so these characters can appear anywhere before the bracket. The second pattern
        /// requires a KW word as the index.
        /// </summary>
        public const string RegexConstTaggedVariableIndexVariableTag = @"^[\s*\p{L}\w]{1,}\[\s*\w*\d*\s*\]\s*$";
        public const string RegexConstUnTaggedVariableIndexVariableTag = @"^[\s*\p{L}\w]{1,}\[\s*%KW\d+\s*\]\s*$";

        /// <summary>
        /// Captures the run of digits at the end of the input, ignoring trailing whitespace.
        /// </summary>
        public const string RegexImmediateIndex = @"(\d+)\s*$";
        /// <summary>
        /// Both patterns are identical; lookarounds take the text between the brackets, so
        /// "Speed[%MW5]" yields "%MW5".
        /// </summary>
        public const string RegexVariableIndex = @"(?<=\s*\[)%?\w*\d*_*(?=\])";
        public const string RegexConstantIndex = @"(?<=\s*\[)%?\w*\d*_*(?=\])";
        #endregion

        #region Generic Push/Pull

        /// <summary>
        /// Text values for the two operation kinds.
        /// </summary>
        public const string OperationTypePush = "Push";
        public const string OperationTypePull = "Pull";

        /// <summary>
        /// Block names for the single-value push and pull calls, one pair per type. They fill
        /// placeholder {0} of the templates above.
        /// </summary>
        public const string PushDint = "Push_DINT";
        public const string PullDint = "Pull_DINT";
        public const string PushUdint = "Push_UDINT";
        public const string PullUdint = "Pull_UDINT";
        public const string PushDword = "Push_DWORD";
        public const string PullDword = "Pull_DWORD";
        public const string PushReal = "Push_REAL";
        public const string PullReal = "Pull_REAL";
        public const string PushTime = "Push_TIME";
        public const string PullTime = "Pull_TIME";
        public const string PushDate = "Push_DATE";
        public const string PullDate = "Pull_DATE";
        public const string PushTod = "Push_TOD";
        public const string PullTod = "Pull_TOD";
        public const string PushDt = "Push_DT";
        public const string PullDt = "Pull_DT";

        /// <summary>
        /// Each type also has a pair for INT words viewed as the type and back, array push and pull
        /// names, and array copies between INT arrays and arrays of that type.
        /// </summary>
        public const string IntsAsDint = "INTS_AS_DINT";
        public const string DintAsInts = "DINT_AS_INTS";

        public const string PushArDint = "Push_ArDINT";
        public const string PullArDint = "Pull_ArDINT";
        public const string ArIntArDint = "COPY_ARINT_ARDINT";
        public const string ArDintArInt = "COPY_ARDINT_ARINT";

        public const string IntsAsUdint = "INTS_AS_UDINT";
        public const string UdintAsInts = "UDINT_AS_INTS";

        public const string PushArUdint = "Push_ArUDINT";
        public const string PullArUdint = "Pull_ArUDINT";
        public const string ArIntArUdint = "COPY_ARINT_ARUDINT";
        public const string ArUdintArInt = "COPY_ARUDINT_ARINT";

        public const string IntsAsDword = "INTS_AS_DWORD";
        public const string DwordAsInts = "DWORD_AS_INTS";

        public const string PushArDword = "Push_ArDWORD";
        public const string PullArDword = "Pull_ArDWORD";
        public const string ArIntArDword = "COPY_ARINT_ARDWORD";
        public const string ArDwordArInt = "COPY_ARDWORD_ARINT";

        public const string IntsAsReal = "INTS_AS_REAL";
        public const string RealAsInts = "REAL_AS_INTS";

        public const string PushArReal = "Push_ArREAL";
        public const string PullArReal = "Pull_ArREAL";
        public const string ArIntArReal = "COPY_ARINT_ARREAL";
        public const string ArRealArInt = "COPY_ARREAL_ARINT";

        public const string IntsAsTime = "INTS_AS_TIME";
        public const string TimeAsInts = "TIME_AS_INTS";

        public const string PushArTime = "Push_ArTIME";
        public const string PullArTime = "Pull_ArTIME";
        public const string ArIntArTime = "COPY_ARINT_ARTIME";
        public const string ArTimeArInt = "COPY_ARTIME_ARINT";


        public const string IntsAsDate = "INTS_AS_DATE";
        public const string DateAsInts = "DATE_AS_INTS";

        public const string PushArDate = "Push_ArDATE";
        public const string PullArDate = "Pull_ArDATE";
        public const string ArIntArDate = "COPY_ARINT_ARDATE";
        public const string ArDateArInt = "COPY_ARDATE_ARINT";

        public const string IntsAsTod = "INTS_AS_TOD";
        public const string TodAsInts = "TOD_AS_INTS";

        public const string PushArTod = "Push_ArTOD";
        public const string PullArTod = "Pull_ArTOD";
        public const string ArIntArTod = "COPY_ARINT_ARTOD";
        public const string ArTodArInt = "COPY_ARTOD_ARINT";

        public const string IntsAsDt = "INTS_AS_DT";
        public const string DtAsInts = "DT_AS_INTS";

        public const string PushArDt = "Push_ArDT";
        public const string PullArDt = "Pull_ArDT";
        public const string ArIntArDt = "COPY_ARINT_ARDT";
        public const string ArDtArInt = "COPY_ARDT_ARINT";

        /// <summary>
        /// Appended to an index expression to reach the low and high INT words of a two-word value.
        /// Index 3 gives 3*2 = 6 and 3*2+1 = 7.
        /// </summary>
        public const string LowAddressMultiplier = "*2";
        public const string HighAddressMultiplier = "*2+1";

        /// <summary>
        /// DT values span four words, so these templates name four parts, LLOW, LOW, HIGH and
        /// HHIGH, in place of LOW and HIGH.
        /// </summary>
        public const string RegexSingleDtObjectPushPattern = @"{0} (IN := {1}, LLOW => {2}, LOW => {3}, HIGH => {4}, HHIGH => {5});";
        public const string RegexSingleDtObjectPullPattern = @"{0} (LLOW := {1}, LOW := {2}, HIGH := {3}, HHIGH := {4}, OUT=> {5});";

        #endregion
        #region Optimized SA address
        public const string directTopoAddrPercent_I_Optimized_PremiumArr = @"%I\d+\.\d+\.\d+(\.0)?:\d+";

        public const string directTopoAddrPercent_Q_Optimized_PremiumArr = @"%Q\d+\.\d+\.\d+(\.0)?:\d+";
        /// <summary>
        /// The module error form uses the literal MOD segment, as in "%I1.2.MOD.ERR". The channel
        /// form below has a number in that place instead.
        /// </summary>
        public const string directTopoAddrPercent_I_Optimized_ModErr = @"%I\d+\.\d+\.MOD\.ERR";
        public const string directTopoAddrPercent_I_Optimized_ChErr = @"%I\d+\.\d+\.\d+\.ERR";
        /// <summary>
        /// Four-word counterparts of the multipliers above for DT values. Index 3 gives words 12,
        /// 13, 14 and 15.
        /// </summary>
        public const string LLowAddressMultiplierDt = "*4";
        public const string LowAddressMultiplierDt = "*4+1";
        public const string HighAddressMultiplierDt = "*4+2";
        public const string HHighAddressMultiplierDt = "*4+3";
        #endregion
    }
}
