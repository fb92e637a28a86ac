/*
 * Bundles the transfer direction with the variable whose pull or push statement is being
 * generated; both are fixed at construction.
 */
using SOCUtility.Constants;
using UnityDataModelInterfaces;

namespace SOCUtility.MultiDimArrayAndDataStruct.DFBHandler
{
    public class MultiDimArrStructDfbParameters
    {
        public MultiDimArrStructDfbParameters(EnumConstants.PullPush pullPushType, IVariable varInformation)
        {
            PullPushType = pullPushType;
            VarInformation = varInformation;
        }

        public EnumConstants.PullPush PullPushType { get; }
        public IVariable VarInformation { get; }
    }
}
