/*
 * Abstract base for converter page view models. It holds the ChoiceSettings given at construction,
 * tracks whether the page is the current one, and requires subclasses to supply a display name and
 * a validity check. Help text is forwarded through the MVVM Light messenger.
 */
using SOCConverterCore;
using SOCUserInterface.Utilities;
using GalaSoft.MvvmLight;

namespace SOCUserInterface.ViewModel.Common
{
    public abstract class ConverterViewModelBase : ViewModelBase

    {
        private readonly ChoiceSettings _settings;

        private bool _isCurrentPage;

        protected ConverterViewModelBase(ChoiceSettings settings)
        {
            _settings = settings;
        }

        public ChoiceSettings Settings
        {
            get { return _settings; }
        }

        public bool IsCurrentPage
        {
            get
            {
                return _isCurrentPage;
            }
            set
            {
                // Assigning the same value again raises no PropertyChanged notification, so bound
                // views refresh only on a real change.
                if (value == _isCurrentPage) return;
                _isCurrentPage = value;
                RaisePropertyChanged("IsCurrentPage");
            }
        }

        public abstract string DisplayName { get; }

        internal abstract bool IsValid();

        public virtual void UpdateHelpInfo(string msg)
        {
            // The PreparationPhaseFrameViewModel type is used as the messenger token, so only
            // string recipients registered with that token receive the help text.
            MessengerInstance.Send(msg, typeof(PreparationPhaseFrameViewModel));
        }
    }
}
