/*
 * Holds the shared literal values of a project conversion tool. These include type and block
 * labels, controller model and version strings, XML element names and XPath queries,
 * regular-expression and composite-format templates, progress checkpoints and rack slot counts.
 * Most path properties build a folder under the user's roaming application data and create it if
 * it is missing, so reading one touches the disk and can throw on I/O failure. The configuration
 * file paths instead hang off the application base directory and are never created.
 * GetDataTypeAsEnum turns a type name into the DataType enum, which sits with the other enums in
 * the second class, EnumConstants.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System;

namespace SOCUtility.Constants
{
    /// <summary>
    /// Constant defination
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Constants
    {

        /// <summary>
        /// Same spelling as the last DataType member, so nameof on that member yields exactly this
        /// text.
        /// </summary>
        public const string NotSupported = "NOT_SUPPORTED";
        /// <summary>
        /// Labels for four direct-address object shapes. As plain strings they match only
        /// identical, case-sensitive text unless a comparer says otherwise.
        /// </summary>
        public const string DirectAddressSingleObject = "SingleObject";
        public const string DirectAddressArrayObject = "ArrayObject";
        public const string DirectAddressIndexObject = "IndexObject";
        public const string DirectAddressSliceObject = "SliceObject";
        /// <summary>
        /// Single and array labels come in pairs for each of the eight DataType members other than
        /// NOT_SUPPORTED. Each is built as the type name, then Single or Array, then
        /// TaggedVariable; a new DataType member would need its own pair here.
        /// </summary>
        public const string AlignmentConstraintSingleDint = "DintSingleTaggedVariable";
        public const string AlignmentConstraintArrayDint = "DintArrayTaggedVariable";
        public const string AlignmentConstraintSingleDate = "DateSingleTaggedVariable";
        public const string AlignmentConstraintArrayDate = "DateArrayTaggedVariable";
        public const string AlignmentConstraintSingleDt = "DtSingleTaggedVariable";
        public const string AlignmentConstraintArrayDt = "DtArrayTaggedVariable";
        public const string AlignmentConstraintSingleDword = "DwordSingleTaggedVariable";
        public const string AlignmentConstraintArrayDword = "DwordArrayTaggedVariable";
        public const string AlignmentConstraintSingleReal = "RealSingleTaggedVariable";
        public const string AlignmentConstraintArrayReal = "RealArrayTaggedVariable";
        public const string AlignmentConstraintSingleTime = "TimeSingleTaggedVariable";
        public const string AlignmentConstraintArrayTime = "TimeArrayTaggedVariable";
        public const string AlignmentConstraintSingleTod = "TodSingleTaggedVariable";
        public const string AlignmentConstraintArrayTod = "TodArrayTaggedVariable";
        public const string AlignmentConstraintSingleUdint = "UdintSingleTaggedVariable";
        public const string AlignmentConstraintArrayUdint = "UdintArrayTaggedVariable";
        /// <summary>
        /// Family names compared as text. One value contains a space, so it cannot equal a single
        /// whitespace-split token.
        /// </summary>
        public const string Premium = "Premium";
        public const string Quantum = "Quantum";
        public const string MicroBasic = "Micro Basic";
        public const string M580 = "M580";
        public const int NicIssueErrorCode = -1465440466;

        public const string MultiDimensionArrayTag = "MulDimArr";

        /// <summary>
        /// Composite format with three slots. For example, string.Format with "MOVE", "a" and "b"
        /// gives "MOVE(IN := a, OUT =&gt; b);". The spaces around := and =&gt; come from the
        /// template, not the arguments.
        /// </summary>
        public const string PushPullStatement = "{0}(IN := {1}, OUT => {2});";

        /// <summary>
        /// All five patterns expect a two-dimensional declaration written without spaces, such as
        /// ARRAY[0..9,1..5]OFINT. Each range is digits, at least two separator characters and
        /// digits, with the element type directly after OF. This lookbehind spans the whole prefix
        /// up to OF, so only the type, INT in the example, is matched. A one-dimensional
        /// declaration or one with a space before OF yields no match. Variable-length lookbehind
        /// like this is accepted by the .NET Regex engine.
        /// </summary>
        public const string FetchDataTypeFromExplicitDataType = @"(?<=^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OF)\w+$";
        /// <summary>
        /// Matches the digits that end the first range, 9 in the example, which is the upper bound.
        /// The lookahead demands the comma and the full second range right after it.
        /// </summary>
        public const string FetchRowSizeFromExplicitDataType = @"(?<=^ARRAY\[\d+.{2,})\d+(?=,\d+.{2,}\d+]OF\w+$)";
        /// <summary>
        /// Matches the first range's lower bound, 0 in the example, directly after the opening
        /// bracket.
        /// </summary>
        public const string FetchRowStartIndexFromExplicitDataType = @"(?<=^ARRAY\[)\d+(?=.{2,}\d+,\d+.{2,}\d+]OF\w+$)";
        /// <summary>
        /// Matches the second range's upper bound, 5 in the example, the digits right before the
        /// closing bracket.
        /// </summary>
        public const string FetchColSizeFromExplicitDataType = @"(?<=^ARRAY\[\d+.{2,}\d+,\d+.{2,})\d+(?=]OF\w+$)";
        /// <summary>
        /// Matches the second range's lower bound, 1 in the example, the digits right after the
        /// comma.
        /// </summary>
        public const string FetchColStartIndexFromExplicitDataType = @"(?<=^ARRAY\[\d+.{2,}\d+,)\d+(?=.{2,}\d+]OF\w+$)";

        public const int TwoWordDataTypeSize = 2;

        public const int FourWordDataTypeSize = 4;

        /// <summary>
        /// Bounds of a 0 to 100 scale, the same endpoints as the first and last progress
        /// checkpoints further down.
        /// </summary>
        public const int TimeForIoScanningMigrationStart = 0;
        public const int TimeForIoScanningMigrationEnd = 100;

        /// <summary>
        /// Bare file names with no folder part; they must be joined to a directory before use.
        /// </summary>
        public const string m580ProjectSettingsFileName = "ProjectSettings_m580.txt";
        public const string m340ProjectSettingsFileName = "ProjectSettings_m340.txt";

        /// <summary>
        /// Model strings are kept verbatim, including their inner spaces. An ordinal comparison
        /// against text with different spacing or case fails.
        /// </summary>
        public const string HotStandBy2040Cpu = "BME H58 2040";
        public const string HotStandBy4040Cpu = "BME H58 4040";

        public const string HotStandBy6040Cpu = "BME H58 6040";


        public const string Cpu4040 = "BME P58 4040";
        public const string Cpu5040 = "BME P58 5040";
        public const string Cpu6040 = "BME P58 6040";
        public const string m340CPU_p342000 = "BMX P34 2000";
        public const string m340CPU_p342010 = "BMX P34 2010";
        public const string m340CPU_p3420102 = "BMX P34 20102";
        public const string m340CPU_p342020 = "BMX P34 2020";
        public const string m340CPU_p342030 = "BMX P34 2030";
        public const string m340CPU_p3420302 = "BMX P34 20302";

        /// <summary>
        /// Both parts are zero-padded to two digits, so ordinal string order agrees with numeric
        /// order. For example, "02.70" sorts before "03.30", which sorts before "04.20".
        /// </summary>
        public const string CpuVersion2_00 = "02.00";
        public const string CpuVersion2_20 = "02.20";
        public const string CpuVersion2_30 = "02.30";
        public const string CpuVersion4_20 = "04.20";
        public const string CpuVersion4_30 = "04.30";
        public const string CpuVersion4_40 = "04.40";
        public const string CpuVersion3_30 = "03.30";
        public const string CpuVersion2_70 = "02.70";

        /// <summary>
        /// Catalog references with no inner spaces, unlike the spaced model strings above. One of
        /// them contains a '/', so it cannot be used unchanged as a file name.
        /// </summary>
        public const string quantum_cpu_311 = "140CPU31110";
        public const string quantum_cpu_434 = "140CPU43412A/U";
        public const string premium_cpu_104 = "TSXP57104M";
        public const string premium_cpu_154 = "TSXP57154M";
        public const string premium_cpu_0244 = "TSXP570244M";
        public const string premium_cpu_2634 = "TSXP572634M";
        /// <summary>
        /// Shorter than the full references above, so equality with a full reference fails. It can
        /// only match through a prefix or substring test.
        /// </summary>
        public const string rioHead = "140CRP93";

        /// <summary>
        /// Flag text rather than a number: it equals only the exact string "1", not "true" or " 1".
        /// </summary>
        public const string EnableLl984Support = "1";

        public const string PropCyclicTaskRadioBtnEnabled = "CyclicTaskRadioBtnEnabled";
        public const string PropCpuSelectionSource = "CpuSelectionSource";

        /// <summary>
        /// Three pairs of XML names, each a source element with the field that carries its type
        /// name. XML names are case-sensitive, so the mixed casing must stay exactly as written.
        /// </summary>
        public const string EfbSource = "EFBSource";
        public const string NameOfEfbType = "nameOfEFBType";
        public const string FbSource = "FBSource";
        public const string NameOfFbType = "nameOfFBType";
        public const string EfSource = "EFSource";
        public const string NameOfEfType = "nameOfEFType";
        public const int ConstantZero = 0;

        #region M580 Conversion Mapping Configuration XML file Xpaths

        /// <summary>
        /// Absolute XPath queries. The leading // searches the whole document, so each one selects
        /// every variables child of any matching parameter element, at any depth.
        /// </summary>
        public const string InputParametersVariables = "//inputParameters/variables";
        public const string OutputParametersvariables = "//outputParameters/variables";
        public const string InOutParametersvariables = "//inOutParameters/variables";
        /// <summary>
        /// Local names with no XPath axis. Used with an element or attribute lookup, they match
        /// exact, case-sensitive names only.
        /// </summary>
        public const string Comment = "comment";
        public const string PinPosition = "PositionPin";

        public const string Attribute = "attribute";
        public const string DataBlock = "dataBlock";

        public const string AttributeName = "name";
        public const string ZefExchageFile = "ZEFExchangeFile";
        public const string InputParameters = "inputParameters";
        public const string OutputParameters = "outputParameters";
        public const string InOutParameters = "inOutParameters";
        public const string UnSupportedBlocks = "UnSupportedBlocks";
        public const string Family = "Family";
        public const string Blocks = "Blocks";
        public const string Block = "Block";
        public const string AttributeType = "type";

        public const string ExternalToolsOnly = "ExternalToolsOnly";

        public const string fbProgram = "FBProgram";
        public const string stSource = "STSource";
        public const string PrivateLocalVariables = "privateLocalVariables";
        /// <summary>
        /// Literal empty-element markup whose tag name matches PrivateLocalVariables above. Keep
        /// the two in step if either changes.
        /// </summary>
        public const string PriavteLocalVarsNode = "<privateLocalVariables></privateLocalVariables>";

        public const string IlSource = "ILSource";

        /// <summary>
        /// Template in two stages: string.Format first puts a block name into {0}, then the result
        /// is a pattern for that name, optional whitespace and an opening parenthesis, captured as
        /// group 1. The name is inserted as-is, so regex metacharacters in it act as pattern syntax
        /// unless escaped first.
        /// </summary>
        public const string UnSupportedEfBlockPattern = @"({0}\s*\()";
        /// <summary>
        /// As a Regex replacement, $1 reinserts group 1. With the pattern above, "FOO (" would
        /// become "CAL FOO (".
        /// </summary>
        public const string DfbInstanceWithCalReplacement = "CAL $1";
        /// <summary>
        /// XML element template. Name and type are inserted without escaping, so a quote or angle
        /// bracket in either would produce malformed markup.
        /// </summary>
        public const string VariableEntry = "<variables name=\"{0}\" typeName=\"{1}\" />";
        public const string Input = "Input";
        public const string OutPut = "Output";
        public const string Addr = "ADDR";
        /// <summary>
        /// Pattern form, which also matches "ADDR  :=" with any run of whitespace before :=. The
        /// next constant is the fixed text with no gap.
        /// </summary>
        public const string AddrAssignmentWithSpace = @"ADDR\s*:=";
        public const string AddrAssignmentWithoutSpace = "ADDR:=";
        /// <summary>
        /// Three-slot template: {0} names the section, and {1} and {2} are placed back to back
        /// inside the STSource element with nothing between them. The task attribute is fixed to
        /// MAST, and lines end with "\n" alone.
        /// </summary>
        public const string ConvError = "<program>\n" +
                    "<identProgram name = \"{0}\" type = \"section\" task = \"MAST\" />\n" +
                    "<STSource>{1}{2}</STSource>\n" +
                    "</program>\n";
        /// <summary>
        /// Single slot {0}, filled by string.Format. The rest of the sentence is fixed text.
        /// </summary>
        public const string ConvErrorComment = "The messages in this section {0} were added to inform you of conversion areas that need reviewing. Review each error message and make the appropriate project change to address its situation before deleting the message";
        #endregion

        #region Migration Wizard Page IO Scanning
        /// <summary>
        /// Ascending progress checkpoints on a 0 to 100 scale.
        /// </summary>
        public const int Percentage0 = 0;
        public const int Percentage20 = 20;
        public const int Percentage50 = 50;
        public const int Percentage70 = 70;
        public const int Percentage100 = 100;
        #endregion

        #region ConvertedAppViewerWindow
        /// <summary>
        /// Cumulative slot totals for one to five racks. The first rack gives 10 and each further
        /// rack adds 12, giving 22, 34, 46 and 58.
        /// </summary>
        public const int Rack1SlotsCount = 10;
        public const int RacksUpto2SlotsCount = 22;
        public const int RacksUpto3SlotsCount = 34;
        public const int RacksUpto4SlotsCount = 46;
        public const int RacksUpto5SlotsCount = 58;
        /// <summary>
        /// Local, EIO and RIO indices all share 0, so the index alone cannot tell these buses
        /// apart. The three DIO indices run 0, 1 and 2.
        /// </summary>
        public const int LocalBusIndex = 0;
        public const int LocalDropIndex = 0;
        public const int EioBusIndex = 0;
        public const int RioBusIndex = 0;
        public const int DioBus_0Index = 0;
        public const int DioBus_1Index = 1;
        public const int DioBus_2Index = 2;
        #endregion
        #region File path
        /// <summary>
        /// Begins and ends with a separator, so it fits between a root folder and a file name when
        /// concatenated.
        /// </summary>
        public const string HelpFilePath = "\\Zallanex Electric\\Unity M580 Application Converter\\Documents\\Help\\";
        /// <summary>
        /// BaseDirectory usually ends with a separator, so the result typically holds a doubled
        /// backslash, which Windows path handling accepts. These expression-bodied properties only
        /// build text and never create anything.
        /// </summary>
        public static string FMMappingFilePath => AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\DFB Package\\FBMapping.xml";
        public static string HwMappingFilePath => AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\SupportedHwModules\\SupportedHwModules.xml";
        public static string FBM580FilePath => AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\DFB Package\\M580 FULL DFBS.xdb";
        /// <summary>
        /// Each getter from here on rebuilds the path under roaming application data on every read
        /// and creates the folder when it is absent. Directory.CreateDirectory also creates any
        /// missing parent folders and throws on I/O or permission failure.
        /// </summary>
        public static string FBM580AppDataPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        /// <summary>
        /// Subfolder of the folder above; reading it creates both levels when needed.
        /// </summary>
        public static string FBM580AppDataReportPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\Report";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        public static string PserverRequestHwMigrationPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        /// <summary>
        /// Nested folder of the same name one level below the bus folder returned by
        /// RequestFileEioPath. Reading this property creates that parent as well.
        /// </summary>
        public static string HwMigrationBusEioPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\BusEIO\\BusEIO";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        public static string HwMigrationBusRioPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\BusRIO\\BusRIO";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        /// <summary>
        /// Sibling request folders sit beside the nested bus folders. Each request path is its
        /// matching RequestFile path plus "\request".
        /// </summary>
        public static string ActionsListFileRioPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\BusRIO\\request";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        public static string ActionsListFileEioPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\BusEIO\\request";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        public static string ActionsListFileMoveEioBusPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\MoveBusEIO\\request";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        public static string ActionsListFileAddModulePath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\AddModule\\request";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        /// <summary>
        /// Parent folders of the request and nested bus folders above, so reading any child
        /// property has already created these.
        /// </summary>
        public static string RequestFileRioPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\BusRIO";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        public static string RequestFileEioPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\BusEIO";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        public static string RequestFileMoveEioBusPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\MoveBusEIO";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        public static string RequestFileAddModulePath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\HWMigration\\AddModule";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        /// <summary>
        /// Sibling of the hardware migration folder under the same shared request root.
        /// </summary>
        public static string PserverRequestIoScannerPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\PserverRequestConfiguration\\IOScanner";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }
        public static string FBM580AppDataEstimationPath
        {
            get
            {
                String tmp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\Estimation";
                if (!Directory.Exists(tmp))
                {
                    Directory.CreateDirectory(tmp);
                }
                return tmp;
            }
        }

        /// <summary>
        /// Unlike the getters above, this one and the next only build text. The AppSetting folder
        /// must exist before the file is written.
        /// </summary>
        public static string M580AppSettingFilePath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\AppSetting\\Setting.xml";
            }
        }
        public static string M580AppSettingFilePathDir
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Zallanex-Electric\\M580 Converter\\AppSetting";
            }
        }
        /// <summary>
        /// Another base-directory path built fresh on each read with no disk access.
        /// </summary>
        public static string FbSourceTemplatePath => AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\DFB Package\\FBSourceTemplate.xml";
        #endregion

        /// <summary>
        /// Returns the DataType member whose name equals the argument under ordinal,
        /// case-insensitive comparison. For example, "real" gives REAL, while "LREAL", "Dint " with
        /// a trailing space, an empty string or null all give NOT_SUPPORTED. The input is not
        /// trimmed, and a new enum member is not recognised until a branch is added here.
        /// </summary>
        public static EnumConstants.DataType GetDataTypeAsEnum(string dataType)
        {
            if (dataType != null)
            {
                // nameof yields the member's identifier, so the accepted text follows the enum's
                // spelling and changes if a member is renamed.
                if (dataType.Equals(nameof(EnumConstants.DataType.DINT), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.DINT;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.DWORD), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.DWORD;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.UDINT), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.UDINT;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.REAL), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.REAL;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.DATE), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.DATE;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.TIME), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.TIME;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.TOD), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.TOD;
                }
                else if (dataType.Equals(nameof(EnumConstants.DataType.DT), StringComparison.OrdinalIgnoreCase))
                {
                    return EnumConstants.DataType.DT;
                }
            }
            // Fallback for null and for any name that no branch above matched.
            return EnumConstants.DataType.NOT_SUPPORTED;            
        }
    }

    /// <summary>
    /// Nested enums declared in one container class; each is referenced through the container, as
    /// in EnumConstants.DataType.
    /// </summary>
    public class EnumConstants
    {
        #region Method Signature
        /// <summary>
        /// Explicit values fix the numbers, so an int cast gives 0 and 1 whatever the member order.
        /// </summary>
        public enum PullPush
        {
            Pull = 0,
            Push = 1
        }
        public enum InputOutputType
        {
            Input = 0,
            Output = 1
        }
        /// <summary>
        /// Implicit numbering gives 0 and 1 in declaration order, so reordering members changes
        /// their values.
        /// </summary>
        public enum CyclicProgressHandler
        {
            START,
            END
        }
        public enum BlockType
        {
            EF,
            EFB,
            DFB
        }
        public enum ProjectFamily
        {
            Premium,
            Quantum
        }
        #endregion  Method Signature
        #region PowerFailRAMClassTemplate
        /// <summary>
        /// Member names use '_' where the description text uses '.', because an identifier cannot
        /// contain a dot. Code that needs the dotted text must read the DescriptionAttribute rather
        /// than call ToString.
        /// </summary>
        public enum TargetBmeNocType
        {
            [System.ComponentModel.Description("BMENOC0301.3")]
            BMENOC0301_3,
            [System.ComponentModel.Description("BMENOC0311.3")]
            BMENOC0311_3,
            [System.ComponentModel.Description("BMENOC0321")]
            BMENOC0321
        }

        /// <summary>
        /// Holds one member with the same name and description as a member of the enum above. The
        /// two are still distinct types, so their values cannot be compared without a cast.
        /// </summary>
        public enum TargetBmeNocTypeNew
        {
            [System.ComponentModel.Description("BMENOC0301.4")]
            BMENOC0301_4,
            [System.ComponentModel.Description("BMENOC0311.4")]
            BMENOC0311_4,
            [System.ComponentModel.Description("BMENOC0321")]
            BMENOC0321,

            [System.ComponentModel.Description("BMENOC0302")]
            BMENOC0302
        }

        /// <summary>
        /// Same underscore-for-dot naming as the enums above; only the description attribute
        /// carries the dotted text.
        /// </summary>
        public enum TargetBmxNocType
        {
            [System.ComponentModel.Description("BMXNOE0100.2")]
            BMXNOE0100_2,
            [System.ComponentModel.Description("BMXNOE0110.2")]
            BMXNOE0110_2,
            [System.ComponentModel.Description("BMXNOC0401.2")]
            BMXNOC0401_2
        }

        #endregion PowerFailRAMClassTemplate
        #region ConversionReport Window
        public enum TaskType
        {
            Periodic,
            Cyclic
        }
        #endregion ConversionReport Window
        #region Report Generation
        public enum ReportType
        {
            Text,
            Pdf
        }
        #endregion Report Generation
        #region Data Types mismatch
        /// <summary>
        /// Names double as the accepted spellings in GetDataTypeAsEnum. NOT_SUPPORTED is last, with
        /// value 8.
        /// </summary>
        public enum DataType
        {
            DINT,
            DWORD,
            UDINT,
            REAL,
            DATE,
            TIME,
            TOD,
            DT,
            NOT_SUPPORTED
        }
        #endregion Data Type mismatch

        #region ConversionExplorer
        /// <summary>
        /// Values are numbered explicitly from 0 to 8, so reordering members keeps their numbers,
        /// but renumbering changes what any int cast yields.
        /// </summary>
        public enum SupportedLegacyProjectTypes
        {
            PremiumUnityToM580Unity = 0,
            PremiumPL7ToM580Unity = 1,
            QuantumUnityToM580Unity = 2,
            QuantumNonUnityToM580Unity = 3,
            M580UnityToM580Unity = 4,
            PremiumToM340Unity = 5,
            QuantumToM340Unity = 6,
            M340UnityToM580Unity =7,
            /// <summary>
            /// Modicon Momentum source: its direct topological addresses also record the target
            /// channel address (003 TopologicalAddrHandler).
            /// </summary>
            Momentum = 8
        }
        #endregion ConversionExplorer

        #region DirectAddress
        /// <summary>
        /// Only the first value is explicit; the others follow as 1, 2 and 3 in declaration order.
        /// </summary>
        public enum ConverterToolType
        {
            None = 0,
            Basic,
            Standard,
            Premium
        }
        #endregion DirectAddress
    }    
}
