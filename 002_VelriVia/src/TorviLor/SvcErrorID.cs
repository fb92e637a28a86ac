/*
 * Defines the internal service error codes as 16-bit values, each paired through
 * DescriptionAttribute with a short readable message.
 */
using App.Resources;

namespace TorviLor
{
    /// <summary>
    /// The ushort backing limits codes to 0x0000 through 0xFFFF, and the current values run in
    /// order from zero with no gaps.
    /// </summary>
    internal enum SvcErrorID : ushort
    {

        /// <summary>
        /// Zero is the only success code, and every other member denotes a failure.
        /// </summary>
        [DescriptionAttribute("Success")]
        SVCEID_SUCCESS = 0x0000,
        /// <summary>
        /// Generic failure
        /// </summary>
        [DescriptionAttribute("Failure")]
        SVCEID_FAILURE = 0x0001,
        [DescriptionAttribute("Badly formed protocol")]
        SVCEID_BADLY_FORMED_PROTOCOL = 0x0002,
        [DescriptionAttribute("Unexpected type")]
        SVCEID_UNEXPECTED_TYPE = 0x0003,
        [DescriptionAttribute("Bad type length")]
        SVCEID_BAD_TYPE_LENGTH = 0x0004,
        [DescriptionAttribute("Unknown function identifier")]
        SVCEID_UNKNOWN_FUNCTION_IDENTIFIER = 0x0005,
        [DescriptionAttribute("Unknown handle")]
        SVCEID_UNKNOWN_HANDLE = 0x0006,
        [DescriptionAttribute("Handle type mismatch")]
        SVCEID_HANDLE_TYPE_MISMATCH = 0x0007,
        [DescriptionAttribute("Internal handle error")]
        SVCEID_INTERNAL_HANDLE_ERROR = 0x0008,
    }
}
