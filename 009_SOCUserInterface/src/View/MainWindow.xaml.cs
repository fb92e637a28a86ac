/*
 * The main window shrinks itself for small screens, registers its content, dialogs and mask with
 * DialogDisplay, and controls how the application closes. A close request is refused while any of
 * four configuration or progress dialogs is visible. Otherwise the application shuts down only
 * when the "IsOutputSaved" application resource is true. If it is not, the close is cancelled and
 * the MainViewModel is asked to handle it. Pressing F1 opens the help topic that HelpInfoProvider
 * names.
 */
using SOCUserInterface.Utilities;
using SOCUserInterface.View.UserControl.Common;
using SOCUserInterface.View.UserControl.Premium;
using SOCUserInterface.View.UserControl.Quantum;
using SOCUserInterface.ViewModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.Forms.MessageBox;

namespace SOCUserInterface.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Sizing runs in the constructor, so the window already has its final size when it is
            // first shown.
            AdjustScreenForLowerResolution();
            UpdateDialogInfo();
            Closing += new CancelEventHandler(MainWindow_Closing);
            this.WindowState = WindowState.Normal;
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Only these four of the seven registered dialogs block closing; ReportCard,
            // InProgressDialog and AdjustDialog do not.
            if ((RioToEioSelectionDialog.Visibility == Visibility.Visible) ||
                (QuantumHardwareConfigurationDialog.Visibility == Visibility.Visible) ||
                (PremiumHardwareConfigurationDialog.Visibility == Visibility.Visible) ||
                ProgressIndicatorDialog.Visibility == Visibility.Visible)
            {
                e.Cancel = true;
            }
            else
            {
                // The resource must hold a boxed bool; a missing entry or a value of another type
                // makes this cast throw.
                if ((bool) System.Windows.Application.Current.Resources["IsOutputSaved"] == true)
                {
                    System.Windows.Application.Current.Shutdown();
                }
                else
                {
                    // The close is cancelled first; if DataContext is not a MainViewModel, the
                    // window simply stays open.
                    e.Cancel = true;

                    MainViewModel vm = DataContext as MainViewModel;
                    if (vm != null)
                    {
                        vm.CloseAppScreen();
                    }
                }
            }
        }

        private void UpdateDialogInfo()
        {
            DialogDisplay.ContentList.Add(mainContent);
            DialogDisplay.DialogList.Add(ReportCard);
            DialogDisplay.DialogList.Add(InProgressDialog);
            DialogDisplay.DialogList.Add(ProgressIndicatorDialog);
            DialogDisplay.DialogList.Add(AdjustDialog);
            DialogDisplay.DialogList.Add(RioToEioSelectionDialog);
            DialogDisplay.DialogList.Add(QuantumHardwareConfigurationDialog);
            DialogDisplay.DialogList.Add(PremiumHardwareConfigurationDialog);
            DialogDisplay.Mask.Add(mask);
        }

        private void AdjustScreenForLowerResolution()
        {
            var width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            var height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            // Example: a 1024x768 screen gives a width of 960 and a height of 585, while a
            // 1280x1024 screen keeps the XAML size.
            if (width <= 1024)
            {
                var screenWidth = 960;
                this.Width = screenWidth;
            }

            if (height <= 800)
            {
                var screenHeight = 585;
                this.Height = screenHeight;
            }
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // The help path is built on every key press, even though only F1 uses it.
            string helpFileName = System.Windows.Application.Current.Resources["HelpFileName"] as string; 
            string helpFileRelativePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\Zallanex Electric\\Unity M580 Application Converter\\Documents\\Help\\" + helpFileName;
                
            if (e.Key == Key.F1)
            {
                System.Windows.Forms.Help.ShowHelp(null, helpFileRelativePath, System.Windows.Forms.HelpNavigator.Topic, HelpInfoProvider.GetHelpPageName());
            }
        }
    }

}
