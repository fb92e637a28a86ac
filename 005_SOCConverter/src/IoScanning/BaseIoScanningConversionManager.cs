using System.Collections.Generic;
using System.Xml;
namespace SOCConverter.IoScanning
{
    public abstract class BaseIoScanningConversionManager
    {
        protected BaseIoScanningConversionManager(string family, string mainRackPartNumber) { }
        protected abstract List<string> GetTopologyAddressOfEthernetIoScanners(XmlDocument sourceApplication);
        protected abstract void AddBmeNocForEthernetModuleWithNoEthernetLink(XmlDocument sourceApplication, List<string> topologyAddresslist, string commModuleVersion);
        protected abstract string GetPartNumber(string topologyAddress, XmlDocument sourceApplication);
        protected abstract Dictionary<string, int> AllocateSlotNumbers(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu);
        protected abstract bool CheckIsSelectedEthernetModuleCompatible(XmlDocument sourceApplication, string topoAddress);
        protected abstract bool IsNocRequiredForCopro(List<string> topologyAddresslist, XmlDocument sourceApplication, int numberOfScanlinesBasedOnCpu);
        protected abstract int GetConfiguredScanlinesCount(string topologyAddress, XmlDocument sourceApplication);
    }
}
