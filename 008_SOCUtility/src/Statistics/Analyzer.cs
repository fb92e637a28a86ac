namespace SOCUtility.Statistics
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using UnityDataModelInterfaces.Constants;

    /// <summary>
    /// Custom class for filtering the unity tasks
    /// </summary>
    public class Analyzer
    {
        #region <Variables>

        /// <summary>
        /// The single shared instance starts with empty dictionaries. No task or initial value type
        /// has an entry until ResetAnalyzer runs, so ClearReportData does nothing before that and
        /// ClearAnalysisDataForInitialValues throws on its first key.
        /// </summary>
        private static readonly Analyzer Instance = new Analyzer() { AnalysisData = new Dictionary<Task, UnityTask>(), InitialValueAnalysisData = new Dictionary<InitialValueDataTypes, StringBuilder>() };
        #endregion

        #region <Property>

        /// <summary>
        /// Gets or sets Analyzer UnityTask
        /// </summary>
        /// <returns> UnityTask is returned</returns>
        public Dictionary<Task, UnityTask> AnalysisData { get; set; }

        /// <summary>
        /// Gets or sets Analyzer Initial Value data
        /// </summary>
        /// <returns> Initial Value Data is returned</returns>
        public Dictionary<InitialValueDataTypes, StringBuilder> InitialValueAnalysisData { get; set; }

        /// <summary>
        /// Gets or sets single variable count 
        /// </summary>
        /// <returns> number of single variables</returns>
        [ExcludeFromCodeCoverage]
        public int SingleVariableCount { get; set; }

        /// <summary>
        /// Gets or sets one dimension variable count
        /// </summary>
        /// <returns> number of one dimension variables</returns>
        [ExcludeFromCodeCoverage]
        public int OneDimensionVariableCount { get; set; }

        /// <summary>
        /// Gets or sets two dimension variable count
        /// </summary>
        /// <returns> number of two dimension variables</returns>
        [ExcludeFromCodeCoverage]
        public int TwoDimensionVariableCount { get; set; }

        /// <summary>
        /// Gets or sets any dimension array count
        /// </summary>
        /// <returns> number of any dimension arrays</returns>
        [ExcludeFromCodeCoverage]
        public int AnyDimensionArrayCount { get; set; }

        /// <summary>
        /// Gets or sets non nested data structure variable count
        /// </summary>
        /// <returns> number of non nested data structure variables</returns>
        [ExcludeFromCodeCoverage]
        public int NonNestedDataStructureVariableCount { get; set; }

        /// <summary>
        /// Gets or sets nested data structure dimension variable count
        /// </summary>
        /// <returns> number of nested data structure dimension variables</returns>
        [ExcludeFromCodeCoverage]
        public int NestedDataStructureDimensionVariableCount { get; set; }

        /// <summary>
        /// Gets or sets anytype data structure dimension variable count
        /// </summary>
        /// <returns> number of anytype data structure dimension variables</returns>
        [ExcludeFromCodeCoverage]
        public int AnytypeDataStructureDimensionVariableCount { get; set; }

        /// <summary>
        /// These four counters are set back to zero only by InitializeInitialValueCount, which runs
        /// during ResetAnalyzer.
        /// </summary>
        public int KdEvenAddressCount { get; set; }
        public int KdOddAddressCount { get; set; }
        public int KfEvenAddressCount { get; set; }
        public int KfOddAddressCount { get; set; }
        #endregion

        #region <Methods>

        /// <summary>
        /// Get existing instance of the Analyzer class
        /// </summary>
        /// <returns> Instance of the Analyzer class is returned</returns>
        public static Analyzer GetInstance()
        {
            // Every caller gets this same object, so a reset or clear made by one caller is seen
            // by all others.
            return Instance;
        }

        /// <summary>
        /// Implementation of Initialize method. Initialize analyzer dictionary 
        /// Invokes InitializeAnalysisDataItem to intialize the dicationary with respective tasks
        /// </summary>
        private void Initialize()
        {
            // The counters are zeroed first, so a reset never carries counts over from a previous
            // run.
            this.InitializeInitialValueCount();

            // Each task listed here gets one entry. A task left off this list has no entry, and
            // looking it up in AnalysisData throws KeyNotFoundException.
            this.InitializeAnalysisDataItem(Task.MAST);
            this.InitializeAnalysisDataItem(Task.FAST);
            this.InitializeAnalysisDataItem(Task.AUX0);
            this.InitializeAnalysisDataItem(Task.AUX1);
            this.InitializeAnalysisDataItem(Task.AUX2);
            this.InitializeAnalysisDataItem(Task.AUX3);
            this.InitializeAnalysisDataItem(Task.Timer);
            this.InitializeAnalysisDataItem(Task.Evt);
            this.InitializeAnalysisDataItem(Task.TABLES);
            this.InitializeAnalysisDataItem(Task.SCREENS);
            this.InitializeAnalysisDataItem(Task.DFBSECTION);

            // This list must match the list in ClearAnalysisDataForInitialValues. ClearData looks
            // each type up by indexer and fails on a type that was never added.
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.ConstantArray);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.ConstantDataStruct);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.KDEvenAddress);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.KDOddAddress);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.KFEvenAddress);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.KFOddAddress);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.SingleConstant);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.SingleVariable);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.VariableArray);
            InitializeAnalysisDataForInitialValues(InitialValueDataTypes.VariableDataStruct);
        }

        /// <summary>
        /// Implementation of InitializeAnalysisDataForInitialValues method. Initialize Initial Value Analysis Dictionary with the data type
        /// </summary>
        /// <param name="initialValueDataType"> initialValueDataType paramater</param>
        private void InitializeAnalysisDataForInitialValues(InitialValueDataTypes initialValueDataType)
        {
            // Logging happens before the rethrow, so the caller still receives the original
            // exception.
            try
            {
                // Add throws ArgumentException when the type is already present. This can happen
                // if Initialize runs without first clearing the dictionary.
                InitialValueAnalysisData.Add(initialValueDataType, new StringBuilder());
            }
            catch (Exception ex)
            {
                /// Write log for exception
                LogManager.WriteErrorLog("Analyzer.cs", "InitializeAnalysisDataForInitialValues", ex);
                throw;
            }
        }

        /// <summary>
        /// Implementation of clear analysis data. Clear respective analysis dictionaries
        /// </summary>
        public void ClearAnalysisDataForInitialValues()
        {
            // Each builder is emptied but its key is kept, so later appends need no re-adding. The
            // counters and AnalysisData stay as they are.
            this.ClearData(InitialValueDataTypes.ConstantArray);
            this.ClearData(InitialValueDataTypes.ConstantDataStruct);
            this.ClearData(InitialValueDataTypes.KDEvenAddress);
            this.ClearData(InitialValueDataTypes.KDOddAddress);
            this.ClearData(InitialValueDataTypes.KFEvenAddress);
            this.ClearData(InitialValueDataTypes.KFOddAddress);
            this.ClearData(InitialValueDataTypes.SingleConstant);
            this.ClearData(InitialValueDataTypes.SingleVariable);
            this.ClearData(InitialValueDataTypes.VariableArray);
            this.ClearData(InitialValueDataTypes.VariableDataStruct);
        }

        /// <summary>
        /// Implementation of ClearData method. Clear respective analysis dictionaries
        /// </summary>
        /// <param name="initialValueDataTypes">initialValueDataTypes parameter</param>
        private void ClearData(InitialValueDataTypes initialValueDataTypes)
        {
            // The bare throw keeps the original stack trace after the error is logged.
            try
            {
                // The indexer throws KeyNotFoundException for a type that was not added during
                // Initialize.
                InitialValueAnalysisData[initialValueDataTypes].Clear();
            }
            catch (Exception ex)
            {
                /// Write log for exception
                LogManager.WriteErrorLog("Analyzer.cs", "InitializeAnalysisDataForInitialValues", ex);
                throw;
            }
        }

        /// <summary>
        /// Implementation of InitializeInitialValueCount method. Initialize Count of Initial Value for various data types
        /// </summary>
        private void InitializeInitialValueCount()
        {
            // All eleven counters are reset here. A counter added later must also be reset here,
            // or its value will survive a reset.
            this.SingleVariableCount = 0;
            this.OneDimensionVariableCount = 0;
            this.TwoDimensionVariableCount = 0;
            this.AnyDimensionArrayCount = 0;
            this.NonNestedDataStructureVariableCount = 0;
            this.NestedDataStructureDimensionVariableCount = 0;
            this.AnytypeDataStructureDimensionVariableCount = 0;
            this.KdEvenAddressCount = 0;
            this.KdOddAddressCount = 0;
            this.KfEvenAddressCount = 0;
            this.KfOddAddressCount = 0;
        }

        /// <summary>
        /// Implementation of InitializeAnalysisDataItem method. Initialize Analysis Dictionary with respective Unity Task
        /// </summary>
        /// <param name="task"> Unity task</param>
        private void InitializeAnalysisDataItem(Task task)
        {
            // Every task gets its own new containers, so statistics are never shared between
            // tasks. The missing FfB and system bit maps each hold only these six section types,
            // and looking up any other section type throws KeyNotFoundException.
            AnalysisData.Add(task, new UnityTask()
            {
                InvalidDescriptorStatistic = new InvalidDescriptorStatistic() { InvalidDescriptorReport = new Dictionary<ProgramInfo, StringBuilder>() },
                AlignmentConstraintStatistic = new AlignmentConstraintStatistic() { AlignmentConstraintReport = new Dictionary<ProgramInfo, StringBuilder>() },
                AlignmentConstraintStatisticForMultiDimArrayStruct = new AlignmentConstraintStatistic() { AlignmentConstraintReport = new Dictionary<ProgramInfo, StringBuilder>() },
                MissingFfBsStatistics = new Dictionary<ProgramSectionType, MissingFfBsStatistic>()
                {
                    { ProgramSectionType.StructuredText, new MissingFfBsStatistic() { FfbAnalysisData = new Dictionary<string, int>(), MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>() } },
                    { ProgramSectionType.LadderDiagram, new MissingFfBsStatistic() { FfbAnalysisData = new Dictionary<string, int>(), MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>() } },
                    { ProgramSectionType.FunctionBlockDiagram, new MissingFfBsStatistic() { FfbAnalysisData = new Dictionary<string, int>(), MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>() } },
                    { ProgramSectionType.InstructionList, new MissingFfBsStatistic() { FfbAnalysisData = new Dictionary<string, int>(), MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>() } },
                    { ProgramSectionType.SequentialFunctionChart, new MissingFfBsStatistic() { FfbAnalysisData = new Dictionary<string, int>(), MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>() } },
                    { ProgramSectionType.DerivedFunctionBlock, new MissingFfBsStatistic() { FfbAnalysisData = new Dictionary<string, int>(), MissingFfBsStatisticReport = new Dictionary<string, StringBuilder>() } },
                },
                SystemBitInformation = new Dictionary<ProgramSectionType, SystembitInformation>()
                {
                    { ProgramSectionType.LadderDiagram, new SystembitInformation() { SystemBitorWordList = new Dictionary<ProgramInfo, Dictionary<string, int>>() } },
                    { ProgramSectionType.SequentialFunctionChart, new SystembitInformation() { SystemBitorWordList = new Dictionary<ProgramInfo, Dictionary<string, int>>() } },
                    { ProgramSectionType.InstructionList, new SystembitInformation() { SystemBitorWordList = new Dictionary<ProgramInfo, Dictionary<string, int>>() } },
                    { ProgramSectionType.FunctionBlockDiagram, new SystembitInformation() { SystemBitorWordList = new Dictionary<ProgramInfo, Dictionary<string, int>>() } },
                    { ProgramSectionType.StructuredText, new SystembitInformation() { SystemBitorWordList = new Dictionary<ProgramInfo, Dictionary<string, int>>() } },
                    { ProgramSectionType.DerivedFunctionBlock, new SystembitInformation() { SystemBitorWordList = new Dictionary<ProgramInfo, Dictionary<string, int>>() } },
                }
            });
        }

        /// <summary>
        /// Implementation of Reset Analyzer method. Resets Analyzer 
        /// Invokes Initialize method to initilize analyzer dictionary
        /// </summary>
        public void ResetAnalyzer()
        {
            // Both dictionaries must be emptied before Initialize runs. Initialize adds its keys
            // with Dictionary.Add, which throws on a key that is already there.
            this.AnalysisData.Clear();
            this.InitialValueAnalysisData.Clear();
            // After this call, AnalysisData holds exactly eleven tasks and
            // InitialValueAnalysisData holds exactly ten types, each with fresh, empty containers.
            this.Initialize();
        }

        /// <summary>
        /// Implementation of Clear Report Data method. Clear Report Data
        /// </summary>
        public void ClearReportData()
        {
            // Only the report texts and the system bit lists are emptied here. The uint counters,
            // FfbAnalysisData and the task and section keys all stay, which makes this lighter
            // than ResetAnalyzer.
            foreach (KeyValuePair<Task, UnityTask> analysisItem in AnalysisData)
            {
                /// Clear Invalid Descriptor Statistic
                analysisItem.Value.InvalidDescriptorStatistic.InvalidDescriptorReport.Clear();

                /// Clear Alignment Constraint Statistic
                analysisItem.Value.AlignmentConstraintStatistic.AlignmentConstraintReport.Clear();

                /// Clear Missing FfBs Statistics
                foreach (KeyValuePair<ProgramSectionType, MissingFfBsStatistic> missingFfBsItem in analysisItem.Value.MissingFfBsStatistics)
                {
                    ///Clear Missing FfB Analysis Report
                    missingFfBsItem.Value.MissingFfBsStatisticReport.Clear();
                }

                /// Clear System BIT Information
                foreach (KeyValuePair<ProgramSectionType, SystembitInformation> systemBitInformation in analysisItem.Value.SystemBitInformation)
                {
                    /// Clear System BIT Information
                    systemBitInformation.Value.SystemBitorWordList.Clear();
                }
            }
        }
        #endregion
    }
}
