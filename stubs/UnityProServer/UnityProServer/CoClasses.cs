// Stand-in for the engineering server's type library (UnityProServer): the co-class interfaces
// that 004's files name. Each carries the IID of its default interface, as the interop assembly
// does, and names its in-memory stand-in class (InMemory.cs) as its co-class; PServerDtm has none,
// as the in-memory project holds no DTMs.
using System.Runtime.InteropServices;

namespace UnityProServer
{
    [ComImport]
    [Guid("46295D07-9D51-4D6C-BAE0-8E5108DCAFF0")]
    [CoClass(typeof(ApplicationClass))]
    public interface Application : IApplication
    {
    }

    [ComImport]
    [Guid("EFEBB186-AEAE-4E74-BEDC-51F40DAA26B4")]
    [CoClass(typeof(ProjectClass))]
    public interface Project : IProject2
    {
    }

    [ComImport]
    [Guid("D07185B1-00D0-11D5-A242-0006296240B1")]
    [CoClass(typeof(ConfigurationClass))]
    public interface Configuration : IConfiguration
    {
    }

    [ComImport]
    [Guid("07BC0875-8488-4FA4-9502-C19E0D9A1443")]
    [CoClass(typeof(BusClass))]
    public interface Bus : IBus
    {
    }

    [ComImport]
    [Guid("06F5F958-C8DC-4278-9BDD-FA96A874BE11")]
    [CoClass(typeof(DropClass))]
    public interface Drop : IDrop
    {
    }

    [ComImport]
    [Guid("D262E9A3-12F7-4A64-9B05-DD19513028E2")]
    [CoClass(typeof(RacksClass))]
    public interface Racks : IRacks
    {
    }

    [ComImport]
    [Guid("952F5893-8F98-49E2-BFBD-A5F787D2BF7D")]
    [CoClass(typeof(RackClass))]
    public interface Rack : IRack
    {
    }

    [ComImport]
    [Guid("648B3134-82F0-4DD9-A522-3FB8AF1DC017")]
    [CoClass(typeof(ModulesClass))]
    public interface Modules : IModules
    {
    }

    [ComImport]
    [Guid("6E3C67CF-748C-4E75-BE92-3E679913ED26")]
    [CoClass(typeof(ModuleClass))]
    public interface Module : IModule
    {
    }

    [ComImport]
    [Guid("90B58E1F-4E87-4180-BE3B-D90DCCAF2752")]
    public interface PServerDtm : IPServerDtm
    {
    }
}
