using System.Collections.Generic;
using HwIoModulesConverter.TopologicalAddressHandling;
using Moq;
using SOCUtility.TopoogicalAddrHandling;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using Xunit;
using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;

namespace ConverterTests.HwIoModulesConverter
{
    public class TopologicalAddressTests
    {
        /// <summary>
        /// A local bus is added only when its number is given. It is XBus for exactly "Premium" and
        /// XBusM580 for any other family.
        /// </summary>
        private static IUnityModel Model(string family, ushort? localBusNumber = null)
        {
            var buses = new Dictionary<BusCategory, List<IBus>>();
            if (localBusNumber.HasValue)
            {
                var bus = new Mock<IBus>();
                bus.Setup(b => b.BusNumber).Returns(localBusNumber.Value);
                buses[family == "Premium" ? BusCategory.XBus : BusCategory.XBusM580] = new List<IBus> { bus.Object };
            }

            var plc = new Mock<IPlc>();
            plc.Setup(p => p.BusesInPlc).Returns(buses);
            var model = new Mock<IUnityModel>();
            model.Setup(m => m.GetProjectFamily()).Returns(family);
            model.Setup(m => m.Plc).Returns(plc.Object);
            return model.Object;
        }

        [Fact]
        public void FullQuantumAddressSplitsIntoBusDropRackSlotChannelAndWord()
        {
            var values = new TopologicalAddrHandler(Model("Quantum")).GetTopoAddressValues(@"%IW\1.2\0.3.4.2");

            Assert.Equal((ushort)1, values.BusNum);
            Assert.Equal((ushort)2, values.DropNum);
            Assert.Equal((ushort)0, values.RackNum);
            Assert.Equal((ushort)3, values.ModuleSlotNum);
            Assert.Equal((ushort)4, values.ChannelNumber);
            Assert.Equal("2", values.DiscreteWordRefNumber);
            Assert.Equal("%IW", values.TopoRefType);
            Assert.Equal(HardwareReplacementConstants.Category.Input, values.Category);
        }

        [Fact]
        public void ShortPremiumAddressTakesLocalBusAndDropZero()
        {
            // The short form has no bus or drop, so the bus is taken from the local bus (0) and
            // the drop is 0. The address then gives rack 1, slot 3, channel 5.
            var values = new TopologicalAddrHandler(Model("Premium", 0)).GetTopoAddressValues("%Q1.3.5");

            Assert.Equal((ushort)0, values.BusNum);
            Assert.Equal((ushort)0, values.DropNum);
            Assert.Equal((ushort)1, values.RackNum);
            Assert.Equal((ushort)3, values.ModuleSlotNum);
            Assert.Equal((ushort)5, values.ChannelNumber);
            Assert.Equal(HardwareReplacementConstants.Category.Output, values.Category);
        }

        [Fact]
        public void PremiumModuleErrorAddressReadsAsChannelZero()
        {
            // The module error bit is read as channel 0 of slot 3.
            var values = new TopologicalAddrHandler(Model("Premium", 0)).GetTopoAddressValues("%I1.3.MOD.ERR");

            Assert.Equal((ushort)3, values.ModuleSlotNum);
            Assert.Equal((ushort)0, values.ChannelNumber);
        }

        [Theory]
        [InlineData("Premium", "%I1.3.5.1")]   // Premium: only the .0 sub-address is a channel
        [InlineData("Quantum", "%IW1.2.3")]    // short form without a local bus
        [InlineData("Quantum", @"%IW\1.2\0.3")] // too few components
        public void AddressThatIsNoChannelGivesNoValues(string family, string address)
        {
            // These addresses give null, not an exception.
            Assert.Null(new TopologicalAddrHandler(Model(family, family == "Premium" ? (ushort?)0 : null)).GetTopoAddressValues(address));
        }

        [Theory]
        [InlineData(HardwareReplacementConstants.Category.Input, HardwareReplacementConstants.ModuleFamily.Analog, "ANA_CH_IN")]
        [InlineData(HardwareReplacementConstants.Category.Output, HardwareReplacementConstants.ModuleFamily.Analog, "ANA_CH_OUT")]
        [InlineData(HardwareReplacementConstants.Category.Input, HardwareReplacementConstants.ModuleFamily.Discrete, "DIS_CH_IN")]
        [InlineData(HardwareReplacementConstants.Category.Output, HardwareReplacementConstants.ModuleFamily.Discrete, "DIS_CH_OUT")]
        [InlineData(HardwareReplacementConstants.Category.Input, HardwareReplacementConstants.ModuleFamily.Expert, "")]
        public void ChannelTypeNameFollowsFamilyAndDirection(HardwareReplacementConstants.Category category,
            HardwareReplacementConstants.ModuleFamily family, string expected)
        {
            // Families without a channel type, such as Expert, give an empty string.
            Assert.Equal(expected, new TopologicalAddrHandler(Model("Quantum")).GetChannelTypeName(category, family));
        }

        [Fact]
        public void AnalogAliasPointsTheChannelValueAtTheVariable()
        {
            // Channel 2 becomes the outer "[2]" element.
            var alias = new AliasObjectData(HardwareReplacementConstants.Category.Input, 2,
                "IW_1_2_0_3_2", @"%IW\1.2\0.3.2", HardwareReplacementConstants.ModuleFamily.Analog, false);

            string xml = new TopologicalAddrHandler(Model("Quantum")).GetXmlStringForAliasInstance(alias, HardwareReplacementConstants.ModuleFamily.Analog);

            // The comparison is exact, including the spaces around "=" in the VALUE element.
            Assert.Equal("<instanceElementDesc name=\"[2]\"><instanceElementDesc name=\"ANA\"><instanceElementDesc name = \"VALUE\" >" +
                "<attribute name=\"Alias\" value=\"IW_1_2_0_3_2\"></attribute></instanceElementDesc></instanceElementDesc></instanceElementDesc>", xml);
        }

        /// <summary>
        /// The name is an underscore followed by the address, with "%" dropped and dots and
        /// backslashes turned into underscores.
        /// </summary>
        [Theory]
        [InlineData(@"%IW\1.2\0.3.1.0", "_IW_1_2_0_3_1")] // trailing .0 dropped
        [InlineData("%I0.3.1.0", "_I0_3_1")]
        [InlineData("%I0.3.1.0:8", "_I0_3_1_8")]         // array length kept, .0 before it dropped
        [InlineData("%QW2.4.1", "_QW2_4_1")]
        public void VariableNameIsDerivedFromTheAddress(string address, string expected)
        {
            Assert.Equal(expected, new DirectTopoVariableNameGen().GetVariableNameForDirectTopoAddress(address, new List<IVariable>()));
        }

        [Fact]
        public void VariableNameTakenByAnExistingVariableGetsASuffix()
        {
            // The lower-case name still clashes with "_QW2_4_1", so the clash check ignores case
            // and the generator appends "_1".
            var existing = new Mock<IVariable>();
            existing.Setup(v => v.Name).Returns("_qw2_4_1");

            string name = new DirectTopoVariableNameGen().GetVariableNameForDirectTopoAddress("%QW2.4.1", new List<IVariable> { existing.Object });

            Assert.Equal("_QW2_4_1_1", name);
        }
    }
}
