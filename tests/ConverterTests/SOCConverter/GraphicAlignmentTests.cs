using System.Collections.Generic;
using System.Xml;
using Moq;
using SOCConverter;
using SOCConverter.LDConversion;
using SOCUtility;
using UnityDataModelInterfaces;
using Xunit;

namespace ConverterTests.SOCConverter
{
    /// <summary>
    /// LD alignment helpers of the LD converter handed out by SOCConverterManager: cell widths of
    /// the rung elements and the element that ends at a column.
    /// </summary>
    [Collection(ModelBuildingCollection.Name)]
    public class GraphicAlignmentTests
    {
        /// <summary>
        /// Widths in cells: contact 1, HLink its nbCells, FFBBlock 2, operateBlock its width,
        /// shortCircuit the sum of its children (2 + 1), VLink 1.
        /// </summary>
        private const string TypeLine =
            "<typeLine><contact/><HLink nbCells=\"3\"/><FFBBlock/><operateBlock width=\"4\"/>" +
            "<shortCircuit><HLink nbCells=\"2\"/><contact/></shortCircuit><VLink/><coil/></typeLine>";

        /// <summary>
        /// An element counts only at its last column. Column 5 lies inside FFBBlock (columns 5..6),
        /// so it gives null.
        /// </summary>
        [Theory]
        [InlineData(1, "contact")]
        [InlineData(4, "HLink")]
        [InlineData(6, "FFBBlock")]
        [InlineData(10, "operateBlock")]
        [InlineData(13, "shortCircuit")]
        [InlineData(14, "VLink")]
        [InlineData(5, null)]
        public void ElementEndingAtAColumnIsFoundFromTheCellWidths(int column, string expectedElement)
        {
            SOCConverterFixture.PrepareConfiguration();
            var ldConverter = (LDConverter)((SOCConverterManager)SOCConverterManager.GetSOCConverterManager()).GetLDConverter();
            var doc = new XmlDocument();
            doc.LoadXml(TypeLine);

            XmlNode node = ldConverter.LdVerticalAlignment.GetNodeAtPostion(column, doc.DocumentElement);

            Assert.Equal(expectedElement, node?.Name);
        }

        /// <summary>
        /// Subclass only to reach the protected UpdateNodeWidth.
        /// </summary>
        private sealed class PaddingProbe : LdVerticalAlignment
        {
            public PaddingProbe(LDConverter ldConverter) : base(ldConverter) { }

            public void Pad(XmlNode child, int padding) => UpdateNodeWidth(child, null, 0, padding, false);
        }

        [Fact]
        public void PaddingForAShortCircuitWidensTheLinkBeforeIt()
        {
            SOCConverterFixture.PrepareConfiguration();
            var ldConverter = (LDConverter)((SOCConverterManager)SOCConverterManager.GetSOCConverterManager()).GetLDConverter();
            var doc = new XmlDocument();
            doc.LoadXml("<typeLine><contact/><HLink nbCells=\"2\"/><shortCircuit><contact/></shortCircuit><coil/></typeLine>");

            // Padding for a shortCircuit goes to the HLink before it: 2 + 3 = 5 cells.
            new PaddingProbe(ldConverter).Pad(doc.DocumentElement.SelectSingleNode("shortCircuit"), 3);

            Assert.Equal("5", doc.DocumentElement.SelectSingleNode("HLink").Attributes["nbCells"].Value);
        }

        [Fact]
        public void LongTagsThatShortenToATakenNameGetDistinctNamesWithinTheLimit()
        {
            var variables = new Mock<IVariableInstancesData>();
            variables.Setup(v => v.UnityElmentaryVariables).Returns(new List<IVariable> { Mock.Of<IVariable>(v => v.Name == "VeryLongBaseVariableNameNumb__I3") });
            variables.Setup(v => v.ConverterAddedVariables).Returns(new Dictionary<string, IVariable>());
            ISOCUtilityManager utility = SOCUtilityManager.GetSOCUtility();
            IUnityModel previous = utility.UnityModel;
            // The utility manager is process-wide, so the model is swapped for this test and put
            // back in finally for the other tests.
            utility.UpdateUnityModel(Mock.Of<IUnityModel>(m => m.GetVariableInstancesData() == variables.Object));
            try
            {
                var modifier = new VariableTagModifier();

                // Both results are 32 characters. The base is cut back to fit the suffix, and the
                // index rises with each call, first _1 and then _2.
                Assert.Equal("VeryLongBaseVariableNameNu__I3_1", modifier.GetNewVariableNameIndexVar("VeryLongBaseVariableNameNumber1__I3", "VeryLongBaseVariableNameNumber1"));
                Assert.Equal("VeryLongBaseVariableNameNu__I3_2", modifier.GetNewVariableNameIndexVar("VeryLongBaseVariableNameNumber2__I3", "VeryLongBaseVariableNameNumber2"));
            }
            finally
            {
                utility.UpdateUnityModel(previous);
            }
        }
    }
}
