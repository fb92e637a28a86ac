using System;
using System.IO;
using System.Text;
using SOCConverterCore.FileHash;
using Xunit;

namespace ConverterTests.SOCConverterCore
{
    public class FileHashTests
    {
        [Fact]
        public void GetChecksum_IsUpperCaseSha256HexWithoutDashes()
        {
            using var secureHash = new SecureHash();
            using var stream = new MemoryStream(Encoding.ASCII.GetBytes("abc"));

            // The expected value is the well-known SHA-256 digest of "abc". The output is
            // uppercase hex with no dashes or other separators.
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", secureHash.GetChecksum(stream));
        }

        [Theory]
        [InlineData("unity m580 application converter - en.chm")]
        [InlineData("unknown help.chm")]
        public void IsFileSecure_RefusesFilesWhoseHashIsNotTheStoredOne(string fileName)
        {
            // A unique folder lets the exact file name be the case under test. The finally block
            // removes the folder even when the assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, fileName);
            File.WriteAllText(file, "tampered help");
            try
            {
                using var secureHash = new SecureHash();
                // A known help file name with changed content is refused, and so is a name that
                // has no stored hash.
                Assert.False(secureHash.IsFileSecure(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
