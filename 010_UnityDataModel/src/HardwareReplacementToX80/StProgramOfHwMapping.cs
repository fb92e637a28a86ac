using System.Diagnostics.CodeAnalysis;
using System.Xml;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    /// <summary>
    /// Implements the program which contains the topological address mapping
    /// This program is to be added back post all the mapping is done
    /// </summary>
    public class StProgramOfHwMapping : IStProgramOfHwMapping
    {
        public StProgramOfHwMapping(string programName, string mappingData)
        {
            ProgramName = programName;
            UpdateProgramInStStructure(mappingData);
        }

        private void UpdateProgramInStStructure(string mappingData)
        {
            // The ST text is inserted raw into the XML, so characters such as < or & in
            // mappingData will make the later LoadXml in AddTopologicalAddrMappingToProgram throw.
            ProgramData = string.Format("<program>\n" +
                   "<identProgram name=\"{0}\" type=\"section\" task=\"MAST\"></identProgram>\n" +
                   "<STSource>\n" +
               "{1}</STSource>\n" +
               "</program>\n", ProgramName, mappingData);
        }

        /// <summary>
        /// Add program containing adt definitions and variables declaration
        /// </summary>
        /// <param name="program"></param>
        public void AddTopologicalAddrMappingToProgram(string program)
        {
            // Only an exact empty string is skipped; a null program is passed on and appended as
            // nothing.
            if (program == string.Empty)
                return;

            var domDoc = new XmlDocument();
            domDoc?.LoadXml(ProgramData);
            var stSourceNode = domDoc?.SelectSingleNode("//STSource");
            if (stSourceNode != null)
            {
                // Setting InnerText escapes the appended text, and re-serialising with OuterXml
                // replaces ProgramData with the document's own formatting.
                stSourceNode.InnerText += program;
                ProgramData = domDoc.OuterXml;
            }
        }

        public string ProgramName { get; }

        public string ProgramData { get; private set; }
    }
}
