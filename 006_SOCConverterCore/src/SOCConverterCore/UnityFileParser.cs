/*
 * Declares an empty parser class whose constructor and finalizer do nothing.
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCConverterCore
{
    [ExcludeFromCodeCoverage]
    public class UnityFileParser
    {
        public UnityFileParser()
        {
        }
        ~UnityFileParser()
        {
        }
    }
}
