// Stand-in adapter for iTextSharp 5's XMLWorker over iTextSharp.LGPLv2.Core (port of
// iTextSharp 4.1.6): XMLWorker is not served on NuGet. The port's HtmlWorker parses the HTML.
extern alias itextport;

using System.IO;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace iTextSharp.tool.xml
{
    /// <summary>
    /// Parses HTML into the elements of an open document.
    /// </summary>
    public class XMLWorkerHelper
    {
        private static readonly XMLWorkerHelper instance = new XMLWorkerHelper();

        /// <summary>
        /// A &lt;style&gt; element: XMLWorker reads it as CSS, while HtmlWorker would print its text.
        /// </summary>
        private static readonly Regex styleElement =
            new Regex(@"<style\b[^>]*>.*?</style\s*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// A row with no cell: XMLWorker skips it, while HtmlWorker refuses its table (no columns).
        /// </summary>
        private static readonly Regex emptyRow = new Regex(@"<tr\b[^>]*>\s*</tr\s*>", RegexOptions.IgnoreCase);

        private XMLWorkerHelper()
        {
        }

        /// <summary>The single helper.</summary>
        public static XMLWorkerHelper GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Parses the HTML read from <paramref name="inp"/> and adds its elements to
        /// <paramref name="doc"/>, which <paramref name="writer"/> writes. Style sheets are left out,
        /// not printed (the port's parser applies inline styles and attributes only), and so are
        /// rows with no cell.
        /// </summary>
        public void ParseXHtml(PdfWriter writer, Document doc, TextReader inp)
        {
            string html = emptyRow.Replace(styleElement.Replace(inp.ReadToEnd(), string.Empty), string.Empty);
            new itextport::iTextSharp.text.html.simpleparser.HtmlWorker(doc.Port).Parse(new StringReader(html));
        }
    }
}
