// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

namespace iTextSharp.text
{
    /// <summary>
    /// Standard page sizes, taken from the port.
    /// </summary>
    public static class PageSize
    {
        /// <summary>ISO A4 (595 x 842 points).</summary>
        public static readonly Rectangle A4 = new Rectangle(itextport::iTextSharp.text.PageSize.A4);
    }
}
