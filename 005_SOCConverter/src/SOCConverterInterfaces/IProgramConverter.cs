using UnityDataModelInterfaces;

namespace SOCConverterInterfaces
{
    /// <summary>
    /// Analyses or converts every program section of a Unity model.
    /// </summary>
    public interface IProgramConverter
    {
        /// <summary>
        /// Analyses all program sections of the model.
        /// </summary>
        void Analyze(IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData);

        /// <summary>
        /// Converts all program sections of the model.
        /// </summary>
        void Convert(IUnityModel unityModel, IAnalyzeConvertDependencyData dependencyData);
    }
}
