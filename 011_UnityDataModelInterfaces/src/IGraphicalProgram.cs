/*
 * Holds an LD program body split into XmlNode chunks and collects converted typeline chunks. A
 * column size is tracked through separate update, reset and read calls.
 */
using System.Collections.Generic;
using System.Xml;
namespace UnityDataModelInterfaces
{
    /// <summary>
    /// LD Graphic program interface with gettters and setters
    /// </summary>
    public interface IGraphicalProgram
    {
        List<XmlNode> GraphicProgramBodyAsValidChunks { get; set; }
        List<XmlNode> ConvertedTypelineChunks { get; }
        XmlNode LdSourceNode { get; }

        List<XmlNode> GetGraphicProgramBodyAsValidNodeChunk(XmlNode ldProgramBody);
        void AddConvertedTypelineChunkTolist(XmlNode typelineChunkNode);
        void UpdateColoumnSize(int size);
        void ResetColoumnSize();
        int GetUpdatedColoumnSize();
    }
}
