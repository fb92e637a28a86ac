/*
 * Loads a list of module names from an XML file under the application's base directory and answers
 * whether a given module name is in that list, ignoring case. The file is read once in the
 * constructor through Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class UnSupportedModulesRepository
    {
        List<string> UnSupportedModulesList = new List<string>();
        public UnSupportedModulesRepository()
        {
            Initialize();
        }
        public void Initialize()
        {
            // The path is built by string concatenation onto the base directory with a backslash
            // separator.
            string fileName = AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\SupportedHwModules\UnSupportedHwModules.xml";
            var xmlDocument = new XmlDocument();
            // XmlDocument.Load throws if the file is missing or malformed, and that exception
            // leaves the constructor.
            xmlDocument?.Load(fileName);

            var documentNode = xmlDocument?.DocumentElement;

            var modulesInXmlNode = documentNode?.SelectNodes(".//Module");
            if (modulesInXmlNode == null || modulesInXmlNode.Count == 0)
                return;
            foreach (XmlNode node in modulesInXmlNode)
            {
                // Module elements without a non-empty name attribute are skipped.
                if (node == null || node.Attributes == null)
                    continue;
                var moduleName = node.Attributes["name"]?.Value;
                if (string.IsNullOrEmpty(moduleName))
                {
                    continue;
                }
                if (!UnSupportedModulesList.Contains(moduleName)) // If module already exists, no need to add again
                {
                    UnSupportedModulesList.Add(moduleName);
                }
            }

        }

        public bool CheckIsModuleUnSupportedInX80(string moduleName)
        {
            // A null moduleName matches no entry, so the method returns false.
            return UnSupportedModulesList.Any(module => module.Equals(moduleName, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
