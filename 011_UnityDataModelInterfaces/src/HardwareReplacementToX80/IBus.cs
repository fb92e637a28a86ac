using static SOCInterfaces.SharedConstants;
using System.Collections.Generic;
using System.Xml;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    /// <summary>
    /// A bus inside a drop structure. Output drop nodes and converted topology addresses are
    /// cleared by ClearAllOutputDataForFreshConversion before each run.
    /// </summary>
    public interface IBus
    {
        /// <summary>
        /// Get bus part number
        /// </summary>
        string PartNumber { get; }

        /// <summary>
        /// Bus number; Premium uses 0 and Quantum uses 1 for the local bus.
        /// </summary>
        ushort BusNumber { get; }

        ushort X80DropsCountInSource { get; }

        /// <summary>
        /// Output M580 (FDR) nodelist for all the racks(modules)
        /// </summary>
        IList<XmlNode> OutputX80DropsNodelist { get; }


        /// <summary>
        /// Drops inside a bus
        /// </summary>
        Dictionary<ushort, IDrop> DropsInBus { get; }

        /// <summary>
        /// Drop numbers already converted, so a drop is not converted twice.
        /// </summary>
        List<ushort> TopoAddrOfDropConverted { get; }

        /// <summary>
        ///  Add Dorp to the bus
        /// </summary>
        /// <param name="dropNumber">DropNumber-OF Unity</param>
        /// <param name="drop">Drop object</param>
        void AddDropToBus(ushort dropNumber, IDrop drop);

        void SetX80DropsCount(ushort x80DropsCount);

        void AddX80DropNodeToOutputlist(List<XmlNode> x80DropNodelist);

        void ClearAllOutputDataForFreshConversion();

        void UpdateTopoAddrOfDropConverted(ushort dropNumber, ReplacementType replacementType);
    }
}
