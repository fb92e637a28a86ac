// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

namespace iTextSharp.text
{
    /// <summary>
    /// A paragraph of text in one font; holds the port's paragraph.
    /// </summary>
    public class Paragraph
    {
        internal readonly itextport::iTextSharp.text.Paragraph Port;

        /// <summary>A paragraph holding <paramref name="str"/> in <paramref name="font"/>.</summary>
        public Paragraph(string str, Font font)
        {
            Port = new itextport::iTextSharp.text.Paragraph(str, font.Port);
        }

        /// <summary>The alignment (an <see cref="Element"/> ALIGN_ constant).</summary>
        public int Alignment
        {
            get { return Port.Alignment; }
            set { Port.Alignment = value; }
        }
    }
}
