/*
 * Models a variable with its old and new data type and address, its value, its comment and nested
 * children, and converts between it and XML. BuildArrayType and BuildChildList append new entries
 * to Children. The three instance methods look up existing children by name or array index and
 * overwrite their value, comment and sometimes name, so Children must be filled before they run.
 * GetXmlString writes the variable back out, and uses a form with instanceElementDesc elements
 * when Childlist, a separate index-keyed dictionary, has entries.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Xml;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace UnityDataModel
{
    [ExcludeFromCodeCoverage]
    public class VariableInfo : IVariable
    {
        /// <summary>
        /// Backing fields for the properties below. _newVariableAddress starts equal to
        /// OldVariableAddress and differs from it only after NewVariableAddress is set.
        /// </summary>
        private string _comment;
        private string _name;
        private string _value;
        private string _newvariableDataType;
        private string _newVariableAddress;
        private ParentDataType _parentDataType;
        /// <summary>
        /// Null unless passed to the constructor or set later.
        /// </summary>
        public IAddressInfo AddressInfo { get; set; }

        /// <summary>
        /// The single address argument seeds both OldVariableAddress and NewVariableAddress, while
        /// the old and new data types are passed separately. Childlist and Children start empty,
        /// never null.
        /// </summary>
        public VariableInfo(string name, string oldvariableDataType, string newvariableDataType, string value, string variableAddress, string comment, ParentDataType parentDataType = ParentDataType.IsNotDefined, IAddressInfo addressInfo = null)
        {
            _name = name;
            OldVariableDataType = oldvariableDataType;
            _newvariableDataType = newvariableDataType;
            _value = value;
            OldVariableAddress = variableAddress;
            _newVariableAddress = variableAddress;
            _comment = comment;
            Childlist = new Dictionary<int, IVariable>();
            Children = new List<IVariable>();
            ParentVariableDataType = parentDataType;
            AddressInfo = addressInfo;
        }

        /// <summary>
        /// Output depends only on Childlist, not on Children. With no entries it returns one flat
        /// element plus a trailing newline. For example, name "X", type "INT", address "%MW1",
        /// comment "c" and value "5" give &lt;variables name="X" typeName="INT"
        /// topologicalAddress="%MW1"&gt;&lt;comment&gt;c&lt;/comment&gt;&lt;variableInit
        /// value="5"&gt;&lt;/variableInit&gt;&lt;/variables&gt;.
        /// </summary>
        public string GetXmlString()
        {
            if (Childlist.Count > 0)
            {
                return BuildVariableWithChildlist();
            }
            else
            {
                return String.Format(@"<variables name=""{0}"" typeName=""{1}"" topologicalAddress=""{2}""><comment>{3}</comment><variableInit value=""{4}""></variableInit></variables>", _name, _newvariableDataType, _newVariableAddress, _comment, _value) + "\n";
            }
        }

        /// <summary>
        /// Builds a bare variables element, then adds one instanceElementDesc for each Childlist
        /// entry whose comment or value is not empty, named by the dictionary key in brackets. An
        /// entry with both empty is left out entirely. In this form the parent's own comment and
        /// value are not written, and no newline is appended.
        /// </summary>
        private string BuildVariableWithChildlist()
        {
            XmlDocument xdoc = new XmlDocument();

            string xmlString = String.Format(@"<variables name=""{0}"" typeName=""{1}"" topologicalAddress=""{2}""></variables>", _name, _newvariableDataType, _newVariableAddress);
            xdoc.LoadXml(xmlString);
            XmlNode mainVariableNode = xdoc.DocumentElement;
            if (mainVariableNode != null)
            {
                foreach (KeyValuePair<int, IVariable> childItem in this.Childlist)
                {
                    if (childItem.Value.Comment != string.Empty || childItem.Value.Value != string.Empty)
                    {
                        // Each child is parsed in its own XmlDocument, so it must be imported into
                        // the main document before AppendChild, which throws for a node owned by
                        // another document. For example, key 3 with comment "(*x*) " and value "5"
                        // gives <instanceElementDesc name="[3]"><comment>(*x*)
                        // </comment><value>5</value></instanceElementDesc>.
                        string xmlChildstring = String.Format(@"<instanceElementDesc name=""[{0}]""><comment>{1}</comment><value>{2}</value></instanceElementDesc>", childItem.Key, childItem.Value.Comment, childItem.Value.Value);
                        XmlDocument xdoc1 = new XmlDocument();
                        xdoc1.LoadXml(xmlChildstring);
                        XmlNode variableChildNode1 = xdoc1.DocumentElement;
                        if (variableChildNode1 != null && mainVariableNode.OwnerDocument != null)
                        {
                            mainVariableNode.AppendChild(mainVariableNode.OwnerDocument.ImportNode(variableChildNode1, true));
                        }
                    }
                }
                return mainVariableNode.OuterXml;
            }
            else
            {
                return string.Empty;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Does nothing for null. Otherwise UpdateArrayNode appends one child, so each call adds
        /// another entry.
        /// </summary>
        internal void BuildArrayType(XmlNode arrayNode)
        {
            if (arrayNode != null)
            {
                UpdateArrayNode(arrayNode);
            }
        }

        /// <summary>
        /// The array node's inner text becomes both the old and the new type of a child with an
        /// empty name, value, address and comment. A node with empty text adds nothing.
        /// </summary>
        private void UpdateArrayNode(XmlNode arrayNode)
        {
            if (arrayNode != null)
            {
                if (!arrayNode.InnerText.Equals(string.Empty))
                {
                    string dataType = string.Empty;
                    dataType = arrayNode.InnerText;
                    Children.Add(new VariableInfo(string.Empty, dataType, dataType, string.Empty, string.Empty, string.Empty));
                }
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Type as read from the source. NewVariableDataType holds the type that GetXmlString
        /// writes.
        /// </summary>
        public string OldVariableDataType { get; set; }

        public string NewVariableDataType
        {
            get
            {
                return _newvariableDataType;
            }
            set
            {
                _newvariableDataType = value;
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        /// <summary>
        /// Address as read from the source. GetXmlString writes NewVariableAddress instead.
        /// </summary>
        public string OldVariableAddress { get; set; }

        public string NewVariableAddress
        {
            get
            {
                return _newVariableAddress;
            }
            set
            {
                _newVariableAddress = value;
            }
        }

        /// <summary>
        /// Used in this class only by GetXmlString: each key becomes an "[n]" element name and each
        /// entry contributes its Comment and Value.
        /// </summary>
        public Dictionary<int, IVariable> Childlist { get; set; }
        /// <summary>
        /// Filled by BuildArrayType and BuildChildList and searched by name in the instance
        /// methods, which update the matching entries in place.
        /// </summary>
        public List<IVariable> Children { get; set; }

        /// <summary>
        /// Set from the constructor argument, which defaults to IsNotDefined. Children created in
        /// this class keep that default.
        /// </summary>
        public ParentDataType ParentVariableDataType
        {
            get
            {
                return _parentDataType;
            }
            set
            {
                _parentDataType = value;
            }
        }

        /// <summary>
        /// A null node is ignored. Otherwise one child is appended per call.
        /// </summary>
        public void BuildChildList(XmlNode xmlnode)
        {
            if (xmlnode != null)
            {
                UpdateChildList(xmlnode);
            }
        }

        /// <summary>
        /// Missing name or typeName attributes leave null for the child's name and types. For
        /// example, name="A" typeName="INT" with comment "hi" and value "3" adds child A of type
        /// INT with value "3", comment "(*hi*) " and an empty address. A node whose Attributes is
        /// null, such as a non-element node, adds nothing.
        /// </summary>
        private void UpdateChildList(XmlNode node)
        {
            if (node != null)
            {
                if (node.Attributes != null)
                {
                    string variableName = null;
                    if (node.Attributes["name"] != null)
                    {
                        variableName = node.Attributes["name"].Value;
                    }
                    string variableType = null;
                    if (node.Attributes["typeName"] != null)
                    {
                        variableType = node.Attributes["typeName"].Value;
                    }
                    string comment = string.Empty;
                    XmlNode variableComment = node.SelectSingleNode("./comment");
                    if (variableComment != null)
                    {
                        // InnerXml keeps any markup inside the comment element. The text is
                        // wrapped as "(*...*) " with a trailing space, the same wrapping every
                        // build method here uses.
                        comment = "(*" + variableComment.InnerXml + "*) ";
                    }
                    string initialValue = string.Empty;
                    // Only a non-empty value element replaces the empty default, so a missing
                    // value element and an empty one give the same result.
                    XmlNode elementaryVariableInitialvalue = node.SelectSingleNode("./value");
                    if (elementaryVariableInitialvalue != null && !elementaryVariableInitialvalue.InnerText.Equals(string.Empty))
                    {
                        initialValue = elementaryVariableInitialvalue.InnerText;
                    }
                    Children.Add(new VariableInfo(variableName, variableType, variableType, initialValue, string.Empty, comment));
                }
            }
        }

        /// <summary>
        /// Applies one instance node to varInfo. The first child whose Name equals the node's name
        /// (exact and case-sensitive) takes the node's value and comment. Then each
        /// instanceElementDesc under the node updates a matching element inside that child. The
        /// node's type and address are read but not copied to the existing child.
        /// </summary>
        internal void BuildChildListForVariableInstance(XmlNode node, VariableInfo varInfo)
        {
            // Starts at -1 and changes only when a bracketed number is parsed, so its value
            // carries over from one instanceElementDesc to the next.
            int arrayIndex = -1;
            if (node != null)
            {
                if (node.Attributes != null)
                {
                    string variableAddress = null;

                    string variableName = null;
                    if (node.Attributes["name"] != null)
                    {
                        variableName = node.Attributes["name"].Value;
                    }
                    string variableType = null;
                    if (node.Attributes["typeName"] != null)
                    {
                        variableType = node.Attributes["typeName"].Value;
                    }

                    if (node.Attributes["topologicalAddress"] != null)
                    {
                        variableAddress = node.Attributes["topologicalAddress"].Value;
                    }

                    string comment = string.Empty;
                    XmlNode variableComment = node.SelectSingleNode("./comment");
                    if (variableComment != null)
                    {
                        comment = "(*" + variableComment.InnerXml + "*) ";
                    }
                    string initialValue = string.Empty;
                    XmlNode elementaryVariableInitialvalue = node.SelectSingleNode("./value");
                    if (elementaryVariableInitialvalue != null && !elementaryVariableInitialvalue.InnerText.Equals(string.Empty))
                    {
                        initialValue = elementaryVariableInitialvalue.InnerText;
                    }
                    // Only Value and Comment of this temporary object are used below.
                    VariableInfo tmpVarInfo = new VariableInfo(variableName, variableType, variableType, initialValue, variableAddress, comment);
                    VariableInfo childVariableInfo = null;

                    // Because of the break, only the first child with that name is updated. Later
                    // children with the same name stay untouched.
                    foreach (var childItem in varInfo.Children)
                    {
                        if (childItem.Name.Equals(variableName))
                        {
                            // cast is required as Children is a list of IVariable...
                            childVariableInfo = childItem as VariableInfo;
                            break;
                        }
                    }
                    // Both fields are overwritten even when the node has no comment or value, so
                    // they become empty strings.
                    if (childVariableInfo != null)
                    {
                        childVariableInfo.Value = tmpVarInfo.Value;
                        childVariableInfo.Comment = tmpVarInfo.Comment;
                    }
                    var InstanceElementDescList = node.SelectNodes("./instanceElementDesc");
                    // Only direct instanceElementDesc children are processed, in document order.
                    // Index, comment and value are read from each one the same way as for the
                    // parent node.
                    if (InstanceElementDescList != null && InstanceElementDescList.Count > 0)
                    {
                        string arrayNum = string.Empty;
                        foreach (XmlNode childInstanceElement in InstanceElementDescList)
                        {
                            string arrayname = string.Empty;
                            if (childInstanceElement?.Attributes != null)
                            {
                                if (childInstanceElement?.Attributes["name"] != null)
                                {
                                    arrayname = childInstanceElement.Attributes["name"].Value;
                                }
                            }
                            // Spaces are removed, then the regex takes the digits directly before
                            // a closing bracket. "[ 12 ]" gives "12", and "[2,5]" gives "5", so
                            // only the last index of a multi-index name is used.
                            arrayNum = Regex.Match(arrayname.Replace(" ", ""), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString();
                            if (arrayNum != "")
                            {
                                // int.TryParse sets arrayIndex to 0 when the digits overflow an
                                // int, so a name such as "[99999999999]" is treated as index 0.
                                int.TryParse(arrayNum, out arrayIndex);
                            }
                            if (childInstanceElement != null)
                            {
                                if (childInstanceElement.Attributes != null)
                                {
                                    string childVariableName = null;
                                    if (childInstanceElement.Attributes["name"] != null)
                                    {
                                        childVariableName = childInstanceElement.Attributes["name"].Value;
                                    }
                                    if (childInstanceElement.Attributes["typeName"] != null)
                                    {
                                        _ = childInstanceElement.Attributes["typeName"].Value;
                                    }
                                    string childcomment = string.Empty;
                                    XmlNode childvariableComment = childInstanceElement.SelectSingleNode("./comment");
                                    if (childvariableComment != null)
                                    {
                                        childcomment = "(*" + childvariableComment.InnerXml + "*) ";
                                    }
                                    string childvariableInitValue = string.Empty;
                                    XmlNode childelementaryVariableInitialvalue = childInstanceElement.SelectSingleNode("./value");
                                    if (childelementaryVariableInitialvalue != null && !childelementaryVariableInitialvalue.InnerText.Equals(string.Empty))
                                    {
                                        childvariableInitValue = childelementaryVariableInitialvalue.InnerText;
                                    }
                                    // An element is matched only when an index has been found and
                                    // the named child has children of its own. The grandchild is
                                    // matched by a name equal to the index text, ignoring case.
                                    if (arrayIndex != -1)
                                    {
                                        VariableInfo childVariableArrayElemInfo = null;
                                        if (childVariableInfo != null && childVariableInfo.Children != null && childVariableInfo.Children.Count > 0)
                                        {

                                            foreach (var childItem in childVariableInfo.Children)
                                            {
                                                if (childItem.Name.Equals(arrayIndex.ToString(), StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    // cast is required as Children is a list of IVariable...
                                                    childVariableArrayElemInfo = childItem as VariableInfo;
                                                    break;
                                                }
                                            }
                                        }
                                        if (childVariableArrayElemInfo != null)
                                        {
                                            // The element is renamed to the full instance name,
                                            // for example from "3" to "[3]". A later lookup by
                                            // "3", in this call or another, no longer finds it.
                                            childVariableArrayElemInfo.Name = childVariableName;
                                            childVariableArrayElemInfo.Value = childvariableInitValue;
                                            childVariableArrayElemInfo.Comment = childcomment;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the children of varInfo that stand for elements of a one-dimensional array. The
        /// index comes from the node's own name, so "[4]" gives 4. Every child named "4" gets the
        /// node's type as both old and new type, its value, its address as OldVariableAddress and
        /// its comment. NewVariableAddress stays as it was. A null varInfo leaves everything
        /// unchanged.
        /// </summary>
        public void BuildChildListForOneDimensionArray(XmlNode node, VariableInfo varInfo)
        {
            int arrayIndex = -1;
            if (node != null)
            {
                if (node.Attributes != null)
                {
                    string variableAddress = null;

                    string variableName = null;
                    if (node.Attributes["name"] != null)
                    {
                        variableName = node.Attributes["name"].Value;
                    }
                    // When the name has no bracketed number, arrayIndex stays -1 and only a child
                    // named "-1" would match.
                    if (!string.IsNullOrEmpty(variableName))
                    {
                        string arrayNum = Regex.Match(variableName.Replace(" ", ""), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString();
                        if (arrayNum != "")
                        {
                            int.TryParse(arrayNum, out arrayIndex);
                        }
                    }
                    string variableType = null;
                    if (node.Attributes["typeName"] != null)
                    {
                        variableType = node.Attributes["typeName"].Value;
                    }

                    if (node.Attributes["topologicalAddress"] != null)
                    {
                        variableAddress = node.Attributes["topologicalAddress"].Value;
                    }

                    string comment = string.Empty;
                    XmlNode variableComment = node.SelectSingleNode("./comment");
                    if (variableComment != null)
                    {
                        comment = "(*" + variableComment.InnerXml + "*) ";
                    }
                    string initialValue = string.Empty;
                    XmlNode elementaryVariableInitialvalue = node.SelectSingleNode("./value");
                    if (elementaryVariableInitialvalue != null && !elementaryVariableInitialvalue.InnerText.Equals(string.Empty))
                    {
                        initialValue = elementaryVariableInitialvalue.InnerText;
                    }
                    VariableInfo tmpVarInfo = new VariableInfo(variableName, variableType, variableType, initialValue, variableAddress, comment);
                    if (varInfo != null)
                    {
                        // There is no break, so every child with the matching name is updated. The
                        // comparison is ordinal and case-sensitive.
                        foreach (var childItem in varInfo.Children)
                        {
                            if (childItem.Name.Equals(arrayIndex.ToString()))
                            {
                                childItem.OldVariableDataType = variableType;
                                childItem.NewVariableDataType = variableType;
                                childItem.Value = initialValue;
                                childItem.OldVariableAddress = variableAddress;
                                childItem.Comment = comment;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles an element of a two-dimensional array. The node's name gives the outer index,
        /// whose child in varInfo is updated. Each instanceElementDesc gives an inner index, whose
        /// grandchild is updated. For example, node "[1]" with element "[1,0]" renames child "1" to
        /// "[1]" and grandchild "0" to "[1,0]", and copies their values and comments.
        /// </summary>
        internal void BuildChildListForVariableInstanceForTwoDType(XmlNode node, VariableInfo varInfo)
        {
            int arrayIndex = -1;
            if (node != null)
            {
                if (node.Attributes != null)
                {
                    string variableName = null;
                    if (node.Attributes["name"] != null)
                    {
                        variableName = node.Attributes["name"].Value;
                    }
                    string variableType = null;
                    if (node.Attributes["typeName"] != null)
                    {
                        variableType = node.Attributes["typeName"].Value;
                    }

                    string comment = string.Empty;
                    XmlNode variableComment = node.SelectSingleNode("./comment");
                    if (variableComment != null)
                    {
                        comment = "(*" + variableComment.InnerXml + "*) ";
                    }
                    string initialValue = string.Empty;
                    XmlNode elementaryVariableInitialvalue = node.SelectSingleNode("./value");
                    if (elementaryVariableInitialvalue != null && !elementaryVariableInitialvalue.InnerText.Equals(string.Empty))
                    {
                        initialValue = elementaryVariableInitialvalue.InnerText;
                    }

                    // Created with an empty address, so the copy below sets the matched child's
                    // OldVariableAddress to an empty string.
                    VariableInfo tmpVarInfo = new VariableInfo(variableName, variableType, variableType, initialValue, string.Empty, comment);
                    // Starts as a detached object. If no index is found it stays detached, so the
                    // updates below change nothing in varInfo, and it has no children to search.
                    VariableInfo childVariableInfo = new VariableInfo(variableName, variableType, variableType, initialValue, string.Empty, comment);
                    if (!string.IsNullOrEmpty(variableName))
                    {
                        string arrayNum = Regex.Match(variableName.Replace(" ", ""), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString();
                        if (arrayNum != "")
                        {
                            int.TryParse(arrayNum, out arrayIndex);
                        }
                    }
                    // An index of -1 means the name had no bracketed number, and childVariableInfo
                    // keeps the detached object.
                    if (arrayIndex != -1)
                    {
                        IVariable childVariable = null;
                        // There is no break, so the last child whose name matches the index wins.
                        // The comparison ignores case using the current culture. If no child
                        // matches, or the match is not a VariableInfo, childVariableInfo becomes
                        // null and the copy below is skipped.
                        foreach (var childItem in varInfo.Children)
                        {
                            if (childItem.Name.Equals(arrayIndex.ToString(), StringComparison.CurrentCultureIgnoreCase))
                            {
                                childVariable = childItem;
                            }
                        }
                        childVariableInfo = childVariable as VariableInfo;
                    }
                    // Copies the name, value, comment and empty address onto the matched child, so
                    // a child named "1" becomes "[1]".
                    if (childVariableInfo != null)
                    {
                        childVariableInfo.Name = tmpVarInfo.Name;
                        childVariableInfo.Value = tmpVarInfo.Value;
                        childVariableInfo.Comment = tmpVarInfo.Comment;
                        childVariableInfo.OldVariableAddress = tmpVarInfo.OldVariableAddress;
                    }
                    var InstanceElementDescList = node.SelectNodes("./instanceElementDesc");
                    if (InstanceElementDescList != null && InstanceElementDescList.Count > 0)
                    {
                        string arrayNum = string.Empty;
                        foreach (XmlNode childInstanceElement in InstanceElementDescList)
                        {
                            string arrayname = string.Empty;
                            if (childInstanceElement?.Attributes != null)
                            {
                                if (childInstanceElement?.Attributes["name"] != null)
                                {
                                    arrayname = childInstanceElement.Attributes["name"].Value;
                                }
                            }
                            arrayNum = Regex.Match(arrayname.Replace(" ", ""), @"\d+\s*(?=\])", RegexOptions.IgnoreCase).ToString();
                            if (arrayNum != "")
                            {
                                // arrayIndex already holds the outer index here, so an element
                                // name without a number reuses the outer index as its inner index.
                                int.TryParse(arrayNum, out arrayIndex);

                            }

                            if (childInstanceElement != null)
                            {
                                if (childInstanceElement.Attributes != null)
                                {
                                    string childVariableName = null;
                                    if (childInstanceElement.Attributes["name"] != null)
                                    {
                                        childVariableName = childInstanceElement.Attributes["name"].Value;
                                    }
                                    if (childInstanceElement.Attributes["typeName"] != null)
                                    {
                                        _ = childInstanceElement.Attributes["typeName"].Value;
                                    }
                                    string childcomment = string.Empty;
                                    XmlNode childvariableComment = childInstanceElement.SelectSingleNode("./comment");
                                    if (childvariableComment != null)
                                    {
                                        childcomment = "(*" + childvariableComment.InnerXml + "*) ";
                                    }
                                    string childvariableInitValue = string.Empty;
                                    XmlNode childelementaryVariableInitialvalue = childInstanceElement.SelectSingleNode("./value");
                                    if (childelementaryVariableInitialvalue != null && !childelementaryVariableInitialvalue.InnerText.Equals(string.Empty))
                                    {
                                        childvariableInitValue = childelementaryVariableInitialvalue.InnerText;
                                    }
                                    if (arrayIndex != -1)
                                    {
                                        VariableInfo childVariableArrayElemInfo = null;
                                        // A null childVariableInfo is replaced by an empty list,
                                        // so no element is updated. As with the outer lookup, the
                                        // last matching grandchild wins.
                                        foreach (var childItem in childVariableInfo?.Children ?? new List<IVariable>())
                                        {
                                            if (childItem.Name.Equals(arrayIndex.ToString(), StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                // cast is required as Children is a list of IVariable...
                                                childVariableArrayElemInfo = childItem as VariableInfo;
                                            }
                                        }
                                        if (childVariableArrayElemInfo != null)
                                        {
                                            childVariableArrayElemInfo.Name = childVariableName;
                                            childVariableArrayElemInfo.Value = childvariableInitValue;
                                            childVariableArrayElemInfo.Comment = childcomment;

                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
