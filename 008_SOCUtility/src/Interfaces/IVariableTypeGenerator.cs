using System;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Interface definition for IVariableTypeGenerator
    /// </summary>
    public interface IVariableTypeGenerator
    {
        /// <summary>
        /// Interface declaration of GenerateVariableType method
        /// </summary>
        /// <param name="directAddress">Direct Address corresponding to a variable tag</param>
        /// <returns>Generated variable type for a given direct address</returns>
        String GenerateVariableType(String directAddress);
    }
}
