/*
 * Code-behind for a WPF user control that only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Premium
{
    /// <summary>
    /// Interaction logic for PremiumPL7PreparationPage1StdView.xaml
    /// </summary>
    public partial class PremiumPL7PreparationPage1StdView : System.Windows.Controls.UserControl
  {
    public PremiumPL7PreparationPage1StdView()
    {
      // Creates the XAML-declared elements.
      InitializeComponent();
    }
  }
}
