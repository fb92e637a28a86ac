using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace SOCConverter
{
    /// <summary>
    /// This class is used to perform handling and generates the odde height and textbox aheadof instance
    /// </summary>
    public partial class LDConverter : GraphicConverter
    {
        /// <summary>
        /// Process all textbox nodes which is ahead of ffb node by 5 
        /// </summary>
        /// <param name="inputNode">The input node.</param>
        private void ProcessAllTextBoxNodesAheadOfFfbNode(XmlNode inputNode)
        {
            try
            {
                // An instance name stays empty when the node has no attributes. An empty name
                // matches neither "Push" nor "Pull", so the node still claims boxes.
                string instance = string.Empty;

                List<XmlNode> textBoxListBeforeCurrentInstance = new List<XmlNode>();
                List<XmlNode> newTextBoxList = new List<XmlNode>();

                var objPosition = inputNode.SelectSingleNode("./objPosition");

                // Check for null node and attributes
                if ((objPosition == null) || (objPosition.Attributes == null))
                {
                    return;
                }
                // When posY is missing, GetNamedItem returns null and reading Value throws. The
                // catch below only logs, so the text box pool stays as it was.
                var posYText = objPosition.Attributes.GetNamedItem("posY").Value;
                if (inputNode.Attributes != null)
                {
                    instance = inputNode.Attributes.GetNamedItem("instanceName").Value;
                }

                // A posY that is not a number parses to 0, so no text box with a positive posY
                // falls into the window for this node.
                int.TryParse(posYText, out int inputNodePosY);

                // CurrentPosY only ever grows; it tracks the largest posY met so far.
                if (inputNodePosY > CurrentPosY)
                {
                    CurrentPosY = inputNodePosY;
                }

                foreach (var textNode in SortTextBoxNodeList)
                {
                    var textNodeObjPos = textNode.SelectSingleNode("./objPosition")?.Attributes;

                    // A text box belongs to this instance only when its posY lies strictly between
                    // inputNodePosY - 5 and inputNodePosY. For example, with an input posY of 20,
                    // boxes at 16 to 19 are taken, while boxes at 15 or 20 stay in the remaining
                    // list. The posY is read as the second attribute of objPosition, so that
                    // attribute order has to hold.
                    if ((textNodeObjPos != null)
                        && (textNode.Attributes != null)
                        && (int.Parse(textNodeObjPos[1].Value, CultureInfo.InvariantCulture) < inputNodePosY)
                        && (int.Parse(textNodeObjPos[1].Value, CultureInfo.InvariantCulture) > (inputNodePosY - 5)))
                    {
                        textBoxListBeforeCurrentInstance.Add(textNode);
                    }
                    else
                    {
                        newTextBoxList.Add(textNode);
                    }
                }
                // Push and Pull helper instances never claim text boxes. For them the shared
                // SortTextBoxNodeList is left untouched, so the boxes stay available for the next
                // real instance.
                if (!instance.Contains("Push") && !instance.Contains("Pull"))
                {
                    // Only the first instance with a given name records its boxes. A later
                    // instance with the same name keeps the earlier list, and the boxes matched
                    // for it are still removed from the pool.
                    if ((textBoxListBeforeCurrentInstance.Count > 0) && !_textBoxListBeforeCurrentInstance.ContainsKey(instance))
                    {
                        _textBoxListBeforeCurrentInstance.Add(instance, new List<XmlNode>(textBoxListBeforeCurrentInstance));
                    }
                    // The claimed boxes are dropped from the pool, so each text box is attached to
                    // at most one instance as later nodes are processed in order.
                    SortTextBoxNodeList.Clear();
                    SortTextBoxNodeList = newTextBoxList;
                    // _textBoxList is filled only while it is still empty, so it keeps the first
                    // non-empty set of boxes seen and is not overwritten by later instances.
                    if (_textBoxList.Count == 0)
                    {
                        _textBoxList = textBoxListBeforeCurrentInstance;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the conversion carries on with the text box
                // state as it stood when the error occurred.
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// This method is used to resolve the invalid descriptors in Compare block.
        /// </summary>
        /// <param name="inputNode">Input node.</param>
        /// <param name="outputNode">Output node</param>
        /// <param name="rowNumber">Row number</param>
        /// <param name="ffbPresent">FFB Present(True/False)</param>
        private void ResolveInvalidDescriptorsInCompareBlock(XmlNode inputNode, XmlNode outputNode, int rowNumber, bool ffbPresent)
        {
            try
            {
                // Get the list of Invalid statements present in the Compare LD blocks.
                List<string> invalidStatements = GetInvalidStatementsFromCompareBlock(inputNode);

                if (invalidStatements.Count > 0)
                {
                    List<string> validStatements = new List<string>();

                    // Extract the invalid data descriptor names from all the invalid statements and replaces 
                    // them with newly created data descriptors and stored in the list.
                    foreach (string statement in invalidStatements)
                    {
                        string validStatement = ConvertExpressionForInvalidDescriptor(statement);
                        validStatements.Add(validStatement);
                    }

                    // execute the below logic only in the CNV phase
                    if (ConversionPhase)
                    {
                        // First replace the invalid statements with the corresponding valid statements generated
                        // in the previous step and then create LD Push nodes for the invalid statements natively,
                        // these Push nodes are inserted after the Compare_Block in the stored x-file.
                        UpdateValidStatementsInCompareBlock(validStatements, inputNode);

                        // This methods generate the XML node for the pull instance in LD graphic.
                        PullXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);

                        if (ffbPresent && !FlipFlopMode)
                        {
                            //Update the width of FFB block by subtracting 2 , else the compare block goes to other row
                            int width = (2 - (PullList.Count + PushList.Count)) > 0 ? (2 - (PullList.Count + PushList.Count)) : 1;
                            if (inputNode != null
                                && inputNode.Attributes != null
                                && inputNode.Attributes.GetNamedItem("width") != null)
                            {
                                inputNode.Attributes.GetNamedItem("width").Value = width.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                        if (outputNode.OwnerDocument != null)
                        {
                            // The input node belongs to another document, so it has to be
                            // imported, deeply, before it can be appended. The width set just
                            // above goes along with it.
                            outputNode.AppendChild(outputNode.OwnerDocument.ImportNode(inputNode, true));
                        }

                        // This methods generate the XML node for the push instance in LD graphic.
                        PushXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);
                    }

                    // Adapt the height of LD Ladder based on the invalid blocks.
                    // Here we are adapting height of each rung based on the pull and push blocks.
                    // Each coil in the Ladder rung(generated above) will have a height of 4(HVLINK/VVLINK)
                    if (AdaptHlinkVlinkPhase && !ffbPresent)
                    {
                        // Row height is adapted only outside FFB rungs. Inside an FFB the helpers
                        // are squeezed into width 1 instead.
                        UpdateRowColoumnSizepadding(rowNumber, PullList.Count, PushList.Count);
                    }

                    //Resetting the collections for the next Invalid statement
                    invalidStatements.Clear();
                    // PullList and PushList are shared state. They are cleared here so the next
                    // block does not emit these helpers again or count them in its height.
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// This method is used to resolve the invalid descriptors in Operate block.
        /// </summary>
        /// <param name="inputNode">Input node.</param>
        /// <param name="outputNode">Output node</param>
        /// <param name="rowNumber">Row number</param>
        /// <param name="ffbPresent">FFB Present(True/False)</param>
        private void ResolveInvalidDescriptorsInOperateBlock(XmlNode inputNode, XmlNode outputNode, int rowNumber, bool ffbPresent)
        {
            try
            {
                // Get the list of Invalid statements present in the Operate LD blocks.
                List<string> invalidStatements = GetInvalidStatementsFromOperateBlock(inputNode);

                if (invalidStatements.Count > 0)
                {
                    List<string> validStatements = new List<string>();

                    // Extract the invalid data descriptor names from all the invalid statements and replaces 
                    // them with newly created data descriptors and stored in the list.
                    foreach (string statement in invalidStatements)
                    {
                        string validStatement = ConvertExpressionForInvalidDescriptor(statement);
                        validStatements.Add(validStatement);
                    }

                    // execute the below logic only in the CNV phase
                    if (ConversionPhase)
                    {
                        // First replace the invalid statements with the corresponding valid statements generated
                        // in the previous step and then create LD Push nodes for the invalid statements natively,
                        // these Push nodes are inserted after the Operate_Block in the stored x-file.
                        UpdateValidStatementsInOperateBlock(validStatements, inputNode);

                        // This methods generate the XML node for the pull instance in LD graphic.
                        PullXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);

                        if (ffbPresent && !FlipFlopMode)
                        {
                            //Update the width of FFB block by subtracting 4 , else the operate block goes to other row
                            int width = (4 - (PullList.Count + PushList.Count)) > 0 ? (4 - (PullList.Count + PushList.Count)) : 1;
                            if (inputNode != null
                                && inputNode.Attributes != null
                                && inputNode.Attributes.GetNamedItem("width") != null)
                            {
                                inputNode.Attributes.GetNamedItem("width").Value = width.ToString(CultureInfo.InvariantCulture);
                            }
                        }
                        if (outputNode.OwnerDocument != null)
                        {
                            outputNode.AppendChild(outputNode.OwnerDocument.ImportNode(inputNode, true));
                        }

                        // This methods generate the XML node for the push instance in LD graphic.
                        PushXmlNodeGenerationForCompareAndOperateBlock(outputNode, ffbPresent);
                    }

                    // Adapt the height of LD Ladder based on the invalid blocks.
                    // Here we are adapting height of each rung based on the pull and push blocks.
                    // Each coil in the Ladder rung(generated above) will have a height of 4(HVLINK/VVLINK)
                    if (AdaptHlinkVlinkPhase && !ffbPresent)
                    {
                        // Same rule as for compare blocks: height is adapted only when the rung
                        // holds no FFB.
                        UpdateRowColoumnSizepadding(rowNumber, PullList.Count, PushList.Count);
                    }

                    //Resetting the collections for the next Invalid statement
                    invalidStatements.Clear();
                    // Cleared so the next operate block starts with no leftover pull or push
                    // entries.
                    PullList.Clear();
                    PushList.Clear();
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// This method is used for updating row col size and padding based on the pullblocksCount and pushblocks
        /// </summary>
        /// <param name="rowNumber">integer</param>
        /// <param name="pullblocksCount">integer</param>
        /// <param name="pushblocksCount">integer</param>
        private void UpdateRowColoumnSizepadding(int rowNumber, int pullblocksCount, int pushblocksCount)
        {
            // Each pull or push helper adds 4 to the row height. For example, 2 pulls and 1 push
            // give 12.
            int height = (pullblocksCount * 4) + (pushblocksCount * 4);
            // The padding always goes to the last chunk in LdProgramChunckDetails, so the chunk
            // for the current row has to be added before this call.
            LdProgramChunckDetails[LdProgramChunckDetails.Count - 1].UpdateRowColoumnSizePadding(rowNumber, height);
        }

        /// <summary>
        /// This method is used to get the Invalid statements from the compare blocks 
        /// </summary>
        /// <param name="ldNodeData">LD node Data.</param>
        /// <returns>List of invalid Statements</returns>
        private List<string> GetInvalidStatementsFromCompareBlock(XmlNode ldNodeData)
        {
            List<string> invalidStatements = new List<string>();

            try
            {
                var xnExpressionNode = ldNodeData.SelectSingleNode("./expression");
                if (xnExpressionNode != null)
                {
                    // The list holds at most one entry, the whole expression text. An empty list
                    // means no expression element, and the callers then do nothing.
                    invalidStatements.Add(xnExpressionNode.InnerText);
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }

            return invalidStatements;
        }

        /// <summary>
        /// This method is used to resolve the Invalid datadescriptors in the OperateBlock blocks 
        /// </summary>
        /// <param name="validStatements">Valid statements.</param>
        /// <param name="inputNode">Input node</param>
        private void UpdateValidStatementsInOperateBlock(List<string> validStatements, XmlNode inputNode)
        {
            try
            {
                XmlNode statementNode = inputNode.SelectSingleNode("./statement");
                if (statementNode != null)
                {
                    // Only the first converted statement is written back. This matches the single
                    // statement gathered from the block.
                    statementNode.InnerText = validStatements[0];
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// This method is used to resolve the Invalid datadescriptors in the compare blocks 
        /// </summary>
        /// <param name="validStatements">Valid statements.</param>
        /// <param name="inputNode">Input node</param>
        private void UpdateValidStatementsInCompareBlock(List<string> validStatements, XmlNode inputNode)
        {
            try
            {
                XmlNode expressionNode = inputNode.SelectSingleNode("./expression");
                if (expressionNode != null)
                {
                    // Only the first entry is used, matching the single expression taken from the
                    // compare block.
                    expressionNode.InnerText = validStatements[0];
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        ///  Method to collect all textbox nodes of the ladder node
        /// </summary>
        /// <param name="ldSourceNode">Node</param>
        /// <returns>Objects of textbox node</returns>
        private List<XmlNode> CreateTextBoxNodeList(XmlNode ldSourceNode)
        {
            List<XmlNode> textBoxNodeList = new List<XmlNode>();
            try
            {
                if (ldSourceNode != null)
                {
                    // The path .// collects text boxes at any depth, in document order.
                    var textBOxNodes = ldSourceNode.SelectNodes(".//textBox");
                    if (textBOxNodes != null)
                    {
                        textBoxNodeList.AddRange(textBOxNodes.Cast<XmlNode>());
                    }
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }

            return textBoxNodeList;
        }

        /// <summary>
        /// Get textbox node before current instance
        /// </summary>
        /// <param name="currentPosY">Current POS Y</param>
        /// <param name="sortTextBoxNodeList">All Text Box list</param>
        /// <returns>Retured collection with Nearest textbox</returns>
        private List<XmlNode> GetTextBoxListBeforeCurrentInputNode(string currentPosY, List<XmlNode> sortTextBoxNodeList)
        {
            List<XmlNode> textBoxListBeforeCurrentInstance = new List<XmlNode>();
            try
            {
                List<XmlNode> newTextBoxList = new List<XmlNode>();
                foreach (var textNode in sortTextBoxNodeList)
                {
                    var textNodeObjPos = textNode.SelectSingleNode("./objPosition")?.Attributes;

                    if ((textNodeObjPos != null)
                        && (textNode.Attributes != null)
                        && (int.Parse(textNodeObjPos[1].Value, CultureInfo.InvariantCulture) < int.Parse(currentPosY, CultureInfo.InvariantCulture)))
                    {
                        textBoxListBeforeCurrentInstance.Add(textNode);
                    }
                    else
                    {
                        newTextBoxList.Add(textNode);
                    }
                }
                // The pool is replaced, so boxes returned here are not offered to later nodes.
                SortTextBoxNodeList.Clear();
                SortTextBoxNodeList = newTextBoxList;
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            return textBoxListBeforeCurrentInstance;
        }

        /// <summary>
        /// Get FFB block code and Scan respective adjacent block
        /// </summary>
        /// <param name="inputNode">Pass current Node</param>
        /// <returns>FFB PosY</returns>
        private string GetFFBPositionY(XmlNode inputNode)
        {
            string positionY = string.Empty;
            try
            {
                var ffbBlock = inputNode.SelectNodes(".//FFBBlock");
                if (ffbBlock != null)
                {
                    // When several FFB blocks exist, the posY of the last one wins. The result is
                    // an empty string when there is none or it has no position.
                    foreach (var node in ffbBlock)
                    {
                        var objPosition = ((XmlNode)node).SelectSingleNode("./objPosition");
                        if (objPosition != null && objPosition.Attributes != null)
                        {
                            positionY = objPosition.Attributes.GetNamedItem("posY").Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
            return positionY;
        }

        /// <summary>
        /// This method is used for generating XML node for the Operate and compare blocks.
        /// </summary>
        /// <param name="operateCompareBlock">ocCompareBlock</param>
        /// <param name="ffbPresent">bool ffbPresent</param>
        private void PushXmlNodeGenerationForCompareAndOperateBlock(XmlNode operateCompareBlock, bool ffbPresent)
        {
            try
            {
                // In flip-flop mode no push helpers are appended, although PushList is still
                // filled and counted elsewhere.
                if ((PushList.Count > 0) && !FlipFlopMode)
                {
                    foreach (var pushLd in PushList)
                    {
                        //To generate the Push node's for the corresponding Pull instance found in Invalid Statement.
                        _pushNode = NodeGeneratorForCompareAndOperateBlock(pushLd);

                        //Adjust the width, such that FFB can keep all the elements in 16 cells only
                        if (ffbPresent)
                        {
                            if ((_pushNode?.Attributes != null)
                                && (_pushNode.Attributes.GetNamedItem("width") != null))
                            {
                                _pushNode.Attributes.GetNamedItem("width").Value = "1";
                            }
                        }

                        // The node is imported because it comes from its own template document.
                        if (operateCompareBlock.OwnerDocument != null)
                        {
                            operateCompareBlock.AppendChild(operateCompareBlock.OwnerDocument.ImportNode(_pushNode, true));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// This method is used for generating XML node for the Operate and compare blocks.
        /// </summary>
        /// <param name="operateCompareBlock">ocCompareBlock</param>
        /// <param name="ffbPresent">bool ffbPresent</param>
        private void PullXmlNodeGenerationForCompareAndOperateBlock(XmlNode operateCompareBlock, bool ffbPresent)
        {
            try
            {
                // In flip-flop mode no pull helpers are emitted.
                if ((PullList != null) && (0 < PullList.Count) && !FlipFlopMode)
                    foreach (var pullLd in PullList)
                    {
                        //To generate the Pull node's for the corresponding Pull instance found in Invalid Statement.
                        _pullNode = NodeGeneratorForCompareAndOperateBlock(pullLd);

                        //Adjust the width, such that FFB can keep all the elements in 16 cells only
                        if (ffbPresent && !FlipFlopMode)
                        {
                            if (_pullNode?.Attributes?.GetNamedItem("width") != null)
                            {
                                _pullNode.Attributes.GetNamedItem("width").Value = "1";
                            }
                        }

                        if (operateCompareBlock.OwnerDocument != null)
                        {
                            operateCompareBlock.AppendChild(operateCompareBlock.OwnerDocument.ImportNode(_pullNode, true));
                        }
                    }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// This method is used for generating the XML node for the pull .
        /// </summary>
        /// <param name="pullLd">Input string</param>
        /// <returns>Xml node of pull string</returns>
        private XmlNode NodeGeneratorForCompareAndOperateBlock(string pullLd)
        {
            try
            {
                // Read the operate block graphic template
                string opOcCompareTemplate = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\OPERATE_BLOCK.xml");

                // Load the operate block graphic template
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(opOcCompareTemplate);
                var opOcCompareBlock = doc.DocumentElement;

                if (opOcCompareBlock != null)
                {
                    var statement = opOcCompareBlock.SelectSingleNode("./statement");

                    if (statement != null)
                    {
                        // The whole pull or push statement becomes the text of the operate block.
                        statement.InnerText = pullLd;
                    }
                }

                return opOcCompareBlock;
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // On a missing template or bad XML the caller receives null.
                return null;
            }
        }

        /// <summary>
        /// This method is used to generate the push node from the list "pushList" which contains
        /// the list of invalid statements present in the Output node coil.
        /// </summary>
        private void PushXmlNodeGeneration()
        {
            try
            {
                if ((PushList != null) && (0 < PushList.Count))
                {
                    foreach (var pushLd in PushList)
                    {
                        // The regex takes the leading name, made of letters, digits, underscores
                        // and spaces, before the operator or bracket that follows. Trimming
                        // removes the spaces around it.
                        Match matchPushLdInstance = Regex.Match(pushLd, "[a-zA-Z0-9_\\s*]+(?=[\\[*\\(*\\w*\\s*_*:=*%*=>*\\)*\\]*])", RegexOptions.IgnoreCase);
                        string pushInstanceName = matchPushLdInstance.ToString();
                        pushInstanceName = pushInstanceName.Trim();
                        var pushInstanceType = string.Empty;

                        // A type is found only for variables the converter added itself. For any
                        // other name the helper is written with an empty typeName.
                        var variable = _unityModel.GetVariableInstancesData().ConverterAddedVariables.FirstOrDefault
                        (addedVariable => addedVariable.Key.Equals(pushInstanceName)).Value;
                        if (variable != null)
                        {
                            pushInstanceType = variable.OldVariableDataType;
                        }

                        // _MulDim and _Struct are checked before _Ar, so a name containing both
                        // kinds of marker takes the array path.
                        if (pushInstanceName.Contains("_MulDim") || pushInstanceName.Contains("_Struct"))
                        {
                            //Method used to seperate LD for _MulDim instance and save it as list in "pushVarList"
                            var pushLdList = DataPushNodeGeneratorArrayVar(pushLd);
                            var posX = PositionX.ToString(CultureInfo.InvariantCulture);
                            var posY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);

                            //Method will generate node properties by passing proper values
                            _pushNode = PushNodeGeneratorArrayVar(pushInstanceName, pushInstanceType, pushLdList[0], pushLdList[1], posX, posY);

                            // Duplicates are detected by comparing InnerXml. The same helper
                            // produced by several statements is kept only once, in first-seen
                            // order.
                            bool isAlreadyAdded = false;
                            foreach (var existingNode in _pushNodeList)
                            {
                                if (existingNode.InnerXml == _pushNode?.InnerXml)
                                {
                                    isAlreadyAdded = true;
                                    break;
                                }
                            }
                            if (!isAlreadyAdded)
                            {
                                _pushNodeList.Add(_pushNode);
                            }
                        }
                        else if (pushInstanceName.Contains("_Ar") is false)
                        {
                            // A statement naming both LLOW and HHIGH is treated as the five-part
                            // dt form. Every other non-array statement uses the single-variable
                            // form.
                            if (pushLd.Contains("LLOW") && pushLd.Contains("HHIGH"))
                            {
                                //Method used to seperate LD for single dt instance and save it as list in "pushVarList"
                                var pushLdList = DataPushNodeGeneratorSingleDtVar(pushLd);

                                //Method will generate node properties by passing proper values
                                _pushNode = PushNodeGeneratorSingleDtVar(pushInstanceName, pushInstanceType, pushLdList[0], pushLdList[1], pushLdList[2], pushLdList[3], pushLdList[4]);
                            }
                            else
                            {
                                //Method used to seperate LD for single non Dt instance and save it as list in "pushVarList"
                                var pushLdList = DataPushNodeGeneratorSingleVar(pushLd);
                                var posX = PositionX.ToString(CultureInfo.InvariantCulture);
                                var posY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);

                                //Method will generate node properties by passing proper values
                                _pushNode = PushNodeGeneratorSingleVar(pushInstanceName, pushInstanceType, pushLdList[0], pushLdList[1], pushLdList[2], posX, posY);
                            }

                            bool isAlreadyAdded = false;
                            foreach (var existingNode in _pushNodeList)
                            {
                                if (existingNode.InnerXml == _pushNode?.InnerXml)
                                {
                                    isAlreadyAdded = true;
                                    break;
                                }
                            }
                            if (!isAlreadyAdded)
                            {
                                _pushNodeList.Add(_pushNode);
                            }
                        }
                        else
                        {
                            //Method used to seperate LD for _Ar instance and save it as list in "pushVarList"
                            var pushLdList = DataPushNodeGeneratorArrayVar(pushLd);
                            var posX = PositionX.ToString(CultureInfo.InvariantCulture);
                            var posY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);

                            //Method will generate node properties by passing proper values
                            _pushNode = PushNodeGeneratorArrayVar(pushInstanceName, pushInstanceType, pushLdList[0], pushLdList[1], posX, posY);

                            bool isAlreadyAdded = false;
                            foreach (var existingNode in _pushNodeList)
                            {
                                if (existingNode.InnerXml == _pushNode?.InnerXml)
                                {
                                    isAlreadyAdded = true;
                                    break;
                                }
                            }
                            if (!isAlreadyAdded)
                            {
                                _pushNodeList.Add(_pushNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// To generate push node for single dt variable 
        /// </summary>
        /// <param name="pushInstanceName">LD_12875e_2396_MW0_PWRIG_SCSPRUGNDRTN_dt</param>
        /// <param name="pushInstanceType">DM_EPTL_dt</param>
        /// <param name="inVarTag">NF_PWRIG_SCSPRUGNDRTN_dt</param>
        /// <param name="lLowAddress">%MW0</param>
        /// <param name="lowAddress">%SW13</param>
        /// <param name="highAddress">%SW14</param>
        /// <param name="hHighAddress">%MW0</param>
        /// <returns>Node for single dt variable</returns>
        private XmlNode PushNodeGeneratorSingleDtVar(string pushInstanceName, string pushInstanceType, string inVarTag, string lLowAddress, string lowAddress, string highAddress, string hHighAddress)
        {
            try
            {
                string graphicTemplate = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_DT_VAR_PUSH.xml");
                XmlDocument doc = new XmlDocument();
                // The template is wrapped in a root element, so it may hold several top-level
                // elements. The returned node is that wrapper, not the FFBBlock inside it.
                doc.LoadXml(string.Format("<root>{0}</root>", graphicTemplate));
                var ldFfbBlock = doc.DocumentElement;

                if (ldFfbBlock != null)
                {
                    // The leading // searches the whole wrapper document, and the first FFBBlock
                    // found is filled in.
                    var singleDtVarFfb = ldFfbBlock.SelectSingleNode("//FFBBlock");

                    if (singleDtVarFfb != null)
                    {
                        if (singleDtVarFfb.Attributes != null)
                        {
                            // A template without instanceName or typeName attributes throws here,
                            // and the method then returns null.
                            singleDtVarFfb.Attributes.GetNamedItem("instanceName").Value = pushInstanceName;
                            singleDtVarFfb.Attributes.GetNamedItem("typeName").Value = pushInstanceType;
                        }
                        var inputVarTag = singleDtVarFfb.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='IN']/@effectiveParameter");
                        if (inputVarTag != null)
                        {
                            inputVarTag.Value = inVarTag;
                        }
                        // The LOW output gets lowAddress and the LLOW output gets lLowAddress,
                        // despite the local names. Any field missing from the template is left as
                        // it is.
                        var lllowAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (lllowAddress != null)
                        {
                            lllowAddress.Value = lowAddress;
                        }
                        var llAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='LLOW']/@effectiveParameter");
                        if (llAddress != null)
                        {
                            llAddress.Value = lLowAddress;
                        }
                        var hhAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (hhAddress != null)
                        {
                            hhAddress.Value = highAddress;
                        }
                        var hhhAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='HHIGH']/@effectiveParameter");
                        if (hhhAddress != null)
                        {
                            hhhAddress.Value = hHighAddress;
                        }
                    }
                }
                return ldFfbBlock;
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return null;
            }
        }

        /// <summary>
        /// This method is used to seperate LD for single dt instance
        /// </summary>
        /// <param name="pushLD">LD_12875e_2396_MW0_PWRIG_SCSPRUGNDRTN_dt:=((NF_PWRIG_SCSPRUGNDRTN_dt,%MW0,%SW13,%SW14,%MW0))</param>
        /// <returns>5 elements of modified LD</returns>
        /// <remarks>
        /// We will get the modified LD 
        /// LD which will get from the method ->
        /// tag name NF_PWRIG_SCSPRUGNDRTN_dt, pullAddress %MW0, lowAddress %SW13, highAddress %SW14
        /// </remarks>
        private List<string> DataPushNodeGeneratorSingleDtVar(string pushLD)
        {
            var pushLDList = new List<string>();
            try
            {
                // A pattern that does not match yields an empty string, and the list still gets
                // five entries. LOW and HIGH must be preceded by a comma, which keeps them from
                // matching inside LLOW and HHIGH.
                Match matchInVarTag = Regex.Match(pushLD, @"(?<=IN\s*:=)\s*[\p{L}\w]{1,}\s*(?=,\s+)", RegexOptions.IgnoreCase);
                Match matchLowAddress = Regex.Match(pushLD, @"(?<=,\s*LOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match matchHighAddress = Regex.Match(pushLD, @"(?<=,\s*HIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match matchLLowAddress = Regex.Match(pushLD, @"(?<=LLOW\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                // HHIGH is expected last, closed by ");". The other outputs must be followed by a
                // comma and whitespace.
                Match matchHHighAddress = Regex.Match(pushLD, @"(?<=,\s*HHIGH\s*=>)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=\);\s*)", RegexOptions.IgnoreCase);

                // The order added here, IN, LLOW, LOW, HIGH, HHIGH, must match the arguments of
                // PushNodeGeneratorSingleDtVar.
                pushLDList.Add(matchInVarTag.ToString());
                pushLDList.Add(matchLLowAddress.ToString());
                pushLDList.Add(matchLowAddress.ToString());
                pushLDList.Add(matchHighAddress.ToString());
                pushLDList.Add(matchHHighAddress.ToString());
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }

            // When an exception occurs the list may hold fewer than five entries, and indexing it
            // in the caller then throws.
            return pushLDList;
        }

        /// <summary>
        /// This method is used to generate the pull node from the list "pullList" which contains the list of invalid 
        /// statements present in the Input node coil.
        /// </summary>
        private void PullXmlNodeGeneration()
        {
            try
            {
                if ((PullList != null) && (0 < PullList.Count))
                {
                    foreach (var pullLd in PullList)
                    {
                        // This is the same name extraction as for push statements.
                        Match matchPushLdInstance = Regex.Match(pullLd, "[a-zA-Z0-9_\\s*]+(?=[\\[*\\(*\\w*\\s*_*:=*%*=>*\\)*\\]*])", RegexOptions.IgnoreCase);
                        string pullInstanceName = matchPushLdInstance.ToString();
                        pullInstanceName = pullInstanceName.Trim();
                        string pullInstanceType = string.Empty;

                        // Only converter-added variables supply a type. Any other name leaves
                        // typeName empty.
                        var variable = _unityModel.GetVariableInstancesData().ConverterAddedVariables.FirstOrDefault
                         (addedVariable => addedVariable.Key.Equals(pullInstanceName)).Value;
                        if (variable != null)
                        {
                            pullInstanceType = variable.OldVariableDataType;
                        }

                        // _MulDim and _Struct take precedence over _Ar.
                        if (pullInstanceName.Contains("_MulDim") || pullInstanceName.Contains("_Struct"))
                        {
                            //Method used to seperate LD for _MulDim instance and save it as list in "pushVarList"
                            var pullLdList = DataPullNodeGeneratorArrayVar(pullLd);
                            var posX = PositionX.ToString(CultureInfo.InvariantCulture);
                            var posY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);

                            //Method will generate node properties by passing proper values
                            _pullNode = PullNodeGeneratorArrayVar(pullInstanceName, pullInstanceType, pullLdList[0], pullLdList[1], posX, posY);

                            // Identical pull helpers are kept only once, compared by InnerXml.
                            bool isAlreadyAdded = false;
                            foreach (var existingNode in _pullNodeList)
                            {
                                if (existingNode.InnerXml == _pullNode?.InnerXml)
                                {
                                    isAlreadyAdded = true;
                                    break;
                                }
                            }
                            if (!isAlreadyAdded)
                            {
                                _pullNodeList.Add(_pullNode);
                            }
                        }
                        else if (pullInstanceName.Contains("_Ar") is false)
                        {
                            // Both LLOW and HHIGH must be present to use the dt pull form.
                            if (pullLd.Contains("LLOW") && pullLd.Contains("HHIGH"))
                            {
                                //Method used to seperate LD for single dt instance and save it as list in "pushVarList"
                                var pullLdList = DataPullNodeGeneratorSingleDtVar(pullLd);

                                //Method will generate node properties by passing proper values
                                _pullNode = PullNodeGeneratorSingleDtVar(pullInstanceName, pullInstanceType, pullLdList[0], pullLdList[1], pullLdList[2], pullLdList[3], pullLdList[4]);
                            }
                            else
                            {
                                //Method used to seperate LD for single non Dt instance and save it as list in "pushVarList"
                                var pullLdList = DataPullNodeGeneratorSingleVar(pullLd);

                                //Method will generate node properties by passing proper values
                                _pullNode = PullNodeGeneratorSingleVar(pullInstanceName, pullInstanceType, pullLdList[0], pullLdList[1], pullLdList[2]);
                            }

                            bool isAlreadyAdded = false;
                            foreach (var existingNode in _pullNodeList)
                            {
                                if (existingNode.InnerXml == _pullNode?.InnerXml)
                                {
                                    isAlreadyAdded = true;
                                    break;
                                }
                            }
                            if (!isAlreadyAdded)
                            {
                                _pullNodeList.Add(_pullNode);
                            }
                        }
                        else
                        {
                            //Method used to seperate LD for _Ar instance and save it as list in "pushVarList"
                            var pullLdList = DataPullNodeGeneratorArrayVar(pullLd);
                            var posX = PositionX.ToString(CultureInfo.InvariantCulture);
                            var posY = IncremnetInPositionY.ToString(CultureInfo.InvariantCulture);

                            //Method will generate node properties by passing proper values
                            _pullNode = PullNodeGeneratorArrayVar(pullInstanceName, pullInstanceType, pullLdList[0], pullLdList[1], posX, posY);

                            bool isAlreadyAdded = false;
                            foreach (var existingNode in _pullNodeList)
                            {
                                if (existingNode.InnerXml == _pullNode?.InnerXml)
                                {
                                    isAlreadyAdded = true;
                                    break;
                                }
                            }
                            if (!isAlreadyAdded)
                            {
                                _pullNodeList.Add(_pullNode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// To generate pull node for single dt variable 
        /// </summary>
        /// <param name="pullInstanceName">LD_12875e_2396_MW0_PWRIG_SCSPRUGNDRTN_dt</param>
        /// <param name="pullInstanceType">DM_EPTL_dt</param>
        /// <param name="lLowAddress">%MW0</param>
        /// <param name="lowAddress">%SW13</param>
        /// <param name="highAddress">%SW14</param>
        /// <param name="hHighAddress">%MW0</param>
        /// <param name="outVarTag">NF_PWRIG_SCSPRUGNDRTN_dt</param>
        /// <returns>Node for single dt variable</returns>
        private XmlNode PullNodeGeneratorSingleDtVar(string pullInstanceName, string pullInstanceType, string lLowAddress, string lowAddress, string highAddress, string hHighAddress, string outVarTag)
        {
            try
            {
                string graphicTemplate = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\GraphicTemplates\\LD_SINGLE_DT_VAR_PULL.xml");
                XmlDocument doc = new XmlDocument();
                // The template is wrapped in a root element so that several top-level elements
                // load. The wrapper is what gets returned.
                doc.LoadXml(string.Format("<root>{0}</root>", graphicTemplate));
                var ldFfbBlock = doc.DocumentElement;

                if (ldFfbBlock != null)
                {
                    var singleDtVarFfb = ldFfbBlock.SelectSingleNode("//FFBBlock");

                    if (singleDtVarFfb != null)
                    {
                        if (singleDtVarFfb.Attributes != null)
                        {
                            singleDtVarFfb.Attributes.GetNamedItem("instanceName").Value = pullInstanceName;
                            singleDtVarFfb.Attributes.GetNamedItem("typeName").Value = pullInstanceType;
                        }
                        // In the pull form the tag is an output, OUT, and the four addresses are
                        // inputs. This mirrors the push template.
                        var outputVarTag = singleDtVarFfb.SelectSingleNode("./descriptionFFB/outputVariable[@formalParameter='OUT']/@effectiveParameter");
                        if (outputVarTag != null)
                        {
                            outputVarTag.Value = outVarTag;
                        }
                        var lllowAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='LLOW']/@effectiveParameter");
                        if (lllowAddress != null)
                        {
                            lllowAddress.Value = lLowAddress;
                        }
                        var llAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='LOW']/@effectiveParameter");
                        if (llAddress != null)
                        {
                            llAddress.Value = lowAddress;
                        }
                        var hhAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='HIGH']/@effectiveParameter");
                        if (hhAddress != null)
                        {
                            hhAddress.Value = highAddress;
                        }
                        var hhhAddress = singleDtVarFfb.SelectSingleNode("./descriptionFFB/inputVariable[@formalParameter='HHIGH']/@effectiveParameter");
                        if (hhhAddress != null)
                        {
                            hhhAddress.Value = hHighAddress;
                        }
                    }
                }
                return ldFfbBlock;
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return null;
            }
        }

        /// <summary>
        /// This method is used to seperate LD for single dt instance
        /// </summary>
        /// <param name="pullLD">LD_12875e_2396_MW0_PWRIG_SCSPRUGNDRTN_dt:=((%MW0,%SW13,%SW14,%MW0,NF_PWRIG_SCSPRUGNDRTN_dt))</param>
        /// <returns>5 elements of modified LD</returns>
        /// <remarks>
        /// We will get the modified LD 
        /// LD which will get from the method -> LD = LD_12875e_2396_MW0_PWRIG_SCSPRUGNDRTN_dt,
        /// tag name NF_PWRIG_SCSPRUGNDRTN_dt, pullAddress %MW0, lowAddress %SW13, highAddress %SW14
        /// </remarks>
        private List<string> DataPullNodeGeneratorSingleDtVar(string pullLD)
        {
            var pullLDList = new List<string>();
            try
            {
                // Inputs here are written with ":=", while OUT uses "=>". The comma before LOW and
                // HIGH stops them matching inside LLOW and HHIGH.
                Match matchLowAddress = Regex.Match(pullLD, @"(?<=,\s*LOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match matchHighAddress = Regex.Match(pullLD, @"(?<=,\s*HIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match matchLLowAddress = Regex.Match(pullLD, @"(?<=LLOW\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                Match matchHHighAddress = Regex.Match(pullLD, @"(?<=,\s*HHIGH\s*:=)\s*%{1,1}[a-zA-Z0-9_+*:%\s*\[\]]{1,}(?=,\s+)", RegexOptions.IgnoreCase);
                // OUT is expected last, closed by ");". A statement without it leaves the out tag
                // empty.
                Match matchOutVarTag = Regex.Match(pullLD, @"(?<=OUT\s*=>)\s*[\p{L}\w]{1,}\s*(?=\);\s*)", RegexOptions.IgnoreCase);


                // The list order LLOW, LOW, HIGH, HHIGH, OUT must stay in step with the argument
                // order used in PullXmlNodeGeneration.
                pullLDList.Add(matchLLowAddress.ToString());
                pullLDList.Add(matchLowAddress.ToString());
                pullLDList.Add(matchHighAddress.ToString());
                pullLDList.Add(matchHHighAddress.ToString());
                pullLDList.Add(matchOutVarTag.ToString());
            }
            catch (Exception ex)
            {
                SOCUtility.LogManager.WriteErrorLog(nameof(LDConverter), System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }

            return pullLDList;
        }
    }
}
