/*
 * Base for scanline master-object handlers: subclasses produce the input and output sections, and
 * this class names each scanline variable and registers it in the Unity model's variable
 * instances, typed as an INT array sized from the scanline's read or write length. The Unity model
 * has to be given through SetUnityModel before variables are built; while it is null, registration
 * is skipped without error.
 */
using System;
using SOCInterfaces;
using SOCUtility;

namespace SOCConverter.IoScanning.STProgramSection
{
    public abstract class BaseMasterObjectHandler
    {
        protected readonly ScanlineConfiguration ScanlineConfiguration;
        protected UnityDataModelInterfaces.IUnityModel UnityModel { get; private set; }

        protected BaseMasterObjectHandler(ScanlineConfiguration scanlineConfiguration)
        {
            this.ScanlineConfiguration = scanlineConfiguration;
        }

        protected BaseMasterObjectHandler()
        {
        }

        #region Protected Methods
        /// <summary>
        /// Builds a name such as "Scan_line2_5_input" for card 2, scanline 5 and type "input",
        /// registers it, then returns it.
        /// </summary>
        protected string BuildNewVariableForScanline(int ethernetCardNum, int scanlineNum, string type)
        {
            string variableName = string.Format("Scan_line{0}_{1}_{2}", ethernetCardNum, scanlineNum, type);
            AddNewVariableToVariableSection(variableName, type);

            return variableName;
        }
        #endregion

        #region Public Abstract Methods
        public abstract string GetInputSection(int startOffset, string deviceName, bool mulScanlinesMappedToSameIp);

        public abstract string GetOutputSection(int startOffset, string deviceName,
            bool mulScanlinesMappedToSameIp);

        public abstract string GetAlteredByOneReadWriteMasterObject(string readWriteMasterObject);

        public void SetUnityModel(UnityDataModelInterfaces.IUnityModel unityModel)
        {
            UnityModel = unityModel;
        }
        #endregion

        /// <summary>
        /// Only the exact, case-sensitive type "input" uses the read length and read master object;
        /// null or any other type uses the write side. ScanlineConfiguration is read here, so it
        /// needs an instance built with a configuration.
        /// </summary>
        protected virtual void AddNewVariableToVariableSection(string variableName, string type)
        {
            if (type != null && type.Equals("input"))
            {
                // A length that is not an integer counts as 0.
                if (int.TryParse(ScanlineConfiguration.Readlength, out var readlength) == false)
                {
                    readlength = 0;
                }

                var hardwareDataType = GetVariableType(readlength);

                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, hardwareDataType,
                    hardwareDataType, GetAlteredByOneReadWriteMasterObject(ScanlineConfiguration.ReadMasterObject));
            }
            else
            {
                if (int.TryParse(ScanlineConfiguration.WriteLength, out var writelength) == false)
                {
                    writelength = 0;
                }

                var hardwareDataType = GetVariableType(writelength);

                UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, hardwareDataType,
                    hardwareDataType, GetAlteredByOneReadWriteMasterObject(ScanlineConfiguration.WriteMasterObject));
            }
        }

        /// <summary>
        /// Method to add new Variable For Health Control Bit Support
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="variableType"></param>
        /// <param name="variableAddr"></param>
        protected virtual void AddNewVariableForHealthCtrlBitSupport(string variableName, string variableType, string variableAddr)
        {
            UnityModel?.GetVariableInstancesData()?.AddIoScannerVariablelist(variableName, variableType,
                variableType, variableAddr);
        }

        /// <summary>
        /// A length of 10 gives "ARRAY[0..9] OF INT"; 0 or less gives "ARRAY[0..0] OF INT".
        /// </summary>
        protected virtual string GetVariableType(int readWriteLength)
        {
            return $"ARRAY[0..{GetLength(readWriteLength, 1)}] OF INT";
        }


        /// <summary>
        /// Last index of an array of readWriteLength times mul elements, or 0 when the length is
        /// not positive; for example 4 and 2 give 7.
        /// </summary>
        protected int GetLength(int readWriteLength, int mul)
        {
            return readWriteLength > 0 ? readWriteLength * mul - 1 : 0;
        }
    }
}
