/*
 * Holds one scan line's settings: address, Ethernet card number, scan line number and six
 * read/write strings. Values are stored as given with no checks. The read/write fields stay empty
 * until SetReadWriteParameters runs; afterwards only the two lengths and ScanlineNum can be
 * changed individually from outside.
 */
namespace SOCConverter.IoScanning.STProgramSection
{
    /// <summary>
    /// ScanlineConfiguration - Class to hold the scanline configuration parameters to create an Ioscanner config in Predefined section
    /// </summary>
    public class ScanlineConfiguration
    {
        public string IpAddress { get; private set; }
        public int EthernetCardNum { get; private set; }
        /// <summary>
        /// The only property with a public setter, so callers can renumber a scan line after
        /// construction.
        /// </summary>
        public int ScanlineNum { get; set; }
        public string ReadMasterObject { get; private set; } = string.Empty;
        public string ReadRefSlave { get; private set; } = string.Empty;
        public string Readlength { get; private set; } = string.Empty;
        public string WriteMasterObject { get; private set; } = string.Empty;
        public string WriteRefSlave { get; private set; } = string.Empty;
        public string WriteLength { get; private set; } = string.Empty;

        public ScanlineConfiguration(string ipAddress, int scanlineNum, int ethernetCardNum)
        {
            IpAddress = ipAddress;
            ScanlineNum = scanlineNum;
            EthernetCardNum = ethernetCardNum;
        }

        /// <summary>
        /// Sets all six fields at once, overwriting earlier values, including with empty or null
        /// arguments.
        /// </summary>
        public void SetReadWriteParameters(string readMasterObject, string readRefSlave, string readlength, string writeMasterObject, string writeRefSlave, string writelength)
        {
            SetReadMasterObject(readMasterObject);
            SetReadRefSlave(readRefSlave);
            SetReadlength(readlength);
            SetWriteMasterObject(writeMasterObject);
            SetWriteRefSlave(writeRefSlave);
            SetWritelength(writelength);
        }
        private void SetReadMasterObject(string readMasterObject)
        {
            ReadMasterObject = readMasterObject;
        }

        private void SetReadRefSlave(string readRefSlave)
        {
            ReadRefSlave = readRefSlave;
        }

        /// <summary>
        /// Public, unlike the other setters, so a read length can be changed without resetting the
        /// rest; SetWritelength below works the same way.
        /// </summary>
        public void SetReadlength(string readlength)
        {
            Readlength = readlength;
        }

        private void SetWriteMasterObject(string writeMasterObject)
        {
            WriteMasterObject = writeMasterObject;
        }

        private void SetWriteRefSlave(string writeRefSlave)
        {
            WriteRefSlave = writeRefSlave;
        }

        public void SetWritelength(string writelength)
        {
            WriteLength = writelength;
        }
    }
}
