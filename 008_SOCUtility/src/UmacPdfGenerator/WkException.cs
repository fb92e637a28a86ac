/*
 * Exception that carries an integer error code; code 1 with message "failed" gives the message
 * "failed (exit code: 1)".
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCUtility.UmacPdfGenerator
{
    [ExcludeFromCodeCoverage]
    public class WkException : System.Exception
    {
        public int ErrorCode { get; private set; }
        public WkException(int errCode, string message)
            : base(string.Format("{0} (exit code: {1})", message, errCode))
        {
            ErrorCode = errCode;
        }

    }
}
