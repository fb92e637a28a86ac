namespace SOCUtility.Statistics
{
    using System.Collections.Generic;

    /// <summary>
    /// Custom class for filtering unity source tasks
    /// </summary>
    public class UnityTask
    {
        #region <Properties>

        /// <summary>
        /// Gets or sets Invalid Descriptor Statistic 
        /// </summary>
        public InvalidDescriptorStatistic InvalidDescriptorStatistic { get; set; }

        /// <summary>
        /// Gets or sets Alignment Constraint Statistic 
        /// </summary>
        public AlignmentConstraintStatistic AlignmentConstraintStatistic { get; set; }

        /// <summary>
        /// Gets or sets Multi Dimensional Array Struct Alignment Statistic 
        /// </summary>
        public AlignmentConstraintStatistic AlignmentConstraintStatisticForMultiDimArrayStruct { get; set; }

        /// <summary>
        /// Gets or sets Missing FfBs Statistic 
        /// </summary>
        public Dictionary<UnityDataModelInterfaces.Constants.ProgramSectionType, MissingFfBsStatistic> MissingFfBsStatistics { get; set; }

        /// <summary>
        /// Gets or sets System BIT Information 
        /// </summary>
        public Dictionary<UnityDataModelInterfaces.Constants.ProgramSectionType, SystembitInformation> SystemBitInformation { get; set; }       
        #endregion
    }

}
