/*
 * Rewrites %MD and %MF, or %KD and %KF, direct addresses as the matching %MW or %KW address. Two
 * singletons, one for the %M area and one for %K, test an address with IsMatch and rewrite it in
 * GenerateVariableAddress. They implement IVariableAddrGenerator directly, which is enough for
 * VariableAddrGenFactory to find them by reflection. The abstract base adds a null object for
 * addresses nothing matches; its methods answer false and an empty string. Errors are logged and
 * turned into false or an empty string.
 */
using System.Text.RegularExpressions;
using SOCUtility.Interfaces;

namespace SOCUtility.VariableManager.VariableAddrGenerator
{
    public abstract class BaseVariableAddrGenerator : IVariableAddrGenerator
    {
        private static readonly NullObjectForVarAddrGen NullObject = new NullObjectForVarAddrGen();
        /// <summary>
        /// VariableAddrGenFactory uses this object's type when no generator matches.
        /// </summary>
        public static NullObjectForVarAddrGen NullObjectReference => NullObject;
        protected BaseVariableAddrGenerator()
        {

        }
        public abstract string GenerateVariableAddress(string directAddress);
        public abstract bool IsMatch(string directAddress);

        #region NullObjectForVarAddrGen
        public class NullObjectForVarAddrGen : IVariableAddrGenerator
        {
            public static NullObjectForVarAddrGen GetInstance()
            {
                return NullObjectReference;
            }
            public bool IsMatch(string directAddress)
            {
                return false;
            }
            public string GenerateVariableAddress(string directAddress)
            {
                return string.Empty;
            }
        }
        #endregion
    }

	public class MWtypeAddressGenerator : IVariableAddrGenerator
    {
        private static readonly MWtypeAddressGenerator Instance = new MWtypeAddressGenerator();

        private MWtypeAddressGenerator()
        {

        }

        public static MWtypeAddressGenerator GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Accepts a whole address such as "%MD10" or "%mf10 : 4", in any case, and fails on extra
        /// text before or after. Null input throws inside Regex and is logged as a non-match.
        /// </summary>
        public bool IsMatch(string directAddress)
        {
            try
            {
                return Regex.IsMatch(directAddress, @"^%(M[D|F])(\d+)$", RegexOptions.IgnoreCase)
                    || Regex.IsMatch(directAddress, @"^%(M[D|F])(\d+)\s*:\s*(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("MWtypeAddressGenerator", "IsMatch", exception);
                return false;
            }
        }

        public string GenerateVariableAddress(string directAddress)
        {
            try
            {
                // Takes the first digit run, so for "%MD10:4" this is 10 and the count after the
                // colon is dropped.
                var address = Regex.Match(directAddress, @"(\d+)", RegexOptions.IgnoreCase);

                // An odd word number yields an empty string, so "%MD13" gives "" and "%MF12" gives
                // "%MW12". A number too large for int throws and is logged, also giving "".
                if(int.Parse(address.ToString(), System.Globalization.CultureInfo.InvariantCulture) % 2 != 0)
                {
                    return string.Empty;
                }

                // The Match is interpolated through its text, so only the digits follow the new
                // prefix.
                return $@"%MW{address}";
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("MWtypeAddressGenerator", "GenerateVariableAddress", exception);
                return string.Empty;
            }
        }
	}

	public class KWtypeAddressGenerator : IVariableAddrGenerator
    {
        private static readonly KWtypeAddressGenerator Instance = new KWtypeAddressGenerator();

        private KWtypeAddressGenerator()
        {

        }

        public static KWtypeAddressGenerator GetInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Same forms as the %M generator with K in place of M, e.g. "%KD20" or "%KF20:2".
        /// </summary>
        public bool IsMatch(string directAddress)
        {
            try
            {
                return Regex.IsMatch(directAddress, @"^%(K[D|F])(\d+)$", RegexOptions.IgnoreCase)
                    || Regex.IsMatch(directAddress, @"^%(K[D|F])(\d+)\s*:\s*(\d+)$", RegexOptions.IgnoreCase);
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("KWtypeAddressGenerator", "IsMatch", exception);
                return false;
            }
        }

        public string GenerateVariableAddress(string directAddress)
        {
            try
            {
                var address = Regex.Match(directAddress, @"(\d+)", RegexOptions.IgnoreCase);

                // Same parity rule: "%KD20" becomes "%KW20" and "%KF21" becomes an empty string.
                if (int.Parse(address.ToString(), System.Globalization.CultureInfo.InvariantCulture) % 2 != 0)
                {
                    return string.Empty;
                }

                return $@"%KW{address}";
            }
            catch (System.Exception exception)
            {
                LogManager.WriteErrorLog("KWtypeAddressGenerator", "GenerateVariableAddress", exception);
                return string.Empty;
            }
        }
    }
}
