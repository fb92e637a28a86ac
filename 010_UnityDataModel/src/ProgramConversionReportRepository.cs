/*
 * Collects error messages from the analysis step and the conversion step in two separate lists.
 * Each message is wrapped in a fixed convError template before it is stored, and an identical
 * wrapped entry is never added twice.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace UnityDataModel
{
    /// <summary>
    /// This class is data structure which holds program progression and conversion details.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProgramConversionReportRepository : UnityDataModelInterfaces.IProgramConversionReportRepository
    {

        /// <inheritdoc />
        public List<string> ProgramAnalysisConvError { get; }= new List<string>();

        /// <inheritdoc />
        public List<string> ProgramConversionConvError { get; }= new List<string>();

        /// <inheritdoc />
        public void AddAnalysisConvError(string message)
        {
            // Only the exact empty string is skipped. A null message passes this check, and
            // String.Replace with null removes the placeholder, so the stored entry is \n{
            // convError('');}.
            if (message == string.Empty)
            {
                return;
            }
            // Example: the message abc is stored as a newline followed by { convError('abc');}.
            string finalMessage = "\n{ convError('{message}');}"
                                      .Replace("{message}", message);
            if (!ProgramAnalysisConvError.Contains(finalMessage))
                ProgramAnalysisConvError.Add(finalMessage);
        }

        /// <inheritdoc />
        public void AddConversionConvError(string message)
        {
            if (message == string.Empty)
            {
                return;
            }
            string finalMessage = "\n{ convError('{message}');}"
                                      .Replace("{message}", message);
            if (!ProgramConversionConvError.Contains(finalMessage))
                ProgramConversionConvError.Add(finalMessage);
        }

        /// <inheritdoc />
        public void ClearData()
        {
            // Only the conversion list is emptied; analysis errors remain.
            ProgramConversionConvError.Clear();
        }
    }
}
