namespace SOCConverterCore
{
    using System;
    using System.Collections.Generic;
    using UnityDataModel;
    using UnityDataModelInterfaces.Constants;
    using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;
    using SOCUtility.Statistics;
    using System.Reflection;
    using Resources = SOCResources.Resources;
    using System.Linq;
    using SOCUtility.Constants;
    using System.Security.Cryptography;
    using System.Xml;
    using System.Collections;
    using SOCUtility;
    using SOCConverter;
    using SOCConverterInterfaces;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.ObjectModel;
    using PServerProxy.Interfaces;
    using UnityDataModelInterfaces;
    using HwIoModulesConverter;
    using System.Reflection.Emit;
    using System.IO;
    using System.Windows;
    using UnityDataModelInterfaces.HardwareReplacementToX80;
    using SOCConverter.DummyDFB;
    using static SOCUtility.Constants.EnumConstants;
    using System.Windows.Documents;
    using static System.Net.Mime.MediaTypeNames;
    using System.IO.Compression;
    using global::HwIoModulesConverter.TopologicalAddressHandling;
    using SOCUtility.Interfaces;
    using SOCInterfaces;
    using static SOCInterfaces.SharedConstants;



    /// <summary>
    /// Converter Core Manager class implementing ISOCConverterCoreManager
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager, IConverterDependenyProperties
    {
        #region Constants
        private int timeForPrepareInput = 20;
        private int timeForPrepareOutput = 5;
        private int _timeForProgressIncrement = 5;
        private int timeForModelCreation = 20;
        private int timeForOutputCreation = 5;
        private int timeForCopyCommon = 5;
        private int timeForConversion = 85;
        private int _maxtimeForIoScanning = 35; //IO scanning deduction in M580
        private int _maxtimeForCopyOperation = 45; // Managing copy operation on both M340 and M580 where M580 has registers also

        //PAC Advisor
        private int timeForAnalyze = 50;


        #endregion

        #region Private Members
        private string originalUnityFilePath;
        private const string EnhancedMode = "1";
        private const string ParamNotAssign = "0";
        private const string EmptyParam = "1";

        private string _unityfilePath = string.Empty;

        //Analyzer Sub Module
        private ApplicationAnalyzer _applicationAnalyzer;

        //Configuration Conversion Sub Module
        private ConfigurationConverter _configurationConverter;

        //Conversion Engine Sub Module
        private ConversionEngine _conversionEngine;

        //DFB Instance Handler Sub Module
        private DFBInstanceHandler _dfbInstanceHandler;

        //DTM Configuration Manager Sub Module
        private DTMConfigurationManager _dtmConfigurationManager;

        //Unity File Parser Sub Module
        private UnityFileParser _unityFileParser;

        //Variable Handler Sub Module
        private VariableHandler _variableHandler;

        //SOCUtility Module
        private ISOCUtilityManager _SOCUtilityMgr;

        //SOCConverter Module
        private ISOCConverterManager _SOCConverterMgr;

        //UnityModel
        private UnityModel _unityModel;

        //Target CPU
        private TargetCPU _targetCPUSettings;

        //CPU Version
        private TargetCPUVersion _targetCPUVersionSettings = TargetCPUVersion.V0110;

        //PServerProxy Manager
        IPServerProxyManager pServerProxyManager;

        //M580 Xml Application File
        private XmlDocument _xmlM580AppDocument = new XmlDocument();

        //Selected Unity Xml Application File
        private XmlDocument _xmlSelectedAppDocument = new XmlDocument();

        //Copy Common file settings
        private Dictionary<string, List<IVariable>> newVariables = new Dictionary<string, List<IVariable>>();

        //Name of the link parameters for the FBD/LD variable selection
        private Dictionary<string, string> ldLinkParameters = new Dictionary<string, string>();
        private Dictionary<string, string> fbdLinkParameters = new Dictionary<string, string>();

        //Path where user Generated output will be stored
        private string _destPath = "c://temp";

        /// <summary>
        /// Converter Service Utility
        /// </summary>
        private ConverterServiceUtility _service = new ConverterServiceUtility();

        private bool _isErioBusPresent;

        private bool _isRioBusPresent;
        private bool _isDioBusPresent;

        /// <summary>
        /// _currentUiOperation is to track execution progress which to be updated in UI progress bar.
        /// </summary>
        private double currentPerc = 2;

        /// <summary>
        /// numberOfScanlinesBasedOnCpu maintains the scanlines supported by cpu
        /// </summary>
        private int numberOfScanlinesBasedOnCpu = 0;

        /// <summary>
        /// numOfRacksNeededInLocal stores the exact number of racks consumed in local for x80 higher range modules.
        /// </summary>
        private int numOfRacksNeededInLocal = 0;

        /// <summary>
        /// List of unsupported Premium modules to be populated
        /// </summary>
        private readonly List<string> _unsupportedPremiumModuleList = new List<string>();

        /// <summary>
        /// List of unsupported Premium Module details to be populated
        /// </summary>
        private readonly List<string> _unsupportedPremiumModuleListDetail = new List<string>();

        /// <summary>
        /// List of unsupported Premium Module details that has to be saved as a report that has to be populated
        /// </summary>
        private readonly List<string> _unsupportedPremiumModuleListDetailForConvError = new List<string>();

        private readonly Dictionary<int, List<string>> convErrorListDictionary = new Dictionary<int, List<string>>();

        private readonly Dictionary<int, List<Tuple<string, string, string>>> unsupportedPremiumModuleTuplesDictionary = new Dictionary<int, List<Tuple<string, string, string>>>();
        private readonly List<Tuple<string, string, string>> _unsupportedPremiumModuleTuples = new List<Tuple<string, string, string>>();

        private readonly List<string> _listOfDdtInstanceForDeletion = new List<string>();
        private readonly List<string> _dddtInstanceDetails = new List<string>();
        private readonly List<string> _unsupportedQuantumModuleList = new List<string>();
        private readonly List<string> _unsupportedQuantumModuleListDetail = new List<string>();
        private readonly List<string> _unsupportedQuantumModuleListDetailForConvError = new List<string>();
        private readonly List<string> _unsupportedQuantumModuleListAnalysisData = new List<string>();
        private readonly List<Tuple<string, string, string>> _unsupportedQuantumModuleTuples = new List<Tuple<string, string, string>>();

        private List<string> cpuSelectionList = new List<string>();

        public List<LocalX80ModuleDetail> LocalX80ModulesDetail = new List<LocalX80ModuleDetail>();
        /// <summary>
        /// List of assured movement of local x80 module to rack4
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Get refresh data from unity model
        /// </summary>
        public Dictionary<string, List<string>> refreshData = new Dictionary<string, List<string>>();

        private ObservableCollection<string> rioDropsConfiguredInSource = new ObservableCollection<string>();

        private ObservableCollection<string> selectedRioDropsToBeMappedToEio;

        private string selectedCpuType = "BME P58 6040";

        private List<string> getTargetM580Cpus;

        ConfigurationDataMapping ConfigurationDataMapping;

        /// <summary>
        /// Calculating the Section Order based on the section names
        /// </summary>
        private Dictionary<string, int> sectionOrderCollection = new Dictionary<string, int>();

        /// <summary>
        /// Keep tracking the index of section order
        /// </summary>
        private int _index = 1;

        /// <summary>
        /// Stores the initial value of how many variables are present in the source unity.xef file.We will save this counter
        /// to Unity DataModel before performing qualiy check so that we can compare against the child/grand modules count present in the source xef.
        /// </summary>
        private int _initialValueCount;

        //Dummy DFB handler
        private LegacyToM580DummyDfbHandler dummyDfbHandler;

        #endregion Private Members

        #region EventHandler

        public event PServerApiEventHandler PServerApiProgressEvent;
        #endregion

        #region Public properties

        [ExcludeFromCodeCoverage]
        public bool _isQuantumRioRacksPresent { get; set; }
        public bool _isM580AsInput { get; set; }

        public bool _isM340AsInput { get; set; }
        public bool _isQuantumToM340 { get; set; }

        public bool _isM580AsInputWithOnlyPremium { get; set; }


        /// <summary>
        /// Gets or sets the unityfilepath.
        /// </summary>
        public string UnityfilePath
        {
            get
            {
                return _unityfilePath;
            }
            set
            {
                _unityfilePath = value;
            }
        }

        /// <summary>
        /// Gets or sets the UnityFileZefPath for Quantum to M580 conversion.
        /// </summary>
        public string UnityfileZefFilePath { get; set; }

        /// <summary>
        /// Local tag identifier for Ld, setting LTR file based
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> TagIdentifiers { get; set; }

        /// <summary>
        /// Tag identifiers for Ld, because LTR's are based on Global(for LD) and Local Tag identifier
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> TagIdentifiersForLD { get; set; }

        /// <summary>
        /// Tag identifiers for FBD, because LTR's are based on Global(for FBD) and Local Tag identifier
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> TagIdentifiersForFBD { get; set; }

        public bool ResolveMissingFfBs { get; set; }

        public bool ResolveInvalidDescriptors { get; set; }

        public bool ResolveAlignmentConstraint { get; set; }



        /// <summary>
        /// Enum denoting the source platform
        /// ie: M340 is the source
        /// </summary>
        [ExcludeFromCodeCoverage]
        public SourcePlatformType SourcePlatformType { get; set; }

        /// <summary>
        /// If the option is true, XEF's will be saved, else ZEF's will be saved
        /// </summary>
        public bool BSaveAsXEF { get; set; }

        /// <summary>
        /// Gets or sets the pathname where the selected application is running
        /// </summary>
        [ExcludeFromCodeCoverage]
        public string DestPath
        {
            get
            {
                return _destPath;
            }
            set
            {
                _destPath = value;
            }
        }

        /// <summary>
        /// Gets or sets copysettingssettings from Unity app default settings
        /// </summary>
        public bool CopySettingsSettings { get; set; }

        /// <summary>
        /// Gets or sets the Xml document for the selected Unity Application
        /// </summary>
        public XmlDocument XmlSelectedAppDocument
        {
            get
            {
                return _xmlSelectedAppDocument;
            }
            set
            {
                _xmlSelectedAppDocument = value;
            }
        }

        /// <summary>
        /// Gets or sets the Xml document for the target Unity Application
        /// </summary>
        public XmlDocument XmlM580AppDocument
        {
            get
            {
                return _xmlM580AppDocument;
            }
        }


        /// <summary>
        /// Gets or sets the TargetCPUSettings.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TargetCPU TargetCPUSettings
        {
            get
            {
                return _targetCPUSettings;
            }
            set
            {
                _targetCPUSettings = value;
            }
        }

        /// <summary>
        /// Gets or sets the TargetCPUVersionSettings.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public TargetCPUVersion TargetCPUVersionSettings
        {
            get
            {
                return _targetCPUVersionSettings;
            }
            set
            {
                _targetCPUVersionSettings = value;
            }
        }

        /// <summary>
        /// This variable stores the number of Rio Drop Numbers configured in Source unity.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ObservableCollection<string> RioDropsConfiguredInSource
        {
            get
            {
                return rioDropsConfiguredInSource;
            }

            private set
            {
                rioDropsConfiguredInSource = value;
            }
        }

        /// <summary>
        /// TotalAvailableFreeEioDrops is number of free eio drops on the destination application
        /// after mapint premium IO modules to drops 2 to 9 on main rack
        /// </summary>
        [ExcludeFromCodeCoverage]
        public int TotalAvailableFreeEioDrops { get; set; }

        /// <summary>
        /// SelectedRioDropsToBeMappedToEio is selected drop number list to be mapped to EIO in destination application
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ObservableCollection<string> SelectedRioDropsToBeMappedToEio
        {
            get
            {
                return selectedRioDropsToBeMappedToEio;
            }

            private set
            {
                selectedRioDropsToBeMappedToEio = value;
                // The setter copies the incoming collection into
                // QuantumHardwareConfiguration.SelectedRioDropNumbersList, so later edits to the
                // observable collection do not reach that static list; a null value throws here
                // because List<string> rejects a null source.
                QuantumHardwareConfiguration.SelectedRioDropNumbersList = new List<string>(value);
            }
        }

        [ExcludeFromCodeCoverage]
        public List<string> GetTargetM580Cpus
        {
            get
            {
                return cpuSelectionList;
            }

            private set
            {
                getTargetM580Cpus = value;
            }
        }

        [ExcludeFromCodeCoverage]
        public string selectedBMENOC { get; set; }

        /// <summary>
        /// Gets or sets the Code Type selected by user
        /// Can be Pure Import or Create New Code
        /// </summary>
        public TaskType selectedTask { get; set; }

        /// <summary>
        /// Gets the hwio module mapping manager
        /// </summary>
        public HwIoModulesMappingManager HwIoModulesMappingManager { get; private set; }

        /// <summary>
        /// Source Aux0 or Aux1 OR TIMER_CALLBACK Or EVENT_CALLBACK Configured
        /// </summary>
        public bool Aux0Or1OrTimerOrEventPresent { get; set; }

        /// <summary>
        /// UnityVersionNumber
        /// </summary>
        public double UnityVersionNumber { get; private set; }

        /// <summary>
        /// Gets the topological address handler manager
        /// </summary>
        public TopologicalAddrHandler TopologicalAddrHandler { get; private set; }

        /// <summary>
        /// SelectedProjectType
        /// </summary>
        private SupportedLegacyProjectTypes selectedProjectType;
        #endregion

        #region ctor/dtor
        /// <summary>
        /// Constructor
        /// </summary>
        private SOCConverterCoreManager()
        {
            CopySettingsSettings = true; //if false, Software Settings will not be added to the xwl
            BSaveAsXEF = false; //ZEF
            ResolveAlignmentConstraint = false;
            ResolveInvalidDescriptors = false;
            ResolveMissingFfBs = false;
            UnityVersionNumber = 0d;
            _SOCUtilityMgr = SOCUtilityManager.GetSOCUtility();
            TagIdentifiers = new Dictionary<string, string>();
            TagIdentifiersForLD = new Dictionary<string, string>();
            TagIdentifiersForFBD = new Dictionary<string, string>();
            _SOCConverterMgr = SOCConverterManager.GetSOCConverterManager();
            _applicationAnalyzer = new ApplicationAnalyzer();
            _configurationConverter = new ConfigurationConverter();
            _conversionEngine = new ConversionEngine();
            _dfbInstanceHandler = new DFBInstanceHandler();
            _dtmConfigurationManager = new DTMConfigurationManager();
            _unityFileParser = new UnityFileParser();
            _variableHandler = new VariableHandler();
            selectedTask = TaskType.Cyclic;
            BenefitEstimation.SelectedCpuType = selectedCpuType;
            SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().SetCpu(selectedCpuType);

            ConfigurationDataMapping = new ConfigurationDataMapping(_unityModel);

        } // SOCConverterCoreManager

        /// <summary>
        /// Destructor
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~SOCConverterCoreManager()
        {
            newVariables.Clear();
            ldLinkParameters.Clear();
            fbdLinkParameters.Clear();
            refreshData.Clear();
            TagIdentifiers.Clear();
            TagIdentifiersForLD.Clear();
            TagIdentifiersForFBD.Clear();

        }
        #endregion

        #region Initialize

        /// <summary>
        /// Prepare for conversion by preparing the input from the Unity File
        /// </summary>
        private void Initialize()
        {

            // Preparation input for the further progress
            RaiseProgressUpdateWithInformation(currentPerc, "TempInputStep", "TempInputStepStarted");
            // PrepareInput runs before anything else reads UnityfilePath, and the returned path
            // replaces the one supplied, so every later step (model build, utility and converter
            // modules) works on the prepared file rather than the file the user chose.
            UnityfilePath = PrepareInput(UnityfilePath);

            // This step runs after input preparation and before the model is built, so any task
            // program changes it makes are already part of the file BuildModelFromXML parses.
            AdaptAux2Aux3TaskPrograms();

            // Progress is cumulative: starting from 2, preparing input adds 20 and model creation
            // adds 20, so the bar reads 22 after this step and 42 after the model step.
            currentPerc += timeForPrepareInput;
            RaiseProgressUpdateWithInformation(currentPerc, "TempInputStep", "TempInputStepComplete");

            // Reading unity model from the created input file from Unity project
            RaiseProgressUpdateWithInformation(currentPerc, "UpdatingModel", "UpdatingModelStarted");

            // create the unity model based on the conversion type such as M340 to M580
            _unityModel = new UnityModel(UnityVersionNumber) { UnityFilePath = UnityfilePath };

            // we need to set the conversion type here to indentify whether the local x80 module should be taken into considering in the conversion
            // hence we need to set it to the unity model
            _unityModel.SetSelectedConversionType(selectedProjectType);
            // The conversion type must be set on the model before this call, because building the
            // model decides whether local x80 modules are taken into the conversion.
            _unityModel.BuildModelFromXML(UnityfilePath);
            // The source zef path is attached only after the model is built, so nothing inside
            // BuildModelFromXML can depend on it.
            _unityModel._sourceZefFile = UnityfileZefFilePath;

            // The mapping manager is created from the freshly built model, so it must come after
            // BuildModelFromXML; creating it earlier would hand it an empty or stale model.
            HwIoModulesMappingManager =
                new HwIoModulesMappingManager(_unityModel, UnityVersionNumber, selectedProjectType);

            // whole of the hardware handling will be  within the intialize
            HwIoModulesMappingManager?.Initialize();

            // Reported only once hardware mapping has finished, so the model step at 42 covers
            // both model building and the whole hardware initialisation.
            currentPerc += timeForModelCreation;
            RaiseProgressUpdateWithInformation(currentPerc, "UpdatingModel", "UpdatingModelComplete");

            // Keep path of the prepared Unity file
            ((IConverterDependenyProperties)_SOCUtilityMgr).UnityfilePath = UnityfilePath;

            // Flags
            ((IConverterDependenyProperties)_SOCUtilityMgr).ResolveMissingFfBs = ResolveMissingFfBs;
            ((IConverterDependenyProperties)_SOCUtilityMgr).ResolveAlignmentConstraint = ResolveAlignmentConstraint;
            ((IConverterDependenyProperties)_SOCUtilityMgr).ResolveInvalidDescriptors = ResolveInvalidDescriptors;

            // Pass the unity model to the utility module
            _SOCUtilityMgr.SetUnityModel(_unityModel);

            ((IConverterDependenyProperties)_SOCConverterMgr).UnityfilePath = UnityfilePath;

            // Flags
            ((IConverterDependenyProperties)_SOCConverterMgr).ResolveMissingFfBs = ResolveMissingFfBs;
            ((IConverterDependenyProperties)_SOCConverterMgr).ResolveAlignmentConstraint = ResolveAlignmentConstraint;
            ((IConverterDependenyProperties)_SOCConverterMgr).ResolveInvalidDescriptors = ResolveInvalidDescriptors;


            // These source-kind flags are cleared on every Initialize, so values left from a
            // previous conversion in the same instance do not carry over.
            _isM580AsInput = false;
            _isM340AsInput = false;
            _isM580AsInputWithOnlyPremium = false;
            _isQuantumToM340 = false;
        }

        private void ValidatePremiumLocalX80Replacement()
        {
            // Premium local x80 to M341 projects check every local rack, each with its own
            // position, so they take a separate path and skip the single-rack check below.
            if (selectedProjectType == SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
              ValidatePremiumToM340LocalX80Replacement();
                return;
            }

            if (_unityModel.Plc.BusesInPlc.ContainsKey(BusCategory.XBus))
            {
                // Only the first rack of the first drop on the first local bus is checked here. An
                // empty bus, drop or rack list throws instead of yielding null, because the
                // null-conditional operators do not guard the indexers.
                IRack racksInLocal = _unityModel.Plc?.BusesInPlc[BusCategory.XBus][0]?.DropsInBus[0]?.RacksInDrop[0];

                if (racksInLocal != null)
                {
                    // Drop and rack are passed as 0 because this path checks only the main local
                    // rack; a non-empty result lists the modules whose replacement selection is
                    // not valid.
                    string strModules = ValidateHardwareConfigurationSelection(DropType.PremiumDropforlocal, 0, 0, ReplacementType.LocalX80, racksInLocal.ModulesWithDefaultSelection);

                    if (strModules != string.Empty)
                    {
                        string errorLocalX80RackNotValid = Resources.ResourceLoader.GetResource("PremiumLocalX80ReplacementError") as string;

                        // When the resource string is missing, no exception is thrown and the
                        // invalid selection passes without an error.
                        if (errorLocalX80RackNotValid != null)
                        {
                            // The {Details} placeholder in the resource text is replaced with the
                            // list of offending modules.
                            errorLocalX80RackNotValid = errorLocalX80RackNotValid.Replace("{Details}", strModules);

                            throw new SOCConveterException(errorLocalX80RackNotValid);
                        }
                    }
                }
            }
        }

        private void ValidatePremiumToM340LocalX80Replacement()
        {
            if (_unityModel.Plc.BusesInPlc.ContainsKey(BusCategory.XBus))
            {
                // All racks in the first local drop are checked, each reported with its own
                // position, unlike the single-rack check above.
                IList<IRack> racksInLocal = _unityModel.Plc?.BusesInPlc[BusCategory.XBus][0]?.DropsInBus[0]?.RacksInDrop;

                if (racksInLocal != null)
                {                    
                    foreach (IRack localRack in racksInLocal)
                    {
                        // Convert.ToUInt16 throws OverflowException if the position is negative or
                        // above 65535.
                        ushort rackPosition = System.Convert.ToUInt16(localRack.Position);
                        string strModules = ValidateHardwareConfigurationSelection(DropType.PremiumDropforlocal, 0, rackPosition, ReplacementType.LocalX80, localRack.ModulesWithDefaultSelection);

                        if (strModules != string.Empty)
                        {
                            string errorLocalX80RackNotValid = Resources.ResourceLoader.GetResource("PremiumToM340LocalX80ReplacementError") as string;

                            if (errorLocalX80RackNotValid != null)
                            {
                                // Both {rackNumber} and {Details} are filled in, so the message
                                // names the rack and its modules; the first failing rack stops the
                                // loop.
                                errorLocalX80RackNotValid = errorLocalX80RackNotValid.Replace("{rackNumber}", localRack.Position.ToString());
                                errorLocalX80RackNotValid = errorLocalX80RackNotValid.Replace("{Details}", strModules);

                                throw new SOCConveterException(errorLocalX80RackNotValid);
                            }
                        }
                    }
                }
            }           
        }

        private void ValidatePremiumCommunicationModuleMainAuxillaryRack()
        {
            if (_unityModel.Plc.BusesInPlc.ContainsKey(BusCategory.XBus))
            {
                // Only the main local rack is checked, through the auxiliary rack attached to it;
                // an empty bus, drop or rack list throws at the indexer.
                IRack racksInLocal = _unityModel.Plc?.BusesInPlc[BusCategory.XBus][0]?.DropsInBus[0]?.RacksInDrop[0];

                // Conversion stops when the main rack's auxiliary rack holds a communication
                // module; having no auxiliary rack passes the check.
                if (racksInLocal != null && racksInLocal.AuxillaryRack != null && racksInLocal.AuxillaryRack.CommunicationModulePresent)
                {
                    throw new SOCConveterException(Resources.ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInAuxiliaryRack") as string);
                }
            }           
        }

        /// <summary>
        /// Sets hsby Info of M580CPU,will be called from
        /// HsbyConversionUtilities.HandleHsbyConversion()
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void HwIoModulesMappingManagerSetHsbyInfoOfCpu()
        {
            // The hot standby flag is read from the static QuantumHardwareConfiguration at the
            // time of the call, so it must already be set; HwIoModulesMappingManager is null until
            // Initialize has run.
            HwIoModulesMappingManager.SetHsbyInfoOfCpu(QuantumHardwareConfiguration.IsHsbyQuatumCpu);
        }

        #endregion
    }
}
