/*
 * Reads an exported project XML file into an in-memory model of its program sections, variables,
 * function-block types and hardware tree. BuildModelFromXML loads the document and then runs, in
 * order: the settings read, program and section extraction, the rack and drop flags, and the
 * hardware parse from PLC to buses, drops, racks and modules. The parsing methods share state
 * through the project-item list, the SFC chart map, EFBList, the report and module repositories,
 * and the static PremiumHardwareConfiguration and QuantumHardwareConfiguration collections.
 * SetSelectedConversionType should run before BuildModelFromXML, because rack creation and the
 * slot-1 check read SelectedProjectType. The Get* factory methods stamp each new hardware object
 * with the model's version number, project type or project family.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Enums = SOCUtility.Constants.EnumConstants;
using System.Xml;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using SOCUtility.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using UnityDataModel.HardwareReplacementToX80;
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;
using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;
using static HwIoModulesConverter.HwIoModulesRepository;
using HwIoModulesConverter;
using System.Linq;
using SOCInterfaces;
using Resources = SOCResources.Resources;
using SOCUtility;

namespace UnityDataModel
{
    /// <summary>
    /// Holds the loaded document, the program items built from it and the hardware tree, plus flags
    /// and lookup dictionaries that the parse fills as side effects for later conversion steps to
    /// read.
    /// </summary>
    public class UnityModel : IUnityModel
    {
        /// <summary>
        /// Path given to BuildModelFromXML; it can also be read or replaced through UnityFilePath.
        /// </summary>
        private string _sourceXefFile;
        /// <summary>
        /// Loaded document. SetFlagForM580AsInputPremiumQuantumConfiguration queries this field
        /// rather than a parameter, so it must be assigned before that method runs. It is also
        /// exposed through UnityXmlDoc.
        /// </summary>
        private XmlDocument _unityXmlDoc = null;
        /// <summary>
        /// Receives, in this order, one item per ST, IL, LD and FBD section of each top-level
        /// program, then one SfcProgram container per SFC program, then one DfbProgram container
        /// per FBSource node.
        /// </summary>
        private List<IUnityProProjectItem> _unityProProjectItems = null;
        private List<IUnityProProjectItem> _unityProSfcItems = null;
        /// <summary>
        /// Stays null until a root-level dataBlock node is parsed; the null-conditional accessors
        /// below then return null or do nothing.
        /// </summary>
        private VariableInstancesData _variableInstancesData;

        /// <summary>
        /// Maps an SFC program name to its chartSource node; a program without a chartSource gets
        /// no entry.
        /// </summary>
        private Dictionary<string, XmlNode> _sfcSectionList = null;
        /// <summary>
        /// Becomes true once any SFC program has a direct transitionSource child; nothing in this
        /// class sets it back to false after construction.
        /// </summary>
        public bool SfcTransitionSourcePresent;

        /// <summary>
        /// Assigned in PopulateObjectsFromXML. GetProjectFamily and therefore GetModule read
        /// PlcInfo from it, so both depend on BuildModelFromXML having run.
        /// </summary>
        public IGeneralInformation GeneralInformations { get; set; }
        
        /// <summary>
        /// Replaced with a new instance every time ReadSourceSettingsConfiguration runs, even when
        /// the document holds no matching setting.
        /// </summary>
        public ISettingsInformation SettingsInformation { get; private set; }
        public bool SystemBitWordHasBeenProvided { get; set; }

        public bool IsM580ApplicationAsInput { get; set; }

        public bool IsM340ApplicationAsInput { get; set; }

        /// <summary>
        /// Set to true only by SetFlagForM580AsInputPremiumQuantumConfiguration and never reset
        /// here; its value is passed into every Module built by GetModule.
        /// </summary>
        public bool IsM580ApplicationAsInputOnlyPremium { get; set; }

        public string _sourceZefFile { get; set; }

		
		/// <summary>
		/// Returns the live dictionary, so changes made by a caller alter the model's own map.
		/// </summary>
		public Dictionary<string, XmlNode> SfcSectionList
        {
            get
            {
                return _sfcSectionList;
            }
        }
        /// <summary>
        /// Returns the live list; callers see items appended by later parses and their changes
        /// affect the model.
        /// </summary>
        public List<IUnityProProjectItem> UnityProProjectItems
        {
            get
            {
                return _unityProProjectItems;
            }
        }

        /// <summary>
        /// Maps a task name to its recorded (operation type, statement) pairs in call order; filled
        /// by UpdateFlipFLopSections and emptied by ResetModelDataForFreshConversion.
        /// </summary>
        public Dictionary<string, List<KeyValuePair<string, string>>> FlipFlopInfo { get; set; }

        /// <summary>
        /// Creates every collection up front so the parse methods can add to them without null
        /// checks. The module repository is initialized here once per model, before
        /// ParseModuleConfiguration queries it.
        /// </summary>
        public UnityModel(double unityVersionNumber)
        {
            // Overwrites the field initializer of 12.0; this value feeds drops, racks, the module
            // repositories and the version thresholds in IsModuleUnSupported.
            UnityVersionNumber = unityVersionNumber;
            _unityProProjectItems = new List<IUnityProProjectItem>();
            FlipFlopInfo = new Dictionary<string, List<KeyValuePair<string, string>>>();
            _unityProSfcItems = new List<IUnityProProjectItem>();
            EFBList = new List<EFBase>();
            _sfcSectionList = new Dictionary<string, XmlNode>();
            SystemBitWordHasBeenProvided = false;
            SfcTransitionSourcePresent = false;
            HwIoModulesRepository = new HwIoModulesRepository();
            HwIoModulesRepository.Initialize();
            UnSupportedModulesRepository = new UnSupportedModulesRepository();
            HwMigrationReportRepository = new HwMigrationReportRepository();
            ProgramConversionReportRepository = new ProgramConversionReportRepository();
            IsM580ApplicationAsInput = false;
            IsM580ApplicationAsInputOnlyPremium = false;
            // Starts with an empty Cpu; UpdateProcessLoopsData adds process loops to this
            // instance.
            Cpu = new Cpu();
           
        }

        /// <summary>
        /// Finalizer: empties the collections when the garbage collector finalizes the model, at a
        /// time the caller does not control.
        /// </summary>
        ~UnityModel()
        {
            _unityProProjectItems.Clear();
            FlipFlopInfo.Clear();
            _unityProSfcItems.Clear();
            EFBList.Clear();
            _sfcSectionList.Clear();
            SystemBitWordHasBeenProvided = false;
        }

        /// <summary>
        /// Stores the conversion type read later by GetRack and by the slot-1 check in
        /// ParseModuleConfiguration; if this is not called first, those read the enum's default
        /// value.
        /// </summary>
        public void SetSelectedConversionType(Enums.SupportedLegacyProjectTypes selectedProjectType)
        {
            this.SelectedProjectType = selectedProjectType;
        }
        /// <summary>
        /// Loads the file, then runs settings, programs and variables, the rack and drop flags, and
        /// the hardware model in that order. Any exception from loading or parsing, such as an
        /// unknown PLC family, reaches the caller after the reader is closed.
        /// </summary>
        public void BuildModelFromXML(string inputFile)
        {
            _sourceXefFile = inputFile;
            StreamReader srInputA = null;
            try
            {
                // The using block disposes the reader on exit; the explicit Close calls in and
                // after it only close it earlier.
                using (srInputA = new StreamReader(_sourceXefFile))
                {
                    _unityXmlDoc = new XmlDocument();
                    _unityXmlDoc.Load(srInputA);
                    // UnityDoc and _unityXmlDoc point to the same document after a build, but
                    // later setters on either property change only that one.
                    UnityDoc = _unityXmlDoc;
                    ReadSourceSettingsConfiguration(_unityXmlDoc);
                    PopulateObjectsFromXML(_unityXmlDoc);
                    // Must follow the assignment of _unityXmlDoc above, because this method
                    // queries the field directly.
                    SetFlagForM580AsInputPremiumQuantumConfiguration();
                    // The bool result is discarded, so a document without a PLC node or PLC part
                    // number leaves Plc unchanged and raises no error.
                    InitializeHwConfigurationDataModel(_unityXmlDoc);
                    srInputA.Close();
                }
            }
            catch (Exception)
            {
                if (srInputA != null)
                {
                    srInputA.Close();
                }
                // Rethrows with the original stack trace after the reader has been closed.
                throw;
            }
        }

        /// <summary>
        /// Reads only the nestedComment entry under a settings element anywhere in the document.
        /// </summary>
        private void ReadSourceSettingsConfiguration(XmlDocument unityXmlDoc)
        {
            //Initialize Settings information
            var settingsInformation = new SettingsInformation();
            SettingsInformation = settingsInformation;
            const string xPathToSelectSettings = @"//settings/entryvalue[@ident=""unity.nestedComment""]";
            XmlNode settingsNode = unityXmlDoc?.SelectSingleNode(xPathToSelectSettings);
            // Example: value="" or a missing value attribute stores nothing, so nestedComment
            // keeps whatever SettingsInformation starts with.
            if (settingsNode?.Attributes != null && settingsNode.Attributes["value"] != null && settingsNode.Attributes["value"].Value != string.Empty)
            {
                settingsInformation.SetSettingsValue("nestedComment", settingsNode.Attributes["value"].Value);
            }
        }

        /// <summary>
        /// Records local racks on the XBusM580 bus whose part number contains "TSX", and drop
        /// numbers on the BusRIODIO bus, into the shared configuration collections. It then sets
        /// the only-premium flag when such racks exist and no drop was found.
        /// </summary>
        private void SetFlagForM580AsInputPremiumQuantumConfiguration()
        {
            XmlNodeList localRackNodeList = _unityXmlDoc.SelectSingleNode("//busATS[@name='XBusM580']")?.SelectNodes("./rackATS");
            if (localRackNodeList != null)
            {
                foreach (XmlNode rackNode in localRackNodeList)
                {
                    // Only the first partItem child of each rack is checked.
                    var rackParitionNumber = rackNode?.SelectSingleNode("./partItem")?.Attributes?.GetNamedItem("partNumber")?.Value;
                    if (rackParitionNumber != null && rackParitionNumber.Contains("TSX"))
                    {
                        var rackPosition = rackNode?.SelectSingleNode("./equipInfo")?.Attributes?["position"]?.Value;
                        // A missing or non-numeric position leaves localRackNumber at 0, so the
                        // rack is recorded as rack 0.
                        int.TryParse(rackPosition, out int localRackNumber);
                        PremiumHardwareConfiguration.ExistingLocalRacksNumbersList.Add(localRackNumber);

                        if (rackNode?.SelectSingleNode("./auxiliaryRackATS") != null)
                        {
                            // Stores 1 for a rack with an auxiliaryRackATS child and 0 otherwise.
                            // Dictionary.Add throws ArgumentException when a position is already a
                            // key, for example two racks that both fall back to 0.
                            PremiumHardwareConfiguration.ExistingLocalRacksWithAuxiliaryRackDictionary.Add(localRackNumber, 1);
                        }
                        else
                        {
                            PremiumHardwareConfiguration.ExistingLocalRacksWithAuxiliaryRackDictionary.Add(localRackNumber, 0);
                        }
                    }
                }
            }

            var quantumDropsNodeList = _unityXmlDoc.SelectSingleNode("//busATS[@name='BusRIODIO']")?.SelectNodes("./dropQuantum");
            if (quantumDropsNodeList != null && quantumDropsNodeList.Count > 0)
            {
                foreach (XmlNode dropNodes in quantumDropsNodeList)
                {
                    if (dropNodes?.Attributes != null)
                    {
                        // A missing or non-numeric dropNumber records drop 0.
                        int.TryParse(dropNodes?.Attributes["dropNumber"]?.Value, out int dropAddress);
                        QuantumHardwareConfiguration.ExistingQuantumErioDropNumbersList.Add(dropAddress);
                    }
                }
            }

            // Example: racks [0, 1] and no drops sets the flag; racks [0] and drops [2] leave it
            // at its earlier value, since this method never sets it to false.
            if (PremiumHardwareConfiguration.ExistingLocalRacksNumbersList.Count > 0 && QuantumHardwareConfiguration.ExistingQuantumErioDropNumbersList.Count <= 0)
            {
                IsM580ApplicationAsInputOnlyPremium = true;
            }
        }

        /// <summary>
        /// Returns the elementary variables, or null when no dataBlock was parsed.
        /// </summary>
        public IVariableInstancesData GetVariableInstancesData()
        {
            return _variableInstancesData?.ElementaryVariables;
        }

        /// <summary>
        /// Clears only the converter variable list and the flip-flop records; parsed programs,
        /// hardware and flags stay, so the same loaded model can be converted again.
        /// </summary>
        public void ResetModelDataForFreshConversion()
        {
            _variableInstancesData?.ElementaryVariables?.ResetConverterVariableslist();
            FlipFlopInfo?.Clear();
        }

        /// <summary>
        /// Processes every actionSource child before every transitionSource child, so a parent's
        /// subPrograms lists all action sections first.
        /// </summary>
        private void AddSfcSections(XmlNode sfcNode, string progName, SfcProgram parentProgram, string sectionType)
        {
            XmlNodeList childSections = null;

            childSections = sfcNode.SelectNodes("./actionSource");
            if (childSections != null)
            {
                foreach (XmlNode section in childSections)
                {
                    AddSubSectionsForSFC(section, progName, parentProgram, sectionType);
                }
            }


            childSections = sfcNode.SelectNodes("./transitionSource");
            if (childSections != null)
            {
                foreach (XmlNode section in childSections)
                {
                    AddSubSectionsForSFC(section, progName, parentProgram, sectionType);
                }
            }
        }


        /// <summary>
        /// Wraps each ST, IL, LD and FBD source under one action or transition node in a program
        /// object named after that node, tags it with the SFC task and appends it to the parent's
        /// subPrograms in that language order.
        /// </summary>
        private void AddSubSectionsForSFC(XmlNode progNode, string progName, SfcProgram parentProgram, string sectionType)
        {
            XmlNodeList childSections = null;

            if (progNode.Attributes != null)
            {
                // Null when the node has no name attribute; the section constructors receive it
                // unchanged.
                var progPouName = progNode?.Attributes["name"]?.Value;

                childSections = progNode.SelectNodes("./STSource");
                if (childSections != null)
                {
                    foreach (var section in childSections)
                    {
                        STProgram program = new STProgram((XmlNode)section, progPouName);
                        // Every section of one SFC program shares the task value read from its
                        // identProgram node.
                        program.SectionType = sectionType;
                        parentProgram.subPrograms.Add(program);
                    }
                }

                childSections = progNode.SelectNodes("./ILSource");
                if (childSections != null)
                {
                    foreach (var section in childSections)
                    {
                        ILProgram program = new ILProgram((XmlNode)section, progPouName);
                        program.SectionType = sectionType;
                        parentProgram.subPrograms.Add(program);
                    }
                }
                if (childSections != null)
                {
                    childSections = progNode.SelectNodes("./LDSource");
                    if (childSections != null)
                    {
                        foreach (var section in childSections)
                        {
                            LdProgram program = new LdProgram((XmlNode)section, progPouName);
                            program.SectionType = sectionType;
                            parentProgram.subPrograms.Add(program);
                        }
                    }
                }
                childSections = progNode.SelectNodes("./FBDSource");
                if (childSections != null)
                {
                    foreach (var section in childSections)
                    {
                        FbDProgram program = new FbDProgram((XmlNode)section, progPouName);
                        program.SectionType = sectionType;
                        parentProgram.subPrograms.Add(program);
                    }
                }
            }
        }

        /// <summary>
        /// Adds each section of one top-level program as its own project item, all named after the
        /// program; sections are added grouped by language in the order ST, IL, LD, FBD.
        /// </summary>
        private void AddSections(XmlNode progNode, string progName)
        {
            XmlNodeList childSections = null;
            childSections = progNode.SelectNodes("./STSource");
            if (childSections != null)
            {
                foreach (var section in childSections)
                {
                    STProgram program = new STProgram((XmlNode)section, progName);
                    _unityProProjectItems.Add(program);
                }
            }

            childSections = progNode.SelectNodes("./ILSource");
            if (childSections != null)
            {
                foreach (var section in childSections)
                {
                    ILProgram program = new ILProgram((XmlNode)section, progName);
                    _unityProProjectItems.Add(program);
                }
                if (childSections != null)
                {
                    childSections = progNode.SelectNodes("./LDSource");
                    if (childSections != null)
                    {
                        foreach (var section in childSections)
                        {
                            LdProgram program = new LdProgram((XmlNode)section, progName);
                            _unityProProjectItems.Add(program);
                        }
                    }
                }
            }

            childSections = progNode.SelectNodes("./FBDSource");
            if (childSections != null)
            {
                foreach (var section in childSections)
                {
                    FbDProgram program = new FbDProgram((XmlNode)section, progName);
                    _unityProProjectItems.Add(program);
                }
            }
        }

        /// <summary>
        /// Depends on GeneralInformations, which is set only by PopulateObjectsFromXML.
        /// </summary>
        public string GetProjectFamily()
        {
            return this.GeneralInformations.PlcInfo.ProjectType;
        }

        /// <summary>
        /// Builds the program side of the model: general information, top-level program sections,
        /// variable instances, function-block types, SFC containers with their subsections, and DFB
        /// containers with theirs.
        /// </summary>
        private void PopulateObjectsFromXML(XmlDocument unityXmlDoc)
        {
            //Initialize General Information
            GeneralInformations = new GeneralInformation(unityXmlDoc);
            XmlNodeList programXmlNodeList = unityXmlDoc.SelectNodes("/*/program");
            for (int item = 0; item < programXmlNodeList?.Count; item++)
            {
                XmlNode programNode = programXmlNodeList[item];
                if (programNode != null)
                {
                    XmlNode programIdentityNode = programNode.SelectSingleNode("./identProgram");
                    if (programIdentityNode != null)
                    {
                        var programName = string.Empty;
                        if (programIdentityNode.Attributes != null)
                        {
                            // Can turn the empty default into null when the name attribute is
                            // missing.
                            programName = programIdentityNode?.Attributes["name"]?.Value;
                        }

                        AddSections(programNode, programName);
                    }
                }
            }


            XmlNodeList DDTXmlNodeList = unityXmlDoc.SelectNodes("/*/DDTSource");
            XmlNode datablockXmlNode = unityXmlDoc.SelectSingleNode("/*/dataBlock");

            // Unlike a root-only query, "//DDTSource" matches at any depth; all of them go to the
            // variable data together with the first root-level dataBlock.
            XmlNodeList dDTs = unityXmlDoc.SelectNodes("//DDTSource");

            // With no dataBlock, the field keeps its previous value, which is null on a first
            // build.
            if (datablockXmlNode != null)
            {
                _variableInstancesData = new VariableInstancesData(datablockXmlNode, dDTs);
            }

            // Clears and refills EFBList before the SFC and DFB passes.
            InitializeFunctionBlock(unityXmlDoc);

            XmlNodeList sfcXmlNodeList = unityXmlDoc.SelectNodes("/*/SFCProgram");
            if (sfcXmlNodeList != null)
            {
                for (int itemCount = 0; itemCount < sfcXmlNodeList.Count; itemCount++)
                {
                    XmlNode programNode = sfcXmlNodeList[itemCount];
                    if (programNode != null)
                    {
                        XmlNode programXmlNode = programNode.SelectSingleNode("./identProgram");
                        XmlNode sfcChartNode = programNode.SelectSingleNode("./chartSource");
                        XmlNodeList transNodes = programNode.SelectNodes("./transitionSource");
                        if (transNodes != null && transNodes.Count > 0)
                        {
                            // Only direct transitionSource children of the SFC program node are
                            // counted.
                            SfcTransitionSourcePresent = true;
                        }
                        string sectionName = string.Empty;
                        if (programXmlNode?.Attributes != null)
                        {
                            // A program without a name attribute gets the empty string as its
                            // section name.
                            sectionName = programXmlNode?.Attributes["name"]?.Value ?? string.Empty;

                        }

                        // When several SFC programs share a name, the first chart is kept and
                        // later ones are ignored. A program without a name is keyed by an empty
                        // string.
                        if (sfcChartNode != null && !_sfcSectionList.ContainsKey(sectionName))
                        {
                            _sfcSectionList.Add(sectionName, sfcChartNode);
                        }


                        //SFC program
                        SfcProgram program = new SfcProgram();

                        // The container is added even when identProgram is missing; it then keeps
                        // no name, no task and no subsections.
                        _unityProProjectItems.Add(program);
                        if (programXmlNode != null)
                        {
                            var programName = string.Empty;
                            if (programXmlNode.Attributes != null)
                            {
                                programName = programXmlNode?.Attributes["name"]?.Value;
                            }

                            program.SectionName = programName;

                            if (programXmlNode.Attributes != null)
                            {
                                // The task attribute becomes the SectionType of the container and
                                // of every subsection added below.
                                program.SectionType = programXmlNode?.Attributes["task"]?.Value;
                            }

                            AddSfcSections(programNode, programName, program, program.SectionType);
                        }
                    }

                }
            }


            // Each root-level FBSource with attributes becomes a DfbProgram named by nameOfFBType
            // and tagged "DFBSECTION"; its subsections come from its FBProgram children.
            XmlNodeList fbXmlNodeList = unityXmlDoc.SelectNodes("/*/FBSource");
            if (fbXmlNodeList != null)
            {
                for (int itemCount = 0; itemCount < fbXmlNodeList.Count; itemCount++)
                {
                    XmlNode programNode = fbXmlNodeList[itemCount];
                    if (programNode != null && programNode.Attributes != null)
                    {
                        var DFBsectionName = programNode?.Attributes["nameOfFBType"]?.Value;

                        //DFB program
                        DfbProgram program = new DfbProgram();
                        _unityProProjectItems.Add(program);
                        program.SectionName = DFBsectionName;
                        program.SectionType = "DFBSECTION";

                        UpdateUnityListforDfbSection(programNode, DFBsectionName, program, "DFBSECTION");
                    }

                }
            }

           
        }

        /// <summary>
        /// iterates the input program, to create list of subprograms for the mains program
        /// </summary>
        /// <param name="programNode"> input program node</param>
        /// <param name="progName">main program name</param>
        /// <param name="program">parent program DFB</param>
        private void UpdateUnityListforDfbSection(XmlNode programNode, string progName, DfbProgram program, string dFBsectionName)
        {
            // Each FBProgram child gets the name "section#type"; for example, an FBProgram named
            // "Init" under type "Valve" becomes "Init#Valve".
            XmlNodeList childSections = null;
            childSections = programNode.SelectNodes("./FBProgram");
            if (childSections != null)
            {
                foreach (XmlNode section in childSections)
                {
                    // When an FBProgram has attributes but no name attribute, the indexer returns
                    // null and reading Value throws NullReferenceException.
                    string dfbName = section?.Attributes?["name"].Value + "#" + progName;
                    AddSubSectionsForDFB(section, dfbName, program, dFBsectionName);
                }
            }
        }

        /// <summary>
        /// Appends the sections of one DFB section node in the order ST, LD, FBD, IL, which differs
        /// from the SFC order. Each section's SectionType is the dfbSectionName argument, which the
        /// caller passes as "DFBSECTION".
        /// </summary>
        private void AddSubSectionsForDFB(XmlNode programNode, string progName, DfbProgram parentDfbProgram, string dfbSectionName)
        {

            if(programNode.Attributes != null)
            {
                var progPouName = progName; //DFB name

                XmlNodeList childSections = programNode.SelectNodes("./STSource");
                if (childSections != null)
                {
                    foreach (var section in childSections)
                    {
                        // create st program for DFB child and handle them
                        STProgram program = new STProgram((XmlNode)section, progPouName);
                        program.SectionType = dfbSectionName; //Add DFB name
                        parentDfbProgram.subPrograms.Add(program);
                    }
                }

                if (childSections != null)
                {
                    childSections = programNode.SelectNodes("./LDSource");
                    if (childSections != null)
                    {
                        foreach (var section in childSections)
                        {
                            LdProgram program = new LdProgram((XmlNode)section, progPouName);
                            program.SectionType = dfbSectionName; //Add DFB name
                            parentDfbProgram.subPrograms.Add(program);
                        }
                    }
                }

                childSections = programNode.SelectNodes("./FBDSource");
                if (childSections != null)
                {
                    foreach (var section in childSections)
                    {
                        FbDProgram program = new FbDProgram((XmlNode)section, progPouName);
                        program.SectionType = dfbSectionName; //Add DFB name
                        parentDfbProgram.subPrograms.Add(program);
                    }
                }

                childSections = programNode.SelectNodes("./ILSource");
                if (childSections != null)
                {
                    foreach (var section in childSections)
                    {
                        ILProgram program = new ILProgram((XmlNode)section, progPouName);
                        program.SectionType = dfbSectionName; //Add DFB name
                        parentDfbProgram.subPrograms.Add(program);
                    }
                }
            }
        }
        

        /// <summary>
        /// Rebuilds EFBList from scratch: one EFType per root-level EFSource, then one EFBType per
        /// root-level EFBSource, in document order.
        /// </summary>
        private void InitializeFunctionBlock(XmlDocument unityXmlDoc)
        {
            try
            {               
                EFBList.Clear();

                XmlNodeList efTypeList = unityXmlDoc.SelectNodes("/*/EFSource");
                if (efTypeList != null)
                    foreach (XmlNode efTypeNode in efTypeList)
                    {
                        EFType instance = new EFType();
                        
                        // A node without the nameOfEFType attribute throws NullReferenceException
                        // here, and the exception leaves the method.
                        instance.NameOfEFType = efTypeNode.Attributes["nameOfEFType"].Value;

                        EFBList.Add(instance);
                    }

                XmlNodeList efbTypeList = unityXmlDoc.SelectNodes("/*/EFBSource");
                if (efbTypeList != null)
                    foreach (XmlNode efbTypeNode in efbTypeList)
                    {
                        EFBType instance = new EFBType();

                        instance.NameOfEFType = efbTypeNode.Attributes["nameOfEFBType"].Value;
                        EFBList.Add(instance);
                    }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        /// <summary>
        /// Appends in call order and keeps duplicates. Example: ("T1", "SET", "a") then ("T1",
        /// "RESET", "b") gives FlipFlopInfo["T1"] = [(SET, a), (RESET, b)].
        /// </summary>
        public void UpdateFlipFLopSections(string task, string operType, string statement)
        {
            if (!FlipFlopInfo.ContainsKey(task))
            {
                FlipFlopInfo.Add(task, new List<KeyValuePair<string, string>>());
            }
            FlipFlopInfo[task].Add(new KeyValuePair<string, string>(operType, statement));
        }
        /// <summary>
        /// Set by BuildModelFromXML to the loaded document; it is independent of the UnityXmlDoc
        /// setter.
        /// </summary>
        public XmlDocument UnityDoc { get; set; }

        /// <summary>
        /// Rebuilt by InitializeFunctionBlock on every build; holds EFType and EFBType entries
        /// together.
        /// </summary>
        public List<EFBase> EFBList { get; set; }

        /// <summary>
        /// Builds a new Module on each call with the project family and the only-premium flag.
        /// Because it calls GetProjectFamily, it needs GeneralInformations to be populated first.
        /// </summary>
        public IModule GetModule(ModuleFamily family, string srcModuleName, string srcTopoAddress, ushort inputRefOffset, ushort outputRefOffset, ushort inputIsRegister, ushort outputIsRegister)
        {
            return new Module(family, srcModuleName, srcTopoAddress, inputRefOffset, outputRefOffset, inputIsRegister, outputIsRegister, GetProjectFamily(), IsM580ApplicationAsInputOnlyPremium);
        }

        /// <summary>
        /// Set only in ParseModuleConfiguration, for the M340UnityToM580Unity type with a module at
        /// topo address \0.0\0.1, position "1"; never cleared here.
        /// </summary>
        public bool M340HasModuleAtSlot_1 { get; private set; }

        /// <summary>
        /// Null until ParsePlcConfiguration finds a PLC node with a part number.
        /// </summary>
        public IPlc Plc { get; private set; }



        /// <summary>
        /// Initialized in the constructor; ParseModuleConfiguration asks it whether each module
        /// part number is to be replaced.
        /// </summary>
        private HwIoModulesRepository HwIoModulesRepository { get; }



        /// <summary>
        /// Consulted both during the module parse and by IsModuleUnSupported as its last check.
        /// </summary>
        private UnSupportedModulesRepository UnSupportedModulesRepository { get; }

        public IHwMigrationReportRepository HwMigrationReportRepository { get; }
        /// <summary>
        /// Receives the process-loop message from UpdateProcessLoopsData.
        /// </summary>
        public IProgramConversionReportRepository ProgramConversionReportRepository { get; }

        /// <summary>
        /// Replaced only in the constructor; process loops accumulate in it across calls.
        /// </summary>
        public ICpu Cpu { get; private set; }



        public IBus GetBus(string partNumber, ushort busNumber)
        {
            // Wraps construction so every bus in the tree is created the same way.
            return new Bus(partNumber, busNumber);
        }

        public IDrop GetDrop(string partNumber, ushort dropNumber, string topoAddr, string dropComment)
        {

            // Every drop carries the model's version number.
            return new Drop(partNumber, dropNumber, topoAddr, dropComment, this.UnityVersionNumber);
        }

        public IRack GetRack(string partNumber, string topoAddress, int position, bool auxillary)
        {
            // Every rack carries the version number, the selected project type and whether it is
            // an auxiliary rack.
            return new Rack(partNumber, topoAddress, position, this.UnityVersionNumber, SelectedProjectType, auxillary);
        }

        /// <summary>
        /// Returns false for a null document; otherwise returns whether a PLC with a part number
        /// was found. Bus parsing problems do not affect the result.
        /// </summary>
        public bool InitializeHwConfigurationDataModel(XmlDocument inputProjectXmlDocument)
        {
            if (inputProjectXmlDocument == null)
                return false;

            return ParsePlcConfiguration(inputProjectXmlDocument);
        }

        private bool ParsePlcConfiguration(XmlDocument inputProjectXmlDocument)
        {
            // Uses the first PLC element under any IOConf element in the document.
            XmlNode plcNode = inputProjectXmlDocument.SelectSingleNode("//IOConf//PLC");
            if (plcNode == null)
                return false;

            // When the family attribute is missing, null reaches GetSourceFamily, whose ToUpper
            // call then throws NullReferenceException.
            string projectFamily = plcNode.SelectSingleNode("./partItem/@family")?.Value;
            Family plcFamily = GetSourceFamily(projectFamily);

            string plcPartNumber = plcNode.SelectSingleNode("./partItem/@partNumber")?.Value;

            if (string.IsNullOrEmpty(plcPartNumber))
                return false;

            // A successful parse replaces any earlier Plc, so a second build starts a new hardware
            // tree.
            Plc = new Plc(plcFamily, plcPartNumber);

            ParseBusConfiguration(Plc, plcNode);
            return true;
        }

        /// <summary>
        /// Matches case-insensitively, for example "Premium" gives Premium and "micro basic" gives
        /// MicroBasic. Any other value throws, and the exception reaches the caller of
        /// BuildModelFromXML.
        /// </summary>
        private Family GetSourceFamily(string plcFamily)
        {
            switch (plcFamily.ToUpper())
            {
                case "QUANTUM":
                    return Family.Quantum;
                case "PREMIUM":
                    return Family.Premium;
                case "M580":
                    return Family.M580;
                case "MICRO BASIC":
                    return Family.MicroBasic;
                default:
                    throw new Exception("Family is unknown");
            }
        }

        /// <summary>
        /// Both queries begin with "//", so they search the whole document rather than only below
        /// plcXmlNode. All busQuantum nodes are handled before all busATS nodes.
        /// </summary>
        private void ParseBusConfiguration(IPlc plc, XmlNode plcXmlNode)
        {
            var busNodes = plcXmlNode.SelectNodes("//IOConf//busQuantum");
            var busAtsNodes = plcXmlNode.SelectNodes("//IOConf//busATS");

            // For each bus: resolve the part number and address, register the bus on the PLC,
            // record the EIO drop count if it applies, then parse its drops.
            foreach (XmlNode busNode in busNodes.Cast<XmlNode>().Concat(busAtsNodes.Cast<XmlNode>()).ToList())
            {
                string busPartNumber = busNode?.SelectSingleNode("./partItem/@partNumber")?.Value;
                string busNameValue = busNode?.Attributes?.GetNamedItem("name")?.Value;
                if (string.IsNullOrEmpty(busPartNumber))
                {
                    // A bus without a partItem uses its name attribute; for example, busATS
                    // name="XBusM580" gets part number "XBusM580", which is the value the category
                    // comparisons below test.
                    busPartNumber = busNameValue;
                }
                ushort busAddress = 0;
                // Tries busNumber first, then equipInfo position; for example, busNumber="2" gives
                // 2. Values outside 0–65535 or non-numeric text fail. If both fail, the return
                // ends the whole loop, so no later bus is parsed.
                if (!ushort.TryParse(busNode?.SelectSingleNode("./@busNumber")?.Value, out busAddress))
                {
                    if (!ushort.TryParse(busNode?.SelectSingleNode("./equipInfo/@position")?.Value, out busAddress))
                        return;
                }
                IBus bus = GetBus(busPartNumber, busAddress);

                // The PLC registers the bus under its part number.
                plc.AddBusToPlc(busPartNumber, bus);

                // Only the EIO buses (ERIObus, BusRIODIO) record how many dropATS nodes they contain.
                if (bus.PartNumber == BusCategory.ERIObus.ToString() || bus.PartNumber == BusCategory.BusRIODIO.ToString())
                {
                    ParseAndUpdateX80DropsCountOfEioBus(bus, busNode);
                }

                // Drops are parsed after the bus is registered, so a bus with no drops still
                // appears on the PLC.
                ParseDropConfiguration(bus, busNode);
            }
        }

        /// <summary>
        /// Reads every dropQuantum below the bus; a drop needs a part number and a numeric
        /// dropNumber. A drop lacking either returns from the method, which also skips the
        /// remaining drops and the dummy local drop below.
        /// </summary>
        private void ParseDropConfiguration(IBus bus, XmlNode busNode)
        {
            XmlNodeList dropNodes = busNode.SelectNodes(".//dropQuantum");

            if (dropNodes != null)
                foreach (XmlNode dropNode in dropNodes)
                {
                    string dropPartNumber = dropNode?.SelectSingleNode("./partItem/@partNumber")?.Value;
                    string dropTopoAddress = dropNode?.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                    string dropComment = dropNode?.SelectSingleNode("./equipInfo/@comment")?.Value;

                    if (string.IsNullOrEmpty(dropPartNumber))
                        return;

                    ushort dropAddress = 0;
                    if (!ushort.TryParse(dropNode.SelectSingleNode("./@dropNumber")?.Value, out dropAddress))
                        return;

                    IDrop localDrop = GetDrop(dropPartNumber, dropAddress, dropTopoAddress, dropComment);

                    bus.AddDropToBus(dropAddress, localDrop);

                    ParseRackConfiguration(localDrop, dropNode);
                }

            // For these local buses, the racks sit directly under the bus, so a dummy drop 0 is
            // created to hold them.
            if (bus.PartNumber == BusCategory.XBus.ToString() || bus.PartNumber == BusCategory.XBusM580.ToString() || bus.PartNumber == BusCategory.XBusMicro.ToString())
            {
                CreateDummyDropConfiguration(bus, busNode);
            }
        }

        /// <summary>
        /// Creates drop 0 with topo address "\0.0\" and a marker part number,
        /// "DummyDropforlocalM340" for XBusMicro and "PremiumDropforlocal" for the other local
        /// buses. The rack and module parsers test these markers to switch to the rackATS and
        /// moduleATS element names.
        /// </summary>
        private void CreateDummyDropConfiguration(IBus bus, XmlNode busNode)
        {
            IDrop dummyDrop;
            if (bus.PartNumber == "XBusMicro")
            {
                dummyDrop = GetDrop("DummyDropforlocalM340", 0, "\\0.0\\", string.Empty);
            }
            else
            {
                dummyDrop = GetDrop("PremiumDropforlocal", 0, "\\0.0\\", string.Empty);
                if (dummyDrop == null)
                {
                    dummyDrop = GetDrop("PremiumDropforlocalM580", 0, "\\0.0\\", string.Empty);
                }
            }

            bus.AddDropToBus(0, dummyDrop);

            // The bus node itself is passed as the drop node, so its rackATS descendants become
            // the dummy drop's racks.
            ParseRackConfiguration(dummyDrop, busNode);
        }

        /// <summary>
        /// Counts every dropATS below the bus; for example, three dropATS nodes give
        /// SetX80DropsCount(3). The count is not set if it exceeds 65535 and TryParse fails.
        /// </summary>
        private void ParseAndUpdateX80DropsCountOfEioBus(IBus bus, XmlNode busNode)
        {
            var dropNodes = busNode.SelectNodes(".//dropATS");
            if (dropNodes != null)
            {
                if (ushort.TryParse(dropNodes.Count.ToString(), out ushort x80DropsCount))
                {
                    bus.SetX80DropsCount(x80DropsCount);
                }
            }
        }

        /// <summary>
        /// Real drops hold rackQuantum nodes and the dummy local drops hold rackATS nodes. Racks
        /// that ParseAndGetRack cannot build are skipped without stopping the loop.
        /// </summary>
        private void ParseRackConfiguration(IDrop drop, XmlNode dropNode)
        {
            XmlNodeList rackNodes = dropNode.SelectNodes(".//rackQuantum");

            if (drop.PartNumber == "PremiumDropforlocal" || drop.PartNumber == "PremiumDropforlocalM580" || drop.PartNumber == "DummyDropforlocalM340")
            {
                rackNodes = dropNode.SelectNodes(".//rackATS");
            }

            foreach (XmlNode rackNode in rackNodes)
            {
                IRack rack = ParseAndGetRack(rackNode);
                if (rack == null)
                    continue;

                // For premium and premium over M580
                if (drop.PartNumber == "PremiumDropforlocal" || drop.PartNumber == "PremiumDropforlocalM580")
                {
                    // The auxiliary rack is attached before the modules are parsed, so
                    // GetPrimaryOrAuxillaryRackOfModule can route high-position modules to it.
                    ParseAuxillaryRack(rackNode, rack, true);
                }

                drop.AddRackToDrop(rack);

                ParseModuleConfiguration(rack, rackNode, drop);
            }
        }

        /// <summary>
        /// Looks only at the first direct auxiliaryRackATS child, builds it as an auxiliary rack
        /// and attaches it; an incomplete auxiliary node is ignored.
        /// </summary>
        private void ParseAuxillaryRack(XmlNode rackNode, IRack rack, bool auxillary)
        {
            XmlNode auxillaryRackNode = rackNode?.SelectSingleNode("./auxiliaryRackATS");
            if (auxillaryRackNode != null)
            {
                var auxillaryRack = ParseAndGetRack(auxillaryRackNode, auxillary);
                if (auxillaryRack != null)
                {
                    rack.AddAuxillaryRackToPrimaryRack(auxillaryRack);
                }
            }
        }

        /// <summary>
        /// Returns null when the part number or topo address is missing or empty, or when the
        /// position is not a valid ushort; for example, position "3" gives a rack at position 3.
        /// </summary>
        private IRack ParseAndGetRack(XmlNode rackNode, bool auxillary = false)
        {
            string rackPartNumber = rackNode?.SelectSingleNode("./partItem/@partNumber")?.Value;
            string rackTopoAddress = rackNode?.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
            if (string.IsNullOrEmpty(rackPartNumber) || string.IsNullOrEmpty(rackTopoAddress))
                return null;

            ushort rackPosition = 0;
            if (!ushort.TryParse(rackNode.SelectSingleNode("./equipInfo/@position")?.Value, out rackPosition))
                return null;

            return GetRack(rackPartNumber, rackTopoAddress, rackPosition, auxillary);
        }

        /// <summary>
        /// Starts as "TSXRKY06F" and changes only through SetMainRack; the hardware parse never
        /// sets it.
        /// </summary>
        public string MainRack { get; private set; } = "TSXRKY06F";
        
        /// <summary>
        /// Reads the modules of one rack, then for each module records side data: the slot-1 flag,
        /// process loops, power supplies, communication and Ethernet entries and the NOE flag.
        /// Modules that either repository flags also get replacement options registered and, when
        /// their family and I/O data are complete, a Module object added to the rack.
        /// </summary>
        private void ParseModuleConfiguration(IRack rack, XmlNode rackNode, IDrop drop)
        {
            // Topo addresses at which a module whose part number contains NOE sets
            // NoeSlotNumberInvalidInTarget.
            List<string> socketPositions = new List<string> { "\\0.0\\0.2", "\\0.0\\0.8", "\\0.0\\0.10", "\\0.0\\0.11" };
            // The descendant search also reaches modules under any nested element of the rack
            // node, including an auxiliaryRackATS child if it holds modules; such modules are
            // routed by position further down.
            XmlNodeList moduleNodes = rackNode.SelectNodes(".//moduleQuantum");

            if (drop.PartNumber == "PremiumDropforlocal" || drop.PartNumber == "PremiumDropforlocalM580" || drop.PartNumber == "DummyDropforlocalM340")
            {
                moduleNodes = rackNode.SelectNodes(".//moduleATS");
            }


            if (moduleNodes == null)
                return;

            // The total counts every matched node, including modules that are later skipped.
            rack.UpdateTotalModuleCount(moduleNodes.Count);

            foreach (XmlNode moduleNode in moduleNodes)
            {
                string modulePartNumber = moduleNode?.SelectSingleNode("./partItem/@partNumber")?.Value;
                string moduleTopoAddress = moduleNode?.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                string modulePosition = moduleNode?.SelectSingleNode("./equipInfo/@position")?.Value;
                if (modulePosition == string.Empty)
                {
                    // An empty position becomes "0". A missing position stays null, which
                    // Convert.ToUInt16 also turns into 0; non-numeric text throws FormatException
                    // there.
                    modulePosition = "0";
                }

                if (SelectedProjectType == Enums.SupportedLegacyProjectTypes.M340UnityToM580Unity && moduleTopoAddress == @"\0.0\0.1" && modulePosition == "1")
                {
                    M340HasModuleAtSlot_1 = true;
                }

                var intPosition = Convert.ToUInt16(modulePosition);
                string family = moduleNode?.SelectSingleNode("./partItem/@family")?.Value;
                if (family != null && family.ToUpper() == @"PREMIUM" && moduleTopoAddress == @"\0.0\0.0")
                {
                    //update process loops
                    UpdateProcessLoopsData(moduleNode);
                }
                if (family != null && family.ToUpper() == @"SUPPLY")
                {
                    // Keyed by topo address: a second supply at the same address throws
                    // ArgumentException, and a missing address throws ArgumentNullException.
                    PowerSupplyList.Add(moduleTopoAddress, modulePartNumber);
                    rack.UpdatePowerSupplyAvailability(true);
                }
                if (family != null && family.ToUpper() == @"COMMUNICATION" && !string.IsNullOrEmpty(modulePartNumber))
                {
                    //check whether RIOHEAD is available or not

                    if (modulePartNumber.Contains("140CRP93"))
                    {
                        // Once set, the flag stays true for the rest of the model's life.
                        RioHeadPresent = true;
                    }
                    PremiumFamily.EnumPremiumType premiumType = PremiumFamily.GetPremiumType(modulePartNumber);
                    if (premiumType != PremiumFamily.EnumPremiumType.NotSupported)
                    {
                        // With an auxiliary rack present, a module at position 8 or higher counts
                        // against the auxiliary rack.
                        var rackOfModule = GetPrimaryOrAuxillaryRackOfModule(rack, intPosition);
                        rackOfModule.IncrementIoScanningSupportedCommModuleCount();
                    }
                    if ((modulePartNumber.ToUpper().Contains("TSXETC")) || (modulePartNumber.ToUpper().Contains("TSXETY")))
                    {
                        var rackOfModule = GetPrimaryOrAuxillaryRackOfModule(rack, intPosition);
                        rackOfModule.SetCommunicationModulePresent();
                    }
                    //read Ethernet modules
                    if (modulePartNumber.ToUpper().Contains("TSXETY") || modulePartNumber.ToUpper().Contains("TSXETC") || modulePartNumber.ToUpper().Contains("140NOE"))
                    {
                        // Keyed by topo address, with the same duplicate and null behaviour as
                        // PowerSupplyList.
                        EthernetModulesList.Add(moduleTopoAddress, modulePartNumber);
                    }
                    if (modulePartNumber.ToUpper().Contains("NOE"))
                    {
                        // The part number is upper-cased first, so "noe" also matches.
                        if (socketPositions.Contains(moduleTopoAddress))
                        {
                            NoeSlotNumberInvalidInTarget = true;
                        }
                    }
                }

                // An empty part number returns from the whole method, so the remaining modules on
                // this rack are not examined. The checks above, except the communication one, still
                // run for the current module.
                if (string.IsNullOrEmpty(modulePartNumber))
                    return;

                // Only modules that one of the repositories flags go further; every other module
                // contributes only the side data recorded above.
                if (HwIoModulesRepository.CheckIsThisModuleToBeReplaced(modulePartNumber) || UnSupportedModulesRepository.CheckIsModuleUnSupportedInX80(modulePartNumber))
                {
                    // Premium logic
                    if (drop.PartNumber == "PremiumDropforlocal" || drop.PartNumber == "PremiumDropforlocalM580")
                    {
                        var rackOfModule = GetPrimaryOrAuxillaryRackOfModule(rack, intPosition);
                        // On the dummy local drops, replacement options are kept per rack; on real
                        // drops they are kept per drop.
                        rackOfModule.UpdateRepoOfModuleWithMultipleReplacementOption(modulePartNumber, this.UnityVersionNumber);
                    }
                    else
                    {
                        drop.UpdateRepoOfModuleWithMultipleReplacementOption(modulePartNumber, this.UnityVersionNumber);
                    }

                    // A module whose family is not recognised gets its replacement options but no
                    // Module object.
                    ModuleFamily moduleFamily = GetModuleFamily(family);
                    if (moduleFamily != ModuleFamily.Unknown)
                    {
                        string topoAddress = moduleNode.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                        string partNumber = moduleNode.SelectSingleNode("./partItem/@partNumber")?.Value;
                        string inputRefOffset = moduleNode.SelectSingleNode("./moduleInfo/@inputRefOffset")?.Value;
                        string outputRefOffset = moduleNode.SelectSingleNode("./moduleInfo/@outputRefOffset")?.Value;
                        string inputIsRegister = moduleNode.SelectSingleNode("./moduleInfo/@inputIsRegister")?.Value;
                        string outputIsRegister = moduleNode.SelectSingleNode("./moduleInfo/@outputIsRegister")?.Value;

                        string conversionModeInput = moduleNode.SelectSingleNode("./moduleInfo/@conversionModeInput")?.Value;
                        string conversionModeOutput = moduleNode.SelectSingleNode("./moduleInfo/@conversionModeOutput")?.Value;

                        // A missing pair falls back to zeros only when both halves are missing.
                        // Example: inputRefOffset="5" with no inputIsRegister keeps the pair
                        // incomplete, and the check below then skips the module.
                        if (string.IsNullOrEmpty(inputRefOffset) && string.IsNullOrEmpty(inputIsRegister))
                        {
                            inputRefOffset = "0";
                            inputIsRegister = "0";
                        }
                        if (string.IsNullOrEmpty(outputRefOffset) && string.IsNullOrEmpty(outputIsRegister))
                        {
                            outputRefOffset = "0";
                            outputIsRegister = "0";
                        }

                        if (!string.IsNullOrEmpty(inputRefOffset) && !string.IsNullOrEmpty(outputRefOffset) &&
                            !string.IsNullOrEmpty(inputIsRegister) && !string.IsNullOrEmpty(outputIsRegister))
                        {
                            // Convert.ToUInt16 throws on non-numeric text or values above 65535.
                            ushort refInputOffset = Convert.ToUInt16(inputRefOffset);
                            ushort refOutputOffset = Convert.ToUInt16(outputRefOffset);
                            ushort inputRegister = Convert.ToUInt16(inputIsRegister);
                            ushort outputRegister = Convert.ToUInt16(outputIsRegister);

                            if (!string.IsNullOrEmpty(topoAddress) && !string.IsNullOrEmpty(partNumber))
                            {
                                var module = GetModule(moduleFamily, partNumber, topoAddress, refInputOffset, refOutputOffset, inputRegister, outputRegister);
                                if (module != null)
                                {
                                    module.SetRegisterType(conversionModeInput, conversionModeOutput);
                                    if (!string.IsNullOrEmpty(modulePosition))
                                    {
                                        module.SetPosition(Convert.ToUInt16(modulePosition));
                                    }

                                    if (drop.PartNumber == "PremiumDropforlocal" || drop.PartNumber == "PremiumDropforlocalM580") //Premium logic
                                    {
                                        var rackOfModule = GetPrimaryOrAuxillaryRackOfModule(rack, intPosition);
                                        rackOfModule.AddModuleToRack(module);
                                        // Premium modules go to the primary or auxiliary rack by
                                        // position and read channel parameters; all others go to
                                        // this rack and read hold-last and parameter words.
                                        ReadConfiguredDataOfModuleForPremium(moduleNode, module);
                                    }
                                    else
                                    {
                                        rack.AddModuleToRack(module);
                                        ReadConfiguredDataOfModule(moduleNode, module);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }



        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> PowerSupplyList { get; private set; } = new Dictionary<string, string>();
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> EthernetModulesList { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Adds each channelATS with a numeric number attribute to the Cpu as a process loop, then
        /// reports the Cpu's total loop count. Example: two numbered channels on a fresh Cpu put
        /// "2" in place of "{count}". Because the total is cumulative, each later call reports the
        /// running total again.
        /// </summary>
        private void UpdateProcessLoopsData(XmlNode cpuNode)
        {
            int channelNumber = -1;
            var channelNodeList = cpuNode.SelectNodes(".//channelATS"); // this is for module type,if in future

            foreach (XmlNode channelNode in channelNodeList)
            {
                var channelAttribute = channelNode.Attributes?.GetNamedItem("number");
                if (channelAttribute != null && channelAttribute.Value.Length > 0 && int.TryParse(channelAttribute.Value, out channelNumber))
                {
                    string paramSemantic = channelNode.Attributes?.GetNamedItem("ASFCatKey")?.Value;
                    Cpu.AddprocessLoops(paramSemantic, channelNumber);
                }
            }
            if (Cpu.ProcessLoopsData.Count > 0)
            {
                string errMsg = Resources.ResourceLoader.GetResource("ProcessLoopMsg").ToString().Replace("{count}", Cpu.ProcessLoopsData.Count.ToString());
                ProgramConversionReportRepository.AddAnalysisConvError(errMsg);
            }
        }

        /// <summary>
        /// Reads channel parameters for Analog and Discrete modules only. Channel indexes start at
        /// 1 and advance for every channelATS, even skipped ones, so the third channel is index 3
        /// even when the second had no data.
        /// </summary>
        private void ReadConfiguredDataOfModuleForPremium(XmlNode moduleNode, IModule module)
        {
            //For module type,if in case if some specific handling is required
            if (module.Family == ModuleFamily.Analog)
            {
                var channelNodeList = moduleNode.SelectNodes(".//channelATS"); // this is for module type,if in future

                int channelIndex = 1;
                foreach (XmlNode channelNode in channelNodeList)
                {
                    string fallbackStatus = channelNode.SelectSingleNode(".//paramKW/hexaValue/@hexaValue")?.Value;
                    // The third and fourth hexaValue entries of paramKPW supply the low and high
                    // parts of the fallback value; the status comes from the first paramKW
                    // hexaValue.
                    string fallbackLsb = channelNode.SelectSingleNode(".//paramKPW/hexaValue[position() = 3]/@hexaValue")?.Value;
                    string fallbackMsb = channelNode.SelectSingleNode(".//paramKPW/hexaValue[position() = 4]/@hexaValue")?.Value;
                    if (!string.IsNullOrEmpty(fallbackStatus) && !string.IsNullOrEmpty(fallbackLsb) && !string.IsNullOrEmpty(fallbackMsb))
                    {
                        ChannelParameterInfo channelParameterInfo = new ChannelParameterInfo(module.SrcModuleName, module.Family);
                        channelParameterInfo.SetFallbackStatus(fallbackStatus);
                        // All three values must be present for a channel to be stored, but the
                        // fallback value is applied only when the status resolves to "Checked".
                        if (channelParameterInfo.FallbackStatus == "Checked")
                        {
                            channelParameterInfo.SetFallbackValue(fallbackLsb, 3);
                            channelParameterInfo.SetFallbackValue(fallbackMsb, 4);
                        }

                        module.AddModuleConfigParametersForPremium(channelIndex, channelParameterInfo);
                    }

                    channelIndex++;
                }
            }

            if (module.Family == ModuleFamily.Discrete)
            {
                var channelNodeList = moduleNode.SelectNodes(".//channelATS"); // this is for module type,if in future

                int channelIndex = 1;
                foreach (XmlNode channelNode in channelNodeList)
                {
                    // For discrete channels, only the first paramKW hexaValue is read, as the
                    // maintain setting.
                    string maintainenceStatus = channelNode.SelectSingleNode(".//paramKW/hexaValue/@hexaValue")?.Value;

                    if (!string.IsNullOrEmpty(maintainenceStatus))
                    {
                        ChannelParameterInfo channelParameterInfo = new ChannelParameterInfo(module.SrcModuleName, module.Family);
                        channelParameterInfo.SetFallbackMaintainence(maintainenceStatus);
                        module.AddModuleConfigParametersForPremium(channelIndex, channelParameterInfo);
                    }

                    channelIndex++;
                }
            }
        }

        /// <summary>
        /// Example: with an auxiliary rack, position 9 returns the auxiliary rack and position 7
        /// the primary; without one, the primary is always returned.
        /// </summary>
        private IRack GetPrimaryOrAuxillaryRackOfModule(IRack rack, ushort modulePosition)
        {
            if (rack.IsAuxillaryRackPresent())
            {
                if (modulePosition >= 8)
                {
                    return rack.AuxillaryRack;
                }
            }

            return rack;
        }

        /// <summary>
        /// Passes the fHoldLast attribute through as text, then adds each parameterWords entry that
        /// has both a number and a value.
        /// </summary>
        private void ReadConfiguredDataOfModule(XmlNode moduleNode, IModule module)
        {
            //Handling for fHoldlast
            var moduleInfo = moduleNode.SelectSingleNode("./moduleInfo");
            if (moduleInfo != null)
            {
                var fHoldlast = moduleInfo.Attributes?.GetNamedItem("fHoldLast");
                if (fHoldlast != null)
                {
                    module.SetHoldLastValue(fHoldlast.Value);
                }
            }

            //For parameter words
            XmlNodeList paramNodeList = moduleNode.SelectNodes(".//modData//parameterWords");
            if (paramNodeList != null)
                foreach (XmlNode paramNode in paramNodeList)
                {
                    var parameterWordNumber = paramNode.Attributes?.GetNamedItem("parameterWordNumber")?.Value;
                    var parameterValue = paramNode.Attributes?.GetNamedItem("parameterValue")?.Value;
                    if (!string.IsNullOrEmpty(parameterWordNumber) && !string.IsNullOrEmpty(parameterValue))
                    {
                        // Convert.ToByte throws for numbers above 255 or non-numeric text; the
                        // value conversion throws above 65535.
                        byte paramNumber = Convert.ToByte(parameterWordNumber);
                        ushort value = Convert.ToUInt16(parameterValue);

                        module.AddModuleInfoParameters(paramNumber, value);
                    }
                }
        }

        private ModuleFamily GetModuleFamily(string family)
        {
            // Comparisons are exact and case-sensitive against the enum names. Any family that
            // does not match returns Unknown, and the module is then not modelled.
            if (ModuleFamily.Discrete.ToString() == family)
            {
                return ModuleFamily.Discrete;
            }
            else if (ModuleFamily.Analog.ToString() == family)
            {
                return ModuleFamily.Analog;
            }
            else if (ModuleFamily.Counting.ToString() == family)
            {
                return ModuleFamily.Counting;
            }
            else if (ModuleFamily.Expert.ToString() == family)
            {
                return ModuleFamily.Expert;
            }
            else if (ModuleFamily.Motion.ToString() == family)
            {
                return ModuleFamily.Motion;
            }
            else if (ModuleFamily.Communication.ToString() == family)
            {
                return ModuleFamily.Communication;
            }
            else if (ModuleFamily.RemoteBusX.ToString() == family.Replace(" ", ""))
            {
                // This is the only branch that removes spaces first, so "Remote Bus X" matches. A
                // null family fails every earlier comparison and throws NullReferenceException at
                // the Replace call.
                return ModuleFamily.RemoteBusX;
            }
            else if (ModuleFamily.Safety.ToString() == family)
            {
                return ModuleFamily.Safety;
            }
            else if (ModuleFamily.Weighing.ToString() == family)
            {
                return ModuleFamily.Weighing;
            }
            else
            {
                return ModuleFamily.Unknown;
            }
        }

        /// <summary>
        /// Applies the checks in order and returns at the first one that matches; otherwise the
        /// repository decides. Example: "B833" is unsupported below UnityVersion_13_1 and also
        /// below UnityVersion_15_0, so it is reported for every version under the higher threshold.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool IsModuleUnSupported(string modulePartNumber, SharedConstants.ReplacementType replacementType)
        {
            if (string.IsNullOrEmpty(modulePartNumber))
                return false;

            // These five part numbers are compared case-insensitively; the EioX80-only numbers
            // below are compared case-sensitively.
            if (modulePartNumber.Equals("B820", StringComparison.InvariantCultureIgnoreCase)
                   || (modulePartNumber.Equals("140DDO88500", StringComparison.InvariantCultureIgnoreCase))
                   || (modulePartNumber.Equals("TSXDSY08R4D", StringComparison.InvariantCultureIgnoreCase))
                   || (modulePartNumber.Equals("TSXDEY32D3K", StringComparison.InvariantCultureIgnoreCase))
                   || (modulePartNumber.Equals("B833", StringComparison.InvariantCultureIgnoreCase)))
            {
                if (UnityVersionNumber < HardwareReplacementConstants.UnityVersion_13_1)
                    return true;
            }
            if (modulePartNumber.Equals("TSXDEY32D3K", StringComparison.InvariantCultureIgnoreCase) ||
                modulePartNumber.Equals("B833", StringComparison.InvariantCultureIgnoreCase))
            {
                if (UnityVersionNumber < HardwareReplacementConstants.UnityVersion_15_0)
                    return true;
            }
            if (replacementType == SharedConstants.ReplacementType.EioX80)
            {
                if (modulePartNumber == "140ESI06210")
                    return true;
            }

            // When replacing with X80 EIO drops these three part numbers count as unsupported unless the converter
            // setting ReplaceAllRacksWithBME is switched on.
            if (replacementType == SharedConstants.ReplacementType.EioX80)
            {
                if (modulePartNumber == "140EHC10500" || modulePartNumber == "140EHC20200" || modulePartNumber == "TSXCTY2A")
                {
                    // The setting is read again on every call, so changing it affects the next
                    // check without rebuilding the model.
                    if (!SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().ReplaceAllRacksWithBME)
                        return true;
                }
            }

            return UnSupportedModulesRepository.CheckIsModuleUnSupportedInX80(modulePartNumber);
        }

        /// <summary>
        /// Overrides the default main rack; nothing here checks the part number.
        /// </summary>
        public void SetMainRack(string mainRackPartNumber)
        {
            MainRack = mainRackPartNumber;
        }

        /// <summary>
        /// Set during the module parse and never cleared.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool NoeSlotNumberInvalidInTarget { get; private set; }

        /// <summary>
        /// Keeps the first data type recorded for a name and ignores later ones; names are compared
        /// case-sensitively, and a null name throws ArgumentNullException.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void AddHelperVariables(string variableName, string dataType)
        {
            if (!HelperVariables.ContainsKey(variableName))
            {
                HelperVariables.Add(variableName, dataType);
            }
        }

        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> HelperVariables { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Replaced by the constructor argument; compared with the version constants in
        /// IsModuleUnSupported.
        /// </summary>
        private double UnityVersionNumber = 12.0;

        [ExcludeFromCodeCoverage]
        public XmlDocument UnityXmlDoc { get => _unityXmlDoc; set => _unityXmlDoc = value; }

        [ExcludeFromCodeCoverage]
        public string UnityFilePath { get => _sourceXefFile; set => _sourceXefFile = value; }

        /// <summary>
        /// Default enum value until SetSelectedConversionType is called.
        /// </summary>
        public Enums.SupportedLegacyProjectTypes SelectedProjectType { get; private set; }

        [ExcludeFromCodeCoverage]
        public bool RioHeadPresent { get; private set; }
        /// <summary>
        /// Unlike GetVariableInstancesData, this has no null check, so reading it when no dataBlock
        /// was parsed throws NullReferenceException.
        /// </summary>
        public ElementaryVariablesData ElementaryVariableInstances { get => _variableInstancesData.ElementaryVariables; }
    }
}
