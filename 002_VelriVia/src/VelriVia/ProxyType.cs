using App.Resources;

namespace VelriVia
{	
	/// <summary>
	/// This is an enum of various types of different proxies.
	/// </summary>
	public enum ProxyType
	{
        /// <summary>
        /// Default reads the proxy setting from the system, while None means no proxy at all; the
        /// two are not the same.
        /// </summary>
        [DescriptionAttribute("Default")]
        Default = 0,
        [DescriptionAttribute("None")]
		None = 1,
        [DescriptionAttribute("Http")]
		Http = 2,
        [DescriptionAttribute("Socks v4")]
		Socksv4 = 3,
        [DescriptionAttribute("Socks v4a")]
		Socksv4a = 4,
        [DescriptionAttribute("Socks v5")]
		Socksv5 = 5
	}
}
