/*
 * Code-behind for a WPF user control that only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Quantum
{
    /// <summary>
    /// Interaction logic for QuantumNonUnityPreparationPage1View.xaml
    /// </summary>
    public partial class QuantumNonUnityPreparationPage1View : System.Windows.Controls.UserControl
  {
    public QuantumNonUnityPreparationPage1View()
    {
      // Creates the elements declared in the XAML.
      InitializeComponent();
    }
  }
}
