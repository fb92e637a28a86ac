/*
 * Shows the PremiumUnityPage1_10 application resource as this page's help text, ignoring the
 * argument. The page is always valid and has an empty display name.
 */
using System.Windows;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.ViewModel.Premium
{
	class PremiumUnityPreparationPageViewModel : ConverterViewModelBase
	{
		public PremiumUnityPreparationPageViewModel() : base(null)
		{
		}
		public override string DisplayName => string.Empty;
	
		internal override bool IsValid() => true;

		public override void UpdateHelpInfo(string msg)
		{
			// A null argument is accepted here, and a missing resource passes null on.
			msg = Application.Current.Resources["PremiumUnityPage1_10"] as string;
			base.UpdateHelpInfo(msg);
		}
	}
}
