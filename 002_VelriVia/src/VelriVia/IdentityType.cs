using App.Resources;

namespace VelriVia
{
    /// <summary>
    /// This is a type of identity.  This is not to be confused with a host ID,
	/// this is how FlexNet Operations identifies what type of software instance
	/// is operating, particularly what kind of server.  
	/// Unless you are a developer using the FlexNet Embedded Capability Backoffice 
	/// SDK, you likely will not ever see or use any of this.
    /// </summary>
    public enum IdentityType
    {
        /// <summary>
        /// The values 0 to 3 are fixed; keep them stable and add new identity types after
        /// Backoffice.
        /// </summary>
        [DescriptionAttribute("Unknown")]
        ELVAVEL_IDENTITY_TYPE_UNKNOWN = 0,

        [DescriptionAttribute("Client")]
        ELVAVEL_IDENTITY_TYPE_CLIENT = 1,

        [DescriptionAttribute("Clientserver")]
        ELVAVEL_IDENTITY_TYPE_CLIENTSERVER = 2,

        [DescriptionAttribute("Backoffice")]
        ELVAVEL_IDENTITY_TYPE_BACKOFFICE = 3
    }
}
