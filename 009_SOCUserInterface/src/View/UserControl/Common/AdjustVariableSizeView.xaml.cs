using System.Windows;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.View.UserControl.Common
{
    /// <summary>
    /// Interaction logic for AdjustVariableSizeView.xaml
    /// </summary>
    public partial class AdjustVariableSizeView : System.Windows.Controls.UserControl
    {
        public AdjustVariableSizeView()
        {
            InitializeComponent();
            IsVisibleChanged += AdjustVariableSizeView_IsVisibleChanged;
        }

        /// <summary>
        /// Copies this control's visibility into IsDialogVisible, which sends the dialog's button
        /// texts and states.
        /// </summary>
        private void AdjustVariableSizeView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is AdjustVariableSizeViewModel viewModel)
            {
                viewModel.IsDialogVisible = e.NewValue is bool && (bool)e.NewValue;
            }
        }
    }
}
