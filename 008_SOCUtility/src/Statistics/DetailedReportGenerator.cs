/*
 * Collects conversion messages as HTML in one StringBuilder per instance: callers fill a format
 * template with two or three items, and each message is terminated with "<br>".
 * GetDetailedConversionReport hands back the live buffer, and ClearDetailedConversionReport
 * empties it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace SOCUtility.Statistics
{
    public class DetailedReportGenerator
    {
        private StringBuilder detailedConversionReport;

        public DetailedReportGenerator()
        {
            this.detailedConversionReport = new StringBuilder();
        }

        public void AddMessageToConversionReport(string message, string firstItem, string secondItem)
        {
            if (message != null)
            {
                // A null template is skipped silently. A placeholder beyond the supplied items,
                // such as {2} here, throws FormatException, which is not caught.
                message = string.Format(message, firstItem, secondItem);
                message += "<br>";
                this.detailedConversionReport.Append(message);
            }
        }

        public void AddMessageToConversionReport(string message, string firstItem, string secondItem, string thirdItem)
        {
            if (message != null)
            {
                message = string.Format(message, firstItem, secondItem,thirdItem);
                message += "<br>";
                this.detailedConversionReport.Append(message);
            }
        }

        [ExcludeFromCodeCoverage]
        public void AddMessageToConversionReportForSpecialCase(string message)
        {
            if (message != null)
            {
                // The message is appended as is, without formatting, so braces in the text need no
                // escaping.
                message += "<br>";
                this.detailedConversionReport.Append(message);
            }
        }

        /// <summary>
        /// Returns the same builder rather than a copy, so later additions or a Clear show up
        /// through any reference already handed out.
        /// </summary>
        public StringBuilder GetDetailedConversionReport()
        {
            return this.detailedConversionReport;
        }

        public void ClearDetailedConversionReport()
        {
            this.detailedConversionReport.Clear();
        }
    }
}
