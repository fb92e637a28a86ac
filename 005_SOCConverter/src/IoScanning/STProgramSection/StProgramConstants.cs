/*
 * Holds Structured Text fragments and names used to generate IO scanner programs. Most strings are
 * composite format templates whose {n} slots callers fill with string.Format; none contains
 * literal braces, so no escaping is needed. The In loops copy a slice of a source array starting
 * at an offset into a destination starting at 0, and the Out loops write a whole source array into
 * a destination starting at an offset. For InProgramLoop with arguments 10, A, B, C the loop runs
 * from 0 to LENGTH_ARINT(A) minus 1 and sets B[i] from C[10 + i]. Generated fragments are meant to
 * sit inside StProgramStructure.
 */
using System;

namespace SOCConverter.IoScanning.STProgramSection
{
    /// <summary>
    /// Constants for ST Programs created for Nim pre-matched programs
    /// </summary>
    public class StProgramConstants
    {
        #region ST Programs

        //The below "In" and "Out" program loops have been designed to copy data from temp DDT to EBOOL's and INT's should be for DFB's in Premium
        //Input program
        public const string InProgramLoop = "Scan_Line_In_Offset := {0}; \n" +
            "Scan_Line_In_Len := LENGTH_ARINT ({1}); \n" +
            " FOR LoopIndex:= 0 TO Scan_Line_In_Len - 1 DO \n" +
            "{2}[LoopIndex] := {3}[Scan_Line_In_Offset + LoopIndex]; \n" +
            " End_FOR;\n";
        //Output program
        public const string OutProgramLoop = "Scan_Line_Out_Offset := {0}; \n" +
            "Scan_Line_Out_Len := LENGTH_ARINT ({1}); \n" +
            " FOR LoopIndex:= 0 TO Scan_Line_Out_Len - 1 DO \n" +
            "{2}[LoopIndex + Scan_Line_Out_Offset] := {3}[LoopIndex]; \n" +
            " End_FOR;\n";

        //Read variables
        public const string Program = "{0} := {1};\n ";

        //In Int program loop
        public const string WriteInIntProgramLoop = "Scan_Line_In_Offset := {0}; \n" +
            "Scan_Line_In_Len := LENGTH_ARINT ({1}); \n" +
            " FOR LoopIndex:= 0 TO Scan_Line_In_Len - 1 DO \n" +
            "{2}[LoopIndex] := WRITE_INPUT_INT(INP := {3}[Scan_Line_In_Offset + LoopIndex]); \n" +
            " End_FOR;\n";

        //In Int program
        public const string WriteInIntProgram = "{0} := WRITE_INPUT_INT(INP := {1}); \n ";

        //In Ebool program
        public const string WriteInEboolProgramLoop = "FOR LoopIndex:= 0 TO {0} DO \n" +
            "{1}[LoopIndex] := WRITE_INPUT_EBOOL (INP := {2}[LoopIndex]); \n" +
            " End_FOR;\n";

        //In Ebool program - for Qt DTM to M580
        public const string WriteInEboolProgramLoop_QtoM580 = "LoopIndexForSwap := {0}; \n" +
            "FOR LoopIndex:= 0 TO 15 DO \n" +
            "{1}[LoopIndexForSwap] := WRITE_INPUT_EBOOL (INP := {2}[LoopIndex]); \n" +
            " LoopIndexForSwap := LoopIndexForSwap - 1; \n" +
            "End_FOR;\n\n";

        //ARBOOL Bit swap and temp to Memory mapping in Qt model Output loop
        public const string ArBoolBitSwapLoop_Output = "LoopIndexForSwap := {0}; \nFOR LoopIndex:= 0 TO 15 DO \n" +
            "{1}[LoopIndex] := {2}[LoopIndexForSwap]; \n" +
            " LoopIndexForSwap := LoopIndexForSwap - 1; \n" +
            "End_FOR;\n\n";

        //ARBOOL Bit swap and temp to Memory mapping in Qt model Input loop
        public const string ArBoolBitSwapLoop_Input = "LoopIndexForSwap := {0}; \nFOR LoopIndex:= 0 TO 15 DO \n" +
            "{1}[LoopIndexForSwap] := {2}[LoopIndex]; \n" +
            " LoopIndexForSwap := LoopIndexForSwap - 1; \n" +
            "End_FOR;\n\n";

        //Input Section of IO Scanner ST Program
        public const string ArintArboolInputSection = "COPY_ARINT_AREBOOL(IN := {0}, P1 := {1},  N := {2},  P2 := 0);\n";
        /// <summary>
        /// The swap loops above start LoopIndexForSwap at {0} and count it down while LoopIndex
        /// climbs 0 to 15; with {0} = 15, element 0 pairs with 15 and 15 with 0. Here arguments W,
        /// 3, B give MOVE_INT_AREBOOL(IN := W[3], OUT =&gt; B);.
        /// </summary>
        public const string MoveintArboolInputSection = "MOVE_INT_AREBOOL(IN := {0}[{1}], OUT => {2});\n";
        /// <summary>
        /// The mirror of the input copy: here P1 is fixed at 0 and {2} fills P2, where the input
        /// form fills P1 from {1} and fixes P2 at 0.
        /// </summary>
        public const string ArboolArIntInputSection = "COPY_AREBOOL_ARINT(IN := {0}, P1 := 0,  N := {1},  P2 := {2});\n";
        /// <summary>
        /// Ends with two newlines, leaving a blank line after the fragment.
        /// </summary>
        public const string MoveArboolIntInputSection = "MOVE_AREBOOL_INT (IN := {0}, OUT => {1}[{2}]);\n\n";

        #endregion ST Programs

        //Data Types
        public const string Ebool = "EBOOL";
        /// <summary>
        /// The bound is inclusive, so "127" yields 128 elements, matching the 0 to 127 loop of
        /// HealthBitEboolTo1XMem.
        /// </summary>
        public const string EboolArray = "ARRAY[0..{0}] OF EBOOL";
        public const string Int = "INT";
        public const string IntArray = "ARRAY[0..{0}] OF INT";

        /// <summary>
        /// With section name S and body B, produces a program element whose identProgram names S
        /// with type section and task MAST, and whose STSource holds B as-is, without XML escaping.
        /// </summary>
        public const string StProgramStructure = "<program>\n" +
                                                 "<identProgram name=\"{0}\" type=\"section\" task=\"MAST\"></identProgram>\n" +
                                                 "<STSource>\n" +
                                                 "{1}" +
                                                 "</STSource>\n" +
                                                 "</program>\n";

        /// <summary>
        /// Complete program names, one input and one output name for each of the two scanner cases.
        /// </summary>
        public const string NocInputStProgram = "DDT_to_IOSCANNER_IN_NOC";
        public const string NocOutputStProgram = "IOSCANNER_to_DDT_OUT_NOC";
        public const string CpuInputStProgram = "DDT_to_IOSCANNER_IN_CPU";
        public const string CpuOutputStProgram = "IOSCANNER_to_DDT_OUT_CPU";

        /// <summary>
        /// These end in an underscore, unlike the four complete names above.
        /// </summary>
        public const string DddtToIoScannerCtrlCpu = "DDT_to_IOSCANNER_CONTROL_CPU_";
        public const string DddtToIoScannerHealthCpu = "DDT_to_IOSCANNER_HEALTH_CPU_";
        public const string DddtToIoScannerCtrlNoc = "DDT_to_IOSCANNER_CONTROL_NOC_";
        public const string DddtToIoScannerHealthNoc = "DDT_to_IOSCANNER_HEALTH_NOC_";


        /// <summary>
        /// The slots are the section name and its order value; "X" and 2 give &lt;sectionDesc name
        /// = "X" SectionOrder="2"&gt;&lt;/sectionDesc&gt;.
        /// </summary>
        public const string LogicSectionDesc = "<sectionDesc name = \"{0}\" SectionOrder=\"{1}\"></sectionDesc>";


        public const string Input = "input";
        public const string Output = "output";
        public const string InputFree = "Inputs.Free";
        public const string OutputFree = "Outputs.Free";

        public const string Temp = "temp";
        /// <summary>
        /// Must match the loop variable written into the In, Out, write-input and swap loop
        /// templates, which all use LoopIndex.
        /// </summary>
        public const string LoopIndex = "LoopIndex";

        /// <summary>
        /// Kept as ints, while the sizes below are strings ready to drop into the array templates.
        /// </summary>
        public const int PercentMwStartingAddr = 3;
        public const int PercentMStartingAddr = 2;
        public const int PercentIwStartingAddr = 3;
        public const int PercentIStartingAddr = 2;

        /// <summary>
        /// These fit the health and control templates: 8 words of 16 bits cover 128 bits, and in
        /// HealthBitEboolTo3XMem the highest index read is 7*16+15 = 127, the last element of a
        /// 0..127 array. Each word is filled in reverse, bit 0 from index BitLoopIndex*16+15 and
        /// bit 15 from BitLoopIndex*16, so for word 1 bit 0 takes index 31.
        /// </summary>
        public const string Size7 = "7";
        public const string Size127 = "127";

        /// <summary>
        /// Address prefixes only; no address number is part of these strings.
        /// </summary>
        public const string AddressTypeM = "%M";
        public const string AddressTypeMw = "%MW";
        public const string AddressTypeI = "%I";
        public const string AddressTypeIw = "%IW";

        //Health Bit Program constants

        //To Copy the "Health:BIT&Index.HEALTH[BitIndex]" state into "Temp_health_bits_xbit[BitIndex]"       
        public const string HealthBit3XToTempCopy = "{0}[{1}] := {2}.DIO_HEALTH[{3}{4}];\n";

        //Loop to perform the bit swap while WRITE_INPUT_EBOOL from temp array
        public const string HealthBitEboolTo3XMem = "For BitLoopIndex:=0 to 7 do \n" +
                                                    "{0}[BitLoopIndex].0   := {1}[BitLoopIndex*16+15];\n" +
                                                    "{0}[BitLoopIndex].1   := {1}[BitLoopIndex*16+14];\n" +
                                                    "{0}[BitLoopIndex].2   := {1}[BitLoopIndex*16+13];\n" +
                                                    "{0}[BitLoopIndex].3   := {1}[BitLoopIndex*16+12];\n" +
                                                    "{0}[BitLoopIndex].4   := {1}[BitLoopIndex*16+11];\n" +
                                                    "{0}[BitLoopIndex].5   := {1}[BitLoopIndex*16+10];\n" +
                                                    "{0}[BitLoopIndex].6   := {1}[BitLoopIndex*16+9];\n" +
                                                    "{0}[BitLoopIndex].7   := {1}[BitLoopIndex*16+8];\n" +
                                                    "{0}[BitLoopIndex].8   := {1}[BitLoopIndex*16+7];\n" +
                                                    "{0}[BitLoopIndex].9   := {1}[BitLoopIndex*16+6];\n" +
                                                    "{0}[BitLoopIndex].10  := {1}[BitLoopIndex*16+5];\n" +
                                                    "{0}[BitLoopIndex].11  := {1}[BitLoopIndex*16+4];\n" +
                                                    "{0}[BitLoopIndex].12  := {1}[BitLoopIndex*16+3];\n" +
                                                    "{0}[BitLoopIndex].13  := {1}[BitLoopIndex*16+2];\n" +
                                                    "{0}[BitLoopIndex].14  := {1}[BitLoopIndex*16+1];\n" +
                                                    "{0}[BitLoopIndex].15  := {1}[BitLoopIndex*16];\n" +
                                                    "{2}[BitLoopIndex]     := WRITE_INPUT_INT(INP:={0}[BitLoopIndex]);\n" +
                                                    "End_for;\n";

        //To Copy the "Health:BIT&Index.HEALTH[BitIndex]" state into "Temp_health_bits_1xbit[BitIndex]"
        public const string HealthBit1XToTempCopy = "{0}[{1}] := {2}.DIO_HEALTH[{3}{4}];\n";

        //Loop to copy data from temp array to EBOOL array
        public const string HealthBitEboolTo1XMem = "FOR BitLoopIndex := 0 TO 127 DO; \n" +
                                                    "{0}[BitLoopIndex]  := WRITE_INPUT_EBOOL (INP := {1}[BitLoopIndex]);\n" +
                                                    "END_FOR;\n";

        //Control Bit program

        //Loop to perform the bit swap while reading Input.Free to temp copy
        public const string ControlBitMwToTemp = "For BitLoopIndex:=0 to 7 do \n" +
                                                       "{0}[BitLoopIndex].0  := {1}[BitLoopIndex].15;\n" +
                                                       "{0}[BitLoopIndex].1  := {1}[BitLoopIndex].14;\n" +
                                                       "{0}[BitLoopIndex].2  := {1}[BitLoopIndex].13;\n" +
                                                       "{0}[BitLoopIndex].3  := {1}[BitLoopIndex].12;\n" +
                                                       "{0}[BitLoopIndex].4  := {1}[BitLoopIndex].11;\n" +
                                                       "{0}[BitLoopIndex].5  := {1}[BitLoopIndex].10;\n" +
                                                       "{0}[BitLoopIndex].6  := {1}[BitLoopIndex].9;\n" +
                                                       "{0}[BitLoopIndex].7  := {1}[BitLoopIndex].8;\n" +
                                                       "{0}[BitLoopIndex].8  := {1}[BitLoopIndex].7;\n" +
                                                       "{0}[BitLoopIndex].9  := {1}[BitLoopIndex].6;\n" +
                                                       "{0}[BitLoopIndex].10 := {1}[BitLoopIndex].5;\n" +
                                                       "{0}[BitLoopIndex].11 := {1}[BitLoopIndex].4;\n" +
                                                       "{0}[BitLoopIndex].12 := {1}[BitLoopIndex].3;\n" +
                                                       "{0}[BitLoopIndex].13 := {1}[BitLoopIndex].2;\n" +
                                                       "{0}[BitLoopIndex].14 := {1}[BitLoopIndex].1;\n" +
                                                       "{0}[BitLoopIndex].15 := {1}[BitLoopIndex].0;\n" +
                                                       "END_FOR;\n";


        //Conversion of data from Temp array "2XX_control_bits_temp" to EBOOL array
        public const string ControlBitTempToEbool = "{0} := COPY_ARINT_AREBOOL (IN := {1},\n" +
                                                        "P1 := 0,\n" +
                                                        "N := 8,\n" +
                                                        "P2 := 0);\n";

        /// <summary>
        /// The two index slots are written back to back, so arguments S, 1, 5, B, 3 give
        /// S.DIO_CTRL[15]  := B[3]; the health-bit copy templates join {3}{4} the same way.
        /// ControlBitMwToTemp above reverses the bits of each of 8 words, so source bit 15 lands in
        /// temp bit 0, and ControlBitTempToEbool then copies those 8 words with N := 8.
        /// </summary>
        public const string EboolToScannerDioCtrl = "{0}.DIO_CTRL[{1}{2}]  := {3}[{4}]; \n";




    }
}
