/*
 * Builds small FEF exports in memory, either through PremiumScanner or inline, and checks how the
 * I/O scanning analysis and conversion read them. The tests cover which conversion the manager
 * returns for a family, when a coprocessor port needs a NOC, the max-configuration check, counting
 * configured slots and distinct devices, attribute escaping in NOE scanline XML, and the code and
 * variables a word scanline produces. Tests that use the manager prepare the fixture's
 * configuration first. The analysis helper's static flags are reset before the duplicate-IP count
 * is read.
 */
using System;
using System.Linq;
using System.Xml;
using SOCConverter;
using SOCConverter.IoScanning;
using SOCConverter.IoScanning.STProgramSection;

using UnityDataModel;
using Xunit;

namespace ConverterTests.SOCConverter
{
    /// <summary>
    /// The I/O scanning conversion as SOCConverterManager hands it out, on small Premium exports:
    /// one Ethernet coprocessor port (TSXP574634M, channel 3) scanning devices.
    /// </summary>
    [Collection(ModelBuildingCollection.Name)]
    public class IoScanningConversionTests
    {
        /// <summary>
        /// Builds a Premium export whose Ethernet node's topoAddress is the module's topoAddress
        /// plus its channel, ".3". nbLine is written independently of the number of lines given, so
        /// a test can declare many lines while supplying only one.
        /// </summary>
        private static XmlDocument PremiumScanner(int nbLine, params (string ip, int read, int write)[] lines)
        {
            // Each ip must have four dot-separated parts; otherwise Split indexing throws.
            string scanlines = string.Concat(lines.Select(l =>
                $"<IOSLine unitID=\"1\" RDMaster=\"%MW100\" RDSlave=\"0\" RDCount=\"{l.read}\" WRMaster=\"%MW200\" WRSlave=\"0\" WRCount=\"{l.write}\">" +
                $"<IPAddress IP0=\"{l.ip.Split('.')[0]}\" IP1=\"{l.ip.Split('.')[1]}\" IP2=\"{l.ip.Split('.')[2]}\" IP3=\"{l.ip.Split('.')[3]}\"/></IOSLine>"));
            var doc = new XmlDocument();
            doc.LoadXml("<FEFExchangeFile><IOConf><PLC><moduleATS><partItem partNumber=\"TSXP574634M\"/><equipInfo topoAddress=\"\\0.0\\0.0\"/>" +
                        "<configModule><channelATS number=\"3\"/></configModule></moduleATS></PLC></IOConf>" +
                        "<comm><network><ethernet topoAddress=\"\\0.0\\0.0.3\"><premium><ETY>" +
                        $"<IOScanning nbLine=\"{nbLine}\">{scanlines}</IOScanning></ETY></premium></ethernet></network></comm></FEFExchangeFile>");
            return doc;
        }

        /// <summary>
        /// Only the exact string "Premium" maps to the Premium conversion; lowercase "premium" and
        /// null both get the Quantum one.
        /// </summary>
        [Theory]
        [InlineData("Premium", typeof(PremiumIoScanningConversion))]
        [InlineData("Quantum", typeof(QuantumIoScanningConversion))]
        [InlineData("premium", typeof(QuantumIoScanningConversion))]
        [InlineData(null, typeof(QuantumIoScanningConversion))]
        public void ManagerHandsOutTheConversionOfTheFamily(string family, Type expected)
        {
            SOCConverterFixture.PrepareConfiguration();
            Assert.IsType(expected, SOCConverterManager.GetSOCConverterManager().GetIoScanningConversionManager(family, "BMEXBP0800"));
        }

        /// <summary>
        /// nbLine 64 against 64 CPU scanlines is not enough, but 100 against 64 is: a NOC is needed
        /// only when the port declares strictly more lines than the CPU scans. Each case has a
        /// single 10/10-word line, so data volume plays no part.
        /// </summary>
        [Theory]
        [InlineData(64, 64, false)]
        [InlineData(100, 64, true)]
        [InlineData(100, 128, false)]
        [InlineData(130, 128, true)]
        public void CoprocessorNeedsANocWhenItScansMoreLinesThanTheCpu(int nbLine, int cpuScanlines, bool nocRequired)
        {
            SOCConverterFixture.PrepareConfiguration();
            var conversion = SOCConverterManager.GetSOCConverterManager().GetIoScanningConversionManager("Premium", "BMEXBP0800");
            Assert.Equal(nocRequired, conversion.IsNocRequiredForCoproModule(PremiumScanner(nbLine, ("10.0.0.1", 10, 10)), null, cpuScanlines));
        }

        /// <summary>
        /// The Ethernet node's topoAddress carries a ":1" port suffix that the module's address
        /// lacks, yet the same line-count thresholds still apply.
        /// </summary>
        [Theory]
        [InlineData(100, 64, true)]
        [InlineData(100, 128, false)]
        public void QuantumCoprocessorPortIsFoundWithoutItsPortSuffix(int nbLine, int cpuScanlines, bool nocRequired)
        {
            SOCConverterFixture.PrepareConfiguration();
            var source = new XmlDocument();
            source.LoadXml("<FEFExchangeFile><IOConf><PLC><moduleQuantum><partItem partNumber=\"140CPU65160\"/><equipInfo topoAddress=\"\\0.0\\0.1\"/></moduleQuantum></PLC></IOConf>" +
                           "<comm><network><ethernet topoAddress=\"\\0.0\\0.1:1\"><quantum><CPU>" +
                           $"<IOScanning nbLine=\"{nbLine}\"><IOSLine RDCount=\"10\" WRCount=\"10\"><IPAddress IP0=\"10\" IP1=\"0\" IP2=\"0\" IP3=\"1\"/></IOSLine></IOScanning>" +
                           "</CPU></quantum></ethernet></network></comm></FEFExchangeFile>");
            var conversion = SOCConverterManager.GetSOCConverterManager().GetIoScanningConversionManager("Quantum", "BMEP581020");
            Assert.Equal(nocRequired, conversion.IsNocRequiredForCoproModule(source, null, cpuScanlines));
        }

        /// <summary>
        /// Only 2 lines against 128 CPU scanlines, but the lines read 1000 + 100 words, so the data
        /// volume alone requires the NOC.
        /// </summary>
        [Fact]
        public void CoprocessorNeedsANocWhenItsDataExceedTheCpuScanner()
        {
            SOCConverterFixture.PrepareConfiguration();
            var conversion = SOCConverterManager.GetSOCConverterManager().GetIoScanningConversionManager("Premium", "BMEXBP0800");
            Assert.True(conversion.IsNocRequiredForCoproModule(PremiumScanner(2, ("10.0.0.1", 1000, 0), ("10.0.0.2", 100, 0)), null, 128));
        }

        /// <summary>
        /// 2048 read words pass while 2049 in either direction is rejected.
        /// </summary>
        [Theory]
        [InlineData(2048, 10, false)]
        [InlineData(2049, 10, true)]
        [InlineData(10, 2049, true)]
        public void AnalysisRejectsAScannerExchangingMoreThanAModuleTakes(int readWords, int writeWords, bool rejected)
        {
            var exception = Record.Exception(() => IoScanningAnalyzeHelper.PerformMaxConfigurationCheckOnIoScanningNodes(PremiumScanner(1, ("10.0.0.1", readWords, writeWords)), "Premium"));
            // The check must throw that exception type with a message starting
            // "MaxConfigurationCheckFailed". The next assert also rules out any other exception on
            // accepted input.
            Assert.Equal(rejected, exception is global::SOCUtility.SOCConveterException && exception.Message.StartsWith("MaxConfigurationCheckFailed"));
            Assert.Equal(rejected, exception != null);
        }

        [Fact]
        public void ConfiguredSlotsAndDistinctDevicesAreReadFromTheScanner()
        {
            XmlDocument source = PremiumScanner(3, ("10.0.0.1", 1, 1), ("10.0.0.2", 1, 1), ("10.0.0.1", 1, 1));
            Assert.Equal(3, IoScanningAnalyzeHelper.GetIoScanningConfiguredSlots(source, "Premium")[0]);

            // Clears the static flags so DuplicateIPConfigured reflects only this scanner.
            IoScanningAnalyzeHelper.ResetFlags();
            Assert.Equal(2, IoScanningAnalyzeHelper.GetUniqueIpAddressScanlinesCountOfIoScanningNode(source.SelectSingleNode("//IOScanning")));
            Assert.True(IoScanningAnalyzeHelper.DuplicateIPConfigured);
        }

        [Fact]
        public void EthernetModuleWithoutAScannerIsNotAConfiguredSlot()
        {
            var source = new XmlDocument();
            // An ETY with no IOScanning child yields no slot at all, not a zero entry.
            source.LoadXml("<FEFExchangeFile><comm><network><ethernet topoAddress=\"\\0.0\\0.2.0\"><premium><ETY/></premium></ethernet></network></comm></FEFExchangeFile>");

            Assert.Empty(IoScanningAnalyzeHelper.GetIoScanningConfiguredSlots(source, "Premium"));
        }

        [Fact]
        public void NoeScanlineKeepsADescriptionWithMarkupCharacters()
        {
            // Loading the returned string back as XML and reading the attributes shows that &, <,
            // > and quotes are escaped, not lost.
            var scanline = new IoScanlineData { Description = "Pump & valve <P1>", DeviceName = "\"Tank\" A" };

            var line = new XmlDocument();
            line.LoadXml(scanline.GetScanlineData("BMX NOE 0100.2", "10.0.0.1"));

            Assert.Equal("Pump & valve <P1>", line.DocumentElement.GetAttribute("description"));
            Assert.Equal("\"Tank\" A", line.DocumentElement.GetAttribute("DeviceName"));
        }

        /// <summary>
        /// Without a shared IP at offset 0, the device inputs are copied straight into the scanline
        /// variable. With a shared IP, the code sets Scan_Line_In_Offset to the given offset
        /// instead.
        /// </summary>
        [Theory]
        [InlineData(false, 0, "Scan_line2_1_input := Device_A.Inputs.Free;")]
        [InlineData(true, 8, "Scan_Line_In_Offset := 8;")]
        public void WordScanlineCopiesTheDeviceInputsIntoADeclaredVariable(bool sharedIp, int offset, string expectedCode)
        {
            UnityModel model = SOCConverterFixture.BuildModel(
                "<FEFExchangeFile><IOConf><PLC><partItem family=\"Premium\" partNumber=\"TSXP574634M\" vendorName=\"v\" version=\"1.0\"/></PLC></IOConf><dataBlock/></FEFExchangeFile>");
            var configuration = new ScanlineConfiguration("10.0.0.1", 1, 2);
            // Read 10 words at %MW100 and write 0 words at %MW200, so the output section is
            // expected to be empty.
            configuration.SetReadWriteParameters("%MW100", "0", "10", "%MW200", "0", "0");
            BaseMasterObjectHandler handler = new MasterObjectFactory().GetMasterObjectHandler("%MW100", configuration);
            // The handler declares its variables in this model, so the model is set before any
            // section is generated.
            handler.SetUnityModel(model);

            string code = handler.GetInputSection(offset, "Device_A", sharedIp);

            Assert.Contains(expectedCode, code);
            Assert.Equal(string.Empty, handler.GetOutputSection(0, "Device_A", sharedIp));
            var declared = ((ElementaryVariablesData)model.GetVariableInstancesData()).IoScannerVariableslist.Single(v => v.Name == "Scan_line2_1_input");
            // A read count of 10 gives an INT array indexed 0..9, located at the read master
            // address.
            Assert.Equal("ARRAY[0..9] OF INT", declared.NewVariableDataType);
            Assert.Equal("%MW100", declared.NewVariableAddress);
        }
    }
}
