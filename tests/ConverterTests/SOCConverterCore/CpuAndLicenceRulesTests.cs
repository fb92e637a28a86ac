using System.Collections.Generic;
using SOCConverterCore;
using SOCUserInterface.License;
using SOCUtility.Constants;
using Xunit;

namespace ConverterTests.SOCConverterCore
{
    public class CpuAndLicenceRulesTests
    {
        [Theory]
        [InlineData(EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)]
        [InlineData(EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)]
        public void CpuSelector_OffersTheFixedM340CpuList_ForM340Targets(EnumConstants.SupportedLegacyProjectTypes type)
        {
            var cpuSelector = new CpuSelector();
            cpuSelector.SetSelectedConversionType(type);

            Assert.Equal(new List<string> { "BMX P34 20302", "BMX P34 2000", "BMX P34 20102", "BMX P34 2020" }, cpuSelector.ReturnTheCpuSelected());
        }

        [Fact]
        public void FreeLicence_IsBasic_AndGrantsNoHandlingFeature()
        {
            var free = new FreeLicenseFeature();

            Assert.Equal(EnumConstants.ConverterToolType.Basic, free.ConverterToolType);
            Assert.True(free.IsFeatureAvailable(UmacFeature.ConvertQuantumRio));
            Assert.False(free.IsFeatureAvailable(UmacFeature.HandleIoScanner));
            Assert.False(free.IsFeatureAvailable(UmacFeature.ConvertPremiumHardware | UmacFeature.RetainLogic));
        }

        [Fact]
        public void StandardLicence_IsStandard_AndGrantsTheHandlingFeatures()
        {
            var standard = new StandardLicenseFeature();

            Assert.Equal(EnumConstants.ConverterToolType.Standard, standard.ConverterToolType);
            Assert.True(standard.IsFeatureAvailable(UmacFeature.HandleIoScanner | UmacFeature.AdjustMemoryBuffer));
        }
    }
}
