using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using OfficeOpenXml;

namespace HwIoModulesConverter
{
    /// <summary>
    /// Loads the bundled module mapping workbook once and keeps only the list of module names, so
    /// lookups need no open file afterwards.
    /// </summary>
    public class HwIoModulesRepository
    {
        public ExcelPackage xlPackage;
        public IList<string> modulesToBeReplaced { get; private set; } = new List<string>();
        public ExcelWorksheet QuantumToX80xlWorksheet { get; private set; }
        
        public HwIoModulesRepository()
        { }

        /// <summary>
        /// Call before CheckIsThisModuleToBeReplaced; until then the list is empty and every module
        /// reports false.
        /// </summary>
        public void Initialize()
        {
            InitializeExcelObjects();
            ReadAllIoModules();

            //release the references as .Close() will not release the object
            // but simply closes the file
            ReleaseAllReferences();
        }

        private void ReleaseAllReferences()
        {
            QuantumToX80xlWorksheet?.Dispose();
            QuantumToX80xlWorksheet = null;

            xlPackage?.Dispose();
            xlPackage = null;
        }

        private void InitializeExcelObjects()
        {
            //get the path of supported IO modules file
            var fileInfo = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Configuration\\SupportedHwModules\\LegacyToX80ModuleMapping.xlsx");

            //open the excel package object
            xlPackage = new ExcelPackage(fileInfo);

            //Handle to Quantum to X80
            QuantumToX80xlWorksheet = xlPackage.Workbook.Worksheets[0];
        }

        private void ReadAllIoModules()
        {
            // Dimension is null on an empty sheet, which makes this line throw.
            int rows = QuantumToX80xlWorksheet.Dimension.Rows;

            const int column = 1;
            // Row 1 holds the header, so reading starts at row 2; only column 1 is read.
            for (int current_Row = 2; current_Row <= rows; current_Row++)
            {
                ExcelRange cellQuantumModule = QuantumToX80xlWorksheet.Cells[current_Row, column];
                // Empty cells are skipped and duplicates are dropped by exact, case-sensitive
                // match.
                if (cellQuantumModule?.Value != null && !modulesToBeReplaced.Contains(cellQuantumModule.Value.ToString()))
                {
                    modulesToBeReplaced.Insert(modulesToBeReplaced.Count, cellQuantumModule.Value.ToString());
                }
            }
        }

        /// <summary>
        /// This function checks if the incoming module should be replaced by the converter or not
        /// </summary>
        /// <param name="moduleName">Module Name</param>
        /// <returns>true or false</returns>
        public bool CheckIsThisModuleToBeReplaced(string moduleName)
        {
            // Matching ignores case, so "abc" and "ABC" both count as listed.
            return ((modulesToBeReplaced.Any(module => module.Equals(moduleName, StringComparison.InvariantCultureIgnoreCase))));
        }
    }
}
