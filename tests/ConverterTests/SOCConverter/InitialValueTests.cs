using System.Linq;
using SOCConverter;
using UnityDataModel;
using UnityDataModelInterfaces.Constants;
using Xunit;

namespace ConverterTests.SOCConverter
{
    /// <summary>
    /// Start values of located variables as the hardware migration's InitialValueHandler splits
    /// them into the words of the model's new initial-value variables.
    /// </summary>
    [Collection(ModelBuildingCollection.Name)]
    public class InitialValueTests
    {
        [Fact]
        public void AnOddLengthStringGetsAWordForItsLastCharacter()
        {
            UnityModel model = SOCConverterFixture.BuildModel(
                "<FEFExchangeFile><IOConf><PLC><partItem family=\"Premium\" partNumber=\"TSXP574634M\" vendorName=\"v\" version=\"1.0\"/></PLC></IOConf><dataBlock/></FEFExchangeFile>");
            // A STRING[7] starting in a word's high byte, after a BYTE member: its value is packed
            // two characters a word from the start, so "ABCDEFG" takes four words.
            var text = new VariableInfo("Text", "STRING[7]", "STRING[7]", "ABCDEFG", "%MW10", string.Empty, ParentDataType.IsBasicType,
                new AddressInfo("%MW10", "STRING", true, false));

            new InitialValueHandler(model).HandleSingleElement(text);

            var words = ((ElementaryVariablesData)model.GetVariableInstancesData()).NewInitialValueVariables;
            Assert.Equal(new[] { "%MW10", "%MW11", "%MW12", "%MW13" }, words.Select(w => w.OldVariableAddress));
            Assert.Equal("16#4700", words.Last().Value);
        }
    }
}
