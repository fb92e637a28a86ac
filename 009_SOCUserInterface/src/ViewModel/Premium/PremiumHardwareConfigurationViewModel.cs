/*
 * Shows the hardware-configuration dialog and relays its button clicks over the MVVM Light
 * messenger. Setting IsDialogVisible to true broadcasts the button texts, the button visibility
 * and reset notices. Button clicks arrive as string keys tokened with DialogFrameViewModel, and
 * become update messages for PremiumHardwareConfigurationContentViewModel.
 */
using SOCUserInterface.ViewModel.Common;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using SOCResources.Resources;
using SOCUtility.Common;

namespace SOCUserInterface.ViewModel.Premium
{
	public class PremiumHardwareConfigurationViewModel : DialogFrameViewModel
	{
		private bool _isDialogVisible;

		/// <summary>
		///     Determines if the Dialog is visible.
		/// </summary>
		public bool IsDialogVisible
		{
			get { return _isDialogVisible; }
			set
			{
				_isDialogVisible = value;
				// Every set that leaves the dialog visible re-sends the button messages, even if
				// the value did not change.
				UpdateDialogButtons();
			}
		}

		/// <summary>
		/// Handle the button visibility and text
		/// </summary>
		private void UpdateDialogButtons()
		{
			// Hiding the dialog sends nothing, so the button settings from the last time it was
			// shown stay in place.
			if (!_isDialogVisible) return;
			MessengerInstance.Send(
					new List<string>
					{
						ResourceLoader.GetResource("Ok") as string,
						ResourceLoader.GetResource("Cancel") as string
					},
					"UpdateButtonText");

			MessengerInstance.Send(
					new List<bool>
					{
						true, true
					},
					"UpdateButtonVisibility");

			// This list goes through Messenger.Default with a type token, while the other messages
			// in this method use MessengerInstance with string tokens.
			Messenger.Default.Send(
					new List<bool>
					{
						true, true, true
					},
					typeof(DialogFrameViewModel));

			// The token keeps its spelling as written, so receivers must register with exactly
			// this string.
			MessengerInstance.Send(typeof(PremiumHardwareConfigurationViewModel).Name, "UpdateCancleAndClose");
			MessengerInstance.Send("ClearTextBoxData", typeof(PremiumHardwareConfigurationViewModel));
		}

		/// <summary>
		/// Standard class constructor.
		/// </summary>
		public PremiumHardwareConfigurationViewModel()
		{
			// This registration lasts for the lifetime of the instance, so clicks are handled even
			// while the dialog is hidden.
			MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel),
					param => HandleDialogFrameEvent(param));
		}

		/// <summary>
		/// Handle the Ok and Cancel/Close button click.
		/// </summary>
		/// <param name="param">Name/key of the button clicked</param>
		private void HandleDialogFrameEvent(string param)
		{
			if (StringUtility.IsEqual(param, "OkClickedPremiumHardwareConfigurationViewModel"))
			{
				MessengerInstance.Send("UpdateModelOnOkClicked", typeof(PremiumHardwareConfigurationContentViewModel));
			}

			// Cancel and Close both revert through the same message.
			if (StringUtility.IsEqual(param, "HandlePostCancelClicked") || (StringUtility.IsEqual(param, "HandlePostCloseClicked")))
			{
				MessengerInstance.Send("UpdateModelOnCancleClicked", typeof(PremiumHardwareConfigurationContentViewModel));
			}
		}

	}
}
