/*
 * Instruction-list section: all parsing and splitting come from the textual base class, and this
 * class only sets the program type and the converter name.
 */
using System.Xml;
using UnityDataModelInterfaces.Constants;
namespace UnityDataModel
{
    /// <summary>
    /// The program class
    /// </summary>
    public class ILProgram : TextualProgram
    {
        private readonly string _programConverter = "IlConverter";

        /// <inheritdoc />
        public ILProgram(XmlNode sourceNode, string sectionName) : base(sourceNode, sectionName)
        {
            ProgramType = ProgramSectionType.InstructionList;
        }

        /// <inheritdoc />
        public override string ProgramConverter => _programConverter;
    }
}
