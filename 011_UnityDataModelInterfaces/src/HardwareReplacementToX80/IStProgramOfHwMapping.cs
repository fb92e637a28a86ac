/*
 * Names a program and exposes its data, with a method that takes program text for topological
 * address mapping.
 */
namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface IStProgramOfHwMapping
    {
        string ProgramName { get; }
        string ProgramData { get; }
        void AddTopologicalAddrMappingToProgram(string program);
    }
}
