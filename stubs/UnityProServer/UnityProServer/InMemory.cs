// Stand-in for the engineering server (UnityProServer): a plain in-memory implementation of the
// objects the server hands out. A project holds its configuration (buses, drops, racks, modules and
// the request files sent to it). Export writes the project it holds as XML, and ImportProject reads
// that form back (a server export, .zef, is not read). The server itself is reached only over COM,
// on Windows; nothing here talks to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PSRConfigurationLib;

namespace UnityProServer
{
    public class ApplicationClass : Application
    {
        private string _projectSettingsTemplate;
        private ProjectClass _project;

        public object ProjectForMultiWriter => _project;

        public void SetProjectSettingsTemplate(string ProjectSettingsFileName)
        {
            _projectSettingsTemplate = ProjectSettingsFileName;
        }

        public void NewProject(string ProjectName, string CpuPartNumber, string CpuVersion)
        {
            _project = ProjectClass.NewProject(ProjectName, CpuPartNumber, CpuVersion, _projectSettingsTemplate);
        }

        public void ImportProject(string FileNameToImport)
        {
            _project = ProjectClass.Load(FileNameToImport, _projectSettingsTemplate);
        }

        public void ProjectClose()
        {
            _project = null;
        }
    }

    public class ProjectClass : Project
    {
        /// <summary>
        /// Main rack of a new project: the BME 12-slot rack that PServerProjectProxy expects to find
        /// there before it replaces it.
        /// </summary>
        private const string NewProjectMainRack = "BME XBP 1200";
        private const string NewProjectMainRackVersion = "01.00";

        private readonly ConfigurationClass _configuration = new ConfigurationClass();

        public string Name { get; private set; }

        public string CpuPartNumber { get; private set; }

        public string CpuVersion { get; private set; }

        public string ProjectSettingsTemplate { get; private set; }

        public Configuration Configuration => _configuration;

        /// <summary>
        /// A new project: local bus 0, drop 0, the main rack at 0.0 and the CPU in its slot 0.
        /// </summary>
        public static ProjectClass NewProject(string name, string cpuPartNumber, string cpuVersion, string projectSettingsTemplate)
        {
            ProjectClass project = new ProjectClass { Name = name, CpuPartNumber = cpuPartNumber, CpuVersion = cpuVersion, ProjectSettingsTemplate = projectSettingsTemplate };
            Rack mainRack = project._configuration.Buses.Add(new BusClass(0)).Drops.Add(new DropClass(0, 0)).Racks.AddChild(0, 0, NewProjectMainRack, NewProjectMainRackVersion);
            mainRack.Modules.AddChild(0, 0, cpuPartNumber, cpuVersion);
            return project;
        }

        public void Export(string FileNameToExport, int ExportOption = 0)
        {
            new XDocument(new XElement("Project", new XAttribute("Name", Name ?? string.Empty), new XAttribute("CpuPartNumber", CpuPartNumber ?? string.Empty), new XAttribute("CpuVersion", CpuVersion ?? string.Empty), new XAttribute("ProjectSettingsTemplate", ProjectSettingsTemplate ?? string.Empty), _configuration.ToXml())).Save(FileNameToExport);
        }

        /// <summary>
        /// Reads a project that Export wrote; a settings template named since applies to it.
        /// </summary>
        public static ProjectClass Load(string fileName, string projectSettingsTemplate)
        {
            XElement root = XDocument.Load(fileName).Root;
            ProjectClass project = new ProjectClass { Name = (string)root.Attribute("Name"), CpuPartNumber = (string)root.Attribute("CpuPartNumber"), CpuVersion = (string)root.Attribute("CpuVersion"), ProjectSettingsTemplate = projectSettingsTemplate ?? (string)root.Attribute("ProjectSettingsTemplate") };
            project._configuration.Read(root.Element("Configuration"));
            return project;
        }
    }

    public class ConfigurationClass : Configuration, IConfiguration2
    {
        private readonly List<string> _requests = new List<string>();

        public BusesClass Buses { get; } = new BusesClass();

        public object InternalBuses => Buses;

        /// <summary>
        /// Takes note of the request file; its content is the server's own format and is not read.
        /// </summary>
        public void Request(string RequestFileName)
        {
            if (!File.Exists(RequestFileName))
            {
                throw new FileNotFoundException("Request file not found", RequestFileName);
            }
            _requests.Add(RequestFileName);
        }

        internal XElement ToXml()
        {
            return new XElement("Configuration", _requests.Select(request => new XElement("Request", new XAttribute("File", request))), Buses.Nodes.Select(bus => bus.ToXml()));
        }

        internal void Read(XElement configuration)
        {
            _requests.AddRange(configuration.Elements("Request").Select(request => (string)request.Attribute("File")));
            foreach (XElement bus in configuration.Elements("Bus"))
            {
                Buses.Add(new BusClass((int)bus.Attribute("Topo"))).Read(bus);
            }
        }
    }

    /// <summary>
    /// A node of the configuration tree, placed by its topological and extended numbers.
    /// </summary>
    public abstract class ConfNodeClass
    {
        protected ConfNodeClass(int topoNumber, int extendedNumber)
        {
            TopoNumber = topoNumber;
            ExtendedNumber = extendedNumber;
        }

        public int TopoNumber { get; }

        public int ExtendedNumber { get; }
    }

    /// <summary>
    /// Children of a node, looked up by position. An extended number below 0 matches any extension,
    /// as callers pass -1 for nodes that have none. The id and key arguments of Item, which 004
    /// passes as -1 and null, select nothing here.
    /// </summary>
    public abstract class ConfNodeListClass<T> : IEnumerable where T : ConfNodeClass
    {
        private readonly List<T> _nodes = new List<T>();

        public IEnumerable<T> Nodes => _nodes;

        public int Count => _nodes.Count;

        public IEnumerator GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        public T Add(T node)
        {
            if (_nodes.Any(existing => existing.TopoNumber == node.TopoNumber && existing.ExtendedNumber == node.ExtendedNumber))
            {
                throw new ArgumentException($"Position {node.TopoNumber}.{node.ExtendedNumber} is taken");
            }
            _nodes.Add(node);
            return node;
        }

        protected T Find(int topoNumber, int extendedNumber)
        {
            return _nodes.FirstOrDefault(node => node.TopoNumber == topoNumber && (extendedNumber < 0 || node.ExtendedNumber == extendedNumber))
                ?? throw new ArgumentException($"Nothing at position {topoNumber}.{extendedNumber}");
        }

        protected void Remove(int topoNumber, int extendedNumber)
        {
            _nodes.Remove(Find(topoNumber, extendedNumber));
        }
    }

    public class BusesClass : ConfNodeListClass<BusClass>, IBuses
    {
        public Bus Item(int lTopoNumber, int lExtendedNumber, int Id, object IndexNameKey = null)
        {
            return Find(lTopoNumber, lExtendedNumber);
        }
    }

    /// <summary>
    /// A bus; its child nodes are its drops.
    /// </summary>
    public class BusClass : ConfNodeClass, Bus, IConfNode
    {
        public BusClass(int topoNumber) : base(topoNumber, -1)
        {
        }

        public string Name => TopoNumber.ToString();

        public DropsClass Drops { get; } = new DropsClass();

        public IConfNodes ChildrenList()
        {
            return Drops;
        }

        internal XElement ToXml()
        {
            return new XElement("Bus", new XAttribute("Topo", TopoNumber), Drops.Nodes.Select(drop => drop.ToXml()));
        }

        internal void Read(XElement bus)
        {
            foreach (XElement drop in bus.Elements("Drop"))
            {
                Drops.Add(new DropClass((int)drop.Attribute("Topo"), TopoNumber)).Read(drop);
            }
        }
    }

    public class DropsClass : ConfNodeListClass<DropClass>, IDrops, IConfNodes
    {
        public Drop Item(int lTopoNumber, int lExtendedNumber, int Id, object IndexNameKey = null)
        {
            return Find(lTopoNumber, lExtendedNumber);
        }

        public void DeleteChild(int lTopoNumber, int lExtendedNumber = -1)
        {
            Remove(lTopoNumber, lExtendedNumber);
        }
    }

    public class DropClass : ConfNodeClass, Drop
    {
        private readonly RacksClass _racks;

        /// <summary>
        /// A drop on the bus with the given number; its racks are addressed on that bus.
        /// </summary>
        public DropClass(int topoNumber, int busTopoNumber) : base(topoNumber, -1)
        {
            _racks = new RacksClass(busTopoNumber);
        }

        public string Name => TopoNumber.ToString();

        public Racks Racks => _racks;

        internal XElement ToXml()
        {
            return new XElement("Drop", new XAttribute("Topo", TopoNumber), _racks.Nodes.Select(rack => rack.ToXml()));
        }

        internal void Read(XElement drop)
        {
            foreach (XElement rack in drop.Elements("Rack"))
            {
                Rack added = _racks.AddChild((int)rack.Attribute("Topo"), (int)rack.Attribute("Ext"), (string)rack.Attribute("PartNumber"), (string)rack.Attribute("Version"));
                foreach (XElement module in rack.Elements("Module"))
                {
                    added.Modules.AddChild((int)module.Attribute("Topo"), (int)module.Attribute("Ext"), (string)module.Attribute("PartNumber"), (string)module.Attribute("Version"));
                }
            }
        }
    }

    public class RacksClass : ConfNodeListClass<RackClass>, Racks
    {
        private readonly int _busTopoNumber;

        public RacksClass(int busTopoNumber)
        {
            _busTopoNumber = busTopoNumber;
        }

        public Rack Item(int lTopoNumber, int lExtendedNumber, int Id, object IndexNameKey = null)
        {
            return Find(lTopoNumber, lExtendedNumber);
        }

        public Rack AddChild(int lTopoNumber, int lExtendedNumber, string bsPartNumber, string bsVersion)
        {
            return Add(new RackClass(_busTopoNumber, lTopoNumber, lExtendedNumber, bsPartNumber, bsVersion));
        }

        public void DeleteChild(int lTopoNumber, int lExtendedNumber = 0)
        {
            Remove(lTopoNumber, lExtendedNumber);
        }

        /// <summary>
        /// Puts the new part number and version on the rack in place, keeping its modules. An empty
        /// actual part number or version stands for whatever the rack is; any other must match.
        /// </summary>
        public Rack ReplaceChild(int lTopoNumber, int lExtendedNumber, string bsActualPartNumber, string bsActualVersion, string bsNewPartNumber, string bsNewVersion)
        {
            RackClass rack = Find(lTopoNumber, lExtendedNumber);
            if ((!string.IsNullOrEmpty(bsActualPartNumber) && bsActualPartNumber != rack.PartNumber) || (!string.IsNullOrEmpty(bsActualVersion) && bsActualVersion != rack.Version))
            {
                throw new ArgumentException($"The rack at {rack.TopoAddress} is {rack.PartNumber} {rack.Version}, not {bsActualPartNumber} {bsActualVersion}");
            }
            rack.PartNumber = bsNewPartNumber;
            rack.Version = bsNewVersion;
            return rack;
        }
    }

    /// <summary>
    /// A rack, named by its part number. Its address is bus.rack, as the local bus shows them
    /// (~0.2); its modules' addresses add the slot (~0.2.1).
    /// </summary>
    public class RackClass : ConfNodeClass, Rack
    {
        public RackClass(int busTopoNumber, int topoNumber, int extendedNumber, string partNumber, string version) : base(topoNumber, extendedNumber)
        {
            TopoAddress = $"{busTopoNumber}.{topoNumber}";
            PartNumber = partNumber;
            Version = version;
            Modules = new ModulesClass(TopoAddress);
        }

        public string Name => PartNumber;

        public string PartNumber { get; internal set; }

        public string Version { get; internal set; }

        public string TopoAddress { get; }

        public Modules Modules { get; }

        internal XElement ToXml()
        {
            return new XElement("Rack", new XAttribute("Topo", TopoNumber), new XAttribute("Ext", ExtendedNumber), new XAttribute("PartNumber", PartNumber ?? string.Empty), new XAttribute("Version", Version ?? string.Empty), ((ModulesClass)Modules).Nodes.Select(module => module.ToXml()));
        }
    }

    public class ModulesClass : ConfNodeListClass<ModuleClass>, Modules
    {
        private readonly string _rackTopoAddress;

        public ModulesClass(string rackTopoAddress)
        {
            _rackTopoAddress = rackTopoAddress;
        }

        public Module AddChild(int lTopoNumber, int lExtendedNumber, string bsPartNumber, string bsVersion)
        {
            return Add(new ModuleClass(_rackTopoAddress, lTopoNumber, lExtendedNumber, bsPartNumber, bsVersion));
        }
    }

    /// <summary>
    /// A module in a rack slot.
    /// </summary>
    public class ModuleClass : ConfNodeClass, Module
    {
        public ModuleClass(string rackTopoAddress, int topoNumber, int extendedNumber, string partNumber, string version) : base(topoNumber, extendedNumber)
        {
            TopoAddress = $"{rackTopoAddress}.{topoNumber}";
            PartNumber = partNumber;
            Version = version;
        }

        public string PartNumber { get; }

        public string Version { get; }

        public string TopoAddress { get; }

        internal XElement ToXml()
        {
            return new XElement("Module", new XAttribute("Topo", TopoNumber), new XAttribute("Ext", ExtendedNumber), new XAttribute("PartNumber", PartNumber ?? string.Empty), new XAttribute("Version", Version ?? string.Empty));
        }
    }
}
