/*
 * Code-behind for a WPF user control whose only work is loading the content declared in its XAML.
 */
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Premium
{
    /// <summary>
    /// Interaction logic for PremiumHardwareConfigurationContent.xaml
    /// </summary>
    public partial class PremiumHardwareConfigurationContent : System.Windows.Controls.UserControl
    {
        public PremiumHardwareConfigurationContent()
        {
            // Builds and connects the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
