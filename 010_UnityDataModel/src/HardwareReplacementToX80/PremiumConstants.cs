/*
 * Holds the string and number constants used when mapping Premium drops and modules. This includes
 * the values ChannelParameterInfo uses to take hexadecimal parameter strings apart.
 */
namespace UnityDataModel.HardwareReplacementToX80
{
    public class PremiumConstants
    {
        public const string DropPartnumber = "PremiumDropforlocal";
        public const string DropPartnumberM580 = "PremiumDropforlocalM580";
        public const string DropPartnumberM340 = "DummyDropforlocalM340";
        public const ushort DropNumber = 0;
        public const string XBusMicro = "XBusMicro";
        public const string DropTopoAddress = @"\0.0\";
        public const string AnalogInputModule = "TSXAEY";
        public const string AnalogOutputModule = "TSXASY";
        public const string DiscreteInputModule = "TSXDEY";
        public const string DiscreteOutputModule = "TSXDSY";
        public const int auxillaryRackStartingSlotPosition = 8;
        public const int BytePosition3 = 3;
        public const int BytePosition4 = 4;
        /// <summary>
        /// ChannelParameterInfo uses the last occurrence of this text as the end of the LSB part at
        /// byte position 3.
        /// </summary>
        public const string HexaValue11 = "11";
        /// <summary>
        /// Equals the length of HexaPrefix "0x". ChannelParameterInfo uses it to strip or skip that
        /// prefix before it compares or slices hexadecimal strings.
        /// </summary>
        public const int HexaPrefixLength = 2;
        public const string HexaPrefix = "0x";
        public const string PremiumCheckedHexaValue ="0x4a";
        public const string PremiumUnCheckedHexaValue = "0x14a";
    }
}
