/*
 * Carries one converter tool's license snapshot: the tool type as an enum and as text, the
 * remaining days, and a state flag, with no logic of its own.
 */
using System.Diagnostics.CodeAnalysis;
using SOCUtility.Constants;

namespace SOCConverterCore.License
{
    [ExcludeFromCodeCoverage]
    public class ProductLicenseModel
    {
        public EnumConstants.ConverterToolType converterToolType { get; set; }

        public string ConverterToolType_String { get; set; }

        public uint RemainingDays { get; set; }

        public bool LicenseState { get; set; }
    }
}
