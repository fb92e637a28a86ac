using System;
using System.IO;
using OfficeOpenXml;
using UnityDataModel;
using Xunit;

namespace ConverterTests.SOCConverter
{
    /// <summary>
    /// Tests that build a model read the hardware lists that other fixtures rewrite at the same
    /// path, so they run on their own, after the parallel tests.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class ModelBuildingCollection
    {
        public const string Name = "SOCConverter model building";
    }

    /// <summary>
    /// Puts the configuration files that the converters read at BaseDirectory +
    /// "\Configuration\..." (the shipped DFB package) and builds models from small exported
    /// applications (with small hardware lists, where no other fixture wrote them).
    /// </summary>
    public static class SOCConverterFixture
    {
        private static readonly object Sync = new object();
        private static bool _prepared;

        public static void PrepareConfiguration()
        {
            lock (Sync)
            {
                if (_prepared)
                {
                    return;
                }

                string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                string repository = baseDirectory;
                while (!Directory.Exists(Path.Combine(repository, "009_SOCUserInterface")))
                {
                    repository = Path.GetDirectoryName(repository.TrimEnd(Path.DirectorySeparatorChar));
                }

                string dfbPackage = Path.Combine(repository, "009_SOCUserInterface", "Configuration", "DFB Package");
                foreach (string file in new[] { "FBMapping.xml", "M580 FULL DFBS.xdb", "FBSourceTemplate.xml" })
                {
                    File.Copy(Path.Combine(dfbPackage, file), baseDirectory + "\\Configuration\\DFB Package\\" + file, true);
                }

                _prepared = true;
            }
        }

        public static UnityModel BuildModel(string xef)
        {
            PrepareConfiguration();
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string hwModules = baseDirectory + "\\Configuration\\SupportedHwModules\\";
            if (!File.Exists(hwModules + "LegacyToX80ModuleMapping.xlsx"))
            {
                using (var package = new ExcelPackage())
                {
                    package.Workbook.Worksheets.Add("Mapping").Cells[1, 1].Value = "Legacy module";
                    package.SaveAs(new FileInfo(hwModules + "LegacyToX80ModuleMapping.xlsx"));
                }
            }
            if (!File.Exists(hwModules + "UnSupportedHwModules.xml"))
            {
                File.WriteAllText(hwModules + "UnSupportedHwModules.xml", "<Modules/>");
            }

            string path = Path.GetTempFileName();
            File.WriteAllText(path, xef);
            var model = new UnityModel(14.0);
            model.BuildModelFromXML(path);
            File.Delete(path);
            return model;
        }
    }
}
