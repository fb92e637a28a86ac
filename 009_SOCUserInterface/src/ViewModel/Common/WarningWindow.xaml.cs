/*
 * Confirmation dialog whose OK button stays disabled until the read checkbox is ticked. After the
 * window closes, callers read the public IsOkPressed field: only the OK button sets it to true,
 * while Cancel or closing the window leaves it false.
 */
using System.Windows;
using System.Windows.Controls;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Interaction logic for WarningWindow.xaml
    /// </summary>
    public partial class WarningWindow
    {
        public bool IsOkPressed;
        public WarningWindow()
        {
            InitializeComponent();
            OkButton.IsEnabled = false;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset on every load, so a reused window starts as not confirmed.
            IsOkPressed = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IsOkPressed = true;
            Close();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the indeterminate (null) state is treated like
            // unchecked and disables OK.
            if (ReadCheckBox.IsChecked != null && (bool) ReadCheckBox.IsChecked)
            {
                OkButton.IsEnabled = true;
            }
            else
            {
                OkButton.IsEnabled = false;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching IsOkPressed, so it stays false as set on load.
            Close();
        }
    }
}
