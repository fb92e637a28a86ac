/*
 * Gives this page a fixed help text from the PremiumPL7Page1_6 application resource, whatever
 * argument is passed. The page is always valid and has an empty display name.
 */
using System;
using System.Windows;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.ViewModel.Premium
{
	class PremiumPL7PreparationPage1StdViewModel : ConverterViewModelBase
	{
		public PremiumPL7PreparationPage1StdViewModel() : base(null)
		{
		}

		public override string DisplayName => string.Empty;

		internal override bool IsValid() => true;

		public override void UpdateHelpInfo(string msg)
		{
			// The null check only guards the argument, whose value is then discarded.
			if (msg == null)
			{
				throw new ArgumentNullException(nameof(msg));
			}
			msg = Application.Current.Resources["PremiumPL7Page1_6"] as string;
			base.UpdateHelpInfo(msg);
		}
	}
}
