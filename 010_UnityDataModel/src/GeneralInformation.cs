/*
 * Reads the file header, content header and controller details of an exchange-file XML document
 * into three objects when it is constructed. The constructor finds each section by XPath and
 * passes any node it finds to a builder method. A missing section leaves its property null, and a
 * null document leaves all three null. The header builders copy attributes straight into new model
 * objects. The controller builder starts from an empty PlcInformation and overwrites only the
 * values that are non-empty.
 */
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces;
namespace UnityDataModel
{
    /// <summary>
    /// The general information class
    /// </summary>
    public class GeneralInformation : IGeneralInformation
    {
   
        /// <inheritdoc />
        public IFileHeader Header { get; set ; }
        /// <inheritdoc />
        public IContentHeader Content { get; set ; }
        /// <inheritdoc />
        public IPlcInformation PlcInfo { get; set ; }

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="xmlDocument"></param>
        public GeneralInformation(System.Xml.XmlDocument xmlDocument)
        {
            // The FEFExchangeFile root is tried first, and ZEFExchangeFile only when that finds
            // nothing, so a document with either root is read.
            System.Xml.XmlNode fileHeaderNode = (xmlDocument?.SelectSingleNode("FEFExchangeFile/fileHeader")) ?? xmlDocument?.SelectSingleNode("ZEFExchangeFile/fileHeader");
            if (fileHeaderNode != null)
                Header = CreateFileHeader(fileHeaderNode);

            System.Xml.XmlNode contentHeaderNode = (xmlDocument?.SelectSingleNode("FEFExchangeFile/contentHeader"))
                                                   ?? xmlDocument?.SelectSingleNode(
                                                       "ZEFExchangeFile/contentHeader");

            if (contentHeaderNode != null)
                Content = CreateContentHeader(contentHeaderNode);

            // The leading // searches the whole document, and the first PLC element under any
            // IOConf element is used.
            System.Xml.XmlNode materialInfo = xmlDocument?.SelectSingleNode("//IOConf/PLC");
            if (materialInfo != null)
                PlcInfo = CreatePlcInformation(materialInfo);
        }


        /// <summary>
        /// Returns null when the node has no attribute collection, so Header can end up null even
        /// though a fileHeader node was found.
        /// </summary>
        private FileHeader CreateFileHeader(System.Xml.XmlNode xmlNode)
        {
            if (xmlNode == null)
                return new FileHeader();

            FileHeader fileHeader = null;
            if (xmlNode?.Attributes!= null)
            {
                // All five attributes must be present: GetNamedItem returns null for a missing
                // one, and reading Value from that null throws.
                string dateTime = xmlNode.Attributes.GetNamedItem("dateTime").Value;
                string company = xmlNode.Attributes.GetNamedItem("company").Value;
                string productAttr = xmlNode.Attributes.GetNamedItem("product").Value;
                string contentAttr = xmlNode.Attributes.GetNamedItem("content").Value;
                string dtdVersionAttr = xmlNode.Attributes.GetNamedItem("DTDVersion").Value;



                fileHeader = new FileHeader()
                {
                    Company = company,
                    Content = contentAttr,
                    DateTime = dateTime,
                    DtdVersion = dtdVersionAttr,
                    Product = productAttr
                };
            }
            return fileHeader;
        }

        private ContentHeader CreateContentHeader(System.Xml.XmlNode xmlNode)
        {
            if (xmlNode == null)
                return new ContentHeader();

            string name = null;
            string version = null;
            string commentText = null;
            bool crypted = false;

            
            
            // The name and version attributes are required in the same way whenever the attribute
            // collection exists.
            if (xmlNode.Attributes != null)
            {
                name = xmlNode.Attributes.GetNamedItem("name").Value;
                version = xmlNode.Attributes.GetNamedItem("version").Value;
            }
            

            System.Xml.XmlNode cryptedNode = xmlNode.SelectSingleNode("@crypted");
            if (cryptedNode != null)
            {
                // Any value other than 0 after trimming counts as encrypted: "1" or "yes" gives
                // true, " 0 " gives false, and a missing attribute keeps the default of false.
                crypted = cryptedNode.Value.Trim() != "0";
            }

            System.Xml.XmlNode commentNode = xmlNode.SelectSingleNode("comment");
            if (commentNode != null)
            {
                // InnerText joins all the text inside the comment element and drops any markup.
                commentText = commentNode.InnerText;
            }
            return new ContentHeader()
            {
                Comment = commentText,
                Crypted = crypted,
                Name = name,
                Version = version
            };
        }
        /// <summary>
        /// Supporting function to Parse the PLC Information.
        /// </summary>
        /// <param name="xmlNode"></param>
        /// <returns></returns>
        public PlcInformation CreatePlcInformation(System.Xml.XmlNode xmlNode)
        {
            //Assigning default values
            PlcInformation plcInformation = new PlcInformation();

            // A null node returns the default object with every property unset, rather than
            // returning null.
            if (xmlNode!=null)
            {
                // Only a partItem that is a direct child of the PLC node is read.
                System.Xml.XmlNode partItemNode = xmlNode.SelectSingleNode("./partItem");
                if(partItemNode!=null && partItemNode.Attributes!= null)
                {
                    // All four attributes must exist on partItem. An empty value is allowed and
                    // leaves the matching property at its default, so family="" keeps ProjectType
                    // null.
                    string familyAttr = partItemNode.Attributes.GetNamedItem("family").Value;
                    string partNumberAttr = partItemNode.Attributes.GetNamedItem("partNumber").Value;
                    string vendorNameAttr = partItemNode.Attributes.GetNamedItem("vendorName").Value;
                    string versionAttr = partItemNode.Attributes.GetNamedItem("version").Value;

                    // Assigning values if the source has the value else using the default one
                    if (!string.IsNullOrEmpty(familyAttr))
                        plcInformation.ProjectType = familyAttr;

                    if (!string.IsNullOrEmpty(partNumberAttr))
                        plcInformation.PartNumber = partNumberAttr;

                    if (!string.IsNullOrEmpty(vendorNameAttr))
                        plcInformation.VendorName = vendorNameAttr;

                    if (!string.IsNullOrEmpty(versionAttr))
                        plcInformation.Version = versionAttr;
                }
            }

         
            return plcInformation;
        }
    }
}
