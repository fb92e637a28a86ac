/*
 * Implements a licensing window that activates or deactivates the product online by sending an ID
 * the user enters to a license service. The constructor creates one service instance, and every
 * handler shares it. It then reads the current license state to choose which of the Activate and
 * Deactivate buttons is enabled. Each request follows the same order: show the loading overlay,
 * validate the ID, initialize licensing with that ID, send the capability request, and then map
 * the result or the exception to a localized message dialog. A successful activation or
 * deactivation closes the upgrade and about windows, and a successful deactivation also shuts the
 * application down.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;
using SOCResources.Resources;
using SOCUserInterface.Services;
using SOCUtility;
using SOCUserInterface.Services.Contracts;
using SOCUserInterface.Utilities;
using System.Windows.Controls;

namespace SOCUserInterface.License
{
    public partial class OnlineActivation : Window
    {
        /// <summary>
        /// Created once in the constructor and used by every handler, so licensing is initialized
        /// again on this same instance for each request.
        /// </summary>
        private readonly ILicenseService _licenseService;
        /// <summary>
        /// This is the delay in ShowLoadingAsync, so each request starts its licensing work 500 ms
        /// after the overlay appears.
        /// </summary>
        private const int MinimumLoadingDisplayMs = 500;
       
        /// <summary>
        /// Initializes a new instance of the OnlineActivation class.
        /// </summary>
        public OnlineActivation()
        {
            try
            {
                // InitializeComponent must run first, because the lines below use XAML-defined
                // elements such as LoadingGrid.
                InitializeComponent();
                _licenseService =  new LicenseService();

                LoadingGrid.Visibility = Visibility.Collapsed;
                // The called method is async void, so the constructor returns at that method's
                // first await. Exceptions raised after that point are caught inside the method,
                // not by the catch below.
                InitializeLicenseAndUpdateButtons();
            }
            catch (Exception exc) { LogManager.WriteErrorLog("OnlineActivation", "OnlineActivation constructor", exc); }
        }

        /// <summary>
        /// Initializes license and update button state 
        /// </summary>
        private async void InitializeLicenseAndUpdateButtons()
        {
            try
            {
                // Passes an empty activation ID to read the existing license state, whereas the
                // activate and deactivate paths pass the ID the user typed.
                bool isLicenseInitialized = await _licenseService.InitializeLicensing(ConstantData.GetIdentityData(), ConstantData.GetLicensePath(), ConstantData.GetHostId(), string.Empty);

                if (isLicenseInitialized)
                {
                    UpdateButtonStates();
                }

                // This is the negation of the check above, so exactly one of the two branches
                // runs: the button update or the error dialog.
                if (!isLicenseInitialized)
                {
                    ShowMessageDialog("LicenseInitError", "Error", LicenseStatusType.Error);
                }
            }
            catch (Exception exc)
            {
                // Logs the raw exception first, then asks the service for an extracted error
                // message. That message is logged only when it is non-empty, and the same
                // LicenseInitError dialog is shown in every case.
                LogManager.WriteErrorLog("OnlineActivation", "InitializeLicensing", exc);

                (string flxnetErrorMessage, VelriVia.PublicLicensingException licenseException) = _licenseService.HandleLicensingException(exc);

                if (!string.IsNullOrEmpty(flxnetErrorMessage))
                {
                    LogManager.WriteMessage($"OnlineActivation --> InitializeLicenseAndUpdateButtons: Flxnet Error message: {flxnetErrorMessage}");
                }
                ShowMessageDialog("LicenseInitError", "Error", LicenseStatusType.Error);
            }
        }

        /// <summary>
        /// Update buttons enabled status based on license status
        /// </summary>
        private void UpdateButtonStates()
        {
            // Non-null license content puts the window in deactivation mode. Otherwise it is in
            // activation mode, the ID panel is shown, and the ID box is emptied.
            if (_licenseService.TSContent() != null)
            {
                ActivateButton.IsEnabled = false;
                DeactivateButton.IsEnabled = true;
                ProductActivationGroup.Header = (string)Application.Current.Resources["GSEOnlineDeactivation"];
            }
            else
            {
                ActivateButton.IsEnabled = true;
                ActivationIdPanel.Visibility = Visibility.Visible;
                ActivationIdTextBox.Clear();
                DeactivateButton.IsEnabled = false;
                ProductActivationGroup.Header = (string)Application.Current.Resources["GSEOnlineActivation"];
            }
        }

        /// <summary>
        /// Method to show the loading grid
        /// </summary>
        private async Task ShowLoadingAsync()
        {
            // The overlay is made visible before the delay, so it stays on screen for at least
            // MinimumLoadingDisplayMs before the caller continues.
            LoadingGrid.Visibility = Visibility.Visible;
            await Task.Delay(MinimumLoadingDisplayMs);
        }

        /// <summary>
        /// Method to hide the loading grid
        /// </summary>
        private void HideLoading()
        {
            LoadingGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Method to online activate Test Solution as an upgrade product
        /// </summary>
        private async void ActivateWithId(object sender, RoutedEventArgs e)
        {
            try
            {
                LogManager.WriteMessage($"ActivateWithId loaded");
                await ShowLoadingAsync();
                ActivateButton.IsEnabled = false;

                // Validate the license ID
                string activationId = ActivationIdTextBox.Text.Trim();
                // Passing true selects activation criteria. The ID was trimmed first, so "  AB-12
                // " is validated as "AB-12". An invalid ID puts the service's message in
                // txtValidationMsg, hides the overlay and re-enables the button without contacting
                // the server.
                var (isValid, message) = _licenseService.ValidateLicenseId(activationId, true);
                if (!isValid)
                {
                    HideLoading(); 
                    txtValidationMsg.Text = message;
                    ActivateButton.IsEnabled = true;
                    return;
                }

                // Initialize licensing with new Activation Id
                bool isLicenseInitialized = await _licenseService.InitializeLicensing(ConstantData.GetIdentityData(), ConstantData.GetLicensePath(), ConstantData.GetHostId(), activationId);
                LogManager.WriteMessage($"ActivateWithId --> InitializeLicensing initialized {isLicenseInitialized}");
                if (!isLicenseInitialized)
                {
                    HideLoading();
                    ShowMessageDialog("LicenseInitError", "Error", LicenseStatusType.Error);
                    return;
                }

                // Activation counts as successful only when both the returned flag and
                // status.IsSuccess are true. Any other combination takes the failure branch below.
                var (success, status) = await _licenseService.SendCapabilityRequest(ConstantData.GetServerUrl(), activationId, ConstantData.GetFeatureName(), LicenseService.LicenseRequestType.Activation);
                LogManager.WriteMessage($"ActivateWithId --> SendCapabilityRequest done {success}");

                // Invoke runs the block synchronously on the window's dispatcher thread, where the
                // WPF elements it touches may be accessed.
                this.Dispatcher.Invoke(() =>
                {
                    if (success && status.IsSuccess)
                    {
                        HideLoading();
                        // Close the open upgrade product window 
                        var upgradeProductWindow = Application.Current.Windows.OfType<UpgradeProduct>().FirstOrDefault();
                        // UpgradeProduct opens this window as a modal dialog from its OK handler.
                        // Only the first open UpgradeProduct and the first open AboutWindow are
                        // closed.
                        if (upgradeProductWindow != null)
                        {
                            upgradeProductWindow.Close();
                        }
                        // Close about window
                        var aboutWindow = Application.Current.Windows.OfType<ViewModel.Common.AboutWindow>().FirstOrDefault();
                        if (aboutWindow != null)
                        {
                            aboutWindow.Close();
                        }

                        // The panel is collapsed before UpdateButtonStates runs, because that
                        // method makes it visible again only if license content is still null.
                        ActivationIdPanel.Visibility = Visibility.Collapsed;
                        UpdateButtonStates();
                        ShowMessageDialog("LicenseActivationSuccess", "Success", LicenseStatusType.Info);
                    }
                    else
                    {
                        HideLoading();
                        ActivateButton.IsEnabled = true;
                        ShowMessageDialog("LicenseActivationFail", "Error", LicenseStatusType.Error);
                    }
                });
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("OnlineActivation", "ActivateWithId", exc);
                this.Dispatcher.Invoke(() =>
                {
                    HideLoading();
                    ActivateButton.IsEnabled = true;

                    (string flxnetErrorMessage, VelriVia.PublicLicensingException licenseException) = _licenseService.HandleLicensingException(exc);

                    // The two code checks come before the extracted-message check. A service
                    // exception with 0x7000000B or 0x7000000C therefore gets the FeatureNotFound
                    // or FeatureNotStarted message even when an error message was also extracted.
                    if (licenseException is VelriVia.PublicServiceException serviceException && (int)serviceException.ErrorCode == 0x7000000B)
                    {
                        ShowMessageDialog("FeatureNotFound", "Error", LicenseStatusType.Error);
                    }
                    else if (licenseException is VelriVia.PublicServiceException serviceException1 && (int)serviceException1.ErrorCode == 0x7000000C)
                    {
                        ShowMessageDialog("FeatureNotStarted", "Error", LicenseStatusType.Error);
                    }
                    else if (!string.IsNullOrEmpty(flxnetErrorMessage))
                    {
                        LogManager.WriteMessage($"ActivateWithId --> Activation failed, flxnet throws an error message {flxnetErrorMessage}");
                        ShowMessageDialog("UnexpectedError", "Error", LicenseStatusType.Error);
                    }
                    else if (exc.GetType().Name == "ServerResponseException")
                    {
                        ShowMessageDialog("ServerResponseException", "Error", LicenseStatusType.Error);
                    }
                    else
                    {
                        ShowMessageDialog("UnexpectedError", "Error", LicenseStatusType.Error);
                    }
                });
            }
        }

        /// <summary>
        /// Method to online deactivate Test Solution
        /// </summary>
        private async void DeactivateWithId(object sender, RoutedEventArgs e)
        {
            try
            {
                await ShowLoadingAsync();
                DeactivateButton.IsEnabled = false;
                LogManager.WriteMessage($"OnlineActivation --> DeactivateWithId " + $"{DateTime.Now} " + $"DeactivateWitId method started");

                // Unlike the activation path, the text is validated as typed, without Trim.
                string deactivationId = DeactivationIdTextBox.Text;

                // Validate deactivation ID
                var (isValid, message) = _licenseService.ValidateLicenseId(deactivationId, false);
                if (!isValid)
                {
                    HideLoading();
                    txtValidationMsg.Text = message;
                    DeactivateButton.IsEnabled = true;
                    return;
                }

                bool isLicenseInitialized = await _licenseService.InitializeLicensing(ConstantData.GetIdentityData(), ConstantData.GetLicensePath(), ConstantData.GetHostId(), deactivationId);
                if (!isLicenseInitialized)
                {
                    HideLoading();
                    ShowMessageDialog("LicenseInitError", "Error", LicenseStatusType.Error);
                    return;
                }

                // The result tuple is not read. Reaching the block below means the call returned
                // without throwing, and that path always reports LicenseDeactivationFail. The
                // success case is handled in the catch block.
                await _licenseService.SendCapabilityRequest(ConstantData.GetServerUrl(), deactivationId, ConstantData.GetFeatureName(), LicenseService.LicenseRequestType.Deactivation);
                LogManager.WriteMessage($"DeactivateWithId --> " + $"{DateTime.Now} " + $"Send capability request done.");

                this.Dispatcher.Invoke(() =>
                {
                    HideLoading();
                    DeactivateButton.IsEnabled = true;
                    LogManager.WriteMessage($"DeactivateWithId --> Deactivation failed because a wrong deactivation id {deactivationId} has been passed");
                    ShowMessageDialog("LicenseDeactivationFail", "Error", LicenseStatusType.Error);
                });
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("OnlineActivation", "DeactivateWithId", exc);
                this.Dispatcher.Invoke(() =>
                {
                    HideLoading();
                    // The panel is hidden and the buttons are refreshed from the license content
                    // before the exception is classified, so the window reflects whatever state
                    // the failed or completed request left.
                    DeactivationIdPanel.Visibility = Visibility.Collapsed;
                    UpdateButtonStates();

                    (string flxnetErrorMessage, VelriVia.PublicLicensingException licenseException) = _licenseService.HandleLicensingException(exc);

                    // An extracted error message ends the handling with UnexpectedError unless the
                    // exception is a service exception with code 0x7000000B. That code falls
                    // through to the checks below.
                    if (!String.IsNullOrEmpty(flxnetErrorMessage))
                    {
                        if (!(licenseException is VelriVia.PublicServiceException serviceException && (int)serviceException.ErrorCode == 0x7000000B))
                        {
                            LogManager.WriteMessage($"DeactivateWithId --> Deactivation failed, Flxnet thorws an error message {flxnetErrorMessage}");
                            ShowMessageDialog("UnexpectedError", "Error", LicenseStatusType.Error);
                            return;
                        }
                    }

                    // The type-name check comes before the 0x7000000B check, so a
                    // ServerResponseException is reported as such even if it also carries that
                    // code.
                    if (exc.GetType().Name == "ServerResponseException")
                    {
                        LogManager.WriteMessage($"DeactivateWithId --> Deactivation failed, Flxnet thorws an error message {exc?.Message}");
                        ShowMessageDialog("ServerResponseException", "Error", LicenseStatusType.Error);
                    }
                    else if (licenseException is VelriVia.PublicServiceException serviceException1 && (int)serviceException1.ErrorCode == 0x7000000B) // Deactivation Success Scenario 
                    {                        
                        // Close the open upgrade product window 
                        var upgradeProductWindow = Application.Current.Windows.OfType<UpgradeProduct>().FirstOrDefault();
                        // This branch is the one the code marks as deactivation success. It closes
                        // the first open UpgradeProduct and AboutWindow and shows the success
                        // message.
                        if (upgradeProductWindow != null)
                        {
                            upgradeProductWindow.Close();
                        }
                        // Close about window
                        var aboutWindow = Application.Current.Windows.OfType<ViewModel.Common.AboutWindow>().FirstOrDefault();
                        if (aboutWindow != null)
                        {
                            aboutWindow.Close();
                        }                        
                        ShowMessageDialog("LicenseDeactivationSuccess", "Success", LicenseStatusType.Info);
                        // Shutdown is called after the dialog call returns, so the user sees the
                        // success message before the application exits.
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        ShowMessageDialog("UnexpectedError", "Error", LicenseStatusType.Error);
                    }
                });
            }
        }

        /// <summary>
        /// Method to handle Activate button click event
        /// </summary>
        private void ActivateButton_Click(object sender, RoutedEventArgs e)
        {
            ShowOnlyPanel(ActivationIdPanel);
            ActivationIdTextBox.Clear();
            // Set explicitly after Clear, so the OK button starts disabled whether or not Clear
            // raised TextChanged. It is enabled once the box holds non-whitespace text.
            ActivationOkButton.IsEnabled = false;
        }

        /// <summary>
        /// Method to handle Deactivate button click event
        /// </summary>
        private void DeactivateButton_Click(object sender, RoutedEventArgs e)
        {
            ShowOnlyPanel(DeactivationIdPanel);
            DeactivationIdTextBox.Clear();
            DeactivationOkButton.IsEnabled = false;

            // Pre-fills the deactivation ID from the license's vendor string when that string
            // holds an ACT-ID entry.
            var content = _licenseService.TSContent();
            if (content != null)
            {
                // For a vendor string "X;ACT-ID=AB12-CD34;Y", group 1 captures "AB12-CD34".
                // Capture stops at the first character outside uppercase letters, digits and
                // hyphens.
                var match = System.Text.RegularExpressions.Regex.Match(content?.VendorString, @"ACT-ID=([A-Z0-9\-]+)");
                if (match.Success && match.Groups.Count > 1)
                {
                    DeactivationIdTextBox.Text = match.Groups[1].Value;
                    // The box is locked once it is filled from the license. The value typed
                    // earlier is replaced, and DeactivateWithId sends the extracted ID.
                    DeactivationIdTextBox.IsEnabled = false; // Disable editing
                }
            }
        }

        /// <summary>
        /// Method to display message dialog
        /// </summary>
        private void ShowMessageDialog(string message, string messageType, LicenseStatusType licenseStatusType)
        {
            // Both Warning and Error produce an error-style dialog, and only Info produces an info
            // dialog. Both strings are resource keys, so ("LicenseInitError", "Error") is looked
            // up as the localized body text and the title.
            if (licenseStatusType == LicenseStatusType.Warning || licenseStatusType == LicenseStatusType.Error)
            {
                MessageDialog.Show(SOCResources.Resources.ResourceLoader.GetResourceStringValue(message),
                                   SOCResources.Resources.ResourceLoader.GetResourceStringValue(messageType),
                                   MessageDialogType.Error);
            }
            else
            {
                MessageDialog.Show(SOCResources.Resources.ResourceLoader.GetResourceStringValue(message),
                                   SOCResources.Resources.ResourceLoader.GetResourceStringValue(messageType),
                                   MessageDialogType.Info);
            }
        }

        /// <summary>
        /// Method to display the selected (Activate or Deactivate) grid
        /// </summary>
        private void ShowOnlyPanel(UIElement panelToShow)
        {
            // Collapsing both panels first leaves at most one of the activation and deactivation
            // panels visible.
            ActivationIdPanel.Visibility = Visibility.Collapsed;
            DeactivationIdPanel.Visibility = Visibility.Collapsed;
            panelToShow.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Method to handle text changed event
        /// </summary>
        private void ActivationIdTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clears any earlier validation message on each edit. The OK button is enabled only
            // while the text holds a non-whitespace character, so "   " keeps it disabled.
            txtValidationMsg.Text = string.Empty;
            ActivationOkButton.IsEnabled = !string.IsNullOrWhiteSpace(ActivationIdTextBox.Text); 
        }

        /// <summary>
        /// Method to handle text changed event
        /// </summary>
        private void DeactivationIdTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike the activation handler, this leaves txtValidationMsg unchanged while the user
            // edits.
            DeactivationOkButton.IsEnabled = !string.IsNullOrWhiteSpace(DeactivationIdTextBox.Text);
        }

        /// <summary>
        /// Method to handle cancel button click event
        /// </summary>
        private void ActivationCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the box also raises TextChanged when it had text, which disables the OK
            // button again.
            ActivationIdTextBox.Clear();
            ActivationIdPanel.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// Method to handle cancel button click event
        /// </summary>
        private void DeactivationCancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the box disables DeactivationOkButton through its TextChanged handler when
            // text was present.
            DeactivationIdTextBox.Clear();
            DeactivationIdPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Method to handle Back button click event
        /// </summary>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing returns control to the ShowDialog call in UpgradeProduct's OK handler.
            this.Close();
        }
    }
}
