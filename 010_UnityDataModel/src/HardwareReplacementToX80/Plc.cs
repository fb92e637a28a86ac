using SOCUtility;
using SOCUtility.Constants;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    /// <summary>
    /// Implementation of PLC interface
    /// </summary>
    public class Plc : IPlc
    {
        /// <summary>
        /// CTOR
        /// </summary>
        public Plc(HardwareReplacementConstants.Family family, string partNumber)
        {
            Family = family;
            PartNumber = partNumber;
        }

        /// <summary>
        /// dictionary containing the bus category and list of bus supported
        /// </summary>
        /// <returns></returns>
        public Dictionary<HwIOModuleDataConstants.BusCategory, List<IBus>> BusesInPlc { get; } =
                        new Dictionary<HwIOModuleDataConstants.BusCategory, List<IBus>>();

        /// <summary>
        /// Plc Family
        /// </summary>
        public HardwareReplacementConstants.Family Family { get; }

        /// <summary>
        /// Plc PartNumber
        /// </summary>
        public string PartNumber { get; }

        /// <summary>
        /// Add bus to Plc
        /// </summary>
        /// <param name="busPartNum">PartNumber of the bus</param>
        /// <param name="bus"></param>
        public void AddBusToPlc(string busPartNum, IBus bus)
        {
            // An unrecognised part number maps to Unknown, which acts as "no category";
            // such buses are silently dropped and never appear in BusesInPlc.
            HwIOModuleDataConstants.BusCategory busCategory = GetBusCategory(busPartNum);
            if (busCategory == HwIOModuleDataConstants.BusCategory.Unknown)
            {
                return;
            }

            // Each category key holds a list, created on first use, so several buses of one
            // category accumulate; the same bus can be added twice because no duplicate check is
            // made.
            if (!BusesInPlc.ContainsKey(busCategory))
            {
                BusesInPlc.Add(busCategory, new List<IBus> { bus });
            }
            else
            {
                BusesInPlc[busCategory].Add(bus);
            }
        }

        /// <summary>
        /// Gets bus category for the bur part number
        /// </summary>
        /// <param name="busPartNum"></param>
        /// <returns></returns>
        public HwIOModuleDataConstants.BusCategory GetBusCategory(string busPartNum)
        {
            // Matching compares against the enum member names ignoring case, so "xbusm580" and
            // "XBUSM580" both resolve to XBusM580; a null part number matches nothing and falls
            // through to Unknown.
            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.LocalQuantumBus.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.LocalQuantumBus;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.DIObus.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.DIObus;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.RIObus.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.RIObus;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.ERIObus.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.ERIObus;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.RIOMx80bus.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.RIOMx80bus;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.XBusM580.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.XBusM580;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.BusRIODIO.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.BusRIODIO;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.XBus.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.XBus;
            }

            if (string.Equals(busPartNum, HwIOModuleDataConstants.BusCategory.XBusMicro.ToString(),
                StringComparison.InvariantCultureIgnoreCase))
            {
                return HwIOModuleDataConstants.BusCategory.XBusMicro;
            }

            // Unknown doubles as the "not found" result, so callers must test for it before
            // using the value as a real category.
            return HwIOModuleDataConstants.BusCategory.Unknown;
        }
    }
}
