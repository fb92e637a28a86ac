using System;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using SOCUtility;
using SOCUtility.Statistics;
using UnityDataModelInterfaces;
using Xunit;

namespace ConverterTests.ShippedFiles
{
    public class EstimationWorkbookTests
    {
        /// <summary>
        /// The shipped benefit-estimation workbook, as 009 copies it next to the program.
        /// </summary>
        internal static string ShippedFile(params string[] parts)
        {
            // This walks up from the test output folder to the first ancestor that holds
            // 009_SOCUserInterface. If no ancestor holds it, dir becomes null past the root and
            // the loop throws.
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "009_SOCUserInterface")))
            {
                dir = dir.Parent;
            }
            var path = Path.Combine(dir.FullName, "009_SOCUserInterface");
            foreach (var part in parts)
            {
                path = Path.Combine(path, part);
            }
            return path;
        }

        [Fact]
        public void UpdateBenefitEstimationExcel_WritesRackCountsIntoTheIoConfigSheet()
        {
            // The test works on a temp copy, so the shipped workbook is never written to.
            var copy = Path.GetTempFileName() + ".xlsx";
            File.Copy(ShippedFile("Configuration", "Estimation", "Conversion Benefit Estimation.xlsx"), copy);
            // The rack counts are static. They are set before the update and put back to 0 in
            // finally so that other tests see zero.
            QuantumHardwareConfiguration.PremiumLocalIoRacks = 2;
            QuantumHardwareConfiguration.QuantumEioRacks = 3;
            try
            {
                BenefitEstimation.UpdateBenefitEstimationExcel(copy, new Dictionary<Task, UnityTask>(), new List<IVariable>());

                using (var package = new ExcelPackage(new FileInfo(copy)))
                {
                    // Premium local racks land in row 2, column 3, and EIO racks in row 3, column
                    // 3.
                    var ioConfig = package.Workbook.Worksheets[1];
                    Assert.Equal(2, Convert.ToInt32(ioConfig.Cells[2, 3].Value));
                    Assert.Equal(3, Convert.ToInt32(ioConfig.Cells[3, 3].Value));
                }
            }
            finally
            {
                QuantumHardwareConfiguration.PremiumLocalIoRacks = 0;
                QuantumHardwareConfiguration.QuantumEioRacks = 0;
                File.Delete(copy);
            }
        }
    }
}
