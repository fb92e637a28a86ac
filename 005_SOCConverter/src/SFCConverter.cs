using System;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SOCConverterInterfaces;
using UnityDataModelInterfaces;
using SOCUtility;
using SOCResources.Resources;
using UnityDataModelInterfaces.Constants;
using ProgramSectionType = UnityDataModelInterfaces.Constants.ProgramSectionType;

namespace SOCConverter
{
    using HwIoModulesConverter.TopologicalAddressHandling;
    using SOCUtility.Common;

    /// <summary>
    /// This class converts unity project item of type SFC
    /// </summary>
    public class SFCConverter : IConverter
    {
        /// <summary>
        /// Handler used to resolve topological addresses into variable names.
        /// </summary>
        public TopologicalAddrHandler topologicalAddrHandler;

        /// <summary>
        /// Dictionary to store the system word based on which the detailed report collection is determined.
        /// </summary>
        public Dictionary<string, int> SystemWordListInSfc
        {
            get; private set;
        }

        /// <summary>
        /// Dictionary to store the system bits based on which the detailed report collection is determined.
        /// </summary>
        public Dictionary<string, int> SystemBitListInSfc
        {
            get; private set;
        }

        /// <summary>
        /// Defines whether we should perform actual conversion or just need to do the analysis
        /// </summary>
        public bool PerformOnlyAnalysis { get; set; }

        /// <summary>
        /// The project item currently being processed
        /// </summary>
        public IUnityProProjectItem CurrentProjectItem { get; set; }

        /// <summary>
        /// Defines the instance of unity model
        /// </summary>
        private IUnityModel _unityModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public SFCConverter()
        {
            PerformOnlyAnalysis = false;
            SystemBitListInSfc = new Dictionary<string, int>();
            SystemWordListInSfc = new Dictionary<string, int>();
        }

        /// <summary>
        /// This function analyzes xml node data for this program item.
        /// </summary>
        /// <param name="unityProProjectItem">IUnityProProjectItem object</param>
        /// <param name="unitymodel">IUnityModel object</param>
        /// <param name="dependencyData">IAnalyzeConvertDependencyData object</param>
        /// <returns>Error code</returns>
        public int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            // Setting this flag makes Convert stop before rewriting addresses and run
            // sub-converters through Analyze; the flag is never reset, so a later Convert on the
            // same instance stays in analysis mode.
            PerformOnlyAnalysis = true;
            Convert(unityProProjectItem, unitymodel, dependencyData);
            return default;
        }
        /// <summary>
        /// This function handles the conversion of unity project item into SOC project item.
        /// </summary>
        /// <param name="unityProProjectItem">IUnityProProjectItem object</param>
        /// <param name="unityModel">IUnityModel object</param>
        /// <param name="dependencyData">IAnalyzeConvertDependencyData object</param>
        /// <returns>Error code</returns>
        public int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            try
            {
                CurrentProjectItem = unityProProjectItem;
                _unityModel = unityModel;

                if (dependencyData != null)
                {
                    topologicalAddrHandler = dependencyData.TopologicalAddrHandler;
                }

                // System bit counting only runs when the input is neither an M580 nor an M340
                // application.
                if (unityModel != null && !unityModel.IsM580ApplicationAsInput && !_unityModel.IsM340ApplicationAsInput)
                {
                    HandleSystemBitForSfc(CurrentProjectItem, unityModel);
                }

                // Runs before the subprogram check, so items without subprograms still get their
                // transitions rewritten.
                TopologicalAddressHandling(CurrentProjectItem, unityModel);

                // A null item makes this comparison false, so execution falls through to the
                // explicit null check below; an empty subprogram list returns here, which also
                // keeps the division below from dividing by zero.
                if (unityProProjectItem?.subPrograms.Count <= 0)
                    return default;//It's a program item and Program converter shall handle this.

  
                int analyzeConvertProgressPercentage = 0;

                if (unityProProjectItem == null)
                {
                    return 0;
                }

                // Integer division, so with 3 subprograms each adds 33 and the last progress event
                // reports 66; the total never reaches 100 when the count does not divide 100.
                int subProgramOccupancyInTotalProgress =
                    100 / unityProProjectItem.subPrograms.Count;

                foreach (IUnityProProjectItem subProgram in unityProProjectItem?.subPrograms)
                {
                    // The converter is picked by matching the simple class name in this assembly
                    // to ProgramConverter; if no class matches, or the instance is not an
                    // IConverter, the subprogram is skipped silently and adds nothing to progress.
                    foreach (Type localType in Assembly.GetExecutingAssembly().GetTypes())
                    {
                        if (!(localType.IsClass && localType.Name == subProgram.ProgramConverter))
                        {
                            continue;
                        }

                        // A new converter instance is created per subprogram, so no state is
                        // shared between subprograms.
                        if (!(localType.Assembly.CreateInstance(localType.FullName) is IConverter converter))
                        {
                            continue;
                        }

                        string headerString = ResourceLoader.GetResource("ProgramHeader") as string;
                        if (headerString != null)
                        {
                            headerString = string.Format(headerString, subProgram.SectionName);
                        }
                        // To get global percentage, we need to preserve the partially processed subprogram progress percentage
                        ProgressUpdateHandler.RaiseProgressEvent(new ProgressUpdateparameters
                        {
                            ProgressPerc = (double) analyzeConvertProgressPercentage,
                            ProgressTextHeader = ResourceLoader.GetResource("StProgram") as string,
                            ProgressTextDetail = headerString
                        });
                        if (PerformOnlyAnalysis)
                        {
                            converter.Analyze(subProgram, unityModel, dependencyData);
                        }
                        else
                        {
                            converter.Convert(subProgram, unityModel, dependencyData);
                        }

                        // Progress is advanced after each subprogram, so each event reports the
                        // share finished before the current subprogram starts.
                        analyzeConvertProgressPercentage = analyzeConvertProgressPercentage + subProgramOccupancyInTotalProgress;

                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
            }
            return default;
        }

        /// <summary>
        /// This method will handles topological addressing 
        /// </summary>
        /// <param name="unityProProjectItem">unityProProjectItem</param>
        [ExcludeFromCodeCoverage]
        private void TopologicalAddressHandling(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel)
        {
            try
            {
                //Section type for SFC is absent as it has subprograms section as main node in XEF
                //So if we get SectionType field in the node, this will be the DFB in SFC, as Subsection
                if (unityProProjectItem.SectionType == "DFBSECTION")
                    return;
                
                // Only quantum and M580 project families have topological addresses rewritten
                // here.
                if (!(StringUtility.IsEqual(_unityModel.GetProjectFamily(), "quantum") || StringUtility.IsEqual(_unityModel.GetProjectFamily(), "M580")))
                    return;

                // Analysis must leave the XML untouched, because the rewrite below changes the
                // node text in place.
                if (PerformOnlyAnalysis)
                {
                    return;
                }

                XmlNode spSystemNode = null;
                Dictionary<string, XmlNode> sfcParameterList = unityModel.SfcSectionList;
                string sectionName = unityProProjectItem.SectionName;
                // Only the first entry whose key equals the section name is used.
                foreach (var item in sfcParameterList.Where(item => item.Key == sectionName))
                {
                    spSystemNode = item.Value;
                    break;
                }
                var networkNodeList = spSystemNode?.SelectNodes("networkSFC/transition");
                if (networkNodeList != null)
                    if (networkNodeList.Count > 0)
                    {
                        UpdateDirectTopoAddrWithVariableName(networkNodeList);
                    }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
                return;
            }
        }

        /// <summary>
        /// This method will handles topological added bits 
        /// </summary>
        /// <param name="transitionNodeList">transitionNodeList</param>
        [ExcludeFromCodeCoverage]
        private void UpdateDirectTopoAddrWithVariableName(XmlNodeList transitionNodeList)
        {
            try
            {
                foreach (XmlNode transitionNode in transitionNodeList)
                {
                    if (!transitionNode.HasChildNodes)
                        continue;

                    XmlNode transitionConditionNode = transitionNode.SelectSingleNode("./transitionCondition");
                    if (transitionConditionNode == null)
                        continue;

                    XmlNode directAddressNode = transitionConditionNode.SelectSingleNode("./directAddress");
                    if (directAddressNode == null)
                        continue;

                    string topoAddress = directAddressNode.InnerText;
                    string strVariableName = string.Empty;
                    // Addresses matching neither the Quantum nor the Premium topological pattern
                    // are left as they are.
                    if (!Helper.IsTopoAddressMatchingWithQuantumTopoAddr(topoAddress, _unityModel) && 
                        !Helper.IsTopoAddressMatchingWithPremiumTopoAddr(topoAddress, _unityModel))
                        continue;

                    // The address is trimmed before lookup while the match test above uses the raw
                    // text.
                    SOCUtility.TopoogicalAddrHandling.TopoAddrVarInfo lstTopoAddrVarInfos =
                        topologicalAddrHandler.GetVarInfoForDirectTopoAddr(topoAddress.Trim());
                    if (lstTopoAddrVarInfos == null)
                        continue;

                    strVariableName = lstTopoAddrVarInfos.VarName;

                    // An empty variable name leaves the original address in the node.
                    if (strVariableName != string.Empty)
                        directAddressNode.InnerText = strVariableName;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
                return;
            }
        }

        /// <summary>
        /// This function handles the conversion of system variables (System bits %S0,%S17 etc)
        /// </summary>
        /// <param name="currentProjectItem"></param>
        /// <param name="unityModel"></param>
        private void HandleSystemBitForSfc(IUnityProProjectItem currentProjectItem, IUnityModel unityModel)
        {
            try
            {
                // Stays empty when no section matches, and then no parsing is done; if several
                // entries matched, the last one would win.
                var sfcInformationNode = string.Empty;
                Dictionary<string, XmlNode> sfcNodeStructure = unityModel.SfcSectionList;
                string sectionName = currentProjectItem.SectionName;
                foreach (var fileStructItem in sfcNodeStructure.Where(fileStructItem => fileStructItem.Key == sectionName))
                {
                    sfcInformationNode = fileStructItem.Value.InnerXml;
                }
                if (sfcInformationNode != string.Empty)
                {
                    BuildInformationFromNode(sfcInformationNode);
                }

                //Update the report information with system bits
                UpdateReportDataForSystemBits(currentProjectItem.SectionType, currentProjectItem.SectionName);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Update the report information for system bits with the parament retrieved.
        /// </summary>
        /// <param name="programTask"></param>
        /// <param name="programName"></param>
        private void UpdateReportDataForSystemBits(string programTask, string programName)
        {
            try
            {
                //Updating the dictionary object for system words if any detected.

                var statisticsObjToStartReporting = new SOCUtility.Statistics.AnalyzeHelper();
                // Both dictionaries accumulate across every Convert call on this instance, so
                // counts from earlier sections are reported again.
                if (SystemBitListInSfc.Count > 0)
                {
                    statisticsObjToStartReporting.UpdateDetailedReportForSystemBits
                        (programTask, programName, ProgramSectionType.SequentialFunctionChart, SystemBitListInSfc);
                }
                if (SystemWordListInSfc.Count > 0)
                {
                    // System words go through the same report method as bits, only with a
                    // different dictionary.
                    statisticsObjToStartReporting.UpdateDetailedReportForSystemBits
                        (programTask, programName, ProgramSectionType.SequentialFunctionChart, SystemWordListInSfc);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Collect the system bit from xml and updated the SystemBitListInLd collection Dictionary.
        /// </summary>
        /// <param name="sfcInformationNode"></param>
        private void BuildInformationFromNode(string sfcInformationNode)
        {
            try
            {
                var xmldoc = new XmlDocument();
                // InnerXml can hold several sibling elements, so it is wrapped in one root to make
                // it a well-formed document.
                var xmlString = $"<root>{sfcInformationNode}</root>";

                xmldoc.LoadXml(xmlString);
                XmlNodeList networkNodeList = xmldoc.DocumentElement?.SelectNodes("networkSFC/transition");
                if (networkNodeList != null && networkNodeList.Count > 0)
                {
                    UpdateSystemBitInformationForTransitionNodes(networkNodeList);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Find the system variable from all possible nodes in the node list matching the criteria
        /// </summary>
        /// <param name="transitionNodeList">List of XmlNodes of type DirectAddress</param>
        private void UpdateSystemBitInformationForTransitionNodes(XmlNodeList transitionNodeList)
        {
            try
            {
                foreach (XmlNode transitionNode in transitionNodeList)
                {
                    if (!transitionNode.HasChildNodes)
                        continue;

                    XmlNode transitionConditionNode = transitionNode.SelectSingleNode("./transitionCondition");

                    if (transitionConditionNode == null)
                        continue;

                    XmlNode directAddressNode = transitionConditionNode.SelectSingleNode("./directAddress");

                    if (directAddressNode == null)
                        continue;

                    string systemVariable = directAddressNode.InnerText;
                    UpdateSystemBitList(systemVariable);
                }
            }
            catch (Exception)
            {
                // Rethrows so the caller's handler logs the failure and the remaining transitions
                // are not processed.
                throw;
            }
        }

        /// <summary>
        /// Find is this an address at %Sx format, if so calculate %SWx.x..%Sx occurence and update the dictionary.
        /// </summary>
        /// <param name="item">Address item as in the program</param>
        [ExcludeFromCodeCoverage]
        private void UpdateSystemBitList(string item)
        {
            try
            {
                var systembitHandler = SOCUtility.SystembitsHandling.SystemBitsHandler.GetInstanceOfSystemBitHandler();
                Dictionary<string, Dictionary<string, int>> systemBitList = _unityModel.GetVariableInstancesData().SystemBitList;
                Dictionary<string, Dictionary<string, int>> systemWordList = _unityModel.GetVariableInstancesData().SystemWordList;

                var variableName = item;
                // Accepts either a known symbol name from the bit or word lists or a literal %S
                // address in any case.
                if (systemBitList.ContainsKey(item) || systemWordList.ContainsKey(item) || (item.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase) && item != string.Empty))
                {

                    var variableNameForReport = item;
                    if (!item.StartsWith("%s", StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Symbol names are turned into an address for the pattern test, but the
                        // report keeps the symbol name.
                        variableName = systembitHandler.GenerateAdress(item);
                    }
                    else
                    {
                        //for %sx, for report we need %SX
                        variableNameForReport = variableNameForReport.ToUpper();
                    }

                    variableName = variableName.ToUpper();
                    // Matches words such as %SW12 or %SW12.3, allowing only one digit after the
                    // dot; this test runs first because a word would otherwise fall into the bit
                    // branch.
                    if (System.Text.RegularExpressions.Regex.IsMatch(variableName, "%SW(\\d+)(\\.\\d)?$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        if (SystemWordListInSfc.ContainsKey(variableNameForReport))
                        {
                            SystemWordListInSfc[variableNameForReport] += 1;
                        }
                        else
                        {
                            SystemWordListInSfc.Add(variableNameForReport, 1);
                        }
                    }
                    else
                    {
                        // Only a plain %S followed by digits counts as a bit; anything else that
                        // passed the first check is not counted.
                        if (System.Text.RegularExpressions.Regex.IsMatch(variableName, "%[S](\\d+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                        {
                            if (SystemBitListInSfc.ContainsKey(variableNameForReport))
                            {
                                SystemBitListInSfc[variableNameForReport] += 1;
                            }
                            else
                            {
                                SystemBitListInSfc.Add(variableNameForReport, 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(nameof(SFCConverter), MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
