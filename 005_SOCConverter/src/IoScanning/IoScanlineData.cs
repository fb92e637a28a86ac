namespace SOCConverter.IoScanning
{
    #region Using Directives

    using System;
    using System.Security;

    #endregion

    /// <summary>
    /// Holds the per-line settings as strings and formats them into one of two XML scan line
    /// templates. Every setting starts as an empty string, so unset fields produce empty attributes
    /// rather than errors.
    /// </summary>
    public class IoScanlineData
    {
        /// <summary>
		/// Gets the scanline data.
		/// </summary>
		/// <param name="noePartNumber">The noe part number.</param>
		/// <param name="ipAddress">The ip address.</param>
		/// <returns>scanLineData</returns>
		public string GetScanlineData(string noePartNumber, string ipAddress)
        {
            // Only these two exact part numbers get the detailed line. The match is ordinal and
            // case-sensitive, so any other spelling or spacing falls through to the compact Modbus
            // line.
            if (noePartNumber == "BMX NOE 0100.2" || noePartNumber == "BMX NOE 0110.2")
            {
                // Used when no address is given, so the IPAddress element still gets four values.
                string[] substring = new string[] { "0", "0", "0", "0" };
                if (ipAddress != null)
                {
                    substring = ipAddress.Split('.');
                }

                // The argument order must match placeholders {0} to {29} in m340_Noe_Scanline.
                // Inserting or removing a field means renumbering both sides, or string.Format
                // throws FormatException or puts values in the wrong attributes. The free texts,
                // description and device name, are escaped for their XML attributes.
                return string.Format(
                    m340_Noe_Scanline,
                    UnitId,
                    HealthTimeOut,
                    RepatitiveRate, // Rate
                    RdMaster,
                    LastValue,
                    ReadRefSlave,
                    ReadLength,
                    WrMaster,
                    WriteRefSlave,
                    WriteLength,
                    SecurityElement.Escape(Description), //Description
                    SlaveSyntaxType,
                    MasterSlave,
                    NbrSlavesLines,
                    RDLengthAsked,
                    WRLengthAsked,
                    DisplayChild,
                    ControlMultiline,
                    GatewayBridgeDevice,
                    InternalIOSLineState,
                    DeviceType,
                    DeviceDTMProtocol,
                    SecurityElement.Escape(DeviceName),
                    RDLengthRequired,
                    WRLengthRequired,
                    PrefixEnable,
                    substring[0], //IP0
                    substring[1], //IP1
                    substring[2], //IP2
                    substring[3]); //IP3
            }
            else
            {
                // Only eight values go into the compact line, and LastValue fills
                // inputFallbackMode. Values are inserted as-is into XML attributes, so a quote or
                // angle bracket in a value changes the markup.
                return string.Format(scanline, UnitId, HealthTimeOut, RepatitiveRate, LastValue, ReadRefSlave, ReadLength, WriteRefSlave, WriteLength);
            }
        }
        /// <summary>
        /// Scanline Property
        /// </summary>
        string scanline = "<ModbusScanLine fixed=\"true\" connectionID=\"\" inputObjectID=\"\" outputObjectID=\"\" unitID=\"{0}\" functionCode=\"0\" healthTimeOut=\"{1}\" repetitiveRate=\"{2}\" connectionRetries=\"0\" inputFallbackMode=\"{3}\" readAddress=\"{4}\" readLength=\"{5}\" writeAddress=\"{6}\" writeLength=\"{7}\" wFixed=\"2\" />";

        /// <summary>
        /// The read and write control lengths are fixed at 125 and 100 here rather than taken from
        /// properties. Any literal brace added to this template must be doubled for string.Format.
        /// </summary>
        private string m340_Noe_Scanline = "<IOSLine unitID=\"{0}\" healthTimeOut=\"{1}\" repRate=\"{2}\" RDMaster=\"{3}\" lastVal=\"{4}\" RDSlave=\"{5}\" RDCount=\"{6}\"  WRMaster=\"{7}\" WRSlave=\"{8}\" WRCount=\"{9}\" description=\"{10}\" SlaveSyntaxType=\"{11}\" MasterSlave=\"{12}\" NbrSlavesLines=\"{13}\" RDLengthAsked=\"{14}\" WRLengthAsked=\"{15}\" RDLengthCtrl=\"125\" WRLengthCtrl=\"100\" DisplayChild=\"{16}\" ControlMultiline=\"{17}\" GatewayBridgeDevice=\"{18}\" InternalIOSLineState=\"{19}\" DeviceType=\"{20}\" DeviceDTMProtocol=\"{21}\" DeviceName=\"{22}\" RDLengthRequired=\"{23}\" WRLengthRequired=\"{24}\" PrefixEnable=\"{25}\"> \n<IPAddress IP0 = \"{26}\" IP1=\"{27}\" IP2=\"{28}\" IP3=\"{29}\"></IPAddress>\n</IOSLine>";
        /// <summary>
		/// Gets or sets the unit id.
		/// </summary>
		/// <value>The unit id.</value>
		public string UnitId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the health time out.
        /// </summary>
        /// <value>The health time out.</value>
        public string HealthTimeOut { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the repatitive rate.
        /// </summary>
        /// <value>The repatitive rate.</value>
        public string RepatitiveRate { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the read length.
        /// </summary>
        /// <value>The read length.</value>
        public string ReadLength { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the last value.
        /// </summary>
        /// <value>The last value.</value>
        public string LastValue { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the length of the write.
        /// </summary>
        /// <value>The length of the write.</value>
        public string WriteLength { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the read ref slave.
        /// </summary>
        /// <value>The read ref slave.</value>
        public string ReadRefSlave { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the write ref slave.
        /// </summary>
        /// <value>The write ref slave.</value>
        public string WriteRefSlave { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the rd master.
        /// </summary>
        /// <value>The rd master.</value>
        public string RdMaster { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the wr master.
        /// </summary>
        /// <value>The wr master.</value>
        public string WrMaster { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; } = string.Empty;
        public string SlaveSyntaxType { get; set; } = string.Empty;
        public string MasterSlave { get; set; } = string.Empty;
        public string NbrSlavesLines { get; set; } = string.Empty;
        public string RDLengthAsked { get; set; } = string.Empty;
        public string WRLengthAsked { get; set; } = string.Empty;
        public string RDLengthCtrl { get; set; } = string.Empty;
        public string WRLengthCtrl { get; set; } = string.Empty;
        public string DisplayChild { get; set; } = string.Empty;
        public string ControlMultiline { get; set; } = string.Empty;
        public string GatewayBridgeDevice { get; set; } = string.Empty;
        public string InternalIOSLineState { get; set; } = string.Empty;
        public string DeviceType { get; set; } = string.Empty;
        public string DeviceDTMProtocol { get; set; } = string.Empty;
        public string DeviceName { get; set; } = string.Empty;
        public string RDLengthRequired { get; set; } = string.Empty;
        public string WRLengthRequired { get; set; } = string.Empty;
        public string PrefixEnable { get; set; } = string.Empty;    
    }
}
