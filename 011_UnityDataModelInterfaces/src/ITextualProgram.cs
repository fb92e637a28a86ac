/*
 * Splits ST or IL program text into lists of lines. It also encodes keywords and special
 * characters, allowing nested comments or not on each call.
 */
using System.Collections.Generic;
using System.Xml;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// ST/IL program interface with gettters and setters
    /// </summary>
    public interface ITextualProgram
    {  
        List<string> GetTextualProgramBodyAsList(string textualProgramBody);
        XmlNode IlSourceNode { get; }
        /// <summary>
        /// The encoded text is the return value, and a separate integer result comes back through
        /// the out parameter.
        /// </summary>
        string EncodeKeyWordsAndSpecialCharacters(string inputCodeSection, bool allowNestedComment, out int result);
        List<string> ConvertProgramToList();

    }
}
