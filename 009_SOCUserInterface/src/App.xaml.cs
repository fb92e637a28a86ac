using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using SOCConverterCore;
using SOCResources.Resources;
using SOCUserInterface.License;
using SOCUserInterface.Services;
using SOCUserInterface.Services.Contracts;
using SOCUserInterface.Utilities;
using SOCUserInterface.View;
using SOCUserInterface.ViewModel;
using SOCUserInterface.ViewModel.Common;
using SOCUtility;
using SOCUtility.Constants;
using VelriVia;

namespace SOCUserInterface
{
    /// <summary>
    /// The converter program: merges the language texts of the saved language, creates the view
    /// model locator, selects the licensing environment, checks the licence, tells the core the
    /// installed engineering software's version and shows the main window. The application
    /// ends through MainWindow, which calls Shutdown itself.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The texts come first, in the language last chosen: every dialog view model reads "Ok"
            // and "Cancel" when it is built.
            LoadSavedLanguage();
            Resources.MergedDictionaries.Add(ResourceLoader.Dictionary);
            ViewModelLocator locator = new ViewModelLocator();
            Resources["Locator"] = locator;

            if (!ConstantData.SetEnvironmentFromConfig())
            {
                SelectLicenseServer();
            }

            CheckLicense();
            if (CurrentLanguage.IsInValidLicense)
            {
                LicenseSelection licenseSelection = new LicenseSelection();
                licenseSelection.ShowDialog();
                if (licenseSelection.IsOkSelected)
                {
                    new UpgradeProduct().ShowDialog();
                    CheckLicense();
                }
            }

            SetInstalledUnityVersion();
            MainViewModel mainViewModel = locator.Main;
            // The convert page enables its conversion options for the licence it is told of: none
            // while the licence is invalid.
            ConverterHostViewModel converterHost = locator.Converter;
            Messenger.Default.Send(CurrentLanguage.IsInValidLicense ? EnumConstants.ConverterToolType.None : EnumConstants.ConverterToolType.Standard, "UpdateLicense");
            MainWindow mainWindow = new MainWindow();
            mainWindow.DataContext = mainViewModel;
            MainWindow = mainWindow;
            mainWindow.Show();
        }

        /// <summary>
        /// Selects the language whose LCID ResourceLoader saved when it was last chosen. No saved
        /// value leaves English.
        /// </summary>
        private static void LoadSavedLanguage()
        {
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Zallanex Electric\Unity M580 Application Converter\03.50\Language\Preferred"))
                {
                    switch (reg?.GetValue("LCID") as int?)
                    {
                        case 1036:
                            CurrentLanguage.Language = SupportedLanguage.French;
                            break;
                        case 1031:
                            CurrentLanguage.Language = SupportedLanguage.German;
                            break;
                        case 1040:
                            CurrentLanguage.Language = SupportedLanguage.Italian;
                            break;
                        case 1034:
                            CurrentLanguage.Language = SupportedLanguage.Spanish;
                            break;
                        case 2052:
                            CurrentLanguage.Language = SupportedLanguage.Chinese;
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("App", "LoadSavedLanguage", exc);
            }
        }

        /// <summary>
        /// Tells the core the version of the engineering software installed on this computer: the
        /// product version of its executable in its install folder, as the reports show it, and as
        /// major.minor for the core's comparisons. Nothing installed: nothing is set.
        /// </summary>
        private static void SetInstalledUnityVersion()
        {
            try
            {
                string installationPath = AboutWindow.GetUnityInstallationPath();
                string executable = string.IsNullOrWhiteSpace(installationPath) ? null :
                    AboutWindow.UnityExecutableNames.Select(name => Path.Combine(installationPath, name + ".exe")).FirstOrDefault(File.Exists);
                if (executable == null)
                {
                    LogManager.WriteMessage("App --> SetInstalledUnityVersion: no installed engineering software found");
                    return;
                }

                FileVersionInfo version = FileVersionInfo.GetVersionInfo(executable);
                ISOCConverterCoreManager core = SOCConverterServiceProvider.SOCConverterService;
                core.SetUnityVersion(version.ProductVersion);
                core.SetUnityVersionNumber(double.Parse(version.ProductMajorPart + "." + version.ProductMinorPart, CultureInfo.InvariantCulture));
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("App", "SetInstalledUnityVersion", exc);
            }
        }

        /// <summary>
        /// Lets the user choose the licence server when the configuration names none.
        /// </summary>
        private static void SelectLicenseServer()
        {
            LicenseServerWindow serverWindow = new LicenseServerWindow();
            if (serverWindow.ShowDialog() == true)
            {
                switch (serverWindow.SelectedServer)
                {
                    case "PROD":
                        ConstantData._currentEnvironment = AppEnvironment.PROD;
                        break;
                    case "PRE PROD":
                        ConstantData._currentEnvironment = AppEnvironment.PRE_PROD;
                        break;
                    case "DEV":
                        ConstantData._currentEnvironment = AppEnvironment.DEV;
                        break;
                }
            }
        }

        /// <summary>
        /// Standard edition when trusted storage holds the converter's feature and it can be
        /// acquired; otherwise the Lite edition with the invalid-licence flag set.
        /// </summary>
        private static void CheckLicense()
        {
            ILicenseService licenseService = new LicenseService();
            try
            {
                bool isInitialized = licenseService.InitializeLicensing(ConstantData.GetIdentityData(), ConstantData.GetLicensePath(), ConstantData.GetHostId(), string.Empty).GetAwaiter().GetResult();
                IFeature feature = isInitialized && !licenseService.ClockWindBackDetection() ? licenseService.TSContent() : null;
                if (feature != null && licenseService.AcquireAndReturnLicense(ConstantData.GetFeatureName(), Assembly.GetExecutingAssembly().GetName().Version.ToString(2)).IsSuccess)
                {
                    Match activationId = Regex.Match(feature.VendorString ?? string.Empty, @"ACT-ID=([A-Z0-9\-]+)");
                    CurrentLanguage.SetGSEActivationId(activationId.Success ? activationId.Groups[1].Value : string.Empty);
                    CurrentLanguage.GSEExpirartionDate = feature.Expiration.HasValue ? feature.Expiration.Value.ToShortDateString() : string.Empty;
                    CurrentLanguage.RemainingDays = licenseService.GetRemainingDays() ?? 0;
                    CurrentLanguage.ConverterToolType = "Standard";
                    CurrentLanguage.IsInValidLicense = false;
                    SOCUtilityManager.GetSOCUtility().SetLicenseType(EnumConstants.ConverterToolType.Standard);
                    return;
                }
            }
            catch (Exception exc)
            {
                LogManager.WriteErrorLog("App", "CheckLicense", exc);
                (string flxnetErrorMessage, PublicLicensingException _) = licenseService.HandleLicensingException(exc);
                if (!string.IsNullOrEmpty(flxnetErrorMessage))
                {
                    LogManager.WriteMessage("App --> CheckLicense: Flxnet Error message: " + flxnetErrorMessage);
                }
            }
            finally
            {
                licenseService.Dispose();
            }

            CurrentLanguage.ConverterToolType = "Lite";
            CurrentLanguage.RemainingDays = 0;
            CurrentLanguage.IsInValidLicense = true;
        }
    }
}
