namespace SOCUserInterface.Utilities
{
    /// <summary>
    /// Holds the active page index in static state, so one value is shared across the whole
    /// application domain; the private constructor keeps callers on the static members.
    /// </summary>
    public class HelpInfoProvider
    {
        private HelpInfoProvider()
        {
        }

        /// <summary>
        /// Read or write the active wizard page index 
        /// so the context help can find the page to
        /// display help for.
        /// </summary>
        public static int ActivePageIndex { get; set; }

        /// <summary>
        /// Based on current wizard page, return the help
        /// page name to the calling function to find valid help page.
        /// </summary>
        /// <returns></returns>
        public static string GetHelpPageName()
        {
            // Pages 2 through 5 share one topic. Any index outside 0–7, including a negative one,
            // falls back to the same topic as page 0.
            switch (ActivePageIndex)
            {
                case 0:
                    return "m580upcnvrt_D-SE-0062229.htm#D-SE-0062229";
                case 1:
                    return "m580upcnvrt_D-SE-0062303.htm#D-SE-0062303";
                case 2: // Plc Information page.
                    return "m580upcnvrt_D-SE-0062304.htm#D-SE-0062304";
                case 3: // Conversion Options
                    return "m580upcnvrt_D-SE-0062304.htm#D-SE-0062304";
                case 4:
                    return "m580upcnvrt_D-SE-0062304.htm#D-SE-0062304";
                case 5:
                    return "m580upcnvrt_D-SE-0062304.htm#D-SE-0062304";
                case 6:
                    return "m580upcnvrt_D-SE-0062302.htm#D-SE-0062302";
                case 7: 
                    return "m580upcnvrt_D-SE-0062305.htm#D-SE-0062305";
                default:
                    return "m580upcnvrt_D-SE-0062229.htm#D-SE-0062229";
            }
        }
    }
}
