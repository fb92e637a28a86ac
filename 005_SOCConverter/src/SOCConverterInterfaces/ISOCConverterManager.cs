using SOCInterfaces;

namespace SOCConverterInterfaces
{
    /// <summary>
    /// Hands out the program converters and the I/O scanning conversion.
    /// </summary>
    public interface ISOCConverterManager : IConverterDependenyProperties
    {
        IProgramConverter GetProgramConverter();

        /// <summary>
        /// Returns the Premium or the Quantum I/O scanning conversion for the project family.
        /// </summary>
        IIoScanningConversionManager GetIoScanningConversionManager(string family, string mainRackPartNumber);
    }
}
