/*
 * Progress dialog shown inside the shared dialog frame. Setting IsDialogVisible to true sends the
 * frame its OK and Cancel labels, makes both buttons visible and records this dialog's name. While
 * the dialog is visible, it reacts to the frame's "OkClicked" message. Its close, cancel and OK
 * overrides defer to the base, which returns true. Its two header properties use their own backing
 * fields, apart from the frame's HeaderText.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using SOCResources;
using SOCUserInterface.Utilities;
using SOCUtility.Common;

namespace SOCUserInterface.ViewModel.Common
{
    public class ProgressIndicatorDialogViewModel : DialogFrameViewModel
    {
        #region Constructors

        public ProgressIndicatorDialogViewModel()
        {
            // The base constructor has already run InitializeCommands; this second call replaces
            // the three commands with new instances.
            InitializeCommands();
            // DialogFrameViewModel sends its button-click strings with its own type as token, so
            // every dialog built on the frame receives them.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel),
                param => { HandleDialogFrameEvent(param); });
        }

        private void HandleDialogFrameEvent(string param)
        {
            // The frame is shared, so click messages are ignored unless this dialog is the one
            // being shown.
            if (!isDialogVisible)
            {
                return;
            }

            if (StringUtility.IsEqual(param, "OkClicked"))
            {
                OkClicked();
            }
        }

        private void OkClicked()
        {

        }

        #endregion

        #region Base Class Methods Overriden
        /// <summary>
        /// Close action for dialog
        /// </summary>
        /// <returns>true to close</returns>
        protected override bool PerformCloseAction()
        {
            return base.PerformCloseAction();
        }

        /// <summary>
        /// Close action for dialog
        /// </summary>
        /// <returns>true to close</returns>
        protected override bool PerformCancelAction()
        {
            return base.PerformCancelAction();
        }

        /// <summary>
        /// Close action for dialog
        /// </summary>
        /// <returns>true to close</returns>
        protected override bool PerformOkAction()
        {
            return base.PerformOkAction();
        }

        #endregion


        #region Public Methods
        /// <summary>
        /// Gets and sets the expander header
        /// </summary>
        public string ExpanderHeader
        {
            get { return expanderHeader; }
            set
            {
                expanderHeader = value;
                RaisePropertyChanged("ExpanderHeader");
            }
        }
       
        /// <summary>
        /// Gets and sets the progress header text
        /// </summary>
        public string ProgressTxtHeader
        {
            get { return progressTxtHeader; }
            set
            {
                progressTxtHeader = value;
                RaisePropertyChanged("ProgressTxtHeader");
            }
        }
        #endregion

        #region Properties

        private string progressTxtHeader = "Progress...";
        private string expanderHeader = "View Detail...";
        private bool isDialogVisible;

        public bool IsDialogVisible
        {
            get { return isDialogVisible; }
            set
            {
                isDialogVisible = value;
                // Only a change to true reconfigures the frame; setting false sends nothing and
                // raises no change notification.
                if (isDialogVisible)
                {
                    // List order matters: the frame takes the first entry as the OK label and the
                    // second as the Cancel label.
                    MessengerInstance.Send(new List<string>() { Application.Current.Resources["Ok"] as string, Application.Current.Resources["Cancel"] as string }, "UpdateButtonText");
                    MessengerInstance.Send(new List<bool>() { true, true }, "UpdateButtonVisibility");
                    // The frame compares this name only with other dialog names, so its OK handler
                    // falls through to the generic "OkClicked" message that this class listens
                    // for.
                    MessengerInstance.Send("ProgressIndicatorDialogViewModel", "UpdateCancleAndClose");
                  
                }
            }

        }
        #endregion
    }
}
