/*
 * Wraps the elementary variables data built from a data block node and the DDT source node list,
 * and exposes it through a read-only property.
 */
using System.Xml;

namespace UnityDataModel
{
    public class VariableInstancesData
    {
        private readonly ElementaryVariablesData _elementaryVariablesData;
        private readonly ElementaryVariablesData _ddtInstanceData;

        /// <summary>
        /// Both arguments are passed unchanged to the ElementaryVariablesData constructor.
        /// </summary>
        public VariableInstancesData(XmlNode dataBlockNode, XmlNodeList ddtSourcelist)
        {
            _elementaryVariablesData = new ElementaryVariablesData(dataBlockNode, ddtSourcelist);
        }

        public ElementaryVariablesData ElementaryVariables
        {
            get
            {
                return _elementaryVariablesData;
            }
        }

    }
}
