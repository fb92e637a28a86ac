/*
 * Holds the state that graphical sections share: the source XML node, its raw inner markup, a list
 * of converted chunks that callers add one at a time, and a column counter. Each subclass sets the
 * counter's starting value. UpdateColoumnSize increases it, and ResetColoumnSize returns it to
 * that starting value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using UnityDataModelInterfaces;
namespace UnityDataModel
{
    /// <inheritdoc />
    public abstract class GraphicalProgram : UnitySectionBase, IGraphicalProgram
    {
        ///<inheritdoc/>
        public abstract List<XmlNode> GraphicProgramBodyAsValidChunks { get; set; }

        ///<inheritdoc/>
        public abstract List<XmlNode> GetGraphicProgramBodyAsValidNodeChunk(XmlNode ldProgramBody);

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public List<XmlNode> ConvertedTypelineChunks { get; set; }

        /// <inheritdoc />
        public XmlNode LdSourceNode => _SourceXML;

        /// <inheritdoc/>
        public int updatedColoumnSize { get; protected set; }
        /// <inheritdoc/>
        public int defaultColoumnSize { get; protected set; }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override List<IUnityProProjectItem> subPrograms { get; set; }

        /// <inheritdoc />
        protected GraphicalProgram(XmlNode sourceNode, string sectionName)
        {
            // With a null source node the constructor stops here, so the source node, section
            // name, chunk list and input code all stay unset.
            if (sourceNode == null) { return; }
            XmlNode parentNode = sourceNode.ParentNode;

            if (parentNode != null)
            {
                XmlNode programNode = parentNode.SelectSingleNode("identProgram");

                if (programNode?.Attributes != null)
                {
                    
                        SectionName = !string.IsNullOrEmpty(sectionName)
                                          ? sectionName
                                          : programNode.Attributes["name"].Value;
                        // The task attribute is used when it is present; otherwise the type
                        // attribute is read. For example, identProgram task="A" type="B" gives A.
                        SectionType = programNode.Attributes.GetNamedItem("task") != null
                                              ? programNode.Attributes["task"].Value
                                              : programNode.Attributes["type"].Value;
                    
                }
            }
       

            _SourceXML = sourceNode;
            SectionName = sectionName;
            ConvertedTypelineChunks = new List<XmlNode>();
            // InnerXml keeps the child markup, whereas the textual sections store InnerText.
            InputCodeSection = sourceNode.InnerXml;
        }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public int UpdateSectionXMLSource()
        {
            return 0;
        }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public void AddConvertedTypelineChunkTolist(XmlNode typelineChunkNode)
        {
            ConvertedTypelineChunks.Add(typelineChunkNode);
        }

        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public void UpdateColoumnSize(int size)
        {
            // Adds to the running width. With a default of 11, calls with 3 and then 2 give 16,
            // until ResetColoumnSize sets it back to 11.
            updatedColoumnSize = updatedColoumnSize + size;
        }

        /// <inheritdoc />
        public void ResetColoumnSize()
        {
             updatedColoumnSize=defaultColoumnSize;
        }
        
        /// <inheritdoc />
        public int GetUpdatedColoumnSize()
        {
            return updatedColoumnSize;
        }



    }
}
