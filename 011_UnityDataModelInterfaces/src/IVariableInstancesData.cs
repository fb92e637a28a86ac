using System.Collections.Generic;
using System.Xml;
using UnityDataModelInterfaces.Constants;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Varibale/Vindicies instance, kdkf files for % referenced tags which change its datatype during conversion.
    /// COntains all the variable data to updatae in IV/UV/KDKF Files.
    /// </summary>
    public interface IVariableInstancesData
    {
        /// <summary>
        /// Elementary variables that need alignment correction are listed on their own so they can
        /// be rewritten after the main list.
        /// </summary>
        IList<IVariable> UnityElmentaryVariables { get; }
        IList<IVariable> UnityElmentaryVariablesNeedAlignmentCorrection { get; }
        /// <summary>
        /// Keyed by name, so adding the same name twice replaces the earlier entry or fails,
        /// depending on the implementing class.
        /// </summary>
        Dictionary<string, IVariable> ConverterAddedVariables { get; }
        List<string> DfbList { get; set; }
        Dictionary<string, List<string>> DfbDictionary { get; set; }
        /// <summary>
        /// System bits and words, keyed by name with an inner map from address to number.
        /// </summary>
        Dictionary<string, Dictionary<string, int>> SystemBitList { get; }
        Dictionary<string, Dictionary<string, int>> SystemWordList { get; }
        Dictionary<string, IVariable> KdkfElmentaryVariables { get; set; }
        List<IVariable> NewInitialValueVariables { get; set; }

        /// <summary>
        /// Counts by variable shape, kept for reporting.
        /// </summary>
        int SingleVariableCount { get; set; }
        int TwoDimensionVariableCount { get; set; }
        int OneDimensionVariableCount { get; set; }
        int NonNestedDataStuctureCountWithArray { get; set; }
        int AnyOtherTypeOfDataStuctureCount { get; set; }
        int NonNestedDataStuctureCount { get; set; }
        int AnyOtherTypeOfArray { get; set; }
        /// <summary>
        /// Maps located variables to their topological addresses.
        /// </summary>
        Dictionary<string, string> LocatedvariablesOfTopoAddress { get; }


        /// <summary>
        /// Update dictionary containing the variables added for conversion
        /// </summary>
        /// <param name="directAddress">Direct/Located variable tag address</param>
        /// <param name="variableName">Variable name</param>
        /// <param name="oldvariableType">Old variable data type</param>
        /// <param name="newvariableType">New variable data type</param>
        /// <param name="variableAddress">Variable address</param>
        void UpdateVariablelist(string directAddress, string variableName,
            string oldvariableType, string newvariableType, string variableAddress);


        /// <summary>
        /// Update KDKF list of variables (KDKF list incudes of elementary variables except structure are included.
        /// KDKF file includes entry only for the type change Direct/Located tags value initialization. 
        /// </summary>
        /// <param name="variableInfo">variable info object</param>
        /// <param name="directAddress">Direct/Located variable tag address</param>
        /// <param name="oldvariableType">Old variable data type</param>
        /// <param name="newvariableType">New variable data type</param>
        /// <param name="variableAddress">Variable address</param>
        void UpdateKdkfList(IVariable variableInfo, string directAddress, string variableName, string value,
            string oldvariableType, string newvariableType, string variableAddress, ParentDataType parentDataType, IAddressInfo addressInfoInfo);

        /// <summary>
        ///  Reset the variables dictionary for converter added variables
        /// </summary>
        void ResetConverterAddedVariables();

        /// <summary>
        /// Adds a variable created for the I/O scanner to the converter-added list.
        /// </summary>
        void AddIoScannerVariablelist(string variableName, string oldvariableType,
         string newvariableType, string variableAddress);

        /// <summary>
        /// Build string returns the all the xmls uv node needed to addd in M580_DUPLICATION file tag  
        /// </summary>
        /// <returns>Returns string the converter added variables dictionary with corresponding data. </returns>
        IList<string> BuildXmlStringsForAddedVariables();

        /// <summary>
        /// Build string returns the all the xmls uv node needed to addd in M580_DUPLICATION file tag  
        /// </summary>
        /// <returns>Returns string the converter added variables dictionary with corresponding data. </returns>
        IList<string> BuildXmlStringsForIvVariables();

        /// <summary>
        /// Build string returns the all the converted elementary variables to update in M580_DUPLICATION file tag  
        /// </summary>
        /// <returns>Returns converte dlist of Elemeentary variables</returns>
        IList<string> BuildXmlStringsForUnityVariables();

        /// <summary>
        /// Get the variables from UV which are added abd FB or DFb variables for alignment correcvtion
        /// </summary>
        /// <returns></returns>
        List<string> GetNewDfbListfromConverterAddedVariables();

        /// <summary>
        /// To update the untagged direct descriptor
        /// </summary>
        /// <param name="directAddress"></param>
        /// <param name="comment"></param>
        void UpdateUnTaggedDirectDescriptorlist(string directAddress, string value, string comment);

        /// <summary>
        /// To update all the data togetter for easily backup of data and restore when needed.(Noise Symbols)
        /// </summary>
        /// <param name="name"></param>
        /// <param name="oldvariableDataType"></param>
        /// <param name="newvariableDataType"></param>
        /// <param name="value"></param>
        /// <param name="variableAddress"></param>
        /// <param name="comment"></param>
        /// <returns></returns>
        IVariable CreateVariableInfo(string name, string oldvariableDataType, string newvariableDataType, string value,
            string variableAddress, string comment);

        /// <summary>
        ///  To track the previous address (MSB/LSB) used for address conversion. Used only for located variables -> bothe MSB ad LSB vars used!!!.
        ///  As Unity simulater K function works with one MSB variable for one located WORD variable then we can conver ut easily. 
        /// </summary>
        IAddressInfo PreviousAddressInformation
        {
            get; set;
        }

        /// <summary>
        /// Update variables with initialvalues list from IV/UV/KDKF info after excuting the rule.
        /// And this list to be used in LD program iteration to build xml structure and xml building
        /// </summary>
        /// <param name="oldVariableAddress"></param>
        /// <param name="tagAddress"></param>
        /// <param name="type"></param>
        /// <param name="newVariableType"></param>
        /// <param name="value"></param>
        /// <param name="referenceAddress"></param>
        void UpdateIListNewInitialValueVariables(string oldVariableAddress, string tagAddress, string type, string newVariableType, string value, string referenceAddress);

        /// <summary>
        /// Check this before adding, to avoid duplicate initial-value entries for the same tag and
        /// reference address.
        /// </summary>
        bool TagPresentInList(string varTag, string referenceAddress);

        /// <summary>
        /// To update initial value variables, if the values are added before in the Newinitalvalue varibles
        /// </summary>
        /// <param name="referenceAddress"></param>
        /// <param name="value"></param>
        /// <param name="type"></param>
        void UpdateVariableWithInitialValue(string referenceAddress, string value, string type);

        /// <summary>
        /// To update the table of variables used for animation operator screens, to be updated in the application file as well as global variables to update in KDKF file only 
        /// </summary>
        void UpdateNewAnimationTableOperatorScreenVariables(string directAddress, string variableName, string oldvariableType, string newvariableType, string value, string variableAddress, string comment, XmlNode dataBlock);

        /// <summary>
        /// Build the string list of xmls of AnimationTableOperatorScreensVariables to be added in the application file
        /// </summary>
        /// <returns></returns>
        IList<string> BuildXmlStringsForAnimationTableOperatorScreensVariables();

        /// <summary>
        /// To rearrange the variables in the newinitial value list
        /// </summary>
        /// <returns></returns>
        bool CheckStatus(out string tagName);

        /// <summary>
        /// To address multiple variables in the variablelist with the same name in the dataBlock
        /// </summary>
        /// <param name="m580DataBlock"></param>
        void UpdateM580DataBlock(XmlNode m580DataBlock);
        /// <summary>
        /// To add system variables(SW, SB, TC=TM, TN=TNS, PC, KW) to the Variablelist (It has been identified that, the zoom in option is not supported for variables which are never used)
        /// Staement for system variables have been changed sto that the converter reads the system variables even if they are never used     
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="oldvariableType"></param>
        /// <param name="newvariableType"></param>
        /// <param name="variableAddress"></param>
        /// <param name="comment"></param>
        void AddGeneratedOutputVarsToVariablelist(string variableName,
         string oldvariableType, string newvariableType, string variableAddress, string comment = "");
    }
}
