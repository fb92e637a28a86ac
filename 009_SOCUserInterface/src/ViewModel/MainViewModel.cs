/*
 * Backs the main window by holding the header text, the window commands, the language selector and
 * a progress overlay, and by deciding when the app may close. It listens on the messenger for
 * conversion and save results, dialog cancel notices and saving progress. It mirrors these into
 * the shared Application.Current.Resources keys IsOutputSaved and IsWindowClosing. Closing starts
 * in CloseAppScreen, which closes at once when output is saved; otherwise it sets IsWindowClosing
 * and shows the save dialog, and a later SaveDone or HandlePostCancelClicked message finishes the
 * close. A language change reloads resources and broadcasts the new language to other view models.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using SOCResources.Resources;
using SOCUtility;
using SOCUtility.Common;
using SOCUserInterface.Utilities;
using SOCUserInterface.View.UserControl.Common;
using SOCUserInterface.ViewModel.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Reflection;

namespace SOCUserInterface.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        #region PROPERTIES
        // New String is declared for the AppHeader to load the label on start of App
        private string appHeader = SOCResources.Resources.ResourceLoader.GetResource("AppTitle") as string;

        private uint days;

        /// <summary>
        /// Context menu commands for the App Header.
        /// </summary>
        public RelayCommand MinimizeApp { get; set; }
        public RelayCommand MaximizeApp { get; set; }
        public RelayCommand CloseApp { get; set; }

        public RelayCommand<object> HelpCommand { get; set; }

        public RelayCommand<object> AboutCommand { get; set; }

        /// <summary>
        /// Title shown in the header; the setter raises change notification so the bound label
        /// follows switches between the saved and unsaved title resources.
        /// </summary>
        public string AppHeader
        {
            get
            {
                return appHeader;
            }
            set
            {
                appHeader = value;
                this.RaisePropertyChanged(() => AppHeader);
            }
        }

        /// <summary>
        /// Marks the output unsaved and switches to the unsaved title, but only when the
        /// IsOutputSaved key already exists in the application resources.
        /// </summary>
        private void UpdateSaveStateResource(bool p)
        {
            if (Application.Current.Resources.Contains("IsOutputSaved"))
            {
                Application.Current.Resources["IsOutputSaved"] = false;

                AppHeader = Application.Current.Resources["AppTitleWithoutSave"] as string;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel"/> class.
        /// </summary>
        public MainViewModel()
        {

            // Fills LanguageList before anything binds to it; its order defines the combo indices
            // used by GetSelectedLanguage and UpdateLanguageFlag.
            InitializeLanguageList();

            this.MinimizeApp = new RelayCommand(MinimizeAppScreen);
            this.MaximizeApp = new RelayCommand(MaximizeAppScreen);
            this.CloseApp = new RelayCommand(CloseAppScreen);

            this.HelpCommand = new RelayCommand<object>(OpenHelpScreen);
            this.AboutCommand = new RelayCommand<object>(OpenAboutScreen);

            // The can-execute predicate always returns true, so the language combo command is
            // never disabled.
            this.LangComboCommand = new RelayCommand<object>(LangComboCommandToStart, CanLangComboCommandToStart);

            // Logging starts here and is ended in PerformAppClose.
            StartLogging();

            // Sets the combo index from the language already current, so the selector shows it on
            // start.
            UpdateLanguageFlag();

            // Conversion and save results arrive under this view model's type as token; only the
            // first list element is read, as the result name.
            MessengerInstance.Register<List<string>>(this,
                                                    typeof(MainViewModel),
                                                    (param) =>
                                                    {
                                                        UpdateConversionResultFlag(param);
                                                    });

            // Registered under DialogFrameViewModel's type as token, so only strings sent with
            // that token reach SkipFileSaveOperation.
            MessengerInstance.Register<string>(this,
                                                    typeof(DialogFrameViewModel),
                                                    (param) =>
                                                    {
                                                        SkipFileSaveOperation(param);
                                                    });

            // Saving progress: element 0 is the visibility flag and element 1 the text, so senders
            // must pass at least two elements.
            MessengerInstance.Register<List<string>>(
                this,
                "SavingUpdate",
                (param) =>
                {
                    UpdateCustomProgress(param);
                });
        }

        private void UpdateCustomProgress(List<string> param)
        {
            ProgressText = param[1];
            // Only the exact string "true" shows the overlay; any other value, including "True",
            // hides it.
            CustomProgressVisibility = param[0].Equals("true") ? Visibility.Visible : Visibility.Hidden;
        }

        private void SkipFileSaveOperation(string param)
        {
            // Handles the dialog's cancel during a pending close; outside a pending close the
            // message is ignored.
            if (StringUtility.IsEqual(param, "HandlePostCancelClicked"))
            {
                // The cast throws if IsWindowClosing is missing from the resources or is not a
                // bool.
                if ((bool)Application.Current.Resources["IsWindowClosing"])
                {
                    // Marking the output saved means no further save prompt blocks the close that
                    // follows.
                    Application.Current.Resources["IsOutputSaved"] = true;

                    PerformAppClose();
                }
            }
        }

        private void UpdateConversionResultFlag(List<string> param)
        {
            // A finished conversion makes the output unsaved, so the header shows the unsaved
            // title and a close will prompt to save.
            if (StringUtility.IsEqual(Application.Current.Resources["ConversionCompleted"] as string, param[0]))
            {
                AppHeader = Application.Current.Resources["AppTitleWithoutSave"] as string;
                Application.Current.Resources["IsOutputSaved"] = false;
            }

            // After a save the header returns to the plain title and the output counts as saved.
            if (StringUtility.IsEqual(Application.Current.Resources["SaveDone"] as string, param[0]))
            {     
                AppHeader = Application.Current.Resources["AppTitle"] as string;
                Application.Current.Resources["IsOutputSaved"] = true;

                // If the save was started by the close prompt, CloseAppScreen now finds the output
                // saved and closes without asking again.
                if ((bool)Application.Current.Resources["IsWindowClosing"])
                {
                    CloseAppScreen();
                }                    
            }
        }

        /// <summary>
        /// Inverse of GetSelectedLanguage: each language maps to its position in LanguageList; a
        /// language not listed leaves the index unchanged, which is 0 on first use.
        /// </summary>
        private void UpdateLanguageFlag()
        {
            if (CurrentLanguage.currentLanguage == SupportedLanguage.French)
            {
                LangComboSelectedIndex = 1;
            }
            if (CurrentLanguage.currentLanguage == SupportedLanguage.English)
            {
                LangComboSelectedIndex = 0;
            }
            if (CurrentLanguage.currentLanguage == SupportedLanguage.German)
            {
                LangComboSelectedIndex = 2;
            }
            if(CurrentLanguage.currentLanguage == SupportedLanguage.Spanish)
            {
                LangComboSelectedIndex = 3;
            }
            if (CurrentLanguage.currentLanguage == SupportedLanguage.Italian)
            {
                LangComboSelectedIndex = 4;
            }
            if (CurrentLanguage.currentLanguage == SupportedLanguage.Chinese)
            {
                LangComboSelectedIndex = 5;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Starts the logging.
        /// </summary>
        private void StartLogging()
        {
            LogManager.CreateTraceListner();
            LogManager.StartLogging();
        }

        public int _langComboSelectedIndex;

        /// <summary>
        /// State of the language combo; setting it raises change notification but does not switch
        /// language, which happens only through LangComboCommand.
        /// </summary>
        public int LangComboSelectedIndex
        {
            get
            {
                return _langComboSelectedIndex;
            }
            set
            {
                _langComboSelectedIndex = value;
                this.RaisePropertyChanged(() => LangComboSelectedIndex);
            }
        }

        /// <summary>
        /// Progress overlay state, starting hidden with empty text and changed in this class only
        /// by SavingUpdate messages.
        /// </summary>
        public Visibility CustomProgressVisibility
        {
            get
            {
                return _customProgressVisibility;
            }
            set
            {
                _customProgressVisibility = value;
                this.RaisePropertyChanged(() => CustomProgressVisibility);
            }
        }

        public string ProgressText
        {
            get
            {
                return _progressText;
            }
            set
            {
                _progressText = value;
                this.RaisePropertyChanged(() => ProgressText);
            }
        }
        /// <summary>
        /// Holds the display names loaded at construction; nothing in this class refreshes them
        /// after a language change.
        /// </summary>
        private ObservableCollection<object> _languageList = new ObservableCollection<object>();
        private Visibility _customProgressVisibility = Visibility.Hidden;
        private string _progressText = string.Empty;

        private void InitializeLanguageList()
        {
            // The add order must stay English, French, German, Spanish, Italian, Chinese to match
            // indices 0 to 5 in GetSelectedLanguage and UpdateLanguageFlag.
            _languageList.Add(ResourceLoader.GetResource("EnglishLang") as string);
            _languageList.Add(ResourceLoader.GetResource("FrenchLang") as string);
            _languageList.Add(ResourceLoader.GetResource("GermanLang") as string);
            _languageList.Add(ResourceLoader.GetResource("SpanishLang") as string);
            _languageList.Add(ResourceLoader.GetResource("ItalianLang") as string);
            _languageList.Add(ResourceLoader.GetResource("ChineseLang") as string);
        }

        public RelayCommand<object> LangComboCommand { get; set; }

        private bool CanLangComboCommandToStart(object param)
        {
            return true;
        }

        /// <summary>
        /// Gets the selected language.
        /// </summary>
        /// <param name="indexvalue">The indexvalue.</param>
        /// <returns></returns>
        public SupportedLanguage GetSelectedLanguage(object indexvalue)
        {
            SupportedLanguage currLang;
            // The cast throws InvalidCastException unless the argument is a boxed int; for example
            // 2 gives German, while -1 or 6 fall to the default and give English.
            switch((int)indexvalue)
            {
                case 0:
                    currLang = SupportedLanguage.English;
                    break;
                case 1:
                    currLang = SupportedLanguage.French;
                    break;
                case 2:
                    currLang = SupportedLanguage.German;
                    break;
                case 3:
                    currLang = SupportedLanguage.Spanish;
                    break;
                case 4:
                    currLang = SupportedLanguage.Italian;
                    break;
                case 5:
                    currLang = SupportedLanguage.Chinese;
                    break;
                default:
                    currLang = SupportedLanguage.English;
                    break;
            }
            return currLang;
        }

        public ObservableCollection<object> LanguageList
        {
            get
            {
                return _languageList;
            }
        }

        /// <summary>
        /// Command handler to change the language
        /// </summary>
        /// <param name="param"></param>
        private void LangComboCommandToStart(object param)
        {
            // Turns the combo index into a language and applies it.
            UpdateLanugageSpecificResources(GetSelectedLanguage(param));
        }

        /// <summary>
        /// Add language specific resources to the Application Dictionary
        /// </summary>
        /// <param name="currentLanguage"></param>
        private void UpdateLanugageSpecificResources(SupportedLanguage currentLanguage)
        {
            // Resources are loaded before the language is recorded and announced, so receivers
            // read the new strings when they react.
            ResourceLoader.LoadLanguageSpecificResources(currentLanguage);

            CurrentLanguage.Language = currentLanguage;

            // Each receiver is addressed by its own token: two view models get the language, and
            // the two hardware configuration updates get an empty string that only serves as a
            // trigger.
            Messenger.Default.Send<SupportedLanguage>(currentLanguage, typeof(ConverterHostViewModel));

            Messenger.Default.Send<SupportedLanguage>(currentLanguage, typeof(WelcomePageViewModel));

            Messenger.Default.Send<string>(string.Empty, "UpdateQuantumHardwareConfigurationDataAfterLangChange");
            Messenger.Default.Send<string>(string.Empty, "UpdatePremiumHardwareConfigurationDataAfterLangChange");
        }

        #endregion

        #region Common screen commands

        /// <summary>
        /// Closes the application.
        /// </summary>
        public void CloseAppScreen()
        {
            // When unsaved, IsWindowClosing is set before the save dialog appears, so the later
            // SaveDone or HandlePostCancelClicked message knows to finish the close.
            if (ProjectSaved())
            {
                PerformAppClose();
            }
            else
            {
                Application.Current.Resources["IsWindowClosing"] = true;
                DialogDisplay.Display(typeof(SaveDialogBox));
            }	    
        }

        private bool ProjectSaved()
        {
            // The cast throws if IsOutputSaved is missing from the resources or is not a bool.
            if (!(bool)Application.Current.Resources["IsOutputSaved"])
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Performs the application close.
        /// </summary>
        private static void PerformAppClose()
        {
            // Logging ends before the window closes; Dispatcher.Invoke runs the close on the UI
            // thread and waits for it, and a missing main window is skipped.
            LogManager.EndLogging();
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() => {
                if (Application.Current.MainWindow != null)
                    Application.Current.MainWindow.Close();
            }));
        }

        /// <summary>
        /// Maximizes the application screen.
        /// </summary>
        private void MaximizeAppScreen()
        {
            // Toggles: a normal window is maximized, and a maximized or minimized one is restored
            // to normal.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.WindowState == WindowState.Normal)
            {
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
            }
            else if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.WindowState = WindowState.Normal;
            }
        }

        /// <summary>
        /// Minimizes the application screen.
        /// </summary>
        private void MinimizeAppScreen()
        {
            // Toggles: a minimized window is restored, and any other state becomes minimized.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.WindowState == WindowState.Minimized)
            {
                Application.Current.MainWindow.WindowState = WindowState.Normal;
            }
            else if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.WindowState = WindowState.Minimized;
            }
        }

        /// <summary>
        /// Opens the help document.
        /// </summary>
        public void OpenHelpScreen(object obj)
        {
            // The help file is always loaded from the installed data folder.
            try
            {
                string fileName = Application.Current.Resources["HelpFileName"] as string;
                // The path is built under the common application data folder from the HelpFileName
                // resource; a null name leaves only the folder path, which File.Exists rejects.
                string currentPath = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Zallanex Electric\\Unity M580 Application Converter\\Documents\\Help\\" + fileName;

                using (SOCConverterCore.FileHash.SecureHash _objSecureHashHlp = new SOCConverterCore.FileHash.SecureHash())
                {
                    // Help opens only if the file exists and the SecureHash check passes, at the
                    // topic named by HelpInfoProvider; otherwise an error box is shown.
                    if (File.Exists(currentPath) && _objSecureHashHlp.IsFileSecure(currentPath))
                    {
                        System.Windows.Forms.Help.ShowHelp(null, currentPath, System.Windows.Forms.HelpNavigator.Topic, HelpInfoProvider.GetHelpPageName());
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("help File corrupted", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            catch(Exception ex)
            {
                // Exceptions are written to the log, not shown to the user.
                LogManager.WriteMessage("Help Screen Error: " + ex.Message);
            }
        }

        public void OpenAboutScreen(object obj)
        {
            // The license labels stay empty unless the block below fills them, so a Lite tool with
            // a valid license shows blank license lines.
            string ownerFirstLastName = GetOwnerNameFromRegistry();
            string licenseToLabel = string.Empty;
            string activationIdLabel = string.Empty;
            string expirationDateLabel = string.Empty;
            string expiresInLabel = string.Empty;

            string applicationVersion = string.Format("Version {0} ({1})",
                                   Assembly.GetExecutingAssembly().GetName().Version, CurrentLanguage.ConverterToolType);

            string eulaFileName = ResourceLoader.GetResourceStringValue("EulaFileName");
            // A null EULA name becomes empty, so the path then ends at the Documents\EULA folder
            // under the application base directory.
            string eulaFilePath = Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                "Documents\\EULA",
                eulaFileName ?? string.Empty);

            // The window is created first so its labels and layout can be adjusted before it is
            // shown.
            AboutWindow newWindow = new AboutWindow((CurrentLanguage.ConverterToolType), eulaFilePath);

            // Any tool type other than "Lite" is shown with the Standard edition name.
            string converterEdition = ((CurrentLanguage.ConverterToolType) == "Lite" ? ResourceLoader.GetResourceStringValue("Lite") : ResourceLoader.GetResourceStringValue("Standard"));

            // License details and the taller layout are used for the Standard tool, or for any
            // tool when the license is flagged invalid.
            if ((CurrentLanguage.ConverterToolType == "Standard") || (CurrentLanguage.IsInValidLicense))
            {
                licenseToLabel = string.Format(ResourceLoader.GetResourceStringValue("LicenseTo"), ": "+ownerFirstLastName);

                string maskedGseActivationId = CurrentLanguage.GetMaskedGSEActivationId();
                activationIdLabel = ResourceLoader.GetResourceStringValue("ActivationId")  + " " + maskedGseActivationId;

                expirationDateLabel = ResourceLoader.GetResourceStringValue("ExpirationDate") + " " + CurrentLanguage.GSEExpirartionDate;

                // Int32.MaxValue marks no expiry; otherwise the count is shown, so 45 remaining
                // days gives the ExpiresIn text followed by "45 day(s)".
                expiresInLabel = ResourceLoader.GetResourceStringValue("ExpiresIn") + " "
                                                 + ((CurrentLanguage.RemainingDays == Int32.MaxValue) ? "No Expiry" : (CurrentLanguage.RemainingDays).ToString()) + " day(s)";

                // The upgrade button is relabelled to deactivate, and the window height and button
                // margins change to make room for the four license lines.
                newWindow.btnUpgradeLicense.Content = ResourceLoader.GetResourceStringValue("DeactivateLicense");
                newWindow.Height = 489;
                newWindow.btnInstallLibrary.Margin = new Thickness(382, 266, 0, 0);
                newWindow.btnLicenseAgreement.Margin = new Thickness(382, 302, 0, 0);
                newWindow.btnUpgradeLicense.Margin = new Thickness(382, 340, 0, 0);

            }
            newWindow.LicenseLabel.Content = licenseToLabel;
            newWindow.LicenseLabel2.Content = activationIdLabel;
            newWindow.LicenseLabel3.Content = expirationDateLabel;
            newWindow.LicenseLabel4.Content = expiresInLabel;

            //New Versioning label 
            string[] versionParts = applicationVersion.Split('.');
            string toolVersionWithoutBuildNumber = versionParts[0] + "." + versionParts[1] + "." + versionParts[2];
            newWindow.VersionLabel.Content = toolVersionWithoutBuildNumber + " " + converterEdition;

            newWindow.InternalVersionLabel.Content = string.Empty;
            newWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Owned by the main window and opened with ShowDialog, the window is modal, and the
            // call returns only after it closes.
            newWindow.Owner = Application.Current.MainWindow;
            newWindow.ShowDialog();
        }

        private string GetOwnerNameFromRegistry()
        {
            // Returned unchanged when the key is missing or reading it throws.
            string ownerNameDefault = "Standard user";
            // On a 64-bit OS the Wow6432Node path is read, where 32-bit software registers under
            // HKEY_LOCAL_MACHINE; the key is opened read-only.
            string keyOpenedForRead = System.Environment.Is64BitOperatingSystem
                ? @"SOFTWARE\Wow6432Node\Zallanex Electric\Common\InstallRoot"
                : @"SOFTWARE\Zallanex Electric\Common\InstallRoot";
            
            try
            {
                using (RegistryKey common = Registry.LocalMachine.OpenSubKey(keyOpenedForRead, false))
                {
                    if (common != null)
                    {
                        string ownerFirstName = common.GetValue("OwnerFirstName") as string;
                        string ownerLastName = common.GetValue("OwnerLastName") as string;
                        
                        // First and last name are joined with a space and trimmed, so if both
                        // values are missing the result is an empty string rather than the
                        // default; longer names are cut to 30 characters.
                        ownerNameDefault = (ownerFirstName + " " + ownerLastName).Trim();
                        if (ownerNameDefault.Length > 30)
                            ownerNameDefault = ownerNameDefault.Substring(0, 30);
                    }
                }
            }
            catch { }
            return ownerNameDefault;
        }
        #endregion
    }
}
