using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using SOCResources;
using SOCUtility.Common;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Save prompt on the shared frame. While visible, it relabels OK and Cancel with the save and
    /// don't-save texts and turns a click on the save button into a "PerformSave" message.
    /// </summary>
    public class SaveDialogViewModel : DialogFrameViewModel
    {
        private bool isDialogVisible;
        public SaveDialogViewModel()
        {
            // Uses the same token the frame uses for its click strings, so every instance receives
            // them.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel),
                param => { HandleDialogFrameEvent(param); });
        }
        /// <summary>
        /// Handles the Button click event by from Dialog Frame View Model
        /// </summary>
        /// <param name="param">
        /// Identifier string to identify the button Clicked
        /// </param>
        private void HandleDialogFrameEvent(string param)
        {
            // The frame is shared, so clicks meant for other dialogs are dropped unless this
            // prompt is visible. Only the save (OK) button saves; don't-save and close do not.
            if (IsDialogVisible && StringUtility.IsEqual(param, "OkClicked"))
            {
                MessengerInstance.Send("PerformSave", typeof(SaveDialogViewModel));

            }
        }

        public bool IsDialogVisible
        {
            get { return isDialogVisible; }
            set
            {
                isDialogVisible = value;
                RaisePropertyChanged("IsDialogVisible");
                UpdateDialogButtons();
            }
        }
        /// <summary>
        /// Update the Buttons on Dialog
        /// </summary>
        private void UpdateDialogButtons()
        {
            // Setting false sends nothing; the frame keeps the save labels until another view
            // model replaces them.
            if (isDialogVisible)
            {
                // ok, not ok
                MessengerInstance.Send(new List<string>() { Application.Current.Resources["SaveTxt"] as string, Application.Current.Resources["SaveNotTxt"] as string }, "UpdateButtonText");
                MessengerInstance.Send(new List<bool>() { true, true }, "UpdateButtonVisibility");
                // Enables Close and Cancel. With only two entries, the OK enabled state is left as
                // it was.
                MessengerInstance.Send(new List<bool>() { true, true }, typeof(DialogFrameViewModel));
                // This route name matches none of the frame's branches. Cancel hides the frame for
                // this prompt only because of the don't-save label.
                MessengerInstance.Send("SaveDialogViewModel", "UpdateCancleAndClose");
            }
        }
    }
}
