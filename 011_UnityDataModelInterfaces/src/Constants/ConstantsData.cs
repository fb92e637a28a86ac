/*
 * Regular expressions that sort type strings with no spaces into scalar, one-dimension array or
 * two-dimension array forms of DINT, UDINT, DWORD, DATE, TIME, TOD, DT or REAL. Further patterns
 * pull the element type out of array declarations, and plain string and number constants follow.
 */
namespace UnityDataModelInterfaces.Constants
{
    /// <summary>
    /// Constants elements
    /// </summary>
    public class ConstantsData
    {
        public const string DintType = @"^DINT$";
        /// <summary>
        /// "ARRAY[1..10]OFDINT" matches, with .{2,} taking the ".." between the bounds;
        /// "ARRAY[1..10] OF DINT" does not, because no spaces are allowed.
        /// </summary>
        public const string DintTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFDINT$";
        /// <summary>
        /// Exactly two comma-separated ranges, such as "ARRAY[0..1,1..5]OFDINT"; a three-range
        /// declaration does not match.
        /// </summary>
        public const string DintTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDINT$";

        public const string UdintType = @"^UDINT$";
        public const string UdintTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFUDINT$";
        public const string UdintTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFUDINT$";


        public const string DwordType = @"^DWORD$";
        public const string DwordTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFDWORD$";
        public const string DwordTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDWORD$";

        public const string DateType = @"^DATE$";
        public const string DateTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFDATE$";
        public const string DateTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDATE$";

        public const string TimeType = @"^TIME$";
        public const string TimeTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFTIME$";
        public const string TimeTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFTIME$";

        public const string TodType = @"^TOD$";
        public const string TodTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFTOD";
        public const string TodTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFTOD$";

        public const string DtType = @"^DT$";
        public const string DtTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFDT$";
        public const string DtTypeMultiDimensionArr = @"^ARRAY\[\d+..\d+,\d+..\d+]OFDT$";

        public const string RealType = @"^REAL$";
        public const string RealTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFREAL$";
        public const string RealTypeMultiDimensionArr = @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFREAL$";

        /// <summary>
        /// The lookbehind keeps only the element type in the match, so "ARRAY[1..10]OFMyINT" yields
        /// "MyINT".
        /// </summary>
        public const string NamedTypeMatchInNamedArray = @"(?<=ARRAY\[\d*..\d*]OF)\w*";

        /// <summary>
        /// For "ARRAY[0..1,1..5]OFMyINT" the match is "MyINT".
        /// </summary>
        public const string ExtractDataTypeFromMultiDimArrType = @"(?<=^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OF)\w+$";

        public const string GET_4X_Quantum = "GET_4X_Q";
        public const string GET_4X_Premium = "GET_4X_P";
        public const string PUT_4X_Quantum = "PUT_4X_Q";
        public const string PUT_4X_Premium = "PUT_4X_P";

        public const string Premium = "premium";
        public const int CountZero = 0;
    }
}
