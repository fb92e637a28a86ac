/*
 * Carries one module's topological address and the start and count of its input and output bytes
 * and words, all held as strings that the linking-code generator parses with Convert.ToInt32.
 */
using System.Diagnostics.CodeAnalysis;

namespace HwIoModulesConverter
{
    [ExcludeFromCodeCoverage]
    public class ModuleChannelInfo
    {
        public string ModuleTopoAddress { get; set; }
        public string StartInputBytes { get; set; }
        public string NbInputBytes { get; set; }
        public string StartOutputBytes { get; set; }
        public string NbOutputBytes { get; set; }
        public string StartInputWords { get; set; }
        public string NbInputWords { get; set; }
        public string StartOutputWords { get; set; }
        public string NbOutputWords { get; set; }
    }
}
