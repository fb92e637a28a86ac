/*
 * Sequential-function-chart section that is built without source XML. It carries the program type,
 * the converter name and a list of child project items.
 */
using System.Collections.Generic;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
namespace UnityDataModel
{
    /// <summary>
    /// The Sfc program class
    /// </summary>
    public class SfcProgram : UnitySectionBase
    {
        private readonly string _programConverter = "SFCConverter";

        /// <summary>
        /// The Sfc program constructor
        /// </summary>
        public SfcProgram()
        {      
            // Starts as an empty list, so child items can be added straight away.
            subPrograms = new List<IUnityProProjectItem>();
            ProgramType = ProgramSectionType.SequentialFunctionChart;
        }

        /// <inheritdoc />
        public override string ProgramConverter => _programConverter;

        /// <inheritdoc />
        public override List<IUnityProProjectItem> subPrograms { get; set; }
    }
}
