/*
 * Backs the About dialog: it stores the license type and license-agreement path passed by the
 * caller, closes on its close button or Escape, and opens an upgrade dialog on request. The
 * license agreement is opened through the shell only after the path passes a non-blank check, a
 * validator call and an existence check. Installing the bundled type library needs the programming
 * software to be closed. The install path is then looked up in the registry, and the file paths
 * and arguments are validated before an external setup tool runs under a timeout. Its exit code
 * picks a success or failure message.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using System.Windows.Shapes;
using Microsoft.Win32;
using SOCUserInterface.Converters;
using SOCUserInterface.Utilities;
using SOCUtility;
using System.Security;
using System.ComponentModel;
namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow
    {
        /// <summary>
        /// Relative to the application's base directory; InstallLibrary_OnClick joins it to
        /// AppDomain.CurrentDomain.BaseDirectory to build the library argument for the setup tool.
        /// </summary>
        private const string EfbFamilyLibrary = @"Configuration\Library\get_3x_get_4x_put_4x_M580\family.dsc";
        /// <summary>
        /// The programming software's executables (process names), in the order of the products
        /// GetUnityInstallationPath tries.
        /// </summary>
        internal static readonly string[] UnityExecutableNames = { "UnityXL", "UnityXLS", "ControlExpert" };
        /// <summary>
        /// Set once from the constructor; IsUpgradePossible compares it against "Lite".
        /// </summary>
        private readonly string activeLicenseType;
        /// <summary>
        /// Path of the license agreement opened by ButtonBase_OnClick; it may be blank, which that
        /// handler only logs.
        /// </summary>
        private readonly string eulaFile;


        public AboutWindow(string licenseType, string eulaFileName)
        {
            InitializeComponent();
            this.activeLicenseType = licenseType;
            this.eulaFile = eulaFileName;
            // The upgrade button is enabled whatever the license type; IsUpgradePossible is not
            // consulted here.
            this.btnUpgradeLicense.IsEnabled = true;
        }

        /// <summary>
        /// convert is Upgrade Possible
        /// </summary>
        private bool IsUpgradePossible
        {
            get
            {
              // The match ignores case, so "lite" and "LITE" also count as upgradeable; any other
              // value yields false.
              if (this.activeLicenseType.Equals("Lite", StringComparison.InvariantCultureIgnoreCase))                       
                {
                    return true;
                }                                            
                return false;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        private void button_Upgrade_Click(object sender, RoutedEventArgs e)
        {            
            // ShowDialog blocks until the upgrade dialog closes, keeping this window inactive
            // meanwhile.
            var upgradeProduct = new License.UpgradeProduct();
            upgradeProduct.ShowDialog();
            
        }
        
        private bool ValidateFilePath(string filePath)
        {
            // Passes true as the second argument for every path checked here, the same as the
            // direct validator calls in InstallLibrary_OnClick.
            return SecurityValidator.ValidateFilePath(filePath, true);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // A blank path is only logged; the user sees nothing, unlike the missing-file case
            // below, which shows a message box.
            if (string.IsNullOrWhiteSpace(this.eulaFile))
            {
                LogManager.WriteMessage("File path is invalid : " + this.eulaFile);
                return;
            }

            if (!ValidateFilePath(filePath: this.eulaFile))
            {
                LogManager.WriteMessage("File path validation failed : " + this.eulaFile);
                return;
            }

            // The existence check runs after validation, so a path rejected by the validator never
            // reaches this point or the message box.
            if (File.Exists(this.eulaFile))
            {
                try
                {
                    // UseShellExecute with the "open" verb hands the file to whatever program
                    // Windows associates with its extension, rather than running it directly.
                    var processStartInfo = new ProcessStartInfo
                    {
                        FileName = this.eulaFile,
                        UseShellExecute = true,
                        Verb = "open"
                    };
                    Process.Start(processStartInfo);                    
                }
                catch (Exception ex)
                {
                    // Any failure to launch is logged only; no message is shown to the user.
                    LogManager.WriteMessage("Failed to open file: " + ex.Message);
                }               
            }
            else
            {
                MessageBox.Show(messageBoxText: "File Not present.", caption: Application.Current.Resources["WarningMessage2"] as string, button: MessageBoxButton.OK, icon: MessageBoxImage.Hand);
            }
        }

        private void InstallLibrary_OnClick(object sender, RoutedEventArgs e)
        {
            // The library is installed only while none of the three executables is running;
            // otherwise the warning at the end of this method is shown and nothing runs.
            if (!IsUnityRunning())
            {
                string installationPath = GetUnityInstallationPath();
                // GetUnityInstallationPath returns an empty string when no product key holds a
                // Path value, so this stops before any file path is built.
                if (string.IsNullOrWhiteSpace(installationPath))
                {
                    LogManager.WriteMessage("Unity installation path not found : " + installationPath);
                    return;
                }

                var filePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, EfbFamilyLibrary);
                // The setup tool is expected directly in the installation folder read from the
                // registry.
                var setupEfFile = System.IO.Path.Combine(installationPath, "SETUPEF.exe");

                try
                {
                    // Validate SETUPEF.exe path (it should be in Unity installation directory)
                    if (!SecurityValidator.ValidateFilePath(setupEfFile, true))
                    {
                        LogManager.WriteMessage($"Security: SETUPEF.exe path validation failed: {setupEfFile}");
                        return;
                    }

                    // Validate library file path
                    if (!SecurityValidator.ValidateFilePath(filePath, true))
                    {
                        LogManager.WriteMessage($"Security: Library path validation failed: {filePath}");
                        return;
                    }

                    // Validate arguments
                    string arguments = $"- \"{filePath}\" -h";
                    if (!SecurityValidator.ValidateCommandArguments(arguments))
                    {
                        LogManager.WriteMessage("Security: Arguments validation failed");
                        return;
                    }

                    LogManager.WriteMessage($"Executing library installation: {setupEfFile}");

                    // Execute with security controls
                    int result = ProcessSecurityManager.StartProcessSecurely(
                        setupEfFile,
                        arguments,
                        60000); // 60 second timeout

                    // Only exit code 0 counts as success; any other code, including negative ones,
                    // shows the failure message and logs the code.
                    if (result == 0)
                    {
                        MessageBox.Show(
                            messageBoxText: Application.Current.Resources["TypesLibrayUpdateInfo1"] as string,
                            caption: Application.Current.Resources["TypesLibrayUpdate"] as string,
                            button: MessageBoxButton.OK,
                            icon: MessageBoxImage.Asterisk);

                        LogManager.WriteMessage("Library installation completed successfully");
                    }
                    else
                    {
                        MessageBox.Show(
                            messageBoxText: Application.Current.Resources["TypesLibrayUpdateInfo2"] as string,
                            caption: Application.Current.Resources["TypesLibrayUpdate"] as string,
                            button: MessageBoxButton.OK,
                            icon: MessageBoxImage.Hand);

                        LogManager.WriteMessage($"Library installation failed with exit code: {result}");
                    }
                }
                catch (TimeoutException ex)
                {
                    LogManager.WriteMessage($"Library installation timeout: {ex.Message}");
                }
                catch (SecurityException ex)
                {
                    LogManager.WriteMessage($"Security exception during library installation: {ex.Message}");
                }
                catch (Exception ex)
                {
                    LogManager.WriteMessage($"Library installation error: {ex.Message}");
                }
            }
            else
            {
                MessageBox.Show(messageBoxText: Application.Current.Resources["TypesLibrayUpdateInfo3"] as string, caption: Application.Current.Resources["WarningMessage2"] as string, button: MessageBoxButton.OK, icon: MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Tries three product names in turn and stops at the first that yields a non-empty path.
        /// If none does, the result is string.Empty, never null.
        /// </summary>
        internal static string GetUnityInstallationPath()
        {
            string installedPath = GetUnityInstalledPath(productName: "Unity Pro XL");

            if (installedPath == string.Empty)
            {
                installedPath = GetUnityInstalledPath(productName: "Unity Pro XLS");
            }

            if (installedPath == string.Empty)
            {
                installedPath = GetUnityInstalledPath(productName: "Control Expert");
            }

            return installedPath;
        }

        /// <summary>
        /// Opens HKEY_LOCAL_MACHINE in the default registry view and reads the "Path" value of the
        /// product's Install key. A missing key or missing value both give string.Empty.
        /// </summary>
        private static string GetUnityInstalledPath(string productName)
        {
            string installedPath = string.Empty;
            RegistryKey registryKeySoftware = null;

            try
            {
                using (RegistryKey localMachine = Microsoft.Win32.RegistryKey.OpenBaseKey(
            Microsoft.Win32.RegistryHive.LocalMachine,
            Microsoft.Win32.RegistryView.Default))
                {
                    // The Wow6432Node location is tried first and the plain SOFTWARE location only
                    // when that key is absent, so a product registered in both places resolves to
                    // the Wow6432Node path.
                    registryKeySoftware = localMachine.OpenSubKey(
                    @"SOFTWARE\Wow6432Node\Zallanex Electric\" + productName + @"\ProductVersion0\Install") ??
                        localMachine.OpenSubKey(
                    @"SOFTWARE\Zallanex Electric\" + productName + @"\ProductVersion0\Install");

                    if (registryKeySoftware != null)
                    {
                        installedPath = registryKeySoftware.GetValue("Path")?.ToString() ?? string.Empty;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The subkey is opened outside the using block's own variable, so it is disposed
                // here whether or not the read succeeded; the base key is disposed by the using.
                registryKeySoftware?.Dispose();
            }
            return installedPath;
        }

        /// <summary>
        /// Checks the executable names in array order and stops at the first name with at least one
        /// running process; true means at least one of the three is running.
        /// </summary>
        private static bool IsUnityRunning()
        {
            var checkUnityXlRunning = Process.GetProcessesByName(UnityExecutableNames[0]);

            if (checkUnityXlRunning.Length == 0)
            {
                checkUnityXlRunning = Process.GetProcessesByName(UnityExecutableNames[1]);
            }

            if (checkUnityXlRunning.Length == 0)
            {
                checkUnityXlRunning = Process.GetProcessesByName(UnityExecutableNames[2]);
            }

            return checkUnityXlRunning.Length > 0;
        }
    }
}
