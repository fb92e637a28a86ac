/*
 * Produces a placeholder function-block definition for a block the target cannot use.
 * CreateDummyDfbNode loads a fresh copy of the FB source template and sets its type name to the
 * block name. It then copies the input, output and in-out parameter sections from the source
 * block's ExternalToolsOnly child and replaces the program body with a single convError statement.
 * Finally it strips every parameter variable down to its comment and PositionPin attribute
 * children, which runs last so it acts on the sections just copied in. The returned node is owned
 * by the template document loaded for that call, not by the source block's document.
 */
using System.Linq;
using System.Xml;

using SOCUtility;
using SOCUtility.Constants;

namespace SOCConverter.DummyDFB
{
    public class DummyDfbCreater
    {
        /// <summary>
        /// This method initiates process of creation of the dummy DFB
        /// </summary>
        /// <param name="blockType"></param>
        /// <param name="sourceBlock"></param>
        /// <param name="blockName"></param>
        /// <returns> XMLNode of Dummy DFB </returns>
        public XmlNode GetDummyDfb(EnumConstants.BlockType blockType, XmlNode sourceBlock, string blockName)
        {
            // Only forwards to CreateDummyDfbNode with the arguments reordered; a null result
            // means the source node was null or the template lacked an FBSource root.
            return CreateDummyDfbNode(sourceBlock, blockName, blockType);
        }

        //Source - EF/EFB/DFB
        private XmlNode CreateDummyDfbNode(XmlNode sourceNode, string blockName, EnumConstants.BlockType blockType)
        {
            // A new document is loaded on every call, so each placeholder starts from an
            // unmodified template and no two results share nodes.
            XmlDocument fbSourceDocument = new XmlDocument();
            fbSourceDocument?.Load(SOCUtility.Constants.Constants.FbSourceTemplatePath);

            var fbSourceNode = fbSourceDocument?.SelectSingleNode("FBSource");

            // Checked after the template load, so a null source still costs a file read; both
            // failures are logged with the same message and yield null.
            if (sourceNode == null || fbSourceNode == null)
            {
                LogManager.WriteExceptionLog("Source Node (EF/EFB/DFB) is null");
                return null;
            }

            // The type name is only set when the template already carries the attribute; it is
            // never added.
            if (fbSourceNode.Attributes?.GetNamedItem("nameOfFBType") != null)
            {
                fbSourceNode.Attributes.GetNamedItem("nameOfFBType").Value = blockName;
            }


            // Without an ExternalToolsOnly child the placeholder keeps only whatever parameters
            // the template itself holds.
            var externalToolsOnlyNode = sourceNode.SelectSingleNode("./ExternalToolsOnly");

            AddChildNodesOfExternalToolsNode(externalToolsOnlyNode, fbSourceNode, fbSourceDocument);
            AddConvError(fbSourceNode, blockName, blockType);
            RetainOnlyCommentAndPinAttributes(fbSourceNode);
            return fbSourceNode;
        }

        private void AddChildNodesOfExternalToolsNode(XmlNode externalToolsNode, XmlNode fbSourceNode, XmlDocument fbSourceDocument)
        {
            if (externalToolsNode == null)
                return;

            // Each section is inserted directly before FBProgram, so calling in this order leaves
            // them as input, output, in-out ahead of FBProgram.
            AddInputOutputParametersNode(externalToolsNode, fbSourceNode, fbSourceDocument, "inputParameters");
            AddInputOutputParametersNode(externalToolsNode, fbSourceNode, fbSourceDocument, "outputParameters");
            AddInputOutputParametersNode(externalToolsNode, fbSourceNode, fbSourceDocument, "inOutParameters");
        }

        private void AddInputOutputParametersNode(XmlNode externalToolsNode, XmlNode fbSourceNode, XmlDocument fbSourceDocument, string parameterType)
        {
            var inputOutputParamsNode = externalToolsNode.SelectSingleNode($"./{parameterType}");

            if (inputOutputParamsNode == null)
                return;

            // The deep import is required because the section belongs to the source document, and
            // inserting a node owned by another document throws.
            inputOutputParamsNode = fbSourceDocument.ImportNode(inputOutputParamsNode, true);

            //inputParameters, outputParameters & inOutParameters should be inserted before FBProgram tag inside FBSource, Tags are always in alphabetical order inside the xml
            XmlNode parameterBeforeNode = fbSourceNode.SelectSingleNode("./FBProgram");

            if (parameterBeforeNode != null)
            {
                fbSourceNode.InsertBefore(inputOutputParamsNode, parameterBeforeNode);
                return;
            }
            fbSourceNode.AppendChild(inputOutputParamsNode);
        }

        private void RetainOnlyCommentAndPinAttributes(XmlNode fbSourceNode)
        {
            // The paths start with // so they search the whole template document, whose root is
            // fbSourceNode.
            XmlNodeList variablesList = fbSourceNode.SelectNodes("//inputParameters/variables");
            RemoveAdditionalAttributes(variablesList);

            variablesList = fbSourceNode.SelectNodes("//outputParameters/variables");
            RemoveAdditionalAttributes(variablesList);

            variablesList = fbSourceNode.SelectNodes("//inOutParameters/variables");
            RemoveAdditionalAttributes(variablesList);
        }

        private void RemoveAdditionalAttributes(XmlNodeList variablesList)
        {
            foreach (XmlNode variablesNode in variablesList)
            {
                // ToList takes a snapshot because removing children from the live ChildNodes list
                // while enumerating it would break the enumeration.
                foreach (XmlNode childNode in variablesNode.ChildNodes.Cast<XmlNode>().ToList())
                {
                    if (childNode == null)
                        continue;
                    //Comment tags are required
                    if (childNode.Name.Equals("comment", System.StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    //Pin position is required
                    if (childNode.Name.Equals("attribute", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (childNode.Attributes?.GetNamedItem("name")?.Value == "PositionPin")
                            continue;
                    }

                    // For example, a variables element holding a comment, a PositionPin attribute,
                    // another attribute and some other child keeps only the first two; any text
                    // child is removed too.
                    variablesNode.RemoveChild(childNode);
                }
            }
        }

        private void AddConvError(XmlNode fbSourceNode, string blockName, EnumConstants.BlockType blockType)
        {
            // Doubled braces produce literal braces; with blockName "ABC" and blockType EFB the
            // result reads \n{convError(' "ABC" EFB block is not supported ... placeholder DFB
            // "ABC" ...'); } with the block name in both quoted spots.
            string stSource = "\n{{convError(' \"{0}\" {1} block is not supported in M580. (UMAC replaced it with a placeholder DFB \"{2}\". It does not contain any logic.)'); }}";
            stSource = string.Format(stSource, blockName, blockType, blockName);
            //Added convError to the dummy dfb
            if (fbSourceNode == null)
                return;

            var fbProgramNode = fbSourceNode?.SelectSingleNode("./FBProgram");

            if (fbProgramNode?.Attributes?.GetNamedItem("name") != null)
            {
                // For the same example the program is renamed ABC_ConError.
                fbProgramNode.Attributes.GetNamedItem("name").Value = blockName + "_ConError";
            }

            var stSourceNode = fbProgramNode?.SelectSingleNode("./STSource");

            if (stSourceNode == null)
                return;

            // Setting InnerText discards whatever logic the template's STSource held and leaves
            // just the convError statement.
            stSourceNode.InnerText = stSource;
        }
    }
}
