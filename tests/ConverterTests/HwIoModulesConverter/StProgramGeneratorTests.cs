using System.Collections.Generic;
using HwIoModulesConverter;
using Moq;
using SOCUtility.TopoogicalAddrHandling;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using Xunit;

namespace ConverterTests.HwIoModulesConverter
{
    public class StProgramGeneratorTests
    {
        /// <summary>
        /// All programs of one direction are joined, so the asserts can find text across program
        /// boundaries.
        /// </summary>
        private static string Generate(ModuleChannelInfo channels, X80IoModuleData module, bool input)
        {
            var generator = new StateRamToTopologicProgramGenerator();
            generator.GenerateLinkingCodeFromStateRamToTopologic(channels, module);
            return input ? string.Concat(generator.GetInputPrograms()) : string.Concat(generator.GetOutputPrograms());
        }

        [Fact]
        public void DiscreteInputWordsPackSixteenChannelsPerWord()
        {
            // 20 channels packed 16 per word from %IW10. Channel 15 is %IW10.15, channel 16 starts
            // %IW11.0, and channel 19 ends at %IW11.3.
            var channels = new ModuleChannelInfo { ModuleTopoAddress = @"\0.0\2.3", StartInputWords = "10", NbInputWords = "2", StartInputBytes = "0", NbInputBytes = "0" };
            var module = new X80IoModuleData("BMXDDI3202K", 1, inChannelLength: "20", family: "Discrete", type: "Input");

            string st = Generate(channels, module, true);

            Assert.StartsWith("<program>\n<identProgram name=\"Discrete_Input\" type=\"section\" task=\"MAST\"></identProgram>\n<STSource>\n(*Linking Code for Input BMXDDI3202K*)\n", st);
            Assert.Contains("%IW10.15 := WRITE_INPUT_EBOOL(INP := %I2.3.15);\n%IW11.0 := WRITE_INPUT_EBOOL(INP := %I2.3.16);\n", st);
            Assert.Contains("%IW11.3 := WRITE_INPUT_EBOOL(INP := %I2.3.19);\n", st);
            Assert.DoesNotContain("%IW11.4", st);
        }

        [Fact]
        public void DiscreteOutputBytesWinAndInOutStartsAtTheOutputIndex()
        {
            // Output bytes and words are both given. The bytes (%M5) are used, and numbering
            // starts at outChannelIndex 8, not 0.
            var channels = new ModuleChannelInfo { ModuleTopoAddress = @"\0.0\1.4", StartOutputBytes = "5", NbOutputBytes = "1", StartOutputWords = "7", NbOutputWords = "1",
                StartInputBytes = "0", NbInputBytes = "0", StartInputWords = "0", NbInputWords = "0" };
            var module = new X80IoModuleData("BMXDDM16022", 1, inChannelLength: "8", outChannelLength: "2", family: "Discrete", type: "InOut", outChannelIndex: "8");

            // 2 output channels from %M5: %Q1.4.8 := %M5, %Q1.4.9 := %M6.
            Assert.Contains("(*Linking Code for Output BMXDDM16022*)\n%Q1.4.8 := %M5;\n%Q1.4.9 := %M6;\n", Generate(channels, module, false));
        }

        [Fact]
        public void AnalogChannelsTakeOneStateRamWordEach()
        {
            // Each analog channel takes one word. The outputs are numbered from outChannelIndex 2,
            // so %MW200 feeds %QW0.5.2.
            var channels = new ModuleChannelInfo { ModuleTopoAddress = @"\0.0\0.5", StartInputWords = "100", NbInputWords = "2", StartOutputWords = "200", NbOutputWords = "2" };
            var module = new X80IoModuleData("BMXAMM0600", 1, inChannelLength: "2", outChannelLength: "2", family: "Analog", type: "InOut", outChannelIndex: "2");

            var generator = new StateRamToTopologicProgramGenerator();
            generator.GenerateLinkingCodeFromStateRamToTopologic(channels, module);

            Assert.Contains("%IW100 := WRITE_INPUT_INT(INP := %IW0.5.0);\n%IW101 := WRITE_INPUT_INT(INP := %IW0.5.1);\n", generator.AnalogModule_LinkingCode_Input.ToString());
            Assert.Contains("%QW0.5.2 := %MW200;\n%QW0.5.3 := %MW201;\n", generator.AnalogModule_LinkingCode_Output.ToString());
        }

        [Fact]
        public void ArrayAddressSpreadOverTwoModulesGetsOneShiftedLoopPerModule()
        {
            // The 24-element array %I0.3.0:24 covers 8 channels of the first module and 16 of the
            // second. The second loop is shifted by the first module's 8.
            var first = new Mock<ITargetModuleInfo>();
            first.Setup(t => t.InChannelLength).Returns(8u);
            first.Setup(t => t.TargetModuleDeviceDDT).Returns("DDT_A");
            var second = new Mock<ITargetModuleInfo>();
            second.Setup(t => t.InChannelLength).Returns(16u);
            second.Setup(t => t.TargetModuleDeviceDDT).Returns("DDT_B");
            var module = new Mock<IModule>();
            module.Setup(m => m.TargetModuleInfolist).Returns(new List<ITargetModuleInfo> { first.Object, second.Object });
            var varInfo = new TopoAddrVarInfo("I0_3_0_24", "DDT_A", "ARRAY[0..23] OF EBOOL", 0,
                HardwareReplacementConstants.Category.Input, HardwareReplacementConstants.ModuleFamily.Discrete);

            string st = DirectTopoAddressProgramGenerator.GetLinkingCodeForDirectTopoAddrArrayWithDddt("%I0.3.0:24", varInfo, module.Object);

            Assert.Equal("FOR i := 0 to 7 DO\nI0_3_0_24[i] := DDT_A.DIS_CH_IN[i].VALUE;\nEND_FOR;\n" +
                         "FOR i := 0 to 15 DO\nI0_3_0_24[i + 8] := DDT_B.DIS_CH_IN[i].VALUE;\nEND_FOR;\n", st);
            // The list is static and so shared across calls. It stays empty here because 8 + 16
            // matches the array length 24.
            Assert.Empty(DirectTopoAddressProgramGenerator.TokenWithForLoopMismatch);
        }
    }
}
