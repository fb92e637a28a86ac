/*
 * Builds a ladder-diagram section from its XML node and groups the children of networkLD into
 * chunks, each wrapped in its own typeLine element. The column counter starts at the node's
 * nbColumns attribute. A chunk closes after a child that holds exactly one emptyLine and no
 * FFBBlock, VLink or HLink, or at the last child. The result is one typeLine for each run of
 * children up to and including a blank line.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using UnityDataModelInterfaces.Constants;
namespace UnityDataModel
{
    /// <summary>
    /// The Ladder program class
    /// </summary>
    public class LdProgram : GraphicalProgram
    {
        private const string _programConverter = "LDConverter";

        /// <summary>
        /// Constructor for Ladder program
        /// </summary>
        /// <param name="sourceNode"></param>
        /// <param name="sectionName"></param>
        public LdProgram(XmlNode sourceNode, string sectionName) : base(sourceNode, sectionName)
        {
            ProgramType = ProgramSectionType.LadderDiagram;
            GraphicProgramBodyAsValidChunks = GetGraphicProgramBodyAsValidNodeChunk(sourceNode);
            int nbCoulomns = 0;
            if (sourceNode?.Attributes != null)
            {
                // TryParse sets the width to 0 when the value is not an integer, and a node
                // without attributes also leaves it at 0. When the node has attributes, nbColumns
                // must be one of them.
                int.TryParse(sourceNode.Attributes.GetNamedItem("nbColumns").Value, out nbCoulomns);
            }
            defaultColoumnSize = nbCoulomns;
            updatedColoumnSize = nbCoulomns;
                         
        }

        /// <inheritdoc />
        public override List<XmlNode> GraphicProgramBodyAsValidChunks { get; set; }

        /// <inheritdoc />
        public override string ProgramConverter => _programConverter;

       /// <inheritdoc />
        public override List<XmlNode> GetGraphicProgramBodyAsValidNodeChunk(XmlNode ldProgramBody)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<networkLD> \r\n                            </networkLD>");
            _ = doc.DocumentElement;

            XmlDocument docTypeLine = new XmlDocument();
            docTypeLine.LoadXml("<typeLine>\r\n                       </typeLine>");
            // Each chunk lives in its own XmlDocument, so a finished chunk never shares an owner
            // with the chunk being filled.
            XmlNode typeLineElement = docTypeLine.DocumentElement;
            
            List<XmlNode> allTypeCodeChunks = new List<XmlNode>();
            // A null body, or one without a networkLD child, returns an empty list.
            XmlNode ldBody = ldProgramBody?.SelectSingleNode("networkLD");
            if (ldBody != null)
            {
                foreach (XmlNode ldChildNode in ldBody.ChildNodes)
                {
                    _ = ldChildNode.InnerXml;
                    XmlNodeList ffbBlockNodeList = ldChildNode.SelectNodes("FFBBlock");
                    XmlNodeList vLinkNodeList = ldChildNode.SelectNodes("VLink");
                    XmlNodeList hLinkNodeList = ldChildNode.SelectNodes("HLink");
                    // These lists count only direct children of the current network child that
                    // have these element names.
                    XmlNodeList emptyLineList = ldChildNode.SelectNodes("emptyLine");

                    //Make this type code chunk
                    //1.       Empty line

                    if (emptyLineList != null 
                        && hLinkNodeList != null 
                        && ffbBlockNodeList != null 
                        && vLinkNodeList != null
                        && vLinkNodeList.Count == 0 
                        && ffbBlockNodeList.Count == 0
                        && hLinkNodeList.Count == 0 
                        && emptyLineList.Count == 1)
                    {
                        // Example: children A and B, then a blank-only C, then D give two chunks,
                        // [A, B, C] and [D]. The blank line closes its chunk rather than opening
                        // the next one.
                        if (typeLineElement != null && typeLineElement.OwnerDocument != null)
                        {
                            // ImportNode makes a deep copy owned by the chunk's document, which
                            // AppendChild requires; the source tree is left unchanged.
                            XmlNode node = typeLineElement.OwnerDocument.ImportNode(ldChildNode, true);
                            typeLineElement.AppendChild(node);

                        }
                        allTypeCodeChunks.Add(typeLineElement);
                        typeLineElement = null;
                        XmlDocument docTypeLine1 = new XmlDocument();
                        docTypeLine1.LoadXml("<typeLine>\r\n                       </typeLine>");
                        typeLineElement = docTypeLine1.DocumentElement;

                        continue;
                    }
                 

                    // The last child closes the open chunk even without a blank line, so trailing
                    // lines still reach the result.
                    if (ldChildNode.NextSibling == null) //Last Node in LdBody
                    {
                        if (typeLineElement != null && typeLineElement.OwnerDocument != null)                        
                        {
                            XmlNode node = typeLineElement.OwnerDocument.ImportNode(ldChildNode, true);
                            typeLineElement.AppendChild(node);
                        }

                        allTypeCodeChunks.Add(typeLineElement);
                        typeLineElement =null;
                        XmlDocument docTypeLine2 = new XmlDocument();
                        docTypeLine2.LoadXml("<typeLine>\r\n                                          </typeLine>");
                        typeLineElement = docTypeLine2.DocumentElement;
                     }

                    if (typeLineElement != null && typeLineElement.OwnerDocument != null)
                    {
                        XmlNode node = typeLineElement.OwnerDocument.ImportNode(ldChildNode, true);
                        typeLineElement.AppendChild(node);
                    }
                }
            }
            return allTypeCodeChunks;
        }  
       
    }
}
