/*
 * Keeps one shared instance of each per-language converter and hands it out, so every caller of
 * GetSOCConverterManager gets the same converter objects and any state they hold between calls. It
 * also picks an IO scanning conversion from the family name.
 */
using System.Diagnostics.CodeAnalysis;
using SOCConverter.IoScanning;
using SOCConverterInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace SOCConverter
{
    using SOCInterfaces;

    //Singleton class
    [ExcludeFromCodeCoverage]
    public class SOCConverterManager : ISOCConverterManager, IConverterDependenyProperties
    {
        #region Constructor
        /// <summary>
        /// This constructor has no access modifier, so it is private, and only the static field
        /// below creates an instance.
        /// </summary>
        SOCConverterManager()
        {
            _ilConverter = new IlConverter();
            _ldConverter = new LDConverter();
            _fbdConverter = new FBDConverter();
            // This instance is reused for every SFC item, so the system bit and word counts it
            // keeps grow across items rather than starting fresh.
            _sfcConverter = new SFCConverter();
            _dfbConverter = new DFBConverter();
            _programConverter = new ProgramConverter();

        }
        #endregion

        #region Private data members...
        readonly IConverter _ilConverter;
        readonly IConverter _ldConverter;
        readonly IConverter _fbdConverter;
        readonly IConverter _sfcConverter;
        readonly IConverter _dfbConverter;
        /// <summary>
        /// Typed as ProgramConverter rather than IConverter so GetProgramConverter can return it as
        /// IProgramConverter.
        /// </summary>
        readonly ProgramConverter _programConverter;
        #endregion

        #region Public Method...
       
        /// <summary>
        /// Built once, when the type is first initialized, and returned by every later call.
        /// </summary>
        private static readonly ISOCConverterManager SocConverterManagerInstance = new SOCConverterManager();
        public static ISOCConverterManager GetSOCConverterManager()
        {
            return SocConverterManagerInstance;
        }
        #endregion

        /// <summary>
        /// Unity Project Path
        /// </summary>
        public string UnityfilePath { get; set; }

        /// <summary>
        /// Resolve missing FFBs?
        /// </summary>
        public bool ResolveMissingFfBs { get; set; }

        /// <summary>
        /// Resolve invalid descriptors?
        /// </summary>
        public bool ResolveInvalidDescriptors { get; set; }

        /// <summary>
        /// Resolve Alignment constraint?
        /// </summary>
        public bool ResolveAlignmentConstraint { get; set; }

        #region Public methods
        [ExcludeFromCodeCoverage]
        public IConverter GetILConverter()
        {
            return _ilConverter;
        }

        [ExcludeFromCodeCoverage]
        public IConverter GetFBDConverter()
        {
            return _fbdConverter;
        }

        [ExcludeFromCodeCoverage]
        public IConverter GetLDConverter()
        {
            return _ldConverter;
        }

        [ExcludeFromCodeCoverage]
        public IConverter GetSFCConverter()
        {
            return _sfcConverter;
        }

        [ExcludeFromCodeCoverage]
        public IConverter GetDFBConverter()
        {
            return _dfbConverter;
        }

        public IProgramConverter GetProgramConverter()
        {
            return _programConverter;
        }

        public IIoScanningConversionManager GetIoScanningConversionManager(string family, string mainRackPartNumber)
        {
            // A null family takes the Quantum path with the fixed rack part number and ignores
            // mainRackPartNumber. This check keeps Equals below from being called on null.
            if (family == null)
                return new QuantumIoScanningConversion(family, "BMEP581020");

            // Only an exact, case-sensitive "Premium" uses the caller's rack part number. Any
            // other value, such as "premium", takes the Quantum path.
            return family.Equals("Premium") ? new PremiumIoScanningConversion(family, mainRackPartNumber)
                                                                                                                 : new QuantumIoScanningConversion(family, "BMEP581020");
        }
        #endregion
    }
}
