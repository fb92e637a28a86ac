/*
 * Records whether the user confirmed in a license selection window: the OK and Cancel handlers set
 * IsOkSelected and then close the window. The caller reads the flag after the window closes;
 * closing it any other way leaves the flag unchanged, false by default.
 */
using System.Windows;

namespace SOCUserInterface.License
{
    /// <summary>
    /// Logique d'interaction pour LicenseSelection.xaml
    /// </summary>
    public partial class LicenseSelection : Window
    {
        #region public properties

        public bool IsOkSelected { get; set; }
        #endregion

        #region constructors

        public LicenseSelection()
        {
            InitializeComponent();
        }

        #endregion

        #region private methods

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            IsOkSelected = true;
            Close();
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            IsOkSelected = false;
            Close();
        }
        #endregion
    }
}
