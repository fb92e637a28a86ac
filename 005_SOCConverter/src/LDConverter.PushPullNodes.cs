using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using SOCConverterInterfaces;
using SOCUtility;
using System.IO;
using System.Xml.Serialization;
using System.Security.Principal;
using UnityDataModelInterfaces;

namespace SOCConverter
{
    /// <summary>
    /// LDConverter class
    /// </summary>
    public partial class LDConverter : GraphicConverter
    {
        #region Functions

        #region Operate Functions
        /// <summary>
        /// To get invalid statements in ld block in operate block
        /// When to generate ladder block we need to ensure that there multiple statements are not connected in output coil,
        /// in operate block it allows to do so, only in last ladder block we have to check and  change it
        /// </summary>
        /// <param name="ldNodeData">ldNodeData</param>
        /// <returns>List<string></returns>
        private List<string> GetInvalidStatementsFromOperateBlock(XmlNode ldNodeData)
        {
            List<string> statementList = new List<string>();
            try
            {
                // Statements are gathered from all descendants, not only direct children.
                XmlNodeList statementNodes = ldNodeData.SelectNodes(".//statement");
                if (statementNodes != null)
                {
                    foreach (XmlNode statementNode in statementNodes)
                    {
                        statementList.Add(statementNode.InnerText);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetInvalidStatementsFromOperateBlock", ex);
            }
            return statementList;
        }

        /// <summary>
        /// To get or change the variables in operate block
        /// </summary>
        /// <param name="objects">object to auto generate the object</param>
        /// <returns>returns the address of the object</returns>
        private static string GetVariableAddressforTag(string objects)
        {
            string address = string.Empty;
            IUnityModel unityModel = SOCUtilityManager.GetSOCUtility().UnityModel;
            Dictionary<string, Dictionary<string, int>> systemBits = unityModel.GetVariableInstancesData().SystemBitList;
            Dictionary<string, Dictionary<string, int>> systemWords = unityModel.GetVariableInstancesData().SystemWordList;

            // System words are checked before system bits, so a name present in both resolves to a
            // word address.
            if (systemWords.ContainsKey(objects))
            {
                systemWords.TryGetValue(objects, out Dictionary<string, int> systemWordAddresses);
                if (systemWordAddresses != null)
                {
                    // Only the first key of the inner dictionary is taken. That is its enumeration
                    // order, which Dictionary does not guarantee to follow insertion. An unknown
                    // name yields an empty string.
                    foreach (KeyValuePair<string, int> kvpSystemAddress in systemWordAddresses)
                    {
                        address = kvpSystemAddress.Key;
                        break;
                    }
                }
            }
            else if (systemBits.ContainsKey(objects))
            {
                systemBits.TryGetValue(objects, out Dictionary<string, int> systemBitAddresses);
                if (systemBitAddresses != null)
                {
                    foreach (KeyValuePair<string, int> kvpSystemBitAddress in systemBitAddresses)
                    {
                        address = kvpSystemBitAddress.Key;
                        break;
                    }
                }
            }
            return address;
        }
        #endregion

        /// <summary>
        /// To update the position y of all ld block to accomodate add-on blocks
        /// This is just to avoid overlapping of blocks.
        /// From operate block only we get the FFBBlock property, so we have to merge ffbBlocks and  other set of blocks that comes under ALDOP* section
        /// </summary>
        /// <param name="ldNodeData">ldNodeData</param>
        /// <param name="addoninPosY">addoninPosY</param>
        /// <returns>returns the node</returns>
        private XmlNode UpdatePositionYofLdBlocks(XmlNode ldNodeData, int addoninPosY)
        {
            try
            {
                // In flip-flop mode block positions and empty-line heights are returned untouched.
                if (FlipFlopMode)
                {
                    return ldNodeData;
                }
                foreach (XmlNode aldopNode in ldNodeData)
                {
                    if (aldopNode.Name == "FFBBlock")
                    {
                        if (aldopNode.Attributes != null)
                        {
                            // The height is kept in a field rather than a local because the
                            // empty-line step below reads it on a later iteration. So an FFBBlock
                            // must be visited before the empty line it sizes.
                            _tempHeight = aldopNode.Attributes.GetNamedItem("height").Value;
                            XmlNode xmlNode = aldopNode.SelectSingleNode("./objPosition");
                            if (xmlNode != null)
                            {
                                // Operate blocks keep their relative layout: each posY is shifted
                                // by addoninPosY. For example, posY 12 with addoninPosY 4 becomes
                                // 16.
                                if (xmlNode.Attributes != null)
                                    xmlNode.Attributes.GetNamedItem("posY").Value =
                                        (int.Parse(xmlNode.Attributes.GetNamedItem("posY").Value,
                                            CultureInfo.InvariantCulture) + addoninPosY).ToString(CultureInfo.InvariantCulture);
                            }
                        }
                    }

                    //updating empty lines in json
                    if (aldopNode.ParentNode != null && (aldopNode.ParentNode.ChildNodes.Count == 1 && aldopNode.ParentNode.FirstChild.Name == "emptyLine"))
                    {
                        if (aldopNode.Attributes != null)
                        {
                            EmptylinesRowsCount = 0;
                            // Only empty lines taller than 10 rows are shrunk. They take the
                            // height of the last FFBBlock seen, or 3 rows when that height is
                            // under 3 or none has been recorded. For example, nbRows 14 after a
                            // block of height 5 becomes 5, and nbRows 14 after a block of height 2
                            // becomes 3.
                            if (int.Parse(aldopNode.Attributes.GetNamedItem("nbRows").Value, CultureInfo.InvariantCulture) > 10)
                            {
                                if (_tempHeight != string.Empty)
                                {
                                    if (int.Parse(_tempHeight, CultureInfo.InvariantCulture) < 3)
                                    {
                                        aldopNode.Attributes.GetNamedItem("nbRows").Value = 3.ToString(CultureInfo.InvariantCulture);
                                    }
                                    else
                                    {
                                        // Only _tempHeight is used from here on; it is copied into
                                        // nbRows on the next line. When copied, it is cleared so a
                                        // later empty line without a preceding FFBBlock falls back
                                        // to 3 rows.
                                        int.Parse(_tempHeight, CultureInfo.InvariantCulture);
                                        aldopNode.Attributes.GetNamedItem("nbRows").Value = _tempHeight;
                                        _tempHeight = string.Empty;
                                    }
                                }
                                else
                                {
                                    aldopNode.Attributes.GetNamedItem("nbRows").Value = 3.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdatePositionYofLdBlocks", ex);
            }
            return ldNodeData;
        }

        /// <summary>
        /// To update the position y of all ld block to accomodate read/write topological add-on including empty lines
        /// This is just to avoid overlapping of blocks.
        /// Push and Pull ld blocks need the generated ld block by GenerateDataGraphs, so there is no separation to FFBBlocks and ALDOP as done in Operate
        /// </summary>
        /// <param name="ldNodeData">ldNodeData</param>
        /// <param name="addoninPosY">addoninPosY</param>
        /// <returns>returns the node</returns>
        private XmlNode UpdatePositionYofPushPullBlocks(XmlNode ldNodeData, int addoninPosY)
        {
            try
            {
                foreach (XmlNode ffbBlock in ldNodeData)
                {
                    if (ffbBlock.Name == "FFBBlock")
                    {
                        if (ffbBlock.Attributes != null)
                        {
                            _tempHeight = ffbBlock.Attributes.GetNamedItem("height").Value;
                            XmlNode xmlNode = ffbBlock.SelectSingleNode("./objPosition");
                            if (xmlNode != null)
                            {
                                // Unlike the operate variant, every FFBBlock here is placed at the
                                // same absolute row, CurrentPosY + addoninPosY, not shifted from
                                // its own posY.
                                if (xmlNode.Attributes != null)
                                    xmlNode.Attributes.GetNamedItem("posY").Value = (CurrentPosY + addoninPosY).ToString(CultureInfo.InvariantCulture);
                            }
                        }
                        // Two spacing rows are reserved after each FFBBlock placed here.
                        _spacingRows = 2;
                    }

                    //updating empty lines in json
                    if (ffbBlock.ParentNode != null && (ffbBlock.ParentNode.ChildNodes.Count == 1 && ffbBlock.ParentNode.FirstChild.Name == "emptyLine"))
                    {
                        if (ffbBlock.Attributes != null)
                        {
                            EmptylinesRowsCount = 0;
                            // The empty line's row count is recorded here unchanged; it is not
                            // resized as in the operate variant.
                            EmptylinesRowsCount = int.Parse(ffbBlock.Attributes.GetNamedItem("nbRows").Value, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdatePositionYofPushPullBlocks", ex);
            }
            return ldNodeData;
        }


        #region  Push Pull Functions
        /// <summary>
        /// To generate inVar and outVar for Push Ld Block from strings of the template
        /// </summary>
        /// <param name="pushLD">template is single line string</param>
        /// <returns>list having inVar and Outvar</returns>
        private List<string> DataPushNodeGeneratorArrayVar(string pushLD)
        {
            List<string> arrayVarVal = new List<string>();
            try
            {
                // IN is taken as a plain identifier and OUT as a %-prefixed address. The Pull
                // variant below expects the reverse.
                Match inVarMatchingEntity = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)", RegexOptions.IgnoreCase);
                Match outVarMatchingEntity = Regex.Match(pushLD, @"(?<=OUT\s*=>)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);
                // When a pattern does not match, Match.ToString() yields an empty string, so the
                // list always has two entries. Captured values may still carry leading or trailing
                // whitespace.
                arrayVarVal.Add(inVarMatchingEntity.ToString());
                arrayVarVal.Add(outVarMatchingEntity.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPushNodeGeneratorArrayVar", ex);
            }
            return arrayVarVal;
        }

        /// <summary>
        /// To generate inVar and outVar for Pull Ld Block from strings of the template
        /// </summary>
        /// <param name="pullLD">template is single line string</param>
        /// <returns>list having inVar and Outvar</returns>
        private List<string> DataPullNodeGeneratorArrayVar(string pullLD)
        {
            List<string> arrayVarVal = new List<string>();
            try
            {
                Match inVarMatchingEntity = Regex.Match(pullLD, @"(?<=IN\s*:=)\s*%{1,1}[\p{L}\w\+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match outVarMatchingEntity = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                arrayVarVal.Add(inVarMatchingEntity.ToString());
                arrayVarVal.Add(outVarMatchingEntity.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPullNodeGeneratorArrayVar", ex);
            }
            return arrayVarVal;
        }

        /// <summary>
        /// To generate inVar, lowAddress and highAddress for Push Ld Block from strings of the template.
        /// These correspond to the node associated with a datatype UDINT as input. NodeType = 102
        /// </summary>
        /// <param name="pushLD">template is single line string</param>
        /// <returns>list having inVar, lowAddress and highAddress</returns>
        private List<string> DataPushNodeGeneratorSingleVar(string pushLD)
        {
            // The result order is fixed: IN, LOW, HIGH.
            List<string> arrayVarVal = new List<string>();
            try
            {
                Match inVarMatchingEntity = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)", RegexOptions.IgnoreCase);
                Match lowAddressMatchingEntity = Regex.Match(pushLD, @"(?<=LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match highAddressMatchingEntity = Regex.Match(pushLD, @"(?<=HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);
                arrayVarVal.Add(inVarMatchingEntity.ToString());
                arrayVarVal.Add(lowAddressMatchingEntity.ToString());
                arrayVarVal.Add(highAddressMatchingEntity.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPushNodeGeneratorSingleVar", ex);
            }
            return arrayVarVal;
        }

        /// <summary>
        /// To generate lowAddress, highAddress and outVar for Pull Ld Block from strings of the template.
        /// These correspond to the node associated with a datatype UDINT as output. NodeType = 202
        /// </summary>
        /// <param name="pullLD">template is single line string</param>
        /// <returns>list having lowAddress, highAddress and outVar</returns>
        private List<string> DataPullNodeGeneratorSingleVar(string pullLD)
        {
            // The result order is fixed: LOW, HIGH, OUT, despite the local variable names.
            List<string> arrayVarVal = new List<string>();
            try
            {
                // LOW and HIGH are inputs here (:=), so these patterns do not match the => form
                // used by the push template.
                Match inVarMatchingEntity = Regex.Match(pullLD, @"(?<=LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match lowAddressMatchingEntity = Regex.Match(pullLD, @"(?<=HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match highAddressMatchingEntity = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);
                arrayVarVal.Add(inVarMatchingEntity.ToString());
                arrayVarVal.Add(lowAddressMatchingEntity.ToString());
                arrayVarVal.Add(highAddressMatchingEntity.ToString());
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "DataPullNodeGeneratorSingleVar", ex);
            }
            return arrayVarVal;
        }

        /// <summary>
        /// To generate push ld block from its template by updating values for tag names
        /// </summary>
        /// <param name="pushInstanceName">full updated push instance name</param>
        /// <param name="typeName">type name of FFB_GET/SET_ARRAY_SINT/USINT/INT/UINT/DINT/UDINT/REAL which is read from json</param>
        /// <param name="inVar">inVar var from template</param>
        /// <param name="outVar">outVar var from template</param>
        /// <param name="instancePosX">posX of the ld element from json</param>
        /// <param name="instancePosY">posY of the ld element from json</param>
        /// <returns>generated node of push ld</returns>
        private XmlNode PushNodeGeneratorArrayVar(string pushInstanceName, string typeName, string inVar, string outVar, string instancePosX, string instancePosY)
        {
            try
            {
                // The template is read from disk on every call and wrapped in a root element, so
                // the file may hold several top-level elements. A missing file or malformed XML is
                // logged and returns null.
                string pushLD = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_ARRAY_VAR_PUSH.xml");
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml($"<root>{pushLD}</root>");
                XmlNode node = xmlDocument.DocumentElement;

                if (node != null)
                {
                    // The "//" search covers the whole document, so only the first FFBBlock in the
                    // template is filled in.
                    XmlNode ffbBlock = node.SelectSingleNode("//FFBBlock");
                    if (ffbBlock != null)
                    {
                        //Updating instancena and typename of FFBBlock
                        if (ffbBlock.Attributes != null)
                        {
                            // GetNamedItem returns null for a missing attribute. A template
                            // without instanceName or typeName therefore throws here, and the
                            // method returns null.
                            ffbBlock.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            ffbBlock.Attributes.GetNamedItem("typeName").Value = typeName;
                        }

                        //Updatting posX and posY of FFBBlock
                        XmlNode objXmlNode = ffbBlock.SelectSingleNode("./objPosition");
                        if (objXmlNode != null)
                        {
                            if (objXmlNode.Attributes != null)
                            {
                                objXmlNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                                objXmlNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                            }
                        }

                        //Updating effectiveParameter Attribute of inputVariable and outputVariable node
                        XmlNode inNode = ffbBlock.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (inNode != null)
                        {
                            inNode.Value = inVar;
                        }

                        XmlNode outNode = ffbBlock.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (outNode != null)
                        {
                            outNode.Value = outVar;
                        }
                    }
                }
                return node;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushNodeGeneratorArrayVar", ex);
                return null;
            }
        }

        /// <summary>
        /// To generate push ld block from its template by updating values for tag names(for Datatypes UINT/INT/UDINT/DINT/REAL)
        /// </summary>
        /// <param name="pushInstanceName">full updated push instance name</param>
        /// <param name="pushInstanceType">push instance type FFB_GET_UINT/INT/UDINT/DINT/REAL/ADDR from json</param>
        /// <param name="inVarTag">tag for IN variable</param>
        /// <param name="lowAddress">site and offset in format n.m(n - site, m - offset converted with base 4 and mutiplied by 32) for low address</param>
        /// <param name="highAddress">site and offset in format n.m(n - site, m - offset converted with base 4 and mutiplied by 32) for high address</param>
        /// <param name="instancePosX">posX of the ld block</param>
        /// <param name="instancePosY">posY of the ld block</param>
        /// <returns>generated ld node</returns>
        private XmlNode PushNodeGeneratorSingleVar(string pushInstanceName, string pushInstanceType, string inVarTag,
                                                                    string lowAddress, string highAddress, string instancePosX,
                                                                    string instancePosY)
        {
            try
            {
                string pushLD = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_VAR_PUSH.xml");
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml($"<root>{pushLD}</root>");
                XmlNode node = xmlDocument.DocumentElement;
                if (node != null)
                {
                    XmlNode ffbBlock = node.SelectSingleNode("//FFBBlock");
                    if (ffbBlock != null)
                    {
                        //Updating instancena and typename of FFBBlock
                        if (ffbBlock.Attributes != null)
                        {
                            ffbBlock.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            ffbBlock.Attributes.GetNamedItem("typeName").Value = pushInstanceType;
                        }

                        //Updatting posX and posY of FFBBlock
                        XmlNode objXmlNode = ffbBlock.SelectSingleNode("./objPosition");
                        if (objXmlNode != null)
                        {
                            if (objXmlNode.Attributes != null)
                            {
                                objXmlNode.Attributes.GetNamedItem("posX").Value = instancePosX;
                                objXmlNode.Attributes.GetNamedItem("posY").Value = instancePosY;
                            }
                        }

                        //Updating effectiveParameter Attribute of input variable
                        XmlNode inNode = ffbBlock.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (inNode != null)
                        {
                            inNode.Value = inVarTag;
                        }

                        //Updating effectiveParameter Attribute of low output variable
                        XmlNode outLowNode = ffbBlock.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (outLowNode != null)
                        {
                            outLowNode.Value = lowAddress;
                        }

                        //Updating effectiveParameter Attribute of high output variable
                        XmlNode outHighNode = ffbBlock.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (outHighNode != null)
                        {
                            outHighNode.Value = highAddress;
                        }
                    }
                }
                return node;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PushNodeGeneratorSingleVar", ex);
                return null;
            }
        }

        /// <summary>
        /// To generate pull ld node by updating the template with actual variables inVar or tagname and outVar or tagname
        /// </summary>
        /// <param name="pullInstanceName">full update instance name with prependings and appendings</param>
        /// <param name="pullInstanceType">Type name of the pull ld which is from json</param>
        /// <param name="inVar">tag name read from json</param>
        /// <param name="outVar">tag or variable from json</param>
        /// <param name="instancePosX">posX of the ld element from json</param>
        /// <param name="instancePosY">posY of the ld element from json</param>
        /// <returns>the generated node</returns>
        private XmlNode PullNodeGeneratorArrayVar(string pullInstanceName, string pullInstanceType, string inVar, string outVar, string instancePosX, string instancePosY)
        {
            try
            {
                string pullLD = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_ARRAY_VAR_PULL.xml");
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml($"<root>{pullLD}</root>");
                XmlNode node = xmlDocument.DocumentElement;

                if (node != null)
                {
                    XmlNode ffbBlock = node.SelectSingleNode("//FFBBlock");
                    if (ffbBlock != null)
                    {
                        //Updating instancena and typename of FFBBlock
                        if (ffbBlock.Attributes != null)
                        {
                            ffbBlock.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            ffbBlock.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }

                        //Updating effectiveParameter Attribute of inputVariable and outputVariable node
                        XmlNode inNode = ffbBlock.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (inNode != null)
                        {
                            inNode.Value = inVar;
                        }

                        XmlNode outNode = ffbBlock.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (outNode != null)
                        {
                            outNode.Value = outVar;
                        }
                    }
                }
                return node;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullNodeGeneratorArrayVar", ex);
                return null;
            }
        }

        /// <summary>
        /// To generate pull ld node by updating the template with actual variables inVar or tagname and outVar or tagname
        /// </summary>
        /// <param name="pullInstanceName">full update instance name with prependings and appendings</param>
        /// <param name="pullInstanceType">Type name of the pull ld which is from json</param>
        /// <param name="lowAddress">tag name read from json</param>
        /// <param name="highAddress">tag name read from json</param>
        /// <param name="outVarTag">tag or variable from json</param>
        /// <returns>the generated node</returns>
        private XmlNode PullNodeGeneratorSingleVar(string pullInstanceName, string pullInstanceType, string lowAddress, string highAddress, string outVarTag)
        {
            try
            {
                // This template gets no position update, so its FFBBlock keeps the coordinates
                // stored in the file.
                string pullLD = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_VAR_PULL.xml");
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml($"<root>{pullLD}</root>");
                XmlNode node = xmlDocument.DocumentElement;
                if (node != null)
                {
                    XmlNode ffbBlock = node.SelectSingleNode("//FFBBlock");
                    if (ffbBlock != null)
                    {
                        //Updating instancena and typename of FFBBlock
                        if (ffbBlock.Attributes != null)
                        {
                            ffbBlock.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            ffbBlock.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }

                        //Updating effectiveParameter Attribute of inputVariable and outputVariable node
                        XmlNode outNode = ffbBlock.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (outNode != null)
                        {
                            outNode.Value = outVarTag;
                        }

                        XmlNode inLowNode = ffbBlock.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (inLowNode != null)
                        {
                            inLowNode.Value = lowAddress;
                        }

                        XmlNode inHighNode = ffbBlock.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (inHighNode != null)
                        {
                            inHighNode.Value = highAddress;
                        }
                    }
                }
                return node;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "PullNodeGeneratorSingleVar", ex);
                return null;
            }
        }

        #endregion

        /// <summary>
        /// To update valid parameters in Ffb block, the valid params are checked for 
        /// multiple statements listed in that block.
        /// This function is only for operate block.
        /// Valid variables / variables with indegree 0, and the variable which is attched to output coil is updated,
        /// so the other variables are deleted and written in jsoninvalid.
        /// </summary>
        /// <param name="validVarData">list of valid Variable datas to update</param>
        /// <param name="ldNodeData">ldNodeData</param>
        private void UpdateValidParamsInFfbBlock(Dictionary<string, string> validVarData, XmlNode ldNodeData)
        {
            try
            {
                // Only parameters that carry an effectiveParameter attribute are considered. The
                // instance name comes from the grandparent FFBBlock.
                XmlNodeList variableNodes = ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                if (variableNodes == null)
                {
                    return;
                }
                foreach (XmlNode variableNode in variableNodes)
                {
                    if (variableNode != null && variableNode.Attributes != null)
                    {
                        string formalParametername = variableNode.Attributes.GetNamedItem("formalParameter").Value;
                        if (variableNode.ParentNode != null && variableNode.ParentNode.ParentNode != null && variableNode.ParentNode.ParentNode.Attributes != null)
                        {
                            string instanceName = variableNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                            XmlNode node = variableNode;

                            // Keys have the form instanceName_formalParameter_nodeName, matching
                            // the keys built by the Find/GetVariables methods, so only parameters
                            // collected there are rewritten.
                            foreach (KeyValuePair<string, string> varData in validVarData.Where(varData =>
                                varData.Key == instanceName + "_" + formalParametername + "_" + node.Name))
                            {
                                // An empty replacement leaves the parameter as it is.
                                if (varData.Value != string.Empty)
                                {
                                    // Only the first replacement for a given original parameter is
                                    // recorded in the mapping. The node itself is still updated
                                    // every time.
                                    if (!variableMappingForQuantum.ContainsKey(variableNode.Attributes.GetNamedItem("effectiveParameter").Value))
                                    {
                                        variableMappingForQuantum.Add(variableNode.Attributes.GetNamedItem("effectiveParameter").Value, varData.Value);
                                    }
                                    variableNode.Attributes.GetNamedItem("effectiveParameter").Value = varData.Value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "UpdateValidParamsInFfbBlock", ex);
            }
        }

        /// <summary>
        /// To get variables after operation analysis needed only in Invalid Descriptors condition.
        /// </summary>
        /// <param name="invalidVarData">input list of variabled which needs to updated</param>
        /// <returns>returns a list</returns>
        private Dictionary<string, string> GetValidDataForInvalidDescriptors(Dictionary<string, string> invalidVarData)
        {
            Dictionary<string, string> validVarData = new Dictionary<string, string>();
            try
            {
                foreach (KeyValuePair<string, string> keyValuePair in invalidVarData)
                {
                    // Keys built from inputVariable nodes are parsed as inputs (IN); every other
                    // key, including outputVariable keys, is parsed as OUT.
                    string validData = ParseAndGenerateInvalidDescriptorInputOutput(keyValuePair.Value, keyValuePair.Key.Contains("inputVariable") ? "IN" : "OUT");
                    // Every key is added even if its result is empty. UpdateValidParamsInFfbBlock
                    // later skips empty values.
                    validVarData.Add(keyValuePair.Key, validData);
                }
                // The token and expression caches are shared across calls and are cleared once per
                // batch. They are not cleared per variable, so entries built for one variable stay
                // visible to the rest of the batch.
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                // Any failure discards the partial result and returns null, not an empty
                // dictionary, so callers must check for null.
                LogManager.WriteErrorLog("LDConverter", "GetValidDataForInvalidDescriptors", ex);
                return null;
            }
            return validVarData;
        }

        /// <summary>
        /// To get variables after operation analysis needed only in Align Constraint.
        /// </summary>
        /// <param name="invalidVarData">input list of variabled which needs to updated</param>
        /// <returns>returns a list</returns>
        private Dictionary<string, string> GetValidDataForInvalidAlignmentConstraint(Dictionary<string, string> invalidVarData)
        {
            Dictionary<string, string> validVarData = new Dictionary<string, string>();
            try
            {
                foreach (KeyValuePair<string, string> keyValuePair in invalidVarData)
                {
                    string validData = ParseAndGenerateAlignmentConstraintInputOutput(keyValuePair.Value, keyValuePair.Key.Contains("inputVariable") ? "IN" : "OUT");
                    // Unlike the invalid-descriptor variant, empty results are dropped here rather
                    // than stored.
                    if (validData != string.Empty)
                        validVarData.Add(keyValuePair.Key, validData);
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidDataForInvalidAlignmentConstraint", ex);
                return null;
            }
            return validVarData;
        }

		/// <summary>
		/// To get variables which have topological address after operation analysis needed only in Align Constraint.
		/// </summary>
		/// <param name="invalidVarData">input list of variabled which needs to updated</param>
		/// <returns>returns a list</returns>
		private Dictionary<string, string> GetValidDataForDirectTopologicalAddress(
            Dictionary<string, string> invalidVarData)
        {
            Dictionary<string, string> validVarData = new Dictionary<string, string>();
            try
            {
                foreach (KeyValuePair<string, string> keyValuePair in invalidVarData)
                {
                    string validData = ParseAndGenerateVariableForDirectTopoAdress(keyValuePair.Value);
                    if (validData != string.Empty)
                        validVarData.Add(keyValuePair.Key, validData);
                }
                _validTokens.Clear();
                _expressionMapping.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetValidDataForDirectTopologicalAddress", ex);
                return null;
            }
            return validVarData;
        }
		/// <summary>
		/// To check valid variables which requires constraint checking, it checks for local variables and other variables which needs align constraints
		/// </summary>
		/// <param name="ldNodeData">ldNodeData</param>
		/// <returns>returns list</returns>
		private Dictionary<string, string> GetVariablesWhichNeedAlignmentConstraint(XmlNode ldNodeData)
        {
            Dictionary<string, string> invalidVarData = new Dictionary<string, string>();
            try
            {
				XmlNodeList variableNodes =
					ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                if (variableNodes == null)
                {
                    return invalidVarData;
                }
                foreach (XmlNode variableNode in variableNodes)
                {
                    if (variableNode?.Attributes != null)
                    {
                        string varName = string.Empty;
                        if (variableNode.Attributes.GetNamedItem("effectiveParameter") != null)
                        {
                            varName = variableNode.Attributes.GetNamedItem("effectiveParameter").Value;
                        }
                        string formalParam = variableNode.Attributes.GetNamedItem("formalParameter").Value;

                        varName = varName.Trim();
                        string tempWithoutIndex = varName;
                        // Only names with an index or a member access are reduced to their base
                        // name before the lookup. For example,
                        // WORKMONITORSTATUS[INDEXWORKMONITOR,INDEXSETPOINT] is reduced to
                        // WORKMONITORSTATUS.
                        if (varName.Contains("[") || varName.Contains("."))
                        {
                            //It must contain index and we need to get variablename of WORKMONITORSTATUS[INDEXWORKMONITOR,INDEXSETPOINT]
                            tempWithoutIndex = Regex.Match(varName, @"[\s*a-zA-Z0-9_]{1,}(?=.?\w*\[?\s*%?\w*,?\w*\s*\]?\[?\s*%?\w*\s*\]?)", RegexOptions.IgnoreCase).ToString();
                        }
                        tempWithoutIndex = tempWithoutIndex.Trim();
                        // The lookup is by base name, ignoring case, against the list of variables
                        // needing alignment correction.
                        bool flagTopological = UnityVariablesNeedAlignmentCorectionList.Any(variable => variable.Name != null && string.Equals(variable.Name, tempWithoutIndex, StringComparison.InvariantCultureIgnoreCase));

                        if (flagTopological)
                        {
                            if (variableNode.ParentNode?.ParentNode?.Attributes != null)
                            {
                                string instanceName = variableNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                // Dictionary.Add throws if the same instance, formal parameter and
                                // node name occur twice. The catch then returns null for the whole
                                // block.
                                invalidVarData.Add(instanceName + "_" + formalParam + "_" + variableNode.Name, varName);
                                if (variableNode.Name.Contains("outputVariable"))
                                {
                                    // Output parameters are also collected as write addresses.
                                    // WriteAddressData is appended to and not cleared here.
                                    WriteAddressData.Add(varName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "GetVariablesWhichNeedAlignmentConstraint", ex);
                return null;
            }
            return invalidVarData;
		}

		/// <summary>
		/// To find variables which have topological address
		/// </summary>
		/// <param name="ldNodeData">ldNodeData</param>
		/// <returns>returns list</returns>
		private Dictionary<string, string> FindDirectTopologicalAddress(XmlNode ldNodeData)
		{
			Dictionary<string, string> invalidVarData = new Dictionary<string, string>();
			try
			{
				XmlNodeList variableNodes =
					ldNodeData.SelectNodes(
						".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
				if (variableNodes == null)
				{
					return invalidVarData;
				}
				foreach (XmlNode variableNode in variableNodes)
				{
					if (variableNode?.Attributes != null)
					{
						string varName = string.Empty;
						if (variableNode.Attributes.GetNamedItem("effectiveParameter") != null)
						{
							varName = variableNode.Attributes.GetNamedItem("effectiveParameter").Value;
						}
						string formalParam = variableNode.Attributes.GetNamedItem("formalParameter").Value;

						varName = varName.Trim();
						var tempWithoutIndex = varName;
						tempWithoutIndex = tempWithoutIndex.Trim();
						// The whole trimmed parameter is compared, with no index stripping,
						// against both address styles the unity model recognises.
						bool flagTopological = Helper.IsTopoAddressMatchingWithPremiumTopoAddr(tempWithoutIndex, _unityModel) ||
						                       Helper.IsTopoAddressMatchingWithQuantumTopoAddr(tempWithoutIndex, _unityModel);

						if (flagTopological)
						{
							if (variableNode.ParentNode?.ParentNode?.Attributes != null)
							{
								string instanceName = variableNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
								invalidVarData.Add(instanceName + "_" + formalParam + "_" + variableNode.Name, varName);
								if (variableNode.Name.Contains("outputVariable"))
								{
									WriteAddressData.Add(varName);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.WriteErrorLog("LDConverter", "FindDirectTopologicalAddress", ex);
				return null;
			}
			return invalidVarData;
		}

		/// <summary>
		/// List to find invalid descrptor, in JSON they store invalid variable with prefix %MD %MF %KD %KF and store it as Validc variables, but actually in Quantum it is invalid
		/// </summary>
		/// <param name="ldNodeData">ldNodeData</param>
		/// <returns>returns a list of invalid descriptors</returns>
		private Dictionary<string, string> FindInvalidDescriptor(XmlNode ldNodeData)
        {
            Dictionary<string, string> invalidVarData = new Dictionary<string, string>();
            try
            {
                if (ldNodeData != null)
                {
					XmlNodeList variableNodes =
						ldNodeData.SelectNodes(".//descriptionFFB/inputVariable[@effectiveParameter] |.//descriptionFFB/outputVariable[@effectiveParameter]");
                    if (variableNodes == null)
                    {
                        return invalidVarData;
                    }
                    foreach (XmlNode variableNode in variableNodes)
                    {
                        if (variableNode != null && variableNode.Attributes != null)
                        {
                            string varName = string.Empty;
                            if (variableNode.Attributes.GetNamedItem("effectiveParameter") != null)
                            {
                                varName = variableNode.Attributes.GetNamedItem("effectiveParameter").Value;
                            }
                            string formalParam = variableNode.Attributes.GetNamedItem("formalParameter").Value;

                            if (variableNode.ParentNode != null && variableNode.ParentNode.ParentNode != null &&
                                variableNode.ParentNode.ParentNode.Attributes != null)
                            {
                                string instanceName = variableNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                // A descriptor is flagged when the four prefixes occur anywhere in
                                // the text, ignoring case, not only at its start.
                                if (varName.ToUpper().Contains("%MD") || varName.ToUpper().Contains("%MF") || varName.ToUpper().Contains("%KD") || varName.ToUpper().Contains("%KF"))
                                {
                                    invalidVarData.Add(instanceName + "_" + formalParam + "_" + variableNode.Name, varName);
                                    if (variableNode.Name.Contains("outputVariable"))
                                    {
                                        WriteAddressData.Add(varName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "FindInvalidDescriptor", ex);
                return null;
            }
            return invalidVarData;
        }

        /// <summary>
        /// Same function as FindInvalidDescriptor but support other possibilties of invalid input and output like OUT2 in input,etc
        /// </summary>
        /// <param name="ldNodeData">ldNodeData</param>
        /// <returns>returns a list</returns>
        private Dictionary<string, string> FindInvalidDescriptorNew(XmlNode ldNodeData)
        {
            Dictionary<string, string> invalidVarData = new Dictionary<string, string>();
            try
            {
                if (ldNodeData != null)
                {
                    // This matches any input whose formal parameter contains IN or OUT, such as an
                    // OUT2 used as an input, but only on direct FFBBlock children of ldNodeData.
                    const string xPathForInputVariables = "./FFBBlock/descriptionFFB/inputVariable[contains(@formalParameter, \"IN\")] " +
                        "|./FFBBlock/descriptionFFB/inputVariable[contains(@formalParameter, \"OUT\")] " +
                        "|./FFBBlock/descriptionFFB/outputVariable[contains(@formalParameter, \"OUT\")]";
                    XmlNodeList variableNodes = ldNodeData.SelectNodes(xPathForInputVariables);
                    if (variableNodes == null)
                    {
                        return invalidVarData;
                    }

                    foreach (XmlNode variableNode in variableNodes)
                    {
                        if ((variableNode != null) && (variableNode.Attributes != null))
                        {
                            string varName = string.Empty;
                            if (variableNode.Attributes.GetNamedItem("effectiveParameter") != null)
                            {
                                // Remove trailing and preceding spaces which may interfere with the correct identification of topological Id
                                varName = variableNode.Attributes.GetNamedItem("effectiveParameter").Value;
                                // All spaces are removed, including interior ones, so the stored
                                // value can differ from the original attribute text.
                                varName = varName.Replace(" ", string.Empty);
                            }
                            string formalParam = variableNode.Attributes.GetNamedItem("formalParameter").Value;

                            if ((variableNode.ParentNode != null) &&
                                (variableNode.ParentNode.ParentNode != null) &&
                                (variableNode.ParentNode.ParentNode.Attributes != null))
                            {
                                string instanceName = variableNode.ParentNode.ParentNode.Attributes.GetNamedItem("instanceName").Value;
                                if (varName.ToUpper().Contains("%MD") || varName.ToUpper().Contains("%MF") ||
                                    varName.ToUpper().Contains("%KD") || varName.ToUpper().Contains("%KF"))
                                {
                                    // The key has no node-name suffix, unlike the other finders,
                                    // so an input and an output sharing a formal parameter name
                                    // collide on Add.
                                    invalidVarData.Add(instanceName + "_" + formalParam, varName);
                                    // The write-address test uses the formal parameter name, so an
                                    // input named OUT2 is also treated as a write.
                                    if (formalParam.ToUpper().Contains("OUT"))
                                    {
                                        WriteAddressData.Add(varName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("LDConverter", "FindInvalidDescriptorNew", ex);
                return null;
            }
            return invalidVarData;
        }

		#endregion
	}
}
