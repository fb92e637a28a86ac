/*
 * Runs the convert page of a WPF MVVM Light wizard. It holds the enabled, checked and visible
 * state of the conversion options, the CPU and network-card combos and the hardware configuration
 * buttons, and passes the user's choices to the shared converter core manager. Other view models
 * steer it through Messenger tokens registered in the constructor, such as license, project type,
 * CPU and drop updates. The Convert command writes the checked options into the converter
 * settings, shows a progress dialog and runs the conversion on a BackgroundWorker, while
 * ProgressUpdateHandler events are rescaled and forwarded to the progress view model. On
 * completion or after a cancel request, the result decides which save and report buttons are
 * enabled, and Save As writes the converted project to a .zef file that the user picks.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using SOCConverterCore;
using SOCInterfaces;
using SOCUserInterface.Utilities;
using SOCUserInterface.View.UserControl.Common;
using SOCUserInterface.View.UserControl.Premium;
using SOCUserInterface.View.UserControl.Quantum;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static SOCUtility.Constants.EnumConstants;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Implements IDisposable so that the background worker can be released; Dispose does nothing
    /// else. Most public members are bound properties that raise change notifications by name, and
    /// they share state through the setters, which trigger one another.
    /// </summary>
    internal class ConvertViewModel : ConverterViewModelBase, IDisposable
    {
        /// <summary>
        /// Holds the result of the latest run. It is reset to success when each conversion starts
        /// and set to failed only by the exception handler in StartProjectConversion.
        /// ProcessUiElementsAfterConversion and ConversionCompleted read it to choose which save
        /// and report buttons to enable.
        /// </summary>
        private ConversionResultStatus _conversionResult;
        private RelayCommand _convertButtonCommand;
        private RelayCommand _adjustButtonCommand;
        private RelayCommand _reportIdCardButtonCommand;
        private RelayCommand _generateReportButtonComman;
        private RelayCommand _pDfConversionReportButtonCommand;
        private RelayCommand _textConversionReportButtonCommand;
        private RelayCommand _saveAsButtonCommand;
        private RelayCommand _fixMissingFfBsCheckBoxCommand;
        private RelayCommand _selectAllCheckBoxCommand;
        private RelayCommand _fixInvalidDirectDescriptorsCheckBoxCommand;
        private RelayCommand _fixAlignmentConstraintCheckBoxCommand;
        private RelayCommand _fixAdditionalDeviationsCheckBoxCommand;
        private RelayCommand _translateMbioScannerCheckBoxCommand;
        private RelayCommand _finalAdjustmentsCheckBoxCommand;
        private bool _conversionModeGridIsEnabled;
        private bool _adjustButtonIsEnabled;
        private bool _reportIdCardButtonIsEnabled;
        private bool _pDfConversionReportButtonIsEnabled;
        private bool _textConversionReportButtonIsEnabled;
        private bool _saveAsButtonIsEnabled;
        private bool _fixMissingFfBsCheckBoxIsEnabled;
        private bool _selectAllCheckBoxIsEnabled;
        private bool _fixMissingFfBsCheckBoxIsChecked;
        private bool _fixInvalidDirectDescriptorsCheckBoxIsEnabled;
        private bool _fixInvalidDirectDescriptorsCheckBoxIsChecked;
        private bool _fixAlignmentConstraintCheckBoxIsEnabled;
        private bool _fixAlignmentConstraintCheckBoxIsChecked;
        private bool _fixAdditionalDeviationsCheckBoxIsEnabled;
        private bool _fixAdditionalDeviationsCheckBoxIsChecked;
        private bool _translateMbioScannerCheckBoxIsEnabled;
        private bool _translateMbioScannerCheckBoxIsChecked;
        private bool _finalAdjustmentsCheckBoxIsEnabled;
        private bool _finalAdjustmentsCheckBoxIsChecked;
        /// <summary>
        /// Written through the ProjectSelectionType property; EnableConverterFeaturesBasedOnLicense
        /// reads this field directly, which gives the same value.
        /// </summary>
        private ChoiceSettings _projectSelectionType;
        private bool _selectAllCheckBoxIsChecked;
        private RelayCommand _fixAnimationOprScreenCheckBoxCommand;
        private RelayCommand _fixInitialValuesCheckBoxCommand;
        private RelayCommand _replaceAllRackWithBMERackCheckBoxCommand;
        private RelayCommand _fixAlignmentInArrayDsCheckBoxCommand;
        private bool _fixAlignmentInArrayDsCheckBoxIsEnabled;
        private bool _fixAlignmentInArrayDsCheckBoxIsChecked;

        private bool _fixAnimationOprScreenCheckBoxIsEnabled;
        private bool _fixInitailValuesCheckBoxIsEnabled;
        private bool _replaceAllRackWithBMERackCheckBoxIsEnabled;
        private bool _fixAnimationOprScreenCheckBoxIsChecked;
        private bool _fixInitialValuesCheckBoxIsChecked;
        private bool _replaceAllRackWithBMERackCheckBoxIsChecked;

        private bool _flipFlopRadioButtonIsChecked;
        private Visibility _pushPullRadioButtonIsVisible;
        /// <summary>
        /// Created once and readonly, so every conversion reuses this single worker and its
        /// handlers, which the constructor attaches.
        /// </summary>
        private readonly BackgroundWorker _convertInBackground = new BackgroundWorker();
        private bool _convertButtonIsEnabled = true;
        /// <summary>
        /// Both timestamps start at construction time. The start is taken again at the beginning of
        /// each run and the end only on success, and their difference is shown in the completion
        /// text.
        /// </summary>
        private DateTime _conversionStartTime = DateTime.Now;
        private DateTime _conversionEndTime = DateTime.Now;
        private string _outputFilePathText = string.Empty;
        private string _outputlabelText = string.Empty;
        /// <summary>
        /// Taken once from the service provider when the object is built. Every CPU, card, task and
        /// output-name choice on this page is pushed to this instance, while StartReportGeneration
        /// and the save continuation go through the provider property again.
        /// </summary>
        private ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;
        /// <summary>
        /// Every assignment also recomputes SelectDropsEnable, so the drops button follows the
        /// project type only when the value is set through this property and not through the field.
        /// </summary>
        public ChoiceSettings ProjectSelectionType { get => _projectSelectionType; private set { _projectSelectionType = value; UpdateVisibilityOfSelectDrops(); } }
        private bool _flipFlopRadioButtonIsEnabled = true;
        private bool _pushPullRadioButtonIsChecked = true;
        private bool _pushPullRadioButtonIsEnabled = true;

        public bool CpuSelectionComboEnable { get; private set; } = true;

        
        /// <summary>
        /// Holds the last CPU name handled by CpuSelectionChangedHandler. The Adjust button can be
        /// enabled only while it equals "BME P58 6040". That is also the starting value, so the
        /// constructor's initial check of all options leaves Adjust enabled until a CPU is picked.
        /// </summary>
        private string selectedCpuData = "BME P58 6040";
        /// <summary>
        /// Stays Basic until an "UpdateLicense" message arrives. None is the only type that
        /// disables the conversion options.
        /// </summary>
        private ConverterToolType currentLicenseType = ConverterToolType.Basic;

        /// <summary>
        /// Enables drop selection only for the two Quantum to M580 project types.
        /// UpdateSelectDropButtonStatus can later overwrite the flag from the core manager's RIO
        /// rack flag.
        /// </summary>
        private void UpdateVisibilityOfSelectDrops()
        {
            if (ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity ||
                ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.QuantumUnityToM580Unity)
            {
                SelectDropsEnable = true;
            }
            else
            {
                SelectDropsEnable = false;
            }
        }


        /// <summary>
        /// This command and the two hardware configuration commands are created in the constructor,
        /// and each one opens its dialog through DialogDisplay.
        /// </summary>
        public RelayCommand OpenRioToEioSelectionWindowCommand { get; set; }


        public RelayCommand OpenQuantumHwConfigurationWindowCommand { get; set; }    

        public RelayCommand OpenPremiumHwConfigurationWindowCommand { get; set; }

        public RelayCommand<bool> PeriodicTaskSelection { get; set; }

        public RelayCommand<bool> CyclicTaskSelection { get; set; }

        public bool SelectDropsEnable { get; private set;} 

        private Visibility _configurationModifiedTextIsVisible = Visibility.Hidden;       

        private Visibility _bmeNocSelectionComboNewVisible = Visibility.Hidden;

        private Visibility _bmxNocSelectionComboVisible = Visibility.Hidden;

        private Visibility _quantumPremium2M340IoscannerMsgVisible = Visibility.Hidden;

        private Visibility _nOC302CompatibilityMsgVisibility = Visibility.Hidden;
        

        public RelayCommand<string> CpuSelectionChangedCommand {get;set;}

        public RelayCommand<TargetBmxNocType> BmxNocChangedCommand { get; set; }

        private bool cyclicTaskRadioBtnEnabled;
        /// <summary>
        /// Becomes false only while one of the three H58 CPUs is selected, because that selection
        /// forces the periodic task. The constructor and every other CPU choice set it back to
        /// true.
        /// </summary>
        public bool CyclicTaskRadioBtnEnabled
        {
            get { return cyclicTaskRadioBtnEnabled;}
            set
            {
                cyclicTaskRadioBtnEnabled = value;
                RaisePropertyChanged("CyclicTaskRadioBtnEnabled");
            }
        }

        private List<string> cpuSelectionSource;

        /// <summary>
        /// UpdateCPUSelection replaces the whole list. The setter raises the change, so a view
        /// bound to it rebinds to the new list.
        /// </summary>
        public List<string> CpuSelectionSource
        {
            get
            {
                return cpuSelectionSource;
            }

            set
            {

                cpuSelectionSource = value;
                RaisePropertyChanged("CpuSelectionSource");
            }

        }

        private TargetBmeNocType _bmeNocSelectionItem;

        /// <summary>
        /// Each of the three card setters stores its own field and passes the enum name as text to
        /// UpdateSelectedBmeNocToModel. The core manager therefore keeps only the card most
        /// recently set through any of these properties.
        /// </summary>
        public TargetBmeNocType BmeNocSelectionItem
        {
            get { return _bmeNocSelectionItem;}
            set
            {
                _bmeNocSelectionItem = value;
                UpdateSelectedBmeNocToModel(_bmeNocSelectionItem.ToString());
            }
        }

        
        private TargetBmxNocType _bmxNocSelectionItem;
        public TargetBmxNocType BmxNocSelectionItem
        {
            get { return _bmxNocSelectionItem;}
            set
            {
                _bmxNocSelectionItem = value;
                UpdateSelectedBmeNocToModel(_bmxNocSelectionItem.ToString());
            }
        }
               
        private TargetBmeNocTypeNew _bmeNocSelectionItemNew;

        public TargetBmeNocTypeNew BmeNocSelectionItemNew {
            get => _bmeNocSelectionItemNew; set
            {
                _bmeNocSelectionItemNew = value;
                UpdateSelectedBmeNocToModel(_bmeNocSelectionItemNew.ToString());
            }
        }

        /// <summary>
        /// The compatibility check always reads BmeNocSelectionItemNew, whatever the argument is.
        /// While that value is BMENOC0302 and the core reports a Unity version below
        /// HardwareReplacementConstants.UnityVersion_16_2, Convert is disabled and the notice is
        /// shown. Any other state enables Convert again and collapses the notice. The card name is
        /// forwarded to the core manager in both cases.
        /// </summary>
        private void UpdateSelectedBmeNocToModel(string bmeNocSelectionItem)
        {
            if (BmeNocSelectionItemNew == TargetBmeNocTypeNew.BMENOC0302 &&
                _socConverterCoreManager.UnityVersionNumber < HardwareReplacementConstants.UnityVersion_16_2)
            {
                ConvertButtonIsEnabled = false;
                NOC302CompatibilityMsgVisibility = Visibility.Visible;
            }
            else
            {
                ConvertButtonIsEnabled = true;
                NOC302CompatibilityMsgVisibility = Visibility.Collapsed;            
            }
            
                _socConverterCoreManager.SetSelectedBmeNoc(bmeNocSelectionItem);
        }

        private string _selectedCpuType;
        /// <summary>
        /// The setter only forwards the name to the core manager. It raises no change notification
        /// and does not run CpuSelectionChangedHandler, so UpdateCPUSelection calls that handler
        /// itself after making its pick.
        /// </summary>
        public string SelectedCpuType
        {
            get { return _selectedCpuType; }
            set
            {
                _selectedCpuType = value;
                UpdateSelectedCPUToModel(_selectedCpuType);
            }
        }
        private void UpdateSelectedCPUToModel(string selectedCpuType)
        {
            _socConverterCoreManager.SetSelectedCpu(selectedCpuType);
        }

        /// <summary>
        /// Passes null to the base constructor. The order is: messenger registrations, then project
        /// type and option defaults, worker wiring, command creation and a default CPU pick, and
        /// finally the three last registrations.
        /// </summary>
        public ConvertViewModel(ChoiceSettings projectSelectionType) : base(null)
        {
            // Registration for the view model for updating the conversion type.
            MessengerInstance.Register<ChoiceSettings>(this, typeof(SelectConversionTypePageViewModel),
                 param => UpdateSelectedProjectType(param));
            
            // Registration for the view model for updating the output save operation.
            MessengerInstance.Register<string>(this, typeof(SaveDialogViewModel),
                 param => StartSaveOperation(param));

            //UpdateLicenseState
            MessengerInstance.Register<ConverterToolType>(this, "UpdateLicense",
                 param => UpdateLicenseState(param));


            // Two handlers are registered under the token UpdateCPUSelection. This one rebuilds
            // the CPU list and its default pick; the next one restores the card selections from
            // the card name stored in the core manager.
            MessengerInstance.Register<string>(this, "UpdateCPUSelection",
                param => UpdateCPUSelection());

            MessengerInstance.Register<string>(this, "UpdateCPUSelection",
                param => UpdateNocSelection());


            MessengerInstance.Register<string>(this, "UpdateSelectDropButtonStatus",
                param => UpdateSelectDropButtonStatus());

            MessengerInstance.Register<string>(this, "UpdateQuantumHardwareConfigurationButtonStatus",

                param => UpdateQuantumHardwareConfigurationButtonStatus());

            MessengerInstance.Register<string>(this, "UpdatePremiumHardwareConfigurationButtonStatus",

                param => UpdatePremiumHardwareConfigurationButtonStatus());


            MessengerInstance.Register<string>(this, "UpdateConvertUiForM580AsInput",
                 param => UpdateConvertUiForM580AsInput());

            // Assigning the property also sets SelectDropsEnable for the initial project type.
            ProjectSelectionType = projectSelectionType;
            // Through its setter this checks all ten conversion options. Checking the
            // replace-racks option writes its flag into the converter settings at once, and
            // checking final adjustments enables Adjust for the default CPU. Later license or
            // M580-input messages can turn these off again.
            SelectAllCheckBoxIsChecked = true;
            // Sets the push-pull and flip-flop defaults, the hardware configuration buttons and
            // the card combos for the initial project type.
            UpdatePushPullFlipFlopOptions(projectSelectionType);

            // Cancellation support lets HandleProgressIndicatorDialogEvent call CancelAsync. The
            // DoWork, ProgressChanged and RunWorkerCompleted handlers are attached here once and
            // serve every later run.
            _convertInBackground.WorkerReportsProgress = true;
            _convertInBackground.WorkerSupportsCancellation = true;
            _convertInBackground.DoWork += StartProjectConversion;
            _convertInBackground.ProgressChanged += ConversionProgressChanged;
            _convertInBackground.RunWorkerCompleted += ConversionCompleted;
            _conversionResult = ConversionResultStatus.ConversionSuccess;
            // The cyclic task radio button starts enabled; CpuSelectionChangedHandler disables it
            // again when an H58 CPU is picked.
            CyclicTaskRadioBtnEnabled = true;

            // Progress markers from the core manager go to HandlePserverEvent, which turns START
            // and END into true and false messages on this class's type token.
            _socConverterCoreManager.PServerApiProgressEvent += new SOCConverterCoreManager.PServerApiEventHandler(HandlePserverEvent);

            OpenRioToEioSelectionWindowCommand = new RelayCommand(OpenRioToEioSelectionWindow);

            OpenQuantumHwConfigurationWindowCommand = new RelayCommand(OpenQuantumHwConfigurationWindow);

            OpenPremiumHwConfigurationWindowCommand = new RelayCommand(OpenPremiumHwConfigurationWindow);

            PeriodicTaskSelection = new RelayCommand<bool>(
                (bool p) => PeriodicTaskSelectionHandler(p));

            CyclicTaskSelection = new RelayCommand<bool>(
                (bool p) => CyclicTaskSelectionHandler(p));


            CpuSelectionChangedCommand = new RelayCommand<string>(p => CpuSelectionChangedHandler(p));
            BmxNocChangedCommand = new RelayCommand<TargetBmxNocType>(p => BmxNocChangedCommandHandler(p));
            // Runs after the commands exist. It fills the CPU list, makes the default pick and,
            // through CpuSelectionChangedHandler, also sets the task type and the HSBY flag in the
            // core manager.
            UpdateCPUSelection();
            // Messages from the progress dialog arrive here; HandleProgressIndicatorDialogEvent
            // acts only on "Cancel".
            MessengerInstance.Register<string>(this, typeof(ProgressIndicatorDialogViewModel),
                 param => HandleProgressIndicatorDialogEvent(param));

            // Lets other view models set the Next, save and report buttons the same way
            // ConversionCompleted does after a run.
            MessengerInstance.Register<bool>(this, "UpdateUIAfterConversion",
                 param => UpdateUiAfterConversion(param));

            MessengerInstance.Register<bool>(this, "UpdateConfigurationModifiedTextStatus",
                 param => UpdateConfigurationModifiedTextStatus(param));


        }

        private void BmxNocChangedCommandHandler(TargetBmxNocType selectedNoeNoc)
        {
            // The I/O scanner notice depends on the card only for Premium to M340. For Quantum to
            // M340, UpdatePushPullFlipFlopOptions shows it unconditionally.
            if(ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                // Example: choosing BMXNOC0401_2 shows the I/O scanner notice, while BMXNOE0100_2
                // or BMXNOE0110_2 collapses it.
                QuantumPremium2M340IoscannerMsgVisible = (selectedNoeNoc == TargetBmxNocType.BMXNOC0401_2) ? 
                                                                    Visibility.Visible: Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no property setter runs. The core manager is not
        /// sent the card again, the BMENOC0302 check is not repeated, and no change notification is
        /// raised. The three BMX names also refresh the I/O scanner notice. A name that matches no
        /// case leaves both selections unchanged.
        /// </summary>
        private void UpdateNocSelection()
        {
            string nocType = _socConverterCoreManager.selectedBMENOC;
            switch (nocType)
            {
                case "BMENOC0301_4":
                    _bmeNocSelectionItemNew = TargetBmeNocTypeNew.BMENOC0301_4;
                    break;
                case "BMENOC0311_4":
                    _bmeNocSelectionItemNew = TargetBmeNocTypeNew.BMENOC0311_4;
                    break;
                case "BMENOC0321":
                    _bmeNocSelectionItemNew = TargetBmeNocTypeNew.BMENOC0321;
                    break;
                case "BMENOC0302":
                    _bmeNocSelectionItemNew = TargetBmeNocTypeNew.BMENOC0302;
                    break;
                case "BMXNOE0100_2":
                    _bmxNocSelectionItem = TargetBmxNocType.BMXNOE0100_2;
                    BmxNocChangedCommandHandler(_bmxNocSelectionItem);
                    break;
                case "BMXNOE0110_2":
                    _bmxNocSelectionItem = TargetBmxNocType.BMXNOE0110_2;
                    BmxNocChangedCommandHandler(_bmxNocSelectionItem);
                    break;
                case "BMXNOC0401_2":
                    _bmxNocSelectionItem = TargetBmxNocType.BMXNOC0401_2;
                    BmxNocChangedCommandHandler(_bmxNocSelectionItem);
                    break;                   
            }
        }

        private void UpdatePremiumHardwareConfigurationButtonStatus()
        {
            // Drops are counted across all buses. Buses holding 2 and 3 drops give 5, which is
            // enough to enable the button for any license except None. A null map leaves the
            // enabled state as it was.
            var dropBusMap = _socConverterCoreManager.GetConfiguredDropsOfBuses();
            var countDropsConfiguredOnSlot = 0;
            if (dropBusMap != null)
            {
                foreach (var key in dropBusMap)
                {
                    countDropsConfiguredOnSlot += key.Value.Count;
                }

                if (countDropsConfiguredOnSlot > 0)
                {
                    if (!currentLicenseType.Equals(ConverterToolType.None))
                    {
                        OpenPremiumHwConfigurationEnabled = true;
                    }
                    else
                    {
                        OpenPremiumHwConfigurationEnabled = false;
                    }
                }
                else
                {
                    OpenPremiumHwConfigurationEnabled = false;
                }
            }
            // Runs whether or not the map was null. It then sets the visibility and enabled state
            // of both hardware buttons again from the project type alone, after the count above
            // has been applied.
            UpdateHwConfigurationButtonVisibility();
        }

        /// <summary>
        /// Based on the project type selection, the hardware configuration buttons is made visible.
        /// </summary>
        private void UpdateHwConfigurationButtonVisibility()
        {
            // Exactly one of the two hardware configuration buttons is visible at a time. Premium
            // is shown for Unity, Premium, M580 input with only Premium, and Premium to M340.
            // Quantum is shown for every other type.
            if (ProjectSelectionType.SelectedLegacyProjectTypes ==
                SupportedLegacyProjectTypes.PremiumUnityToM580Unity||
                ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumPL7ToM580Unity ||
                _socConverterCoreManager._isM580AsInputWithOnlyPremium ||
                ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                // The enabled flags are set together with the visibility, so a collapsed button is
                // also disabled.
                OpenQuantumHwConfigurationVisible = Visibility.Collapsed;
                OpenQuantumHwConfigurationEnabled = false;
                OpenPremiumHwConfigurationVisible = Visibility.Visible;
                OpenPremiumHwConfigurationEnabled = true;

            }
            else
            {
                OpenPremiumHwConfigurationVisible = Visibility.Collapsed;
                OpenPremiumHwConfigurationEnabled = false;
                OpenQuantumHwConfigurationVisible = Visibility.Visible;
                OpenQuantumHwConfigurationEnabled = true;
            }
        }

        /// <summary>
        /// Updates the text block for informing the user about the modification states of the UI.
        /// </summary>
        /// <param name="flag">A boolean value that is used for determining the visiblity
        /// of the text block.</param>
        private void UpdateConfigurationModifiedTextStatus(bool flag)
        {
            if (flag)
            {
                ConfigurationModifiedTextIsVisible = Visibility.Visible;
                // The four buttons are turned off together only when Save As was on. If Save As is
                // already off, the three report buttons keep whatever state they had, and hiding
                // the text later turns nothing back on.
                if (SaveAsButtonIsEnabled)
                {
                    SaveAsButtonIsEnabled = false;
                    ReportIdCardButtonIsEnabled = false;
                    TextConversionReportButtonIsEnabled = false;
                    PdfConversionReportButtonIsEnabled = false;
                }
            }
            else
            {
                ConfigurationModifiedTextIsVisible = Visibility.Hidden;
            }

        }
        /// <summary>
        /// Updates to convert UI depending on different inputs.
        /// </summary>
        private void UpdateConvertUiForM580AsInput() {
            // The options stay enabled only when the input is neither M580 nor M340 and the
            // license is not None. Each option is set enabled and checked to the same value, so an
            // enabled state also re-selects every fix.
            bool enable = false;
            // The CPU combo set here is overwritten further down by the same enable value, except
            // in the M340 case handled at the end.
            if (!(_socConverterCoreManager._isM580AsInput || _socConverterCoreManager._isM340AsInput)) {
                CpuSelectionComboEnable = true;
                if (!currentLicenseType.Equals(ConverterToolType.None))
                    enable = true;
            }

            SelectAllCheckBoxIsEnabled = enable;
            // Setting SelectAll first checks or unchecks all ten options through its setter, and
            // each option is then set again one by one. The FinalAdjustments setter also
            // recomputes the Adjust button from the current CPU.
            SelectAllCheckBoxIsChecked = enable;
            FixMissingFfBsCheckBoxIsEnabled = enable;
            FixMissingFfBsCheckBoxIsChecked = enable;
            FixInvalidDirectDescriptorsCheckBoxIsEnabled = enable;
            FixInvalidDirectDescriptorsCheckBoxIsChecked = enable;
            FixAdditionalDeviationsCheckBoxIsEnabled = enable;
            FixAdditionalDeviationsCheckBoxIsChecked = enable;
            FixAlignmentConstraintCheckBoxIsEnabled = enable;
            FixAlignmentConstraintCheckBoxIsChecked = enable;
            FixAlignmentInArrayDsCheckBoxIsEnabled = enable;
            FixAlignmentInArrayDsCheckBoxIsChecked = enable;
            FixAnimationOprScreenCheckBoxIsEnabled = enable;
            FixAnimationOprScreenCheckBoxIsChecked = enable;
            FixInitailValuesCheckBoxIsEnabled = enable;
            ReplaceAllRackWithBMERackCheckBoxIsEnabled = enable;
            ReplaceAllRackWithBMERackCheckBoxIsChecked = enable;
            FixInitialValuesCheckBoxIsChecked = enable;
            TranslateMbioScannerCheckBoxIsEnabled = enable;
            TranslateMbioScannerCheckBoxIsChecked = enable;
            FinalAdjustmentsCheckBoxIsEnabled = enable;
            FinalAdjustmentsCheckBoxIsChecked = enable;
            FlipFlopRadioButtonIsEnabled = enable;
            PushPullRadioButtonIsEnabled = enable;

            // The Adjust button is written here only while the last CPU is "BME P58 6040". For any
            // other CPU it keeps the state the FinalAdjustments setter gave it just above, which
            // is off.
            if (selectedCpuData == "BME P58 6040")
            {
                AdjustButtonIsEnabled = enable;
            }
            
            CpuSelectionComboEnable = enable;
            // An M340 input on a license other than None keeps the CPU combo and the MBIO scanner
            // option enabled and checked. All other options stay off.
            if (!currentLicenseType.Equals(ConverterToolType.None) 
                && _socConverterCoreManager._isM340AsInput)
            {
                CpuSelectionComboEnable = true;
                TranslateMbioScannerCheckBoxIsEnabled = true;
                TranslateMbioScannerCheckBoxIsChecked = true;

            }
        }

        /// <summary>
        /// Uses the same drop count as the Premium variant. For example, two buses holding 1 and 0
        /// drops give 1, which enables the button unless the license is None. A total of 0 disables
        /// it, and a null map leaves it unchanged. Unlike the Premium variant, it does not reset
        /// visibility afterwards.
        /// </summary>
        private void UpdateQuantumHardwareConfigurationButtonStatus()
        {
            var dropBusMap = _socConverterCoreManager.GetConfiguredDropsOfBuses();
            var countDropsConfiguredOnSlot = 0;
            if (dropBusMap != null)
            {
                foreach (var key in dropBusMap)
                {
                    countDropsConfiguredOnSlot += key.Value.Count;
                }
                if (countDropsConfiguredOnSlot > 0)
                {
                    if (!currentLicenseType.Equals(ConverterToolType.None))
                    {
                        OpenQuantumHwConfigurationEnabled = true;
                    }
                    else
                    {
                        OpenQuantumHwConfigurationEnabled = false;
                    }
                }
                else
                {
                    OpenQuantumHwConfigurationEnabled = false;
                }
            }
        }


        /// <summary>
        /// Follows only the core manager's RIO rack flag and overwrites whatever the project type
        /// set in UpdateVisibilityOfSelectDrops.
        /// </summary>
        private void UpdateSelectDropButtonStatus()
        {
            if (_socConverterCoreManager._isQuantumRioRacksPresent)
            {             
                SelectDropsEnable = true;
            }
            else
            {                
                SelectDropsEnable = false;
            }
        }

        private void CpuSelectionChangedHandler(string selectedCpu)
        {
            if (selectedCpu == null)
                return;

            // Stored before the checks below, so the FinalAdjustments setter and its command
            // compare against the newly chosen CPU.
            selectedCpuData = selectedCpu;

            if (selectedCpu == "BME P58 6040")
            {
                // With "BME P58 6040" the Adjust button is switched on only when final adjustments
                // are checked; when they are unchecked it is left as it was.
                if(FinalAdjustmentsCheckBoxIsChecked)
                {
                    AdjustButtonIsEnabled = true;
                }
            }
            else
            {
                AdjustButtonIsEnabled = false;
            }

            // The three H58 CPUs select the periodic radio button, disable the cyclic one, send
            // the periodic task and set IsHsbyQuatumCpu to true. Every other CPU sets that flag to
            // false and selects and sends the cyclic task. In both branches the core manager's
            // HSBY update is called after the flag has been written.
            if (selectedCpu == "BME H58 2040" ||
                selectedCpu == "BME H58 4040" ||
                selectedCpu == "BME H58 6040")
            {
                PeriodicRadioButtonIsChecked = true;
                CyclicTaskRadioBtnIsChecked = false;
                CyclicTaskRadioBtnEnabled = false;
                PeriodicTaskSelectionHandler(true);
                QuantumHardwareConfiguration.IsHsbyQuatumCpu = true;
                _socConverterCoreManager.HwIoModulesMappingManagerSetHsbyInfoOfCpu();
            }
            else
            {
                QuantumHardwareConfiguration.IsHsbyQuatumCpu = false;
                _socConverterCoreManager.HwIoModulesMappingManagerSetHsbyInfoOfCpu();
                CyclicTaskRadioBtnIsChecked = true;
                CyclicTaskRadioBtnEnabled = true;
                CyclicTaskSelectionHandler(true);
            }

        }
        /// <summary>
        /// Updates the CPU selection depending on whether the project is an HSBY project or not.
        /// </summary>
        private void UpdateCPUSelection()
        {
            CpuSelectionSource = _socConverterCoreManager.GetTargetM580Cpus;
            // An empty list leaves the current selection, the task type and the HSBY flag
            // untouched.
            if (CpuSelectionSource.Count > 0)
            {
                // IsHsbyQuatumCpu is also written by CpuSelectionChangedHandler, so the branch
                // taken here depends on the last CPU handled. Without HSBY the last entry is
                // chosen: for a list [A, B, C] that is C.
                if (!QuantumHardwareConfiguration.IsHsbyQuatumCpu)
                {
                    SelectedCpuType = CpuSelectionSource[CpuSelectionSource.Count - 1];
                }                
                else
                {
                    //Remove the H58 CPU type from CpuSelectionSource.                    
                    if(!_socConverterCoreManager.Aux0Or1OrTimerOrEventPresent)
                    {
                        SelectedCpuType = "BME H58 6040";
                    }
                    else
                    {
                        List<string> tempCpuSelectionSource = new List<string>();
                        foreach (string cpu in CpuSelectionSource)
                        {
                            if (!cpu.Contains("H58"))
                            {
                                tempCpuSelectionSource.Add(cpu);
                            }
                        }
                        CpuSelectionSource.Clear();
                        CpuSelectionSource = tempCpuSelectionSource;
                        SelectedCpuType = CpuSelectionSource[CpuSelectionSource.Count - 1];                        
                    }
                    
                }
                

                // M340 targets replace the pick with the first entry, which is A for [A, B, C],
                // even after the HSBY branch has chosen a different CPU.
                if (ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumToM340Unity ||
                    ProjectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.QuantumToM340Unity)
                {
                    SelectedCpuType = CpuSelectionSource[0];
                   
                }
                // The SelectedCpuType setter only informs the core manager, so this call is needed
                // to update the Adjust button, the task type and the HSBY flag for the CPU just
                // picked.
                CpuSelectionChangedHandler(SelectedCpuType);
            }   
        }

        /// <summary>
        /// Changes the license state so as to determine which features should be visible.
        /// </summary>
        /// <param name="licenseType">It is one of the types BUNDLE, FLOATING, EVALUATION and DEMO</param>
        private void UpdateLicenseState(ConverterToolType licenseType)
        {
            // Kept for later checks by the drop-count updates and the M580-input update, which all
            // compare it against None.
            currentLicenseType = licenseType;
            // None disables and unchecks every conversion option; all other license types enable
            // and check them.
            EnableConverterFeaturesBasedOnLicense(!licenseType.Equals(ConverterToolType.None));
            
        }

        private void UpdatePushPullFlipFlopOptions(ChoiceSettings projectSelectionType)
        {
            // Both branches reset the choice to flip-flop. Push-pull is visible only for the two
            // Premium to M580 types, which also show the Premium hardware button and collapse and
            // disable the Quantum one. Every other type shows the Quantum button and enables it.
            if (projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumUnityToM580Unity||
                projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumPL7ToM580Unity)
            {
                PushPullRadioButtonIsVisible = Visibility.Visible;
                PushPullRadioButtonIsChecked = false;
                FlipFlopRadioButtonIsChecked = true;
                OpenQuantumHwConfigurationEnabled = false;
                OpenQuantumHwConfigurationVisible = Visibility.Collapsed;
                OpenPremiumHwConfigurationVisible = Visibility.Visible;
            }
            else
            {
                PushPullRadioButtonIsChecked = false;
                FlipFlopRadioButtonIsChecked = true;
                PushPullRadioButtonIsVisible = Visibility.Hidden;
                OpenQuantumHwConfigurationEnabled = true;
                OpenPremiumHwConfigurationVisible = Visibility.Collapsed;
                OpenQuantumHwConfigurationVisible = Visibility.Visible;
            }
            // Read once here; the choice of BME combo below compares it with 13.
            double currentDependentUnityVersion = 
                        _socConverterCoreManager.UnityVersionNumber;


           // M340 targets use the BMX card combo; all others use one of the BME combos. For
           // Premium to M340, the I/O scanner notice waits for the card choice in
           // BmxNocChangedCommandHandler.
           if(projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.QuantumToM340Unity ||
                projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                BmxNocSelectionComboVisible = Visibility.Visible;
                QuantumPremium2M340IoscannerMsgVisible =
                    projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.QuantumToM340Unity ?
                        Visibility.Visible : Visibility.Collapsed;
                BmeNocSelectionComboVisible = Visibility.Collapsed;
                BmeNocSelectionComboNewVisible = Visibility.Collapsed;

            }
            else
            {
                BmxNocSelectionComboVisible = Visibility.Collapsed;
                QuantumPremium2M340IoscannerMsgVisible = Visibility.Collapsed;
                // Example: a Unity version of 13.5 or 14.0 shows the combo bound to
                // BmeNocSelectionComboNewVisible, while 13.0 or lower shows the older BME combo.
                if (currentDependentUnityVersion > 13)
                {
                    BmeNocSelectionComboVisible = Visibility.Collapsed;
                    BmeNocSelectionComboNewVisible = Visibility.Visible;
                }
                else
                {
                    BmeNocSelectionComboVisible = Visibility.Visible;
                    BmeNocSelectionComboNewVisible = Visibility.Collapsed;
                }
            }

        }

        private void EnableConverterFeaturesBasedOnLicense(bool enable)
        {
            // SelectAll is set before the individual options, so its cascade runs first and the
            // explicit sets repeat it. The FinalAdjustments setter sets Adjust by CPU, but the
            // explicit Adjust assignment further down then overrides that with the license state
            // alone.
            SelectAllCheckBoxIsEnabled = enable;
            SelectAllCheckBoxIsChecked = enable;
            FixMissingFfBsCheckBoxIsEnabled = enable;
            FixMissingFfBsCheckBoxIsChecked = enable;
            FixInvalidDirectDescriptorsCheckBoxIsEnabled = enable;
            FixInvalidDirectDescriptorsCheckBoxIsChecked = enable;
            FixAdditionalDeviationsCheckBoxIsEnabled = enable;
            FixAdditionalDeviationsCheckBoxIsChecked = enable;
            FixAlignmentConstraintCheckBoxIsEnabled = enable;
            FixAlignmentConstraintCheckBoxIsChecked = enable;

            FixAlignmentInArrayDsCheckBoxIsEnabled = enable;
            FixAlignmentInArrayDsCheckBoxIsChecked = enable;

            FixAnimationOprScreenCheckBoxIsEnabled = enable;
            FixAnimationOprScreenCheckBoxIsChecked = enable;

            FixInitailValuesCheckBoxIsEnabled = enable;
            FixInitialValuesCheckBoxIsChecked = enable;

            ReplaceAllRackWithBMERackCheckBoxIsEnabled = enable;
            ReplaceAllRackWithBMERackCheckBoxIsChecked = enable;

            TranslateMbioScannerCheckBoxIsEnabled = enable;
            TranslateMbioScannerCheckBoxIsChecked = enable;

            FinalAdjustmentsCheckBoxIsEnabled = enable;
            FinalAdjustmentsCheckBoxIsChecked = enable;

            FlipFlopRadioButtonIsEnabled = enable;
            PushPullRadioButtonIsEnabled = enable;
            AdjustButtonIsEnabled = enable;

            // The move-drops panel follows the inverse of the license state: it is hidden when the
            // options are enabled and shown for None.
            if (enable)
            {
                MoveDropsToEioPanelVisibility = Visibility.Collapsed;
            }
            else
            {
                MoveDropsToEioPanelVisibility = Visibility.Visible;
            }

            // The Quantum HW configuration is not applicable to Unity and Premium projects and to
            // Premium to M340.
            if(_projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumUnityToM580Unity ||
                _projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumPL7ToM580Unity ||
                    _projectSelectionType.SelectedLegacyProjectTypes == SupportedLegacyProjectTypes.PremiumToM340Unity )
            {
                OpenQuantumHwConfigurationEnabled = false;
            }
            else
            {
                OpenQuantumHwConfigurationEnabled = enable;  
            }
            
        }

        public override string DisplayName => string.Empty;

        /// <summary>
        /// Returns true unconditionally, so the page reports itself valid in every state.
        /// </summary>
        internal override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Start the save operation after the project conversion is successful.
        /// </summary>
        /// <param name="param">A string that indicates when to start the save operation.</param>
        private void StartSaveOperation(string param)
        {
            // Only "PerformSave", as compared by StringUtility.IsEqual, starts the Save As flow,
            // including its warning dialog. Any other text from SaveDialogViewModel is ignored.
            if (StringUtility.IsEqual(param, "PerformSave") == true)
            {
                SaveAsButtonCommandToStart();
            }
        }

        /// <summary>
        /// Start Conversion Report Generation operation after the project conversion is successful.
        /// </summary>
        /// <param name="param">A string that indicates when to start the report generation operation.</param>
        private void StartReportGeneration(string param)
        {
            // Reached only through GenerateReportButtonCommandToStart. The PDF and text report
            // buttons follow the boolean result of GenerateConversionReport, so a failed
            // generation disables both.
            if (StringUtility.IsEqual("CreateReport", param) == true)
            {
                if (SOCConverterServiceProvider.SOCConverterService.GenerateConversionReport() == true)
                {
                    TextConversionReportButtonIsEnabled = true;
                    PdfConversionReportButtonIsEnabled = true;
                }
                else
                {
                    TextConversionReportButtonIsEnabled = false;
                    PdfConversionReportButtonIsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Updates the selected project type yo Convert view model
        /// </summary>
        /// <param name="param">Project Type</param>
        private void UpdateSelectedProjectType(ChoiceSettings param)
        {
            // Assigning the property first recomputes SelectDropsEnable. The options update then
            // resets push-pull, the hardware buttons and the card combos for the new type. The CPU
            // list and the conversion options are not recomputed here.
            ProjectSelectionType = param;
            UpdatePushPullFlipFlopOptions(param);
        }

        /// <summary>
        /// Handling the progress indicator related messages.
        /// </summary>
        /// <param name="param"></param>
        private void HandleProgressIndicatorDialogEvent(string param)
        {
            // A cancel that arrives while no conversion is running is ignored. Otherwise
            // CancelAsync marks the worker and ProgressUpdateHandler.CancelProgress records the
            // request. ConversionCompleted tests that flag, not the worker's Cancelled result,
            // when it chooses its cancel path.
            if (StringUtility.IsEqual(param, "Cancel") == true
                && _convertInBackground.IsBusy == true)
            {
                _convertInBackground.CancelAsync();
                ProgressUpdateHandler.CancelProgress = true;

                // Both priority events are sent at 100 percent and carry the canceling texts from
                // the application resources.
                ProgressUpdateHandler.RaiseHeaderUpdatePriorityEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextHeader =
                            (Application.Current.Resources["CancelingConvert"]) as string

                });
                ProgressUpdateHandler.RaisePriorityProgressEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextHeader = (Application.Current.Resources["CancelConvertStartHeader"]) as string,
                    ProgressTextDetail = (Application.Current.Resources["CancelProgress"]) as string

                });
            }

        }

        /// <summary>
        /// Invoked on Project conversion completion, either pass or fail.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConversionCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after DoWork returns. On the cancel path it reports the canceled header, sends
            // the same frame flags as a normal end, sets the buttons as for a failure, detaches
            // the progress handlers and sends END. It then returns before the result check, so a
            // run whose conversion finished is still shown as canceled.
            if (ProgressUpdateHandler.CancelProgress == true)
            {
                ProgressUpdateHandler.RaiseHeaderUpdatePriorityEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextHeader = (Application.Current.Resources["CancelAConvertHeader"]) as string

                });


                ProgressUpdateHandler.RaisePriorityProgressEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextHeader = (Application.Current.Resources["CancelAConvertHeader"]) as string,
                    ProgressTextDetail = (Application.Current.Resources["CancelConvert"]) as string

                });
                Messenger.Default.Send(new List<string> { (Application.Current.Resources["CancelAConvertHeader"]) as string },
                typeof(ProgressIndicatorContentViewModel));

                Messenger.Default.Send(new List<bool> { true, false, true }, typeof(DialogFrameViewModel));

                UpdateUiAfterConversion(false);

                // Removing with new delegate instances works because .NET delegates compare equal
                // when they share the same target and method. This undoes the subscription that
                // StartProjectConversion makes on each run.
                ProgressUpdateHandler.ProgressUpdateEvent -= new ProgressEventHandler(HandleProgressEvent);
                ProgressUpdateHandler.HeaderUpdateEvent -= new ProgressEventHandler(HandleHeaderUpdateEvent);
                HandlePserverEvent(CyclicProgressHandler.END.ToString());
                return;
            }

            if (_conversionResult == ConversionResultStatus.ConversionSuccess)
            {
                _conversionEndTime = DateTime.Now;
                TimeSpan duration = _conversionEndTime - _conversionStartTime;

                // Days and hours are folded into minutes, and milliSec holds duration.Seconds
                // without zero padding. For example, 1 hour, 2 minutes and 5 seconds gives "62:5
                // mm:ss".
                int minutes = (duration.Days * 1440) + (duration.Hours * 60) + (duration.Minutes);
                string milliSec = duration.Seconds.ToString();

                string conversionTimeText = System.Convert.ToString(
                    (Application.Current.Resources["ConversionCompleted"]) as string)
                    + " - " + minutes.ToString() + ":" + milliSec + " mm:ss";

                // The timed text goes to the progress view model and the plain completed text to
                // MainViewModel.
                Messenger.Default.Send(new List<string> { conversionTimeText }, typeof(ProgressIndicatorContentViewModel));
                Messenger.Default.Send(new List<string> { (Application.Current.Resources["ConversionCompleted"]) as string },
                typeof(MainViewModel));

                UpdateUiAfterConversion(true);
            }
            else
            {
                Messenger.Default.Send(new List<string> { (Application.Current.Resources["ConversionFailed"]) as string },
                typeof(ProgressIndicatorContentViewModel));

                UpdateUiAfterConversion(false);
            }

            // Shared end of the success and failure paths: frame flags, the END marker, and
            // removal of both progress handlers added at the start of the run.
            Messenger.Default.Send(new List<bool> { true, false, true }, typeof(DialogFrameViewModel));
            HandlePserverEvent(CyclicProgressHandler.END.ToString());
            ProgressUpdateHandler.ProgressUpdateEvent -= new ProgressEventHandler(HandleProgressEvent);
            ProgressUpdateHandler.HeaderUpdateEvent -= new ProgressEventHandler(HandleHeaderUpdateEvent);
        }

        /// <summary>
        /// Updates the user interface according to the project conversion result.
        /// </summary>
        /// <param name="isConvertSuccessful">Project conversion result, true value indicates project
        /// conversion is successful and vice versa.</param>
        private void UpdateUiAfterConversion(bool isConvertSuccessful)
        {
            // Next is enabled again on every outcome. After a success the PDF and text report
            // buttons stay off until a report is generated through StartReportGeneration.
            Messenger.Default.Send(true, "UpdateNextButtonEnableState");
            if (isConvertSuccessful == true)
            {
                PdfConversionReportButtonIsEnabled = false;
                TextConversionReportButtonIsEnabled = false;
                SaveAsButtonIsEnabled = true;
                ReportIdCardButtonIsEnabled = true;
            }
            else
            {
                PdfConversionReportButtonIsEnabled = false;
                TextConversionReportButtonIsEnabled = false;
                ReportIdCardButtonIsEnabled = false;
                SaveAsButtonIsEnabled = false;
                //To avoid the save operation message.
                Application.Current.Resources["IsOutputSaved"] = true;
            }
        }

        /// <summary>
        /// Updates the user interface depends on the project conversion progress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConversionProgressChanged(object sender, ProgressChangedEventArgs e)
        {


        }

        /// <summary>
        /// Start the project conversion in the background.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartProjectConversion(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on the worker thread. The two progress handlers are attached once per run
                // and detached in ConversionCompleted.
                _conversionStartTime = DateTime.Now;
                ProgressUpdateHandler.ProgressUpdateEvent += new ProgressEventHandler(HandleProgressEvent);
                ProgressUpdateHandler.HeaderUpdateEvent += new ProgressEventHandler(HandleHeaderUpdateEvent);

                // Reset on each run so that a failure in an earlier run does not carry over; only
                // the catch below sets it to failed.
                _conversionResult = ConversionResultStatus.ConversionSuccess;
                // A null parameter passes through HandleProgressEvent unchanged and reaches the
                // progress view model as null.
                ProgressUpdateHandler.RaiseProgressEvent(null);
                ProgressUpdateHandler.RaiseHeaderUpdateEvent(new ProgressUpdateparameters()
                {
                    ProgressTextHeader =
                    (Application.Current.Resources["ConversionHeaderStarted"]) as string
                });
                ProgressUpdateHandler.RaiseProgressEventWrapper(2, "Conversion", "Initiated");
                // Only three options are set directly on the core manager here. All options,
                // including these three, were already written to the converter settings by
                // UpdateConversionOptions before the worker started.
                _socConverterCoreManager.ResolveMissingFfBs = FixMissingFfBsCheckBoxIsChecked;
                _socConverterCoreManager.ResolveAlignmentConstraint = FixAlignmentConstraintCheckBoxIsChecked;
                _socConverterCoreManager.ResolveInvalidDescriptors = FixInvalidDirectDescriptorsCheckBoxIsChecked;
                ConfigurationModifiedTextIsVisible = Visibility.Hidden;
                // Invoking the project conversion function.
                _socConverterCoreManager.Convert();

               // Sets the save and report buttons from the worker thread before completion;
               // ConversionCompleted then sets the same buttons again through
               // UpdateUiAfterConversion.
               ProcessUiElementsAfterConversion();
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextDetail =
                    (Application.Current.Resources["ConversionCompleted"]) as string,
                    ProgressTextHeader = (Application.Current.Resources["ConversionResult"]) as string

                });
            }
            catch (Exception ex)
            {
                // An exception from the conversion is logged by its message only, reported as
                // failed at 100 percent and not rethrown. RunWorkerCompleted therefore receives no
                // error and relies on _conversionResult instead.
                LogManager.WriteExceptionLog(ex.Message);
                ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextDetail =
                    (Application.Current.Resources["ConversionFailed"]) as string,
                    ProgressTextHeader = (Application.Current.Resources["ConversionResult"]) as string

                });
                _conversionResult = ConversionResultStatus.ConversionFailed;

                ProcessUiElementsAfterConversion();
            }
        }


        private void ProcessUiElementsAfterConversion()
        {
            if (_conversionResult == ConversionResultStatus.ConversionSuccess)
            {
                // A success enables Save As and the ID card report but keeps the PDF and text
                // report buttons off; a failure turns all four off.
                SaveAsButtonIsEnabled = true;
                TextConversionReportButtonIsEnabled = false;
                PdfConversionReportButtonIsEnabled = false;
                ReportIdCardButtonIsEnabled = true;

            }
            else
            {
                SaveAsButtonIsEnabled = false;
                TextConversionReportButtonIsEnabled = false;
                PdfConversionReportButtonIsEnabled = false;
                ReportIdCardButtonIsEnabled = false;
            }
        }

        
       

        public ICommand ConvertButtonCommand
        {
            get
            {
                // Every command property in this class creates its RelayCommand on first read and
                // returns that same instance afterwards. Each CanExecute method here returns true,
                // so command availability never changes.
                if (_convertButtonCommand == null)
                {
                    _convertButtonCommand = new RelayCommand(
                        ConvertButtonCommandToStart, CanConvertButtonCommandToStart);
                }
                return _convertButtonCommand;
            }
        }
        private bool CanConvertButtonCommandToStart()
        {
            return true;
        }
        private void ConvertButtonCommandToStart()
        {
            // The options are written to the converter settings before the worker starts, so the
            // run uses the choices made at click time. The frame flags sent next are the reverse
            // of the flags sent when the run ends.
            UpdateConversionOptions();
            Messenger.Default.Send(new NotificationMessage(Application.Current.Resources["ConversionProgress"] as string));
            Messenger.Default.Send(new List<bool> { false, true, false }, typeof(DialogFrameViewModel));
            var progressIndicatorDialog = (Application.Current.Resources["Locator"] as ViewModelLocator).ProgressIndicator;
            DialogDisplay.Display(typeof(ProgressIndicatorDialog));
            // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker is
            // still busy with an earlier run.
            _convertInBackground.RunWorkerAsync();
        }

        /// <summary>
        /// Updates the conversion options user selected on conversion mode page.
        /// </summary>
        private void UpdateConversionOptions()
        {
            // Always selects detailed mode and then writes eleven options by key. Push-pull has no
            // key of its own; only the flip-flop flag is written. The replace-racks flag is also
            // written by its checkbox setter on every change.
            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetConversionMode(ConversionMode.DetailedMode);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FixMissingffbs,
                FixMissingFfBsCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FixInvalidDirectDesc,
                FixInvalidDirectDescriptorsCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FixAlignmentConstraint,
                FixAlignmentConstraintCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FixAlignmentInMultiDimArrStruct,
                FixAlignmentInArrayDsCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FixAdditionalDeviation,
                FixAdditionalDeviationsCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.TranslateModbusTcpIoScanners,
                TranslateMbioScannerCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FinalAdjustments,
                FinalAdjustmentsCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.FlipFlop,
                FlipFlopRadioButtonIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
               SetDetailedModeOptions(DetailedModeOptions.HandleInitialValues,
               FixInitialValuesCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                SetDetailedModeOptions(DetailedModeOptions.HandleReplaceAllRackWithBMERack,
                ReplaceAllRackWithBMERackCheckBoxIsChecked);

            SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
               SetDetailedModeOptions(DetailedModeOptions.HandleAnimationTableOperatorScreen,
               FixAnimationOprScreenCheckBoxIsChecked);

        }

        /// <summary>
        /// Calls the appropriate function of UserInterface based on the sender
        // of the libmessage.
        /// </summary>
        /// <param name="par">Contains the progressText and progressPercentage  </param>
        private void HandleProgressEvent(ProgressUpdateparameters par)
        {
            if (par != null)
            {
                // Maps a stage percentage into the current band of the overall bar. With
                // CurrentMinimum 20, CurrentMaximum 60 and ProgressPerc 50, prog is 0.5 × 40 + 20
                // = 40. The result is rounded to two decimals by formatting and parsing in the
                // current culture, then written back into the same parameter object before it is
                // forwarded.
                double prog = ((par.ProgressPerc /100) *(ProgressUpdateHandler.CurrentMaximum
                    -ProgressUpdateHandler.CurrentMinimum));
                prog += ProgressUpdateHandler.CurrentMinimum;
                prog = System.Convert.ToDouble(string.Format("{0:0.00}", prog));
                par.ProgressPerc = prog;
            }
            Messenger.Default.Send(par, typeof(ProgressIndicatorContentViewModel));           
        }

        private void HandlePserverEvent(string param)
        {
            // Strings other than START and END are ignored. ConversionCompleted sends END itself
            // on each of its paths.
            if (param.Equals(CyclicProgressHandler.START.ToString()))
                Messenger.Default.Send(true, typeof(ConvertViewModel));
            if (param.Equals(CyclicProgressHandler.END.ToString()))
                Messenger.Default.Send(false, typeof(ConvertViewModel));
        }

        /// <summary>
        /// Handles the head updates sending fromthe Convert module
        /// </summary>
        /// <param name="par">It will update the progressUpdateParameters</param>
        private void HandleHeaderUpdateEvent(ProgressUpdateparameters par)
        {
            // Forwards only the header text, wrapped in a one-item list like the other messages
            // sent to the progress view model.
            Messenger.Default.Send(new List<string> { par.ProgressTextHeader },
                typeof(ProgressIndicatorContentViewModel));
        }

        public ICommand AdjustButtonCommand
        {
            get
            {
                if (_adjustButtonCommand == null)
                {
                    _adjustButtonCommand = new RelayCommand(
                        AdjustButtonCommandToStart, CanAdjustButtonCommandToStart);
                }
                return _adjustButtonCommand;
            }
        }
        private bool CanAdjustButtonCommandToStart()
        {
            return true;
        }
        private void AdjustButtonCommandToStart()
        {
            // Unlike the report dialog, this sends all three frame flags as true before showing
            // AdjustVariableSizeView.
            Messenger.Default.Send(new List<bool> { true, true, true }, typeof(DialogFrameViewModel));
            DialogDisplay.Display(typeof(AdjustVariableSizeView));
        }

        public ICommand ReportIdCardButtonCommand
        {
            get
            {
                if (_reportIdCardButtonCommand == null)
                {
                    _reportIdCardButtonCommand = new RelayCommand(
                        ReportIDCardButtonCommandToStart, CanReportIDCardButtonCommandToStart);
                }
                return _reportIdCardButtonCommand;
            }
        }
        private bool CanReportIDCardButtonCommandToStart()
        {
            return true;
        }
        private void ReportIDCardButtonCommandToStart()
        {
            // Sends the same frame flags as the end of a conversion before showing
            // ReportIdCardView.
            Messenger.Default.Send(new List<bool> { true, false, true }, typeof(DialogFrameViewModel));
            DialogDisplay.Display(typeof(ReportIdCardView));
        }

        public ICommand GenerateReportButtonCommand
        {
            get
            {
                if (_generateReportButtonComman == null)
                {
                    _generateReportButtonComman = new RelayCommand(
                        GenerateReportButtonCommandToStart, CanGenerateReportButtonCommand);
                }
                return _generateReportButtonComman;
            }
        }
        private bool CanGenerateReportButtonCommand()
        {
            return true;
        }
        private void GenerateReportButtonCommandToStart()
        {
            StartReportGeneration("CreateReport");
        }

        public ICommand PdfConversionReportButtonCommand
        {
            get
            {
                if (_pDfConversionReportButtonCommand == null)
                {
                    _pDfConversionReportButtonCommand = new RelayCommand(
                        PdfConversionReportButtonCommandToStart, CanPdfConversionReportButtonCommandToStart);
                }
                return _pDfConversionReportButtonCommand;
            }
        }
        private bool CanPdfConversionReportButtonCommandToStart()
        {
            return true;
        }
        private void PdfConversionReportButtonCommandToStart()
        {
            // The shell opens the file in the application associated with its extension.
            Process.Start(new ProcessStartInfo(SOCUtilityManager.GetSOCUtility().AppSetting.ConversionReportPdfPath) { UseShellExecute = true });
        }

        public ICommand TextConversionReportButtonCommand
        {
            get
            {
                if (_textConversionReportButtonCommand == null)
                {
                    _textConversionReportButtonCommand = new RelayCommand(
                        TextConversionReportButtonCommandToStart, CanTextConversionReportButtonCommandToStart);
                }
                return _textConversionReportButtonCommand;
            }
        }
        private bool CanTextConversionReportButtonCommandToStart()
        {
            return true;
        }
        private void TextConversionReportButtonCommandToStart()
        {
            // Opens the HTML report path through the shell, the same way the PDF report is opened.
            System.Diagnostics.Process.Start(new ProcessStartInfo(SOCUtilityManager.GetSOCUtility().AppSetting.ConversionReportHtmlPath) { UseShellExecute = true });
        }

        public ICommand SaveAsButtonCommand
        {
            get
            {
                if (_saveAsButtonCommand == null)
                {
                    _saveAsButtonCommand = new RelayCommand(
                        SaveAsButtonCommandToStart, CanSaveAsButtonCommandToStart);
                }
                return _saveAsButtonCommand;
            }
        }
        private bool CanSaveAsButtonCommandToStart()
        {
            return true;
        }
        private void SaveAsButtonCommandToStart()
        {           
            WarningWindow warningWindow = new WarningWindow();
            warningWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            warningWindow.ShowDialog();
            
            // If the warning dialog is declined, the command ends without touching the saved-state
            // resources.
            if (warningWindow.IsOkPressed == true)
            {
                string projectName = SOCUtilityManager.GetSOCUtility().AppSetting.SourceFileName;
                // Drops the last four characters of the source file name, which removes an
                // extension made of a dot and three letters. For example, "Plant.stu" becomes
                // "Plant", and with the target suffix added it becomes "Plant - M580".
                projectName = projectName.Substring(0, projectName.Length - 4);
                if (ProjectSelectionType.SelectedLegacyProjectTypes ==
                    SupportedLegacyProjectTypes.QuantumToM340Unity ||
                    ProjectSelectionType.SelectedLegacyProjectTypes ==
                    SupportedLegacyProjectTypes.PremiumToM340Unity)
                {
                    projectName += " - M340";
                }
                else
                {
                    projectName += " - M580";
                }



                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    FileName = projectName,
                    Filter = "ZEF Files (*.zef)|*.zef"
                };

                // The last folder saved to is reused if it still exists; otherwise the dialog
                // opens on the desktop.
                if (Directory.Exists(SOCUtilityManager.GetSOCUtility().AppSetting.OutputFilePath))
                {
                    saveFileDialog.InitialDirectory = SOCUtilityManager.GetSOCUtility().AppSetting.OutputFilePath;
                }
                else
                {
                    saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(
                            Environment.SpecialFolder.Desktop);
                }

                bool? retVal = saveFileDialog.ShowDialog();
                // Cleared for every dialog result, so a canceled dialog leaves the path empty.
                OutputFilePathText = string.Empty;
                if (retVal == true)
                {
                    System.IO.DirectoryInfo path = new System.IO.FileInfo(saveFileDialog.FileName).Directory;
                    if (path != null)
                    {
                        // Stores the chosen folder in the app settings so the next save starts
                        // there.
                        SOCUtilityManager.GetSOCUtility().AppSetting.OutputFilePath = path.FullName;
                    }

                    string filename = saveFileDialog.FileName;
                    // String.EndsWith here is case-sensitive: "out.zef" is kept as it is, "out"
                    // becomes "out.zef", and "out.ZEF" becomes "out.ZEF.zef".
                    if(filename.EndsWith(".zef"))
                    {
                        OutputFilePathText = filename;
                        OutputLabelText = filename;
                    }
                    else
                    {
                        OutputFilePathText = filename + ".zef";
                        OutputLabelText = filename + ".zef";
                    }
                    
                    // Only the text after the last backslash is passed to the core manager; for
                    // example, "C:\Out\Plant - M580.zef" gives "Plant - M580.zef".
                    string[] path_parts = OutputFilePathText.Split('\\');
                    string temp_proj_name =path_parts[path_parts.Count() - 1];                    
                    _socConverterCoreManager.SetOutputProjectFileName(temp_proj_name);
                }
                else
                {
                    // A canceled file dialog marks the output as saved and clears the closing
                    // flag, then returns before any save is started.
                    Application.Current.Resources["IsOutputSaved"] = true;
                    Application.Current.Resources["IsWindowClosing"] = false;
                    return;
                }

                // Attempting to save the converted output project file.
                Task.Factory.StartNew(() =>
                {
                    // The first task only sends the saving message. The save itself runs in the
                    // continuation after that task completes, so the command returns before the
                    // file is written.
                    Messenger.Default.Send(new List<string> { "true", "Saving" }, "SavingUpdate");
                }).ContinueWith(x =>
                {
                    // At this point OutputFilePathText always ends in .zef, because both branches
                    // above make sure of it.
                    SOCConverterServiceProvider.SOCConverterService.Save(OutputFilePathText);
                    Messenger.Default.Send(new List<string> { "false", "" }, "SavingUpdate");

                    // Save opertion is successful.
                    if (retVal == true)
                    {
                        Application.Current.Resources["IsOutputSaved"] = true;
                        //Let main view model know saving is done
                        Messenger.Default.Send(new List<string> {Application.Current.Resources["SaveDone"] as string }, 
                            typeof(MainViewModel));

                        // The cast requires the IsOpeningNewProject resource to hold a bool. When
                        // it is true, it is cleared and OpenAfterSaveOperation is set to true
                        // instead.
                        if ((bool)Application.Current.Resources["IsOpeningNewProject"])
                        {
                            Application.Current.Resources["IsOpeningNewProject"] = false;
                            Application.Current.Resources["OpenAfterSaveOperation"] = true;
                        }
                    }
                    else
                    {
                        Application.Current.Resources["IsWindowClosing"] = false;
                    }
                });
            }               
        }

        public string OutputLabelText
        {
            get { return _outputlabelText; }
            set
            {
                // The value is stored and announced only while the stored text is not null; the
                // field starts as an empty string.
                if (_outputlabelText != null)
                {
                    _outputlabelText = value;
                    RaisePropertyChanged("OutputLabelText");
                }
            }
        }

        public string OutputFilePathText
        {
            get { return _outputFilePathText; }
            set
            {
                if (_outputFilePathText != null)
                {
                    _outputFilePathText = value;
                }
                // Unlike OutputLabelText, the change notification is raised even when the write is
                // skipped.
                RaisePropertyChanged("OutputFilePathText");
            }
        }

        /// <summary>
        /// The option state is held in the IsChecked properties, and UpdateConversionOptions reads
        /// those properties at convert time.
        /// </summary>
        public ICommand FixMissingFfBsCheckBoxCommand
        {
            get
            {
                if (_fixMissingFfBsCheckBoxCommand == null)
                {
                    _fixMissingFfBsCheckBoxCommand = new RelayCommand(
                        FixMissingFfBsCheckBoxCommandToStart, CanFixMissingFfBsCheckBoxCommandToStart);
                }
                return _fixMissingFfBsCheckBoxCommand;
            }
        }
        private bool CanFixMissingFfBsCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixMissingFfBsCheckBoxCommandToStart()
        {

        }


        public ICommand SelectAllCheckBoxCommand
        {
            get
            {
                if (_selectAllCheckBoxCommand == null)
                {
                    _selectAllCheckBoxCommand = new RelayCommand(
                        FixMissingFfBsCheckBoxCommandToStart, CanSelectAllCheckBoxCommandToStart);
                }
                return _selectAllCheckBoxCommand;
            }
        }
        private bool CanSelectAllCheckBoxCommandToStart()
        {
            return true;
        }

        public ICommand FixInvalidDirectDescriptorsCheckBoxCommand
        {
            get
            {
                if (_fixInvalidDirectDescriptorsCheckBoxCommand == null)
                {
                    _fixInvalidDirectDescriptorsCheckBoxCommand = new RelayCommand(
                        FixInvalidDirectDescriptorsCheckBoxCommandToStart, CanFixInvalidDirectDescriptorsCheckBoxCommandToStart);
                }
                return _fixInvalidDirectDescriptorsCheckBoxCommand;
            }
        }
        private bool CanFixInvalidDirectDescriptorsCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixInvalidDirectDescriptorsCheckBoxCommandToStart()
        {

        }

        public ICommand FixAnimationOprScreenCheckBoxCommand
        {
            get
            {
                if (_fixAnimationOprScreenCheckBoxCommand == null)
                {
                    _fixAnimationOprScreenCheckBoxCommand = new RelayCommand(
                        FixAnimationOprScreenCommandToStart, CanFixAnimationOprScreenCheckBoxCommandToStart);
                }
                return _fixAnimationOprScreenCheckBoxCommand;
            }
        }
        private bool CanFixAnimationOprScreenCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixAnimationOprScreenCommandToStart()
        {

        }

        public ICommand FixInitialValuesCheckBoxCommand
        {
            get
            {
                if (_fixInitialValuesCheckBoxCommand == null)
                {
                    _fixInitialValuesCheckBoxCommand = new RelayCommand(
                        FixInitialValuesCheckBoxCommandToStart, CanFixInitialValuesCheckBoxCommandToStart);
                }
                return _fixInitialValuesCheckBoxCommand;
            }
        }

        public ICommand ReplaceAllRackWithBMERackCheckBoxCommand
        {
            get
            {
                if (_replaceAllRackWithBMERackCheckBoxCommand == null)
                {
                    _replaceAllRackWithBMERackCheckBoxCommand = new RelayCommand(
                        ReplaceAllRackWithBMERackCheckBoxCommandToStart, CanReplaceAllRackWithBMERackCheckBoxCommand);
                }
                return _replaceAllRackWithBMERackCheckBoxCommand;
            }
        }
        private bool CanReplaceAllRackWithBMERackCheckBoxCommand()
        {
            return true;
        }
        private void ReplaceAllRackWithBMERackCheckBoxCommandToStart()
        {

        }

        private bool CanFixInitialValuesCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixInitialValuesCheckBoxCommandToStart()
        {

        }

        public ICommand FixAlignmentConstraintCheckBoxCommand
        {
            get
            {
                if (_fixAlignmentConstraintCheckBoxCommand == null)
                {
                    _fixAlignmentConstraintCheckBoxCommand = new RelayCommand(
                        FixAlignmentConstraintCheckBoxCommandToStart, CanFixAlignmentConstraintCheckBoxCommandToStart);
                }
                return _fixAlignmentConstraintCheckBoxCommand;
            }
        }
        private bool CanFixAlignmentConstraintCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixAlignmentConstraintCheckBoxCommandToStart()
        {

        }

        public ICommand FixAlignmentInArrayDsCheckBoxCommand
        {
            get
            {
                if (_fixAlignmentInArrayDsCheckBoxCommand == null)
                {
                    _fixAlignmentInArrayDsCheckBoxCommand = new RelayCommand(
                        FixAlignmentInArrayDsCheckBoxCommandToStart, CanFixAlignmentInArrayDsCheckBoxCommandToStart);
                }
                return _fixAlignmentInArrayDsCheckBoxCommand;
            }
        }
        private bool CanFixAlignmentInArrayDsCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixAlignmentInArrayDsCheckBoxCommandToStart()
        {

        }

        public ICommand FixAdditionalDeviationsCheckBoxCommand
        {
            get
            {
                if (_fixAdditionalDeviationsCheckBoxCommand == null)
                {
                    _fixAdditionalDeviationsCheckBoxCommand = new RelayCommand(
                        FixAdditionalDeviationsCheckBoxCommandToStart, CanFixAdditionalDeviationsCheckBoxCommandToStart);
                }
                return _fixAdditionalDeviationsCheckBoxCommand;
            }
        }
        private bool CanFixAdditionalDeviationsCheckBoxCommandToStart()
        {
            return true;
        }
        private void FixAdditionalDeviationsCheckBoxCommandToStart()
        {

        }

        public ICommand TranslateMbioScannerCheckBoxCommand
        {
            get
            {
                if (_translateMbioScannerCheckBoxCommand == null)
                {
                    _translateMbioScannerCheckBoxCommand = new RelayCommand(
                        TranslateMbioScannerCheckBoxCommandToStart, CanTranslateMbioScannerCheckBoxCommandToStart);
                }
                return _translateMbioScannerCheckBoxCommand;
            }
        }
        private bool CanTranslateMbioScannerCheckBoxCommandToStart()
        {
            return true;
        }
        private void TranslateMbioScannerCheckBoxCommandToStart()
        {

        }


        public ICommand FinalAdjustmentsCheckBoxCommand
        {
            get
            {
                if (_finalAdjustmentsCheckBoxCommand == null)
                {
                    _finalAdjustmentsCheckBoxCommand = new RelayCommand(
                        FinalAdjustmentsCheckBoxCommandToStart, CanFinalAdjustmentsCheckBoxCommandToStart);
                }
                return _finalAdjustmentsCheckBoxCommand;
            }
        }
        private bool CanFinalAdjustmentsCheckBoxCommandToStart()
        {
            return true;
        }
        private void FinalAdjustmentsCheckBoxCommandToStart()
        {
            // Applies the same rule as the FinalAdjustments setter: Adjust is enabled only when
            // final adjustments are checked and the last CPU is "BME P58 6040". For example, a
            // checked box with "BME H58 4040" leaves Adjust off.
            if (FinalAdjustmentsCheckBoxIsChecked == true)
            {
                if (selectedCpuData == "BME P58 6040")
                {
                    AdjustButtonIsEnabled = true;
                }
                else {
                    AdjustButtonIsEnabled = false;
                }
            }
            else
            {
                AdjustButtonIsEnabled = false;
            }
        }


        public bool ConversionModeGridIsEnabled
        {
            get { return _conversionModeGridIsEnabled; }
            set
            {
                _conversionModeGridIsEnabled = value;
                RaisePropertyChanged("ConversionModeGridIsEnabled");
            }
        }

        public bool ConvertButtonIsEnabled
        {
            // Starts true; UpdateSelectedBmeNocToModel is the only code here that changes it.
            get { return _convertButtonIsEnabled; }
            set
            {
                _convertButtonIsEnabled = value;
                RaisePropertyChanged("ConvertButtonIsEnabled");
            }
        }

        public bool AdjustButtonIsEnabled
        {
            // Written from several places: the FinalAdjustments setter and command, CPU changes,
            // license updates and the M580-input update. Whichever of these runs last decides the
            // state.
            get { return _adjustButtonIsEnabled; }
            set
            {
                _adjustButtonIsEnabled = value;
                RaisePropertyChanged("AdjustButtonIsEnabled");
            }
        }

        public bool ReportIdCardButtonIsEnabled
        {
            get { return _reportIdCardButtonIsEnabled; }
            set
            {
                _reportIdCardButtonIsEnabled = value;
                RaisePropertyChanged("ReportIdCardButtonIsEnabled");
            }
        }

        public bool PdfConversionReportButtonIsEnabled
        {
            get { return _pDfConversionReportButtonIsEnabled; }
            set
            {
                _pDfConversionReportButtonIsEnabled = value;
                RaisePropertyChanged("PdfConversionReportButtonIsEnabled");
            }
        }

        public bool TextConversionReportButtonIsEnabled
        {
            get { return _textConversionReportButtonIsEnabled; }
            set
            {
                _textConversionReportButtonIsEnabled = value;
                RaisePropertyChanged("TextConversionReportButtonIsEnabled");
            }
        }

        public bool SaveAsButtonIsEnabled
        {
            // UpdateConfigurationModifiedTextStatus also reads it to decide whether to turn the
            // report buttons off.
            get { return _saveAsButtonIsEnabled; }
            set
            {
                _saveAsButtonIsEnabled = value;
                RaisePropertyChanged("SaveAsButtonIsEnabled");
            }
        }

        /// <summary>
        /// Starts at the default Visibility value, Visible, until a license update sets it.
        /// </summary>
        private Visibility _moveDropsToEioPanelVisibility;
        public Visibility MoveDropsToEioPanelVisibility
        {
            get { return _moveDropsToEioPanelVisibility; }
            set
            {
                _moveDropsToEioPanelVisibility = value;
                RaisePropertyChanged("MoveDropsToEioPanelVisibility");
            }
        }

        public bool FixMissingFfBsCheckBoxIsEnabled
        {
            get { return _fixMissingFfBsCheckBoxIsEnabled; }
            set
            {
                _fixMissingFfBsCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixMissingFfBsCheckBoxIsEnabled");
            }
        }

        public bool PushPullRadioButtonIsEnabled
        {
            get { return _pushPullRadioButtonIsEnabled; }
            set
            {
                _pushPullRadioButtonIsEnabled = value;
                RaisePropertyChanged("PushPullRadioButtonIsEnabled");
            }
        }
        public bool PushPullRadioButtonIsChecked
        {
            get { return _pushPullRadioButtonIsChecked; }
            set
            {
                _pushPullRadioButtonIsChecked = value;
                RaisePropertyChanged("PushPullRadioButtonIsChecked");
            }
        }
        public bool FlipFlopRadioButtonIsEnabled
        {
            get { return _flipFlopRadioButtonIsEnabled; }
            set
            {
                _flipFlopRadioButtonIsEnabled = value;
                RaisePropertyChanged("FlipFlopRadioButtonIsEnabled");
            }
        }
        public bool FlipFlopRadioButtonIsChecked
        {
            get { return _flipFlopRadioButtonIsChecked; }
            set
            {
                _flipFlopRadioButtonIsChecked = value;
                RaisePropertyChanged("FlipFlopRadioButtonIsChecked");
            }
        }

        public Visibility PushPullRadioButtonIsVisible
        {
            get { return _pushPullRadioButtonIsVisible; }
            set
            {
                _pushPullRadioButtonIsVisible = value;
                RaisePropertyChanged("PushPullRadioButtonIsVisible");
            }
        }


        public Visibility ConfigurationModifiedTextIsVisible
        {
            get { return _configurationModifiedTextIsVisible; }
            set
            {
                _configurationModifiedTextIsVisible = value;
                RaisePropertyChanged("ConfigurationModifiedTextIsVisible");
            }
        }

        public bool FixAnimationOprScreenCheckBoxIsEnabled
        {
            get { return _fixAnimationOprScreenCheckBoxIsEnabled; }
            set
            {
                _fixAnimationOprScreenCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixAnimationOprScreenCheckBoxIsEnabled");
            }
        }

        public bool FixInitailValuesCheckBoxIsEnabled
        {
            get { return _fixInitailValuesCheckBoxIsEnabled; }
            set
            {
                _fixInitailValuesCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixInitailValuesCheckBoxIsEnabled");
            }
        }

        public bool ReplaceAllRackWithBMERackCheckBoxIsEnabled
        {
            get { return _replaceAllRackWithBMERackCheckBoxIsEnabled; }
            set
            {
                _replaceAllRackWithBMERackCheckBoxIsEnabled = value;
                RaisePropertyChanged("ReplaceAllRackWithBMERackCheckBoxIsEnabled");
            }
        }

        public bool OpenQuantumHwConfigurationEnabled
        {
            get { return _openQuantumHwConfigurationEnabled; }
            set
            {
                _openQuantumHwConfigurationEnabled = value;
                RaisePropertyChanged("OpenQuantumHwConfigurationEnabled");
            }
        }

        public bool SelectAllCheckBoxIsEnabled
        {
            get { return _selectAllCheckBoxIsEnabled; }
            set
            {
                _selectAllCheckBoxIsEnabled = value;
                RaisePropertyChanged("SelectAllCheckBoxIsEnabled");
            }
        }

        /// <summary>
        /// UpdatePushPullFlipFlopOptions sets most of these during construction. The Premium
        /// enabled flag stays false until UpdatePremiumHardwareConfigurationButtonStatus or
        /// UpdateHwConfigurationButtonVisibility runs.
        /// </summary>
        private bool _openQuantumHwConfigurationEnabled;
        private Visibility _openQuantumHwConfigurationVisible;
        private Visibility _openPremiumHwConfigurationVisible;
        private bool _openPremiumHwConfigurationEnabled;
        private Visibility _bmeNocSelectionComboVisible;

        public Visibility OpenQuantumHwConfigurationVisible
        {
            get { return _openQuantumHwConfigurationVisible; }
            set
            {
                _openQuantumHwConfigurationVisible = value;
                RaisePropertyChanged("OpenQuantumHwConfigurationVisible");
            }
        }

        public Visibility OpenPremiumHwConfigurationVisible
        {
            get { return _openPremiumHwConfigurationVisible; }
            set
            {
                _openPremiumHwConfigurationVisible = value;
                RaisePropertyChanged("OpenPremiumHwConfigurationVisible");
            }
        }

        public Visibility BmeNocSelectionComboVisible
        {
            get { return _bmeNocSelectionComboVisible; }
            set
            {
                _bmeNocSelectionComboVisible = value;
                RaisePropertyChanged("BmeNocSelectionComboVisible");
            }
        }

        public Visibility BmxNocSelectionComboVisible
        {
            get { return _bmxNocSelectionComboVisible; }
            set
            {
                _bmxNocSelectionComboVisible = value;
                RaisePropertyChanged("BmxNocSelectionComboVisible");
            }
        }

        public Visibility QuantumPremium2M340IoscannerMsgVisible
        {
            get { return _quantumPremium2M340IoscannerMsgVisible; }
            set
            {
                _quantumPremium2M340IoscannerMsgVisible = value;
                RaisePropertyChanged("QuantumPremium2M340IoscannerMsgVisible");
            }
        }

        public Visibility NOC302CompatibilityMsgVisibility
        {
            get { return _nOC302CompatibilityMsgVisibility; }
            set
            {
                _nOC302CompatibilityMsgVisibility = value;
                RaisePropertyChanged("NOC302CompatibilityMsgVisibility");
            }
        }

        public Visibility BmeNocSelectionComboNewVisible { get => _bmeNocSelectionComboNewVisible; set
            {
                _bmeNocSelectionComboNewVisible = value;
                RaisePropertyChanged("BmeNocSelectionComboNewVisible");
            }
        }
        public bool FixMissingFfBsCheckBoxIsChecked
        {
            get { return _fixMissingFfBsCheckBoxIsChecked; }
            set
            {
                _fixMissingFfBsCheckBoxIsChecked = value;
                RaisePropertyChanged("FixMissingFfBsCheckBoxIsChecked");
            }
        }
        public bool FixAnimationOprScreenCheckBoxIsChecked
        {
            get { return _fixAnimationOprScreenCheckBoxIsChecked; }
            set
            {
                _fixAnimationOprScreenCheckBoxIsChecked = value;
                RaisePropertyChanged("FixAnimationOprScreenCheckBoxIsChecked");
            }
        }

        public bool FixInitialValuesCheckBoxIsChecked
        {
            get { return _fixInitialValuesCheckBoxIsChecked; }
            set
            {
                _fixInitialValuesCheckBoxIsChecked = value;
                RaisePropertyChanged("FixInitialValuesCheckBoxIsChecked");
            }
        }

        public bool ReplaceAllRackWithBMERackCheckBoxIsChecked
        {
            get { return _replaceAllRackWithBMERackCheckBoxIsChecked; }
            set
            {
                // Unlike the other options, each change is written to the converter settings at
                // once, including the changes made by the SelectAll cascade and by license
                // updates, and UpdateConversionOptions writes it again at convert time.
                _replaceAllRackWithBMERackCheckBoxIsChecked = value;

                // Setting the the value to converter settings.
                SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().
                    SetReplaceAllRacksWithBmeFlag(value);

                RaisePropertyChanged("ReplaceAllRackWithBMERackCheckBoxIsChecked");
            }
        }

        public bool SelectAllCheckBoxIsChecked
        {
            get { return _selectAllCheckBoxIsChecked; }
            set
            {
                // The cascade runs before this property's own change notification, so the ten
                // option properties announce their new values first.
                _selectAllCheckBoxIsChecked = value;
                CheckUnCheckAllFeaturesOfConverter();
                RaisePropertyChanged("SelectAllCheckBoxIsChecked");
            }
        }


        private bool periodicRadioButtonIsChecked = false;
        private bool cyclicTaskRadioBtnIsChecked = false;
       
        public bool PeriodicRadioButtonIsChecked
        {
            get 
            { return periodicRadioButtonIsChecked; }
            set
            {
                periodicRadioButtonIsChecked = value;
                RaisePropertyChanged("PeriodicRadioButtonIsChecked");
            }
        }


        public bool CyclicTaskRadioBtnIsChecked
        {
            get
            {  return cyclicTaskRadioBtnIsChecked; }
            set
            {
                cyclicTaskRadioBtnIsChecked = value;
                RaisePropertyChanged("CyclicTaskRadioBtnIsChecked");
            }
        }


        /// <summary>
        /// Copies the SelectAll state into ten options and leaves the flip-flop and push-pull radio
        /// buttons as they are. Because it goes through the setters, FinalAdjustments recomputes
        /// the Adjust button and ReplaceAllRack writes its settings flag.
        /// </summary>
        private void CheckUnCheckAllFeaturesOfConverter()
        {
            FixMissingFfBsCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FixInvalidDirectDescriptorsCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FixAnimationOprScreenCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FixInitialValuesCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            ReplaceAllRackWithBMERackCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FixAdditionalDeviationsCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FinalAdjustmentsCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            TranslateMbioScannerCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FixAlignmentInArrayDsCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
            FixAlignmentConstraintCheckBoxIsChecked = SelectAllCheckBoxIsChecked;
        }

        public bool FixInvalidDirectDescriptorsCheckBoxIsEnabled
        {
            get { return _fixInvalidDirectDescriptorsCheckBoxIsEnabled; }
            set
            {
                _fixInvalidDirectDescriptorsCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixInvalidDirectDescriptorsCheckBoxIsEnabled");
            }
        }


        public bool FixInvalidDirectDescriptorsCheckBoxIsChecked
        {
            get { return _fixInvalidDirectDescriptorsCheckBoxIsChecked; }
            set
            {
                _fixInvalidDirectDescriptorsCheckBoxIsChecked = value;
                RaisePropertyChanged("FixInvalidDirectDescriptorsCheckBoxIsChecked");
            }
        }

        public bool FixAlignmentConstraintCheckBoxIsEnabled
        {
            get { return _fixAlignmentConstraintCheckBoxIsEnabled; }
            set
            {
                _fixAlignmentConstraintCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixAlignmentConstraintCheckBoxIsEnabled");
            }
        }

        public bool FixAlignmentInArrayDsCheckBoxIsEnabled
        {
            get { return _fixAlignmentInArrayDsCheckBoxIsEnabled; }
            set
            {
                _fixAlignmentInArrayDsCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixAlignmentInArrayDsCheckBoxIsEnabled");
            }
        }

        public bool FixAlignmentConstraintCheckBoxIsChecked
        {
            get { return _fixAlignmentConstraintCheckBoxIsChecked; }
            set
            {
                _fixAlignmentConstraintCheckBoxIsChecked = value;
                RaisePropertyChanged("FixAlignmentConstraintCheckBoxIsChecked");
            }
        }

        public bool FixAlignmentInArrayDsCheckBoxIsChecked
        {
            get { return _fixAlignmentInArrayDsCheckBoxIsChecked; }
            set
            {
                _fixAlignmentInArrayDsCheckBoxIsChecked = value;
                RaisePropertyChanged("FixAlignmentInArrayDsCheckBoxIsChecked");
            }
        }

        public bool FixAdditionalDeviationsCheckBoxIsEnabled
        {
            get { return _fixAdditionalDeviationsCheckBoxIsEnabled; }
            set
            {
                _fixAdditionalDeviationsCheckBoxIsEnabled = value;
                RaisePropertyChanged("FixAdditionalDeviationsCheckBoxIsEnabled");
            }
        }

        public bool FixAdditionalDeviationsCheckBoxIsChecked
        {
            get { return _fixAdditionalDeviationsCheckBoxIsChecked; }
            set
            {
                _fixAdditionalDeviationsCheckBoxIsChecked = value;
                RaisePropertyChanged("FixAdditionalDeviationsCheckBoxIsChecked");
            }
        }

        public bool TranslateMbioScannerCheckBoxIsEnabled
        {
            get { return _translateMbioScannerCheckBoxIsEnabled; }
            set
            {
                _translateMbioScannerCheckBoxIsEnabled = value;
                RaisePropertyChanged("TranslateMbioScannerCheckBoxIsEnabled");
            }
        }

        public bool TranslateMbioScannerCheckBoxIsChecked
        {
            get { return _translateMbioScannerCheckBoxIsChecked; }
            set
            {
                _translateMbioScannerCheckBoxIsChecked = value;
                RaisePropertyChanged("TranslateMbioScannerCheckBoxIsChecked");
            }
        }

        public bool FinalAdjustmentsCheckBoxIsEnabled
        {
            get { return _finalAdjustmentsCheckBoxIsEnabled; }
            set
            {
                _finalAdjustmentsCheckBoxIsEnabled = value;
                RaisePropertyChanged("FinalAdjustmentsCheckBoxIsEnabled");
            }
        }

        public bool FinalAdjustmentsCheckBoxIsChecked
        {
            get { return _finalAdjustmentsCheckBoxIsChecked; }
            set
            {
                _finalAdjustmentsCheckBoxIsChecked = value;


                // Example: checking the box with "BME P58 6040" enables Adjust, while checking it
                // with any other CPU, or unchecking it, disables Adjust.
                if (_finalAdjustmentsCheckBoxIsChecked == true)
                {
                    if (selectedCpuData == "BME P58 6040")
                    {
                        AdjustButtonIsEnabled = true;
                    } else
                    {
                        AdjustButtonIsEnabled = false;
                    }
                }
                else
                {
                    AdjustButtonIsEnabled = false;
                }

                RaisePropertyChanged("FinalAdjustmentsCheckBoxIsChecked");
            }
        }

        public bool OpenPremiumHwConfigurationEnabled
        {
            get { return _openPremiumHwConfigurationEnabled; }
            set
            {
                _openPremiumHwConfigurationEnabled = value;
                RaisePropertyChanged("OpenPremiumHwConfigurationEnabled");
            }
        }


        public void OpenRioToEioSelectionWindow()
        {
            DialogDisplay.Display(typeof(RioToEioDropSelectionView));

        }

        public void OpenQuantumHwConfigurationWindow()
        {
            DialogDisplay.Display(typeof(QuantumHardwareConfigurationView));
        }

        public void OpenPremiumHwConfigurationWindow()
        {
            DialogDisplay.Display(typeof(PremiumHardwareConfigurationView));
        }

        /// <summary>
        /// The argument is not read, so any call sends the periodic task; the cyclic handler below
        /// works the same way with the cyclic task.
        /// </summary>
        public void PeriodicTaskSelectionHandler(bool periodicChecked)
        {
            _socConverterCoreManager.SetSelectedTask(TaskType.Periodic);
        }

        private void CyclicTaskSelectionHandler(bool cyclicChecked)
        {
            _socConverterCoreManager.SetSelectedTask(TaskType.Cyclic);
        }
        /// <summary>
        /// Disposes only the background worker. The Dispose(bool) overload ignores its argument and
        /// can be overridden by a derived class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            _convertInBackground.Dispose();
        }
    }
}
