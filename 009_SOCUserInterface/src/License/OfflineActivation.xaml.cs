/*
 * Runs offline license activation and deactivation from a WPF window, working through a license
 * service. On open it initializes licensing and enables either activation or deactivation,
 * depending on whether the service reports current license content. Activation and deactivation
 * each take an ID, validate it, initialize licensing again with that ID, generate a capability
 * request and let the user save it to a file. A separate panel reads a response file and passes
 * its bytes back to the service. Only one of the three input panels shows at a time, and whether
 * ActivateButton is enabled when a response is processed decides whether the outcome counts as
 * activation or deactivation.
 */
using VelriVia;
using Microsoft.Win32;
using SOCUserInterface.Services;
using SOCUserInterface.Services.Contracts;
using SOCUserInterface.Utilities;
using SOCUserInterface.ViewModel.Common;
using SOCUtility;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using ResourceLoader = SOCResources.Resources.ResourceLoader;

namespace SOCUserInterface.License
{
    /// <summary>
    /// Interaction logic for OfflineActivation.xaml
    /// </summary>
    public partial class OfflineActivation : Window
    {
        /// <summary>
        /// Created once in the constructor; every handler uses this same instance.
        /// </summary>
        private readonly ILicenseService _licenseService;
        /// <summary>
        /// Shortest time, in milliseconds, that the loading overlay stays up before response
        /// processing begins.
        /// </summary>
        private const int MinimumLoadingDisplayMs = 500;

        public OfflineActivation()
        {
            InitializeComponent();
            _licenseService = new LicenseService();
            // The overlay starts hidden; only the response-parsing path shows it.
            LoadingGrid.Visibility = Visibility.Collapsed;
            // The method is async void, so the constructor returns before licensing finishes, and
            // the buttons keep their markup state until it completes.
            InitializeLicenseAndUpdateButtons();
        }

        /// <summary>
        /// Being async void, it must catch its own exceptions, since no caller awaits it. It passes
        /// an empty license ID, while HandleLicenseRequestAsync passes the ID the user typed.
        /// </summary>
        private async void InitializeLicenseAndUpdateButtons()
        {
            try
            {
                // Initialize licensing and update button states
                bool isInitialized = await _licenseService.InitializeLicensing(ConstantData.GetIdentityData(), ConstantData.GetLicensePath(), ConstantData.GetHostId(), string.Empty);
                if (isInitialized)
                {
                    UpdateButtonStates();
                }
                else
                {
                    ShowMessageDialog("LicenseInitError", "Error", Services.LicenseStatusType.Error);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(OfflineActivation), nameof(LicenseService.InitializeLicensing), ex);
                // Only the message part of the returned tuple is used, and only for logging; the
                // user sees the same dialog either way.
                var (errorMessage, _) = _licenseService.HandleLicensingException(ex);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    LogManager.WriteMessage(" OfflineActivation --> InitializeLicenseAndUpdateButtons : Flxnet Error message: " + errorMessage);
                }
                ShowMessageDialog("LicenseInitError", "Error", Services.LicenseStatusType.Error);
            }
        }

        /// <summary>
        /// There are two states. With license content, only deactivation is offered. Without it,
        /// only activation is offered, and its ID panel opens empty at once. Headers come from
        /// application resources by key.
        /// </summary>
        private void UpdateButtonStates()
        {
            // Update button states based on license availability.
            if (_licenseService.TSContent() != null)
            {
                ActivateButton.IsEnabled = false;
                DeactivateButton.IsEnabled = true;
                ProductActivationGroup.Header = (string)Application.Current.Resources["GSEOfflineDeactivation"];
            }
            else
            {
                ActivateButton.IsEnabled = true;
                ActivationIdPanel.Visibility = Visibility.Visible;
                ActivationIdTextBox.Clear();
                DeactivateButton.IsEnabled = false;
                ProductActivationGroup.Header = (string)Application.Current.Resources["GSEOfflineActivation"];
            }
        }

        /// <summary>
        /// The overlay is made visible before the delay, so whatever the caller runs next starts
        /// only after at least MinimumLoadingDisplayMs has passed with the overlay up.
        /// </summary>
        private async Task ShowLoadingAsync()
        {
            LoadingGrid.Visibility = Visibility.Visible;
            await Task.Delay(MinimumLoadingDisplayMs);
        }

        private void HideLoading()
        {
            LoadingGrid.Visibility = Visibility.Collapsed;
        }

        private void ActivateButton_Click(object sender, RoutedEventArgs e)
        {
            // The OK button stays disabled until ActivationIdTextBox_TextChanged sees text that is
            // not just whitespace.
            ShowOnlyPanel(ActivationIdPanel);
            ActivationIdTextBox.Clear();
            ActivationOkButton.IsEnabled = false;
        }

        private void DeactivateButton_Click(object sender, RoutedEventArgs e)
        {
            ShowOnlyPanel(DeactivationIdPanel);
            DeactivationIdTextBox.Clear();
            DeactivationOkButton.IsEnabled = false;

            // The deactivation ID is prefilled from the current license when one exists.
            var license = _licenseService.TSContent();

            if (license != null)
            {
                var extendedAttributes = license as IExtendedLicensingAttributes;
                // Example: a vendor string containing "ACT-ID=AB12-CD34;X" gives "AB12-CD34". The
                // capture stops at the first character that is not an uppercase letter, a digit or
                // a hyphen.
                var match = Regex.Match(extendedAttributes.VendorString, @"ACT-ID=([A-Z0-9\-]+)");
                if (match.Success && match.Groups.Count > 1)
                {
                    // Setting Text raises DeactivationIdTextBox_TextChanged, which enables the OK
                    // button. The box is then locked so the extracted ID cannot be edited. With no
                    // match, the box stays empty and editable.
                    DeactivationIdTextBox.Text = match.Groups[1].Value.ToString();
                    DeactivationIdTextBox.IsEnabled = false;
                }
            }
        }

        private void ParseResponseButton_Click(object sender, RoutedEventArgs e)
        {
            ShowOnlyPanel(ParseResponsePanel);
            // Emptying the path raises ParseResponseTextBox_TextChanged, which disables the OK
            // button until a valid file is chosen.
            ParseResponseTextBox.Text = "";
        }

        /// <summary>
        /// Steps run in order: validate the ID, initialize licensing with it, generate the request,
        /// offer a save dialog, then close the ID panel and refresh the buttons. Validation failure
        /// stops before any licensing call. Failures in later steps go to the catch, which logs
        /// under a name such as "ActivationOkButton_Click" or "DeactivationOkButton_Click".
        /// </summary>
        private async Task HandleLicenseRequestAsync(string licenseId, LicenseService.LicenseRequestType requestType, System.Windows.Controls.Panel idPanel)
        {
            try
            {
                // The second argument is true only for activation, so the service can apply rules
                // that differ by request type.
                var (isValid, errorMessage) = _licenseService.ValidateLicenseId(licenseId, requestType == LicenseService.LicenseRequestType.Activation);
                if (!isValid)
                {
                    HideLoading();
                    // The validation message appears inline, not in a dialog. The button for this
                    // request type is enabled again and the ID panel stays open for correction.
                    txtValidationMsg.Text = errorMessage;

                    if (requestType == LicenseService.LicenseRequestType.Activation)
                    {
                        ActivateButton.IsEnabled = true;
                    }
                    else
                    {
                        DeactivateButton.IsEnabled = true;
                    }
                    return;
                }

                // The returned flag is ignored here, unlike at startup; a failure only stops this
                // flow if it throws.
                await _licenseService.InitializeLicensing(ConstantData.GetIdentityData(), ConstantData.GetLicensePath(), ConstantData.GetHostId(), licenseId);

                // Generate the capability request
                var requestData = await _licenseService.GenerateCapabilityRequest(licenseId, requestType);

                // Show save file dialog
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = "Binary Files|*.bin|All Files|*.*",
                    Title = ResourceLoader.GetResourceStringValue("SaveRequestFile"),
                    FileName = $"RequestFile_{requestType}_{DateTime.Now:yyyyMMddHHmmss}.bin",
                    DefaultExt = ".bin"
                };

                // ShowDialog returns a nullable bool, so both false and null count as a cancelled
                // save.
                if (saveFileDialog.ShowDialog() == true)
                {
                    var success = _licenseService.SaveCapabilityRequest(saveFileDialog.FileName, requestData);

                    // A failed save shows an error, but the panel still closes below.
                    if (!success)
                    {
                        Utilities.Util.DisplayErrorMessage(ResourceLoader.GetResourceStringValue("RequestFileFail"));
                    }
                }

                // This also runs when the user cancels the save dialog, so the panel closes either
                // way.
                idPanel.Visibility = Visibility.Collapsed;
                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(OfflineActivation), $"{requestType}OkButton_Click", ex);
                // The error handling for the user interface runs through the window's dispatcher.
                this.Dispatcher.Invoke(() =>
                {
                    HideLoading();

                    var (licensingErrorMessage, _) = _licenseService.HandleLicensingException(ex);
                    if (!string.IsNullOrEmpty(licensingErrorMessage))
                    {
                        LogManager.WriteMessage("OfflineActivation --> HandleLicenseRequestAsync : Flxnet Error message: " + licensingErrorMessage);
                    }
                    ShowMessageDialog("UnexpectedError", "Error", Services.LicenseStatusType.Error);
                    return;
                });
            }
        }

        private async System.Threading.Tasks.Task ProcessCapabilityResponse(byte[] responseData)
        {
            // Captured before the service call. UpdateButtonStates enables ActivateButton only
            // when no license content was found at the last refresh, so true means this response
            // is treated as an activation result.
            var wasActivationRequest = ActivateButton.IsEnabled;

            try
            {
                var result = await _licenseService.ProcessCapabilityResponse(responseData, ConstantData.GetFeatureName());

                // When IsSuccess is false, nothing is shown and the panel stays open.
                if (result.IsSuccess)
                {
                    if (wasActivationRequest)
                    {
                        var upgradeProductWindow = Application.Current.Windows.OfType<UpgradeProduct>().FirstOrDefault();
                        if (upgradeProductWindow != null)
                            upgradeProductWindow.Close();

                        var aboutWindow = Application.Current.Windows.OfType<AboutWindow>().FirstOrDefault();
                        if (aboutWindow != null)
                            aboutWindow.Close();

                        ShowMessageDialog("ResponseFileActivationSuccess", "Success", Services.LicenseStatusType.Info);
                    }
                    else
                    {
                        // A successful result while deactivating is logged and reported as a
                        // failure.
                        LogManager.WriteMessage("ProcessCapabilityResponse-->: Failed to processing the response file, Check if the response is generated with invalid Deactivation id.");
                        ShowMessageDialog("ResponseFileProcessFail", "Error", Services.LicenseStatusType.Error);
                    }
                    ParseResponsePanel.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("OfflineActivation_WrongdataSize", nameof(ProcessCapabilityResponse), ex);
                HideLoading();
                // Error codes are compared only when the service returns a licensing exception.
                // The checks below run in order and the first match wins: bad value during
                // activation, feature not started, the two message-text matches, then stale
                // capability.
                var (errorMessage, licensingException) = _licenseService.HandleLicensingException(ex);

                if (wasActivationRequest && licensingException != null && licensingException.ErrorCode == (uint)SOCUserInterface.Utilities.ErrorCodeToErrorCodeEnum.ERROR_BAD_VALUE)
                {
                    ShowMessageDialog("FeatureNotFound", "Error", Services.LicenseStatusType.Error);
                }
                else if (licensingException != null && licensingException.ErrorCode == (uint)SOCUserInterface.Utilities.ErrorCodeToErrorCodeEnum.ERROR_FEATURE_NOT_STARTED)
                {
                    ShowMessageDialog("FeatureNotStarted", "Error", Services.LicenseStatusType.Error);
                }
                else if (ex.Message.Contains("The size of provided data is incorrect"))
                {
                    LogManager.WriteErrorLog("OfflineActivation_WrongdataSize", nameof(ProcessCapabilityResponse), ex);
                    ShowMessageDialog("InavlidResponseFileData", "Error", Services.LicenseStatusType.Error);
                }
                else if (ex.Message.Contains("Input type mismatch"))
                {
                    LogManager.WriteErrorLog("OfflineActivation_InputMismatch", nameof(ProcessCapabilityResponse), ex);
                    ShowMessageDialog("IncorrectResponseFile", "Error", Services.LicenseStatusType.Error);
                }
                else if (licensingException != null && licensingException.ErrorCode == (uint)SOCUserInterface.Utilities.ErrorCodeToErrorCodeEnum.ERROR_CAPABILITY_STALE)
                {
                    LogManager.WriteErrorLog("OfflineActivation_InputMismatch", nameof(ProcessCapabilityResponse), ex);
                    ShowMessageDialog("ResponseFileStale", "Error", Services.LicenseStatusType.Error);
                }
                else
                {
                    // Anything still unmatched with a non-empty message, and not carrying the
                    // bad-value code, is reported as unexpected. What remains is the bad-value
                    // case during deactivation, which is treated as success, and everything else,
                    // which is reported as a failed response.
                    if (!string.IsNullOrEmpty(errorMessage) && (licensingException == null || licensingException.ErrorCode != (uint)SOCUserInterface.Utilities.ErrorCodeToErrorCodeEnum.ERROR_BAD_VALUE))
                    {
                        LogManager.WriteMessage($"OfflineActivation --> ProcessCapabilityResponse : Flxnet throws an error: {errorMessage}");
                        ShowMessageDialog("UnexpectedError", "Error", Services.LicenseStatusType.Error);
                    }

                    else if (!wasActivationRequest && licensingException != null && licensingException.ErrorCode == (uint)SOCUserInterface.Utilities.ErrorCodeToErrorCodeEnum.ERROR_BAD_VALUE)
                    {
                        var upgradeProductWindow = Application.Current.Windows.OfType<UpgradeProduct>().FirstOrDefault();
                        if (upgradeProductWindow != null)
                            upgradeProductWindow.Close();

                        var aboutWindow = Application.Current.Windows.OfType<AboutWindow>().FirstOrDefault();
                        if (aboutWindow != null)
                            aboutWindow.Close();

                        ShowMessageDialog("ResponseFileDeactivationSuccess", "Success", Services.LicenseStatusType.Info);
                        // After a deactivation succeeds, the whole application is asked to shut
                        // down, not just this window.
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        LogManager.WriteErrorLog("OfflineActivation_InvalidActivationId", nameof(ProcessCapabilityResponse), ex);
                        LogManager.WriteMessage("ProcessCapabilityResponse --> Failed to processing the response file, Check if the response is generated with invalid Activation id.");
                        ShowMessageDialog("ResponseFileProcessFail", "Error", Services.LicenseStatusType.Error);
                    }
                }
                // The panel closes on every exception outcome.
                ParseResponsePanel.Visibility = Visibility.Collapsed;
            }
        }

        private void ShowMessageDialog(string message, string messageType, LicenseStatusType licenseStatusType)
        {
            // Error and Warning both use the error style, and every other status is shown as info.
            // Message and title are resource keys, not display text.
            switch (licenseStatusType)
            {
                case LicenseStatusType.Error:
                case LicenseStatusType.Warning:
                    MessageDialog.Show(ResourceLoader.GetResourceStringValue(message), ResourceLoader.GetResourceStringValue(messageType), MessageDialogType.Error);
                    break;
                default:
                    MessageDialog.Show(ResourceLoader.GetResourceStringValue(message), ResourceLoader.GetResourceStringValue(messageType), MessageDialogType.Info);
                    break;
            }
        }

        /// <summary>
        /// All three input panels are collapsed first, so at most one of them is visible
        /// afterwards. If the element passed in is not one of them, all three stay hidden and that
        /// element is shown.
        /// </summary>
        private void ShowOnlyPanel(System.Windows.UIElement panelToShow)
        {
            ActivationIdPanel.Visibility = Visibility.Collapsed;
            DeactivationIdPanel.Visibility = Visibility.Collapsed;
            ParseResponsePanel.Visibility = Visibility.Collapsed;

            panelToShow.Visibility = Visibility.Visible;
        }

        private async void ActivationOkButton_Click(object sender, RoutedEventArgs e)
        {
            // The ID is trimmed so surrounding spaces never reach validation.
            // HandleLicenseRequestAsync handles its own exceptions, which matters in an async void
            // handler.
            await HandleLicenseRequestAsync(
                ActivationIdTextBox.Text.Trim(),
                LicenseService.LicenseRequestType.Activation,
                ActivationIdPanel
            );
        }

        private async void DeactivationOkButton_Click(object sender, RoutedEventArgs e)
        {
            await HandleLicenseRequestAsync(
                DeactivationIdTextBox.Text.Trim(),
                LicenseService.LicenseRequestType.Deactivation,
                DeactivationIdPanel
            );
        }

        private void BrowseFileButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var openFileDialog = new OpenFileDialog
                {
                    Filter = "Binary Files (*.bin)|*.bin|All Files|*.*",
                    Title = ResourceLoader.GetResourceStringValue("SelectResponseFile")
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    // The filter also allows All Files, so the extension is checked again after
                    // selection. A non-.bin choice shows an error and leaves the current path
                    // unchanged.
                    if (!Path.GetExtension(openFileDialog.FileName).Equals(".bin", StringComparison.OrdinalIgnoreCase))
                    {
                        Utilities.Util.DisplayErrorMessage(ResourceLoader.GetResourceStringValue("RequestFileValidation"));
                        return;
                    }
                    // Setting the path raises ParseResponseTextBox_TextChanged, which decides
                    // whether OK is enabled.
                    ParseResponseTextBox.Text = openFileDialog.FileName;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(OfflineActivation), nameof(BrowseFileButton_Click), ex);
                ShowMessageDialog("UnexpectedError", "Error", Services.LicenseStatusType.Error);
            }
        }

        private void ParseResponseTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                var path = ParseResponseTextBox.Text.Trim();
                // Typed paths get the same check as browsed ones. Example: "C:\r.bin" enables OK
                // only if that file exists, while "C:\r.txt" never does.
                ParseResponseOkButton.IsEnabled = !string.IsNullOrEmpty(path) && File.Exists(path) && Path.GetExtension(path).Equals(".bin", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(OfflineActivation), nameof(ParseResponseTextBox_TextChanged), ex);
                ShowMessageDialog("FilePathValidationFail", "Error", Services.LicenseStatusType.Error);
            }
        }

        private async void ParseResponseOkButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The overlay shows for at least MinimumLoadingDisplayMs before the file is read.
                await ShowLoadingAsync();

                byte[] responseData = Utilities.Util.ReadData(ParseResponseTextBox.Text);
                // The static object.Equals is true here only when ReadData returned null.
                if (Equals(responseData, null))
                {
                    HideLoading();
                    ShowMessageDialog("ResponseFileAccessFail", "Error", Services.LicenseStatusType.Error);
                    return;
                }

                await ProcessCapabilityResponse(responseData);
                ParseResponsePanel.Visibility = Visibility.Collapsed;
                // Buttons are refreshed so a new activation or deactivation is reflected in which
                // action is offered.
                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(OfflineActivation), nameof(ParseResponseOkButton_Click), ex);
                ShowMessageDialog("ResponseFileProcessFail", "Error", Services.LicenseStatusType.Error);
            }
            finally
            {
                // Runs on every path, including the early return and exceptions, so the overlay
                // never stays up. Hiding it again after an earlier HideLoading only sets the same
                // value.
                HideLoading();
            }
        }

        private void ActivationIdTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Editing the ID clears the inline message left by a failed validation.
            txtValidationMsg.Text = string.Empty;
            ActivationOkButton.IsEnabled = !string.IsNullOrWhiteSpace(ActivationIdTextBox.Text);
        }

        private void DeactivationIdTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Unlike the activation box, this handler does not clear the validation message.
            DeactivationOkButton.IsEnabled = !string.IsNullOrWhiteSpace(DeactivationIdTextBox.Text);
        }

        private void ActivationCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the box raises its TextChanged handler, which disables the OK button.
            ActivationIdTextBox.Clear();
            ActivationIdPanel.Visibility = Visibility.Collapsed;
        }

        private void DeactivationCancelButton_Click(object sender, RoutedEventArgs e)
        {
            DeactivationIdTextBox.Clear();
            DeactivationIdPanel.Visibility = Visibility.Collapsed;
        }

        private void ParseResponseCancelButton_Click(object sender, RoutedEventArgs e)
        {
            ParseResponseTextBox.Clear();
            ParseResponsePanel.Visibility = Visibility.Collapsed;
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window makes no licensing call.
            Close();
        }
    }
}
