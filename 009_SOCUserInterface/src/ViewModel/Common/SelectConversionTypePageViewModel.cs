/*
 * Backs the wizard page where the user picks which legacy project conversion to run. Eight int
 * flags, one per conversion type, act as a radio group: setting one to 1 clears the other seven.
 * SetSelectIndexValue then turns the set flag into a numeric index, stores it in ComboSelectIndex
 * and saves it to the application settings as a string. Each ComboSelectIndex assignment maps the
 * index to an enum value and broadcasts it in a new ChoiceSettings through the messenger. The
 * constructor restores the last saved index through the same path, while a separate list of option
 * items writes selections straight into the shared Settings.
 */
using SOCUserInterface.ResourceProvider;
using SOCUtility;
using SOCUtility.Constants;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SOCUserInterface.ViewModel.Common
{
    class SelectConversionTypePageViewModel : ConverterViewModelBase
    {
        /// <summary>
        /// Built lazily on the first read of AvailableSelectionOptions and kept afterwards; holds
        /// the four selectable option items.
        /// </summary>
        ReadOnlyCollection<ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>> _availableSelectionOptions;

        /// <summary>
        /// Created on the first read of ConversionTypeChangedCommand and reused afterwards.
        /// </summary>
        private ICommand _conversionTypeChangedCommand;

        #region Data Members

        /// <summary>
        /// Current conversion index, 0 to 7. UpdateLastSessionSelection, SetSelectIndexValue and
        /// UpdateSelectedProjectInfo all rely on the same index-to-type mapping, so changing one of
        /// them means changing the others too.
        /// </summary>
        private int _comboSelectIndex = 0;
        /// <summary>
        /// One flag per conversion type, where 1 means chosen; setting any of them to 1 through its
        /// property clears the rest.
        /// </summary>
        private int _premuimToM580Checked = 0;
        private int _premuimToM340Checked = 0;
        private int _quantumToM340Checked = 0;
        private int _m340ToM580Checked = 0;
        private int _premiumPL7ToM580Checked = 0;
        private int _quantumToM580Checked = 0;
        private int _quantumPL7ToM580Checked = 0;
        private int _m580ToM580Checked = 0;

        /// <summary>
        /// Display name of the option item last picked through SelectedValue.
        /// </summary>
        string _selectedValue = string.Empty;

        /// <summary>
        /// Captions shown in the combo box; GetConversionTypeComboBoxList fills it during
        /// construction.
        /// </summary>
        private ObservableCollection<string> _conversionTypeComboBoxList = new ObservableCollection<string>();
        #endregion

        #region Constructor
        public SelectConversionTypePageViewModel(Utilities.ChoiceSettings settings) : base(settings)
        {
            // Restores the previous session's choice, which SetSelectIndexValue saved as the index
            // in string form.
            string selectedIndex = SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.InputProjectTypeSelection;

            if (selectedIndex != string.Empty)
            {
                int index = 0;
                // TryParse leaves index at 0 on failure, so unreadable text such as "abc" restores
                // the first conversion type, Premium Unity to M580 Unity.
                int.TryParse(selectedIndex, out index);

                // Worked example: a saved "2" sets QuantumToM580Checked to 1, which clears the
                // other flags, sets ComboSelectIndex to 2, broadcasts QuantumUnityToM580Unity and
                // saves "2" again.
                UpdateLastSessionSelection(index);
            }
            else
            {
                // No saved value yet, so default to index 0 through the same setter path.
                PremuimToM580Checked = 1;
            }

            // Runs after the restore, so its reassignment of ComboSelectIndex broadcasts the
            // restored selection again once the list is filled.
            GetConversionTypeComboBoxList();
        }
        /// <summary>
        /// Rebuilds the combo captions; their order matches indices 0 to 3 of the index mapping.
        /// Assigning ComboSelectIndex to its own value afterwards still has an effect: the setter
        /// has no equality check, so it notifies the view and sends the settings message again.
        /// </summary>
        private void GetConversionTypeComboBoxList()
        {
            this.ConversionTypeComboBoxList.Clear();
            ConversionTypeComboBoxList.Add(String.Format("Premium Unity ⇒ M580 Unity"));
            ConversionTypeComboBoxList.Add(String.Format("Premium PL7 ⇒ M580 Unity"));
            ConversionTypeComboBoxList.Add(String.Format("Quantum Unity ⇒ M580 Unity"));
            ConversionTypeComboBoxList.Add(String.Format("Quantum Non Unity ⇒ M580 Unity"));

            ComboSelectIndex = _comboSelectIndex;
        }
        #endregion
        #region Commands
        public ICommand ConversionTypeChangedCommand
        {
            get
            {
                if (_conversionTypeChangedCommand == null)
                {
                    // Wraps OnConversionTypeChangedCommand so the view can bind a command to it.
                    _conversionTypeChangedCommand = new Utilities.DelegateCommandToHandler(OnConversionTypeChangedCommand);
                }

                return _conversionTypeChangedCommand;
            }
        }

        /// <summary>
        /// Callback to handle changes to the selection of the conversion type
        /// </summary>
        /// <param name="param"></param>
        private void OnConversionTypeChangedCommand(object param)
        {
            // The command parameter must be a boxed SupportedLegacyProjectTypes; a null or any
            // other type throws on this unboxing cast. This writes the shared Settings directly
            // and leaves the index and flags untouched.
            Settings.SelectedLegacyProjectTypes = (EnumConstants.SupportedLegacyProjectTypes)param;
        }
        #endregion Commands

        #region Properties

        public ReadOnlyCollection<ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>> AvailableSelectionOptions
        {
            get
            {
                // Built only once; later reads return the same collection, so the items keep their
                // event subscriptions.
                if (_availableSelectionOptions == null)
                {
                    CreateAvailableSelOptions();
                }

                return _availableSelectionOptions;
            }
        }

        public string SelectedValue
        {
            get
            {
                return _selectedValue;
            }
            set
            {
                // Only a changed name is processed. The loop then marks the item whose DisplayName
                // matches and unmarks all others, so when nothing matches, every item ends up
                // unselected.
                if (value != _selectedValue)
                {
                    _selectedValue = value;
                    foreach (ElementViewModel<EnumConstants.SupportedLegacyProjectTypes> item in AvailableSelectionOptions)
                    {
                        if (item.DisplayName == _selectedValue)
                        {
                            item.IsSelected = true;
                            continue;
                        }
                        item.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns empty string since we are not using it.
        /// </summary>
        public override string DisplayName { get { return string.Empty; } }


        public int ComboSelectIndex
        {
            get
            {
                return _comboSelectIndex;
            }
            set
            {
                // No equality check: every assignment, even of the same value, raises the change
                // and sends a new ChoiceSettings message.
                _comboSelectIndex = value;
                RaisePropertyChanged("ComboSelectIndex");
                UpdateSelectedProjectInfo();    
            }           
        }
        /// <summary>
        /// Turns a saved index into the matching flag, and setting that flag drives the rest of the
        /// restore. An index outside 0 to 7 sets nothing, leaving ComboSelectIndex at 0 until the
        /// constructor reassigns it.
        /// </summary>
        private void UpdateLastSessionSelection(int lastSessionIndex)
        {
            switch (lastSessionIndex)
            {
                case 0:
                    PremuimToM580Checked = 1;
                    break;
                case 1:
                    PremiumPL7ToM580Checked = 1;
                    break;
                case 2:
                    QuantumToM580Checked = 1;
                    break;
                case 3:
                    QuantumPL7ToM580Checked = 1;
                    break;
                case 4:
                    M580ToM580Checked = 1;
                    break;
                case 5:
                    PremuimToM340Checked = 1;
                    break;
                case 6:
                    QuantumToM340Checked = 1;
                    break;
                case 7:
                    M340ToM580Checked = 1;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Each of the eight flag setters follows this pattern. It stores the value and, when the
        /// value is 1, clears the other seven backing fields directly, with no change notification
        /// for them. It then recomputes the index. Setting 0 clears nothing; if no flag is then 1,
        /// SetSelectIndexValue leaves ComboSelectIndex unchanged and saves it as it is.
        /// </summary>
        public int PremuimToM580Checked
        {
            get
            {
                return _premuimToM580Checked;
            }
            set
            {
                _premuimToM580Checked = value;
                if (_premuimToM580Checked == 1)
                {
                    _premiumPL7ToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _quantumToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }

        public int PremuimToM340Checked
        {
            get
            {
                return _premuimToM340Checked;
            }
            set
            {
                _premuimToM340Checked = value;
                if (_premuimToM340Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _premiumPL7ToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _quantumToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }
        public int QuantumToM340Checked
        {
            get
            {
                return _quantumToM340Checked;
            }
            set
            {
                _quantumToM340Checked = value;
                if (_quantumToM340Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _premiumPL7ToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }
        public int M340ToM580Checked
        {
            get
            {
                return _m340ToM580Checked;
            }
            set
            {
                _m340ToM580Checked = value;
                if (_m340ToM580Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _premiumPL7ToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _quantumToM340Checked = 0;
                }
                SetSelectIndexValue();
            }
        }

        /// <summary>
        /// Checks the flags in index order and assigns ComboSelectIndex for each one at 1, so if
        /// several were 1 the highest index would win, and each assignment broadcasts. The result
        /// is saved as a string, which the constructor reads back in the next session.
        /// </summary>
        private void SetSelectIndexValue()
        {
            if (PremuimToM580Checked == 1)
            {
                ComboSelectIndex = 0;
            }
            if (PremiumPL7ToM580Checked == 1)
            {
                ComboSelectIndex = 1;
            }
            if (QuantumToM580Checked == 1)
            {
                ComboSelectIndex = 2;
            }
            if (QuantumPL7ToM580Checked == 1)
            {
                ComboSelectIndex = 3;
            }
            if (M580ToM580Checked == 1)
            {
                ComboSelectIndex = 4;
            }
            if (M580ToM580Checked == 1)
            {
                ComboSelectIndex = 4;
            }
            if (PremuimToM340Checked == 1)
            {
                ComboSelectIndex = 5;
            }
            if (QuantumToM340Checked == 1)
            {
                ComboSelectIndex = 6;
            }
            if (M340ToM580Checked == 1)
            {
                ComboSelectIndex = 7;
            }

            SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.InputProjectTypeSelection = ComboSelectIndex.ToString();
        }
        public int PremiumPL7ToM580Checked
        {
            get
            {
                return _premiumPL7ToM580Checked;
            }
            set
            {
                _premiumPL7ToM580Checked = value;
                if (_premiumPL7ToM580Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _quantumToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }
        public int QuantumToM580Checked
        {
            get
            {
                return _quantumToM580Checked;
            }
            set
            {
                _quantumToM580Checked = value;
                if (_quantumToM580Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _premiumPL7ToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _quantumToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }
        public int M580ToM580Checked
        {
            get
            {
                return _m580ToM580Checked;
            }
            set
            {
                _m580ToM580Checked = value;
                if (_m580ToM580Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _premiumPL7ToM580Checked = 0;
                    _quantumPL7ToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _quantumToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }
        public int QuantumPL7ToM580Checked
        {
            get
            {
                return _quantumPL7ToM580Checked;
            }
            set
            {
                _quantumPL7ToM580Checked = value;
                if (_quantumPL7ToM580Checked == 1)
                {
                    _premuimToM580Checked = 0;
                    _premiumPL7ToM580Checked = 0;
                    _quantumToM580Checked = 0;
                    _m580ToM580Checked = 0;
                    _premuimToM340Checked = 0;
                    _quantumToM340Checked = 0;
                    _m340ToM580Checked = 0;
                }
                SetSelectIndexValue();
            }
        }

        /// <summary>
        /// Maps ComboSelectIndex to a conversion type in a fresh ChoiceSettings rather than the
        /// shared Settings. It sends that object with this class's type as the messenger token, so
        /// only receivers registered for that token get it. For an index outside 0 to 7 the message
        /// carries the enum's default value.
        /// </summary>
        private void UpdateSelectedProjectInfo()
        {
            Utilities.ChoiceSettings updatedSettings = new Utilities.ChoiceSettings();

            switch (ComboSelectIndex)
            {
                case 0:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity;
                    break;
                case 1:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.PremiumPL7ToM580Unity;
                    break;
                case 2:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity;
                    break;
                case 3:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity;
                    break;
                case 4:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.M580UnityToM580Unity;
                    break;
                case 5:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity;
                    break;
                case 6:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity;
                    break;
                case 7:
                    updatedSettings.SelectedLegacyProjectTypes = EnumConstants.SupportedLegacyProjectTypes.M340UnityToM580Unity;
                    break;
                default:
                    break;
            }

            MessengerInstance.Send<Utilities.ChoiceSettings>(updatedSettings, typeof(SelectConversionTypePageViewModel));
        }
        /// <summary>
        /// The setter replaces the whole collection and notifies; the constructor instead refills
        /// the existing collection in place.
        /// </summary>
        public ObservableCollection<string> ConversionTypeComboBoxList
        {
            get
            {
                return _conversionTypeComboBoxList;
            }
            set
            {
                _conversionTypeComboBoxList = value;
                RaisePropertyChanged("ConversionTypeComboBoxList");
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Builds the four option items from application resource strings; the as cast gives a null
        /// caption when a key is missing or its value is not a string.
        /// </summary>
        private void CreateAvailableSelOptions()
        {
            List<ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>> availOptions = new List<ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>>()
            {   new ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>(Application.Current.Resources["Premium_Unity_To_M580_Unity"] as string,
                        EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity),
                new ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>(Application.Current.Resources["Premium_PL7_To_M580_Unity"] as string,
                                                        EnumConstants.SupportedLegacyProjectTypes.PremiumPL7ToM580Unity),
                new ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>(Application.Current.Resources["Quantum_Unity_To_M580_Unity"] as string,
                                        EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity),
                new ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>(Application.Current.Resources["Quantum_Non_Unity_To_M580_Unity"] as string,
                                                                                EnumConstants.SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity),
            };

            foreach (ElementViewModel<EnumConstants.SupportedLegacyProjectTypes> item in availOptions)
            {
                // Preselects the item matching the current shared setting so the view opens on it.
                if (item.GetValue() == Settings.SelectedLegacyProjectTypes)
                {
                    item.IsSelected = true;
                }

                // Subscribed once per item; the collection is built only once, so handlers are not
                // added twice.
                item.PropertyChanged += OnSelectionTypePropertyChanged;
            }

            _availableSelectionOptions = new ReadOnlyCollection<ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>>(availOptions);
        }

        /// <summary>
        /// Copies an item's value into Settings whenever the item raises any property change while
        /// selected; senders of another type and deselections are ignored.
        /// </summary>
        private void OnSelectionTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ElementViewModel<EnumConstants.SupportedLegacyProjectTypes> vm = sender as ElementViewModel<EnumConstants.SupportedLegacyProjectTypes>;

            if (vm != null && vm.IsSelected)
            {
                Settings.SelectedLegacyProjectTypes = vm.GetValue();
            }
        }

        #endregion

        #region ConverterViewModelBase
        /// <summary>
        /// Reports the page as valid unconditionally, whatever is selected.
        /// </summary>
        internal override bool IsValid()
        {
            return true;
        }
        #endregion
    }


    #region Design Time Helpers

    /// <summary>
    /// Minimal page view model: it passes null settings to the base, shows no display name and
    /// always reports itself valid.
    /// </summary>
    class WelcomePageViewModel : ConverterViewModelBase
    {

        public WelcomePageViewModel() : base(null)
        {

        }

        public override string DisplayName { get { return string.Empty; } }


        #region ConverterViewModelBase
        internal override bool IsValid()
        {
            return true;
        }
        #endregion
    }
    #endregion
}
