namespace SOCUtility
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Xml;

    using SOCUtility.Common;
    using SOCUtility.Constants;

    /// <summary>
    /// This Method creates all necessary structure for mapping FB XML add tag identifier ,fbd,IL,LD
    /// </summary>
    public class FBMappingsManager
    {
        /// <summary>
        /// Stores FBMappings XML
        /// </summary>
        public XmlDocument FBMappingDoc { get; set; }

        /// <summary>
        /// Dictionary with tag identifier as key
        /// </summary>
        public Dictionary<string, string> TagIdentifiers { get; set; }

        /// <summary>
        /// Dictionary with tag identifier as key for LD
        /// </summary>
        public Dictionary<string, string> TagIdentifiersForLD { get; set; }

        /// <summary>
        /// Dictionary with tag identifier as key for FBD
        /// </summary>
        public Dictionary<string, string> TagIdentifiersForFBD { get; set; }

        /// <summary>
        /// Dictionary with tag identifier as key for IL
        /// </summary>
        public Dictionary<string, string> TagIdentifiersForIL { get; set; }

        /// <summary>
        /// Dictionary for FBD
        /// </summary>
        public Dictionary<string, string> FBDLinkParameters { get; set; }

        /// <summary>
        /// Dictionary for LD
        /// </summary>
        public Dictionary<string, string> LDLinkParameters { get; set; }

        private List<KeyValuePair<string, string>> ReplacementCategory { get; set; }

        public Dictionary<string, string> ReplacingVarType { get; set; }

        /// <summary>
        /// FBMappingModel
        /// </summary>
        public FBMappingModel FBModel { get; set; }

        /// <summary>
        /// Initializes a new instance of the FBMappingsManager class.
        /// </summary>
        public FBMappingsManager()
        {
            this.FBModel = new FBMappingModel();
            this.FBDLinkParameters = new Dictionary<string, string>();
            this.LDLinkParameters = new Dictionary<string, string>();
            this.ReplacementCategory = new List<KeyValuePair<string, string>>();
            this.ReplacingVarType = new Dictionary<string, string>();
            this.FBMappingDoc = new XmlDocument();

            // Load throws if the file is missing or is not well-formed XML, so construction fails
            // with it.
            this.FBMappingDoc.Load(Constants.Constants.FMMappingFilePath);

            // Only DFB elements that are direct children of the root element are read.
            XmlNodeList fbMappings = this.FBMappingDoc.SelectNodes("/*/DFB");
            this.TagIdentifiers = new Dictionary<string, string>();
            this.TagIdentifiersForFBD = new Dictionary<string, string>();
            this.TagIdentifiersForLD = new Dictionary<string, string>();
            this.TagIdentifiersForIL = new Dictionary<string, string>();
            // This must run after all the dictionaries above are created, because it clears and
            // fills them.
            this.InitializeTagIndetifiers(fbMappings);
        }

        /// <summary>
        /// This Method is initializing Tagidentifiers;
        /// Mapping(A) DFB_Name with list of tag  identifier from DataBlock Semantics
        ///
        /// In Case of missing FB <typeReplacement function="relaceapproved" reference="#Id_TU_ExhFanHoodSelIO_mFB">
        ///       <typeInput href="SemanticDataBlocks.xml#xpointer(DataBlock[@UUID='_0001-T-441' and @Type=//Types/FBT[@Name='TU_ExhFanHoodSelIO']/@UUID])"/>
        ///       <typeOutput href="#xpointer(/*/DataBlock[@UUID='_0001-T-441']/TypeReplacement/ReplacedBy[@UUID='_0001-T-441_2'])"/>>
        /// </typeReplacement>
        /// Mapping(B) DFB_Name with  Typeplacement->Replacedby_UUID for key DataBlock Semantics
        /// </summary>
        /// <param name="mappingList"></param>
        private void InitializeTagIndetifiers(XmlNodeList mappingList)
        {
            this.TagIdentifiers.Clear();
            this.TagIdentifiersForLD.Clear();
            this.TagIdentifiersForFBD.Clear();
            this.ReplacementCategory.Clear();
            this.ReplacingVarType.Clear();
            foreach (XmlNode node in mappingList)
            {
                if (node?.Attributes != null)
                {
                    string dfbName = node?.Attributes["name"]?.Value;
                    string dfbCategory = node?.Attributes["category"]?.Value;
                    // The XPath starts with "//", so it searches the whole document. It collects
                    // TagIdentifier elements from every DFB with this name, not only from the
                    // current node.
                    XmlNodeList identifierList = node?.SelectNodes("//DFB[@name = '" + dfbName + "']//TagIdentifier");
                    if (identifierList != null)
                    {
                        foreach (XmlNode identifier in identifierList)
                        {
                            // The first DFB that claims a tag identifier keeps it. Later DFBs
                            // listing the same identifier are skipped, both here and in
                            // ReplacementCategory.
                            if (identifier?.Attributes != null && !this.TagIdentifiers.ContainsKey(identifier?.Attributes["name"]?.Value) && node?.Attributes != null)
                            {
                                this.TagIdentifiers.Add(identifier?.Attributes["name"]?.Value, node?.Attributes["name"]?.Value);
                                this.ReplacementCategory.Add(new KeyValuePair<string, string>(identifier?.Attributes["name"]?.Value, dfbCategory));
                            }
                        }
                    }

                    XmlNode ldTag = node?.SelectSingleNode("Programs/LD");
                    if (ldTag != null && ldTag.Attributes != null && ldTag != null)
                    {
                        // A block counts as impacted only when the attribute reads "yes" in any
                        // letter case. A missing Programs/LD element or a missing attribute means
                        // not impacted.
                        if (string.Equals(ldTag != null ? ldTag.Attributes["impacted"]?.Value : null, "yes", StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Add throws ArgumentException if two impacted DFB nodes share a name.
                            // DFB names must therefore be unique among those marked impacted for
                            // LD; the same holds for FBD and IL below.
                            this.TagIdentifiersForLD.Add(dfbName, dfbName);
                            // ReplacementCategory is a list, so one DFB name may appear several
                            // times, once per impacted language. Its keys mix tag identifiers and
                            // DFB names, so the category checks accept either.
                            this.ReplacementCategory.Add(new KeyValuePair<string, string>(dfbName, dfbCategory));
                        }
                    }

                    ldTag = node?.SelectSingleNode("Programs/FBD");
                    if (ldTag != null && ldTag.Attributes != null && ldTag != null)
                    {
                        if (string.Equals(ldTag != null ? ldTag.Attributes["impacted"]?.Value : null, "yes", StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.TagIdentifiersForFBD.Add(dfbName, dfbName);
                            this.ReplacementCategory.Add(new KeyValuePair<string, string>(dfbName, dfbCategory));
                        }
                    }

                    ldTag = node?.SelectSingleNode("Programs/IL");
                    if (ldTag != null && ldTag.Attributes != null && ldTag != null)
                    {
                        if (string.Equals(ldTag != null ? ldTag.Attributes["impacted"]?.Value : null, "yes", StringComparison.InvariantCultureIgnoreCase))
                        {
                            this.TagIdentifiersForIL.Add(dfbName, dfbName);
                            this.ReplacementCategory.Add(new KeyValuePair<string, string>(dfbName, dfbCategory));
                        }
                    }

                    // Unlike the TagIdentifier query, this path is relative, so only this DFB's
                    // own replacements are read.
                    XmlNodeList typeReplacement = node.SelectNodes("DataBlock/TypeReplacement/Replacement");
                    if (typeReplacement != null)
                    {
                        foreach (XmlNode typeRepalcement in typeReplacement)
                        {
                            if (typeRepalcement?.Attributes != null)
                            {
                                string typeInput = typeRepalcement?.Attributes["input"]?.Value;
                                string typeOutput = typeRepalcement?.Attributes["output"]?.Value;
                                // The first replacement seen for an input type wins across all
                                // DFBs. Later ones with the same input are ignored.
                                if (!this.ReplacingVarType.ContainsKey(typeInput))
                                {
                                    this.ReplacingVarType.Add(typeInput, typeOutput);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method added to fill fbModel based on expected DFB names(Skip DFB Name in Check List)
        /// Other logic is added in MappingHelper
        /// </summary>
        /// <param name="dfbName"></param>
        public void CreateDFBSectionFromDFBName(string dfbName)
        {
            if (!this.IsDFBPresent(dfbName))
            {
                // The name is added to the model of the manager returned by SOCUtilityManager,
                // which need not be this instance. The presence check keeps FBList free of
                // duplicates.
                SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBModel.FBList.Add(dfbName);
            }
        }

        /// <summary>
        /// Verify whether the DFB Name presented for skipping from checking
        /// </summary>
        /// <param name="dfbName"></param>
        /// <returns></returns>
        private bool IsDFBPresent(string dfbName)
        {
            return SOCUtilityManager.GetSOCUtility().GetFBMappingsManager().FBModel.FBList.Contains(dfbName);
        }

        /// <summary>
        /// Destructor for FBMappingsManager Object
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~FBMappingsManager()
        {
        }

        /// <summary>
        /// This method is to find out whether the FB is classified as missing FB based on IdentifierKey
        /// </summary>
        /// <param name="identifierkey"></param>
        /// <returns>boolean value</returns>
        public bool IsMissingFuncionBlock(string identifierkey)
        {
            // This is a linear scan. A key listed under several DFBs can carry both categories, so
            // IsMissingFuncionBlock and IsDeviation may both return true for it.
            foreach (KeyValuePair<string, string> item in this.ReplacementCategory)
            {
                if (StringUtility.IsEqual(identifierkey, item.Key) && StringUtility.IsEqual(item.Value, "missingFB"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///  This method is to find out whether the FB is classified as deviation based on IdentifierKey
        /// </summary>
        /// <param name="identifierkey"></param>
        /// <returns>boolean value</returns>
        public bool IsDeviation(string identifierkey)
        {
            foreach (KeyValuePair<string, string> item in this.ReplacementCategory)
            {
                // Only the category text "deviation" counts. Any other category, or a key that is
                // absent, gives false.
                if (StringUtility.IsEqual(identifierkey, item.Key) && StringUtility.IsEqual(item.Value, "deviation"))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
