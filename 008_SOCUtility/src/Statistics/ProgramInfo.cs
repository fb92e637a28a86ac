namespace SOCUtility.Statistics
{
    /// <summary>
    /// Custom class for filtering unity program information indicating task related to programs
    /// </summary>
    public class ProgramInfo
    {
        #region <Properties>

        /// <summary>
        /// Gets or sets type of program section
        /// </summary>
        public UnityDataModelInterfaces.Constants.ProgramSectionType ProgType { get; set; }

        /// <summary>
        /// Gets or sets program name / function block name to identify bit value
        /// </summary>
        public string ProgName { get; set; }
        #endregion
    }
}
