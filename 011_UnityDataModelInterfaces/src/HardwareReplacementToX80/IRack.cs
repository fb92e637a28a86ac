/*
 * Contract for a rack being converted to X80 hardware: its part number, topological address,
 * position, the modules it holds and an optional auxiliary rack. Every property is read-only, so
 * all state changes go through the Add, Update, Set, Clear and Increment methods. It also tracks
 * modules that have several possible replacements, per Unity version, along with the selection
 * made among them. It answers which X80 rack fits a legacy rack and how many slots are free for
 * Quantum or Premium configurations.
 */
using SOCInterfaces;
using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface IRack
    {
        string PartNumber { get; }
        string TopoAddress { get; }
        int Position { get; }
        IList<IModule> ModulesInRack { get; }
        /// <summary>
        /// Changed only through UpdatePowerSupplyAvailability, since there is no setter.
        /// </summary>
        bool PowerSupplyPresent { get; }
        int TotalModuleCount { get; }
        IRack AuxillaryRack { get; }
        SharedConstants.ReplacementType ReplacementType { get; }
        bool MainPrimaryRack { get; }
        bool CommunicationModulePresent { get; }
        Dictionary<string, string> ModuleWithMultipleReplacementChoices { get; }
        Dictionary<string, List<string>> ModuleWithMultipleReplacementChoicesWrtUnityVersion { get; }
        /// <summary>
        /// Filled by AddM580RackNumber and emptied by ClearReservedRackNumbers.
        /// </summary>
        List<int> M580ReservedRackNumbers { get; }
        bool IsAuxillaryRack { get; }
        Dictionary<string, string> ModulesWithDefaultSelection { get; }
        /// <summary>
        /// Can only grow through IncrementIoScanningSupportedCommModuleCount, because nothing in
        /// this interface lowers or resets it.
        /// </summary>
        int IoScanningSupportedCommModuleCount { get; }
        void AddAuxillaryRackToPrimaryRack(IRack auxillaryRack);
        void AddModuleToRack(IModule module);
        HardwareReplacementConstants.X80Rack GetX80RackForLegacyRack(string partNumber, bool bLocalX80);
        int GetAvailableSlotsOfX80RackForQuantumCOnfiguration(string x80RackPartNumber);
        int GetAvailableSlotsOfX80RackForPremiumCOnfiguration(string x80RackPartNumber);
        void UpdatePowerSupplyAvailability(bool bPresent);
        void UpdateTotalModuleCount(int nModulecount);
        bool IsAuxillaryRackPresent();
        /// <summary>
        /// The Unity version is passed as a double.
        /// </summary>
        void UpdateRepoOfModuleWithMultipleReplacementOption(string modulePartNumber, double unityVersionNumber);
        bool CheckIsItModuleWithMultipleReplacementChoices(string srcModuleName);
        void UpdateSelectionForModuleWithMultipleReplacementChoices(Dictionary<string, string> selectedX80DeviceList);
        void SetReplacementType(SharedConstants.ReplacementType replacementType);
        void AddM580RackNumber(int m580RackNumber);
        void ClearReservedRackNumbers();
        void SetCommunicationModulePresent();
        void IncrementIoScanningSupportedCommModuleCount();
    }
}
