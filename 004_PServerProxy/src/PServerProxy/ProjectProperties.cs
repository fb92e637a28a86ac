namespace PServerProxy
{
    public class ProjectProperties
    {
        public string ProjectName { get; private set; }

        public string ProjectSettingsFilePath { get; private set; }

        /// <summary>
        /// These defaults are always overwritten by the constructor, even with null.
        /// </summary>
        public string CpuType { get; private set; } = "BME P58 6040";

        public string CpuVersion { get; private set; } = "02.30";

        public ProjectProperties(string projectName, string projectSettingsFilePath, string cpuType, string cpuVersion)
        {
            ProjectName = projectName;
            ProjectSettingsFilePath = projectSettingsFilePath;
            CpuType = cpuType;
            CpuVersion = cpuVersion;
        }
    }
}
