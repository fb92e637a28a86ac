using System.Diagnostics.CodeAnalysis;

namespace SOCConverterCore
{
    /// <summary>
    /// Sub module of the converter core: created by SOCConverterCoreManager and handed out through
    /// ISOCConverterCoreManager, like UnityFileParser and VariableHandler; it holds no work of its own.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ConfigurationConverter
    {
        public ConfigurationConverter()
        {
        }
        ~ConfigurationConverter()
        {
        }
    }
}
