namespace SOCUtility.Statistics
{
    using System.Collections.Generic;
    using System.Text;
    /// <summary>
    /// Custom class for filtering the unity alignment constraint statistics
    /// </summary>
    public class AlignmentConstraintStatistic
    {
        #region <Variables>

        /// <summary>
        /// Alignment Constraint Report
        /// </summary>
        public Dictionary<ProgramInfo, StringBuilder> AlignmentConstraintReport;

        /// <summary>
        /// DINT Single Read Location Count
        /// </summary>
        public uint DintSingleRead { get; set; }

        /// <summary>
        /// DINT Single Write Location Count
        /// </summary>
        public uint DintSingleWrite { get; set; }

        /// <summary>
        /// DINT Array Read Location Count
        /// </summary>
        public uint DintArrayRead { get; set; }

        /// <summary>
        /// DINT Array Write Location Count
        /// </summary>
        public uint DintArrayWrite { get; set; }

        /// <summary>
        /// UDINT Single Read Location Count
        /// </summary>
        public uint UdintSingleRead { get; set; }

        /// <summary>
        /// UDINT Single Write Location Count
        /// </summary>
        public uint UdintSingleWrite { get; set; }

        /// <summary>
        /// UDINT Array Read Location Count
        /// </summary>
        public uint UdintArrayRead { get; set; }

        /// <summary>
        /// UDINT Array Write Location Count
        /// </summary>
        public uint UdintArrayWrite { get; set; }

        /// <summary>
        /// DWORD Single Read Location Count
        /// </summary>
        public uint DwordSingleRead { get; set; }

        /// <summary>
        /// DWORD Single Write Location Count
        /// </summary>
        public uint DwordSingleWrite { get; set; }

        /// <summary>
        /// DWORD Array Read Location Count
        /// </summary>
        public uint DwordArrayRead { get; set; }

        /// <summary>
        /// DWORD Array Write Location Count
        /// </summary>
        public uint DwordArrayWrite { get; set; }

        /// <summary>
        /// REAL Single Read Location Count
        /// </summary>
        public uint RealSingleRead { get; set; }

        /// <summary>
        /// REAL Single Write Location Count
        /// </summary>
        public uint RealSingleWrite { get; set; }

        /// <summary>
        /// REAL Array Read Location Count
        /// </summary>
        public uint RealArrayRead { get; set; }

        /// <summary>
        /// REAL Array Write Location Count
        /// </summary>
        public uint RealArrayWrite { get; set; }

        /// <summary>
        /// DATE Single Read Location Count
        /// </summary>
        public uint DateSingleRead { get; set; }

        /// <summary>
        /// DATE Single Write Location Count
        /// </summary>
        public uint DateSingleWrite { get; set; }

        /// <summary>
        /// DATE Array Read Location Count
        /// </summary>
        public uint DateArrayRead { get; set; }

        /// <summary>
        /// DATE Array Write Location Count
        /// </summary>
        public uint DateArrayWrite { get; set; }

        /// <summary>
        /// TIME Single Read Location Count
        /// </summary>
        public uint TimeSingleRead { get; set; }

        /// <summary>
        /// TIME Single Write Location Count
        /// </summary>
        public uint TimeSingleWrite { get; set; }

        /// <summary>
        /// TIME Array Read Location Count
        /// </summary>
        public uint TimeArrayRead { get; set; }

        /// <summary>
        /// TIME Array Write Location Count
        /// </summary>
        public uint TimeArrayWrite { get; set; }

        /// <summary>
        /// TOD Single Read Location Count
        /// </summary>
        public uint TodSingleRead { get; set; }

        /// <summary>
        /// TOD Single Write Location Count
        /// </summary>
        public uint TodSingleWrite { get; set; }

        /// <summary>
        /// TOD Array Read Location Count
        /// </summary>
        public uint TodArrayRead { get; set; }

        /// <summary>
        /// TOD Array Write Location Count
        /// </summary>
        public uint TodArrayWrite { get; set; }

        /// <summary>
        /// DT Single Read Location Count
        /// </summary>
        public uint DtSingleRead { get; set; }

        /// <summary>
        /// DT Single Write Location Count
        /// </summary>
        public uint DtSingleWrite { get; set; }

        /// <summary>
        /// DT Array Read Location Count
        /// </summary>
        public uint DtArrayRead { get; set; }

        /// <summary>
        /// DT Array Write Location Count
        /// </summary>
        public uint DtArrayWrite { get; set; }

        /// <summary>
        /// Custom Struct Read Location Count
        /// </summary>
        public uint StructRead { get; set; }

        /// <summary>
        /// Custom Struct Write Location Count
        /// </summary>
        public uint StructWrite { get; set; }

        #endregion
    }
}
