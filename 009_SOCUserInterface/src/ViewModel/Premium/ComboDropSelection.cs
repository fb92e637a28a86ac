using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using CommonServiceLocator;
using SOCUserInterface.View.UserControl.Premium;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace SOCUserInterface.ViewModel.Premium
{
    /// <summary>
    /// One row of the hardware conversion list. The row holds the option choices for a legacy drop,
    /// validates the chosen replacement through the core manager, and exposes the status icon,
    /// tooltip and reserved slot text for binding.
    /// </summary>
    public class ComboDropSelection : INotifyPropertyChanged
    {
        /// <summary>
        /// Pack URIs resolve against the application's own resources, so these images must be built
        /// into the assembly as resources.
        /// </summary>
        private const string ValidFlag = "pack://application:,,,/Resources/Images/Valid_Ok.png";
        private const string InvalidFlag = "pack://application:,,,/Resources/Images/not_valid.png";
        private string _selectedItemLocalBusPremium;
        private Uri _statusFlagImage;
        private string _reservedSlotDetail;
        private string _statusToolTipText;
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        // the name of the drop, as found in the UnityModel.  Given to the view as a string
        public string DropName { get; set; }

        // the drop number, as found in UnityModel
        public int DropNumber { get; set; }

        // the bus number, as found in UnityModel
        public int BusNumber { get; set; }

        // a collection of selectable items to add to the dropdown box for each module that is convertible
        // X80 DropString name for each module translation type possibility
        public ObservableCollection<string> SelectionPremium { get; set; }

        // currently seleted item, this is the way to bind to the view to get thw current selected value from the dropdown
        public string SelectedItemLocalBusPremium
        {
            get
            {
                return _selectedItemLocalBusPremium;
            }
            set
            { 
                // The handler runs only when an earlier non-empty choice is being replaced by a
                // different one. The first assignment from binding or load, and re-picking the
                // same entry, skip validation and the dialog. The handler also runs before the
                // field is updated, so during the handler this property still returns the old
                // choice.
                if (!string.IsNullOrEmpty(_selectedItemLocalBusPremium) && _selectedItemLocalBusPremium != value)
                {
                    PremiumLocalSelectionChangedHandler(value);
                }

                _selectedItemLocalBusPremium = value;
                // Change notification is raised on every assignment, even when the value is
                // unchanged, and only after the handler has finished.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(SelectedItemLocalBusPremium)));
            }
        }

        /// <summary>
        /// Uri of the status image to denote that the hardware replacement configuration is valid or not.
        /// </summary>
        public Uri StatusFlagImage
        {
            get
            {
                return _statusFlagImage;
            }
            set
            {
                _statusFlagImage = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(StatusFlagImage)));
            }
        }

        /// <summary>
        /// String that represents user's replacement choice for every module in the project (Reserved Slot Details column of the Hardware Configuration list view)
        /// </summary> 
        public string ReservedSlotDetail
        {
            get
            {
                return _reservedSlotDetail;
            }
            set
            {
                _reservedSlotDetail = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ReservedSlotDetail)));
            }
        }

        /// <summary>
        /// The public flag is read and reset inside the selection handler, and is set from outside
        /// this class.
        /// </summary>
        public bool CancelClicked { get; set; }

        /// <summary>
        /// Tooltip when a mouse hovers over a status icon.
        /// </summary>
        public string StatusToolTipText
        {
            get
            {
                return _statusToolTipText;
            }
            set
            {
                _statusToolTipText = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(StatusToolTipText)));
            }
        }

        //SOCConverterCoreManager service layer reference
        private SOCConverterCore.ISOCConverterCoreManager _socConverterCoreManager = SOCConverterCore.SOCConverterServiceProvider.SOCConverterService;

        // constructor
        public ComboDropSelection()
        {
        }

        /// <summary>
        /// Selection change event Handler
        /// </summary>
        /// <param name="selectedOption">User selected Premium Option</param>
        private void PremiumLocalSelectionChangedHandler(string selectedOption)
        {
            
            PremiumHardwareConfigurationContent premiumHmiContent = new PremiumHardwareConfigurationContent();
            // The status text and colour go to the content view model that the dialog shows.
            PremiumHardwareConfigurationContentViewModel premiumHmiContentViewModel = ServiceLocator.Current.GetInstance<PremiumHardwareConfigurationContentViewModel>();
            //Validation label info
             string errorInfo = string.Empty;
            /*At index : 0*/
            if (string.Equals(selectedOption, System.Windows.Application.Current.Resources["PremiumLocalBusComboBoxOption1"] as string))
            {
                // A round trip through the string maps DropNumber into UInt16. A value outside
                // 0..65535 fails to parse and becomes 0; for example, DropNumber 70000 gives
                // dropNumber 0.
                UInt16.TryParse(DropNumber.ToString(), out UInt16 dropNumber);
                UInt16.TryParse(BusNumber.ToString(), out UInt16 busNumber);

                // display the multiple attachment selction list box in the case that this is required
                if (_socConverterCoreManager.UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_12)
                {
                    // CancelClicked suppresses the module-choice dialog for one selection only.
                    // The flag is cleared here, so the next change shows the dialog again.
                    // Validation below still runs either way.
                    if (!CancelClicked)
                    {
                        // The bus category passed to the dialog follows the same flag that picks
                        // PremiumDropforlocalM580 or PremiumDropforlocal as the drop type in
                        // validation. The two must stay paired.
                        if (_socConverterCoreManager._isM580AsInputWithOnlyPremium)
                        {
                            ShowMultiSelectionX80DeviceListWindow(busNumber, dropNumber, HwIOModuleDataConstants.BusCategory.XBusM580);
                        }
                        else
                        {
                            ShowMultiSelectionX80DeviceListWindow(busNumber, dropNumber, HwIOModuleDataConstants.BusCategory.XBus);
                        }
                    }
                    else
                    {
                        CancelClicked = false;
                    }
                }

                // This is read after the dialog returns, because ShowDialog blocks. The validation
                // below therefore receives the manager's dictionary as it stands once the dialog
                // has closed.
                Dictionary<string, string> moduleWithMultipleReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                if (_socConverterCoreManager._isM580AsInputWithOnlyPremium)
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocalM580, busNumber, dropNumber, SOCInterfaces.SharedConstants.ReplacementType.LocalX80, moduleWithMultipleReplacementChoices);
                }
                else
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocal, busNumber, dropNumber, SOCInterfaces.SharedConstants.ReplacementType.LocalX80, moduleWithMultipleReplacementChoices);
                }

                if (string.IsNullOrEmpty(errorInfo))
                {
                    // The reserved rack numbers come from the core manager. They are shown only
                    // when validation returns no error.
                    ReservedSlotDetail = "Local - " + _socConverterCoreManager.GetM580ReservedRackNumbers(busNumber, (int)dropNumber, SOCInterfaces.SharedConstants.ReplacementType.LocalX80);
                }
                else
                {
                    // " - " is the placeholder shown in the Reserved Slot Details column whenever
                    // validation reports an error.
                    ReservedSlotDetail = " - ";
                }
               
            }

            /*At index : 1*/
            if (string.Equals(selectedOption, System.Windows.Application.Current.Resources["PremiumLocalBusComboBoxOption2"] as string))
            {
                UInt16.TryParse(DropNumber.ToString(), out UInt16 dropNumber);
                UInt16.TryParse(BusNumber.ToString(), out UInt16 busNumber);

                // display the multiple attachment selction list box in the case that this is required
                if (_socConverterCoreManager.UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_12)
                {
                    if (!CancelClicked)
                    {
                        if (_socConverterCoreManager._isM580AsInputWithOnlyPremium)
                        {
                            ShowMultiSelectionX80DeviceListWindow(busNumber, dropNumber, HwIOModuleDataConstants.BusCategory.XBusM580);
                        }
                        else
                        {
                            ShowMultiSelectionX80DeviceListWindow(busNumber, dropNumber, HwIOModuleDataConstants.BusCategory.XBus);
                        }
                    }
                    else
                    {
                        CancelClicked = false;
                    }
                }

                Dictionary<string, string> moduleWithMultipleReplacementChoices = _socConverterCoreManager.ModuleWithMultipleX80ReplacementChoices;
                if (_socConverterCoreManager._isM580AsInputWithOnlyPremium)
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocalM580, busNumber, dropNumber, SOCInterfaces.SharedConstants.ReplacementType.EioX80, moduleWithMultipleReplacementChoices);
                }
                else
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocal, busNumber, dropNumber, SOCInterfaces.SharedConstants.ReplacementType.EioX80, moduleWithMultipleReplacementChoices);
                }
                if (string.IsNullOrEmpty(errorInfo))
                {
                    // Extended IO shows the resource text rather than rack numbers.
                    ReservedSlotDetail = "EIO - " + System.Windows.Application.Current.Resources["PremiumHardwareConfigurationUiInfo7"];
                }
                else
                {
                    ReservedSlotDetail = " - ";
                }
                
            }
            /*At index : 2*/
            if (string.Equals(selectedOption, System.Windows.Application.Current.Resources["PremiumLocalBusComboBoxOption3"] as string))
            {
                // the currently selected drop
                UInt16.TryParse(DropNumber.ToString(), out UInt16 rackNumber);
                // the currently selected bus
                UInt16.TryParse(BusNumber.ToString(), out UInt16 busNumber);
                if (_socConverterCoreManager._isM580AsInputWithOnlyPremium)
                {
                    // The rack option card choice and the no-replacement choice never open the
                    // dialog. They validate with an empty choices dictionary.
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocalM580, busNumber, rackNumber, SOCInterfaces.SharedConstants.ReplacementType.LocalPremium, new Dictionary<string, string>());
                }
                else
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocal, busNumber, rackNumber, SOCInterfaces.SharedConstants.ReplacementType.LocalPremium, new Dictionary<string, string>());
                }

                if (string.IsNullOrEmpty(errorInfo))
                {
                    // Here the reserved detail is the rack number itself. For example, DropNumber
                    // 2 gives "Local - 2".
                    ReservedSlotDetail = "Local - " + rackNumber.ToString();
                }
                else
                {
                    ReservedSlotDetail = " - ";
                }
            }
            /*At index : 3*/
            if (string.Equals(selectedOption, System.Windows.Application.Current.Resources["PremiumLocalBusComboBoxOption4"] as string))
            {
                // the currently selected drop
                UInt16.TryParse(DropNumber.ToString(), out UInt16 rackNumber);
                // the currently selected bus
                UInt16.TryParse(BusNumber.ToString(), out UInt16 busNumber);
                // The note label is hidden only for rack 0. For any other rack it is left as it
                // was.
                if (rackNumber == 0)
                {
                    premiumHmiContent.LabelNotePre.Visibility = System.Windows.Visibility.Hidden;
                }
                if (_socConverterCoreManager._isM580AsInputWithOnlyPremium)
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocalM580, busNumber, rackNumber, SOCInterfaces.SharedConstants.ReplacementType.No_Replacement, new Dictionary<string, string>());
                }
                else
                {
                    errorInfo = _socConverterCoreManager.ValidateHardwareConfigurationSelection(SOCInterfaces.SharedConstants.DropType.PremiumDropforlocal, busNumber, rackNumber, SOCInterfaces.SharedConstants.ReplacementType.No_Replacement, new Dictionary<string, string>());
                }

                if (string.IsNullOrEmpty(errorInfo))
                {
                    ReservedSlotDetail = System.Windows.Application.Current.Resources["NoReplacementReservedSlotInfo"] as string;
                }
                else
                {
                    ReservedSlotDetail = " - ";
                }
              
            }
            // verify that there are no errors before setting the drop to valid
            if (string.IsNullOrEmpty(errorInfo))
            {
                // The valid or invalid suffix is appended with no separator. For example, DropName
                // "D1" gives the status "LOCAL : D1Valid".
                ChangesOnValidConfig("LOCAL : " + DropName, premiumHmiContentViewModel);
                // Example: DropName "D1" gives "LOCAL D1 : <option> - <valid text>". On the
                // invalid path, the error text follows after a space.
                premiumHmiContentViewModel.StatusText = "LOCAL " + DropName + " : " + selectedOption + " - " + System.Windows.Application.Current.Resources["QuantumHardwareValidConfiguration"];

                premiumHmiContentViewModel.StatusTextForground = System.Windows.Media.Brushes.Black;
            }
            else // there were errors in the configuration setup
            {
                ChangesOnInvalidConfig("LOCAL : " + DropName, premiumHmiContentViewModel);
                premiumHmiContentViewModel.StatusText = "LOCAL " + DropName + " : " + selectedOption + " - " + System.Windows.Application.Current.Resources["QuantumHardwareInvalidConfiguration"] + " " + errorInfo;
                premiumHmiContentViewModel.StatusTextForground = System.Windows.Media.Brushes.Red;
            }
        }

        private void ShowMultiSelectionX80DeviceListWindow(ushort busNum, ushort rackNum, HwIOModuleDataConstants.BusCategory xBus)
        {
            foreach (UnityDataModelInterfaces.HardwareReplacementToX80.IBus tempBus in _socConverterCoreManager.GetUnityModel().Plc.BusesInPlc[xBus])
            {
                if (tempBus.BusNumber == busNum)
                {
                    // Only the first drop on the bus is searched. FirstOrDefault yields null when
                    // no rack has this position, and the null-conditional reads below then leave
                    // the dictionaries null, so no dialog opens.
                    UnityDataModelInterfaces.HardwareReplacementToX80.IRack xRack = tempBus.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNum).FirstOrDefault();

                    Dictionary<string, string> moduleWithMultipleX80ReplacementChoices = xRack?.ModuleWithMultipleReplacementChoices;
                    Dictionary<string, List<string>> multipleX80ReplacementChoicesWrtUnityVersion = xRack?.ModuleWithMultipleReplacementChoicesWrtUnityVersion;
                    Dictionary<string, string> auxModuleWithMultipleX80ReplacementChoices = xRack?.AuxillaryRack?.ModuleWithMultipleReplacementChoices;



                    Dictionary<string, string> modulesWithMultipleX80ReplacementChoices;

                    if (auxModuleWithMultipleX80ReplacementChoices != null)
                    {
                        // When the main rack and its auxiliary rack list the same module key,
                        // GroupBy plus First keeps the main rack's value. For example, main {A:x}
                        // and aux {A:y, B:z} merge to {A:x, B:z}.
                        modulesWithMultipleX80ReplacementChoices = moduleWithMultipleX80ReplacementChoices.Concat(auxModuleWithMultipleX80ReplacementChoices).GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.First().Value);

                    }
                    else
                    {
                        modulesWithMultipleX80ReplacementChoices = moduleWithMultipleX80ReplacementChoices;
                    }


                    // The dialog opens only when at least one module on the rack, or on its
                    // auxiliary rack, has more than one replacement choice.
                    if (modulesWithMultipleX80ReplacementChoices != null && modulesWithMultipleX80ReplacementChoices.Count > 0)
                    {

                        PremiumModuleToX80Option objEthernetModuleToX80Option = new PremiumModuleToX80Option(modulesWithMultipleX80ReplacementChoices, multipleX80ReplacementChoicesWrtUnityVersion);
                        objEthernetModuleToX80Option.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        // Owned by the main window and shown with ShowDialog, so the dialog is
                        // modal and selection handling waits until it closes.
                        objEthernetModuleToX80Option.Owner = System.Windows.Application.Current.MainWindow;
                        objEthernetModuleToX80Option.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Method to change the style of the dropdown when an invalid configuration is selected.
        /// </summary>
        /// <param name="dropInfo">DropInfo that needs to be displayed.</param>
        /// <param name="premiumHardwareConfigurationContentViewModel">The content view model that the dialog shows.</param>
        private void ChangesOnInvalidConfig(string dropInfo, PremiumHardwareConfigurationContentViewModel premiumHardwareConfigurationContentViewModel)
        {
            // The tooltip and the image are set together, so the icon and its hover text always
            // agree.
            StatusToolTipText = System.Windows.Application.Current.Resources["QuantumHardwareInvalidConfiguration"] as string;
            StatusFlagImage = new Uri(InvalidFlag);
            premiumHardwareConfigurationContentViewModel.ValidInvalidStatus = dropInfo + "Invalid";
        }

        /// <summary>
        /// Method to change the style of the combo drop when a valid configuration is selected.
        /// </summary>
        /// <param name="dropInfo">DropInfo that needs to be shown.</param>
        /// <param name="premiumHardwareConfigurationContentViewModel">The content view model that the dialog shows.</param>
        private void ChangesOnValidConfig(string dropInfo, PremiumHardwareConfigurationContentViewModel premiumHardwareConfigurationContentViewModel)
        {
            StatusToolTipText = System.Windows.Application.Current.Resources["QuantumHardwareValidConfiguration"] as string;
            StatusFlagImage = new Uri(ValidFlag);
            premiumHardwareConfigurationContentViewModel.ValidInvalidStatus = dropInfo + "Valid";
        }
    }
}
