using System;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Interface definition for DataTypeFactory
    /// </summary>
    /// <typeparam name="T">Generic type, but will be used as data type</typeparam>
    public interface IDataTypeFactory<out T>
    {
        /// <summary>
        /// Interface declaration of GetVariableDataTypeHandler method
        /// </summary>
        /// <param name="variableTag">Variable Tag</param>
        /// <param name="variableType">Variable Direct Address</param>
        /// <returns>Instance of DataTypeHandler</returns>
        T GetVariableDataTypeHandler(String variableTag, String variableType);
    }
}
