using System.Windows.Controls;

namespace SOCResources.Resources
{
    /// <summary>
    /// Holds the English texts of the program in its Resources, keyed as the code looks them up.
    /// </summary>
    public partial class EnglishResource : UserControl
    {
        public EnglishResource()
        {
            InitializeComponent();
        }
    }
}
