/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML layout.
 */
namespace SOCUserInterface.View.UserControl.Premium
{
  /// <summary>
  /// Interaction logic for PremiumUnityPreparationPageStdView.xaml
  /// </summary>
  public partial class PremiumUnityPreparationPageStdView : System.Windows.Controls.UserControl
  {
    public PremiumUnityPreparationPageStdView()
    {
      // Builds the XAML-declared elements.
      InitializeComponent();
    }
  }
}
