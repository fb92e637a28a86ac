using System;
using System.Diagnostics.CodeAnalysis;

namespace SOCUtility
{
    /// <summary>
    /// This class name informs about the String of Items
    /// </summary>
    public class PremiumFamily
    {
        /// <summary>
        /// The COPROP571634 functional module name
        /// </summary>
        private const string PremiumCoprop571634M = "TSXP571634M";

        /// <summary>
        /// The COPROP572634 functional module name
        /// </summary>
        private const string PremiumCoprop572634M = "TSXP572634M";

        /// <summary>
        /// The COPROP573634 functional module name
        /// </summary>
        private const string PremiumCoprop573634M = "TSXP573634M";

        /// <summary>
        /// The COPROP574634 functional module name
        /// </summary>
        private const string PremiumCoprop574634M = "TSXP574634M";

        /// <summary>
        /// The COPROP575634 functional module name
        /// </summary>
        private const string PremiumCoprop575634M = "TSXP575634M";

        /// <summary>
        /// The COPROP576634 functional module name
        /// </summary>
        private const string PremiumCoprop576634M = "TSXP576634M";

        /// <summary>
        /// The Premium ETY5103 module name
        /// </summary>
        private const string PremiumTsxety5103 = "TSXETY5103";

        /// <summary>
        /// The Premium ETY4103 module name
        /// </summary>
        private const string PremiumTsxety4103 = "TSXETY4103";

        /// <summary>
        /// The Premium ETC100 module name
        /// </summary>
        private const string PremiumTsxEtc100 = "TSXETC100";

        /// <summary>
        /// The Premium ETC101 module name
        /// </summary>
        private const string PremiumTsxEtc101 = "TSXETC101";

        /// <summary>
        /// The Premium ETC101.2 module name
        /// </summary>
        private const string PremiumTsxEtc101_2 = "TSXETC101.2";

        /// <summary>
        /// The Premium ETY110 module name
        /// </summary>
        private const string PremiumTsxEty110 = "TSXETY110";

        /// <summary>
        /// The Premium ETY120 module name
        /// </summary>
        private const string PremiumTsxEty120 = "TSXETY120";

        /// <summary>
        /// Initializes a new instance of the <see cref="PremiumFamily"/> class.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public PremiumFamily()
        {
        }

        /// <summary>
        /// SOC premium types
        /// </summary>
        public enum EnumPremiumType
        {
            /// <summary>
            /// Premium processor with coprocessor
            /// </summary>
            PremiumCopro = 0,

            /// <summary>
            /// Premium ETY module
            /// </summary>
            PremiumEty,

            /// <summary>
            /// Premium ETC or ETY variant module
            /// </summary>
            PremiumEtcEtyVariant,

            /// <summary>
            /// Type not supported
            /// </summary>
            NotSupported
        }

        /// <summary>
        /// Gets the type of the SOC premium.
        /// </summary>
        /// <param name="partNumber">The part number.</param>
        /// <returns>The premium type</returns>
        public static EnumPremiumType GetPremiumType(string partNumber)
        {
            // Matching is exact, ordinal and case-sensitive, with no trimming. "tsxp571634m" or a
            // part number with trailing spaces falls through to NotSupported, and so does null.
            if (partNumber == PremiumCoprop571634M || partNumber == PremiumCoprop572634M ||
                partNumber == PremiumCoprop573634M || partNumber == PremiumCoprop574634M ||
                partNumber == PremiumCoprop575634M || partNumber == PremiumCoprop576634M)
            {
                return EnumPremiumType.PremiumCopro;
            }

            // The checks run in order and each returns on the first match. The sets do not
            // overlap, so their order does not change the result.
            if (partNumber == PremiumTsxety5103 || partNumber == PremiumTsxety4103)
            {
                return EnumPremiumType.PremiumEty;
            }

            // TSXETY110 and TSXETY120 share the ETY prefix with the entries above but are classed
            // as the ETC/ETY variant rather than PremiumEty.
            if (partNumber == PremiumTsxEtc100 || partNumber == PremiumTsxEtc101 || partNumber == PremiumTsxEtc101_2 ||
                partNumber == PremiumTsxEty110 || partNumber == PremiumTsxEty120)
            {
                return EnumPremiumType.PremiumEtcEtyVariant;
            }

            // Any part number not listed above, including null or an empty string, is reported as
            // NotSupported rather than causing an error.
            return EnumPremiumType.NotSupported;
        }


    }
}
