using System.Collections.Generic;

namespace UnityDataModel
{
    /// <summary>
    /// Premium (TSX) local racks found under the M580 X-bus of the loaded application; the
    /// Premium counterpart of SOCUtility.QuantumHardwareConfiguration. Filled while the model is
    /// built, and kept between calls like its Quantum twin.
    /// </summary>
    public static class PremiumHardwareConfiguration
    {
        /// <summary>
        /// Positions of the Premium local racks.
        /// </summary>
        public static readonly List<int> ExistingLocalRacksNumbersList = new List<int>();

        /// <summary>
        /// Position of each Premium local rack mapped to 1 when it has an auxiliary rack, else 0.
        /// </summary>
        public static readonly Dictionary<int, int> ExistingLocalRacksWithAuxiliaryRackDictionary = new Dictionary<int, int>();
    }
}
