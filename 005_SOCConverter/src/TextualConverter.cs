using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using SOCConverterInterfaces;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using System.Diagnostics.CodeAnalysis;
using HwIoModulesConverter.TopologicalAddressHandling;
using SOCConverter.Constants;
using SOCUtility;
using SOCUtility.Constants;
using SOCUtility.Interfaces;
using SOCUtility.MultiDimArrayAndDataStruct;
using SOCUtility.MultiDimArrayAndDataStruct.DFBHandler;
using SOCUtility.Statistics;
using Resources = SOCResources.Resources;
using SOCUtility.Common;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using SOCUtility.TopoogicalAddrHandling;
using HwIoModulesConverter;

namespace SOCConverter
{
    /// <summary>
    /// This class is base class for all converters defining common methods which are used by all the converters
    /// </summary>
    public class TextualConverter : IConverter
    {
        /// <summary>
        /// This field updates the mapping between the Unity Data model variable and the M580 standard variable
        /// </summary>
        protected readonly IVariableManager VariableManager = SOCUtility.SOCUtilityManager.GetSOCUtility().GetVariableManager();

        /// <summary>
        /// Pull Command statement collection internal to SOC Converter Application before
        /// there are added to the respecitive program sections
        /// </summary>
        protected List<string> PullList = new List<string>();

        /// <summary>
        /// Push Command statement collection internal to SOC Converter Application before
        /// there are added to the respecitive program sections
        /// </summary>
        protected List<string> PushList = new List<string>();

        protected DetailedReportGenerator DetailedReportGenerator;

        /// <summary>
        /// Flag to indicate if the conversion mode slected by user will take care the optimized topological address replacement or not.
        /// If set, the converter works with flat topological address and generates programs in such way which is supported for M580 device
        /// </summary>
        public SOCUtility.Constants.ConversionMode ConversionMode { get; set; }

        [ExcludeFromCodeCoverage]
        public bool FixMissingffbs { get; set; }

        /// <summary>
        /// Flag to indicate if the converter has to fix the invalid descriptions by replacing them with correct direct address
        /// </summary>
        public bool FixInvalidDirectDesc { get; set; }

        /// <summary>
        /// Specifies weather to fix the Alignment_Constraint_issues or not
        /// </summary>
        public bool FixAlignmentConstraint { get; set; }

        /// <summary>
        /// Specifies weather to fix the Alignment_Constraint_issue_Multidimensional_array Or not
        /// </summary>
        public bool FixAlignmentInMultiDimArrStruct { get; set; }

        /// <summary>
        /// Flag to indicate if the converter has to adjust the LSB\MSB for Flipflop services
        /// </summary>
        public bool FlipFlopMode { get; set; }

        /// <summary>
        /// contains the list of Variable names which are used as Direct Address
        /// </summary>
        public List<string> WriteDirectAddress { get; protected set; }

        public const string DfbSection = "DFBSECTION";

        public TextualConverter()
        {
            // Every option is read once from the shared converter settings when the converter is
            // constructed. A settings change made later does not reach an existing converter
            // unless the property is set directly.
            ConversionMode = SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().ConversionMode;
            FixMissingffbs = SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixMissingffbs;
            FixInvalidDirectDesc = SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixInvalidDirectDesc;
            FixAlignmentConstraint = SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAlignmentConstraint;
            FixAlignmentInMultiDimArrStruct = SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FixAlignmentInMultiDimArrStruct;
            FlipFlopMode = SOCUtility.SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().FlipFLopMode;
            // Each converter owns its own report generator, so report entries collected here stay
            // separate from other converters until they are read out.
            DetailedReportGenerator = new DetailedReportGenerator();
            WriteDirectAddress = new List<string>();
        }

        /// <summary>
        /// This method Analyzes the Unity Pro Project item and in case of any error logs error and aborts further execution
        /// </summary>
        /// <param name="unityProProjectItem">the instance of the Unity Pro Project item to analyze</param>
        /// <param name="unitymodel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">the interface object which provides functionality for analyze dependency on other items</param>
        /// <returns>the analysis success status</returns>
        [ExcludeFromCodeCoverage]
        public virtual int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            return 0;
        }

        /// <summary>
        /// This method does the specific conversion of the unity pro project item that the converter implements
        /// </summary>
        /// <param name="unityProProjectItem">the instance of the Unity Pro Project item to analyze</param>
        /// <param name="unityModel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">the interface object which provides functionality for convert dependency on other items</param>
        /// <returns>the analysis success status</returns>
        [ExcludeFromCodeCoverage]
        public virtual int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            return 0;
        }

        /// <summary>
        /// This method is used for analyzing the Multidimension array and Data structure used in a variable
        /// </summary>
        /// <param name="varInformation">variable information</param>
        /// <param name="operationType">Operation type i.e. whether it is pull or push operation</param>
        /// <param name="dfbDataInstances">Contains instance properties and DFB name with its data type information (based upon the IEC_Or_Ext selection by user)</param>
        [ExcludeFromCodeCoverage]
        protected void GeneratePushPullCommandsForDataStructure(IVariable varInformation,
                                                                SOCUtility.Constants.EnumConstants.PullPush operationType,
                                                                List<DfbData> dfbDataInstances)
        {
            // In analysis-only mode nothing is generated or queued. The data structure converter
            // is only told about the variable so that statistics can be gathered, and a null
            // variable contributes nothing.
            if (PerformOnlyAnalysis)
            {
                if (varInformation != null)
                {
                    DataStructureConverter.Analyze(varInformation.Name, operationType);
                }
                return;
            }

            // This call runs even when varInformation is null, because the null check further down
            // only guards the report entry. A null variable therefore still yields a statement
            // that is queued.
            string pushPullStatement =
                DataStructureConverter.GeneratePullPushStatementForDataType(
                    new MultiDimArrStructDfbParameters(operationType, varInformation), dfbDataInstances);

            // The statement passes through the virtual hook before it is stored. Duplicate
            // detection then compares the adjusted text, not the raw generator output.
            pushPullStatement = UpdatePushPullStatement(pushPullStatement);

            if (varInformation != null)
                DetailedReportGenerator.AddMessageToConversionReport((Resources.ResourceLoader.GetResource("StructManipulation")) as string, varInformation.Name, varInformation.OldVariableAddress);

            // Any operation type other than Push is treated as Pull.
            if (operationType == SOCUtility.Constants.EnumConstants.PullPush.Push)
            {
                AddToPushList(pushPullStatement);
            }
            else
            {
                AddToPullList(pushPullStatement);
            }

        }

        /// <summary>
        /// This method is used to add Pull command statement to pushPull list
        /// </summary>
        /// <param name="pushPullStatement">String Pull command statement</param>
        private void AddToPullList(string pushPullStatement)
        {
            // Duplicates are dropped by exact, case-sensitive string comparison, and the first
            // insertion order is kept. A variable met several times in one program therefore emits
            // its transfer statement only once.
            if (!PullList.Contains(pushPullStatement))
                PullList.Add(pushPullStatement);
        }

        /// <summary>
        /// This method is used to add Push command statement to pushPull list
        /// </summary>
        /// <param name="pushPullStatement">String Push command statement</param>
        private void AddToPushList(string pushPullStatement)
        {
            if (!PushList.Contains(pushPullStatement))
                PushList.Add(pushPullStatement);
        }

        /// <summary>
        /// This method is used for analyzing the multidimension array used in a variable
        /// </summary>
        /// <param name="varInformation">variable information</param>
        /// <param name="operationType">Operation type i.e. whether it is pull or push operation</param>
        /// <param name="dfbDataInstances">Contains instance properties and DFB name with its data type information (based upon the IEC_Or_Ext selection by user)</param>
        [ExcludeFromCodeCoverage]
        protected void GeneratePushPullCommandsForMultiDimensionArray(IVariable varInformation,
                                                                      SOCUtility.Constants.EnumConstants.PullPush operationType,
                                                                      List<DfbData> dfbDataInstances)
        {
            // This mirrors the data structure case, but the analysis here is keyed by the new data
            // type rather than the variable name. Variables of the same type therefore add to the
            // same statistics.
            if (PerformOnlyAnalysis)
            {
                if (varInformation != null)
                {
                    MultiDimensionArrConverter.Analyze(varInformation.NewVariableDataType, operationType); // to get statistics.
                }
                return;
            }

            string pushPullStatement =
                MultiDimensionArrConverter.GeneratePullPushStatementForDataType(
                    new MultiDimArrStructDfbParameters(operationType, varInformation), dfbDataInstances);

            pushPullStatement = UpdatePushPullStatement(pushPullStatement);

            if (varInformation != null)
                DetailedReportGenerator.AddMessageToConversionReport((Resources.ResourceLoader.GetResource("OddAddressManipulation")) as string, varInformation.Name, varInformation.OldVariableAddress);

            if (operationType == SOCUtility.Constants.EnumConstants.PullPush.Push)
            {
                AddToPushList(pushPullStatement);
            }
            else
            {
                AddToPullList(pushPullStatement);
            }
        }

        /// <summary>
        /// This method is used for analyzing the one dimension array used in a variable
        /// </summary>
        /// <param name="varInformation">variable information</param>
        /// <param name="operationType">Operation type i.e. whether it is pull or push operation</param>
        protected void GeneratePushPullCommandsForOneDimensionArray(IVariable varInformation,
                                                                    SOCUtility.Constants.EnumConstants.PullPush operationType,
                                                                    List<DfbData> dfbDataInstances)
        {
            string operationTypeString = operationType == SOCUtility.Constants.EnumConstants.PullPush.Pull ? "Pull" : "Push";
            string pushPullStatement = string.Empty;

            if (varInformation != null)
            {
                // If the old declaration was already an array, its original type is used for
                // generation. Otherwise the new type is used, so the handler sees the array bounds
                // whenever the source declared them.
                string dataType = varInformation.OldVariableDataType.ToUpper().Contains("ARRAY[") ? varInformation.OldVariableDataType : varInformation.NewVariableDataType;

                VariableToTokenMapping varToTokenMapping = new VariableToTokenMapping(varInformation.Name, varInformation.Name, dataType, varInformation.OldVariableAddress, operationTypeString);


                if (operationType == SOCUtility.Constants.EnumConstants.PullPush.Push)
                {
                    pushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(varInformation.Name, dataType).GeneratePullPushStatementForDataType(varToTokenMapping);
                    // An empty result means the handler had nothing to transfer. It is not updated
                    // or queued, and no empty lines enter the lists.
                    if (pushPullStatement != string.Empty)
                    {
                        pushPullStatement = UpdatePushPullStatement(pushPullStatement);
                        AddToPushList(pushPullStatement);
                    }
                }
                else
                {
                    // The operation on the mapping is forced to Pull here, even though it was
                    // built from operationTypeString, so the pull branch always passes Pull to the
                    // handler.
                    varToTokenMapping.OperationType = "Pull";
                    pushPullStatement = VariableManager.VariableDataTypePushPullGenFactory.GetVariableDataTypeHandler(varInformation.Name, dataType).GeneratePullPushStatementForDataType(varToTokenMapping);
                    if (pushPullStatement != string.Empty)
                    {
                        pushPullStatement = UpdatePushPullStatement(pushPullStatement);
                        AddToPullList(pushPullStatement);
                    }
                }
            }


            // The report entry is written whether or not a statement was produced, so it also
            // appears when the handler returned an empty string.
            if (varInformation != null)
                DetailedReportGenerator.AddMessageToConversionReport((Resources.ResourceLoader.GetResource("OddAddressManipulation")) as string, varInformation.Name, varInformation.OldVariableAddress);
        }

        /// <summary>
        /// This method specific to all the five program sections which performs modification on pull command given by the converter and returns the updated pull command statement.
        /// </summary>
        /// <param name="pushPullStatement">string to be updated based on conversion mode</param>
        /// <returns>updated push/pull statement</returns>
        public virtual string UpdatePushPullStatement(string pushPullStatement)
        {
            // By default the statement is returned unchanged. Subclasses override this to adjust
            // statements for their program section and conversion mode.
            return pushPullStatement;
        }

        /// <summary>
        /// This method replaces all newline characters with single newline character when Flip/Flop conversion mode is not activated.
        /// </summary>
        /// <param name="inputString">this is the string that is to be optimized for newline characters.</param>
        /// <returns>A modified string where all occourences of two or more newline characters is replaced by single newline character</returns>
        public string GetSpaceOptimizedString(string inputString)
        {
            // Collapsing happens only when flip/flop mode is off. In flip/flop mode blank-line
            // runs are kept as they are.
            if (!FlipFlopMode)
            {
                // Replace newlines with a single newline.
                return Regex.Replace(inputString, @"(\r\n){2,}", Environment.NewLine);
            }

            return inputString;
        }

        /// <summary>
        /// This method Clear the whole static list which contain the count information about all replacement required for Module, EtherNet Comm and writeVar FB.
        /// </summary>
        public void CleanUpReportStatistics()
        {
            // This clears this converter's direct-address list and report, and also re-initialises
            // the shared multidimensional statistics, which affects every converter that uses that
            // utility instance.
            WriteDirectAddress.Clear();
            SOCUtility.SOCUtilityManager.GetSOCUtility().MultiDimArrAndStructStatisticsData.ReInitialize();
            DetailedReportGenerator.ClearDetailedConversionReport();
        }

        /// <summary>
        /// This method which returns the type of the program given by the converter. The program sections are Variable ,body,initBoby.Locals and Reaster.This method is implemented in child classes.
        /// </summary>
        /// <returns>Type of the program section</returns>
        public virtual ProgramSectionType GetProgramSectionType()
        {
            return ProgramSectionType.StructuredText;
        }

        protected void UpdateAnalysisDataForAlignmentConstraint(string programTask, string programName)
        {
            AnalyzeHelper analyzeHelper = new AnalyzeHelper();
            // Analysis mode only gathers statistics. In conversion mode the detailed report is
            // updated only when one of the alignment fix options is enabled; otherwise nothing
            // happens.
            if (PerformOnlyAnalysis)
            {
                analyzeHelper.UpdateAlignmentConstraintStatisticsData(programTask, WriteDirectAddress);
                analyzeHelper.UpdateMultiDimAlignmentConstraintStatisticsData(programTask);
            }
            else if (FixAlignmentInMultiDimArrStruct || FixAlignmentConstraint) // We are already collecting analysis data during Analysis/Fix operation. Hence we need not to collect same data again during Fix operation.
            {
                analyzeHelper.UpdateDetailedReportForAlignmentConstraint(programTask, programName, GetProgramSectionType(), DetailedReportGenerator.GetDetailedConversionReport());
            }

        }

        /// <summary>
        /// Gets or sets weather to perform only analysis or not.
        /// </summary>
        public bool PerformOnlyAnalysis { get; set; }

        /// <summary>
        /// Gets or sets the current project item
        /// </summary>
        public IUnityProProjectItem CurrentProjectItem { get; set; }

        /// <summary>
        /// This method checks the type of variable if it is of type 1. Rectangular Multi 2.Triangular Multi 3.CompactIni 4.StandardIni
        /// </summary>
        public bool CheckForMultiDimArrayStruct(ParentDataType type)
        {
            // Only the multidimensional kinds count here. One-dimensional arrays are checked
            // separately by CheckForOneDimArray.
            if (type == ParentDataType.IsMultiDimensionArray || type == ParentDataType.Is2DArray ||
                type == ParentDataType.Is2DNamedArray || type == ParentDataType.Is2DNamed)
                return true;
            return false;
        }

        /// <summary>
        /// This method checks for type OneDim array or not
        /// </summary>
        public bool CheckForOneDimArray(ParentDataType type)
        {
            if (type == ParentDataType.IsExplicitArray || type == ParentDataType.IsNamedType)
                return true;
            return false;
        }

        /// <summary>
        /// This removes any whitespace between ADDR and the following assignment operator.
        /// </summary>
        /// <param name="program">Input program String</param>
        /// <returns>the program with ADDR assignments normalized</returns>
        protected string PerformSpaceOptimization(string program)
        {
            // The upper-case Contains check avoids running the regex on programs with no ADDR
            // text. Both the check and the replacement ignore case, but the replacement always
            // writes "ADDR:=" in upper case.
            if (program != null && program.ToUpper().Contains("ADDR"))
            {
                // For example, "x.ADDR  :=" becomes "x.ADDR:=". ADDR inside a longer word is also
                // matched, because the pattern has no word boundary.
                program = Regex.Replace(program, @"ADDR\s*:=", "ADDR:=", RegexOptions.IgnoreCase);
            }
            return program;
        }


        [ExcludeFromCodeCoverage]
        protected void AddSTLinkingCodeForDirectTopoAddress(string token, TopoAddrVarInfo varInfo)
        {
            if (_unityModel != null)
            {
                IDrop premiumDropSelected;
                // The drop used as the source is the first drop on the first bus of the XBusM580
                // category for Premium-input applications, and of the XBus category otherwise.
                if (_unityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    premiumDropSelected = _unityModel?.Plc?.BusesInPlc[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBusM580][0]?.DropsInBus[0];
                }
                else
                {
                    premiumDropSelected = _unityModel?.Plc?.BusesInPlc?[UnityDataModelInterfaces.Constants.HwIOModuleDataConstants.BusCategory.XBus][0]?.DropsInBus[0];
                }
                DirectTopoAddressProgramGenerator.GenerateStLinkingCodeForTopoAddrWithArrayAndWithError(token, varInfo, _unityModel, premiumDropSelected, TopologicalAddrHandler.GetSourceModule(token));
            }

            if(_unityModel != null && SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(token, _unityModel))
            {
                // The helper INT variable "i" is declared only when the address matches the
                // Premium topological array pattern.
                _unityModel?.AddHelperVariables("i", "INT");
            }

            if (_unityModel !=null)
            {
                if(SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(token, _unityModel) || SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(token, _unityModel) || SOCUtility.Helper.IsTopoAddressMatchingWithPremiumChannelErr(token, _unityModel))
                {
                    string conversionRecord = Resources.ResourceLoader.GetResource("FbMappingReplacement") as string;
                    // The topological conversion entry is recorded only when the resource string
                    // exists and variable info is available. The format receives the token and the
                    // variable name.
                    if (!string.IsNullOrEmpty(conversionRecord) && varInfo != null)
                    {
                        BenefitEstimation.AddTopoAddressingConversionData(string.Format(conversionRecord, token, varInfo.VarName));
                    }
                }
            }   
        }

        public TopologicalAddrHandler TopologicalAddrHandler;

        protected IUnityModel _unityModel;
    }
}
