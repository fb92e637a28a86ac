// Stand-in for the licensing identity data (GSEIdentityData), which is outside data that can't be
// had: the vendor's identity of each licensing environment (UAT, pre-production, production).
// This stand-in holds no identity data: each array is empty, and the licensing client stand-in
// refuses any identity, so nothing that rests on it can pass a licence check.
namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Identity data of the licensing environments, as ConstantData.GetIdentityData reads it.
    /// Stand-in: no identity data is held.
    /// </summary>
    public static class GSEIdentityData
    {
        /// <summary>Identity data of the UAT environment (DEV, QA and UAT). None is held.</summary>
        public static readonly byte[] uatIdentityData = new byte[0];

        /// <summary>Identity data of the pre-production environment. None is held.</summary>
        public static readonly byte[] prevIdentityData = new byte[0];

        /// <summary>Identity data of the production environment. None is held.</summary>
        public static readonly byte[] prodIdentityData = new byte[0];
    }
}
