using GalaSoft.MvvmLight;

namespace SOCUserInterface.ResourceProvider
{
    /// <summary>
    /// One selectable option of a list: the localised text shown for it, the value it stands for,
    /// and whether it is selected.
    /// </summary>
    public class ElementViewModel<T> : ObservableObject
    {
        #region Data Members
        private readonly T _value;
        private bool _isSelected;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates an option showing displayName for value, not selected.
        /// </summary>
        public ElementViewModel(string displayName, T value)
        {
            DisplayName = displayName;
            _value = value;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text shown for the option.
        /// </summary>
        public string DisplayName { get; }

        /// <summary>
        /// Raises PropertyChanged when it changes.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The value the option stands for.
        /// </summary>
        public T GetValue()
        {
            return _value;
        }
        #endregion
    }
}
