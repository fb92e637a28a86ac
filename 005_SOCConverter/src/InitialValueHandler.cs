/*
 * Turns initial values held at direct addresses into variables in the model's variable instance
 * data. On a conversion run it adds new variables or updates existing ones, and it builds report
 * text and counts for the analyzer. Initialize drives the work: it first walks unnamed elementary
 * %KD/%KF variables, then the alignment-correction list, sending each item by its parent data type
 * to single, array, two-dimensional array or structure handling. Address parity and two flags set
 * while inside arrays or structures decide whether an element is split into consecutive word
 * addresses. Generators record each variable they add in _localList, which becomes a report string
 * in _analysisData; both are cleared per item. With PerformOnlyAnalysis set, nothing is written to
 * the model and only classifications and counts are reported.
 */
using SOCConverterInterfaces;
using Resources = SOCResources.Resources;
using SOCUtility;
using SOCUtility.Interfaces;
using SOCUtility.Statistics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace SOCConverter
{
    /// <summary>
    /// The Class is used to handle the KW variables and KW variables inside the data structure
    /// </summary>
    public class InitialValueHandler
    {
        /// <summary>
        /// Supplies the tag, type and address generator factories that SetValueForAddress asks for
        /// a handler per direct address.
        /// </summary>
        readonly IVariableManager _variableManager = SOCUtilityManager.GetSOCUtility().GetVariableManager();
        /// <summary>
        /// Model whose variable instance data both supplies the input lists and receives the new or
        /// updated variables; it stays null when the constructor receives null.
        /// </summary>
        readonly IUnityModel _unityModel;
        /// <summary>
        /// Elementary variables scanned by HandleKdKfElements, where only unnamed entries at a %KD
        /// or %KF address with a value are processed.
        /// </summary>
        readonly IList<IVariable> _elementaryVariableData;
        /// <summary>
        /// Elements needing alignment correction, processed one item at a time by
        /// RetainInitialValueWithAllignmentVariables, which resets the structure and member flags
        /// before each item.
        /// </summary>
        readonly IList<IVariable> _elementsNeedAllignmentConstraint;
        IList<IVariable> _initialValueList = new List<IVariable>();

        /// <summary>
        /// Maps a matched address prefix to the prefix used for generated word addresses: %KD and
        /// %KF become %KW, while %KW and %MW keep their own. Every prefix the address regexes in
        /// this class can return is a key, so a matched prefix always passes through this table.
        /// </summary>
        readonly Dictionary<string, string> _replacementType = new Dictionary<string, string>()
        {
            { "%KD", "%KW" }, { "%KW", "%KW" }, { "%MW", "%MW" }, { "%KF", "%KW" }
        };

        /// <summary>
        /// Data type given to variables created in GenerateNewVariables; a prefix missing here,
        /// such as %KD, %KF or %MF, gets an empty type string.
        /// </summary>
        readonly Dictionary<string, string> _replacementAddressType = new Dictionary<string, string>()
        {
            { "%KW", "INT" }, { "%MW", "INT" }
        };

        //Integer value and Double Float
        readonly Dictionary<string, int> _variableGenerationCount = new Dictionary<string, int>()
        {
            { "DINT", 2 }, { "UDINT", 2 }, { "REAL", 2 }, { "DT", 4 }, { "TOD", 2 }, { "DATE", 2 }, { "DWORD", 2 }, { "TIME", 2 }
        };

        Dictionary<InitialValueDataTypes, List<string>> _conversionList = new Dictionary<InitialValueDataTypes, List<string>>();

        /// <summary>
        /// Shortens a generated tag name in SetValueForAddress when it is longer than 255
        /// characters.
        /// </summary>
        readonly VariableTagModifier _tagModifier = new VariableTagModifier();
        private string _addressType = "";
        /// <summary>
        /// Variables added for the item being processed, keyed by the new variable's name or by its
        /// address without the % sign, with the word address as value. GenerateConversionStrings
        /// reads and then clears it, so it holds one item's entries at a time; entries are only
        /// ever added on conversion runs.
        /// </summary>
        private Dictionary<string, string> _localList = new Dictionary<string, string>();
        /// <summary>
        /// Report strings built for the current item; UpdateAnalysisDataForConversionReport hands
        /// them to AnalyzeHelper and then clears the list.
        /// </summary>
        private List<string> _analysisData = new List<string>();
        /// <summary>
        /// Counters of even and odd %KD and %KF addresses. HandleKdKfElements increments them only
        /// on analysis runs, UpdateAnalysisData reports them, and Initialize resets them after that
        /// report.
        /// </summary>
        private int _kdEvenAddressCount = 0;
        private int _kdOddAddressCount = 0;
        private int _kfEvenAddressCount = 0;
        private int _kfOddAddressCount = 0;
        /// <summary>
        /// Set once an array or structure is entered; it makes HandleInitialValueForSingleElement
        /// split an element into word addresses even when the address is even. Only the alignment
        /// loop resets it, at the start of each item.
        /// </summary>
        private bool _generateNewTagsForMembers = false;
        /// <summary>
        /// Set while a structure's members are walked; it makes array elements inside the structure
        /// split into words regardless of address parity.
        /// </summary>
        private bool _isInADataStruct = false;
        /// <summary>
        /// Suffix counter for GetUniqueVariableName; because it is static, every instance shares it
        /// and it carries over between calls.
        /// </summary>
        private static int index = 0;

        /// <summary>
        /// property to indicate whether to probe or perform conversion
        /// </summary>
        public bool PerformOnlyAnalysis { get; set; }

        /// <summary>
        /// Property to return the count of variables having initial values. Used for Analyzer SOC.
        /// </summary>
        public int InitialValueCount { get; set; }

        /// <summary>
        /// Constructor to initialize the variables.
        /// </summary>
        /// <param name="unityModel">The instance of UnityModel.</param>
        public InitialValueHandler(IUnityModel unityModel)
        {
            // With a null model both input lists stay null, so UpdateInitialValueInformation skips
            // both passes.
            if (unityModel != null)
            {
                _unityModel = unityModel;
                var variableInstancesData = unityModel.GetVariableInstancesData();
                _elementaryVariableData = variableInstancesData.UnityElmentaryVariables;
                _elementsNeedAllignmentConstraint = variableInstancesData.UnityElmentaryVariablesNeedAlignmentCorrection;
            }

            // Conversion is the default mode until the property is set.
            PerformOnlyAnalysis = false;
        }

        /// <summary>
        /// Method to initialize the updating of initial value information.
        /// </summary>
        public void Initialize()
        {
            // Order matters: the analyzer's old initial-value data is cleared before per-item
            // report data is added, totals are reported only after every item is processed, and
            // the KD/KF counters are reset only after UpdateAnalysisData has read them. Exceptions
            // are logged here and not rethrown, so a failed pass keeps whatever it had already
            // added to the model and the analyzer.
            try
            {
                InitialValueCount = 0;
                Analyzer.GetInstance().ClearAnalysisDataForInitialValues();
                UpdateInitialValueInformation();
                UpdateAnalysisData();
                ClearKdKfValues();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "Initialize", ex);
            }
        }

        private void ClearKdKfValues()
        {
            // Resets the analysis counters so that a later Initialize call starts counting from
            // zero.
            _kdEvenAddressCount = 0;
            _kdOddAddressCount = 0;
            _kfEvenAddressCount = 0;
            _kfOddAddressCount = 0;
        }

        /// <summary>
        /// Method to update the internal list of initial value variables.
        /// </summary>
        private void UpdateInitialValueInformation()
        {
            try
            {
                // Unnamed %KD/%KF elementary variables are handled before the alignment list. Each
                // pass logs and rethrows, so Initialize sees any failure.
                if (_elementaryVariableData != null && _elementaryVariableData.Count > 0)
                {
                    HandleKdKfElements();
                }

                if (_elementsNeedAllignmentConstraint != null && _elementsNeedAllignmentConstraint.Count > 0)
                {
                    RetainInitialValueWithAllignmentVariables();
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateInitialValue", ex);
                throw;
            }

        }

        /// <summary>
        /// Method to handle the variables that are either part of an array or a data structure.
        /// </summary>
        private void RetainInitialValueWithAllignmentVariables()
        {
            try
            {
                foreach (var item in _elementsNeedAllignmentConstraint)
                {
                    // Flags left by a previous structure or array would otherwise force word
                    // splitting for this unrelated item.
                    _generateNewTagsForMembers = false;
                    _isInADataStruct = false;
                    // Items without an old direct address generate nothing, but they still reach
                    // the report step below, which then classifies them by AddressInfo.Address.
                    if (!string.IsNullOrEmpty(item.OldVariableAddress))
                    {
                        HandleSingleElement(item);
                    }
                    // _localList only has entries when a conversion run added variables for this
                    // item.
                    if (_localList.Count > 0)
                    {
                        GenerateConversionStrings(item, item.OldVariableAddress);
                    }
                    // Runs for every item, even when no string was built, so each item's
                    // classification is reported with a possibly empty string list.
                    UpdateAnalysisDataForConversionReport(item);
                }


            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "RetainInitialValueWithAllignmentVariables", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to update the analysis data for conversion report.
        /// </summary>
        /// <param name="item">The instance of IVariable.</param>
        private void UpdateAnalysisDataForConversionReport(IVariable item)
        {
            try
            {
                AnalyzeHelper analyzeHelper = new AnalyzeHelper();
                // The old address is preferred over the current address, so the report classifies
                // the variable by where its value lived before conversion.
                string address = String.IsNullOrEmpty(item.OldVariableAddress) ? item.AddressInfo.Address : item.OldVariableAddress;
                InitialValueDataTypes retType;
                // The first run of digits gives parity: %KD11 yields 1 (odd) and %MW20 yields 0.
                // An address without digits makes int.Parse throw, and that is logged and
                // rethrown.
                int isAnOddVariable = int.Parse(Regex.Match(address, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                // The match ignores case, so %kd11 yields %kd; RetrieveEnumType then applies its
                // own case rules to that text.
                string addressPrefix = Regex.Match(address, @"%K[D|F]|%[M|K]W", RegexOptions.IgnoreCase).ToString();
                retType = RetrieveEnumType(isAnOddVariable, addressPrefix, item.ParentVariableDataType);
                analyzeHelper.UpdateInitialValueDataForConversionReport(retType, _analysisData);
                // Clearing after the hand-over keeps this item's strings out of the next item's
                // report.
                _analysisData.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateAnalysisDataForConversionReport", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to analyze and retrieve the Enum type for conversion report.
        /// </summary>
        /// <param name="isAnOddVariable">Integer to hold the value whether the variable is odd or even.</param>
        /// <param name="addressPrefix">The prefix of the direct address.</param>
        /// <param name="parentVariableDataType">The parent variable data type.</param>
        /// <returns>ENUM tag for the analysis report.</returns>
        private InitialValueDataTypes RetrieveEnumType(int isAnOddVariable, string addressPrefix, ParentDataType parentVariableDataType)
        {
            // NotSupported is returned for an even %MW or %KW outside a structure and for parent
            // types not listed below.
            InitialValueDataTypes ret = InitialValueDataTypes.NotSupported;
            try
            {
                // Odd addresses and structure members are classified by prefix and parent type.
                // %MW11 under a basic parent gives SingleVariable, and %KW20 in a structure gives
                // ConstantDataStruct. A %KD or %KF prefix here always gives the odd value, even
                // for a structure member at an even address.
                if (isAnOddVariable == 1 || parentVariableDataType == ParentDataType.IsStruct)
                {
                    // The %MW and %KW comparisons ignore case, but the even branch below compares
                    // %KD and %KF exactly, so a lower-case even prefix stays NotSupported.
                    if (addressPrefix.Equals("%MW", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (parentVariableDataType == ParentDataType.IsStruct)
                        {
                            ret = InitialValueDataTypes.VariableDataStruct;
                        }

                        if (parentVariableDataType == ParentDataType.IsBasicType)
                        {
                            ret = InitialValueDataTypes.SingleVariable;
                        }

                        // Every one- or two-dimensional array-like parent type is reported as an
                        // array.
                        if (parentVariableDataType == ParentDataType.Is2DNamedArray ||
                        parentVariableDataType == ParentDataType.Is2DArray ||
                        parentVariableDataType == ParentDataType.Is2DNamed ||
                        parentVariableDataType == ParentDataType.IsExplicitArray ||
                        parentVariableDataType == ParentDataType.IsNamedType)
                        {
                            ret = InitialValueDataTypes.VariableArray;
                        }
                    }

                    if (addressPrefix.Equals("%KW", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (parentVariableDataType == ParentDataType.IsStruct)
                        {
                            ret = InitialValueDataTypes.ConstantDataStruct;
                        }

                        if (parentVariableDataType == ParentDataType.IsBasicType)
                        {
                            ret = InitialValueDataTypes.SingleConstant;
                        }

                        if (parentVariableDataType == ParentDataType.Is2DNamedArray ||
                        parentVariableDataType == ParentDataType.Is2DArray ||
                        parentVariableDataType == ParentDataType.Is2DNamed ||
                        parentVariableDataType == ParentDataType.IsExplicitArray ||
                        parentVariableDataType == ParentDataType.IsNamedType)
                        {
                            ret = InitialValueDataTypes.ConstantArray;
                        }
                    }

                    if (addressPrefix.Equals("%KD", StringComparison.CurrentCultureIgnoreCase))
                    {
                        ret = InitialValueDataTypes.KDOddAddress;
                    }

                    if (addressPrefix.Equals("%KF", StringComparison.CurrentCultureIgnoreCase))
                    {
                        ret = InitialValueDataTypes.KFOddAddress;
                    }
                }
                else
                {
                    // At even addresses outside structures only %KD and %KF get a value; for
                    // example %KD10 gives KDEvenAddress.
                    if (addressPrefix.Equals("%KD"))
                    {
                        ret = InitialValueDataTypes.KDEvenAddress;
                    }

                    if (addressPrefix.Equals("%KF"))
                    {
                        ret = InitialValueDataTypes.KFEvenAddress;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "RetrieveEnumType", ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Method to handle the variables that exist as KD or KF.
        /// </summary>
        private void HandleKdKfElements()
        {
            try
            {
                foreach (var item in _elementaryVariableData)
                {
                    // Only variables whose Name is exactly null, with a %KD or %KF old address and
                    // a non-empty value, qualify. The single-variable path then decides by address
                    // parity and the member flag whether to split the value into words.
                    if (item.Name == null && !string.IsNullOrEmpty(item.OldVariableAddress) && Regex.IsMatch(item.OldVariableAddress, @"%K[D|F]\d+") && !string.IsNullOrEmpty(item.Value))
                    {
                        UpdateInitialValueDataForSingleVariable(item);
                        if (_localList.Count > 0)
                        {
                            GenerateConversionStrings(item, item.OldVariableAddress);
                        }

                        UpdateAnalysisDataForConversionReport(item);
                        // Analysis runs count each qualifying address by prefix and parity: %KD10
                        // raises the even KD counter and %KF7 the odd KF counter.
                        // UpdateAnalysisData reports these counts after the whole pass.
                        if (PerformOnlyAnalysis)
                        {
                            if (!string.IsNullOrEmpty(item.OldVariableAddress) && Regex.IsMatch(item.OldVariableAddress, @"%KD\w*"))
                            {
                                if (int.Parse(Regex.Match(item.OldVariableAddress, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2 == 0)
                                {
                                    _kdEvenAddressCount++;
                                }
                                else
                                {
                                    _kdOddAddressCount++;
                                }
                            }

                            if (!string.IsNullOrEmpty(item.OldVariableAddress) && Regex.IsMatch(item.OldVariableAddress, @"%KF\w*"))
                            {
                                if (int.Parse(Regex.Match(item.OldVariableAddress, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2 == 0)
                                {
                                    _kfEvenAddressCount++;
                                }
                                else
                                {
                                    _kfOddAddressCount++;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "HandleKdKfElements", ex);
                throw;
            }

        }

        /// <summary>
        /// Decide the type of variable and act accordingly.
        /// </summary>
        /// <param name="elementVariable">Variable to be chosen.</param>
        public void HandleSingleElement(IVariable elementVariable)
        {
            try
            {
                // Dispatches on the parent data type; a null element or an unlisted parent type is
                // ignored. Structure members come back here through
                // UpdateInitialValueDataForStruct, so nested structures are handled recursively.
                if (elementVariable != null)
                {
                    ParentDataType parenttype = elementVariable.ParentVariableDataType;

                    if (parenttype == ParentDataType.IsBasicType)
                    {
                        UpdateInitialValueDataForSingleVariable(elementVariable);
                    }

                    if (parenttype == ParentDataType.IsExplicitArray || parenttype == ParentDataType.IsNamedType)
                    {
                        UpdateInitialValueDataForArrayVariable(elementVariable);
                    }
                    if (parenttype == ParentDataType.Is2DNamedArray || parenttype == ParentDataType.Is2DArray || parenttype == ParentDataType.Is2DNamed)
                    {
                        UpdateInitialValueDataFor2DArray(elementVariable);
                    }
                    if (parenttype == ParentDataType.IsStruct)
                    {
                        UpdateInitialValueDataForStruct(elementVariable);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "HandleSingleElement", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to generate conversion strings.
        /// </summary>
        /// <param name="item">The instance of IVariable.</param>
        /// <param name="address">The direct address.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateConversionStrings(IVariable item, string address)
        {
            try
            {
                // Classifies the item the same way UpdateAnalysisDataForConversionReport does, so
                // the report string and the reported type agree. Only an exactly empty old address
                // falls back to AddressInfo.Address.
                string generalizedAddress = item.OldVariableAddress == string.Empty ? item.AddressInfo.Address : item.OldVariableAddress;
                int isAnOddVariable = int.Parse(Regex.Match(generalizedAddress, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                var addressPrefix = Regex.Match(generalizedAddress, @"%K[D|F]|%[M|K]W", RegexOptions.IgnoreCase).ToString();
                InitialValueDataTypes type = RetrieveEnumType(isAnOddVariable, addressPrefix, item.ParentVariableDataType);
                string replacementString = GetReplacementString(item, type);
                // An empty result, such as for NotSupported or for too few entries, adds nothing
                // to the report.
                if (replacementString != String.Empty)
                {
                    _analysisData.Add(replacementString);
                }

                // Clearing here keeps this item's generated variables from being reported again
                // with the next item.
                _localList.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("HandleInitialValue", "GenerateConversionStrings", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to return the replacement string for each case of initial value.
        /// </summary>
        /// <param name="parentVariable">The instance of parent variable.</param>
        /// <param name="type">The ENUM value for the variable.</param>
        /// <returns>A string of all replaced variables and the new constant variable generated.</returns>
        [ExcludeFromCodeCoverage]
        private string GetReplacementString(IVariable parentVariable, InitialValueDataTypes type)
        {
            StringBuilder replacementString = new StringBuilder();
            List<string> analysisData = new List<string>();
            // The format is read from resources according to the enum value; NotSupported gets an
            // empty format, and each builder below treats that as nothing to add.
            string formatingString = ReturnFormattingString(type);

            if (_localList.Count > 0)
            {
                // The branches pair enum values the same way ReturnFormattingString does;
                // structure types and NotSupported fall through to the last branch.
                if (type == InitialValueDataTypes.KDOddAddress || type == InitialValueDataTypes.KFOddAddress)
                {
                    GenerateAnalysisDataStringsForSingleOddVariables(parentVariable, formatingString, replacementString);
                }
                else if (type == InitialValueDataTypes.KDEvenAddress || type == InitialValueDataTypes.KFEvenAddress)
                {
                    GenerateAnalysisDataStringsForSingleEvenVariables(parentVariable, formatingString, replacementString);
                }
                else if (type == InitialValueDataTypes.SingleConstant || type == InitialValueDataTypes.SingleVariable)
                {
                    GenerateAnalysisDataForSingleVariables(parentVariable, formatingString, replacementString);
                }
                else if (type == InitialValueDataTypes.VariableArray || type == InitialValueDataTypes.ConstantArray)
                {
                    GenerateAnalysisDataStringsForArray(parentVariable, formatingString, replacementString);
                }
                else
                {
                    GenerateAnalysisDataStrings(parentVariable, formatingString, replacementString);
                }
            }

            return replacementString.ToString();
        }

        /// <summary>
        /// Method to return the appropriate string as per the ENUM value of the variable.
        /// </summary>
        /// <param name="type">ENUM value.</param>
        /// <returns>Formatted string.</returns>
        [ExcludeFromCodeCoverage]
        private string ReturnFormattingString(InitialValueDataTypes type)
        {
            // Each enum pair selects one resource key; NotSupported matches none and returns an
            // empty string.
            string formatingString = string.Empty;

            if (type == InitialValueDataTypes.KDEvenAddress || type == InitialValueDataTypes.KFEvenAddress)
            {
                formatingString = Resources.ResourceLoader.GetResource("EvenAddressReplacementString") as string;
            }
            if (type == InitialValueDataTypes.KDOddAddress || type == InitialValueDataTypes.KFOddAddress)
            {
                formatingString = Resources.ResourceLoader.GetResource("OddAddressReplacementString") as string;
            }

            if (type == InitialValueDataTypes.VariableArray || type == InitialValueDataTypes.ConstantArray)
            {
                formatingString = Resources.ResourceLoader.GetResource("ArrayConstantVariableReplacementString") as string;
            }

            if (type == InitialValueDataTypes.SingleConstant || type == InitialValueDataTypes.SingleVariable)
            {
                formatingString = Resources.ResourceLoader.GetResource("SingleConstantVariableReplacementString") as string;
            }
            if (type == InitialValueDataTypes.VariableDataStruct || type == InitialValueDataTypes.ConstantDataStruct)
            {
                formatingString = Resources.ResourceLoader.GetResource("DataStructureConstantVariableReplacementString") as string;
            }

            return formatingString;
        }

        /// <summary>
        /// Method to return the replacement string of initial value variables.
        /// </summary>
        /// <param name="parentVariable">Variable with initial values.</param>
        /// <param name="formatingString">The formatted string.</param>
        /// <param name="replacementString">The consolidated string.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateAnalysisDataStrings(IVariable parentVariable, string formatingString, StringBuilder replacementString)
        {
            try
            {
                // Keys and values are read in the dictionary's enumeration order. The structure
                // format gets {0} the name or old address, {1} and {2} the first two keys, and {3}
                // the first value. With fewer than two entries nothing is appended. Each appended
                // entry ends with two <br> breaks.
                List<string> variableList = _localList.Values.ToList();
                List<string> addressList = _localList.Keys.ToList();
                var iecName = !string.IsNullOrEmpty(parentVariable.Name) ? parentVariable.Name : parentVariable.OldVariableAddress;

                if (formatingString != String.Empty && variableList.Count > 1 && addressList.Count > 1)
                {
                    string tempString = string.Format(formatingString, iecName,
                        addressList[0], addressList[1], variableList[0]) + "<br>";
                    tempString += "<br>";
                    replacementString.Append(tempString);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateAnalysisDataStrings", ex);
                throw;
            }

        }

        /// <summary>
        /// Method to return the replacement string of initial value array.
        /// </summary>
        /// <param name="parentVariable">Variable with initial values.</param>
        /// <param name="formatingString">The formatted string.</param>
        /// <param name="replacementString">The consolidated string.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateAnalysisDataStringsForArray(IVariable parentVariable, string formatingString, StringBuilder replacementString)
        {
            try
            {
                List<string> variableList = _localList.Values.ToList();
                List<string> addressList = _localList.Keys.ToList();
                var iecName = !string.IsNullOrEmpty(parentVariable.Name) ? parentVariable.Name : parentVariable.OldVariableAddress;
                // The data type falls back to AddressInfo.AddressType when the variable has no old
                // data type.
                var dataType = !string.IsNullOrEmpty(parentVariable.OldVariableDataType) ? parentVariable.OldVariableDataType : parentVariable.AddressInfo.AddressType;

                // Placeholders are {0} the name, {1} the data type, {2} and {3} the first two
                // keys, and {4} the first value; at least two entries are required.
                if (formatingString != String.Empty && variableList.Count > 1 && addressList.Count > 1)
                {
                    string tempString = string.Format(formatingString, iecName, dataType,
                        addressList[0], addressList[1], variableList[0]) + "<br>";
                    tempString += "<br>";
                    replacementString.Append(tempString);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateAnalysisDataStrings", ex);
                throw;
            }

        }

        /// <summary>
        /// Method to return the replacement string of initial value array.
        /// </summary>
        /// <param name="parentVariable">Variable with initial values.</param>
        /// <param name="formatingString">The formatted string.</param>
        /// <param name="replacementString">The consolidated string.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateAnalysisDataStringsForSingleEvenVariables(IVariable parentVariable, string formatingString, StringBuilder replacementString)
        {

            try
            {
                if (formatingString != String.Empty)
                {
                    var iecName = !string.IsNullOrEmpty(parentVariable.Name) ? parentVariable.Name : parentVariable.OldVariableAddress;
                    var dataType = parentVariable.OldVariableDataType;
                    // Only the first entry is used; GetReplacementString calls this only when
                    // _localList has entries. Placeholders are {0} the name, {1} the old data
                    // type, {2} the key and {3} the value.
                    KeyValuePair<string, string> entries = _localList.FirstOrDefault();
                    string generatedAddress = entries.Key;
                    string variable = entries.Value;
                    string tempString = string.Format(formatingString, iecName, dataType,
                        generatedAddress, variable) + "<br>";
                    tempString += "<br>";
                    replacementString.Append(tempString);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateAnalysisDataStrings", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to return the replacement string of initial value array.
        /// </summary>
        /// <param name="parentVariable">Variable with initial values.</param>
        /// <param name="formatingString">The formatted string.</param>
        /// <param name="replacementString">The consolidated string.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateAnalysisDataStringsForSingleOddVariables(IVariable parentVariable, string formatingString, StringBuilder replacementString)
        {

            try
            {
                if (formatingString != String.Empty)
                {
                    var iecName = !string.IsNullOrEmpty(parentVariable.Name) ? parentVariable.Name : parentVariable.OldVariableAddress;

                    // Exactly two entries are required; with any other count, such as the four
                    // words of a DT value, nothing is appended. Placeholders are {0} the name,
                    // then {1}/{2} and {3}/{4} for the key and value of each entry.
                    List<KeyValuePair<string, string>> entries = _localList.ToList();
                    if (entries.Count == 2)
                    {
                        string tempString = string.Format(formatingString, iecName, entries[0].Key, entries[0].Value,
                            entries[1].Key, entries[1].Value) + "<br>";
                        tempString += "<br>";
                        replacementString.Append(tempString);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateAnalysisDataStrings", ex);
                throw;
            }

        }

        /// <summary>
        /// Method to return the replacement string of initial value array.
        /// </summary>
        /// <param name="parentVariable">Variable with initial values.</param>
        /// <param name="formatingString">The formatted string.</param>
        /// <param name="replacementString">The consolidated string.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateAnalysisDataForSingleVariables(IVariable parentVariable, string formatingString, StringBuilder replacementString)
        {

            try
            {
                if (formatingString != String.Empty)
                {
                    var iecName = !string.IsNullOrEmpty(parentVariable.Name) ? parentVariable.Name : parentVariable.OldVariableAddress;

                    List<KeyValuePair<string, string>> entries = _localList.ToList();
                    var dataType = parentVariable.OldVariableDataType;
                    // The same rule of exactly two entries applies, but the old data type takes
                    // {1}, which moves the two key/value pairs to {2} through {5}.
                    if (entries.Count == 2)
                    {
                        string tempString = string.Format(formatingString, iecName, dataType, entries[0].Key, entries[0].Value,
                            entries[1].Key, entries[1].Value) + "<br>";
                        tempString += "<br>";
                        replacementString.Append(tempString);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateAnalysisDataStrings", ex);
                throw;
            }

        }

        /// <summary>
        /// Method to update initial value data for single variable.
        /// </summary>
        /// <param name="elementVariable">The instance of IVariable.</param>
        private void UpdateInitialValueDataForSingleVariable(IVariable elementVariable)
        {
            // The element's own old data type decides how many words it spans.
            HandleInitialValueForSingleElement(elementVariable, elementVariable.OldVariableDataType);
        }

        /// <summary>
        /// Method to update initial value data for a structure.
        /// </summary>
        /// <param name="elementVariable">The instance of IVariable.</param>
        [ExcludeFromCodeCoverage]
        private void UpdateInitialValueDataForStruct(IVariable elementVariable)
        {
            try
            {
                // Both flags stay set after this returns, until the alignment loop resets them for
                // its next item. Basic members and explicit or named array members below this
                // structure are therefore split into word addresses regardless of parity;
                // two-dimensional members still check their own parity.
                _generateNewTagsForMembers = true;
                _isInADataStruct = true;
                foreach (var child in elementVariable.Children)
                {
                    HandleSingleElement(child);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateInitialValueDataForStruct", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to update initial value data for a two dimensional variable.
        /// </summary>
        /// <param name="elementVariable">The instance of IVariable.</param>
        [ExcludeFromCodeCoverage]
        private void UpdateInitialValueDataFor2DArray(IVariable elementVariable)
        {
            try
            {
                // Only an odd two-dimensional array is processed: a base of %MW21 is processed,
                // but %MW20 is not. Each child goes through the one-dimensional array handler,
                // which checks its own address parity again. Errors are logged and not rethrown
                // here, so the caller continues with the next element.
                int eOAddressCheck = int.Parse(Regex.Match(!string.IsNullOrEmpty(elementVariable.OldVariableAddress) ? elementVariable.OldVariableAddress : elementVariable.AddressInfo.Address, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                if (eOAddressCheck != 0)
                {
                    foreach (var child in elementVariable.Children)
                    {
                        UpdateInitialValueDataForArrayVariable(child);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateInitialValueHandler", ex);
            }
        }
        /// <summary>
        /// Method to update initial value data for array variable.
        /// </summary>
        /// <param name="elementVariable">The instance of IVariable.</param>
        private void UpdateInitialValueDataForArrayVariable(IVariable elementVariable)
        {
            try
            {
                // Member handling is marked even when the array is skipped below, and the flag
                // persists for later elements of the same item.
                _generateNewTagsForMembers = true;
                var address = elementVariable.OldVariableAddress == string.Empty ? elementVariable.AddressInfo.Address : elementVariable.OldVariableAddress;
                if (address != string.Empty)
                {
                    // Children are processed only when the array address is odd or the array sits
                    // inside a structure; %MW20 outside a structure is skipped entirely.
                    int eOAddressCheck = int.Parse(Regex.Match(address, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                    if (eOAddressCheck != 0 || _isInADataStruct)
                    {
                        foreach (var item in elementVariable.Children)
                        {
                            // Each element uses its own old data type when the parent is declared
                            // as ARRAY[...] and the element has one; otherwise it uses its address
                            // type.
                            var type = !elementVariable.OldVariableDataType.ToUpper().StartsWith("ARRAY[") || string.IsNullOrEmpty(item.OldVariableDataType) ? item.AddressInfo.AddressType : item.OldVariableDataType;
                            // Elements without an initial value generate nothing.
                            if (!string.IsNullOrEmpty(item.Value))
                            {
                                HandleInitialValueForSingleArrayElement(item, type);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As with two-dimensional arrays, errors are logged and not rethrown, so one
                // failing array does not stop the pass.
                LogManager.WriteErrorLog("InitialValueHandler", "UpdateInitialValueDataForArrayVariable", ex);
            }

        }

        /// <summary>
        /// Method to handle initial value for single array elemnet.
        /// </summary>
        /// <param name="child">The instance of IVariable.</param>
        /// <param name="oldVariableDataType">The old variable data type.</param>
        [ExcludeFromCodeCoverage]
        private void HandleInitialValueForSingleArrayElement(IVariable child, string oldVariableDataType)
        {
            IVariable variable = child;
            string address = string.IsNullOrEmpty(child.OldVariableAddress) ? child.AddressInfo.Address : child.OldVariableAddress;
            List<string> variableAddressToBehandled = null;
            try
            {
                // This checks the structure flag, not the member flag, so an element at an even
                // address outside a structure gets no word list and is handled as a whole address
                // by GenerateTagForAddress.
                int eOAddressCheck = int.Parse(Regex.Match(address, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                if (eOAddressCheck != 0 || _isInADataStruct)
                {
                    variableAddressToBehandled = GenerateVariableAddressToBeHandled(address, oldVariableDataType);
                }
                GenerateTagForAddress(variable, variableAddressToBehandled, oldVariableDataType);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "HandleInitialValueForSingleElement", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to handle initial value for single elements alone.
        /// </summary>
        /// <param name="variable">The instance of IVariable.</param>
        /// <param name="type">The type of variable.</param>
        private void HandleInitialValueForSingleElement(IVariable variable, string type)
        {
            IVariable localVariable = variable;
            string address = string.IsNullOrEmpty(variable.OldVariableAddress) ? variable.AddressInfo.Address : variable.OldVariableAddress;
            List<string> variableAddressToBehandled = null;

            try
            {
                // With type DINT, %KD11 is odd and yields %KW11 and %KW12. %KD10 outside any array
                // or structure yields no list and is handled as a whole address.
                int eOAddressCheck = int.Parse(Regex.Match(address, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                if ((eOAddressCheck != 0) || _generateNewTagsForMembers)
                {
                    variableAddressToBehandled = GenerateVariableAddressToBeHandled(address, type);
                }

                GenerateTagForAddress(localVariable, variableAddressToBehandled, type);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "HandleInitialValueForSingleElement", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to generate tags for all the variables associated with the parent variable, apart form the parent variable itself.
        /// </summary>
        /// <param name="variable">The parent variable.</param>
        /// <param name="variableAddressToBehandled">Variables to be handled.</param>
        /// <param name="type">Variable type.</param>
        private void GenerateTagForAddress(IVariable variable, List<string> variableAddressToBehandled, string type)
        {
            IVariable localVariable = variable;
            // AddressInfo.Address is used whenever AddressInfo exists, although the callers took
            // the old address first when deriving parity.
            string referenceAddress = (variable.AddressInfo != null) ? variable.AddressInfo.Address : variable.OldVariableAddress;
            var initialValueForVariable = variable.Value;

            try
            {
                // Every element with a value is counted once toward InitialValueCount, whether or
                // not anything is generated for it.
                if (!String.IsNullOrEmpty(initialValueForVariable))
                {
                    InitialValueCount++;
                    // The three checks below are independent of each other. An unnamed %KD/%KF
                    // variable with no word list gets a new tag from the address generators.
                    if (String.IsNullOrEmpty(variable.Name) && Regex.IsMatch(referenceAddress, @"%K[D|F]\d+") && variableAddressToBehandled == null)
                    {
                        SetValueForAddress(referenceAddress, localVariable);
                    }

                    // A named variable with a null or empty word list has its value written at its
                    // own address, either as a new variable or into an existing one.
                    if (variable.Name != null && variable.Value != String.Empty)
                    {
                        if (variableAddressToBehandled == null || variableAddressToBehandled?.Count == 0)
                        {
                            GenerateAddressForAddressWithInitialValue(referenceAddress, localVariable, type);
                        }
                    }

                    // A non-empty word list always leads to one variable per word, named or not.
                    // An unnamed variable with an empty list, such as an INT at an odd %KD
                    // address, gets nothing beyond the count.
                    if (variableAddressToBehandled?.Count > 0)
                    {
                        GenerateNewVariables(variableAddressToBehandled, variable.Value, referenceAddress, type);
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHander", "GenerateTagForAddress", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to generate new tag for the array of variables.
        /// </summary>
        /// <param name="referenceAddress">The direct address of the variable.</param>
        /// <param name="localVariable">The instance of IVariable.</param>
        /// <param name="type">The type of variable.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateAddressForAddressWithInitialValue(string referenceAddress, IVariable localVariable, string type)
        {
            try
            {
                // The lookbehind keeps everything after the %, so %MW20 gives MW20; this serves as
                // the key for TagPresentInList and for _localList.
                string variablePrefix = Regex.Match(referenceAddress, @"(?<=%)\w*").ToString();
                // Any type containing STRING is handled word by word in HandleStringTypeData;
                // every other type becomes a single INT variable.
                string newType = type.ToUpper().Contains("STRING") ? "STRING" : "INT";
                string temp = referenceAddress;
                if (type.ToUpper().Contains("STRING"))
                {
                    HandleStringTypeData(referenceAddress, localVariable, type);
                    return;
                }

                // Values already written in 16# notation are kept as they are; all others go
                // through ConvertToHex with the variable's type.
                string localInitialValue = localVariable.Value.StartsWith("16#") ? localVariable.Value : ConvertToHex(localVariable.Value, type);

                // Boolean text in any letter case is stored as 1 or 0.
                if (localInitialValue.Equals("true", StringComparison.CurrentCultureIgnoreCase)
                        || localInitialValue.Equals("false", StringComparison.CurrentCultureIgnoreCase))
                {

                    localInitialValue = localInitialValue.Equals("true", StringComparison.CurrentCultureIgnoreCase) ? "1" : "0";

                }

                // A new variable is added only when no tag exists at this address and the run
                // converts; otherwise, when the run converts, the value goes to the existing variable.
                if (!_unityModel.GetVariableInstancesData().TagPresentInList(variablePrefix, referenceAddress) && PerformOnlyAnalysis == false)
                {
                    _unityModel.GetVariableInstancesData().UpdateIListNewInitialValueVariables(referenceAddress, variablePrefix,
                        localVariable.OldVariableDataType, newType, localInitialValue, temp);

                    if (!_localList.ContainsKey(variablePrefix))
                    {
                        _localList.Add(variablePrefix, temp);
                    }

                }
                else if (PerformOnlyAnalysis == false && !string.IsNullOrEmpty(localVariable.Value))
                {
                    _unityModel.GetVariableInstancesData().UpdateVariableWithInitialValue(referenceAddress, localInitialValue, type);
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateAddressForAddressWithInitialValue", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to handle initial value for string type variables.
        /// </summary>
        /// <param name="referenceAddress">The direct address of the variable.</param>
        /// <param name="localVariable">The instance of Variable.</param>
        /// <param name="type">The type of variable.</param>
        [ExcludeFromCodeCoverage]
        private void HandleStringTypeData(string referenceAddress, IVariable localVariable, string type)
        {
            try
            {
                // The flag comes from AddressInfo, or is false when there is no AddressInfo, and
                // is inverted for declared-length types such as STRING[10]. It is passed to the
                // splitter and adds one word for even lengths.
                bool isMSBSet = localVariable.AddressInfo != null ? localVariable.AddressInfo.MSBIsSET : false;
                if (type.ToUpper().Contains("STRING["))
                {
                    isMSBSet = !isMSBSet;
                }

                // This counter pairs each generated address with the split word at the same
                // position; it hides the static field of the same name.
                int index = 0;
                SplittingInitialValue splt = new SplittingInitialValue(type, localVariable.Value, isMSBSet);
                // The number of addresses is sized from the old data type, not from the type
                // parameter.
                List<string> variableAddressToBehandled = GenerateVariableAddressForString(referenceAddress, localVariable.OldVariableDataType, isMSBSet);

                int count = splt.MsbLsbList.Count;
                foreach (string newOldVariableAddress in variableAddressToBehandled)
                {
                    string variablePrefix = Regex.Match(newOldVariableAddress, @"(?<=%)\w*").ToString();
                    string newType = "INT";
                    string temp = newOldVariableAddress;
                    // Addresses beyond the split words get 16#0000, so four addresses with three
                    // words leave the last address zero. Words beyond the number of addresses are
                    // dropped.
                    string newValue = index < count ? splt.MsbLsbList[index] : "16#0000";

                    // Analysis runs only advance the counter and write nothing.
                    if (PerformOnlyAnalysis == false)
                    {
                        // The add-or-update rule matches the single-value case: a new INT variable
                        // where no tag exists, otherwise the existing variable receives this word.
                        if (!_unityModel.GetVariableInstancesData().TagPresentInList(variablePrefix, newOldVariableAddress))
                        {
                            _unityModel.GetVariableInstancesData().UpdateIListNewInitialValueVariables(newOldVariableAddress, variablePrefix,
                                localVariable.OldVariableDataType, newType, newValue, temp);

                            if (!_localList.ContainsKey(variablePrefix))
                            {
                                _localList.Add(variablePrefix, newOldVariableAddress);
                            }
                        }
                        else if (!string.IsNullOrEmpty(localVariable.Value))
                        {
                            _unityModel.GetVariableInstancesData().UpdateVariableWithInitialValue(newOldVariableAddress, newValue, type);
                        }
                    }

                    index++;
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "HandleStringTypeData", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to convert the variable value to a hex value.
        /// </summary>
        /// <param name="value">The initial value to be converted.</param>
        /// <param name="type">The type of the variable.</param>
        /// <returns>HEX value.</returns>
        [ExcludeFromCodeCoverage]
        private string ConvertToHex(string value, string type)
        {
            // The splitter's first entry is used, except that BYTE uses the second entry when
            // there are more than two. An empty split list makes the index throw, and the caller
            // logs and rethrows that exception.
            SplittingInitialValue splt = new SplittingInitialValue(type, value, false);
            string hexValue = splt.MsbLsbList[0];

            if (type.Equals("byte", StringComparison.CurrentCultureIgnoreCase))
            {
                if (splt.MsbLsbList.Count > 2)
                {
                    hexValue = splt.MsbLsbList[1];
                }
                else
                {
                    hexValue = splt.MsbLsbList[0];
                }
            }

            return hexValue;
        }

        /// <summary>
        /// Method to generate new variables for the direct addresses and assign values.
        /// </summary>
        /// <param name="variableAddressToBehandled">The list of variables to be handled.</param>
        /// <param name="value">The initial value of the variable.</param>
        /// <param name="oldVariableAddress">The direct address of the variable which has the variable.</param>
        /// <param name="type">The type of the variable.</param>
        [ExcludeFromCodeCoverage]
        private void GenerateNewVariables(List<string> variableAddressToBehandled, string value, string oldVariableAddress, string type)
        {
            string generatedAddress = string.Empty;
            string newOldVariableAddress = string.Empty;
            string dataType = string.Empty;

            // The value is split once for the whole address list.
            var splt = new SplittingInitialValue(type, value, false);
            try
            {
                int count = 0;
                int doubleCount = splt.MsbLsbList.Count;
                foreach (string item in variableAddressToBehandled)
                {
                    newOldVariableAddress = item;
                    // An address with none of these prefixes stops the whole loop, and later
                    // addresses in the list are not handled.
                    string addressPrefix = Regex.Match(newOldVariableAddress, @"%K[D|F]|%M[W|F]|%KW").ToString();
                    if (addressPrefix == String.Empty)
                    {
                        return;
                    }

                    // Addresses built by GenerateVariableAddressToBeHandled carry %KW or %MW, and
                    // both map to INT.
                    dataType = _replacementAddressType.ContainsKey(addressPrefix) ? _replacementAddressType[addressPrefix] : String.Empty;
                    // Drops the %, so %KW11 becomes KW11; this is used as the name unless the
                    // model reports another one.
                    generatedAddress = Regex.Match(newOldVariableAddress, @"(?<=%)\w*\d+").ToString();
                    if (PerformOnlyAnalysis == false)
                    {
                        // Words are taken from the end of the split list: with entries [A, B] for
                        // %KW11 and %KW12, %KW11 gets B and %KW12 gets A. The list needs at least
                        // as many entries as there are addresses. The first argument is the
                        // original variable's address, not the word address.
                        _unityModel.GetVariableInstancesData().UpdateIListNewInitialValueVariables(oldVariableAddress, generatedAddress, dataType, dataType, splt.MsbLsbList[doubleCount - count - 1], newOldVariableAddress);
                        count++;
                        string newVariableName = string.Empty;
                        // CheckStatus may report another name for the variable just added; a
                        // non-empty name replaces the key recorded in _localList.
                        if (_unityModel.GetVariableInstancesData().CheckStatus(out newVariableName))
                        {
                            if (!String.IsNullOrEmpty(newVariableName))
                            {
                                generatedAddress = newVariableName;
                            }
                        }

                        if (!_localList.ContainsKey(generatedAddress))
                        {

                            _localList.Add(generatedAddress, newOldVariableAddress);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateNewVariables", ex);
                throw;
            }
        }

        /// <summary>
        /// Method to get the unique variable name.
        /// </summary>
        /// <param name="directAddress">The direct address of the variable.</param>
        /// <param name="varName">The name of the variable.</param>
        /// <param name="bRecursive">The boolean value.</param>
        /// <returns>The unique variable name.</returns>
        [ExcludeFromCodeCoverage]
        public string GetUniqueVariableName(string directAddress, string varName, bool bRecursive = false)
        {
            string newVariableName = string.Empty;
            IUnityModel model;
            try
            {
                // The model is read from SOCUtilityManager, not from the one given to the
                // constructor.
                model = SOCUtilityManager.GetSOCUtility().UnityModel;
                // A suffix is produced only when some elementary variable already has exactly this
                // name, compared case-sensitively; otherwise an empty string is returned.
                if (!model.GetVariableInstancesData().UnityElmentaryVariables.All(
                    unityElmentaryVariable => (unityElmentaryVariable.Name == null || !unityElmentaryVariable.Name.Equals(varName))))
                {
                    Dictionary<string, IVariable> converterAddedVariables = model.GetVariableInstancesData().ConverterAddedVariables;
                    //new variable is already added
                    if (converterAddedVariables.ContainsKey(directAddress))
                    {
                        // A variable the converter already added at this address is reused by
                        // name, and the shared counter restarts at 1.
                        converterAddedVariables.TryGetValue(directAddress, out IVariable variable);
                        if (variable != null)
                        {
                            index = 1;
                            return variable.Name;
                        }
                    }

                    if (bRecursive)
                    {
                        // With bRecursive set, the last two characters are removed first, so Tag_1
                        // becomes Tag before the new suffix is added.
                        varName = varName.Remove(varName.Length - 2);
                    }

                    // If Tag is taken and the counter is 1, this gives Tag_1 and moves the counter
                    // to 2; the next call for Tag then gives Tag_2.
                    varName = newVariableName = varName + "_" + index.ToString();
                    index++;
                }

                return newVariableName;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, and an empty string is returned.
                LogManager.WriteErrorLog("BaseVariableTagGenerator", "GetUniqueVariableName", ex);
            }

            return newVariableName;
        }

        /// <summary>
        /// Method to generate new variable for direct address with initial value using new tag.
        /// </summary>
        /// <param name="referenceAddress">The direct address of the variable.</param>
        /// <param name="localVariable">The instance of IVariable.</param>
        [ExcludeFromCodeCoverage]
        private void SetValueForAddress(string referenceAddress, IVariable localVariable)
        {
            bool bIsValidTag = false;
            // The tag, type and address each come from the handler that the matching factory picks
            // for this address.
            string variableName = _variableManager.VariableTagGenFactory.GetDirectAddressHandler(referenceAddress).GenerateVariableTag(referenceAddress);
            // Names over 255 characters are shortened by the tag modifier before the NOT_SUPPORTED
            // check.
            if (variableName.Length > 255)
            {
                variableName = _tagModifier.GetNewVariableNameTaggedIndexVar(variableName);
            }

            // NOT_SUPPORTED marks an address the tag generator cannot name; it is logged, and
            // nothing is added to the model.
            if (variableName != "NOT_SUPPORTED")
            {
                bIsValidTag = true;
            }
            else
            {
                LogManager.WriteMessage("Failed to Generate Tag for the variable" + referenceAddress);
            }

            // Type and address are generated even for an invalid tag but are used only when the
            // tag is valid.
            string newVariableDataType = _variableManager.VariableTypeGenFactory.GetDirectAddressHandler(referenceAddress).GenerateVariableType(referenceAddress);
            string newVariableAddress = _variableManager.VariableAddrGenFactory.GetDirectAddressHandler(referenceAddress).GenerateVariableAddress(referenceAddress);
            if (bIsValidTag && !PerformOnlyAnalysis)
            {
                // The raw value is stored, without the hex or boolean conversion that named
                // variables go through.
                _unityModel.GetVariableInstancesData().UpdateIListNewInitialValueVariables(referenceAddress, variableName,
                    localVariable.OldVariableDataType, newVariableDataType, localVariable.Value, newVariableAddress);
                if (!_localList.ContainsKey(variableName))
                {
                    string newVariableName = string.Empty;
                    // When the model reports another final name, that name is recorded instead;
                    // the second key check keeps that name from being added twice.
                    if (_unityModel.GetVariableInstancesData().CheckStatus(out newVariableName) && !string.IsNullOrEmpty(newVariableName))
                    {
                        variableName = newVariableName;
                    }

                    if (!_localList.ContainsKey(variableName))
                    {
                        _localList.Add(variableName, newVariableAddress);
                    }
                }
            }
        }

        /// <summary>
        /// Method to generate variable address to be handled.
        /// </summary>
        /// <param name="oldVariableAddress">The direct address of the variable.</param>
        /// <param name="type">The type of variable.</param>
        /// <returns>Generated addresses of the variable.</returns>
        private List<string> GenerateVariableAddressToBeHandled(string oldVariableAddress, string type)
        {
            List<string> generatedVariableAddress = new List<string>();
            string variablePrefix = string.Empty;
            try
            {
                // An array type is reduced to its element type, so ARRAY[0..9] OF DINT gives DINT.
                type = type.ToUpper().Contains("ARRAY") ? ExtractType(type) : type;
                // The prefix is matched on the upper-cased address, so lower-case input still maps
                // through _replacementType.
                string directAddress = Regex.Match(oldVariableAddress.ToUpper(), @"%[M|K]W|%K[D|F]").ToString();
                variablePrefix = directAddress;
                int value = int.Parse(Regex.Match(oldVariableAddress, @"\d+").ToString(), CultureInfo.InvariantCulture);

                if (_replacementType.ContainsKey(directAddress))
                {
                    variablePrefix = _replacementType[directAddress];
                }

                // Types missing from _variableGenerationCount, such as INT or STRING, return an
                // empty list. %KD11 with DINT gives %KW11 and %KW12, and %MW20 with DT gives %MW20
                // through %MW23.
                if (!string.IsNullOrEmpty(type) && _variableGenerationCount.ContainsKey(type.ToUpper()))
                {
                    var count = _variableGenerationCount[type.ToUpper()];
                    for (int i = 0; i < count; i++)
                    {
                        generatedVariableAddress.Add(variablePrefix + (value + i));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateVariableAddressToBeHandled", ex);
                throw;
            }

            return generatedVariableAddress;
        }

        /// <summary>
        /// Method to generate variable address to be handled.
        /// </summary>
        /// <param name="oldVariableAddress">The direct address of the variable.</param>
        /// <param name="type">The type of variable.</param>
        /// <param name="isMSBSet">Whether an extra word is needed for the most significant byte.</param>
        /// <returns>Generated addresses of the variable.</returns>
        [ExcludeFromCodeCoverage]
        private List<string> GenerateVariableAddressForString(string oldVariableAddress, string type, bool isMSBSet)
        {
            List<string> generatedVariableAddress = new List<string>();
            string variablePrefix = string.Empty;
            try
            {
                type = type.ToUpper().Contains("ARRAY") ? ExtractType(type) : type;
                // Takes the digits that follow a bracket, so STRING[20] gives 20.
                string count = Regex.Match(type, @"(?<=.*\[)\d+").ToString();
                int length = 0;
                // A missing or unparsable length leaves length at 0, which gives 8 words;
                // otherwise two characters go into each word, so STRING[20] gives 10 words, and an
                // odd length rounds up, so STRING[7] gives 4.
                int.TryParse(count, out length);
                int finalLength = length == 0 ? 8 : (length + 1) / 2;
                // An extra word is reserved when the most significant byte is set, so STRING[20]
                // with the flag set spans 11 consecutive words. An odd length already has room
                // for the shifted byte: STRING[7] with the flag set spans 4.
                if (isMSBSet && length % 2 == 0)
                {
                    finalLength++;
                }

                // Addresses run consecutively from the base number with the replaced prefix, so
                // %KD40 with STRING[7] gives %KW40 through %KW43.
                string directAddress = Regex.Match(oldVariableAddress.ToUpper(), @"%[M|K]W|%K[D|F]").ToString();
                variablePrefix = directAddress;
                int value = int.Parse(Regex.Match(oldVariableAddress, @"\d+").ToString(), CultureInfo.InvariantCulture);

                if (_replacementType.ContainsKey(directAddress))
                {
                    variablePrefix = _replacementType[directAddress];
                }
                
                for (int i = 0; i < finalLength; i++)
                {
                    generatedVariableAddress.Add(variablePrefix + (value + i));
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "GenerateVariableAddressToBeHandled", ex);
                throw;
            }

            return generatedVariableAddress;
        }

        /// <summary>
        /// Returns the element type of a one- or two-dimensional array declaration as the word
        /// after the bounds and the next word: ARRAY[0..9] OF DINT gives DINT, and ARRAY[0..1,0..3]
        /// OF INT gives INT. The bounds must contain no spaces and be followed by single whitespace
        /// characters around the middle word; otherwise the result is empty. Only word characters
        /// are taken, so an element type of STRING[20] yields STRING.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private string ExtractType(string type)
        {
            string variableType = null;
            try
            {
                string oneDim = Regex.Match(type, @"(?<=\w*\[\d+\.\.\d+\]\s\w*\s)\w*").ToString();
                string twoDim = Regex.Match(type, @"(?<=\w*\[\d+\.\.\d+\,\d+\.\.\d+\]\s\w*\s)\w*").ToString();
                variableType = oneDim == string.Empty ? twoDim : oneDim;
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("InitialValueHandler", "ExtractType", ex);
                throw;
            }

            return variableType;
        }

        /// <summary>
        /// Method to update data to the analysis report.
        /// </summary>
        private void UpdateAnalysisData()
        {
            // Reports the totals held by the model's variable instance data. Each category is sent
            // only when its count is positive, except the data structure counts, which are always
            // sent.
            AnalyzeHelper analyzeHelper = new AnalyzeHelper();
            IVariableInstancesData variableInstancesData = _unityModel.GetVariableInstancesData();
            if (variableInstancesData.SingleVariableCount > 0)
            {
                analyzeHelper.UpdateInitialValueDataForSingleVariables(variableInstancesData.SingleVariableCount);
            }

            if (variableInstancesData.OneDimensionVariableCount > 0)
            {
                analyzeHelper.UpdateInitialValueDataForOneDimensionalArray(variableInstancesData.OneDimensionVariableCount);
            }

            if (variableInstancesData.TwoDimensionVariableCount > 0 || variableInstancesData.AnyOtherTypeOfArray > 0)
            {
                analyzeHelper.UpdateInitialValueDataForTwoDimensionalArray(variableInstancesData.TwoDimensionVariableCount, variableInstancesData.AnyOtherTypeOfArray);
            }

            analyzeHelper.UpdateInitialValueDataForDataStructure(variableInstancesData.NonNestedDataStuctureCount, variableInstancesData.NonNestedDataStuctureCountWithArray, variableInstancesData.AnyOtherTypeOfDataStuctureCount);
            
            // These counters are non-zero only after an analysis run, because HandleKdKfElements
            // increments them only then.
            if (_kdEvenAddressCount > 0 || _kdOddAddressCount > 0 || _kfEvenAddressCount > 0 || _kfOddAddressCount > 0)
            {
                analyzeHelper.UpdateInitialValueDataForKdKfAddress(_kdEvenAddressCount, _kdOddAddressCount, _kfEvenAddressCount, _kfOddAddressCount);
            }
        }

    }
}
