/*
 * Code-behind for a WPF user control whose constructor only loads the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace SOCUserInterface.View.UserControl.Premium
{
    /// <summary>
    /// PremiumUnityPreparationPageView.xaml 的交互逻辑
    /// </summary>
    public partial class PremiumUnityPreparationPageView : System.Windows.Controls.UserControl
    {
        public PremiumUnityPreparationPageView()
        {
            // Generated WPF method that parses the XAML and builds the control's elements.
            InitializeComponent();
        }
    }
}
