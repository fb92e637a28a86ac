using SOCUserInterface.Utilities;
using Xunit;

namespace ConverterTests.SOCUserInterface
{
    public class SecurityValidatorTests
    {
        [Theory]
        [InlineData("Documents/EULA/eula.pdf", true)]
        [InlineData("", false)]
        [InlineData("Documents/../eula.pdf", false)]
        [InlineData("eula.pdf|del", false)]
        [InlineData("eula.pdf;calc", false)]
        [InlineData("eula$(x).pdf", false)]
        public void FilePathRules(string path, bool expected)
        {
            // Passing false skips the existence check, so only the text is judged: empty paths,
            // ".." segments, pipes, semicolons and "$(" are refused.
            Assert.Equal(expected, SecurityValidator.ValidateFilePath(path, false));
        }

        [Fact]
        public void FilePathMustExistWhenAsked()
        {
            // Passing true makes a path that would pass the text rules fail when no such file
            // exists.
            Assert.False(SecurityValidator.ValidateFilePath("no-such-file.pdf", true));
        }

        [Theory]
        [InlineData("", true)]
        [InlineData("/q \"family.dsc\"", true)]
        [InlineData("/q && calc", false)]
        [InlineData("/q > out.txt", false)]
        [InlineData("/q `calc`", false)]
        public void CommandArgumentRules(string arguments, bool expected)
        {
            // Empty arguments pass. Command chaining, output redirection and backticks are refused
            // even after a valid switch.
            Assert.Equal(expected, SecurityValidator.ValidateCommandArguments(arguments));
        }

        [Theory]
        [InlineData("family.dsc", "family.dsc")]
        [InlineData("C:/Program Files/family.dsc", "\"C:/Program Files/family.dsc\"")]
        [InlineData("a\"b", "a\\\"b")]
        [InlineData(" ", "")]
        public void ArgumentsAreQuotedAndEscaped(string argument, string expected)
        {
            // An argument with a space is wrapped in double quotes, and an inner quote is escaped
            // with a backslash. A whitespace-only argument becomes empty.
            Assert.Equal(expected, SecurityValidator.SanitizeCommandArgument(argument));
        }

        [Theory]
        [InlineData("C:/Windows/System32/cmd.exe")]
        [InlineData("powershell.exe")]
        [InlineData("")]
        public void ShellExecutablesAreRefused(string path)
        {
            // Shell executables are refused whether given as a full path or a bare file name, and
            // an empty path is refused as well.
            Assert.False(SecurityValidator.ValidateExecutablePath(path));
        }
    }
}
