/*
 * Collects the fixed values that drive conversion of Quantum I/O modules to X80. These include the
 * header tags of the mapping spreadsheet, Structured Text instruction templates with brace
 * placeholders, XPath expressions and file paths for the XML hardware templates, topological
 * address formats, part numbers, and rack and slot counts. Every member is a compile-time constant
 * or a nested enum, so the class holds no state and needs no call order. HwIoModulesExcelManager
 * takes its header row from QuantumToX80TemplateTagsRowNum and reports failed lookups with
 * InvalidRowNumber and InvalidColumnNumber.
 */
using System;

namespace HwIoModulesConverter
{
    public class HwIoModulesConverterConstants
    {
        #region QuantumToX80
        /// <summary>
        /// Row 1 is the spreadsheet header. HwIoModulesExcelManager reads column tags from this
        /// row, and it also reuses the same value as a column number, so module names come from
        /// column 1 starting at row 2.
        /// </summary>
        public const int QuantumToX80TemplateTagsRowNum = 1;
        /// <summary>
        /// The tag strings work as keys only when a header cell has exactly the same text. The
        /// column map uses the default case-sensitive comparison, so "X80 Count" and "X80 count"
        /// are different keys and spaces count.
        /// </summary>
        public const string Quantum = "Quantum";
        public const string Type = "Type";
        public const string Family = "Family";
        public const string QuantumDesc = "Quantum Desc";
        public const string X80Replacement = "X80";
        public const string X80PriReplacementModuleCount = "X80 Count";
        public const string LocalBus = "Local";
        public const string EioBus = "EIO";
        public const string DddtInStartingIndex = "DDDT IN Starting Index";
        public const string DddtOutStartingIndex = "DDDT OUT Starting Index";
        public const string X80InChannelLength = "X80 Input Channel length";
        public const string X80OutChannelLength = "X80 Output Channel length";
        public const string OutputChannelIndex = "Output Channel Index";
        public const string X80IoVersion = "X80 IO Version";
        /// <summary>
        /// The literal text includes the '#', the spaces and the hyphen, and a header cell must
        /// match all of them.
        /// </summary>
        public const string X80PrimaryReplacementDesc = "X80# - 1 Desc";
        public const int CountOne = 1;
        public const int CountTwo = 2;
        /// <summary>
        /// Both are -1, so a failed row or column lookup can go straight into GetCellValue, which
        /// returns an empty string for any negative index instead of throwing.
        /// </summary>
        public const int InvalidRowNumber = -1;
        public const int InvalidColumnNumber = -1;
        /// <summary>
        /// Bits per word, matching the sixteen BIT0 to BIT15 parameters packed by the status
        /// templates further down.
        /// </summary>
        public const int WordLength = 16;

        // max number of devices supported in M580 on each EIO bus is multipple of 16, this constant accounts for exactly one device pack of 16 port supported on M580 
        // 16*31 = 496 + standard 16 ports on local rack = 512 IOs supported on M580 per CPU
        public const ushort MaxAvailableEioDropsInM580 = 31; 
        /// <summary>
        /// The semicolon appears both as a string and as a char, so it can be used wherever either
        /// type is needed.
        /// </summary>
        public const string CommaSeparator = ",";
        public const string SemiColonSeparator = ";";
        public const char semiColonCharacter = ';';


        // each module type IO DDDT mapping is different below are different type of module mapping in DDDT
        public const string WriteBitToDddtInstruction = "{DddtPlaceHolder}.DIS_CH_OUT[{Index}].VALUE := {Mapping}{MappingIndex}";
        /// <summary>
        /// For example, with {DddtPlaceHolder} D, {Index} 3, {Mapping} %M and {MappingIndex} 100,
        /// the DDDT form above becomes D.DIS_CH_OUT[3].VALUE := %M100. This topologic form becomes
        /// %Q{topoAddr}.3 := %M100, writing the channel directly instead of through a DDDT member.
        /// </summary>
        public const string WriteBitToTopologicInstruction = "%Q{topoAddr}.{Index} := {Mapping}{MappingIndex}";
        /// <summary>
        /// In the input direction the state RAM bit is the target, and the channel value passes
        /// through WRITE_INPUT_EBOOL rather than being assigned directly.
        /// </summary>
        public const string WriteBitToStateRamInstruction = "{Mapping}{MappingIndex} := WRITE_INPUT_EBOOL (INP := {DddtPlaceHolder}.DIS_CH_IN[{Index}].VALUE)";
        public const string WriteBitToStateRamInstruction_topologic = "{Mapping}{MappingIndex} := WRITE_INPUT_EBOOL (INP := %I{topoAddr}.{Index})";
        /// <summary>
        /// In ST, =&gt; binds an output parameter, so each BIT{BitIndex} output of WORD_TO_BIT
        /// lands on a channel output. These fragments go into the {WordToBitInstruction} slot of
        /// WriteWordToBit.
        /// </summary>
        public const string WordToBitInstruction = "BIT{BitIndex} => {DddtPlaceHolder}.DIS_CH_OUT[{Index}].VALUE";
        public const string WordToBitInstruction_Topologic = "BIT{BitIndex} => %Q{topoAddr}.{Index}";
        /// <summary>
        /// Here := binds an input parameter, the reverse of the fragments above: channel inputs
        /// feed BIT{BitIndex} of BIT_TO_WORD through the {BitToWordInstruction} slot of
        /// WriteBitToWord.
        /// </summary>
        public const string BitToWordInstruction = "BIT{BitIndex} := {DddtPlaceHolder}.DIS_CH_IN[{Index}].VALUE";
        public const string BitToWordInstruction_Topologic = "BIT{BitIndex} := %I{topoAddr}.{Index}";
        /// <summary>
        /// The word and integer templates share placeholder names so they chain. On output, %MW
        /// goes through INT_TO_WORD into {WordVariable}, which WORD_TO_BIT spreads onto channels.
        /// On input, channels are gathered by BIT_TO_WORD, turned back with WORD_TO_INT into
        /// {IntVariable}, and written to %IW by WRITE_INPUT_INT.
        /// </summary>
        public const string IntToWord = "{WordVariable} := INT_TO_WORD(IN := %MW{MemoryAddress})";
        public const string WordToInt = "{IntVariable} := WORD_TO_INT(IN := {WordVariable})";
        public const string WriteWordToBit = "WORD_TO_BIT (IN:= {WordVariable}, {WordToBitInstruction})";
        public const string WriteBitToWord = "{WordVariable} := BIT_TO_WORD({BitToWordInstruction})";
        public const string WriteToIw = "%IW{MemoryAddress} := WRITE_INPUT_INT(INP := {IntVariable})";
        /// <summary>
        /// Default names for the {WordVariable} and {IntVariable} slots above.
        /// </summary>
        public const string TempWordVariable = "TempVar_Word";
        public const string TempIntVariable = "TempVar_Int";

        //analog output module DDDT mapping is different below is DDDT mapping for analog module
        public const string WriteMwToAnalogModuleDddt = "{DddtPlaceHolder}.ANA_CH_OUT[{Index}].ANA.VALUE := %MW{MappingIndex}";
        /// <summary>
        /// An analog channel takes a whole %MW word, one word per channel, with no bit splitting as
        /// in the discrete templates.
        /// </summary>
        public const string WriteMwToAnalogModuleDddt_Topologic = "%QW{topoAddr}.{Index} := %MW{MappingIndex}";
        //analog input module DDDT mapping is different below is DDDT mapping for analog module
        public const string WriteAnalogModuleDddtToIw = "%IW{MappingIndex} := WRITE_INPUT_INT(INP := {DddtPlaceHolder}.ANA_CH_IN[{Index}].ANA.VALUE)";
        /// <summary>
        /// The topologic analog input reads %IW{topoAddr}.{Index} in place of the DDDT ANA_CH_IN
        /// member, but still writes through WRITE_INPUT_INT.
        /// </summary>
        public const string WriteAnalogModuleDddtToIw_Topologic = "%IW{MappingIndex} := WRITE_INPUT_INT(INP := %IW{topoAddr}.{Index})";

        /// <summary>
        /// Each \\ in a regular C# string is one backslash. These paths start with a backslash, in
        /// the same form HwIoModulesExcelManager appends to the application base directory for its
        /// spreadsheets.
        /// </summary>
        public const string DropWithPrimaryRackTemplateFilePath = "\\Templates\\HwTemplates\\X80primaryrackWithDrop.xml";
        public const string ExtensionRackTemplateFilePath = "\\Templates\\HwTemplates\\X80extensionrack.xml";

        public const string AnalogX80Modules = "\\Templates\\HwTemplates\\Analogmodules.xml";
        public const string DiscreteX80Modules = "\\Templates\\HwTemplates\\Discretemodules.xml";
        public const string CountingX80Modules = "\\Templates\\HwTemplates\\Countingmodules.xml";

        /// <summary>
        /// Both selection XPaths have the same text. Putting a part number in {ModuleName} picks
        /// the partItem under moduleATS whose partNumber attribute equals it.
        /// </summary>
        public const string AnalogModuleSelectionXpath = "//moduleATS/partItem[@partNumber='{ModuleName}']";
        public const string DiscreteModuleSelectionXpath = "//moduleATS/partItem[@partNumber='{ModuleName}']";
        public const string RackATS = "//rackATS";
        /// <summary>
        /// Both XPaths select the equipInfo child of the current node, so topological address and
        /// position are read from the same element.
        /// </summary>
        public const string ModuleTopoAddrAttributeXpath = "./equipInfo";
        public const string ModulePositionXpath = "./equipInfo";
        public const string ModuleImplInstantNameXpath = "./deviceDDT";
        /// <summary>
        /// Unlike the other templates, the position value is the bare word rackPosition in quotes
        /// with no braces. It must be swapped by replacing that word, and as written it matches
        /// only a position attribute with that exact text.
        /// </summary>
        public const string RacksAtsChildOfDropXpath = ".//rackATS/equipInfo[@position='rackPosition']";
        /// <summary>
        /// With bus 2, drop 1, rack 0 and slot 3 the result is \2.1\0.3\, ending in a backslash.
        /// </summary>
        public const string TopoAddressFormat = "\\{eioBusNumber}.{dropNumber}\\{rackPosition}.{slotNumber}\\";
        public const string StProgramComment = "(*ST program generation for module {module}*)";
        /// <summary>
        /// Bus and drop are fixed at 0.0 and no backslash follows the slot: rack 1 and slot 4 give
        /// \0.0\1.4.
        /// </summary>
        public const string LocalBusTopoAddressFormat = "\\0.0\\{rackNumber}.{slotNumber}";
        /// <summary>
        /// Rack 0 and slot 2 give PLC0_d0_r0_s2_ followed by the {TargetModule} text.
        /// </summary>
        public const string LocalBusIoDddtFormat = "PLC0_d0_r{rackNumber}_s{slotNumber}_{TargetModule}";
        public const string channelAtsXpath = ".//channelATS";
        /// <summary>
        /// The two hex value paths differ only in their parent element, paramKW against paramKPW.
        /// </summary>
        public const string hexaValueXpath = "./paramKW/hexaValue";
        public const string paramKpwHexaValueXpath = "./paramKPW/hexaValue";

        // counting module
        public const int ErioBusNumber = 2;
        public const int Index0 = 0;
        public const int InvalidFreePlaceHolder = -1;
        public const int Number0 = 0;
        public const int Number9 = 9;
        public const int Number10 = 10;
        public const int Number31 = 31;
        public const int Number1 = 1;
        public const int Number2 = 2;

        //local bus
        public const int LocalBusRack1 = 00;
        /// <summary>
        /// The names count racks from 1 while the values count from 0, so LocalBusRack8 is 7.
        /// RackNumberOFLocalBusRack_1 to _8 below hold the same values.
        /// </summary>
        public const int LocalBusRack2 = 01;
        public const int LocalBusRack3 = 02;
        public const int LocalBusRack4 = 03;
        public const int LocalBusRack5 = 04;
        public const int LocalBusRack6 = 05;
        public const int LocalBusRack7 = 06;
        public const int LocalBusRack8 = 07;

        public const int RackNumberOFLocalBusRack_1 = 00;
        public const int RackNumberOFLocalBusRack_2 = 01;
        public const int RackNumberOFLocalBusRack_3 = 02;
        public const int RackNumberOFLocalBusRack_4 = 03;
        public const int RackNumberOFLocalBusRack_5 = 04;
        public const int RackNumberOFLocalBusRack_6 = 05;
        public const int RackNumberOFLocalBusRack_7 = 06;
        public const int RackNumberOFLocalBusRack_8 = 07;


        //Topo address
        public const int TopoRefType = 00;
        /// <summary>
        /// TopoRefType through DiscreteWordRefNumber are positions 0 to 6.
        /// DiscreteTopoNumbersMaxCount is 7, one past the last position.
        /// </summary>
        public const int DirectTopoBusNumerPosition = 01;
        public const int DirectTopoDropNumberPosition = 02;
        public const int DirectTopoRackNumberPosition = 03;
        public const int DirectTopoModuleSlotNumberPosition = 04;
        public const int DirectTopoChannelPosition = 05;
        public const int DiscreteWordRefNumber = 06;

        public const int DiscreteTopoNumbersMaxCount = 07;
        /// <summary>
        /// Held as the string "1", not an integer, so it compares against text.
        /// </summary>
        public const string HoldLastValue = "1";


        /// <summary>
        /// The hex strings below are stored without the "0x" prefix, which Constant0x holds on its
        /// own.
        /// </summary>
        public const String Constant0x = "0x";

        public const String FallbackHexaValue = "16";
        public const String FallbackHexaValueAc = "06";
        public const String MaintainenceHexaValue = "02";
        //WA to support off modules
        public const string Amm09000 = "140AMM09000";
        public const string Avi03000 = "140AVI03000";
        public const string Ari03010 = "140ARI03010";
        public const string Ati03000 = "140ATI03000";
        public const string Aco0200 = "140ACO0200";
        public const string Avo0200 = "140AVO0200";
        public const string ChannelData = "ChannelData";
        public const string ChannelData0 = "ChannelData0";
        public const string ChannelData1 = "ChannelData1";
        /// <summary>
        /// OpertaorGT or OperatorEQ has the form of the {Operator} slot in
        /// StatusBitMappingFromDddtToStateRam, and In2Value0 or In2Value32 the form of its
        /// {IN2Value} slot. The 16-channel template writes EQ and 32 into its own text.
        /// </summary>
        public const string OpertaorGT = "GT";
        public const string OperatorEQ = "EQ";
        public const int In2Value0 = 0;
        public const int In2Value32 = 32;


        /// <summary>
        /// An ST FOR loop includes its upper bound, so {ChannelLen} is the last channel index: 8
        /// channels need 7. Each comparison result fills {variableName}[i]. The sixteen {BitN}
        /// expressions are then packed by BIT_TO_WORD, converted by WORD_TO_INT and written to
        /// %IW{Address}. The verbatim string keeps its line breaks and indentation in the generated
        /// text.
        /// </summary>
        public const string StatusBitMappingFromDddtToStateRam = @"
        FOR i:=0 TO {ChannelLen} DO
        {variableName}[i] := {Operator}(IN1 := {DddtName1}.ANA_CH_IN[i].MEASURE_STS, IN2 := {IN2Value});
        END_FOR;
        Analog_Data_In_Word := BIT_TO_WORD 
                        (BIT0 := {Bit0},
                         BIT1 := {Bit1},
                         BIT2 := {Bit2},
                         BIT3 := {Bit3},
                         BIT4 := {Bit4},
                         BIT5 := {Bit5},
                         BIT6 := {Bit6},
                         BIT7 := {Bit7},
                         BIT8 := {Bit8},
                         BIT9 := {Bit9},
                         BIT10 := {Bit10},
                         BIT11 := {Bit11},
                         BIT12 := {Bit12},
                         BIT13 := {Bit13},
                         BIT14 := {Bit14},
                         BIT15 := {Bit15});
        X80_to_Quantum_Status := WORD_TO_INT (IN := Analog_Data_In_Word);  
        %IW{Address} := WRITE_INPUT_INT (INP := X80_to_Quantum_Status);
        ";

        /// <summary>
        /// This keeps the same packing tail but drops the comparison loop, so each {BitN} must
        /// already be a complete boolean expression.
        /// </summary>
        public const string StatusBitMappingFromDddtToStateRam_Topologic = @"       
        Analog_Data_In_Word := BIT_TO_WORD 
                        (BIT0 := {Bit0},
                         BIT1 := {Bit1},
                         BIT2 := {Bit2},
                         BIT3 := {Bit3},
                         BIT4 := {Bit4},
                         BIT5 := {Bit5},
                         BIT6 := {Bit6},
                         BIT7 := {Bit7},
                         BIT8 := {Bit8},
                         BIT9 := {Bit9},
                         BIT10 := {Bit10},
                         BIT11 := {Bit11},
                         BIT12 := {Bit12},
                         BIT13 := {Bit13},
                         BIT14 := {Bit14},
                         BIT15 := {Bit15});
        X80_to_Quantum_Status := WORD_TO_INT (IN := Analog_Data_In_Word);  
        %IW{Address} := WRITE_INPUT_INT (INP := X80_to_Quantum_Status);
        ";

        /// <summary>
        /// Two fixed loops of eight channels each read {DddtName1} and {DddtName2} and fill
        /// {variableName0} and {variableName1} with MEASURE_STS equal to 32. Two 8-channel modules
        /// can thus feed one 16-bit status word.
        /// </summary>
        public const string StatusBitMappingFromDddtToStateRamFor16ChannelLen = @"
        FOR i:=0 TO 7 DO
        {variableName0}[i] := EQ(IN1 := {DddtName1}.ANA_CH_IN[i].MEASURE_STS, IN2 := 32);
        END_FOR;
        FOR i:=0 TO 7 DO
        {variableName1}[i] := EQ(IN1 := {DddtName2}.ANA_CH_IN[i].MEASURE_STS, IN2 := 32);
        END_FOR;
        Analog_Data_In_Word := BIT_TO_WORD 
                        (BIT0 := {Bit0},
                         BIT1 := {Bit1},
                         BIT2 := {Bit2},
                         BIT3 := {Bit3},
                         BIT4 := {Bit4},
                         BIT5 := {Bit5},
                         BIT6 := {Bit6},
                         BIT7 := {Bit7},
                         BIT8 := {Bit8},
                         BIT9 := {Bit9},
                         BIT10 := {Bit10},
                         BIT11 := {Bit11},
                         BIT12 := {Bit12},
                         BIT13 := {Bit13},
                         BIT14 := {Bit14},
                         BIT15 := {Bit15});
        X80_to_Quantum_Status := WORD_TO_INT (IN := Analog_Data_In_Word);  
        %IW{Address} := WRITE_INPUT_INT (INP := X80_to_Quantum_Status);
        ";

        /// <summary>
        /// Topologic counterpart of the 16-channel template, again without loops, so the bit
        /// expressions are passed in whole.
        /// </summary>
        public const string StatusBitMappingFromDddtToStateRamFor16ChannelLen_Topologic = @"      
        Analog_Data_In_Word := BIT_TO_WORD 
                        (BIT0 := {Bit0},
                         BIT1 := {Bit1},
                         BIT2 := {Bit2},
                         BIT3 := {Bit3},
                         BIT4 := {Bit4},
                         BIT5 := {Bit5},
                         BIT6 := {Bit6},
                         BIT7 := {Bit7},
                         BIT8 := {Bit8},
                         BIT9 := {Bit9},
                         BIT10 := {Bit10},
                         BIT11 := {Bit11},
                         BIT12 := {Bit12},
                         BIT13 := {Bit13},
                         BIT14 := {Bit14},
                         BIT15 := {Bit15});
        X80_to_Quantum_Status := WORD_TO_INT (IN := Analog_Data_In_Word);  
        %IW{Address} := WRITE_INPUT_INT (INP := X80_to_Quantum_Status);
        ";

        //WA to support off modules
        public const string Dai55300 = "140DAI55300";
        public const string Dao84000 = "140DAO84000";
        public const string Dao84010 = "140DAO84010";
        public const string Dao84210 = "140DAO84210";
        public const string Dao84220 = "140DAO84220";
        public const string Dra84000 = "140DRA84000";
        public const string Drc83000 = "140DRC83000";
        public const string Ert85410 = "140ERT85410";
        public const string Ert85420 = "140ERT85420";


        public const string Ddm39000 = "140DDM39000";

        /// <summary>
        /// The member names start with an underscore because a C# identifier cannot begin with a
        /// digit. ToString() returns the name with that underscore.
        /// </summary>
        public enum QuantumRack
        {
            _140XBP00200,
            _140XBP00300,
            _140XBP00400,
            _140XBP00600,
            _140XBP01000,
            _140XBP01600
        };

        /// <summary>
        /// The type name itself starts with an underscore for the same reason: an identifier cannot
        /// begin with a digit.
        /// </summary>
        public enum _800Rack
        {
            AS_H810_100,
            AS_H810_208,
            AS_H810_209,
            AS_H819_100,
            AS_H819_103,
            AS_H819_209,
            AS_H827_100,
            AS_H827_103,
            AS_H827_209

        }

        public const uint Ddm39000_OpChannelLen = 4;
        public const uint Ddo88500_OpChannelLen = 6;
        public const uint Ddi67300_InChannelLen = 12;
        public const uint Ddm39000InTargetModule1BitIndex = 8;
        public const uint Ddm39000InTargetModule2BitIndex = 00;
        public const uint Ddm39000OpTargetModule1BitIndex = 04;
        public const uint Ddm39000OpTargetModule2BitIndex = 00;

        public const uint Ddo88500OpTargetModule1BitIndex = 10;
        public const uint Ddo88500OpTargetModule2BitIndex = 04;
        public const uint Ddi67300InOpTargetModuleBitIndex = 8;
        public const uint Src16ChannelToX2X80TargetModule8ChannelBitIndex = 8;
        /// <summary>
        /// Both Reset constants are 0 and are unsigned like the channel lengths and bit indexes
        /// beside them.
        /// </summary>
        public const uint Src16ChannelToX2X80TargetModule8ChannelBitIndexReset = 0;

        public const uint Dai75300InTargetModuleBitIndex = 8;
        public const uint Dai75300InTargetModuleBitIndexReset = 0;

        public const int multipleX80ModulesCountEqualtoTwo = 02;
        public const int multipleX80ModulesCountEqualtoFour = 04;

        // Modicon M340 racks list
        public const string B836 = "B836";
        public const string B846 = "B846";
        public const string B881 = "B881";
        public const string B883 = "B883";
        public const string B885 = "B885";
        public const string B877 = "B877";

        public const string BmxDdi1604 = "BMXDDI1604";

        /// <summary>
        /// Two of these strings end in 's as part of their text, so only a value with that same
        /// suffix matches them.
        /// </summary>
        public const string BmxXbp0400 = "BMXXBP0400's";
        public const string BmeXbp0400 = "BMEXBP0400's";
        public const string BmeXbp0800 = "BMEXBP0800";
        public const string BmxXbp0600 = "BMXXBP0600";

        public const string TsxRky4 = "TSXRKY4";
        public const string TsxRky6 = "TSXRKY6";

        public const string BmxDai16142 = "BMXDAI16142";

        public const int SlotCount4 = 4;
        public const int SlotCount6 = 6;
        public const int SlotCount8 = 8;
        public const int SlotCount12 = 12;
        public const int SlotCount16 = 16;
        public const int SlotCount24 = 24;
        public const int SlotCount32 = 32;

        /// <summary>
        /// The highest slot number is the slot count minus one: a 4-slot rack ends at slot 3, and a
        /// 16-slot rack at slot 15.
        /// </summary>
        public const int MaxSlotNumIn4Slot = SlotCount4 - 1;
        public const int MaxSlotNumIn6Slot = SlotCount6 - 1;
        public const int MaxSlotNumIn8Slot = SlotCount8 - 1;
        public const int MaxSlotNumIn12Slot = SlotCount12 - 1;
        public const int MaxSlotNumIn16Slot = SlotCount16 - 1;

        public const int CpuOccupiedSlotCount = 2;
        public const int M340CpuOccupiedSlotCount = 1;

        public const int CraOccupiedSlotCount = 1;

        /// <summary>
        /// Same \0.0\ prefix as LocalBusTopoAddressFormat, with rack 0 and no slot part.
        /// </summary>
        public const string M340_MainRackTopoAddr = "\\0.0\\0";

        #endregion QuantumToX80
    }
}
