/*
 * Plain data holder for one module's part number, topology address, position and version, all
 * stored as strings.
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCConverterCore
{
    [ExcludeFromCodeCoverage]
    public class LocalX80ModuleDetail
    {
        public string partNumber { get; set; }
        public string topoAddress { get; set; }
        public string position { get; set; }
        public string version { get; set; }
    }
}
