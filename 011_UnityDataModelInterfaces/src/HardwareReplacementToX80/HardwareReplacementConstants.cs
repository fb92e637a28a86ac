namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    /// <summary>
    /// Class containing all Constants needed for execution of Hw Replacement tool
    /// </summary>
    public class HardwareReplacementConstants
    {
        /// <summary>
        /// Coarse grouping of a module by function, used together with Category to choose how a
        /// module is converted; Unknown is the value for anything not listed.
        /// </summary>
        public enum ModuleFamily
        {
            Discrete,
            Analog,
            Expert,
            Motion,
            Counting,
            Communication,
            RemoteBusX,
            Safety,
            Weighing,
            Unknown,
            /// <summary>
            /// HART analog modules, which get no state RAM mapping program.
            /// </summary>
            HART
        }
        /// <summary>
        /// Target rack part numbers; None is the value for when no x80 rack applies.
        /// </summary>
        public enum X80Rack
        {
            BMEXBP0400,
            BMEXBP0600,
            BMEXBP0602,
            BMEXBP0800,
            BMEXBP1002,
            BMEXBP1200,
            BMXXBP0400,
            BMXXBP0800,
            BMXXBP0600,
            BMXXBP1200,
            BMXXBP1600,
            None
        }
        /// <summary>
        /// Direction of a module's data; InOut covers modules that carry both input and output, and
        /// None is the value for when neither applies.
        /// </summary>
        public enum Category
        {
            Input,
            Output,
            InOut,
            None,
        }

        /// <summary>
        /// Register encoding of a module's data, set from separate input and output conversion
        /// modes through SetRegisterType.
        /// </summary>
        public enum RegisterType
        {
            Binary,
            Bcd,
            None
        }

        /// <summary>
        /// Controller family of the source or target project.
        /// </summary>
        public enum Family
        {
            Premium,
            Quantum,
            M580,
            MicroBasic
        }

        /// <summary>
        /// How a source module's data is mapped: EBOOL for bit mapping, INT for word mapping.
        /// </summary>
        public enum MappingType
        {
            EBOOL,
            INT,
        }

        /// <summary>
        /// Address prefixes. The bit forms are prefixes of the word forms ("%M" starts "%MW"), so
        /// test the longer prefix first when matching by StartsWith.
        /// </summary>
        public const string PercentM_Mapping = "%M";
        public const string PercentMW_Mapping = "%MW";
        public const string PercentI_Mapping = "%I";
        public const string PercentIW_Mapping = "%IW";
        public const string PercentQW_Mapping = "%QW";
        public const string PercentQ_Mapping = "%Q";
        /// <summary>
        /// Unity versions kept as doubles so they can be compared numerically; 15.2 sorts above
        /// 15.0. Compare with ordering, not equality, as decimal fractions are not exact in a
        /// double.
        /// </summary>
        public const double UnityVersion_13_1 = 13.1;
        public const double UnityVersion_15_0 = 15.0;
        public const double UnityVersion_15_2 = 15.2;
        public const double UnityVersion_16_0 = 16.0;
        public const double UnityVersion_16_1 = 16.1;
        public const double UnityVersion_16_2 = 16.2;
        public const double UnityVersion_12 = 12.0;
        // excel file names
        public const string LegacyToX80MappingExcel = "LegacyToX80ModuleMapping.xlsx";
        /// <summary>
        /// File name only; HwIOModuleDataConstants holds the relative path under the configuration
        /// folder.
        /// </summary>
        public const string X80ModuleInfoExcel = "X80ModuleInfo.xlsx";
        public const string NotApplicable = "NA";
        /// <summary>
        /// Sentinel for numeric lookups that found nothing.
        /// </summary>
        public const int invalidNumber = -1;

        /// <summary>
        /// Premium and Quantum number their drops and local bus differently, Premium from 0 and
        /// Quantum from 1, so family-neutral code must choose the constant by family.
        /// </summary>
        public const int PremiumMainRackPosition = 0;
        public const int PremiumDropPosition = 0;
        public const int QuantumDropPosition = 1;
        public const int M580TotalLocalRacksCount = 8;
        /// <summary>
        /// Verbatim strings keep the backslashes literal, so this is the characters \0.0\0; the
        /// second form adds a channel suffix.
        /// </summary>
        public const string MainPrimaryRackTopoAddr = @"\0.0\0";
        public const string MainRackTopoAdrrWithChannel = @"\0.0\0.1";

        /// <summary>
        /// Kept as a string because it is compared against positions read as text.
        /// </summary>
        public const string Slot1_Position = "1";

        public const int PremiumLocalBusNumber = 0;
        public const int QuantumLocalBusNumber = 1;

        public const string PremiumLocal = "Local";

        // number of eio drop count to be added to (Main rack Eio starts at 1 and count is 31)
        public const int EioDropCount = 31;

        // EIO modules not covered in ExcelFile for Module Mapping
        public const string EHC10500 = "140EHC10500";
        /// <summary>
        /// Quantum modules handled outside the mapping spreadsheet.
        /// </summary>
        public const string EHC20200 = "140EHC20200";
        public const string ESI06210 = "140ESI06210";
        // Premium retained modules
        public const string TsxCty2A = "TSXCTY2A";
        // input module used as output
        public const string TsxDsy08S5 = "TSXDSY08S5";
        //Quantum to x80 Discrete Output with Diode Replacement Module - TSXDSY08R4D 
        public const string TsxDsy08R4D = "TSXDSY08R4D";
        // Discrete Expert with FO to Discrete Expert FO data types
        public const string TsxDey32d2K = "TSXDEY32D2K";
        /// <summary>
        /// Premium discrete expert modules whose data types get the fiber-optic treatment;
        /// ModuleNames repeats these same values.
        /// </summary>
        public const string TsxDey32d3K = "TSXDEY32D3K";

        // ext 2 fiber modules
        public const string Ext_2 = ".2";

        /// <summary>
        /// Version text in two-digit major.minor form.
        /// </summary>
        public const string version0100 = "01.00";

        /// <summary>
        /// The misspelling is part of the value. Changing it breaks matching against text that
        /// already uses it.
        /// </summary>
        public const string FallbackModeMaintainence = "Maintainence";
        public const string FallbackModeFallback = "Fallback";
        public const string FallbackStatusChecked = "Checked";
        public const string FallbackStatusUnChecked = "UnChecked";
        /// <summary>
        /// Premium parameter values that mean maintain and fallback. Both "6" and "06" are listed
        /// because the values are compared as text, not as numbers.
        /// </summary>
        public const string PremiumMaintainenceValue1 = "0x2";
        public const string PremiumMaintainenceValue2 = "0x12";
        public const string PremiumFallbackValue1 = "6";
        public const string PremiumFallbackValue2 = "06";
        public const string PremiumFallbackValue3 = "16";
        /// <summary>
        /// x80 parameter values written for the checked and unchecked fallback status.
        /// </summary>
        public const string x80FallbackCheckedHexa = "0xc0";
        public const string x80FallbackUnCheckedHexa = "0xc1";
        public const string NoReplacement = "No Replacement";

        /// <summary>
        /// Highest number of Premium racks the conversion accepts.
        /// </summary>
        public const int maxPremiumRacksCountAllowed = 4;

        // constants for the value of hsby - on standby depends on module part number

        public const string hsby_TSXH5724M = "TSXH5724M";
        /// <summary>
        /// Part numbers whose hot-standby value depends on the module.
        /// </summary>
        public const string hsby_TSXH5744M = "TSXH5744M";

        // Added for Hw replacement - program structure to be added... to provide modified info in text and graphical languages
        public const string HwStProgramStructure =
                "<program>\n<identProgram name=\"{0}\" type=\"section\" task=\"MAST\"></identProgram>\n<STSource>\n{1}</STSource>\n</program>\n";//0-Program Name 1- STSource from file
    }
}
