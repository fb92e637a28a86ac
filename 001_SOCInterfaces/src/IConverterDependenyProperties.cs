/*
 * Declares a settable contract holding one file path string and three boolean Resolve flags.
 */
namespace SOCInterfaces
{
    public interface IConverterDependenyProperties
    {
        string UnityfilePath { get; set; }
        bool ResolveMissingFfBs { get; set; }
        bool ResolveInvalidDescriptors { get; set; }
        bool ResolveAlignmentConstraint { get; set; }
    }
}
