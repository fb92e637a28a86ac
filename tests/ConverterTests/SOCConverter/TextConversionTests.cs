using SOCConverter;
using Xunit;

namespace ConverterTests.SOCConverter
{
    /// <summary>
    /// ST conversion as the program converter creates it per section (a new STConverter). A full
    /// Convert reaches the system bit handler, whose word list is named by a language resource
    /// (WPF), so only the steps before it are run here.
    /// </summary>
    public class TextConversionTests
    {
        [Theory]
        [InlineData("%MD10 := %MD20 + 1;", "%MD10")]
        [InlineData("IF A THEN %MF4 := 2.0; END_IF;", "%MF4")]
        public void OnlyAssignedDirectAddressesCountAsWritten(string statement, string written)
        {
            SOCConverterFixture.PrepareConfiguration();
            var converter = new STConverter();

            converter.GetStringsWhichNeedPushForInvalidDescriptor(statement);

            Assert.Equal(new[] { written }, converter.WriteDirectAddress);
        }
    }
}
