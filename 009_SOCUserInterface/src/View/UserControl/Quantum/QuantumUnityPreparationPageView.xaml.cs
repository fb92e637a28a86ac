/*
 * Code-behind for a WPF user control that only loads its XAML.
 */
namespace SOCUserInterface.View.UserControl.Quantum
{
  /// <summary>
  /// Interaction logic for QuantumUnityPreparationPageView.xaml
  /// </summary>
  public partial class QuantumUnityPreparationPageView : System.Windows.Controls.UserControl
  {
    public QuantumUnityPreparationPageView()
    {
      // Builds the XAML-declared element tree.
      InitializeComponent();
    }
  }
}
