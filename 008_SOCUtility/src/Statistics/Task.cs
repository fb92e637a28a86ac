using System.Threading.Tasks;

namespace SOCUtility.Statistics
{
    /// <summary>
    /// Enumeration to define Task type
    /// </summary>
    public enum Task
    {
        /// <summary>
        /// MAST Task
        /// </summary>
        MAST,

        /// <summary>
        /// FAST Task
        /// </summary>
        FAST,

        /// <summary>
        /// AUX0 Task
        /// </summary>
        AUX0,

        /// <summary>
        /// Aux1 task
        /// </summary>
        AUX1,

        /// <summary>
        /// AUX2 task
        /// </summary>
        AUX2,

        /// <summary>
        /// AUX3 task
        /// </summary>
        AUX3,

        /// <summary>
        /// TimerTask
        /// </summary>
        Timer,

        /// <summary>
        /// Event task
        /// </summary>
        Evt,

        /// <summary>
        /// Tables
        /// </summary>
        TABLES,

        /// <summary>
        /// Screen - Channel/Program
        /// </summary>
        SCREENS,

        /// <summary>
        /// TO track variables present in FFBs
        /// </summary>
        DFBSECTION
    }
}
