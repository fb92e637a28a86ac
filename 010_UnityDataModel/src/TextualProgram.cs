/*
 * Holds the text of a textual program section and provides ways to split it into statement pieces.
 * The constructor stores the source node and its InnerText. The split methods cut after THEN,
 * after ELSE, after a semicolon, or after a colon followed by a line break or tab. Each delimiter
 * stays at the end of the piece before it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using SOCUtility;
using UnityDataModelInterfaces;

namespace UnityDataModel
{
    /// <inheritdoc />
    public abstract class TextualProgram : UnitySectionBase, ITextualProgram
    {
        /// <inheritdoc />
        public XmlNode IlSourceNode => _SourceXML;
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        public override List<IUnityProProjectItem> subPrograms { get; set; }

        private readonly StringBuilder _stringBuilder = new StringBuilder();
        

        /// <inheritdoc />
        protected TextualProgram(XmlNode sourceNode, string sectionName)
        {
            if (sourceNode == null) { return; }
            XmlNode parentNode = sourceNode.ParentNode;

            if (parentNode != null)
            {
                XmlNode programNode = parentNode.SelectSingleNode("identProgram");

                if (programNode?.Attributes != null)
                {
                    
                        SectionName = !string.IsNullOrEmpty(sectionName)
                                          ? sectionName
                                          : programNode.Attributes["name"].Value;
                        SectionType = programNode.Attributes.GetNamedItem("task") != null
                                              ? programNode.Attributes["task"].Value
                                              : programNode.Attributes["type"].Value;
                    
                }
            }

            _SourceXML = sourceNode;
            SectionName = sectionName;
            // InnerText drops all markup and keeps only the text content, which the split methods
            // below work on.
            InputCodeSection = sourceNode.InnerText;
        }

        /// <inheritdoc />
        public string EncodeKeyWordsAndSpecialCharacters(string inputCodeSection, bool allowNestedComment, out int result)
        {
            // Passes the text to the helper together with a new empty instruction list and false
            // as the fourth argument; the helper's status comes back through result.
            string fixedInputCode =Helper.HandleCommentAndUnCommentedBlock(inputCodeSection,
                new List<InstructionInfo>()
                , allowNestedComment, false,
                out result);
            return fixedInputCode;
        }

        /// <inheritdoc />
        public List<string> ConvertProgramToList()
        {
            List<string> ilBodyList = new List<string>();
            // Splitting happens only when the upper-cased text contains one of these address
            // prefixes; otherwise the method returns an empty list, not the whole text.
            if (InputCodeSection.ToUpper().Contains("%MD") || InputCodeSection.ToUpper().Contains("%MF") ||
                InputCodeSection.ToUpper().Contains("%KD") || InputCodeSection.ToUpper().Contains("%KF") ||
                InputCodeSection.ToUpper().Contains("%S") || InputCodeSection.ToUpper().Contains("%I")
                || InputCodeSection.ToUpper().Contains("%Q") || InputCodeSection.ToUpper().Contains("%IW")
                || InputCodeSection.ToUpper().Contains("%QW"))
            {
                string pattern = "(?<=THEN|ELSE|: \\r\\n|:\\r\\n|:\\t|;)";
                // The lookbehind has no word boundary, so with IgnoreCase a word such as elsewhere
                // is also cut after else.
                string[] substrings = Regex.Split(InputCodeSection, pattern, RegexOptions.IgnoreCase);
                ilBodyList.AddRange(substrings);
            }
            return ilBodyList;

        }

        /// <inheritdoc />
        public List<string> GetTextualProgramBodyAsList(string textualProgramBody)
        {
            List<string> ilBodyList = new List<string>();
            string pattern = "(?<=THEN|ELSE|: \\r\\n|:\\r\\n|:\\t|;)";
            // Example: "A;B THEN C;" gives "A;", "B THEN", " C;" and a final empty string, because
            // a split at the very end leaves an empty tail.
            string[] substrings = Regex.Split(textualProgramBody, pattern, RegexOptions.IgnoreCase);
            ilBodyList.AddRange(substrings);
            return ilBodyList;
        }
    }
}
