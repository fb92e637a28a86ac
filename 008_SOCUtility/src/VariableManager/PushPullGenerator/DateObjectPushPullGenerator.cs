/*
 * Turns DATE variables into push/pull function-block calls on pairs of word addresses. There are
 * two singletons, one for a scalar DATE and one for ARRAY[n..m] OF DATE. A reflection factory
 * picks one by calling IsMatch on the tag and type, then asks it for the call text, the block
 * instance name and the block type for a given direction. Each keeps a tag list that Analyze fills
 * and ResetAnalysisData empties. Because each class has one instance, that list is shared by every
 * caller until it is reset. Failures are logged and come back as false or an empty string, not as
 * exceptions.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SOCUtility.Common;

namespace SOCUtility.VariableManager.PushPullGenerator
{
    public class DateSingleObjectPushPullGenerator : BaseDataTypePushPullGenerator
    {
        /// <summary>
        /// The factory reaches this single instance through GetInstance by reflection, and the
        /// private constructor keeps it the only one.
        /// </summary>
        private static readonly DateSingleObjectPushPullGenerator Instance = new DateSingleObjectPushPullGenerator();
        /// <summary>
        /// Filled by Analyze and emptied by ResetAnalysisData; as a property of the singleton it
        /// outlives any one run unless reset is called.
        /// </summary>
        public List<string> SingleReadWriteVariables { get; set; }
        public string ObjectType { get; private set; }
        #region Methods

        public override void ResetAnalysisData()
        {
            SingleReadWriteVariables.Clear();
        }
        public override void Analyze(string variableTag)
        {
            SingleReadWriteVariables.Add(variableTag);
        }

        public static DateSingleObjectPushPullGenerator GetInstance()
        {
            return Instance;
        }

        private DateSingleObjectPushPullGenerator()
        {
            SingleReadWriteVariables = new List<string>();
            ObjectType = "DateSingleTaggedVariable";
        }

        /// <summary>
        /// Both tests must hold. The tag must be one run of letters, digits or underscores, with
        /// optional spaces around it, and the type must be DATE in any case. For example, tag
        /// "StartDay" with type " date " matches, while "Day.Start" does not. A null argument makes
        /// Regex throw, which is logged and reported as false.
        /// </summary>
        public override bool IsMatch(string variableTag, string variableType)
        {
            try
            {
                return Regex.IsMatch(variableTag, @"^\s*[\p{L}\w]{1,}\s*$",
                RegexOptions.IgnoreCase) && Regex.IsMatch(variableType, @"^\s*DATE\s*$", RegexOptions.IgnoreCase);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("DateSingleObjectPushPullGenerator", "IsMatch", exception);
                return false;
            }
        }

        public override string GeneratePullPushStatementForDataType(VariableToTokenMapping stVariableToTokenMapping)
        {
            string dfbCall = string.Empty;
            try
            {
                if (stVariableToTokenMapping != null)
                {

                    // Takes the trailing digit run of the direct address, e.g. "101" from
                    // "%MW101".
                    var addressToMatch = Regex.Match(stVariableToTokenMapping.DirectAddress, @"(\d+)\s*$", RegexOptions.IgnoreCase);

                    // Output is built only when the trailing number is odd; an even one leaves
                    // dfbCall empty. With no trailing digits the match text is empty, so
                    // uint.Parse throws and the catch returns an empty string.
                    if (uint.Parse(addressToMatch.ToString(), System.Globalization.CultureInfo.InvariantCulture) % 2 != 0)
                    {

                        string lowAddr = stVariableToTokenMapping.DirectAddress;
                        uint.TryParse(addressToMatch.ToString(), out var previousValue);
                        // The value occupies two consecutive words. For "%MW101" the low word is
                        // "%MW101" and the high word is "%MW102", made by replacing the trailing
                        // number with its successor.
                        string highAddress = Regex.Replace(stVariableToTokenMapping.DirectAddress,
                            @"(\d+)\s*$", (previousValue + 1).ToString(System.Globalization.CultureInfo.InvariantCulture));

                        // The comparison is case-sensitive, and any value other than "Push",
                        // including "push", yields the Pull form. A null OperationType throws and
                        // ends in the catch.
                        if (stVariableToTokenMapping.OperationType.Equals("Push"))
                        {
                            // Example: "Push_DATE (IN := StartDay, LOW => %MW101, HIGH =>
                            // %MW102);".
                            dfbCall = string.Format("{0} (IN := {1}, LOW => {2}, HIGH => {3});", "Push_DATE", stVariableToTokenMapping.VariableTag, lowAddr, highAddress);
                        }
                        else
                        {
                            dfbCall = string.Format("{0} (LOW := {1}, HIGH := {2}, OUT=> {3});", "Pull_DATE", lowAddr, highAddress, stVariableToTokenMapping.VariableTag);
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("DateSingleObjectPushPullGenerator", "GeneratePullPushStatementForDataType", exception);
                dfbCall = string.Empty;
            }
            return dfbCall;
        }

        /// <summary>
        /// Exact "Pull" selects the Pull name; null and every other value fall back to the Push
        /// name.
        /// </summary>
        public override string GetDfbInstanceNameForDataType(string pushPullType)
        {
            if (pushPullType != null)
            {
                if (pushPullType.Equals("Pull"))
                {
                    return "Pull_DATE";
                }
                else
                {
                    return "Push_DATE";
                }
            }

            return "Push_DATE";
        }

        /// <summary>
        /// Same selection as the instance name: exact "Pull" gives the integer-to-date type, and
        /// anything else, null included, gives the date-to-integer type.
        /// </summary>
        public override string GetDfbTypeForDataType(string pushPullType)
        {
            if (pushPullType != null)
            {
                if (pushPullType.Equals("Pull"))
                {
                    return "INTS_AS_DATE";
                }
                else
                {
                    return "DATE_AS_INTS";
                }
            }

            return "DATE_AS_INTS";
        }
        /// <summary>
        /// Every input maps to "DATE"; the old type is not consulted.
        /// </summary>
        public override string GetNewDataType(string oldDataType)
        {
            return "DATE";
        }
        #endregion Methods
    }

    public class DateArrayObjectPushPullGenerator : BaseDataTypePushPullGenerator
    {
        private static readonly DateArrayObjectPushPullGenerator Instance = new DateArrayObjectPushPullGenerator();
        public List<string> ArrayReadWriteVariables { get; set; }
        public string ObjectType { get; private set; }
        #region Methods

        public override void ResetAnalysisData()
        {
            ArrayReadWriteVariables.Clear();
        }
        public override void Analyze(string variableTag)
        {
            ArrayReadWriteVariables.Add(variableTag);
        }

        public static DateArrayObjectPushPullGenerator GetInstance()
        {
            return Instance;
        }
        private DateArrayObjectPushPullGenerator()
        {
            ArrayReadWriteVariables = new List<string>();
            ObjectType = "DateArrayTaggedVariable";
        }

        /// <summary>
        /// The type must read ARRAY[n..m] OF DATE, with any spacing and case, and the tag test is
        /// the same as in the scalar generator. Errors, including null input, are logged and give
        /// false.
        /// </summary>
        public override bool IsMatch(string variableTag, string variableType)
        {
            try
            {
                var matchArray = Regex.IsMatch(variableTag, @"^\s*[\p{L}\w]{1,}\s*$", RegexOptions.IgnoreCase);
                bool matchVarType = Regex.IsMatch(variableType,
                    @"^\s*ARRAY\s*\[\s*\d+\s*\.*\s*\d+\s*\]\s*OF\s*DATE\s*$",
                    RegexOptions.IgnoreCase);
                return matchArray && matchVarType;
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("DateArrayObjectPushPullGenerator", "IsMatch", exception);
                return false;
            }
        }

        public override string GeneratePullPushStatementForDataType(VariableToTokenMapping stVariableToTokenMapping)
        {
            string dfbCall = string.Empty;

            if (stVariableToTokenMapping != null)
            {
                // End bound: the digits just before "] OF DATE" at the end of the type, e.g. "5"
                // from "ARRAY[1..5] OF DATE". These two matches run before the try, so an
                // exception raised by them is not caught in this method.
                var arrayEnd = Regex.Match(stVariableToTokenMapping.VariableType, @"\d+\s*(?=\]\s*OF\s*DATE\s*$)",
                    RegexOptions.IgnoreCase);
                // Start bound: the digits just before "..", with optional spaces around it;
                // if none are found the start stays 0.
                var arrayStart = Regex.Match(stVariableToTokenMapping.VariableType, @"\d+\s*(?=\.\.\s*\d+\s*\]\s*OF\s*DATE\s*$)",
                    RegexOptions.IgnoreCase);

                try
                {
                    var addressToMatch = Regex.Match(stVariableToTokenMapping.DirectAddress, @"(\d+)\s*$",
                        RegexOptions.IgnoreCase);

                    // As in the scalar case, a call is built only when the address's trailing
                    // number is odd; otherwise the result stays empty.
                    if (uint.Parse(addressToMatch.ToString(), System.Globalization.CultureInfo.InvariantCulture) % 2 != 0)
                    {
                        // A failed parse leaves the bound at 0 instead of throwing.
                        int.TryParse(arrayStart.ToString(), out int start);
                        int.TryParse(arrayEnd.ToString(), out int end);
                        int diff = end - start;

                        // Two words per element: for "ARRAY[1..5] OF DATE" at "%MW11" the
                        // difference is 4, the count is 5, and the address becomes "%MW11:10".
                        string addressToUse = stVariableToTokenMapping.DirectAddress + ":" + ((diff + 1) * 2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // Case-sensitive, as in the scalar generator. Anything but "Push" builds
                        // the Pull call, which reads from the address block and writes to the tag.
                        if (stVariableToTokenMapping.OperationType.Equals("Push"))
                        {
                            dfbCall = string.Format("{0} (IN := {1}, OUT => {2});", "Push_ArDATE", stVariableToTokenMapping.VariableTag, addressToUse);
                        }
                        else
                        {
                            dfbCall = string.Format("{0} (IN := {1}, OUT => {2});", "Pull_ArDATE", addressToUse, stVariableToTokenMapping.VariableTag);
                        }
                    }
                }
                catch (System.Exception exception)
                {
                    LogManager.WriteErrorLog("DateArrayObjectPushPullGenerator", "GeneratePullPushStatementForDataType", exception);
                    dfbCall = string.Empty;
                }
            }
            return dfbCall;
        }

        public override string GetDfbInstanceNameForDataType(string pushPullType)
        {
            if (pushPullType != null)
            {
                if (pushPullType.Equals("Pull"))
                {
                    return "Pull_ArDATE";
                }
                else
                {
                    return "Push_ArDATE";
                }
            }

            return "Push_ArDATE";
        }

        /// <summary>
        /// Exact "Pull" gives the copy from integer array to date array; null and other values give
        /// the copy from date array to integer array.
        /// </summary>
        public override string GetDfbTypeForDataType(string pushPullType)
        {
            if (pushPullType != null)
            {
                if (pushPullType.Equals("Pull"))
                {
                    return "COPY_ARINT_ARDATE";
                }
                else
                {
                    return "COPY_ARDATE_ARINT";
                }
            }

            return "COPY_ARDATE_ARINT";
        }
        /// <summary>
        /// Array types are returned unchanged, unlike the scalar generator, which always answers
        /// "DATE".
        /// </summary>
        public override string GetNewDataType(string oldDataType)
        {
            return oldDataType;
        }
        #endregion Methods
    }
}
