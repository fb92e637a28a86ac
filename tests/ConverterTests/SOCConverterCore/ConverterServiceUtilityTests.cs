using System;
using System.IO;
using SOCConverterCore;
using SOCUtility;
using SOCUtility.Constants;
using Xunit;

namespace ConverterTests.SOCConverterCore
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own folder under the temp
    /// path, and Dispose deletes it with everything inside.
    /// </summary>
    public class ConverterServiceUtilityTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly ConverterServiceUtility _service = new ConverterServiceUtility();

        public ConverterServiceUtilityTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void ZipDirectory_ReplacesAnExistingArchive_AndUnzipRestoresTheFiles()
        {
            string source = Path.Combine(_folder, "temp");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "unitpro.xef"), "<ZEFExchangeFile/>");
            string zef = Path.Combine(_folder, "out.zef");
            // A file already sits at the archive path. ZipDirectory has to replace it, or the
            // unzip below would read this text instead of an archive.
            File.WriteAllText(zef, "old archive");

            _service.ZipDirectory(source, zef);
            // UnzipDirectory returns the folder it extracted into, and the file is read from that
            // returned path.
            string restored = _service.UnzipDirectory(Path.Combine(_folder, "restored"), zef);

            Assert.Equal("<ZEFExchangeFile/>", File.ReadAllText(Path.Combine(restored, "unitpro.xef")));
        }

        [Fact]
        public void CreateTempDirectory_EmptiesAnExistingDirectory()
        {
            string temp = Path.Combine(_folder, "SourceTemp");
            Directory.CreateDirectory(Path.Combine(temp, "sub"));
            File.WriteAllText(Path.Combine(temp, "unitpro.xef"), "x");

            _service.CreateTempDirectory(temp);

            Assert.Empty(Directory.EnumerateFileSystemEntries(temp));
        }

        [Fact]
        public void FileErrors_AreReportedAsConverterExceptions()
        {
            // Both a missing source file and an empty path come out as SOCConveterException, not
            // as the underlying IO or argument exception.
            Assert.Throws<SOCConveterException>(() => _service.CopyFile(Path.Combine(_folder, "missing.xef"), Path.Combine(_folder, "copy.xef")));
            Assert.Throws<SOCConveterException>(() => _service.GetDirectoryPathFromFile(string.Empty));
        }

        [Theory]
        [InlineData(TargetCPU.BMEP586040, "BME P58 6040")]
        [InlineData(TargetCPU.BMEP581020, "BME P58 1020")]
        public void GetTargetCPUString_GivesTheSpacedPartNumber(TargetCPU cpu, string expected)
        {
            Assert.Equal(expected, _service.GetTargetCPUString(cpu));
            // This mapping has no spaced string for BMXP342000, so it throws instead of returning
            // a value.
            Assert.Throws<SOCConveterException>(() => _service.GetTargetCPUString(TargetCPU.BMXP342000));
        }

        [Theory]
        [InlineData(TargetCPU.BMXP342000, EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity, "m340_2000.zef")]
        [InlineData(TargetCPU.BMXP342020, EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity, "m340_2020.zef")]
        [InlineData(TargetCPU.BMEP584020, EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity, "m580_4020.zef")]
        public void GetTargetCPUDefaultApplicationPath_TakesTheTemplateOfTheTargetFamily(TargetCPU cpu, EnumConstants.SupportedLegacyProjectTypes type, string template)
        {
            // Only the trailing template file name is pinned, after a backslash separator; the
            // folder in front of it is not checked.
            Assert.EndsWith(@"\" + template, _service.GetTargetCPUDefaultApplicationPath(cpu, type));
        }

        [Fact]
        public void GetTargetCPUDefaultApplicationPath_RefusesAnM340CpuForAnM580Target()
        {
            // The CPU and the conversion type must belong to the same target family, otherwise no
            // template is chosen.
            Assert.Throws<SOCConveterException>(() => _service.GetTargetCPUDefaultApplicationPath(TargetCPU.BMXP342000, EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity));
        }
    }
}
