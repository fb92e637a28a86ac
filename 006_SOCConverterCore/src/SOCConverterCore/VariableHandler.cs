/*
 * Declares an empty handler class whose constructor and finalizer do nothing.
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCConverterCore
{
    [ExcludeFromCodeCoverage]
    public class VariableHandler
    {
        public VariableHandler()
        {
        }
        ~VariableHandler()
        {
        }
    }
}
