/*
 * Declares the public contract of the converter core. It has accessors for the analysis,
 * configuration, conversion, DFB, DTM, parsing and variable components, and the workflow
 * operations for analyzing, converting, validating, saving, reporting and releasing. It also has
 * the selection state that drives hardware replacement: target CPU, BME NOC, task, RIO drops to
 * map to EIO, drop validation and reserved racks. SOCConverterCoreManager implements it, and
 * SOCConverterServiceProvider hands out a single shared instance. The file also holds enums for
 * the source platform, target CPU part numbers and target CPU versions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SOCConverterInterfaces;
using SOCInterfaces;
using UnityDataModelInterfaces;

namespace SOCConverterCore
{
    /// <summary>
    /// Extends IConverterDependenyProperties, so every implementer must also supply those members.
    /// </summary>
    public interface ISOCConverterCoreManager : IConverterDependenyProperties
    {
        ApplicationAnalyzer GetApplicationAnalyzer();

        ConfigurationConverter GetConfigurationConverter();

        ConversionEngine GetConversionEngine();

        DFBInstanceHandler GetDFBInstanceHandler();

        DTMConfigurationManager GetDTMConfigurationManager();

        UnityFileParser GetUnityFileParser();

        VariableHandler GetVariableHandler();

        // API from SOCConverterCoreManager.cs

        void Analyze(SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes projectType);

        void Convert();

        void Validate(string inputFile);

        void Save(string outputFileName);

        bool GenerateConversionReport();

        void ReleaseApplication();

        void SetUnityVersion(string unityVersion);

        void SetUnityVersionNumber(double unityVersionNumber);

        void ReleaseExternalReferences();

        /// <summary>
        /// Handlers take a single string, as PServerApiEventHandler declares on
        /// SOCConverterCoreManager.
        /// </summary>
        event SOCConverterCoreManager.PServerApiEventHandler PServerApiProgressEvent;

       

        ObservableCollection<string> RioDropsConfiguredInSource { get; }

        /// <summary>
        /// The given drop names replace the current selection of RIO drops to be mapped onto EIO.
        /// </summary>
        void UpdateSelectedRioDropsToBeMappedToEio(ObservableCollection<string> selectedRioDrops);

        List<string> GetTargetM580Cpus { get; }

        int TotalAvailableFreeEioDrops { get; set; }

        /// <summary>
        /// These underscore-prefixed flags are public members of the contract despite their
        /// field-like names, and implementers must expose them under exactly these names.
        /// </summary>
        bool _isQuantumRioRacksPresent { get; set; }

        bool _isM580AsInput { get; set; }

        bool _isM340AsInput { get; set; }

        bool _isQuantumToM340 { get; set; }

        bool _isM580AsInputWithOnlyPremium { get; set; }

        void SetSelectedCpu(string selectedCpu);

        void SetSelectedBmeNoc(string selectedNoc);

        string selectedBMENOC { get; set; }

        void SetSelectedTask(SOCUtility.Constants.EnumConstants.TaskType selectedTask);

        /// <summary>
        /// Checks a proposed replacement for one drop, identified by type, bus and drop number, and
        /// reports the outcome as a string.
        /// </summary>
        string ValidateHardwareConfigurationSelection(SharedConstants.DropType dropType, ushort busNumber,
            ushort dropNumber, SharedConstants.ReplacementType replacementType, Dictionary<string,string> userData);

        /// <summary>
        /// Result is keyed by drop type, then by bus number, with the list of configured drop
        /// numbers on each bus.
        /// </summary>
        Dictionary<SharedConstants.DropType, Dictionary<int, IList<int>>> GetConfiguredDropsOfBuses();

        void SetOutputProjectFileName(string fileName);

        IUnityModel GetUnityModel();

        Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices { get; set; }

        double UnityVersionNumber { get; }

        bool Aux0Or1OrTimerOrEventPresent { get; set; }

        void ReleaseResources();

        string GetM580ReservedRackNumbers(ushort busNumber, Int32 rackNUmber, SharedConstants.ReplacementType replacementType);

        void HwIoModulesMappingManagerSetHsbyInfoOfCpu();
    }

    /// <summary>
    /// Source hardware families that can be converted.
    /// </summary>
    public enum SourcePlatformType
    {
        Premium,
        Quantum
    }

    public enum TargetCPU
    {
        /// <summary>
        /// Part numbers are written without spaces here, unlike the spaced CPU names matched in
        /// GetIOScanlinesBasedOnCPUSelected.
        /// </summary>
        BMEP586040, BMEP584040, BMEP583040, BMEP582040, BMEP584020, BMEP583020, BMEP582020, BMEP581020,
        BMXP341000, BMXP342000, BMXP342010, BMXP3420102, BMXP342020, BMXP342030, BMXP3420302
    }

    public enum TargetCPUVersion
    {
        V0100, V0110
    }
}
