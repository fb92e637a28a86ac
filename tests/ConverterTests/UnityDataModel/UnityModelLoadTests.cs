using System;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using UnityDataModel;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using ConverterTests.ShippedFiles;
using Xunit;
using static SOCInterfaces.SharedConstants;

namespace ConverterTests.UnityDataModel
{
    /// <summary>
    /// Loads one tiny exported application through UnityModel.BuildModelFromXML, as the converter
    /// does. The model reads its module lists from BaseDirectory + "\Configuration\..."; the
    /// fixture copies the shipped mapping workbook and writes a small unsupported list at exactly
    /// that path.
    /// </summary>
    public sealed class UnityModelFixture : IDisposable
    {
        /// <summary>
        /// One ST section on MAST and one LD section on FAST. Input2 repeats Input1's topological
        /// address with spaces around it. The rack holds a supply module and two discrete modules,
        /// and the second bus has a part number the model does not know.
        /// </summary>
        private const string Xef = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<FEFExchangeFile>
  <fileHeader company=""c"" product=""p"" dateTime=""d"" content=""c"" DTDVersion=""41""/>
  <contentHeader name=""App"" version=""0.0.1""/>
  <program><identProgram name=""Main"" type=""section"" task=""MAST""/><STSource>Counter := Counter + 1;</STSource></program>
  <program><identProgram name=""Rungs"" type=""section"" task=""FAST""/><LDSource nbColumns=""11""><networkLD/></LDSource></program>
  <dataBlock>
    <variables name=""Counter"" typeName=""INT"" topologicalAddress=""%MW10""/>
    <variables name=""Table"" typeName=""ARRAY[0..9] OF INT"" topologicalAddress=""%MW20""/>
    <variables name=""Input1"" typeName=""EBOOL"" topologicalAddress=""%I\1.1\1.2.1""/>
    <variables name=""Input2"" typeName=""EBOOL"" topologicalAddress="" %I\1.1\1.2.1 ""/>
  </dataBlock>
  <IOConf>
    <PLC>
      <partItem family=""Quantum"" partNumber=""140CPU65160"" vendorName=""v"" version=""3.0""/>
      <busQuantum busNumber=""1"">
        <partItem partNumber=""LocalQuantumBus""/>
        <dropQuantum dropNumber=""1"">
          <partItem partNumber=""QuantumDropforRIO""/>
          <equipInfo topoAddress=""\1.1"" comment=""drop one""/>
          <rackQuantum>
            <partItem partNumber=""140XBP01000""/>
            <equipInfo topoAddress=""\1.1\1"" position=""1""/>
            <moduleQuantum><partItem partNumber=""140CPS11100"" family=""Supply""/><equipInfo topoAddress=""\1.1\1.1"" position=""1""/></moduleQuantum>
            <moduleQuantum><partItem partNumber=""140DDI35300"" family=""Discrete""/><equipInfo topoAddress=""\1.1\1.2"" position=""2""/>
              <moduleInfo inputRefOffset=""1"" outputRefOffset=""0"" inputIsRegister=""1"" outputIsRegister=""0""/></moduleQuantum>
            <moduleQuantum><partItem partNumber=""140DDO35300"" family=""Discrete""/><equipInfo topoAddress=""\1.1\1.3"" position=""3""/>
              <moduleInfo inputRefOffset=""0"" outputRefOffset=""17"" inputIsRegister=""0"" outputIsRegister=""0""/></moduleQuantum>
          </rackQuantum>
        </dropQuantum>
      </busQuantum>
      <busQuantum busNumber=""2""><partItem partNumber=""SomeFieldBus""/></busQuantum>
    </PLC>
  </IOConf>
</FEFExchangeFile>";

        private readonly string _xefPath;

        public UnityModel Model { get; }

        public UnityModelFixture()
        {
            // This must run before BuildModelFromXML, which reads the module lists while it
            // builds.
            PutHardwareListsInPlace();
            _xefPath = Path.GetTempFileName();
            File.WriteAllText(_xefPath, Xef);
            Model = new UnityModel(14.0);
            Model.BuildModelFromXML(_xefPath);
        }

        /// <summary>
        /// Puts the shipped mapping workbooks (read by the model and by the hardware mapping's
        /// checker) and a small unsupported list where the code reads them.
        /// </summary>
        public static void PutHardwareListsInPlace()
        {
            // The path is built with backslashes exactly as the model reads it. GetDirectoryName
            // on configFolder + "x" yields the folder itself, so CreateDirectory makes the whole
            // chain.
            string configFolder = AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\SupportedHwModules\\";
            Directory.CreateDirectory(Path.GetDirectoryName(configFolder + "x"));
            foreach (string workbook in new[] { "LegacyToX80ModuleMapping.xlsx", "X80ModuleInfo.xlsx" })
            {
                // Overwrite is on so that later runs, or other callers of this method, can copy
                // the workbooks again.
                File.Copy(EstimationWorkbookTests.ShippedFile("Configuration", "SupportedHwModules", workbook), configFolder + workbook, true);
            }
            // The only unsupported module listed is 140XTS00200.
            File.WriteAllText(configFolder + "UnSupportedHwModules.xml", "<Modules><Module name=\"140XTS00200\"/></Modules>");
        }

        public void Dispose()
        {
            // Only the temp XEF is removed. The configuration files stay in BaseDirectory for
            // other tests.
            File.Delete(_xefPath);
        }
    }

    /// <summary>
    /// The fixture builds the model once and shares it across every test in this class, so no test
    /// may change it.
    /// </summary>
    public class UnityModelLoadTests : IClassFixture<UnityModelFixture>
    {
        private readonly UnityModel _model;

        public UnityModelLoadTests(UnityModelFixture fixture)
        {
            _model = fixture.Model;
        }

        [Fact]
        public void ProjectFamilyAndPlcFamilyComeFromThePlcPartItem()
        {
            // The family string comes from the family attribute of the PLC partItem.
            Assert.Equal("Quantum", _model.GetProjectFamily());
            Assert.Equal(HardwareReplacementConstants.Family.Quantum, _model.Plc.Family);
        }

        [Fact]
        public void SectionsAreListedWithTheirLanguage()
        {
            var sections = _model.UnityProProjectItems.ToDictionary(s => s.SectionName, s => s.ProgramType);
            Assert.Equal(ProgramSectionType.StructuredText, sections["Main"]);
            Assert.Equal(ProgramSectionType.LadderDiagram, sections["Rungs"]);
        }

        [Fact]
        public void BusesAreKeyedByCategoryAndUnknownBusesAreLeftOut()
        {
            // Only the local Quantum bus is kept, as a single list with a single bus; the bus with
            // the unknown part number is left out.
            var bus = Assert.Single(Assert.Single(_model.Plc.BusesInPlc).Value);
            Assert.Equal(1, bus.BusNumber);
            Assert.True(_model.Plc.BusesInPlc.ContainsKey(HwIOModuleDataConstants.BusCategory.LocalQuantumBus));
        }

        [Fact]
        public void DropTakesItsDefaultReplacementAndRecordsMultiChoiceModules()
        {
            IDrop drop = _model.Plc.BusesInPlc[HwIOModuleDataConstants.BusCategory.LocalQuantumBus][0].DropsInBus[1];
            Assert.Equal(ReplacementType.Rio, drop.ReplacementType);
            // The default choice for 140DDI35300 comes from the shipped mapping workbook.
            Assert.Equal("BMXDDI3202K", drop.ModuleWithMultipleReplacementChoices["140DDI35300"]);
        }

        [Fact]
        public void OnlyModulesListedForReplacementAreModelled()
        {
            IRack rack = _model.Plc.BusesInPlc[HwIOModuleDataConstants.BusCategory.LocalQuantumBus][0].DropsInBus[1].RacksInDrop.Single();
            // TotalModuleCount counts all three modules, including the supply, while ModulesInRack
            // holds only the two I/O modules.
            Assert.Equal(3, rack.TotalModuleCount);
            Assert.Equal(new[] { "140DDI35300", "140DDO35300" }, rack.ModulesInRack.Select(m => m.SrcModuleName));
            IModule input = rack.ModulesInRack[0];
            Assert.Equal(HardwareReplacementConstants.Category.Input, input.Category);
            Assert.Equal("%I", input.GetMapping(HardwareReplacementConstants.Category.Input));
            // The position comes from the module's equipInfo.
            Assert.Equal(2, input.Position);
            // The output module's outputRefOffset of 17 becomes its OpStartingAddr.
            Assert.Equal(17u, rack.ModulesInRack[1].OpStartingAddr);
        }

        [Fact]
        public void VariablesKeepAddressesAndAreClassifiedByType()
        {
            var variables = _model.GetVariableInstancesData().UnityElmentaryVariables.ToDictionary(v => v.Name);
            Assert.Equal("%MW10", variables["Counter"].OldVariableAddress);
            Assert.Equal(ParentDataType.IsBasicType, variables["Counter"].ParentVariableDataType);
            Assert.Equal(ParentDataType.IsExplicitArray, variables["Table"].ParentVariableDataType);
        }

        [Fact]
        public void LocatedTopologicalAddressesMapToTheirVariable()
        {
            // Input2 repeats Input1's address with spaces around it: the first name is kept.
            var located = _model.GetVariableInstancesData().LocatedvariablesOfTopoAddress;
            Assert.Equal("Input1", Assert.Single(located).Value);
        }

        [Theory]
        [InlineData("B833", true)]          // below Unity 15.0
        [InlineData("140XTS00200", true)]   // in the unsupported list
        [InlineData("140DDI35300", false)]
        public void ModuleSupportFollowsVersionRulesAndTheUnsupportedList(string partNumber, bool unsupported)
        {
            // Both rules are checked against the LocalX80 replacement type.
            Assert.Equal(unsupported, _model.IsModuleUnSupported(partNumber, ReplacementType.LocalX80));
        }
    }
}
