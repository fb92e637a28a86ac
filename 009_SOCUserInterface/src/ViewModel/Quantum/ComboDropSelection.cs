/*
 * Holds the combo box state for one drop in the Quantum hardware configuration dialog and
 * validates each new replacement choice as soon as it changes. Each of the four bus setters
 * (local, EIO, RIO, DIO) calls its own handler only when a previous non-empty value is being
 * replaced. That handler maps the chosen resource string to a drop type and replacement type, may
 * show a modal window of X80 replacement choices, and then asks the converter core manager to
 * validate the selection. An empty result counts as valid; either way the handler updates this
 * object's flag image and tooltip, and writes status text, colour and a valid/invalid tag into the
 * content view model obtained from the service locator. CancelClicked is state shared by the
 * handlers: when it is set, the next handler that would open a choices window clears it and skips
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using CommonServiceLocator;

using SOCConverterCore;

using SOCInterfaces;
using static SOCInterfaces.SharedConstants;

using SOCUserInterface.View.UserControl.Quantum;

using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace SOCUserInterface.ViewModel.Quantum
{
    /// <summary>
    /// Bound per drop row. Every setter written out in full raises PropertyChanged, but the
    /// auto-properties (DropName, DropNumber, BusNumber, Selection, CancelClicked) do not, so the
    /// view is not told when those change.
    /// </summary>
    public class ComboDropSelection: INotifyPropertyChanged
    {

        /// <summary>
        /// Named constant to represent the full file path of the image to be used to indicate a valid
        /// configuration selected for the combo box.
        /// </summary>
        private const string ValidFlag = "pack://application:,,,/Resources/Images/Valid_Ok.png";

        /// <summary>
        /// Named constant to represent the full file path of the image to be used to indicate an in-valid
        /// configuration selected for the combo box.
        /// </summary>
        private const string InvalidFlag = "pack://application:,,,/Resources/Images/not_valid.png";

        /// <summary>
        /// Value of the selected item from the combo i.e. 'Local Bus' Combo.
        /// </summary>
        private string _selectedItemLocalBus;

        /// <summary>
        /// Image representing whether the configuration is valid or not.
        /// </summary>
        private Uri _statusFlagImage;

        /// <summary>
        /// Tooltip indicating whether the configuration is valid or not.
        /// </summary>
        private string _statusToolTipText;

        /// <summary>
        /// Taken from the static service provider when the object is constructed, so every handler
        /// in this instance uses the same manager. Its _isM580AsInput flag and
        /// ModuleWithMultipleX80ReplacementChoices are read when a handler runs, not cached here.
        /// </summary>
        ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;

        /// <summary>
        /// Starts empty, like the RIO and DIO selections, so the first assignment only stores the
        /// value. The setters treat null and empty alike, and _selectedItemLocalBus, which starts
        /// null, behaves the same way.
        /// </summary>
        private string _selectedItemEioBus = string.Empty;

        private string _selectedItemRioBus = string.Empty;

        private string _selectedItemDioBus = string.Empty;


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so other code can raise notifications for this object; the null-conditional call
        /// does nothing when there are no subscribers.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The name of the drop
        /// </summary>
        public string DropName { get; set; }

        /// <summary>
        /// The number of the drop
        /// </summary>
        public int DropNumber { get; set; }

        /// <summary>
        /// The bus number
        /// </summary>
        public int BusNumber { get; set; }

        /// <summary>
        /// The selection list
        /// </summary>
        public ObservableCollection<string> Selection { get; set; } 

        /// <summary>
        /// Read by the handlers that can open an X80 choices window. When it is true, the handler
        /// resets it to false and skips the window for that one change, but still validates with
        /// whatever choice dictionary the manager currently holds.
        /// </summary>
        public bool CancelClicked { get; set; } = false; // False = Cancel is not clicked, True = Cancel clicked

        public string SelectedItemLocalBus
        {
            get
            {
                return _selectedItemLocalBus;
            }

            set
            {
                // Validation runs only when a previous non-empty value is replaced by a different
                // one. Example: the first bind from null to an option just stores it; a later
                // change from option 1 to option 2 calls LocalSelectionChangedHandler with option
                // 2; setting option 2 again calls nothing.
                if (!string.IsNullOrEmpty(_selectedItemLocalBus))
                {
                    if (_selectedItemLocalBus != value)
                    {
                        // The handler reads DropNumber, BusNumber and DropName, so these must
                        // already be set on this row. It may also open a modal window before the
                        // new value is stored.
                        LocalSelectionChangedHandler(value);
                    }
                }

                // Stored after the handler runs, so during validation the getter still returns the
                // old selection, and an exception from the handler leaves the old value in place.
                _selectedItemLocalBus = value;
                // Raised on every set, including when the value is unchanged.
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedItemLocalBus"));
            }
        }

        public string SelectedItemEioBus
        {
            get
            {
                return _selectedItemEioBus;
            }

            set
            {
                if (!string.IsNullOrEmpty(_selectedItemEioBus))
                {
                    if (_selectedItemEioBus != value)
                    {
                        EioSelectionChangedHandler(value);
                    }
                }

                _selectedItemEioBus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedItemEioBus"));
            }
        }

        public string SelectedItemRioBus
        {
            get
            {
                return _selectedItemRioBus;
            }

            set
            {
                if (!string.IsNullOrEmpty(_selectedItemRioBus))
                {
                    if (_selectedItemRioBus != value)
                    {
                        // Triggers RIO validation, which can show a modal choices window before
                        // this setter goes on to store the value and notify.
                        RioSelectionChangedHandler(value);
                    }
                }

                _selectedItemRioBus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedItemRioBus"));
            }
        }

        public string SelectedItemDioBus
        {
            get
            {
                return _selectedItemDioBus;
            }

            set
            {
                if (!string.IsNullOrEmpty(_selectedItemDioBus))
                {
                    if (_selectedItemDioBus != value)
                    {
                        DioSelectionChangedHandler(value);
                    }
                }

                _selectedItemDioBus = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedItemDioBus"));
            }
        }

        /// <summary>
        /// An image indicating whether the configuration is valid or not
        /// </summary>
        public Uri StatusFlagImage
        {
            get
            {
                return _statusFlagImage;
            }

            set
            {
                // In this class it is set only through ChangesOnValidConfig and
                // ChangesOnInvalidConfig, and each of those calls builds a new Uri from the pack
                // string.
                _statusFlagImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StatusFlagImage"));
            }
        }

        /// <summary>
        /// The tool tip text indicating whether the configuration is valid or not
        /// </summary>
        public string StatusToolTipText
        {
            get
            {
                return _statusToolTipText;
            }

            set
            {
                // Holds only the generic valid or invalid resource text; the validator's message
                // goes into the content view model's StatusText instead.
                _statusToolTipText = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StatusToolTipText"));
            }
        }

        /// <summary>
        /// Handles the selection changed
        /// </summary>
        /// <param name="selectedOption">The newly selected option</param>
        private void LocalSelectionChangedHandler(string selectedOption)
        {
            // The status text and colour below go to the content view model that the dialog
            // shows.
            QuantumHardwareConfigurationContentViewModel quantumHardwareConfigurationContent = ServiceLocator.Current.GetInstance<QuantumHardwareConfigurationContentViewModel>();
            // Stays empty unless one of the option branches below runs validation, so an option
            // that matches none of the resource strings is reported as valid.
            var result = string.Empty;

            // Options are matched by exact comparison with localized resource strings. A missing
            // resource becomes null through the 'as string' cast, and null matches no non-null
            // selection.
            if (string.Equals(selectedOption, Application.Current.Resources["LocalBusComboBoxOption1"] as string))
            {
               

                ushort dnum = 0;
                // A failed parse leaves 0 in the out variable. DropNumber 7 gives 7, but -1 or
                // 70000 cannot parse as a ushort and become drop 0. Every branch repeats the same
                // conversion.
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);

                // EIO Quantum replacement of a local drop passes an empty choice dictionary
                // because no X80 module alternatives are involved; NoteText is then cleared.
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforlocal, bnum, dnum, ReplacementType.EioQuantum, new Dictionary<string, string>());
                quantumHardwareConfigurationContent.NoteText = string.Empty;
            }

            if (string.Equals(selectedOption, Application.Current.Resources["LocalBusComboBoxOption2"] as string))
            {
                

                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);

                // The choices window opens only when CancelClicked is false. Otherwise the flag is
                // consumed, so the next change opens the window again.
                if (!CancelClicked)
                {
                    ShowMultiSelectionX80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.LocalQuantumBus);
                }
                else
                {
                    CancelClicked = false;
                }
                // Read after the window closes, so validation sees whatever choices the manager
                // holds at that moment, whether or not the window was shown.
                Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforlocal, bnum, dnum, ReplacementType.LocalX80, ModuleWithMultipleX80ReplacementChoices);

            }

            // Keeps the local drop without replacement. Like option 1 it clears NoteText, which
            // option 2 leaves as it was.
            if(string.Equals(selectedOption, Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string))
            {
                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);

                quantumHardwareConfigurationContent.NoteText = string.Empty;
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforlocal, bnum, dnum, ReplacementType.No_Replacement, new Dictionary<string, string>());
            }

            // The validator returns null or empty for a valid selection and a message otherwise;
            // that message is added to the end of the status text.
            if (string.IsNullOrEmpty(result))
            {
                ChangesOnValidConfig("LOCAL : " + DropName, quantumHardwareConfigurationContent);
                // Example: DropName 'D1' gives 'LOCAL D1 : <selection> - <valid text>', while
                // ChangesOnValidConfig receives 'LOCAL : D1'.
                quantumHardwareConfigurationContent.StatusText = "LOCAL " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareValidConfiguration"]?.ToString();
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Black;
            }
            else
            {
                ChangesOnInvalidConfig("LOCAL : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "LOCAL " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareInvalidConfiguration"]?.ToString() + " " + result;
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Red;
            }

        }

        /// <summary>
        /// Validates an EIO bus drop. The manager's _isM580AsInput flag picks the drop type (M580
        /// ERIO or plain ERIO), and for the X80 option it also picks which bus category is searched
        /// for choices (BusRIODIO or ERIObus).
        /// </summary>
        private void EioSelectionChangedHandler(string selectedOption)
        {
            QuantumHardwareConfigurationContentViewModel quantumHardwareConfigurationContent = ServiceLocator.Current.GetInstance<QuantumHardwareConfigurationContentViewModel>();
            var result = string.Empty;

            if (string.Equals(selectedOption, Application.Current.Resources["EioBusComboBoxOption1"] as string))
            {


                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                if (_socConverterCoreManager._isM580AsInput)
                    result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforM580ERIO, bnum, dnum, ReplacementType.EioQuantum, new Dictionary<string, string>());
                else
                    result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforERIO, bnum, dnum, ReplacementType.EioQuantum, new Dictionary<string, string>());
            }

            if (string.Equals(selectedOption, Application.Current.Resources["EioBusComboBoxOption2"] as string))
            {


                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                // Only the searched bus category differs between these two branches; the
                // CancelClicked handling is the same in both.
                if (_socConverterCoreManager._isM580AsInput)
                {
                    if (!CancelClicked)
                    {
                        ShowMultiSelectionX80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.BusRIODIO);
                    }
                    else
                    {
                        CancelClicked = false;
                    }
                }
                else
                {
                    if (!CancelClicked)
                    {
                        ShowMultiSelectionX80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.ERIObus);
                    }
                    else
                    {
                        CancelClicked = false;
                    }
                }

                Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                // The same flag chooses the drop type again, now with EioX80 and the manager's
                // choice dictionary as read after any window closed.
                if (_socConverterCoreManager._isM580AsInput)
                    result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforM580ERIO, bnum, dnum, ReplacementType.EioX80, ModuleWithMultipleX80ReplacementChoices);
                else
                    result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforERIO, bnum, dnum, ReplacementType.EioX80, ModuleWithMultipleX80ReplacementChoices);
            }

            // Same reporting as the local handler, with an 'EIO' prefix in both the status text
            // and the tag.
            if (string.IsNullOrEmpty(result))
            {
                ChangesOnValidConfig("EIO : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "EIO " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareValidConfiguration"]?.ToString();
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Black;
            }
            else
            {
                ChangesOnInvalidConfig("EIO : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "EIO " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareInvalidConfiguration"]?.ToString() + " " + result;
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Red;
            }

        }

        /// <summary>
        /// Walks every bus of the given category in the current Unity model. For each bus whose
        /// number equals bnum, it opens a modal window listing the drop's modules that have more
        /// than one X80 replacement, along with the per-Unity-version lists.
        /// </summary>
        private void ShowMultiSelectionX80DeviceListWindow(ushort bnum, ushort num, HwIOModuleDataConstants.BusCategory dIObus)
        {
            foreach (IBus bus in _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[dIObus])
            {
                if (bus.BusNumber == bnum)
                {
                    // num is the drop number used to index the bus's drops; this lookup happens
                    // before the choice dictionary is checked.
                    IDrop drop = bus.DropsInBus[num];
                    Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices = drop.ModuleWithMultipleReplacementChoices;
                    Dictionary<string, List<string>> ModuleWithMultipleX80ReplacementChoicesWrtUnityVersion = drop.ModuleWithMultipleReplacementChoicesWrtUnityVersion;
                    // A null or empty dictionary means there is nothing to choose, so nothing is
                    // shown for this bus.
                    if (ModuleWithMultipleX80ReplacementChoices != null && ModuleWithMultipleX80ReplacementChoices.Count > 0)
                    {
                        var multiSelectionWindow = new QuantumModuleToX80Option(ModuleWithMultipleX80ReplacementChoices, ModuleWithMultipleX80ReplacementChoicesWrtUnityVersion);
                        multiSelectionWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        multiSelectionWindow.Owner = Application.Current.MainWindow;
                        // ShowDialog blocks until the window closes, so the calling handler
                        // validates only afterwards. The loop then continues, so a second bus with
                        // the same number would open a second window.
                        multiSelectionWindow.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as ShowMultiSelectionX80DeviceListWindow but opens the B800-specific window.
        /// Only the RIO handler calls it, for drops whose name contains 'B800'.
        /// </summary>
        private void ShowMultiSelectionB800X80DeviceListWindow(ushort bnum, ushort num, HwIOModuleDataConstants.BusCategory dIObus)
        {
            foreach (IBus bus in _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[dIObus])
            {
                if (bus.BusNumber == bnum)
                {
                    IDrop drop = bus.DropsInBus[num];
                    Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices = drop.ModuleWithMultipleReplacementChoices;
                    Dictionary<string, List<string>> ModuleWithMultipleX80ReplacementChoicesWrtUnityVersion = drop.ModuleWithMultipleReplacementChoicesWrtUnityVersion;
                    if (ModuleWithMultipleX80ReplacementChoices != null && ModuleWithMultipleX80ReplacementChoices.Count > 0)
                    {
                        var multiSelectionWindow = new QuantumB800ModuleToX80Option(ModuleWithMultipleX80ReplacementChoices, ModuleWithMultipleX80ReplacementChoicesWrtUnityVersion);
                        multiSelectionWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        multiSelectionWindow.Owner = Application.Current.MainWindow;
                        multiSelectionWindow.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Validates a RIO bus drop. The drop type is fixed before any option is checked: the S908
        /// RIO type for M580 input, the plain RIO type otherwise. Options 1 to 3 then validate
        /// against it with Rio, EioQuantum or EioX80 replacement.
        /// </summary>
        private void RioSelectionChangedHandler(string selectedOption)
        {
            QuantumHardwareConfigurationContentViewModel quantumHardwareConfigurationContent = ServiceLocator.Current.GetInstance<QuantumHardwareConfigurationContentViewModel>();
            var result = string.Empty;
            DropType dropType = DropType.QuantumDropforRIO;
            if(_socConverterCoreManager._isM580AsInput)
                dropType = DropType.QuantumDropM580S908RIO;
            if (string.Equals(selectedOption, Application.Current.Resources["RioBusComboBoxOption1"] as string))
            {


                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                // Option 1 keeps the drop as RIO and passes an empty choice dictionary.
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(dropType, bnum, dnum, ReplacementType.Rio, new Dictionary<string, string>());
            }

            if (string.Equals(selectedOption, Application.Current.Resources["RioBusComboBoxOption2"] as string))
            {


                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(dropType, bnum, dnum, ReplacementType.EioQuantum, new Dictionary<string, string>());
            }

            if (string.Equals(selectedOption, Application.Current.Resources["RioBusComboBoxOption3"] as string))
            {


                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                // Starts empty, but both branches below replace it with the manager's dictionary,
                // so this empty instance is never passed on.
                Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices = new Dictionary<string,string>();
                // Case-sensitive substring test on the name: 'B800-3' picks the B800 window, while
                // 'b800' does not.
                if (!DropName.Contains("B800"))
                {
                    if (_socConverterCoreManager._isM580AsInput)
                    {
                        if (!CancelClicked)
                        {
                            // M580 input drops are searched under RIOMx80bus and others under
                            // RIObus; the B800 branch below uses the same pair.
                            ShowMultiSelectionX80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.RIOMx80bus);
                        }
                        else
                        {
                            CancelClicked = false;
                        }
                    }
                    else {
                        if (!CancelClicked)
                        {
                            ShowMultiSelectionX80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.RIObus);
                        }
                        else
                        {
                            CancelClicked = false;
                        }
                    }
                    ModuleWithMultipleX80ReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                }
                else
                {
                    if (_socConverterCoreManager._isM580AsInput)
                    {
                        if (!CancelClicked)
                        {
                            ShowMultiSelectionB800X80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.RIOMx80bus);
                        }
                        else
                        {
                            CancelClicked = false;
                        }
                    }
                    else {
                        if (!CancelClicked)
                        {
                            ShowMultiSelectionB800X80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.RIObus);
                        }
                        else
                        {
                            CancelClicked = false;
                        }
                    }

                    ModuleWithMultipleX80ReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                }
                // Both name branches end here with EioX80, so a B800 drop differs from the others
                // only in which window was shown.
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(dropType, bnum, dnum, ReplacementType.EioX80, ModuleWithMultipleX80ReplacementChoices);

            }

            if (string.IsNullOrEmpty(result))
            {
                ChangesOnValidConfig("RIO : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "RIO " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareValidConfiguration"]?.ToString();
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Black;
            }
            else
            {
                ChangesOnInvalidConfig("RIO : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "RIO " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareInvalidConfiguration"]?.ToString() + " " + result;
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Red;
            }

        }

        /// <summary>
        /// Validates a DIO bus drop with one fixed drop type. Options 1 to 3 select no replacement,
        /// EIO Quantum, or X80 with the choices window searched under DIObus.
        /// </summary>
        private void DioSelectionChangedHandler(string selectedOption)
        {
            QuantumHardwareConfigurationContentViewModel quantumHardwareConfigurationContent = ServiceLocator.Current.GetInstance<QuantumHardwareConfigurationContentViewModel>();
            var result = string.Empty;

            if (string.Equals(selectedOption, Application.Current.Resources["DioBusComboBoxOption1"] as string))
            {
                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforDIO, bnum, dnum, ReplacementType.No_Replacement, new Dictionary<string, string>());
            }

            if (string.Equals(selectedOption, Application.Current.Resources["DioBusComboBoxOption2"] as string))
            {
                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforDIO, bnum, dnum, ReplacementType.EioQuantum, new Dictionary<string, string>());
            }

            if (string.Equals(selectedOption, Application.Current.Resources["DioBusComboBoxOption3"] as string))
            {
                ushort dnum = 0;
                ushort.TryParse(DropNumber.ToString(), out dnum);
                ushort bnum = 0;
                ushort.TryParse(BusNumber.ToString(), out bnum);

                if (!CancelClicked)
                {
                    ShowMultiSelectionX80DeviceListWindow(bnum, dnum, HwIOModuleDataConstants.BusCategory.DIObus);
                }
                else
                {
                    CancelClicked = false;
                }

                Dictionary<string, string> ModuleWithMultipleX80ReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                result = _socConverterCoreManager.ValidateHardwareConfigurationSelection(DropType.QuantumDropforDIO, bnum, dnum, ReplacementType.EioX80, ModuleWithMultipleX80ReplacementChoices);

            }

            // Same reporting as the other handlers, with a 'DIO' prefix.
            if (string.IsNullOrEmpty(result))
            {
                ChangesOnValidConfig("DIO : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "DIO " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareValidConfiguration"]?.ToString();
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Black;
            }
            else
            {
                ChangesOnInvalidConfig("DIO : " + DropName, quantumHardwareConfigurationContent);
                quantumHardwareConfigurationContent.StatusText = "DIO " + DropName + " : " + selectedOption + " - " + Application.Current.Resources["QuantumHardwareInvalidConfiguration"]?.ToString() + " " + result;
                quantumHardwareConfigurationContent.StatusTextForground = Brushes.Red;
            }

        }


        /// <summary>
        /// Updates the GUI to indicate failure
        /// </summary>
        private void ChangesOnInvalidConfig(string dropInfo, QuantumHardwareConfigurationContentViewModel quantumHardwareConfigurationContent)
        {
            // The tooltip and flag image belong to this row, while ValidInvalidStatus is set on
            // the content view model passed in by the handler.
            StatusToolTipText = Application.Current.Resources["QuantumHardwareInvalidConfiguration"] as string;
            StatusFlagImage = new Uri(InvalidFlag);
            // No separator is added: dropInfo 'DIO : D4' becomes 'DIO : D4Invalid'.
            quantumHardwareConfigurationContent.ValidInvalidStatus = dropInfo + "Invalid";

        }

        /// <summary>
        /// Updates the GUI to indicate success
        /// </summary>
        private void ChangesOnValidConfig(string dropInfo, QuantumHardwareConfigurationContentViewModel quantumHardwareConfigurationContent)
        {
            // The tooltip shows only the generic resource text; the validator's message appears
            // only in the content view model's StatusText.
            StatusToolTipText = Application.Current.Resources["QuantumHardwareValidConfiguration"] as string;
            StatusFlagImage = new Uri(ValidFlag);
            // Example: 'RIO : R2' becomes 'RIO : R2Valid'.
            quantumHardwareConfigurationContent.ValidInvalidStatus = dropInfo + "Valid";

        }

    }
}
