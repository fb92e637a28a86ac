using System.ComponentModel;
using System.Windows;
using SOCResources.Resources;
using SOCUserInterface.ViewModel.Common;
using SOCUtility.Common;
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Controls;

namespace SOCUserInterface.ViewModel.Quantum
{
    /// <summary>
    /// This class implements our model for the Quantum non-Unity preparation page
    /// </summary>
    class QuantumNonUnityPreparationPage1ViewModel : ConverterViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the QuantumNonUnityPreparationPage1ViewModel class.
        /// </summary>
        public QuantumNonUnityPreparationPage1ViewModel()
            : base(null)
        {

        }

        /// <summary>
        /// Returns an empty name rather than null.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Always valid; the page holds no input to check.
        /// </summary>
        internal override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Ignores the incoming msg and always shows the "PremiumPL7Page1_6" resource; if that key
        /// is missing or not a string, null reaches the base.
        /// </summary>
        public override void UpdateHelpInfo(string msg)
        {
            msg = Application.Current.Resources["PremiumPL7Page1_6"] as string;
            base.UpdateHelpInfo(msg);
        }    
    }
}
