/*
 * Generates Structured Text for %IW word scanlines, which need no bit reordering in their data
 * sections. Inputs are copied INT by INT from Inputs.Free through WRITE_INPUT_INT; outputs are
 * assigned to Outputs.Free either whole or at an offset. Lengths come from the scanline's
 * Readlength and WriteLength strings, and a length that does not parse or is not positive yields
 * an empty string. GetIoScannerHealthMapping builds the path from DIO_HEALTH bits, through a
 * 128-element EBOOL array and an 8-word INT array, to an array located at "%IW" + address.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityDataModelInterfaces;
using SOCUtility.Constants;

namespace SOCConverter.IoScanning.STProgramSection
{
    public class PercentiwMasterObjectHandler : BaseMasterObjectHandler
    {
        const string TempEboolArray3X = "TempEbool_arr_3X_";
        const string OriginalScannerRef3X = "Org_Scanner_Ref_3x_";

        public PercentiwMasterObjectHandler(ScanlineConfiguration scanlineConfiguration)
            :base(scanlineConfiguration)
        {
        }

        public PercentiwMasterObjectHandler()
        {
        }

        /// <summary>
        /// Input always uses the offset loop, taking its length at run time from LENGTH_ARINT of
        /// the scanline array; with startOffset 4 and a 10-word array it reads Inputs.Free[4] to
        /// [13] into elements 0 to 9.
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

                    retval = string.Format("Scan_Line_In_Offset := {0}; \nScan_Line_In_Len := LENGTH_ARINT ({1}); \n" +
                                                 " FOR LoopIndex:= 0 TO Scan_Line_In_Len - 1 " +
                                                 "DO \n" +
                                                 "{2}[LoopIndex] :=" +
                                                 " WRITE_INPUT_INT(INP := {3}" +
                                                 "[Scan_Line_In_Offset + LoopIndex]); \n End_FOR;\n",
                                                 startOffset, variableName, variableName, inputVariableName);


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
                    // When several scanlines share one IP address, each writes only its own slice
                    // of Outputs.Free starting at startOffset; otherwise the scanline array is
                    // assigned to Outputs.Free whole.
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
        /// Same shift as the bit handlers but with a three-character prefix: "%IW20" gives "%IW21",
        /// a bare "%IW" returns "0", and null returns "1". Premium and M580-to-M580 keep the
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
                    return Convert.ToString(0);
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
        /// Health mapping for word addresses: nothing is generated when the alias or the address is
        /// empty, and a padding of 0 drops the "padding + " part of each DIO_HEALTH index.
        /// </summary>
        public string GetIoScannerHealthMapping(string scannerAliasName, string address, int healthBitDddtIndexPadding, Dictionary<int, int> m580ToLegacyHealthCtrlBitMapping, int ethernetCardNumber)
        {
            StringBuilder outputString = new StringBuilder();
            string healthBitOffSetString = healthBitDddtIndexPadding.ToString() + " + ";

            if (healthBitDddtIndexPadding == 0)
            {
                healthBitOffSetString = string.Empty;
            }

            if (!string.IsNullOrEmpty(scannerAliasName) && !string.IsNullOrEmpty(address))
            {
                string tempEbool3XVarName = TempEboolArray3X + address + "_Eth" + ethernetCardNumber.ToString();
                // Intermediate 8-word INT array that the EBOOL bits are packed into before being
                // written to the %IW area.
                string tempbool3XVarName = "Temp_3X_" + address + "_array_Eth" + ethernetCardNumber.ToString();
                string originalScannerRep3XVarName = OriginalScannerRef3X + address + "_Eth" + ethernetCardNumber.ToString();

                if (m580ToLegacyHealthCtrlBitMapping != null)
                {
                    foreach (var pair in m580ToLegacyHealthCtrlBitMapping)
                    {
                        outputString.Append(string.Format("{0}[{1}] := {2}.DIO_HEALTH[{3}{4}];\n", tempEbool3XVarName, pair.Value, scannerAliasName, healthBitOffSetString, pair.Key));
                    }
                }

                outputString.Append(Environment.NewLine + Environment.NewLine);
                // Each pass packs 16 EBOOL elements into one INT in reverse order; for
                // BitLoopIndex 1, bit 0 takes element 31 and bit 15 takes element 16. The packed
                // word then goes through WRITE_INPUT_INT into the original array.
                outputString.Append(string.Format("For BitLoopIndex:=0 to 7 do \n" +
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
                                                          "End_for;\n", tempbool3XVarName, tempEbool3XVarName, originalScannerRep3XVarName));
                outputString.Append(Environment.NewLine + Environment.NewLine);

                // The three declarations match the loop: 8 passes of 16 bits need 128 EBOOL
                // elements and 8 INTs. Only the last array gets a located address.
                AddNewVariableForHealthCtrlBitSupport(tempEbool3XVarName, string.Format("ARRAY[0..{0}] OF EBOOL", "127"), string.Empty);
                AddNewVariableForHealthCtrlBitSupport(tempbool3XVarName, string.Format("ARRAY[0..{0}] OF INT", "7"), string.Empty);
                AddNewVariableForHealthCtrlBitSupport(originalScannerRep3XVarName, string.Format("ARRAY[0..{0}] OF INT", "7"), "%IW" + address);
            }


            return outputString.ToString();
        }
    }
}
