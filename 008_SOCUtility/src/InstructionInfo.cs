namespace SOCUtility
{
    /// <summary>
    /// class having stored the instruction and isComment information
    /// </summary>
    public class InstructionInfo
    {
        /// <summary>
        /// instruction statement
        /// </summary>
        public string InstructionStatement { get; }

        /// <summary>
        /// returns if the instruction is commented or not
        /// </summary>
        public bool IsComment { get; }

        /// <summary>
        /// constructor to assign initial values
        /// </summary>
        /// <param name="instruction">instruction</param>
        /// <param name="isComment">denotes is the instruction commented or not</param>
        public InstructionInfo(string instruction, bool isComment)
        {
            InstructionStatement = instruction;
            IsComment = isComment;
        }
    }
}
