/*
 * Collects the results of a hardware migration: report lines, unsupported modules, conversion
 * errors, and source-to-target drop and local rack mappings. Each add method ignores a value or
 * key that is already present, so repeated reporting during a conversion leaves one entry.
 * ClearData empties every collection before a new run.
 */
using System.Collections.Generic;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class HwMigrationReportRepository : IHwMigrationReportRepository
    {
        public List<string> HwMigrationConversionReport { get; } = new List<string>();
        public List<string> HwMigrationUnSupportedModules { get; } = new List<string>();
        public List<string> HwMigrationConvError { get; } = new List<string>();

        public Dictionary<string, string> SourceDropToTargetDropMapping { get;} = new Dictionary<string, string>();

        public Dictionary<string, string> LocalSourceRackToTargetRacksMapping { get; } = new Dictionary<string, string>();

        public void AddHwMigrationConversionData(string conversionData)
        {
            // List.Contains compares strings case-sensitively, so texts that differ only in case
            // are both kept.
            if (!HwMigrationConversionReport.Contains(conversionData))
            {
                HwMigrationConversionReport.Add(conversionData);
            }
        }

        public void AddHwMigrationUnSupportedModuleData(string unSupportedModuleData)
        {
            if (!HwMigrationUnSupportedModules.Contains(unSupportedModuleData))
            {
                HwMigrationUnSupportedModules.Add(unSupportedModuleData);
            }
        }

        public void AddHwMigrationConvError(string convErrorData)
        {
            // Wraps the message in a template before the duplicate check. For example, "bad"
            // becomes "\n{ convError('bad');}", and a second "bad" is ignored.
            var genericConvError = "\n{ convError('{message}');}";
            convErrorData = genericConvError.Replace("{message}", convErrorData);
            if (!HwMigrationConvError.Contains(convErrorData))
            {
                HwMigrationConvError.Add(convErrorData);
            }
        }

        public void AddSourceDropToTargetDropMapping(string sourceDrop, string targetDrop)
        {
            // The first target recorded for a source drop is kept; later targets for it are
            // ignored.
            if (!SourceDropToTargetDropMapping.ContainsKey(sourceDrop))
            {
                SourceDropToTargetDropMapping.Add(sourceDrop, targetDrop);
            }
        }

        public void AddSourceLocalRackToTargetRackMapping(string sourceRack, string targetRacks)
        {
            // The first target text for a source rack wins in the same way.
            if (!LocalSourceRackToTargetRacksMapping.ContainsKey(sourceRack))
            {
                LocalSourceRackToTargetRacksMapping.Add(sourceRack, targetRacks);
            }
        }

        public void ClearData()
        {
            HwMigrationConversionReport.Clear();
            HwMigrationUnSupportedModules.Clear();
            HwMigrationConvError.Clear();
            SourceDropToTargetDropMapping.Clear();
            LocalSourceRackToTargetRacksMapping.Clear();
            HwMigrationConvError.Clear();
        }
    }
}
