using System.Windows.Controls;

namespace SOCResources.Resources
{
    /// <summary>
    /// Holds the French texts of the program in its Resources, keyed as the code looks them up.
    /// </summary>
    public partial class FrenchResource : UserControl
    {
        public FrenchResource()
        {
            InitializeComponent();
        }
    }
}
