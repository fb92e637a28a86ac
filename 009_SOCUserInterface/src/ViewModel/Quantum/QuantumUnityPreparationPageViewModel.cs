using System.Windows;
using SOCResources.Resources;
using SOCUserInterface.ViewModel.Common;

namespace SOCUserInterface.ViewModel.Quantum
{
    class QuantumUnityPreparationPageViewModel : ConverterViewModelBase
    {
        public QuantumUnityPreparationPageViewModel():base(null)
        {

        }
        public override string DisplayName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Always valid; there is nothing here to check.
        /// </summary>
        internal override bool IsValid()
        {
            return true;
        }
        /// <summary>
        /// The method is used to update the information about the help content.
        /// </summary>
        /// <param name="msg">The message transfered.</param>
        public override void UpdateHelpInfo(string msg)
        {
            // Whatever msg was passed is discarded; help always comes from "PremiumUnityPage1_10",
            // or null if that key is absent or not a string.
            msg = Application.Current.Resources["PremiumUnityPage1_10"] as string;
            base.UpdateHelpInfo(msg);
        }
    }
}
