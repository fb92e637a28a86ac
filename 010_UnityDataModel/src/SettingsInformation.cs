namespace UnityDataModel
{
    /// <summary>
    /// Settings Information
    /// </summary>
    public class SettingsInformation : UnityDataModelInterfaces.ISettingsInformation
    {
        /// <summary>
        /// Added Constructor
        /// </summary>
        public SettingsInformation()
        {
            
        }

        /// <summary>
        /// Parameter for allowing nested comments during convertion
        /// </summary>
        public string AllowNestedComments { get; private set; }=string.Empty;
        
        /// <summary>
        /// Setting the user configured parameters
        /// </summary>
        /// <param name="settingName"></param>
        /// <param name="settingValue"></param>
        public void SetSettingsValue(string settingName, string settingValue)
        {
            // Only the exact, case-sensitive name "nestedComment" is recognised; other names are
            // silently ignored.
            if (settingName == "nestedComment")
            {
                AllowNestedComments = settingValue;
            }
        }
    }
}
