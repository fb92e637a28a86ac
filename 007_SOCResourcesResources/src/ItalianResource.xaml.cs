using System.Windows.Controls;

namespace SOCResources.Resources
{
    /// <summary>
    /// Holds the Italian texts of the program in its Resources, keyed as the code looks them up.
    /// </summary>
    public partial class ItalianResource : UserControl
    {
        public ItalianResource()
        {
            InitializeComponent();
        }
    }
}
