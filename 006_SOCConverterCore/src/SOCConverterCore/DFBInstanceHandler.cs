/*
 * Declares an empty public class with no fields, members or behaviour.
 */
using System.Diagnostics.CodeAnalysis;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;

namespace SOCConverterCore
{
    public class DFBInstanceHandler
    {
    }
}
