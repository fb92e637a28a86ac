/*
 * Backs a progress panel whose values arrive over the messenger. A ProgressUpdateparameters
 * message with this type as token advances the bar and appends a detail line, and a null one
 * clears everything. A string list with the same token replaces the header. Setting
 * ProgressBarCurrentValue also rewrites the percent label, so callers never update the two
 * separately. The expander header switches between two resource texts as the expand and collapse
 * commands run, and the header brush starts from a fixed colour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using SOCUtility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System.Globalization;
using SOCUtility.Common;
using System.Text;
using SOCResources;
using System.Windows;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// View Model for the progress indicator user-control.
    /// </summary>
    public class ProgressIndicatorContentViewModel : ViewModelBase
    {

        #region Variable's

        /// <summary>
        /// These are starting values only; the constructor overwrites both headers from application
        /// resources and sets the percent label again.
        /// </summary>
        private string progressTxtHeader = "Progress...";
        private string expanderHeader = "View Detail...";
        private string progressPerc = "0 %";
        private string progressTxt = string.Empty;        
        private Brush progressHeaderBrush;
        private bool isExpanded;
        /// <summary>
        /// Kept as an int, so the percent label only ever shows whole numbers.
        /// </summary>
        private int progressBarCurrentValue;

        #endregion

        #region Properties

        /// <summary>
        /// Command for Expanded Event.
        /// </summary>
        public RelayCommand ExpandedCommand { get; set; }

        /// <summary>
        /// Command for Collapsed Event.
        /// </summary>
        public RelayCommand CollapsedCommand { get; set; }

        /// <summary>
        /// holds the progress description
        /// </summary>
        public string ProgressTxt
        {
            get { return progressTxt; }
            set
            {
                progressTxt = value;
                RaisePropertyChanged("ProgressTxt");
            }
        }

        /// <summary>
        /// Holds the Progress Header Brush
        /// </summary>      
        public Brush ProgressHeaderBrush
        {
            get { return progressHeaderBrush; }
            set
            {
                progressHeaderBrush = value;
                RaisePropertyChanged("ProgressHeaderBrush");
            }
        }

        /// <summary>
        /// Resets the Header Brush
        /// </summary>
        public void ResetHeaderBrush()
        {
            // ColorConverter parses the #AARRGGBB string into a boxed Color; the null check guards
            // the unboxing cast before it is wrapped in a brush.
            object objBrush = ColorConverter.ConvertFromString("#FF626469");
            if (objBrush != null)
            {
                ProgressHeaderBrush = new SolidColorBrush((Color)objBrush);
            }
        }

        /// <summary>
        /// Flag to set either expanded or collapsed state
        /// </summary>
        public bool IsProgressDescExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                RaisePropertyChanged("IsProgressDescExpanded");
            }
        }

        /// <summary>
        /// Header text changes based on expander expand and collapse
        /// </summary>
        public string ExpanderHeader
        {
            get { return expanderHeader; }
            set
            {
                expanderHeader = value;
                RaisePropertyChanged("ExpanderHeader");
            }
        }

        /// <summary>
        /// Updates the progress percentage
        /// </summary>
        private void UpdateProgressPerc()
        {
            // Invariant culture keeps the number free of locale formatting; for example, 42
            // becomes "42 %".
            ProgressPerc = progressBarCurrentValue.ToString(CultureInfo.InvariantCulture) + " %";
        }

        /// <summary>
        /// Gets and sets the progress current value
        /// </summary>
        public int ProgressBarCurrentValue
        {
            get { return progressBarCurrentValue; }
            set
            {
                progressBarCurrentValue = value;
                // The percent label is refreshed before this notification, so anything reacting to
                // ProgressBarCurrentValue already sees the matching ProgressPerc.
                UpdateProgressPerc();
                RaisePropertyChanged("ProgressBarCurrentValue");
            }
        }

        /// <summary>
        /// Gets and sets the progress text header
        /// </summary>
        public string ProgressTxtHeader
        {
            get { return progressTxtHeader; }
            set
            {
                progressTxtHeader = value;
                RaisePropertyChanged("ProgressTxtHeader");
            }
        }

        /// <summary>
        /// Gets and sets the progress percentage
        /// </summary>
        public string ProgressPerc
        {
            get { return progressPerc; }
            set
            {
                progressPerc = value;
                RaisePropertyChanged("ProgressPerc");
            }
        }

        #endregion

        #region Constructor

        public ProgressIndicatorContentViewModel()
        {
            // Both registrations use this type as token, so only messages addressed to this class
            // reach them; the message type, progress parameters or string list, picks the handler.
            MessengerInstance.Register<ProgressUpdateparameters>(this,typeof (ProgressIndicatorContentViewModel),
                (param) => { UpdateProgressBar(param); });
            MessengerInstance.Register<List<string>>(this, typeof(ProgressIndicatorContentViewModel),
               (param) => { UpdateText(param); });

            ProgressTxtHeader = Application.Current.Resources["ProgressHeaderTxt"] as string;
            ExpanderHeader = Application.Current.Resources["ProgressExpanderHeaderTxt"] as string;
            ProgressPerc = "0 %";

            ExpandedCommand = new RelayCommand(ExpandedHandler);
            CollapsedCommand = new RelayCommand(CollapsedHandler);
            ResetHeaderBrush();
        }

        /// <summary>
        /// Update the progress Header Text.
        /// </summary>
        /// <param name="param"></param>
        private void UpdateText(List<string> param)
        {
            try
            {
                // Only the first entry is used. An empty or null list throws, and the exception is
                // logged while the header stays unchanged.
                ProgressTxtHeader = param[0];
            }
            catch (Exception exception)
            {
                LogManager.WriteErrorLog("ProgressIndicatorContentViewModel", "UpdateText", exception);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Update the Progress Bar based on user actions
        /// </summary>
        /// <param name="param">parameter holding the progress status</param>
        private void UpdateProgressBar(ProgressUpdateparameters param)
        {
            // A null message acts as a reset: the log text is cleared, the expander is collapsed
            // with its default header, and the bar and percent label go back to zero.
            if (param == null)
            {
                ProgressTxt = string.Empty;
                IsProgressDescExpanded = false;
                ExpanderHeader = Application.Current.Resources["ProgressExpanderHeaderTxt"] as string;
                ProgressBarCurrentValue = 0;
            }
            else
            {
                // Assigning through the property also refreshes the percent label.
                ProgressBarCurrentValue = (int)param.ProgressPerc;
                // Builds one log line; for example, header "Load" and detail "ok" give "Load:
                // ok".
                string tempString = param.ProgressTextHeader + ":" + "    " + param.ProgressTextDetail;

                // Each update appends a newline and then the new line to everything logged so far,
                // so entries pile up until a null reset. The first entry after a reset therefore
                // begins with a newline.
                StringBuilder builder = new StringBuilder();
                builder.Append(ProgressTxt);
                builder.Append("\n");
                builder.Append(tempString);
                ProgressTxt = builder.ToString();
            }

        }

        /// <summary>
        /// progress description expander handler.
        /// </summary>
        private void ExpandedHandler()
        {
            // Expanding shows the hide text; collapsing restores the default text that the reset
            // also uses.
            ExpanderHeader = Application.Current.Resources["ProgressExpanderHeaderHideTxt"] as string;
        }

        /// <summary>
        /// Progress description collapser handler.
        /// </summary>
        private void CollapsedHandler()
        {
            ExpanderHeader = Application.Current.Resources["ProgressExpanderHeaderTxt"] as string;
        }

        #endregion

    }
}
