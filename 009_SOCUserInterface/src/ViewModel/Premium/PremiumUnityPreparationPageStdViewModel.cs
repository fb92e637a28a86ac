/*
 * Gives this page a fixed help text from the PremiumUnityPage1_10 application resource, whatever
 * argument is passed. The page is always valid and has an empty display name.
 */
using System;
using System.Windows;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.ViewModel.Premium
{
	class PremiumUnityPreparationPageStdViewModel : ConverterViewModelBase
	{
		public PremiumUnityPreparationPageStdViewModel() : base(null)
		{
		}

		public override string DisplayName => string.Empty;

		internal override bool IsValid() => true;

		public override void UpdateHelpInfo(string msg)
		{
			// The argument must be non-null, although its value is replaced immediately afterward.
			if (msg == null)
			{
				throw new ArgumentNullException(nameof(msg));
			}

			msg = Application.Current.Resources["PremiumUnityPage1_10"] as string;
			base.UpdateHelpInfo(msg);
		}
	}
}
