/*
 * Turns per-module channel layouts into structured-text statements that copy values between state
 * RAM addresses and topological module addresses, then wraps the result into program sections.
 * Callers pass one module at a time to GenerateLinkingCodeFromStateRamToTopologic, which routes by
 * Family and Type to one of four generators. Each generator fills a channel template once per
 * channel and appends a commented block to one of four shared builders. GetInputPrograms and
 * GetOutputPrograms then turn each non-empty builder into one program element. The builders are
 * never cleared, so one instance accumulates every module it has been given.
 */
using SOCUtility;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace HwIoModulesConverter
{
    public class StateRamToTopologicProgramGenerator
    {
        /// <summary>
        /// These builders are the only state shared between generation and retrieval: generators
        /// only append and the Get methods only read, so blocks appear in the order modules were
        /// passed in.
        /// </summary>
        public StringBuilder DiscreteModule_LinkinCode_Input = new StringBuilder();
        public StringBuilder DiscreteModule_LinkinCode_Output = new StringBuilder();
        public StringBuilder AnalogModule_LinkingCode_Input = new StringBuilder();
        public StringBuilder AnalogModule_LinkingCode_Output = new StringBuilder();
        /// <summary>
        /// Each generator copies one template and swaps {topoAddress}, {channelNum}, {stateRamAddr}
        /// and, in word forms, {BitNum} with string.Replace. Bit forms use one state RAM address
        /// per channel; word forms address one bit inside a state RAM word.
        /// </summary>
        const string discreteInputChannelBit = "%I{stateRamAddr} := WRITE_INPUT_EBOOL(INP := %I{topoAddress}.{channelNum});\n";
        const string discreteInputChannelWord = "%IW{stateRamAddr}.{BitNum} := WRITE_INPUT_EBOOL(INP := %I{topoAddress}.{channelNum});\n";
        const string discreteOutputChannelBit = "%Q{topoAddress}.{channelNum} := %M{stateRamAddr};\n";
        const string discreteOutputChannelWord = "%Q{topoAddress}.{channelNum} := %MW{stateRamAddr}.{BitNum};\n";
        const string analogInputChannelWord = "%IW{stateRamAddr} := WRITE_INPUT_INT(INP := %IW{topoAddress}.{channelNum});\n";
        const string analogOutputChannelWord = "%QW{topoAddress}.{channelNum} := %MW{stateRamAddr};\n";

        /// <summary>
        /// Filled only by GetInputPrograms and GetOutputPrograms, one name per non-empty builder
        /// per call, in the same order as the program strings that call returns.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public List<string> inputProgramNames { get; set; } = new List<string>();
        [ExcludeFromCodeCoverage]
        public List<string> outputProgramNames { get; set; } = new List<string>();

        /// <summary>
        /// Handles one module; a null module description returns without output or log, while
        /// moduleChannelInfo is used by the generators without a null check.
        /// </summary>
        public void GenerateLinkingCodeFromStateRamToTopologic(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            if (x80ModuleInfo == null)
            {
                return;
            }

            // The Family match is exact and case-sensitive; any other value, null included, is
            // only logged and produces no code.
            if (x80ModuleInfo.Family == "Analog")
            {
                GenerateLinkingCodeFromAnalogM340ToM580(moduleChannelInfo, x80ModuleInfo);
            }
            else if (x80ModuleInfo.Family == "Discrete")
            {
                GenerateLinkingCodeFromDiscreteM340ToM580(moduleChannelInfo, x80ModuleInfo);
            }
            else
            {
                LogManager.WriteMessage("Unhandled Family : " + x80ModuleInfo.Family);
            }
        }

        /// <summary>
        /// An "InOut" module runs the input generator first and then the output one, filling both
        /// discrete builders. Any other Type is skipped without a log message.
        /// </summary>
        private void GenerateLinkingCodeFromDiscreteM340ToM580(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            switch (x80ModuleInfo.Type)
            {
                case "Input":
                    GenerateLinkingCodeFromInputDiscreteM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    break;
                case "Output":
                    GenerateLinkingCodeFromOutputDiscreteM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    break;
                case "InOut":
                    GenerateLinkingCodeFromInputDiscreteM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    GenerateLinkingCodeFromOutputDiscreteM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same routing as the discrete case, but feeding the analog builders; unknown Type values
        /// are skipped silently.
        /// </summary>
        private void GenerateLinkingCodeFromAnalogM340ToM580(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            switch (x80ModuleInfo.Type)
            {
                case "Input":
                    GenerateLinkingCodeFromInputAnalogM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    break;
                case "Output":
                    GenerateLinkingCodeFromOutputAnalogM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    break;
                case "InOut":
                    GenerateLinkingCodeFromInputAnalogM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    GenerateLinkingCodeFromOutputAnalogM340ToM580(moduleChannelInfo, x80ModuleInfo);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Emits one word-to-word statement per input channel. Example: start 30, three channels
        /// and topo address 0.2 give %IW30, %IW31 and %IW32 from %IW0.2.0, %IW0.2.1 and %IW0.2.2.
        /// </summary>
        private void GenerateLinkingCodeFromInputAnalogM340ToM580(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            int channelNumber = 0;
            // Convert.ToInt32 turns a null string into 0, so a missing start or count fails the
            // gate below; non-numeric text throws FormatException.
            int nbOfInputWords = Convert.ToInt32(moduleChannelInfo.NbInputWords);
            int startInputWords = Convert.ToInt32(moduleChannelInfo.StartInputWords);
            int moduleNumberOfInputChannels = Convert.ToInt32(x80ModuleInfo.InChannelLength);
            // Keeps only the text after the last backslash; with no backslash LastIndexOf gives
            // -1, so the whole string is used.
            string topoAddress = moduleChannelInfo.ModuleTopoAddress.Substring(moduleChannelInfo.ModuleTopoAddress.LastIndexOf('\\') + 1);
            // The word count only gates generation; the number of lines comes from
            // InChannelLength. Without a positive start and count nothing is appended and nothing
            // is logged.
            if (startInputWords >= 1 && nbOfInputWords >= 1)
            {
                var generatedCode = $"(*Linking Code for Input {x80ModuleInfo.X80ModuleName}*)\n";
                // Channel and state RAM address advance together, one word per channel; a zero or
                // negative channel length still appends the header comment alone.
                while (moduleNumberOfInputChannels > 0)
                {
                    string linkCode = analogInputChannelWord;
                    linkCode = linkCode.Replace("{topoAddress}", topoAddress);
                    linkCode = linkCode.Replace("{channelNum}", channelNumber.ToString());
                    linkCode = linkCode.Replace("{stateRamAddr}", startInputWords.ToString());

                    moduleNumberOfInputChannels -= 1;
                    channelNumber += 1;
                    startInputWords += 1;
                    generatedCode = generatedCode + linkCode;
                }

                // The two trailing newlines keep this module's block apart from the next one in
                // the same builder.
                AnalogModule_LinkingCode_Input.Append(generatedCode + "\n\n");
            }
        }

        /// <summary>
        /// Mirror of the analog input generator, copying %MW state RAM words to module output
        /// words.
        /// </summary>
        private void GenerateLinkingCodeFromOutputAnalogM340ToM580(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            int channelNumber = 0;
            int nbOfOutputWords = Convert.ToInt32(moduleChannelInfo.NbOutputWords);
            int startOutputWords = Convert.ToInt32(moduleChannelInfo.StartOutputWords);
            int moduleNumberOfOutputChannels = Convert.ToInt32(x80ModuleInfo.OutChannelLength);
            string topoAddress = moduleChannelInfo.ModuleTopoAddress.Substring(moduleChannelInfo.ModuleTopoAddress.LastIndexOf('\\') + 1);
            // For "InOut" modules output channels are numbered from OutChannelIndex, e.g. index 4
            // with two output channels gives channels 4 and 5.
            if (x80ModuleInfo.Type == "InOut")
            {
                channelNumber = Convert.ToInt32(x80ModuleInfo.OutChannelIndex);
            }
            if (startOutputWords >= 1 && nbOfOutputWords >= 1)
            {
                var generatedCode = $"(*Linking Code for Output {x80ModuleInfo.X80ModuleName}*)\n";
                while (moduleNumberOfOutputChannels > 0)
                {
                    var linkCode = analogOutputChannelWord;
                    linkCode = linkCode.Replace("{topoAddress}", topoAddress);
                    linkCode = linkCode.Replace("{channelNum}", channelNumber.ToString());
                    linkCode = linkCode.Replace("{stateRamAddr}", startOutputWords.ToString());

                    moduleNumberOfOutputChannels -= 1;
                    channelNumber += 1;
                    startOutputWords += 1;
                    generatedCode = generatedCode + linkCode;
                }

                AnalogModule_LinkingCode_Output.Append(generatedCode + "\n\n");
            }
        }

        /// <summary>
        /// The byte layout is tried before the word layout, so when both starts are set the byte
        /// form wins; with neither, only a log line is written.
        /// </summary>
        private void GenerateLinkingCodeFromOutputDiscreteM340ToM580(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            int channelNumber = 0;
            int nbOfOutputBytes = Convert.ToInt32(moduleChannelInfo.NbOutputBytes);
            int startOutputBytes = Convert.ToInt32(moduleChannelInfo.StartOutputBytes);
            int nbOfOutputWords = Convert.ToInt32(moduleChannelInfo.NbOutputWords);
            int startOutputWords = Convert.ToInt32(moduleChannelInfo.StartOutputWords);
            int moduleNumberOfOutputChannels = Convert.ToInt32(x80ModuleInfo.OutChannelLength);
            string topoAddress = moduleChannelInfo.ModuleTopoAddress.Substring(moduleChannelInfo.ModuleTopoAddress.LastIndexOf('\\') + 1);

            //start channel number of output should be starting from output assembly    
            if (x80ModuleInfo.Type == "InOut")
            {
                channelNumber = Convert.ToInt32(x80ModuleInfo.OutChannelIndex);
            }

            // Example: start 200 with three channels drives channels 0, 1 and 2 from %M200, %M201
            // and %M202.
            if (startOutputBytes >= 1 && nbOfOutputBytes >= 1)
            {
                var generatedCode = $"(*Linking Code for Output {x80ModuleInfo.X80ModuleName}*)\n";
                while (moduleNumberOfOutputChannels > 0)
                {
                    var linkCode = discreteOutputChannelBit;
                    linkCode = linkCode.Replace("{topoAddress}", topoAddress);
                    linkCode = linkCode.Replace("{channelNum}", channelNumber.ToString());
                    linkCode = linkCode.Replace("{stateRamAddr}", startOutputBytes.ToString());

                    moduleNumberOfOutputChannels -= 1;
                    channelNumber += 1;
                    startOutputBytes += 1;
                    generatedCode = generatedCode + linkCode;
                }

                DiscreteModule_LinkinCode_Output.Append(generatedCode + "\n\n");
            }
            else if (startOutputWords >= 1 && nbOfOutputWords >= 1)
            {
                var generatedCode = $"(*Linking Code for Output {x80ModuleInfo.X80ModuleName}*)\n";
                // Packs 16 channels into each state RAM word; the word index moves on only when
                // the bit counter wraps from 15 to 0.
                int bitNumber = 0;
                while (moduleNumberOfOutputChannels > 0)
                {
                    var linkCode = discreteOutputChannelWord;
                    linkCode = linkCode.Replace("{topoAddress}", topoAddress);
                    linkCode = linkCode.Replace("{channelNum}", channelNumber.ToString());
                    linkCode = linkCode.Replace("{stateRamAddr}", startOutputWords.ToString());
                    linkCode = linkCode.Replace("{BitNum}", bitNumber.ToString());

                    moduleNumberOfOutputChannels -= 1;
                    channelNumber += 1;
                    bitNumber += 1;
                    // Example: start word 10 with 20 channels maps channels 0 to 15 onto %MW10.0
                    // to %MW10.15 and channels 16 to 19 onto %MW11.0 to %MW11.3. Bits restart at 0
                    // per module even when channels start at OutChannelIndex.
                    if (bitNumber == 16)
                    {
                        startOutputWords += 1;
                        bitNumber = 0;
                    }
                    generatedCode = generatedCode + linkCode;
                }

                DiscreteModule_LinkinCode_Output.Append(generatedCode + "\n\n");
            }
            else
            {
                // Reached when neither bytes nor words have a positive start and count; the module
                // gets no block.
                LogManager.WriteMessage("Unhandled Condition");
            }
        }

        /// <summary>
        /// Same byte-then-word choice as the discrete output generator, but channels always start
        /// at 0 and each value passes through WRITE_INPUT_EBOOL.
        /// </summary>
        private void GenerateLinkingCodeFromInputDiscreteM340ToM580(ModuleChannelInfo moduleChannelInfo, X80IoModuleData x80ModuleInfo)
        {
            int channelNumber = 0;
            int nbOfInputBytes = Convert.ToInt32(moduleChannelInfo.NbInputBytes);
            int startInputBytes = Convert.ToInt32(moduleChannelInfo.StartInputBytes);
            int nbOfInputWords = Convert.ToInt32(moduleChannelInfo.NbInputWords);
            int startInputWords = Convert.ToInt32(moduleChannelInfo.StartInputWords);
            int moduleNumberOfInputChannels = Convert.ToInt32(x80ModuleInfo.InChannelLength);
            string topoAddress = moduleChannelInfo.ModuleTopoAddress.Substring(moduleChannelInfo.ModuleTopoAddress.LastIndexOf('\\') + 1);
            // Example: start 100 with four channels writes %I100 to %I103 from channels 0 to 3.
            if (startInputBytes >= 1 && nbOfInputBytes >= 1)
            {
                var generatedCode = $"(*Linking Code for Input {x80ModuleInfo.X80ModuleName}*)\n";
                while (moduleNumberOfInputChannels > 0)
                {
                    var linkCode = discreteInputChannelBit;
                    linkCode = linkCode.Replace("{topoAddress}", topoAddress);
                    linkCode = linkCode.Replace("{channelNum}", channelNumber.ToString());
                    linkCode = linkCode.Replace("{stateRamAddr}", startInputBytes.ToString());

                    moduleNumberOfInputChannels -= 1;
                    channelNumber += 1;
                    startInputBytes += 1;
                    generatedCode = generatedCode + linkCode;
                }

                DiscreteModule_LinkinCode_Input.Append(generatedCode + "\n\n");
            }
            else if (startInputWords >= 1 && nbOfInputWords >= 1)
            {
                var generatedCode = $"(*Linking Code for Input {x80ModuleInfo.X80ModuleName}*)\n";
                // Bit numbering and word advance follow the output case: 16 channels per %IW word.
                int bitNumber = 0;
                while (moduleNumberOfInputChannels > 0)
                {
                    var linkCode = discreteInputChannelWord;
                    linkCode = linkCode.Replace("{topoAddress}", topoAddress);
                    linkCode = linkCode.Replace("{channelNum}", channelNumber.ToString());
                    linkCode = linkCode.Replace("{stateRamAddr}", startInputWords.ToString());
                    linkCode = linkCode.Replace("{BitNum}", bitNumber.ToString());

                    moduleNumberOfInputChannels -= 1;
                    channelNumber += 1;
                    bitNumber += 1;
                    if (bitNumber == 16)
                    {
                        startInputWords += 1;
                        bitNumber = 0;
                    }
                    generatedCode = generatedCode + linkCode;
                }

                DiscreteModule_LinkinCode_Input.Append(generatedCode + "\n\n");
            }
            else
            {
                LogManager.WriteMessage("Unhandled Condition");
            }
        }

        /// <summary>
        /// Builds one program per non-empty input builder, analog before discrete. Builders are not
        /// cleared, so a second call returns the same programs and adds the names to
        /// inputProgramNames again.
        /// </summary>
        public List<string> GetInputPrograms()
        {
            List<string> lstStProgram = new List<string>();

            if (AnalogModule_LinkingCode_Input.Length > 0)
            {
                lstStProgram.Add(GetProgramInStStructure(AnalogModule_LinkingCode_Input.ToString(), "Analog_Input"));
                inputProgramNames.Add(item: "Analog_Input");
            }

            if (DiscreteModule_LinkinCode_Input.Length > 0)
            {
                lstStProgram.Add(GetProgramInStStructure(DiscreteModule_LinkinCode_Input.ToString(), "Discrete_Input"));
                inputProgramNames.Add("Discrete_Input");
            }

            return lstStProgram;
        }

        /// <summary>
        /// Output counterpart of GetInputPrograms, with the same order and the same effect on its
        /// name list.
        /// </summary>
        public List<string> GetOutputPrograms()
        {
            List<string> lstStProgram = new List<string>();

            if (AnalogModule_LinkingCode_Output.Length > 0)
            {
                lstStProgram.Add(GetProgramInStStructure(AnalogModule_LinkingCode_Output.ToString(), "Analog_Output"));
                outputProgramNames.Add("Analog_Output");
            }

            if (DiscreteModule_LinkinCode_Output.Length > 0)
            {
                lstStProgram.Add(GetProgramInStStructure(DiscreteModule_LinkinCode_Output.ToString(), "Discrete_Output"));
                outputProgramNames.Add("Discrete_Output");
            }

            return lstStProgram;
        }

        /// <summary>
        /// Wraps the statements in a section on the MAST task; mappingData already ends in blank
        /// lines, so the closing STSource tag follows them directly.
        /// </summary>
        private string GetProgramInStStructure(string mappingData, string programName)
        {
            return $"<program>\n<identProgram name=\"{programName}\" type=\"section\" task=\"MAST\"></identProgram>\n<STSource>\n{mappingData}</STSource>\n</program>\n";
        }
    }
}
