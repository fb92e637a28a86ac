/*
 * Backs a dialog that lists the drops of a Quantum configuration in four combo-box tables (local,
 * EIO, RIO, DIO) and lets the user pick a replacement for each drop. Messenger notifications drive
 * it. A load message builds rows from the converter core's configured drops with default choices.
 * A language-change message rebuilds them, reading each choice back from the replacement types in
 * the Unity model. Both then record every row's text in per-table history dictionaries: OK
 * compares rows against that history, reports changes and re-records it, while Cancel or Close
 * writes the recorded text back into changed rows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using static SOCInterfaces.SharedConstants;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using SOCConverterCore;
using System.Collections.ObjectModel;
using UnityDataModelInterfaces.Constants;
using SOCUtility.Common;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.ViewModel.Quantum
{
    /// <summary>
    /// All handlers share the same instance state: the four row collections, their histories and
    /// the invalid-status list. The handlers are registered in the constructor, so the object
    /// reacts to messages from construction on.
    /// </summary>
    public class QuantumHardwareConfigurationContentViewModel : DialogFrameViewModel
    {
        #region Private Members

        /// <summary>
        /// Fetched once when the instance is created. Every lookup of configured drops, of the
        /// Unity model and of the _isM580AsInput and _isQuantumToM340 flags goes through this one
        /// manager.
        /// </summary>
        private ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;
        /// <summary>
        /// Holds one row for each local bus that has at least one configured drop, built from that
        /// bus's first drop only.
        /// </summary>
        private ObservableCollection<ComboDropSelection> _localDropSelection = new ObservableCollection<ComboDropSelection>();
        /// <summary>
        /// Holds one row per configured drop on each EIO bus, added in the order the core
        /// enumerates buses and drops.
        /// </summary>
        private ObservableCollection<ComboDropSelection> _eioDropSelection = new ObservableCollection<ComboDropSelection>();
        /// <summary>
        /// Quantum RIO drops and 800-series drops share this one list, so a row position can refer
        /// to either kind depending on build order.
        /// </summary>
        private ObservableCollection<ComboDropSelection> _rioDropSelection = new ObservableCollection<ComboDropSelection>();
        /// <summary>
        /// Holds the DIO rows. Their history and cancel restore go by row position, so the order in
        /// which rows are added matters.
        /// </summary>
        private ObservableCollection<ComboDropSelection> _dioDropSelection = new ObservableCollection<ComboDropSelection>();
        /// <summary>
        /// Starts hidden. Only LocalBusComboBoxData changes it: either through
        /// CheckIsX80ReplacementOptionVisible, or by forcing Hidden for M580 input.
        /// </summary>
        private Visibility _isX80ReplacementOptionVisible = Visibility.Hidden;
        /// <summary>
        /// Backing field for StatusText. Assigning the field directly skips the flag message that
        /// the property setter sends.
        /// </summary>
        public string _statusText = string.Empty;
        public Brush _statusTextForground = Brushes.Black;
        /// <summary>
        /// Pack URI of the image used as the status flag. Every row gets it when built, whatever
        /// its initial choice.
        /// </summary>
        const string ValidFlag = @"pack://application:,,,/" + "Resources/Images" + "/Valid_Ok.png";
        /// <summary>
        /// Backing field for ValidInvalidStatus. Writing it directly skips the invalid-entry
        /// bookkeeping done in the setter.
        /// </summary>
        public string _validInvalidStatus = string.Empty;
        /// <summary>
        /// Status strings containing "Invalid" that no later valid status has matched yet. While it
        /// is non-empty, the StatusText setter sends false as the third flag.
        /// </summary>
        List<string> InvalidStatusEntries = new List<string>();
        /// <summary>
        /// Keyed by drop number (row position for the RIO and DIO lists), holding the display text
        /// accepted at the last load or OK.
        /// </summary>
        private Dictionary<int, string> LocalDropSelectionHistory = new Dictionary<int, string>();
        private Dictionary<int, string> EioDropSelectionHistory = new Dictionary<int, string>();
        /// <summary>
        /// Keyed by position in RioDropSelection. Entries line up with rows only while both loaders
        /// add Quantum RIO and 800-series rows in the same order.
        /// </summary>
        private Dictionary<int, string> RioDropSelectionHistory = new Dictionary<int, string>();
        private Dictionary<int, string> DioDropSelectionHistory = new Dictionary<int, string>();
        /// <summary>
        /// The note shown with the local table. Each local bus row built overwrites it with the
        /// M340 or the X80 note, so the last local bus processed decides the text.
        /// </summary>
        private string _noteText = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Handlers are bound by token: two string tokens for the load paths, and three type tokens
        /// for OK, for Cancel/Close and for clearing the status. The two load handlers ignore the
        /// payload; the other three act only on one specific payload string.
        /// </summary>
        public QuantumHardwareConfigurationContentViewModel()
        {
            MessengerInstance.Register<string>(this, "UpdateQuantumHardwareConfigurationDataAfterLangChange", (param) => UpdateQuantumHardwareConfigurationDataAfterLangChange());
            MessengerInstance.Register<string>(this, "UpdateQuantumHardwareConfigurationData", (param) => UpdateQuantumHardwareConfigurationData());
            // Any string sent with this class's type as token arrives here, but only the payload
            // "UpdateModelOnOkClicked" has an effect.
            MessengerInstance.Register<string>(this, typeof(QuantumHardwareConfigurationContentViewModel), (param) => UpdateModelOnOkClicked(param));
            // Shares the DialogFrameViewModel token with the List<bool> messages sent by
            // StatusText. This registration is typed to string, so it receives only string
            // payloads, and only the Cancel and Close payloads act.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel), (param) => UpdateModelOnCancleClicked(param));
            MessengerInstance.Register<string>(this, typeof(QuantumHardwareConfigurationViewModel), (param) => ClearTextBoxData(param));
        }

        /// <summary>
        /// Clears the text through the property, so the three-flag list is also re-sent to the
        /// dialog frame.
        /// </summary>
        private void ClearTextBoxData(string param)
        {
            if(param == "ClearTextBoxData")
            {
                StatusText = "";
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Raises change notification so the X80 replacement option controls show or hide when
        /// LocalBusComboBoxData updates it.
        /// </summary>
        public Visibility IsX80ReplacementOptionVisible
        {
            get { return _isX80ReplacementOptionVisible; }
            set
            {
                _isX80ReplacementOptionVisible = value;
                RaisePropertyChanged("IsX80ReplacementOptionVisible");
            }
        }

        /// <summary>
        /// The collection setters raise no change notification. The methods here only clear and
        /// refill the existing instances, so bindings to them stay attached.
        /// </summary>
        public ObservableCollection<ComboDropSelection> LocalDropSelection
        {
            get { return _localDropSelection; }
            set { _localDropSelection = value; }
        }

        public ObservableCollection<ComboDropSelection> EioDropSelection
        {
            get { return _eioDropSelection; }
            set { _eioDropSelection = value; }
        }

        public ObservableCollection<ComboDropSelection> RioDropSelection
        {
            get { return _rioDropSelection; }
            set { _rioDropSelection = value; }
        }

        public ObservableCollection<ComboDropSelection> DioDropSelection
        {
            get { return _dioDropSelection; }
            set { _dioDropSelection = value; }
        }

        /// <summary>
        /// Every assignment, even of the same text, sends a three-flag list to the dialog frame.
        /// The third flag is false while any invalid status is recorded, so ValidInvalidStatus has
        /// to be set first for the flags to reflect the latest status.
        /// </summary>
        public string StatusText
        {
            get { return _statusText; }
            set
            {
                _statusText = value;
                if (InvalidStatusEntries.Count > 0)
                {
                    // Sent when at least one invalid status is recorded: { true, true, false }.
                    Messenger.Default.Send(new List<bool> { true, true, false }, typeof(DialogFrameViewModel));
                }
                else
                {
                    Messenger.Default.Send(new List<bool> { true, true, true }, typeof(DialogFrameViewModel));
                }
                RaisePropertyChanged("StatusText");
            }
        }

        public Brush StatusTextForground
        {
            get { return _statusTextForground; }
            set
            {
                _statusTextForground = value;
                RaisePropertyChanged("StatusTextForground");
            }
        }

        /// <summary>
        /// The invalid-entry list is updated before PropertyChanged is raised, so anything reacting
        /// to the change already sees the new list.
        /// </summary>
        public string ValidInvalidStatus
        {
            get { return _validInvalidStatus; }
            set
            {
                _validInvalidStatus = value;
                UpdateValidInvalidStatus(value);
                RaisePropertyChanged("ValidInvalidStatus");
            }
        }

        /// <summary>
        /// A status containing "Invalid" (case-sensitive) is recorded once. Any other status
        /// removes the first recorded entry that contains its text up to the first "Valid".
        /// Example: "Drop 3 Valid" yields "Drop 3 ", which removes "Drop 3 Invalid". An empty
        /// status matches and removes the first entry; a null status throws on Contains.
        /// </summary>
        private void UpdateValidInvalidStatus(string value)
        {
            if (value.Contains("Invalid"))
            {
                // Duplicates are ignored, so one matching valid status clears a status however
                // many times it was reported invalid.
                if (!InvalidStatusEntries.Contains(value))
                    InvalidStatusEntries.Add(value);
            }
            else
            {
                var indexCount = 0;
                var isInvalidItemFound = false;
                foreach (var item in InvalidStatusEntries)
                {
                    // The split runs on every pass, but after the first pass it returns the same
                    // text because the prefix no longer contains "Valid". A status without "Valid"
                    // keeps its whole text as the search key.
                    value = value.Split(new string[] { "Valid" }, StringSplitOptions.None)[0];
                    if (item.Contains(value))
                    {
                        isInvalidItemFound = true;
                        break;
                    }
                    indexCount++;
                }
                // Only the first match is removed. indexCount equals its position because the loop
                // breaks before incrementing.
                if (isInvalidItemFound)
                {
                    InvalidStatusEntries.RemoveAt(indexCount);
                }
            }
        }

        public string NoteText
        {
            get { return _noteText; }
            set
            {
                _noteText = value;
                RaisePropertyChanged("NoteText");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Maps the replacement type stored in the Unity model for the given local bus and drop to
        /// its localized combo text. It returns an empty string when no bus has that number or the
        /// type has no mapping. If several buses share the number, the last one wins.
        /// </summary>
        public string FindSelectedItemLocalBus(int bnum, int dropNum, HwIOModuleDataConstants.BusCategory busCat)
        {
            var item = string.Empty;
            ushort localDrop = 0;
            // The drop number is converted through its text to ushort. A negative number or one
            // above 65535 fails to parse and leaves 0, so drop 0 is read instead; for example -1
            // reads drop 0.
            ushort.TryParse(dropNum.ToString(), out localDrop);

            // busCat is not used here; the LocalQuantumBus category is always read.
            var busesInPlc = _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[HwIOModuleDataConstants.BusCategory.LocalQuantumBus];
            foreach (var unityBus in busesInPlc)
            {
                if (unityBus.BusNumber == bnum)
                {
                    var isReplacementType = unityBus.DropsInBus[localDrop].ReplacementType;
                    if (isReplacementType == ReplacementType.LocalX80)
                        item = Application.Current.Resources["LocalBusComboBoxOption2"] as String;
                    if (isReplacementType == ReplacementType.EioQuantum)
                        item = Application.Current.Resources["LocalBusComboBoxOption1"] as String;
                    // EioX80 reuses the EioBusComboBoxOption2 resource for its label.
                    if (isReplacementType == ReplacementType.EioX80)
                        item = Application.Current.Resources["EioBusComboBoxOption2"] as String;
                    // No_Replacement maps to the Premium option-4 text, which is the second choice
                    // offered in the local row when _isQuantumToM340 is set.
                    if (isReplacementType == ReplacementType.No_Replacement)
                        item = Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as String;
                }
            }
            return item;
        }

        /// <summary>
        /// Only EioX80 and EioQuantum are mapped, to EIO options 2 and 1. Any other replacement
        /// type, or a bus number not found in the given category, yields an empty string.
        /// </summary>
        public string FindSelectedItemEioBus(int bnum, int dropNum, HwIOModuleDataConstants.BusCategory busCat)
        {
            var item = string.Empty;
            ushort localDrop = 0;
            ushort.TryParse(dropNum.ToString(), out localDrop);

            // Callers pass BusRIODIO or ERIObus, depending on _isM580AsInput.
            var busesInPlc = _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[busCat];
            foreach (var unityBus in busesInPlc)
            {
                if (unityBus.BusNumber == bnum)
                {
                    var isReplacementType = unityBus.DropsInBus[localDrop].ReplacementType;
                    if (isReplacementType == ReplacementType.EioX80)
                        item = Application.Current.Resources["EioBusComboBoxOption2"] as String;
                    if (isReplacementType == ReplacementType.EioQuantum)
                        item = Application.Current.Resources["EioBusComboBoxOption1"] as String;
                }
            }
            return item;
        }

        /// <summary>
        /// Rio, EioQuantum and EioX80 map to RIO options 1, 2 and 3. The category passed in decides
        /// whether the Quantum or the Mx80 RIO buses are searched.
        /// </summary>
        public string FindSelectedItemRioBus(int bnum, int dropNum, HwIOModuleDataConstants.BusCategory busCat)
        {
            var item = string.Empty;
            ushort localDrop = 0;
            ushort.TryParse(dropNum.ToString(), out localDrop);

            var busesInPlc = _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[busCat];
            foreach (var unityBus in busesInPlc)
            {
                if (unityBus.BusNumber == bnum)
                {
                    var isReplacementType = unityBus.DropsInBus[localDrop].ReplacementType;
                    if (isReplacementType == ReplacementType.Rio)
                        item = Application.Current.Resources["RioBusComboBoxOption1"] as String;
                    if (isReplacementType == ReplacementType.EioQuantum)
                        item = Application.Current.Resources["RioBusComboBoxOption2"] as String;
                    if (isReplacementType == ReplacementType.EioX80)
                        item = Application.Current.Resources["RioBusComboBoxOption3"] as String;
                }
            }
            return item;
        }

        /// <summary>
        /// No_Replacement, EioQuantum and EioX80 map to DIO options 1, 2 and 3, the same order as
        /// the choices offered in each DIO row. Other types give an empty string.
        /// </summary>
        public string FindSelectedItemDioBus(int bnum, int dropNum, HwIOModuleDataConstants.BusCategory busCat)
        {
            var item = string.Empty;
            ushort localDrop = 0;
            ushort.TryParse(dropNum.ToString(), out localDrop);

            var busesInPlc = _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[busCat];
            foreach (var unityBus in busesInPlc)
            {
                if (unityBus.BusNumber == bnum)
                {
                    var isReplacementType = unityBus.DropsInBus[localDrop].ReplacementType;
                    if (isReplacementType == ReplacementType.No_Replacement)
                        item = Application.Current.Resources["DioBusComboBoxOption1"] as String;
                    if (isReplacementType == ReplacementType.EioQuantum)
                        item = Application.Current.Resources["DioBusComboBoxOption2"] as String;
                    if (isReplacementType == ReplacementType.EioX80)
                        item = Application.Current.Resources["DioBusComboBoxOption3"] as String;
                }
            }
            return item;
        }

        /// <summary>
        /// Rebuilds every table after a language switch. Rows are recreated so names and choice
        /// lists pick up the new resource strings, and each current choice is derived from the
        /// model's replacement type instead of a default. Unlike the plain load, it neither resets
        /// StatusText nor rechecks the X80 option visibility.
        /// </summary>
        public void UpdateQuantumHardwareConfigurationDataAfterLangChange()
        {
            // Also empties the histories and the invalid list, so the history update at the end
            // only records the rebuilt text and reports no change.
            ClearDropSelection();

            // Maps each drop type to bus number and then to drop numbers. A null result leaves all
            // four tables empty.
            var allocatedDropsPerBus = _socConverterCoreManager.GetConfiguredDropsOfBuses();
            if (allocatedDropsPerBus != null)
            {
                // Each drop-type entry is offered to all five builders, and each builder acts only
                // on its own drop types. Row order in each table therefore follows the order in
                // which the entries are enumerated.
                foreach (var item in allocatedDropsPerBus)
                {
                    UpdateQuantumHwConfigLocalBusAfterLangChange(item);
                    UpdateQuantumHwConfigEioBusAfterLangChange(item);
                    UpdateQuantumHwConfigRioBusAfterLangChange(item);
                    UpdateQuantumHwConfigRio800BusAfterLangChange(item);
                    UpdateQuantumHwConfigDioBusAfterLangChange(item);
                }
            }
            UpdateDropSelectionHistory();
        }

        /// <summary>
        /// Adds one row per configured drop on each DIO bus, named from the bus and drop numbers;
        /// for example, bus 2 drop 5 gives "DIO2 &lt;info text&gt; 5". Buses with no drops add
        /// nothing.
        /// </summary>
        private void UpdateQuantumHwConfigDioBusAfterLangChange(KeyValuePair<DropType, Dictionary<int, IList<int>>> originalData)
        {
            if (originalData.Key == DropType.QuantumDropforDIO)
            {
                foreach (var data in originalData.Value)
                {
                    if (data.Value.Count > 0)
                    {
                        foreach (var i in data.Value)
                        {
                            DioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = data.Key,
                                DropNumber = i,
                                DropName = "DIO" + data.Key.ToString() + " " + Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo1"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["DioBusComboBoxOption1"] as String, Application.Current.Resources["DioBusComboBoxOption2"] as String, Application.Current.Resources["DioBusComboBoxOption3"] as String },
                                SelectedItemDioBus = FindSelectedItemDioBus(data.Key, i, HwIOModuleDataConstants.BusCategory.DIObus),
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 800-series drops go into the RIO table with only options 1 and 3 offered. With
        /// _isM580AsInput set, the choice is read from the RIOMx80bus category, otherwise from
        /// RIObus.
        /// </summary>
        private void UpdateQuantumHwConfigRio800BusAfterLangChange(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType._800IODrop || data.Key == DropType._800IODropM580)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            RioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo3"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["RioBusComboBoxOption1"] as String, Application.Current.Resources["RioBusComboBoxOption3"] as String },
                                SelectedItemRioBus = FindSelectedItemRioBus(item.Key, i, _socConverterCoreManager._isM580AsInput ? HwIOModuleDataConstants.BusCategory.RIOMx80bus : HwIOModuleDataConstants.BusCategory.RIObus),
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Quantum RIO drops offer all three RIO options. The current choice is read from
        /// RIOMx80bus or RIObus, depending on _isM580AsInput.
        /// </summary>
        private void UpdateQuantumHwConfigRioBusAfterLangChange(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforRIO || data.Key == DropType.QuantumDropM580S908RIO)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            RioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo1"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["RioBusComboBoxOption1"] as String, Application.Current.Resources["RioBusComboBoxOption2"] as String, Application.Current.Resources["RioBusComboBoxOption3"] as String },
                                SelectedItemRioBus = FindSelectedItemRioBus(item.Key, i, _socConverterCoreManager._isM580AsInput ? HwIOModuleDataConstants.BusCategory.RIOMx80bus : HwIOModuleDataConstants.BusCategory.RIObus),
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one EIO row per configured drop, offering EIO options 1 and 2, with the choice
        /// taken from the model.
        /// </summary>
        private void UpdateQuantumHwConfigEioBusAfterLangChange(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforERIO || data.Key == DropType.QuantumDropforM580ERIO)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            // With _isM580AsInput set, the current choice is read from BusRIODIO
                            // instead of ERIObus.
                            var SelectedItem = FindSelectedItemEioBus(item.Key, i, _socConverterCoreManager._isM580AsInput ? HwIOModuleDataConstants.BusCategory.BusRIODIO : HwIOModuleDataConstants.BusCategory.ERIObus);
                            EioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo1"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["EioBusComboBoxOption1"] as String, Application.Current.Resources["EioBusComboBoxOption2"] as String },
                                SelectedItemEioBus = SelectedItem,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first drop of each local bus gets a row. Its choice list and the note text
        /// depend on _isQuantumToM340, and each row added overwrites NoteText.
        /// </summary>
        private void UpdateQuantumHwConfigLocalBusAfterLangChange(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforlocal)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        if (_socConverterCoreManager._isQuantumToM340)
                        {
                            LocalDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = item.Value[0],
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo2"] as String,
                                Selection = new ObservableCollection<string> { Application.Current.Resources["LocalBusComboBoxOption2"] as String, Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as String },
                                SelectedItemLocalBus = FindSelectedItemLocalBus(item.Key, item.Value[0], HwIOModuleDataConstants.BusCategory.LocalQuantumBus),
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                            NoteText = Application.Current.Resources["PremiumHardwareConfigurationUiInfo2"] as String;
                        }
                        else
                        {
                            LocalDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = item.Value[0],
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo2"] as String,
                                Selection = new ObservableCollection<string> { Application.Current.Resources["LocalBusComboBoxOption2"] as String, Application.Current.Resources["LocalBusComboBoxOption1"] as String },
                                SelectedItemLocalBus = FindSelectedItemLocalBus(item.Key, item.Value[0], HwIOModuleDataConstants.BusCategory.LocalQuantumBus),
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                            NoteText = Application.Current.Resources["NoteIsX80ReplacementOption"] as String;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initial load: rebuilds all tables with fixed default choices rather than values read
        /// from the model, resets StatusText, then records those defaults as the history.
        /// </summary>
        private void UpdateQuantumHardwareConfigurationData()
        {
            ClearDropSelection();

            var allocatedDropsPerBus = _socConverterCoreManager.GetConfiguredDropsOfBuses();
            if (allocatedDropsPerBus != null)
            {
                foreach (var item in allocatedDropsPerBus)
                {
                    LocalBusComboBoxData(item);
                    EioBusComboBoxData(item);
                    RioBusQComboData(item);
                    RioBus800SComboData(item);
                    DioBusComboData(item);
                }
            }
            // The invalid list was emptied by ClearDropSelection, so this sends { true, true, true
            // } to the dialog frame.
            StatusText = "";
            UpdateDropSelectionHistory();
        }

        /// <summary>
        /// History maps drop number (row position for RIO and DIO rows) to the last accepted display
        /// text for each category. The bus number is not part of the key. A key seen for the first
        /// time is only recorded. A
        /// known one is compared, flagged if changed, then overwritten.
        /// </summary>
        private void UpdateDropSelectionHistory()
        {
            // Each table is synced on its own, and a changed row in any of them sends its own
            // modified message.
            UpdateLocalDropSelectionHistory();
            UpdateEioDropSelectionHistory();
            UpdateRioDropSelectionHistory();
            UpdateDioDropSelectionHistory();
        }

        /// <summary>
        /// Walks the rows in order and uses the row position as the key. A position seen for the
        /// first time is only recorded. Otherwise, differing text sends a modified message, the
        /// text is stored and CancelClicked is reset. Example: history {0: option 1} with row 0 now
        /// showing option 3 sends the message, and the history becomes {0: option 3}.
        /// </summary>
        private void UpdateDioDropSelectionHistory()
        {
            var rowIndex = -1;
            foreach (var item in DioDropSelection)
            {
                rowIndex++;
                if (!DioDropSelectionHistory.ContainsKey(rowIndex))
                {
                    // A first-time entry leaves the row's CancelClicked as it was.
                    DioDropSelectionHistory.Add(rowIndex, item.SelectedItemDioBus);
                }
                else
                {
                    // ContainsKey has just succeeded, so this loop always stops on the matching
                    // key and tempIndx ends equal to rowIndex.
                    int tempIndx = 0;
                    foreach (var dictItem in DioDropSelectionHistory)
                    {
                        tempIndx = dictItem.Key;
                        if (rowIndex == dictItem.Key)
                            break;
                    }
                    // string.Equals treats two nulls as equal, so a row whose text and history
                    // entry are both null never reports a change.
                    if (!string.Equals(DioDropSelectionHistory[tempIndx], item.SelectedItemDioBus))
                    {
                        // Sent once per changed row, so two changed rows send two messages.
                        Messenger.Default.Send(true, "UpdateConfigurationModifiedTextStatus");
                    }
                    DioDropSelectionHistory[tempIndx] = item.SelectedItemDioBus;
                    item.CancelClicked = false;
                }
            }
        }

        /// <summary>
        /// Uses the same position-keyed sync as the DIO history. Because Quantum RIO and 800-series
        /// rows share the list, a position compares whichever row currently sits there.
        /// </summary>
        private void UpdateRioDropSelectionHistory()
        {
            var rowIndex = -1;
            foreach (var item in RioDropSelection)
            {
                rowIndex++;
                if (!RioDropSelectionHistory.ContainsKey(rowIndex))
                {
                    RioDropSelectionHistory.Add(rowIndex, item.SelectedItemRioBus);
                }
                else
                {
                    int tempIndx = 0;
                    foreach (var dictItem in RioDropSelectionHistory)
                    {
                        tempIndx = dictItem.Key;
                        if (rowIndex == dictItem.Key)
                            break;
                    }
                    if (!string.Equals(RioDropSelectionHistory[tempIndx], item.SelectedItemRioBus))
                    {
                        Messenger.Default.Send(true, "UpdateConfigurationModifiedTextStatus");
                    }
                    RioDropSelectionHistory[tempIndx] = item.SelectedItemRioBus;
                    item.CancelClicked = false;
                }
            }
        }

        /// <summary>
        /// Keyed by DropNumber, not by position. A second row with the same drop number on another
        /// EIO bus finds the first row's entry, is compared against its text and then overwrites
        /// it.
        /// </summary>
        private void UpdateEioDropSelectionHistory()
        {
            foreach (var item in EioDropSelection)
            {
                if (!EioDropSelectionHistory.ContainsKey(item.DropNumber))
                {
                    EioDropSelectionHistory.Add(item.DropNumber, item.SelectedItemEioBus);
                }
                else
                {
                    int tempIndx = 0;
                    foreach (var dictItem in EioDropSelectionHistory)
                    {
                        tempIndx = dictItem.Key;
                        if (item.DropNumber == dictItem.Key)
                            break;
                    }
                    if (!string.Equals(EioDropSelectionHistory[tempIndx], item.SelectedItemEioBus))
                    {
                        Messenger.Default.Send(true, "UpdateConfigurationModifiedTextStatus");
                    }
                    EioDropSelectionHistory[tempIndx] = item.SelectedItemEioBus;
                    item.CancelClicked = false;
                }
            }
        }

        /// <summary>
        /// Local rows are also keyed by DropNumber. Each local bus contributes one row, from its
        /// first drop, so buses whose first drops have equal numbers share one entry.
        /// </summary>
        private void UpdateLocalDropSelectionHistory()
        {
            foreach (var item in LocalDropSelection)
            {
                if (!LocalDropSelectionHistory.ContainsKey(item.DropNumber))
                {
                    LocalDropSelectionHistory.Add(item.DropNumber, item.SelectedItemLocalBus);
                }
                else
                {
                    int tempIndx = 0;
                    foreach (var dictItem in LocalDropSelectionHistory)
                    {
                        tempIndx = dictItem.Key;
                        if (item.DropNumber == dictItem.Key)
                            break;
                    }
                    if (!string.Equals(LocalDropSelectionHistory[tempIndx], item.SelectedItemLocalBus))
                    {
                        Messenger.Default.Send(true, "UpdateConfigurationModifiedTextStatus");
                    }
                    LocalDropSelectionHistory[tempIndx] = item.SelectedItemLocalBus;
                    item.CancelClicked = false;
                }
            }
        }

        /// <summary>
        /// Builds the default DIO rows: every drop starts on option 1 whatever the model holds, and
        /// that choice becomes its history entry.
        /// </summary>
        private void DioBusComboData(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforDIO)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            DioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = "DIO" + item.Key.ToString() + " " + Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo1"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["DioBusComboBoxOption1"] as String, Application.Current.Resources["DioBusComboBoxOption2"] as String, Application.Current.Resources["DioBusComboBoxOption3"] as String },
                                SelectedItemDioBus = Application.Current.Resources["DioBusComboBoxOption1"] as String,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the default rows for 800-series drops: each starts on RIO option 1, with options
        /// 1 and 3 offered.
        /// </summary>
        private void RioBus800SComboData(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType._800IODrop || data.Key == DropType._800IODropM580)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            RioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo3"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["RioBusComboBoxOption1"] as String, Application.Current.Resources["RioBusComboBoxOption3"] as String },
                                SelectedItemRioBus = Application.Current.Resources["RioBusComboBoxOption1"] as String,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the default rows for Quantum RIO drops: each starts on RIO option 1, with all
        /// three options offered.
        /// </summary>
        private void RioBusQComboData(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforRIO || data.Key == DropType.QuantumDropM580S908RIO)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            RioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo1"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["RioBusComboBoxOption1"] as String, Application.Current.Resources["RioBusComboBoxOption2"] as String, Application.Current.Resources["RioBusComboBoxOption3"] as String },
                                SelectedItemRioBus = Application.Current.Resources["RioBusComboBoxOption1"] as String,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the default EIO rows: each starts on EIO option 1.
        /// </summary>
        private void EioBusComboBoxData(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforERIO || data.Key == DropType.QuantumDropforM580ERIO)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (var i in item.Value)
                        {
                            EioDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = i,
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo1"]?.ToString() + " " + i.ToString(),
                                Selection = new ObservableCollection<string> { Application.Current.Resources["EioBusComboBoxOption1"] as String, Application.Current.Resources["EioBusComboBoxOption2"] as String },
                                SelectedItemEioBus = Application.Current.Resources["EioBusComboBoxOption1"] as String,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the default local rows, each starting on local option 2 (the first choice in both
        /// variants), then decides whether the X80 replacement option is shown.
        /// </summary>
        private void LocalBusComboBoxData(KeyValuePair<DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == DropType.QuantumDropforlocal)
            {
                foreach (var item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        if (_socConverterCoreManager._isQuantumToM340)
                        {
                            LocalDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = item.Value[0],
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo2"] as String,
                                Selection = new ObservableCollection<string> { Application.Current.Resources["LocalBusComboBoxOption2"] as String, Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as String },
                                SelectedItemLocalBus = Application.Current.Resources["LocalBusComboBoxOption2"] as String,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                            NoteText = Application.Current.Resources["PremiumHardwareConfigurationUiInfo2"] as String;
                        }
                        else
                        {
                            LocalDropSelection.Add(new ComboDropSelection
                            {
                                BusNumber = item.Key,
                                DropNumber = item.Value[0],
                                DropName = Application.Current.Resources["QuantumHardwareConfigurationUiComboInfo2"] as String,
                                Selection = new ObservableCollection<string> { Application.Current.Resources["LocalBusComboBoxOption2"] as String, Application.Current.Resources["LocalBusComboBoxOption1"] as String },
                                SelectedItemLocalBus = Application.Current.Resources["LocalBusComboBoxOption2"] as String,
                                StatusFlagImage = new Uri(ValidFlag),
                                StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String
                            });
                            NoteText = Application.Current.Resources["NoteIsX80ReplacementOption"] as String;
                        }
                    }
                }
                // Decided once per local drop-type entry, after its rows are added, even when no
                // local bus had any drops.
                if (!_socConverterCoreManager._isM580AsInput)
                    CheckIsX80ReplacementOptionVisible();
                else
                    IsX80ReplacementOptionVisible = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Check visibility property for hybrid replacement checkboxes
        /// Update UI on basis of hybrid replacement option enabled/disabled
        /// </summary>
        private void CheckIsX80ReplacementOptionVisible()
        {
            List<UnityDataModelInterfaces.HardwareReplacementToX80.IBus> busesList;
            // If the model has no local Quantum bus category, the visibility is left as it was.
            if (_socConverterCoreManager.GetUnityModel().Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.LocalQuantumBus, out busesList))
            {
                foreach (var bus in busesList)
                {
                    // Only bus 1, drop 1 decides. The option is shown when that drop lists at
                    // least one module with several replacement choices; a null or empty list
                    // hides it.
                    if (bus.BusNumber == 1)
                    {
                        var drop = bus.DropsInBus[1];
                        var replacementOptions = drop.ModuleWithMultipleReplacementChoices;
                        var wrtUnityVersionOptions = drop.ModuleWithMultipleReplacementChoicesWrtUnityVersion;

                        if (replacementOptions != null && replacementOptions.Count > 0 )
                        {
                            IsX80ReplacementOptionVisible = Visibility.Visible;
                        }
                        else
                        {
                            IsX80ReplacementOptionVisible = Visibility.Hidden;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties the rows, the invalid statuses and all four histories, so the next history
        /// update treats every row as new and reports no change.
        /// </summary>
        private void ClearDropSelection()
        {
            LocalDropSelection.Clear();
            EioDropSelection.Clear();
            RioDropSelection.Clear();
            DioDropSelection.Clear();
            InvalidStatusEntries.Clear();
            LocalDropSelectionHistory.Clear();
            EioDropSelectionHistory.Clear();
            RioDropSelectionHistory.Clear();
            DioDropSelectionHistory.Clear();
        }

        /// <summary>
        /// Cancel and Close both restore each table from its history. Only choices made since the
        /// last load, language change or OK are undone, because those are the points where the
        /// history is updated.
        /// </summary>
        private void UpdateModelOnCancleClicked(string param)
        {
            if (StringUtility.IsEqual(param, "CancelClickedForQuantumHardwareConfigurationViewModel") || StringUtility.IsEqual(param, "CloseClickedForQuantumHardwareConfigurationViewModel"))
            {
                UpdateLocalDropOnCancleClick();
                UpdateEioDropOnCancleClick();
                UpdateRioDropOnCancleClick();
                UpdateDioDropOnCancleClick();
            }
        }

        /// <summary>
        /// Matches rows to history entries by position. It relies on the rows being in the same
        /// order as when the history was recorded.
        /// </summary>
        private void UpdateDioDropOnCancleClick()
        {
            // Rows whose position has no history entry keep their current choice.
            if (DioDropSelection.Count > 0)
            {
                var rowIndex = -1;
                foreach (var item in DioDropSelection)
                {
                    rowIndex++;
                    foreach (var dictItem in DioDropSelectionHistory)
                    {
                        if (rowIndex == dictItem.Key)
                        {
                            if (!string.Equals(item.SelectedItemDioBus, dictItem.Value))
                            {
                                // CancelClicked is set before the selection is written back, and
                                // it stays true until the next history update resets it on that
                                // row.
                                item.CancelClicked = true;
                                item.SelectedItemDioBus = dictItem.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Position-matched restore, like the DIO table, covering both Quantum RIO and 800-series
        /// rows in the shared list.
        /// </summary>
        private void UpdateRioDropOnCancleClick()
        {
            if (RioDropSelection.Count > 0)
            {
                var rowIndex = -1;
                foreach (var item in RioDropSelection)
                {
                    rowIndex++;
                    foreach (var dictItem in RioDropSelectionHistory)
                    {
                        if (rowIndex == dictItem.Key)
                        {
                            if (!string.Equals(item.SelectedItemRioBus, dictItem.Value))
                            {
                                item.CancelClicked = true;
                                item.SelectedItemRioBus = dictItem.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches rows to history entries by drop number. With duplicate drop numbers, every such
        /// row is reset to the single shared entry.
        /// </summary>
        private void UpdateEioDropOnCancleClick()
        {
            if (EioDropSelection.Count > 0)
            {
                foreach (var item in EioDropSelection)
                {
                    foreach (var dictItem in EioDropSelectionHistory)
                    {
                        if (item.DropNumber == dictItem.Key)
                        {
                            if (!string.Equals(item.SelectedItemEioBus, dictItem.Value))
                            {
                                item.CancelClicked = true;
                                item.SelectedItemEioBus = dictItem.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores local rows by drop number, raising CancelClicked only on rows whose text
        /// actually differs.
        /// </summary>
        private void UpdateLocalDropOnCancleClick()
        {
            if (LocalDropSelection.Count > 0)
            {
                foreach (var item in LocalDropSelection)
                {
                    foreach (var dictItem in LocalDropSelectionHistory)
                    {
                        if (item.DropNumber == dictItem.Key)
                        {
                            if (!string.Equals(item.SelectedItemLocalBus, dictItem.Value))
                            {
                                item.CancelClicked = true;
                                item.SelectedItemLocalBus = dictItem.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On OK the current rows become the new history, and a modified message is sent for each
        /// row whose text changed since it was last recorded.
        /// </summary>
        private void UpdateModelOnOkClicked(string message)
        {
            if (message == "UpdateModelOnOkClicked")
            {
                UpdateDropSelectionHistory();
            }
        }

        #endregion
    }
}
