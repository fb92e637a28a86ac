/*
 * Mirrors this WPF control's on-screen visibility into the bound view model's IsDialogVisible
 * flag, so the view model knows when its dialog is shown.
 */
using SOCUserInterface.ViewModel.Premium;
using System.Windows;

namespace SOCUserInterface.View.UserControl.Premium
{
  /// <summary>
  /// Interaction logic for PremiumHardwareConfigurationView.xaml
  /// </summary>
  public partial class PremiumHardwareConfigurationView : System.Windows.Controls.UserControl 
  {
    public PremiumHardwareConfigurationView()
    {
      InitializeComponent();
      IsVisibleChanged += PremiumHardwareConfigurationView_IsVisibleChanged;
    }
    private void PremiumHardwareConfigurationView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Any other DataContext, including null, leaves the flag untouched.
      if (DataContext is PremiumHardwareConfigurationViewModel vm)
      {
        // A new value that is not true clears the flag.
        if (e.NewValue is bool isVisible && isVisible)
        {
          vm.IsDialogVisible = true;
        }
        else
        {
          vm.IsDialogVisible = false;
        }
      }
    }
  }
}
