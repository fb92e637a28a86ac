using SOCConverterInterfaces;
using UnityDataModelInterfaces;

namespace SOCConverter
{
    /// <summary>
    /// Converts a DFB type: each section of the DFB (ST, IL, LD or FBD) goes to the converter the
    /// section names; those converters handle the DFBSECTION section type themselves.
    /// </summary>
    public class DFBConverter : IConverter
    {
        /// <summary>
        /// Analyses every section of the DFB.
        /// </summary>
        /// <param name="unityProProjectItem">the DFB program item</param>
        /// <param name="unitymodel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">analysis results shared between the converters</param>
        /// <returns>the number of sections that found no converter</returns>
        public int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData)
        {
            return HandleSubPrograms(unityProProjectItem, unitymodel, dependencyData, true);
        }

        /// <summary>
        /// Converts every section of the DFB.
        /// </summary>
        /// <param name="unityProProjectItem">the DFB program item</param>
        /// <param name="unityModel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">analysis results shared between the converters</param>
        /// <returns>the number of sections that found no converter</returns>
        public int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData)
        {
            return HandleSubPrograms(unityProProjectItem, unityModel, dependencyData, false);
        }

        private static int HandleSubPrograms(IUnityProProjectItem dfbItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData, bool performOnlyAnalysis)
        {
            int sectionsWithoutConverter = 0;
            if (dfbItem?.subPrograms == null)
            {
                return sectionsWithoutConverter;
            }

            foreach (IUnityProProjectItem section in dfbItem.subPrograms)
            {
                IConverter converter = ProgramConverter.CreateConverter(section.ProgramConverter);
                if (converter == null)
                {
                    sectionsWithoutConverter++;
                    continue;
                }

                if (performOnlyAnalysis)
                {
                    converter.Analyze(section, unityModel, dependencyData);
                }
                else
                {
                    converter.Convert(section, unityModel, dependencyData);
                }
            }

            return sectionsWithoutConverter;
        }
    }
}
