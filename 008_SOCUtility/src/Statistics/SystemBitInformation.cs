namespace SOCUtility.Statistics
{
    using System.Collections.Generic;

    /// <summary>
    /// Custom class for filtering unity system bit statistics
    /// </summary>
    public class SystembitInformation
    {
        #region <Variables>
        /// <summary>
        /// Program List with SystemBit or SystemWord as Key and program as value
        /// </summary>
        public Dictionary<ProgramInfo, Dictionary<string, int>> SystemBitorWordList;
        #endregion 
    }

}
