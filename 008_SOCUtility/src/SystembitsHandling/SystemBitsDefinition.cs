/*
 * Holds one system bit's source and target names and descriptions under a shared code name, along
 * with a match status that comparison code can change after construction. A separate holder keeps
 * four integer offsets named for where the source and target names and descriptions are found.
 */
using System.Diagnostics.CodeAnalysis;

namespace SOCUtility.SystembitsHandling
{
    public class SystemBitsDefinition
    {
        public string SystemBitCodeName { get; private set; }

        public string SourceSystemBitName { get; private set; }

        public string TargetSystemBitName { get; private set; }

        public string SourceSystemBitDescription { get; private set; }

        public string TargetSystemBitDescription { get; private set; }

        /// <summary>
        /// This is the only property with a public setter, so the status can be updated after the
        /// object is built; the five-argument constructor starts it at NotEqual.
        /// </summary>
        public MatchStatus MatchStatus { get; set; }

        /// <summary>
        /// Leaves every string null and MatchStatus at the enum's default value, since NotEqual is
        /// only assigned by the other constructor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public SystemBitsDefinition()
        {

        }

        public SystemBitsDefinition(string syetmbitCodeName, string sourceSystemBitName,
                                     string targetSystemBitName, string sourceSystemBitDescription, string targetSystemBitDescription)
        {
            SystemBitCodeName = syetmbitCodeName;
            SourceSystemBitName = sourceSystemBitName;
            TargetSystemBitDescription = targetSystemBitDescription;
            SourceSystemBitDescription = sourceSystemBitDescription;
            TargetSystemBitName = targetSystemBitName;
            MatchStatus = MatchStatus.NotEqual;
        }
    }

    /// <summary>
    /// All four offsets are public mutable fields that stay zero until a caller assigns them.
    /// </summary>
    internal class ExcelCoordinates
    {
        //========================================== this is where the data is located ================================
        public int Sourcedescriptionoffset;
        public int Targetdescriptionoffset;
        public int Sourcenameoffset;
        public int Targetnameoffset;
        //=========================================================================================================
    }
}
