using System.Collections.Generic;

namespace SOCUtility
{
    /// <summary>
    /// Function Block Mapping Model
    /// </summary>
    public class FBMappingModel
    {
        /// <summary>
        /// FB List
        /// </summary>
        public List<string> FBList { get; set; }

        /// <summary>
        /// constructor to initialize the lists
        /// </summary>
        public FBMappingModel()
        {
            // The list starts empty rather than null, so callers can add to it straight away.
            FBList = new List<string>();
        }
    }
}
