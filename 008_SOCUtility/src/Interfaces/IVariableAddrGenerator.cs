namespace SOCUtility.Interfaces
{
    /// <summary>
    /// The result is derived from the direct address alone.
    /// </summary>
    public interface IVariableAddrGenerator
    {   /// <summary>
        /// Interface declaration of GenerateVariableAddress method
        /// </summary>
        /// <param name="directAddress">Direct Address corresponding to a variable tag</param>
        /// <returns>Generated variable address for a given direct address </returns>
        string GenerateVariableAddress(string directAddress);
    }
}
