using System.Collections.Generic;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;

namespace UnityDataModel
{
    /// <summary>
    /// This class defines the DFB Program
    /// </summary>
    public class DfbProgram : UnitySectionBase
    {
        /// <summary>
        /// This name is returned by ProgramConverter and is the same for every DFB program.
        /// </summary>
        private readonly string _programConverter = "DFBConverter";

        /// <summary>
        /// DfbProgram constructor
        /// </summary>
        public DfbProgram()
        {
            // Starts with an empty list so callers can add sub-items without a null check.
            subPrograms = new List<IUnityProProjectItem>();
            ProgramType = ProgramSectionType.DerivedFunctionBlock;
        }

        /// <summary>
        /// Converter name for Dfb program
        /// </summary>
        public override string ProgramConverter
        {
            get { return _programConverter; }
        }

        /// <summary>
        /// Add SFC step object in list
        /// </summary>
        public override List<IUnityProProjectItem> subPrograms { get; set; }
    }
}
