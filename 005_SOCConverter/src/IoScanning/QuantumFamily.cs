/*
 * Sorts a module part number into a category of the EnumQuantumType enum by exact string
 * comparison against fixed Quantum and M340 part numbers. Only the static method can be used,
 * because the constructor is private. Any value not listed, including null or an empty string,
 * falls through to NotSupported.
 */
using System;
using SOCConverter.Constants;
using SOCUtility;
using SOCResources;
using System.Diagnostics.CodeAnalysis;

namespace SOCConverter.IoScanning
{
    [ExcludeFromCodeCoverage]
    public class QuantumFamily
        {
            private const string QuantumCoproCpu65150 = "140CPU65150";
            private const string QuantumCoproCpu65160 = "140CPU65160";
            private const string QuantumCoproCpu65260 = "140CPU65260";
            private const string QuantumCoproCpu65860 = "140CPU65860";
            private const string QuantumNoe77111 = "140NOE77111";
            private const string QuantumNoe77100 = "140NOE77100";
            private const string QuantumNoe77101 = "140NOE77101";
            private const string QuantumNoe77110 = "140NOE77110";
            private const string QuantumNoc77100 = "140NOC77100";
            private const string QuantumNoc77101 = "140NOC77101";

            /// <summary>
            /// M340 Ethernet modules are classified here as well, with and without the ".2" suffix
            /// for the NOC module.
            /// </summary>
            private const string M340Noe100_2 = "BMXNOE0100.2";
            private const string M340Noe110_2 = "BMXNOE0110.2";
            private const string M340NOC0401_2 = "BMXNOC0401.2";
            private const string M340NOC0401 = "BMXNOC0401";

            /// <summary>
            /// Private so the class cannot be instantiated.
            /// </summary>
            [ExcludeFromCodeCoverage]
        	private QuantumFamily()
            {
            }
        /// <summary>
        /// Get the Quantum Copro Type based on Part Number.
        /// </summary>
        /// <param name="partNumber">The part number of the module</param>
        /// <returns>The Enum value <see cref="SOCConverter.Constants.ConverterConstants.EnumQuantumType"/> for controller type.</returns>
        public static ConverterConstants.EnumQuantumType GetQuantumType(string partNumber)
            {
                // String == is ordinal and case-sensitive, so "140cpu65150" does not match and
                // falls through to NotSupported.
                if (partNumber == QuantumCoproCpu65150 || partNumber == QuantumCoproCpu65160 || partNumber == QuantumCoproCpu65260 || partNumber == QuantumCoproCpu65860)
                {
                    return SOCConverter.Constants.ConverterConstants.EnumQuantumType.QuantumCopro;
                }
                if (partNumber == QuantumNoe77111 || partNumber == QuantumNoe77100 || partNumber == QuantumNoe77101 || partNumber == QuantumNoe77110)
                {
                    return SOCConverter.Constants.ConverterConstants.EnumQuantumType.QuantumNoe;
                }
                // NOC modules get their own category, separate from the NOE modules above.
                if (partNumber == QuantumNoc77100 || partNumber == QuantumNoc77101)
                {
                    return SOCConverter.Constants.ConverterConstants.EnumQuantumType.QuantumNoeVariant;
                }

                if (partNumber == M340Noe100_2 || partNumber == M340Noe110_2)
                {
                    return SOCConverter.Constants.ConverterConstants.EnumQuantumType.M340Noe;
                }

                if (partNumber == M340NOC0401_2 || partNumber == M340NOC0401)
                {
                    return SOCConverter.Constants.ConverterConstants.EnumQuantumType.M340Noc;
                }
            

            // Reached for any other part number; null also ends here, because == against a
            // constant returns false.
            return SOCConverter.Constants.ConverterConstants.EnumQuantumType.NotSupported;
            }
    }
}
