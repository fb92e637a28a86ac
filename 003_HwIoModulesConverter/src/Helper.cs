namespace HwIoModulesConverter
{
    using System;
    using System.Linq;
    /// <summary>
    /// To store helper methods specific to ARM converter
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// To get Hexa Converted value for the given number
        /// Ex: number 10 represents as [01,00]
        ///     number 0 represents as [0,0]
        /// </summary>
        /// <param name="dropNumber">number to get converted</param>
        /// <returns>hexa values of the number</returns>
        public static int[] Get4DigitHexaValueForNumber(int dropNumber)
        {
            int[] messageSizeHexaValue = new int[4];
            // Each digit lands in an even slot and the odd slots stay 0, so 7 gives [0,0,7,0].
            if (dropNumber >= 0 && dropNumber <= 9)
            {
                messageSizeHexaValue[0] = 0;
                messageSizeHexaValue[1] = 0;
                messageSizeHexaValue[2] = dropNumber;
                messageSizeHexaValue[3] = 0;
            }
            else if(dropNumber >= 10 && dropNumber <= 31)
            {
                // Decimal digits, not hex: 25 gives [2,0,5,0]; numbers outside 0 to 31, negatives
                // included, leave all four slots 0, the same as 0.
                int[] dropConversion = dropNumber.ToString().Select(t => int.Parse(t.ToString())).ToArray();
                messageSizeHexaValue[0] = dropConversion[0];
                messageSizeHexaValue[1] = 0;
                messageSizeHexaValue[2] = dropConversion[1];
                messageSizeHexaValue[3] = 0;
            }
            return messageSizeHexaValue;
        }

        /// <summary>
        /// To get Ascii Converted value for the given number 
        /// Ex: number 10 represents [49,48]
        ///     number 0 represents as [48,48]
        /// </summary>
        /// <param name="dropNumber">dropnumber value to get converted</param>
        /// <returns>ascii values of the number</returns>
        public static int[] Get2DigitAsciiValueForNumber(int dropNumber)
        {
            int[] dropAsciiValue = new int[2];
            char[] dropAscii = dropNumber.ToString().ToCharArray();
            if (dropAscii.Length == 1)
            {
                dropAsciiValue[0] = 48;
                // A char stored in an int keeps its character code: 7 gives [48,55], where 48 is
                // the code of '0'.
                dropAsciiValue[1] = dropAscii[0];
            }
            else if (dropAscii.Length == 2)
            {
                // A string of length two can also come from a negative one-digit number, so -5
                // gives [45,53]. Three or more characters, as with 100, leave [0,0] rather than
                // ASCII zeros.
                dropAsciiValue[0] = dropAscii[0];
                dropAsciiValue[1] = dropAscii[1];
            }

            return dropAsciiValue;
        }

        /// <summary>
        /// This method is used to check whether the module has enable/disable property
        /// or not.
        /// </summary>
        /// <param name="srcModuleName">module name to check</param>
        /// <returns></returns>
        public static bool CheckDoesModuleHasEnableDisableProperty(string srcModuleName)
        {
            // Null gives false. Otherwise the name must match one of these in full, ignoring case
            // only.
            if (srcModuleName != null && (srcModuleName.Equals("140ACO0200", StringComparison.InvariantCultureIgnoreCase) ||
                                          srcModuleName.Equals("140AVO0200", StringComparison.InvariantCultureIgnoreCase) ||
                                          srcModuleName.Equals("140AMM09000", StringComparison.InvariantCultureIgnoreCase) ||
                                          srcModuleName.Equals("140ARI03010", StringComparison.InvariantCultureIgnoreCase) ||
                                          srcModuleName.Equals("140ATI03000", StringComparison.InvariantCultureIgnoreCase)))
            {
                return true;
            }

            return false;
        }
    }
}
