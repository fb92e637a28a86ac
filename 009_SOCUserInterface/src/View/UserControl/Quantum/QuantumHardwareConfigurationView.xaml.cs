/*
 * Copies the control's visibility into its QuantumHardwareConfigurationViewModel, so each
 * IsVisibleChanged event sets IsDialogVisible to match.
 */
using SOCUserInterface.ViewModel;
using SOCUserInterface.ViewModel.Quantum;
using System.Windows;

namespace SOCUserInterface.View.UserControl.Quantum
{
    /// <summary>
    /// Interaction logic for QuantumHardwareConfigurationView.xaml
    /// </summary>
    public partial class QuantumHardwareConfigurationView : System.Windows.Controls.UserControl
    {
        public QuantumHardwareConfigurationView()
        {
            InitializeComponent();
            IsVisibleChanged += QuantumHardwareConfigurationView_IsVisibleChanged;
        }

        private void QuantumHardwareConfigurationView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If DataContext is not this view model, the change is ignored, and a view model set
            // later learns the state only at the next change.
            var vm = DataContext as QuantumHardwareConfigurationViewModel;
            
            if (vm != null)
            {
                // Any NewValue that is not true, including a non-bool, counts as hidden.
                if (e.NewValue is bool && (bool)e.NewValue)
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
