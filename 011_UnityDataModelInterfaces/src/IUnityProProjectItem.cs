using static SOCInterfaces.SharedConstants;
using System.Collections.Generic;
using UnityDataModelInterfaces.Constants;


namespace UnityDataModelInterfaces
{
    /// <summary>
    ///  Unity interface with all the programs sections with respective getter and setters
    /// </summary>
    public interface IUnityProProjectItem
    {
        /// <summary>
        /// Program sections can nest; subPrograms holds child sections of the same shape.
        /// </summary>
        string ProgramConverter { get; }
        /// <summary>
        /// Input holds the source text and Output the converted text for the same section.
        /// </summary>
        string InputCodeSection { get; set; }
        string OutputCodeSection { get; set; }
        string SectionName { get; set; }
        string SectionType { get; set; }
        ProgramSectionType ProgramType { get; set; }
        List<IUnityProProjectItem> subPrograms { get; set; }
    }
}
