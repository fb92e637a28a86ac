/*
 * Moves keyboard focus to OpenButton each time the control is loaded, so the user can act on it
 * without clicking first.
 */
using System.Windows;

namespace SOCUserInterface.View.UserControl.Common
{
   /// <summary>
   /// Interaction logic for AnalyzeView.xaml
   /// </summary>
   public partial class AnalyzeView : System.Windows.Controls.UserControl
   {
      public AnalyzeView()
      {
         InitializeComponent();
         Loaded += AnalyzePageView_Loaded;
      }

      private void AnalyzePageView_Loaded(object sender, RoutedEventArgs e)
      {
         OpenButton.Focus();
      }
   }
}
