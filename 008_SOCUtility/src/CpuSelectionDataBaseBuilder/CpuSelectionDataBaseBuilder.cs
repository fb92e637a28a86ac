/*
 * Loads a CPU selection matrix from an Excel workbook in the application's Configuration folder
 * into two in-memory tables of cell text. The constructor empties both lists and reads the file
 * once. The worksheet at index 0 fills the premium table and the one at index 1 fills the quantum
 * table, both through the same row reader. When the file cannot be opened for exclusive reading,
 * the load is skipped and both tables stay empty. Read errors are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OfficeOpenXml;
using SOCResources.Resources;

namespace SOCUtility.CpuSelectionDataBaseBuilder
{
    public class CpuSelectionDataBaseBuilder
    {
        /// <summary>
        /// Each entry is one spreadsheet row as eight cell strings, with null for a blank cell.
        /// </summary>
        List<List<string>> _premiumCpuDataBase;
        List<List<string>> _quantumCpuDataBase;

        public List<List<string>> PremiumCpuDataBase
        {
            get
            {
                return _premiumCpuDataBase;
            }
        }

        public List<List<string>> QuantumCpuDataBase
        {
            get
            {
                return _quantumCpuDataBase;
            }
        }

        /// <summary>
        /// Initialize must run first because the update methods add rows to these lists.
        /// </summary>
        public CpuSelectionDataBaseBuilder()
        {
            Initialize();
            UpdateDataBase();
        }

        void Initialize()
        {
            _premiumCpuDataBase = new List<List<string>>();
            _quantumCpuDataBase = new List<List<string>>();
        }

        void UpdateDataBase()
        {
            var filePath = AppDomain.CurrentDomain.BaseDirectory +
                           @"\Configuration\CpuSelectionMatrix\" +
                           ResourceLoader.GetResource("CpuSelectionMatrixFileName");
            var file = new FileInfo(filePath);
            // The probe opens the file with FileShare.None. Any IOException counts as locked, and
            // that includes a missing file or folder, since FileNotFoundException and
            // DirectoryNotFoundException derive from it; only a log line is then written.
            if (IsFileLocked(file))
            {
                LogManager.WriteMessage("Cpu selection File is locked");
                return;
            }
            // Premium is read before quantum. Each catches its own errors, so a failure in one
            // still lets the other load.
            var package = new ExcelPackage(file);
            UpdatePremiumDatabase(package.Workbook);
            UpdateQuantumDatabase(package.Workbook);
            package.Dispose();
        }

        bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                stream?.Close();
            }
            return false;
        }

        void UpdateQuantumDatabase(ExcelWorkbook workbook)
        {
            try
            {
                var worksheet = workbook?.Worksheets[1];
                UpdateList(_quantumCpuDataBase, worksheet);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("UpdateQuantumDatabase", "UpdateList", ex);
            }
        }

        void UpdatePremiumDatabase(ExcelWorkbook workbook)
        {
            try
            {
                var worksheet = workbook?.Worksheets[0];
                UpdateList(_premiumCpuDataBase, worksheet);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("CpuSelectionDataBaseBuilder", "UpdatePremiumDatabase", ex);
            }
        }

        void UpdateList(List<List<string>> list, ExcelWorksheet excelWorksheet)
        {
            try
            {
                var startCell = excelWorksheet?.Dimension?.Start;
                var endCell = excelWorksheet?.Dimension?.End;
                if (startCell != null && endCell != null)
                {
                    var startRow = startCell.Row;
                    var colString = startCell.Column;
                    // The first two rows of the used range and its first column are skipped: for a
                    // range starting at A1, data is read from row 3 onward in columns B to I.
                    for (var row = startRow + 2; row <= endCell.Row; row++)
                    {
                        List<string> itemList = new List<string>();
                        itemList.Add(excelWorksheet?.Cells[row, colString + 1]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 2]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 3]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 4]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 5]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 6]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 7]?.Value?.ToString());
                        itemList.Add(excelWorksheet?.Cells[row, colString + 8]?.Value?.ToString());

                        // Rows are appended as they are read. If a later row throws, rows already
                        // added stay in the list and the remaining rows are dropped.
                        list.Add(itemList);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("CpuSelectionDataBaseBuilder", "UpdateList", ex);
            }
        }
    }
}
