/*
 * Code-behind that gives the convert button keyboard focus once the control has loaded.
 */
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Common
{
    public partial class ConvertView
    {
		public ConvertView()
		{
			InitializeComponent();
			Loaded += ConvertView_Loaded;
		}

		private void ConvertView_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			ConvertButton.Focus();
		}
	}
}
