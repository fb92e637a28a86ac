using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCUtility.TopoogicalAddrHandling;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace SOCUtility.ContextConversion
{
    /// <summary>
    /// Common work of the animation table and operator screen converters: the elements that name
    /// a direct topological address of a module replaced by an X80 module are deleted, and the
    /// variable the topological address handler gives that address is declared.
    /// </summary>
    public abstract class ContextElementConverter
    {
        #region Fields

        private readonly TopologicalAddrHandler _topologicalAddrHandler;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Creates the converter over the topological address handler of the conversion.
        /// </summary>
        /// <param name="topologicalAddrHandler">Topological address handler of the conversion</param>
        protected ContextElementConverter(TopologicalAddrHandler topologicalAddrHandler)
        {
            _topologicalAddrHandler = topologicalAddrHandler;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Direct address to declare: value [variable name, data type, variable address].
        /// </summary>
        public Dictionary<string, List<string>> AddressTobeAdded { get; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// Element names to delete: value [name of the variable that now stands for the address].
        /// </summary>
        public Dictionary<string, List<string>> AddressTobeDeleted { get; } = new Dictionary<string, List<string>>();

        #endregion Properties

        #region Protected methods

        /// <summary>
        /// Records one element name: a direct topological address whose module was replaced is
        /// listed for deletion, and its variable for declaration unless the dataBlock has it.
        /// </summary>
        /// <param name="unityModel">Unity model of the source</param>
        /// <param name="dataBlock">dataBlock of the target application</param>
        /// <param name="elementName">Name of the animation table or screen element</param>
        protected void AddElement(IUnityModel unityModel, XmlNode dataBlock, string elementName)
        {
            if (string.IsNullOrWhiteSpace(elementName) || AddressTobeDeleted.ContainsKey(elementName) || !IsDirectTopologicalAddress(elementName, unityModel))
            {
                return;
            }

            TopoAddrVarInfo variableInfo = _topologicalAddrHandler?.GetVarInfoForDirectTopoAddr(elementName);

            // No variable, or a state RAM address (drop kept as a Quantum drop): the address stays.
            if (variableInfo == null || string.IsNullOrEmpty(variableInfo.VarName) || variableInfo.VarName.StartsWith("%", StringComparison.Ordinal))
            {
                return;
            }

            AddressTobeDeleted.Add(elementName, new List<string> { variableInfo.VarName });

            bool declared = dataBlock?.ChildNodes.Cast<XmlNode>().Any(node => node.Attributes?["name"]?.Value == variableInfo.VarName) == true;
            if (!declared)
            {
                AddressTobeAdded.Add(elementName, new List<string> { variableInfo.VarName, variableInfo.DataType, string.Empty });
            }
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// True for direct topological addresses (\b.d\r.m.c and r.m.c forms) and, in Premium
        /// projects, for their array form (%I0.3.0:4).
        /// </summary>
        private static bool IsDirectTopologicalAddress(string name, IUnityModel unityModel)
        {
            string address = name.Trim();
            return Regex.IsMatch(address, HwIOModuleDataConstants.TopologicalAddrRegex, RegexOptions.IgnoreCase)
                || Regex.IsMatch(address, HwIOModuleDataConstants.TopologicalAddrRegex_Optimized, RegexOptions.IgnoreCase)
                || Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(address, unityModel);
        }

        #endregion Private methods
    }
}
