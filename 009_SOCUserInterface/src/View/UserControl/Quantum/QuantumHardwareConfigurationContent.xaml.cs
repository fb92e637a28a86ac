/*
 * Code-behind for a user control whose only logic is loading its XAML layout in the constructor.
 */
namespace SOCUserInterface.View.UserControl.Quantum
{
    /// <summary>
    /// Interaction logic for QuantumHardwareConfigurationContent.xaml
    /// </summary>
    public partial class QuantumHardwareConfigurationContent : System.Windows.Controls.UserControl
    {
        public QuantumHardwareConfigurationContent()
        {
            InitializeComponent();
        }
    }
}
