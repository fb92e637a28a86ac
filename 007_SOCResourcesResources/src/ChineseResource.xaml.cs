using System.Windows.Controls;

namespace SOCResources.Resources
{
    /// <summary>
    /// Holds the Chinese texts of the program in its Resources, keyed as the code looks them up.
    /// </summary>
    public partial class ChineseResource : UserControl
    {
        public ChineseResource()
        {
            InitializeComponent();
        }
    }
}
