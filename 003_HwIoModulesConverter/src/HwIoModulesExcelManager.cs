/*
 * Opens the first worksheet of one of two mapping spreadsheets and builds two lookups from it:
 * module name in column 1 to row number, and header text in row 1 to column number. A caller
 * builds the object with a file name and must call Initialize before any lookup. Row and column
 * numbers from the two lookup methods then address a cell read through GetCellValue.
 * ReleaseAllReferences disposes the package; afterwards GetCellValue returns empty strings while
 * both maps keep their entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using OfficeOpenXml;

namespace HwIoModulesConverter
{
    public class HwIoModulesExcelManager
    {
        public ExcelWorksheet QuantumToX80xlWorksheet { get; private set; }

        private int ExcelRowsCount { get; set; }

        private int ExcelColsCount { get; set; }

        [ExcludeFromCodeCoverage]
        public Dictionary<string, int> ModuleToHwTemplateRowNumMapping { get; private set; } = new Dictionary<string, int>();

        [ExcludeFromCodeCoverage]
        public Dictionary<string, int> HwTemplateTagToColNumMapping { get; private set; } = new Dictionary<string, int>();

        /// <summary>
        /// Owns the open workbook, and the worksheet above belongs to it, so the two are released
        /// together.
        /// </summary>
        public ExcelPackage xlPackage;

        private string _excelName;


        public HwIoModulesExcelManager(string excelName)
        {
            _excelName = excelName;
        }

        public void Initialize()
        {
            // This is an exact, case-sensitive name comparison. Any other name, null included,
            // loads X80ModuleInfo.xlsx.
            if (_excelName == "LegacyToX80ModuleMapping.xlsx")
            {
                InitializeExcelObject(@"\Configuration\SupportedHwModules\LegacyToX80ModuleMapping.xlsx", 0);
            }
            else
            {
                InitializeExcelObject(@"\Configuration\SupportedHwModules\X80ModuleInfo.xlsx", 0);
            }


            // Must run after InitializeExcelObject, which sets the worksheet and the row and
            // column counts both loops use.
            ReadRowNumbersOfIoModules(ExcelRowsCount);
            ReadColumnNumbersOfHwTemplate(ExcelColsCount);
        }

        /// <summary>
        /// Scans columns 1 through the used column count and skips blank cells. When two headers
        /// repeat, say "Quantum" in columns 1 and 5, the first column wins and maps to 1.
        /// </summary>
        private void ReadColumnNumbersOfHwTemplate(int numberOfColsTobeRead)
        {
            int colTagRow = HwIoModulesConverterConstants.QuantumToX80TemplateTagsRowNum;
            for (int i = 1; i <= numberOfColsTobeRead; i++)
            {
                ExcelRange dataCell = QuantumToX80xlWorksheet.Cells[colTagRow, i];
                if (dataCell?.Value != null)
                {
                    string colTag = dataCell.Value.ToString();
                    if (!HwTemplateTagToColNumMapping.ContainsKey(colTag))
                    {
                        HwTemplateTagToColNumMapping.Add(colTag, i);
                    }
                }
            }
        }

        private void ReadRowNumbersOfIoModules(int numberOfRowsToBeRead)
        {
            // The header row constant 1 is reused as a column number, so names come from column 1,
            // and starting at row 2 skips the header. A repeated name keeps its first row.
            int colNumber = HwIoModulesConverterConstants.QuantumToX80TemplateTagsRowNum;
            for (int i = 2; i <= numberOfRowsToBeRead; i++)
            {
                ExcelRange dataCell = QuantumToX80xlWorksheet.Cells[i, colNumber];

                if (dataCell?.Value != null)
                {
                    string val = dataCell.Value.ToString();
                   
                    if(!ModuleToHwTemplateRowNumMapping.ContainsKey(val))
                    ModuleToHwTemplateRowNumMapping.Add(dataCell.Value.ToString(), i);
                }
            }
        }


        private void InitializeExcelObject(string quantumHwIoModulesMappingFile, int sheetNumber)
        {
            // The relative path is joined to the application base directory by plain
            // concatenation.
            FileInfo excelFile = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + quantumHwIoModulesMappingFile);
            xlPackage = new ExcelPackage(excelFile);

            QuantumToX80xlWorksheet = xlPackage.Workbook.Worksheets[sheetNumber];
            // The used range of the sheet bounds both scans.
            ExcelRowsCount = QuantumToX80xlWorksheet.Dimension.Rows;
            ExcelColsCount = QuantumToX80xlWorksheet.Dimension.Columns;
        }

        [ExcludeFromCodeCoverage]
        public bool CheckIsThisModuleToBeReplaced(string moduleName)
        {
            return ModuleToHwTemplateRowNumMapping.ContainsKey(moduleName);
        }

        /// <summary>
        /// Returns InvalidRowNumber when the name is absent.
        /// </summary>
        public int GetRowNumberFromHwIOExcelTemplate(string moduleName)
        {
            int rowNum = HwIoModulesConverterConstants.InvalidRowNumber;

            if (ModuleToHwTemplateRowNumMapping.TryGetValue(moduleName, out rowNum))
            {
                return rowNum;
            }

            return HwIoModulesConverterConstants.InvalidRowNumber;
        }

        public int GetColNumberFromHwIOExcelTemplate(string colTagName)
        {
            int colNum = HwIoModulesConverterConstants.InvalidColumnNumber;

            if (HwTemplateTagToColNumMapping.TryGetValue(colTagName, out colNum))
            {
                return colNum;
            }
            return HwIoModulesConverterConstants.InvalidColumnNumber;
        }

        public string GetCellValue(int row, int col)
        {
            // Negative indexes, including -1 from failed lookups, a released worksheet and an
            // empty cell all yield an empty string, so a caller cannot tell these cases apart.
            if (row < 0 || col < 0)
            {
                return string.Empty;
            }

            if (QuantumToX80xlWorksheet == null)
            {
                return string.Empty;
            }

            ExcelRange dataCell = QuantumToX80xlWorksheet.Cells[row, col];
            if (dataCell?.Value != null)
            {
                return (dataCell.Value.ToString());
            }

            return string.Empty;
        }

        public void ReleaseAllReferences()
        {
            // The worksheet is disposed before its package, and both are set to null so later
            // calls see the released state.
            QuantumToX80xlWorksheet?.Dispose();
            QuantumToX80xlWorksheet = null;
            xlPackage?.Dispose();
            xlPackage = null;
        }
    }
}
