/*
 * Exception type for SOC conversion failures that also keeps its message in a settable
 * ErrorMessage property, with a fixed default message.
 */
using System.Diagnostics.CodeAnalysis;
namespace SOCUtility
{
    [ExcludeFromCodeCoverage]
    public class SOCConveterException : System.Exception
    {
        public SOCConveterException() : this("A SOC Conversion exception has been thrown")
        {

        }
        public SOCConveterException(string errorMessage) : base(errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; set; }
    }
}
