using UnityDataModelInterfaces;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Interface definition for VariableFactory
    /// </summary>
    /// <typeparam name="T">Generic type of the handler returned for a direct address</typeparam>
    public interface IVariableFactory<out T>
    {
        /// <summary>
        /// Interface declaration of GetDirectAddressHandler method
        /// </summary>
        /// <param name="directAddress">Direct Address</param>
        /// <returns>Handler for the given direct address</returns>
        T GetDirectAddressHandler(string directAddress);

        /// <summary>
        /// Sets unity model to the factory
        /// </summary>
        /// <param name="unityModel">Unity Model</param>
        void SetUnityModel(IUnityModel unityModel);
    }
}
