using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SOCUtility.VariableManager.VariableTypeGenerator
{
    /// <summary>
    /// Type of the variable that replaces one double word or float: a plain %MD/%KD/%MF/%KF
    /// address or one indexed element of it, such as %MD10[3], %KD2[IDX] or %MF4[%MW7]. Double
    /// words become DINT and floats REAL, the types the DINT_AS_INTS / REAL_AS_INTS blocks copy.
    /// </summary>
    public class VarTypeGenForSingleObject : BaseVariableTypeGenerator
    {
        private const string Pattern = @"^%([M|K])([D|F])(\d+)(\[\s*%?\w+\s*\])?$";
        private static readonly VarTypeGenForSingleObject Instance = new VarTypeGenForSingleObject();

        private VarTypeGenForSingleObject()
        {
        }

        public static VarTypeGenForSingleObject GetInstance()
        {
            return Instance;
        }

        public override bool IsMatch(string directAddress)
        {
            try
            {
                return Regex.IsMatch(directAddress, Pattern, RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarTypeGenForSingleObject", "IsMatch", exception);
                return false;
            }
        }

        /// <summary>
        /// Example: %MD10[3] gives DINT, %KF2 gives REAL; an address of another form gives "".
        /// </summary>
        public override string GenerateVariableType(string directAddress)
        {
            try
            {
                var match = Regex.Match(directAddress, Pattern, RegexOptions.IgnoreCase);
                if (!match.Success)
                {
                    return string.Empty;
                }
                return match.Groups[2].Value.ToUpperInvariant() == "D" ? "DINT" : "REAL";
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarTypeGenForSingleObject", "GenerateVariableType", exception);
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Type of the variable that replaces a run of double words or floats: %MD10:5, or a slice
    /// such as %MD10[3]:4 or %KF2[%MW7]:2. The count after the colon gives a 0-based array,
    /// as the COPY_ARDINT_ARINT / COPY_ARREAL_ARINT blocks expect.
    /// </summary>
    public class VarTypeGenForArrayOfObjects : BaseVariableTypeGenerator
    {
        private const string Pattern = @"^%([M|K])([D|F])(\d+)(\[\s*%?\w+\s*\])?\s*:\s*(\d+)$";
        private static readonly VarTypeGenForArrayOfObjects Instance = new VarTypeGenForArrayOfObjects();

        private VarTypeGenForArrayOfObjects()
        {
        }

        public static VarTypeGenForArrayOfObjects GetInstance()
        {
            return Instance;
        }

        public override bool IsMatch(string directAddress)
        {
            try
            {
                return Regex.IsMatch(directAddress, Pattern, RegexOptions.IgnoreCase);
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarTypeGenForArrayOfObjects", "IsMatch", exception);
                return false;
            }
        }

        /// <summary>
        /// Example: %MD10:5 gives ARRAY[0..4] OF DINT, %MF4[%MW7]:2 gives ARRAY[0..1] OF REAL; an
        /// address of another form or a count of 0 gives "".
        /// </summary>
        public override string GenerateVariableType(string directAddress)
        {
            try
            {
                var match = Regex.Match(directAddress, Pattern, RegexOptions.IgnoreCase);
                if (!match.Success)
                {
                    return string.Empty;
                }
                int count = int.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture);
                if (count < 1)
                {
                    return string.Empty;
                }
                string elementType = match.Groups[2].Value.ToUpperInvariant() == "D" ? "DINT" : "REAL";
                return "ARRAY[0.." + (count - 1).ToString(CultureInfo.InvariantCulture) + "] OF " + elementType;
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("VarTypeGenForArrayOfObjects", "GenerateVariableType", exception);
                return string.Empty;
            }
        }
    }
}
