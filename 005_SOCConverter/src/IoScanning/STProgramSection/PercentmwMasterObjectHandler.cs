/*
 * Generates Structured Text for %MW word scanlines and for I/O scanner control bits. Input and
 * output sections copy INTs between the device's Inputs.Free/Outputs.Free arrays and the scanline
 * array. This is either one assignment or, when several scanlines share an IP address, a loop over
 * that scanline's slice. GetIoScannerControlBitMapping turns an 8-word control area at "%MW" +
 * address into 128 EBOOLs, bit-reversing each word first when the source module is a NOE. It then
 * assigns the mapped bits to the scanner's DIO_CTRL.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityDataModelInterfaces;
using SOCUtility.Constants;


namespace SOCConverter.IoScanning.STProgramSection
{
    public class PercentmwMasterObjectHandler : BaseMasterObjectHandler
    {
        /// <summary>
        /// Name prefixes for the control-bit variables: the INT array located at the %MW area, the
        /// bit-reversed copy used only for NOE sources, and the 128-element EBOOL array.
        /// </summary>
        const string IoScannerControl = "IoScannerCtrl_Mw";
        const string TempIoScannerControl = "Temp_IoScannerCtrl_Mw";
        const string IoScannerControlEbool = "IOScanneCtrl_Ebool_Mw";

        public PercentmwMasterObjectHandler(ScanlineConfiguration scanlineConfiguration)
            :base(scanlineConfiguration)
        {
        }

        public PercentmwMasterObjectHandler()
        {
        }

        /// <summary>
        /// Unlike the %IW handler, inputs are plain INT assignments with no WRITE_INPUT_INT; with a
        /// shared IP and startOffset 3, the loop reads Inputs.Free[3] onward into elements 0
        /// upward.
        /// </summary>
        public override string GetInputSection(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            string retval = string.Empty;
            int readLength;
            if (Int32.TryParse(ScanlineConfiguration.Readlength, out readLength))
            {
                if (readLength > 0)
                {
                    string inputVariableName = deviceName + ".Inputs.Free";
                    string variableName = BuildNewVariableForScanline(ScanlineConfiguration.EthernetCardNum, ScanlineConfiguration.ScanlineNum, "input");

                    if (mulScanlinesMappedToSameIp)
                    {
                        retval = string.Format("Scan_Line_In_Offset := {0}; \nScan_Line_In_Len := LENGTH_ARINT ({1}); \n" +
                                                " FOR LoopIndex:= 0 TO Scan_Line_In_Len - 1" +
                                                " DO \n" +
                                                "{2}[LoopIndex] :=" +
                                                " {3}[Scan_Line_In_Offset + LoopIndex]; \n End_FOR;\n",
                                                startOffset, variableName, variableName, inputVariableName);
                    }
                    else
                    {
                        // Without a shared IP, the whole Inputs.Free array is assigned to the
                        // scanline array.
                        retval = string.Format("{0} := {1};\n ", variableName, inputVariableName);
                    }
                }

            }

            return retval;
        }

        public override string GetOutputSection(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            string retval = string.Empty;
            int writeLength;
            if (Int32.TryParse(ScanlineConfiguration.WriteLength, out writeLength))
            {
                if (writeLength > 0)
                {
                    string variableName = BuildNewVariableForScanline(ScanlineConfiguration.EthernetCardNum, ScanlineConfiguration.ScanlineNum, "output");
                    string outputVariableName = deviceName + ".Outputs.Free";
                    // Output mirrors input: either a slice of Outputs.Free starting at
                    // startOffset, or the whole array.
                    if (mulScanlinesMappedToSameIp)
                    {
                        retval = string.Format("Scan_Line_Out_Offset := {0}; \nScan_Line_Out_Len := LENGTH_ARINT ({1}); \n" +
                                                 " FOR LoopIndex:= 0 TO Scan_Line_Out_Len - 1" +
                                                 " DO \n" +
                                                 "{2}[LoopIndex + Scan_Line_Out_Offset] := " +
                                                 "{3}[LoopIndex]; \n End_FOR;\n",
                                                 startOffset, variableName, outputVariableName, variableName);
                    }
                    else
                    {
                        retval = string.Format("{0} := {1};\n ", outputVariableName, variableName);
                    }
                }

            }

            return retval;
        }

        /// <summary>
        /// Three-character prefix shift for Quantum projects: "%MW100" gives "%MW101", an
        /// unparsable number gives "%MW1", and null gives "1". Premium and M580-to-M580 keep the
        /// address.
        /// </summary>
        public override string GetAlteredByOneReadWriteMasterObject(string readWriteMasterObject)
        {
            //Premium project
            if (UnityModel.GetProjectFamily().Equals("Premium") || SOCUtility.SOCUtilityManager.GetSOCUtility().SelectedConversionType == EnumConstants.SupportedLegacyProjectTypes.M580UnityToM580Unity)
            {
                return readWriteMasterObject;
            }

            Int32 intma;
            if (readWriteMasterObject != null)
            {
                string strma = readWriteMasterObject.Substring(3).Trim();
                if (strma.Length <= 0)
                {
                    // Unlike the other handlers, a bare "%MW" with no number comes back unchanged
                    // rather than as "0".
                    return readWriteMasterObject;
                }

                Int32.TryParse(strma, out intma);
            }
            else
            {
                intma = 0;
            }

            return readWriteMasterObject?.Substring(0, 3) + Convert.ToString(++intma);
        }

        /// <summary>
        /// Control bits flow the opposite way to health bits, from the local EBOOL array into
        /// DIO_CTRL. Nothing is generated when the alias or the address is empty, and a padding of
        /// 0 drops the "padding + " part of each index.
        /// </summary>
        public string GetIoScannerControlBitMapping(string scannerAliasName, string address, int controlBitDddtIndexPadding, Dictionary<int, int> m580ToLegacyHealthCtrlBitMapping, int ethernetCardNum,bool sourceModuleIsNoe)
        {
            StringBuilder outputString = new StringBuilder();
            string tempIoScannerCtrlVarName = string.Empty;
            string controlBitOffSetString = controlBitDddtIndexPadding.ToString() + " + ";

            if (controlBitDddtIndexPadding == 0)
            {
                controlBitOffSetString = string.Empty;
            }

            if (!string.IsNullOrEmpty(scannerAliasName) && !string.IsNullOrEmpty(address))
            {

                string ioScannerCtrlVarName = IoScannerControl + address + "_Eth" + ethernetCardNum.ToString();

                // Case Of NOE
                // Swapping required as NOE IOscanner works differently when % mw or %IW is not used before the variable in DDDT
                if (sourceModuleIsNoe)
                {
                    // Only a NOE source uses this intermediate array; otherwise the name stays
                    // empty and the array is not declared.
                    tempIoScannerCtrlVarName = TempIoScannerControl + address;
                }

                string ioScannerCtrlBoolVarName = IoScannerControlEbool + address + "_Eth" + ethernetCardNum.ToString();
                // For each of the 8 words, bit n of the temp array takes bit 15 - n of the control
                // word, so bit 0 gets bit 15 and bit 15 gets bit 0.
                if (sourceModuleIsNoe)
                {
                    // Swapping
                    outputString.Append(string.Format("For BitLoopIndex:=0 to 7 do \n" +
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
                                                        "END_FOR;\n", tempIoScannerCtrlVarName, ioScannerCtrlVarName));

                    // After the swap, COPY_ARINT_AREBOOL with N := 8 unpacks the 8 reversed words
                    // into the 128 EBOOL elements; the non-NOE branch makes the same copy straight
                    // from the control array.
                    outputString.Append(Environment.NewLine + Environment.NewLine);
                    // Conversion from Array of Int to Array of Eool after Swapping
                    outputString.Append(string.Format("{0} := COPY_ARINT_AREBOOL (IN := {1},\nP1 := 0,\nN := 8,\nP2 := 0);\n", ioScannerCtrlBoolVarName, tempIoScannerCtrlVarName));
                }
                else
                {
                    // Conversion from Array of Int to Array of Eool
                    outputString.Append(string.Format("{0} := COPY_ARINT_AREBOOL (IN := {1},\nP1 := 0,\nN := 8,\nP2 := 0);\n", ioScannerCtrlBoolVarName, ioScannerCtrlVarName));
                }

                outputString.Append(Environment.NewLine + Environment.NewLine);
                if (m580ToLegacyHealthCtrlBitMapping != null)
                {
                    foreach (var pair in m580ToLegacyHealthCtrlBitMapping)
                    {
                        // With padding 16 and a map entry 3 → 40, the line reads
                        // <alias>.DIO_CTRL[16 + 3]  :=
                        // IOScanneCtrl_Ebool_Mw<address>_Eth<card>[40];
                        outputString.Append(string.Format("{0}.DIO_CTRL[{1}{2}]  := {3}[{4}]; \n", scannerAliasName, controlBitOffSetString, pair.Key, ioScannerCtrlBoolVarName, pair.Value));
                    }
                }

                outputString.Append(Environment.NewLine + Environment.NewLine);


                // Only the control word array is located, at "%MW" + address; the temp array is
                // declared only for NOE sources, matching its use above.
                AddNewVariableForHealthCtrlBitSupport(ioScannerCtrlVarName, string.Format("ARRAY[0..{0}] OF INT", "7"), "%MW" + address);
                if (sourceModuleIsNoe)
                {
                    AddNewVariableForHealthCtrlBitSupport(tempIoScannerCtrlVarName, string.Format("ARRAY[0..{0}] OF INT", "7"), string.Empty);
                }
                AddNewVariableForHealthCtrlBitSupport(ioScannerCtrlBoolVarName, string.Format("ARRAY[0..{0}] OF EBOOL", "127"), string.Empty);

            }


            return outputString.ToString();
        }
    }
}
