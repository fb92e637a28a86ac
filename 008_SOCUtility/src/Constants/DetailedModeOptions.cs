namespace SOCUtility.Constants
{
    /// <summary>
    /// Enum type to hold the detailed mode options
    /// </summary>
    public enum DetailedModeOptions
    {
        /// <summary>
        /// Detailed mode option - Pre Cleaning
        /// </summary>
        PreCleaning,

        /// <summary>
        /// The fix missing FFBs
        /// </summary>
        FixMissingffbs,

        /// <summary>
        /// Detailed mode option - fix invalid direct description
        /// </summary>
        FixInvalidDirectDesc,

        /// <summary>
        /// Detailed mode option - fix alignment constraints
        /// </summary>
        FixAlignmentConstraint,

        /// <summary>
        /// Detailed mode option - fix alignment constraints in multi dim arrays and struct variables
        /// </summary>
        FixAlignmentInMultiDimArrStruct,

        /// <summary>
        /// Detailed mode option - Fix Additional Deviation
        /// </summary>
        FixAdditionalDeviation,

        /// <summary>
        /// Detailed mode option - fix modbus tcp io scanners
        /// </summary>
        TranslateModbusTcpIoScanners,

        /// <summary>
        /// Detailed mode option - Final adjustments
        /// </summary>
        FinalAdjustments,

        /// <summary>
        /// Detailed mode option - flipflop
        /// </summary>
        FlipFlop,

        /// <summary>
        /// Detailed mode option - HandleInitialValues
        /// </summary>
        HandleInitialValues,

        /// <summary>
        /// Detailed mode option - Handle Animation Table And Operator Screen
        /// </summary>
        HandleAnimationTableOperatorScreen,

        /// <summary>
        /// Stage - Replace all rack with BMERack
        /// </summary>
        HandleReplaceAllRackWithBMERack,
    }
}
