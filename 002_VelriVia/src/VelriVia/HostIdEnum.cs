using System;
using App.Resources;

namespace VelriVia
{
    /// <summary>
    /// These are the host ID types you can use to generate a license,
    /// or to specify the type of host on which a license will run.
    /// Different platforms use these host ID types differently.
    /// Refer to your product's documentation to see where the host ID
    /// can be used and how.
    /// </summary>
    public enum HostIdEnum
    {
        /// <summary>
        /// The numeric values are explicit and must stay fixed, so a new type goes at the end with
        /// a fresh number instead of being inserted between existing members.
        /// </summary>
        [DescriptionAttribute("Unknown")]
        ELVAVEL_HOSTID_TYPE_UNKNOWN = 0,

        /// <summary>
        /// Unsupported (1) is a separate value from Unknown (0), so code that checks for one of
        /// them does not catch the other.
        /// </summary>
        [DescriptionAttribute("Unsupported")]
        ELVAVEL_HOSTID_TYPE_UNSUPPORTED = 1,

        [DescriptionAttribute("Long")]
        ELVAVEL_HOSTID_TYPE_LONGHOSTID = 2,

        [DescriptionAttribute("Ethernet")]
        ELVAVEL_HOSTID_TYPE_ETHERNET = 3,

        [DescriptionAttribute("Any")]
        ELVAVEL_HOSTID_TYPE_ANY = 4,

        [DescriptionAttribute("User")]
        ELVAVEL_HOSTID_TYPE_USER = 5,

        [DescriptionAttribute("Display")]
        ELVAVEL_HOSTID_TYPE_DISPLAY = 6,

        [DescriptionAttribute("Host Name")]
        ELVAVEL_HOSTID_TYPE_HOSTNAME = 7,

        [DescriptionAttribute("String")]
        ELVAVEL_HOSTID_TYPE_STRING = 8,

        /// <summary>
        /// The FlexID members are not in numeric order by generation: FlexID 6 is 16, 7 is 9, 8 is
        /// 13, 9 is 14 and 10 is 19, so their ordering cannot be inferred from the name.
        /// </summary>
        [DescriptionAttribute("FlexID 7")]
        ELVAVEL_HOSTID_TYPE_FLEXID7 = 9,

        [DescriptionAttribute("Volume Serial Number")]
        ELVAVEL_HOSTID_TYPE_VSN = 10,

        [DescriptionAttribute("Internet")]
        ELVAVEL_HOSTID_TYPE_INTERNET = 11,

        [DescriptionAttribute("Internet IPV6")]
        ELVAVEL_HOSTID_TYPE_INTERNET6 = 12,

        [DescriptionAttribute("FlexID 8")]
        ELVAVEL_HOSTID_TYPE_FLEXID8 = 13,

        [DescriptionAttribute("FlexID 9")]
        ELVAVEL_HOSTID_TYPE_FLEXID9 = 14,

        [DescriptionAttribute("Host Domain")]
        ELVAVEL_HOSTID_TYPE_HOSTDOMAIN = 15,

        [DescriptionAttribute("FlexID 6")]
        ELVAVEL_HOSTID_TYPE_FLEXID6 = 16,

        [DescriptionAttribute("Composite")]
        ELVAVEL_HOSTID_TYPE_COMPOSITE = 17,

        [DescriptionAttribute("Vendor Defined")]
        ELVAVEL_HOSTID_TYPE_VENDOR = 18,

        [DescriptionAttribute("FlexID 10")]
        ELVAVEL_HOSTID_TYPE_FLEXID10 = 19,

		/// <summary>
		/// This member and the ones after it are indented with tabs, not spaces; the numbering
		/// still continues from 19 without a gap.
		/// </summary>
		[DescriptionAttribute("VM UUID")]
		ELVAVEL_HOSTID_TYPE_VM_UUID = 20,

		[DescriptionAttribute("Amazon EIP")]
		ELVAVEL_HOSTID_TYPE_AMAZON_EIP = 21,

		[DescriptionAttribute("Amazon AMI")]
		ELVAVEL_HOSTID_TYPE_AMAZON_AMI = 22,
    
		[DescriptionAttribute("Tolerant")]
		ELVAVEL_HOSTID_TYPE_TOLERANT = 23,

		[DescriptionAttribute("Amazon IID")]
		ELVAVEL_HOSTID_TYPE_AMAZON_IID = 24,

		[DescriptionAttribute("Extended")]
		ELVAVEL_HOSTID_TYPE_EXTENDED = 25,

		[DescriptionAttribute("Publisher defined type")]
		ELVAVEL_HOSTID_TYPE_PUBLISHER_DEFINED = 26,
    
		/// <summary>
		/// This is the highest value, 27; code that bounds or sizes tables by the largest host ID
		/// type has to grow when a member is added after it.
		/// </summary>
		[DescriptionAttribute("Docker container ID")]
		ELVAVEL_HOSTID_TYPE_CONTAINER_ID = 27
	}
}
