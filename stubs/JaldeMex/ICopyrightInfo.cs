// Stand-in for the brand identity library's copyright interface (JaldeMex.BrandIdentity.AboutBox),
// an outside assembly that can't be had. It declares what ExtendedCopyrightInfo, the one
// implementer in the repository, extends: the company and the copyright year.
namespace JaldeMex.BrandIdentity.AboutBox
{
    /// <summary>
    /// Copyright information shown in an About box.
    /// </summary>
    public interface ICopyrightInfo
    {
        /// <summary>The company name.</summary>
        string Company { get; }

        /// <summary>The copyright year.</summary>
        string Year { get; }
    }
}
