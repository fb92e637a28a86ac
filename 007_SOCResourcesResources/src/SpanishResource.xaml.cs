using System.Windows.Controls;

namespace SOCResources.Resources
{
    /// <summary>
    /// Holds the Spanish texts of the program in its Resources, keyed as the code looks them up.
    /// </summary>
    public partial class SpanishResource : UserControl
    {
        public SpanishResource()
        {
            InitializeComponent();
        }
    }
}
