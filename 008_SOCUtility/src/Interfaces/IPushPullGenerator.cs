namespace SOCUtility.Interfaces
{
    /// <summary>
    /// A single call produces the whole statement from the address, tag and type.
    /// </summary>
    public interface IPushPullGenerator
    {
        /// <summary>
        /// Interface declaration of GeneratePullPushStatement method
        /// </summary>
        /// <param name="directAddress">Direct Address</param>
        /// <param name="variableTag">Variable Tag</param>
        /// <param name="pushPullType">Variable Type</param>
        /// <returns>Generated Push Pull statement for a variable address</returns>
        string GeneratePullPushStatement(string directAddress, string variableTag, string pushPullType);
    }
}
