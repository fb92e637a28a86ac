/*
 * Turns an HTML report file into an A4 PDF with iTextSharp and its XMLWorker. The method reads the
 * whole file into memory and strips some fixed text from it. It then opens a document with
 * 30-point margins, adds title paragraphs, and hands the cleaned HTML to the XHTML parser before
 * adding the closing line. Any failure is rethrown after the streams are released.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.events;
using iTextSharp.tool.xml;

namespace SOCUtility.UmacPdfGenerator
{
    public class UmacHtmlToPdfConverter
    {
        public UmacHtmlToPdfConverter()
        {
        }

        /// <summary>
        /// Writes two centred title lines, a blank spacer, the parsed HTML report, then
        /// conversionCompany as a closing line. Exceptions are passed on to the caller after the
        /// streams are released.
        /// </summary>
        public void GenerateNewPdf(string evoHtmlReportFilePath,string pdfFileName, string text, string conversionCompany)
        {
            // These are declared outside the try block so the finally block can dispose whichever
            // of them were actually opened before a failure.
            Stream outputPdfStream = null;
            FileStream fileStream = null;
            StreamReader htmlReportStreamReader = null;
            try
            {
                fileStream = new FileStream(evoHtmlReportFilePath, FileMode.Open, FileAccess.Read);
                htmlReportStreamReader = new StreamReader(fileStream);
                String htmlText = htmlReportStreamReader.ReadToEnd();
                // The input is fully read and closed before the output file is created, so the
                // report file is no longer held open while the PDF is written.
                htmlReportStreamReader.Close();
                fileStream.Close();

                // These replacements run on the whole text before parsing, and only the "\r\n"
                // pair is removed, so a lone "\n" or "\r" stays in the text.
                htmlText = htmlText.Replace("\r\n", "");
                htmlText = htmlText.Replace("\0", "");
                htmlText = htmlText.Replace("<=0.0", "");

                // FileMode.Create overwrites any existing file at pdfFileName.
                outputPdfStream = new FileStream(pdfFileName, FileMode.Create);
                using (Document doc = new Document(PageSize.A4, 30, 30, 30, 30))
                {
                    PdfWriter writer = PdfWriter.GetInstance(doc, outputPdfStream);
                    doc.Open();
                    // The page event is attached after Open and before any content is added, so it
                    // is in place for every page.
                    writer.PageEvent = new IndexEvents();

                    Paragraph firstParagraph = new Paragraph("Unity M580 Application Converter",
                        new Font(Font.FontFamily.TIMES_ROMAN, 14, Font.BOLD));
                    firstParagraph.Alignment = Element.ALIGN_CENTER;

                    Paragraph secongParagraph = new Paragraph(text,
                        new Font(Font.FontFamily.TIMES_ROMAN, 14, Font.BOLD));
                    secongParagraph.Alignment = Element.ALIGN_CENTER;

                    // A paragraph of spaces at 16 points serves as the blank spacer between the
                    // titles and the report body.
                    Paragraph thirdParagraph = new Paragraph("     ",
                        new Font(Font.FontFamily.TIMES_ROMAN, 16));
                    thirdParagraph.Alignment = Element.ALIGN_CENTER;

                    doc.Add(firstParagraph);
                    doc.Add(secongParagraph);
                    doc.Add(thirdParagraph);

                    using (var sr = new StringReader(htmlText))
                    {
                        // The parsed HTML elements are added in order after the three opening
                        // paragraphs, and a parse error goes to the catch block below.
                        XMLWorkerHelper.GetInstance().ParseXHtml(writer, doc, sr);
                    }

                    Paragraph finalParagraph = new Paragraph(conversionCompany,
                        new Font(Font.FontFamily.TIMES_ROMAN, 12, Font.BOLD));
                    finalParagraph.Alignment = Element.ALIGN_CENTER;
                    doc.Add(finalParagraph);
                    doc.Dispose();
                }
                outputPdfStream.Dispose();
            }
            catch (Exception ex)
            {
                ex.ToString();
                // A bare throw passes the original exception on with its stack trace intact.
                throw;
            }
            finally
            {
                outputPdfStream?.Dispose();
                fileStream?.Dispose();
                htmlReportStreamReader?.Dispose();
            }
        }
    }
}
