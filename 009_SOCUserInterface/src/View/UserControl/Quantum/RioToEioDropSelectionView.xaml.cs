/*
 * Keeps the bound view model's IsDialogVisible flag in step with whether this WPF control is
 * visible, by handling IsVisibleChanged once the XAML content loads.
 */
using SOCUserInterface.ViewModel.Quantum;
using System.Windows;
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Quantum
{
  /// <summary>
  /// Interaction logic for RioToEioDropSelectionView.xaml
  /// </summary>
  public partial class RioToEioDropSelectionView : System.Windows.Controls.UserControl
  {
    public RioToEioDropSelectionView()
    {
      InitializeComponent();
      IsVisibleChanged += RioToEioDropSelectionView_IsVisibleChanged;
    }
    private void RioToEioDropSelectionView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The DataContext is read on each change, so a later swap is picked up; null is ignored.
      if (DataContext is RioToEioDropSelectionViewModel vm)
      {
        // Only a true new value sets the flag.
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
