/*
 * Holds compile-time constants used elsewhere: regular expressions that sort type-name strings
 * into scalars, one-dimensional arrays or two-dimensional arrays of one elementary type or of a
 * named type. It also holds small numeric constants, a configuration file path, module-family
 * labels and the keys that name program converters. Every member is a const, so nothing here has
 * behaviour or state.
 */
namespace UnityDataModel.Constants
{
    public class ConstantsData
	{
        #region Regex Patterns

        /// <summary>
        /// Scalar patterns are anchored at both ends, so "DINT" matches but "UDINT" or "DINT2" does
        /// not.
        /// </summary>
        public const string DintType = @"^DINT$";
        /// <summary>
        /// Array patterns expect the text with no spaces, and they match the range separator as any
        /// two or more characters, so "ARRAY[0..9]OFDINT" matches while "ARRAY [0..9] OF DINT" does
        /// not.
        /// </summary>
        public const string DintTypeArr = @"^ARRAY\[\d+.{2,}\d+]OFDINT$";
        /// <summary>
        /// The two-dimensional form takes exactly two comma-separated ranges, such as
        /// "ARRAY[1..4,1..8]OFDINT"; a third range makes the match fail.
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
        /// Matches any single run of letters, digits and underscores, so it also accepts the
        /// elementary names above.
        /// </summary>
        public const string NamedTypeMatch = @"^\w+$";
        public const string SubsetOfNamedTypeMatch = @"^ARRAY\[\d*..\d*]OF\w*$";
        /// <summary>
        /// The lookbehind returns only the element type name: "ARRAY[0..3]OFMYTYPE" yields
        /// "MYTYPE". .NET allows the variable-length lookbehind used here.
        /// </summary>
        public const string NamedTypeMatchInNamedArray = @"(?<=ARRAY\[\d*..\d*]OF)\w*";

        #endregion Regex Patterns

        #region Application Constants

        public const ushort ConstZero = 0;
        public const ushort ConstOne = 1;

		#endregion Application Constants

        #region File Pathes

        public const string UnSupportedModulesFilePath = @"\Configuration\SupportedHwModules\UnSupportedHwModules.xml";

        #endregion File Pathes

        #region Other Constants
        public const string MainRackTopoAddr = @"\0.0\0.0";
        public const string Analog = "Analog";
        public const string Discrete = "Discrete";
        public const string Counting = "Counting";

        public const string Art0414 = "BMXART0414";

        public const string Art0814 = "BMXART0814";
        #endregion
    }

    public class ProgramConverterTypes
    {
        public const string STProgramConverter = "STConverter";
        public const string ILProgramConverter = "IlConverter";
        public const string FBDProgramConverter = "FBDConverter";
        public const string LDProgramConverter = "LDConverter";
        public const string SFCConverter = "SFCConverter";
        public const string DFBConverter = "DFBConverter";
    }

}
