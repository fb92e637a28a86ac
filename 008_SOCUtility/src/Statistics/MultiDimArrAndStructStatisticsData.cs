/*
 * Holds per-run statistics on multi-dimensional array and struct accesses: read and write counts
 * for array variables keyed by data type, plain read and write counters for structs, and two text
 * report maps keyed by ProgramInfo. The constructor and ReInitialize both run Initialize, which
 * builds fresh collections and zeroes the counters. Counting goes through
 * UpdateMultiDimArrAnalysisCount and UpdateStructAnalysisCount, which choose read or write from
 * the PullPush operation.
 */
using SOCUtility.Constants;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SOCUtility.Statistics
{
    public class MultiDimArrAndStructStatisticsData
    {
        /// <summary>
        /// Only the eight data types seeded in Initialize are valid keys here; each starts at zero
        /// and is raised by UpdateMultiDimArrAnalysisCount on a Pull.
        /// </summary>
        public Dictionary<EnumConstants.DataType, uint> MultiDimArrVarTypeReadOcuurances { get; private set; }

        public Dictionary<EnumConstants.DataType, uint> MultiDimArrVarTypeWriteOcuurances { get; private set; }

        [ExcludeFromCodeCoverage]
        public Dictionary<ProgramInfo, System.Text.StringBuilder> MultiDimArrAlignmentConstraintReport { get; private set; }

        [ExcludeFromCodeCoverage]
        public Dictionary<ProgramInfo, System.Text.StringBuilder> StructAlignmentConstraintReport { get; private set; }

        public uint StructReadCount { get; private set; }
        public uint StrctWriteCount { get; private set; }

        public MultiDimArrAndStructStatisticsData()
        {
            Initialize();
        }

        /// <summary>
        /// New collections replace the old ones rather than being cleared, so a dictionary
        /// reference fetched before this call keeps its old counts.
        /// </summary>
        public void ReInitialize()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The read and write maps must carry the same eight keys; a type added to only one
            // makes the update method throw for that type on the other side.
            MultiDimArrVarTypeReadOcuurances = new Dictionary<EnumConstants.DataType, uint>()
            {
                { EnumConstants.DataType.DINT, 0 },
                { EnumConstants.DataType.UDINT, 0 },
                { EnumConstants.DataType.DWORD, 0 },
                { EnumConstants.DataType.REAL, 0 },
                { EnumConstants.DataType.DATE, 0 },
                { EnumConstants.DataType.TIME, 0 },
                { EnumConstants.DataType.TOD, 0 },
                { EnumConstants.DataType.DT, 0 },
            };

            MultiDimArrVarTypeWriteOcuurances = new Dictionary<EnumConstants.DataType, uint>()
            {
                { EnumConstants.DataType.DINT, 0 },
                { EnumConstants.DataType.UDINT, 0 },
                { EnumConstants.DataType.DWORD, 0 },
                { EnumConstants.DataType.REAL, 0 },
                { EnumConstants.DataType.DATE, 0 },
                { EnumConstants.DataType.TIME, 0 },
                { EnumConstants.DataType.TOD, 0 },
                { EnumConstants.DataType.DT, 0 },
            };

            MultiDimArrAlignmentConstraintReport = new Dictionary<ProgramInfo, System.Text.StringBuilder>();
            StructAlignmentConstraintReport = new Dictionary<ProgramInfo, System.Text.StringBuilder>();

            // Both struct counters restart at zero on every reinitialization.
            StructReadCount = 0;
            StrctWriteCount = 0;
        }

        [ExcludeFromCodeCoverage]
        public void UpdateMultiDimArrAnalysisCount(EnumConstants.DataType dataType, EnumConstants.PullPush operation)
        {
            // Anything other than Pull counts as a write. A data type outside the eight keys set
            // in Initialize makes the indexer throw KeyNotFoundException.
            if (operation == EnumConstants.PullPush.Pull)
                MultiDimArrVarTypeReadOcuurances[dataType]++;
            else
                MultiDimArrVarTypeWriteOcuurances[dataType]++;
        }

        [ExcludeFromCodeCoverage]
        public void UpdateMultiDimArrReportData()
        {
        }

        [ExcludeFromCodeCoverage]
        public void UpdateStructReportData()
        {
        }

        [ExcludeFromCodeCoverage]
        public void UpdateStructAnalysisCount(EnumConstants.PullPush operation)
        {
            // Anything other than Pull counts as a write. Counters wrap past uint.MaxValue unless
            // checked arithmetic is on.
            if (operation == EnumConstants.PullPush.Pull) StructReadCount++;
            else StrctWriteCount++;
        }
    }
}
