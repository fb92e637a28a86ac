using System.Collections.Generic;
using System.Linq;
using UnityDataModel.HardwareReplacementToX80;
using Xunit;
using static SOCInterfaces.SharedConstants;
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;
using ProjectTypes = SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes;

namespace ConverterTests.UnityDataModel
{
    /// <summary>
    /// Rules of the X80 hardware replacement model (Bus, Drop, Rack, Module).
    /// </summary>
    public class X80ReplacementModelTests
    {
        /// <summary>
        /// Every helper module shares one topological address, so only the offsets and register
        /// flags vary between cases.
        /// </summary>
        private static Module QuantumModule(string name, ushort inOffset, ushort outOffset, ushort inRegister, ushort outRegister)
        {
            return new Module(ModuleFamily.Discrete, name, @"\1.1\1.2", inOffset, outOffset, inRegister, outRegister, "Quantum", false);
        }

        /// <summary>
        /// A nonzero input offset alone gives Input, a nonzero output offset alone gives Output,
        /// and both give InOut. 140DDO88500 is the exception and stays Output even with both
        /// offsets set.
        /// </summary>
        [Theory]
        [InlineData("140DDI35300", 1, 0, Category.Input)]
        [InlineData("140DDO35300", 0, 9, Category.Output)]
        [InlineData("140DDM39000", 1, 9, Category.InOut)]
        [InlineData("140DDO88500", 1, 9, Category.Output)]   // always an output module
        public void QuantumModuleCategoryComesFromItsReferenceOffsets(string name, ushort inOffset, ushort outOffset, Category expected)
        {
            Assert.Equal(expected, QuantumModule(name, inOffset, outOffset, 0, 0).Category);
        }

        /// <summary>
        /// A register flag of 1 selects bit mapping (%I, %M), and 0 selects word mapping (%IW, %MW)
        /// for the same category.
        /// </summary>
        [Theory]
        [InlineData(1, 0, 1, 0, Category.Input, "%I")]
        [InlineData(1, 0, 0, 0, Category.Input, "%IW")]
        [InlineData(0, 9, 0, 1, Category.Output, "%M")]
        [InlineData(0, 9, 0, 0, Category.Output, "%MW")]
        public void RegisterFlagChoosesBitOrWordMapping(ushort inOffset, ushort outOffset, ushort inRegister, ushort outRegister, Category category, string mapping)
        {
            Assert.Equal(mapping, QuantumModule("140DDI35300", inOffset, outOffset, inRegister, outRegister).GetMapping(category));
        }

        /// <summary>
        /// Premium modules ignore the offsets. The category follows the name prefix, and the
        /// mapping type follows the family: Discrete gives EBOOL, Analog gives INT.
        /// </summary>
        [Theory]
        [InlineData("TSXDEY16D2", ModuleFamily.Discrete, Category.Input, MappingType.EBOOL)]
        [InlineData("TSXASY410", ModuleFamily.Analog, Category.Output, MappingType.INT)]
        public void PremiumModuleTakesCategoryFromPrefixAndMappingFromFamily(string name, ModuleFamily family, Category category, MappingType mappingType)
        {
            var module = new Module(family, name, @"\0.0\0.2", 0, 0, 0, 0, "Premium", false);
            Assert.Equal((category, mappingType), (module.Category, module.MappingType));
        }

        /// <summary>
        /// Only "1" means BCD and "0" means binary. A null input mode leaves the type at None.
        /// </summary>
        [Theory]
        [InlineData("1", "0", RegisterType.Bcd)]
        [InlineData("0", "0", RegisterType.Binary)]
        [InlineData(null, "0", RegisterType.None)]
        public void ConversionModeOneMeansBcd(string modeIn, string modeOut, RegisterType expected)
        {
            var module = QuantumModule("140DDI35300", 1, 0, 1, 0);
            module.SetRegisterType(modeIn, modeOut);
            Assert.Equal(expected, module.RegisterType);
        }

        /// <summary>
        /// Only Quantum ERIO drops and 800 I/O drops get a default replacement. Other part numbers,
        /// including Premium local drops, default to No_Replacement.
        /// </summary>
        [Theory]
        [InlineData("QuantumDropforERIO", ReplacementType.EioQuantum)]
        [InlineData("800IODrop", ReplacementType.EioX80)]
        [InlineData("SymaxDrop", ReplacementType.No_Replacement)]
        [InlineData("PremiumDropforlocal", ReplacementType.No_Replacement)]
        public void DropDefaultReplacementFollowsItsPartNumber(string partNumber, ReplacementType expected)
        {
            Assert.Equal(expected, new Drop(partNumber, 1, @"\1.1", string.Empty, 15.0).ReplacementType);
        }

        /// <summary>
        /// An assignment goes only into a program already set for its category. The output link has
        /// no program, so no output entry is created.
        /// </summary>
        [Fact]
        public void StateRamLinksBecomeAssignmentsInTheDropProgramOfTheirCategory()
        {
            var drop = new Drop("QuantumDropforRIO", 1, @"\1.1", string.Empty, 15.0);
            drop.SetStProgram(Category.Input, "Drop1_In", string.Empty);
            drop.CreateTopoAddrToStateRamlinking(@"%IW\1.1\1.2.1", "Var1", Category.Input, "%MW5");
            drop.CreateTopoAddrToStateRamlinking(@"%QW\1.1\1.3.1", "Var2", Category.Output, "%MW9");
            drop.GenerateTopologicalAddressStProgram();
            Assert.Contains("Var1 := %MW5;", drop.StProgramsOfDrop[Category.Input].ProgramData);
            Assert.False(drop.StProgramsOfDrop.ContainsKey(Category.Output));
        }

        /// <summary>
        /// Linking code is keyed by address, and only the first code given for an address is kept.
        /// </summary>
        [Fact]
        public void ModuleErrorLinkingCodeIsAddedOncePerAddress()
        {
            var drop = new Drop("QuantumDropforRIO", 1, @"\1.1", string.Empty, 15.0);
            drop.SetStProgram(Category.Input, "Drop1_In", string.Empty);
            drop.AddModuleErrChannelErrLinkingCode("%I1.2.MOD.ERR", "Err1 := 1;", Category.Input);
            drop.AddModuleErrChannelErrLinkingCode("%I1.2.MOD.ERR", "Err2 := 1;", Category.Input);
            drop.AddModErrorChannelErrStProgramToDrop();
            string program = drop.StProgramsOfDrop[Category.Input].ProgramData;
            Assert.Contains("Err1 := 1;", program);
            Assert.DoesNotContain("Err2", program);
        }

        /// <summary>
        /// The lookup ignores case and a trailing ".0" before the array length. A different channel
        /// number is not found.
        /// </summary>
        [Theory]
        [InlineData(@"%IW\1.1\1.2.1.0:4", true)]
        [InlineData(@"%iw\1.1\1.2.1:4", true)]
        [InlineData(@"%IW\1.1\1.2.2:4", false)]
        public void ArrayTopoAddressProgramIsFoundWithOrWithoutDotZero(string address, bool exists)
        {
            var drop = new Drop("QuantumDropforRIO", 1, @"\1.1", string.Empty, 15.0);
            drop.AddDirectTopoAddrWithArrayStProgram(@"%IW\1.1\1.2.1:4", "x := 1;");
            Assert.Equal(exists, drop.DoesStProgramExistsForDirectTopoAddrWithArray(address));
        }

        /// <summary>
        /// A later No_Replacement for drop 4 removes it, so only drop 3 stays marked as converted.
        /// </summary>
        [Fact]
        public void DropIsMarkedConvertedUnlessLeftWithoutReplacement()
        {
            var bus = new Bus("LocalQuantumBus", 1);
            bus.UpdateTopoAddrOfDropConverted(3, ReplacementType.EioX80);
            bus.UpdateTopoAddrOfDropConverted(4, ReplacementType.EioX80);
            bus.UpdateTopoAddrOfDropConverted(4, ReplacementType.No_Replacement);
            Assert.Equal(new ushort[] { 3 }, bus.TopoAddrOfDropConverted);
        }

        /// <summary>
        /// The non-auxiliary rack at position 0 is the main primary rack and reserves no number.
        /// Other positions reserve their own number unless the rack is auxiliary. A non-X80 rack
        /// away from position 0 gets no replacement.
        /// </summary>
        [Theory]
        [InlineData("TSXRKY8EX", @"\0.0\0", 0, false, true, ReplacementType.EioX80, new int[0])]
        [InlineData("TSXRKY8EX", @"\0.1\0", 1, false, false, ReplacementType.No_Replacement, new[] { 1 })]
        [InlineData("BMXXBP0800", @"\0.2\0", 2, false, false, ReplacementType.EioX80, new[] { 2 })]
        [InlineData("TSXRKY8EX", @"\0.1\0", 1, true, false, ReplacementType.No_Replacement, new int[0])]
        public void RackDefaultsAndReservedRackNumbers(string partNumber, string topo, int position, bool auxiliary, bool mainRack, ReplacementType replacement, int[] reserved)
        {
            var rack = new Rack(partNumber, topo, position, 15.0, ProjectTypes.PremiumUnityToM580Unity, auxiliary);
            Assert.Equal((mainRack, replacement), (rack.MainPrimaryRack, rack.ReplacementType));
            Assert.Equal(reserved, rack.M580ReservedRackNumbers);
        }

        [Theory]
        [InlineData("BMXXBP0600")]
        [InlineData("BMEXBP0600")]
        [InlineData("BMEXBP0602")]
        public void SixSlotX80RacksOfferElevenQuantumSlots(string x80Rack)
        {
            // All three six-slot X80 rack part numbers yield 11 slots for a Quantum configuration.
            var rack = new Rack("140XBP00600", @"\1.1\1", 1, 15.0, ProjectTypes.QuantumUnityToM580Unity);
            Assert.Equal(11, rack.GetAvailableSlotsOfX80RackForQuantumCOnfiguration(x80Rack));
        }

        /// <summary>
        /// 140DDO35300 has one replacement choice at version 15.0 and two at 15.2.
        /// </summary>
        [Theory]
        [InlineData(15.0, 1)]
        [InlineData(15.2, 2)]
        public void ReplacementChoicesDependOnTheUnityVersion(double version, int choices)
        {
            var drop = new Drop("QuantumDropforRIO", 1, @"\1.1", string.Empty, version);
            Assert.Equal(choices, drop.ModuleWithMultipleReplacementChoicesWrtUnityVersion["140DDO35300"].Count);
        }

        /// <summary>
        /// The module is registered before the selection is made. With Rio the selection is ignored
        /// and the default BMXDDI3202K stays.
        /// </summary>
        [Theory]
        [InlineData(ReplacementType.EioX80, "BMXDDI1602")]
        [InlineData(ReplacementType.Rio, "BMXDDI3202K")]
        public void UserChoiceAppliesOnlyWhenReplacingWithX80(ReplacementType replacementType, string expected)
        {
            var drop = new Drop("QuantumDropforRIO", 1, @"\1.1", string.Empty, 15.0);
            drop.UpdateRepoOfModuleWithMultipleReplacementOption("140DDI35300", 15.0);
            drop.SetReplacementType(replacementType);
            drop.UpdateSelectionForModuleWithMultipleReplacementChoices(new Dictionary<string, string> { { "140DDI35300", "BMXDDI1602" } });
            Assert.Equal(expected, drop.ModuleWithMultipleReplacementChoices["140DDI35300"]);
        }

        /// <summary>
        /// Each error is wrapped as "\n{ convError('...');}", and a repeated message is stored only
        /// once.
        /// </summary>
        [Fact]
        public void ConversionErrorsAreWrappedAndKeptOnce()
        {
            var report = new HwMigrationReportRepository();
            report.AddHwMigrationConvError("bad rack");
            report.AddHwMigrationConvError("bad rack");
            Assert.Equal("\n{ convError('bad rack');}", Assert.Single(report.HwMigrationConvError));
        }
    }
}
