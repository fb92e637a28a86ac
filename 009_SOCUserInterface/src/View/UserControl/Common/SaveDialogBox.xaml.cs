/*
 * Code-behind that keeps the save dialog view model's IsDialogVisible flag in step with the
 * control's actual visibility.
 */
using System.Windows;
using System.Windows.Controls;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.View.UserControl.Common
{
	public partial class SaveDialogBox
	{
		public SaveDialogBox()
		{
			InitializeComponent();
			IsVisibleChanged += SaveDialog_IsVisibleChanged;
		}

        private void SaveDialog_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
			// A DataContext of any other type, or null, leaves the change unrecorded.
			if (DataContext is SaveDialogViewModel saveDialogBoxViewModel)
			{
				if ((bool)e.NewValue)
				{
					saveDialogBoxViewModel.IsDialogVisible = true;
				}
				else
				{
					saveDialogBoxViewModel.IsDialogVisible = false;
				}
			}
		}
    }
}
