using System;

namespace UnityDataModelInterfaces.Constants
{
    /// <summary>
    /// DataStructure of variables based on their Single dimension, two dimension and combination of arrays and  Structure     
    /// </summary>
    public enum ParentDataType
    {
        /// <summary>
        /// How a variable's type is nested. This decides how many child variables are produced and
        /// how addresses are expanded.
        /// </summary>
        IsBasicType,    //Single Dimension BASIC DataType- Example:INT, BOOL, ANY
        IsExplicitArray, //Single dimension Array- example: ARRAY[1..10]OF INT
        IsNamedType, // Single dimension Array- example: ARRAY[1..10]OF MyINT
        Is2DNamedArray, // 2 Dimension array of Named Type: example:  ARRAY[0..1, 1..5]OF MyINT
        Is2DArray, // 2 Dimension array: example:  ARRAY[0..1, 1..5]OF INT
        /// <summary>
        /// Both this and Is2DNamedArray describe a two-dimension array of a named type; check which
        /// one the code that sets it uses before choosing.
        /// </summary>
        Is2DNamed, // 2 dimension array: ARRAY[0..1, 1..5]OF MyINT
        IsMultiDimensionArray, // Multi dimension array: example: ARRAY[0..57, 0..9, 0..9]OF INT
        IsStruct, // Structure- example: STURCT
        IsNestedDataStruct, //   An array of NamedType or Structure (instance data structure) or an Derived Function Block instance array which is nested 
        IsNotDefined
    }

    /// <summary>
    /// Language of a program section; DerivedFunctionBlock marks a DFB body rather than a language.
    /// </summary>
    public enum ProgramSectionType
    {
        StructuredText,
        LadderDiagram,
        FunctionBlockDiagram,
        InstructionList,
        SequentialFunctionChart,
        DerivedFunctionBlock,
    }
}
