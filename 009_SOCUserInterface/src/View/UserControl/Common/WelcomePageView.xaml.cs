namespace SOCUserInterface.View.UserControl.Common
{
    /// <summary>
    /// Wizard page 0 (WelcomePageViewModel): the Start button of the host begins the wizard.
    /// </summary>
    public partial class WelcomePageView : System.Windows.Controls.UserControl
    {
        public WelcomePageView()
        {
            InitializeComponent();
        }
    }
}
