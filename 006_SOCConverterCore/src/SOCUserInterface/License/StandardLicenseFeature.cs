/*
 * Grants the standard converter tier. Its flag set holds the three flags of the free tier plus
 * eleven handling and adjustment flags, so a query combining, for example, RetainLogic and
 * HandleIoScanner passes here but fails for the free tier.
 */
using System.Diagnostics.CodeAnalysis;
using SOCUtility.Constants;
using static SOCUtility.Constants.EnumConstants;

namespace SOCUserInterface.License
{
    [ExcludeFromCodeCoverage]
    internal class StandardLicenseFeature : LicenseFeatures
    {
        public StandardLicenseFeature()
        {
            SupportedConvFeatures = UmacFeature.ConvertPremiumHardware | UmacFeature.ConvertQuantumEio |
                                    UmacFeature.ConvertQuantumRio | UmacFeature.HandleMissingFfbs |
                                    UmacFeature.HandleAnimationTables | UmacFeature.HandleOperatorScreens |
                                    UmacFeature.HandleAlignmentInPremium | UmacFeature.HandleAlignmentInArrays |
                                    UmacFeature.HandleAlignmentInStructures | UmacFeature.HandleOddAddressIssue |
                                    UmacFeature.HandleAddrAndAddmInst | UmacFeature.RetainLogic |
                                    UmacFeature.AdjustMemoryBuffer | UmacFeature.HandleIoScanner;
            ConverterType = ConverterToolType.Standard;
        }
    }
}
