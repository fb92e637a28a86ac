using System.Windows;
using System.Windows.Input;


namespace SOCUserInterface.License
{
    /// <summary>
    /// Interaction logic for UpgradeProduct.xaml
    /// </summary>
    public partial class UpgradeProduct : Window
    {
        //Constructor Of UpgradeProduct Form
        public UpgradeProduct()
        {

            InitializeComponent();
            // Online is the default choice.
            radioButtonOnline.IsChecked = true;
        }

        /// <summary>
        /// This Event is Generated when user click on OK Button
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {

            this.IsOkSelected = false;
            // An unset radio button reads as false. Offline is checked first, and if neither is
            // set, nothing opens.
            this.IsOfflineActivation = radioButtonOffline.IsChecked.GetValueOrDefault();
            this.IsOnlineActivation = radioButtonOnline.IsChecked.GetValueOrDefault();

            if (IsOfflineActivation)
            {
                OfflineActivation offlineActivationWindow = new OfflineActivation();
                // ShowDialog blocks until the child closes. OK leaves this window open, though a
                // successful online activation closes it.
                offlineActivationWindow.ShowDialog();
            }
            else if (IsOnlineActivation)
            {
                OnlineActivation onlineActivationWindow = new OnlineActivation();
                SOCUtility.LogManager.WriteMessage("UpgradeProduct --> buttonOK_Click : OnlineActivation is loaded");
                onlineActivationWindow.ShowDialog();
            }
        }

        /// <summary>
        /// This Event is Generated when user will click on Cancel button
        /// </summary>
        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.IsOkSelected = false;
            this.Close();

        }

        /// <summary>
        /// Closes the window when the Escape key is pressed
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }

        }
        public bool IsOkSelected { get; set; }
        public bool IsOfflineActivation { get; private set; }
        public bool IsOnlineActivation { get; private set; }

    }
}
