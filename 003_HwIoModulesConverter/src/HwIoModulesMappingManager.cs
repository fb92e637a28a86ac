/*
 * Converts a legacy PLC hardware configuration, held in a Unity model, into X80 hardware. The
 * constructor stores the model, the Unity version and the conversion type, and Initialize must run
 * before any other member. Initialize indexes which drops or racks hold modules for each drop
 * type. It also builds one validator, one mapping-program generator, a local-bus handler and up to
 * three legacy-bus-to-EIO handlers, all sharing one module selector. Per-drop choices pass through
 * ValidateHwModulesConversion, which writes to the model only after validation succeeds.
 * ReplaceLegacyDropsToX80 then converts the local, EIO, RIO and DIO buses in a fixed order,
 * passing the remaining free EIO drop numbers from one handler to the next, and records the
 * results in a LegacyToX80ConversionDetails.
 */
using SOCInterfaces;
using SOCUtility;
using SOCUtility.Constants;
using System.Collections.Generic;
using System;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using System.Xml;
using System.Linq;
using System.IO;
using System.IO.Compression;
using static SOCInterfaces.SharedConstants;
using static SOCUtility.Constants.EnumConstants;

namespace HwIoModulesConverter
{
    /// <summary>
    /// Most members use handlers that are created in Initialize, so Initialize has to run after
    /// construction and before validation, conversion or the getters that read those handlers.
    /// </summary>
    public class HwIoModulesMappingManager
    {
        /// <summary>
        /// This is the class which  validate hardware drops mapping
        /// </summary>
        private ValidateChecker ValidateChecker;

        /// <summary>
        /// This hold the reference of Unity Model
        /// </summary>
        private IUnityModel UnityModel;
        /// <summary>
        /// This a number version of unity to X80
        /// </summary>
        private double UnityVersionNumber;
        /// <summary>
        /// This is member of class HwDataMappingProgramGenerator
        /// </summary>
        private HwDataMappingProgramGenerator HwDataMappingProgramGenerator;
        /// <summary>
        /// This is the member of LocalBusHandler
        /// </summary>
        private LocalBusHandler LocalBusHandler;
        /// <summary>
        /// This is the member of LegacyBusToEioBusHandler
        /// </summary>
        private LegacyBusToEioBusHandler LegacyToEioX80;
        /// <summary>
        /// This is the member of LegacyBusToEioBusHandler for RIO bus
        /// </summary>
        private LegacyBusToEioBusHandler RioQuantumToEioQtm_X80;
        /// <summary>
        /// This is the member of LegacyBusToEioBusHandler for DIO bus
        /// </summary>
        private LegacyBusToEioBusHandler DioQuantumToEioQtm_X80;

        /// <summary>
        /// The conversion type is fixed at construction. It goes to TopoAddressHandler,
        /// BackplaneTopoAddressHandler and ValidateChecker, so all three work with the same project
        /// type.
        /// </summary>
        private SupportedLegacyProjectTypes _selectedConversionType;

        /// <summary>
        /// Created once in the constructor, and this single instance is passed to every
        /// LegacyBusToEioBusHandler. Its AvailableFreeErioDropNumbers supply the free ERIO drop
        /// numbers whenever RIO/DIO replacement does not run.
        /// </summary>
        private TopoAddressHandler   TopoAddressHandler;
        #region HW_Configuration_Conversion
        /// <summary>
        /// A new instance is made on each ReplaceLegacyDropsToX80 call that finds a Plc, and the
        /// local, EIO, RIO and DIO steps all write into it. Before that first call it is null, and
        /// GetLegacyToX80ConversionDetails returns null.
        /// </summary>
        private LegacyToX80ConversionDetails LegacyToX80ConversionDetails;
        /// <summary>
        /// This hold the flag for import add module request or not
        /// </summary>
        public bool ImportAddModuleRequestForLocalX80
        {
            // Reset to false at the start of every ReplaceLegacyDropsToX80 call. It becomes true
            // only after the add-module request zip has been written from the local-bus
            // conversion.
            get;
            set;
        }

        /// <summary>
        /// This hold list of Racks to be added in local bus for converted local drops
        /// Key : Rack number
        /// Value  : X80 rack part number 
        /// </summary>
        public Dictionary<int, string> X80RacksToBeAddedInLocalBus
        {
            // After local conversion this is replaced by LocalBusHandler.X80RacksList.
            // ParseM340LocalRacksData clears it and refills it from the XBusMicro racks.
            get;
            private set;
        }
        
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public List<int> PremiumRacksToBeRetained
        {
            get;
            private set;
        }

        /// <summary>
        /// This is the member of StateRamToTopologicProgramGenerator
        /// </summary>
        public StateRamToTopologicProgramGenerator StateRamToTopologicProgramGenerator
        {
            get;
            private set;
        }

        /// <summary>
        /// Keyed by drop type. Each value maps a bus number to the drop numbers on that bus that
        /// hold modules, or to rack positions for the XBus categories. Initialize fills it with
        /// Dictionary.Add, so a second Initialize on the same instance throws on the first repeated
        /// key.
        /// </summary>
        private Dictionary<DropType, Dictionary<int, IList<int>>> DropNumbersOfBuses = new Dictionary<DropType, Dictionary<int, IList<int>>>();

        #endregion HW_Configuration_Conversion

        /// <summary>
        /// Keeps only the inputs and the objects that need just the conversion type. Everything
        /// that reads the model waits for Initialize.
        /// </summary>
        public HwIoModulesMappingManager( IUnityModel unityModel,double unityVersionNumber,SupportedLegacyProjectTypes selectedConversionType)
        {
            UnityModel = unityModel;
            UnityVersionNumber = unityVersionNumber;
            X80RacksToBeAddedInLocalBus = new Dictionary<int, string>();
            PremiumRacksToBeRetained = new List<int>();
            _selectedConversionType = selectedConversionType;
            this.TopoAddressHandler = new TopoAddressHandler(_selectedConversionType);
            this.StateRamToTopologicProgramGenerator = new StateRamToTopologicProgramGenerator();
        }

        public void Initialize()
        {
            // The drop index reads only the model, so it is built before any handler exists.
            BuildDropNumbersOfBuses();

            // A single module selector, built for this Unity version, is shared by the validator
            // and by every bus handler.
            var x80ModuleSelector = new X80ModuleSelector(UnityVersionNumber);
            x80ModuleSelector.Initialize();
            // The backplane handler is initialized before it goes to the validator.
            // UpdateAvailableLocalRacksToModel later reaches it through ValidateChecker to reserve
            // and release rack numbers.
            var backplaneTopoAddressHandler = new BackplaneTopoAddressHandler(UnityModel, _selectedConversionType);
            backplaneTopoAddressHandler.Initialize();
            ValidateChecker = new ValidateChecker(UnityModel, x80ModuleSelector, UnityVersionNumber, backplaneTopoAddressHandler);
            // The validator gets the conversion type through a setter, and the setter is called
            // before ValidateChecker.Initialize.
            ValidateChecker.SetProjectConversionType(_selectedConversionType);
            ValidateChecker.Initialize();
            HwDataMappingProgramGenerator = new HwDataMappingProgramGenerator(UnityModel, UnityVersionNumber);
            LocalBusHandler = new LocalBusHandler(UnityModel, ValidateChecker, HwDataMappingProgramGenerator, x80ModuleSelector, UnityVersionNumber);
            // The EIO handler is created for every project family, because the local and EIO steps
            // of ReplaceLegacyDropsToX80 also run for Premium projects.
            LegacyToEioX80 = new LegacyBusToEioBusHandler(UnityModel, ValidateChecker, HwDataMappingProgramGenerator, TopoAddressHandler, x80ModuleSelector, UnityVersionNumber);
            // The RIO and DIO handlers are created only for Quantum and M580 projects. For any
            // other family both fields stay null.
            if(UnityModel.GetProjectFamily() == "Quantum" || UnityModel.GetProjectFamily() == "M580")
            {
                RioQuantumToEioQtm_X80 = new LegacyBusToEioBusHandler(UnityModel, ValidateChecker,  HwDataMappingProgramGenerator, TopoAddressHandler, x80ModuleSelector, UnityVersionNumber);
                DioQuantumToEioQtm_X80 = new LegacyBusToEioBusHandler(UnityModel, ValidateChecker, HwDataMappingProgramGenerator, TopoAddressHandler, x80ModuleSelector, UnityVersionNumber);
            }

        }

        /// <summary>
        /// Returns bus number mapped to drop numbers, or to rack positions for XBus and
        /// XBusM580. Buses with nothing to list are left out. It returns an empty dictionary when
        /// the category has no buses.
        /// </summary>
        private Dictionary<int, IList<int>> GetDropsForBus(HwIOModuleDataConstants.BusCategory busCategory, DropType dropType)
        {
            List<IBus> hwBusList;
            Dictionary<int, IList<int>> dropNumberList = new Dictionary<int, IList<int>>();
            var dropTypeStr = dropType.ToString();
            // Part numbers for these two drop types carry no underscores. For example,
            // "_800IODrop" is compared as "800IODrop".
            if ((dropType == DropType._800IODrop) || (dropType == DropType._800IODropM580))
            {
                dropTypeStr = dropType.ToString().Replace("_", string.Empty);
            }

            // A category that is missing from BusesInPlc gives an empty result, not an error.
            if (UnityModel.Plc.BusesInPlc.TryGetValue(busCategory, out hwBusList))
            {
                foreach (IBus hwBus in hwBusList)
                {
                    IList<int> dropNumbers = new List<int>();
                    foreach (KeyValuePair<ushort, IDrop> dropInBus in hwBus.DropsInBus)
                    {
                        // For the XBus categories the list holds rack positions from GetRacksList
                        // instead of drop keys. It is reassigned for each drop, and no part-number
                        // filter is applied.
                        if ((busCategory == HwIOModuleDataConstants.BusCategory.XBus) || (busCategory == HwIOModuleDataConstants.BusCategory.XBusM580))
                        {
                            dropNumbers = GetRacksList(dropInBus.Value.RacksInDrop);
                        }
                        else if (CheckIsAnyModulePresentInDrop(dropInBus))
                        {
                            // On local Quantum, DIO and ERIO buses, every drop that holds a module
                            // counts whatever its part number. On other buses the drop's part
                            // number must also equal the drop-type name.
                            if ((busCategory == HwIOModuleDataConstants.BusCategory.LocalQuantumBus) || (busCategory == HwIOModuleDataConstants.BusCategory.DIObus) || (busCategory == HwIOModuleDataConstants.BusCategory.ERIObus))
                            {
                                dropNumbers.Add(dropInBus.Key);
                            }
                            else if (dropInBus.Value.PartNumber == dropTypeStr)
                            {
                                dropNumbers.Add(dropInBus.Key);
                            }
                        }
                    }

                    if (dropNumbers.Count > 0)
                    {
                        // Bus numbers are expected to be unique within a category, because a
                        // repeated number makes Add throw.
                        dropNumberList.Add((int)hwBus.BusNumber, dropNumbers);
                    }
                }
            }

            return dropNumberList;
        }
        /// <summary>
        /// Collects the positions of racks with at least one module, held directly or in the
        /// auxiliary rack, and skips negative positions. Example: racks at 0 (two modules), 1
        /// (empty, but its auxiliary rack has one module) and -1 (modules) give [0, 1].
        /// </summary>
        private IList<int> GetRacksList(IList<IRack> racks)
        {
            IList<int> rackNumbers = new List<int>();

            foreach (var rack in racks)
            {
                int rackNumber = rack.Position;
                if (rackNumber >= 0)
                {
                    // When there is no auxiliary rack, the null-conditional gives a null count,
                    // and null > 0 is false.
                    if (rack.ModulesInRack.Count > 0 || rack.AuxillaryRack?.ModulesInRack.Count > 0)
                    {
                        rackNumbers.Add(rackNumber);
                    }
                }
            }

            return rackNumbers;
        }
        /// <summary>
        /// Returns true at the first rack that holds a module, directly or through its auxiliary
        /// rack. A drop with no racks returns false. Unlike GetRacksList, rack position does not
        /// matter here.
        /// </summary>
        private bool CheckIsAnyModulePresentInDrop(KeyValuePair<ushort, IDrop> dropInBus)
        {
            foreach (var rack in dropInBus.Value.RacksInDrop)
            {
                if (rack.ModulesInRack.Count > 0 || rack.AuxillaryRack?.ModulesInRack.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A Premium project gets only the XBus entry. Each other family gets an entry for every
        /// drop type listed below, even when that entry's map is empty, so callers of
        /// GetBusAndItsDropNumbers find every expected key.
        /// </summary>
        private void BuildDropNumbersOfBuses()
        {
            if (UnityModel.GetProjectFamily() == "Premium")
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.XBus, DropType.PremiumDropforlocal);
                DropNumbersOfBuses.Add(DropType.PremiumDropforlocal, dropNumberList);
                return;
            }
            if (UnityModel.GetProjectFamily() == "M580")
            {
                // M580 also lists racks on the XBusM580 bus. The remaining categories below apply
                // to every non-Premium family.
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.XBusM580, DropType.PremiumDropforlocalM580);
                DropNumbersOfBuses.Add(DropType.PremiumDropforlocalM580, dropNumberList);
            }

            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.LocalQuantumBus, DropType.QuantumDropforlocal);
                DropNumbersOfBuses.Add(DropType.QuantumDropforlocal, dropNumberList);
            }
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.ERIObus, DropType.QuantumDropforERIO);
                DropNumbersOfBuses.Add(DropType.QuantumDropforERIO, dropNumberList);
            }
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.DIObus, DropType.QuantumDropforDIO);
                DropNumbersOfBuses.Add(DropType.QuantumDropforDIO, dropNumberList);
            }
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.RIObus, DropType.QuantumDropforRIO);
                DropNumbersOfBuses.Add(DropType.QuantumDropforRIO, dropNumberList);
            }
            {
                // RIObus is scanned three times. The part-number filter in GetDropsForBus splits
                // its drops among the Quantum RIO, Symax and 800-series drop types.
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.RIObus, DropType.SymaxDrop);
                DropNumbersOfBuses.Add(DropType.SymaxDrop, dropNumberList);
            }
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.RIObus, DropType._800IODrop);
                DropNumbersOfBuses.Add(DropType._800IODrop, dropNumberList);
            }
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.BusRIODIO, DropType.QuantumDropforM580ERIO);
                DropNumbersOfBuses.Add(DropType.QuantumDropforM580ERIO, dropNumberList);
            }
            {
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.RIOMx80bus, DropType.QuantumDropM580S908RIO);
                DropNumbersOfBuses.Add(DropType.QuantumDropM580S908RIO, dropNumberList);
            }
            {
                // RIOMx80bus is scanned twice in the same way, split between the S908 RIO and the
                // M580 800-series drop types.
                var dropNumberList = GetDropsForBus(HwIOModuleDataConstants.BusCategory.RIOMx80bus, DropType._800IODropM580);
                DropNumbersOfBuses.Add(DropType._800IODropM580, dropNumberList);
            }
        }

        /// <summary>
        /// Returns the validator's message unchanged, where an empty string means the selection
        /// passed, and only then is the model changed. For Premium local racks the rack reservation
        /// is updated before the new replacement type is written. This order matters because
        /// UpdateAvailableLocalRacksToModel compares against the rack's current ReplacementType,
        /// which UpdateHwMappingSelection then overwrites.
        /// </summary>
        public string ValidateHwModulesConversion(DropType dropType, UInt16 busNumber, UInt16 dropOrRackNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            string retString = this.ValidateChecker.ValidateHardwareConfMappingSelection( dropType, busNumber, dropOrRackNumber, replacementType, selectedX80DeviceList);
            if (retString == string.Empty)
            {
                if ((dropType == DropType.PremiumDropforlocal) || (dropType == DropType.PremiumDropforlocalM580))
                {
                    UpdateAvailableLocalRacksToModel(busNumber, dropOrRackNumber, replacementType);
                }
                UpdateHwMappingSelection(dropType, busNumber, dropOrRackNumber, replacementType, selectedX80DeviceList);
            }

            return retString;
        }
        /// <summary>
        /// For Premium local racks, dropOrRackNumber is a rack position inside the bus's single
        /// drop, not a drop key.
        /// </summary>
        private void UpdateAvailableLocalRacksToModel(UInt16 busNumber, UInt16 dropOrRackNumber, ReplacementType newSelection)
        {
            UInt16 rackNumber = dropOrRackNumber;

            // The XBus category is tried first, then XBusM580, for the same bus number.
            IBus busFromBusNumber = this.ValidateChecker.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBus);
            
            if (busFromBusNumber == null)
            {
                busFromBusNumber = this.ValidateChecker.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBusM580);
            }

            // The racks are looked up in drop 0 of the bus. If no rack is at that position, the
            // method returns without changing any reservation.
            IRack racktoBemodify = busFromBusNumber.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNumber).FirstOrDefault();
            if (racktoBemodify == null)
            {
                return;
            }
            
            ReplacementType oldSelection = racktoBemodify.ReplacementType;
            // Reservations change only when the selection differs from the rack's current one. The
            // old type's rack numbers are released first, then the new type's numbers are
            // reserved.
            if(newSelection != oldSelection)
            {
                ValidateChecker.BackplaneTopoAddressHandler.ReleaseReservedRackNumbers(racktoBemodify, oldSelection);
                ValidateChecker.BackplaneTopoAddressHandler.ReserveRackNumbers(racktoBemodify, newSelection);
            }
        }

        /// <summary>
        /// Writes an already validated replacement type and the per-module X80 choices into the
        /// model. For Premium local drops they go onto a rack and its auxiliary chain, and
        /// otherwise onto the drop with the given key.
        /// </summary>
        private void UpdateHwMappingSelection(DropType dropType, UInt16 busNumber, UInt16 dropNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            if ((UnityModel == null) || (UnityModel.Plc == null))
            {
                return;
            }

            // The validator maps the drop type to the bus category whose bus list is searched.
            HwIOModuleDataConstants.BusCategory busCategory = ValidateChecker.GetBusCategoryFromDropType(dropType);

            List<IBus> hwBusList;
            if (UnityModel.Plc.BusesInPlc.TryGetValue(busCategory, out hwBusList))
            {
                IBus selectedBus = GetBusFromBusNumber(hwBusList, busNumber);
                // Only on DIO buses does the bus also update the topological address of the drop
                // being converted.
                if ((busCategory == HwIOModuleDataConstants.BusCategory.DIObus) && (selectedBus != null))
                {
                    selectedBus.UpdateTopoAddrOfDropConverted(dropNumber, replacementType);
                }
                //for Remote drops buses,the drop number holds the rack number..rack number is unique as these buses have only one drop
                if (dropType == DropType.PremiumDropforlocal || dropType == DropType.PremiumDropforlocalM580)
                {
                    var rackNumber = dropNumber;
                    var rackToDrop = selectedBus?.DropsInBus[0]?.RacksInDrop.Where(r => r.Position == rackNumber).FirstOrDefault();
                    // Visits the rack and then each auxiliary rack in turn until AuxillaryRack is
                    // null. If no bus or no rack matches, rackToDrop is null and the loop body
                    // never runs.
                    for (IRack rack = rackToDrop; rack != null; rack = rack.AuxillaryRack)
                    {
                        rack.SetReplacementType(replacementType);
                        rack.UpdateSelectionForModuleWithMultipleReplacementChoices(selectedX80DeviceList);
                    }
                }
                else
                {
                    // When no bus has the given number, selectedBus is null and nothing is set.
                    IDrop selectedDropOfBus = selectedBus?.DropsInBus[dropNumber];
                    if (selectedDropOfBus != null)
                    {
                        selectedDropOfBus.SetReplacementType(replacementType);
                        selectedDropOfBus.UpdateSelectionForModuleWithMultipleReplacementChoices(selectedX80DeviceList);
                    }
                }
            }
        }
        /// <summary>
        /// Linear search that returns the first bus with a matching number, or null.
        /// </summary>
        private IBus GetBusFromBusNumber(List<IBus> busList, UInt16 busNumber)
        {
            foreach (var bus in busList)
            {
                if (bus.BusNumber == busNumber)
                {
                    return bus;
                }
            }
            return null;
        }

        public void ReleaseAllReferences()
        {
            // Does nothing when Initialize has not yet created the validator.
            this.ValidateChecker?.ReleaseAllReferences();
        }
        #region HW_Configuration_Conversion

        /// <summary>
        /// Returns the dictionary field itself, not a copy, so callers see and can change the same
        /// instance that Initialize filled.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public Dictionary<DropType, Dictionary<int, IList<int>>> GetBusAndItsDropNumbers()
        {
            return DropNumbersOfBuses;
        }
        /// <summary>
        /// This method convert Legacy drops into X80 drops
        /// </summary>
        public void ReplaceLegacyDropsToX80(List<int> slotNumbersOfBmeNoc)
        {
            // The flag and the rack list are reset first, so a call that finds no Plc leaves them
            // false and empty instead of holding an earlier run's result.
            ImportAddModuleRequestForLocalX80 = false;
            X80RacksToBeAddedInLocalBus.Clear();

            IPlc hwPlcConfiguration = UnityModel.Plc;
            if (hwPlcConfiguration == null)
                return;
            LegacyToX80ConversionDetails = new LegacyToX80ConversionDetails();

            // Local conversion must come first. It fills LocalBusHandler.X80RacksList, which the
            // next line reads, and it sets the add-module flag.
            ReplaceLegacyDropsToLocalX80(hwPlcConfiguration, slotNumbersOfBmeNoc);
            X80RacksToBeAddedInLocalBus = this.LocalBusHandler.X80RacksList;
            // The EIO step runs before RIO and DIO because ReplaceRioQuantumDropsToX80 starts from
            // the free drops that LegacyToEioX80 still has.
            ReplaceLegacyDropsToEioX80(hwPlcConfiguration);

            //replacing of DIO and RIO drops can only be invoked for Quantum and M580 applications
            if (UnityModel.GetProjectFamily() != "Premium")
            {
                // RIO and DIO replacement is skipped for M580 projects that take Premium input,
                // and their free ERIO numbers come from TopoAddressHandler. Otherwise the DIO
                // handler runs last and reports what is left after the EIO, RIO and DIO steps.
                if (UnityModel.IsM580ApplicationAsInputOnlyPremium == false)
                {
                    ReplaceRioQuantumDropsToX80(hwPlcConfiguration);
                    ReplaceAllDioBusQuantumDropsToX80(hwPlcConfiguration);
                    LegacyToX80ConversionDetails.SetAvailableErioDropNumbers(DioQuantumToEioQtm_X80.GetAvailableEioDrops());
                }
                else
                {
                    LegacyToX80ConversionDetails.SetAvailableErioDropNumbers(TopoAddressHandler.AvailableFreeErioDropNumbers);
                }
            }
            else
            {
                //in premium application asif all remote drops are replaced as eio drops in X80, so available eio count will decrement accordingly from config mgr calculation..
                LegacyToX80ConversionDetails.SetAvailableErioDropNumbers(TopoAddressHandler.AvailableFreeErioDropNumbers);
            }

            // Generated variables are added once, after every handler that shares
            // HwDataMappingProgramGenerator has run.
            AddHwMigrationStProgramTempVarsToDataBlock();
        }
        /// <summary>
        /// This method replaces RIO drops in Quantum
        /// </summary>
        /// <param name="hwPlcConfiguration">PLC Cnf</param>
        private void ReplaceRioQuantumDropsToX80(IPlc hwPlcConfiguration)
        {
            // The RIO handler starts from a new list built from the EIO handler's remaining free
            // drops. Numbers the RIO handler uses are removed from that new list, not from the one
            // LegacyToEioX80 returned.
            List<Int32> availableEioDrops = new List<int>(LegacyToEioX80.GetAvailableEioDrops());
            RioQuantumToEioQtm_X80.SetAvailableEioDrops(availableEioDrops);

            List<IBus> localBusList;
            if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.RIObus, out localBusList))
            {
                if (localBusList.Count > 0)
                {
                    //Assume only local bus is available.
                    IBus localBus = localBusList[0];

                    RioQuantumToEioQtm_X80.ReplaceLegacyDropsToX80(localBus, HwIOModuleDataConstants.BusCategory.RIObus);

                    // The RIObus and RIOMx80bus steps both report through the same RIO handler,
                    // each with its own CreateRioDetails call.
                    LegacyToX80ConversionDetails.CreateRioDetails(localBus.OutputX80DropsNodelist, RioQuantumToEioQtm_X80.DropsReplacedToX80, RioQuantumToEioQtm_X80.DropsMovedToEioQuantum);
                }
            }

            List<IBus> remoteBusList;
            if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.RIOMx80bus, out remoteBusList))
            {
                if (remoteBusList.Count > 0)
                {
                    //Assume only remote bus is available.
                    IBus remoteBus = remoteBusList[0];
        
                    RioQuantumToEioQtm_X80.ReplaceLegacyDropsToX80(remoteBus, HwIOModuleDataConstants.BusCategory.RIOMx80bus);

                    LegacyToX80ConversionDetails.CreateRioDetails(remoteBus.OutputX80DropsNodelist, RioQuantumToEioQtm_X80.DropsReplacedToX80, RioQuantumToEioQtm_X80.DropsMovedToEioQuantum);
                }
            }
        }
        /// <summary>
        /// This method replaces DIO drops in Quantum
        /// </summary>
        /// <param name="hwPlcConfiguration">PLC Cnf</param>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private void ReplaceAllDioBusQuantumDropsToX80(IPlc hwPlcConfiguration)
        {
            // The DIO handler continues the chain, starting from a new list built from what the
            // RIO handler has left free.
            List<Int32> availableEioDrops = new List<int>(RioQuantumToEioQtm_X80.GetAvailableEioDrops());
            DioQuantumToEioQtm_X80.SetAvailableEioDrops(availableEioDrops);

            List<IBus> dioBusList;
            if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.DIObus, out dioBusList))
            {
                foreach (IBus bus in dioBusList)
                {
                    DioQuantumToEioQtm_X80.ReplaceLegacyDropsToX80(bus, HwIOModuleDataConstants.BusCategory.DIObus);

                    // The handler's lists are copied for each bus, so each bus's details hold the
                    // contents as they were right after that bus was converted.
                    List<string> DropsReplacedToX80 = new List<string>(DioQuantumToEioQtm_X80.DropsReplacedToX80);
                    List<string> DropsMovedToEioQuantum = new List<string>(DioQuantumToEioQtm_X80.DropsMovedToEioQuantum);

                    LegacyToX80ConversionDetails.CreateDioDetails(bus.BusNumber, bus.OutputX80DropsNodelist, DropsReplacedToX80, DropsMovedToEioQuantum);
                }
            }
        }

        /// <summary>
        /// This adds the temporary variables of the HW Migration ST program to the variable list
        /// </summary>
        private void AddHwMigrationStProgramTempVarsToDataBlock()
        {
            // Each entry in the generator's list becomes a variable in the model's variable
            // instance data. When the model returns no such data, nothing is added.
            foreach (var newInstancePair in HwDataMappingProgramGenerator.NewVariablesList)
            {
                UnityModel.GetVariableInstancesData()?.AddGeneratedOutputVarsToVariablelist(newInstancePair.Key, newInstancePair.Value, newInstancePair.Value, "", "");
            }
        }

        private void ReplaceLegacyDropsToLocalX80(IPlc hwPlcConfiguration, List<int> slotNumberOfBmeNoc)
        {

            List<XmlNode> xml80ModuleNodelist = LocalBusHandler.ReplaceLocalDropsToX80(hwPlcConfiguration, slotNumberOfBmeNoc);
            // The local handler's retain selection is stored in a static member of
            // QuantumHardwareConfiguration, so it is visible beyond this instance.
            QuantumHardwareConfiguration.IOModulesPresentInQuatumLocalRack = this.LocalBusHandler.LocalBusRetainSelected;

            // No converted modules means no action list and no request, and the add-module flag
            // stays false.
            if (xml80ModuleNodelist == null || xml80ModuleNodelist.Count == 0)
                return;

            XmlNode actionListFileNode_AddModule = CreateActionListFile(xml80ModuleNodelist);

            if (actionListFileNode_AddModule != null)
            {
                // The flag is set only after the request zip has been created.
                CreateRequestZipFileForAddModule(actionListFileNode_AddModule);
                ImportAddModuleRequestForLocalX80 = true;
            }
        }
        /// <summary>
        /// Writes the action list XML into the add-module actions folder, then zips the "request"
        /// folder under the request path into request.zip next to it. Any earlier request.zip is
        /// deleted first because ZipFile.CreateFromDirectory throws when the destination file
        /// exists.
        /// </summary>
        public void CreateRequestZipFileForAddModule(XmlNode actionListFileNode_AddModule)
        {
            string actionListFilePath = Constants.ActionsListFileAddModulePath;
            String actionListFileName = "actionsListFile.xml";

            SOCUtility.Helper.CreateFileFromSourceData(actionListFilePath, actionListFileName, actionListFileNode_AddModule);

            string requestfilePath = Constants.RequestFileAddModulePath;
            String sourcetRequestFilePath = Path.Combine(requestfilePath, "request");
            string destinationRequestFilePath = Path.Combine(requestfilePath, "request.zip");
            if (File.Exists(destinationRequestFilePath))
            {
                File.Delete(destinationRequestFilePath);
            }
            ZipFile.CreateFromDirectory(sourcetRequestFilePath, destinationRequestFilePath);

        }

        /// <summary>
        /// This method returns action list file node
        /// </summary>
        /// <param name="x80ModuleNodelist">Converted X80 nodelist</param>
        /// <returns>action list file node</returns>
        public System.Xml.XmlNode CreateActionListFile(List<System.Xml.XmlNode> x80ModuleNodelist)
        {
            // The template is read from Templates\HwTemplates under the application base
            // directory. XmlDocument.Load throws if the file is missing or is not well-formed XML.
            String actionListFileTemplatePath = AppDomain.CurrentDomain.BaseDirectory + @"\Templates\HwTemplates\actionListFile_AddModule.xml";
            XmlDocument actionListFileDoc = new XmlDocument();
            actionListFileDoc.Load(actionListFileTemplatePath);
            if (actionListFileDoc != null)
            {
                XmlElement root = actionListFileDoc.DocumentElement;
                if (root != null)
                {
                    //Select Actions node
                    XmlNode actionNode = root.SelectSingleNode("//actions");
                    // Without an actions element no node is returned, and
                    // ReplaceLegacyDropsToLocalX80 then creates no request.
                    if (actionNode == null)
                    {
                        return null;
                    }

                    //Add Module nodes which are converted from Legacy to X80
                    if (x80ModuleNodelist != null)
                    {
                        foreach (XmlNode moduleNode in x80ModuleNodelist)
                        {
                            // A deep ImportNode is needed because nodes from another XmlDocument
                            // cannot be appended directly. The imported copy is appended, and the
                            // source node is left unchanged.
                            XmlNode eachModuleNode = actionListFileDoc.ImportNode(moduleNode, true);
                            if (eachModuleNode != null)
                            {
                                actionNode.AppendChild(eachModuleNode);
                            }
                        }
                    }
                }
                // The root element is returned, not the document, and this element is what
                // CreateRequestZipFileForAddModule writes to actionsListFile.xml.
                return root;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This method replaces drops in Eio bus
        /// </summary>
        /// <param name="hwPlcConfiguration">PLC Cnf</param>
        private void ReplaceLegacyDropsToEioX80(IPlc hwPlcConfiguration)
        {
            // Unknown marks that no bus was found. When it is still Unknown after the lookup, or
            // the list is empty, the EIO conversion is skipped.
            HwIOModuleDataConstants.BusCategory busType = HwIOModuleDataConstants.BusCategory.Unknown;
            List<IBus> eioBusList;
            // For M580 projects that take Premium input, the XBusM580 bus is used. Otherwise the
            // ERIObus, XBus and BusRIODIO buses are tried in that order.
            if(UnityModel.IsM580ApplicationAsInputOnlyPremium == true)
            {
                if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBusM580, out eioBusList))
                {
                    busType = HwIOModuleDataConstants.BusCategory.XBusM580;
                }
            }
            else
            {
                eioBusList = GetBusCategory(hwPlcConfiguration, ref busType);
            }
            if (busType != HwIOModuleDataConstants.BusCategory.Unknown && eioBusList?.Count > 0)
            {
                // Only the first bus of the chosen category is converted.
                IBus eioBus = eioBusList[0];
                LegacyToEioX80.ReplaceLegacyDropsToX80(eioBus, busType);

                LegacyToX80ConversionDetails.CreateEioDetails(eioBus.OutputX80DropsNodelist, LegacyToEioX80.DropsReplacedToX80);
            }
        }

        /// <summary>
        /// This method return bus type based on the Quantum application
        /// </summary>
        /// <param name="hwPlcConfiguration">PLC cnf</param>
        /// <param name="busCategory">bus type, left unchanged when no matching bus is found</param>
        /// <returns>List of buses</returns>
        private static List<IBus> GetBusCategory(IPlc hwPlcConfiguration, ref HwIOModuleDataConstants.BusCategory busCategory)
        {
            List<IBus> eioBusList;
            if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.ERIObus, out eioBusList))
            {
                busCategory = HwIOModuleDataConstants.BusCategory.ERIObus;
            }
            else if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBus, out eioBusList))
            {
                busCategory = HwIOModuleDataConstants.BusCategory.XBus;
            }
            else if (hwPlcConfiguration.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.BusRIODIO, out eioBusList))
            {
                busCategory = HwIOModuleDataConstants.BusCategory.BusRIODIO;
            }
            // When no category matched, the last TryGetValue has set eioBusList to null, so null
            // is returned.
            return eioBusList;
        }

        /// <summary>
        /// Returns null until ReplaceLegacyDropsToX80 has run with a Plc present.
        /// </summary>
        public LegacyToX80ConversionDetails GetLegacyToX80ConversionDetails()
        {
            return LegacyToX80ConversionDetails;
        }

        /// <summary>
        /// Sets only the EIO handler's free drops. The RIO and DIO handlers get theirs during
        /// ReplaceLegacyDropsToX80, built from the previous handler's remaining free drops.
        /// </summary>
        public void SetAvailableEioDrops(List<int> availableFreeEioDrops)
        {
            LegacyToEioX80.SetAvailableEioDrops(availableFreeEioDrops);
            
        }
        public void SetHsbyInfoOfCpu(bool IsCpuHsby)
        {
            // Does nothing when Initialize has not yet created the validator.
            this.ValidateChecker?.SetHsbyInfoOfCpu(IsCpuHsby);
        }

        public void SetEioBusNumber(Int32 eioBusNumber)
        {
            LegacyToEioX80.SetEioBusNumber(eioBusNumber);
            //no validations req for Premium as no DIO/RIO drops are re-mapped as EIO
            if (!(UnityModel.GetProjectFamily() == "Premium") && !UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                // The RIO and DIO handlers receive the same EIO bus number as the EIO handler.
                RioQuantumToEioQtm_X80.SetEioBusNumber(eioBusNumber);
                DioQuantumToEioQtm_X80.SetEioBusNumber(eioBusNumber);
            }
        }

        public Dictionary<string, string> GetNoPowerSupplyConvErrorListForDioBus()
        {
            // Returns the DIO handler's dictionary as it is, without copying it.
            return DioQuantumToEioQtm_X80.DioNoPowerSupplyConvErrorList;
        }

        public Dictionary<string, string> GetNoPsNoEmptySlotConvErrorListForDioBus()
        {
            return DioQuantumToEioQtm_X80.DioNoPsNoEmptySlotConvErrorList;
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public string GetM580ReservedRackNumbers(ushort busNumber, int rackNUmber, ReplacementType replacementType)
        {
            return this.ValidateChecker.GetM580ReservedRackNumbers(busNumber, rackNUmber, replacementType);
        }
        public List<int> GetPremiumRetentionRackNumbers()
        {
            // Rack numbers come from LocalBusHandler's list, not from PremiumRacksToBeRetained.
            return this.LocalBusHandler.PremiumRetentionRackNumbersList;
        }

        public List<XmlNode> GetUserDirectoryNodesOfRack()
        {
            return this.LocalBusHandler.UserDirectoryNodesOfRack;
        }

        public void ClearUserDirectoryNodesOfRack()
        {
            // Empties LocalBusHandler's UserDirectoryNodesOfRack list in place.
            this.LocalBusHandler.UserDirectoryNodesOfRack.Clear();
        }

        /// <summary>
        /// Rebuilds the rack list from the first drop of the first XBusMicro bus. The indexer
        /// throws if that category is absent from BusesInPlc.
        /// </summary>
        public void ParseM340LocalRacksData()
        {
            // Clearing first means that parsing again does not add duplicate positions.
            X80RacksToBeAddedInLocalBus.Clear();
            IList<IRack> m340localRacksList = UnityModel?.Plc?.BusesInPlc[HwIOModuleDataConstants.BusCategory.XBusMicro]?[0]?.DropsInBus?[0]?.RacksInDrop;
            if (m340localRacksList == null)
            {
                return;
            }
            foreach (var rackData in m340localRacksList)
            {
                // Racks whose TopoAddress equals this exact literal are left out, and every other
                // rack is added by position with its part number. Add throws if two listed racks
                // share a position.
                if (rackData.TopoAddress != "\\0.0\\0")
                {
                    X80RacksToBeAddedInLocalBus.Add(rackData.Position, rackData.PartNumber);
                }
            }
        }

        public X80IoModuleData GetX80ModuleInfo(string srcModuleName)
        {
            // Looks up the source module name through the validator's X80 module information.
            return this.ValidateChecker.GetX80ModuleInfo(srcModuleName);
        }
        #endregion HW_Configuration_Conversion

    }
}
