namespace SOCUserInterface.View.UserControl.Common
{
    /// <summary>
    /// Host of the wizard (ConverterHostViewModel): shows the current page through the page
    /// templates, with the Previous and Next buttons.
    /// </summary>
    public partial class ConverterViewHost : System.Windows.Controls.UserControl
    {
        public ConverterViewHost()
        {
            InitializeComponent();
        }
    }
}
