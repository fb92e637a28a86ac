/*
 * Drives the quantum hardware configuration dialog entirely through messenger traffic. Setting
 * IsDialogVisible to true broadcasts Ok/Cancel captions, visibility flags and a request to clear
 * text boxes. The constructor subscribes to dialog-frame events. Ok clicks and Cancel or Close
 * clicks are relayed to QuantumHardwareConfigurationContentViewModel as model-update requests.
 */
using GalaSoft.MvvmLight.Messaging;
using SOCResources.Resources;
using SOCUserInterface.ViewModel.Common;
using SOCUtility.Common;
using System.Collections.Generic;

namespace SOCUserInterface.ViewModel.Quantum
{
    public class QuantumHardwareConfigurationViewModel : DialogFrameViewModel
    {
        #region Properties
        private bool _isDialogVisible;
        public bool IsDialogVisible
        {
            get
            {
                return _isDialogVisible;
            }
            set
            {
                _isDialogVisible = value;
                // Runs on every assignment, even when the value is unchanged, so each true
                // assignment re-sends all button messages.
                UpdateDialogButtons();
            }
        }
        private void UpdateDialogButtons()
        {
            // Hiding the dialog sends nothing, so buttons keep whatever state they last had.
            if (_isDialogVisible == true)
            {
                var buttonTextList = new List<string>
                {
                    ResourceLoader.GetResource("Ok") as string,
                    ResourceLoader.GetResource("Cancel") as string,
                };
                MessengerInstance.Send(buttonTextList, "UpdateButtonText");
                MessengerInstance.Send(new List<bool> { true, true }, "UpdateButtonVisibility");

                // Sent on the global default messenger rather than MessengerInstance, keyed by the
                // DialogFrameViewModel type token.
                Messenger.Default.Send(new List<bool> { true, true, true }, typeof(DialogFrameViewModel));
                MessengerInstance.Send("QuantumHardwareConfigurationViewModel", "UpdateCancleAndClose");
                MessengerInstance.Send("ClearTextBoxData", typeof(QuantumHardwareConfigurationViewModel));
            }
        }
        #endregion

        #region Constructors
        public QuantumHardwareConfigurationViewModel()
        {
            // Only string messages sent with the DialogFrameViewModel type token reach the
            // handler.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel),
                        param => HandleDialogFrameEvent(param));
        }
        #endregion

        #region event handler
        private void HandleDialogFrameEvent(string param)
        {
            if (StringUtility.IsEqual(param, "OkClickedQuantumHardwareConfigurationViewModel")) // The Ok button has been clicked
            {
                MessengerInstance.Send("UpdateModelOnOkClicked", typeof(QuantumHardwareConfigurationContentViewModel));
            }
            // Cancel and Close trigger the same model update.
            if (StringUtility.IsEqual(param, "HandlePostCancelClicked") || StringUtility.IsEqual(param, "HandlePostCloseClicked") )
            {
                MessengerInstance.Send("UpdateModelOnCancleClicked", typeof(QuantumHardwareConfigurationContentViewModel));
            }
        }
        #endregion
    }
}
