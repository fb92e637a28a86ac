/*
 * Presents the Premium local-bus drops as editable rows, one ComboDropSelection per configured
 * drop, and keeps a per-drop record of the last committed choice so a dialog can be accepted or
 * rolled back. Messenger tokens drive it. A data request builds rows with default choices, and a
 * language change rebuilds them with choices read back from the converter's Unity model. OK copies
 * the current choices into the record, and Cancel or Close restores them from it. Both rebuilds
 * clear the rows and the record first, then reseed the record from the new rows. Valid/invalid
 * reports fill a list of invalid entries, and setting the status text sends a flag list to
 * DialogFrameViewModel whose third flag depends on whether that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using SOCInterfaces;
using SOCUserInterface.ViewModel.Common;
using SOCUtility.Common;
using SOCConverterCore;
using UnityDataModelInterfaces.Constants;

namespace SOCUserInterface.ViewModel.Premium
{
    /// <summary>
    /// All Messenger handlers are registered in the constructor, and the rows and the selection
    /// record live only in this instance.
    /// </summary>
    public class PremiumHardwareConfigurationContentViewModel : DialogFrameViewModel
    {
        /// <summary>
        /// Converter service taken once at construction; every model lookup, configured-drop query
        /// and reserved-rack text in this class goes through it.
        /// </summary>
        private readonly ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;
        /// <summary>
        /// Rows bound to the view. Rebuilds clear and refill this same instance rather than
        /// replacing it, which matters because the property setter raises no change notification.
        /// </summary>
        private ObservableCollection<ComboDropSelection> _localDropSelectionPremium = new ObservableCollection<ComboDropSelection>();
        /// <summary>
        /// Starts hidden; within this class only CheckIsX80ReplacementOptionVisible or the
        /// M580-input branch of LocalBusComboBoxData change it.
        /// </summary>
        private Visibility _isX80ReplacementOptionVisiblePre = Visibility.Hidden;
        public string _statusText = string.Empty;
        public Brush _statusTextForground = Brushes.Black;
        public string _validInvalidStatus = string.Empty;
        /// <summary>
        /// Last committed selection per drop, keyed by drop number alone, so rows on different
        /// buses with the same drop number share one entry. Cancel restores from it and OK
        /// overwrites it.
        /// </summary>
        private readonly Dictionary<int, string> _localDropSelectionHistory = new Dictionary<int, string>();

        private const string ValidFlag = "pack://application:,,,/Resources/Images/Valid_Ok.png";
        /// <summary>
        /// Distinct status strings currently reported as invalid; while it holds any entry, the
        /// StatusText setter sends false as the third flag.
        /// </summary>
        private List<string> InvalidStatusEntries = new List<string>();

        public Visibility IsX80ReplacementOptionVisiblePre
        {
            get => _isX80ReplacementOptionVisiblePre;
            set
            {
                _isX80ReplacementOptionVisiblePre = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged("IsX80ReplacementOptionVisiblePre");
            }
        }

        public ObservableCollection<ComboDropSelection> LocalDropSelectionPremium
        {
            get => _localDropSelectionPremium;
            // Raises no PropertyChanged, so a replaced collection would not reach bindings made
            // before the swap.
            set => _localDropSelectionPremium = value;
        }
        public string StatusText
        {
            get => _statusText;
            set
            {
                _statusText = value;
                // The flag list is built from InvalidStatusEntries as it stands at this moment, so
                // ValidInvalidStatus must be set before StatusText for a new report to count.
                // Example: one entry left gives {true, true, false}; none gives {true, true,
                // true}.
                if (InvalidStatusEntries.Count > 0)
                    Messenger.Default.Send(new List<bool> { true, true, false }, typeof(DialogFrameViewModel));
                else
                    Messenger.Default.Send(new List<bool> { true, true, true }, typeof(DialogFrameViewModel));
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
        public string ValidInvalidStatus
        {
            get => _validInvalidStatus;
            set
            {
                _validInvalidStatus = value;
                // The invalid-entry list is updated before the change is raised, so handlers of
                // the notification already see the new list.
                UpdateValidInvalidStatus(value);
                RaisePropertyChanged("ValidInvalidStatus");
            }
        }
        /// <summary>
        /// A value containing "Invalid" is added once. Any other value is cut at its first "Valid",
        /// and the first entry containing the leading part is removed. Example: "Drop 3 Valid"
        /// gives "Drop 3 ", which matches and removes "Drop 3 Invalid". Matching is case-sensitive,
        /// so "Invalid" itself holds no "Valid". An empty value, or one starting with "Valid",
        /// leaves an empty prefix that every entry contains, so the first entry is removed. The
        /// value must not be null, since Contains is called on it.
        /// </summary>
        private void UpdateValidInvalidStatus(string value)
        {
            if (value.Contains("Invalid"))
            {
                if (!InvalidStatusEntries.Contains(value))
                    InvalidStatusEntries.Add(value);
            }
            else
            {
                int index = 0;
                bool itemfound = false;
                foreach (string item in InvalidStatusEntries)
                {
                    value = value.Split(new string[] { "Valid" }, StringSplitOptions.None)[0];
                    if (item.Contains(value))
                    {
                        itemfound = true;
                        break;
                    }
                    index++;
                }
                // Only the first matching entry is removed, so several entries sharing a prefix
                // need one valid report each.
                if (itemfound)
                    InvalidStatusEntries.RemoveAt(index);
            }
        }

        /// <summary>
        /// The two string tokens rebuild the rows. The three type tokens route OK, Cancel/Close and
        /// text-clear requests, and their handlers check the message text themselves, so other
        /// strings sent on those tokens do nothing.
        /// </summary>
        public PremiumHardwareConfigurationContentViewModel() : base()
        {
            //Register to update the Hardware Configuration data after a language change
            MessengerInstance.Register<string>(this, "UpdatePremiumHardwareConfigurationDataAfterLangChange", param =>
            {
                // The payload is ignored; any string sent on this token triggers the rebuild.
                UpdatePremiumHardwareConfigurationDataAfterLangChange();
            });
             

            //Register to update the Hardware Configuration data entered
            MessengerInstance.Register<string>(this, "UpdatePremiumHardwareConfigurationData", param => { UpdatePremiumHardwareConfigurationData(); });


            //Register to update the Model on OKClicked
            MessengerInstance.Register<string>(this, typeof(PremiumHardwareConfigurationContentViewModel), UpdateModelOnOkClicked);

            //Register to update the Model on CancleClicked
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel), UpdateModelOnCancleClicked);

            // Messages from PremiumHardwareConfigurationViewModel arrive on its type token; only
            // "ClearTextBoxData" acts.
            MessengerInstance.Register<string>(this, typeof(PremiumHardwareConfigurationViewModel), ClearTextBoxData);
        }

        /// <summary>
        /// Clearing through the property, not the field, also resends the dialog flags and raises
        /// the change.
        /// </summary>
        private void ClearTextBoxData(string param)
        {
            if (param == "ClearTextBoxData")
                StatusText = "";
        }

        /// <summary>
        /// Maps the replacement type stored in the model for a drop to its combo option text:
        /// LocalX80 gives option 1, EioX80 option 2, LocalPremium option 3 and No_Replacement
        /// option 4. The drop is the rack whose Position equals dropNum in the first drop of the
        /// bus numbered busNum. If no bus or rack matches, or the type is another one, the result
        /// stays empty. When several buses carry busNum, the last match with a mapped type wins.
        /// </summary>
        public string FindSelectedItemLocalBus(int busNum, int dropNum)
        {
            ushort rackNum;
            string returnvalue = string.Empty;
            // A dropNum outside 0 to 65535 fails to parse and leaves rackNum at 0, so it is looked
            // up as rack position 0.
            ushort.TryParse(dropNum.ToString(), out rackNum);
            UnityDataModelInterfaces.HardwareReplacementToX80.IPlc plcInfo = _socConverterCoreManager.GetUnityModel().Plc;
            List<UnityDataModelInterfaces.HardwareReplacementToX80.IBus> buses = null;

            if (plcInfo.BusesInPlc.ContainsKey(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus))
                buses = plcInfo.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus];
            // When both categories exist, the XBusM580 buses replace the XBus buses.
            if (plcInfo.BusesInPlc.ContainsKey(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580))
                buses = plcInfo.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580];

            if (buses != null)
            {
                foreach (UnityDataModelInterfaces.HardwareReplacementToX80.IBus bus in buses)
                {
                    if (bus.BusNumber == busNum)
                    {
                        // Only the first drop of the bus is searched, and the indexing assumes the
                        // bus holds at least one drop.
                        UnityDataModelInterfaces.HardwareReplacementToX80.IDrop firstDrop = bus.DropsInBus[0];
                        // The null-conditional chain turns a missing drop or rack list into a null
                        // rack, which leaves the result empty.
                        UnityDataModelInterfaces.HardwareReplacementToX80.IRack rack = firstDrop?.RacksInDrop?.Where(r => r.Position == rackNum).FirstOrDefault();
                        if (rack != null)
                        {
                            switch (rack.ReplacementType)
                            {
                                case SharedConstants.ReplacementType.LocalX80:
                                    returnvalue = Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string;
                                    break;
                                case SharedConstants.ReplacementType.EioX80:
                                    returnvalue = Application.Current.Resources["PremiumLocalBusComboBoxOption2"] as string;
                                    break;
                                case SharedConstants.ReplacementType.No_Replacement:
                                    returnvalue = Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string;
                                    break;
                                case SharedConstants.ReplacementType.LocalPremium:
                                    returnvalue = Application.Current.Resources["PremiumLocalBusComboBoxOption3"] as string;
                                    break;
                            }
                        }
                    }
                }
            }

            return returnvalue;
        }
        /// <summary>
        /// Uses the same bus, drop and rack lookup as FindSelectedItemLocalBus but returns
        /// reserved-slot text instead. LocalX80 and LocalPremium give "Local - " followed by the
        /// converter's reserved rack numbers for that rack position and type. EioX80 gives "EIO - "
        /// plus a resource string, and No_Replacement gives a resource string alone. Anything else
        /// returns empty.
        /// </summary>
        public string FindSlotNumberLocalBus(int busNum, int slotNum)
        {
            ushort rackNum;
            string returnvalue = string.Empty;
            ushort.TryParse(slotNum.ToString(), out rackNum);
            UnityDataModelInterfaces.HardwareReplacementToX80.IPlc plcInfo = _socConverterCoreManager.GetUnityModel().Plc;
            List<UnityDataModelInterfaces.HardwareReplacementToX80.IBus> buses = null;

            if (plcInfo.BusesInPlc.ContainsKey(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus))
                buses = plcInfo.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus];
            if (plcInfo.BusesInPlc.ContainsKey(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580))
                buses = plcInfo.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580];

            if (buses != null)
            {
                foreach (UnityDataModelInterfaces.HardwareReplacementToX80.IBus bus in buses)
                {
                    if (bus.BusNumber == busNum)
                    {
                        UnityDataModelInterfaces.HardwareReplacementToX80.IDrop firstDrop = bus.DropsInBus[0];
                        UnityDataModelInterfaces.HardwareReplacementToX80.IRack rack = firstDrop?.RacksInDrop?.Where(r => r.Position == rackNum).FirstOrDefault();
                        if (rack != null)
                        {
                            switch (rack.ReplacementType)
                            {
                                case SharedConstants.ReplacementType.LocalX80:
                                    // The first argument is 0 here whatever busNum is.
                                    returnvalue = "Local - " + _socConverterCoreManager.GetM580ReservedRackNumbers(0, rackNum, SharedConstants.ReplacementType.LocalX80);
                                    break;
                                case SharedConstants.ReplacementType.EioX80:
                                    // The resource is concatenated as an object, so a missing key
                                    // yields just "EIO - ".
                                    returnvalue = "EIO - " + Application.Current.Resources["PremiumHardwareConfigurationUiInfo7"];
                                    break;
                                case SharedConstants.ReplacementType.No_Replacement:
                                    returnvalue =  Application.Current.Resources["NoReplacementReservedSlotInfo"] as string;
                                    break;
                                case SharedConstants.ReplacementType.LocalPremium:
                                    returnvalue = "Local - " + _socConverterCoreManager.GetM580ReservedRackNumbers(0, rackNum, SharedConstants.ReplacementType.LocalPremium);
                                    break;
                            }
                        }
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// Rebuilds rows with translated texts while keeping the choices the model holds, instead
        /// of the defaults used by UpdatePremiumHardwareConfigurationData. Clearing first also
        /// empties the record, so UpdateDropSelectionHistory reseeds it from the model-derived
        /// choices. Unlike the data rebuild, it neither resets the status text nor re-evaluates X80
        /// visibility.
        /// </summary>
        public void UpdatePremiumHardwareConfigurationDataAfterLangChange()
        {
            ClearDropSelection();
            Dictionary<SharedConstants.DropType, Dictionary<int, IList<int>>> dropByBus = _socConverterCoreManager.GetConfiguredDropsOfBuses();

            if (dropByBus != null)
            {
                foreach (KeyValuePair<SharedConstants.DropType, Dictionary<int, IList<int>>> data in dropByBus)
                {
                    UpdatePremiumHwConfigLocalBusAfterLangChange(data);
                }
            }
            UpdateDropSelectionHistory();
        }
        /// <summary>
        /// Drop 0 gets the local-rack name and only options 1 and 4. Other drops are named with
        /// their number and offered options 4, 1, 2 and 3 in that order. Choice and reserved-slot
        /// text are read back from the model, and every row restarts with the valid flag and
        /// tooltip, whatever its earlier status.
        /// </summary>
        private void UpdatePremiumHwConfigLocalBusAfterLangChange(KeyValuePair<SharedConstants.DropType, Dictionary<int, IList<int>>> data)
        {
            // Only PremiumDropforlocalM580 and PremiumDropforlocal drop types produce rows. Buses
            // with an empty drop list are skipped.
            if (data.Key == SharedConstants.DropType.PremiumDropforlocalM580 || data.Key == SharedConstants.DropType.PremiumDropforlocal)
            {
                foreach (KeyValuePair<int, IList<int>> item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (int dropnum in item.Value)
                        {
                            if (dropnum == 0)
                            {
                                LocalDropSelectionPremium.Add(new ComboDropSelection
                                {
                                    BusNumber = item.Key,
                                    DropNumber = dropnum,
                                    DropName = Application.Current.Resources["PremiumHardwareConfigurationUiInfo4"] as string,
                                    SelectionPremium = new ObservableCollection<string>
                                        {
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string
                                        },
                                    SelectedItemLocalBusPremium = FindSelectedItemLocalBus(item.Key, dropnum),
                                    StatusFlagImage = new Uri(ValidFlag),
                                    StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String,
                                    ReservedSlotDetail = FindSlotNumberLocalBus(item.Key, dropnum),
                                });
                                 
                            }
                            else
                            {
                                LocalDropSelectionPremium.Add(new ComboDropSelection
                                {
                                    BusNumber = item.Key,
                                    DropNumber = dropnum,
                                    DropName = Application.Current.Resources["PremiumHardwareConfigurationUiInfo5"] as string + " " + dropnum.ToString() + " ",
                                    SelectionPremium = new ObservableCollection<string>
                                        {
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption2"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption3"] as string
                                        },
                                    SelectedItemLocalBusPremium = FindSelectedItemLocalBus(item.Key, dropnum),
                                    StatusFlagImage = new Uri(ValidFlag),
                                    StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String,
                                    ReservedSlotDetail = FindSlotNumberLocalBus(item.Key, dropnum),
                                });
                                
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds rows with default choices for a fresh configuration. Clearing StatusText sends
        /// flags computed from the current invalid list; InvalidStatusEntries itself is not cleared
        /// here.
        /// </summary>
        private void UpdatePremiumHardwareConfigurationData()
        {
            ClearDropSelection();
            Dictionary<SharedConstants.DropType, Dictionary<int, IList<int>>> dropByBus = _socConverterCoreManager.GetConfiguredDropsOfBuses();

            if (dropByBus != null)
            {
                foreach (KeyValuePair<SharedConstants.DropType, Dictionary<int, IList<int>>> data in dropByBus)
                {
                    LocalBusComboBoxData(data);
                }
            }
             

            StatusText = "";
            UpdateDropSelectionHistory();
            // Sent after the history update, this all-true list is the last flag message of the
            // rebuild, whatever the StatusText setter sent before it.
            Messenger.Default.Send(new List<bool> { true, true, true }, typeof(DialogFrameViewModel));
        }
         
        /// <summary>
        /// Single entry point for committing selections; it only forwards to the local-drop record.
        /// </summary>
        private void UpdateDropSelectionHistory()
        {
            UpdateLocalDropSelectionHistory();
             
        }
        /// <summary>
        /// A drop number seen for the first time records the row's choice. For a known one, the
        /// recorded choice is compared with the row's, and a difference sends true on the
        /// "UpdateConfigurationModifiedTextStatus" token. The record is then overwritten and
        /// CancelClicked cleared. Example: record option 4 for drop 2 and row now option 1, so the
        /// message is sent and the record becomes option 1.
        /// </summary>
        private void UpdateLocalDropSelectionHistory()
        {
            foreach (ComboDropSelection item in LocalDropSelectionPremium)
            {
                if (!_localDropSelectionHistory.ContainsKey(item.DropNumber))
                {
                    _localDropSelectionHistory.Add(item.DropNumber, item.SelectedItemLocalBusPremium);
                }
                else
                {
                    var localDropNumber = 0;
                    // Because ContainsKey succeeded, this search always stops at the key equal to
                    // item.DropNumber, so localDropNumber ends as that drop number.
                    foreach (var localDrop in _localDropSelectionHistory)
                    {
                        localDropNumber = localDrop.Key;
                        if (item.DropNumber == localDrop.Key)
                        {
                            break;
                        }
                    }

                    if (!string.Equals(_localDropSelectionHistory[localDropNumber], item.SelectedItemLocalBusPremium))
                    {
                        Messenger.Default.Send(true, "UpdateConfigurationModifiedTextStatus");
                    }

                    _localDropSelectionHistory[localDropNumber] = item.SelectedItemLocalBusPremium;
                    // Only rows whose drop was already recorded get CancelClicked reset here;
                    // newly recorded rows keep their flag as it is.
                    item.CancelClicked = false;
                }
            }
        }
        /// <summary>
        /// Adds default rows. Drop 0 preselects option 1 with the LocalX80 reserved-rack text;
        /// other drops preselect option 3 with "Local - " and the drop number. Unlike the
        /// language-change builder, no replacement type is read from the model.
        /// </summary>
        private void LocalBusComboBoxData(KeyValuePair<SharedConstants.DropType, Dictionary<int, IList<int>>> data)
        {
            if (data.Key == SharedConstants.DropType.PremiumDropforlocalM580 || data.Key == SharedConstants.DropType.PremiumDropforlocal)
            {
                foreach (KeyValuePair<int, IList<int>> item in data.Value)
                {
                    if (item.Value.Count > 0)
                    {
                        foreach (int dropnum in item.Value)
                        {
                            if (dropnum == 0)
                            {
                                // The default option 1 for drop 0 is paired with the LocalX80
                                // reserved-slot text, matching what FindSlotNumberLocalBus returns
                                // for that type.
                                string reservedSlot = "Local - " + _socConverterCoreManager.GetM580ReservedRackNumbers(0, dropnum, SharedConstants.ReplacementType.LocalX80);
                                LocalDropSelectionPremium.Add(new ComboDropSelection
                                {
                                    BusNumber = item.Key,
                                    DropNumber = dropnum,
                                    DropName = Application.Current.Resources["PremiumHardwareConfigurationUiInfo4"] as string,
                                    SelectionPremium = new ObservableCollection<string>
                                        {
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string
                                        },
                                    SelectedItemLocalBusPremium = Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string,
                                    StatusFlagImage = new Uri(ValidFlag),
                                    StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String,
                                    ReservedSlotDetail = reservedSlot
                                });
                                 
                            }
                            else
                            {
                                // The default option 3 corresponds to LocalPremium in
                                // FindSelectedItemLocalBus, so the reserved slot shown here is the
                                // drop number itself.
                                LocalDropSelectionPremium.Add(new ComboDropSelection
                                {
                                    BusNumber = item.Key,
                                    DropNumber = dropnum,
                                    DropName = Application.Current.Resources["PremiumHardwareConfigurationUiInfo5"] as string + " " + dropnum.ToString() + " ",
                                    SelectionPremium = new ObservableCollection<string>
                                        {
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption2"] as string,
                                            Application.Current.Resources["PremiumLocalBusComboBoxOption3"] as string
                                        },
                                    SelectedItemLocalBusPremium = Application.Current.Resources["PremiumLocalBusComboBoxOption3"] as string,
                                    StatusFlagImage = new Uri(ValidFlag),
                                    StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as String,
                                    ReservedSlotDetail = "Local - " + dropnum.ToString()
                                });
                                
                            }
                        }
                    }
                }
                // This runs after the rows of each PremiumDropforlocalM580 or PremiumDropforlocal
                // entry are added. With M580 as input, the X80 option is always hidden.
                if (!_socConverterCoreManager._isM580AsInput)
                    CheckIsX80ReplacementOptionVisible();
                else
                    IsX80ReplacementOptionVisiblePre = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Looks at rack position 0 in the first drop of bus 0. The X80 option is shown only when
        /// that rack or its auxiliary rack has at least one module with multiple replacement
        /// choices. If there is no bus 0 or no rack 0, visibility keeps its previous value; with
        /// several bus-0 entries the last one decides.
        /// </summary>
        private void CheckIsX80ReplacementOptionVisible()
        {
            UnityDataModelInterfaces.HardwareReplacementToX80.IPlc plcInfo = _socConverterCoreManager.GetUnityModel().Plc;
            List<UnityDataModelInterfaces.HardwareReplacementToX80.IBus> buses = null;

            if (plcInfo.BusesInPlc.ContainsKey(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus))
                buses = plcInfo.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus];
            if (plcInfo.BusesInPlc.ContainsKey(UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580))
                buses = plcInfo.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580];

            if (buses != null)
            {
                foreach (UnityDataModelInterfaces.HardwareReplacementToX80.IBus bus in buses)
                {
                    if (bus.BusNumber == 0)
                    {
                        // Requires bus 0 to hold at least one drop with a rack list.
                        foreach (UnityDataModelInterfaces.HardwareReplacementToX80.IRack rack in bus.DropsInBus[0].RacksInDrop)
                        {
                            if (rack.Position == 0)
                            {
                                var dictRacks = rack?.ModuleWithMultipleReplacementChoices;
                                var dictAuxRacks = rack?.AuxillaryRack?.ModuleWithMultipleReplacementChoices;
                                if ((dictRacks != null && dictRacks.Count > 0) || (dictAuxRacks != null && dictAuxRacks.Count > 0))
                                {
                                    IsX80ReplacementOptionVisiblePre = Visibility.Visible;
                                }
                                else
                                {
                                    IsX80ReplacementOptionVisiblePre = Visibility.Hidden;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Empties both the rows and the record, so a rebuild never compares new rows against
        /// choices from an earlier load.
        /// </summary>
        private void ClearDropSelection()
        {
            LocalDropSelectionPremium.Clear();
            _localDropSelectionHistory.Clear();
        }
        /// <summary>
        /// Cancel and Close are treated alike; both restore the recorded choices.
        /// </summary>
        private void UpdateModelOnCancleClicked(string param)
        {
            if (StringUtility.IsEqual(param, "CancelClickedForPremiumHardwareConfigurationViewModel") || StringUtility.IsEqual(param, "CloseClickedForPremiumHardwareConfigurationViewModel"))
            {
                UpdateLocalDropOnCancleClick(); 
            }
        }
         
        /// <summary>
        /// Each row with a recorded drop gets CancelClicked set and its choice rolled back. A row
        /// showing option 3 with the invalid tooltip whose record is also option 3 is instead
        /// forced to option 4 and reported as modified, as restoring would leave it unchanged.
        /// Example: record option 3 and row option 3 invalid gives option 4 plus the message;
        /// record option 4 and row option 1 goes back to option 4 with no message.
        /// </summary>
        private void UpdateLocalDropOnCancleClick()
        {
            foreach (ComboDropSelection item in LocalDropSelectionPremium)
            {
                foreach (KeyValuePair<int, string> localData in _localDropSelectionHistory)
                {
                    if (item.DropNumber == localData.Key)
                    {
                        // Set before the choice is written back; the next OK clears it again
                        // through UpdateLocalDropSelectionHistory.
                        item.CancelClicked = true;
                        if (string.Equals(item.SelectedItemLocalBusPremium, Application.Current.Resources["PremiumLocalBusComboBoxOption3"] as string) && string.Equals(item.StatusToolTipText, Application.Current.Resources["QuantumHardwareInvalidConfiguration"] as string) && string.Equals(item.SelectedItemLocalBusPremium, localData.Value))
                        {
                            item.SelectedItemLocalBusPremium = Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string;
                            Messenger.Default.Send(true, "UpdateConfigurationModifiedTextStatus");
                        }
                        else if (!string.Equals(item.SelectedItemLocalBusPremium, localData.Value))
                        {
                            item.SelectedItemLocalBusPremium = localData.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the exact message "UpdateModelOnOkClicked" commits, making the current row choices
        /// the record that a later Cancel restores.
        /// </summary>
        private void UpdateModelOnOkClicked(string message)
        {
            if (message == "UpdateModelOnOkClicked")
            {
                UpdateDropSelectionHistory();
            }
        }
    }
}
