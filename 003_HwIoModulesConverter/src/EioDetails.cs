/*
 * Holds the XML drop nodes and drop numbers of Quantum EIO drops converted to X80 EIO. Both start
 * as empty lists until Initialize replaces them with the caller's lists.
 */
using System.Collections.Generic;
using System.Xml;

namespace HwIoModulesConverter
{
    public class EioDetails
    {
        public void Initialize(IList<XmlNode> eioQtmToEioX80Nodes, IList<string> eioQtmDropNumbersConvertedToX80) 
        {
            EioQuantumToEioX80DropNodes = eioQtmToEioX80Nodes;
            EioQuantumDropNumbersConvertedToX80 = eioQtmDropNumbersConvertedToX80;
        }
        public IList<XmlNode> EioQuantumToEioX80DropNodes { get; private set; } = new List<XmlNode>();
        public IList<string> EioQuantumDropNumbersConvertedToX80 { get; private set; } = new List<string>();
    }
}
