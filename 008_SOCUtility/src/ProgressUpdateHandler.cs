using System;
using System.Diagnostics.CodeAnalysis;
using SOCResources.Resources;

namespace SOCUtility
{
    /// <summary>
    /// The progress update parameters
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProgressUpdateparameters
    {
        /// <summary>
        /// Gets or sets the progress text header.
        /// </summary>
        /// <value>The progress text header.</value>
        public string ProgressTextHeader { get; set; }

        /// <summary>
        /// Gets or sets the progress text detail.
        /// </summary>
        /// <value>The progress text detail.</value>
        public string ProgressTextDetail { get; set; }

        /// <summary>
        /// Gets or sets the progress perc.
        /// </summary>
        /// <value>The progress perc.</value>
        public double ProgressPerc { get; set; }

        /// <summary>
        /// Gets or sets the type of the info.
        /// </summary>
        /// <value>The type of the info.</value>
        private ProgressInfoType InfoType { get; set; }


        /// <summary>
        /// The texts start empty rather than null, so handlers can display them without a null
        /// check. InfoType is private and is never assigned here.
        /// </summary>
        public ProgressUpdateparameters()
        {
            ProgressPerc = 0.0;
            ProgressTextHeader = "";
            ProgressTextDetail = "";
        }
    }

    /// <summary>
    /// Progress update handler
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProgressUpdateHandler
    {
        /// <summary>
        /// The current maximum
        /// </summary>
        public static double CurrentMaximum = 100;

        /// <summary>
        /// The maximum
        /// </summary>
        public static double Maximum = 100;

        /// <summary>
        /// The current minimum
        /// </summary>
        public static double CurrentMinimum;

        /// <summary>
        /// Defines the <see cref="ProgressUpdateEvent" />
        /// </summary>
        public static event ProgressEventHandler ProgressUpdateEvent;

        /// <summary>
        /// Defines the <see cref="HeaderUpdateEvent" />
        /// </summary>
        public static event ProgressEventHandler HeaderUpdateEvent;

        /// <summary>
        /// Gets or sets the bool to cancel.
        /// </summary>
        /// <value>The cancel progress.</value>
        public static bool CancelProgress { get; set; }


        /// <summary>
        /// Resets the progress range.
        /// </summary>
        public static void ResetRange()
        {
            // Restores the default 0 to 100 window. Maximum itself is never changed by this class.
            CurrentMaximum = 100;
            CurrentMinimum = 0;
        }

        /// <summary>
        /// The values are stored as given; there is no check that min is below max.
        /// </summary>
        public static void CustomizeRange(double min , double max) {
            CurrentMinimum = min;
            CurrentMaximum = max;
         
        }

        public static void RaiseProgressEvent(ProgressUpdateparameters par)
        {
            // A null argument acts as a reset signal: it clears a pending cancellation. The event
            // is then still raised with null, so handlers must accept a null argument.
            if (par == null)
            {
                CancelProgress = false;
            }
            if (ProgressUpdateEvent != null )
            {
                // While CancelProgress is set, every progress report throws instead of notifying.
                // This unwinds the running conversion at its next progress call, but only when a
                // handler is subscribed.
                if (CancelProgress == false)
                {
                    ProgressUpdateEvent(par);
                }
                else
                    throw new SOCConveterException(ResourceLoader.GetResource("CancelProgress") as string);
            }
        }

        /// <summary>
        /// Raises the progress update event wrapper.
        /// </summary>
        /// <param name="percentage">The percentage.</param>
        /// <param name="header">The header.</param>
        /// <param name="description">The description.</param>
        public static void RaiseProgressEventWrapper(double percentage, string header, string description)
        {
            // header and description are resource keys, not display text. An unknown key or a
            // non-string resource produces a null text.
            RaiseProgressEvent(new ProgressUpdateparameters
            {
                ProgressPerc = percentage,
                ProgressTextHeader = ResourceLoader.GetResource(header) as string,
                ProgressTextDetail = ResourceLoader.GetResource(description) as string,
            });
        }

        /// <summary>
        /// Raises the header update event.
        /// </summary>
        /// <param name="par">The par.</param>
        public static void RaiseHeaderUpdateEvent(ProgressUpdateparameters par)
        {
            if (par == null)
            {
                CancelProgress = false;
            }
            if (HeaderUpdateEvent != null )
            {
                if (CancelProgress == false)
                {
                    HeaderUpdateEvent(par);
                }
                else
                    throw new SOCConveterException(ResourceLoader.GetResource("CancelProgress") as string);

            }
        }

        /// <summary>
        /// Raises the priority progress event.
        /// </summary>
        /// <param name="par">The par.</param>
        public static void RaisePriorityProgressEvent(ProgressUpdateparameters par)
        {
            // The priority variants ignore CancelProgress and never throw. This lets final or
            // cancellation messages reach the screen after a cancel has been requested.
            if (par == null)
            {
                CancelProgress = false;
            }
            if (ProgressUpdateEvent != null) ProgressUpdateEvent(par);
        }

        /// <summary>
        /// Raises the header update priority event.
        /// </summary>
        /// <param name="par">The par.</param>
        public static void RaiseHeaderUpdatePriorityEvent(ProgressUpdateparameters par)
        {
            if (par == null)
            {
                CancelProgress = false;
            }
            if (HeaderUpdateEvent != null) HeaderUpdateEvent(par);
        }
    }
}
