using System.Diagnostics.CodeAnalysis;

namespace SOCConverter.Constants
{
    public class ConverterConstants
    {
        #region M580 Constants

        public static string CommEthernetNode = "//comm/network/ethernet";
        public static int PeriodsInTopoWIthChannelLength = 3;
        public static string ModuleQuantumNode = "//moduleQuantum/equipInfo";
        public static string IoScanline = "/IOSLine";
        public static string EtyIoScanning = "/premium/*/IOScanning";
        public static string QuantumIoScanning = "/quantum/*/IOScanning";
        public static string m340IoScanning = "/basicMicro/IOScanning";
        public static string QuantumIoScanningNode = "/quantum/*/IOScanning";
        public static int M340DevCtrlBlockLength = 4;
        public static int devContrlEnabled = 1;

        #endregion

        /// <summary>
        /// This matches the assignment target just before ":=", such as plain, %-prefixed, indexed
        /// or bit-addressed variables, when it comes at the line start, after whitespace, after
        /// ":=", or after DO or THEN.
        /// </summary>
        public const string MasterRegularExpression = @"(?<=^|\s+|:=|DO\s*|THEN\s*)%?\w+.?\w*:?\[?%?\w*,?\w*\]?\[?%?\w*\]?:?\d*.?\d*(?=\s*:=)";

        public const string RegexToExcludeSpecialChars = @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)";
        /// <summary>
        /// This extracts the slot number, which is the digits after the second backslash group in a
        /// topological address.
        /// </summary>
        public const string RegexToExtractSlotNumFromTopoAddress = @"(?<=\\\d+.\d+\\\d+.)\d+";

        public enum EnumModuleType
        {
            Copro, Ety, EtyEtcVariant, Noe, NocNoeVariant,M340_Noc, NotSupported
        };

        public enum EnumQuantumType
        {
            QuantumCopro,
            QuantumNoe,
            QuantumNoeVariant,
            M340Noe,
            M340Noc,
            NotSupported
        };
        /// <summary>
        /// This is the 32 bit Pull Command statement for Double Integers
        /// </summary>
        public const string PullMdKd = "INTS_AS_DINT";

        /// <summary>
        /// This is the 32 bit Push Command statement for Double Integers
        /// </summary>
        public const string PushMd = "DINT_AS_INTS";

        /// <summary>
        /// This is the 32 bit Pull Command statement for Double Integer array
        /// </summary>
        public const string PullArMdKd = "COPY_ARINT_ARDINT";

        /// <summary>
        /// This is the 32 bit Push Command statement for Double Integer array
        /// </summary>
        public const string PushArMd = "COPY_ARDINT_ARINT";

        /// <summary>
        /// This is the 32 bit Pull Command statement for Floats
        /// </summary>
        public const string PullMfKf = "INTS_AS_REAL";

        /// <summary>
        /// This is the 32 bit Push Command statement for Floats
        /// </summary>
        public const string PushMf = "REAL_AS_INTS";

        /// <summary>
        /// This is the 32 bit Pull Command statement for Float array
        /// </summary>
        public const string PullArMfKf = "COPY_ARINT_ARREAL";

        /// <summary>
        /// This is the 32 bit Push Command statement for Float array
        /// </summary>
        public const string PushArMf = "COPY_ARREAL_ARINT";

        /// <summary>
        /// This is the Regular Expression to identify the exact match of the variable with in the sentence
        /// </summary>
        public const string ExactTokenMatch = @"(?=\s*\[{0,1}\s*%?[MW|KW]{0,}\d*\s*\]{0,1})";

        public const int OperatePushPullBlockwidth = 4;

        public const int ScanlineSupport61 = 61;

        public const int ScanlineSupport64 = 64;

        public const int ScanlineSupport112 = 112;

        public const int ScanlineSupport128 = 128;

        /// <summary>
        /// Topological address of CPU/copro/non-premium - 0.0.0.0 shall be generated with this format
        /// </summary>
        public const string m580CPUTopoAddress = @"\0.0\0.0";

        //%Q
        public const string directTopoAddrPercent_Q = @"%Q\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?";
        /// <summary>
        /// The optimized forms use flat dotted addresses without backslashes. The Premium variants
        /// use the same pattern.
        /// </summary>
        public const string directTopoAddrPercent_Q_Optimized = @"%Q\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_Q_Optimized_Premium = @"%Q\d+\.\d+\.\d+(\.0)?";
        //%I
        public const string directTopoAddrPercent_I = @"%I\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_I_Optimized = @"%I\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_I_Optimized_Premium = @"%I\d+\.\d+\.\d+(\.0)?";

        //%QW
        public const string directTopoAddrPercent_QW = @"%QW\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_QW_Optimized = @"%QW\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_QW_Optimized_Premium = @"%QW\d+\.\d+\.\d+(\.0)?";
        //%IW
        public const string directTopoAddrPercent_IW = @"%IW\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_IW_Optimized = @"%IW\d+\.\d+\.\d+(\.0)?";
        public const string directTopoAddrPercent_IW_Optimized_Premium = @"%IW\d+\.\d+\.\d+(\.0)?";


        public const string DfbSection = "DFBSECTION";
        public const string BmxNoe0100_2 = "BMX NOE 0100.2";
        public const string BmxNoe0110_2 = "BMX NOE 0110.2";
        public const string BmeNoc0321 = "BME NOC 0321";
        public const string BmeNoc0302 = "BME NOC 0302";
        public const string BmeNoc0301_3 = "BME NOC 0301.3";
        public const string BmeNoc0311_3 = "BME NOC 0311.3";
        public const string BmeNoc0301_4 = "BME NOC 0301.4";
        public const string BmeNoc0311_4 = "BME NOC 0311.4";
        public const string BmxNoc0401_2 = "BMX NOC 0401.2";
        public const string BmxNoc0401 = "BMX NOC 0401";
        /// <summary>
        /// This is a format string with doubled braces, so the output keeps a literal "{ }". The
        /// arguments are {0} for the block name, {1} for the block kind, and {2} for the
        /// placeholder DFB.
        /// </summary>
        public const string DummyDfbConvError = "\n{{convError(' \"{0}\" {1} block is not supported in M580. (UMAC replaced it with a placeholder DFB \"{2}\". It does not contain any logic.)'); }}";

        public enum controlType
        { Coil, Contact };
    }
}
