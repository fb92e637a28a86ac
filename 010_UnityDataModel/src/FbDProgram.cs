/*
 * Builds a function-block-diagram section from its XML node. The base constructor records the
 * source and section details, and this constructor then sets the program type, splits the body
 * into chunks and sets both column sizes to 11. Each child of the networkFBD element becomes its
 * own list entry, in document order.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using UnityDataModelInterfaces.Constants;
namespace UnityDataModel
{
    /// <summary>
    /// The Fbd Program class
    /// </summary>
    public class FbDProgram : GraphicalProgram
    {
       
        private const string _programConverter = "FBDConverter";

        /// <summary>
        /// Constructor for FbD program
        /// </summary>
        /// <param name="sourceNode"></param>
        /// <param name="sectionName"></param>
        public FbDProgram(XmlNode sourceNode, string sectionName) : base(sourceNode, sectionName)
        {
            ProgramType = ProgramSectionType.FunctionBlockDiagram;
            GraphicProgramBodyAsValidChunks = GetGraphicProgramBodyAsValidNodeChunk(sourceNode);
            defaultColoumnSize = 11;
            updatedColoumnSize = 11;

        }

        /// <inheritdoc />
        public override string ProgramConverter => _programConverter;

        /// <inheritdoc />
        public override List<XmlNode> GraphicProgramBodyAsValidChunks { get; set; }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override List<XmlNode>GetGraphicProgramBodyAsValidNodeChunk(XmlNode fbdProgramBody)
        {
            List<XmlNode> allFbDrawChunks = new List<XmlNode>();
            // A null program body, or one without a direct networkFBD child, gives an empty list
            // rather than null.
            XmlNode fbdBody = fbdProgramBody?.SelectSingleNode("networkFBD");
            if(fbdBody!=null)
            {
                foreach (XmlNode fbdChildNode in fbdBody.ChildNodes)
                {
                    // The list holds the original nodes, not copies, so each entry stays attached
                    // to the source document.
                    allFbDrawChunks.Add(fbdChildNode);
                }
               
            }
             
            return allFbDrawChunks;
        }
    }
}
