using System;

namespace VelriVia
{
	/// <summary>
	/// This is an interface to classes which can provide information about a machine/host.
	/// </summary>
	public interface IHostInformation : IHostIdCollection
	{
		/// <summary>
		/// This is a readonly field and returns the selected single host ID for the host information.
        /// If a value has not been explicitly set, this will return the first 
        /// host ID in the HostIds list which is of the type returned by HostIdType.
		/// Of all the things required to create a FlexNet Publisher license, at least one host ID is 
		/// required.
		/// To set a value, use the <c>SetHostId</c> method./>
		/// </summary>
		string HostId
		{
			// If no ID has been set explicitly, this falls back to the first entry of type
			// HostIdType inside HostIds.
			get;
		}

		/// <summary>
		/// This is a readonly field and returns the type of the selected primary host ID.
		/// </summary>
		HostIdEnum? HostIdType
		{
			// The type is nullable, so null means no primary type has been chosen.
			get;
		}

		/// <summary>
		/// Selects the single host ID and HostIdType from the list of host IDs.
		/// If you don't always know which host ID is desired, and only want to have a list
		/// you can ignore this method.
		/// </summary>
		/// <param name="type">The host ID type you are choosing.  This should exist in your HostIds list.</param>
		/// <param name="id">The actual host ID.  This overrides any different host ID of the same type.</param>
		void SetHostId(HostIdEnum type, string id);

		/// <summary>
		/// Indicates whether the host ID is case-sensitive for the given the host ID type.
		/// </summary>
		/// <param name="hostIdType">The host ID type</param>
		/// <returns>True if the given host-id type is case-sensitive; False otherwise.</returns>
		/// <exception cref="System.ArgumentException">The given host-id type is not known to FlexDotNetClient.</exception>
		bool IsHostIdTypeCaseSensitive(HostIdEnum hostIdType);
	}
}
