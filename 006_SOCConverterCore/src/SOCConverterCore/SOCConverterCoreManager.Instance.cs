/*
 * This part of SOCConverterCoreManager holds the single static instance and the progress delegate,
 * and picks the default BME NOC part number from the Unity version. It also releases the global
 * SUT connection and forwards reserved-rack queries to the hardware mapping manager only for local
 * replacement types. GetIOScanlinesBasedOnCPUSelected turns a spaced M580 CPU name into the number
 * of I/O scanlines that CPU supports.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using SOCConverterInterfaces;
using SOCConverter.Constants;
using SOCConverterCore.License;
using SOCInterfaces;
using SOCResources;
using SOCUtility.Constants;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace SOCConverterCore
{
    /// <summary>
    /// Class represents the SOC converter core manager.
    /// </summary>
    public partial class SOCConverterCoreManager : ISOCConverterCoreManager

    {
        #region delegates
        /// <summary>
        /// Signature for PServerApiProgressEvent subscribers, which receive a single string.
        /// </summary>
        public delegate void PServerApiEventHandler(string par);
        #endregion

        #region properties
        /// <summary>
        /// Created once when the type is initialized and kept for the process lifetime, so all
        /// callers share the same manager state.
        /// </summary>
        private static readonly ISOCConverterCoreManager SocConverterCoreManager = new SOCConverterCoreManager();

        [ExcludeFromCodeCoverage]
        private void SetBmeNocDefaultPartNumber()
        {
            // The comparison is inclusive, so a version exactly equal to UnityVersion_13_1 gets
            // the "_4" suffix, and any lower version falls through to "_3".
            if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_13_1)
            {
                selectedBMENOC = "BMENOC0301_4";
                return;
            }

            selectedBMENOC = "BMENOC0301_3";
        }
        #endregion
        #region Api
        [ExcludeFromCodeCoverage]
        public void ReleaseResources()
        {
            // Disposes the shared SUT connection held in Global, not a member of this instance.
            Global.SutConnect.Dispose();            
        }
        [ExcludeFromCodeCoverage]
        public string GetM580ReservedRackNumbers(ushort busNumber, Int32 rackNUmber,
           SharedConstants.ReplacementType replacementType)
        {
            string reservedRacksetting = string.Empty;
            // Only LocalX80 and LocalPremium consult the mapping manager; any other replacement
            // type returns an empty string.
            if (replacementType == SharedConstants.ReplacementType.LocalX80 ||
                replacementType == SharedConstants.ReplacementType.LocalPremium)
            {
                reservedRacksetting = HwIoModulesMappingManager.GetM580ReservedRackNumbers(
                    busNumber, rackNUmber, replacementType);
            }
            return reservedRacksetting;
        }
        #endregion Api
        #region NonApi methods

        /// <summary>
        /// Matching is exact and case-sensitive on the spaced display name. For example, "BME P58
        /// 1020" gives ScanlineSupport64, "BME P58 2020" through "4020" give ScanlineSupport128,
        /// and every "...40" model from 2040 to 6040 gives ScanlineSupport64. Any other text, null
        /// included, reaches the default case and returns 0.
        /// </summary>
        public int GetIOScanlinesBasedOnCPUSelected(string strSelectedCPU)
        {
            int ioScanlinesBasedOnCPUSelected = 0;
            switch (strSelectedCPU)
            {
                case "BME P58 1020":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport64;
                    break;
                }
                case "BME P58 2020":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport128;
                    break;
                }
                case "BME P58 3020":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport128;
                    break;
                }
                case "BME P58 4020":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport128;
                    break;
                }
                case "BME P58 2040":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport64;
                    break;
                }
                case "BME P58 3040":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport64;
                    break;
                }
                case "BME P58 4040":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport64;
                    break;
                }
                case "BME P58 5040":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport64;
                    break;
                }
                case "BME P58 6040":
                {
                    ioScanlinesBasedOnCPUSelected = ConverterConstants.ScanlineSupport64;
                    break;
                }
                default:
                {
                    ioScanlinesBasedOnCPUSelected = 0;
                    break;
                }
            }

            return ioScanlinesBasedOnCPUSelected;
        }
        #endregion NonApi methods
    }
}
