/*
 * Shows the PremiumPL7Page1_6 application resource as this page's help text, ignoring the
 * argument. The page is always valid and has an empty display name.
 */
using System.Windows;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.ViewModel.Premium
{
	class PremiumPL7PreparationPage1ViewModel : ConverterViewModelBase
	{
		public PremiumPL7PreparationPage1ViewModel() : base(null)
		{
		}

		public override void UpdateHelpInfo(string msg)
		{
			// A missing or non-string resource hands null to the base.
			msg = Application.Current.Resources["PremiumPL7Page1_6"] as string;
			base.UpdateHelpInfo(msg);
		}
		internal override bool IsValid() => true;

		public override string DisplayName => string.Empty;
	}
}
