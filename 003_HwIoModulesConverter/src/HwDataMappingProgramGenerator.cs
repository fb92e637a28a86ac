/*
 * Generates IEC Structured Text that copies I/O data between a legacy module's flat addresses and
 * the channels of its replacement target modules, and stores that text on the module through
 * SetStProgram. GenerateDataMappingProgramForModule chooses input, output or both directions.
 * GetDDDTMappingInstructions then sends the work to one of three generators: one line per channel
 * for bit mappings, one line per channel for analog words, or a discrete packer that groups
 * channels into 16-bit words. Analog input modules on a fixed name list also get a status word
 * built from per-channel status bits. All output is made by replacing {placeholders} in template
 * strings. Two fields shape every template: the conversion mode read in the constructor picks
 * device DDT paths or topological addresses, and NewVariablesList collects the helper variables
 * the emitted code uses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SOCUtility.Constants;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using SOCResources.Resources;
namespace HwIoModulesConverter
{
    /// <summary>
    /// An instance is meant to serve many modules in turn: NewVariablesList keeps growing across
    /// calls, and the conversion mode stays fixed for the life of the instance.
    /// </summary>
    public class HwDataMappingProgramGenerator
    {
        /// <summary>
        /// Used only to reach the migration report when status code is generated; if it is null,
        /// report entries are skipped.
        /// </summary>
        private IUnityModel UnityModel;
        /// <summary>
        /// Compared with HardwareReplacementConstants.UnityVersion_13_1 to choose bit placement and
        /// bit order for some discrete modules, in GetCustomBitIndex and
        /// GenerateIwAddressProgramForDiscrete.
        /// </summary>
        private double UnityVersionNumber;
        /// <summary>
        /// Maps helper variable names to IEC types (e.g. "TempVar_Word" to "WORD") that the
        /// generated programs refer to. It is filled only through UpdateNewVariablelist, keeps the
        /// first type registered for a name and is never cleared here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> NewVariablesList { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// When true, templates address target channels by topological address (e.g.
        /// "%I&lt;topo&gt;.&lt;n&gt;" or "&lt;name&gt;.&lt;n&gt;.err") instead of device DDT
        /// fields; it is set only in the constructor.
        /// </summary>
        private bool QuantumToM340Conversion = false;
        /// <summary>
        /// The selected conversion type is read once here, so it must already be chosen when the
        /// generator is built; changing it later does not affect this instance.
        /// </summary>
        public HwDataMappingProgramGenerator(IUnityModel unityModel, double unityVersionNumber)
        {
            UnityModel = unityModel;
            UnityVersionNumber = unityVersionNumber;
            if(SOCUtility.SOCUtilityManager.GetSOCUtility().SelectedConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                QuantumToM340Conversion = true;
            }
        }

        /// <summary>
        /// An Input module gets one input program and an Output module one output program. Any
        /// other category gets both, with the input program stored first. Each SetStProgram call is
        /// told which category its text is for, and an empty string is still passed on when nothing
        /// was generated.
        /// </summary>
        public void GenerateDataMappingProgramForModule(IModule module)
        {
            string dataMapping = string.Empty;
            if(module != null && module.Category == HardwareReplacementConstants.Category.Input)
            {
                dataMapping = GenerateHwDataMappingForInModule(module);
                module.SetStProgram(dataMapping, HardwareReplacementConstants.Category.Input);
            }
            else if(module != null && module.Category == HardwareReplacementConstants.Category.Output)
            {
                dataMapping = GenerateHwDataMappingForOpModule(module);
                module.SetStProgram(dataMapping, HardwareReplacementConstants.Category.Output);
            }
            else
            {
                // Covers every category other than Input and Output: both directions are generated
                // for the same module, and dataMapping is reused for the second one.
                dataMapping = GenerateHwDataMappingForInModule(module);
                if(module != null)
                {
                    module.SetStProgram(dataMapping, HardwareReplacementConstants.Category.Input);
                    dataMapping = GenerateHwDataMappingForOpModule(module);
                    module.SetStProgram(dataMapping, HardwareReplacementConstants.Category.Output);
                }
            }
        }

        /// <summary>
        /// Thin wrapper that fixes the direction to Input; the output wrapper below mirrors it.
        /// </summary>
        private string GenerateHwDataMappingForInModule(IModule module)
        {
            return GenerateHwDataMappingProgram(module, HardwareReplacementConstants.Category.Input);
        }

        private string GenerateHwDataMappingForOpModule(IModule module)
        {
            return GenerateHwDataMappingProgram(module, HardwareReplacementConstants.Category.Output);
        }

        /// <summary>
        /// Picks the source start address by direction (InStartingAddr for input, OpStartingAddr
        /// for output). It puts an ST header comment naming the module before the generated body.
        /// With no target modules it returns an empty string, without the header, so the module
        /// gets no program for that direction.
        /// </summary>
        private string GenerateHwDataMappingProgram(IModule srcModule, HardwareReplacementConstants.Category category)
        {
            StringBuilder dataMappingProgram = new StringBuilder();

            uint moduleTaskStartingAddress = srcModule.InStartingAddr;
            if(category == HardwareReplacementConstants.Category.Output)
            {
                moduleTaskStartingAddress = srcModule.OpStartingAddr;
            }
            if(srcModule.TargetModuleInfolist.Count == 0)
            {
                return dataMappingProgram.ToString();
            }
            // The header uses ST block comment syntax "(* ... *)", so it is ignored when the
            // program is compiled.
            dataMappingProgram.Append(
            "(*ST program generation for module {module}*)".Replace("{module}", srcModule.SrcModuleName) + Environment.NewLine);
            dataMappingProgram.Append(GetDDDTMappingInstructions(moduleTaskStartingAddress, srcModule, category));
            return dataMappingProgram.ToString();
        }

        /// <summary>
        /// Routing: the HART family gets no mapping at all. A word mapping ("%IW" or "%MW") goes to
        /// the discrete packer when the family is Discrete and to the analog generator for any
        /// other family. Any other mapping string is mapped one bit per channel.
        /// </summary>
        private string GetDDDTMappingInstructions(uint SrcStartingAddress, IModule srcModule, HardwareReplacementConstants.Category category)
        {
            if(srcModule.Family == HardwareReplacementConstants.ModuleFamily.HART)
            {
                return string.Empty;
            }
            string variableType = srcModule.GetMapping(category);
            if(variableType == "%IW" || variableType == "%MW")
            {
                if(srcModule.Family == HardwareReplacementConstants.ModuleFamily.Discrete)
                {
                    return GenerateWordMappingInstructionsForDiscrete(SrcStartingAddress, srcModule, category);
                }
                return GenerateWordMappingInstructionsForAnalog(SrcStartingAddress, srcModule, category);
            }
            return GenerateBitMappingInstruction(SrcStartingAddress, srcModule, category);
        }

        /// <summary>
        /// Emits one ST line per channel, word for word: the source address and the channel index
        /// go up together. srcStartingAddress is a value copy that keeps counting across target
        /// modules, so a second target carries on from where the first one stopped. Example: input,
        /// start 10, target "DDT1" with InStartingDddtIndex 0 and InChannelLength 2 gives "%IW10 :=
        /// WRITE_INPUT_INT(INP := DDT1.ANA_CH_IN[0].ANA.VALUE);" and the same line for %IW11 with
        /// index 1.
        /// </summary>
        private string GenerateWordMappingInstructionsForAnalog(uint srcStartingAddress, IModule srcModule, HardwareReplacementConstants.Category category)
        {
            StringBuilder dataMapping = new StringBuilder();
            foreach(ITargetModuleInfo targetModule in srcModule.TargetModuleInfolist)
            {
                uint targetStartingDddtIndex = targetModule.InStartingDddtIndex;
                uint targetChannelLength = targetModule.InChannelLength;
                // Default input template: {MappingIndex} is the source word number,
                // {DddtPlaceHolder} the target's device DDT name and {Index} the channel index in
                // that DDT.
                string variableType = "%IW{MappingIndex} := WRITE_INPUT_INT(INP := {DddtPlaceHolder}.ANA_CH_IN[{Index}].ANA.VALUE)";
                string topoAddress = string.Empty;
                if(QuantumToM340Conversion)
                {
                    variableType = "%IW{MappingIndex} := WRITE_INPUT_INT(INP := %IW{topoAddr}.{Index})";
                    // The topological address is the text after the last backslash of
                    // TargetTopoAddress, e.g. "A\B\C" gives "C". With no backslash, LastIndexOf
                    // gives -1 and Substring(0) keeps the whole string.
                    topoAddress = targetModule.TargetTopoAddress.Substring(targetModule.TargetTopoAddress.LastIndexOf('\\') + 1);
                }
                // Output reverses the direction: the target channel receives the %MW word. The Op*
                // length and start index replace the In* ones read above.
                if(category == HardwareReplacementConstants.Category.Output)
                {
                    targetChannelLength = targetModule.OpChannelLength;
                    targetStartingDddtIndex = targetModule.OpStartingDddtIndex;
                    variableType = "{DddtPlaceHolder}.ANA_CH_OUT[{Index}].ANA.VALUE := %MW{MappingIndex}";
                    if(QuantumToM340Conversion)
                    {
                        variableType = "%QW{topoAddr}.{Index} := %MW{MappingIndex}";
                    }
                }

                // Counts the channel length down to zero. A length of 0 emits no lines for this
                // target, but the two blank lines after the loop are still appended.
                while(targetChannelLength >= 1)
                {
                    // All four replacements run in both modes. A placeholder that is not in the
                    // chosen template is simply left out, so the order does not matter.
                    string instructions = variableType.Replace("{DddtPlaceHolder}", targetModule.TargetModuleDeviceDDT);
                    instructions = instructions.Replace("{Index}", targetStartingDddtIndex.ToString());
                    instructions = instructions.Replace("{MappingIndex}", srcStartingAddress.ToString());
                    instructions = instructions.Replace("{topoAddr}", topoAddress);
                    dataMapping.Append(instructions + ";" + Environment.NewLine);
                    targetChannelLength--;
                    srcStartingAddress++;
                    targetStartingDddtIndex++;
                }
                dataMapping.Append(Environment.NewLine + Environment.NewLine);
            }
            //Generating mapping instructions for module status bits
            var statusMappingInstructions = GenerateStatusBitMappingInstructions(srcModule, category);
            // Status text is produced only for the Input direction, so output calls always fall
            // through to the plain result.
            if(statusMappingInstructions != string.Empty)
            {
                return dataMapping.ToString() + Environment.NewLine + statusMappingInstructions;
            }
            return dataMapping.ToString();

        }




         /// <summary>
         /// Builds the status-word program for modules accepted by CheckDoesModuleHasStatusBit, for
         /// the input direction only and only when at least one target exists. Each channel's
         /// status becomes a BOOL; 16 BOOLs are packed by BIT_TO_WORD, turned into an INT and
         /// written to the %IW word just after the module's data words. On every qualifying call,
         /// helper variables are registered and a report message is added. In all other cases the
         /// method returns an empty string.
         /// </summary>
         private string GenerateStatusBitMappingInstructions(IModule srcModule, HardwareReplacementConstants.Category category)
        {
            var dataMapping = string.Empty;
            string moduleName = srcModule.SrcModuleName;
            // CheckDoesModuleHasStatusBit compares names case-sensitively, so only exact names get
            // past this point, and the case-insensitive comparisons further down only ever see
            // those exact names.
            if (CheckDoesModuleHasStatusBit(moduleName) && srcModule.TargetModuleInfolist.Count > 0 && category == HardwareReplacementConstants.Category.Input)
            {
                AddStatusBitMappingProgramVariables(moduleName);
                ITargetModuleInfo targetModule = srcModule.TargetModuleInfolist[0];

                string variableName = "ChannelData";
                string variableName0 = "ChannelData0";
                string variableName1 = "ChannelData1";

                // The status word sits right after the first target's data words: InStartingAddr
                // 20 with 8 input channels gives %IW28.
                uint statusBitDestinationAddr = srcModule.InStartingAddr + targetModule.InChannelLength;
                AddStatusCodeInformationMessage();
                // This name is spread over two targets. The first target fills status bits 0–7 and
                // the second fills bits 8–15.
                if (string.Equals(moduleName, "140ACI04000", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Device-DDT form: two FOR loops set ChannelData0[i] and ChannelData1[i] to
                    // TRUE when MEASURE_STS of channel i equals 32, for channels 0–7 of each
                    // target. The loop results are then packed by BIT_TO_WORD.
                    dataMapping = 
                    @"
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
                    // In topological mode there is no FOR loop. The bits are read straight from
                    // each target channel's .err field, so only the packing and writing part of
                    // the template is kept.
                    if(QuantumToM340Conversion)
                    {

                        dataMapping =
                    @"      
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
                        // Replaces the array names with "%I" followed by text taken from each
                        // target's TargetTopoAddress, so bits later read as "%I<addr>.<n>.err".
                        if(srcModule.TargetModuleInfolist.Count > 0)
                        {
                            variableName0 = "%I";
                            variableName0 += srcModule.TargetModuleInfolist[0].TargetTopoAddress.Substring(targetModule.TargetTopoAddress.LastIndexOf('\\') + 1);
                        }
                        if(srcModule.TargetModuleInfolist.Count > 1)
                        {
                            variableName1 = "%I";
                            variableName1 += srcModule.TargetModuleInfolist[1].TargetTopoAddress.Substring(targetModule.TargetTopoAddress.LastIndexOf('\\') + 1);
                        }
                    }
                    // Fills {Bit0}–{Bit15} from the two names, then {DddtName2} from the second
                    // target. The second list entry is read without a count check, so two targets
                    // are assumed here.
                    GenerateStatusBitMappingForModule_16ChannelLen(moduleName, variableName0, variableName1, ref dataMapping);
                    dataMapping = dataMapping.Replace("{DddtName2}", srcModule.TargetModuleInfolist[1].TargetModuleDeviceDDT);

                    // The status word also moves past the second target's channels: 20 + 8 + 8
                    // gives %IW36.
                    statusBitDestinationAddr += srcModule.TargetModuleInfolist[1].InChannelLength;
                    dataMapping = dataMapping.Replace("{variableName0}", variableName0);
                    dataMapping = dataMapping.Replace("{variableName1}", variableName1);
                    
                }
                else
                {
                    // Single-target device-DDT form: the loop covers channels 0..{ChannelLen} and
                    // compares MEASURE_STS using {Operator} and {IN2Value}, filled in below.
                    dataMapping =
                    @"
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
                    // Topological mode again drops the FOR loop and reads .err fields directly, so
                    // {Operator}, {IN2Value} and {ChannelLen} have nothing to replace.
                    if(QuantumToM340Conversion)
                    {

                        dataMapping =
                        @"       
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
                        if(srcModule.TargetModuleInfolist.Count > 0)
                        {
                            variableName = "%I";
                            variableName += srcModule.TargetModuleInfolist[0].TargetTopoAddress.Substring(targetModule.TargetTopoAddress.LastIndexOf('\\') + 1);
                        }
                    }
                    // 140ACI03000 flags a channel when MEASURE_STS equals 32; the other
                    // single-target names flag it when MEASURE_STS is greater than 0.
                    if(string.Equals(moduleName, "140ACI03000", StringComparison.InvariantCultureIgnoreCase))
                    {
                        dataMapping = dataMapping.Replace("{Operator}", "EQ");
                        dataMapping = dataMapping.Replace("{IN2Value}", "32");
                    }
                    else
                    {
                        dataMapping = dataMapping.Replace("{Operator}", "GT");
                        dataMapping = dataMapping.Replace("{IN2Value}", "0");
                    }
                    // Bit placeholders are filled per module name. Every name that can reach this
                    // branch has a case in GenerateStatusBitMappingForModule_8ChannelLen.
                    GenerateStatusBitMappingForModule_8ChannelLen(moduleName, variableName,
                        targetModule.TargetModuleDeviceDDT, ref dataMapping);

                    // The loop's upper bound is the last channel index: 8 input channels give "FOR
                    // i:=0 TO 7".
                    dataMapping = dataMapping.Replace("{ChannelLen}", (targetModule.InChannelLength - 1).ToString());
                    
                }


				// Runs for both branches. Any placeholder missing from the chosen template, such
				// as the loop names in topological mode, is left as it is.
				dataMapping = dataMapping.Replace("{variableName}", variableName);
                dataMapping = dataMapping.Replace("{DddtName1}", targetModule.TargetModuleDeviceDDT);
                dataMapping = dataMapping.Replace("{Address}", statusBitDestinationAddr.ToString());

            }

            return dataMapping;
        }


        /// <summary>
        /// Adds the "StatusCodeAlert" resource text to the migration report once for each status
        /// program generated. Nothing is added when UnityModel is null.
        /// </summary>
        private void AddStatusCodeInformationMessage()
        {
            UnityModel?.HwMigrationReportRepository.AddHwMigrationConvError(ResourceLoader.GetResource("StatusCodeAlert") as string);
        }

        /// <summary>
        /// Handles only the exact name 140ACI04000; any other name leaves dataMapping unchanged.
        /// </summary>
        private void GenerateStatusBitMappingForModule_16ChannelLen(string srcModuleName,
            string variableName0, string variableName1, ref string dataMapping)
        {
            if (srcModuleName == "140ACI04000")
            {
                UpdateDataMappingForACI04000(variableName0, variableName1, ref dataMapping);
                return;
            }
        }



		
        /// <summary>
        /// Bits 0–7 take entries 0–7 of variableName0, and bits 8–15 take entries 0–7 of
        /// variableName1, with j restarting at 0 for the second half. For {Bit11}, DDT mode gives
        /// "ChannelData1[3]" and topological mode gives "&lt;name1&gt;.3.err".
        /// </summary>
        private void UpdateDataMappingForACI04000(string variableName0, string variableName1, ref string dataMapping)
        {
            var j = 0;
            for (int i = 0; i < 8; i++)
            {
                if(!QuantumToM340Conversion)
                {
                    dataMapping = dataMapping.Replace("{Bit" + i + "}", variableName0 + "[" + j++ + "]");
                }
                else
                {
                    dataMapping = dataMapping.Replace("{Bit" + i + "}", variableName0 + "." + j++ + ".err");
                }
            }

            j = 0;
            for (int i = 8; i < 16; i++)
            {
                if(!QuantumToM340Conversion)
                {
                    dataMapping = dataMapping.Replace("{Bit" + i + "}", variableName1 + "[" + j++ + "]");
                }
                else
                {
                    dataMapping = dataMapping.Replace("{Bit" + i + "}", variableName1 + "." + j++ + ".err");
                }
            }
  

        }

        /// <summary>
        /// Registers the declarations the status templates need: the BOOL array(s), the packing
        /// WORD, the INT result and the loop counter i. 140ACI04000 needs two arrays, one per
        /// target. A name that is already present is not added again.
        /// </summary>
        private void AddStatusBitMappingProgramVariables(string srcModuleName)
        {
            if (string.Equals(srcModuleName, "140ACI04000", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateNewVariablelist("ChannelData0", "ARRAY[0..15] OF BOOL");
                UpdateNewVariablelist("ChannelData1", "ARRAY[0..15] OF BOOL");
            }
            else
            {
                UpdateNewVariablelist("ChannelData", "ARRAY[0..15] OF BOOL");
            }

            UpdateNewVariablelist("Analog_Data_In_Word", "WORD");
            UpdateNewVariablelist("X80_to_Quantum_Status", "INT");
            UpdateNewVariablelist("i", "INT");
        }

        /// <summary>
        /// Exact, case-sensitive check against a fixed list of six module names.
        /// </summary>
        private bool CheckDoesModuleHasStatusBit(string srcModuleName)
        {
            if (srcModuleName == "140AMM09000" || srcModuleName == "140ACI03000"
                || srcModuleName == "140ARI03010" || srcModuleName == "140ATI03000"
                || srcModuleName == "140AVI03000" || srcModuleName == "140ACI04000")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Dispatch for single-target status modules. Each handler below replaces every {BitN}
        /// placeholder, either with a channel reference or with 0.
        /// </summary>
        private void GenerateStatusBitMappingForModule_8ChannelLen(string ModuleName, string variableName,
                string dddtName, ref string dataMapping)
        {
            switch (ModuleName)
            {
                case "140ACI03000":
                    {
                        UpdateDataMappingForACI03000(variableName, ref dataMapping);
                        return;
                    }
                case "140AMM09000":
                    {
                        UpdateDataMappingForAMM09000(variableName, dddtName, ref dataMapping);
                        return;
                    }
                case "140AVI03000":
                case "140ARI03010":
                case "140ATI03000":
                    UpdateDataMappingForAVI_ARI_ATI030X0(variableName, ref dataMapping);
                    return;
            }
        }
        /// <summary>
        /// Eight channels fill 16 bits by repetition: channel n feeds both BITn and BITn+8. Each
        /// regex alternation replaces both placeholders in one call. "{Bit1}" cannot match inside
        /// "{Bit10}" because the closing brace has to follow right after the 1.
        /// </summary>
        private void UpdateDataMappingForAVI_ARI_ATI030X0(string variableName, ref string dataMapping)
        {
            if(QuantumToM340Conversion)
            {
                dataMapping = Regex.Replace(dataMapping, @"{Bit0}|{Bit8}", variableName + ".0.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit1}|{Bit9}", variableName + ".1.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit2}|{Bit10}", variableName + ".2.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit3}|{Bit11}", variableName + ".3.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit4}|{Bit12}", variableName + ".4.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit5}|{Bit13}", variableName + ".5.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit6}|{Bit14}", variableName + ".6.err");
                dataMapping = Regex.Replace(dataMapping, @"{Bit7}|{Bit15}", variableName + ".7.err");
            }
            else
            {
                dataMapping = Regex.Replace(dataMapping, @"{Bit0}|{Bit8}", variableName + "[0]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit1}|{Bit9}", variableName + "[1]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit2}|{Bit10}", variableName + "[2]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit3}|{Bit11}", variableName + "[3]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit4}|{Bit12}", variableName + "[4]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit5}|{Bit13}", variableName + "[5]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit6}|{Bit14}", variableName + "[6]");
                dataMapping = Regex.Replace(dataMapping, @"{Bit7}|{Bit15}", variableName + "[7]");
            }
        }

        /// <summary>
        /// Bits 4–7 and 12–15 both take channels 0–3. Bits 8 and 9 are negated signals: in DDT mode
        /// the CH_HEALTH of output channels 4 and 5 on the same DDT, in topological mode the .err
        /// of channels 4 and 5. The final regex turns every placeholder still left (bits 0–3, 10
        /// and 11) into the constant 0.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UpdateDataMappingForAMM09000(string variableName, string dddtName, ref string dataMapping)
        {
            if(QuantumToM340Conversion)
            {
                dataMapping = dataMapping.Replace("{Bit4}", variableName + ".0.err");
                dataMapping = dataMapping.Replace("{Bit5}", variableName + ".1.err");
                dataMapping = dataMapping.Replace("{Bit6}", variableName + ".2.err");
                dataMapping = dataMapping.Replace("{Bit7}", variableName + ".3.err");
                dataMapping = dataMapping.Replace("{Bit8}", "NOT " + variableName + ".4.err");
                dataMapping = dataMapping.Replace("{Bit9}", "NOT " + variableName + ".5.err");
                dataMapping = dataMapping.Replace("{Bit12}", variableName + ".0.err");
                dataMapping = dataMapping.Replace("{Bit13}", variableName + ".1.err");
                dataMapping = dataMapping.Replace("{Bit14}", variableName + ".2.err");
                dataMapping = dataMapping.Replace("{Bit15}", variableName + ".3.err");
            }
            else
            {
                dataMapping = dataMapping.Replace("{Bit4}", variableName + "[0]");
                dataMapping = dataMapping.Replace("{Bit5}", variableName + "[1]");
                dataMapping = dataMapping.Replace("{Bit6}", variableName + "[2]");
                dataMapping = dataMapping.Replace("{Bit7}", variableName + "[3]");

                dataMapping = dataMapping.Replace("{Bit8}", "NOT " + dddtName + ".ANA_CH_OUT[4].CH_HEALTH");
                dataMapping = dataMapping.Replace("{Bit9}", "NOT " + dddtName + ".ANA_CH_OUT[5].CH_HEALTH");
                dataMapping = dataMapping.Replace("{Bit12}", variableName + "[0]");
                dataMapping = dataMapping.Replace("{Bit13}", variableName + "[1]");
                dataMapping = dataMapping.Replace("{Bit14}", variableName + "[2]");
                dataMapping = dataMapping.Replace("{Bit15}", variableName + "[3]");
            }

            dataMapping = Regex.Replace(dataMapping, @"{Bit\d+}", "0");
        }

        /// <summary>
        /// Channels 0–7 fill bits 0–7, and the final regex sets bits 8–15 to 0. Both branches give
        /// the same bit numbering and differ only in array syntax versus .err syntax.
        /// </summary>
        private void UpdateDataMappingForACI03000(string variableName, ref string dataMapping)
        {
            if(QuantumToM340Conversion)
            {
                int i = 0;
                for (i = 0; i < 8; i++)
                {
                    dataMapping = dataMapping.Replace("{Bit" + i + "}", variableName + "." + i + ".err");
                }
            }
            else
            {
                dataMapping = dataMapping.Replace("{Bit0}", variableName + "[0]");
                dataMapping = dataMapping.Replace("{Bit1}", variableName + "[1]");
                dataMapping = dataMapping.Replace("{Bit2}", variableName + "[2]");
                dataMapping = dataMapping.Replace("{Bit3}", variableName + "[3]");

                dataMapping = dataMapping.Replace("{Bit4}", variableName + "[4]");
                dataMapping = dataMapping.Replace("{Bit5}", variableName + "[5]");
                dataMapping = dataMapping.Replace("{Bit6}", variableName + "[6]");
                dataMapping = dataMapping.Replace("{Bit7}", variableName + "[7]");
            }

            dataMapping = Regex.Replace(dataMapping, @"{Bit\d+}", "0");
        }

        /// <summary>
        /// Emits one ST line per channel for bit mappings. The default template writes the source
        /// bit into a target output channel. When the mapping is "%I", the direction is reversed
        /// and the target input channel is written into the source bit through WRITE_INPUT_EBOOL.
        /// SrcStartingAddress keeps counting across targets. Example: mapping "%M", output, start
        /// 100, target "D" from index 0 with 2 channels gives "D.DIS_CH_OUT[0].VALUE := %M100;" and
        /// "D.DIS_CH_OUT[1].VALUE := %M101;".
        /// </summary>
        private string GenerateBitMappingInstruction(uint SrcStartingAddress, IModule srcModule, HardwareReplacementConstants.Category category)
        {
            StringBuilder dataMapping = new StringBuilder();
            foreach(ITargetModuleInfo targetModule in srcModule.TargetModuleInfolist)
            {
                string variableType = "{DddtPlaceHolder}.DIS_CH_OUT[{Index}].VALUE := {Mapping}{MappingIndex}";
                string topoAddress = string.Empty;
                if(QuantumToM340Conversion)
                {
                    variableType = "%Q{topoAddr}.{Index} := {Mapping}{MappingIndex}";
                    topoAddress = targetModule.TargetTopoAddress.Substring(targetModule.TargetTopoAddress.LastIndexOf('\\') + 1);
                }

                // Starts from the In* fields; the Output branch below replaces them.
                uint targetStartingDddtIndex = targetModule.InStartingDddtIndex; 
                uint targetChannelLength = targetModule.InChannelLength; 
                string mapping = srcModule.GetMapping(category);
                if(mapping == "%I")
                {
                    variableType = "{Mapping}{MappingIndex} := WRITE_INPUT_EBOOL (INP := {DddtPlaceHolder}.DIS_CH_IN[{Index}].VALUE)";
                    if(QuantumToM340Conversion)
                    {
                        variableType = "{Mapping}{MappingIndex} := WRITE_INPUT_EBOOL (INP := %I{topoAddr}.{Index})";
                    }
                }

                if(category == HardwareReplacementConstants.Category.Output)
                {
                    targetChannelLength = targetModule.OpChannelLength;
                    targetStartingDddtIndex = targetModule.OpStartingDddtIndex;
                }
                // For the special names, the channel count is replaced by a fixed value, whatever
                // the target reports.
                targetChannelLength = AdjustChannelLengthForSpecialModules(srcModule.SrcModuleName, category, targetChannelLength);
               

                for(int i = 0; i < targetChannelLength; i++)
                {
                    string instructions = variableType.Replace("{DddtPlaceHolder}", targetModule.TargetModuleDeviceDDT);
                    instructions = instructions.Replace("{topoAddr}", topoAddress);
                    instructions = instructions.Replace("{Index}", targetStartingDddtIndex.ToString());
                    // "{Mapping}" is replaced before "{MappingIndex}" but cannot match it, because
                    // "{MappingIndex}" does not contain "{Mapping}" with its closing brace.
                    instructions = instructions.Replace("{Mapping}", mapping);
                    instructions = instructions.Replace("{MappingIndex}", SrcStartingAddress.ToString());
                    instructions = instructions + ";";

                    SrcStartingAddress++;
                    dataMapping.Append(instructions + Environment.NewLine);
                    targetStartingDddtIndex++;
                }
            }

            return dataMapping.ToString();
        }

        [ExcludeFromCodeCoverage]
        private uint AdjustChannelLengthForSpecialModules(string SrcModuleName, HardwareReplacementConstants.Category category, uint targetChannelLength)
        {
            uint updatedTargetChannelLength = targetChannelLength;
            if (SrcModuleName == "140DDM39000" && category == HardwareReplacementConstants.Category.Output)
            {
                updatedTargetChannelLength = 4;
            }
            if (SrcModuleName == "140DDO88500" && category == HardwareReplacementConstants.Category.Output)
            {
                updatedTargetChannelLength = 6;
            }
            if (SrcModuleName == "140DDI67300" && category == HardwareReplacementConstants.Category.Input)
            {
                updatedTargetChannelLength = 12;
            }

            return updatedTargetChannelLength;
        }

        /// <summary>
        /// Packs discrete channels into 16-bit words. Targets are walked in order and share
        /// SrcStartingAddress, bitIndex, bitLength and the pending bit list, so several small
        /// targets can end up in one word. bitLength counts raw channels, before the special-module
        /// adjustment, and decides when a word is complete. Example: two 8-channel output targets
        /// on %MW; the first leaves 8 pending bits, and the second brings bitLength to 16, so a
        /// single word is emitted.
        /// </summary>
        private string GenerateWordMappingInstructionsForDiscrete(uint SrcStartingAddress, IModule srcModule, HardwareReplacementConstants.Category category)
        {
            StringBuilder dataMapping = new StringBuilder();
            uint bitIndex = 0, bitLength = 0;
            StringBuilder wordToBitMapping = new StringBuilder();
            bool isFirstModule = true;
            int targetModuleCount = srcModule.TargetModuleInfolist.Count;
            var modulePositionInTargetModuleList = 0;
            foreach (ITargetModuleInfo targetModule in srcModule.TargetModuleInfolist)
            {
                // bitIndex carries over from the previous target unless GetCustomBitIndex
                // overrides it. The position is passed before it is incremented, so the first
                // target is position 0.
                bitIndex = GetCustomBitIndex(srcModule.SrcModuleName, category, bitIndex, isFirstModule, modulePositionInTargetModuleList, srcModule.TargetModuleInfolist.Count);
                // After this decrement, targetModuleCount is the number of targets still to come,
                // and it is 0 for the last one; the word generators use this to flush a partial
                // word.
                targetModuleCount--;
                modulePositionInTargetModuleList++;
                uint dddtIndex = 0, targetChannelLength = 0;
                string variableType = srcModule.GetMapping(category);
                if (category == HardwareReplacementConstants.Category.Input)
                {
                    dddtIndex = targetModule.InStartingDddtIndex;
                    targetChannelLength = targetModule.InChannelLength;
                    bitLength += targetChannelLength;

                    targetChannelLength = AdjustChannelLengthForSpecialModules(srcModule.SrcModuleName, category, targetChannelLength);

                    // Turned into the last channel index: 16 channels give 15 and 8 give 7, while
                    // 0 stays 0.
                    targetChannelLength = targetChannelLength > 0 ? targetChannelLength - 1 : 0;
                }
                else if (category == HardwareReplacementConstants.Category.Output)
                {
                    dddtIndex = targetModule.OpStartingDddtIndex;
                    targetChannelLength = targetModule.OpChannelLength;
                    bitLength += targetChannelLength;
                    targetChannelLength = AdjustChannelLengthForSpecialModules(srcModule.SrcModuleName, category, targetChannelLength);
                    targetChannelLength = targetChannelLength > 0 ? targetChannelLength - 1 : 0;
                }

                // A last index of 0 (zero or one channel) ends the whole method with an empty
                // string, so no text is returned for any target, including those already
                // processed.
                if(targetChannelLength == 0)
                {
                    return string.Empty;
                }
                // Only "%MW" and "%IW" reach this method through GetDDDTMappingInstructions, so
                // any value other than "%MW" goes to the %IW generator.
                if (variableType == "%MW")
                {
                    dataMapping.Append(GenerateMwAddressProgramForDiscrete(srcModule, ref SrcStartingAddress, targetChannelLength, dddtIndex, targetModule.TargetModuleDeviceDDT, ref bitIndex, ref bitLength, ref wordToBitMapping, targetModuleCount, targetModule.TargetTopoAddress));
                }
                else
                {
                    dataMapping.Append(GenerateIwAddressProgramForDiscrete(srcModule, ref SrcStartingAddress, targetChannelLength, dddtIndex, targetModule.TargetModuleDeviceDDT, ref bitIndex, ref bitLength, ref wordToBitMapping, targetModuleCount, targetModule.TargetTopoAddress));
                }
                isFirstModule = false;
            }
            return dataMapping.ToString();
        }

        /// <summary>
        /// Returns the starting bit in the word for special modules; any other name keeps the bit
        /// index passed in, and later checks override earlier ones. Examples: 140DDM39000 starts
        /// its first target at bit 8 for input or bit 4 for output, and later targets at 0.
        /// 140DDO88500 output uses 10 and then 4. 140DAI75300 below Unity 13.1 alternates 8, 0, 8,
        /// 0 by list position.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private uint GetCustomBitIndex(string srcModuleName, HardwareReplacementConstants.Category category, uint bitIndex, bool bFirstTargetModule, 
            int targetModulePositionInList, int totalX80TargetModules)
        {
            var startingBitIndex = bitIndex;
            if(srcModuleName == "140DDM39000" )
            {
                if (category == HardwareReplacementConstants.Category.Input)
                {
                    startingBitIndex = bFirstTargetModule ? 8u : 0u;
                }
                else
                {
                    startingBitIndex = bFirstTargetModule ? 4u : 0u;
                }
            }
            if(srcModuleName == "140DDO88500" && category == HardwareReplacementConstants.Category.Output)
            {
                startingBitIndex = bFirstTargetModule ? 10u : 4u;
            }
            if(srcModuleName == "140DDI67300" && !bFirstTargetModule )
            {
                startingBitIndex = 8;
            }
            // For these names the 8/0 split applies only when there are exactly two targets; with
            // any other count, bitIndex carries over.
            if (srcModuleName == "140DDO84300" || srcModuleName == "140DRA84000" || srcModuleName == "140DAI74000")
            {
                if (totalX80TargetModules == 2)
                {
                    startingBitIndex = bFirstTargetModule ? 8u : 0u;
                }
            }
            if (srcModuleName == "140DAI75300")
            {
                if(UnityVersionNumber < HardwareReplacementConstants.UnityVersion_13_1)
                {
                    startingBitIndex = (targetModulePositionInList) % 2 == 0 ? 8u : 0u; 
                }

            }
            if (srcModuleName == "B809" || srcModuleName == "B817" ||
                srcModuleName == "B877" || srcModuleName == "B836")
            {
                if (totalX80TargetModules == 2)
                {
                    startingBitIndex = bFirstTargetModule ? 8u : 0u;
                }
            }

            return startingBitIndex;
        }
        /// <summary>
        /// Output from a memory word: each word is read into TempVar_Word with INT_TO_WORD, and
        /// WORD_TO_BIT then drives the target channels through "BITn =&gt; ..." outputs.
        /// targetChannelLength is the last channel index, and each pass moves the DDT index to the
        /// top of its range because GetWordAndBitMapping walks indices downward. Example: start 0
        /// and last index 15 give one pass at index 15, producing BIT0 =&gt; channel 15 through
        /// BIT15 =&gt; channel 0.
        /// </summary>
        private string GenerateMwAddressProgramForDiscrete(IModule srcModule, ref uint SrcStartingAddress, uint targetChannelLength, uint dddtIndex,
            string targetModuleDeviceDdtName, ref uint bitIndex, ref uint bitLength, ref StringBuilder wordToBitMapping, int targetModuleCount, string targetTopoAddress)
        {
            StringBuilder dataMapping = new StringBuilder();
            uint indexInDeviceDdt = 0;
            for (int i = GetLoopCount(targetChannelLength); i >= 1; i--)
            {
                // targetChannelLength never changes inside the loop, so every pass takes the same
                // branch. Last index 31 from start 0 gives indices 15 and then 31.
                if (targetChannelLength < 16)
                {
                    dddtIndex = dddtIndex + targetChannelLength;
                    indexInDeviceDdt = dddtIndex;
                }
                else
                {
                    dddtIndex = dddtIndex + 16;
                    indexInDeviceDdt = dddtIndex - 1;
                }
                var returnMapping = GetWordAndBitMapping(srcModule, ref targetChannelLength, targetModuleDeviceDdtName, "%MW", ref bitIndex, indexInDeviceDdt, targetModuleCount, targetTopoAddress);
                // For these names the new entries go in front of the pending list, so a later
                // target's bits come first in the WORD_TO_BIT call.
                if(srcModule.SrcModuleName == "140DDO84300" ||
                    srcModule.SrcModuleName == "140DRA84000" ||
                    srcModule.SrcModuleName == "B836")
                {
                    StringBuilder tempBuilder = new StringBuilder(wordToBitMapping.ToString());
                    wordToBitMapping.Clear();
                    wordToBitMapping.Append(returnMapping + tempBuilder);
                }
                else
                {
                    wordToBitMapping.Append(returnMapping);
                }
                // A word is emitted when 16 raw channels have built up, or on the last target even
                // if the word is only partly filled. After it is emitted, the next source word is
                // used, 16 channels are taken off bitLength (never below 0), the bit index
                // restarts at 0 and the pending list is cleared.
                if (bitLength % 16 == 0 || targetModuleCount == 0)
                {
                    string bitToWordVariableProgram =
                   "{WordVariable} := INT_TO_WORD(IN := %MW{MemoryAddress})".Replace("{MemoryAddress}", SrcStartingAddress.ToString());
                    bitToWordVariableProgram = bitToWordVariableProgram.Replace("{WordVariable}", "TempVar_Word");


                    string wordToBitFbProgram = ("WORD_TO_BIT (IN:= {WordVariable}, {WordToBitInstruction})").Replace("{WordVariable}", "TempVar_Word");
                    wordToBitFbProgram = wordToBitFbProgram.Replace("{WordToBitInstruction}", wordToBitMapping.ToString());

                    this.UpdateNewVariablelist("TempVar_Word", "WORD");

                    dataMapping.Append(bitToWordVariableProgram + ";" + Environment.NewLine);
                    dataMapping.Append(wordToBitFbProgram + ";" + Environment.NewLine);
                    dataMapping.Append(Environment.NewLine + Environment.NewLine);

                    SrcStartingAddress++;
                    bitLength = bitLength >= 16 ? bitLength - 16 : 0;
                    bitIndex = 0;
                    wordToBitMapping.Clear();
                }
            }
            return dataMapping.ToString();
        }

        /// <summary>
        /// Adds a name only if it is not there yet; registering the same name again with another
        /// type is ignored.
        /// </summary>
        private void UpdateNewVariablelist(string tempVariable, string dataType)
        {
            if (!this.NewVariablesList.ContainsKey(tempVariable))
            {
                NewVariablesList.Add(tempVariable, dataType);
            }
        }

        /// <summary>
        /// Returns the highest index of a 16-channel block that starts at the given index: 16 gives
        /// 31.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private uint GetMaxIndexOfWordRange(uint moduleStartingDddtIndex)
        {
            return moduleStartingDddtIndex + 16 - 1;
        }
        /// <summary>
        /// Input side: BIT_TO_WORD packs "BITn := channel" inputs into TempVar_Word, WORD_TO_INT
        /// turns it into TempVar_Int, and WRITE_INPUT_INT writes that to %IW&lt;address&gt;. Index
        /// stepping, flushing and reset work as in GenerateMwAddressProgramForDiscrete.
        /// </summary>
        private string GenerateIwAddressProgramForDiscrete(IModule srcModule, ref uint SrcStartingAddress, uint targetChannelLength, uint dddtIndex,
            string targetModuleDeviceDdtName, ref uint bitIndex, ref uint bitLength, ref StringBuilder bitToWordMapping, int targetModuleCount, string targetTopoAddress)
        {
            StringBuilder dataMapping = new StringBuilder();
            uint indexInDeviceDdt = 0;
            for (int i = GetLoopCount(targetChannelLength); i >= 1; i--)
            {
                if (targetChannelLength < 16)
                {
                    dddtIndex = dddtIndex + targetChannelLength;
                    indexInDeviceDdt = dddtIndex;
                }
                else
                {
                    dddtIndex = dddtIndex + 16;
                    indexInDeviceDdt = dddtIndex - 1;
                }
                var returnMapping = GetWordAndBitMapping(srcModule, ref targetChannelLength, targetModuleDeviceDdtName, "%IW", ref bitIndex, indexInDeviceDdt, targetModuleCount, targetTopoAddress);
                // && binds tighter than ||. Entries are put in front for 140DAI75300 or
                // 140DAI74000 only below Unity 13.1, and for B809, B817 and B877 at any version.
                if((srcModule.SrcModuleName == "140DAI75300" || srcModule.SrcModuleName == "140DAI74000") && 
                    UnityVersionNumber < HardwareReplacementConstants.UnityVersion_13_1 ||
                    (
                        srcModule.SrcModuleName == "B809" ||
                        srcModule.SrcModuleName == "B817" ||
                        srcModule.SrcModuleName == "B877")
                    )
                {
                    StringBuilder tempBuilder = new StringBuilder(bitToWordMapping.ToString());
                    bitToWordMapping.Clear();
                    bitToWordMapping.Append(returnMapping + tempBuilder);
                }
                else
                {
                    bitToWordMapping.Append(returnMapping);
                }
                // Same flush rule as the %MW generator: a full 16 channels, or the last target.
                if (bitLength % 16 == 0 || targetModuleCount == 0)
                {
                    string bitToWordVariableProgram =
                   "{WordVariable} := BIT_TO_WORD({BitToWordInstruction})".Replace("{WordVariable}", "TempVar_Word");
                    bitToWordVariableProgram = bitToWordVariableProgram.Replace("{BitToWordInstruction}", bitToWordMapping.ToString());

                    string wordToIntFbProgram =
                   "{IntVariable} := WORD_TO_INT(IN := {WordVariable})".Replace("{IntVariable}", "TempVar_Int");
                    wordToIntFbProgram = wordToIntFbProgram.Replace("{WordVariable}", "TempVar_Word");

                    string intToIwProgram =
                    "%IW{MemoryAddress} := WRITE_INPUT_INT(INP := {IntVariable})".Replace("{MemoryAddress}", SrcStartingAddress.ToString());
                    intToIwProgram = intToIwProgram.Replace("{IntVariable}", "TempVar_Int");

                    this.UpdateNewVariablelist("TempVar_Word", "WORD");
                    this.UpdateNewVariablelist("TempVar_Int", "INT");

                    dataMapping.Append(bitToWordVariableProgram + ";" + Environment.NewLine);
                    dataMapping.Append(wordToIntFbProgram + ";" + Environment.NewLine);
                    dataMapping.Append(intToIwProgram + ";" + Environment.NewLine);

                    dataMapping.Append(Environment.NewLine + Environment.NewLine);

                    SrcStartingAddress++;
                    bitLength = bitLength >= 16 ? bitLength - 16 : 0;
                    bitIndex = 0;
                    bitToWordMapping.Clear();
                }
            }
            return dataMapping.ToString();
        }

        /// <summary>
        /// Returns ceil(length / 16), and 0 for 0: 15 gives 1, 16 gives 1, 31 gives 2 and 33 gives
        /// 3.
        /// </summary>
        private int GetLoopCount(uint targetChannelLength)
        {
            int loopCount = 0;
            if (targetChannelLength == 0)
            {
                return loopCount;
            }
            if (targetChannelLength % 16 != 0)
            {
                int.TryParse(((targetChannelLength / 16) + 1).ToString(), out loopCount);
            }
            else
            {
                int.TryParse(((targetChannelLength / 16)).ToString(), out loopCount);
            }

            return loopCount;
        }

        /// <summary>
        /// Returns the argument list of one BIT_TO_WORD or WORD_TO_BIT call, one entry per channel.
        /// The bit index counts up from bitIndex, which is updated for the caller, while the
        /// channel index counts down from dddtIndex. channelLength is a last index and is only
        /// read. Output entries look like "BIT0 =&gt; D.DIS_CH_OUT[15].VALUE"; with mapping "%IW"
        /// they look like "BIT0 := D.DIS_CH_IN[15].VALUE".
        /// </summary>
        private string GetWordAndBitMapping(IModule srcModule, ref uint channelLength, string targetModuleDeviceDDT, string mapping, ref uint bitIndex, uint dddtIndex, int targetModuleCount, string targetTopoAddress)
        {
            StringBuilder dataMapping = new StringBuilder();
            string topoaddress = string.Empty;
            string variableType = "BIT{BitIndex} => {DddtPlaceHolder}.DIS_CH_OUT[{Index}].VALUE";
            if (QuantumToM340Conversion)
            {
                variableType = "BIT{BitIndex} => %Q{topoAddr}.{Index}";
                topoaddress = targetTopoAddress.Substring(targetTopoAddress.LastIndexOf('\\') + 1);
            }
            // The number of entries is numOfTimes + 1: last index 7 gives 8 entries and 15 gives
            // 16.
            uint numOfTimes = GetNumOfTimesToExecuteTheLoop(channelLength);
            if (mapping == "%IW")
            {
                variableType = "BIT{BitIndex} := {DddtPlaceHolder}.DIS_CH_IN[{Index}].VALUE";
                if (QuantumToM340Conversion)
                {
                    variableType = "BIT{BitIndex} := %I{topoAddr}.{Index}";
                }
            }
            // Countdown index used only for 140DDI67300: the first four entries of a non-final
            // target come from channels 3, 2, 1 and 0 of the last target in the list.
            int tempDddtIndexVar = 3;

            // 140DDI67300 ignores the channel length: it writes 16 entries while more targets
            // follow and 8 on the last target.
            if (srcModule.SrcModuleName == "140DDI67300")
            {
                uint temporaryNumOfTimes = 0;
                uint.TryParse((targetModuleCount > 0 ? 16 : 8).ToString(), out temporaryNumOfTimes);

                numOfTimes = temporaryNumOfTimes - 1;


            }
            for (uint i = 0; i <= numOfTimes; i++)
            {
                string instructions = variableType;
                instructions = instructions.Replace("{BitIndex}", bitIndex.ToString());
                instructions = instructions.Replace("{topoAddr}", topoaddress);

                // Trace for a non-final 140DDI67300 target: entries 1–4 use the last target's DDT
                // at indices 3 down to 0. When index 0 is used, dddtIndex is reset to 12, because
                // AdjustChannelLengthForSpecialModules returns 12 for this name and Input whatever
                // is passed, and is then decremented. The remaining 12 entries use this target's
                // indices 11 down to 0.
                if ((srcModule.SrcModuleName == "140DDI67300") && targetModuleCount > 0 && tempDddtIndexVar >= 0)
                {
                    instructions = instructions.Replace("{DddtPlaceHolder}", srcModule.TargetModuleInfolist[srcModule.TargetModuleInfolist.Count - 1].TargetModuleDeviceDDT);
                    instructions = instructions.Replace("{Index}", tempDddtIndexVar.ToString());
                    tempDddtIndexVar--;
                    if (tempDddtIndexVar < 0)
                    {
                        dddtIndex = AdjustChannelLengthForSpecialModules(srcModule.SrcModuleName, HardwareReplacementConstants.Category.Input, dddtIndex);
                    }

                }
                else
                {
                    instructions = instructions.Replace("{DddtPlaceHolder}", targetModuleDeviceDDT);
                    instructions = instructions.Replace("{Index}", dddtIndex.ToString());
                }
                // On the last target, most lists end without a trailing comma, but the
                // combinations below keep one on every entry.
                if (targetModuleCount == 0) // Last target module
                {

                    // These names with exactly two targets keep a comma after every entry,
                    // including the final one.
                    if ((srcModule.SrcModuleName == "140DDO84300" ||
                        srcModule.SrcModuleName == "140DRA84000" ||
                        srcModule.SrcModuleName == "140DAI74000" ||
                        srcModule.SrcModuleName == "B809" ||
                        srcModule.SrcModuleName == "B817" ||
                        srcModule.SrcModuleName == "B877" ||
                        srcModule.SrcModuleName == "B836") && srcModule.TargetModuleInfolist.Count == 2)
                    {
                        dataMapping.Append(instructions + "," + Environment.NewLine);
                    }
                    else if (srcModule.SrcModuleName == "140DAI75300" && 
                        srcModule.TargetModuleInfolist.Count == 4)
                    {
                        dataMapping.Append(instructions + "," + Environment.NewLine);
                    }
                    else
                    {
                        // Default for the last target: every entry but the final one gets a
                        // trailing comma.
                        dataMapping.Append(i + 1 <= numOfTimes ? instructions + "," + Environment.NewLine : instructions + Environment.NewLine);
                    }
                }
                else if (srcModule.SrcModuleName == "140DDM39000" || srcModule.SrcModuleName == "140DDO88500")
                {
                    // While more targets follow, these two names always end their entries with a
                    // comma, because the following targets add more bits to the same argument
                    // list.
                    dataMapping.Append(instructions + "," + Environment.NewLine);
                }
                else
                {
                    // Other non-final targets leave the comma off only at bit 15, the last slot of
                    // a word.
                    dataMapping.Append(bitIndex != 15 ? instructions + "," + Environment.NewLine : instructions + Environment.NewLine);
                }

                bitIndex++;
                dddtIndex--;
            }

            return dataMapping.ToString();
        }

        /// <summary>
        /// Returns the entry count minus one. Lengths above 16 give 15, i.e. 16 entries; 16 or less
        /// pass through unchanged, so 16 gives 17 entries.
        /// </summary>
        private uint GetNumOfTimesToExecuteTheLoop(uint moduleChannelLen)
        {
            if (moduleChannelLen > 16)
            {
                return 15;
            }
            else
            {
                return moduleChannelLen;
            }
        }
    }
}
