using UnityDataModelInterfaces;

namespace SOCConverterInterfaces
{
    /// <summary>
    /// The analyse/convert contract that the program converters (ST, IL, LD, FBD, SFC and DFB)
    /// fulfil for one Unity Pro project item.
    /// </summary>
    public interface IConverter
    {
        /// <summary>
        /// Analyses the project item without changing the output.
        /// </summary>
        /// <param name="unityProProjectItem">the program section to analyse</param>
        /// <param name="unitymodel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">analysis results shared between the converters</param>
        /// <returns>the analysis status</returns>
        int Analyze(IUnityProProjectItem unityProProjectItem, IUnityModel unitymodel, IAnalyzeConvertDependencyData dependencyData);

        /// <summary>
        /// Converts the project item to its M580 form.
        /// </summary>
        /// <param name="unityProProjectItem">the program section to convert</param>
        /// <param name="unityModel">UnityModel instance which contains all parsed data</param>
        /// <param name="dependencyData">analysis results shared between the converters</param>
        /// <returns>the conversion status</returns>
        int Convert(IUnityProProjectItem unityProProjectItem, IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData);
    }
}
