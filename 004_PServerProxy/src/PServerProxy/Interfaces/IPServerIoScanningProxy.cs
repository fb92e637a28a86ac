using System.Collections.Generic;
using System.Xml;

namespace PServerProxy.Interfaces
{
    public interface IPServerIoScanningProxy
    {    
        /// <summary>
        /// Returns a string for the module added to the main rack at the given slot.
        /// </summary>
        string AddBMENOCModuleInMainRack(int slotNumber, string nocPartNumber, string version);
         
        string AddGenericModbusDevice(string parentDtmId, string devicename);
        
        string GetNewlyAddedModuleGuid(Dictionary<string,string> dtmIdlist);

        /// <summary>
        /// getControlParameterData is passed by reference and may be replaced by the call.
        /// </summary>
        bool AddScanlineToGenericModbusDevice(string parentGuid, string childGuid, string scanlineData, string ipAddress,
            bool bIsParentIsCpu, ref string getControlParameterData);

        string GetControlParametersFromMasterDtm(string parentGuid);

        /// <summary>
        /// Takes the control parameter text for the parent so it can be adapted and written back.
        /// </summary>
        void AdaptAndInvokeSetControlParameter(string parentGuid, string getControlParameter);

        void ResetHealthTimeOutField(XmlNode docElement);

        string GetAliasName(string dtmId);
    }
}
