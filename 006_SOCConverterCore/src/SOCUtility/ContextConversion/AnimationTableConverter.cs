using System.Xml;
using HwIoModulesConverter.TopologicalAddressHandling;
using UnityDataModelInterfaces;

namespace SOCUtility.ContextConversion
{
    /// <summary>
    /// Collects the animation table elements that name direct topological addresses of replaced
    /// modules, and the variables to declare for them.
    /// </summary>
    public class AnimationTableConverter : ContextElementConverter
    {
        /// <summary>
        /// Creates the converter over the topological address handler of the conversion.
        /// </summary>
        /// <param name="topologicalAddrHandler">Topological address handler of the conversion</param>
        public AnimationTableConverter(TopologicalAddrHandler topologicalAddrHandler) : base(topologicalAddrHandler)
        {
        }

        /// <summary>
        /// Reads the elementDescription names of every animation table.
        /// </summary>
        /// <param name="unityModel">Unity model of the source</param>
        /// <param name="dataBlock">dataBlock of the target application</param>
        /// <param name="animationTableNodeList">animationTable nodes of the target application</param>
        public void PopulateAnimationTableElements(IUnityModel unityModel, XmlNode dataBlock, XmlNodeList animationTableNodeList)
        {
            if (animationTableNodeList == null)
            {
                return;
            }

            foreach (XmlNode animationTable in animationTableNodeList)
            {
                foreach (XmlNode element in animationTable.SelectNodes(".//elementDescription"))
                {
                    AddElement(unityModel, dataBlock, element.Attributes?["name"]?.Value);
                }
            }
        }
    }
}
