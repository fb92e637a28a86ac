using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Collections.Generic;
using UnityDataModelInterfaces;
using LogManager = SOCUtility.LogManager;
using SOCUtility.Constants;

namespace SOCConverter.IoScanning.STProgramSection
{
    public class PercentiMasterObjectHandler : BaseMasterObjectHandler
    {
        /// <summary>
        /// Prefix of the 128-element EBOOL array that gathers DIO_HEALTH bits; the address and
        /// Ethernet card number are appended so each card and address gets its own name.
        /// </summary>
        const string TempEboolArray1X = "TempEbool_arr_1X_";
        const string OriginalScannerRef1X = "Org_Scanner_Ref_1x_";
        public PercentiMasterObjectHandler(ScanlineConfiguration scanlineConfiguration)
            :base(scanlineConfiguration)
        {
        }

        [ExcludeFromCodeCoverage]
        public PercentiMasterObjectHandler()
        {

        }

        /// <summary>
        /// Non-Quantum input path: copies readLength words from Inputs.Free into the _temp EBOOL
        /// array, starting at word startOffset, then writes each element into the scanline array
        /// through WRITE_INPUT_EBOOL, 16 elements per word.
        /// </summary>
        public override string GetInputSection(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            // Convert Quantum Project to M580
            if (SOCUtility.SOCUtilityManager.GetSOCUtility().SelectedConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity)
            {
                return GetInputSectionForQuantumToM580(startOffset, deviceName, mulScanlinesMappedToSameIp);
            }

            string retval = string.Empty;
            int readLength;
            if (Int32.TryParse(ScanlineConfiguration.Readlength, out readLength))
            {
                if (readLength > 0)
                {
                    string inputVariableName = deviceName + ".Inputs.Free";
                    string variableName = BuildNewVariableForScanline(ScanlineConfiguration.EthernetCardNum, ScanlineConfiguration.ScanlineNum, "input");

                    // The block copy lands in the _temp array, not the scanline variable, because
                    // the scanline variable is filled only by the WRITE_INPUT_EBOOL loop below;
                    // for this path AddNewVariableToVariableSection declares _temp with the same
                    // size.
                    retval += variableName + "_temp:=";


                    retval += string.Format("COPY_ARINT_AREBOOL(" +
                                                 "IN := {0}, " +
                                                 "P1 := {1},  " +
                                                 "N := {2},  " +
                                                 "P2 := 0);\n",
                                                 inputVariableName,
                                                 startOffset,
                                                 readLength);


                        // The upper bound covers every bit of the copied words; for example,
                        // readLength 2 gives FOR LoopIndex := 0 TO 31.
                        retval += string.Format("FOR LoopIndex:= 0 TO {0} DO \n" +
                                                 "{1}[LoopIndex] :="  +
                                                 " WRITE_INPUT_EBOOL (INP := {2}[LoopIndex]); \n End_FOR;\n",
                                                 (readLength * 16) - 1,
                                                 variableName,
                                                 variableName + "_temp");



                }
            }

            return retval;
        }

        /// <param name="mulScanlinesMappedToSameIp">scanlines are mapped on single ip</param>
        [ExcludeFromCodeCoverage]
        private string GetInputSectionForQuantumToM580(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            // Quantum-to-M580 input path: emits one block per word. Each block unpacks
            // Inputs.Free[0], [1], … into the one-word _temp array, then writes its 16 elements
            // into the scanline array in reverse order.
            string retval = string.Empty;
            int readLength;
            Int32 readStartOffset = 0;
            // indexforswap counts words from 1, so (indexforswap * 16) - 1 is the top element of
            // the current 16-element block.
            Int32 indexforswap = 1;

            if (Int32.TryParse(ScanlineConfiguration.Readlength, out readLength))
            {
                if (readLength > 0)
                {
                    string inputVariableName = deviceName + ".Inputs.Free";
                    string variableName = BuildNewVariableForScanline(ScanlineConfiguration.EthernetCardNum, ScanlineConfiguration.ScanlineNum, "input");
                    string tempvariableName = variableName + "_temp";

                    while (readLength > 0)
                    {

                         // MOVE_INT_AREBOOL overwrites the whole one-word _temp array on each
                         // pass, so it must be emitted before the loop that reads it.
                         retval += string.Format("MOVE_INT_AREBOOL(IN := {0}[{1}], OUT => {2});\n",
                                                 inputVariableName,
                                                 readStartOffset,
                                                 tempvariableName);


                        // For the first word LoopIndexForSwap starts at 15, so _temp[0] goes to
                        // element 15 and _temp[15] to element 0; for the second word it starts at
                        // 31, filling elements 31 down to 16.
                        retval += string.Format("LoopIndexForSwap := {0}; \nFOR LoopIndex:= 0 TO 15 DO \n" +
                                                 "{1}[LoopIndexForSwap]" +
                                                 " := WRITE_INPUT_EBOOL (INP := "  +
                                                 "{2}[LoopIndex]); \n LoopIndexForSwap := LoopIndexForSwap - 1; \nEnd_FOR;\n\n",
                                                 (indexforswap * 16) - 1,
                                                 variableName,
                                                 tempvariableName);


                        // All three counters move together, so readLength words produce readLength
                        // blocks reading Inputs.Free indices 0 to readLength - 1.
                        readStartOffset++;
                        indexforswap++;
                        readLength--;
                    }
                }
            }

            return retval;

        }

        /// <param name="mulScanlinesMappedToSameIp">scanlines are mapped on single ip</param>
        public override string GetOutputSection(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            // Convert Quantum Project to M580
            if (SOCUtility.SOCUtilityManager.GetSOCUtility().SelectedConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity)
            {
                return GetOutputSectionForQuantumToM580(startOffset, deviceName, mulScanlinesMappedToSameIp);
            }
            var output = new StringBuilder();
            int writeLength;
            if (Int32.TryParse(ScanlineConfiguration.WriteLength, out writeLength))
            {
                if (writeLength > 0)
                {
                    string variableName = BuildNewVariableForScanline(ScanlineConfiguration.EthernetCardNum, ScanlineConfiguration.ScanlineNum, "output");
                    string outputVariableName = deviceName + ".Outputs.Free";

                    output.Append(outputVariableName + " := ");
                    
                        // Non-Quantum output packs the whole scanline EBOOL array into
                        // Outputs.Free in one call, with N and P2 counted in bits; writeLength 3
                        // and startOffset 2 give N := 48 and P2 := 32.
                        output.Append(string.Format("COPY_AREBOOL_ARINT(" +
                                                 "IN := {0}, " +
                                                 "P1 := 0,  " +
                                                 "N := {1},  " +
                                                 "P2 := {2});\n",
                                                 variableName,
                                                 (writeLength * 16),
                                                 (startOffset * 16)));


                }

            }

            return output.ToString();

        }

        /// <param name="mulScanlinesMappedToSameIp">scanlines are mapped on single ip</param>
        [ExcludeFromCodeCoverage]
        private string GetOutputSectionForQuantumToM580(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            // Quantum-to-M580 output path, the mirror of the input path: for each word, the 16
            // elements of the scanline block are reversed into the one-word _temp array, which
            // MOVE_AREBOOL_INT then packs into Outputs.Free[writeStartOffset].
            string retval = string.Empty;
            int writeLength;
            Int32 writeStartOffset = 0;
            Int32 indexforswap = 1;

            if (Int32.TryParse(ScanlineConfiguration.WriteLength, out writeLength))
            {
                if (writeLength > 0)
                {
                    string variableName = BuildNewVariableForScanline(ScanlineConfiguration.EthernetCardNum, ScanlineConfiguration.ScanlineNum, "output");
                    string tempvariableName = variableName + "_temp";


                    while (writeLength > 0)
                    {

                        // The reversing loop must come first because MOVE_AREBOOL_INT reads _temp.
                        // For the second word LoopIndexForSwap starts at 31, so _temp[0] takes
                        // element 31 and _temp[15] takes element 16.
                        retval += string.Format("LoopIndexForSwap := {0}; \nFOR LoopIndex:= 0 TO 15 DO \n" +
                                                 "{1}[LoopIndex] := "  +
                                                 "{2}[LoopIndexForSwap]; \n LoopIndexForSwap := LoopIndexForSwap - 1; \nEnd_FOR;\n\n",
                                                 (indexforswap * 16) - 1,
                                                 tempvariableName,
                                                 variableName);
                       
                        retval += string.Format("MOVE_AREBOOL_INT (IN := {0}, OUT => {1}[{2}]);\n\n",
                                                 tempvariableName,
                                                 (deviceName+ ".Outputs.Free"),
                                                 writeStartOffset);


                        indexforswap++;
                        writeStartOffset++;
                        writeLength--;

                    }
                }

            }

            return retval;

        }

        protected override void AddNewVariableToVariableSection(string variableName, string type)
        {
            // Read once so that both branches size the _temp array the same way: one word for
            // Quantum-to-M580, the full scanline length otherwise.
            bool isQuantumConversion = SOCUtility.SOCUtilityManager.GetSOCUtility().SelectedConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity;

            // Any type other than "input", including null, is treated as output.
            if (type != null && type.Equals("input"))
            {
                int length;
                if (!Int32.TryParse(ScanlineConfiguration.Readlength, out length))
                {
                    // A length that does not parse falls back to 0, which is still passed to
                    // GetLength to size the array.
                    length = 0;
                }

                string vardataType = string.Format("ARRAY[0..{0}] OF EBOOL", GetLength(length, 16));
                string tempVardataType = vardataType;
                if (isQuantumConversion)
                {
                    // The Quantum path moves one word at a time, so its _temp array only needs one
                    // word's worth of elements.
                    tempVardataType = string.Format("ARRAY[0..{0}] OF EBOOL", GetLength(1, 16));
                }

                // The scanline array is located at the master object address as shifted by
                // GetAlteredByOneReadWriteMasterObject, while _temp gets no address.
                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, vardataType, vardataType, GetAlteredByOneReadWriteMasterObject(ScanlineConfiguration.ReadMasterObject));
                // The input _temp array is declared for every conversion type, because both input
                // paths write into it.
                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName + "_temp", tempVardataType, tempVardataType, string.Empty);

            }
            else
            {
                int length;
                if (!Int32.TryParse(ScanlineConfiguration.WriteLength, out length))
                {
                    length = 0;
                }

                string varDataType = string.Format("ARRAY[0..{0}] OF EBOOL", GetLength(length, 16));
                string tempVarDataType = varDataType;
                if (isQuantumConversion)
                {
                    tempVarDataType = string.Format("ARRAY[0..{0}] OF EBOOL", GetLength(1, 16));
                }

                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, varDataType, varDataType, GetAlteredByOneReadWriteMasterObject(ScanlineConfiguration.WriteMasterObject));
                // The output _temp array is declared only for Quantum-to-M580, since the other
                // output path packs the scanline array directly.
                if (isQuantumConversion)
                {
                    UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName + "_temp", tempVarDataType, tempVarDataType, string.Empty);
                }

            }
        }

        [ExcludeFromCodeCoverage]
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
                // Substring(2) drops the two-character prefix; if nothing is left, as for "%I",
                // the method returns "0" with no prefix.
                string strma = readWriteMasterObject.Substring(2).Trim();
                if (strma.Length <= 0)
                {
                    return Convert.ToString(0);
                }

                // A remainder that does not parse leaves intma at 0, so "%Iabc" becomes "%I1".
                Int32.TryParse(strma, out intma);
            }
            else
            {
                intma = 0;
            }

            // With a null address, intma is 0 and the null-conditional yields null, so the result
            // is "1".
            return readWriteMasterObject?.Substring(0, 2) + Convert.ToString(++intma);
        }

        /// <summary>
        /// Builds ST that copies the mapped DIO_HEALTH bits into a 128-element EBOOL array, then
        /// writes all 128 into an array located at "%I" + address, and declares both arrays;
        /// nothing is generated when the alias or the address is empty.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public string GetIoScannerHealthMapping(string scannerAliasName, string address, int healthBitDddtIndexPadding, Dictionary<int, int> m580ToLegacyHealthCtrlBitMapping, int ethernetCardNumber)
        {
            StringBuilder outputString = new StringBuilder();
            // With padding 32 and a map entry 5 → 10, the generated line reads
            // TempEbool_arr_1X_<address>_Eth<card>[10] := <alias>.DIO_HEALTH[32 + 5]; a padding of
            // 0 drops the "32 + " part.
            string healthBitOffSetString = healthBitDddtIndexPadding.ToString() + " + ";

            if (healthBitDddtIndexPadding == 0)
            {
                healthBitOffSetString = string.Empty;
            }

            if (!string.IsNullOrEmpty(scannerAliasName) && !string.IsNullOrEmpty(address))
            {
                string tempEbool1XVarName = TempEboolArray1X + address + "_Eth" + ethernetCardNumber.ToString();
                string originalScannerRep1XVarName = OriginalScannerRef1X + address + "_Eth" + ethernetCardNumber.ToString();

                if (m580ToLegacyHealthCtrlBitMapping != null)
                {
                    foreach (var pair in m580ToLegacyHealthCtrlBitMapping)
                    {
                        // Dictionary keys index DIO_HEALTH and values index the local EBOOL array;
                        // a null map leaves only the copy loop.
                        outputString.Append(string.Format("{0}[{1}] := {2}.DIO_HEALTH[{3}{4}];\n", tempEbool1XVarName, pair.Value, scannerAliasName, healthBitOffSetString, pair.Key));
                    }
                }

                outputString.Append(Environment.NewLine + Environment.NewLine);
                //Since ,each Percent I bit is a single variable , no need to call swap array funtion as like 3x
                outputString.Append(string.Format("FOR BitLoopIndex := 0 TO 127 DO; \n{0}[BitLoopIndex]  := WRITE_INPUT_EBOOL (INP := {1}[BitLoopIndex]);\nEND_FOR;\n", originalScannerRep1XVarName, tempEbool1XVarName));
                outputString.Append(Environment.NewLine + Environment.NewLine);

                // The declared bound 127 matches the 0 TO 127 loop above, so changing one means
                // changing the other.
                AddNewVariableForHealthCtrlBitSupport(tempEbool1XVarName, string.Format("ARRAY[0..{0}] OF EBOOL", "127"), string.Empty);
                AddNewVariableForHealthCtrlBitSupport(originalScannerRep1XVarName, string.Format("ARRAY[0..{0}] OF EBOOL", "127"), "%I" + address);
            }


            return outputString.ToString();
        }

    }
}
