/*
 * Groups two nested enumerations of drop kinds and replacement kinds under one shared class; every
 * member has an explicit integer value, so those numbers stay fixed if members are reordered.
 */
namespace SOCInterfaces
{
    public class SharedConstants
    {
        public enum DropType
        {
            QuantumDropforlocal = 0,
            QuantumDropforERIO = 1,
            QuantumDropforRIO = 2,
            QuantumDropforDIO = 3,
            SymaxDrop = 4,
            _800IODrop = 5,
            QuantumDropM580S908RIO = 6,
            _800IODropM580 = 7,
            QuantumDropforM580ERIO = 8,
            PremiumDropforlocal = 9,
            PremiumDropforlocalM580 = 10,
            /// <summary>
            /// None is 11 and comes after the eleven drop kinds, 0 through 10.
            /// </summary>
            None = 11

        }
        public enum ReplacementType
        {
            EioX80 = 0,
            EioQuantum = 1,
            LocalX80 = 2,
            Rio = 3,
            No_Replacement = 4,
            LocalPremium = 5,
        }
    }
}
