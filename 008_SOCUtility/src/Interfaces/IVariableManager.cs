using UnityDataModelInterfaces;

namespace SOCUtility.Interfaces
{
    /// <summary>
    /// Setting the model here passes it on to every factory, so they all work on the same model.
    /// </summary>
    public interface IVariableManager
    {
        /// <summary>
        /// Gets VariableTagGenFactory
        /// </summary>
        IVariableFactory<IVariableTagGenerator> VariableTagGenFactory { get; }

        /// <summary>
        /// Gets VariableTypeGenFactory
        /// </summary>
        IVariableFactory<IVariableTypeGenerator> VariableTypeGenFactory { get; }

        /// <summary>
        /// Gets  VariableAddrGenFactory
        /// </summary>
        IVariableFactory<IVariableAddrGenerator> VariableAddrGenFactory { get; }

        /// <summary>
        /// Gets VariablePushPullGenFactory
        /// </summary>
        IVariableFactory<IPushPullGenerator> VariablePushPullGenFactory { get; }

        /// <summary>
        /// Gets VariableDataTypePushPullGenFactory
        /// </summary>
        IDataTypeFactory<IDataTypePushPullGenerator> VariableDataTypePushPullGenFactory { get; }

        /// <summary>
        /// Sets unity model to all the factories
        /// </summary>
        /// <param name="unitymodel">Unity Model</param>
        void SetUnityModel(IUnityModel unitymodel);
    }
}
