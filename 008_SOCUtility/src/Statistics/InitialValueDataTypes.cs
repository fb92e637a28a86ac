// ReSharper disable InconsistentNaming
namespace SOCUtility.Statistics
{
    /// <summary>
    /// Defines initial value datatypes
    /// </summary>
    public enum InitialValueDataTypes
    {
        /// <summary>
        /// Kf Variable with even address
        /// </summary>
        KDEvenAddress,

        /// <summary>
        /// Kf Variable with odd address
        /// </summary>
        KDOddAddress,

        /// <summary>
        /// 'F' variable with even address
        /// </summary>
        KFEvenAddress,

        /// <summary>
        /// 'F' variable with odd address
        /// </summary>
        KFOddAddress,

        /// <summary>
        /// Single Constant variable
        /// </summary>
        SingleConstant,

        /// <summary>
        /// Single Variable variable
        /// </summary>
        SingleVariable,

        /// <summary>
        /// Array of constant variables
        /// </summary>
        ConstantArray,

        /// <summary>
        /// Array of variables
        /// </summary>
        VariableArray,

        /// <summary>
        /// Data structure having constants
        /// </summary>
        ConstantDataStruct,

        /// <summary>
        /// Data structure having constant and variables
        /// </summary>
        VariableDataStruct,

        /// <summary>
        /// Not supported type
        /// </summary>
        NotSupported
    }
}
