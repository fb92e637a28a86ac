/*
 * Copies a source module's configured parameters into the channelATS elements of a cloned X80
 * module XML template, rewriting hexaValue attributes under paramKW or paramKPW. Two source
 * layouts are handled. Word-indexed ModuleInfoParameters feed the discrete and analog methods,
 * which advance caller-held ref counters so successive calls continue from where the previous call
 * stopped. Per-channel ModuleConfigParametersForPremium, keyed from 1, feed the Premium methods.
 * Values are written as "0x"-prefixed hex text, and template values are left as they are whenever
 * no source value applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SOCUtility;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace HwIoModulesConverter
{
    public class ConfigurationDataMapping
    {
        private IUnityModel UnityModel;
        public ConfigurationDataMapping(IUnityModel unityModel)
        {
            UnityModel = unityModel;
        }

        /// <summary>
        /// Two consecutive channels share one configured word: an odd channel loads the word at
        /// wordIndex and uses its high byte, and the following even channel uses the low byte, then
        /// clears the buffer and advances wordIndex. The counters and buffer are passed by ref, so
        /// this pairing continues across calls. Exceptions are logged here and not rethrown.
        /// </summary>
        public void UpdateSrcModuleConfiguredDataToTargetDiscrete(IModule srcModule, XmlNode x80TemplateNode, ref byte wordIndex, ref byte[] wordValueInBytes, ref int channelIndex)
        {
            try
            {
                if (srcModule != null)
                {
                    // A module with no parameters returns before any counter moves.
                    if (srcModule.ModuleInfoParameters.Count == 0)
                    {
                        return;
                    }
                }

                var channelAtsNodeList = x80TemplateNode?.SelectNodes(".//channelATS");
                if (channelAtsNodeList == null)
                {
                    return;
                }

                foreach (XmlNode channelAtsNode in channelAtsNodeList)
                {
                    byte wordValueInByte = 0x0;
                    // The increment comes before the parity test, so counting from 0 makes the
                    // first channel 1, an odd channel.
                    channelIndex++;
                    if (srcModule != null && srcModule.HoldLastValue != "1")
                    {
                        if (channelIndex % 2 != 0)
                        {
                            // Example: word 0x1234 becomes bytes [0x12, 0x34]; this channel uses
                            // 0x12, and the next channel uses 0x34.
                            wordValueInBytes = GetConfiguredWordForChannel(srcModule.ModuleInfoParameters, wordIndex);

                            wordValueInByte = wordValueInBytes?[0] ?? 0;
                        }
                        else
                        {
                            if (wordValueInBytes != null)
                            {
                                wordValueInByte = wordValueInBytes[1];

                                // Clearing the buffer stops a stale byte from being reused if the
                                // next odd channel finds no word.
                                Array.Clear(wordValueInBytes, 0, wordValueInBytes.Length);
                            }
                            wordIndex++;
                        }
                    }

                    var paramKwHexaNode = channelAtsNode.SelectSingleNode("./paramKW/hexaValue");
                    var paramKwValueNode = paramKwHexaNode?.Attributes?.GetNamedItem("hexaValue");
                    if (paramKwValueNode != null)
                    {
                        if (srcModule != null && srcModule.HoldLastValue != "1")
                        {
                            // A zero byte leaves the template's value unchanged.
                            if (wordValueInByte != 0x0)
                            {
                                var newParam = string.Empty;
                                var adjustedWordVal = AdjustValueForM580(wordValueInByte);
                                // Only the template values "0x16" and "0x6" get the adjusted byte
                                // as a prefix. Example: adjusted "C0" with "0x16" gives "0xC016".
                                // Any other template value is replaced with an empty string.
                                if (paramKwValueNode.Value == "0x16")
                                {
                                    newParam = "0x" +  adjustedWordVal + "16";
                                }

                                if(paramKwValueNode.Value == "0x6")
                                {
									newParam = "0x" + adjustedWordVal + "06";
								}

                                paramKwValueNode.Value = newParam;
							}
                        }

                        // Hold-last-value modules get "0x02" on every channel; for them
                        // channelIndex still advances but wordIndex does not.
                        if (srcModule != null && srcModule.HoldLastValue == "1")
                        {
                            var holdLastValueParam = "0x02";
                            paramKwValueNode.Value = holdLastValueParam;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog(fileName: GetType().Name, methodName: "UpdateSrcModuleConfiguredDataToTargetDiscrete", exception: ex);
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private string AdjustValueForM580(byte byteValue)
        {
            // Reverses the bit order of the byte. Example: 0x03 is 00000011, reversed to 11000000,
            // giving "C0".
            var binaryVal = Convert.ToString(byteValue, 2).PadLeft(8, '0');
            var swappedValue = new string(binaryVal.Reverse().ToArray());
            int val = Convert.ToInt32(swappedValue, 2);
            // "X" adds no padding, so 0x80 reverses to 1 and gives "1".
            return val.ToString("X");
        }

        private byte[] GetConfiguredWordForChannel(Dictionary<byte, ushort> moduleInfoParameters, byte wordIndex)
        {
            var wordValueInHex = string.Empty;

            var wordValueInBytes = new byte[2];
            // The post-decrement changes only this local copy; the lookup uses the wordIndex value
            // passed in.
            if (moduleInfoParameters.TryGetValue(wordIndex--, out var configuredword))
            {
                wordValueInHex = GetHexaValue(configuredword);
                wordValueInBytes = GetByteValueFromHex(wordValueInHex);
            }

            // A missing word yields a zeroed two-byte array.
            return wordValueInBytes;
        }

        private byte[] GetByteValueFromHex(string wordValueInHex)
        {
            // Left-pads to a multiple of four hex digits, then splits into byte pairs with the
            // high byte first. Example: "ABC" becomes "0ABC", then [0x0A, 0xBC]. A ushort never
            // exceeds four digits, so the result has two bytes.
            if (wordValueInHex.Length % 4 != 0)
            {
                for (var index = 4 - (wordValueInHex.Length % 4); index > 0; index--)
                {
                    wordValueInHex = "0" + wordValueInHex;
                }
            }

            return
            Enumerable.Range(0, wordValueInHex.Length).Where(x => x % 2 == 0).
                    Select(x => Convert.ToByte(wordValueInHex.Substring(x, 2), 16)).ToArray();
        }

        private string GetHexaValue(ushort configuredword)
        {
            // Uppercase hex without padding, e.g. 5000 gives "1388".
            return configuredword.ToString("X");
        }

        /// <summary>
        /// Each channel uses one word. The method returns true once a channel's configured word is
        /// 0. Words above 10300 are written as "0x0", and other words as hex, e.g. 5000 gives
        /// "0x1388". After the first zero, a later zero takes the else branch and writes "0x0".
        /// </summary>
        public bool UpdateSrcModuleConfiguredDataToTargetAnalog(IModule srcModule, XmlNode x80TemplateNode, ref byte wordIndex)
        {
            var disableModule = false;
            if (srcModule != null && srcModule.ModuleInfoParameters.Count == 0)
            {
                return disableModule;
            }

            var channelAtsNodeList = x80TemplateNode?.SelectNodes(".//channelATS");
            if (channelAtsNodeList == null)
            {
                return disableModule;
            }

            foreach (XmlNode channelAtsNode in channelAtsNodeList)
            {
                // A copy, so the post-decrement below never alters the caller's counter.
                var actualWordIndex = wordIndex;
                if (srcModule != null)
                {
                    if (srcModule.ModuleInfoParameters.TryGetValue(actualWordIndex--, out var configuredword))
                    {
                        if (configuredword == 0 && !disableModule)
                        {
                            disableModule = true;
                        }
                        else
                        {
                            var wordValueInHex = GetHexaValue(configuredword);
                            var analogParamKopHexaNode = channelAtsNode.SelectSingleNode("./paramKPW/hexaValue");
                            var analogParamKopNode = analogParamKopHexaNode?.Attributes
                                    ?.GetNamedItem("hexaValue");

                            if (analogParamKopNode != null && !string.IsNullOrEmpty(wordValueInHex))
                            {
                                // Analog unsupported configured status - SD values can be between 0 and 10300
                                if (configuredword > 10300)
                                {
                                    analogParamKopNode.Value = "0x0";
                                }
                                else
                                {
                                    analogParamKopNode.Value = "0x" + wordValueInHex;
                                }
                            }
                        }
                    }
                }

                // We will udpate regardless of configured word has value or not
                wordIndex++;
            }
            return disableModule;
        }

        /// <summary>
        /// Channels are numbered from 1 in document order, and channels with no Premium entry are
        /// skipped while the counter still advances. Maintenance mode maps the mode value through
        /// GetMaintainenceValueForX80Module. Fallback mode applies only when the LSB is non-empty
        /// and not "0x0".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public void UpdateSrcModuleConfiguredDataFromPremiumToTargetDiscrete(IModule srcModule, XmlNode clonedModuleNode)
        {
            if (srcModule != null && srcModule.ModuleConfigParametersForPremium.Count == 0)
            {
                return;
            }

            var channelAtsNodeList = clonedModuleNode?.SelectNodes(".//channelATS");
            if (channelAtsNodeList == null)
            {
                return;
            }

            int channelIndex = 1;
            foreach (XmlNode channelAtsNode in channelAtsNodeList)
            {
                if (srcModule != null && srcModule.ModuleConfigParametersForPremium.TryGetValue(channelIndex, out var channelParamInfo))
                {
                    if (channelParamInfo.FallbackMode == "Maintainence")
                    {
                        var paramKwValueNode = channelAtsNode.SelectSingleNode(".//paramKW/hexaValue")?.Attributes?.GetNamedItem("hexaValue");
                        if (paramKwValueNode != null)
                        {
                            paramKwValueNode.Value = GetMaintainenceValueForX80Module(srcModule.SrcModuleName, channelParamInfo.FallbackModeValue);
                        }
                    }
                    else if (channelParamInfo.FallbackMode == "Fallback" && channelParamInfo.FallbackValueLsb != string.Empty && channelParamInfo.FallbackValueLsb != "0x0")
                    {
                        // Only these module names with these value suffixes get the customized
                        // value; every other fallback LSB is written verbatim.
                        if ((srcModule.SrcModuleName == "TSXDSY08S5" || srcModule.SrcModuleName == "TSXDSY16S5") && (channelParamInfo.FallbackValueLsb.EndsWith("16") || channelParamInfo.FallbackValueLsb.EndsWith("36")))
                        {
                            CustomizeAndSetFallbackValue(channelAtsNode, channelParamInfo);
                        }
                        else if ((srcModule.SrcModuleName == "TSXDSY16S4") && channelParamInfo.FallbackValueLsb.EndsWith("16"))
                        {
                            CustomizeAndSetFallbackValue(channelAtsNode, channelParamInfo);
                        }
                        else
                        {
                            var paramKwValueNode = channelAtsNode.SelectSingleNode(".//paramKW/hexaValue")?.Attributes;
                            if (paramKwValueNode != null)
                            {
                                paramKwValueNode.GetNamedItem("hexaValue").Value = channelParamInfo.FallbackValueLsb;
                            }
                        }
                    }
                }

                channelIndex++;
            }
		}

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void CustomizeAndSetFallbackValue(XmlNode channelAtsNode, IChannelParameterInfo channelParamInfo)
        {
            var fallbackValue = channelParamInfo.FallbackValueLsb;
            var val = channelParamInfo.PossibleFallbackvaluesForDiscrete.Where(v => fallbackValue.EndsWith(v.Remove(0,2))).FirstOrDefault();
            if (!string.IsNullOrEmpty(val))
            {
                val = val.Remove(0, 2);
                var lastIndexOfFallbackVal = fallbackValue.LastIndexOf(val);
                if (lastIndexOfFallbackVal != 0 && lastIndexOfFallbackVal - 2 > 0)
                {
                    var tempVal = fallbackValue.Substring(2, lastIndexOfFallbackVal - 2);
                    if (tempVal != string.Empty)
                    {
                        fallbackValue = "0x" + tempVal + "06";
                        var paramKwValueNode = channelAtsNode.SelectSingleNode(".//paramKW/hexaValue")?.Attributes;
                        if (paramKwValueNode != null)
                        {
                            paramKwValueNode.GetNamedItem("hexaValue").Value = fallbackValue;
                        }
                    }
                }
                else if (lastIndexOfFallbackVal == 0)
                {
                    fallbackValue = "0x06";
                    var paramKwValueNode = channelAtsNode.SelectSingleNode(".//paramKW/hexaValue")?.Attributes;
                    if (paramKwValueNode != null)
                    {
                        paramKwValueNode.GetNamedItem("hexaValue").Value = fallbackValue;
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private string GetMaintainenceValueForX80Module(string srcModuleName, string fallbackModeVal)
        {
            // "0x12" or "0x32" for these two modules, and "0x12" for TSXDSY16S4, become "0x2"; any
            // other value passes through unchanged.
            if ((srcModuleName == "TSXDSY08S5" || srcModuleName == "TSXDSY16S5") && (fallbackModeVal == "0x12" || fallbackModeVal == "0x32"))
            {
                return "0x2";
            }

            if (srcModuleName == "TSXDSY16S4" && fallbackModeVal == "0x12")
            {
                return "0x2";
            }

            return fallbackModeVal;
        }

        /// <summary>
        /// For "UnChecked" channels, "0xc0" in paramKW text becomes "0xc1"; the match is
        /// case-sensitive, so "0xC0" stays. For "Checked" channels, paramKPW is built from the MSB
        /// and then the LSB, and it is left unchanged when both are empty or "0". Example: MSB "1"
        /// and LSB "F" give "0x10F"; LSB "F" alone gives "0xF".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void UpdateSrcModuleConfiguredDataFromPremiumToTargetAnalog(IModule srcModule, XmlNode clonedModuleNode)
        {
            if (srcModule != null && srcModule.ModuleConfigParametersForPremium.Count == 0)
            {
                return;
            }

            var channelAtsNodeList = clonedModuleNode?.SelectNodes(".//channelATS");
            if (channelAtsNodeList == null)
            {
                return;
            }

            int channelIndex = 1;
            foreach (XmlNode channelAtsNode in channelAtsNodeList)
            {
                if (srcModule != null && srcModule.ModuleConfigParametersForPremium.TryGetValue(channelIndex, out var channelParamInfo))
                {
                    if (channelParamInfo.FallbackStatus == "UnChecked")
                    {
                        var paramKwValueNode = channelAtsNode.SelectSingleNode(".//paramKW/hexaValue")?.Attributes?.GetNamedItem("hexaValue");

                        if (paramKwValueNode != null)
                        {
                            var paramKwValue = paramKwValueNode.Value;
                            paramKwValue = paramKwValue.Replace("0xc0", "0xc1");
                            paramKwValueNode.Value = paramKwValue;
                        }
                    }
                    else if (channelParamInfo.FallbackStatus == "Checked")
                    {
                        var paramKPWValueNode = channelAtsNode.SelectSingleNode(".//paramKPW/hexaValue")?.Attributes?.GetNamedItem("hexaValue");
                        if (paramKPWValueNode != null && !((channelParamInfo.FallbackValueLsb == string.Empty || channelParamInfo.FallbackValueLsb == "0") && (channelParamInfo.FallbackValueMsb == string.Empty || channelParamInfo.FallbackValueMsb == "0")))
                        {
                            if (channelParamInfo.FallbackValueMsb != string.Empty && channelParamInfo.FallbackValueMsb != "0")
                            {
                                paramKPWValueNode.Value = "0x" + channelParamInfo.FallbackValueMsb;
                                if (channelParamInfo.FallbackValueLsb != string.Empty && channelParamInfo.FallbackValueLsb != "0")
                                {
                                    paramKPWValueNode.Value += GetAdjustedFallbackValue(channelParamInfo.FallbackValueLsb);
                                }
                            }
                            else if (channelParamInfo.FallbackValueLsb != string.Empty && channelParamInfo.FallbackValueLsb != "0")
                            {
                                paramKPWValueNode.Value = "0x" + channelParamInfo.FallbackValueLsb;
                            }
                        }
                    }
                }

                channelIndex++;
            }
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private string GetAdjustedFallbackValue(string value)
        {
            // Pads a single hex digit to two so it fits after the MSB, e.g. "F" becomes "0F".
            if (value != "0" && value.Length == 1)
            {
                value = "0" + value;
            }

            return value;
        }
    }
}
