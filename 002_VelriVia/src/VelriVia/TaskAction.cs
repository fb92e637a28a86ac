using App.Resources;

namespace VelriVia
{
 	/// <summary>
    /// An enum representing possible actions to take, which can be set in various task deletages.
	/// </summary>
	public enum TaskAction
	{
        /// <summary>
        /// CONTINUE is 0, so it is the default for an unset TaskAction.
        /// </summary>
        [DescriptionAttribute("Continue task")]
        CONTINUE = 0,
        [DescriptionAttribute("Cancel task")]
        CANCEL = 1,
        [DescriptionAttribute("Pause task")]
        PAUSE = 2
	}
}
