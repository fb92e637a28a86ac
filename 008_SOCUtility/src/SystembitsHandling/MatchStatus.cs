namespace SOCUtility.SystembitsHandling
{
    /// <summary>
    /// Enum that describes the match between systembits of the source and target
    /// </summary>
    public enum MatchStatus
    {
        /// <summary>
        /// The systembits are equal
        /// </summary>
        Equal,

        /// <summary>
        /// The systembits are not equal
        /// </summary>
        NotEqual,

        /// <summary>
        /// The system bit-FB-variable usage is not supported and doesn't require manual intervention
        /// </summary>
        NotSupported
    }
}
