/*
 * Lets the user move RIO drop names between a list of drops found in the source and a list chosen
 * for EIO mapping, with the number chosen limited by the count of free EIO drops. The
 * "UpdateRioDropsData" messenger token reloads the source list and the free count from the
 * converter core manager. OK and cancel arrive as string messages under this class's type token:
 * OK passes the chosen list to the manager, and cancel rolls both lists back to their snapshots.
 * The Add and Remove commands each move one item and then recompute which buttons are enabled, and
 * both list views order names by their trailing number through MySorter.
 */
using GalaSoft.MvvmLight.Command;
using SOCConverterCore;
using SOCResources.Resources;
using SOCUserInterface.ViewModel.Common;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace SOCUserInterface.ViewModel.Quantum
{
    public class RioToEioDropSelectionContentViewModel : DialogFrameViewModel
    {
        #region Fields
        private ObservableCollection<string> rioDropsConfiguredInSource;
        private int _availabeFreeEioDrops;
        private string rioDropSelectedItemInSource;
        private string rioDropSelectedItemInOutput;
        private int selectedItemIndexInSource;
        private int selectedItemIndexInOutput;
        /// <summary>
        /// View over RioDropsConfiguredInSource, rebuilt on each reload because the reload replaces
        /// the collection instance.
        /// </summary>
        private ICollectionView rioDropsConfiguredInSourceCvs;

        /// <summary>
        /// Snapshots used by cancel; they are null until the first reload or OK, and cancel then
        /// leaves both lists empty.
        /// </summary>
        private List<string> RioDropsSelectedBeforeCancle;
        private List<string> RioDropsConfiguredInSourceBeforeCancle;

        #endregion

        #region Private Properties
        /// <summary>
        /// Shared converter service that supplies the drop list and the free-drop count and
        /// receives the chosen list.
        /// </summary>
        private ISOCConverterCoreManager _socConverterCoreManager = SOCConverterServiceProvider.SOCConverterService;
        #endregion

        #region Properties

        /// <summary>
        /// Created once in the constructor and only cleared or refilled after that, so the view
        /// built over it there stays on the same instance.
        /// </summary>
        public ObservableCollection<string> RioDropsSelected { get; private set; }
        public RelayCommand<string> AddCommand { get; set; }
        public RelayCommand<string> RemoveCommand { get; set; }
        
        /// <summary>
        /// Upper limit on how many drops may be chosen; setting it does not refresh the button
        /// states, which only EnableDisableAddRemoveButton computes.
        /// </summary>
        public int AvailableFreeEioDrops
        {
            get { return _availabeFreeEioDrops; }
            set
            {
                _availabeFreeEioDrops = value;
                RaisePropertyChanged(nameof(AvailableFreeEioDrops));
            }
        }

        /// <summary>
        /// Starts true while Remove starts false, until EnableDisableAddRemoveButton first runs.
        /// </summary>
        private bool addButtonEnabled { get; set; } = true;
        public bool AddButtonEnabled
        {
            get
            {
                return addButtonEnabled;
            }

            set
            {
                addButtonEnabled = value;
                RaisePropertyChanged(nameof(AddButtonEnabled));
            }
        }

        private bool removeButtonEnabled { get; set; }
        public bool RemoveButtonEnabled
        {
            get
            {
                return removeButtonEnabled;
            }

            set
            {
                removeButtonEnabled = value;
                RaisePropertyChanged(nameof(RemoveButtonEnabled));
            }
        }

        /// <summary>
        /// The reload replaces this with the manager's collection; the change notification lets
        /// bindings follow the new instance.
        /// </summary>
        public ObservableCollection<string> RioDropsConfiguredInSource
        {
            get
            {
                return rioDropsConfiguredInSource;
            }

            set
            {
                rioDropsConfiguredInSource = value;
                RaisePropertyChanged(nameof(RioDropsConfiguredInSource));
            }
        }

        public string RioDropSelectedItemInSource
        {
            get
            {
                return rioDropSelectedItemInSource;
            }

            set
            {
                rioDropSelectedItemInSource = value;
                RaisePropertyChanged(nameof(RioDropSelectedItemInSource));
            }
        }

        public string RioDropSelectedItemInOutput
        {
            get
            {
                return rioDropSelectedItemInOutput;
            }

            set
            {
                rioDropSelectedItemInOutput = value;
                RaisePropertyChanged(nameof(RioDropSelectedItemInOutput));
            }
        }

        /// <summary>
        /// Set by AddEioDropNumber to the position the added item held in the source list before
        /// the move, or -1 if it was not there.
        /// </summary>
        public int SelectedItemIndexInSource
        {
            get
            {
                return selectedItemIndexInSource;
            }

            set
            {
                selectedItemIndexInSource = value;
                RaisePropertyChanged(nameof(SelectedItemIndexInSource));
            }
        }
        /// <summary>
        /// Set by RemoveEioDropNumber to the position the removed item held in the chosen list, or
        /// -1 if it was not there.
        /// </summary>
        public int SelectedItemIndexInOutput
        {
            get
            {
                return selectedItemIndexInOutput;
            }

            set
            {
                selectedItemIndexInOutput = value;
                RaisePropertyChanged(nameof(SelectedItemIndexInOutput));
            }
        }


        public ICollectionView RioDropsConfiguredInSourceCvs
        {
            get { return rioDropsConfiguredInSourceCvs; }
            set
            {
                rioDropsConfiguredInSourceCvs = value;
                RaisePropertyChanged(nameof(RioDropsConfiguredInSourceCvs));
            }
        }

        public ICollectionView RioDropsSelectedCvs { get; private set; }

        #endregion

        #region Constructor
        public RioToEioDropSelectionContentViewModel()
        {
            RioDropsConfiguredInSource = new ObservableCollection<string>();
            RioDropsSelected = new ObservableCollection<string>();


            AddCommand = new RelayCommand<string>(AddEioDropNumber);
            RemoveCommand = new RelayCommand<string>(RemoveEioDropNumber);

            // WPF keeps one default view per collection, so other bindings to the same collection
            // see this ordering too.
            RioDropsConfiguredInSourceCvs = CollectionViewSource.GetDefaultView(RioDropsConfiguredInSource);
            RioDropsSelectedCvs = CollectionViewSource.GetDefaultView(RioDropsSelected);

            if (RioDropsSelectedCvs != null)
            {
                // An empty property name sorts by the strings themselves; the custom comparer set
                // below replaces this ordering.
                RioDropsSelectedCvs.SortDescriptions.Add(new SortDescription(string.Empty, ListSortDirection.Ascending));
            }

            var cView = RioDropsSelectedCvs as ListCollectionView;
            if (cView != null)
            {
                cView.CustomSort = new MySorter();
            }

            // Reload request; the message payload is ignored.
            MessengerInstance.Register<string>(this, "UpdateRioDropsData", (param) =>
            {
                this.UpdateRioDropsData();
            });

            // Both handlers below share this token, so every string sent with it reaches both;
            // each acts only on its own message text.
            MessengerInstance.Register<string>(this, typeof(RioToEioDropSelectionContentViewModel), (param) =>
            {
                this.UpdateModelOnOkClicked(param);
            });

            MessengerInstance.Register<string>(this, typeof(RioToEioDropSelectionContentViewModel), (param) =>
            {
                this.UpdateModelOnCancleClicked(param);
            });
          
        }

        /// <summary>
        /// Handles OK by passing the RioDropsSelected collection itself to the manager and then
        /// copying both lists; other message texts on the shared token do nothing here.
        /// </summary>
        private void UpdateModelOnOkClicked(string message)
        {
            if (message == "UpdateModelOnOkClicked")
            {
                NotifySelectedEioDropsListToConverter();

                //SaveListForCancleOperation
                RioDropsSelectedBeforeCancle = new List<string>();
                // Here the snapshots are taken after the converter has been given the choice.
                // Cancel therefore returns to the lists as last confirmed with OK or as last loaded.
                RioDropsSelectedBeforeCancle = RioDropsSelected.ToList();

                RioDropsConfiguredInSourceBeforeCancle = new List<string>();
                RioDropsConfiguredInSourceBeforeCancle = RioDropsConfiguredInSource.ToList();

            }
          
        }

        /// <summary>
        /// Refills both lists in place instead of replacing them, so the existing views and
        /// bindings stay attached, then recomputes the buttons from the restored counts.
        /// </summary>
        private void UpdateModelOnCancleClicked(string message)
        {
            if (message == "UpdateModelOnCancleClicked")
            {
                RioDropsSelected.Clear();
                RioDropsConfiguredInSource.Clear();

                // The snapshots come from the last load or the last OK, whichever came later.
                if(RioDropsSelectedBeforeCancle != null)
                {
                    RioDropsSelectedBeforeCancle.ToList().ForEach(RioDropsSelected.Add);
                }

                if (RioDropsConfiguredInSourceBeforeCancle != null)
                {
                    RioDropsConfiguredInSourceBeforeCancle.ToList().ForEach(RioDropsConfiguredInSource.Add);
                }

                EnableDisableAddRemoveButton();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears both lists, takes the manager's source collection as its own, rebuilds the sorted
        /// view over it, reads the free-drop count, takes new cancel snapshots and updates the
        /// buttons.
        /// </summary>
        private void UpdateRioDropsData()
        {
            RioDropsSelected.Clear();
            RioDropsConfiguredInSource.Clear();

            // From here the view model holds the manager's collection instance, so Add and Remove
            // change that collection directly.
            RioDropsConfiguredInSource = _socConverterCoreManager.RioDropsConfiguredInSource;

            if (RioDropsConfiguredInSource != null)
            {
                RioDropsConfiguredInSourceCvs = CollectionViewSource.GetDefaultView(RioDropsConfiguredInSource);
                // A new view needs its sorting set again, because the constructor's settings
                // belong to the old collection's view.
                RioDropsConfiguredInSourceCvs?.SortDescriptions.Add(new SortDescription(string.Empty, ListSortDirection.Ascending));
            }

            var cView = RioDropsConfiguredInSourceCvs as ListCollectionView;
            if (cView != null)
            {
                cView.CustomSort = new MySorter();
            }

            // Read before the button check below, so the limit uses the reloaded count.
            AvailableFreeEioDrops = _socConverterCoreManager.TotalAvailableFreeEioDrops;

            // Taken after the clear above, so this snapshot is empty and a cancel right after a
            // reload returns to no selection.
            RioDropsSelectedBeforeCancle = RioDropsSelected.ToList();
            RioDropsConfiguredInSourceBeforeCancle = RioDropsConfiguredInSource?.ToList();

            EnableDisableAddRemoveButton();
        }


        /// <summary>
        /// Moves one drop from the chosen list back to the source list and ignores null or blank
        /// input; the item is appended, and the sorted view places it by number.
        /// </summary>
        private void RemoveEioDropNumber(string eioDropInfo)
        {
            if (string.IsNullOrWhiteSpace(eioDropInfo))
            {
                return;
            }

            SelectedItemIndexInOutput = RioDropsSelected.IndexOf(eioDropInfo);
            RioDropsSelected.Remove(eioDropInfo);
            RioDropsConfiguredInSource.Add(eioDropInfo);

            EnableDisableAddRemoveButton();
        }

        /// <summary>
        /// Moves one drop from the source list to the chosen list. It does not check the free-drop
        /// limit: the commands have no CanExecute predicate, so the limit shows only through
        /// AddButtonEnabled.
        /// </summary>
        private void AddEioDropNumber(string eioDropInfo)
        {
            if (string.IsNullOrWhiteSpace(eioDropInfo))
            {
                return;
            }

            SelectedItemIndexInSource = RioDropsConfiguredInSource.IndexOf(eioDropInfo);
            RioDropsSelected.Add(eioDropInfo);
            RioDropsConfiguredInSource.Remove(eioDropInfo);
            EnableDisableAddRemoveButton();
        }

        private void EnableDisableAddRemoveButton()
        {
            if(RioDropsSelected.Count > 0)
            {
                RemoveButtonEnabled = true;
            }
            else
            {
                RemoveButtonEnabled = false;
            }

            // Example: with 3 free EIO drops, 2 names left in the source and 3 chosen, Remove is
            // on and Add is off because 3 is not below 3; with 0 chosen, Remove goes off.
            if ((RioDropsConfiguredInSource.Count > 0) && (RioDropsSelected.Count < AvailableFreeEioDrops))
            {
                AddButtonEnabled = true;
            }
            else
            {
                AddButtonEnabled = false;
            }
        }

        /// <summary>
        /// Passes the live collection rather than a copy.
        /// </summary>
        public void NotifySelectedEioDropsListToConverter()
        {
            _socConverterCoreManager.UpdateSelectedRioDropsToBeMappedToEio(RioDropsSelected);
        }
        #endregion
    }

    /// <summary>
    /// Orders drop names by the number at their end, so "Drop 3" comes before "Drop 12", the
    /// reverse of plain text order.
    /// </summary>
    public class MySorter : IComparer
    {
        /// <summary>
        /// A null on either side counts as equal; otherwise both strings must end in digits for the
        /// matched text to parse as an integer.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x != null)
            {
                string value = x.ToString();
                if (y != null)
                {
                    string value1 = y.ToString();
                    // Example: "Drop 12" matches " 12", which Convert.ToInt32 reads as 12 because
                    // it allows surrounding whitespace; "Drop 3" gives 3, and 12 - 3 = 9 places
                    // "Drop 12" after "Drop 3".
                    value = Regex.Match(value.Replace("/s*", ""), @"(\W*\d+)$", RegexOptions.IgnoreCase).ToString();
                    value1 = Regex.Match(value1.Replace("/s*", ""), @"(\W*\d+)$", RegexOptions.IgnoreCase).ToString();

                    return System.Convert.ToInt32(value) - System.Convert.ToInt32(value1);
                }
            }

            return 0;
        }
    }
}
