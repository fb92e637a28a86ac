using System.Collections.Generic;
using System.IO;
using PServerProxy;
using PSRConfigurationLib;
using UnityProBroker;
using UnityProServer;
using Xunit;

namespace ConverterTests.PServerProxyTests
{
    /// <summary>
    /// PServerProjectProxy against the in-memory stand-in of the engineering server.
    /// </summary>
    public class PServerProjectProxyTests
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own server data.
        /// </summary>
        private readonly PServerProxyData _data = new PServerProxyData(new PServerBrokerClass());

        private bool CreateProject(string sourceZefFile, int erioBusNumber, List<int> erioDrops, bool onlyPremium, Dictionary<int, int> localRacks, string mainRack)
        {
            // A null source file means a new project. Otherwise the file is imported, and that
            // flag comes from sourceZefFile != null.
            return new PServerProjectProxy(_data).CreateProject(new ProjectProperties("m580", null, "BME P58 6040", "02.30"), sourceZefFile, sourceZefFile != null, erioBusNumber, erioDrops, onlyPremium, localRacks, mainRack);
        }

        private IDrops Drops(int busNumber)
        {
            return (IDrops)((IConfNode)((IBuses)((IConfiguration2)_data.Project.Configuration).InternalBuses).Item(busNumber, -1, -1)).ChildrenList();
        }

        private IRacks LocalRacks()
        {
            return Drops(0).Item(0, -1, -1).Racks;
        }

        /// <summary>
        /// A part number without a rack name of its own, such as BMEXBP1234, gets "BMX XBP 1200".
        /// </summary>
        [Theory]
        [InlineData("BMEXBP0602", "BME XBP 0602")]
        [InlineData("BMEXBP1002", "BME XBP 1002")]
        [InlineData("BMXXBP1600", "BMX XBP 1600")]
        [InlineData("BMEXBP1234", "BMX XBP 1200")]
        public void NewProjectGetsTheNamedX80MainRack(string mainRack, string expectedRackName)
        {
            Assert.True(CreateProject(null, 0, new List<int>(), false, new Dictionary<int, int>(), mainRack));

            Assert.Equal(expectedRackName, LocalRacks().Item(0, 0, -1, null).Name);
        }

        [Fact]
        public void AddRackPutsTheNamedRackOnTheLocalBus()
        {
            CreateProject(null, 0, new List<int>(), false, new Dictionary<int, int>(), "BMEXBP1200");

            string topoAddress = new PServerProjectProxy(_data).AddRack(3, "BMXXBP0800");

            // The returned address is local bus 0 and rack position 3.
            Assert.Equal("0.3", topoAddress);
            Assert.Equal("BMX XBP 0800", LocalRacks().Item(3, 0, -1, null).Name);
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 4)]
        public void ImportRemovesErioDropsAndPremiumLocalRacks(bool onlyPremium, int expectedLocalRacks)
        {
            // The source has three added racks on the local drop and three ERIO drops (1..3) on
            // bus 2.
            string zef = Path.GetTempFileName();
            ProjectClass source = ProjectClass.NewProject("m580", "BME P58 6040", "02.30", null);
            BusesClass buses = ((ConfigurationClass)source.Configuration).Buses;
            Racks racks = ((BusClass)buses.Item(0, -1, -1)).Drops.Item(0, -1, -1).Racks;
            racks.AddChild(1, 0, "BMX XBP 0800", "01.00");
            racks.AddChild(1, 1, "BMX XBP 0800", "01.00");
            racks.AddChild(2, 0, "BMX XBP 0800", "01.00");
            DropsClass erioDrops = buses.Add(new BusClass(2)).Drops;
            erioDrops.Add(new DropClass(1, 2));
            erioDrops.Add(new DropClass(2, 2));
            erioDrops.Add(new DropClass(3, 2));
            source.Export(zef);

            // ERIO drops 1 and 3 are listed, so only drop 2 remains. Keeping only Premium leaves 1
            // local rack, otherwise 4 remain.
            Assert.True(CreateProject(zef, 2, new List<int> { 1, 3 }, onlyPremium, new Dictionary<int, int> { { 1, 1 }, { 2, 0 } }, null));

            Assert.Equal(2, Assert.Single(((DropsClass)Drops(2)).Nodes).TopoNumber);
            Assert.Equal(expectedLocalRacks, LocalRacks().Count);
            File.Delete(zef);
        }
    }
}
