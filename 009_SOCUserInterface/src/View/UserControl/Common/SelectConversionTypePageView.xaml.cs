namespace SOCUserInterface.View.UserControl.Common
{
    /// <summary>
    /// Wizard page 1 (SelectConversionTypePageViewModel): the choice of the conversion type.
    /// </summary>
    public partial class SelectConversionTypePageView : System.Windows.Controls.UserControl
    {
        public SelectConversionTypePageView()
        {
            InitializeComponent();
        }
    }
}
