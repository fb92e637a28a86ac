using System.Windows.Controls;

namespace SOCResources.Resources
{
    /// <summary>
    /// Holds the German texts of the program in its Resources, keyed as the code looks them up.
    /// </summary>
    public partial class GermanResource : UserControl
    {
        public GermanResource()
        {
            InitializeComponent();
        }
    }
}
