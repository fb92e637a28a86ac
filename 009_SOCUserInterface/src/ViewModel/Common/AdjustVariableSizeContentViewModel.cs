/*
 * Sizes the memory areas named M, MW, I, IW and KW. A VariableSizingInfo message brings each
 * area's highest used offset and its upper bound. Each offset is then grown by an editable buffer
 * percentage, rounded up to a step and capped at the bound. Results appear in the ToBeConfigured
 * properties and are written back to the message object. Buffer edits also publish them to
 * SOCUtility's shared VariableSizingInformation, which gets an ExceedLimit flag when M, I, MW and
 * IW together pass a fixed total. Buffers are snapshotted on a "HistoryValues" message and
 * restored on cancel or close, so the dialog can drop unconfirmed edits.
 */
using System;
using System.Globalization;
using System.Windows;
using SOCUtility;
using SOCUtility.Common;

namespace SOCUserInterface.ViewModel.Common
{
    /// <summary>
    /// Buffers hold percentages as strings and are the only user inputs; offsets and bounds come
    /// from messages. Before any VariableSizingInfo arrives the offsets are null, so every buffer
    /// edit yields an empty result.
    /// </summary>
    public class AdjustVariableSizeContentViewModel : DialogFrameViewModel
    {
        private bool _isIVisible;
        /// <summary>
        /// Starts as Visibility.Visible, the enum's zero value, so the exceed warning shows until
        /// the first limit check or sizing message sets it.
        /// </summary>
        private Visibility _isExceedStateRamVisible;
        private bool _isIwVisible;
        private bool _isKwVisible;
        private String _maxUsedOffsetM;
        private String _maxUsedOffsetMw;
        private String _maxUsedOffsetI;
        private String _maxUsedOffsetIw;
        private String _maxUsedOffsetKw;
        private string _toBeConfiguredM;
        private string _toBeConfiguredMw;
        private string _toBeConfiguredI;
        private string _toBeConfiguredIw;
        private string _toBeConfiguredKw;
        /// <summary>
        /// Last accepted buffer values, filled by UpdateHistoryValues and read back by
        /// CancleOperation; they stay null until the first snapshot, so a cancel before then
        /// restores nothing.
        /// </summary>
        private String _bufferMHistory;
        private String _bufferMwHistory;
        private String _bufferIHistory;
        private String _bufferIwHistory;
        private String _bufferKwHistory;
        
        /// <summary>
        /// Upper bounds from VariableSizingInfo, kept as strings; the size calculations parse them
        /// as invariant-culture integers and return them unchanged when the rounded size goes past
        /// them.
        /// </summary>
        private string _m580MaxM;
        public string M580MaxM
        {
            get => _m580MaxM;
            set
            {
                _m580MaxM = value;
                RaisePropertyChanged("M580MaxM");
            }
        }

        private string _m580MaxMw;
        public string M580MaxMW
        {
            get => _m580MaxMw;
            set
            {
                _m580MaxMw = value;
                RaisePropertyChanged("M580MaxMW");
            }
        }

        private string _m580MaxI;
        public string M580MaxI
        {
            get => _m580MaxI;
            set
            {
                _m580MaxI = value;
                RaisePropertyChanged("M580MaxI");
            }
        }

        private string _m580MaxIw;
        public string M580MaxIW
        {
            get => _m580MaxIw;
            set
            {
                _m580MaxIw = value;
                RaisePropertyChanged("M580MaxIW");
            }
        }

        private string _m580MaxKw;
        public string M580MaxKW
        {
            get => _m580MaxKw;
            set
            {
                _m580MaxKw = value;
                RaisePropertyChanged("M580MaxKW");
            }
        }

        /// <summary>
        /// Highest used offsets from VariableSizingInfo; while null the size calculations return an
        /// empty string instead of a size.
        /// </summary>
        public String MaxUsedOffsetM
        {
            get => _maxUsedOffsetM;
            set
            {
                _maxUsedOffsetM = value;
                RaisePropertyChanged("MaxUsedOffsetM");
            }
        }

        public String MaxUsedOffsetMW
        {
            get => _maxUsedOffsetMw;
            set
            {
                _maxUsedOffsetMw = value;
                RaisePropertyChanged("MaxUsedOffsetMW");
            }
        }

        public String MaxUsedOffsetI
        {
            get => _maxUsedOffsetI;
            set
            {
                _maxUsedOffsetI = value;
                RaisePropertyChanged("MaxUsedOffsetI");
            }
        }

        public String MaxUsedOffsetIW
        {
            get => _maxUsedOffsetIw;
            set
            {
                _maxUsedOffsetIw = value;
                RaisePropertyChanged("MaxUsedOffsetIW");
            }
        }

        public String MaxUsedOffsetKW
        {
            get => _maxUsedOffsetKw;
            set
            {
                _maxUsedOffsetKw = value;
                RaisePropertyChanged("MaxUsedOffsetKW");
            }
        }

        /// <summary>
        /// Buffer percentages, 20 by default, so an offset of 1000 grows to 1200 before rounding.
        /// </summary>
        private String _bufferM = "20";
        private String _bufferMw = "20";
        private String _bufferI = "20";
        private String _bufferIw = "20";
        private String _bufferKw = "20";

        /// <summary>
        /// Initializes a new instance of the AdjustVariableSizeContentViewModel class.
        /// </summary>
        public AdjustVariableSizeContentViewModel()
        {
            // VariableSizingInfo messages sent with this class as token carry the offsets and
            // bounds to size.
            MessengerInstance.Register<VariableSizingInfo>(this, typeof(AdjustVariableSizeContentViewModel),
                param => { UpdateVariableSizingInfo(param); });
            // String messages under the DialogFrameViewModel token are general dialog-frame
            // events; CancleOperation ignores all but this dialog's cancel and close texts.
            MessengerInstance.Register<string>(this, typeof(DialogFrameViewModel),
                param => { CancleOperation(param); });
            // String messages under this class's own token are commands; only "HistoryValues" is
            // acted on, to take a buffer snapshot.
            MessengerInstance.Register<string>(this, typeof(AdjustVariableSizeContentViewModel),
                param => { UpdateHistoryValues(param); });
        }


        /// <summary>
        /// Update History Values.
        /// </summary>
        /// <param name="param"></param>
        private void UpdateHistoryValues(string param)
        {
            if (param == "HistoryValues")
            {
                // Null buffers are skipped, so that area keeps its earlier snapshot.
                if (BufferM != null) _bufferMHistory = BufferM;
                if (BufferMW != null) _bufferMwHistory = BufferMW;
                if (BufferI != null) _bufferIHistory = BufferI;
                if (BufferIW != null) _bufferIwHistory = BufferIW;
                if (BufferKW != null) _bufferKwHistory = BufferKW;
            }
        }


        /// <summary>
        /// Update input values in UI to history values because of clickin cancel or close button.
        /// </summary>
        /// <param name="param"></param>
        private void CancleOperation(string param)
        {
            if (StringUtility.IsEqual(param, "CancelClickedForAdjustVariableSizeViewModel") ||
                StringUtility.IsEqual(param, "CloseClickedForAdjustVariableSizeViewModel"))
            {
                // Restoring goes through the Buffer setters, so results, shared sizing info and
                // the limit check are all recomputed for the restored percentages.
                if (_bufferMHistory != null) BufferM = _bufferMHistory;
                if (_bufferMwHistory != null) BufferMW = _bufferMwHistory;
                if (_bufferIHistory != null) BufferI = _bufferIHistory;
                if (_bufferIwHistory != null) BufferIW = _bufferIwHistory;
                if (_bufferKwHistory != null) BufferKW = _bufferKwHistory;
            }
        }

        /// <summary>
        /// Updates variable sizing info.
        /// </summary>
        /// <param name="param">Variable sizing info.</param>
        private void UpdateVariableSizingInfo(VariableSizingInfo param)
        {
            // Offsets and bounds are stored first because the size calculations below read these
            // properties, not param.
            IsIVisible = param.IsIVisible;
            IsIWVisible = param.IsIWVisible;
            IsKWVisible = param.IsKWVisible;
            MaxUsedOffsetI = param.MaxUsedOffsetI;
            MaxUsedOffsetIW = param.MaxUsedOffsetIW;
            MaxUsedOffsetKW = param.MaxUsedOffsetKW;
            MaxUsedOffsetM = param.MaxUsedOffsetM;
            MaxUsedOffsetMW = param.MaxUsedOffsetMW;
            M580MaxM = param.M580MaxM;
            M580MaxMW = param.M580MaxMW;
            M580MaxI = param.M580MaxI;
            M580MaxIW = param.M580MaxIW;
            M580MaxKW = param.M580MaxKW;

            // Results also go into param, so the sender's object carries the configured sizes
            // alongside the values shown here.
            param.ToBeConfiguredM = UpdateConfiguredVariableSizeIandM(MaxUsedOffsetM, _bufferM, M580MaxM);
            param.ToBeConfiguredMW = UpdateConfiguredVariableSize(MaxUsedOffsetMW, _bufferMw, M580MaxMW);
            param.ToBeConfiguredI = UpdateConfiguredVariableSizeIandM(MaxUsedOffsetI, _bufferI, M580MaxI);
            param.ToBeConfiguredIW = UpdateConfiguredVariableSize(MaxUsedOffsetIW, _bufferIw, M580MaxIW);
            param.ToBeConfiguredKW = UpdateConfiguredVariableSize(MaxUsedOffsetKW, _bufferKw, M580MaxKW);

            ToBeConfiguredM = UpdateConfiguredVariableSizeIandM(MaxUsedOffsetM, _bufferM, M580MaxM);
            ToBeConfiguredMW = UpdateConfiguredVariableSize(MaxUsedOffsetMW, _bufferMw, M580MaxMW);
            ToBeConfiguredI = UpdateConfiguredVariableSizeIandM(MaxUsedOffsetI, _bufferI, M580MaxI);
            ToBeConfiguredIW = UpdateConfiguredVariableSize(MaxUsedOffsetIW, _bufferIw, M580MaxIW);
            ToBeConfiguredKW = UpdateConfiguredVariableSize(MaxUsedOffsetKW, _bufferKw, M580MaxKW);

            // KW takes no part in the limit check. VerifyExceedLimit sets the shared flag and the
            // warning itself, but returns false without touching either when any value is empty;
            // the branch below then hides the warning.
            param.ExceedLimit = VerifyExceedLimit(ToBeConfiguredM, ToBeConfiguredI,
                ToBeConfiguredMW, ToBeConfiguredIW);
            if (param.ExceedLimit)
                IsExceedStateRamVisible = Visibility.Visible;
            else
                IsExceedStateRamVisible = Visibility.Hidden;
        }

        /// <summary>
        /// Verifies exceed limit.
        /// </summary>
        /// <returns>True if the limit is exceeded, otherwise false.</returns>
        private bool VerifyExceedLimit(String maxUsedOffsetM, String maxUsedOffsetI,
            String maxUsedOffsetMw, String maxUsedOffsetIw)
        {
            // Called with the ToBeConfigured values. Any empty value, as from a missing offset or
            // an unparsable buffer, ends the check as not exceeded and leaves the shared flag and
            // warning as they were.
            if (String.IsNullOrEmpty(maxUsedOffsetM)) return false;
            if (String.IsNullOrEmpty(maxUsedOffsetI)) return false;
            if (String.IsNullOrEmpty(maxUsedOffsetMw)) return false;
            if (String.IsNullOrEmpty(maxUsedOffsetIw)) return false;

            // The values come from the size calculations or the bounds, so they are plain
            // integers; a string that is not one makes int.Parse throw.
            int offsetM = int.Parse(maxUsedOffsetM, CultureInfo.InvariantCulture);
            int offsetI = int.Parse(maxUsedOffsetI, CultureInfo.InvariantCulture);
            int offsetMW = int.Parse(maxUsedOffsetMw, CultureInfo.InvariantCulture);
            int offsetIW = int.Parse(maxUsedOffsetIw, CultureInfo.InvariantCulture);


            // MW and IW count twice. Example: M 1280 and I 1280 with MW and IW at 32000 each give
            // 2560 + 128000 = 130560, which is over 130048, so the limit is exceeded.
            if ((offsetM + offsetI + (offsetMW + offsetIW) * 2) > 130048)
            {
                SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ExceedLimit = true;
                IsExceedStateRamVisible = Visibility.Visible;
                return true;
            }
            SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ExceedLimit = false;
            IsExceedStateRamVisible = Visibility.Hidden;
            return false;
        }

        /// <summary>
        /// Gets or sets the buffer M.
        /// </summary>
        /// <value>
        /// The buffer M.
        /// </value>
        public String BufferM
        {
            get => _bufferM;
            set
            {
                // Stores the percentage, recomputes M with 128-step rounding, publishes it to the
                // shared sizing info and then rechecks the limit; the recompute must come first
                // because VerifyExceedLimit reads ToBeConfiguredM.
                _bufferM = value;
                ToBeConfiguredM = UpdateConfiguredVariableSizeIandM(MaxUsedOffsetM, _bufferM, M580MaxM);
                SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ToBeConfiguredM = ToBeConfiguredM;
                VerifyExceedLimit(ToBeConfiguredM, ToBeConfiguredI, ToBeConfiguredMW, ToBeConfiguredIW);
                RaisePropertyChanged("BufferM");
            }
        }

        /// <summary>
        /// Gets or sets the buffer mw.
        /// </summary>
        /// <value>
        /// The buffer mw.
        /// </value>
        public String BufferMW
        {
            get => _bufferMw;
            set
            {
                // Same sequence as BufferM, with the 8-step rounding used for MW.
                _bufferMw = value;
                ToBeConfiguredMW = UpdateConfiguredVariableSize(MaxUsedOffsetMW, _bufferMw, M580MaxMW);
                SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ToBeConfiguredMW = ToBeConfiguredMW;
                VerifyExceedLimit(ToBeConfiguredM, ToBeConfiguredI, ToBeConfiguredMW, ToBeConfiguredIW);
                RaisePropertyChanged("BufferMW");
            }
        }

        /// <summary>
        /// Gets or sets the buffer i.
        /// </summary>
        /// <value>
        /// The buffer i.
        /// </value>
        public String BufferI
        {
            get => _bufferI;
            set
            {
                _bufferI = value;
                ToBeConfiguredI = UpdateConfiguredVariableSizeIandM(MaxUsedOffsetI, _bufferI, M580MaxI);
                SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ToBeConfiguredI = ToBeConfiguredI;
                VerifyExceedLimit(ToBeConfiguredM, ToBeConfiguredI, ToBeConfiguredMW, ToBeConfiguredIW);
                RaisePropertyChanged("BufferI");
            }
        }

        /// <summary>
        /// Gets or sets the buffer iw.
        /// </summary>
        /// <value>
        /// The buffer iw.
        /// </value>
        public String BufferIW
        {
            get => _bufferIw;
            set
            {
                // Same sequence as BufferM, with the 8-step rounding used for IW.
                _bufferIw = value;
                ToBeConfiguredIW = UpdateConfiguredVariableSize(MaxUsedOffsetIW, _bufferIw, M580MaxIW);
                SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ToBeConfiguredIW = ToBeConfiguredIW;
                VerifyExceedLimit(ToBeConfiguredM, ToBeConfiguredI, ToBeConfiguredMW, ToBeConfiguredIW);
                RaisePropertyChanged("BufferIW");
            }
        }

        /// <summary>
        /// Gets or sets the buffer kw.
        /// </summary>
        /// <value>
        /// The buffer kw.
        /// </value>
        public String BufferKW
        {
            get => _bufferKw;
            set
            {
                // KW is not part of the limit sum, so unlike the other buffers no limit check runs
                // here.
                _bufferKw = value;
                ToBeConfiguredKW = UpdateConfiguredVariableSize(MaxUsedOffsetKW, _bufferKw, M580MaxKW);
                SOCUtilityManager.GetSOCUtility().VariableSizingInformation.ToBeConfiguredKW = ToBeConfiguredKW;
                RaisePropertyChanged("BufferKW");
            }
        }
        /// <summary>
        /// Gets or sets information describing to be configured m.
        /// </summary>
        /// <value>
        /// Information describing to be configured m.
        /// </value>
        public string ToBeConfiguredM
        {
            get => _toBeConfiguredM;
            set
            {
                _toBeConfiguredM = value;
                RaisePropertyChanged("ToBeConfiguredM");
            }
        }

        /// <summary>
        /// Gets or sets information describing to be configured mw.
        /// </summary>
        /// <value>
        /// Information describing to be configured mw.
        /// </value>
        public string ToBeConfiguredMW
        {
            get => _toBeConfiguredMw;
            set
            {
                _toBeConfiguredMw = value;
                RaisePropertyChanged("ToBeConfiguredMW");
            }
        }

        /// <summary>
        /// Gets or sets information describing to be configured i.
        /// </summary>
        /// <value>
        /// Information describing to be configured i.
        /// </value>
        public string ToBeConfiguredI
        {
            get => _toBeConfiguredI;
            set
            {
                _toBeConfiguredI = value;
                RaisePropertyChanged("ToBeConfiguredI");
            }
        }

        /// <summary>
        /// Gets or sets information describing to be configured iw.
        /// </summary>
        /// <value>
        /// Information describing to be configured iw.
        /// </value>
        public string ToBeConfiguredIW
        {
            get => _toBeConfiguredIw;
            set
            {
                _toBeConfiguredIw = value;
                RaisePropertyChanged("ToBeConfiguredIW");
            }
        }

        /// <summary>
        /// Gets or sets information describing to be configured kw.
        /// </summary>
        /// <value>
        /// Information describing to be configured kw.
        /// </value>
        public string ToBeConfiguredKW
        {
            get => _toBeConfiguredKw;
            set
            {
                _toBeConfiguredKw = value;
                RaisePropertyChanged("ToBeConfiguredKW");
            }
        }

        /// <summary>
        /// The I, IW and KW visibility flags come straight from VariableSizingInfo and only affect
        /// display, not the calculations.
        /// </summary>
        public bool IsIVisible
        {
            get => _isIVisible;
            set
            {
                _isIVisible = value;
                RaisePropertyChanged("IsIVisible");
            }
        }

        public Visibility IsExceedStateRamVisible
        {
            get => _isExceedStateRamVisible;
            set
            {
                _isExceedStateRamVisible = value;
                RaisePropertyChanged("IsExceedStateRamVisible");
            }
        }

        public bool IsIWVisible
        {
            get => _isIwVisible;
            set
            {
                _isIwVisible = value;
                RaisePropertyChanged("IsIWVisible");
            }
        }

        public bool IsKWVisible
        {
            get => _isKwVisible;
            set
            {
                _isKwVisible = value;
                RaisePropertyChanged("IsKWVisible");
            }
        }


        /// <summary>
        /// Grows a word-area offset by the buffer percentage and rounds up to a multiple of 8. A
        /// null input or an empty or non-numeric buffer yields an empty string. Example: offset 100 with buffer 25
        /// gives 125, which rounds to 128.
        /// </summary>
        private string UpdateConfiguredVariableSize(String input, string buffer, string maxValue)
        {
            // A null offset or an empty buffer gives an empty result. A null buffer also ends
            // empty, because TryParse fails on it. A non-numeric offset makes double.Parse throw.
            if ((buffer != "") && (input != null))
            {
                double tmpInput = double.Parse(input, NumberStyles.Any, CultureInfo.InvariantCulture);
                double tmpBuffer;
                if (!double.TryParse(buffer, NumberStyles.Any, CultureInfo.InvariantCulture, out tmpBuffer))
                    return string.Empty;
                // The int cast drops the fraction: offset 10 with buffer 15 gives 11.5, which
                // becomes 11 before rounding.
                int count = (int)(tmpInput + tmpInput * (tmpBuffer / 100));
                // The C# remainder keeps the sign of count. With buffer -200 and offset 100, count
                // is -100, the remainder is -4 and the step gives -88, so the bound is returned.
                int modcount = count % 8;
                count = count + 8 - modcount;
                // A size over the bound is clamped to the bound string itself, unparsed.
                if (count > int.Parse(maxValue, CultureInfo.InvariantCulture))
                    return maxValue;
                if (count < 0)
                    return maxValue;
                return count.ToString(CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same calculation as UpdateConfiguredVariableSize but with steps of 128, used for M and
        /// I. Example: offset 1000 with buffer 20 gives 1200; 1200 % 128 is 48, so the size becomes
        /// 1200 + 128 - 48 = 1280 unless the bound is smaller.
        /// </summary>
        private string UpdateConfiguredVariableSizeIandM(String input, string buffer, string maxValue)
        {
            if ((buffer != "") && (input != null))
            {
                double tmpInput = double.Parse(input, NumberStyles.Any, CultureInfo.InvariantCulture);
                double tmpBuffer;
                if (!double.TryParse(buffer, NumberStyles.Any, CultureInfo.InvariantCulture, out tmpBuffer))
                    return string.Empty;
                int count = (int)(tmpInput + tmpInput * (tmpBuffer / 100));
                int modcount = count % 128;
                count = count + 128 - modcount;
                if (count > int.Parse(maxValue, CultureInfo.InvariantCulture))
                    return maxValue;
                if (count < 0)
                    return maxValue;
                return count.ToString(CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }
    }
}
