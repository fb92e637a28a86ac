// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

using System.IO;
using iTextSharp.text.pdf.events;

namespace iTextSharp.text.pdf
{
    /// <summary>
    /// Writes a document as PDF to a stream; holds the port's writer.
    /// </summary>
    public class PdfWriter
    {
        internal readonly itextport::iTextSharp.text.pdf.PdfWriter Port;

        private PdfWriter(itextport::iTextSharp.text.pdf.PdfWriter port)
        {
            Port = port;
        }

        /// <summary>A writer that listens to <paramref name="document"/> and writes to <paramref name="os"/>.</summary>
        public static PdfWriter GetInstance(Document document, Stream os)
        {
            return new PdfWriter(itextport::iTextSharp.text.pdf.PdfWriter.GetInstance(document.Port, os));
        }

        /// <summary>The page event handler.</summary>
        public IndexEvents PageEvent
        {
            set { Port.PageEvent = value.Port; }
        }
    }
}
