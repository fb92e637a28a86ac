using System;
using System.Text;
using SOCUtility.Constants;

namespace SOCConverter.IoScanning.STProgramSection
{
    public class PercentmMasterObjectHandler : BaseMasterObjectHandler
    {
        public PercentmMasterObjectHandler(ScanlineConfiguration scanlineConfiguration) :base(scanlineConfiguration)
        {
        }

        /// <summary>
        /// Non-Quantum input: a single COPY_ARINT_AREBOOL fills the scanline array straight from
        /// Inputs.Free, reading readLength words from word startOffset.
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

                    retval = variableName + " := ";
                    retval += string.Format("COPY_ARINT_AREBOOL(" +
                                                 "IN := {0}, " +
                                                 "P1 := {1},  " +
                                                 "N := {2},  " +
                                                 "P2 := 0);\n",
                                                 inputVariableName,
                                                 startOffset,
                                                 readLength);

                }
            }

            return retval;
        }

        /// <param name="mulScanlinesMappedToSameIp">scanlines are mapped on single ip</param>
        private string GetInputSectionForQuantumToM580(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            // Quantum-to-M580 input: for each of readLength words, Inputs.Free[i] is unpacked into
            // _temp, and its elements are copied into the scanline array in reverse order within
            // that word's 16-element block.
            string retval = string.Empty;
            int readLength;
            Int32 readStartOffset = 0;
            // Starts at 1 so that (indexforswap * 16) - 1 is the top index of the current block:
            // 15, then 31, 47 and so on.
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

                         // Unpacking must come before the reversing loop, because that loop reads
                         // _temp and each pass overwrites it.
                         retval += string.Format("MOVE_INT_AREBOOL(IN := {0}[{1}], OUT => {2});\n",
                                                 inputVariableName,
                                                 readStartOffset,
                                                 tempvariableName);

                        // For the second word, _temp[0] lands in element 31 and _temp[15] in
                        // element 16.
                        retval += string.Format("LoopIndexForSwap := {0}; \nFOR LoopIndex:= 0 TO 15 DO \n" +
                                                 "{1}[LoopIndexForSwap]" +
                                                 " := "  +
                                                 "{2}[LoopIndex]; \n LoopIndexForSwap := LoopIndexForSwap - 1; \nEnd_FOR;\n\n",
                                                 (indexforswap * 16) - 1,
                                                 variableName,
                                                 tempvariableName);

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

                    output.Append(outputVariableName+ " := ");
                    // Non-Quantum output packs the EBOOL array into Outputs.Free in one call, with
                    // N and P2 counted in bits; writeLength 2 and startOffset 5 give N := 32 and
                    // P2 := 80.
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
        private string GetOutputSectionForQuantumToM580(Int32 startOffset, string deviceName, bool mulScanlinesMappedToSameIp)
        {
            // Quantum-to-M580 output, the reverse of the input path: each 16-element block is
            // reversed into _temp, then packed into Outputs.Free[0], [1], … by MOVE_AREBOOL_INT.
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

                        // The reversing loop is emitted before the move because MOVE_AREBOOL_INT
                        // packs whatever _temp holds at that point.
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

        /// <summary>
        /// Declared type for a length of n words: an EBOOL array whose upper bound GetLength
        /// computes from n and 16. It is also called with 1 to size the one-word _temp arrays.
        /// </summary>
        protected override string GetVariableType(int readWriteLength)
        {
            return string.Format("ARRAY[0..{0}] OF EBOOL", GetLength(readWriteLength, 16));
        }

        /// <summary>
        /// Only the Quantum-to-M580 conversion declares extra variables here; every other
        /// conversion type defers to the base class.
        /// </summary>
        protected override void AddNewVariableToVariableSection(string variableName, string type)
        {
            // Convert Quantum Project to M580
            if (SOCUtility.SOCUtilityManager.GetSOCUtility().SelectedConversionType != EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity)
            {
                base.AddNewVariableToVariableSection(variableName, type);
                return;
            }

            // A type other than "input", including null, takes the output branch.
            if (type != null && type.Equals("input"))
            {
                int length;
                if (!Int32.TryParse(ScanlineConfiguration.Readlength, out length))
                {
                    // A length that does not parse falls back to 0 before the array is sized.
                    length = 0;
                }

                string varDataType = GetVariableType(length);
                // The scanline array is placed at the shifted master object address, while the
                // _temp array gets no address and holds one word.
                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, varDataType, varDataType, GetAlteredByOneReadWriteMasterObject(ScanlineConfiguration.ReadMasterObject));
                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName + "_temp", GetVariableType(1), GetVariableType(1), String.Empty);

            }
            else
            {
                int length;
                if (!Int32.TryParse(ScanlineConfiguration.WriteLength, out length))
                {
                    length = 0;
                }

                string varDataType = GetVariableType(length);
                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, varDataType, varDataType, GetAlteredByOneReadWriteMasterObject(ScanlineConfiguration.WriteMasterObject));
                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName + "_temp", GetVariableType(1), GetVariableType(1), String.Empty);

            }
        }

        /// <summary>
        /// Shifts a %M address for Quantum projects: "%M40" gives "%M41", a bare "%M" returns "0",
        /// an unparsable number gives "%M1", and null gives "1". Premium and M580-to-M580 return
        /// the address unchanged.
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
                string strma = readWriteMasterObject.Substring(2).Trim();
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

            return readWriteMasterObject?.Substring(0, 2) + Convert.ToString(++intma);
        }

    }
}
