/*
 * Code-behind for a WPF user control whose only work is loading its XAML-declared content.
 */
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Quantum
{
    /// <summary>
    /// Interaction logic for RioToEioDropSelectionContent.xaml
    /// </summary>
    public partial class RioToEioDropSelectionContent : System.Windows.Controls.UserControl
    {
        public RioToEioDropSelectionContent()
        {
            // Creates and connects the XAML-declared elements.
            InitializeComponent();
        }
    }
}
