using System.Collections.Generic;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// IF to provide conversion error info to the bindingdevice to display live data transfer 
    /// </summary>
    public interface IProgramConversionReportRepository
    {
        /// <summary>
        /// Messages are gathered separately for the analysis pass and the conversion pass.
        /// ClearData empties both lists before a new run.
        /// </summary>
        List<string> ProgramAnalysisConvError { get; }

        List<string> ProgramConversionConvError { get; }

        /// <summary>
        /// nested comments with not ending comment after starting comment
        /// </summary>
        /// <param name="message"></param>
        void AddAnalysisConvError(string message);

        void AddConversionConvError(string message);

        void ClearData();
    }
}
