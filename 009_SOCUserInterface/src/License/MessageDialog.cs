using System.Windows;

namespace SOCUserInterface.License
{
    /// <summary>
    /// The message box of the licence windows.
    /// </summary>
    public static class MessageDialog
    {
        /// <summary>
        /// Shows the message with its caption, as an error or an information box.
        /// </summary>
        public static void Show(string message, string caption, MessageDialogType type)
        {
            MessageBox.Show(message, caption, MessageBoxButton.OK,
                type == MessageDialogType.Error ? MessageBoxImage.Error : MessageBoxImage.Information);
        }
    }
}
