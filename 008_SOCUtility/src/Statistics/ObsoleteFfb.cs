namespace SOCUtility.Statistics
{
    /// <summary>
    /// Obsolete FFBs list
    /// </summary>
    public enum ObsoleteFfb
    {
        /// <summary>
        /// The enum member name itself is the identifier of the obsolete block; renaming it changes
        /// any string produced from it.
        /// </summary>
        PL7_3_TIMER
    }
}
