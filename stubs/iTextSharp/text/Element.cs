// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

namespace iTextSharp.text
{
    /// <summary>
    /// Element constants, with the port's values.
    /// </summary>
    public static class Element
    {
        /// <summary>Centred alignment.</summary>
        public const int ALIGN_CENTER = itextport::iTextSharp.text.Element.ALIGN_CENTER;
    }
}
