using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    /// <summary>
    /// IF to provide HW migration error info to bin the device for live data transfer
    /// </summary>
    public interface IHwMigrationReportRepository
    {
        /// <summary>
        /// Report lists that live for the whole run. ClearData empties them before a new
        /// conversion.
        /// </summary>
        List<string> HwMigrationConversionReport { get; }

        List<string> HwMigrationUnSupportedModules
        {
            get;
        }

        List<string> HwMigrationConvError
        {
            get;
        }

        /// <summary>
        /// centralized knowledge builder for source drop and matching target drop number
        /// </summary>
        Dictionary<string, string> SourceDropToTargetDropMapping
        {
            // Maps a source drop to the drop it becomes in the target.
            get;
        }

        /// <summary>
        /// // To be used to update the literals or indirect references in the logic, when source rack 3 or 4 is converted with target rack and since the target racks
        /// are already added in the logic, the references to it for both source racks should be unique to target rack.So to store data for linking of
        /// sourceRack and all target racks it has been mapped in dictionary.
        ///          
        /// e.g:- In the source application if there are rack 3 and rack 4 with 140CRA21120   i.e  R3.CH1100 + R4.CH1100, then in target rack for 2 eio racks should be 
        ///       added in the logic as BMXCRA312 (Express rack) i.e R1.CH1103 + R2.CH1107. So  R3.CH1100 will be R1.CH1103 and R4.CH1100 will be R2.CH1107 in the target
        /// </summary>
        Dictionary<string, string> LocalSourceRackToTargetRacksMapping { get; }

        /// <summary>
        /// Add conversion data to hw migration report
        /// </summary>
        /// <param name="conversionData"></param>
        void AddHwMigrationConversionData(string conversionData);

        /// <summary>
        /// Add unsupported modules to hw migration report
        /// </summary>
        /// <param name="unSupportedModuleData"></param>
        void AddHwMigrationUnSupportedModuleData(string unSupportedModuleData);

        /// <summary>
        /// Add conv error to hw migration report
        /// </summary>
        /// <param name="convErrorData"></param>
        void AddHwMigrationConvError(string convErrorData);

        /// <summary>
        /// Adding source drop ot target drop mapping information in hwmigration report
        /// </summary>
        /// <param name="sourceDrop"></param>
        /// <param name="targetDrop"></param>
        void AddSourceDropToTargetDropMapping(string sourceDrop, string targetDrop);
        /// <summary>
        /// Maps a source local rack to its target racks. For example R3.CH1100 becomes R1.CH1103,
        /// so references in the logic can be rewritten.
        /// </summary>
        void AddSourceLocalRackToTargetRackMapping(string sourceRack, string targetRacks);

        void ClearData();
    }
}
