using System.Runtime.CompilerServices;

namespace ConverterTests.SOCConverter
{
    /// <summary>
    /// SOCUtilityManager reads the DFB package once, when it is first touched, from BaseDirectory
    /// + "\Configuration\...": the shipped files are put there when the test assembly loads, before
    /// any test can touch it.
    /// </summary>
    internal static class ConfigurationSetup
    {
        [ModuleInitializer]
        internal static void PutShippedConfigurationInPlace()
        {
            SOCConverterFixture.PrepareConfiguration();
        }
    }
}
