/*
 * Base for license tiers: subclasses set a flag set and a tool type, and IsFeatureAvailable
 * returns true only when every bit of the queried flags is set.
 */
using System.Diagnostics.CodeAnalysis;
using static SOCUtility.Constants.EnumConstants;

namespace SOCUserInterface.License
{
    [ExcludeFromCodeCoverage]
    internal abstract class LicenseFeatures
    {
        protected UmacFeature SupportedConvFeatures;
        protected ConverterToolType ConverterType;

        public ConverterToolType ConverterToolType => ConverterType;

        public bool IsFeatureAvailable(UmacFeature umacFeature)
        {
            return SupportedConvFeatures.HasFlag(umacFeature);
        }
    }
}
