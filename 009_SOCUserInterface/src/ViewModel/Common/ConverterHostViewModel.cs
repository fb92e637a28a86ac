/*
 * Runs a conversion wizard whose page view models are built once, and moves between those pages
 * when the Next and Previous commands run. Next picks the following page from the current index
 * and, on the selection page, from the chosen conversion type. It pushes each page it leaves onto
 * a history stack, and Previous pops that stack to go back. Each move also updates the progress
 * value, the button and label visibilities, and a shared "Next" string resource that switches
 * between the Start, Next1 and Finish captions. Messenger registrations let other view models
 * change the Next button state, the captions and the saved-output flag.
 */
using SOCResources;
using SOCUserInterface.Utilities;
using SOCUserInterface.View.UserControl.Common;
using SOCUserInterface.ViewModel.Premium;
using SOCUserInterface.ViewModel.Quantum;
using SOCUtility;
using SOCUtility.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using SOCUtility.Interfaces;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// ViewModel for the ConverterHost 
    /// </summary>
    public class ConverterHostViewModel : ViewModelBase, IDisposable
    {
        #region Progress
        #region Progress Phases
        /// <summary>
        /// Gets the "Welcome to the tool..." phase progress (First step of the wizard).
        /// </summary>
        public double WelcomePhaseProgress { get; private set; }

        /// <summary>
        /// Gets the "Select conversion tool type..." phase progress.
        /// </summary>
        public double SelectPhaseProgress { get; private set; } = 5;

        /// <summary>
        /// Gets the Pl7 Tool Preparation phase progress.
        /// </summary>
        public double PreparePhaseProgress { get; private set; } = 30;

        /// <summary>
        /// Gets the analyzing phase progress.
        /// </summary>
        public double AnalyzePhaseProgress { get; private set; } = 55;

        /// <summary>
        /// Gets the converting phase progress (Last step of the wizard).
        /// </summary>
        public double ConvertPhaseProgress { get; private set; } = 80;
        #endregion Progress Phases
        #endregion

        #region Private Members

        /// <summary>
        /// Backs ProgressIndicatorVisibility. It is a GridLength, so a bound view can use it as a
        /// row or column size rather than a Visibility value.
        /// </summary>
        GridLength _progressIndicatorVisibility;
        /// <summary>
        /// Returned by CanMoveToNextPage. It starts true, and the navigation code only ever sets it
        /// back to true.
        /// </summary>
        private bool _nextCommandState = true;
        /// <summary>
        /// Selects the caption written into the "Next" resource: 1 gives Start, 2 gives Next1 and 4
        /// gives Finish. Any other value leaves the resource unchanged.
        /// </summary>
        private int _currentProgressStep = 1;
        /// <summary>
        /// Gates MoveToPreviousPage. It starts false and is false again on the welcome page, which
        /// keeps Peek from running while the history stack is empty.
        /// </summary>
        bool _previousCommandState;
        /// <summary>
        /// The one ChoiceSettings instance shared with the selection, analyze and convert pages
        /// through CreatePages.
        /// </summary>
        private readonly ChoiceSettings _settings;
        /// <summary>
        /// Holds the current page.
        /// </summary>
        private ConverterViewModelBase _currentPage;

        /// <summary>
        /// Holds all pages.
        /// </summary>
	    private ReadOnlyCollection<ConverterViewModelBase> _pages;

        /// <summary>
        /// Backs ResetVisibility. It is hidden on the welcome page and shown from the first Next
        /// onward.
        /// </summary>
        private Visibility _resetVisibility;

        private Visibility _nextVisibility;
        /// <summary>
        /// Starts hidden. Navigation shows it only on the analyze and convert pages.
        /// </summary>
        private Visibility _fileNameLabelVisibility = Visibility.Hidden;
        private Visibility _previousVisibility;
        /// <summary>
        /// Starts hidden so the progress bar does not appear on the welcome page.
        /// </summary>
        private Visibility _progressBarVisibility = Visibility.Hidden;
        private bool _nextButtonIsEnabled=true;
        /// <summary>
        /// Kept separately from the page list so that Dispose can reach the convert page.
        /// </summary>
        private ConvertViewModel _convertViewModel;
        private WelcomePageViewModel _welcomePage;
        /// <summary>
        /// Kept so that MoveToNextPage can read ComboSelectIndex when choosing the page after the
        /// selection page.
        /// </summary>
        private SelectConversionTypePageViewModel _selectConversionTypePage;
        private PremiumPL7PreparationPage1ViewModel _premiumPl7PreparationPage1;
        private PremiumPL7PreparationPage1StdViewModel _premiumPl7PreparationPage1Std;
        private PremiumUnityPreparationPageViewModel _premiumUnityPreparationPage;
        private PremiumUnityPreparationPageStdViewModel _premiumUnityPreparationPageStd;
        private QuantumNonUnityPreparationPage1ViewModel _quantumNonUnityPreparationPage1;
        private QuantumUnityPreparationPageViewModel _quantumUnityPreparationPage;
        /// <summary>
        /// Starts as the "NoFileSelected" resource string in the constructor.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Collapsed on the welcome page. Any Next or Previous move that ends away from page 0
        /// makes it visible.
        /// </summary>
        private Visibility _customizedProgressBarGridVisibility = Visibility.Collapsed;
        /// <summary>
        /// Holds one of the phase progress constants: 0, 5, 30, 55 or 80.
        /// </summary>
        private double _pageNavigationProgress;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Created in CreatePages with the shared settings. It sits at index 6 of Pages.
        /// </summary>
        public AnalyzeViewModel AnalyzeViewModel { get; set; }

        /// <summary>
        /// Page indices in the order they were left. The top entry is the page that Previous
        /// returns to. For example, after the welcome page, the selection page with combo index 1,
        /// and the PL7 page, it holds 0, 1, 2.
        /// </summary>
        private Stack<int> PagesTraversalHistory { get; }

        /// <summary>
        /// Bound progress value. It is written only through SetPageNavigationProgress, which maps a
        /// page index to a phase constant.
        /// </summary>
        public double PageNavigationPogress
        {
            get => _pageNavigationProgress;
            set
            {
                _pageNavigationProgress = value;
                RaisePropertyChanged(nameof(PageNavigationPogress));
            }
        }

        /// <summary>
        /// Hidden on the welcome page and shown once the wizard moves past it.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get => _progressBarVisibility;
            set
            {
                _progressBarVisibility = value;
                RaisePropertyChanged(nameof(ProgressBarVisibility));
            }
        }

        /// <summary>
        /// Shown together with the progress bar. Returning to page 0 collapses it again.
        /// </summary>
        public Visibility CustomizedProgressBarGridVisibility
        {
            get => _customizedProgressBarGridVisibility;
            set
            {
                _customizedProgressBarGridVisibility = value;
                RaisePropertyChanged(nameof(CustomizedProgressBarGridVisibility));
            }
        }

        /// <summary>
        /// Constructor for the ConverterHostViewModel.
        /// </summary>
        public ConverterHostViewModel()
        {
            // Language changes are sent with this type as the token, and the handler rewrites the
            // "Next" caption so it follows the new language resources.
            MessengerInstance.Register<SOCResources.Resources.SupportedLanguage>(this, typeof(ConverterHostViewModel), param =>
            {
                UpdateResourceOnCurrentProgress();
            });

            // Other view models send a bool on this token to enable or disable Next. This is how
            // the analyze and convert pages re-enable the button, since navigation disables it
            // when they are entered.
            MessengerInstance.Register<bool>(this, "UpdateNextButtonEnableState", param
                => { UpdateNextButtonState(param); });

            // String notifications from the dialog frame go to UpdateFlags. Only
            // "HandlePostCancelClicked" has an effect.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel), param
                => { UpdateFlags(param); });

            PagesTraversalHistory = new Stack<int>();

            // Runs before CurrentPage is assigned, which is why UpdateResourceOnCurrentProgress
            // uses a null-conditional call.
            UpdateResourceOnCurrentProgress();

            AboutButtonCommand = new RelayCommand(AboutButtonCommandToStart, CanAboutButtonCommandToStart);
            HelpButtonCommand = new RelayCommand(HelpButtonCommandToStart, CanHelpButtonCommandToStart);
            NextCommand = new RelayCommand(MoveToNextPage, CanMoveToNextPage);
            PreviousCommand = new RelayCommand(MoveToPreviousPage);
            // Must be assigned before Pages is first read on the next line, because CreatePages
            // passes _settings to the select, analyze and convert pages.
            _settings = new ChoiceSettings();
            // The first read of Pages builds the page list lazily. Assigning index 0 shows the
            // welcome page.
            CurrentPage = Pages[0];
            ResetVisibility = Visibility.Hidden;
            PreviousVisibility = Visibility.Hidden;
            _fileName = Application.Current.Resources["NoFileSelected"] as string;
        }

        /// <summary>
        /// Copies the caption for the current step into the shared "Next" resource, then refreshes
        /// the current page's help text. With step 2, for example, "Next" receives the value of
        /// "Next1".
        /// </summary>
        private void UpdateResourceOnCurrentProgress()
        {
            switch (_currentProgressStep)
            {
                case 1:
                    Application.Current.Resources["Next"] = Application.Current.Resources["Start"];
                    break;

                case 2:
                    Application.Current.Resources["Next"] = Application.Current.Resources["Next1"];
                    break;

                case 4:
                    Application.Current.Resources["Next"] = Application.Current.Resources["Finish"];
                    break;
            }
            CurrentPage?.UpdateHelpInfo(String.Empty);
        }

        /// <summary>
        /// Marks the output as saved, so that ProjectSaved returns true and finishing or going back
        /// no longer opens the save dialog.
        /// </summary>
        private void UpdateFlags(string param)
        {
            if (StringUtility.IsEqual(param, "HandlePostCancelClicked"))
            {
                Application.Current.Resources["IsOutputSaved"] = true;
            }
        }


        private void UpdateNextButtonState(bool param)
        {
            NextButtonIsEnabled = param;
        }

        /// <summary>
        /// Each read creates a new black brush.
        /// </summary>
        private Brush NonselectedTextBrush
        {
            get
            {
                return new SolidColorBrush(Colors.Black);
            }
        }

        /// <summary>
        /// Each read creates a new white brush.
        /// </summary>
        private Brush SelectedTextBrush
        {
            get
            {
                return new SolidColorBrush(Colors.White);
            }
        }

        #endregion Public Properties

        #region Commands

        #region RelayCommmand

        #region About Button

        public RelayCommand HelpButtonCommand { get; set; }
        private bool CanHelpButtonCommandToStart()
        {
            return true;
        }

        private void HelpButtonCommandToStart()
        {
            // Opens the help file with no parent control.
            System.Windows.Forms.Help.ShowHelp(null, "sample.chm");
        }

        public RelayCommand AboutButtonCommand { get; set; }
        private bool CanAboutButtonCommandToStart()
        {
            return true;
        }

        private void AboutButtonCommandToStart()
        {
        }

        #endregion About Button

        #region Reset Button
        /// <summary>
        /// Gets the command that used to call the ResetToStart function
        /// </summary>
        public RelayCommand ResetCommand { get; set; }
        /// <summary>
        /// True on any page except the welcome page at index 0.
        /// </summary>
        private bool CanResetToStart()
        {
            return CurrentPageIndex != 0;
        }
        #endregion Reset Button

        #region Next Button
        public RelayCommand NextCommand { get; set; }

        private bool CanMoveToNextPage()
        {
            return _nextCommandState;
        }

        /// <summary>
        /// Advances the wizard according to the current index. From page 1 the target comes from
        /// the combo selection: 0 goes to page 3, 1 to 2, 2 to 5, 3 to 4, and 4 to 7 go straight to
        /// analyze at 6. Preparation pages 2 to 5 lead to 6, 6 leads to 7, and Next on 7 finishes.
        /// </summary>
        private void MoveToNextPage()
        {
            if (CanMoveToNextPage())
            {
                // The expiry check runs on every Next. If the string does not parse as a date, the
                // check is skipped. A date earlier than now shows a warning and then ends the
                // process with exit code 0.
                if (DateTime.TryParse(SOCResources.Resources.CurrentLanguage.GSEExpirartionDate, out var currentDateTime))
                {
                    if (currentDateTime < DateTime.Now)
                    {
                        MessageBox.Show(
                            SOCResources.Resources.ResourceLoader.GetResourceStringValue("LicenseExpiredValidation"),
                            SOCResources.Resources.ResourceLoader.GetResourceStringValue("LicenseNotice"),
                            MessageBoxButton.OK, MessageBoxImage.Warning);

                        Environment.Exit(0);
                    }
                }

                // Set before branching so the caption becomes Next1. The branches for the analyze
                // and convert pages then override it with 4.
                _currentProgressStep = 2;

                ProgressBarVisibility = Visibility.Visible;

                ResetVisibility = Visibility.Visible;

                FileNameLabelVisibility = Visibility.Hidden;

                // These four visibility changes happen before the index checks, so they apply even
                // when no branch below moves the page.
                CustomizedProgressBarGridVisibility = Visibility.Visible;

                // Moves to next page
                if (CurrentPageIndex == 0)
                {
                    // Each branch pushes the index it leaves before changing CurrentPage, because
                    // CurrentPageIndex is read from CurrentPage.
                    PagesTraversalHistory.Push(CurrentPageIndex);

                    NextButtonIsEnabled = true;
                    PreviousVisibility = Visibility.Visible;
                    _previousCommandState = true;
                    CurrentPage = Pages[1];
                    SetPageNavigationProgress(1);
                }
                else if (CurrentPageIndex == 1 &&
                         _selectConversionTypePage.ComboSelectIndex == 0)
                {
                    PagesTraversalHistory.Push(CurrentPageIndex);
                    NextButtonIsEnabled = true;
                    PreviousVisibility = Visibility.Visible;
                    CurrentPage = Pages[3];
                    _previousCommandState = true;
                    SetPageNavigationProgress(3);
                }
                else if (CurrentPageIndex == 1 &&
                         _selectConversionTypePage.ComboSelectIndex == 1)
                {
                    PagesTraversalHistory.Push(CurrentPageIndex);
                    NextButtonIsEnabled = true;
                    PreviousVisibility = Visibility.Visible;
                    CurrentPage = Pages[2];
                    _previousCommandState = true;
                    SetPageNavigationProgress(2);
                }
                else if (CurrentPageIndex == 1 &&
                         _selectConversionTypePage.ComboSelectIndex == 2)
                {
                    PagesTraversalHistory.Push(CurrentPageIndex);
                    NextButtonIsEnabled = true;
                    PreviousVisibility = Visibility.Visible;
                    CurrentPage = Pages[5];
                    _previousCommandState = true;
                    SetPageNavigationProgress(5);
                }
                else if (CurrentPageIndex == 1 &&
                         _selectConversionTypePage.ComboSelectIndex == 3)
                {
                    PagesTraversalHistory.Push(CurrentPageIndex);
                    NextButtonIsEnabled = true;
                    PreviousVisibility = Visibility.Visible;
                    CurrentPage = Pages[4];
                    _previousCommandState = true;
                    SetPageNavigationProgress(4);
                }
                else if (CurrentPageIndex == 1 )
                {
                    if (_selectConversionTypePage.ComboSelectIndex == 4 || _selectConversionTypePage.ComboSelectIndex == 5 ||
                        _selectConversionTypePage.ComboSelectIndex == 6 || _selectConversionTypePage.ComboSelectIndex == 7)
                    {
                        // Signals analyze listeners with false before showing page 6. Next stays
                        // disabled until an "UpdateNextButtonEnableState" message enables it
                        // again.
                        Messenger.Default.Send<bool>(false, "UpdateUIAfterAnalyze");

                        PagesTraversalHistory.Push(CurrentPageIndex);
                        PreviousVisibility = Visibility.Visible;
                        FileNameLabelVisibility = Visibility.Visible;
                        NextButtonIsEnabled = false;
                        CurrentPage = Pages[6];
                        SetPageNavigationProgress(6);
                    }
                }
                else if (CurrentPageIndex == 2 || CurrentPageIndex == 3 || CurrentPageIndex == 5 || CurrentPageIndex == 4)
                {
                    Messenger.Default.Send<bool>(false, "UpdateUIAfterAnalyze");

                    PagesTraversalHistory.Push(CurrentPageIndex);
                    PreviousVisibility = Visibility.Visible;
                    FileNameLabelVisibility = Visibility.Visible;
                    NextButtonIsEnabled = false;
                    CurrentPage = Pages[6];
                    SetPageNavigationProgress(6);
                }
                // analyze
                else if (CurrentPageIndex == 6)
                {
                    // Passes the utility's variable sizing information to recipients registered
                    // with the AdjustVariableSizeContentViewModel token, then resets the
                    // conversion UI before the convert page opens.
                    Messenger.Default.Send(SOCUtilityManager.GetSOCUtility().VariableSizingInformation, typeof(AdjustVariableSizeContentViewModel));
                    Messenger.Default.Send<bool>(false, "UpdateUIAfterConversion");
                    // Step 4 makes the caption read Finish on the convert page.
                    _currentProgressStep = 4;

                    PagesTraversalHistory.Push(CurrentPageIndex);
                    FileNameLabelVisibility = Visibility.Visible;
                    CurrentPage = Pages[7];
                    _nextCommandState = true;
                    _previousCommandState = true;
                    NextButtonIsEnabled = false;
                    PreviousVisibility = Visibility.Visible;
                    SetPageNavigationProgress(7);
                }

                else if (CurrentPageIndex == 7)
                {
                    _currentProgressStep = 4;
                    HandleFinishButtonClicked();
                }

                // Runs after every branch, so the caption always matches the step chosen above.
                UpdateResourceOnCurrentProgress();
            }
        }

        /// <summary>
        /// The cast requires the "IsOutputSaved" resource to already hold a bool.
        /// </summary>
        private bool ProjectSaved()
        {
            return (bool)Application.Current.Resources["IsOutputSaved"];
        }

        /// <summary>
        /// Does nothing when there is no main window.
        /// </summary>
        private static void PerformAppClose()
        {
            if(Application.Current.MainWindow != null)
                Application.Current.MainWindow.Close();
        }
        /// <summary>
        /// Closes the application only when the output is saved. Otherwise it sets
        /// "IsWindowClosing" to true and opens the save dialog instead. That flag tells the save
        /// dialog the request came from finishing, while leaving the convert page sets it to false.
        /// </summary>
        private void HandleFinishButtonClicked()
        {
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

        /// <summary>
        /// Maps a page index to its phase progress. For example, 4 gives PreparePhaseProgress,
        /// which is 30, and 7 gives 80. Indices outside 0 to 7 leave the value unchanged.
        /// </summary>
        public void SetPageNavigationProgress(int pageIndex)
        {
            switch (pageIndex)
            {
                case 0:
                    PageNavigationPogress = WelcomePhaseProgress;
                    break;
                case 1:
                    PageNavigationPogress = SelectPhaseProgress;
                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                    PageNavigationPogress = PreparePhaseProgress;
                    break;
                case 6:
                    PageNavigationPogress = AnalyzePhaseProgress;
                    break;
                case 7:
                    PageNavigationPogress = ConvertPhaseProgress;
                    break;
            }
        }

        #endregion Next Button

        #region Previous Button

        /// <summary>
        /// Created without a CanExecute delegate, so MoveToPreviousPage checks
        /// CanMoveToPreviousPage itself.
        /// </summary>
        public RelayCommand PreviousCommand { get; set; }
        private bool CanMoveToPreviousPage()
        {
            return _previousCommandState;
        }

        /// <summary>
        /// Bound enable state of Next. It is separate from _nextCommandState, which is what the
        /// command's CanExecute reads.
        /// </summary>
        public bool NextButtonIsEnabled
        {
            get => _nextButtonIsEnabled;
            set
            {
                _nextButtonIsEnabled = value;
                RaisePropertyChanged("NextButtonIsEnabled");
            }
        }

        /// <summary>
        /// Returns to the page on top of the history stack and restores the visibilities and
        /// caption for that page. A return to page 0 resets the wizard to its start state.
        /// </summary>
        private void MoveToPreviousPage()
        {
            if (CanMoveToPreviousPage())
            {
                // Resets the step to 2 so that leaving the convert page drops the Finish caption.
                // Page 0 lowers it to 1 below.
                _currentProgressStep = 2;              

                // Peeks instead of popping so that a blocked move leaves the history unchanged.
                var pageNumber = PagesTraversalHistory.Peek();

                // A 6 on top means the current page is the convert page. If the output is unsaved,
                // the save dialog opens with "IsWindowClosing" false, and the wizard stays on the
                // convert page.
                if (pageNumber == 6 && !ProjectSaved())
                {
                    Application.Current.Resources["IsWindowClosing"] = false;

                    DialogDisplay.Display(typeof(SaveDialogBox));
                    return;
                }

                 
                // Pops only after the save check has passed, so each stack entry is used exactly
                // once.
                pageNumber = PagesTraversalHistory.Pop();

                CustomizedProgressBarGridVisibility = Visibility.Visible;

                // Enabled on every backward move, including a return to the analyze page, whose
                // forward entry disables it.
                NextButtonIsEnabled = true;

                CurrentPage = Pages[pageNumber];
                SetPageNavigationProgress(pageNumber);

                // Any page other than the welcome page keeps Next and the progress bar visible.
                if (pageNumber > 0)
                {
                    NextVisibility = Visibility.Visible;
                    ProgressBarVisibility = Visibility.Visible;
                    _nextCommandState = true;
                }
                
                // Welcome page: this restores the Start caption and hides the progress controls.
                // It also sets _previousCommandState to false, which blocks Previous while the
                // history stack is empty.
                if (pageNumber == 0)
                {
                    _currentProgressStep = 1;
                    UpdateResourceOnCurrentProgress();
                    CustomizedProgressBarGridVisibility = Visibility.Collapsed;

                    PreviousVisibility = Visibility.Hidden;
                    ProgressBarVisibility = Visibility.Hidden;
                    _previousCommandState = false;
                }

                // The file name label is shown only when returning to the analyze page, and the
                // conversion UI is reset at the same time.
                if (pageNumber == 6)
                {
                    FileNameLabelVisibility = Visibility.Visible;
                    Messenger.Default.Send<bool>(false, "UpdateUIAfterConversion");
                }
                else
                {
                    FileNameLabelVisibility = Visibility.Hidden;
                }
                // Refreshes the caption for every return. This call repeats the one made in the
                // page 0 branch.
                UpdateResourceOnCurrentProgress();
            }
        }

        #endregion Previous Button

        #endregion RelayCommmand

        #region Properties

        /// <summary>
        /// Gets visibility of reset button
        /// </summary>
        public Visibility ResetVisibility
        {
            get => _resetVisibility;
            set
            {
                _resetVisibility = value;
                RaisePropertyChanged("ResetVisibility");
            }
        }

        /// <summary>
        /// Gets _progress indicator visibility in the progress bar
        /// </summary>
        public GridLength ProgressIndicatorVisibility
        {
            get => _progressIndicatorVisibility;
            set
            {
                _progressIndicatorVisibility = value;
                RaisePropertyChanged("ProgressIndicatorVisibility");
            }
        }

        /// <summary>
        /// Gets  visibility of next button
        /// </summary>
        public Visibility NextVisibility
        {
            get => _nextVisibility;
            set
            {
                _nextVisibility = value;
                RaisePropertyChanged("NextVisibility");
            }
        }

        /// <summary>
        /// Gets visibility of previous button
        /// </summary>
        public Visibility PreviousVisibility
        {
            get => _previousVisibility;
            set
            {
                _previousVisibility = value;
                RaisePropertyChanged("PreviousVisibility");
            }
        }

        /// <summary>
        /// Gets the visibility of the file name label
        /// </summary>
        public Visibility FileNameLabelVisibility
        {
            get => _fileNameLabelVisibility;
            set
            {
                _fileNameLabelVisibility = value;
                RaisePropertyChanged("FileNameLabelVisibility");
            }
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                RaisePropertyChanged("FileName");
            }
        }

        /// <summary>
        /// Gets the user choices container of the wizard.
        /// </summary>
        public ChoiceSettings Settings => _settings;

        /// <summary>
        /// Gets or sets the selected page.
        /// </summary>
        public ConverterViewModelBase CurrentPage
        {
            get => _currentPage;
            private set
            {
                if (value == _currentPage)
                    return;

                if (_currentPage != null)
                    _currentPage.IsCurrentPage = false;

                _currentPage = value;
                // Tells HelpInfoProvider the index of the new page within Pages.
                HelpInfoProvider.ActivePageIndex = Pages.IndexOf(_currentPage);

                if (_currentPage != null)
                    _currentPage.IsCurrentPage = true;

                // Also raises IsOnLastPage, because that value depends on CurrentPage.
                RaisePropertyChanged("CurrentPage");
                RaisePropertyChanged("IsOnLastPage");
                CurrentPage.UpdateHelpInfo(String.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating if the wizard is currently on the last page.
        /// </summary>
        public bool IsOnLastPage => CurrentPageIndex == Pages.Count - 1;

        /// <summary>
        /// Gets a read-only collection of the available wizard pages.
        /// </summary>
        public ReadOnlyCollection<ConverterViewModelBase> Pages
        {
            get
            {
                {
                    // Builds the pages on first access, so the constructor's read of Pages[0]
                    // triggers creation.
                    if (_pages == null) { CreatePages(); }

                    return _pages;
                }
            }
        }

        /// <summary>
        /// Creates the collection of available wizard pages.
        /// </summary>
        [DebuggerStepThrough]
        private void CreatePages()
        {
            _welcomePage = new WelcomePageViewModel();
            AnalyzeViewModel = new AnalyzeViewModel(_settings);
            _convertViewModel = new ConvertViewModel(_settings);
            _selectConversionTypePage = new SelectConversionTypePageViewModel(Settings);
            _premiumPl7PreparationPage1 = new PremiumPL7PreparationPage1ViewModel();
            _premiumPl7PreparationPage1Std = new PremiumPL7PreparationPage1StdViewModel();
            _premiumUnityPreparationPage = new PremiumUnityPreparationPageViewModel();
            _premiumUnityPreparationPageStd = new PremiumUnityPreparationPageStdViewModel();
            _quantumNonUnityPreparationPage1 = new QuantumNonUnityPreparationPage1ViewModel();
            _quantumUnityPreparationPage = new QuantumUnityPreparationPageViewModel();

            var pages = new List<ConverterViewModelBase>();
            // The "Lite" and "Standard" lists differ only at indices 2 and 3, which hold the
            // premium preparation pages. For any other tool type the list stays empty.
            if (SOCResources.Resources.CurrentLanguage.ConverterToolType == "Lite")
            {
                pages = new List<ConverterViewModelBase>
                {
                    _welcomePage,
                    _selectConversionTypePage,
                    _premiumPl7PreparationPage1,
                    _premiumUnityPreparationPage,
                    _quantumNonUnityPreparationPage1,
                    _quantumUnityPreparationPage,
                    AnalyzeViewModel,
                    _convertViewModel
                };
            }
            else if (SOCResources.Resources.CurrentLanguage.ConverterToolType == "Standard")
            {
                pages = new List<ConverterViewModelBase>
                {
                    _welcomePage,
                    _selectConversionTypePage,
                    _premiumPl7PreparationPage1Std,
                    _premiumUnityPreparationPageStd,
                    _quantumNonUnityPreparationPage1,
                    _quantumUnityPreparationPage,
                    AnalyzeViewModel,
                    _convertViewModel
                };
            }

            // The index positions in these lists are the numbers the navigation methods and
            // SetPageNavigationProgress rely on.
            _pages = new ReadOnlyCollection<ConverterViewModelBase>(pages);
        }

        /// <summary>
        /// Position of CurrentPage in Pages, or -1 if it is not in the list.
        /// </summary>
        private int CurrentPageIndex
        {
            get
            {
                return Pages.IndexOf(CurrentPage);
            }

        }


        #endregion Properties
        #endregion Commands

        #region Dispose Operations

        /// <summary>
        /// Disposes through the virtual overload and suppresses finalization for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the convert page is disposed, whatever the value of the disposing argument.
            _convertViewModel.Dispose();
        }

        #endregion
    }
}
