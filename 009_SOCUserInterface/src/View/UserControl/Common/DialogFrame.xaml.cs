namespace SOCUserInterface.View.UserControl.Common
{
    /// <summary>
    /// Frame of an overlay dialog: header, close button, OK and Cancel of its DialogFrameViewModel.
    /// </summary>
    public partial class DialogFrame : System.Windows.Controls.UserControl
    {
        public DialogFrame()
        {
            InitializeComponent();
        }
    }
}
