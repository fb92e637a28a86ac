/*
 * Holds one process-wide set of converter services, handed out by GetSOCUtility from a static
 * instance created by the class's static field initializer. Construction wires up the settings,
 * function-block mapping and log managers, takes the shared variable manager, and loads the
 * function-block template XML, exposing its FBSource nodes. Callers then supply a Unity model
 * through SetUnityModel, which forwards it to the variable manager and derives sizing information
 * from it. They also set the license type and the chosen legacy project type as conversion
 * options. Because there is a single instance, every caller sees the same model, flags, statistics
 * and handlers.
 */
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Statistics;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.MultiDimensionArrayAndDataStruct.DFBHandler;
using SOCInterfaces;
using SOCUtility.Interfaces;
namespace SOCUtility
{
    public sealed class SOCUtilityManager : ISOCUtilityManager , IConverterDependenyProperties
    {

        #region Members
        private readonly ConverterSettingsManager _convSettingsMgr;
        private readonly FBMappingsManager _fbMappingMgr;
        private LogManager _logFileGenerator;
        private IVariableManager _variableManager;
        #endregion Members

        #region Properties
        [ExcludeFromCodeCoverage]
        public string UnityfilePath { get; set; }
        [ExcludeFromCodeCoverage]
        public bool ResolveMissingFfBs { get; set; }
        [ExcludeFromCodeCoverage]
        public bool ResolveInvalidDescriptors { get; set; }

        [ExcludeFromCodeCoverage]
        public bool ResolveAlignmentConstraint { get; set; }
        public IUnityModel UnityModel { get; set; }
        public XmlDocument FbTemplateDocumentDoc { get; private set; }
        public XmlNodeList SupportedFbListFromTemplate { get; private set; }
        public EnumConstants.ConverterToolType LicenseType { get; private set; }

        /// <summary>
        /// Created once by the static initializer; if the template load in the constructor throws,
        /// the type fails to initialise and every later access to the class throws
        /// TypeInitializationException.
        /// </summary>
        private static readonly ISOCUtilityManager SocUtility = new SOCUtilityManager();

        #endregion Properties
        #region Initialize

        /// <summary>
        /// Runs only once through the static field, and the template document is loaded eagerly
        /// here, so a missing or malformed file fails when the class is first touched, not when the
        /// template is first read.
        /// </summary>
        private SOCUtilityManager()
        {
            AppSetting = new M580ConvertorAppSetting();
            _variableManager = VariableManager.VariableManager.Instance;
            _convSettingsMgr = new ConverterSettingsManager();
            _fbMappingMgr = new FBMappingsManager();
            _logFileGenerator = new LogManager();
            FbTemplateDocumentDoc = new XmlDocument();
            FbTemplateDocumentDoc.Load(SOCUtility.Constants.Constants.FBM580FilePath);
            SupportedFbListFromTemplate = FbTemplateDocumentDoc.SelectNodes("/*/FBSource");
            // Stays Basic until SetLicenseType is called.
            LicenseType = EnumConstants.ConverterToolType.Basic;
            MultiDimArrAndStructStatisticsData = new MultiDimArrAndStructStatisticsData();
            MultiDimensionArrDfbHandler = new MultiDimensionArrDfbHandler();
            StructDfbHandler = new StructDfbHandler();
        }


        public static ISOCUtilityManager GetSOCUtility()
        {
            return SocUtility;
        }


        #endregion Initialize

        #region Methods

        /// <summary>
        /// Null is still forwarded to the variable manager, but sizing info is rebuilt only for a
        /// non-null model, so after passing null the previous VariableSizingInformation stays in
        /// place.
        /// </summary>
        public void SetUnityModel(IUnityModel unityModel)
        {
            UnityModel = unityModel;
            _variableManager.SetUnityModel(UnityModel);
            if (unityModel != null)
                VariableSizingInformation = new VariableSizingInfo(unityModel.UnityDoc, unityModel.GetProjectFamily());
        }
        /// <summary>
        /// Swaps the model without rebuilding VariableSizingInformation, so the sizing data keeps
        /// describing the model last given to SetUnityModel.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UpdateUnityModel(IUnityModel unityModel)
        {
            UnityModel = unityModel;
            _variableManager.SetUnityModel(UnityModel);
        }
        /// <summary>
        /// Returns the shared variable manager taken in the constructor, the same object that
        /// SetUnityModel and UpdateUnityModel pass the model to.
        /// </summary>
        public IVariableManager GetVariableManager()
        {
            return _variableManager;
        }
        public ConverterSettingsManager GetConverterSettingsManager()
        {
            return _convSettingsMgr;
        }

        [ExcludeFromCodeCoverage]
        public LogManager GetLogFileGenerator()
        {
            return _logFileGenerator;
        }

        public FBMappingsManager GetFBMappingsManager()
        {
            return _fbMappingMgr;
        }
        /// <summary>
        /// Null until SetUnityModel receives a non-null model or a caller assigns it directly.
        /// </summary>
        public VariableSizingInfo VariableSizingInformation { get; set; }
        public M580ConvertorAppSetting AppSetting { get; set; }
        /// <summary>
        /// Holds the enum's zero value until SetSelectedConversionOption is called.
        /// </summary>
        public EnumConstants.SupportedLegacyProjectTypes SelectedConversionType { get; private set; }
        private void InvokeFunctionForUnitTesting()
        {
            _convSettingsMgr.InitializeValuesForUnitTesting();
        }

        #endregion Methods
        #region Flag Setting
        public void SetLicenseType(EnumConstants.ConverterToolType converterToolType)
        {
            LicenseType = converterToolType;
        }
        #endregion Flag Setting
        #region MultiDimEvent
        /// <summary>
        /// Created once in the constructor and never replaced, so all callers share the same
        /// statistics and handler objects.
        /// </summary>
        public MultiDimArrAndStructStatisticsData MultiDimArrAndStructStatisticsData { get; }
        public MultiDimensionArrDfbHandler MultiDimensionArrDfbHandler { get; }
        public StructDfbHandler StructDfbHandler { get; }

        #endregion MultiDimEvent
        /// <summary>
        /// Routes through the private helper to the settings manager's unit-test initialisation,
        /// which changes the settings seen by every user of the shared instance.
        /// </summary>
        public void SetConversionFlagsForUnitTesting()
        {
            InvokeFunctionForUnitTesting();
        }

        public void SetSelectedConversionOption(EnumConstants.SupportedLegacyProjectTypes conversionSelection)
        {
            SelectedConversionType = conversionSelection;
        }
    }
}
