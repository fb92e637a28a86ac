// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

namespace iTextSharp.text
{
    /// <summary>
    /// A page size (the type of <see cref="PageSize.A4"/>); holds the port's rectangle.
    /// </summary>
    public class Rectangle
    {
        internal readonly itextport::iTextSharp.text.Rectangle Port;

        internal Rectangle(itextport::iTextSharp.text.Rectangle port)
        {
            Port = port;
        }
    }
}
