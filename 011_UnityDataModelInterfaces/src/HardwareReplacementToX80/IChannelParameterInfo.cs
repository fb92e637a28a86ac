/*
 * Describes one channel's fallback setup: mode and its value, a value split into Lsb and Msb
 * parts, and a status. It also lists candidate maintenance and fallback values for discrete and
 * analog modules, and offers two setters that take a hexadecimal parameter string.
 */
using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface IChannelParameterInfo
    {
        string FallbackMode { get; }
        string FallbackModeValue { get; }
        string FallbackValueLsb { get; }
        string FallbackValueMsb { get; }
        string FallbackStatus { get; }

        List<string> PossibleMaintainencevaluesForDiscrete { get; }
        List<string> PossibleFallbackvaluesForDiscrete { get; }
        List<string> PossibleMaintainencevaluesForAnalog { get; }
        List<string> PossibleFallbackvaluesForAnalog { get; }



        void SetFallbackMaintainence(string paramKwHexaValue);
        void SetFallbackStatus(string paramKwHexaValue);

    }
}
