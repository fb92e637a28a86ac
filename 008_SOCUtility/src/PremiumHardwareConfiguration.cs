using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Xsl;

namespace SOCUtility
{
    /// <summary>
    /// Premium counterpart of QuantumHardwareConfiguration: the Premium local racks found in an
    /// M580 input, the XSLT pass over converted Premium racks, and the EIO bus import request for
    /// the X80 drops that replace Premium racks.
    /// </summary>
    public static class PremiumHardwareConfiguration
    {
        /// <summary>
        /// Positions of the Premium (TSX) local racks found on the M580 X-bus of the input.
        /// </summary>
        public static readonly List<int> ExistingLocalRacksNumbersList = new List<int>();

        /// <summary>
        /// Premium local rack position mapped to 1 when the rack has an auxiliary rack, else 0.
        /// </summary>
        public static readonly Dictionary<int, int> ExistingLocalRacksWithAuxiliaryRackDictionary = new Dictionary<int, int>();

        /// <summary>
        /// Runs Templates\XSLTTemplate\PremiumXSLTransfrom.xslt over a converted Premium rack node
        /// and returns the first node of the result.
        /// </summary>
        public static XmlNode PremiumHardwareConfigurationXsltTransform(XmlNode xmlNode)
        {
            string xsltTemplatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Templates\XSLTTemplate\PremiumXSLTransfrom.xslt");

            var xsltTransform = new XslCompiledTransform();
            using (var reader = XmlReader.Create(xsltTemplatePath))
            {
                xsltTransform.Load(reader);
            }

            string result;
            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter xw = XmlWriter.Create(sw, xsltTransform.OutputSettings))
                {
                    xsltTransform.Transform(xmlNode, null, xw);
                }
                result = sw.ToString();
            }

            XmlDocument docRes = new XmlDocument();
            docRes.LoadXml(result);
            return docRes.FirstChild;
        }

        /// <summary>
        /// Builds request.zip for the EIO bus import: IOExchangeFile.XHW holding the given X80
        /// drops, its CRC descriptor, the actions list and BusEIO.zhw, from the same templates
        /// and folders as the Quantum request.
        /// </summary>
        /// <param name="xmlSelectedAppDocument">Source application (the drops arrive already built, so it is not read)</param>
        /// <param name="eioX80DropNodes">X80 drop nodes that replace Premium racks</param>
        /// <param name="additionalX80DropNodes">Further X80 drop nodes, or null</param>
        public static void CreateRequestZipFileForEioDropsPremium(XmlDocument xmlSelectedAppDocument, IList<XmlNode> eioX80DropNodes, IList<XmlNode> additionalX80DropNodes)
        {
            XmlNode ioExchangeFileNode = GetDefaultXmlTemplate("IOExchange.XHW");
            ioExchangeFileNode.InnerXml = string.Format(ioExchangeFileNode.InnerXml, QuantumHardwareConfiguration.ErioBusNumber);
            XmlNode referenceNode = ioExchangeFileNode.SelectSingleNode("/IOExchangeFile/IOConf/busATS");
            foreach (IList<XmlNode> dropNodes in new[] { eioX80DropNodes, additionalX80DropNodes })
            {
                if (dropNodes == null || referenceNode?.OwnerDocument == null)
                {
                    continue;
                }
                foreach (XmlNode node in dropNodes)
                {
                    referenceNode.AppendChild(referenceNode.OwnerDocument.ImportNode(node, true));
                }
            }

            string ioExchangeDirPath = Constants.Constants.HwMigrationBusEioPath;
            string ioExchangeFilename = "IOExchangeFile.XHW";
            Helper.CreateFileFromSourceData(ioExchangeDirPath, ioExchangeFilename, ioExchangeFileNode);

            string crcValue = new Crc32Calculation().ComputeCrc32(Path.Combine(ioExchangeDirPath, ioExchangeFilename));
            XmlNode confFileNode = GetDefaultXmlTemplate("confDescriptorFile_EIO.xml");
            confFileNode.InnerXml = string.Format(confFileNode.InnerXml, crcValue);
            Helper.CreateFileFromSourceData(ioExchangeDirPath, "confDescriptorFile.xml", confFileNode);

            string actionsListDirPath = Constants.Constants.ActionsListFileEioPath;
            var actionsListFileNode = GetDefaultXmlTemplate("actionsListFile_EIO.xml");
            actionsListFileNode.InnerXml = string.Format(actionsListFileNode.InnerXml, QuantumHardwareConfiguration.ErioBusNumber);
            Helper.CreateFileFromSourceData(actionsListDirPath, "actionsListFile.xml", actionsListFileNode);

            var requestFileDir = Constants.Constants.RequestFileEioPath;
            var actionlistZhwFilePath = Path.Combine(actionsListDirPath, "BusEIO.zhw");
            if (File.Exists(actionlistZhwFilePath))
            {
                File.Delete(actionlistZhwFilePath);
            }
            ZipFile.CreateFromDirectory(Path.Combine(requestFileDir, "BusEIO"), actionlistZhwFilePath);

            var responseFilePath = Path.Combine(requestFileDir, "request.zip");
            if (File.Exists(responseFilePath))
            {
                File.Delete(responseFilePath);
            }
            ZipFile.CreateFromDirectory(Path.Combine(requestFileDir, "request"), responseFilePath);
        }

        private static XmlNode GetDefaultXmlTemplate(string file)
        {
            string fileData = File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + @"\Templates\HwTemplates\" + file);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(fileData);
            return doc.DocumentElement;
        }
    }
}
