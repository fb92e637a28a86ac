/*
 * Carries one X80 module entry: its name and count, plus start indexes, channel lengths, version,
 * family, type and an output channel index, all kept as strings. Every optional argument defaults
 * to an empty string, so unset values read as "" rather than null. Only OutChannelIndex can change
 * after construction; the constructor fixes the rest.
 */
using System.Diagnostics.CodeAnalysis;

namespace HwIoModulesConverter
{
    public class X80IoModuleData
    {
        public string X80ModuleName { get; }
        public ushort X80ModuleCount { get; }
        public string DddtInStartingIndex { get; }
        public string DddtOutStartingIndex { get; }
        public string InChannelLength { get; }
        public string OutChannelLength { get; }
        public string IoVersion { get; }
        public string Family { get; private set; }
        public string Type { get; private set; }
        [ExcludeFromCodeCoverage]
        public string OutChannelIndex { get; set; }

        public X80IoModuleData(string x80ModuleName, ushort x80ModuleCount, string dddtInStartingIndex = "",
            string dddtOutStartingIndex = "", string inChannelLength = "", string outChannelLength = "",string ioVersion = "", string family = "", string type = "", string outChannelIndex = "")
        {
            X80ModuleName = x80ModuleName;
            X80ModuleCount = x80ModuleCount;
            DddtInStartingIndex = dddtInStartingIndex;
            DddtOutStartingIndex = dddtOutStartingIndex;
            InChannelLength = inChannelLength;
            OutChannelLength = outChannelLength;
            IoVersion = ioVersion;
            Family = family;
            Type = type;
            OutChannelIndex = outChannelIndex;

        }
    }
}
