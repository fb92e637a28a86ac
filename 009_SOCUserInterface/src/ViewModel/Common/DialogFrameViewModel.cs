using System;
using System.Collections.Generic;
using SOCUserInterface.Utilities;
using SOCUtility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using SOCUtility.Common;
using SOCResources;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Shared frame for all dialogs. Other view models drive it only through the messenger: a
    /// NotificationMessage sets the header, and token-keyed lists set button labels, visibility and
    /// enabled state. Button clicks go back out as strings with typeof(DialogFrameViewModel) as
    /// token.
    /// </summary>
    public class DialogFrameViewModel : ViewModelBase
    {
        #region Member Variables

        private string parentName;
        private String headerText = "abc";
        private bool isCloseButtonEnabled;
        private bool isOkEnabled;
        private bool isCancelEnabled;
        private Visibility isOkVisible;
        private Visibility isCancelVisible;
        /// <summary>
        /// These labels are read when the instance is created, so Application.Current and its
        /// resources must exist by then. A missing or non-string key leaves the label null.
        /// </summary>
        private String okTxt = Application.Current.Resources["Ok"] as string;
        private String cancelTxt = Application.Current.Resources["Cancel"] as string;
        private Visibility _customProgressVisibility = Visibility.Hidden;
        /// <summary>
        /// Names the dialog whose route-specific messages Close, Cancel and Ok send. It must stay
        /// non-null because those handlers call Equals on it. Empty matches no route.
        /// </summary>
        private string _cancleAndCloseText = String.Empty;

        #endregion

        #region Command Properties

        public RelayCommand CloseCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        public RelayCommand OkCommand { get; set; }

        public Visibility CustomProgressVisibility
        {
            get { return _customProgressVisibility; }
            set
            {
                _customProgressVisibility = value;
                RaisePropertyChanged("CustomProgressVisibility");
            }

        }

        #endregion


        #region Constructor

        /// <summary>
        /// The constructor should always initialize the command properties just in case
        /// no override for this method / the command properties are used.
        /// </summary>
        public DialogFrameViewModel()
        {
            // Any NotificationMessage, from any sender and without a token, replaces the header of
            // every live instance, subclasses included.
            Messenger.Default.Register<NotificationMessage>(this, NotificationMessageReceived);

            // to enable / disable buttons on the view
            MessengerInstance.Register<List<bool>>(this, typeof(DialogFrameViewModel),
                param => { UpdateButtonStatus(param); });

            // Element 0 labels OK and element 1 labels Cancel; extra elements are ignored.
            MessengerInstance.Register<List<string>>(this, "UpdateButtonText", param => { UpdateButtonText(param); });


            // Same layout as the label list: element 0 is OK and element 1 is Cancel.
            MessengerInstance.Register<List<bool>>(this, "UpdateButtonVisibility",
                param => { UpdateButtonVisibility(param); });

            // Update the custom progress visibility
            MessengerInstance.Register<bool>(this, typeof(ConvertViewModel),
                param => { UpdateCustomProgressVisibility(param); });

            // This is a virtual call from the constructor. An override runs before the derived
            // constructor body, so it must not rely on state set there.
            InitializeCommands();

            // The value kept here stays in force until the next message; nothing in this class
            // resets it.
            MessengerInstance.Register<string>(this, "UpdateCancleAndClose", param => { UpdateCancleAndClose(param); });
        }

        #endregion

        #region Private Methods

        private void UpdateCancleAndClose(string param)
        {
            // Null is ignored so the route field never becomes null.
            if (param != null)
            {
                _cancleAndCloseText = param;
            }
        }

        /// <summary>
        /// Updates the customized progress visibility.
        /// </summary>
        /// <param name="param"></param>
        private void UpdateCustomProgressVisibility(bool param)
        {
            // Hidden rather than Collapsed, so the panel keeps its layout space.
            CustomProgressVisibility = param ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Method with parameter is used to update the button visibility.
        /// The parameter should be a list of bool values, where the value of 
        /// the first bool will give updates on Ok button and second bool will
        /// give updates on Cancel button.
        /// </summary>
        /// <param name="param">List of bools</param>
        private void UpdateButtonVisibility(List<bool> param)
        {
            // List of bools are sent as an parameter. First parameter should be the Ok button 
            // and second parameter should be the Cancel button

            for (int i = 0; i < param.Count; i++)
            {
                // Only indexes 0 and 1 are used. A one-element list changes OK alone, an empty
                // list changes nothing, and a null list throws at the Count check.
                switch (i)
                {
                    case 0:
                        IsOkVisible = param[0] ? Visibility.Visible : Visibility.Hidden;
                        break;
                    case 1:
                        IsCancelVisible = param[1] ? Visibility.Visible : Visibility.Hidden;
                        break;
                }
            }
        }

        /// <summary>
        /// Method with parameter is used to update the button labels.
        /// The parameter should be a list of string values, where the value of 
        /// the first string will update the Ok button and second string will
        /// update the Cancel button.
        /// </summary>
        /// <param name="param">List of strings</param>
        private void UpdateButtonText(List<string> param)
        {
            // List of strings are sent as an parameter. First parameter should be the Ok button 
            // and second parameter should be the Cancel button

            for (int i = 0; i < param.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        // Values are applied without checks, so a null entry blanks the label.
                        OkText = param[0];
                        break;
                    case 1:
                        CancelText = param[1];
                        break;
                }
            }
        }

        #endregion

        #region Virtual Methods

        /// <summary>
        /// This can be overridden in the child class to create a child class specific 
        /// initialization of the delegate commands.
        /// </summary>
        public virtual void InitializeCommands()
        {
            // No CanExecute is supplied. Whether a button can be clicked comes from the
            // IsOkEnabled, IsCancelEnabled and IsCloseButtonEnabled bindings.
            CloseCommand = new RelayCommand(CloseDialog);
            CancelCommand = new RelayCommand(CancelDialog);
            OkCommand = new RelayCommand(OkDialog);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets / sets the Parents Name
        /// </summary>
        public string ParentName
        {
            get { return parentName; }
            set
            {
                parentName = value;
                RaisePropertyChanged("ParentName");
            }
        }

        /// <summary>
        /// Gets and sets Label text on the "Ok" button
        /// </summary>
        public string OkText
        { get { return okTxt; } set { okTxt = value; RaisePropertyChanged("OkText"); } }

        /// <summary>
        /// Gets and sets label text on the "Cancel" button
        /// </summary>
        public string CancelText
        { get { return cancelTxt; } set { cancelTxt = value; RaisePropertyChanged("CancelText"); } }

        #endregion

        #region Bindable properties

        /// <summary>
        /// Gets / sets the Close Button Enabled status
        /// </summary>
        public bool IsCloseButtonEnabled
        {
            get { return isCloseButtonEnabled; }
            set
            {
                isCloseButtonEnabled = value;
                RaisePropertyChanged("IsCloseButtonEnabled");
            }
        }

        /// <summary>
        /// Gets / sets the OK Button Enabled status
        /// </summary>
        public bool IsOkEnabled
        {
            get { return isOkEnabled; }
            set
            {
                isOkEnabled = value;
                RaisePropertyChanged("IsOkEnabled");
            }
        }

        /// <summary>
        /// Gets / sets the Cancel Button Enabled status
        /// </summary>
        public bool IsCancelEnabled
        {
            get { return isCancelEnabled; }
            set
            {
                isCancelEnabled = value;
                RaisePropertyChanged("IsCancelEnabled");
            }
        }

        /// <summary>
        /// Until a message arrives, this holds default(Visibility), which is Visible.
        /// </summary>
        public Visibility IsOkVisible
        {
            get { return isOkVisible; }
            set
            {
                isOkVisible = value;
                RaisePropertyChanged("IsOkVisible");
            }
        }

        public Visibility IsCancelVisible
        {
            get { return isCancelVisible; }
            set
            {
                isCancelVisible = value;
                RaisePropertyChanged("IsCancelVisible");
            }
        }

        /// <summary>
        /// Token for the "Cancel" message sent first in CancelDialog; only receivers registered
        /// with this same type get it.
        /// </summary>
        public Type DialogType { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Updates the Close Button and Cancel Button to be enabled or disabled
        /// </summary>
        /// <param name="param">List of bool values</param>
        private void UpdateButtonStatus(List<bool> param)
        {
            try
            {
                // The first two entries are required. With fewer, the index error is caught and
                // logged, and a one-element list still sets Close before failing. A third entry,
                // when present, sets OK.
                IsCloseButtonEnabled = param[0];
                IsCancelEnabled = param[1];
                if (param.Count > 2)
                {
                    IsOkEnabled = param[2];
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("DialogFrameViewModel", "UpdateButtonStatus", ex);
            }
        }

        /// <summary>
        /// Update the header text on the dialog from the included 
        /// user controls
        /// </summary>
        /// <param name="msg">Holds the text from other user controls</param>
        private void NotificationMessageReceived(NotificationMessage msg)
        {
            // The header follows the last notification received, whoever sent it.
            HeaderText = msg.Notification;
        }

        /// <summary>
        /// Gets / sets the dialogs header text.
        /// </summary>
        public string HeaderText
        {
            get { return headerText; }
            set
            {
                headerText = value;
                // The expression overload takes the property name from the lambda, so the name
                // follows a rename of the property.
                base.RaisePropertyChanged(() => HeaderText);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Closes the dialog
        /// </summary>
        protected void CloseDialog()
        {
            // ok to close
            DialogDisplay.Hide();

            // The dialog is already hidden here, so these route messages are handled with the
            // dialog closed. HandlePostCloseClicked is always sent last, whichever route matched.
            if (_cancleAndCloseText.Equals("AdjustVariableSizeViewModel"))
            {
                DialogDisplay.Hide();
                MessengerInstance.Send("CloseClickedForAdjustVariableSizeViewModel",
                    typeof(DialogFrameViewModel));
            }
            if (_cancleAndCloseText.Equals("QuantumHardwareConfigurationViewModel"))
            {
                DialogDisplay.Hide();
                MessengerInstance.Send("CloseClickedForQuantumHardwareConfigurationViewModel",
                    typeof(DialogFrameViewModel));
            }
            if (_cancleAndCloseText.Equals("PremiumHardwareConfigurationViewModel"))
            {
                DialogDisplay.Hide();
                MessengerInstance.Send("CloseClickedForPremiumHardwareConfigurationViewModel",
                    typeof(DialogFrameViewModel));
            }

            MessengerInstance.Send("HandlePostCloseClicked", typeof(DialogFrameViewModel));
        }

        /// <summary>
        /// Method to be executed when clicked on Cancel button
        /// </summary>
        protected void CancelDialog()
        {
            // send notification. so can be handled in other viewmodel
            Messenger.Default.Send<string>("Cancel", DialogType);

            // Hide the dialog
            if (CancelText == Application.Current.Resources["SaveNotTxt"] as string)
            {
                // This method hides the dialog only when the Cancel label is the don't-save text
                // or one of the routes below matches. Otherwise it leaves the dialog open after
                // sending "Cancel".
                DialogDisplay.Hide();
            }

            if (_cancleAndCloseText.Equals("AdjustVariableSizeViewModel"))
            {
                DialogDisplay.Hide();
                MessengerInstance.Send("CancelClickedForAdjustVariableSizeViewModel",
                    typeof(DialogFrameViewModel));
            }
            // This route hides the dialog but sends no route message of its own.
            if (_cancleAndCloseText.Equals("RioToEioDropSelectionViewModel"))
            {
                DialogDisplay.Hide();
            }
            if (_cancleAndCloseText.Equals("QuantumHardwareConfigurationViewModel"))
            {
                DialogDisplay.Hide();
                MessengerInstance.Send("CancelClickedForQuantumHardwareConfigurationViewModel",
                    typeof(DialogFrameViewModel));
            }
            if (_cancleAndCloseText.Equals("PremiumHardwareConfigurationViewModel"))
            {
                DialogDisplay.Hide();
                MessengerInstance.Send("CancelClickedForPremiumHardwareConfigurationViewModel",
                    typeof(DialogFrameViewModel));
            }
            // Sent last in every case, after any hiding.
            MessengerInstance.Send("HandlePostCancelClicked", typeof(DialogFrameViewModel));
        }

        /// <summary>
        /// Method to be executed when clicked on Ok
        /// </summary>
        protected void OkDialog()
        {
            // Unlike in Close, the route messages here go out while the dialog is still shown; it
            // is hidden only afterwards.
            if (_cancleAndCloseText.Equals("QuantumHardwareConfigurationViewModel"))
            {
                MessengerInstance.Send("OkClickedQuantumHardwareConfigurationViewModel",
                    typeof(DialogFrameViewModel));
            }
            if (_cancleAndCloseText.Equals("PremiumHardwareConfigurationViewModel"))
            {
                MessengerInstance.Send("OkClickedPremiumHardwareConfigurationViewModel",
                    typeof(DialogFrameViewModel));
            }
            else
            {
                MessengerInstance.Send("OkClicked", typeof(DialogFrameViewModel));
            }

            DialogDisplay.Hide();


           // Sent after hiding, whichever route matched.
           MessengerInstance.Send("HandlePostOkClicked", typeof(DialogFrameViewModel));
        }

        /// <summary>
        /// Close action for dialog
        /// </summary>
        /// <returns>true to close</returns>
        protected virtual bool PerformCloseAction()
        {
            return true;
        }

        /// <summary>
        /// Close action for dialog
        /// </summary>
        /// <returns>true to close</returns>
        protected virtual bool PerformCancelAction()
        {
            return true;
        }

        /// <summary>
        /// Close action for dialog
        /// </summary>
        /// <returns>true to close</returns>
        protected virtual bool PerformOkAction()
        {
            return true;
        }

        #endregion

    }
}
