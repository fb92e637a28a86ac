// Stand-in adapter for iTextSharp 5 over iTextSharp.LGPLv2.Core (port of iTextSharp 4.1.6):
// iTextSharp 5 and its XMLWorker are not served on NuGet. Only what SOCUtility calls.
extern alias itextport;

namespace iTextSharp.text
{
    /// <summary>
    /// A font in iTextSharp 5's form (family as the <see cref="FontFamily"/> enum), made as the
    /// port's font, whose family is an int constant of the same value.
    /// </summary>
    public class Font
    {
        /// <summary>Bold style.</summary>
        public const int BOLD = itextport::iTextSharp.text.Font.BOLD;

        /// <summary>The standard font families.</summary>
        public enum FontFamily
        {
            TIMES_ROMAN = itextport::iTextSharp.text.Font.TIMES_ROMAN
        }

        internal readonly itextport::iTextSharp.text.Font Port;

        /// <summary>A font of the given family, size and style.</summary>
        public Font(FontFamily family, float size, int style)
        {
            Port = new itextport::iTextSharp.text.Font((int)family, size, style);
        }

        /// <summary>A font of the given family and size, normal style.</summary>
        public Font(FontFamily family, float size)
        {
            Port = new itextport::iTextSharp.text.Font((int)family, size);
        }
    }
}
