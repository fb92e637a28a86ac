/*
 * Tracks which local backplane rack numbers and which EIO rack numbers are still free during a
 * legacy project conversion, and hands local numbers out to racks chosen for local replacement.
 * Initialize must run first, because every reserve, release and check call reads
 * Target_LocalAvailableRacks. Initialize seeds that pool and removes positions already used on the
 * local Quantum bus or X bus, then fills M580EioAvailableRacks. ReserveRackNumbers walks a rack
 * and its auxiliary chain, takes numbers from the shared pool and records them on each rack;
 * ReleaseReservedRackNumbers walks the same chain and puts them back. Each add or remove re-sorts
 * the pool, so index 0 is always the lowest free number.
 */
using System.Collections.Generic;
using System.Linq;
using static SOCInterfaces.SharedConstants;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using HwIOModuleDataConstants = UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;

namespace HwIoModulesConverter
{
    /// <summary>
    /// Class to handle backplane addresses and available free racks for topological addressing
    /// </summary>
    public class BackplaneTopoAddressHandler
    {
        /// <summary>
        /// Fixed at construction; Initialize uses it to choose a pool of four positions or of
        /// eight.
        /// </summary>
        private readonly SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes _selectedConversionType;
        public IUnityModel UnityModel { get; }
        /// <summary>
        /// Null until Initialize assigns it; the add, remove, assign and check methods all
        /// dereference it.
        /// </summary>
        public List<int> Target_LocalAvailableRacks { get; private set; }
        /// <summary>
        /// Initialize appends 0 through 30 to this list rather than replacing it.
        /// </summary>
        public List<int> M580EioAvailableRacks { get; } = new List<int>();

        public BackplaneTopoAddressHandler(IUnityModel unityModel, SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes selectedConversionType)
        {
            UnityModel = unityModel;
            _selectedConversionType = selectedConversionType;
        }

        public void Initialize()
        {
            if (_selectedConversionType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity ||
               _selectedConversionType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumPL7ToM580Unity)
            {
                // The two Premium conversion types use four positions and remove only the main
                // rack at position 0, so with a main rack present the pool becomes {1,2,3}.
                Target_LocalAvailableRacks = new List<int> { 0, 1, 2, 3 };
                RemoveMainRackPositionFromAvailableRackPositions();
            }
            else
            {
                // Other types use eight positions and remove every occupied position; local racks
                // at 0 and 2 leave {1,3,4,5,6,7}.
                Target_LocalAvailableRacks = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7 };
                CalculateFreeLocalRacksCount();
            }

            FillFreeEioRacksCount();
        }

        private void RemoveMainRackPositionFromAvailableRackPositions()
        {
            RemoveMainRackPositionFromAvailableRackPositionsForBus(HwIOModuleDataConstants.BusCategory.LocalQuantumBus);
            RemoveMainRackPositionFromAvailableRackPositionsForBus(HwIOModuleDataConstants.BusCategory.XBus);
        }

        private void RemoveMainRackPositionFromAvailableRackPositionsForBus(HwIOModuleDataConstants.BusCategory busCategory)
        {
            if (UnityModel.Plc.BusesInPlc.TryGetValue(busCategory, out var busList))
            {
                // Only the first bus and its first drop are inspected, looking for the rack at
                // position 0.
                var mainRackDrop = busList?[0]?.DropsInBus[0].RacksInDrop.FirstOrDefault(r => r.Position == 0);
                if (mainRackDrop != null)
                {
                    RemoveRackPosition(mainRackDrop.Position);
                }
            }
        }

        private void FillFreeEioRacksCount()
        {
            // 0x1F is 31, so indices 0 through 30 are added.
            for (var index = 0; index < 0x1F; index++)
            {
                M580EioAvailableRacks.Add(index);
            }
        }

        private void CalculateFreeLocalRacksCount()
        {
            if (UnityModel.Plc.BusesInPlc.ContainsKey(HwIOModuleDataConstants.BusCategory.LocalQuantumBus))
            {
                var localQtmIoBusList = UnityModel?.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.LocalQuantumBus];
                var localQtmRackList = localQtmIoBusList?[0]?.DropsInBus[0].RacksInDrop;
                if (localQtmRackList != null)
                {
                    foreach (var quantumRack in localQtmRackList)
                    {
                        RemoveRackPosition(quantumRack.Position);
                    }
                }
            }

            // Both buses are processed; a position found on both is harmless because
            // RemoveRackPosition ignores positions already gone.
            if (UnityModel.Plc.BusesInPlc.ContainsKey(HwIOModuleDataConstants.BusCategory.XBus))
            {
                var localPremiumIoBusList = UnityModel?.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBus];
                var localPremiumRackList = localPremiumIoBusList?[0]?.DropsInBus?[0].RacksInDrop;

                if (localPremiumRackList != null)
                {
                    foreach (var premiumRack in localPremiumRackList)
                    {
                        RemoveRackPosition(premiumRack.Position);
                    }
                }
            }
        }

        /// <summary>
        /// Removing a position that is absent does nothing, so duplicate or out-of-pool positions
        /// cannot fail.
        /// </summary>
        private void RemoveRackPosition(int rackPosition)
        {
            if (Target_LocalAvailableRacks.Contains(rackPosition))
            {
                Target_LocalAvailableRacks.Remove(rackPosition);
                Target_LocalAvailableRacks.Sort();
            }
        }

        /// <summary>
        /// Adding only when absent keeps the pool free of duplicates; the sort puts a released
        /// number back in order, e.g. releasing 2 into {1,3} gives {1,2,3}.
        /// </summary>
        private void AddRackPosition(int rackPosition)
        {
            if (!Target_LocalAvailableRacks.Contains(rackPosition))
            {
                Target_LocalAvailableRacks.Add(rackPosition);
                Target_LocalAvailableRacks.Sort();
            }
        }

        /// <summary>
        /// No_Replacement and EioX80 selections never reserve local numbers, so there is nothing to
        /// return for them.
        /// </summary>
        public void ReleaseReservedRackNumbers(IRack rack, ReplacementType previousSelection)
        {
            switch (previousSelection)
            {
                case ReplacementType.No_Replacement:
                case ReplacementType.EioX80:
                    return;
            }

            while (rack != null)
            {
                // Skips only a rack that is the main primary rack and not auxiliary, so that rack
                // keeps its numbers; every other rack in the chain returns its numbers and has its
                // record cleared.
                if ((rack.MainPrimaryRack && rack.IsAuxillaryRack) || !rack.MainPrimaryRack)
                {
                    foreach (var rackNumber in rack.M580ReservedRackNumbers)
                    {
                        AddRackPosition(rackNumber);
                    }

                    rack.ClearReservedRackNumbers();
                }
                // Follows the auxiliary chain until it ends, so a primary rack and all its
                // extensions are released together.
                rack = rack.AuxillaryRack;
            }
        }

        /// <summary>
        /// Only LocalX80 and LocalPremium take numbers from the local pool. The do-while handles
        /// the given rack as a primary on the first pass, then each rack in its auxiliary chain.
        /// </summary>
        public void ReserveRackNumbers(IRack rack, ReplacementType currentSelection)
        {
            bool bAuxillary = false;

            if (currentSelection != ReplacementType.LocalX80 &&
                currentSelection != ReplacementType.LocalPremium)
            {
                return;
            }

            do
            {
                switch (currentSelection)
                {
                    case ReplacementType.LocalPremium:
                        {
                            // A LocalPremium primary at position 0 records number 0 directly,
                            // without taking it from the pool.
                            if (rack != null && rack.Position == 0)
                            {
                                if (bAuxillary)
                                {
                                    AssignRackForAuxillary(rack);
                                }
                                else
                                {
                                    // just add 0 as rack number.
                                    rack.AddM580RackNumber(0);
                                }
                            }
                            else
                            {
                                // A primary keeps its own position if that position is free; an
                                // auxiliary takes the lowest free number.
                                AssignRackForPrimaryAndAuxillary(rack, bAuxillary);
                            }
                            break;
                        }

                    case ReplacementType.LocalX80:
                        {
                            // LocalX80 gives numbers only to racks not flagged auxiliary; flagged
                            // racks in the chain get nothing.
                            if (rack != null && !rack.IsAuxillaryRack)
                            {
                                AssignRackForPrimary(rack);
                            }
                            break;
                        }
                }

                // From the second pass on, every rack is treated as auxiliary.
                bAuxillary = true;
                rack = rack?.AuxillaryRack;
            }
            while (rack != null);
        }

        private void AssignRackForPrimaryAndAuxillary(IRack rack, bool bAuxillary)
        {
            if (bAuxillary)
            {
                AssignRackForAuxillary(rack);
            }
            else
            {
                AssignRackForPrimary(rack);
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void AssignRackForAuxillary(IRack rack)
        {
            // With an empty pool the auxiliary rack gets no number.
            if (Target_LocalAvailableRacks.Count > 0)
            {
                rack.AddM580RackNumber(Target_LocalAvailableRacks[0]);
                RemoveRackPosition(Target_LocalAvailableRacks[0]);
            }
        }

        private void AssignRackForPrimary(IRack rack)
        {
            // FirstOrDefault yields 0 when the rack's position is not free, so position 0 cannot
            // be matched. Example: with pool {1,3,5}, a rack at 3 gets 3, and a rack at 4 gets 1.
            var currentRackPosition = Target_LocalAvailableRacks.Where(r => r == rack.Position).FirstOrDefault();
            if (currentRackPosition > 0)
            {
                rack.AddM580RackNumber(currentRackPosition);
                RemoveRackPosition(currentRackPosition);
            }
            else if (Target_LocalAvailableRacks.Count > 0)
            {
                rack.AddM580RackNumber(Target_LocalAvailableRacks[0]);
                RemoveRackPosition(Target_LocalAvailableRacks[0]);
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public bool CheckIsRackPositionFree(int position)
        {
            if (Target_LocalAvailableRacks.Count == 0)
            {
                return false;
            }
            var matchingRackPosition = Target_LocalAvailableRacks.Where(r => r == position).FirstOrDefault();
            // For the same reason, position 0 reports false even when it is in the pool; only free
            // positions above 0 return true.
            return matchingRackPosition > 0;
        }
    }
}
