/*
 * Grants the basic converter tier: only the ConvertPremiumHardware, ConvertQuantumEio and
 * ConvertQuantumRio flags are set, so every other feature query returns false.
 */
using System.Diagnostics.CodeAnalysis;
using SOCUtility.Constants;
using static SOCUtility.Constants.EnumConstants;

namespace SOCUserInterface.License
{
    [ExcludeFromCodeCoverage]
    internal class FreeLicenseFeature : LicenseFeatures
    {
        public FreeLicenseFeature()
        {
            SupportedConvFeatures = UmacFeature.ConvertPremiumHardware | UmacFeature.ConvertQuantumEio |
                                    UmacFeature.ConvertQuantumRio;
            ConverterType = ConverterToolType.Basic;
        }
    }
}
