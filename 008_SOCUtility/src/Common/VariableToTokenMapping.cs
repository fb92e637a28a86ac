/*
 * Holds one record that pairs a token with a variable tag, its variable type and its direct
 * address. Those four values are fixed once built, and the operation type can be reassigned
 * afterwards.
 */
namespace SOCUtility.Common
{
    public class VariableToTokenMapping
    {
        private string _operationType;
        public string Token { get; }
        public string VariableTag { get; }
        public string VariableType { get; }
        public string DirectAddress { get; }
        public string OperationType
        {
            get { return _operationType; }
            set 
            {
                _operationType = value;
            }
        }

        /// <summary>
        /// The operation type defaults to an empty string, so a mapping can be created first and
        /// given its OperationType later through the setter.
        /// </summary>
        public VariableToTokenMapping(string token, string variableTag, string variableType, string directAddress, string operationType="")
        {
            Token = token;
            VariableTag = variableTag;
            VariableType = variableType;
            DirectAddress = directAddress;
            OperationType = operationType;
        }
    }
}
