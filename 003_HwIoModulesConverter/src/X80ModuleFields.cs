/*
 * Groups seven integer values for an X80 module: the X80 value, its count, input and output start
 * indexes, channel lengths and I/O version. Setters are private and only the constructor assigns
 * them, so an instance never changes after creation.
 */
namespace HwIoModulesConverter
{
    public class X80ModuleFields
    {
        public int X80 { get; private set; }
        public int X80Count { get; private set; }
        public int DddtInStartingIndex { get; private set; }
        public int DddtOpStartingIndex { get; private set; }
        public int X80InChannellength { get; private set; }
        public int X80OpChannellength { get; private set; }
        public int X80IoVersion { get; private set; }
        public X80ModuleFields(int x80, int x80Count, int dddtInStartingIndex,
            int dddtOpStartingIndex, int x80InChannellength, int x80OpChannellength, int x80IoVersion)
        {
            X80 = x80;
            X80Count = x80Count;
            DddtInStartingIndex = dddtInStartingIndex;
            DddtOpStartingIndex = dddtOpStartingIndex;
            X80InChannellength = x80InChannellength;
            X80OpChannellength = x80OpChannellength;
            X80IoVersion = x80IoVersion;
        }
    }
}
