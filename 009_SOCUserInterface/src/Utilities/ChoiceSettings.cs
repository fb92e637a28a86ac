/*
 * Holds the conversion type the user picked as a single enum value; the setter writes the field
 * only when the value differs, so repeated assignments of the same value change nothing.
 */
using SOCUtility.Constants;

namespace SOCUserInterface.Utilities
{
    public class ChoiceSettings
    {
        EnumConstants.SupportedLegacyProjectTypes _selectedLegacyProjectTypes;
        public EnumConstants.SupportedLegacyProjectTypes SelectedLegacyProjectTypes
        {
            get
            {
                return _selectedLegacyProjectTypes;
            }
            set
            {
                if (_selectedLegacyProjectTypes != value)
                {
                    _selectedLegacyProjectTypes = value;
                }
            }
        }
    }
}
