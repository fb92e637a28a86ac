using SOCUtility.Interfaces;

namespace SOCUtility.VariableManager.VariableTypeGenerator
{
    /// <summary>
    /// Base class for type generators, and owner of the shared null object that the factory
    /// returns when no generator matches a direct address.
    /// </summary>
    public abstract class BaseVariableTypeGenerator : IVariableTypeGenerator
    {
        private static readonly NullObjectForVarTypeGen NullObject = new NullObjectForVarTypeGen();
        public static NullObjectForVarTypeGen NullObjectReference => NullObject;
        protected BaseVariableTypeGenerator()
        {
        }
        public abstract string GenerateVariableType(string directAddress);
        public abstract bool IsMatch(string directAddress);

        #region NullObjectForVarTypeGen
        /// <summary>
        /// Never matches and always yields an empty type, so callers can treat it like any other
        /// handler.
        /// </summary>
        public class NullObjectForVarTypeGen : IVariableTypeGenerator
        {
            public static NullObjectForVarTypeGen GetInstance()
            {
                return NullObjectReference;
            }
            public bool IsMatch(string directAddress)
            {
                return false;
            }
            public string GenerateVariableType(string directAddress)
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
