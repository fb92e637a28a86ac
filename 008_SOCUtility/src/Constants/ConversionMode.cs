namespace SOCUtility.Constants
{
    /// <summary>
    /// Enum type to hold on conversion mode - detailed or straight
    /// </summary>
    public enum ConversionMode
    {
        /// <summary>
        /// Straight mode, no detailed mode option
        /// </summary>
        StraightMode,

        /// <summary>
        /// Detailed mode with detailed mode options
        /// </summary>
        DetailedMode
    }
}
