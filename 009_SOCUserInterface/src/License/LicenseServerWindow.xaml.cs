/*
 * Modal WPF picker for one of three fixed license server labels: the constructor binds and
 * preselects the list, OK stores the chosen label and ends ShowDialog with true, Cancel ends it
 * with false.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace SOCUserInterface.License
{
    public partial class LicenseServerWindow : Window
    {
        public ObservableCollection<string> ServerUrls { get; set; }
        /// <summary>
        /// Stays null unless OK is clicked with an item selected.
        /// </summary>
        public string SelectedServer { get; private set; }

        public LicenseServerWindow()
        {
            InitializeComponent();
            ServerUrls = new ObservableCollection<string>
            {
                "PROD",
                "PRE PROD",
                "DEV"
            };

            ServerListBox.ItemsSource = ServerUrls;
            // With index 0 preselected, OK without any click yields "PROD".
            ServerListBox.SelectedIndex = 0;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, OK does nothing and the dialog stays open.
            if (ServerListBox.SelectedItem != null)
            {
                SelectedServer = ServerListBox.SelectedItem.ToString();
                DialogResult = true;
                Close();
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
