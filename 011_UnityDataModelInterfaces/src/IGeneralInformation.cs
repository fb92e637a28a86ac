namespace UnityDataModelInterfaces
{
    /// <summary>
    /// consolidation of general information of unity tag
    /// </summary>
    public interface IGeneralInformation
    {
        /// <summary>
        /// Groups the file header, content header and PLC data read from the project XML.
        /// </summary>
        IFileHeader Header
        {
            get;
            set;
        }

        IContentHeader Content
        {
            get;
            set;
        }

        IPlcInformation PlcInfo
        {
            get;
            set;
        }
    }
}
