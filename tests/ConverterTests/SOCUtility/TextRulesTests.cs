using System.Collections.Generic;
using System.IO;
using SOCUtility;
using SOCUtility.Common;
using Xunit;

namespace ConverterTests.SOCUtility
{
    public class TextRulesTests
    {
        [Fact]
        public void ProgramWithCommentSeparation_SplitsProgramFromComments()
        {
            // Segments keep their source order. Comment segments keep their (* *) delimiters and
            // are marked false; program text is marked true.
            var parts = ProgramWithCommentSeparation.SeparateProgramAndComment("(*head*)a := 1;(* note *)b := 2;");

            Assert.Equal(new List<KeyValuePair<bool, string>>
            {
                new KeyValuePair<bool, string>(false, "(*head*)"),
                new KeyValuePair<bool, string>(true, "a := 1;"),
                new KeyValuePair<bool, string>(false, "(* note *)"),
                new KeyValuePair<bool, string>(true, "b := 2;"),
            }, parts);
        }

        /// <summary>
        /// Values are split into 16-bit words, most significant first. For example, UDINT 70000 is
        /// 0x00011170, giving 16#0001,16#1170, and REAL 1.5 is 0x3FC00000. T#1S becomes 1000 ms,
        /// written as 16#03e8. DATE and TOD keep their digits as written, so 2021-03-04 gives
        /// 16#2021,16#0304. STRING packs two characters per word and pads with 00; with msbSet the
        /// first word holds one character.
        /// </summary>
        [Theory]
        [InlineData("DINT", "-1", false, "16#FFFF,16#FFFF")]
        [InlineData("UDINT", "70000", false, "16#0001,16#1170")]
        [InlineData("REAL", "1.5", false, "16#3FC0,16#0000")]
        [InlineData("INT", "5", false, "16#0005")]
        [InlineData("INT", "-1", false, "16#FFFF")]
        [InlineData("WORD", "2#1010", false, "16#000A")]
        [InlineData("BOOL", "TRUE", false, "16#0001")]
        [InlineData("TIME", "T#1S", false, "16#0000,16#03e8")]
        [InlineData("DATE", "D#2021-03-04", false, "16#2021,16#0304")]
        [InlineData("TOD", "TOD#12:30:45", false, "16#1230,16#4500")]
        [InlineData("DINT", "16#1234_5678", false, "16#1234,16#5678")]
        [InlineData("STRING", "ABC", false, "16#4142,16#4300")]
        [InlineData("STRING", "AB", true, "16#41,16#4200")]
        public void SplittingInitialValue_SplitsTypedValueIntoWordsMostSignificantFirst(string type, string value, bool msbSet, string expectedWords)
        {
            var split = new SplittingInitialValue(type, value, msbSet);

            Assert.Equal(expectedWords.Split(','), split.MsbLsbList);
        }

        [Fact]
        public void Crc32Calculation_ComputesCrc32OfTheXmlTextWithTrailingNewline()
        {
            // A random name keeps concurrent runs from sharing a file, and the finally block
            // always deletes it.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            File.WriteAllText(path, "<root><a>1</a></root>");
            try
            {
                var crc = new Crc32Calculation();

                // zlib.crc32(b"<root><a>1</a></root>\n")
                Assert.Equal("0x8D4AF4C4", crc.ComputeCrc32(path));
                // A missing file gives an empty string rather than an exception.
                Assert.Equal(string.Empty, crc.ComputeCrc32(path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Theory]
        [InlineData("BME H58 4040", true)]
        [InlineData("BME P58 4040", false)]
        [InlineData("bme h58 4040", false)]
        public void ConverterSettingsManager_OnlyTheThreeHsbyCpusAreHsby(string cpu, bool isHsby)
        {
            var settings = new ConverterSettingsManager();

            // The CPU name is compared case-sensitively, so the lowercase form is not treated as
            // HSBY.
            settings.SetCpu(cpu);

            Assert.Equal(isHsby, settings.IsSelectedTargetCpuIsHsby);
        }

        [Fact]
        public void ConverterSettingsManager_ResetRestoresDefaultsButKeepsFlipFlopMode()
        {
            var settings = new ConverterSettingsManager();
            settings.SetDetailedModeOptions(global::SOCUtility.Constants.DetailedModeOptions.FixMissingffbs, true);
            settings.SetDetailedModeOptions(global::SOCUtility.Constants.DetailedModeOptions.FlipFlop, false);
            settings.SetDetailedModeOptions(global::SOCUtility.Constants.DetailedModeOptions.HandleReplaceAllRackWithBMERack, false);

            // The reset puts FixMissingffbs back to false and ReplaceAllRacksWithBME back to true.
            // The flip-flop setting stays as it was set before the reset (false).
            settings.ResetConversionMode();

            Assert.False(settings.FixMissingffbs);
            Assert.True(settings.ReplaceAllRacksWithBME);
            Assert.False(settings.FlipFLopMode);
        }
    }
}
