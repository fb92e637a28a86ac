/*
 * Adds a generated section to a converted application XML document. The section holds a convError
 * call saying its messages need review, followed by text lines the caller supplies. The method
 * builds a program element with an identProgram header and an STSource body, and places it ahead
 * of the logicConf node. It then adds a matching sectionDesc as the first child of the MAST task
 * description, giving it an order below every existing section. A null document makes the call do
 * nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using SOCUtility.Common;

namespace SOCUtility.ConvErrorSections
{
    public class ConvErrorSectionGenrator
    {
        /// <summary>
        /// key becomes both the section name and part of the leading message text. Each vars entry
        /// is appended as-is, followed by a newline. An entry is skipped when
        /// StringUtility.Contains finds it in the text built so far, so the same line passed twice
        /// is written once.
        /// </summary>
        public void CreateUnsupportedErrorSection(string key, List<string> vars, XmlDocument xmlConvertedApplicationDocument)
        {
            if (xmlConvertedApplicationDocument != null)
            {
                var sectionSource = xmlConvertedApplicationDocument.CreateElement("program");
                var sectionDesc = xmlConvertedApplicationDocument.CreateElement("identProgram");
                var port = xmlConvertedApplicationDocument.CreateElement("STSource");
                var attr = xmlConvertedApplicationDocument.CreateAttribute("name");
                attr.Value = key;
                // sectionName keeps the key so the sectionDesc added later carries the same name
                // as the identProgram header.
                var sectionName = attr.Value;

                sectionDesc.Attributes.Append(attr);
                attr = xmlConvertedApplicationDocument.CreateAttribute("type");
                attr.Value = "section";
                sectionDesc.Attributes.Append(attr);
                attr = xmlConvertedApplicationDocument.CreateAttribute("task");
                attr.Value = "MAST";
                sectionDesc.Attributes.Append(attr);
                var messageBuilder = new StringBuilder();
                var conversionMsg = string.Format("The messages in this section {0} were added to inform you of conversion areas that need reviewing. Review each error message and make the appropriate project change to address its situation before deleting the message", key);
                var convMessage = "\n{convError('" + conversionMsg + "');}";
                messageBuilder.Append(convMessage);

                if (vars != null)
                {
                    foreach (var var in vars)
                    {
                        if (!StringUtility.Contains(messageBuilder.ToString(), var))
                        {
                            messageBuilder.Append(var);
                            messageBuilder.Append("\n");
                        }
                    }
                }
                port.InnerText = messageBuilder.ToString();
                sectionSource.AppendChild(sectionDesc);
                sectionSource.AppendChild(port);
                // The program element goes directly before logicConf under the document element;
                // with no logicConf, InsertBefore gets a null reference and appends the element at
                // the end.
                var root = xmlConvertedApplicationDocument.SelectSingleNode("//logicConf");
                xmlConvertedApplicationDocument.DocumentElement?.InsertBefore(sectionSource, root);
                // root is reused as the target for the sectionDesc. It switches to the first
                // taskDesc whose task attribute is MAST, and stays on the logicConf node when
                // there is none.
                var list = xmlConvertedApplicationDocument.SelectNodes("//taskDesc");
                if (list != null)
                {
                    foreach (XmlNode node in list)
                    {
                        if (node?.Attributes != null)
                        {
                            if (node?.Attributes["task"]?.Value == "MAST")
                            {
                                root = node;
                                break;
                            }
                        }
                    }
                }
                // Starting from the extreme int values means the first SectionOrder seen replaces
                // both bounds.
                var minValue = int.MaxValue;
                var maxValue = int.MinValue;
                if (root != null)
                {
                    var haveChilds = false;
                    foreach (XmlNode secNode in root.ChildNodes)
                    {
                        if (secNode.Attributes?["SectionOrder"] != null)
                        {
                            // int.Parse throws on a non-numeric SectionOrder, and nothing in this
                            // method catches it.
                            var sectionOrder = int.Parse(secNode.Attributes["SectionOrder"].Value, CultureInfo.InvariantCulture);
                            haveChilds = true;
                            if (maxValue <= sectionOrder)
                            {
                                maxValue = sectionOrder;
                            }
                            if (minValue >= sectionOrder)
                            {
                                minValue = sectionOrder;
                            }
                        }
                    }

                    var sectionDef = xmlConvertedApplicationDocument.CreateElement("sectionDesc");

                    attr = xmlConvertedApplicationDocument.CreateAttribute("name");
                    attr.Value = sectionName;
                    sectionDef.Attributes.Append(attr);
                    // When siblings carry an order, the new entry takes one below the smallest,
                    // e.g. orders 3, 5 and 1 give 0; either way it is inserted as the first child.
                    if (haveChilds)
                    {
                        attr = xmlConvertedApplicationDocument.CreateAttribute("SectionOrder");
                        attr.Value = (minValue - 1).ToString(CultureInfo.InvariantCulture);
                        sectionDef.Attributes.Append(attr);
                        root.InsertBefore(sectionDef, root.FirstChild);
                    }
                    else
                    {
                        root.InsertBefore(sectionDef, root.FirstChild);
                    }
                }
            }
        }
    }
}
