/*
 * Runs the analysis step of a project conversion. The user picks an XEF or ZEF file, and a
 * BackgroundWorker passes its path and the selected legacy project type to the core converter's
 * Analyze call. Progress and header events from ProgressUpdateHandler are rescaled and forwarded
 * through the MvvmLight Messenger to the progress dialog's view models. StartProjectAnalyze runs
 * on the worker thread and records its outcome in _analyzeResult and _exceptionMessage.
 * AnalyzeCompleted reads that outcome once the worker ends, then notifies other pages, enables or
 * disables the report buttons, and removes the event handlers that StartProjectAnalyze added.
 */
using GalaSoft.MvvmLight.Messaging;
using SOCResources.Resources;
using SOCUserInterface.View.UserControl.Common;
using SOCUserInterface.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using SOCConverterCore;
using SOCUtility;
using SOCUtility.Common;
using SOCUtility.Constants;
using static SOCUtility.SOCUtilityManager;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// for user to select "analyze" option.
    /// </summary>
    public class AnalyzeViewModel : ConverterViewModelBase, IDisposable
    {
        /// <summary>
        /// define member variable
        /// </summary>
        private readonly BackgroundWorker _analyzeInBackground = new BackgroundWorker();
        /// <summary>
        /// Set to success at the start of each run, and to failed only in StartProjectAnalyze's
        /// catch block. AnalyzeCompleted reads it after the worker finishes to pick the success or
        /// failure branch.
        /// </summary>
        private AnalyzeResultStatus _analyzeResult;
        /// <summary>
        /// Holds the message of the exception caught during analysis. It is read only when
        /// _analyzeResult is failed, and a failure always writes it first, so a stale message from
        /// an earlier run is never shown.
        /// </summary>
        private string _exceptionMessage = string.Empty;
        /// <summary>
        /// Full path of the chosen file. StartProjectAnalyze hands it to the core converter as the
        /// file to analyze.
        /// </summary>
        private string _inputFilePathText = string.Empty;
        private string _inputlabelText = string.Empty;
        private string _outputlabelText = string.Empty;
        private string _outputFilePathText = string.Empty;
        /// <summary>
        /// Starts as the localized "no file selected" text read from the application resources. The
        /// constructor therefore needs Application.Current to exist.
        /// </summary>
        private string _fileName = Application.Current.Resources["NoFileSelected"] as string;
        /// <summary>
        /// The three report commands below are created on first access by their property getters
        /// and reused after that.
        /// </summary>
        private RelayCommand _pDfPainPointEvaluationCommand;
        private RelayCommand _textPainPointEvaluationButtonCommand;
        private RelayCommand _benifitEstimationButtonCommand;
        /// <summary>
        /// Backing flags for the three report buttons. They are set together by
        /// UpdateUiAfterAnalyze.
        /// </summary>
        private bool _pDfPainPointEvaluationIsEnabled;
        private bool _textPainPointEvaluationButtonIsEnabled;
        private bool _benifitEstimationButtonIsEnabled;
        /// <summary>
        /// constructor function
        /// </summary>
        public AnalyzeViewModel(ChoiceSettings projectSelectionType) : base(null)
        {
            // Wires the browse command, the background worker and the Messenger subscriptions. The
            // whole analysis flow hangs off these handlers.
            OpenButtonCommand = new RelayCommand(OpenButtonCommandToStart, CanOpenButtonCommandToStart);

            // DoWork runs on a thread-pool thread. ProgressChanged and RunWorkerCompleted are
            // raised through the synchronization context captured by RunWorkerAsync, which here is
            // called from the UI command handler.
            _analyzeInBackground.WorkerReportsProgress = true;
            _analyzeInBackground.WorkerSupportsCancellation = true;
            _analyzeInBackground.DoWork += StartProjectAnalyze;
            _analyzeInBackground.ProgressChanged += AnalyzeProgressChanged;
            _analyzeInBackground.RunWorkerCompleted += AnalyzeCompleted;
            // Treated as success until a run records a failure.
            _analyzeResult = AnalyzeResultStatus.AnalyzeSuccess;
            // Must be set before any read of ConversionTypeValue. Its getter dereferences
            // ProjectSelectionType to compute the display text.
            ProjectSelectionType = projectSelectionType;
            // Mainly raises PropertyChanged for ConversionTypeValue, since the getter always
            // recomputes the value from ProjectSelectionType.
            ConversionTypeValue = conversionTypeValue;
            ValidProjectSelected = false;
            // Receives the ChoiceSettings sent with the SelectConversionTypePageViewModel token,
            // so a later analysis uses the type chosen on that page.
            MessengerInstance.Register<ChoiceSettings>(this, typeof(SelectConversionTypePageViewModel),
                param =>
                {
                    UpdateSelectedProjectType(param);
                });
            // Strings sent with the ProgressIndicatorDialogViewModel token are dialog actions;
            // only "Cancel" is acted on.
            MessengerInstance.Register<string>(this, typeof(ProgressIndicatorDialogViewModel),
                HandleProgressIndicatorDialogEvent);
            // Lets other view models reset or enable this page's report buttons by sending a bool
            // with this token, through the same method AnalyzeCompleted uses.
            MessengerInstance.Register<bool>(this, "UpdateUIAfterAnalyze",
                UpdateUiAfterAnalyze);
            // On a language change the payload is ignored; only the localized texts are re-read.
            MessengerInstance.Register<SupportedLanguage>(this,
                    typeof(ConverterHostViewModel),
                    (language) => UpdateLocalizedStrings());
        }

        /// <summary>
        /// Re-reads language-dependent texts after a language switch.
        /// </summary>
        private void UpdateLocalizedStrings()
        {
            // GetProjectSelectionTypeValue reads the resource loader again, so the label follows
            // the new language.
            ConversionTypeValue = GetProjectSelectionTypeValue(ProjectSelectionType.SelectedLegacyProjectTypes);
            // A chosen file name is kept. Only the placeholder text is replaced, because the
            // placeholder is itself a localized resource.
            if (!ValidProjectSelected)
            {
                FileName = Application.Current.Resources["NoFileSelected"] as string;
            }
        }

        /// <summary>
        /// Button event handler
        /// </summary>
        /// <returns>always true</returns>
        private bool CanOpenButtonCommandToStart()
        {
            // Browsing is allowed at any time, including while an analysis runs.
            return true;
        }

        /// <summary>
        /// DisplayName get accessor implement for base class
        /// </summary>
        public override string DisplayName
        {
            // Returns an empty display name for this page.
            get { return string.Empty; }
        }

        /// <summary>
        /// Reports this page as valid unconditionally.
        /// </summary>
        internal override bool IsValid()
        {
            return true;
        }

        public string InputFilePathText
        {
            // Set from the file dialog in OpenButtonCommandToStart; each set raises
            // PropertyChanged.
            get => _inputFilePathText;
            set
            {
                if (_inputFilePathText != null)
                {
                    _inputFilePathText = value;
                }

                RaisePropertyChanged(nameof(InputFilePathText));
            }
        }

        /// <summary>
        /// XEF file path display Text for user interface
        /// </summary>
        public string InputLabelText
        {
            // Displays the same full path as InputFilePathText. It is copied from the backing
            // field after the path is set.
            get => _inputlabelText;
            set
            {
                if (_inputlabelText != null)
                {
                    _inputlabelText = value;
                }

                RaisePropertyChanged(nameof(InputLabelText));
            }
        }

        /// <summary>
        /// Shows only the file name without its folder, or the localized "no file selected" text.
        /// UpdateUiAfterAnalyze and UpdateLocalizedStrings reset it to the placeholder.
        /// </summary>
        public string FileName
        {
            get => _fileName;
            set
            {
                if (_fileName != null) _fileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }

        /// <summary>
        /// browse button for user to select XEF file
        /// </summary>
        private void OpenButtonCommandToStart()
        {
            // Disables the Next button before the dialog opens. Only a successful analysis sends
            // true on this token again.
            MessengerInstance.Send<bool>(false, "UpdateNextButtonEnableState");
            // The filter allows both the .xef and .zef extensions.
            var openFileDialog1 = new OpenFileDialog
            {
                Filter = "XEF/ ZEF Files (*.xef , *.zef)|*.xef;*.zef"
            };

            // Opens in the folder remembered from the last pick when it still exists, otherwise on
            // the desktop.
            if (Directory.Exists(SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting
                .InputFilePath))
            {
                openFileDialog1.InitialDirectory = SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting
                    .InputFilePath;
            }
            else
            {
                openFileDialog1.InitialDirectory =
                    Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }

            var result = openFileDialog1.ShowDialog();
            // ShowDialog returns a nullable bool, so only an explicit true counts as a confirmed
            // selection.
            if (result == true)
            {
                // Remembers the folder of the chosen file in the app settings. This is the folder
                // the next browse starts in.
                var fileInfo = new FileInfo(openFileDialog1.FileName).Directory;
                if (fileInfo != null)
                {
                    SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.InputFilePath =
                        fileInfo.FullName;
                }

                InputFilePathText = openFileDialog1.FileName;
                // SafeFileName is the name without its path. It is also stored in the app settings
                // as the source file name.
                FileName = openFileDialog1.SafeFileName;
                SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.SourceFileName =
                    openFileDialog1.SafeFileName;
                // Marks the file as chosen so a language switch does not overwrite FileName. A
                // failed or cancelled analysis clears the flag again.
                ValidProjectSelected = true;
                InputLabelText = _inputFilePathText;

                // A NotificationMessage sent without a token reaches every recipient registered
                // for that message type.
                Messenger.Default.Send(
                    new NotificationMessage(Application.Current.Resources["AnalyzeProgress"] as
                        string));
                // Sets the dialog frame's three flags for the running state. Cancel and completion
                // send other combinations of the same list.
                Messenger.Default.Send(new List<bool>
                {
                    false, true, false
                }, typeof(DialogFrameViewModel));

                //Begin the Progress Dialog
                var dialogViewModel =
                    (Application.Current.Resources["Locator"] as ViewModelLocator)
                    .ProgressIndicator;
                // The progress dialog is requested before the worker starts, so it is open for the
                // progress messages the worker sends.
                DialogDisplay.Display(typeof(ProgressIndicatorDialog));
                // Started last, because StartProjectAnalyze reads InputFilePathText, which is set
                // above. BackgroundWorker throws InvalidOperationException if RunWorkerAsync is
                // called while it is still busy.
                _analyzeInBackground.RunWorkerAsync();

            }
            else
            {
                // A cancelled dialog starts no analysis; it only clears the "IsOpeningNewProject"
                // application resource.
                Application.Current.Resources["IsOpeningNewProject"] = false;
            }
        }

        /// <summary>
        /// "Analyze" PDF button click event handler.
        /// </summary>
        public ICommand PdfPainPointEvaluationCommand
        {
            // Created once and cached, so every binding receives the same command instance.
            get
            {
                if (_pDfPainPointEvaluationCommand == null)
                {
                    _pDfPainPointEvaluationCommand =
                        new RelayCommand(PdfPainPointEvaluationCommandToStart,
                            CanPdfPainPointEvaluationCommandToStart);
                }

                return _pDfPainPointEvaluationCommand;
            }
        }

        /// <summary>
        /// verify whether "Analyze" pdf button is accessible.
        /// </summary>
        /// <returns>always true</returns>
        private bool CanPdfPainPointEvaluationCommandToStart()
        {
            // The command itself never blocks execution. The button is gated by
            // PdfPainPointEvaluationIsEnabled instead.
            return true;
        }

        /// <summary>
        /// open the PDF evaluation report
        /// </summary>
        private void PdfPainPointEvaluationCommandToStart()
        {
            // The shell opens the file in its associated application. This button is enabled only
            // after a successful analysis.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.EvolutionReportPdfPath) { UseShellExecute = true });
        }

        /// <summary>
        /// "Analyze" txt button click event handler.
        /// </summary>
        public ICommand TextPainPointEvaluationButtonCommand
        {
            // Created once on first access and cached like the other commands.
            get
            {
                if (_textPainPointEvaluationButtonCommand == null)
                {
                    _textPainPointEvaluationButtonCommand =
                        new RelayCommand(TextPainPointEvaluationButtonCommandToStart,
                            CanTextPainPointEvaluationButtonCommandToStart);
                }

                return _textPainPointEvaluationButtonCommand;
            }
        }

        /// <summary>
        /// verify whether "Analyze" text button is accessible.
        /// </summary>
        /// <returns>always true</returns>
        private bool CanTextPainPointEvaluationButtonCommandToStart()
        {
            // Availability is controlled by TextPainPointEvaluationButtonIsEnabled, not by this
            // check.
            return true;
        }

        /// <summary>
        /// open the HTML evaluation report
        /// </summary>
        private void TextPainPointEvaluationButtonCommandToStart()
        {
            // Opens the HTML report path from the app settings with its associated application
            // through the shell. Like the PDF button, it is enabled only after a successful
            // analysis.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.EvolutionReportHtmlPath) { UseShellExecute = true });
        }

        /// <summary>
        /// "benifit Estimation" text button click event handler.
        /// </summary>
        public ICommand BenifitEstimationButtonCommand
        {
            // Created once on first access and cached like the other commands.
            get
            {
                if (_benifitEstimationButtonCommand == null)
                {
                    _benifitEstimationButtonCommand =
                        new RelayCommand(BenifitEstimationButtonCommandToStart,
                            CanBenifitEstimationButtonCommandToStart);
                }

                return _benifitEstimationButtonCommand;
            }
        }

        /// <summary>
        /// verify whether "benifit Estimation" button is accessible.
        /// </summary>
        /// <returns>always true</returns>
        private bool CanBenifitEstimationButtonCommandToStart()
        {
            // Availability is controlled by BenifitEstimationButtonIsEnabled, not by this check.
            return true;
        }

        /// <summary>
        /// open the benefit estimation file
        /// </summary>
        private void BenifitEstimationButtonCommandToStart()
        {
            // Opens the benefit estimation file path from the app settings through the shell.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(SOCUtility.SOCUtilityManager.GetSOCUtility().AppSetting.BenefitEstimationFilePathPath) { UseShellExecute = true });
        }


        /// <summary>
        /// Handle all the update events related to ProgressUpdateHandler.ProgressIndicator event queue
        /// </summary>
        /// <param name="parAnalyzeTimeUpdateParameters"></param>
        private void HandleProgressEventInAnalyze(ProgressUpdateparameters parAnalyzeTimeUpdateParameters)
        {
            // Maps the reported 0–100 value into the current window set on ProgressUpdateHandler.
            // For example, 50 with a window of 70 to 100 gives 0.5 × 30 + 70 = 85.00, and 100 maps
            // to the window's maximum. A null parameter is forwarded unchanged.
            if (parAnalyzeTimeUpdateParameters != null)
            {
                //  Scale the values between custom ranges (defined in ProgressUpdateHandler)
                var scaledPercentage = (parAnalyzeTimeUpdateParameters.ProgressPerc / 100.0);
                scaledPercentage =
                    (scaledPercentage * (ProgressUpdateHandler.CurrentMaximum -
                                         ProgressUpdateHandler.CurrentMinimum)) +
                    ProgressUpdateHandler.CurrentMinimum;
                // Rounds to two decimals by formatting and parsing back. Both steps use the
                // current culture, so the decimal separator survives the round trip.
                scaledPercentage = Convert.ToDouble($"{scaledPercentage:0.00}");
                // Writes the scaled value back into the same parameter object before it is sent.
                parAnalyzeTimeUpdateParameters.ProgressPerc = scaledPercentage;
            }

            // Send Message through Messenger service - in MvvmLight
            Messenger.Default.Send(parAnalyzeTimeUpdateParameters, typeof(ProgressIndicatorContentViewModel));
        }

        /// <summary>
        /// handle header information update events from core
        /// back ground engine class
        /// </summary>
        /// <param name="par"></param>
        private void HandleHeaderUpdateEvent(ProgressUpdateparameters par)
        {
            // Wraps the header in a one-item string list and sends it on the same channel
            // AnalyzeCompleted uses for its final status text.
            Messenger.Default.Send(new List<string> { par.ProgressTextHeader },
                typeof(ProgressIndicatorContentViewModel));
        }

        /// <summary>
        /// Update ProjectSelectionType when is changed.
        /// </summary>
        /// <param name="param">AnalyzeSelectType</param>
        private void UpdateSelectedProjectType(ChoiceSettings param)
        {
            // The new type is used by the next call to StartProjectAnalyze.
            ProjectSelectionType = param;
        }

        /// <summary>
        /// Handle actions taken for the Progress Indicator Dialog
        /// </summary>
        /// <param name="param"></param>
        private void HandleProgressIndicatorDialogEvent(string param)
        {
            //  Cancel the current analysis?
            if (StringUtility.IsEqual(param, "Cancel"))
            {
                // Acts only while the worker is busy, so a cancel after completion changes
                // nothing.
                if (_analyzeInBackground.IsBusy)
                {
                    // CancelAsync only sets CancellationPending on the worker. The shared
                    // CancelProgress flag is what AnalyzeCompleted checks to choose its cancel
                    // branch.
                    _analyzeInBackground.CancelAsync();
                    ProgressUpdateHandler.CancelProgress = true;
                    // Priority events show a "canceling" header and detail at 100 percent while
                    // the work winds down.
                    ProgressUpdateHandler.RaiseHeaderUpdatePriorityEvent(new ProgressUpdateparameters
                    {
                        ProgressPerc = 100,
                        ProgressTextHeader = Application.Current.Resources["CancelingAnalyze"] as string
                    });
                    ProgressUpdateHandler.RaisePriorityProgressEvent(new ProgressUpdateparameters
                    {
                        ProgressPerc = 100,
                        ProgressTextHeader = Application.Current.Resources["CancelAnalyzeStartHeader"] as string,
                        ProgressTextDetail = Application.Current.Resources["CancelProgress"] as string
                    });
                    // Sends the all-false flag combination to the dialog frame while cancellation
                    // is in progress.
                    Messenger.Default.Send(new List<bool>
                    {
                        false, false, false
                    }, typeof(DialogFrameViewModel));
                }
            }
        }

        /// <summary>
        /// handle completion event handler of analyze background process.
        /// </summary>
        /// <param name="sender">object of background worker</param>
        /// <param name="e">arguments</param>
        private void AnalyzeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancellation is checked before _analyzeResult, so a cancelled run takes this branch
            // even if the analysis finished or failed.
            if (ProgressUpdateHandler.CancelProgress)
            {
                //Update the progress bar details
                ProgressUpdateHandler.RaiseHeaderUpdatePriorityEvent(new ProgressUpdateparameters()
                {
                    ProgressPerc = 100,
                    ProgressTextHeader = Application.Current.Resources["CancelAnalyzeHeader"] as string
                });
                // Replaces the "canceling" texts sent by HandleProgressIndicatorDialogEvent with
                // the final cancelled texts.
                ProgressUpdateHandler.RaisePriorityProgressEvent(new ProgressUpdateparameters
                {
                    ProgressPerc = 100,
                    ProgressTextHeader = Application.Current.Resources["CancelAnalyzeHeader"] as string,
                    ProgressTextDetail = Application.Current.Resources["CancelAnalyze"] as string
                });

                Messenger.Default.Send(new List<string> { Application.Current.Resources["CancelAnalyzeHeader"] as string },
                   typeof(ProgressIndicatorContentViewModel));
                // Leaves the dialog frame in the same state as the normal end of the method.
                Messenger.Default.Send(new List<bool>
                {
                    true, false, true
                }, typeof(DialogFrameViewModel));
                // A cancelled run counts as unsuccessful. The report buttons are disabled and the
                // file selection is cleared.
                UpdateUiAfterAnalyze(false);
                // The handlers must be removed here because the return skips the removal at the
                // end of the method. Without this, the next run's subscription would add a second
                // copy.
                ProgressUpdateHandler.ProgressUpdateEvent -= HandleProgressEventInAnalyze;
                ProgressUpdateHandler.HeaderUpdateEvent -= HandleHeaderUpdateEvent;
                return;
            }
            else if (_analyzeResult == AnalyzeResultStatus.AnalyzeSuccess)
            {
                // DoWork catches every exception itself, so the outcome comes from _analyzeResult
                // and not from e.Error.
                Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeCompleted"] as string }, typeof(ProgressIndicatorContentViewModel));
                // Re-enables Next and tells other pages, by token, to reload their data from the
                // newly analyzed project.
                Messenger.Default.Send(true, "UpdateNextButtonEnableState");
                Messenger.Default.Send(string.Empty, "UpdateCPUSelection");
                Messenger.Default.Send(string.Empty, "UpdateNocSelection");
                Messenger.Default.Send(string.Empty, "UpdateRioDropsData");
                Messenger.Default.Send(string.Empty, "UpdateQuantumHardwareConfigurationData");
                Messenger.Default.Send(string.Empty, "UpdateQuantumHardwareConfigurationButtonStatus");
                Messenger.Default.Send(string.Empty, "UpdatePremiumHardwareConfigurationData");
                Messenger.Default.Send(string.Empty, "UpdatePremiumHardwareConfigurationButtonStatus");
                Messenger.Default.Send(string.Empty, "UpdateSelectDropButtonStatus");
                Messenger.Default.Send(string.Empty, "UpdateConvertUiForM580AsInput");
                Messenger.Default.Send(false, "UpdateConfigurationModifiedTextStatus");
                UpdateUiAfterAnalyze(true);
            }
            else
            {
                // Each known failure text is matched against the resource loader's strings and
                // shown from the application resources. Any unmatched message falls through to the
                // generic "analyze failed" text.
                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForIOModuleInBaseRack") as string))
                {
                    // For the "Standard" tool type, this failure is shown with the cancel text as
                    // a prefix, joined by " : ".
                    if (CurrentLanguage.ConverterToolType == "Standard")
                    {
                        Messenger.Default.Send(new List<string> { Application.Current.Resources["CancelAnalyze"] as string + " : " + Application.Current.Resources["AnalyzeFailedForIOModuleInBaseRack"] }, typeof(ProgressIndicatorContentViewModel));
                    }
                    else
                    {
                        Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForIOModuleInBaseRack"] as string }, typeof(ProgressIndicatorContentViewModel));
                    }
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedMaxEIORacks") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedMaxEIORacks"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedMaxEIORacksHsby") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedMaxEIORacksHsby"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInExtRack") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForEthernetModuleInExtRack"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInMainRack") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForEthernetModuleInMainRack"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInAuxiliaryRack") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForEthernetModuleInAuxiliaryRack"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForMaxIoScanlinesCheck") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForMaxIoScanlinesCheck"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (_exceptionMessage.StartsWith("MaxConfigurationCheckFailed"))
                {
                    Messenger.Default.Send(new List<string> { _exceptionMessage }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForAsiModuleInExtRack") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForAsiModuleInExtRack"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForUnSupportedPlatform") as string))
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailedForUnSupportedPlatform"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                else
                {
                    Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeFailed"] as string }, typeof(ProgressIndicatorContentViewModel));
                }
                // A failed run keeps Next disabled and clears the selection.
                Messenger.Default.Send(false, "UpdateNextButtonEnableState");
                UpdateUiAfterAnalyze(false);
            }
            // Both the success and failure branches end by sending the same dialog frame state as
            // the cancel branch.
            Messenger.Default.Send(new List<bool>
            {
                true, false, true
            }, typeof(DialogFrameViewModel));

            // Removes the handlers added by StartProjectAnalyze, so each run subscribes exactly
            // once.
            ProgressUpdateHandler.ProgressUpdateEvent -= HandleProgressEventInAnalyze;
            ProgressUpdateHandler.HeaderUpdateEvent -= HandleHeaderUpdateEvent;
        }

        /// <summary>
        /// Reset the UI after analyze event.
        /// </summary>
        /// <param name="isAnalyzeSuccessful"></param>
        private void UpdateUiAfterAnalyze(bool isAnalyzeSuccessful)
        {
            // Success enables the three report buttons. Failure disables them and also clears the
            // chosen file so the user must browse again.
            if (isAnalyzeSuccessful == true)
            {
                PdfPainPointEvaluationIsEnabled = true;
                TextPainPointEvaluationButtonIsEnabled = true;
                BenifitEstimationButtonIsEnabled = true;
            }
            else
            {
                PdfPainPointEvaluationIsEnabled = false;
                TextPainPointEvaluationButtonIsEnabled = false;
                BenifitEstimationButtonIsEnabled = false;
                // Resetting FileName and ValidProjectSelected together lets a later language
                // switch refresh the placeholder text.
                FileName = Application.Current.Resources["NoFileSelected"] as string;
                ValidProjectSelected = false;
            }

        }

        /// <summary>
        /// onchange event handler for analyze background process.
        /// </summary>
        /// <param name="sender">object of background worker</param>
        /// <param name="e">arguments</param>
        private void AnalyzeProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// doeswork operation of background worker
        /// </summary>
        /// <param name="sender">background worker instance</param>
        /// <param name="e">events arguments</param>
        private void StartProjectAnalyze(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; anything raised here is caught below and recorded rather
            // than left to the worker.
            try
            {
                // Subscribed before Analyze starts, so progress raised during the analysis reaches
                // the dialog. AnalyzeCompleted removes both subscriptions.
                ProgressUpdateHandler.ProgressUpdateEvent += HandleProgressEventInAnalyze;
                ProgressUpdateHandler.HeaderUpdateEvent += HandleHeaderUpdateEvent;
                // Reset at the start of each run so an earlier failure does not carry over.
                _analyzeResult = AnalyzeResultStatus.AnalyzeSuccess;

                // Raises a progress event with a null parameter, which
                // HandleProgressEventInAnalyze forwards without scaling.
                ProgressUpdateHandler.RaiseProgressEvent(null);

                ProgressUpdateHandler.RaiseHeaderUpdateEvent(new ProgressUpdateparameters
                {
                    ProgressTextHeader =  
                    Application.Current.Resources["AnalyzeProgress"] as string

                });
                // Sends the "analyzing" text straight to the dialog content as well as through the
                // header event above.
                Messenger.Default.Send(new List<string> { Application.Current.Resources["AnalyzeProgress"] as string }, typeof(ProgressIndicatorContentViewModel));

                // The core converter service receives the file path first, then the Analyze call
                // for the selected project type.
                var coreConvertMgr = SOCConverterServiceProvider.SOCConverterService;

                coreConvertMgr.UnityfilePath = InputFilePathText;

                // The outcome is judged by whether this call throws. A normal return leaves
                // _analyzeResult as success.
                coreConvertMgr.Analyze(ProjectSelectionType.SelectedLegacyProjectTypes);

            }
            catch (Exception ex)
            {
                // Moves the progress window to 70–100, so the 100-percent failure events below
                // scale to 100 × 30 / 100 + 70 = 100.
                ProgressUpdateHandler.CustomizeRange(70, 100);
                LogManager.WriteExceptionLog(ex.Message);
                // The generic failure description is the default detail unless a known message
                // matches below.
                string analyzeExceptionInfo = Application.Current.Resources["AnalysisFailedDesc"] as string;
                _exceptionMessage = ex.Message;

                // These checks run in sequence without else, so a later match overrides an earlier
                // one. Any message containing "Error:" wins over all of them, including the
                // "MaxConfigurationCheckFailed" prefix.
                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForIOModuleInBaseRack") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForIOModuleInBaseRack") as string;
                }

                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedMaxEIORacks") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedMaxEIORacks") as string;
                }

                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedMaxEIORacksHsby") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedMaxEIORacksHsby") as string;
                }

                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInExtRack") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInExtRack") as string;
                }

                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInMainRack") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInMainRack") as string;
                }

                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInAuxiliaryRack") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForEthernetModuleInAuxiliaryRack") as string;
                }

                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForMaxIoScanlinesCheck") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForMaxIoScanlinesCheck") as string;
                }
                if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForAsiModuleInExtRack") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForAsiModuleInExtRack") as string;
                }
                if (string.Equals(ex.Message, ResourceLoader.GetResource("AnalyzeFailedForUnSupportedPlatform") as string))
                {
                    analyzeExceptionInfo = ResourceLoader.GetResource("AnalyzeFailedForUnSupportedPlatform") as string;
                }
                if (_exceptionMessage.StartsWith("MaxConfigurationCheckFailed"))
                {
                    analyzeExceptionInfo = _exceptionMessage;
                }

                if (_exceptionMessage.Contains("Error:"))
                {
                    analyzeExceptionInfo = _exceptionMessage;
                }

                // For the "Standard" tool type, the base-rack failure is reported with the cancel
                // header instead of the failure header. Every other case uses the failure texts.
                if (CurrentLanguage.ConverterToolType == "Standard")
                {
                    if (string.Equals(_exceptionMessage, ResourceLoader.GetResource("AnalyzeFailedForIOModuleInBaseRack") as string))
                    {
                        // The first event carries the detailed reason. The second shows the
                        // analysis result summary with the short status as its detail.
                        ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                        {
                            ProgressPerc = 100,
                            ProgressTextHeader = Application.Current.Resources["CancelAnalyze"] as string,
                            ProgressTextDetail = analyzeExceptionInfo
                        });

                        ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                        {
                            ProgressPerc = 100,
                            ProgressTextDetail = Application.Current.Resources["CancelAnalyze"] as string,
                            ProgressTextHeader = Application.Current.Resources["AnalyzeResult"] as string
                        });
                    }
                    else
                    {
                        ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                        {
                            ProgressPerc = 100,
                            ProgressTextHeader = Application.Current.Resources["AnalyzeFailed"] as string,
                            ProgressTextDetail = analyzeExceptionInfo
                        });

                        ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                        {
                            ProgressPerc = 100,
                            ProgressTextDetail = Application.Current.Resources["AnalyzeFailed"] as string,
                            ProgressTextHeader = Application.Current.Resources["AnalyzeResult"] as string
                        });
                    }
                }
                else
                {
                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                    {
                        ProgressPerc = 100,
                        ProgressTextHeader = Application.Current.Resources["AnalyzeFailed"] as string,
                        ProgressTextDetail = analyzeExceptionInfo
                    });

                    ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                    {
                        ProgressPerc = 100,
                        ProgressTextDetail = Application.Current.Resources["AnalyzeFailed"] as string,
                        ProgressTextHeader = Application.Current.Resources["AnalyzeResult"] as string
                    });
                }

                // Set last, after the failure events are raised. AnalyzeCompleted reads it only
                // after DoWork has returned.
                _analyzeResult = AnalyzeResultStatus.AnalyzeFailed;
            }

        }

        /// <summary>
        /// Bound enable flag for the PDF report button. Each set raises PropertyChanged, even when
        /// the value does not change.
        /// </summary>
        public bool PdfPainPointEvaluationIsEnabled
        {
            get => _pDfPainPointEvaluationIsEnabled;
            set
            {
                _pDfPainPointEvaluationIsEnabled = value;
                RaisePropertyChanged(nameof(PdfPainPointEvaluationIsEnabled));
            }
        }

        /// <summary>
        /// Bound enable flag for the HTML report button. UpdateUiAfterAnalyze sets it together with
        /// the other two.
        /// </summary>
        public bool TextPainPointEvaluationButtonIsEnabled
        {
            get => _textPainPointEvaluationButtonIsEnabled;
            set
            {
                _textPainPointEvaluationButtonIsEnabled = value;
                RaisePropertyChanged(nameof(TextPainPointEvaluationButtonIsEnabled));
            }
        }

        /// <summary>
        /// Bound enable flag for the benefit estimation button. UpdateUiAfterAnalyze sets it
        /// together with the other two.
        /// </summary>
        public bool BenifitEstimationButtonIsEnabled
        {
            get => _benifitEstimationButtonIsEnabled;
            set
            {
                _benifitEstimationButtonIsEnabled = value;
                RaisePropertyChanged(nameof(BenifitEstimationButtonIsEnabled));
            }
        }
        /// <summary>
        /// Assigned once in the constructor and bound to the browse button.
        /// </summary>
        public RelayCommand OpenButtonCommand { get; set; }
        private string conversionTypeValue { get; set; }
        /// <summary>
        /// Replaced whenever a ChoiceSettings message arrives. Its SelectedLegacyProjectTypes
        /// drives both the label text and the Analyze call.
        /// </summary>
        public ChoiceSettings ProjectSelectionType { get; private set; }
        public int CurrentpageIndex { get; set; }
        /// <summary>
        /// True from a confirmed file pick until an analysis fails or is cancelled.
        /// </summary>
        private bool ValidProjectSelected { get; set; }
        #region Get Project Selection type
        /// <summary>
        /// Gets the project selection type.
        /// </summary>
        /// <param name="key">Conversion Type Key</param>
        /// <returns></returns>
        public static string GetProjectSelectionTypeValue(EnumConstants.SupportedLegacyProjectTypes key)
        {

            // Maps each supported conversion type to its localized display string. Any other value
            // yields an empty string.
            string value = string.Empty;

            switch (key)
            {
                case EnumConstants.SupportedLegacyProjectTypes.PremiumUnityToM580Unity:
                    value = ResourceLoader.GetResource("Premium_Unity_To_M580_Unity") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.PremiumPL7ToM580Unity:
                    value = ResourceLoader.GetResource("Premium_PL7_To_M580_Unity") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity:
                    value = ResourceLoader.GetResource("PremiumToM340AsInputstring") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.QuantumUnityToM580Unity:
                    value = ResourceLoader.GetResource("Quantum_Unity_To_M580_Unity") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.QuantumNonUnityToM580Unity:
                    value = ResourceLoader.GetResource("Quantum_Non_Unity_To_M580_Unity") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity:
                    value = ResourceLoader.GetResource("QuantumToM340AsInputstring") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.M340UnityToM580Unity:
                    value = ResourceLoader.GetResource("M340ToM580AsInputstring") as string;
                    break;
                case EnumConstants.SupportedLegacyProjectTypes.M580UnityToM580Unity:
                    value = ResourceLoader.GetResource("M580AsInputstring") as string;
                    break;
                default:
                    value = string.Empty;
                    break;
            }

            return value;
        }
        #endregion Get Project Selection type
        public string ConversionTypeValue
        {
            get
            {
                // Every read recomputes the text from ProjectSelectionType and stores it in the
                // backing property. A value passed to the setter is therefore not what the next
                // read returns.
                return conversionTypeValue = GetProjectSelectionTypeValue(ProjectSelectionType.SelectedLegacyProjectTypes);
            }
            set
            {
                if (conversionTypeValue != null)
                {
                    conversionTypeValue = value;
                }
                // Raises PropertyChanged so bindings re-read the computed text.
                RaisePropertyChanged(nameof(ConversionTypeValue));
            }
        }
        public void Dispose()
        {
            // Disposes the worker and skips finalization, following the standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Disposes the BackgroundWorker regardless of the disposing argument.
            _analyzeInBackground.Dispose();
        }

    }
}
