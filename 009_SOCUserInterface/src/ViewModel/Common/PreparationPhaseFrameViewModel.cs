/*
 * Holds one text, InfoDescription, which any sender can replace through the messenger; each
 * replacement raises a change notification so a bound view refreshes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using SOCResources;
using System.Windows;

namespace SOCUserInterface.ViewModel.Common
{
    public class PreparationPhaseFrameViewModel : ViewModelBase
    {
        private string infoDescription = "";

        public PreparationPhaseFrameViewModel()
        {
            // Only string messages sent with this class's type as the token arrive here; other
            // string messages go elsewhere.
            this.MessengerInstance.Register<string>(this, typeof(PreparationPhaseFrameViewModel), (obj) => { UpdateInformation(obj); });
        }

        private void UpdateInformation(string obj)
        {
            InfoDescription = obj;
        }

        public string InfoDescription
        {
            get
            {
                return this.infoDescription;
            }

            set
            {
                this.infoDescription = value;
                RaisePropertyChanged("InfoDescription");
            }
        }
    }
}
