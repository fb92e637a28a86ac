/*
 * Keeps the conversion state of one bus: the drops found on it, the X80 drop count read from the
 * source, the XML drop nodes to write out, a list of free Erio drop numbers, and the drop numbers
 * already converted. The add and update methods skip duplicates, so each collection behaves as a
 * set. ClearAllOutputDataForFreshConversion resets only the output node list before a new run.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using SOCInterfaces;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class Bus : IBus
    {
        public string PartNumber { get; }
        public ushort BusNumber { get; }
        /// <summary>
        /// Starts at 0 in the constructor and changes only through SetX80DropsCount.
        /// </summary>
        public ushort X80DropsCountInSource { get; private set; }

        [ExcludeFromCodeCoverage]
        public IList<XmlNode> OutputX80DropsNodelist { get; private set; } = new List<XmlNode>();

        [ExcludeFromCodeCoverage]
        public Dictionary<ushort, IDrop> DropsInBus { get; private set; } = new Dictionary<ushort, IDrop>();

        [ExcludeFromCodeCoverage]
        public IList<int> AvailableFreeErioDropNumbers { get; private set; } = new List<int>();

        [ExcludeFromCodeCoverage]
        public List<ushort> TopoAddrOfDropConverted { get; private set; } = new List<ushort>();

        public Bus(string partNumber, ushort busNumber)
        {
            PartNumber = partNumber;
            BusNumber = busNumber;
            X80DropsCountInSource = 0;
        }


        /// <summary>
        /// Keyed by drop number. If the number is already present, the first drop is kept and the
        /// new one is ignored, so a duplicate never throws.
        /// </summary>
        public void AddDropToBus(ushort dropNumber, IDrop drop)
        {
            if (!DropsInBus.ContainsKey(dropNumber))
            {
                DropsInBus.Add(dropNumber, drop);
            }
        }

        public void SetX80DropsCount(ushort x80DropsCount)
        {
            X80DropsCountInSource = x80DropsCount;
        }

        /// <summary>
        /// Appends nodes in the given order and ignores null input. A node already in the list is
        /// skipped, and XmlNode compares by reference, so two distinct nodes with identical content
        /// are both kept.
        /// </summary>
        public void AddX80DropNodeToOutputlist(List<XmlNode> x80DropNodelist)
        {
            if (x80DropNodelist != null)
            {
                foreach (XmlNode node in x80DropNodelist)
                {
                    if (!OutputX80DropsNodelist.Contains(node))
                    {
                        OutputX80DropsNodelist.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the caller's list reference itself, so later changes to that list show up here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetAvailableFreeErioDropNumbers(IList<int> dropNumbers)
        {
            AvailableFreeErioDropNumbers = dropNumbers;
        }

        /// <summary>
        /// Only the output node list is emptied. Drops, the source count, the free numbers and the
        /// converted addresses carry over into the next run.
        /// </summary>
        public void ClearAllOutputDataForFreshConversion()
        {
            OutputX80DropsNodelist.Clear();
        }

        /// <summary>
        /// Keeps the list free of duplicates: No_Replacement removes the drop number if it is
        /// present, and any other replacement type adds it once.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UpdateTopoAddrOfDropConverted(ushort dropNumber, SharedConstants.ReplacementType replacementType)
        {
            if (replacementType == SharedConstants.ReplacementType.No_Replacement)
            {
                if (TopoAddrOfDropConverted.Contains(dropNumber))
                {
                    TopoAddrOfDropConverted.Remove(dropNumber);
                }
            }
            else
            {
                if (!TopoAddrOfDropConverted.Contains(dropNumber))
                {
                    TopoAddrOfDropConverted.Add(dropNumber);
                }
            }
        }
    }
}
