using System.Collections.Generic;

namespace VelriVia
{
    /// <summary>
    /// This is the base of IHostInformation; one HostIdEnum key can hold several ID strings.
    /// </summary>
    public interface IHostIdCollection
    {
        /// <summary>
        /// This is a collection of host IDs stored in a dictionary.
        /// The dictionary is keyed by a HostIdEnum which represents host ID type,
        /// with each key representing that host ID type's value.  There can be
        /// multiple host IDs of the same type, so the value is a List
        /// of strings.
        /// </summary>
        Dictionary<HostIdEnum, List<string>> HostIds
        {
            // The property is get-only, but the dictionary it returns can still be changed, so
            // callers can add or remove entries through it.
            get;
        }
    }
}
