/*
 * Holds, for one DIO bus number, the drop XML nodes converted from Quantum DIO to EIO X80, plus
 * the drop numbers converted to X80 and the drop numbers moved to EIO Quantum. The constructor
 * sets only the bus number, and the three lists start empty. Initialize replaces them with the
 * caller's own list references rather than copies.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace HwIoModulesConverter
{
    [ExcludeFromCodeCoverage]
    public class DioDetails
    {
        public ushort DioBusNumber { get; private set; }
        public IList<XmlNode> DioQuantumToEioX80DropNodes { get; private set; } = new List<XmlNode>();
        public IList<string> DioQuantumDropNumbersConvertedToX80 { get; private set; } = new List<string>();
        public IList<string> DioQtmDropNumbersMovedToEioQuantum { get; private set; } = new List<string>();

        public DioDetails(ushort dioBusNumber)
        {
            DioBusNumber = dioBusNumber;
        }

        public void Initialize(IList<XmlNode> dioQtmToEioX80Nodes, IList<string> dioQtmDropNumbersConvertedToX80, IList<string> dioQtmDropNumbersMovedToEioQuantum)
        {
            DioQuantumToEioX80DropNodes = dioQtmToEioX80Nodes;
            DioQuantumDropNumbersConvertedToX80 = dioQtmDropNumbersConvertedToX80;
            DioQtmDropNumbersMovedToEioQuantum = dioQtmDropNumbersMovedToEioQuantum;
        }
    }
}
