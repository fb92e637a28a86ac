using System.Diagnostics.CodeAnalysis;

namespace UnityDataModel
{
    ///<summary>
    /// This class defines the EFB datamodel
    ///</summary>
    [ExcludeFromCodeCoverage]
    public class EFBase
    {
        /// <summary>
        /// Name of EF or EFB Type
        /// </summary>
        public string NameOfEFType { get; set; }
    }
    ///<summary>
    ///EFB Type
    ///</summary>
    class EFBType: EFBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EFBType() { }
    }

    ///<summary>
    ///EF Type
    ///</summary>
    public class EFType : EFBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EFType() { }
    }
}
