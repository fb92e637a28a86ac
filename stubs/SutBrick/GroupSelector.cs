// Stand-in for JaldeMex.SutContracts.GroupSelector (the SutBrick usage-counter client's group key),
// which cannot be had. It only names the product, version and counter group; nothing is sent anywhere.
using System;

namespace JaldeMex.SutContracts
{
    /// <summary>
    /// Names the counter group of one product version: the key under which SutConnect keeps its
    /// product counters.
    /// </summary>
    public sealed class GroupSelector
    {
        /// <summary>
        /// Creates the selector of the given product, version and counter group.
        /// </summary>
        /// <param name="productCode">Product code</param>
        /// <param name="productVersion">Product version</param>
        /// <param name="groupName">Name of the counter group</param>
        public GroupSelector(Guid productCode, string productVersion, string groupName)
        {
            ProductCode = productCode;
            ProductVersion = productVersion ?? string.Empty;
            GroupName = groupName ?? string.Empty;
        }

        public Guid ProductCode { get; }

        public string ProductVersion { get; }

        public string GroupName { get; }

        /// <summary>
        /// Key of the group: product code, version and group name.
        /// </summary>
        public override string ToString()
        {
            return ProductCode.ToString("B") + "/" + ProductVersion + "/" + GroupName;
        }
    }
}
