/*
 * Connects the drop-selection content to the shared dialog frame: it turns the frame's button
 * events into string messages for RioToEioDropSelectionContentViewModel and sets up the frame's
 * buttons when the dialog becomes visible. OK becomes "UpdateModelOnOkClicked", and cancel and
 * close both become "UpdateModelOnCancleClicked", so closing the dialog rolls the selection back
 * just as cancel does.
 */
using GalaSoft.MvvmLight.Messaging;
using SOCResources.Resources;
using SOCUserInterface.ViewModel.Common;
using SOCUtility.Common;
using System.Collections.Generic;

namespace SOCUserInterface.ViewModel.Quantum
{
    public class RioToEioDropSelectionViewModel : DialogFrameViewModel
    {
        #region Fields
        private bool _isDialogVisible;

        #endregion

        #region Properties
        /// <summary>
        /// The setter raises no change notification; setting it true reconfigures the frame
        /// buttons, and setting it false does nothing more.
        /// </summary>
        public bool IsDialogVisible
        {
            get
            {
                return _isDialogVisible;
            }

            set
            {
                _isDialogVisible = value;
                UpdateDialogButtons();
            }
        }
        #endregion

        #region Constructor
        public RioToEioDropSelectionViewModel()
        {
            // Receives the frame's button-event strings on the frame's type token.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel), (param) =>
            {
                this.HandleDialogFrameEvent(param);
            });
        }
        #endregion

        #region Methods
        void HandleDialogFrameEvent(string param)
        {
            if (StringUtility.IsEqual(param, "OkClicked"))
            {
                MessengerInstance.Send<string>("UpdateModelOnOkClicked", typeof(RioToEioDropSelectionContentViewModel));
            }

            // Close is handled the same way as cancel.
            if (StringUtility.IsEqual(param, "HandlePostCancelClicked") || StringUtility.IsEqual(param, "HandlePostCloseClicked"))
            {
                MessengerInstance.Send<string>("UpdateModelOnCancleClicked", typeof(RioToEioDropSelectionContentViewModel));
            }
        }

        private void UpdateDialogButtons()
        {
            if (_isDialogVisible)
            {
                List<string> buttonTextList;
                // Labels are looked up as the resources Ok and Cancel; the as-casts give null for
                // a resource that is not a string.
                buttonTextList = new List<string> { ResourceLoader.GetResource("Ok") as string, ResourceLoader.GetResource("Cancel") as string };
                MessengerInstance.Send<List<string>>(buttonTextList, "UpdateButtonText");

                List<bool> listButton;
                listButton = new List<bool> { true, true };
                MessengerInstance.Send<List<bool>>(listButton, "UpdateButtonVisibility");

                List<bool> flagList;
                flagList = new List<bool> { true, true, true };
                // These three true flags go to the frame's type token through the default
                // messenger instead of MessengerInstance.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<List<bool>>(flagList, typeof(DialogFrameViewModel));

                MessengerInstance.Send<string>(nameof(RioToEioDropSelectionViewModel), "UpdateCancleAndClose");
            }
        }
        #endregion
    }
}
