// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

using System;

namespace iTextSharp.text
{
    /// <summary>
    /// A document; holds the port's document, to which writers and parsers listen.
    /// Disposing it closes it, which finishes the PDF.
    /// </summary>
    public class Document : IDisposable
    {
        internal readonly itextport::iTextSharp.text.Document Port;

        /// <summary>A document of the given page size and margins.</summary>
        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            Port = new itextport::iTextSharp.text.Document(pageSize.Port, marginLeft, marginRight, marginTop, marginBottom);
        }

        /// <summary>Opens the document for adding content.</summary>
        public void Open()
        {
            Port.Open();
        }

        /// <summary>Adds a paragraph; true if it was added.</summary>
        public bool Add(Paragraph element)
        {
            return Port.Add(element.Port);
        }

        /// <summary>Closes the document (once; further calls have no effect).</summary>
        public void Dispose()
        {
            Port.Dispose();
        }
    }
}
