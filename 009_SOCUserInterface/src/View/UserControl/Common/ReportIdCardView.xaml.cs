using System.Windows;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.View.UserControl.Common
{
    /// <summary>
    /// Interaction logic for ReportIdCardView.xaml
    /// </summary>
    public partial class ReportIdCardView : System.Windows.Controls.UserControl
    {
        public ReportIdCardView()
        {
            InitializeComponent();
            IsVisibleChanged += ReportIdCardView_IsVisibleChanged;
        }

        /// <summary>
        /// Copies this control's visibility into IsDialogVisible, which sends the dialog's button
        /// texts and states.
        /// </summary>
        private void ReportIdCardView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is ReportIdCardViewModel viewModel)
            {
                viewModel.IsDialogVisible = e.NewValue is bool && (bool)e.NewValue;
            }
        }
    }
}
