using System;
using System.Linq;
using SOCUtility.Interfaces;
using UnityDataModelInterfaces;

namespace SOCUtility.VariableManager.VariableTagGenerator
{
    /// <summary>
    /// Base class for tag generators, and owner of the shared null object that the factory returns
    /// when no generator matches a direct address.
    /// </summary>
    public abstract class BaseVariableTagGenerator : IVariableTagGenerator
    {
        private static readonly NullObjectForVarTagGen NullObject = new NullObjectForVarTagGen();
        public static NullObjectForVarTagGen NullObjReference => NullObject;

        /// <summary>
        /// Suffix counter for clashing names; it is set back to 1 once a name is settled.
        /// </summary>
        private static int _index = 1;

        protected BaseVariableTagGenerator()
        {
        }

        public abstract string GenerateVariableTag(string directAddress);
        public abstract void Analyze(string directAddress);
        public abstract void ResetAnalysisData();
        public abstract bool IsMatch(string directAddress);

        /// <summary>
        /// Returns varName when no elementary variable of the project has that name. On a clash
        /// the name the converter already added for this direct address is reused; otherwise
        /// "_1", "_2", ... is appended until the name is free.
        /// </summary>
        /// <param name="directAddress">Direct address the tag is generated for</param>
        /// <param name="varName">Candidate tag</param>
        /// <param name="bRecursive">True when varName already carries a "_n" suffix from an earlier try</param>
        /// <returns>A tag unique within the project</returns>
        protected string GetUniqueVariableName(string directAddress, string varName, bool bRecursive)
        {
            try
            {
                var variablesData = SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData();
                if (!variablesData.UnityElmentaryVariables.All(unityElmentaryVariable => unityElmentaryVariable.Name == null || !unityElmentaryVariable.Name.Equals(varName)))
                {
                    if (variablesData.ConverterAddedVariables.TryGetValue(directAddress, out IVariable foundVariable) && foundVariable != null)
                    {
                        _index = 1;
                        return foundVariable.Name;
                    }

                    if (bRecursive)
                    {
                        varName = varName.Remove(varName.LastIndexOf('_'));
                    }

                    varName = varName + "_" + _index.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    _index++;
                    return GetUniqueVariableName(directAddress, varName, true);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("BaseVariableTagGenerator", "GetUniqueVariableName", ex);
            }

            _index = 1;
            return varName;
        }

        #region NullObjectForVarTagGen
        /// <summary>
        /// Never matches and answers "NOT_SUPPORTED", the text the converters test for when no
        /// tag could be generated.
        /// </summary>
        public class NullObjectForVarTagGen : IVariableTagGenerator
        {
            public static NullObjectForVarTagGen GetInstance()
            {
                return NullObjReference;
            }
            public bool IsMatch(string directAddress)
            {
                return false;
            }
            public void Analyze(string directAddress)
            {
            }
            public string GenerateVariableTag(string directAddress)
            {
                return "NOT_SUPPORTED";
            }
        }
        #endregion
    }
}
