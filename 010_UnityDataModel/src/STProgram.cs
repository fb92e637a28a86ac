using System.Xml;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
namespace UnityDataModel
{
    /// <summary>
    /// The program class
    /// </summary>
    public class STProgram : TextualProgram
    {
        /// <summary>
        /// Name used to pick the ST converter.
        /// </summary>
        private const string _programConverter = "STConverter";
  
        /// <summary>
        /// Constructor for ST program type
        /// </summary>
        /// <param name="sourceNode"></param>
        /// <param name="sectionName"></param>
        public STProgram(XmlNode sourceNode, string sectionName) : base(sourceNode, sectionName)
        {
            // Set after the base constructor has captured the source text.
            ProgramType = ProgramSectionType.StructuredText;
        }

        /// <inheritdoc />
        public override string ProgramConverter => _programConverter;
    }
}
