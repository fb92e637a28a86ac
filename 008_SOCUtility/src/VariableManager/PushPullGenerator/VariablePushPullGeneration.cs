/*
 * Abstract bases for the data-type and the plain push/pull generators, each with a nested null
 * object. The factories return that null object when no concrete generator matches. It answers
 * with empty strings, no-op analysis and a false IsMatch, so callers can use the result without a
 * null check. Each base keeps its null object in a static field behind a static property. The null
 * object's own GetInstance returns that same shared instance, which is the method the reflection
 * factories invoke.
 */
using SOCUtility.Common;
using SOCUtility.Interfaces;

namespace SOCUtility.VariableManager.PushPullGenerator
{
    public abstract class BaseDataTypePushPullGenerator : IDataTypePushPullGenerator
    {
        private static readonly NullObjectForDataTypePushPullGen NullObject = new NullObjectForDataTypePushPullGen();

        /// <summary>
        /// VariableSingleDimArrPushPullGenFactory takes this object's type as its fallback when no
        /// generator's IsMatch returns true.
        /// </summary>
        public static NullObjectForDataTypePushPullGen NullObjReference => NullObject;
        protected BaseDataTypePushPullGenerator()
        {
        }

        public abstract string GeneratePullPushStatementForDataType(VariableToTokenMapping stVariableToTokenMapping);
        public abstract string GetDfbInstanceNameForDataType(string pushPullType);
        public abstract string GetDfbTypeForDataType(string pushPullType);
        public abstract string GetNewDataType(string oldDataType);
        public abstract void ResetAnalysisData();
        public abstract void Analyze(string variableTag);
        public abstract bool IsMatch(string address, string variableTag);

        public class NullObjectForDataTypePushPullGen : IDataTypePushPullGenerator
        {
            #region Properties
            public string ObjectType { get; private set; }
            #endregion Properties

            public NullObjectForDataTypePushPullGen()
            {
                ObjectType = string.Empty;
            }

            #region Methods
            public static NullObjectForDataTypePushPullGen GetInstance()
            {
                return NullObjReference;
            }
            /// <summary>
            /// Static, so the factory's reflective call ignores the instance it passes. It always
            /// reports no match, which keeps this type from being chosen over a real generator.
            /// </summary>
            public static bool IsMatch(string address, string variableTag)
            {
                return false;
            }
            public void Analyze(string variableTag)
            {

            }
            public void ResetAnalysisData()
            {

            }
            /// <summary>
            /// Hands the type back unchanged, so unmatched variables keep their declared type.
            /// </summary>
            public string GetNewDataType(string oldDataType)
            {
                return oldDataType;
            }
            public string GeneratePullPushStatementForDataType(VariableToTokenMapping stVariableToTokenMapping)
            {
                return string.Empty;
            }
            public string GetDfbInstanceNameForDataType(string pushPullType)
            {
                return string.Empty;
            }
            public string GetDfbTypeForDataType(string pushPullType)
            {
                return string.Empty;
            }
            #endregion Methods
        }
    }

    public abstract class BaseVariablePushPullGenerator : IPushPullGenerator
    {
        private static readonly NullObjectForVarTagGen NullObject = new NullObjectForVarTagGen();
        /// <summary>
        /// Fallback of VariableInvalidDescPushPullGenFactory when nothing matches.
        /// </summary>
        public static NullObjectForVarTagGen NULL => NullObject;
        public abstract string GeneratePullPushStatement(string directAddress, string variableTag, string pushPullType);

        protected BaseVariablePushPullGenerator()
        {

        }

        public static bool IsMatch(string directAddress)
        {
            return false;
        }


        #region Class NullObjectForVarTagGen
        public class NullObjectForVarTagGen : IPushPullGenerator
        {
            public static NullObjectForVarTagGen GetInstance()
            {
                return NULL;
            }
            /// <summary>
            /// Always false, so the factory reaches this type only through its fallback path.
            /// </summary>
            public static bool IsMatch(string directAddress)
            {
                return false;
            }

            public string GeneratePullPushStatement(string directAddress, string variableTag, string pushPullType)
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
