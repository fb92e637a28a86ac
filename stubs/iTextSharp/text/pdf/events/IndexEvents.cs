// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

namespace iTextSharp.text.pdf.events
{
    /// <summary>
    /// Page events that collect index entries; holds the port's handler.
    /// </summary>
    public class IndexEvents
    {
        internal readonly itextport::iTextSharp.text.pdf.events.IndexEvents Port =
            new itextport::iTextSharp.text.pdf.events.IndexEvents();
    }
}
