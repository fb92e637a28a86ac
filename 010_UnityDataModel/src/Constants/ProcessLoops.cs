/*
 * Lists the process loop kinds as enum members with the default values 0 to 4.
 */
namespace UnityDataModel.Constants
{
    public enum ProcessLoops
    {
        _3SingleLoops,
        AutoselectorL,
        CascadeLoop,
        ProcessLoopPMX5720,
        SetPointProgrammer,
    }
}
