/*
 * Interprets the hexadecimal parameter-word strings of one source channel, stored together with
 * the module name and family. SetFallbackMaintainence classifies a discrete word as maintenance or
 * fallback and passes fallback words to SetFallbackValue. That method stores the word as is for
 * discrete modules, or cuts it into MSB and LSB parts by byte position for analog modules.
 * SetFallbackStatus maps an analog word to "Checked" or "UnChecked". Every result is a string
 * property that stays empty until a matching value is seen.
 */
using System.Linq;
using System.Collections.Generic;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class ChannelParameterInfo : IChannelParameterInfo
    {
        public string SrcModuleName { get; private set; }
        /// <summary>
        /// Chooses the branch in SetFallbackValue. Families other than Discrete and Analog store
        /// nothing.
        /// </summary>
        ModuleFamily ModuleFamily;

        public string FallbackMode { get; private set; } = string.Empty;
        public string FallbackModeValue { get; private set; } = string.Empty;
        public string FallbackValueLsb { get; private set; } = string.Empty;
        public string FallbackValueMsb { get; private set; } = string.Empty;
        public string FallbackStatus { get; private set; } = string.Empty;
        public List<string> PossibleMaintainencevaluesForDiscrete { get; } = new List<string> { "0x12", "0x92", "0x32", "0xb2", "0x2" };
        public List<string> PossibleFallbackvaluesForDiscrete { get; } = new List<string> { "0x16", "0x96", "0x36", "0xb6", "0x6" };
        public List<string> PossibleMaintainencevaluesForAnalog { get; } = new List<string> { "0x94a", "0x14a", "0x54a", "0xd4a", "0x34a", "0xb4a", "0x902", "0x901", "0x102", "0x101", "0x302", "0x301", "0xb02", "0xb01", "0x502", "0x501", "0xd02", "0xd01" };
        public List<string> PossibleFallbackvaluesForAnalog { get; } = new List<string> { "0x84a", "0x4a", "0x44a", "0xc4a", "0x24a", "0xa4a", "0x802", "0x801", "0x2", "0x1", "0x202", "0x201", "0xa02", "0xa01", "0x402", "0x401", "0xc02", "0xc01" };

        public ChannelParameterInfo(string srcModuleName, ModuleFamily moduleFamily)
        {
            ModuleFamily = moduleFamily;
            SrcModuleName = srcModuleName;
        }
        /// <summary>
        /// Maintenance needs an exact match with the trimmed value. Fallback only needs the trimmed
        /// value to end with a list entry minus its two-character prefix: "0x16" becomes "16", so
        /// "0x216" counts as fallback. Only the maintenance branch records FallbackModeValue. Any
        /// other value clears FallbackMode but leaves earlier fallback values in place.
        /// </summary>
        public void SetFallbackMaintainence(string paramKwHexaValue)
        {
            if (PossibleMaintainencevaluesForDiscrete.Contains(paramKwHexaValue.Trim()))
            {
                FallbackMode = "Maintainence";
                FallbackModeValue = paramKwHexaValue;
            }
            else if (PossibleFallbackvaluesForDiscrete.FirstOrDefault(v => paramKwHexaValue.Trim().EndsWith(v.Remove(0, PremiumConstants.HexaPrefixLength))) != null)
            {
                FallbackMode = "Fallback";
                SetFallbackValue(paramKwHexaValue);
            }
            else
            {
                FallbackMode = string.Empty;
            }
        }
        /// <summary>
        /// The default position 0 matches neither byte position, so the call from
        /// SetFallbackMaintainence stores nothing for analog modules. Discrete values are kept
        /// untrimmed in FallbackValueLsb.
        /// </summary>
        public void SetFallbackValue(string paramKwHexaValue, int channelParamPosition = 0)
        {
            if (ModuleFamily == ModuleFamily.Discrete)
            {
                FallbackValueLsb = paramKwHexaValue;
            }
            else if (ModuleFamily == ModuleFamily.Analog)
            {
                SetFallbackValueForAnalog(paramKwHexaValue, channelParamPosition);
            }
        }
        private void SetFallbackValueForAnalog(string paramKwHexaValue, int channelParamPosition)
        {
            // Position 4 keeps everything after the first two characters, so "0x3F" gives MSB
            // "3F". A string shorter than two characters makes Substring throw.
            if (channelParamPosition == PremiumConstants.BytePosition4)
            {
                FallbackValueMsb = paramKwHexaValue.Substring(PremiumConstants.HexaPrefixLength);
            }
            else if (channelParamPosition == PremiumConstants.BytePosition3)
            {
                // Position 3 takes the text between the prefix and the last "11". For "0x2511",
                // "11" is at index 4, which gives length 2 and LSB "25". When "11" is missing
                // (-1), or starts right after the prefix as in "0x11", the length is not positive
                // and LSB is left unchanged.
                int hexaValue11Index = paramKwHexaValue.Trim().LastIndexOf(PremiumConstants.HexaValue11);
                if (hexaValue11Index != 0 && hexaValue11Index - PremiumConstants.HexaPrefixLength > 0)
                {
                    FallbackValueLsb = paramKwHexaValue.Substring(PremiumConstants.HexaPrefixLength, hexaValue11Index - PremiumConstants.HexaPrefixLength);
                }
            }
        }
        /// <summary>
        /// Compares the untrimmed value exactly and case-sensitively, so "0x4A" or " 0x4a" yields
        /// an empty status. The two analog lists share no entry, so the order of the checks does
        /// not change the result.
        /// </summary>
        public void SetFallbackStatus(string paramKwHexaValue)
        {
            if (PossibleFallbackvaluesForAnalog.Contains(paramKwHexaValue))
            {
                FallbackStatus = "Checked";
            }
            else if (PossibleMaintainencevaluesForAnalog.Contains(paramKwHexaValue))
            {
                FallbackStatus = "UnChecked";
            }
            else
            {
                FallbackStatus = string.Empty;
            }
        }



    }
}
