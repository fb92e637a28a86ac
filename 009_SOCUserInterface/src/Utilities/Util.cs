using System;
using System.IO;
using System.Windows;
using SOCResources.Resources;
using SOCUtility;

namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// File and message helpers of the licence windows.
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Reads the whole file. Returns null when it cannot be read; the error is logged.
        /// </summary>
        public static byte[] ReadData(string filePath)
        {
            try
            {
                return File.ReadAllBytes(filePath);
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("Util", "ReadData", exc);
                return null;
            }
        }

        /// <summary>
        /// Shows the message in an error box.
        /// </summary>
        public static void DisplayErrorMessage(string message)
        {
            MessageBox.Show(message, ResourceLoader.GetResourceStringValue("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
