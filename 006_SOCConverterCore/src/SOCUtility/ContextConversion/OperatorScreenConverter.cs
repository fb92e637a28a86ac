using System.Xml;
using HwIoModulesConverter.TopologicalAddressHandling;
using UnityDataModelInterfaces;

namespace SOCUtility.ContextConversion
{
    /// <summary>
    /// Collects the operator screen animation and command variables that name direct topological
    /// addresses of replaced modules, and the variables to declare for them.
    /// </summary>
    public class OperatorScreenConverter : ContextElementConverter
    {
        /// <summary>
        /// Creates the converter over the topological address handler of the conversion.
        /// </summary>
        /// <param name="topologicalAddrHandler">Topological address handler of the conversion</param>
        public OperatorScreenConverter(TopologicalAddrHandler topologicalAddrHandler) : base(topologicalAddrHandler)
        {
        }

        /// <summary>
        /// Reads the varAnim and varPilot names of the objects of every screen.
        /// </summary>
        /// <param name="unityModel">Unity model of the source</param>
        /// <param name="dataBlock">dataBlock of the target application</param>
        /// <param name="screenList">screen nodes of the target application</param>
        public void PopulateOperatorScreenElements(IUnityModel unityModel, XmlNode dataBlock, XmlNodeList screenList)
        {
            if (screenList == null)
            {
                return;
            }

            foreach (XmlNode screen in screenList)
            {
                foreach (XmlNode variable in screen.SelectNodes("./object/varAnim|./object/varPilot"))
                {
                    AddElement(unityModel, dataBlock, variable.Attributes?["name"]?.Value);
                }
            }
        }
    }
}
