/*
 * Names the kinds of message exchanged, each with readable text via a DescriptionAttribute. The
 * numbering is explicit and has gaps, with no names for 4 through 13 or for 20 and 21.
 */
using System;
using App.Resources;

namespace VelriVia
{
    public enum MessageTypeEnum
    {
        /// <summary>
        /// Unknown is -1, so default(MessageTypeEnum) is ERROR (0), not UNKNOWN. An uninitialised
        /// field therefore reads as an error response.
        /// </summary>
        [DescriptionAttribute("Unknown message type")]
        ELVAVEL_MESSAGE_TYPE_UNKNOWN = - 1,

        [DescriptionAttribute("Error response")]
        ELVAVEL_MESSAGE_TYPE_ERROR = 0,

        [DescriptionAttribute("Buffer license")]
        ELVAVEL_MESSAGE_TYPE_BUFFER_LICENSE = 1,

        [DescriptionAttribute("Capability request")]
        ELVAVEL_MESSAGE_TYPE_CAPABILITY_REQUEST = 2,

        [DescriptionAttribute("Capability response from the back office")]
        ELVAVEL_MESSAGE_TYPE_CAPABILITY_RESPONSE = 3,

        /// <summary>
        /// A value in a gap, such as 5, still casts to this enum, but it has no name and prints as
        /// its digits.
        /// </summary>
        [DescriptionAttribute("Trial")]
        ELVAVEL_MESSAGE_TYPE_TRIAL = 14,

        [DescriptionAttribute("Capability response from a local server")]
        ELVAVEL_MESSAGE_TYPE_SERVED_CAPABILITY_RESPONSE = 15,

        [DescriptionAttribute("Information message")]
        ELVAVEL_MESSAGE_TYPE_INFORMATION = 16,

        [DescriptionAttribute("Sync request")]
        ELVAVEL_MESSAGE_TYPE_SYNC_REQUEST = 17,

        [DescriptionAttribute("Sync response")]
        ELVAVEL_MESSAGE_TYPE_SYNC_MESSAGE = 18,

        [DescriptionAttribute("Sync acknowledgement")]
        ELVAVEL_MESSAGE_TYPE_SYNC_ACKNOWLEDGMENT = 19,

        [DescriptionAttribute("Buffer capability response from the back office or a local server")]
        ELVAVEL_MESSAGE_TYPE_BUFFER_CAPABILITY_RESPONSE = 22
    }    
}
