using System.Diagnostics.CodeAnalysis;

namespace SOCUtility
{
    /// <summary>
    /// This class contains all the functionality for selecting and deselecting the Convert,
    /// Conversion mode standard or detailed and performing the operations.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ConverterSettingsManager
    {
        #region Fields and Enum

        /// <summary>
        /// Conversion mode
        /// </summary>
        public Constants.ConversionMode ConversionMode { get; private set; }

        /// <summary>
        /// PreCleaning option applicable for Detailed Mode
        /// </summary>
        public bool PreCleaning { get; private set; }

        /// <summary>
        /// FixMissingffbs option applicable for Detailed Mode
        /// </summary>
        public bool FixMissingffbs { get; private set; }

        /// <summary>
        /// FixInvalidDirectDesc option applicable for Detailed Mode
        /// </summary>
        public bool FixInvalidDirectDesc { get; private set; }

        /// <summary>
        /// FixAlignmentConstraint option applicable for Detailed Mode
        /// </summary>
        public bool FixAlignmentConstraint { get; private set; }

        /// <summary>
        /// FixAlignmentInMultiDimArrStruct option applicable for Detailed Mode
        /// </summary>
        public bool FixAlignmentInMultiDimArrStruct { get; private set; }

        /// <summary>
        /// FixAdditionalDeviation option applicable for Detailed Mode
        /// </summary>
        public bool FixAdditionalDeviation { get; private set; }

        /// <summary>
        /// TranslateIoScanners option applicable for Detailed Mode
        /// </summary>
        public bool TranslateModbusTcpIoScanners { get; private set; }

        /// <summary>
        /// FinalAdjustments option applicable for Detailed Mode
        /// </summary>
        public bool FinalAdjustments { get; private set; }

        /// <summary>
        /// FlipFLop Mode option applicable for Detailed Mode
        /// </summary>
        public bool FlipFLopMode { get; private set; } = true;

        
        /// <summary>
        /// Handle Initial Values option applicable for detailed mode conversion
        /// </summary>
        public bool HandleInitialValues { get; private set; }

        /// <summary>
        /// Handle Animation Table option applicable for detailed mode conversion
        /// </summary>
        public bool HandleAnimationTableOperatorScreen { get; private set; }

        /// <summary>
        /// Replace all input racks with BME rack option applicable for detailed mode conversion
        /// </summary>
        public bool ReplaceAllRacksWithBME { get; private set; }

        /// <summary>
        /// Selected target CPU
        /// </summary>
        public string selectedTargetCpu { get; private set; }

        /// <summary>
        /// flag to indicate the selected CPU is HSBY CPU
        /// </summary>
        public bool IsSelectedTargetCpuIsHsby { get; private set; }

        #endregion Fields and Enum
        
        #region Public Methods

        /// <summary>
        /// Constructor for ConverterSettingsManager
        /// </summary>
        public ConverterSettingsManager()
        {
            // Settings start in straight mode with every detailed option off, except
            // ReplaceAllRacksWithBME, which defaults to on; FlipFLopMode starts on from its
            // initializer.
            ConversionMode = Constants.ConversionMode.StraightMode;
            PreCleaning = false;
            FixMissingffbs = false;
            FixInvalidDirectDesc = false;
            FixAlignmentConstraint = false;
            FixAlignmentInMultiDimArrStruct = false;
            FixAdditionalDeviation = false;
            TranslateModbusTcpIoScanners = false;
            FinalAdjustments = false;
            HandleInitialValues = false;
            HandleAnimationTableOperatorScreen = false;
            // This value must stay in step with ResetConversionMode, which restores the same
            // defaults.
            ReplaceAllRacksWithBME = true;
        }

        /// <summary>
        /// Set Convert mode is Standard or Detailed.
        /// </summary>
        /// <param name="conversionMode"></param>
        public void SetConversionMode(Constants.ConversionMode conversionMode)
        {
            // Only the mode changes here; the detailed options keep whatever values they had, so
            // switching back to straight mode does not clear them.
            ConversionMode = conversionMode;
        }

        /// <summary>
        /// Sets the CPU selected
        /// </summary>
        /// <param name="selectedCpu"></param>
        public void SetCpu(string selectedCpu)
        {
            selectedTargetCpu = selectedCpu;
            // The HSBY flag is derived from an exact, case-sensitive match on these three names;
            // any other string, including null or a name with different spacing, yields false.
            if (selectedTargetCpu == "BME H58 2040" || selectedTargetCpu == "BME H58 4040" ||
                selectedTargetCpu == "BME H58 6040")
            {
                IsSelectedTargetCpuIsHsby = true;
            }
            else
            {
                IsSelectedTargetCpuIsHsby = false;
            }
        }

        /// <summary>
        ///  Provide checkboxes enables or disables based on the selection.
        /// </summary>
        /// <param name="detailedModeOptions"></param>
        /// <param name="bChecked"></param>
        public void SetDetailedModeOptions(Constants.DetailedModeOptions detailedModeOptions, bool bChecked)
        {
            // Each option maps to exactly one property; a value with no case here is silently
            // ignored and nothing changes.
            switch (detailedModeOptions)
            {
                case Constants.DetailedModeOptions.PreCleaning:
                    PreCleaning = bChecked;
                    break;
                case Constants.DetailedModeOptions.FixMissingffbs:
                    FixMissingffbs = bChecked;
                    break;
                case Constants.DetailedModeOptions.FixInvalidDirectDesc:
                    FixInvalidDirectDesc = bChecked;
                    break;
                case Constants.DetailedModeOptions.FixAlignmentConstraint:
                    FixAlignmentConstraint = bChecked;
                    break;
                case Constants.DetailedModeOptions.FixAlignmentInMultiDimArrStruct:
                    FixAlignmentInMultiDimArrStruct = bChecked;
                    break;
                case Constants.DetailedModeOptions.FixAdditionalDeviation:
                    FixAdditionalDeviation = bChecked;
                    break;
                case Constants.DetailedModeOptions.TranslateModbusTcpIoScanners:
                    TranslateModbusTcpIoScanners = bChecked;
                    break;
                case Constants.DetailedModeOptions.FinalAdjustments:
                    FinalAdjustments = bChecked;
                    break;
                // FlipFLopMode is set here but is not touched by the constructor,
                // ResetConversionMode or InitializeValuesForUnitTesting, so it keeps its last
                // value across a reset.
                case Constants.DetailedModeOptions.FlipFlop:
                    FlipFLopMode = bChecked;
                    break;
                case Constants.DetailedModeOptions.HandleInitialValues:
                    HandleInitialValues = bChecked;
                    break;
                case Constants.DetailedModeOptions.HandleAnimationTableOperatorScreen:
                    HandleAnimationTableOperatorScreen = bChecked;
                    break;
                // This case and SetReplaceAllRacksWithBmeFlag write the same property, so the last
                // caller wins.
                case Constants.DetailedModeOptions.HandleReplaceAllRackWithBMERack:
                    ReplaceAllRacksWithBME = bChecked;
                    break;
            }
        }

        /// <summary>
        /// Sets the flag for replacement of all input racks with BME rack
        /// </summary>
        /// <param name="bChecked"></param>
        public void SetReplaceAllRacksWithBmeFlag(bool bChecked)
        {
            ReplaceAllRacksWithBME = bChecked;
        }

        /// <summary>
        /// Reset conversion mode to standard mode.
        /// </summary>
        public void ResetConversionMode()
        {
            // Restores the constructor defaults, again leaving FlipFLopMode as it was.
            ConversionMode = Constants.ConversionMode.StraightMode;
            PreCleaning = false;
            FixMissingffbs = false;
            FixInvalidDirectDesc = false;
            FixAlignmentConstraint = false;
            FixAlignmentInMultiDimArrStruct = false;
            FixAdditionalDeviation = false;
            TranslateModbusTcpIoScanners = false;
            FinalAdjustments = false;
            HandleInitialValues = false;
            HandleAnimationTableOperatorScreen = false;
            ReplaceAllRacksWithBME = true;
        }

        /// <summary>
        /// Initialize the  options
        /// </summary>
        public void InitializeValuesForUnitTesting()
        {
            // Fixed option set for tests; ConversionMode and the CPU selection are not changed
            // here.
            PreCleaning = true;
            FixMissingffbs = true;
            FixInvalidDirectDesc = true;
            FixAlignmentConstraint = true;
            FixAlignmentInMultiDimArrStruct = false;
            FixAdditionalDeviation = true;
            TranslateModbusTcpIoScanners = true;
            FinalAdjustments = false;
            HandleInitialValues = false;
            HandleAnimationTableOperatorScreen = true;
            ReplaceAllRacksWithBME = true;
        }
        #endregion Public Methods
    }
}
