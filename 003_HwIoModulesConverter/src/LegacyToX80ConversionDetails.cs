using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace HwIoModulesConverter
{
    /// <summary>
    /// Holds the EIO/DIO/RIO details of a Quantum controller being converted to X80
    /// </summary>
    public class LegacyToX80ConversionDetails
    {
        /// <summary>
        /// Gets drop numbers that are still available for ERIO drops
        /// </summary>
        public List<int> AvailableErioDropNumbers { get; private set; }

        /// <summary>
        /// Holds the EIO details of a Quantum controller but used in Legacy to X80 conversion
        /// </summary>
        public EioDetails EioDetails { get; }

        /// <summary>
        /// Holds the RIO details of a Quantum controller but used in Legacy to X80 conversion
        /// </summary>
        public RioDetails RioDetails { get; }

        /// <summary>
        /// Holds the list of DIO details of a Quantum controller but used in Legacy to X80 conversion
        /// </summary>
        public List<DioDetails> DioDetails { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyToX80ConversionDetails"/> class
        /// </summary>
        public LegacyToX80ConversionDetails()
        {
            // EioDetails, RioDetails and DioDetails are created here and never reassigned, so
            // callers can rely on them being non-null even when a Create method returns early.
            EioDetails = new EioDetails();
            RioDetails = new RioDetails();
            DioDetails = new List<DioDetails>();
        }

        /// <summary>
        /// Sets the available ERIO drop numbers
        /// </summary>
        /// <param name="availableErioDropNumbers">Collection of available drop numbers</param>
        public void SetAvailableErioDropNumbers(List<int> availableErioDropNumbers)
        {
            // Stores the caller's list itself, so later changes to that list show through this
            // property. Until this is called, the property is null.
            AvailableErioDropNumbers = availableErioDropNumbers;
        }

        /// <summary>
        /// Creates EIO details for Quantum controllers conversion to X80
        /// </summary>
        /// <param name="eioQtmToEioX80Nodes">XML nodes for the converted Quantum EIO configuration</param>
        /// <param name="eioQtmDropNumbersConvertedToX80">Drop numbers of the converted Quantum EIO configuration</param>
        public void CreateEioDetails(IList<XmlNode> eioQtmToEioX80Nodes, IList<string> eioQtmDropNumbersConvertedToX80)
        {
            EioDetails.Initialize(eioQtmToEioX80Nodes, eioQtmDropNumbersConvertedToX80);
        }

        /// <summary>
        /// Creates RIO details for Quantum controllers conversion to X80
        /// </summary>
        /// <param name="rioQtmToEioX80Nodes">XML nodes for the converted Quantum RIO configuration</param>
        /// <param name="rioQtmDropNumbersConvertedToX80">Drop numbers of the converted Quantum RIO configuration</param>
        /// <param name="rioQtmDropNumbersMovedToEioQuantum">Drop numbers of the converted Quantum RIO configuration to be added under the EIO</param>
        public void CreateRioDetails(
            IList<XmlNode> rioQtmToEioX80Nodes,
            IList<string> rioQtmDropNumbersConvertedToX80,
            IList<string> rioQtmDropNumbersMovedToEioQuantum)

        {
            // Returns without touching RioDetails only when both drop lists are non-null, nothing
            // was moved under the EIO, and there is either no node list or no converted drop. If
            // any drop list is null, this check does not apply.
            if (rioQtmDropNumbersMovedToEioQuantum != null && rioQtmDropNumbersConvertedToX80 != null &&
                (rioQtmToEioX80Nodes == null || rioQtmDropNumbersConvertedToX80.Count == 0) &&
                rioQtmDropNumbersMovedToEioQuantum.Count == 0)
            {
                return;
            }

            // A null moved-drops list leaves RioDetails in its constructed state, even when
            // converted nodes and drops were supplied. A null converted-drops list with a non-null
            // moved list still reaches Initialize.
            if (rioQtmDropNumbersMovedToEioQuantum != null)
            {
                RioDetails.Initialize(rioQtmToEioX80Nodes, rioQtmDropNumbersConvertedToX80, rioQtmDropNumbersMovedToEioQuantum);
            }
        }

        /// <summary>
        /// Creates DIO details for Quantum controllers conversion to X80
        /// </summary>
        /// <param name="dioBusNumber">DIO bus number</param>
        /// <param name="dioQtmToEioX80Nodes">XML nodes for the converted Quantum DIO configuration</param>
        /// <param name="dioQtmDropNumbersConvertedToX80">Drop numbers of the converted Quantum DIO configuration</param>
        /// <param name="dioQtmDropNumbersMovedToEioQuantum">Drop numbers of the converted Quantum DIO configuration to be added under the EIO</param>
        [ExcludeFromCodeCoverage]
        public void CreateDioDetails(
            ushort dioBusNumber,
            IList<XmlNode> dioQtmToEioX80Nodes,
            IList<string> dioQtmDropNumbersConvertedToX80,
            IList<string> dioQtmDropNumbersMovedToEioQuantum)
        {
            // Same skip rule as for RIO, but failing it always adds an entry. A null moved-drops
            // list therefore still creates and adds a DioDetails for this bus.
            if (dioQtmDropNumbersMovedToEioQuantum != null && dioQtmDropNumbersConvertedToX80 != null && 
                (dioQtmToEioX80Nodes == null || dioQtmDropNumbersConvertedToX80.Count == 0) &&
                dioQtmDropNumbersMovedToEioQuantum.Count == 0)
            {
                return;
            }

            // A new entry is appended on every call that passes the check, with no lookup by bus
            // number, so calling twice for one bus leaves two entries.
            var dioDetails = new DioDetails(dioBusNumber);
            dioDetails.Initialize(dioQtmToEioX80Nodes,dioQtmDropNumbersConvertedToX80, dioQtmDropNumbersMovedToEioQuantum);

            DioDetails.Add(dioDetails);
        }
    }
}
