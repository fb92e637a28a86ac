using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace UnityDataModel
{
    public class ElementaryVariablesData : IVariableInstancesData
    {
        #region Fields
        private static int _index;
        /// <summary>
        /// Reset to false at the start of every AscertainTheParentType call and set by
        /// DDTContainsADDTType, so it is only meaningful right after that call, where it chooses
        /// IsNotDefined over IsNestedDataStruct for a DDT holding a two-dimensional array member.
        /// </summary>
        private bool _isAddtTypeContaining2DArray;
        private XmlNode _dataBlock;
        /// <summary>
        /// Stays null until UpdateM580DataBlock is called; while null, CheckIsPresentInDataBlock
        /// returns false and UpdateUnityModel changes nothing.
        /// </summary>
        private XmlNode _M580DataBlock;
        /// <summary>
        /// Set by GenerateVariable when a multi-dimensional array has instance elements and read by
        /// the next UpdateAnalysisData call; it is cleared there only after such an element with an
        /// odd address has been counted.
        /// </summary>
        private bool _isMultiDimensionWithChildren;

        /// <summary>
        /// Set by GenerateVariable for a nested data structure with instance elements and cleared
        /// inside UpdateAnalysisDataForDataStructureNew once that method has looked at the
        /// structure's children.
        /// </summary>
        private bool _isNestedDataStructureChildren;

        /// <summary>
        /// HandleArrayType sets this before walking an array's children, and PopulateAddress clears
        /// it on its next call, so the first element reuses the starting address instead of
        /// stepping past it.
        /// </summary>
        bool isFirst = false;
        /// <summary>
        /// When true, PopulateAddress hands back the previous address unchanged and resets the
        /// flag.
        /// </summary>
        bool isDoubleType = false;

        /// <summary>
        /// Static, so its value is shared by every instance and survives between calls to
        /// UpdateIListNewInitialValueVariables.
        /// </summary>
        static int _iVar = 0;
        /// <summary>
        /// Result of the most recent UpdateIListNewInitialValueVariables call, paired with
        /// updatedTagName; CheckStatus returns both.
        /// </summary>
        bool status;
        string updatedTagName;
        #endregion

        #region Properties

        /// <summary>
        /// Holds every parsed variable whose parent type is not IsMultiDimensionArray,
        /// IsNestedDataStruct or IsNotDefined; the alignment and system bit/word passes iterate
        /// only this list.
        /// </summary>
        public IList<IVariable> UnityElmentaryVariables { get; private set; }

        /// <summary>
        /// Variables classified IsMultiDimensionArray; they get no child addresses from
        /// GenerateVariable.
        /// </summary>
        public IList<IVariable> UnityMultiDimensionVariables { get; private set; }

        /// <summary>
        /// Variables classified IsNestedDataStruct or IsNotDefined.
        /// </summary>
        public IList<IVariable> UnityNestedDataStructureVariables { get; private set; }

        /// <summary>
        /// UpdateVariablelist appends each new converter variable name here once; the list is
        /// created after the constructor's build steps, so those steps must not touch it.
        /// </summary>
        public List<string> DfbList { get; set; }
        public Dictionary<string, List<string>> DfbDictionary { get; set; }

        /// <summary>
        /// Outer key is the variable name, or "TagNotDefined" for unnamed variables; the inner
        /// dictionary counts how often each trimmed system bit address occurs under that name.
        /// </summary>
        public Dictionary<string, Dictionary<string, int>> SystemBitList { get; private set; }

        public Dictionary<string, Dictionary<string, int>> SystemWordList { get; private set; }

        /// <summary>
        /// Keyed by the direct address as passed in; UpdateKdkfList only admits %KD and %KF
        /// addresses and keeps the first entry per key.
        /// </summary>
        public Dictionary<String, IVariable> KdkfElmentaryVariables { get; set; }

        public List<IVariable> NewInitialValueVariables { get; set; }

        /// <summary>
        /// Step added to the previous element's address number when PopulateAddress and
        /// HandleStringXType lay out consecutive elements, looked up by the previous element's
        /// AddressType. For example, a REAL at %MW10 puts the next element at %MW12. A type missing
        /// from this table, such as EBOOL, gives -1, and then no step is taken.
        /// </summary>
        public Dictionary<string, double> ConstDictionary = new Dictionary<string, double>() {
            { "INT",1 },  { "UINT",1 },   {"BYTE",1 },  {"STRING",8 },  { "DT",4 }, { "BOOL" ,1 },
            { "DINT",2 },  {"REAL" ,2},  { "TOD",2 },  { "DATE",2}, {"string",1 },{ "WORD",1 },
            {"DWORD",2 }, {"UDINT",2 }, {"TIME",2 }
            };

        public Dictionary<string, int> ByteAllignmentDictionary = new Dictionary<string, int>() {
            { "INT",2 },  { "UINT",2 },   {"BYTE",1 },  {"STRING",16 },  { "DT",8 }, { "BOOL" ,1 },
            { "DINT",4 },  {"REAL" ,4},  { "TOD",4 },  {"WORD",2 },
            {"DWORD",2 }, {"UDINT",4 },{ "DATE",4 }, {"TIME",4 }
            };

        /// <summary>
        /// SizeIsLessThan16 checks exact, case-sensitive membership here; UpdateAnalysisData leaves
        /// basic variables of these types out of SingleVariableCount.
        /// </summary>
        public List<string> LessThan16 = new List<string>() {
            "INT","UINT",
            "BYTE",  "STRING",
            "BOOL" ,"string",
            "WORD", "EBOOL"
            };

        public IList<IVariable> NewAnimationTableOperatorScreenVariables { get; set; }

        /// <summary>
        /// This and the following counters are incremented by UpdateAnalysisData and
        /// UpdateAnalysisDataForDataStructureNew while the constructor parses the block; nothing in
        /// this class resets them.
        /// </summary>
        public int SingleVariableCount { get; set; }

        public int TwoDimensionVariableCount { get; set; }

        public int AnyOtherTypeOfArray { get; set; }

        public int OneDimensionVariableCount { get; set; }

        public int NonNestedDataStuctureCountWithArray { get; set; }

        public int NonNestedDataStuctureCount { get; set; }

        public int AnyOtherTypeOfDataStuctureCount { get; set; }


        /// <summary>
        /// Filled by BuildVariableListWhichNeedAlignmentCorrection from the elementary list.
        /// </summary>
        public IList<IVariable> UnityElmentaryVariablesNeedAlignmentCorrection { get; private set; }

        /// <summary>
        /// Entries keyed by an upper-cased address in OldVariableAddress;
        /// UpdateUnTaggedDirectDescriptorlist keeps one per address and
        /// GetUnTaggedMatchingDescriptor searches them.
        /// </summary>
        public IList<IVariable> UnityUnTaggedDirectDescriptors { get; private set; }

        /// <summary>
        /// Keyed by direct address; UpdateVariablelist skips a name already present, but
        /// Dictionary.Add still throws ArgumentException if the same direct address arrives with a
        /// different name.
        /// </summary>
        public Dictionary<string, IVariable> ConverterAddedVariables { get; private set; }

        /// <summary>
        /// Maps each trimmed located I/O address to a variable name, filled once by the
        /// constructor.
        /// </summary>
        public Dictionary<string, string> LocatedvariablesOfTopoAddress { get; private set; } = new Dictionary<string, string>();

        [ExcludeFromCodeCoverage]
        public Dictionary<string, IVariable> DFBAddedVariables { get; private set; }

        /// <summary>
        /// Names are unique case-insensitively after trimming, as enforced by
        /// AddIoScannerVariablelist.
        /// </summary>
        public List<IVariable> IoScannerVariableslist { get; private set; }

        /// <summary>
        /// Same uniqueness rule as the IO scanner list; ClearGeneratedVarsToBeAddedToDataBlock
        /// empties it.
        /// </summary>
        public List<IVariable> GeneratedVarsToBeAddedToDataBlock { get; private set; }

        /// <summary>
        /// Rebuilt by UpdateDdtVariableList; CheckIsADDTType and ContainsADdtType search it, so it
        /// must be filled before any variable is classified.
        /// </summary>
        public List<VariableInfo> DdtVariableList { get; private set; }

        /// <summary>
        /// Address cursor shared by PopulateAddress and HandleStringXType; an empty Address means
        /// no element has been placed yet, so the next one takes the given address as is.
        /// </summary>
        public IAddressInfo PreviousAddressInformation { get; set; }


        #endregion

        #region Constructor
        /// <summary>
        /// The construction order matters: the DDT list must exist before variables are classified,
        /// and the elementary list must exist before the alignment and system bit passes read it.
        /// </summary>
        public ElementaryVariablesData(XmlNode xmlNode, XmlNodeList ddtSourcelist)
        {
            UnityElmentaryVariables = new List<IVariable>();

            SystemBitList = new Dictionary<string, Dictionary<string, int>>();

            SystemWordList = new Dictionary<string, Dictionary<string, int>>();

            KdkfElmentaryVariables = new Dictionary<string, IVariable>();

            UnityElmentaryVariablesNeedAlignmentCorrection = new List<IVariable>();

            UnityUnTaggedDirectDescriptors = new List<IVariable>();

            ConverterAddedVariables = new Dictionary<string, IVariable>();

            // Set before BuildVariableList because address layout inside GenerateVariable reads
            // PreviousAddressInformation.Address.
            PreviousAddressInformation = new AddressInfo(string.Empty, "NOT DEFINED", false, false);

            NewInitialValueVariables = new List<IVariable>();

            NewAnimationTableOperatorScreenVariables = new List<IVariable>();

            UnityMultiDimensionVariables = new List<IVariable>();

            UnityNestedDataStructureVariables = new List<IVariable>();

            // Fills DdtVariableList first, since every CheckIsADDTType call in BuildVariableList
            // searches it.
            UpdateDdtVariableList(ddtSourcelist);
            BuildVariableList(xmlNode);

            // Both passes iterate UnityElmentaryVariables, so they only see results after
            // BuildVariableList has run.
            BuildVariableListWhichNeedAlignmentCorrection(xmlNode, ddtSourcelist);
            BuildVariableListForSystemBits(xmlNode);

            // Created after the build steps; none of those steps touches these lists.
            IoScannerVariableslist = new List<IVariable>();

            GeneratedVarsToBeAddedToDataBlock = new List<IVariable>();

            _dataBlock = xmlNode;

            // DfbList and DfbDictionary are only used by later public calls, so creating them here
            // is enough.
            DfbList = new List<string>();

            DfbDictionary = new Dictionary<string, List<string>>();

            // Scans the same block node again, this time for located I/O variables.
            FindAllLocatedvariablesOfTopoAddress(_dataBlock);

        }

        /// <summary>
        /// Keeps direct children whose trimmed topologicalAddress has one of four shapes and whose
        /// typeName starts with INT, BOOL or EBOOL, case-insensitively. The four shapes are a
        /// backslash rack path such as %I\1.0\2.3.4, a dotted address such as %IW0.3.5 with an
        /// optional trailing .0, a module error such as %I0.3.MOD.ERR, or a channel error such as
        /// %I0.3.2.ERR.
        /// </summary>
        private void FindAllLocatedvariablesOfTopoAddress(XmlNode dataBlock)
        {
            var nodes = dataBlock?.ChildNodes
            ?.OfType<XmlNode>()
            .Where(c => (c.Attributes.GetNamedItem("topologicalAddress") != null
            && (Regex.IsMatch(c.Attributes.GetNamedItem("topologicalAddress")?.Value.Trim(), @"^%Q\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$|^%I\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$|^%QW\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$|^%IW\\\d+\.\d+\\\d+\.\d+\.\d+(\.0)?$", RegexOptions.IgnoreCase)
            || Regex.IsMatch(c.Attributes.GetNamedItem("topologicalAddress")?.Value.Trim(), @"^%Q\d+\.\d+\.\d+(\.0)?$|^%I\d+\.\d+\.\d+(\.0)?$|^%QW\d+\.\d+\.\d+(\.0)?$|^%IW\d+\.\d+\.\d+(\.0)?$", RegexOptions.IgnoreCase)
            || Regex.IsMatch(c.Attributes.GetNamedItem("topologicalAddress")?.Value.Trim(), @"^%I\d+\.\d+\.MOD.ERR", RegexOptions.IgnoreCase)
            || Regex.IsMatch(c.Attributes.GetNamedItem("topologicalAddress")?.Value.Trim(), @"^%I\d+\.\d+\.\d+\.ERR", RegexOptions.IgnoreCase))) && Regex.IsMatch(c.Attributes.GetNamedItem("typeName")?.Value.Trim(), @"^INT|^BOOL|^EBOOL", RegexOptions.IgnoreCase))?.ToList();


            // dataBlock is null, so the null-conditional chain yields null.
            if (nodes == null)
            {
                return;
            }
            foreach (var node in nodes)
            {
                // The key is trimmed once here and again before it is added, so the keys stored
                // and looked up always match.
                var topologicalAddress = node.Attributes?.GetNamedItem("topologicalAddress")?.Value?.Trim();
                var nameItem = node.Attributes?.GetNamedItem("name");
                var name = string.Empty;

                // Without braces, only the assignment depends on nameItem; the address check below
                // runs for every node, using an empty name when there is no name attribute.
                if (nameItem != null)
                    name = nameItem.Value;

                    // The first name recorded for an address wins, unless it was empty. Keys are
                    // trimmed before they are checked and added.
                    if(!string.IsNullOrEmpty(topologicalAddress))
                    if (!LocatedvariablesOfTopoAddress.ContainsKey(topologicalAddress))
                    {
                        LocatedvariablesOfTopoAddress.Add(topologicalAddress.Trim(), name.Trim());
                    }
                    else
                    if (LocatedvariablesOfTopoAddress[topologicalAddress] == string.Empty && name != string.Empty)
                    {
                        LocatedvariablesOfTopoAddress[topologicalAddress] = name;
                    }

            }
           }

        /// <summary>
        /// A null or empty list gives an empty DdtVariableList, so every later DDT lookup returns
        /// null and all types are treated as inline.
        /// </summary>
        private void UpdateDdtVariableList(XmlNodeList xmlNodeList)
        {
            DdtVariableList = new List<VariableInfo>();

            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                foreach (XmlNode node in xmlNodeList)
                {
                    if (node.Attributes != null && node.Attributes.Count > 0)
                    {
                        var varInfo = UpdateDDTData(node);
                        DdtVariableList.Add(varInfo);
                    }
                }
            }
        }

        /// <summary>
        /// The DDTName goes into the first VariableInfo constructor slot, the same slot
        /// CreateVariableInfo uses for a name, which is why CheckIsADDTType can match type names
        /// against ddt.Name.
        /// </summary>
        private VariableInfo UpdateDDTData(XmlNode node)
        {
            VariableInfo variableInfo = null;

            if (node != null && node.Attributes != null && node.Attributes.Count > 0 && node.Attributes != null)
            {
                string variableName = null;
                string variableType = null;

                if (node.Attributes["DDTName"] != null)
                {
                    variableType = node.Attributes["DDTName"]?.Value;
                }

                variableInfo = new VariableInfo(variableType, string.Empty, string.Empty, string.Empty, variableName, string.Empty, ParentDataType.IsBasicType, null);

                XmlNode arrayNode = node.SelectSingleNode("./array");
                XmlNodeList structNodes = node.SelectNodes("structure/variables");

                // A definition with structure members is marked STRUCT even if it also has an
                // array node; otherwise an array node marks it ARRAY, and other definitions keep
                // the type they were constructed with.
                if (structNodes != null && structNodes.Count > 0)
                {
                    variableInfo.OldVariableDataType = "STRUCT";

                    foreach (XmlNode structNode in structNodes)
                    {
                        variableInfo.BuildChildList(structNode);
                    }
                }
                else if (arrayNode != null)
                {
                    variableInfo.OldVariableDataType = "ARRAY";

                    variableInfo.BuildArrayType(arrayNode);
                }
            }
            return variableInfo;
        }


        /// <summary>
        /// Tallies system bit and system word addresses per variable name from the elementary list;
        /// it is a no-op without a node because the address patterns come from the node's owner
        /// document.
        /// </summary>
        public void BuildVariableListForSystemBits(XmlNode xmlNode)
        {
            if (xmlNode == null)
            {
                return;
            }

            // Dictionary.Add throws on a second call, so this method runs once per instance, as
            // the constructor does.
            SystemBitList.Add("TagNotDefined", new Dictionary<string, int>());
            SystemWordList.Add("TagNotDefined", new Dictionary<string, int>());

            foreach (var variableInfo in UnityElmentaryVariables)
            {
                var address = variableInfo.OldVariableAddress;
                if (address != null)
                {
                    address = address.Trim();
                    // The pattern is rebuilt for every variable from the project type; an empty
                    // pattern, returned for unrecognized project types, matches every address, so
                    // every address is then counted as both a system bit and a system word.
                    if (Regex.IsMatch(address, RegExForSystemBitAddressMatch(xmlNode), RegexOptions.IgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(variableInfo.Name))
                        {
                            if (!SystemBitList.ContainsKey(variableInfo.Name))
                            {
                                SystemBitList.Add(variableInfo.Name, new Dictionary<string, int>());

                                SystemBitList[variableInfo.Name].Add(address, 1);
                            }
                            else
                            {
                                // For a name seen before, the inner dictionary is indexed
                                // directly, so the address must already be present under that name
                                // or KeyNotFoundException is thrown.
                                SystemBitList[variableInfo.Name][address]++;
                            }
                        }
                        else //if no name is provided for a system bit, then SystemBitList["TagNotDefined"] is used.
                        {
                            // Dictionary.Add here throws if two unnamed variables share the same
                            // system bit address.
                            SystemBitList["TagNotDefined"].Add(address, 1);
                        }
                    }

                    // Example: "%SW50" and "%SW50.3" both match the word pattern, and neither
                    // matches the bit pattern, which needs digits right after %S.
                    if (Regex.IsMatch(address, RegExForSystemWordAddressMatch(xmlNode), RegexOptions.IgnoreCase))
                    {
                        if (!string.IsNullOrEmpty(variableInfo.Name))
                        {
                            if (!SystemWordList.ContainsKey(variableInfo.Name))
                            {
                                SystemWordList.Add(variableInfo.Name, new Dictionary<string, int>());

                                SystemWordList[variableInfo.Name].Add(address, 1);
                            }
                            else
                            {
                                SystemWordList[variableInfo.Name][address]++;
                            }
                        }
                        else //if no name is provided for a system word, then SystemWordList["TagNotDefined"] is used.
                        {
                            SystemWordList["TagNotDefined"].Add(address, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one IO scanner variable with an empty value and comment, unless one with the same
        /// trimmed name already exists; the stored name is not trimmed.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void AddIoScannerVariablelist(
         string variableName,
         string oldvariableType,
         string newvariableType,
         string variableAddress
        )
        {
            var value = string.Empty;
            var comment = string.Empty;

            // The comparison ignores case and trims only the incoming name.
            if (IoScannerVariableslist.Any((ioScannerVariable) => ioScannerVariable.Name.Equals(variableName.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                //object already present, nothing more to do.
                return;
            }

            IoScannerVariableslist.Add(new VariableInfo(variableName, oldvariableType, newvariableType, value, variableAddress, comment, ParentDataType.IsBasicType, null));
        }

        /// <summary>
        /// Same duplicate rule as AddIoScannerVariablelist, but the caller can supply a comment.
        /// </summary>
        public void AddGeneratedOutputVarsToVariablelist(
         string variableName,
         string oldvariableType,
         string newvariableType,
         string variableAddress,
         string comment = ""
        )
        {
            var value = string.Empty;

            if (GeneratedVarsToBeAddedToDataBlock.Any((generatedVar) => generatedVar.Name.Equals(variableName.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                //object already present, nothing more to do.
                return;
            }

            GeneratedVarsToBeAddedToDataBlock.Add(new VariableInfo(variableName, oldvariableType, newvariableType, value, variableAddress, comment, ParentDataType.IsBasicType, null));
        }

        //remove all the variables which are indentified for dataBlock variable addittion
        public void ClearGeneratedVarsToBeAddedToDataBlock()
        {
            GeneratedVarsToBeAddedToDataBlock.Clear();
        }


        /// <summary>
        /// Collects elementary variables whose address parity or members suggest a double-word
        /// alignment problem; it needs both the block node, for the project type, and the DDT
        /// source list, and otherwise does nothing.
        /// </summary>
        public void BuildVariableListWhichNeedAlignmentCorrection(XmlNode xmlNode, XmlNodeList ddtSourcelist)
        {
            if (xmlNode == null || ddtSourcelist == null)
            {
                return;
            }

            foreach (var variableInfo in UnityElmentaryVariables)
            {
                // For struct variables, only the presence of an address and any double-word member
                // matters, not the parity of the address.
                if (variableInfo.ParentVariableDataType == ParentDataType.IsStruct)
                {
                    //for Initial value variable
                    if (!string.IsNullOrEmpty(variableInfo.OldVariableAddress) && VerifyElementsContainDoubleWord(variableInfo))
                    {
                        UnityElmentaryVariablesNeedAlignmentCorrection.Add(variableInfo);
                    }
                }
                else
                {
                    var address = variableInfo.OldVariableAddress;
                    if (!string.IsNullOrEmpty(address))
                    {
                        address = address.Trim();
                        // Matches %MW or %KW addresses, plus %IW for the second recognized project
                        // type; unrecognized project types give an empty pattern, which matches
                        // any address.
                        if (Regex.IsMatch(address, RegExForVarAddressMatch(xmlNode), RegexOptions.IgnoreCase))
                        {
                            // Keeps the trailing digit run; example: "%MW11" gives "11", and
                            // TryParse leaves 0 if there is none.
                            address = Regex.Match(address, @"(\d+)$", RegexOptions.IgnoreCase).ToString();
                            int nsize = 0; int.TryParse(address, out nsize);

                            // An odd word number with a supported double-word type is listed once;
                            // example: a DINT at %MW11 is added, while a DINT at %MW12 is not.
                            if (address.Length > 0 && nsize % 2 != 0 && CheckForSupportedDataType(variableInfo)
                                && !UnityElmentaryVariablesNeedAlignmentCorrection.Contains(variableInfo)
                                )
                            {
                                UnityElmentaryVariablesNeedAlignmentCorrection.Add(variableInfo);
                            }
                        }
                    }
                }


            }
        }


        //return TRUE if Double Word is present
        private bool VerifyElementsContainDoubleWord(IVariable unityElmentaryVariable)
        {
            // Returns true when any child's new type contains one of the double-word type names;
            // the checks are substring matches, so a child typed "ARRAY[0..3] OF REAL" also
            // counts.
            var status = false;
            var variables = unityElmentaryVariable.Children;

            foreach (var variable in variables)
            {
                if (
                        variable.NewVariableDataType.Contains("DINT") ||
                        variable.NewVariableDataType.Contains("DWORD") ||
                        variable.NewVariableDataType.Contains("UDINT") ||
                        variable.NewVariableDataType.Contains("REAL") ||
                        variable.NewVariableDataType.Contains("DATE") ||
                        variable.NewVariableDataType.Contains("TIME") ||
                        variable.NewVariableDataType.Contains("TOD") ||
                        variable.NewVariableDataType.Contains("DT")
                    )
                {
                    status = true;
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Like VerifyElementsContainDoubleWord, but also looks one level into array DDTs named as
        /// an array's element type.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private bool VerifyElementsContainDoubleWordNew(IVariable unityElmentaryVariable)
        {
            var status = false;
            var variables = unityElmentaryVariable.Children;
            string addtTypeWithArray = string.Empty;
            foreach (var variable in variables)
            {
                // The lookbehind skips "ARRAY[bounds] OF " and captures the element type name;
                // example: "ARRAY[0..3] OF Row" gives "Row".
                var name = Regex.Match(variable.NewVariableDataType, @"(?<=\w+\[.+]\s\w+\s+)\w*", RegexOptions.IgnoreCase).ToString();
                if (
                        variable.NewVariableDataType.Contains("DINT") ||
                        variable.NewVariableDataType.Contains("DWORD") ||
                        variable.NewVariableDataType.Contains("UDINT") ||
                        variable.NewVariableDataType.Contains("REAL") ||
                        variable.NewVariableDataType.Contains("DATE") ||
                        variable.NewVariableDataType.Contains("TIME") ||
                        variable.NewVariableDataType.Contains("TOD") ||
                        variable.NewVariableDataType.Contains("DT")
                       )
                {
                    status = true;
                    break;
                }

                // The loop stops at the first child whose type names an element type, so later
                // children are not examined.
                if (!string.IsNullOrEmpty(name))
                {
                    var addtType = CheckIsADDTType(name);
                    if (addtType != null && addtType.OldVariableDataType.Equals("array",StringComparison.CurrentCultureIgnoreCase))
                    {
                        addtTypeWithArray = Regex.Match(addtType.Children[0].OldVariableDataType, @"(?<=\w+\[.+]\s\w+\s+)\w*", RegexOptions.IgnoreCase).ToString();
                    }

                    // If that element type is not an array DDT, addtTypeWithArray stays empty and
                    // the result is false.
                    status = addtTypeWithArray.Contains("DINT") ||
                        addtTypeWithArray.Contains("DWORD") ||
                        addtTypeWithArray.Contains("UDINT") ||
                        addtTypeWithArray.Contains("REAL") ||
                        addtTypeWithArray.Contains("DATE") ||
                        addtTypeWithArray.Contains("TIME") ||
                        addtTypeWithArray.Contains("TOD") ||
                        addtTypeWithArray.Contains("DT");
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Chooses the address pattern from the project type read from the owner document; any
        /// other project type yields an empty pattern, which Regex.IsMatch treats as a match for
        /// every input.
        /// </summary>
        private string RegExForVarAddressMatch(XmlNode xmlNode)
        {
            var genInfo = new GeneralInformation((xmlNode.OwnerDocument));

            if (genInfo.PlcInfo.ProjectType.Equals("Premium"))
            {
                return @"%[M|K]W(\d+)$";

            }
            else if (genInfo.PlcInfo.ProjectType.Equals("Quantum"))
            {
                return @"%[M|K|I]W(\d+)$";
            }
            else return "";
        }

        /// <summary>
        /// Both recognized project types use the same system bit pattern: %S followed by a trailing
        /// digit run, with no start anchor.
        /// </summary>
        private string RegExForSystemBitAddressMatch(XmlNode xmlNode)
        {
            var genInfo = new GeneralInformation((xmlNode.OwnerDocument));

            if (genInfo.PlcInfo.ProjectType.Equals("Premium"))
            {
                return @"%[S](\d+)$";

            }
            else if (genInfo.PlcInfo.ProjectType.Equals("Quantum"))
            {
                return @"%[S](\d+)$";
            }
            else return "";
        }

        /// <summary>
        /// Accepts a system word number with an optional single-digit bit suffix after a dot.
        /// </summary>
        private string RegExForSystemWordAddressMatch(XmlNode xmlNode)
        {
            var genInfo = new GeneralInformation((xmlNode.OwnerDocument));

            if (genInfo.PlcInfo.ProjectType.Equals("Premium"))
            {
                return @"%SW(\d+)(\.\d)?$";

            }
            else if (genInfo.PlcInfo.ProjectType.Equals("Quantum"))
            {
                return @"%SW(\d+)(\.\d)?$";
            }
            else return "";
        }



        /// <summary>
        /// True for the double-word types DATE, DINT, DT, DWORD, TIME, TOD, UDINT and REAL, on
        /// their own or as one- or two-dimensional array elements.
        /// </summary>
        private bool CheckForSupportedDataType(IVariable unityElementaryVariable)
        {
            // Spaces are removed first, so "ARRAY[0..9] OF REAL" is tested as "ARRAY[0..9]OFREAL",
            // which matches the one-dimensional REAL pattern.
            var isStringMatch = unityElementaryVariable.NewVariableDataType.Replace(" ", string.Empty);

            //for simple variables
            if (Regex.IsMatch(isStringMatch, @"^DATE$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFDATE$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDATE$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^DINT$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFDINT$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDINT$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^DT$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFDT$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+..\d+,\d+..\d+]OFDT$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^DWORD$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFDWORD$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFDWORD$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^TIME$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFTIME$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFTIME$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^TOD$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFTOD", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFTOD$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^UDINT$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFUDINT$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFUDINT$", RegexOptions.IgnoreCase) ||

                Regex.IsMatch(isStringMatch, @"^REAL$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+]OFREAL$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(isStringMatch, @"^ARRAY\[\d+.{2,}\d+,\d+.{2,}\d+]OFREAL$", RegexOptions.IgnoreCase)
                )
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// This returs a list of xml file from the dictionary-variables that is added duing the course of execution
        /// <see cref="ConverterAddedVariables"/>
        /// </summary>
        /// <returns></returns>
        public IList<string> BuildXmlStringsForAddedVariables()
        {
            // The output order is converter-added variables, then IO scanner variables, then
            // generated output variables; OfType drops any entry that is not a VariableInfo.
            var result = ConverterAddedVariables.Values.OfType<VariableInfo>().Select(variableInfo => variableInfo.GetXmlString()).ToList();

            result.AddRange(IoScannerVariableslist.OfType<VariableInfo>().Select(variableInfo => variableInfo.GetXmlString()).ToList());

            result.AddRange(GeneratedVarsToBeAddedToDataBlock.OfType<VariableInfo>().Select(variableInfo => variableInfo.GetXmlString()).ToList());

            return result;
        }

        [ExcludeFromCodeCoverage]
        public void AddNewGeneratedVariables()
        {
        }

        /// <summary>
        /// this function build xml string for iv variables 
        /// <see cref="NewInitialValueVariables"/>
        /// </summary>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        public IList<string> BuildXmlStringsForIvVariables()
        {
            return NewInitialValueVariables.OfType<VariableInfo>().Select(variableInfo => variableInfo.GetXmlString()).ToList();
        }

        public IList<string> BuildXmlStringsForAnimationTableOperatorScreensVariables()
        {
            return NewAnimationTableOperatorScreenVariables.OfType<VariableInfo>().Select(variableInfo => variableInfo.GetXmlString()).ToList();
        }


        public List<string> GetNewDfbListfromConverterAddedVariables()
        {
            // Returns each distinct new data type of the converter-added variables once, in
            // first-seen order.
            return ConverterAddedVariables.Values.OfType<VariableInfo>().Select(variableInfo => variableInfo.NewVariableDataType).Distinct().ToList();
        }

        /// <summary>
        /// Clears the per-run collections; IoScannerVariableslist,
        /// GeneratedVarsToBeAddedToDataBlock, DfbList and KdkfElmentaryVariables keep their
        /// contents.
        /// </summary>
        public void ResetConverterVariableslist()
        {
            ConverterAddedVariables.Clear();
            UnityUnTaggedDirectDescriptors.Clear();
            DfbDictionary.Clear();
            NewInitialValueVariables.Clear();
            NewAnimationTableOperatorScreenVariables.Clear();
        }

        [ExcludeFromCodeCoverage]
        public IList<string> BuildXmlStringsForUnityVariables()
        {
            return UnityElmentaryVariables.OfType<VariableInfo>().Select(variableInfo => variableInfo.GetXmlString()).ToList();
        }

        /// <summary>
        /// Parses each direct "variables" child and routes it to exactly one of the three lists by
        /// its ParentVariableDataType.
        /// </summary>
        private void BuildVariableList(XmlNode xmlNode)
        {
            if (xmlNode == null)
            {
                return;
            }

            XmlNodeList nodeList = xmlNode.SelectNodes("variables");
            if (nodeList != null)
                foreach (XmlNode node in nodeList)
                {
                    var variableInfo = GenerateVariable(node);
                    if (variableInfo != null)
                    {
                        // The elementary list takes every classification except the three handled
                        // by the lists below.
                        if (variableInfo?.ParentVariableDataType != ParentDataType.IsMultiDimensionArray &&
                                variableInfo?.ParentVariableDataType != ParentDataType.IsNestedDataStruct &&
                                variableInfo?.ParentVariableDataType != ParentDataType.IsNotDefined)
                        {
                            UnityElmentaryVariables.Add(variableInfo);
                        }

                        if (variableInfo != null && variableInfo.ParentVariableDataType == ParentDataType.IsMultiDimensionArray)
                        {
                            UnityMultiDimensionVariables.Add(variableInfo);
                        }

                        // IsNotDefined variables share the nested list with nested data
                        // structures.
                        if (variableInfo.ParentVariableDataType == ParentDataType.IsNestedDataStruct ||
                            variableInfo.ParentVariableDataType == ParentDataType.IsNotDefined)
                        {
                            UnityNestedDataStructureVariables.Add(variableInfo);
                        }

                    }
                }
        }

        /// <summary>
        /// Builds one VariableInfo from a variables element: it reads the name, type, address,
        /// comment and initial value, classifies the type, fills children from the DDT definition
        /// or array bounds, then from instanceElementDesc nodes, updates the analysis counters and
        /// lays out child addresses. It returns null only when the node or its attributes are null.
        /// </summary>
        private VariableInfo GenerateVariable(XmlNode node)
        {
            var parentType = ParentDataType.IsBasicType;
            VariableInfo variableInfo = null;
            bool isATwoDimArray = false;
            var type = string.Empty;

            var addtComplexType = new VariableInfo(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, ParentDataType.IsBasicType, null);

            int xlSizeArray = 0;
            int xhSizeArray = 0;
            int ylSizeArray = 0;
            int yhSizeArray = 0;


            if (node?.Attributes != null)
            {
                string variableName = null;
                string variableType = null;
                string variableValue = string.Empty;
                string variableAddress = null;
                string variableComment = string.Empty;
                string dataTypeName = string.Empty;

                if (node.Attributes["name"] != null)
                {
                    variableName = node.Attributes["name"].Value;
                }

                // typeName can be missing, in which case classification and DDT lookup are skipped
                // and the variable stays IsBasicType.
                dataTypeName = node?.Attributes["typeName"]?.Value;
                variableType = dataTypeName;

                if (node.Attributes["topologicalAddress"] != null)
                {
                    variableAddress = node.Attributes["topologicalAddress"].Value;
                }


                XmlNode commentNode = node.SelectSingleNode("./comment");
                if (commentNode != null)
                {
                    // The comment is wrapped in block comment markers with a trailing space;
                    // example: "Pump on" becomes "(*Pump on*) ".
                    variableComment = "(*" + commentNode.InnerXml + "*) ";
                }


                XmlNode variableInInitNode = node.SelectSingleNode("./variableInit");
                if (variableInInitNode != null && variableInInitNode.Attributes != null)
                {
                    variableValue = variableInInitNode.Attributes["value"].Value;
                }



                if (dataTypeName != null)
                {
                    // The classification decides every later branch in this method and which list
                    // BuildVariableList puts the result in.
                    parentType = AscertainTheParentType(dataTypeName);
                }

                // Both named array kinds get a flattened type string from SimplifyDdtInformation,
                // which can be empty when the shapes don't match.
                if (parentType == ParentDataType.Is2DNamed)
                {
                    variableType = SimplifyDdtInformation(dataTypeName);
                }
                else if (parentType == ParentDataType.IsNamedType)
                {
                    variableType = SimplifyDdtInformation(dataTypeName);
                }


                if (dataTypeName != null)
                {
                    addtComplexType = CheckIsADDTType(dataTypeName);
                }

                if (addtComplexType != null)
                {
                    // When the type name is itself a DDT, this overrides the simplified type: an
                    // array DDT contributes its first child's array declaration, and any other DDT
                    // keeps the raw type name.
                    variableType = addtComplexType.OldVariableDataType.Contains("ARRAY") ? addtComplexType.Children[0].OldVariableDataType : dataTypeName;

                }

                // The old type is always the raw typeName, and the new type is the resolved one.
                variableInfo = new VariableInfo(variableName, dataTypeName, variableType, variableValue, variableAddress, variableComment, parentType, null);

                // Struct children come from the DDT's member list; isATwoDimArray is always set to
                // false by that call.
                if (addtComplexType != null && parentType == ParentDataType.IsStruct)
                {
                    UpdateChildListWithInstanceInformation(variableInfo, addtComplexType, out isATwoDimArray);
                }

                // The first dimension's bounds go into the y variables and the second's into the x
                // variables, so the outer child list runs over the first dimension; example:
                // "ARRAY[0..2,0..3] OF INT" gives 3 rows of 4 children.
                if (parentType == ParentDataType.Is2DArray || (parentType == ParentDataType.Is2DNamedArray && addtComplexType != null))
                {
                    xlSizeArray = 0;
                    xhSizeArray = 0;
                    var arrayCheck = CheckIsADDTType(dataTypeName);

                    // For an array DDT, the bounds come from its first child's declaration rather
                    // than from the DDT name.
                    type = arrayCheck != null ? arrayCheck.Children[0].OldVariableDataType : dataTypeName;

                    if (type != null && type.ToUpper().Contains("ARRAY"))
                    {
                        VerifyDimensionOfTwoDimArray(type, out ylSizeArray, out yhSizeArray, out xlSizeArray, out xhSizeArray);
                    }

                    UpdateTwoDimensionalChildListWithInstanceInformationNew(variableInfo, ylSizeArray, yhSizeArray, xlSizeArray, xhSizeArray);
                    isATwoDimArray = true;
                }

                if (parentType == ParentDataType.Is2DNamed)
                {
                    type = variableInfo?.NewVariableDataType;

                    if (type != null && type.ToUpper().Contains("ARRAY"))
                    {
                        VerifyDimensionOfTwoDimArray(type, out ylSizeArray, out yhSizeArray, out xlSizeArray, out xhSizeArray);
                    }
                    if (variableInfo != null)
                        UpdateTwoDimensionalChildListWithInstanceInformationNew(variableInfo, ylSizeArray, yhSizeArray, xlSizeArray, xhSizeArray);
                    isATwoDimArray = true;
                }

                // Only the high bound plus one is passed on as the element count; example: a DDT
                // wrapping "ARRAY[0..9] OF INT" gets children "0" to "9".
                if (parentType == ParentDataType.IsNamedType)
                {
                    xlSizeArray = 0;
                    xhSizeArray = 0;

                    if (addtComplexType != null)
                    {
                        type = addtComplexType.Children[0].OldVariableDataType;
                    }

                    VerifyDimensionOfArray(type, out xlSizeArray, out xhSizeArray);

                    UpdateOneDimensionalArrayForNamedType(variableInfo, addtComplexType, xhSizeArray);
                }

                // For an inline array, type is the raw typeName; example: "ARRAY[1..5] OF INT"
                // gives an upper value of 6, and UpdateOneDimensionalArrayForExplicitType starts
                // at the low bound 1, giving children "1" to "5".
                if (parentType == ParentDataType.IsExplicitArray)
                {
                    xlSizeArray = xhSizeArray = 0;
                    if (addtComplexType == null)
                    {
                        type = dataTypeName;
                    }

                    if (type != null)
                    {
                        VerifyDimensionOfArray(type, out xlSizeArray, out xhSizeArray);
                    }

                    UpdateOneDimensionalArrayForExplicitType(variableInfo, type, xhSizeArray);
                }

                // Instance elements carry per-element initial values; which VariableInfo builder
                // consumes them depends on the classification.
                XmlNodeList elementNodes = node.SelectNodes("./instanceElementDesc");
                if (elementNodes != null && elementNodes.Count != 0 && variableInfo.ParentVariableDataType == ParentDataType.IsStruct)
                {
                    foreach (XmlNode instanceElement in elementNodes)
                    {
                        variableInfo.BuildChildListForVariableInstance(instanceElement, variableInfo);
                    }
                }

                if (elementNodes != null && elementNodes.Count != 0 && variableInfo.ParentVariableDataType == ParentDataType.IsExplicitArray)
                {
                    foreach (XmlNode instanceElement in elementNodes)
                    {
                        variableInfo.BuildChildListForOneDimensionArray(instanceElement, variableInfo);
                    }
                }
                if (elementNodes != null && elementNodes.Count != 0 && variableInfo.ParentVariableDataType == ParentDataType.IsNamedType)
                {
                    foreach (XmlNode instanceElement in elementNodes)
                    {
                        variableInfo.BuildChildListForOneDimensionArray(instanceElement, variableInfo);
                    }
                }

                // Runs for every two-dimensional kind handled above, because each of those
                // branches sets isATwoDimArray.
                if (elementNodes != null && elementNodes.Count > 0 && isATwoDimArray == true)
                {
                    foreach (XmlNode instanceElement in elementNodes)
                    {
                        variableInfo?.BuildChildListForVariableInstanceForTwoDType(instanceElement, variableInfo);
                    }

                }

                // The flag is read by UpdateAnalysisData a few lines below.
                if (elementNodes != null && elementNodes.Count > 0 && parentType == ParentDataType.IsMultiDimensionArray)
                {
                    _isMultiDimensionWithChildren = true;
                }

                if (elementNodes != null && elementNodes.Count > 0 && parentType == ParentDataType.IsNestedDataStruct)
                {
                    _isNestedDataStructureChildren = true;
                }

                if (variableInfo != null)
                    UpdateAnalysisData(variableInfo, elementNodes);
            }

            // The cursor is reset for every variable, so each variable's child addresses start
            // from its own topological address.
            PreviousAddressInformation = new AddressInfo(string.Empty, "NOT DEFINED", false, false);

            // Multi-dimensional, nested and undefined variables, and variables without an address,
            // get no child address layout.
            switch (parentType)
            {
                case ParentDataType.IsMultiDimensionArray:
                case ParentDataType.IsNestedDataStruct:
                    break;

                default:
                    if (parentType != ParentDataType.IsNotDefined)
                        if (variableInfo?.OldVariableAddress != null)
                            HandleBasicDataType(variableInfo, variableInfo.OldVariableDataType, variableInfo.OldVariableAddress);
                    break;
            }
            return variableInfo;
        }

        /// <summary>
        /// Counts this variable in one analysis counter when its address word number is odd or its
        /// instance elements carry initial values; unnamed or unaddressed variables are ignored.
        /// </summary>
        private void UpdateAnalysisData(VariableInfo element, XmlNodeList instanceElements)
        {
            ParentDataType parentType = ParentDataType.IsNotDefined;

            if (!string.IsNullOrEmpty(element.Name) && !string.IsNullOrEmpty(element.OldVariableAddress))
            {
                // Parity of the first digit run in the address; example: "%MW13" gives 1. An
                // address with no digits makes Int32.Parse throw FormatException.
                var status = Int32.Parse(Regex.Match(element.OldVariableAddress, @"\d+").ToString(), CultureInfo.InvariantCulture) % 2;
                int haveInitialValue = InstanceElementsHaveInitialValue(instanceElements);

                parentType = element.ParentVariableDataType;

                // Odd-addressed basic variables stop here; only those with a value and a type
                // outside LessThan16 are counted, such as a DINT at %MW13 with value 5.
                if (status == 1 && parentType == ParentDataType.IsBasicType)
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        if (!SizeIsLessThan16(element.OldVariableDataType))
                        {
                            SingleVariableCount += 1;
                        }
                    }

                    return;
                }

                // Either any instance element has a non-empty value, or a multi-dimensional array
                // with children was just parsed.
                if (haveInitialValue > 0 || _isMultiDimensionWithChildren)
                {
                    if (parentType != ParentDataType.IsStruct)
                    {
                        // Only odd-addressed non-struct variables with a double-word element type,
                        // or a pending multi-dimensional flag, are counted, and each goes to
                        // exactly one of the three array counters.
                        if (status == 1)
                        {
                            if (IsAWordTypeArrayWithInitialValue(element) || _isMultiDimensionWithChildren)
                            {

                                if (parentType == ParentDataType.Is2DArray ||
                                    parentType == ParentDataType.Is2DNamed ||
                                    parentType == ParentDataType.Is2DNamedArray)
                                {
                                    TwoDimensionVariableCount += 1;
                                    return;
                                }

                                if (parentType == ParentDataType.IsMultiDimensionArray)
                                {
                                    AnyOtherTypeOfArray += 1;
                                    _isMultiDimensionWithChildren = false;
                                    return;
                                }

                                if (parentType == ParentDataType.IsExplicitArray ||
                                    parentType == ParentDataType.IsNamedType)
                                {
                                    OneDimensionVariableCount += 1;
                                }
                            }
                        }
                    }

                    // Reached for structs and nested structures whether or not an array counter
                    // was updated above, since only the first two array kinds return early.
                    if (parentType == ParentDataType.IsStruct ||
                        parentType == ParentDataType.IsNestedDataStruct)
                    {
                        UpdateAnalysisDataForDataStructureNew(element, instanceElements);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if the element's own new type contains a double-word type name, and
        /// otherwise checks the element type of an array DDT named in that type, as
        /// VerifyElementsContainDoubleWordNew does.
        /// </summary>
        private bool IsAWordTypeArrayWithInitialValue(VariableInfo element)
        {
            string name = string.Empty;

            bool returnValue = element.NewVariableDataType.Contains("DINT") ||
                        element.NewVariableDataType.Contains("DWORD") ||
                        element.NewVariableDataType.Contains("UDINT") ||
                        element.NewVariableDataType.Contains("REAL") ||
                        element.NewVariableDataType.Contains("DATE") ||
                        element.NewVariableDataType.Contains("TIME") ||
                        element.NewVariableDataType.Contains("TOD") ||
                        element.NewVariableDataType.Contains("DT");

            if (returnValue)
            {
                return returnValue;
            }

            // Example: "ARRAY[0..3] OF Row" gives "Row"; if Row is an array DDT over REAL, the
            // captured element name is "REAL" and the result is true.
            var placeHolder = Regex.Match(element.NewVariableDataType, @"(?<=\w+\[.+]\s\w+\s+)\w*", RegexOptions.IgnoreCase).ToString();
            if (!string.IsNullOrEmpty(placeHolder))
            {
                var addtType = CheckIsADDTType(placeHolder);
                if (addtType != null && addtType.OldVariableDataType.Equals("array", StringComparison.CurrentCultureIgnoreCase))
                {
                    name = Regex.Match(addtType.Children[0].OldVariableDataType, @"(?<=\w+\[.+]\s\w+\s+)\w*", RegexOptions.IgnoreCase).ToString();
                }

                returnValue = name.Contains("DINT") ||
                        name.Contains("DWORD") ||
                        name.Contains("UDINT") ||
                        name.Contains("REAL") ||
                        name.Contains("DATE") ||
                        name.Contains("TIME") ||
                        name.Contains("TOD") ||
                        name.Contains("DT");
            }
            return returnValue;
        }

        /// <summary>
        /// Exact, case-sensitive lookup, so "Int" is not treated as INT.
        /// </summary>
        private bool SizeIsLessThan16(string type)
        {
            if (LessThan16.Contains(type))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies a struct's members and increments exactly one structure counter, with
        /// precedence complex, then array, then basic members. Example: members INT and
        /// "ARRAY[0..3] OF INT" give simple = 1, so NonNestedDataStuctureCountWithArray goes up.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UpdateAnalysisDataForDataStructureNew(VariableInfo variableInfo, XmlNodeList instanceElements)
        {
            ParentDataType parentType = ParentDataType.IsNotDefined;
            int others = 0;
            int complex = 0;
            int simple = 0;


            // The struct must have initial values and a double-word member, or a nested-structure
            // flag must be pending.
            if ((InstanceElementsHaveInitialValue(instanceElements) > 0 && VerifyElementsContainDoubleWordNew(variableInfo)) ||
                _isNestedDataStructureChildren)
            {
                foreach (var child in variableInfo.Children)
                {
                    // Members are reclassified from their old type string, independently of the
                    // parent type stored in each child.
                    parentType = AscertainTheParentType(child.OldVariableDataType);

                    if (parentType == ParentDataType.IsExplicitArray || parentType == ParentDataType.IsNamedType)
                    {
                        simple++;
                    }

                    if (parentType == ParentDataType.Is2DArray || parentType == ParentDataType.Is2DNamed ||
                        parentType == ParentDataType.Is2DNamedArray ||
                        parentType == ParentDataType.IsMultiDimensionArray || parentType == ParentDataType.IsStruct)
                    {
                        complex++;
                    }

                    if (parentType == ParentDataType.IsBasicType)
                    {
                        others++;
                    }

                    // The flag is cleared on the first member, so the test after the loop only
                    // sees it set when the structure has no members.
                    if (_isNestedDataStructureChildren)
                    {
                        _isNestedDataStructureChildren = false;
                    }
                }

                // Counting as "any other" also clears the flag.
                if (complex > 0 || _isNestedDataStructureChildren)
                {
                    AnyOtherTypeOfDataStuctureCount = AnyOtherTypeOfDataStuctureCount + 1;
                    _isNestedDataStructureChildren = false;
                }
                else
                {
                    if (simple > 0)
                    {
                        NonNestedDataStuctureCountWithArray = NonNestedDataStuctureCountWithArray + 1;
                    }
                    else
                    {
                        if (others > 0)
                        {
                            NonNestedDataStuctureCount = NonNestedDataStuctureCount + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts non-empty value nodes one level deep: an element with nested instanceElementDesc
        /// children contributes the values of those children instead of its own value.
        /// </summary>
        private int InstanceElementsHaveInitialValue(XmlNodeList instanceElements)
        {
            int valueCount = 0;

            XmlNode valueNode = null;
            if (instanceElements != null)
            {
                foreach (XmlNode instanceElement in instanceElements)
                {
                    var elements = instanceElement.SelectNodes("instanceElementDesc");
                    if (elements != null && elements.Count > 0)
                    {
                        foreach (XmlNode varInInitNode in elements)
                        {
                            valueNode = varInInitNode?.SelectSingleNode("value");
                            
                            if (valueNode != null && !string.IsNullOrEmpty(valueNode.InnerText))
                            {
                                valueCount++;
                            }
                        }
                    }
                    else
                    {
                        // An element without nested descriptions counts its own value if the text
                        // is not empty.
                        valueNode = instanceElement.SelectSingleNode("value");

                        if (valueNode != null && !string.IsNullOrEmpty(valueNode.InnerText))
                        {
                            valueCount++;
                        }
                    }
                }
            }

            return valueCount;
        }

        /// <summary>
        /// Flattens an array of an array DDT into one two-dimensional declaration; example:
        /// "ARRAY[0..3] OF Row", with Row declared as "ARRAY[0..5] OF INT", becomes
        /// "ARRAY[0..3,0..5] OF INT". Any other input gives an empty string, except a type that is
        /// itself an array DDT, which returns that DDT's declaration.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private string SimplifyDdtInformation(string type)
        {
            string result = string.Empty;
            string regExForValBetwBrackets = @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+)\w*";

            // Takes the "low..high" text before the closing bracket; the pattern needs a
            // single-digit low bound.
            string xMax = Regex.Match(type, @"\d\.\.\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString();


            string name = Regex.Match(type, regExForValBetwBrackets, RegexOptions.IgnoreCase).ToString();

            var addtTypeWithArray = CheckIsADDTType(type);

            // A non-empty name means the type is an inline array whose element type might be an
            // array DDT.
            if (name != string.Empty)
            {
                addtTypeWithArray = CheckIsADDTType(name);
                if (addtTypeWithArray != null)
                {
                    if (addtTypeWithArray.Children[0] != null && !string.IsNullOrEmpty(addtTypeWithArray.Children[0].OldVariableDataType)
                        && addtTypeWithArray.Children[0].OldVariableDataType.Contains("ARRAY"))
                    {
                        string nameWithArray = addtTypeWithArray.Children[0].OldVariableDataType;

                        string yMax = Regex.Match(nameWithArray, @"\d\.\.\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString();

                        name = Regex.Match(nameWithArray, regExForValBetwBrackets, RegexOptions.IgnoreCase).ToString();

                        result = "ARRAY[" + xMax + "," + yMax + "]" + " OF " + name;
                    }
                }
            }
            else
            {
                // No inline element type: the type may itself be the name of an array DDT.
                if (addtTypeWithArray != null)
                {
                    if (addtTypeWithArray.Children[0] != null && !string.IsNullOrEmpty(addtTypeWithArray.Children[0].OldVariableDataType)
                        && addtTypeWithArray.Children[0].OldVariableDataType.Contains("ARRAY"))
                    {
                        result = addtTypeWithArray.Children[0].OldVariableDataType;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps a type string to a ParentDataType by checking whether it is a DDT, an inline array,
        /// or a two-dimensional array, and what its element or member types are. The element-type
        /// pattern needs a single-digit low bound, so "ARRAY[10..20] OF INT" matches no array shape
        /// and is classified IsNotDefined.
        /// </summary>
        private ParentDataType AscertainTheParentType(string type)
        {
            ParentDataType returnValue = ParentDataType.IsBasicType;
            string regExForValBetwBrackets = @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+)\w*";
            string name = Regex.Match(type, regExForValBetwBrackets, RegexOptions.IgnoreCase).ToString();

            var addtVariable = CheckIsADDTType(type);
            // Reset here because DDTContainsADDTType, called further down, sets the flag only when
            // it finds a two-dimensional member.
            _isAddtTypeContaining2DArray = false;
            var data = type;
            if (addtVariable != null)
            {
                data = addtVariable.OldVariableDataType;
            }

            // An array DDT is judged by its first child's declaration.
            if (data.Equals("ARRAY"))
            {
                data = addtVariable?.Children[0].OldVariableDataType;
            }

            if (data != null)
            {
                // Detects a two-dimensional declaration such as "ARRAY[0..2,0..3] OF INT".
                string isATwoDimArray = Regex.Match(data, @"(\w+\[\d\.\.\d+\,\d\.\.\d+]\s\w+\s+)\w*").ToString();
                if (isATwoDimArray == string.Empty)
                {
                    // An inline one-dimensional array: its element type decides whether it is a
                    // plain array, an array of a named array type, or a nested structure.
                    if (type.Contains("ARRAY"))
                    {
                        addtVariable = null;
                        if (name != string.Empty)
                        {
                            addtVariable = CheckIsADDTType(name);
                        }
                        if (addtVariable != null)
                        {
                            isATwoDimArray = Regex.Match(addtVariable.Children[0].OldVariableDataType, @"(\w+\[\d\.\.\d+\,\d\.\.\d+]\s\w+\s+)\w*").ToString();
                        }
                        if (isATwoDimArray == string.Empty)
                        {
                            // This is an inline array of a DDT. A struct element gives a nested
                            // structure; an array or other DDT element gives Is2DNamed.
                            returnValue = addtVariable != null && !addtVariable.OldVariableDataType.Equals("struct", StringComparison.CurrentCultureIgnoreCase) ? ParentDataType.Is2DNamed : ParentDataType.IsNotDefined;
                            // Example: "ARRAY[0..9] OF INT" with no DDT element gives
                            // IsExplicitArray.
                            var onedIM = Regex.Match(type, @"(\w+\[\d\.\.\d+\]\s\w+\s+)\w*").ToString();
                            if (!string.IsNullOrEmpty(onedIM) && addtVariable == null)
                            {
                                returnValue = !string.IsNullOrEmpty(onedIM) ? ParentDataType.IsExplicitArray : ParentDataType.IsMultiDimensionArray;
                            }

                            if (addtVariable != null && addtVariable.OldVariableDataType.Equals("struct", StringComparison.CurrentCultureIgnoreCase))
                            {
                                returnValue = ParentDataType.IsNestedDataStruct;
                            }
                        }
                        else
                        {
                            // The element DDT wraps a two-dimensional array, so the whole
                            // declaration has three or more dimensions.
                            returnValue = ParentDataType.IsMultiDimensionArray;
                        }
                    }
                    else if (addtVariable != null)
                    {
                        // A named DDT that wraps a one-dimensional array is classed as
                        // IsNamedType. Any other named DDT is IsStruct, unless it contains a
                        // struct or 2D-array member.
                        name = Regex.Match((addtVariable.Children[0] != null && addtVariable.OldVariableDataType.Equals("ARRAY")) ? addtVariable.Children[0].OldVariableDataType : addtVariable.Name, regExForValBetwBrackets, RegexOptions.IgnoreCase).ToString();

                        // Example: a DDT wrapping "ARRAY[0..9] OF INT" yields the element name
                        // "INT" and becomes IsNamedType.
                        returnValue = name != string.Empty ? ParentDataType.IsNamedType : ParentDataType.IsStruct;
                        if (returnValue == ParentDataType.IsStruct && DDTContainsADDTType(addtVariable))
                        {


                            if (!_isAddtTypeContaining2DArray)
                            {
                                returnValue = ParentDataType.IsNestedDataStruct;
                            }
                            else if (_isAddtTypeContaining2DArray)
                            {
                                returnValue = ParentDataType.IsNotDefined;
                            }

                        }


                    }
                }
                else
                {
                    // A two-dimensional declaration whose element type is a DDT is classified as a
                    // nested structure; with a plain element type, it is Is2DNamedArray when the
                    // type itself came from a DDT and Is2DArray when it is inline.
                    var typeOfPlaceHolder = Regex.Match(type, @"(?<=\w+\[\d\.\.\d+\,\d\.\.\d+]\s\w+\s+)\w*").ToString();
                    var addtType = CheckIsADDTType(typeOfPlaceHolder);
                    if (isATwoDimArray != string.Empty && addtType == null)
                    {
                        returnValue = addtVariable != null ? ParentDataType.Is2DNamedArray : ParentDataType.Is2DArray;
                    }
                    else if (isATwoDimArray != string.Empty && addtType != null)
                    {
                        returnValue = ParentDataType.IsNestedDataStruct;
                    }
                    else
                    {
                        returnValue = ParentDataType.IsMultiDimensionArray;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Walks a DDT's members in order and stops at the first member that is an array of a DDT,
        /// is itself a DDT, or is an inline two-dimensional array. Members of other kinds are
        /// skipped, and the method returns false when none qualifies.
        /// </summary>
        private bool DDTContainsADDTType(VariableInfo ddtType)
        {
            bool returnValue = false;
            string data;
            foreach (IVariable child in ddtType.Children)
            {
                data = !string.IsNullOrEmpty(child.NewVariableDataType) ? child.NewVariableDataType : "";

                var isATwoDimArray = Regex.Match(data, @"(\w+\[\d\.\.\d+\,\d\.\.\d+]\s\w+\s+)\w*").ToString();
                // Captures the element type after "ARRAY[...] OF "; an array of a struct DDT
                // returns true, and an array of any other DDT returns false.
                var isPlaceHolder = Regex.Match(data, @"(?<=ARRAY\[.*]\sOF\s)\w+").ToString();
                if (!string.IsNullOrEmpty(isPlaceHolder))
                {
                    var addtType1 = CheckIsADDTType(isPlaceHolder);
                    if (addtType1 != null)
                    {
                        returnValue = addtType1.OldVariableDataType.Equals("STRUCT");

                        break;
                    }
                }

                // A member typed directly as a DDT returns true for a struct DDT; for other DDTs,
                // the result is the two-dimensional test on the member's type text, which also
                // sets the flag.
                VariableInfo type = CheckIsADDTType(data);
                if (type != null)
                {
                    returnValue = type.OldVariableDataType.Equals("STRUCT");

                    if (!returnValue)
                    {
                        isATwoDimArray = Regex.Match(data, @"(\w+\[\d\.\.\d+\,\d\.\.\d+]\s\w+\s+)\w*").ToString();
                        returnValue = !string.IsNullOrEmpty(isATwoDimArray) ? true : false;
                        _isAddtTypeContaining2DArray = returnValue;
                    }

                    break;
                }
                else if (!string.IsNullOrEmpty(isATwoDimArray))
                {
                    // An inline two-dimensional member returns true and marks the flag, which
                    // leads AscertainTheParentType to IsNotDefined.
                    returnValue = true;
                    _isAddtTypeContaining2DArray = true;
                    break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Both loops include their upper bounds; example: rows 1..2 and columns 0..1 give children
        /// "1" and "2", each with children "0" and "1".
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UpdateTwoDimensionalChildListWithInstanceInformationNew(VariableInfo varInfo, int ySize, int yHSize, int xSize, int xHSize)
        {
            for (int i = ySize; i <= yHSize; i++)
            {
                varInfo.Children.Add(new VariableInfo(i.ToString(CultureInfo.InvariantCulture), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, ParentDataType.IsBasicType, null));

                for (int j = xSize; j <= xHSize; j++)
                {
                    varInfo.Children[varInfo.Children.Count - 1].Children.Add(new VariableInfo((j.ToString(CultureInfo.InvariantCulture)), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, ParentDataType.IsBasicType, null));
                }

            }
        }

        /// <summary>
        /// Copies a struct DDT's members into varInfo.Children, replacing a member's type by its
        /// DDT declaration where there is one, and expanding array members into element children.
        /// </summary>
        private void UpdateChildListWithInstanceInformation(VariableInfo varInfo, VariableInfo variableInfo, out bool isATwoDimArray)
        {
            isATwoDimArray = false;

            var variables = variableInfo.Children;
            int xSize = 0;
            int ySize = 0;

            var type = ParentDataType.IsBasicType;
            if (variables != null && variables.Count > 0)
            {

                foreach (IVariable variable in variables)
                {
                    xSize = 0;
                    ySize = 0;

                    string name = variable.Name;
                    string newType = variable.OldVariableDataType;

                    var addtType = CheckIsADDTType(newType);

                    // Each member gets its own classification, which later decides how
                    // HandleDataStructure lays out its address.
                    type = AscertainTheParentType(newType);

                    if (addtType != null)
                    {
                        newType = addtType.Children[0].OldVariableDataType;
                    }

                    var childVariable = new VariableInfo(name, variable.OldVariableDataType, newType, string.Empty, string.Empty, string.Empty, type, null);

                    // For arrays, xSize and ySize come back as low bound + 1 and high bound + 1;
                    // other members leave both at 0.
                    if (newType.ToUpper().Contains("ARRAY"))
                    {
                        VerifyDimensionOfArray(newType, out xSize, out ySize);
                    }

                    // Only arrays with a high bound of at least 1 get element children; an
                    // "ARRAY[0..0]" member is added with no element children.
                    if (ySize > 1)
                    {
                        if (xSize >= 1)
                        {
                            UpdateOneDimensionalArray(varInfo, childVariable, ySize);
                        }
                    }
                    else
                    {
                        varInfo.Children.Add(childVariable);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the member and then one element child per index from the low bound up to ySize - 1;
        /// example: "ARRAY[1..4] OF INT" with ySize 5 gives elements "1" to "4", typed INT.
        /// </summary>
        private void UpdateOneDimensionalArray(VariableInfo varInfo, VariableInfo element, int ySize)
        {
            if (ySize > 0)
            {
                varInfo.Children.Add(element);
                string type = element.OldVariableDataType.Contains("ARRAY") ? Regex.Match(element.OldVariableDataType, @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+)\w*").ToString() : element.OldVariableDataType;

                // The low bound is the first digit run followed by a dot; if there is none,
                // counting starts at 0.
                string xMin = Regex.Match(element.OldVariableDataType.ToUpper(), @"\d+\s*(?=\.)").ToString();
                int nstart = 0;
                int.TryParse(xMin, out nstart);
                for (int i = nstart; i < ySize; i++)
                {
                    varInfo.Children[varInfo.Children.Count - 1].Children.Add(new VariableInfo(i.ToString(CultureInfo.InvariantCulture), type, type, string.Empty, string.Empty, string.Empty, ParentDataType.IsBasicType, null));
                }
            }
        }

        [ExcludeFromCodeCoverage]
        private void UpdateOneDimensionalArrayForNamedType(VariableInfo varInfo, VariableInfo element, int ySize)
        {
            if (ySize > 0)
            {

                // The element type is read from varInfo.NewVariableDataType, and indexes always
                // start at 0, whatever the declared low bound is.
                string type = element.OldVariableDataType.Contains("ARRAY") ? Regex.Match(varInfo.NewVariableDataType, @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+)\w*").ToString() : string.Empty;

                if (!string.IsNullOrEmpty(type))
                {
                    for (int i = 0; i < ySize; i++)
                    {
                        varInfo.Children.Add(new VariableInfo(i.ToString(CultureInfo.InvariantCulture), type, type, string.Empty, string.Empty, string.Empty, ParentDataType.IsBasicType, null));
                    }
                }
            }
        }

        private void UpdateOneDimensionalArrayForExplicitType(VariableInfo varInfo, string type, int ySize)
        {
            if (ySize > 0)
            {
                // Example: "ARRAY[2..4] OF INT" with ySize 5 gives start 2 and children "2" to
                // "4".
                string xMin = Regex.Match(type.ToUpper(), @"\d+\s*(?=\.)").ToString();
                int start = 0; int.TryParse(xMin, out start);

                for (int i = start; i < ySize; i++)
                {
                    varInfo.Children.Add(new VariableInfo(i.ToString(CultureInfo.InvariantCulture), type, type, string.Empty, string.Empty, string.Empty, ParentDataType.IsBasicType, null));
                }
            }
        }

        private void VerifyDimensionOfArray(string type, out int xSize, out int ySize)
        {
            //Since Configuration File X & Y values are stored 0 based so Have Incremented the value by One.
            int.TryParse(Regex.Match(type.Replace(" ", string.Empty), @"\d+\s*(?=\.)", RegexOptions.IgnoreCase).ToString(), out xSize);
            // Example: "ARRAY[2..5] OF INT" gives xSize 3 and ySize 6; a type with no digits gives
            // 1 and 1, because TryParse leaves 0 before the increment.
            int.TryParse(Regex.Match(type.Replace(" ", string.Empty), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString(), out ySize);

            xSize = xSize + 1;
            ySize = ySize + 1;
        }

        /// <summary>
        /// Returns raw, non-incremented bounds; example: "ARRAY[0..2,1..3] OF INT" gives 0, 2, 1
        /// and 3, with 0 for any bound that cannot be parsed.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void VerifyDimensionOfTwoDimArray(string type, out int xLSize, out int xHSize, out int yLSize, out int yHSize)
        {
            int.TryParse(Regex.Match(type.Replace(" ", string.Empty), @"\d+\s*(?=\.)", RegexOptions.IgnoreCase).ToString(), out xLSize);
            int.TryParse(Regex.Match(type.Replace(" ", string.Empty), @"(?<=\.\.)\d+\s*(?=\,)", RegexOptions.IgnoreCase).ToString(), out xHSize);
            int.TryParse(Regex.Match(type.Replace(" ", string.Empty), @"(?<=\,)\d+\s*(?=\.)", RegexOptions.IgnoreCase).ToString(), out yLSize);
            int.TryParse(Regex.Match(type.Replace(" ", string.Empty), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString(), out yHSize);
        }

        /// <summary>
        /// Exact, case-sensitive name match; if two DDTs share a name, the last one in the list is
        /// returned, and null means the type is not a DDT.
        /// </summary>
        private VariableInfo CheckIsADDTType(string type)
        {
            VariableInfo returnValue = null;

            foreach (var ddt in DdtVariableList)
            {
                string name = ddt.Name;

                if (type.Equals(name))
                {

                    returnValue = ddt;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Case-insensitive substring match, so "ARRAY[0..3] OF MOTOR" finds a DDT named "Motor";
        /// the last match in the list wins.
        /// </summary>
        private VariableInfo ContainsADdtType(string type)
        {
            VariableInfo returnValue = null;
            foreach (var ddt in DdtVariableList)
            {
                var name = ddt.Name;

                if (type.ToUpper().Contains(name.ToUpper()))
                {
                    returnValue = ddt;
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Clears only the converter dictionary, unlike ResetConverterVariableslist.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void ResetConverterAddedVariables()
        {
            ConverterAddedVariables.Clear();
        }


        /// <summary>
        ///  Updates the list of converter added variables
        /// </summary>
        public void UpdateVariablelist(
          string directAddress,
          string variableName,
          string oldvariableType,
          string newvariableType,
          string variableAddress
         )
        {
            // Registers a converter-created variable keyed by its direct address, taking its
            // comment and, for a non-array, its value from a matching untagged descriptor.
            if (string.IsNullOrEmpty(variableName))
            {
                return;
            }

            var value = "";
            var comment = "";
            Dictionary<int, IVariable> checkTheArrayIsSame = new Dictionary<int, IVariable>();
            int array = 1;

            // Skipped entirely if any existing entry already has this name, ignoring case.
            if (ConverterAddedVariables.All((addedVariable) => !string.Equals(addedVariable.Value.Name, variableName, StringComparison.InvariantCultureIgnoreCase)))
            {
                if (directAddress != null && !string.IsNullOrEmpty(variableAddress))
                {
                    // Descriptor lookup only applies to %KD or %KF addresses, with an optional
                    // ":count" suffix.
                    if (Regex.IsMatch(directAddress.Replace(" ", string.Empty), @"%(K[D|F])(\d+)$", RegexOptions.IgnoreCase) || Regex.IsMatch(directAddress.Replace(" ", string.Empty), @"%(K[D|F])(\d+):(\d+)$", RegexOptions.IgnoreCase))
                    {
                        if (oldvariableType != null && oldvariableType.ToUpper().Contains("ARRAY"))
                        {
                            // Array element count is the high bound plus one; example:
                            // "ARRAY[0..3] OF DINT" gives 4.
                            int.TryParse((Regex.Match(oldvariableType.Replace(" ", string.Empty), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString()), out array);
                            array++;
                        }

                        int returnValue = -1;
                        var nLastAddress = Regex.Match(variableAddress.Replace(" ", string.Empty), @"\d+\s*$", RegexOptions.IgnoreCase).ToString();

                        int.TryParse(nLastAddress, out returnValue);

                        // The target address must end in 0 or in another even number; example:
                        // "%MW20" qualifies, while "%MW21" or an address with no trailing digits
                        // does not.
                        if (nLastAddress.Equals("0") || returnValue != 0 && returnValue % 2 == 0)
                        {
                            // Example: "%KD10:4" with 4 elements looks up %KD10, %KD12, %KD14 and
                            // %KD16, returns the %KD10 match, and gives back the found ones keyed
                            // 0 to 3.
                            var val = this.GetUnTaggedMatchingDescriptor(directAddress, array, out checkTheArrayIsSame);

                            if (val != null)
                            {
                                comment = val.Comment;

                                if (array == 1)
                                {
                                    value = val.Value;
                                }
                            }
                        }
                    }
                }

                // Dictionary.Add throws if this direct address is already a key under another
                // name, or if directAddress is null.
                ConverterAddedVariables.Add(directAddress, new VariableInfo(variableName, oldvariableType, newvariableType, value, variableAddress, comment, ParentDataType.IsBasicType, null));

                if (!DfbList.Contains(variableName))
                {
                    DfbList.Add(variableName);
                }

                // Only arrays get the child list; it stays empty unless the descriptor lookup
                // above ran.
                if (array > 1)
                {
                    ConverterAddedVariables[directAddress].Childlist = checkTheArrayIsSame;
                }
            }
        }

        /// <summary>
        /// Records an initial value: it writes straight into _M580DataBlock when a matching
        /// variable exists there, and otherwise adds an entry to NewInitialValueVariables. status
        /// and updatedTagName report which path was taken.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UpdateIListNewInitialValueVariables(
            string directAddress,
            string variableName,
            string oldvariableType,
            string newvariableType,
            string value,
            string variableAddress
           )
        {
            // Reset first so CheckStatus reports false after an early return.
            status = false;
            updatedTagName = string.Empty;

            if (string.IsNullOrEmpty(variableName))
            {
                return;
            }

            if (string.IsNullOrEmpty(oldvariableType))
            {
                return;
            }

            if (string.IsNullOrEmpty(directAddress))
            {
                return;
            }

            // The entry's address info is built from the direct address.
            var variableAddressInfo = new AddressInfo(directAddress, "NOT DEFINED", false, false);

            var comment = string.Empty;
            var name = variableName;
            var newValue = value;

            // An earlier entry counts as the same variable when both name and old type match,
            // ignoring case.
            var checkName = NewInitialValueVariables.FirstOrDefault((v) => ((v.Name).Equals(variableName, StringComparison.CurrentCultureIgnoreCase) && (v.OldVariableDataType).Equals(oldvariableType, StringComparison.CurrentCultureIgnoreCase)));

            var tagNameOfPresentVariable = string.Empty;

            // Requires UpdateM580DataBlock to have been called; otherwise this check is always
            // false.
            if (CheckIsPresentInDataBlock(name, variableAddress, oldvariableType, out tagNameOfPresentVariable))
            {
                var variable = new VariableInfo(tagNameOfPresentVariable, oldvariableType, newvariableType, newValue, variableAddress, string.Empty, ParentDataType.IsBasicType, null);

                UpdateUnityModel(variable);
                status = true;
                updatedTagName = variable.Name;
            }
            else
            {
                //it was previously defined new value with same variable name and same value thus return

                if (checkName != null)
                {
                    // Same name, type and value as an earlier entry: nothing is added.
                    if (checkName.Value == value)
                    {
                        return;
                    }
                    else
                    {
                        if (checkName.Name.Equals(name))
                        {
                            _iVar = 1;
                        }
                        else
                        {
                            name = name.Remove(name.Length - 2) + "_" + _iVar.ToString();
                            _iVar++;
                        }
                    }
                }

                // A differing value still adds a new entry under the incoming variableName.
                NewInitialValueVariables.Add(new VariableInfo(variableName, oldvariableType, newvariableType, newValue, variableAddress, comment, ParentDataType.IsBasicType, variableAddressInfo));
            }
        }

        /// <summary>
        /// Returns the first block variable whose name is contained in the given name and whose
        /// address and type equal the given ones, ignoring case; example: "Pump1_IV" with a
        /// matching address and type finds "Pump1".
        /// </summary>
        [ExcludeFromCodeCoverage]
        private bool CheckIsPresentInDataBlock(string name, string address, string type, out string outname)
        {
            string variableName = string.Empty;
            string variableType = string.Empty;
            string variableAddress = string.Empty;
            bool returnValue = false;
            outname = string.Empty;

            if (_M580DataBlock != null)
            {
                XmlNodeList nodeList = _M580DataBlock.SelectNodes("variables");
                if (nodeList != null)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        if (node != null && node.Attributes != null)
                        {
                            if (node.Attributes["name"] != null)
                            {
                                variableName = node.Attributes["name"].Value;
                            }

                            if (node.Attributes["typeName"] != null)
                            {
                                variableType = node.Attributes["typeName"].Value;
                            }

                            if (node.Attributes["topologicalAddress"] != null)
                            {
                                variableAddress = node.Attributes["topologicalAddress"].Value;
                            }

                            if (name.Contains(variableName) && address.Equals(variableAddress, StringComparison.CurrentCultureIgnoreCase) && type.Equals(variableType, StringComparison.CurrentCultureIgnoreCase))
                            {
                                returnValue = true;
                                outname = variableName;
                                break;
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Reports the result of the last UpdateIListNewInitialValueVariables call.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool CheckStatus(out string tagName)
        {
            tagName = updatedTagName;

            return status;
        }

        /// <summary>
        /// Writes the variable's value into the first block variable with that name, either into a
        /// value attribute or as a new variableInit child.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UpdateUnityModel(IVariable isPresentInDataBlock)
        {
            try
            {
                if (_M580DataBlock != null)
                {

                    var tagName = isPresentInDataBlock.Name;
                    // The name is inserted into the XPath between single quotes.
                    var xPath = string.Format("variables[@name='{0}']", tagName);
                    var node = _M580DataBlock?.SelectNodes(xPath)?.Item(0);

                    if (node != null && node.Attributes != null)
                    {
                        if (node.Attributes["value"] != null)
                        {
                            node.Attributes["value"].Value = isPresentInDataBlock.Value;
                        }
                        else
                        {
                            var document = node.OwnerDocument;

                            // The same variable is looked up again under the document's first
                            // dataBlock element, and the new variableInit child is attached there.
                            var variableInitNode = document?.SelectSingleNode("//dataBlock")?.SelectSingleNode(xPath);

                            if (variableInitNode != null && variableInitNode.HasChildNodes)
                            {
                                foreach (XmlNode child in variableInitNode.ChildNodes)
                                {
                                    if (child.Name.Equals("variableInit", StringComparison.CurrentCultureIgnoreCase) &&
                                        child.Attributes != null && child.Attributes["value"] != null &&
                                        child.Attributes["value"].Value.Equals(isPresentInDataBlock.Value))
                                    {
                                        // A variableInit with the same value already exists, so
                                        // nothing is appended.
                                        return;
                                    }
                                }
                            }

                            // If variableInitNode was not found, the created element is never
                            // attached and the document stays unchanged.
                            var initialValueVariable = document?.CreateElement("variableInit");

                            var initialValuevalue = document?.CreateAttribute("value");

                            if (initialValuevalue != null)
                            {
                                initialValuevalue.InnerText = isPresentInDataBlock.Value;
                                initialValueVariable.Attributes?.Append(initialValuevalue);
                            }

                            if (variableInitNode != null)
                            {
                                variableInitNode.AppendChild(initialValueVariable);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds an animation or operator screen variable once per exact, case-sensitive name, and
        /// may also add an INT variable named "i".
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UpdateNewAnimationTableOperatorScreenVariables(
              string directAddress,
              string variableName,
              string oldvariableType,
              string newvariableType,
              string value,
              string variableAddress,
              string comment,
              XmlNode dataBlock)
        {
            if (string.IsNullOrEmpty(variableName))
            {
                return;
            }

            if (string.IsNullOrEmpty(oldvariableType))
            {
                return;
            }

            if (string.IsNullOrEmpty(directAddress))
            {
                return;
            }

            var variableAddressInfo = new AddressInfo(directAddress, "NOT DEFINED", false, false);

            var checkName = NewAnimationTableOperatorScreenVariables.FirstOrDefault((v) => (v.Name).Equals((variableName)));

            if (checkName == null)
            {
                NewAnimationTableOperatorScreenVariables.Add(new VariableInfo(variableName, oldvariableType, newvariableType, value, variableAddress, comment, ParentDataType.IsBasicType, variableAddressInfo));
            }

            if (Regex.IsMatch(directAddress, @"%I\d+\.\d+\.\d+(\.0)?:\d+", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(directAddress, @"%Q\d+\.\d+\.\d+(\.0)?:\d+", RegexOptions.IgnoreCase))
            {
                var extractAddress = NewAnimationTableOperatorScreenVariables.FirstOrDefault((v) => (v.Name).Equals("i"));

                if (dataBlock != null)
                {
                    // "i" is added only when a data block is given and neither this list nor the
                    // block already declares a variable named "i".
                    var findIVar = dataBlock.SelectSingleNode("//variables[@name=\"i\"]");
                    if (extractAddress == null && findIVar == null)
                    {
                        NewAnimationTableOperatorScreenVariables.Add(new VariableInfo("i", "INT", "INT", "", "", "", ParentDataType.IsBasicType, null));
                    }
                }
            }
        }

        /// <summary>
        /// SingleOrDefault throws InvalidOperationException if two entries share the tag.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool TagPresentInAnimationTableOperatorScreenList(string varTag)
        {
            bool returnValue = false;
            try
            {
                if (NewAnimationTableOperatorScreenVariables.Count > 0 &&
                    NewAnimationTableOperatorScreenVariables.SingleOrDefault((s) => s.Name.Equals(varTag)) != null)
                {
                    returnValue = true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return returnValue;
        }

        [ExcludeFromCodeCoverage]
        public bool TagPresentInList(string varTag, string referenceAddress)
        {
            bool returnValue = false;

            try
            {
                if (NewInitialValueVariables.Count > 0)
                {
                    // Matches by exact address; SingleOrDefault throws InvalidOperationException
                    // if two entries share the address.
                    var v = NewInitialValueVariables.SingleOrDefault((s) => s.OldVariableAddress.Equals(referenceAddress));

                    if (v != null)
                    {
                        if (v.OldVariableAddress == referenceAddress)
                        {
                            returnValue = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// Merges a new value into the initial-value entry at referenceAddress by packing it into a
        /// 16-bit hex value. Single throws if no entry, or more than one, has that address, so
        /// callers check TagPresentInList first.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UpdateVariableWithInitialValue(string referenceAddress, string value, string type)
        {
            IVariable correctVariable = null;

            try
            {

                if (NewInitialValueVariables.Count > 0)
                {
                    if (!string.IsNullOrEmpty(value))
                    {
                        correctVariable = NewInitialValueVariables.Single((s) => s.OldVariableAddress.Equals(referenceAddress));

                        if (correctVariable != null)
                        {
                            if (type != null && type.Equals("BOOL", StringComparison.CurrentCultureIgnoreCase))
                            {

                                // BOOL input is normalized to "1" for "true" or "1", and to "0"
                                // for anything else; variableValue is then 0 or 1.
                                string newValue = value.Equals("true", StringComparison.CurrentCultureIgnoreCase) || value.Equals("1", StringComparison.CurrentCultureIgnoreCase) ? "1" : "0";

                                int variableValue = Int32.Parse(Int32.Parse(newValue, CultureInfo.InvariantCulture).ToString("X2"), NumberStyles.HexNumber, CultureInfo.InvariantCulture);

                                // Example: current "16#01" and new bit 1 give 256 | 1 = 257,
                                // written as "16#0101".
                                if (correctVariable.Value.Equals("16#01") || correctVariable.Value.Equals("16#0001"))
                                {
                                    if (newValue.Equals("1"))
                                    {
                                        variableValue = 256 | variableValue;
                                        correctVariable.Value = "16#" + variableValue.ToString("X4");
                                        return;
                                    }
                                }

                                // Example: current "16#00" and new bit 1 give "16#0001".
                                if (correctVariable.Value.Equals("16#00") || correctVariable.Value.Equals("16#0000"))
                                {
                                    if (newValue.Equals("1"))
                                    {
                                        variableValue = Int32.Parse(newValue, CultureInfo.InvariantCulture);
                                        correctVariable.Value = "16#" + variableValue.ToString("X4");
                                        return;
                                    }
                                }

                                // Remaining BOOL cases for STRING addresses put the current hex in
                                // the high byte and the bit in the low byte; example: "16#41" with
                                // 1 gives "16#4101".
                                if (correctVariable.OldVariableAddress.ToUpper().Contains("STRING"))
                                {
                                    // xx converted to 16#xxxx
                                    ushort uLsb = Convert.ToUInt16(Regex.Match(correctVariable.Value, @"(?<=16#)\w*").ToString(), 16);
                                    ushort uMsb = Convert.ToUInt16(newValue, 16);
                                    ushort val = (ushort)((uLsb << 8) + uMsb);
                                    correctVariable.Value = "16#" + val.ToString("X4");
                                }
                                return;
                            }
                            else if (type != null && type.Equals("BYTE", StringComparison.CurrentCultureIgnoreCase) &&
                                     correctVariable.OldVariableDataType.Equals("BYTE", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // xx converted to 16#xxxx
                                ushort uLsb = Convert.ToUInt16(Regex.Match(value, @"(?<=16#)\w*").ToString(), 16);
                                // The new value's hex goes in the high byte and the current
                                // value's in the low byte; example: value "16#12" with current
                                // "16#34" gives "16#1234". The ushort cast keeps only the low 16
                                // bits.
                                ushort uMsb = Convert.ToUInt16(Regex.Match(correctVariable.Value, @"(?<=16#)\w*").ToString(), 16);
                                ushort val = (ushort)((uLsb << 8) + uMsb);
                                correctVariable.Value = "16#" + val.ToString("X4");
                                return;
                            }
                            else if (type != null && type.Equals("STRING", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // The current value's hex is the high byte and the new one the low
                                // byte; example: current "16#48" with value "16#49" gives
                                // "16#4849".
                                string lsb1 = Regex.Match(correctVariable.Value, @"(?<=16#)\w*").ToString();
                                string msb1 = Regex.Match(value, @"(?<=16#)\w*").ToString();
                                ushort uLsb = Convert.ToUInt16(lsb1, 16);
                                ushort uMsb = Convert.ToUInt16(msb1, 16);
                                ushort val = (ushort)((uLsb << 8) + uMsb);
                                correctVariable.Value = "16#" + val.ToString("X4");

                                return;
                            }
                            else if (type != null && (type.ToUpper().Contains("STRING[") || type.Equals("string")))
                            {
                                // Same packing as STRING, applied to "STRING[n]" types and
                                // lowercase "string".
                                string lsb1 = Regex.Match(correctVariable.Value, @"(?<=16#)\w*").ToString();
                                string msb1 = Regex.Match(value, @"(?<=16#)\w*").ToString();
                                ushort uLsb = Convert.ToUInt16(lsb1, 16);
                                ushort uMsb = Convert.ToUInt16(msb1, 16);
                                ushort val = (ushort)((uLsb << 8) + uMsb);
                                correctVariable.Value = "16#" + val.ToString("X4");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        [ExcludeFromCodeCoverage]
        public void UpdateKdkfList(
            IVariable variableInfo,
            string directAddress,
            string variableName,
            string value,
            string oldvariableType,
            string newvariableType,
            string variableAddress,
            ParentDataType parentDataType,
            IAddressInfo addressInfoInfo
           )
        {
            if (string.IsNullOrEmpty(variableName))
            {
                return;
            }

            if (string.IsNullOrEmpty(oldvariableType))
            {
                return;
            }

            if (string.IsNullOrEmpty(directAddress))
            {
                return;
            }

            // Only %KD or %KF addresses are recorded, with spaces ignored for the pattern test but
            // kept in the stored key.
            if (
                Regex.IsMatch(directAddress.Replace(" ", string.Empty), @"%(K[D|F])(\d+)$", RegexOptions.IgnoreCase) ||
                Regex.IsMatch(directAddress.Replace(" ", string.Empty), @"%(K[D|F])(\d+):(\d+)$", RegexOptions.IgnoreCase))
            {
                var varInfo = new VariableInfo(variableName, oldvariableType, newvariableType, value, variableAddress, string.Empty, parentDataType, addressInfoInfo);

                // The first entry for a direct address is kept; later ones are ignored.
                if (!KdkfElmentaryVariables.ContainsKey(directAddress))
                {
                    KdkfElmentaryVariables.Add(directAddress, varInfo);
                }
            }
        }

        [ExcludeFromCodeCoverage]
        public void UpdateUnTaggedDirectDescriptorlist(string directAddress, string value, string comment)
        {
            // Stored addresses are upper-cased, so later exact lookups must use upper case.
            directAddress = directAddress.ToUpper();

            if (UnityUnTaggedDirectDescriptors.All(v => (v.OldVariableAddress == null || (!v.OldVariableAddress.Equals(directAddress)))))
            {
                UnityUnTaggedDirectDescriptors.Add(new VariableInfo(string.Empty, string.Empty, string.Empty, value, directAddress, comment, ParentDataType.IsBasicType, null));
            }
        }

        /// <summary>
        /// Finds the untagged descriptor for a %KD or %KF address and, for nSize &gt; 1, collects
        /// the descriptors at every second address after it, keyed by element index. Example:
        /// "%KF4:3" with nSize 3 checks %KF4, %KF6 and %KF8.
        /// </summary>
        public IVariable GetUnTaggedMatchingDescriptor(string directAddress, int nSize, out Dictionary<int, IVariable> childlist)
        {
            Dictionary<int, IVariable> checkArrayIsEqual = new Dictionary<int, IVariable>();
            int inc = 0;

            // Keeps only the %KD or %KF prefix, as written by the caller.
            var type = Regex.Match(directAddress.Replace(" ", string.Empty), @"%(K[D|F])(?=\d+)", RegexOptions.IgnoreCase).ToString();
            var lastAddress = Regex.Match(directAddress.Replace(" ", string.Empty), @"\d+\s*$", RegexOptions.IgnoreCase).ToString();

            // For arrays, the start number sits before the colon and the trailing number is the
            // count; example: "%KD10:4" gives 10.
            if (nSize > 1)
            {
                lastAddress = Regex.Match(directAddress.Replace(" ", string.Empty), @"\d+\s*(?=:)", RegexOptions.IgnoreCase).ToString();
            }

            int.TryParse(lastAddress, out int nLastAddress);
            directAddress = type + nLastAddress.ToString(CultureInfo.InvariantCulture);


            var var = UnityUnTaggedDirectDescriptors.FirstOrDefault(v => (v.OldVariableAddress != null && v.OldVariableAddress.Equals(directAddress)));

            // Index 0 holds the first descriptor only for arrays; for a single variable, the
            // returned child list is empty.
            nSize--;
            if (nSize != 0 && var != null)
            {
                checkArrayIsEqual.Add(inc, var);
            }

            // Each further element sits two address numbers higher, and elements with no
            // descriptor leave a gap in the keys.
            for (; nSize > 0; nSize--)
            {
                nLastAddress = nLastAddress + 2;
                inc++;
                directAddress = type + nLastAddress.ToString(CultureInfo.InvariantCulture);
                var childVar = UnityUnTaggedDirectDescriptors.FirstOrDefault((v) => (v.OldVariableAddress != null && v.OldVariableAddress.Equals(directAddress)));

                if (childVar != null)
                {
                    checkArrayIsEqual.Add(inc, childVar);
                }
            }

            childlist = checkArrayIsEqual;
            return var;
        }

        /// <summary>
        /// Creates a basic-type variable with no address info, for callers that only hold the
        /// IVariable interface.
        /// </summary>
        public IVariable CreateVariableInfo(string name, string oldvariableDataType, string newvariableDataType, string value, string variableAddress, string comment)
        {
            return new VariableInfo(name, oldvariableDataType, newvariableDataType, value, variableAddress, comment, ParentDataType.IsBasicType, null);
        }


        /// <summary>
        /// Lays out child addresses for array and struct variables and returns the last address
        /// placed, or null for any other parent type.
        /// </summary>
        private IAddressInfo HandleBasicDataType(IVariable variableInfo, string type, string address)
        {
            IAddressInfo newAddress = null;
            var parentType = variableInfo.ParentVariableDataType;

            if (parentType == ParentDataType.Is2DNamed ||
                        parentType == ParentDataType.IsExplicitArray ||
                        parentType == ParentDataType.IsNamedType ||
                        parentType == ParentDataType.Is2DArray ||
                        parentType == ParentDataType.Is2DNamedArray)
            {
                newAddress = HandleArrayType(variableInfo, type, address);
            }

            // Structs are laid out from their own old type, whatever type the caller passed in.
            if (parentType == ParentDataType.IsStruct)
            {
                newAddress = HandleDataStructure(variableInfo, variableInfo.OldVariableDataType, address);
            }

            return newAddress;
        }

        [ExcludeFromCodeCoverage]
        public string ReturnType(string type)
        {
            string regExForValBetwBrackets = @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+)\w*";
            return Regex.Match(type, regExForValBetwBrackets, RegexOptions.IgnoreCase).ToString();
        }

        /// <summary>
        /// Gives each child an address from the array's start, stepping by element type; example:
        /// an INT array at %MW100 gets %MW100, %MW101, %MW102, and a DINT array gets %MW100,
        /// %MW102, %MW104.
        /// </summary>
        private IAddressInfo HandleArrayType(IVariable variableInfo, string type, string address)
        {
            IAddressInfo newAddress = new AddressInfo(address, "NOT DEFINED", false, false);
            
            string newAddr = address;

            // Makes the first element reuse the start address instead of stepping past it.
            isFirst = true;

            foreach (IVariable child in variableInfo.Children)
            {
                // type is the whole array declaration; PopulateAddress reduces it to the element
                // type.
                child.AddressInfo = PopulateAddress(newAddr, type);

                // A row of a two-dimensional array takes the next step itself, and the recursion
                // sets isFirst again, so the row's first element shares the row's address.
                if (child.Children.Count > 0)
                {
                    newAddress = HandleArrayType(child, type, newAddress.Address);
                    newAddr = newAddress.Address;
                }
                else
                {
                    newAddr = child.AddressInfo.Address;
                    newAddress = child.AddressInfo;
                }
            }

            return newAddress;
        }

        /// <summary>
        /// Places struct members one after another, each stepping by the previous member's type;
        /// example: a, b and c typed INT, DINT and INT at %MW10 land at %MW10, %MW11 and %MW13.
        /// </summary>
        private IAddressInfo HandleDataStructure(IVariable variableInfo, string type, string address)
        {
            IAddressInfo newAddress = new AddressInfo(address, "NOT DEFINED", false, false);

            foreach (IVariable child in variableInfo.Children)
            {
                // Once a nested call returns null, for a member whose parent type is neither array
                // nor struct, later members get no address.
                if (newAddress != null)
                {
                    child.AddressInfo = PopulateAddress(newAddress != null ? newAddress.Address : null, child.OldVariableDataType);
                    newAddress = child.AddressInfo;

                    if (child.Children.Count > 0)
                    {
                        string regexForDerivedType = child.OldVariableDataType;
                        var data = CheckIsADDTType(regexForDerivedType);


                        if (data != null)
                        {
                            // A DDT member is judged by its array declaration or by its kind.
                            regexForDerivedType = data.OldVariableDataType.Equals("ARRAY") ? data.Children[0].OldVariableDataType : data.OldVariableDataType;
                        }
                        // Removes "ARRAY[...] OF " so the nested layout steps by element type;
                        // `.+` keeps everything after the declaration prefix.
                        regexForDerivedType = regexForDerivedType.Contains("ARRAY") ? Regex.Match(regexForDerivedType, @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+).+").ToString() : regexForDerivedType;
                        // Nested elements start at the member's own address, and the last one
                        // placed becomes the base for the next member.
                        newAddress = HandleBasicDataType(child, regexForDerivedType, newAddress.Address);
                    }
                }
            }

            return newAddress;
        }

        /// <summary>
        /// Computes one element's address from the given base and the type of the previously placed
        /// element, then advances the shared cursor; BOOL, BYTE and string elements share an
        /// address in pairs using the low-byte and high-byte flags.
        /// </summary>
        private IAddressInfo PopulateAddress(string address, string type)
        {
            IAddressInfo newAddress = new AddressInfo(address.ToUpper(), "NOT DEFINED", false, false);
            double incrementalValue = -1;

            string paddedAddress = string.Empty;

            string regExForString = @"(?<=string\[)\d+";

            string actualType = type.ToUpper();

            string length = string.Empty;


            // A lowercase "string[n]" type gives its length n; uppercase STRING is handled by the
            // byte-pair rules below instead.
            length = Regex.Match(type, regExForString).ToString();

            // A DDT type is resolved to its array declaration or its kind before the element type
            // is extracted.
            var data = CheckIsADDTType(type);

            if (data != null)
            {
                if (data.OldVariableDataType.Equals("ARRAY"))
                {
                    actualType = data.Children[0].OldVariableDataType;
                }
                else
                {
                    actualType = data.OldVariableDataType;
                }
            }

            if (actualType.Contains("ARRAY"))
            {
                data = ContainsADdtType(actualType);

                if (data != null)
                {
                    actualType = data.OldVariableDataType.Equals("ARRAY") ? data.Children[0].OldVariableDataType : data.OldVariableDataType;
                }
                // Takes the one-dimensional element type; example: "ARRAY[0..3] OF INT" gives
                // "INT".
                actualType = Regex.Match(actualType, @"(?<=\w+\[\d\.\.\d+\]\s\w+\s+)\w*").ToString();

                if (actualType == string.Empty)
                {
                    // Falls back to the two-dimensional element type, read from the original type
                    // string.
                    actualType = Regex.Match(type, @"(?<=\w+\[\d\.\.\d+\,\d\.\.\d+\]\s\w+\s+)\w*").ToString();
                }

                if (actualType == string.Empty)
                {
                    data = ContainsADdtType(type);

                    if (data != null)
                    {
                        if (data.OldVariableDataType.Equals("ARRAY"))
                        {
                            actualType = data.Children[0].OldVariableDataType;
                        }
                        else
                        {
                            actualType = data.OldVariableDataType;
                        }
                    }
                    actualType = Regex.Match(actualType, @"(?<=\w+\[\d\.\.\d+\,\d\.\.\d+\]\s\w+\s+)\w*").ToString();
                }
            }

            // string[n] elements are packed character by character by HandleStringXType, except
            // the first element of an array, which only records its type at the start address.
            if (length != string.Empty)
            {
                actualType = "string";

                if (isFirst)
                {
                    newAddress.AddressType = actualType;
                    isFirst = false;
                }
                else
                {
                    // Continues from the cursor, or from the given address when nothing has been
                    // placed yet.
                    IAddressInfo info = PreviousAddressInformation.Address != string.Empty ? PreviousAddressInformation : new AddressInfo(address.ToUpper(), "NOT DEFINED", false, false);
                    newAddress = HandleStringXType(int.Parse(length, CultureInfo.InvariantCulture), info);
                }

                return newAddress;
            }
            else
            {
                newAddress.AddressType = actualType;
            }


            // First element of a variable: it takes the base address unchanged, and a BOOL or BYTE
            // marks the low byte as used.
            if (PreviousAddressInformation.Address == string.Empty)
            {
                PreviousAddressInformation = newAddress;

                if (actualType.Equals("BOOL") || actualType.Equals("BYTE"))
                {
                    newAddress.LSBIsSET = true;
                }

                if (isFirst == true)
                { isFirst = false; }

                return newAddress;
            }

            // No step: the previous address is returned and both flags are cleared.
            if (isDoubleType || isFirst)
            {
                newAddress = PreviousAddressInformation;
                if (isFirst == true) { isFirst = false; }
                if (isDoubleType == true) { isDoubleType = false; }
                return newAddress;
            }

            // The step comes from the previous element's type; example: after an INT at %MW100,
            // the step is 1, giving %MW101.
            incrementalValue = ConstDictionary.ContainsKey(PreviousAddressInformation.AddressType) ? ConstDictionary[PreviousAddressInformation.AddressType] : -1;

            // An unknown previous type skips stepping, so the new element keeps the passed
            // address.
            if (Math.Abs(incrementalValue - -1) > 0.00001)
            {
                if (PreviousAddressInformation.AddressType == "string")
                {
                    address = PreviousAddressInformation.Address;
                }
                // Only the first digit run is stepped, and only the %KD, %KF, %MW, %MF and %KW
                // prefixes are carried over to the new address.
                var variableAddress = Regex.Match(address, @"\d+").ToString();
                string addressPrefix = Regex.Match(address, @"%K[D|F]|%M[W|F]|%KW", RegexOptions.IgnoreCase).ToString();
                double dAddress = double.Parse(variableAddress, NumberStyles.Any, CultureInfo.InvariantCulture) + incrementalValue;
                paddedAddress = addressPrefix + dAddress.ToString();
                newAddress.Address = paddedAddress;
                if (actualType.Equals("BOOL") || actualType.Equals("STRING") || actualType.Equals("BYTE"))
                {

                    if (actualType.Equals("BOOL") || actualType.Equals("BYTE"))
                    {
                        // Two BOOLs share one address: after a BOOL at %MW10 with the low byte
                        // used, the next one stays at %MW10 with the high byte set, and the one
                        // after that moves to %MW11 with the low byte set.
                        if (PreviousAddressInformation.AddressType.Equals("BOOL") ||
                            PreviousAddressInformation.AddressType.Equals("BYTE") ||
                            PreviousAddressInformation.AddressType.Equals("string"))
                        {
                            if (!PreviousAddressInformation.MSBIsSET)
                            {
                                if (PreviousAddressInformation.AddressType.Equals("BOOL") || 
                                    PreviousAddressInformation.AddressType.Equals("BYTE") || 
                                    PreviousAddressInformation.AddressType == "string")
                                {
                                    //LOW BYTE OF PREVIOUS HAS SMTH
                                    newAddress.Address = address;
                                    newAddress.MSBIsSET = true;
                                }
                            }
                            else
                            {   //HIGH BYTE OF PREVIOUS BYTE HAS SMTH, MOVE TO NEXT

                                if (PreviousAddressInformation.MSBIsSET || (!PreviousAddressInformation.LSBIsSET && !PreviousAddressInformation.MSBIsSET))
                                {
                                    newAddress.LSBIsSET = true;
                                }
                            }
                        }
                        else
                        {
                            // After a STRING, a BOOL or BYTE copies the STRING's byte flags; after
                            // any other non-byte type, it starts at the low byte of the stepped
                            // address.
                            if (PreviousAddressInformation.AddressType.Equals("STRING"))
                            {
                                if (PreviousAddressInformation.LSBIsSET)
                                {
                                    newAddress.LSBIsSET = true;
                                }
                                if (PreviousAddressInformation.MSBIsSET)
                                {
                                    newAddress.MSBIsSET = true;
                                }
                            }
                            if (!PreviousAddressInformation.AddressType.Equals("STRING"))
                            {
                                newAddress.LSBIsSET = true;
                            }
                        }
                    }

                    // A STRING after a byte-sized element with its low byte used shares that
                    // address using the high byte; if the high byte was used, it takes the low
                    // byte of the stepped address.
                    if (actualType.Equals("STRING"))
                    {
                        if (PreviousAddressInformation.AddressType.Equals("BOOL") || 
                            PreviousAddressInformation.AddressType.Equals("BYTE") || 
                            PreviousAddressInformation.AddressType.Equals("string"))
                        {
                            if (PreviousAddressInformation.LSBIsSET)
                            {
                                newAddress.Address = address;
                                newAddress.MSBIsSET = true;

                            }
                            else if (PreviousAddressInformation.MSBIsSET)
                            {
                                newAddress.LSBIsSET = true;

                            }
                        }
                        else if (PreviousAddressInformation.AddressType.Equals("STRING"))
                        {
                            if (PreviousAddressInformation.MSBIsSET)
                            {
                                newAddress.MSBIsSET = true;
                            }
                            if (PreviousAddressInformation.LSBIsSET)
                            {
                                newAddress.LSBIsSET = true;
                            }
                        }
                    }
                }
                else
                {
                    // Word-sized and larger types use the whole address, so neither byte flag is
                    // set.
                    newAddress.LSBIsSET = newAddress.MSBIsSET = false;
                }
            }

            // Advancing the cursor here makes the next call step from this element.
            PreviousAddressInformation = newAddress;
            return newAddress;
        }
        //Update AddressInfo for string which is converted from string to STRING

        private IAddressInfo HandleStringXType(int index, IAddressInfo AddressInfo)
        {
            IAddressInfo newAddress;

            // Places index characters two per address starting from the cursor and returns the
            // first character's address, carrying the last character's byte flags; example: after
            // a string cursor at %MW20 using its low byte, 3 characters take %MW20 high, %MW21 low
            // and %MW21 high.
            IAddressInfo returnAddress = new AddressInfo(AddressInfo.Address, "NOT DEFINED", false, false);
            returnAddress.AddressType = "string";
            int j = 0;
            string strAdd = AddressInfo.Address.ToUpper();
            //to create STRING with [x]
            for (j = 0; j < index; j++)
            {
                newAddress = new AddressInfo(strAdd, "NOT DEFINED", false, false);
                newAddress.AddressType = "string";
                // An empty cursor is seeded with the current address and its low byte, and no step
                // is taken.
                if (PreviousAddressInformation.Address == string.Empty)
                {
                    PreviousAddressInformation.Address = newAddress.Address;
                    PreviousAddressInformation.LSBIsSET = true;
                    PreviousAddressInformation.AddressType = "string";
                    continue;
                }
                // The previous low byte is used, so this character takes the high byte of the same
                // address.
                if (PreviousAddressInformation.LSBIsSET)
                {
                    newAddress.Address = PreviousAddressInformation.Address;
                    newAddress.MSBIsSET = true;
                }
                // The previous address is full, or neither byte is marked, so this character moves
                // by the previous type's step and takes the low byte.
                if (PreviousAddressInformation.MSBIsSET || (!PreviousAddressInformation.MSBIsSET && !PreviousAddressInformation.LSBIsSET))
                {
                    var currentIncrement = ConstDictionary.ContainsKey(PreviousAddressInformation.AddressType) ? ConstDictionary[PreviousAddressInformation.AddressType] : -1;

                    var tempAddress = double.Parse(Regex.Match(strAdd, @"\d+").ToString(), NumberStyles.Any, CultureInfo.InvariantCulture) + currentIncrement;

                    var addressPrefix = Regex.Match(strAdd, @"%K[D|F]|%M[W|F]|%KW", RegexOptions.IgnoreCase).ToString();

                    newAddress.Address = addressPrefix + tempAddress.ToString();
                    newAddress.LSBIsSET = true;
                }

                PreviousAddressInformation = newAddress;
                strAdd = newAddress.Address;

                // The first character's address becomes the string's returned address.
                if (j == 0)
                {
                    returnAddress.Address = newAddress.Address;
                }
            }
            returnAddress.LSBIsSET = PreviousAddressInformation.LSBIsSET;
            returnAddress.MSBIsSET = PreviousAddressInformation.MSBIsSET;

            return returnAddress;
        }

        /// <summary>
        /// Sets the block that CheckIsPresentInDataBlock and UpdateUnityModel read; call it before
        /// UpdateIListNewInitialValueVariables so values can be written in place.
        /// </summary>
        public void UpdateM580DataBlock(XmlNode m580DataBlock)
        {
            this._M580DataBlock = m580DataBlock;
        }
        #endregion

    }
}
