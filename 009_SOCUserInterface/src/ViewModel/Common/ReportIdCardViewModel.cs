/*
 * Controls the frame of the report ID card dialog. When made visible it asks
 * ReportIDCardContentViewModel to load the saved texts, then sets up a single Ok button. While the
 * dialog is visible it turns the frame's "OkClicked" event into a save request to that same
 * content view model.
 */
using System.Collections.Generic;
using SOCResources.Resources;
using SOCUtility.Common;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Report IDCard ViewModel
    /// </summary>
    public class ReportIdCardViewModel : DialogFrameViewModel
    {
        private bool _isDialogVisible;

        public bool IsDialogVisible
        {
            get => _isDialogVisible;
            set
            {
                _isDialogVisible = value;
                // Setting false only stores the flag; nothing is sent and no change is raised.
                if (value)
                {
                    UpdateDialogInformation();
                    UpdateDialogButtons();
                }
            }
        }
        
        private void UpdateDialogInformation()
        {
            MessengerInstance.Send<string>("UpdateReportIDInformation", typeof(ReportIDCardContentViewModel));
        }


        /// <summary>
        /// Update the buttons of the dialog
        /// </summary>
        private void UpdateDialogButtons()
        {
            if (_isDialogVisible)
            {
                List<string> btnText = new List<string> { ResourceLoader.GetResource("Ok") as string };
                MessengerInstance.Send<List<string>>(btnText, "UpdateButtonText");
                // Only one button text is sent; the false flag hides the second button.
                List<bool> btnVisible = new List<bool>()
                    { true, false };
                MessengerInstance.Send<List<bool>>(btnVisible, "UpdateButtonVisibility");
                MessengerInstance.Send<string>("ReportIdCardViewModel", "UpdateCancleAndClose");
            }
        }

        public ReportIdCardViewModel()
        {
            // Dialog-frame events under this token also reach other dialogs' view models, so the
            // handler ignores them while this dialog is hidden.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel),
                param=> { HandleDialogFrameEvent(param); });

        }
        private void HandleDialogFrameEvent(string param)
        {
            if (!_isDialogVisible)
                return;            
            if (StringUtility.IsEqual(param, "OkClicked"))
            {
                OkClicked();
            }
        }

        private void OkClicked()
        {
            if (IsDialogVisible)
            {
                MessengerInstance.Send<string>("UpdateReportIDInSettingFile", typeof(ReportIDCardContentViewModel));
            }
        }
    }
}
