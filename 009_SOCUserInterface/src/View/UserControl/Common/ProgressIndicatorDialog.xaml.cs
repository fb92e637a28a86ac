/*
 * Code-behind for a progress dialog that tells its frame's view model which dialog type it hosts
 * and copies the control's visibility into its own view model.
 */
using System.Windows;
using System.Windows.Controls;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.View.UserControl.Common
{
	public partial class ProgressIndicatorDialog
	{
		public ProgressIndicatorDialog()
		{
			InitializeComponent();
			// Skipped silently if the frame's DataContext is another type.
			if( ProgressIndicatorFrame.DataContext is DialogFrameViewModel dialogFrameViewModel)
			{
				dialogFrameViewModel.DialogType = typeof(ProgressIndicatorDialogViewModel);
			}
			IsVisibleChanged += ProgressIndicatorDialog_IsVisibleChanged;
		}

		private void ProgressIndicatorDialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (DataContext is ProgressIndicatorDialogViewModel viewModel)
			{
				if ((bool)e.NewValue)
				{
					viewModel.IsDialogVisible = true;
				}
				else
				{
					viewModel.IsDialogVisible = false;
				}
			}
		}
	}
}
