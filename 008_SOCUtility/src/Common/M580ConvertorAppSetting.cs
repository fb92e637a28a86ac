/*
 * Stores the converter's user settings in an XML file at a fixed path taken from Constants, and
 * keeps no copy in memory. Every property get loads the file again, and every set loads it, edits
 * one node and saves the whole document back. GetSettingXmlDoc is the single loading point; it
 * first calls VerifyFileExistence, which creates the directory, the file and a default SettingList
 * tree when the file is missing. Each path-style property maps to one Setting element, keyed by
 * its name attribute, with the data in a value attribute; report identification data lives in par
 * children of REPORT_ID_INFO and is passed in and out as a name-to-value dictionary.
 * SourceFileName is the one plain in-memory property and never touches the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml;
using SOCUtility.Constants;
namespace SOCUtility.Common
{
    /// <summary>
    /// Class to hold the application settings
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class M580ConvertorAppSetting
    {
        #region Properties
        /// <summary>
        /// Gets/ Sets Input source file Path
        /// </summary>
        public String InputFilePath
        {
            // Each read goes to disk, so reading this property twice costs two file loads and
            // picks up anything another instance saved in between.
            get { return this.GetInputFilePathFromSetting(); }
            set { this.SetInputFilePathToSetting(value); }
        }

        /// <summary>
        /// Gets/ Sets Input Project Type File Path
        /// </summary>
        public String InputProjectTypeSelection
        {
            // The getter and setter both work on the INPUT_PROJ_TYPE setting; the setter below is
            // the only one of the plain setters that builds the element from a markup string.
            get { return this.GetInputProjectSelTypeFromSetting(); }
            set { this.SetInputProjectSelTypeToSetting(value); }
        }

        /// <summary>
        /// Gets/ sets Output file generation path
        /// </summary>
        public String OutputFilePath
        {
            get { return this.GetOutputFilePathFromSetting(); }
            set { this.SetOutputFilePathToSetting(value); }
        }

        /// <summary>
        /// Gets/ Sets Report ID Information
        /// </summary>
        public Dictionary<string, string> ReportIDInformation
        {
            // The getter builds a new dictionary on every access, so changing the returned
            // dictionary changes nothing on disk; to persist a change, assign a dictionary back
            // through this setter.
            get { return this.GetReportIDInformationFromSetting(); }
            set { this.SetReportIDInformationToSetting(value); }
        }

        /// <summary>
        /// Gets or sets source file name
        /// </summary>
        public string SourceFileName { get; set; }

        /// <summary>
        /// Assign Report Id Information
        /// </summary>
        /// <param name="value">Keyvalue pair value</param>
        private void SetReportIDInformationToSetting(Dictionary<string, string> value)
        {
            // Only par entries already in the file are updated: keys in the supplied dictionary
            // with no matching par name are ignored, and no new par element is ever created.
            var xDoc = this.GetSettingXmlDoc();
            var reportIDInformation = xDoc.SelectSingleNode("//Setting[@name='REPORT_ID_INFO']");
            if (reportIDInformation != null)
            {
                foreach (XmlNode node in reportIDInformation.ChildNodes)
                {
                    // Children that are not elements, such as XML comments, have null Attributes
                    // and are skipped here.
                    if (node?.Attributes != null)
                    {
                        var paraName = node?.Attributes["name"]?.Value;
                        // The match uses the supplied dictionary's key comparer; with the default
                        // comparer it is case-sensitive, so a key PLANT updates the par named
                        // PLANT but not one named plant.
                        if (value.ContainsKey(paraName))
                        {
                            var newValue = value[paraName];
                            var newAttr = xDoc.CreateAttribute("value");
                            newAttr.Value = newValue;
                            // The old value attribute is removed and a new one appended, which
                            // leaves value as the last attribute of the par element.
                            node?.Attributes.Remove(node?.Attributes["value"]);
                            node?.Attributes.Append(newAttr);
                        }
                    }
                }
            }

            // The document is saved even when REPORT_ID_INFO is absent and nothing was changed.
            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Fetches setting Xml
        /// </summary>
        /// <returns>xml Doc</returns>
        private XmlDocument GetSettingXmlDoc()
        {
            // This must run before Load, because on a first run the file does not exist yet and
            // Load could not open it.
            this.VerifyFileExistence();
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(Constants.Constants.M580AppSettingFilePath);
            return xmlDoc;
        }

        /// <summary>
        /// Validates the existance of the setting file
        /// </summary>
        private void VerifyFileExistence()
        {
            // Only the file's existence is checked. An existing file that lacks some Setting
            // elements is left as it is, which is why the getters tolerate missing nodes and most
            // setters create them.
            if (!File.Exists(Constants.Constants.M580AppSettingFilePath))
            {
                if (!Directory.Exists(Constants.Constants.M580AppSettingFilePathDir))
                {
                    Directory.CreateDirectory(Constants.Constants.M580AppSettingFilePathDir);
                }

                // File.Create returns an open stream; closing it at once lets the default-values
                // save below open the same path for writing.
                var fileStream = File.Create(Constants.Constants.M580AppSettingFilePath);
                fileStream.Close();
                // The defaults overwrite the empty file just created, so the Load that follows
                // sees a well-formed SettingList root.
                this.UpdateSettingFileWithDefaultValues();
            }
        }

        /// <summary>
        /// Updates the settings file with default values, if the settings file does not exist
        /// </summary>
        private void UpdateSettingFileWithDefaultValues()
        {
            // Builds eight plain Setting entries plus REPORT_ID_INFO with five par children, all
            // with empty values. Until the user sets them, each path getter returns the Desktop
            // folder and the report ID dictionary maps the five par names to empty strings.
            var xDoc = new System.Xml.Linq.XDocument(
                new System.Xml.Linq.XElement("SettingList",
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "INPUT_FILE_PATH"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "INPUT_PROJ_TYPE"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "OUTPUT_FILE_PATH"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "EVOLUTION_REPORT_PDF"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "EVOLUTION_REPORT_HTML"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "CONVERSION_REPORT_PDF"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "CONVERSION_REPORT_HTML"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "BENEFIT_ESTIMATION"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("Setting", new System.Xml.Linq.XAttribute("name", "REPORT_ID_INFO"),
                new System.Xml.Linq.XElement("par", new System.Xml.Linq.XAttribute("name", "CUSTOMER_COMPANY"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("par", new System.Xml.Linq.XAttribute("name", "PLANT"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("par", new System.Xml.Linq.XAttribute("name", "PLC"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("par", new System.Xml.Linq.XAttribute("name", "COMPANY_EXECUTION"), new System.Xml.Linq.XAttribute("value", "")),
                new System.Xml.Linq.XElement("par", new System.Xml.Linq.XAttribute("name", "NAME_EXECUTION"), new System.Xml.Linq.XAttribute("value", "")))));

            // The tree is written straight to disk rather than returned; GetSettingXmlDoc then
            // reloads it as an XmlDocument.
            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets the Report ID standard keyvalue pair from setting
        /// </summary>
        private Dictionary<string, string> GetReportIDInformationFromSetting()
        {
            // The //Setting XPath searches the whole document and SelectSingleNode takes the first
            // match, so if REPORT_ID_INFO appeared twice only the first would be read.
            var reportIDInformation = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='REPORT_ID_INFO']");
            var reportIDInfo = new Dictionary<string, string>();

            if (reportIDInformation != null)
            {
                foreach (XmlNode node in reportIDInformation.ChildNodes)
                {
                    if (node?.Attributes != null)
                    {
                        // Dictionary.Add throws if two par elements share a name or a par has no
                        // name attribute; a par with no value attribute is stored with a null
                        // value.
                        reportIDInfo.Add(node?.Attributes["name"]?.Value, node?.Attributes["value"]?.Value);
                    }
                }
            }

            // An absent REPORT_ID_INFO gives an empty dictionary, not null.
            return reportIDInfo;
        }

        /// <summary>
        /// Assign input file path
        /// </summary>
        /// <param name="value">Input File Path</param>
        private void SetInputFilePathToSetting(String value)
        {
            // If INPUT_FILE_PATH is missing, it is not created here: the null-conditional calls
            // make the edit a no-op, yet the file is still saved.
            var xDoc = this.GetSettingXmlDoc();
            var path = xDoc.SelectSingleNode("//Setting[@name='INPUT_FILE_PATH']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            path?.Attributes?.Remove(path.Attributes["value"]);
            path?.Attributes?.Append(newAttr);
            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Assign input project file path
        /// </summary>
        /// <param name="value">Input Project File Path</param>
        private void SetInputProjectSelTypeToSetting(string value)
        {
            var xDoc = this.GetSettingXmlDoc();
            var path = xDoc.SelectSingleNode("//Setting[@name='INPUT_PROJ_TYPE']");
            // When INPUT_PROJ_TYPE is missing, a new element is parsed from text in a separate
            // document and then imported under SettingList.
            if (path == null)
            {
                var node = new XmlDocument();
                // The value is joined into markup text, so it must be valid as XML attribute
                // content; a double quote or ampersand in it would make LoadXml throw.
                var settingStr = "<Setting name = \"INPUT_PROJ_TYPE\" value = \"" + value + " \"/>";
                node.LoadXml(settingStr);
                var newNode = node.DocumentElement;
                // If the root is not named SettingList, this lookup returns null and the new
                // element is silently dropped.
                var settingList = xDoc.SelectSingleNode("//SettingList");
                if (newNode != null)
                {
                    if (settingList?.OwnerDocument != null)
                    {
                        // ImportNode with deep set to true copies the element and its attributes
                        // into xDoc, because a node owned by another document cannot be appended
                        // directly.
                        settingList?.AppendChild(settingList?.OwnerDocument?.ImportNode(newNode, true));
                    }
                }
            }
            else
            {
                // Same replace pattern as the other setters: drop the old value attribute, then
                // append the new one.
                var newAttr = xDoc.CreateAttribute("value");
                newAttr.Value = value;
                path?.Attributes?.Remove(path.Attributes["value"]);
                path?.Attributes?.Append(newAttr);
            }

            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Retains Input File Path Details from setting
        /// </summary>
        /// <returns>Input File path</returns>
        private string GetInputFilePathFromSetting()
        {
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='INPUT_FILE_PATH']");

            // There are three outcomes: no element gives an empty string, a missing or empty value
            // gives the user's Desktop folder, and any other value is returned unchanged.
            if (path != null && path.Attributes != null)
            {
                var inputFilePath = path?.Attributes["value"]?.Value;
                return string.IsNullOrEmpty(inputFilePath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : inputFilePath;
            }

            // This lets a caller tell an absent element, which gives an empty string, from an
            // unset one, which gives the Desktop path.
            return string.Empty;
        }

        /// <summary>
        /// Retains Input Project Type File Path Details from setting
        /// </summary>
        /// <returns>Input project File path</returns>
        private string GetInputProjectSelTypeFromSetting()
        {
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='INPUT_PROJ_TYPE']");

            if (path != null && path.Attributes != null)
            {
                var inputProjPath = path?.Attributes["value"]?.Value;
                // Although this value is a project type selection, an empty value still falls back
                // to the Desktop folder path, just like the path settings.
                return string.IsNullOrEmpty(inputProjPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : inputProjPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Assign Output file path
        /// </summary>
        /// <param name="value">Output File Path</param>
        private void SetOutputFilePathToSetting(string value)
        {
            var xDoc = this.GetSettingXmlDoc();
            // As with the input path, a missing OUTPUT_FILE_PATH element is not created, but the
            // file is still saved.
            var path = xDoc.SelectSingleNode("//Setting[@name='OUTPUT_FILE_PATH']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            path?.Attributes?.Remove(path.Attributes["value"]);
            path?.Attributes?.Append(newAttr);
            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets Output file path from setting
        /// </summary>
        /// <returns>Output file path</returns>
        private string GetOutputFilePathFromSetting()
        {
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='OUTPUT_FILE_PATH']");

            if (path != null && path.Attributes != null)
            {
                var outputFilePath = path?.Attributes["value"]?.Value;

                // Example: a stored value of an empty string reads back as the Desktop folder, and
                // any non-empty stored value comes back exactly as it was written.
                return string.IsNullOrEmpty(outputFilePath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : outputFilePath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets/ sets EvolutionReportPdfPath
        /// </summary>
        public String EvolutionReportPdfPath
        {
            get { return this.GetEvolutionReportPdfPathFromSetting(); }
            set { this.SetEvolutionReportPdfPathToSetting(value); }
        }

        /// <summary>
        /// Assign EvolutionReportPdfPath path
        /// </summary>
        /// <param name="value">EvolutionReportPDF Path</param>
        private void SetEvolutionReportPdfPathToSetting(String value)
        {
            var xDoc = this.GetSettingXmlDoc();
            var path = xDoc.SelectSingleNode("//Setting[@name='EVOLUTION_REPORT_PDF']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            // Replace in place when the element exists; otherwise the else branch adds it, so this
            // setting recovers even when an older file lacks it.
            if (path != null)
            {
                if (path.Attributes != null)
                {
                    path?.Attributes.Remove(path.Attributes["value"]);
                    path?.Attributes.Append(newAttr);
                }
            }
            else
            {
                // The new element is created in xDoc itself, with the name attribute first and
                // value second, and becomes the last child of the first SettingList.
                var settingList = xDoc.SelectSingleNode("//SettingList");
                var newSettingNodes = xDoc.CreateElement("Setting");
                var nameAttr = xDoc.CreateAttribute("name");
                nameAttr.Value = "EVOLUTION_REPORT_PDF";
                if (newSettingNodes.Attributes != null)
                {
                    newSettingNodes.Attributes.Append(nameAttr);

                    var valAttr = xDoc.CreateAttribute("value");
                    valAttr.Value = value;
                    newSettingNodes.Attributes.Append(valAttr);
                }

                // If no SettingList element exists, nothing is appended, but the save below still
                // runs.
                settingList?.AppendChild(newSettingNodes);
            }

            // Both branches reach this save, so every set rewrites the whole file.
            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets EvolutionReportPdfPath from setting
        /// </summary>
        /// <returns>EvolutionReportPDF path</returns>
        private string GetEvolutionReportPdfPathFromSetting()
        {
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='EVOLUTION_REPORT_PDF']");

            if (path != null && path.Attributes != null)
            {
                var evoRepPdfPath = path?.Attributes["value"]?.Value;

                // Setting an empty string and reading it back does not round-trip: the getter
                // returns the Desktop path in its place.
                return string.IsNullOrEmpty(evoRepPdfPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : evoRepPdfPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets/ sets EvolutionReportHtmlPath
        /// </summary>
        public String EvolutionReportHtmlPath
        {
            get { return this.GetEvolutionReportHtmlPathFromSetting(); }
            set { this.SetEvolutionReportHtmlPathToSetting(value); }
        }

        /// <summary>
        /// Assign EvolutionReportHtmlPath path
        /// </summary>
        /// <param name="value">EvolutionReportHtml path</param>
        private void SetEvolutionReportHtmlPathToSetting(String value)
        {
            var xDoc = this.GetSettingXmlDoc();

            var path = xDoc.SelectSingleNode("//Setting[@name='EVOLUTION_REPORT_HTML']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            // Same two-branch pattern as the PDF setter: replace the value of an existing element,
            // or create the element with name and value.
            if (path != null)
            {
                if (path.Attributes != null)
                {
                    path?.Attributes.Remove(path.Attributes["value"]);
                    path?.Attributes.Append(newAttr);
                }
            }
            else
            {
                // Appending under the first SettingList keeps the new element findable by the
                // //Setting XPath used in the getter.
                var settingList = xDoc.SelectSingleNode("//SettingList");
                var newSettingNodes = xDoc.CreateElement("Setting");
                var nameAttr = xDoc.CreateAttribute("name");
                nameAttr.Value = "EVOLUTION_REPORT_HTML";

                if (newSettingNodes.Attributes != null)
                {
                    newSettingNodes.Attributes.Append(nameAttr);

                    var valAttr = xDoc.CreateAttribute("value");
                    valAttr.Value = value;
                    newSettingNodes.Attributes.Append(valAttr);
                }

                settingList?.AppendChild(newSettingNodes);
            }

            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets EvolutionReportHtmlPath from setting
        /// </summary>
        /// <returns>EvolutionReportHtml path</returns>
        private string GetEvolutionReportHtmlPathFromSetting()
        {
            // Reloads the file, so a value saved by the setter above is visible on the very next
            // read.
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='EVOLUTION_REPORT_HTML']");

            if (path != null && path.Attributes != null)
            {
                var evoRepHtmlPath = path?.Attributes["value"]?.Value;
                return string.IsNullOrEmpty(evoRepHtmlPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : evoRepHtmlPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets/ sets ConversionReportPdfPath
        /// </summary>
        public String ConversionReportPdfPath
        {
            get { return this.GetConversionReportPdfPathFromSetting(); }
            set { this.SetConversionReportPdfPathToSetting(value); }
        }

        /// <summary>
        /// Gets ConversionReportPdfPath from setting
        /// </summary>
        /// <returns>ConversionReportPDF path</returns>
        private string GetConversionReportPdfPathFromSetting()
        {
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='CONVERSION_REPORT_PDF']");

            if (path != null && path.Attributes != null)
            {
                var conRepPdfPath = path?.Attributes["value"]?.Value;
                return string.IsNullOrEmpty(conRepPdfPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : conRepPdfPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Assign ConversionReportPdfPath path
        /// </summary>
        /// <param name="value">ConversionReportPDF Path</param>
        private void SetConversionReportPdfPathToSetting(String value)
        {
            var xDoc = this.GetSettingXmlDoc();
            var path = xDoc.SelectSingleNode("//Setting[@name='CONVERSION_REPORT_PDF']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            // An existing element whose Attributes is null is left unchanged, yet the file is
            // still saved.
            if (path != null)
            {
                if (path.Attributes != null)
                {
                    path?.Attributes.Remove(path.Attributes["value"]);
                    path?.Attributes.Append(newAttr);
                }
            }
            else
            {
                // The name string here must match the XPath key in the getter exactly, or a later
                // read returns an empty string instead of the saved value.
                var settingList = xDoc.SelectSingleNode("//SettingList");
                var newSettingNodes = xDoc.CreateElement("Setting");
                var nameAttr = xDoc.CreateAttribute("name");
                nameAttr.Value = "CONVERSION_REPORT_PDF";
                if (newSettingNodes.Attributes != null)
                {
                    newSettingNodes.Attributes.Append(nameAttr);

                    var valAttr = xDoc.CreateAttribute("value");
                    valAttr.Value = value;
                    newSettingNodes.Attributes.Append(valAttr);
                }

                settingList?.AppendChild(newSettingNodes);
            }

            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets/ sets ConversionReportHtmlPath
        /// </summary>
        public String ConversionReportHtmlPath
        {
            get { return this.GetConversionReportHtmlPathFromSetting(); }
            set { this.SetConversionReportHtmlPathToSetting(value); }
        }

        /// <summary>
        /// Assign ConversionReportHtmlPath path
        /// </summary>
        /// <param name="value">ConversionReportHtml path</param>
        private void SetConversionReportHtmlPathToSetting(String value)
        {
            var xDoc = this.GetSettingXmlDoc();

            var path = xDoc.SelectSingleNode("//Setting[@name='CONVERSION_REPORT_HTML']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            // Existing CONVERSION_REPORT_HTML element: its value attribute is replaced in place.
            if (path != null)
            {
                if (path.Attributes != null)
                {
                    path?.Attributes?.Remove(path.Attributes["value"]);
                    path?.Attributes?.Append(newAttr);
                }
            }
            else
            {
                // Missing element: it is created and appended as the last child of SettingList.
                var settingList = xDoc.SelectSingleNode("//SettingList");
                var newSettingNodes = xDoc.CreateElement("Setting");
                var nameAttr = xDoc.CreateAttribute("name");
                nameAttr.Value = "CONVERSION_REPORT_HTML";

                if (newSettingNodes.Attributes != null)
                {
                    newSettingNodes.Attributes.Append(nameAttr);

                    var valAttr = xDoc.CreateAttribute("value");
                    valAttr.Value = value;
                    newSettingNodes.Attributes.Append(valAttr);
                }

                settingList?.AppendChild(newSettingNodes);
            }

            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets ConversionReportHtmlPath from setting
        /// </summary>
        /// <returns>ConversionReportHtml path</returns>
        private string GetConversionReportHtmlPathFromSetting()
        {
            // Reads only the first CONVERSION_REPORT_HTML element found anywhere in the document.
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='CONVERSION_REPORT_HTML']");

            if (path != null && path.Attributes != null)
            {
                var evoRepHtmlPath = path?.Attributes["value"]?.Value;
                // An empty or missing value gives the Desktop folder; a missing element gives an
                // empty string.
                return string.IsNullOrEmpty(evoRepHtmlPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : evoRepHtmlPath;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets/ sets BenefitEstimationFilePathPath
        /// </summary>
        public string BenefitEstimationFilePathPath
        {
            // Backed by the BENEFIT_ESTIMATION setting, with the same Desktop fallback and
            // create-if-missing behaviour as the report paths.
            get { return this.GetBenefitEstimationFilePathFromSetting(); }
            set { this.SetBenefitEstimationFilePathToSetting(value); }
        }

        /// <summary>
        /// Assign BenefitEstimationFilePathPath path
        /// </summary>
        /// <param name="value">BenefitEstimationFile Path</param>
        private void SetBenefitEstimationFilePathToSetting(string value)
        {
            var xDoc = this.GetSettingXmlDoc();
            var path = xDoc.SelectSingleNode("//Setting[@name='BENEFIT_ESTIMATION']");
            var newAttr = xDoc.CreateAttribute("value");
            newAttr.Value = value;
            // Replace branch: needs the element to exist and to have an attribute collection.
            if (path != null)
            {
                if (path.Attributes != null)
                {
                    path?.Attributes.Remove(path.Attributes["value"]);
                    path?.Attributes.Append(newAttr);
                }
            }
            else
            {
                // Create branch: builds Setting name="BENEFIT_ESTIMATION" with the given value.
                var settingList = xDoc.SelectSingleNode("//SettingList");
                var newSettingNodes = xDoc.CreateElement("Setting");
                var nameAttr = xDoc.CreateAttribute("name");
                nameAttr.Value = "BENEFIT_ESTIMATION";

                if (newSettingNodes.Attributes != null)
                {
                    newSettingNodes.Attributes.Append(nameAttr);

                    var valAttr = xDoc.CreateAttribute("value");
                    valAttr.Value = value;
                    newSettingNodes.Attributes.Append(valAttr);
                }

                settingList?.AppendChild(newSettingNodes);
            }

            xDoc.Save(Constants.Constants.M580AppSettingFilePath);
        }

        /// <summary>
        /// Gets BenefitEstimationFilePathPath from setting
        /// </summary>
        /// <returns>BenefitEstimationFile path</returns>
        private string GetBenefitEstimationFilePathFromSetting()
        {
            // A fresh load from disk on every call, like all the getters.
            var path = this.GetSettingXmlDoc().SelectSingleNode("//Setting[@name='BENEFIT_ESTIMATION']");

            if (path != null && path.Attributes != null)
            {
                var evoRepHtmlPath = path?.Attributes["value"]?.Value;
                // The Desktop folder stands in for an empty stored value.
                return string.IsNullOrEmpty(evoRepHtmlPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Desktop) : evoRepHtmlPath;
            }

            // Reached only when no BENEFIT_ESTIMATION element exists.
            return string.Empty;
        }
        #endregion
    }
}
