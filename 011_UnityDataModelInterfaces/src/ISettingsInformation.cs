namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Converter settings, kept as a string, not a bool, so callers must parse the value.
    /// </summary>
    public interface ISettingsInformation
    {
        // used by converter core code
        // read by ST program converter.
        string AllowNestedComments { get; }
    }
}
