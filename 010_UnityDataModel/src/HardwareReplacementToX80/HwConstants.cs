/*
 * Declares integer constants for X80 racks: four total counts named by rack size and six plain
 * slot counts. The class contains values only and no logic.
 */
namespace UnityDataModel.HardwareReplacementToX80
{
    public class HwConstants
    {
        public const int X804SlotRackTotalSlotCount = 7;
        public const int X808SlotRackTotalSlotCount = 15;
        public const int X8012SlotRackTotalSlotCount = 23;
        public const int X8016SlotRackTotalSlotCount = 31;
        public const int X80SlotCount4 = 4;
        public const int X80SlotCount6 = 6;
        public const int X80SlotCount8 = 8;
        public const int X80SlotCount10 = 10;
        public const int X80SlotCount12 = 12;
        public const int X80SlotCount16 = 16;
    }
}
