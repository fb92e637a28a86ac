namespace SOCUtility.Statistics
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;

    /// <summary>
    /// Custom class for filtering the unity's invalid descriptor
    /// </summary>
    public class InvalidDescriptorStatistic
    {
        #region <Variables>

        /// <summary>
        /// Dictionary Invalid Descriptor Report
        /// </summary>
        public Dictionary<ProgramInfo, StringBuilder> InvalidDescriptorReport;

        /// <summary>
        /// MD Single Read Location Count
        /// </summary>
        public uint MdRead { get; set; }

        /// <summary>
        /// MD Single write Location Count
        /// </summary>
        public uint MdWrite { get; set; }

        /// <summary>
        /// MD Single Indexed Read Location Count
        /// </summary>
        public uint MdIndexSingleRead { get; set; }

        /// <summary>
        /// MD Single Indexed Write Location Count
        /// </summary>
        public uint MdIndexSingleWrite { get; set; }

        /// <summary>
        /// MD Array Element Read Location Count
        /// </summary>
        public uint MdArrayRead { get; set; }

        /// <summary>
        /// MD Array Element Write Location Count
        /// </summary>
        public uint MdArrayWrite { get; set; }

        /// <summary>
        /// MD Array Single Indexed Read Location Count
        /// </summary>
        public uint MdArrayIndexSingleRead { get; set; }

        /// <summary>
        /// MD Array Single Indexed Write Location Count
        /// </summary>
        public uint MdArrayIndexSingleWrite { get; set; }

        /// <summary>
        /// MF Single Read Location Count
        /// </summary>
        public uint MfRead { get; set; }

        /// <summary>
        /// MF Single write Location Count
        /// </summary>
        public uint MfWrite { get; set; }

        /// <summary>
        /// MF Single Indexed Read Location Count
        /// </summary>
        public uint MfIndexSingleRead { get; set; }

        /// <summary>
        /// MF Single Indexed Write Location Count
        /// </summary>
        public uint MfIndexSingleWrite { get; set; }

        /// <summary>
        /// MF Array Element Read Location Count
        /// </summary>
        public uint MfArrayRead { get; set; }

        /// <summary>
        /// MF Array Element Write Location Count
        /// </summary>
        public uint MfArrayWrite { get; set; }

        /// <summary>
        /// MF Array Single Indexed Read Location Count
        /// </summary>
        public uint MfArrayIndexSingleRead { get; set; }

        /// <summary>
        /// MF Array Single Indexed Write Location Count
        /// </summary>
        public uint MfArrayIndexSingleWrite { get; set; }

        /// <summary>
        /// KD Single Read Location Count
        /// </summary>
        [ExcludeFromCodeCoverage]
        public uint KdRead { get; set; }

        /// <summary>
        /// KD Single Indexed Read Location Count
        /// </summary>
        [ExcludeFromCodeCoverage]
        public uint KdIndexSingleRead { get; set; }

        /// <summary>
        /// KD Array Element Read Location Count
        /// </summary>
        public uint KdArrayRead { get; set; }

        /// <summary>
        /// KD Array Single Indexed Read Location Count
        /// </summary>
        public uint KdArrayIndexSingleRead { get; set; }

        /// <summary>
        /// KF Single Read Location Count
        /// </summary>
        public uint KfRead { get; set; }

        /// <summary>
        /// KF Single Indexed Read Location Count
        /// </summary>
        public uint KfIndexSingleRead { get; set; }

        /// <summary>
        /// KF Array Element Read Location Count
        /// </summary>
        public uint KfArrayRead { get; set; }

        /// <summary>
        /// KF Array Single Indexed Read Location Count
        /// </summary>
        public uint KfArrayIndexSingleRead { get; set; }

        #endregion
    }
}
