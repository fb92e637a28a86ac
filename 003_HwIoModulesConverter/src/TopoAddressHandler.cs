using System.Collections.Generic;
using System.Linq;
using SOCUtility;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static SOCInterfaces.SharedConstants;
using static SOCUtility.Constants.EnumConstants;

namespace HwIoModulesConverter
{
    /// <summary>
    /// Hands out the topological numbers of the X80 hardware that replaces legacy racks: the slot
    /// numbers of the X80 rack being filled (a local rack, or the primary and extension racks of an
    /// EIO drop) and the free ERIO drop numbers. Each number is given out once: callers take a free
    /// number, then remove it from its pool.
    /// </summary>
    public class TopoAddressHandler
    {
        #region Fields

        /// <summary>
        /// Quantum local racks count from 1, so the main rack is the one at position 1.
        /// </summary>
        private const int QuantumMainRackPosition = 1;

        /// <summary>
        /// The conversion chosen: an M340 target CPU takes one slot of the main rack, an M580 CPU two.
        /// </summary>
        private readonly SupportedLegacyProjectTypes projectConversionType;

        /// <summary>
        /// Slot count of the local X80 rack last initialised; a rack added when it is full has the
        /// same size.
        /// </summary>
        private int localBusRackSlotCount;

        private readonly List<int> localBusFreeSlotNumbers = new List<int>();

        private readonly List<int> primaryRackFreeSlotNumbers = new List<int>();

        private readonly List<int> secondaryRackFreeSlotNumbers = new List<int>();

        #endregion Fields

        /// <summary>
        /// Starts with every ERIO drop number free (1 to 31) and no rack initialised.
        /// </summary>
        public TopoAddressHandler(SupportedLegacyProjectTypes projectConversionType)
        {
            this.projectConversionType = projectConversionType;
            this.AvailableFreeErioDropNumbers = Enumerable.Range(HwIoModulesConverterConstants.Number1,
                HardwareReplacementConstants.EioDropCount).ToList();
        }

        /// <summary>
        /// ERIO drop numbers not yet given to a converted drop, lowest first.
        /// </summary>
        public List<int> AvailableFreeErioDropNumbers { get; private set; }

        #region ERIO drop numbers

        /// <summary>
        /// Replaces the free ERIO drop numbers with the given list (the list itself is kept).
        /// </summary>
        public void SetAvailableEioDrops(List<int> eioFreeDropsList)
        {
            this.AvailableFreeErioDropNumbers = eioFreeDropsList ?? new List<int>();
        }

        /// <summary>
        /// Returns the lowest free ERIO drop number, or -1 when none is left.
        /// </summary>
        public int GetFreeErioDropNumber()
        {
            if (this.AvailableFreeErioDropNumbers.Count == 0)
            {
                return HwIoModulesConverterConstants.InvalidFreePlaceHolder;
            }

            return this.AvailableFreeErioDropNumbers.Min();
        }

        public void RemoveDropFromAvailableFreeErioDropNumbers(int dropNumber)
        {
            this.AvailableFreeErioDropNumbers.Remove(dropNumber);
        }

        #endregion ERIO drop numbers

        #region Rack initialisation

        /// <summary>
        /// Prepares the slot numbers of the X80 rack replacing a Quantum rack, sized by the rack's
        /// own X80 choice (the rack the capacity check takes). A local replacement fills the local
        /// bus pool (the main rack, at position 1, keeps the CPU slots and the BME NOC slots); any
        /// other replacement fills the pools of an EIO drop.
        /// </summary>
        /// <param name="rack">The Quantum rack.</param>
        /// <param name="slotNumbersOfBmeNoc">Slots of the main rack taken by BME NOC modules.</param>
        /// <param name="replacementType">LocalX80 for a local rack, else the rack becomes an EIO drop.</param>
        /// <param name="localX80">True to size the rack as a local X80 rack.</param>
        public void InitializeM580SlotNumbersWrtRackForQuantum(IRack rack,
            List<int> slotNumbersOfBmeNoc, ReplacementType replacementType, bool localX80)
        {
            this.InitializeM580SlotNumbersWrtRackForPremium(rack, slotNumbersOfBmeNoc, replacementType, localX80,
                rack.Position == QuantumMainRackPosition);
        }

        /// <summary>
        /// Prepares the slot numbers of the X80 rack replacing a Premium rack, sized by the rack's
        /// own X80 choice.
        /// </summary>
        public void InitializeM580SlotNumbersWrtRackForPremium(IRack rack, List<int> slotNumbersOfBmeNoc,
            ReplacementType replacementType, bool localX80, bool isMainRack)
        {
            HardwareReplacementConstants.X80Rack x80Rack = rack.GetX80RackForLegacyRack(rack.PartNumber, localX80);
            this.InitializeSlotNumbers(GetX80RackSlotCount(x80Rack), slotNumbersOfBmeNoc, replacementType, isMainRack);
        }

        /// <summary>
        /// Prepares the local bus slot numbers of a 12-slot rack, used when the mapped X80 rack is
        /// too small or lacks the NOC slots.
        /// </summary>
        public void InitializeWith12SlotRack(List<int> slotNumbersOfBmeNoc, string projectFamily, bool isMainRack)
        {
            this.InitializeSlotNumbers(HwIoModulesConverterConstants.SlotCount12, slotNumbersOfBmeNoc,
                ReplacementType.LocalX80, isMainRack);
        }

        /// <summary>
        /// Refills the local bus pool for a further rack of the same size; it holds no CPU, so all
        /// its slots are free.
        /// </summary>
        public void ReInitializeLocalBusFreeSlotNumber()
        {
            this.localBusFreeSlotNumbers.Clear();
            this.localBusFreeSlotNumbers.AddRange(Enumerable.Range(0, this.localBusRackSlotCount));
        }

        private void InitializeSlotNumbers(int slotCount, List<int> slotNumbersOfBmeNoc,
            ReplacementType replacementType, bool isMainRack)
        {
            if (replacementType == ReplacementType.LocalX80)
            {
                this.localBusRackSlotCount = slotCount;
                this.localBusFreeSlotNumbers.Clear();
                int firstFreeSlot = isMainRack ? this.GetCpuOccupiedSlotCount() : 0;
                for (int slot = firstFreeSlot; slot < slotCount; slot++)
                {
                    if (isMainRack && slotNumbersOfBmeNoc != null && slotNumbersOfBmeNoc.Contains(slot))
                    {
                        continue;
                    }

                    this.localBusFreeSlotNumbers.Add(slot);
                }
            }
            else
            {
                // The drop's primary rack holds the CRA adapter in slot 0; its extension rack is free.
                this.primaryRackFreeSlotNumbers.Clear();
                this.primaryRackFreeSlotNumbers.AddRange(Enumerable.Range(HwIoModulesConverterConstants.CraOccupiedSlotCount,
                    slotCount - HwIoModulesConverterConstants.CraOccupiedSlotCount));
                this.secondaryRackFreeSlotNumbers.Clear();
                this.secondaryRackFreeSlotNumbers.AddRange(Enumerable.Range(0, slotCount));
            }
        }

        #endregion Rack initialisation

        #region Rack capacity

        /// <summary>
        /// True when every BME NOC slot number exists on the given X80 rack.
        /// </summary>
        public bool CheckIsNocOccupiedSlotPresentInX80(HardwareReplacementConstants.X80Rack x80Rack, List<int> slotNumbersOfBmeNoc)
        {
            int slotCount = GetX80RackSlotCount(x80Rack);
            return slotNumbersOfBmeNoc.All(slot => slot >= 0 && slot < slotCount);
        }

        /// <summary>
        /// Slots of the X80 rack left for I/O modules: all of them, less the CPU slots on the main rack.
        /// </summary>
        public int GetX80BackplaneTotalSlotsCount(HardwareReplacementConstants.X80Rack x80Rack, string projectFamily, bool isMainRack)
        {
            int slotCount = GetX80RackSlotCount(x80Rack);
            if (isMainRack)
            {
                slotCount -= this.GetCpuOccupiedSlotCount();
            }

            return slotCount;
        }

        private int GetCpuOccupiedSlotCount()
        {
            if (this.projectConversionType == SupportedLegacyProjectTypes.PremiumToM340Unity ||
                this.projectConversionType == SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                return HwIoModulesConverterConstants.M340CpuOccupiedSlotCount;
            }

            return HwIoModulesConverterConstants.CpuOccupiedSlotCount;
        }

        /// <summary>
        /// Slot count of an X80 rack, read from its part number: BMXXBP0800 and BMEXBP0800 have 8.
        /// </summary>
        private static int GetX80RackSlotCount(HardwareReplacementConstants.X80Rack x80Rack)
        {
            switch (x80Rack)
            {
                case HardwareReplacementConstants.X80Rack.BMEXBP0400:
                case HardwareReplacementConstants.X80Rack.BMXXBP0400:
                    return HwIoModulesConverterConstants.SlotCount4;
                case HardwareReplacementConstants.X80Rack.BMEXBP0600:
                case HardwareReplacementConstants.X80Rack.BMEXBP0602:
                case HardwareReplacementConstants.X80Rack.BMXXBP0600:
                    return HwIoModulesConverterConstants.SlotCount6;
                case HardwareReplacementConstants.X80Rack.BMEXBP0800:
                case HardwareReplacementConstants.X80Rack.BMXXBP0800:
                    return HwIoModulesConverterConstants.SlotCount8;
                case HardwareReplacementConstants.X80Rack.BMEXBP1002:
                    return HwIoModulesConverterConstants.Number10;
                case HardwareReplacementConstants.X80Rack.BMXXBP1600:
                    return HwIoModulesConverterConstants.SlotCount16;
                default:
                    return HwIoModulesConverterConstants.SlotCount12;
            }
        }

        #endregion Rack capacity

        #region Local bus slots

        /// <summary>
        /// Returns the lowest free slot of the local X80 rack, or -1 when it is full.
        /// </summary>
        public int GetLocalBusFreeSlotNumber()
        {
            return GetLowestFreeSlot(this.localBusFreeSlotNumbers);
        }

        /// <summary>
        /// Returns the source module's own slot number when that slot is free on the local X80
        /// rack, else the lowest free slot (-1 when the rack is full).
        /// </summary>
        public int GetLocalBusSourceMatchingSlotNumber(int srcSlotNumber, string srcModuleName)
        {
            if (this.localBusFreeSlotNumbers.Contains(srcSlotNumber))
            {
                return srcSlotNumber;
            }

            LogManager.WriteMessage(string.Format("Slot {0} of {1} is not free on the X80 rack; next free slot taken",
                srcSlotNumber, srcModuleName));
            return GetLowestFreeSlot(this.localBusFreeSlotNumbers);
        }

        public void RemoveFreeSlotNumberFromLocalBus(int slotNumber)
        {
            this.localBusFreeSlotNumbers.Remove(slotNumber);
        }

        public int GetNumberOfFreeSlotsInLocalBusRack()
        {
            return this.localBusFreeSlotNumbers.Count;
        }

        #endregion Local bus slots

        #region EIO drop slots

        public int GetNumberOfFreeSlotsInPrimaryRack()
        {
            return this.primaryRackFreeSlotNumbers.Count;
        }

        /// <summary>
        /// Returns the lowest free slot of the drop's primary rack, or -1 when it is full.
        /// </summary>
        public int GetPrimaryRackFreeSlotNumber()
        {
            return GetLowestFreeSlot(this.primaryRackFreeSlotNumbers);
        }

        public void RemoveFreeSlotNumberFromPrimaryRack(int slotNumber)
        {
            this.primaryRackFreeSlotNumbers.Remove(slotNumber);
        }

        /// <summary>
        /// Returns the lowest free slot of the drop's extension rack, or -1 when it is full.
        /// </summary>
        public int GetSecondaryRackFreeSlotNumber()
        {
            return GetLowestFreeSlot(this.secondaryRackFreeSlotNumbers);
        }

        public void RemoveFreeSlotNumberFromSecondaryRack(int slotNumber)
        {
            this.secondaryRackFreeSlotNumbers.Remove(slotNumber);
        }

        private static int GetLowestFreeSlot(List<int> freeSlots)
        {
            return freeSlots.Count == 0 ? HwIoModulesConverterConstants.InvalidFreePlaceHolder : freeSlots.Min();
        }

        #endregion EIO drop slots
    }
}
