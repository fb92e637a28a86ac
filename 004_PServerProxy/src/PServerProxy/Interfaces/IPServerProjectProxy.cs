using System.Collections.Generic;

namespace PServerProxy.Interfaces
{
    public interface IPServerProjectProxy
    {
        /// <summary>
        /// The existing drop and rack collections describe what is already in the source project.
        /// </summary>
        bool CreateProject(ProjectProperties projectData, string sourceZefFile, bool isM580ApplicationAsInput,
            int erioBusNumber, List<int> existingErioDropNumbersList, bool isM580ApplicationAsInputOnlyPremium,
            Dictionary<int, int> existingLocalRacksWithAuxiliaryRackDictionary, string mainX80RackToBeAdded);

        /// <summary>
        /// Returns a string for the rack added at the given topological address.
        /// </summary>
        string AddRack(int topoAddress, string rackPartNumber);

        void ExportProject(string exportFilePath);

        void ReplaceMainRack(string x80RackPartNumber);
    }
}
