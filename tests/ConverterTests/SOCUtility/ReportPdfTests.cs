extern alias itextport;

using System;
using System.IO;
using System.Text;
using SOCUtility.UmacPdfGenerator;
using Xunit;

namespace ConverterTests.SOCUtility
{
    public class ReportPdfTests
    {
        // A report's HTML holds empty rows (<tr></tr>); its PDF still holds what follows them.
        [Fact]
        public void ReportPdfHoldsTheTextAfterATableWithAnEmptyRow()
        {
            string folder = Path.Combine(Path.GetTempPath(), "pdf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string html = Path.Combine(folder, "report.html");
            string pdf = Path.Combine(folder, "report.pdf");
            // The empty <tr></tr> in the second table is the case under test. The cell after it
            // and the following paragraph must still reach the PDF.
            File.WriteAllText(html, "<html><body><table style=\"width:100%\"><tr><th>Analysis</th></tr></table>" +
                "<table style=\"width:100%\"><tr></tr><tr><td>140CPU67160</td></tr></table><p>Information</p></body></html>");

            new UmacHtmlToPdfConverter().GenerateNewPdf(html, pdf, "Evaluation Report", "ClosingLine");

            // The itextport alias picks the iTextSharp assembly referenced under that name for the
            // reader.
            var reader = new itextport::iTextSharp.text.pdf.PdfReader(pdf);
            var text = new StringBuilder();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                // Latin1 maps each byte to one character, so the raw content stream can be
                // searched. Text appears there as string literals in parentheses, hence the
                // "(...)" in the assertions.
                text.Append(Encoding.Latin1.GetString(reader.GetPageContent(page)));
            }

            Assert.Contains("(140CPU67160)", text.ToString());
            Assert.Contains("(Information)", text.ToString());
            // The last argument to GenerateNewPdf must also appear as text in the output.
            Assert.Contains("(ClosingLine)", text.ToString());
        }
    }
}
