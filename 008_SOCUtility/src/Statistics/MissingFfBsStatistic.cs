namespace SOCUtility.Statistics
{
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Custom class for filtering unity missing FfBs statistics
    /// </summary>
    public class MissingFfBsStatistic
    {
        #region <Variables>

        /// <summary>
        /// Gets or sets FfBs information
        /// </summary>
        public Dictionary<string, int> FfbAnalysisData;

        /// <summary>
        /// Gets or sets Missing FfBs Analysis Report
        /// </summary>
        public Dictionary<string, StringBuilder> MissingFfBsStatisticReport;
        #endregion
    }


}
