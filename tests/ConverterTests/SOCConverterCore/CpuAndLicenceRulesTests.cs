using System.Collections.Generic;
using SOCConverterCore;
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

            // Assert.Equal on lists compares order too, so both M340 conversion types must give
            // these four part numbers in exactly this order.
            Assert.Equal(new List<string> { "BMX P34 20302", "BMX P34 2000", "BMX P34 20102", "BMX P34 2020" }, cpuSelector.ReturnTheCpuSelected());
        }
    }
}
