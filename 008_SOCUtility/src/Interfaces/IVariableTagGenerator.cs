using System;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Variable Tag Generator interface declarations
    /// </summary>
    public interface IVariableTagGenerator
    {
        /// <summary>
        /// Interface declaration of GenerateVariableTag method
        /// </summary>
        /// <param name="directAddress">Direct Address corresponding to a variable tag</param>
        /// <returns>Generated variable tag for a given direct address</returns>
        string GenerateVariableTag(String directAddress);

        /// <summary>
        /// Analyze the variable and update the translator with context
        /// </summary>
        void Analyze(String directAddress);
    }
}
