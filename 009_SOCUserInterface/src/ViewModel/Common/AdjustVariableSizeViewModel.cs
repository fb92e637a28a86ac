/*
 * Controls the frame of the variable-size dialog. Making it visible sets Ok and Cancel buttons and
 * tells the content view model to snapshot its buffers, so a later cancel or close can restore
 * them.
 */
using System.Collections.Generic;
using SOCResources.Resources;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Adjust VariableSize ViewModel
    /// </summary>
    public class AdjustVariableSizeViewModel: DialogFrameViewModel
    {
        private bool _isDialogVisible;

        public bool IsDialogVisible
        {
            get => _isDialogVisible;
            set
            {
                // Setting false only stores the flag; no change notification is raised and nothing
                // is sent.
                _isDialogVisible = value;
                UpdateDialogButtons();
            }
        }

        private void UpdateDialogButtons()
        {
            if (_isDialogVisible)
            {
                List<string> btnText = new List<string>
                    { ResourceLoader.GetResource("Ok") as string, ResourceLoader.GetResource("Cancel") as string };
                MessengerInstance.Send<List<string>>(btnText, "UpdateButtonText");
                List<bool> btnVisible = new List<bool>()
                    { true, true };
                MessengerInstance.Send<List<bool>>(btnVisible, "UpdateButtonVisibility");
                // Sent as the dialog opens, so the snapshot holds the values to restore if the
                // edits are cancelled.
                MessengerInstance.Send<string>("HistoryValues", typeof(AdjustVariableSizeContentViewModel));
                MessengerInstance.Send<string>("AdjustVariableSizeViewModel", "UpdateCancleAndClose");
            }
        }
    }
}
