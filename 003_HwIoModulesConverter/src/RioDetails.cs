/*
 * Holds three lists, one of XML nodes and two of drop-number strings, which start empty and are
 * replaced together by Initialize.
 */
using System.Collections.Generic;
using System.Xml;

namespace HwIoModulesConverter
{
    public class RioDetails
    {
        public IList<XmlNode> RioQuantumToEioX80DropNodes { get; private set; } = new List<XmlNode>();
        public IList<string> RioQuantumDropNumbersConvertedToX80 { get; private set; } = new List<string>();
        public IList<string> RioQtmDropNumbersMovedToEioQuantum { get; private set; } = new List<string>();

        /// <summary>
        /// Assigns the given list references as they are, without copying, so later changes through
        /// the caller's lists show through these properties, and a null argument leaves that
        /// property null.
        /// </summary>
        public void Initialize(IList<XmlNode> rioQtmToEioX80Nodes, IList<string> rioQtmDropNumbersConvertedToX80, IList<string> rioQtmDropNumbersMovedToEioQuantum)
        {
            RioQuantumToEioX80DropNodes = rioQtmToEioX80Nodes;
            RioQuantumDropNumbersConvertedToX80 = rioQtmDropNumbersConvertedToX80;
            RioQtmDropNumbersMovedToEioQuantum = rioQtmDropNumbersMovedToEioQuantum;
        }
    }
}
