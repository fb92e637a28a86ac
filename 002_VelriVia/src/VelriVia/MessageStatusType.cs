using App.Resources;

namespace VelriVia
{
	/// <summary>
	/// These values are for MessageStatus values returned from a FNO Server.
	/// </summary>
	public enum MessageStatusType
    {
        [DescriptionAttribute("Unknown")]
        ELVAVEL_MS_TYPE_UNKNOWN = 0,

        [DescriptionAttribute("Public")]
        ELVAVEL_MS_TYPE_PUBLIC = 1,

        /// <summary>
        /// This is an alias of PUBLIC, 1, so INTERNAL and PUBLIC cannot be distinguished at
        /// runtime.
        /// </summary>
        [DescriptionAttribute("Legacy name")]
        ELVAVEL_MS_TYPE_INTERNAL = ELVAVEL_MS_TYPE_PUBLIC,

        [DescriptionAttribute("External")]
        ELVAVEL_MS_TYPE_EXTERNAL = 2
    }
}
