/*
 * Models one legacy PLC rack being converted to an X80 rack. The constructor records the rack's
 * address and position, decides whether it is the main primary rack, and at once sets a default
 * replacement type and reserves an M580 rack number. Callers then add modules, power-supply and
 * module-count data, an optional auxiliary rack and communication-module flags.
 * GetX80RackForLegacyRack maps a legacy rack part number to an X80 rack and reads MainPrimaryRack
 * and CommunicationModulePresent, so those must be set before it is called. The two slot-count
 * methods give how many slots a chosen X80 rack has for a Quantum or a Premium source.
 */
using static SOCInterfaces.SharedConstants;
using SOCUtility;
using SOCUtility.Constants;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    /// <summary>
    /// Rack class represents Racks of plc 
    /// </summary>
    public class Rack : X80ModuleSelectionInfo, IRack
    {
        /// <summary>
        /// Read only by SetDefaultHwMapping during construction; the M340-target project types
        /// switch off rack-number reservation there.
        /// </summary>
        private EnumConstants.SupportedLegacyProjectTypes SelectedProjectType;

        /// <summary>
        /// Part number of this rack; SetDefaultHwMapping checks it for a BMX or BME prefix to
        /// decide the default replacement type.
        /// </summary>
        public string PartNumber { get; }

        /// <summary>
        /// Topological address of rack
        /// </summary>
        public string TopoAddress { get; }

        /// <summary>
        /// Rack position
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Indicates if power supply is present
        /// </summary>
        public bool PowerSupplyPresent { get; private set; }

        /// <summary>
        /// Total Module Count in Rack
        /// </summary>
        public int TotalModuleCount { get; private set; }

        /// <summary>
        /// Present only for Eio projects
        /// </summary>
        public IRack AuxillaryRack { get; private set; }

        /// <summary>
        /// Type of Rack
        /// </summary>
        public bool MainPrimaryRack { get; }

        /// <summary>
        /// Modules placed in the rack
        /// </summary>
        public IList<IModule> ModulesInRack { get; } = new List<IModule>();

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="partNumber">PartNumber</param>
        /// <param name="topoAddress"></param>
        /// <param name="position">Rack position</param>
        /// <param name="unityVersionNumber"></param>
        /// <param name="selectedProjectType"></param>
        /// <param name="auxillary"></param>
        public Rack(string partNumber, string topoAddress, int position, double unityVersionNumber, EnumConstants.SupportedLegacyProjectTypes selectedProjectType, bool auxillary = false) : base(unityVersionNumber)
        {
            // These assignments must come before SetDefaultHwMapping, which reads
            // SelectedProjectType, Position, PartNumber and IsAuxillaryRack.
            this.SelectedProjectType = selectedProjectType;
            PartNumber = partNumber;
            TopoAddress = topoAddress;
            Position = position;
            IsAuxillaryRack = auxillary;
            // Only a non-auxiliary rack at topological address \0.0\0 counts as the main primary
            // rack; an auxiliary rack at the same address does not.
            MainPrimaryRack = topoAddress == "\\0.0\\0" && auxillary == false;
            SetDefaultHwMapping();
        }

        /// <summary>
        /// Add module to rack
        /// </summary>
        /// <param name="module"></param>
        public void AddModuleToRack(IModule module)
        {
            // Adding a module that the list already holds (by its Equals) is ignored, so repeated
            // calls do not duplicate entries.
            if (!ModulesInRack.Contains(module))
            {
                ModulesInRack.Add(module);
            }
        }

        /// <summary>
        /// X80 Rack to be used for the provided Legacy Rack
        /// </summary>
        /// <param name="partNumber"></param>
        /// <param name="bLocalX80"></param>
        /// <returns></returns>
        public HardwareReplacementConstants.X80Rack GetX80RackForLegacyRack(string partNumber, bool bLocalX80)
        {
            // The global converter setting is read on every call, so changing it affects later
            // lookups without rebuilding the rack.
            bool replaceRackWithBme = SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().ReplaceAllRacksWithBME;
            HardwareReplacementConstants.X80Rack rackPartNum = HardwareReplacementConstants.X80Rack.None;
            switch (partNumber)
            {
                case "140XBP00200":
                case "140XBP00300":
                case "140XBP00400":
                case "140XBP00600":
                    // Quantum backplanes of 2 to 6 slots become a 4-slot X80 rack when local and a
                    // 6-slot one otherwise.
                    rackPartNum = bLocalX80 ?
                        HardwareReplacementConstants.X80Rack.BMXXBP0400 :
                        HardwareReplacementConstants.X80Rack.BMXXBP0600;
                    break;
                case "140XBP01000":
                    rackPartNum = bLocalX80 ?
                        HardwareReplacementConstants.X80Rack.BMXXBP0800 :
                        HardwareReplacementConstants.X80Rack.BMEXBP0800;
                    break;
                case "140XBP01600":
                    rackPartNum = bLocalX80 ?
                        HardwareReplacementConstants.X80Rack.BMXXBP1200 :
                        HardwareReplacementConstants.X80Rack.BMEXBP1200;
                    break;
                // These racks always map to BMEXBP0800, whatever bLocalX80 is.
                case "AS-H810-208": case "AS-H810-209":
                case "AS-H819-209": case "AS-H810-100":
                case "AS-H819-100": case "AS-H819-103":
                    rackPartNum = HardwareReplacementConstants.X80Rack.BMEXBP0800;
                    break;
                case "TSXRKY4EX": case "TSXRKY6EX":
                case "TSXRKY6": case "TSXRKY6E":
                    // A 4- or 6-slot Premium main primary rack gets BMXXBP0800 only after
                    // SetCommunicationModulePresent has been called; every other rack of these
                    // types gets BMEXBP0602.
                    rackPartNum = MainPrimaryRack ?
                        (CommunicationModulePresent ? HardwareReplacementConstants.X80Rack.BMXXBP0800 : HardwareReplacementConstants.X80Rack.BMEXBP0602) :
                        HardwareReplacementConstants.X80Rack.BMEXBP0602;
                    break;
                case "TSXRKY8EX": case "TSXRKY8":
                case "TSXRKY8E":
                    rackPartNum = MainPrimaryRack ?
                        (HardwareReplacementConstants.X80Rack.BMXXBP0800) :
                        HardwareReplacementConstants.X80Rack.BMEXBP0800;
                    break;
                case "TSXRKY12E":
                case "TSXRKY12":
                case "TSXRKY12EX":
                    rackPartNum = MainPrimaryRack ?
                        (HardwareReplacementConstants.X80Rack.BMXXBP1200) :
                        HardwareReplacementConstants.X80Rack.BMEXBP1200;
                    break;
                default:
                    // Any part number not listed, including null, falls back to a 12-slot rack,
                    // BMX when local and BME otherwise.
                    rackPartNum = bLocalX80 ?
                        HardwareReplacementConstants.X80Rack.BMXXBP1200 :
                        HardwareReplacementConstants.X80Rack.BMEXBP1200;
                    break;
            }
            // Example: "140XBP00200" with bLocalX80 true gives BMXXBP0400, which this block turns
            // into BMEXBP0602.
            if (replaceRackWithBme)
            {
                if (!rackPartNum.ToString().Equals("BMXXBP1600"))
                {
                    // The BME name is derived by text replacement, e.g. BMXXBP0800 becomes
                    // BMEXBP0800; BMEXBP0400 is then swapped for BMEXBP0602.
                    string bmePartNum = rackPartNum.ToString().Replace("BMX", "BME");

                    if (bmePartNum == HardwareReplacementConstants.X80Rack.BMEXBP0400.ToString())
                        bmePartNum = HardwareReplacementConstants.X80Rack.BMEXBP0602.ToString();

                    // If the derived name is not an X80Rack member, the result is BMXXBP1200.
                    if (!System.Enum.TryParse<HardwareReplacementConstants.X80Rack>(bmePartNum, out rackPartNum))
                        rackPartNum = HardwareReplacementConstants.X80Rack.BMXXBP1200;
                }
            }
            return rackPartNum;
        }
        /// <summary>
        /// The string is compared exactly and with case; unknown names, including null, get the
        /// 12-slot count.
        /// </summary>
        public int GetAvailableSlotsOfX80RackForQuantumCOnfiguration(string x80RackPartNumber)
        {
            int availableSlots = HwConstants.X8012SlotRackTotalSlotCount;
            switch (x80RackPartNumber)
            {
                case "BMXXBP0400":
                case "BMEXBP0400":
                    availableSlots = HwConstants.X804SlotRackTotalSlotCount;
                    break;
                case "BMXXBP0600":
                case "BMEXBP0600":
                case "BMEXBP0602":
                    availableSlots = 11;
                    break;
                case "BMXXBP0800":
                case "BMEXBP0800":
                    availableSlots = HwConstants.X808SlotRackTotalSlotCount;
                    break;
                case "BMXXBP1600":
                    availableSlots = HwConstants.X8016SlotRackTotalSlotCount;
                    break;
                default: //BMXXBP1200 and BMEXBP1202
                    availableSlots = HwConstants.X8012SlotRackTotalSlotCount;
                    break;
            }
            return availableSlots;
        }

        /// <summary>
        /// Same lookup for Premium sources with literal counts; for example, "BMEXBP0602" gives 6,
        /// while the Quantum method gives 11 for it. Unknown names give 12.
        /// </summary>
        public int GetAvailableSlotsOfX80RackForPremiumCOnfiguration(string x80RackPartNumber)
        {
            int availableSlots = 12;
            switch (x80RackPartNumber)
            {
                case "BMEXBP0800":
                case "BMXXBP0800":
                    availableSlots = 8;
                    break;
                case "BMXXBP0600":
                case "BMEXBP0602":
                    availableSlots = 6;
                    break;
                case "BMEXBP1200":
                case "BMXXBP1200":
                    availableSlots = 12;
                    break;
                case "BMXXBP1600":
                    availableSlots = 16;
                    break;
                default: //BMEXBP1202
                    availableSlots = 12;
                    break;
            }
            return availableSlots;
        }
        /// <summary>
        /// Update power supply presence
        /// </summary>
        /// <param name="bPresent"></param>
        public void UpdatePowerSupplyAvailability(bool bPresent)
        {
            // Overwrites any earlier value; the last call wins.
            PowerSupplyPresent = bPresent;
        }

        /// <summary>
        /// Update Module Count
        /// </summary>
        /// <param name="nModulecount"></param>
        public void UpdateTotalModuleCount(int nModulecount)
        {
            // Replaces the count instead of adding to it.
            TotalModuleCount = nModulecount;
        }

        /// <summary>
        /// Add Auxillary rack for primary rack for Eio projects
        /// </summary>
        /// <param name="auxillaryRack"></param>
        public void AddAuxillaryRackToPrimaryRack(IRack auxillaryRack)
        {
            // A later call replaces the earlier auxiliary rack; passing null makes
            // IsAuxillaryRackPresent return false again.
            AuxillaryRack = auxillaryRack;
        }

        public bool IsAuxillaryRackPresent()
        {
            return AuxillaryRack != null;
        }

        /// <summary>
        /// Set only by the constructor's auxillary argument.
        /// </summary>
        public bool IsAuxillaryRack { get; private set; }

        /// <summary>
        /// Sets the default replacement type of the rack and reserves its rack number
        /// </summary>
        private void SetDefaultHwMapping()
        {
            // Position 0 and the M340-target project types always become M580 RIO and reserve
            // no rack number.
            if (Position == 0 || SelectedProjectType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity || SelectedProjectType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                ReplacementType = ReplacementType.EioX80;
                return;
            }
            else if (PartNumber.StartsWith("BMX", System.StringComparison.OrdinalIgnoreCase)
                || PartNumber.StartsWith("BME", System.StringComparison.OrdinalIgnoreCase))
            {
                // Racks that are already BMX or BME hardware keep the X80 replacement type and
                // still reserve their position.
                ReplacementType = ReplacementType.EioX80;
            }
            else
            {
                // Any other part number is marked for no replacement but still reserves its
                // position as an M580 rack number.
                ReplacementType = ReplacementType.No_Replacement;
            }

            // Auxiliary racks reserve no rack number, so they do not take a number from their
            // primary rack.
            if(IsAuxillaryRack == false)
            {
                SetDefaultM580ReservedRackNumer();
            }
        }

        private void SetDefaultM580ReservedRackNumer()
        {
            // The rack's own position is the default reserved number; for example, a rack at
            // position 3 reserves 3.
            AddM580RackNumber(Position);
        }

        public bool CommunicationModulePresent { get; private set; }
        /// <summary>
        /// The flag can only be switched on and is never reset.
        /// </summary>
        public void SetCommunicationModulePresent()
        {
            CommunicationModulePresent = true;
        }

        /// <summary>
        /// Rack numbers reserved for this rack on the M580 PLC
        /// </summary>
        public List<int> M580ReservedRackNumbers { get; } = new List<int>();

        /// <summary>
        /// Duplicate numbers are ignored, so the list holds each number at most once, kept in
        /// insertion order.
        /// </summary>
        public void AddM580RackNumber(int m580RackNumber)
        {
            if (!M580ReservedRackNumbers.Contains(m580RackNumber))
            {
                M580ReservedRackNumbers.Add(m580RackNumber);
            }
        }

        /// <summary>
        /// Empties the list, including the default number reserved in the constructor; later
        /// AddM580RackNumber calls rebuild it.
        /// </summary>
        public void ClearReservedRackNumbers()
        {
            M580ReservedRackNumbers.Clear();
        }

        /// <summary>
        /// Starts at zero and only grows, by one per IncrementIoScanningSupportedCommModuleCount
        /// call.
        /// </summary>
        public int IoScanningSupportedCommModuleCount { get; private set; }
        public void IncrementIoScanningSupportedCommModuleCount()
        {
            IoScanningSupportedCommModuleCount++;
        }
    }
}
