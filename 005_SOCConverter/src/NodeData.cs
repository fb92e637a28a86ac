/*
 * Pairs an XML node with an integer padding value as a mutable struct.
 */
using System.Xml;

namespace SOCConverter
{
    internal struct NodeData
    {
        public XmlNode Data;
        public int Padding;
    }
}
