using System.Collections.Generic;
using ConverterTests.SOCConverter;
using ConverterTests.UnityDataModel;
using HwIoModulesConverter;
using Moq;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using Xunit;
using static SOCInterfaces.SharedConstants;
using static SOCUtility.Constants.EnumConstants;
using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;

namespace ConverterTests.HwIoModulesConverter
{
    public class HardwareMappingTests
    {
        // A model whose PLC has no buses: enough for the rules that only count free numbers.
        private static IUnityModel EmptyModel()
        {
            var plc = new Mock<IPlc>();
            plc.Setup(p => p.BusesInPlc).Returns(new Dictionary<BusCategory, List<IBus>>());
            var model = new Mock<IUnityModel>();
            model.Setup(m => m.Plc).Returns(plc.Object);
            return model.Object;
        }

        /// <summary>
        /// The backplane is initialised before the checker is built and the conversion type is set
        /// afterwards. Checker and backplane each get their own empty model, so every free count
        /// comes from the pools alone.
        /// </summary>
        private static ValidateChecker Checker(SupportedLegacyProjectTypes type)
        {
            var backplane = new BackplaneTopoAddressHandler(EmptyModel(), type);
            backplane.Initialize();
            // 15 is given both to the selector and to the checker as the Unity version.
            var checker = new ValidateChecker(EmptyModel(), new X80ModuleSelector(15), 15, backplane);
            checker.SetProjectConversionType(type);
            return checker;
        }

        /// <summary>
        /// The same source maps to different modules by version, e.g. 140DRC83000 gives BMXDRA0805
        /// at 12.0 and BMXDRC0805 at 13.1. Null and "No Replacement" are separate results, and
        /// callers must tell them apart.
        /// </summary>
        [Theory]
        [InlineData("140DRC83000", 12.0, "BMXDRA0805")]
        [InlineData("140DRC83000", 13.1, "BMXDRC0805")]
        [InlineData("tsxdey32d3k", 13.1, "No Replacement")]
        [InlineData("TSXDEY32D3K", 15.0, "BMXDDI3203")]
        [InlineData("140DDI35310", 15.0, null)]
        public void X80ModuleDependsOnUnityVersion(string source, double version, string expected)
        {
            var selector = new X80ModuleSelector(version);
            selector.Initialize();
            Assert.Equal(expected, selector.GetX80ModuleWrtUnityVersion(source, version));
        }

        /// <summary>
        /// Availability follows the version given to the selector's constructor, because
        /// CheckIsNewX80ModuleAvailable takes no version of its own.
        /// </summary>
        [Theory]
        [InlineData(12.0, true)]
        [InlineData(13.1, false)]
        public void NewX80ModuleAvailabilityFollowsTheSelectorVersion(double version, bool expected)
        {
            var selector = new X80ModuleSelector(version);
            selector.Initialize();
            Assert.Equal(expected, selector.CheckIsNewX80ModuleAvailable("B809"));
        }

        /// <summary>
        /// Premium conversions get four local racks (0..3) and Quantum conversions eight (0..7).
        /// The EIO pool holds 31 drops either way.
        /// </summary>
        [Theory]
        [InlineData(SupportedLegacyProjectTypes.PremiumUnityToM580Unity, new[] { 0, 1, 2, 3 })]
        [InlineData(SupportedLegacyProjectTypes.QuantumUnityToM580Unity, new[] { 0, 1, 2, 3, 4, 5, 6, 7 })]
        public void LocalRackPoolDependsOnConversionType(SupportedLegacyProjectTypes type, int[] expected)
        {
            var handler = new BackplaneTopoAddressHandler(EmptyModel(), type);
            handler.Initialize();
            Assert.Equal(expected, handler.Target_LocalAvailableRacks);
            Assert.Equal(31, handler.M580EioAvailableRacks.Count);
        }

        /// <summary>
        /// On the Premium pool with 2 racks: an EioX80 selection gives two drops back to EIO (31 +
        /// 2 = 33) and leaves the local count at 4. The local selections give places back to the
        /// local count instead, 5 and 6, and leave EIO at 31.
        /// </summary>
        [Theory]
        [InlineData(ReplacementType.LocalPremium, 2, 5, 31)]
        [InlineData(ReplacementType.LocalX80, 2, 6, 31)]
        [InlineData(ReplacementType.EioX80, 2, 4, 33)]
        public void PreviousSelectionGivesBackItsPlaceHolders(ReplacementType old, ushort racks, ushort expectedLocal, ushort expectedEio)
        {
            var checker = Checker(SupportedLegacyProjectTypes.PremiumUnityToM580Unity);
            Assert.Equal(expectedLocal, checker.FreePlaceHoldersOfPreviousSelection(racks, old));
            Assert.Equal(expectedEio, checker.AvailableEioDrops);
        }

        /// <summary>
        /// A hot-standby CPU takes one drop from the pool of 31.
        /// </summary>
        [Theory]
        [InlineData(true, 30)]
        [InlineData(false, 31)]
        public void HotStandbyCpuLeavesOneEioDropFewer(bool hsby, ushort expected)
        {
            var checker = Checker(SupportedLegacyProjectTypes.QuantumUnityToM580Unity);
            checker.SetHsbyInfoOfCpu(hsby);
            Assert.Equal(expected, checker.AvailableEioDrops);
        }

        /// <summary>
        /// Drops 1..31 fill the whole EIO pool, and the local drop 0 holds one rack with one
        /// module. Nothing is left free.
        /// </summary>
        [Fact]
        public void FullEioBusWithLocalModulesLeavesNoFreeEioDrop()
        {
            var drops = new Dictionary<ushort, IDrop>();
            for (ushort number = 1; number <= 31; number++)
            {
                drops.Add(number, new Mock<IDrop>().Object);
            }
            var eioBus = new Mock<IBus>();
            eioBus.Setup(b => b.DropsInBus).Returns(drops);
            var localRack = new Mock<IRack>();
            localRack.Setup(r => r.ModulesInRack).Returns(new List<IModule> { new Mock<IModule>().Object });
            var localDrop = new Mock<IDrop>();
            localDrop.Setup(d => d.RacksInDrop).Returns(new List<IRack> { localRack.Object });
            var localBus = new Mock<IBus>();
            localBus.Setup(b => b.DropsInBus).Returns(new Dictionary<ushort, IDrop> { { 0, localDrop.Object } });
            var plc = new Mock<IPlc>();
            plc.Setup(p => p.BusesInPlc).Returns(new Dictionary<BusCategory, List<IBus>>
            {
                { BusCategory.ERIObus, new List<IBus> { eioBus.Object } },
                { BusCategory.LocalQuantumBus, new List<IBus> { localBus.Object } },
            });
            var model = new Mock<IUnityModel>();
            model.Setup(m => m.Plc).Returns(plc.Object);
            // The backplane here sits on a separate empty model and is never initialised; the
            // drops are counted only from the checker's own model.
            var checker = new ValidateChecker(model.Object, new X80ModuleSelector(15), 15,
                new BackplaneTopoAddressHandler(EmptyModel(), SupportedLegacyProjectTypes.QuantumUnityToM580Unity));

            checker.SetHsbyInfoOfCpu(false);

            Assert.Equal(0, checker.AvailableEioDrops);
        }

        /// <summary>
        /// Validation runs for an ERIO drop only with an X80 replacement. It always runs for a
        /// Premium local drop, even with No_Replacement.
        /// </summary>
        [Theory]
        [InlineData(DropType.QuantumDropforERIO, ReplacementType.EioX80, true)]
        [InlineData(DropType.QuantumDropforERIO, ReplacementType.EioQuantum, false)]
        [InlineData(DropType.QuantumDropforlocal, ReplacementType.EioX80, false)]
        [InlineData(DropType.PremiumDropforlocal, ReplacementType.No_Replacement, true)]
        public void ModulesAreValidatedOnlyForRackReplacementsAndPremiumDrops(DropType drop, ReplacementType replacement, bool expected)
        {
            Assert.Equal(expected, Checker(SupportedLegacyProjectTypes.QuantumUnityToM580Unity).CheckIsModuleValidationRequiredForDrop(drop, replacement));
        }

        /// <summary>
        /// Each drop type maps to exactly one bus category; None gives Unknown.
        /// </summary>
        [Theory]
        [InlineData(DropType.QuantumDropforRIO, BusCategory.RIObus)]
        [InlineData(DropType.QuantumDropforERIO, BusCategory.ERIObus)]
        [InlineData(DropType.QuantumDropforlocal, BusCategory.LocalQuantumBus)]
        [InlineData(DropType.PremiumDropforlocal, BusCategory.XBus)]
        [InlineData(DropType.None, BusCategory.Unknown)]
        public void DropTypeSelectsItsBus(DropType drop, BusCategory expected)
        {
            Assert.Equal(expected, Checker(SupportedLegacyProjectTypes.QuantumUnityToM580Unity).GetBusCategoryFromDropType(drop));
        }
    }

    /// <summary>
    /// The hardware mapping of a loaded M580 application, as the hardware configuration page
    /// lists and stores its drops.
    /// </summary>
    [Collection(ModelBuildingCollection.Name)]
    public class M580HardwareMappingTests
    {
        /// <summary>
        /// One RIOMx80 bus, number 2, carrying S908 drop 2. That drop holds rack 1 with a discrete
        /// module in slot 2.
        /// </summary>
        private const string Xef = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<FEFExchangeFile>
  <IOConf>
    <PLC>
      <partItem family=""M580"" partNumber=""BMEP586040"" vendorName=""v"" version=""2.0""/>
      <busQuantum busType=""RIOMx80 bus"" busNumber=""2"">
        <partItem partNumber=""RIOMx80bus""/>
        <dropQuantum dropNumber=""2"">
          <partItem partNumber=""QuantumDropM580S908RIO""/>
          <equipInfo topoAddress=""\2.2""/>
          <rackQuantum><partItem partNumber=""140XBP01000""/><equipInfo topoAddress=""\2.2\1"" position=""1""/>
            <moduleQuantum><partItem partNumber=""140DDI35300"" family=""Discrete""/><equipInfo topoAddress=""\2.2\1.2"" position=""2""/>
              <moduleInfo inputRefOffset=""1"" outputRefOffset=""0"" inputIsRegister=""1"" outputIsRegister=""0""/></moduleQuantum>
          </rackQuantum>
        </dropQuantum>
      </busQuantum>
    </PLC>
  </IOConf>
</FEFExchangeFile>";

        [Fact]
        public void S908RioDropIsListedAndStoredOnItsOwnBus()
        {
            // Both tests put the hardware lists in place before BuildModel reads the export.
            UnityModelFixture.PutHardwareListsInPlace();
            var model = SOCConverterFixture.BuildModel(Xef);
            var manager = new HwIoModulesMappingManager(model, 15.0, SupportedLegacyProjectTypes.M580UnityToM580Unity);
            manager.Initialize();

            // Results are keyed by drop type, then by bus number, giving the drop numbers: bus 2
            // lists drop 2.
            Assert.Equal(new[] { 2 }, manager.GetBusAndItsDropNumbers()[DropType.QuantumDropM580S908RIO][2]);
            // An empty string is the pass result. The chosen replacement is then stored on the
            // drop in the model, as the next assert reads back.
            Assert.Equal(string.Empty, manager.ValidateHwModulesConversion(DropType.QuantumDropM580S908RIO, 2, 2, ReplacementType.EioQuantum, new Dictionary<string, string>()));
            Assert.Equal(ReplacementType.EioQuantum, model.Plc.BusesInPlc[BusCategory.RIOMx80bus][0].DropsInBus[2].ReplacementType);
        }

        [Fact]
        public void X80DropsOnTheM580EioBusCountAgainstFreeEioDrops()
        {
            // Bus 3 carries one X80 drop (\3.5) and one Quantum ERIO drop (7). Both count against
            // the EIO pool, so 31 - 2 = 29 remain.
            const string eioXef = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<FEFExchangeFile><IOConf><PLC>
  <partItem family=""M580"" partNumber=""BMEP586040"" vendorName=""v"" version=""2.0""/>
  <busATS name=""BusRIODIO"" busNumber=""3"">
    <dropATS><partItem partNumber=""BMEXBP0400""/><equipInfo topoAddress=""\3.5""/></dropATS>
    <dropQuantum dropNumber=""7""><partItem partNumber=""QuantumDropforM580ERIO""/><equipInfo topoAddress=""\3.7""/></dropQuantum>
  </busATS>
  <busQuantum busType=""RIOMx80 bus"" busNumber=""2""><partItem partNumber=""RIOMx80bus""/></busQuantum>
</PLC></IOConf></FEFExchangeFile>";
            UnityModelFixture.PutHardwareListsInPlace();
            var model = SOCConverterFixture.BuildModel(eioXef);
            const SupportedLegacyProjectTypes type = SupportedLegacyProjectTypes.M580UnityToM580Unity;
            var backplane = new BackplaneTopoAddressHandler(model, type);
            backplane.Initialize();
            var checker = new ValidateChecker(model, new X80ModuleSelector(15.0), 15.0, backplane);
            checker.SetProjectConversionType(type);
            // Order: backplane initialised, conversion type set, then the checker initialised on
            // the loaded model.
            checker.Initialize();

            checker.SetHsbyInfoOfCpu(false);

            Assert.Equal(31 - 2, checker.AvailableEioDrops);
        }
    }
}
