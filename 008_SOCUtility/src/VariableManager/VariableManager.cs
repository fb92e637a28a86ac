using SOCUtility.Interfaces;
using SOCUtility.VariableManager.VariableFactory;
using UnityDataModelInterfaces;

namespace SOCUtility.VariableManager
{
    /// <summary>
    /// Process-wide holder of the variable factories; SOCUtilityManager hands it out through
    /// GetVariableManager and passes the loaded model on to it.
    /// </summary>
    public sealed class VariableManager : IVariableManager
    {
        /// <summary>
        /// Built once when the type is first used; the private constructor keeps Instance the only
        /// object, so every caller shares these factories and the model they hold.
        /// </summary>
        private static readonly VariableManager SingleInstance = new VariableManager();

        public static VariableManager Instance => SingleInstance;

        private VariableManager()
        {
            VariableTagGenFactory = new VariableTagGenFactory<IVariableTagGenerator>();
            VariableTypeGenFactory = new VariableTypeGenFactory<IVariableTypeGenerator>();
            VariableAddrGenFactory = new VariableAddrGenFactory<IVariableAddrGenerator>();
            VariablePushPullGenFactory = new VariableInvalidDescPushPullGenFactory<IPushPullGenerator>();
            VariableDataTypePushPullGenFactory = new VariableSingleDimArrPushPullGenFactory<IDataTypePushPullGenerator>();
        }

        public IVariableFactory<IVariableTagGenerator> VariableTagGenFactory { get; }
        public IVariableFactory<IVariableTypeGenerator> VariableTypeGenFactory { get; }
        public IVariableFactory<IVariableAddrGenerator> VariableAddrGenFactory { get; }
        public IVariableFactory<IPushPullGenerator> VariablePushPullGenFactory { get; }
        /// <summary>
        /// This one is an IDataTypeFactory, not an IVariableFactory, and SetUnityModel does not
        /// pass the model to it.
        /// </summary>
        public IDataTypeFactory<IDataTypePushPullGenerator> VariableDataTypePushPullGenFactory { get; }

        /// <summary>
        /// Hands the model to every factory that takes one.
        /// </summary>
        public void SetUnityModel(IUnityModel unitymodel)
        {
            // Each call reaches all users of Instance at once, since the factories are shared
            // process-wide.
            VariableTagGenFactory.SetUnityModel(unitymodel);
            VariableTypeGenFactory.SetUnityModel(unitymodel);
            VariableAddrGenFactory.SetUnityModel(unitymodel);
            VariablePushPullGenFactory.SetUnityModel(unitymodel);
        }
    }
}
