using System;
using System.Xml;
using SOCInterfaces;
using SOCUtility.Common;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.MultiDimensionArrayAndDataStruct.DFBHandler;
using SOCUtility.Statistics;
using UnityDataModelInterfaces;
using static SOCUtility.Constants.EnumConstants;

namespace SOCUtility
{
    /// <summary>
    /// Implementers act as the shared hub for the converter's managers, the model and the settings.
    /// </summary>
    public interface ISOCUtilityManager : IConverterDependenyProperties
    {
        /// <summary>
        /// Creates or returns an instance of VariableManager
        /// </summary>
        /// <returns>Instance of VariableManager</returns>
        IVariableManager GetVariableManager();

        /// <summary>
        /// Creates or returns an instance of ConverterSettingsManager
        /// </summary>
        /// <returns>Instance of ConverterSettingsManager</returns>
        ConverterSettingsManager GetConverterSettingsManager();

        /// <summary>
        /// Creates or returns an instance of FBMappingsManager
        /// </summary>
        /// <returns>Instance of FBMappingsManager</returns>
        FBMappingsManager GetFBMappingsManager();

        /// <summary>
        /// Creates or returns an instance of LogFileGenerator
        /// </summary>
        /// <returns>Instance of LogManager</returns>
        LogManager GetLogFileGenerator();

        /// <summary>
        /// Setter Property for UnityModel
        /// </summary>
        /// <param name="unityModel">Unity Model</param>
        void SetUnityModel(IUnityModel unityModel);

        /// <summary>
        /// Updates the reference of ref param since VariableManager requires exact reference of model to work on it.
        /// Make use of this method in cases where UnityModel is modified as a new object.
        /// </summary>
        void UpdateUnityModel(IUnityModel unityModel);

        /// <summary>
        /// Sets the license type
        /// </summary>
        void SetLicenseType(ConverterToolType converterToolType);
        /// <summary>
        /// After replacing the model with a new object, UpdateUnityModel is used so that the
        /// variable manager works on the exact new reference.
        /// </summary>
        IUnityModel UnityModel { get; set; }
        XmlDocument FbTemplateDocumentDoc { get; }
        XmlNodeList SupportedFbListFromTemplate { get; }
        VariableSizingInfo VariableSizingInformation { get; set; }
        /// <summary>
        /// Every access to the settings object reads from or writes to the settings file on disk.
        /// </summary>
        M580ConvertorAppSetting AppSetting { get; set; }
        ConverterToolType LicenseType { get; }

        /// <summary>
        /// Gets MultiDimArrAndStructStatisticsData
        /// </summary>
        MultiDimArrAndStructStatisticsData MultiDimArrAndStructStatisticsData { get; }

        /// <summary>
        /// Gets MultiDimensionArrDfbHandler
        /// </summary>
        MultiDimensionArrDfbHandler MultiDimensionArrDfbHandler { get; }

        /// <summary>
        /// Gets StructDfbHandler Instance
        /// </summary>
        StructDfbHandler StructDfbHandler { get; }

        /// <summary>
        /// Get Selected conversion Type
        /// </summary>
        SupportedLegacyProjectTypes SelectedConversionType { get; }

        /// <summary>
        /// Sets the conversion flags for unit testing
        /// </summary>
        void SetConversionFlagsForUnitTesting();

        /// <summary>
        /// Sets the conversion support types
        /// </summary>
        /// <param name="conversionSelection">The conversion type</param>
        void SetSelectedConversionOption(SupportedLegacyProjectTypes conversionSelection);
    }

    /// <summary>
    /// Handlers get all of their progress data through a single parameter object.
    /// </summary>
    public delegate void ProgressEventHandler(ProgressUpdateparameters par);
    public enum ProgressInfoType
    {
        Information,
        Warning,
        Error
    }
}
