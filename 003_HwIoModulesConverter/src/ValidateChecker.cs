namespace HwIoModulesConverter
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using static SOCInterfaces.SharedConstants;
    using SOCUtility.Constants;
    using SOCResources.Resources;
    using UnityDataModelInterfaces;
    using UnityDataModelInterfaces.Constants;
    using UnityDataModelInterfaces.HardwareReplacementToX80;

    /// <summary>
    /// Validate Checker
    /// </summary>
    public class ValidateChecker
    {
        /// <summary> Hw io modules excel manager, that holds legacy to x80 module mapping. </summary>
        private HwIoModulesExcelManager hwIoModulesExcelManager = null;

        /// <summary> X80 module info information excel manager, that holds  the information of x80 modules. </summary>
        private HwIoModulesExcelManager x80ModuleInfoExcelManager = null;

        /// <summary> The max drops in eio bus. </summary>
        private int maxDropsInEioBus;

        /// <summary> The unity version number. </summary>
        private double unityVersionNumber;

        /// <summary>
        /// Gets the unity model.
        /// </summary>
        public IUnityModel UnityModel { get; }

        /// <summary>
        /// Gets the X80 module selector.
        /// </summary>
        public X80ModuleSelector X80ModuleSelector { get; }

        /// <summary>
        /// Gets the SRC io module to x80 module data.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, IList<X80IoModuleData>> SrcIoModuleToX80ModuleData { get; private set; } = new Dictionary<string, IList<X80IoModuleData>>();

        /// <summary>
        /// Gets the backplane topo address handler.
        /// </summary>
        public BackplaneTopoAddressHandler BackplaneTopoAddressHandler { get; }

        /// <summary>
        /// Gets or sets the available eio drops.
        /// </summary>
        public ushort AvailableEioDrops { get; private set; } = HwIoModulesConverterConstants.MaxAvailableEioDropsInM580;

        /// <summary>
        /// Gets the project conversion type.
        /// </summary>
        public EnumConstants.SupportedLegacyProjectTypes ProjectConversionType { get; private set; }

        /// <summary>
        /// Constructor of validate checker class.
        /// </summary>
        /// <param name="unityModel">unity model.</param>
        /// <param name="x80ModuleSelector">x80ModuleSelector.</param>
        /// <param name="unityVersionNumber">unityVersionNumber.</param>
        /// <param name="backplaneTopoAddressHandler">backplaneTopoAddressHandler.</param>
        public ValidateChecker(IUnityModel unityModel, X80ModuleSelector x80ModuleSelector, double unityVersionNumber, BackplaneTopoAddressHandler backplaneTopoAddressHandler)
        {
            this.UnityModel = unityModel;
            // The value stays 0 until SetHsbyInfoOfCpu sets it. Until then, any filled drop count
            // greater than 0 leaves AvailableEioDrops unchanged.
            this.maxDropsInEioBus = 0;
            this.X80ModuleSelector = x80ModuleSelector;
            this.unityVersionNumber = unityVersionNumber;
            this.BackplaneTopoAddressHandler = backplaneTopoAddressHandler;
        }

        /// <summary>
        /// method to initialize io modules excel manager.
        /// </summary>
        public void Initialize()
        {
            // Both spreadsheets must be loaded before any lookup method is called.
            // ReleaseAllReferences requires that this has run.
            this.hwIoModulesExcelManager = new HwIoModulesExcelManager("LegacyToX80ModuleMapping.xlsx");
            this.hwIoModulesExcelManager.Initialize();
            this.x80ModuleInfoExcelManager = new HwIoModulesExcelManager("X80ModuleInfo.xlsx");
            this.x80ModuleInfoExcelManager.Initialize();
        }

        /// <summary>
        /// method to set project conversion type.
        /// </summary>
        /// <param name="projectConversionType">projectConversionType.</param>
        public void SetProjectConversionType(EnumConstants.SupportedLegacyProjectTypes projectConversionType)
        {
            this.ProjectConversionType = projectConversionType;
        }

        /// <summary>
        /// method to update the number of available eio drops.
        /// </summary>
        /// <param name="availableEioDrops">availableEioDrops.</param>
        public void updateAvailableEioDrops(ushort availableEioDrops)
        {
            this.AvailableEioDrops = availableEioDrops;
        }

        /// <summary>
        /// method to increment the available eio drops.
        /// </summary>
        /// <param name="val"> Drops count to be incremented to AvailableEioDrops count. </param>
        [ExcludeFromCodeCoverage]
        public void IncrementAvailableEioDropsByCount(ushort val)
        {
            this.AvailableEioDrops += val;
        }

        /// <summary>
        /// method to decrement the available eio drops.
        /// </summary>
        /// <param name="val"> Drops count to be decremented to AvailableEioDrops count. </param>
        public void DecrementAvailableEioDropsByCount(ushort val)
        {
            if (val > 0)
            {
                // A ushort wraps around when subtracting more than its current value. For example,
                // 1 minus 2 gives 65535.
                this.AvailableEioDrops -= val;
            }
        }

        /// <summary>
        /// Method to calulate the available eio drops.
        /// </summary>
        private void CalulateAvailableEioDrops()
        {
            ushort noOfEioDropsFilled = this.ReadEioDropsOccupiedByQuantumAndX80Drops();

            if (noOfEioDropsFilled <= this.maxDropsInEioBus)
            {
                // Both the maximum and the filled count fit in ushort, so the difference parses
                // cleanly. When more drops are filled than the maximum allows, AvailableEioDrops
                // keeps its previous value, which is 31 unless it was changed.
                ushort availableEioDrops = ushort.Parse((this.maxDropsInEioBus - noOfEioDropsFilled).ToString());
                this.updateAvailableEioDrops(availableEioDrops);
            }

            // A non-empty local Quantum EIO bus reserves one more drop. A ushort that is already 0
            // would wrap around to 65535 when decremented.
            if (this.CheckIfQsaRequired() && this.AvailableEioDrops > 0)
            {
                this.DecrementAvailableEioDropsByCount(1);
            }
        }

        /// <summary>
        /// Method to read EIO drops occupied by quantum.
        /// </summary>
        /// <returns> No of drops occupied by quantum and x80. </returns>
        private ushort ReadEioDropsOccupiedByQuantumAndX80Drops()
        {
            ushort noOfEioDropsFilled = 0;

            if (this.UnityModel == null || this.UnityModel.Plc == null)
            {
                return noOfEioDropsFilled;
            }

            List<IBus> busList = new List<IBus>();
            // The plain EIO bus is preferred, and the Premium EIO bus is checked only when it is
            // absent. Only the first bus in the list is counted.
            bool isBusDetected = this.UnityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.ERIObus, out busList);

            if (!isBusDetected)
            {
                isBusDetected = this.UnityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.BusRIODIO, out busList);
            }

            if (isBusDetected && busList.Count > 0)
            {
                IBus eioBus = busList[0];
                if (string.IsNullOrEmpty(eioBus?.DropsInBus.Count.ToString()))
                {
                    return noOfEioDropsFilled;
                }

                if (!ushort.TryParse(eioBus?.DropsInBus.Count.ToString(), out noOfEioDropsFilled))
                {
                    noOfEioDropsFilled = 0;
                }

                int totalEioDropsCount = noOfEioDropsFilled;
                int? x80DropsInEioBusForSelectedRack = eioBus?.X80DropsCountInSource;
                // The total is the drop count plus X80DropsCountInSource. If that count is null,
                // the sum is null and Convert.ToUInt16 returns 0 instead of the drop count.
                return Convert.ToUInt16(totalEioDropsCount + x80DropsInEioBusForSelectedRack);
            }

            return noOfEioDropsFilled;
        }

        /// <summary>
        /// Method to ceck if QSA is required.
        /// </summary>
        /// <returns> true if QSA is required else false. </returns>
        private bool CheckIfQsaRequired()
        {
            if (this.UnityModel == null || this.UnityModel.Plc == null)
            {
                return false;
            }

            List<IBus> busList = new List<IBus>();
            if (!this.UnityModel.Plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.LocalQuantumBus, out busList))
            {
                return false;
            }

            if (busList.Count > 0)
            {
                // One module in any rack of the first local Quantum EIO bus is enough to require
                // it.
                foreach (KeyValuePair<ushort, IDrop> drop in busList[0].DropsInBus)
                {
                    foreach (IRack rack in drop.Value.RacksInDrop)
                    {
                        if (rack.ModulesInRack.Count > 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Method to perform validation for number of drops required for the selected module.
        /// </summary>
        /// <param name="dropType">The drop type.</param>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="dropNumber">The drop number.</param>
        /// <param name="replacementType">The replacement type.</param>
        /// <returns>returns validation failure string if validation fails else - string.Empty.</returns>
        public string PerformValidationForNumberOfDropsRequired(DropType dropType, ushort busNumber, ushort dropNumber, ReplacementType replacementType)
        {
            string validationFailureStr = string.Empty;
            HwIOModuleDataConstants.BusCategory busCategory = this.GetBusCategoryFromDropType(dropType);
            IBus bus = this.GetBusFromBusNumber(busNumber, busCategory);
            // This indexer throws when the drop number is not on the bus. GetBusFromBusNumber
            // returns null for an unknown bus number, and that null is used here without a check.
            ReplacementType existingReplacementType = bus.DropsInBus[dropNumber].ReplacementType;

            // Re-selecting the current type changes nothing and consumes no drops.
            if (replacementType == existingReplacementType)
            {
                return validationFailureStr;
            }

            ushort racksCount = this.GetNumberOfRacksInDrop(dropType, dropNumber, bus);

            // Free the eio drops placeholders if previous selection is any of the following - EIORACKS_RACKS or EIORACKS_QSA or EIOX80
            ushort availableDrops = this.FreeEioDropsPlaceHoldersOfPreviousSelection(racksCount, existingReplacementType, busCategory);

            // The released count goes into the validation but is stored back only on success, or
            // whenever the new type is not an X80 type.
            validationFailureStr = this.ValidateSelectionForReplacementType(availableDrops, replacementType, racksCount, dropType);
            return validationFailureStr;
        }

        /// <summary>
        /// Get bus from bus category.
        /// </summary>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="busCategory">The bus category.</param>
        /// <returns>IBus interface.</returns>
        public IBus GetBusFromBusNumber(ushort busNumber, HwIOModuleDataConstants.BusCategory busCategory)
        {
            if (this.UnityModel.Plc.BusesInPlc.ContainsKey(busCategory))
            {
                List<IBus> quantumBusList = this.UnityModel.Plc?.BusesInPlc[busCategory];
                if (quantumBusList != null)
                {
                    foreach (IBus bus in quantumBusList)
                    {
                        if (bus.BusNumber == busNumber)
                        {
                            return bus;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Validates whether the selected module can be replaced or not.
        /// </summary>
        /// <param name="availableDrops"> The number of available drops.</param>
        /// <param name="replacementType">The type of replace.</param>
        /// <param name="racksCount">The number of racks.</param>
        /// <param name="dropType">The drop type.</param>
        /// <returns> Returns error msg if validation fails and empty if validation succeeds. </returns>
        private string ValidateSelectionForReplacementType(ushort availableDrops, ReplacementType replacementType, ushort racksCount, DropType dropType)
        {
            string validationFailureStr = string.Empty;

            // When selected options is Modicon X80 RACK or X80 EIO ADAPTOR, need to perform validation.
            if (replacementType == ReplacementType.EioX80 || replacementType == ReplacementType.EioQuantum)
            {
                if (replacementType == ReplacementType.EioX80)
                {
                    // Perform validation if selected module can be mapped to Modicon X80 RACK
                    if (availableDrops >= racksCount)
                    {
                        // AvailableEioDrops is first reset to the count that includes the released
                        // placeholders, then the racks are taken. For example, with 3 available
                        // plus 2 released and 2 racks, the result is 3.
                        this.updateAvailableEioDrops(availableDrops);
                        this.DecrementAvailableEioDropsByCount(racksCount);
                    }
                    else
                    {
                        validationFailureStr = ResourceLoader.GetResource("ValidationFailedWrtDrops") as string;
                    }
                }

                if (replacementType == ReplacementType.EioQuantum)
                {
                    // Perform validation if selected module can be mapped to Modicon X80 EIO ADAPTOR
                    if (availableDrops > 0)
                    {
                        this.updateAvailableEioDrops(availableDrops);
                        // An EIO adaptor always takes exactly one drop, whatever the number of
                        // racks.
                        this.DecrementAvailableEioDropsByCount(1);
                    }
                    else
                    {
                        validationFailureStr = ResourceLoader.GetResource("ValidationFailedWrtDrops") as string;
                    }
                }
            }
            else
            {
                // Restore the drops consumed which is intermediately consumed.
                this.updateAvailableEioDrops(availableDrops);
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Validates the premium to local X80 replacement.
        /// </summary>
        /// <param name="availableLocalRacks">The count of available local racks.</param>
        /// <param name="racksCount">The racks count.</param>
        /// <returns>Returns the error message if validation fails and on success empty is returned.</returns>
        private string ValidatePremiumToLocalX80Replacement(ushort availableLocalRacks, ushort racksCount)
        {
            string validationFailureStr = string.Empty;
            if (availableLocalRacks < racksCount)
            {
                // Update the failure string
                validationFailureStr = ResourceLoader.GetResource("ValidationFailedWrtRacksForPremium") as string;
                validationFailureStr = validationFailureStr?.Replace("{BusName}", "Local");
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Release the eio drops placeholders if previous selection is any of the following - EIORACKS_RACKS_ONLY or EIORACKS_QSA or EIOX80.
        /// </summary>
        /// <param name="racksCount">The racks count.</param>
        /// <param name="oldReplacementType">The type of old replacement.</param>
        /// <param name="busCategory">The bus category.</param>
        /// <returns>Returns the available drops count.</returns>
        private ushort FreeEioDropsPlaceHoldersOfPreviousSelection(ushort racksCount, ReplacementType oldReplacementType, HwIOModuleDataConstants.BusCategory busCategory)
        {
            ushort availableDrops = this.AvailableEioDrops;
            if (oldReplacementType == ReplacementType.EioQuantum)
            {
                // An old adaptor choice held one drop and an old X80 rack choice held one drop per
                // rack. Other old types held none.
                availableDrops += 1;
            }
            else if (oldReplacementType == ReplacementType.EioX80)
            {
                availableDrops += racksCount;
            }

            return availableDrops;
        }

        /// <summary>
        /// Get the drops count of current drop.
        /// </summary>
        /// <param name="dropType">The type of drop.</param>
        /// <param name="dropNumber">The drop number.</param>
        /// <param name="bus">The bus interface.</param>
        /// <returns>Returns the racks count in selected drop.</returns>
        private ushort GetNumberOfRacksInDrop(DropType dropType, ushort dropNumber, IBus bus)
        {
            // RIO and peripheral RIO drops count as one rack. Other drop types use the real rack
            // count of the drop.
            ushort racksCount = 1;

            // For EIO and PERIPHERAL RIO type of drops, racks count always will be 1.
            if (dropType == DropType.SymaxDrop || dropType == DropType.QuantumDropforRIO)
            {
                return racksCount;
            }

            racksCount = 0;
            if (ushort.TryParse(bus.DropsInBus[dropNumber].RacksInDrop.Count.ToString(), out ushort rackscountinDrop))
            {
                racksCount = rackscountinDrop;
            }

            return racksCount;
        }

        /// <summary>
        /// Method to identify bus type from drop type.
        /// </summary>
        /// <param name="dropType">The drop type</param>
        /// <returns>returns bus type</returns>
        public HwIOModuleDataConstants.BusCategory GetBusCategoryFromDropType(DropType dropType)
        {
            if (dropType == DropType.QuantumDropforDIO)
            {
                return HwIOModuleDataConstants.BusCategory.DIObus;
            }

            if (dropType == DropType.QuantumDropforRIO)
            {
                return HwIOModuleDataConstants.BusCategory.RIObus;
            }

            if (dropType == DropType.QuantumDropforERIO)
            {
                return HwIOModuleDataConstants.BusCategory.ERIObus;
            }

            // Three different drop types share the local Quantum EIO bus category.
            if (dropType == DropType._800IODrop || dropType == DropType.SymaxDrop || dropType == DropType.QuantumDropforlocal)
            {
                return HwIOModuleDataConstants.BusCategory.LocalQuantumBus;
            }

            if (dropType == DropType.QuantumDropforM580ERIO)
            {
                return HwIOModuleDataConstants.BusCategory.BusRIODIO;
            }

            if (dropType == DropType._800IODropM580 || dropType == DropType.QuantumDropM580S908RIO)
            {
                return HwIOModuleDataConstants.BusCategory.RIOMx80bus;
            }
            else if (dropType == DropType.PremiumDropforlocalM580)
            {
                return HwIOModuleDataConstants.BusCategory.XBusM580;
            }
            else if (dropType == DropType.PremiumDropforlocal)
            {
                return HwIOModuleDataConstants.BusCategory.XBus;
            }

            // Drop types not listed here map to Unknown, and no bus is found under that
            // category.
            return HwIOModuleDataConstants.BusCategory.Unknown;
        }

        /// <summary>
        /// check for EIO  and PREMIUM EIO protocol.
        /// </summary>
        /// <param name="dropType">dropType.</param>
        /// <param name="replacementType">replacementType.</param>
        /// <returns>true if type is EIO or PREMIUM EIO.</returns>
        public bool CheckIsModuleValidationRequiredForDrop(DropType dropType, ReplacementType replacementType)
        {
            if ((dropType == DropType.QuantumDropforERIO && replacementType == ReplacementType.EioX80) ||
              (dropType == DropType.QuantumDropforM580ERIO && replacementType == ReplacementType.EioX80) ||
              (dropType == DropType.QuantumDropM580S908RIO && replacementType == ReplacementType.EioX80) ||
              (dropType == DropType._800IODrop && replacementType == ReplacementType.EioX80) ||
              (dropType == DropType.SymaxDrop && replacementType == ReplacementType.EioX80) ||
              (dropType == DropType.QuantumDropforRIO && replacementType == ReplacementType.EioX80) ||
              (dropType == DropType.PremiumDropforlocalM580) ||
              (dropType == DropType.PremiumDropforlocal))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get IO module data X80 replacements.
        /// </summary>
        /// <param name="moduleName">The module name.</param>
        /// <returns>Returns list of X80 modules that can be used as replacement to the selected module.</returns>
        public IList<X80IoModuleData> GetX80ReplacementModuleData(string moduleName)
        {
            // The cache lookup ignores case, but the stored key keeps its original case.
            if (this.CheckIsItAlreadyCreated(moduleName))
            {
                return this.SrcIoModuleToX80ModuleData.First(module => module.Key.Equals(moduleName, StringComparison.InvariantCultureIgnoreCase)).Value;
            }

            // This placeholder "NA" entry with a count of 0 is returned when the module or any
            // required column is missing, and it is never cached.
            var returnVal = new List<X80IoModuleData>()
            {
                new X80IoModuleData("NA", 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty),
            };

            // Find the required columnnumbers in which specific headers are present like "X80", "X80 Count", "DDDT IN Starting Index", etc.
            int x80ModuleNameColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("X80");
            int x80ModuleCountColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("X80 Count");
            int dddtInStartingColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("DDDT IN Starting Index");
            int dddtOpStartingColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("DDDT OUT Starting Index");
            int x80InChannellengthColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("X80 Input Channel length");
            int x80OpChannellengthColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("X80 Output Channel length");
            int x80IoVersionColNum = this.hwIoModulesExcelManager.GetColNumberFromHwIOExcelTemplate("X80 IO Version");

            // Get row number of input legacy module.
            int rowNum = this.hwIoModulesExcelManager.GetRowNumberFromHwIOExcelTemplate(moduleName);

            // If Module is not present in excel, return default object.
            if (rowNum == -1 || x80ModuleNameColNum == -1 || x80ModuleCountColNum == -1 || dddtInStartingColNum == -1 || dddtOpStartingColNum == -1 || x80InChannellengthColNum == -1 || x80OpChannellengthColNum == -1 || x80IoVersionColNum == -1)
            {
                return returnVal;
            }

            X80ModuleFields x80FieldColNum = new X80ModuleFields(x80ModuleNameColNum, x80ModuleCountColNum, dddtInStartingColNum, dddtOpStartingColNum, x80InChannellengthColNum, x80OpChannellengthColNum, x80IoVersionColNum);

            // List of X80 replacement modules for the legacy module.
            List<X80IoModuleData> x80ReplacementIoModuleData = new List<X80IoModuleData>();

            string nextRowModuleName = moduleName;

            // Iterate while all the modules are present
            while (nextRowModuleName == moduleName)
            {
                // Get all the X80 modules present in a row.
                List<X80IoModuleData> listOfX80Modules = this.GetAllX80MappingModulesFromTemplate(rowNum, x80FieldColNum);
                x80ReplacementIoModuleData.AddRange(listOfX80Modules);

                // Go to next line
                rowNum = rowNum + 1;

                // Check whether next line belongs to the same legacy module?
                nextRowModuleName = this.hwIoModulesExcelManager.GetCellValue(rowNum, 1);
            }

            // Add x80IoModuleDataList to repository
            this.Addx80IoModuleDataToRepository(moduleName, x80ReplacementIoModuleData);

            return x80ReplacementIoModuleData;
        }

        /// <summary>
        /// Gets x80 module information.
        /// </summary>
        /// <param name="srcModuleName">Source module name.</param>
        /// <returns>returns x80 module information.</returns>
        public X80IoModuleData GetX80ModuleInfo(string srcModuleName)
        {
            int x80FnNumber = this.x80ModuleInfoExcelManager.GetColNumberFromHwIOExcelTemplate("X80");
            int x80ModuleType = this.x80ModuleInfoExcelManager.GetColNumberFromHwIOExcelTemplate("Type");
            int x80ModuleFamily = this.x80ModuleInfoExcelManager.GetColNumberFromHwIOExcelTemplate("Family");
            int x80InChannellengthColNum = this.x80ModuleInfoExcelManager.GetColNumberFromHwIOExcelTemplate("X80 Input Channel length");
            int x80OpChannellengthColNum = this.x80ModuleInfoExcelManager.GetColNumberFromHwIOExcelTemplate("X80 Output Channel length");
            // The output channel index column is not part of the missing-column check below, and
            // its value may be empty.
            int x80IoVirtualAddressOrTopo = this.x80ModuleInfoExcelManager.GetColNumberFromHwIOExcelTemplate("Output Channel Index");

            // Get row number of input legacy module.
            int rowNum = this.x80ModuleInfoExcelManager.GetRowNumberFromHwIOExcelTemplate(srcModuleName);

            // If Module is not present in excel, return default object.
            if (rowNum == -1 || x80FnNumber == -1 || x80ModuleType == -1 || x80ModuleFamily == -1 || x80InChannellengthColNum == -1 || x80OpChannellengthColNum == -1)
            {
                return null;
            }

            string x80ModuleName = this.x80ModuleInfoExcelManager.GetCellValue(rowNum, x80FnNumber);
            string x80ModuleTypeValue = this.x80ModuleInfoExcelManager.GetCellValue(rowNum, x80ModuleType);
            string x80ModuleFamilyValue = this.x80ModuleInfoExcelManager.GetCellValue(rowNum, x80ModuleFamily);
            string x80ModulechannelLengthIn = this.x80ModuleInfoExcelManager.GetCellValue(rowNum, x80InChannellengthColNum);
            string x80ModulechannelLengthOut = this.x80ModuleInfoExcelManager.GetCellValue(rowNum, x80OpChannellengthColNum);
            string x80ModuleTopoAddressOrVirtualM80Address = this.x80ModuleInfoExcelManager.GetCellValue(rowNum, x80IoVirtualAddressOrTopo);

            // The topology or virtual address is allowed to be empty. The other fields are
            // required, or null is returned.
            if (string.IsNullOrEmpty(x80ModuleName) || string.IsNullOrEmpty(x80ModuleTypeValue) || string.IsNullOrEmpty(x80ModuleFamilyValue) || string.IsNullOrEmpty(x80ModulechannelLengthIn) || string.IsNullOrEmpty(x80ModulechannelLengthOut))
            {
                return null;
            }

            return new X80IoModuleData(x80ModuleName, 0, string.Empty, string.Empty, x80ModulechannelLengthIn, x80ModulechannelLengthOut, string.Empty, x80ModuleFamilyValue, x80ModuleTypeValue, x80ModuleTopoAddressOrVirtualM80Address);
        }

        /// <summary>
        /// Get all the mapped X80 modules present in a row of excel.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="x80FieldColNum">Excel columnnumber of all headers of excel file</param>
        /// <returns>Returns list of x80 modules that can be used as replacement of the selected legacy module.</returns>
        private List<X80IoModuleData> GetAllX80MappingModulesFromTemplate(int row, X80ModuleFields x80FieldColNum)
        {
            var returnVal = new List<X80IoModuleData>()
            {
                new X80IoModuleData("NA", 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty),
            };

            string x80ModuleCountStr = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.X80Count);
            string x80ModuleName = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.X80);
            string dddtInStartingIndex = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.DddtInStartingIndex);
            string dddtOpStartingIndex = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.DddtOpStartingIndex);
            string x80ModulechannelLengthIn = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.X80InChannellength);
            string x80ModulechannelLengthOut = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.X80OpChannellength);
            string x80IoVersion = this.hwIoModulesExcelManager.GetCellValue(row, x80FieldColNum.X80IoVersion);

            // If one of the properties  is null or Empty, We are returning default X80IoModuleData.
            if (string.IsNullOrEmpty(x80ModuleCountStr) || string.IsNullOrEmpty(x80ModuleName) || string.IsNullOrEmpty(dddtInStartingIndex) || string.IsNullOrEmpty(dddtOpStartingIndex) || string.IsNullOrEmpty(x80ModulechannelLengthIn) || string.IsNullOrEmpty(x80ModulechannelLengthOut) || string.IsNullOrEmpty(x80IoVersion))
            {
                return returnVal;
            }

            // If the count does not parse, it becomes 0, and a count of 0 keeps the whole list out
            // of the cache.
            ushort.TryParse(x80ModuleCountStr, out ushort x80ModuleCountParsed);

            List<X80IoModuleData> x80ReplacementIoModuleData = new List<X80IoModuleData>();

            // From few rows,X80 replacement module fields can be multiple. Handle this case by using attribute multipleModuleInOneCell.
            if (x80ModuleName.Contains(";"))
            {
                // Get individual modules using split function
                string[] x80ModuleList = x80ModuleName.Split(';');

                int index = 0;
                foreach (string x80Module in x80ModuleList)
                {
                    if (!string.IsNullOrEmpty(x80Module))
                    {
                        // The index keeps its position across empty parts, so a multi-value
                        // channel length lines up with its module by position. For example, "A;;B"
                        // gives B the index 2.
                        x80ReplacementIoModuleData.Add(new X80IoModuleData(x80Module.Trim(), x80ModuleCountParsed, dddtInStartingIndex, dddtOpStartingIndex, this.GetModuleChannelLength(x80ModulechannelLengthIn, HardwareReplacementConstants.Category.Input, index), this.GetModuleChannelLength(x80ModulechannelLengthOut, HardwareReplacementConstants.Category.Output, index), x80IoVersion, string.Empty, string.Empty, string.Empty));
                    }

                    ++index;
                }
            }
            else
            {
                x80ReplacementIoModuleData.Add(new X80IoModuleData(x80ModuleName.Trim(), x80ModuleCountParsed, dddtInStartingIndex, dddtOpStartingIndex, x80ModulechannelLengthIn, x80ModulechannelLengthOut, x80IoVersion, string.Empty, string.Empty, string.Empty));
            }

            return x80ReplacementIoModuleData;
        }

        /// <summary>
        /// Get module channel length.
        /// </summary>
        /// <param name="channelLengthData">The channel length data.</param>
        /// <param name="category">The channel type.</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns channel length.</returns>
        [ExcludeFromCodeCoverage]
        private string GetModuleChannelLength(string channelLengthData, HardwareReplacementConstants.Category category, int index)
        {
            // From few rows,X80 Input/Ouput Channel length fields are multiple. Handle this case by extracting XInCOuntor XOutCount.
            if (channelLengthData.Contains(";"))
            {
                // Get individual modules using split function
                string[] channelLengthList = channelLengthData.Split(';');

                // The index assumes the channel length cell has at least as many ';' parts as the
                // module cell. An empty part is reported as "0".
                if (!string.IsNullOrEmpty(channelLengthList[index]))
                {
                    return channelLengthList[index];
                }
                else
                {
                    return 0.ToString();
                }
            }

            return channelLengthData;
        }

        /// <summary>
        /// Add the x80 io module data list to the repository.
        /// </summary>
        /// <param name="moduleName">The module name.</param>
        /// <param name="x80IoModuleDataList">List of IO module data x80.</param>
        private void Addx80IoModuleDataToRepository(string moduleName, IList<X80IoModuleData> x80IoModuleDataList)
        {
            // If x80IoModuleData has NA string, we are returning from here.
            // Do not add the module info into repository.
            if (x80IoModuleDataList.Any(x80IoModuleData => x80IoModuleData.X80ModuleName == "NA" || x80IoModuleData.X80ModuleCount == 0))
            {
                return;
            }

            this.SrcIoModuleToX80ModuleData.Add(moduleName, x80IoModuleDataList);
        }

        /// <summary>
        /// Method to check  if the module is already added into the dict.
        /// </summary>
        /// <param name="moduleName">source module name.</param>
        /// <returns>returns true if already added.</returns>
        private bool CheckIsItAlreadyCreated(string moduleName)
        {
            return this.SrcIoModuleToX80ModuleData.Any(module => module.Key.Equals(moduleName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Method to validate X80 replacement module selection or list.
        /// </summary>
        /// <param name="dropType">The drop type.</param>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="dropOrRackNumber">The rackNumber for premium hsby, rackNumber or dropnumber.</param>
        /// <param name="replacementType">The replacement type.</param>
        /// <param name="selectedX80DeviceList">The IO module name and x80 selected module name.</param>
        /// <returns>returns error msg if validation fails else returns empty string.</returns>
        public string ValidateHardwareConfMappingSelection(DropType dropType, ushort busNumber, ushort dropOrRackNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            // Premium remote and local drops are checked by rack position. All other drop types
            // are checked by drop number.
            if ((dropType == DropType.PremiumDropforlocalM580) || (dropType == DropType.PremiumDropforlocal))
            {
                return this.ValidateHardwareConfigurationForPremium(dropType, busNumber, dropOrRackNumber, replacementType, selectedX80DeviceList);
            }

            return this.ValidateHardwareConfigurationForQuantum(dropType, busNumber, dropOrRackNumber, replacementType, selectedX80DeviceList);
        }

        /// <summary>
        /// Method to validate hardware configuration for quantum.
        /// </summary>
        /// <param name="dropType">The drop type.</param>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="dropNumber">The drop number.</param>
        /// <param name="replacementType">The replacement type.</param>
        /// <param name="selectedX80DeviceList">list of X80 devices.</param>
        /// <returns>Returns the string.</returns>
        private string ValidateHardwareConfigurationForQuantum(DropType dropType, ushort busNumber, ushort dropNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            string validationFailureStr = string.Empty;
            if (replacementType != ReplacementType.EioX80)
            {
                return this.PerformValidationForNumberOfDropsRequired(dropType, busNumber, dropNumber, replacementType);
            }

            // Slots are checked only after the drop count passes for an X80 rack replacement.
            validationFailureStr = this.PerformValidationForNumberOfDropsRequired(dropType, busNumber, dropNumber, replacementType);
            if (validationFailureStr != string.Empty)
            {
                return validationFailureStr;
            }

            return this.PerformValidationForNumberOfSlotsRequired(dropType, busNumber, dropNumber, replacementType, selectedX80DeviceList);
        }

        /// <summary>
        /// Method to valdate hardware configuration for premium.
        /// </summary>
        /// <param name="dropType">The drop type.</param>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="rackNumber">The rack number.</param>
        /// <param name="replacementType">The replacement type.</param>
        /// <param name="selectedX80DeviceList">The selected X80 devicelist.</param>
        /// <returns>Returns error string if validation fails else returns empty string.</returns>
        [ExcludeFromCodeCoverage]
        private string ValidateHardwareConfigurationForPremium(DropType dropType, ushort busNumber, ushort rackNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            string validationFailureStr = string.Empty;
            // An unchanged selection needs no check and returns success.
            if (!this.CheckDoesComboSelectionChanged(busNumber, rackNumber, replacementType))
            {
                return validationFailureStr;
            }

            switch (replacementType)
            {
                case ReplacementType.Rio:
                    // This choice has no capacity check and sets the main rack right away.
                    this.UnityModel.SetMainRack(HardwareReplacementConstants.X80Rack.BMXXBP0800.ToString());
                    break;

                case ReplacementType.LocalPremium:
                    // Check if the rack position has any other module connected in local rack. If yes, validation error is thrown as there is no way the switch can be executed.
                    if (!this.CheckIsRetentionRackPositionAvailable(busNumber, rackNumber))
                    {
                        validationFailureStr = ResourceLoader.GetResource("RetainPremiumIoNoRackAtSourceRackPosition") as string;
                        validationFailureStr = validationFailureStr?.Replace("{rackNumber}", rackNumber.ToString());
                        return validationFailureStr;
                    }

                    break;
                case ReplacementType.EioX80:
                case ReplacementType.LocalX80:
                    // Check whether selected rack can be mapped with premium X80 rack or not?.
                    validationFailureStr = this.ValidatePremiumRacksReplacementToLocalOrEioX80(dropType, busNumber, rackNumber, replacementType, selectedX80DeviceList);
                    break;
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Check whether current retention rack position is free.
        /// </summary>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="rackNumber">The rack number.</param>
        /// <returns>Returns true if the rack position is available.</returns>
        [ExcludeFromCodeCoverage]
        private bool CheckIsRetentionRackPositionAvailable(ushort busNumber, ushort rackNumber)
        {
            IBus bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBusM580);

            if (bus == null)
            {
                bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBus);
            }

            // Premium racks live in drop 0. A bus that is found in neither category makes this
            // throw.
            IRack sourceRack = bus.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNumber).FirstOrDefault();

            if (sourceRack != null)
            {
                // A position that this rack reserved for itself counts as free.
                if (sourceRack.M580ReservedRackNumbers.Contains(rackNumber))
                {
                    return true;
                }
            }

            return this.BackplaneTopoAddressHandler.CheckIsRackPositionFree(rackNumber);
        }

        /// <summary>
        /// Method to check if the combo selection is changed.
        /// </summary>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="rackNumber">The rack number.</param>
        /// <param name="selectedReplacement">The selected replacement.</param>
        /// <returns>Returns true if selection is changed, else false.</returns>
        private bool CheckDoesComboSelectionChanged(ushort busNumber, ushort rackNumber, ReplacementType selectedReplacement)
        {
            IBus bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBusM580);
            if (bus == null)
            {
                bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBus);
            }

            if (bus != null)
            {
                // A position with no rack counts as holding Rio.
                ReplacementType oldReplacementType = ReplacementType.Rio;
                IRack selectedRack = bus.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNumber).FirstOrDefault();
                if (selectedRack != null)
                {
                    oldReplacementType = selectedRack.ReplacementType;
                }

                if (selectedReplacement != oldReplacementType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Method to validate Premium racks replacement to Local or EIO X80 rack or EIO X80 adaptor.
        /// </summary>
        /// <param name="dropType">The drop type.</param>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="dropOrRackNumber">The rackNumber for premium hsby, rackNumber or dropnumber.</param>
        /// <param name="replacementType">The replacement type.</param>
        /// <param name="selectedX80DeviceList">List of X80 Modules.</param>
        /// <returns>Returns error string if validation fails else returns empty string.</returns>
        private string ValidatePremiumRacksReplacementToLocalOrEioX80(DropType dropType, ushort busNumber, ushort dropOrRackNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            string validationFailureStr = this.PerformValidationForNumberOfRacksRequired(busNumber, dropOrRackNumber, replacementType);
            // Slots are checked only after the rack count check passes. A bus that is not found
            // gives null, which is not empty, and that null is returned.
            if (validationFailureStr == string.Empty)
            {
                return this.PerformValidationForNumberOfSlotsRequired(dropType, busNumber, dropOrRackNumber, replacementType, selectedX80DeviceList);
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Method to perform validation for number of racks required for the mapping selected.
        /// </summary>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="dropOrRackNumber">The rackNumber for premium hsby, rackNumber or dropnumber.</param>
        /// <param name="replacementType">The rack replacement type.</param>
        /// <returns>Returns error string if validation fails else returns empty string.</returns>
        private string PerformValidationForNumberOfRacksRequired(ushort busNumber, ushort dropOrRackNumber, ReplacementType replacementType)
        {
            string validationFailureStr = string.Empty;

            IBus bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBusM580);

            if (bus == null)
            {
                bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBus);
            }

            if (bus != null)
            {
                ReplacementType oldReplacementType = ReplacementType.Rio;
                IRack selectedRack = bus.DropsInBus[0].RacksInDrop.Where(r => r.Position == dropOrRackNumber).FirstOrDefault();
                if (selectedRack != null)
                {
                    oldReplacementType = selectedRack.ReplacementType;
                }

                ushort racksCount = this.GetNumberOfRacksInRackLane(dropOrRackNumber, bus);

                // Release the place holders if previous selection is any of the following - Local premium rack replacement or Premium rack replacement to EIO X80 Rack or EIO X80 adapter.
                ushort availableDrops = this.FreePlaceHoldersOfPreviousSelection(racksCount, oldReplacementType);

                // Validate whether selected module can be mapped or not?.
                validationFailureStr = this.ValidatePremiumSelectionForReplacementType(availableDrops, replacementType, racksCount);

                return validationFailureStr;
            }

            // A null result means the bus number was found in neither category, which is different
            // from an empty success string.
            return null;
        }

        /// <summary>
        /// Validate the Premium selection for replacement type.
        /// </summary>
        /// <param name="availableFreeLocalRacks">The count of available free local racks.</param>
        /// <param name="replacementType">The type of rack replace.</param>
        /// <param name="racksCount">The racks count.</param>
        /// <returns>Returns the error message if validation fails and returns empty string if validation succeeds.</returns>
        private string ValidatePremiumSelectionForReplacementType(ushort availableFreeLocalRacks, ReplacementType replacementType, ushort racksCount)
        {
            string validationFailureStr = string.Empty;
            if (replacementType == ReplacementType.EioX80)
            {
                validationFailureStr = this.ValidatePremiumToEIOX80Replacement(racksCount);
            }
            else if (replacementType == ReplacementType.LocalX80)
            {
                validationFailureStr = this.ValidatePremiumToLocalX80Replacement(availableFreeLocalRacks, racksCount);
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Validates whether premium can be converted to EIO X80 or not?.
        /// </summary>
        /// <param name="racksCount">The racks count.</param>
        /// <returns>Returns error message if validation fails else returns empty string.</returns>
        private string ValidatePremiumToEIOX80Replacement(ushort racksCount)
        {
            string validationFailureStr = string.Empty;
            // This compares against the counter already raised by
            // FreePlaceHoldersOfPreviousSelection. The counter is lowered only when the check
            // passes, so a failed check leaves the released racks counted as free.
            if (this.AvailableEioDrops < racksCount)
            {
                validationFailureStr = ResourceLoader.GetResource("ValidationFailedWrtDrops") as string;
            }

            if (validationFailureStr == string.Empty)
            {
                this.DecrementAvailableEioDropsByCount(racksCount);
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Method to calculate number of local racks in the rack lane.
        /// </summary>
        /// <param name="rackNUmber">The rack number.</param>
        /// <param name="bus">The bus.</param>
        /// <returns>Returns number of racks in the selected rack lane.</returns>
        public ushort GetNumberOfRacksInRackLane(int rackNUmber, IBus bus)
        {
            ushort selectedRackLaneRacks = 0;
            if (bus != null)
            {
                IRack selectedRackInRackLane = bus.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNUmber).FirstOrDefault();

                // Count the main rack and same rack's auxillary rack if present.
                if (selectedRackInRackLane != null)
                {
                    selectedRackLaneRacks += 1;
                    if (selectedRackInRackLane.AuxillaryRack != null)
                    {
                        selectedRackLaneRacks += 1;
                    }
                }
            }

            // Rack position 0 gives one less rack than the main and auxiliary count. For example,
            // position 0 with an auxiliary rack returns 1 instead of 2, and position 0 without one
            // returns 0.
            if (rackNUmber == 0 && selectedRackLaneRacks > 0)
            {
                return Convert.ToUInt16(selectedRackLaneRacks - 1);
            }

            return selectedRackLaneRacks;
        }

        /// <summary>
        /// Release the place holders if previous selection is any of the following - Local premium rack replacement or Premium rack replacement to EIO X80 Rack or EIO X80 adapter.
        /// </summary>
        /// <param name="racksCount">The racks count.</param>
        /// <param name="oldReplacementType">The type of old replacement.</param>
        /// <returns>Returns the available drops count.</returns>
        public ushort FreePlaceHoldersOfPreviousSelection(ushort racksCount, ReplacementType oldReplacementType)
        {
            // The local rack count starts from the handler's free target racks each time, not from
            // a running total. The old selection's racks are then added back so the same rack lane
            // can pick again without counting itself twice.
            ushort availableDrops = Convert.ToUInt16(this.BackplaneTopoAddressHandler.Target_LocalAvailableRacks.Count());
            if (oldReplacementType == ReplacementType.LocalPremium)
            {
                availableDrops += 1;
            }
            else if (oldReplacementType == ReplacementType.LocalX80)
            {
                availableDrops += racksCount;
            }
            else if (oldReplacementType == ReplacementType.EioX80)
            {
                // A previous EIO X80 rack choice gives its racks back to the shared EIO drop
                // counter right here, as a side effect. ValidatePremiumToEIOX80Replacement then
                // reads that counter.
                this.IncrementAvailableEioDropsByCount(racksCount);
            }

            return availableDrops;
        }

        /// <summary>
        /// Method to perform validation for number of slots required for the mapping selected.
        /// </summary>
        /// <param name="dropType">The type of drop.</param>
        /// <param name="busNumber">The bus number.</param>
        /// <param name="dropOrRackNumber">The rackNumber for premium hsby, rackNumber or dropnumber.</param>
        /// <param name="replacementType">The type of replacement.</param>
        /// <param name="selectedX80DeviceList">The selected X80 device list.</param>
        /// <returns>Returns error string if validation fails else returns empty string.</returns>
        private string PerformValidationForNumberOfSlotsRequired(DropType dropType, ushort busNumber, ushort dropOrRackNumber, ReplacementType replacementType, Dictionary<string, string> selectedX80DeviceList)
        {
            string validationFailureStr = string.Empty;

            if (!this.CheckIsModuleValidationRequiredForDrop(dropType, replacementType))
            {
                return validationFailureStr;
            }

            HwIOModuleDataConstants.BusCategory busCategory = this.GetBusCategoryFromDropType(dropType);
            IBus bus = this.GetBusFromBusNumber(busNumber, busCategory);

            // Get selected drop and Iterate for each rack in this drop and check whether x80 rack has enough space to add selected type of modules.
            if (dropType == DropType.PremiumDropforlocalM580 || dropType == DropType.PremiumDropforlocal)
            {
                ushort rackNumber = dropOrRackNumber;
                IRack selectedRack = bus.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNumber).FirstOrDefault();
                // The walk covers the selected rack and then its chain of auxiliary racks. Only
                // EioX80 and LocalX80 validate a rack; any other type advances along the
                // chain without checking, so the loop always ends when the chain runs out.
                while (selectedRack != null)
                {
                    switch (replacementType)
                    {
                        case ReplacementType.EioX80:
                        case ReplacementType.LocalX80:
                            break;
                        default:
                            selectedRack = selectedRack.AuxillaryRack; // aux rack selection.
                            continue;
                    }

                    validationFailureStr = this.ValidateRack(selectedRack, bus, dropOrRackNumber, selectedX80DeviceList, replacementType, dropType);
                    if (validationFailureStr != string.Empty)
                    {
                        return validationFailureStr;
                    }

                    IRack aux = selectedRack.AuxillaryRack;
                    selectedRack = aux;
                }
            }
            else
            {
                foreach (IRack selectedRack in bus.DropsInBus[dropOrRackNumber].RacksInDrop)
                {
                    validationFailureStr = this.ValidateRack(selectedRack, bus, dropOrRackNumber, selectedX80DeviceList, replacementType, dropType);
                    if (validationFailureStr != string.Empty)
                    {
                        return validationFailureStr;
                    }
                }
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Method to check if selected rack has enough slots.
        /// </summary>
        /// <param name="rack">The rack.</param>
        /// <param name="bus">The bus interface.</param>
        /// <param name="dropNumber">The drop number.</param>
        /// <param name="selectedX80DeviceList">list of selected x80 devices.</param>
        /// <param name="replacementType"> replatcementType.</param>
        /// <param name="dropType">The drop type.</param>
        /// <returns></returns>
        private string ValidateRack(IRack rack, IBus bus, ushort dropNumber, Dictionary<string, string> selectedX80DeviceList, ReplacementType replacementType, DropType dropType)
        {
            // For premium local ignore as it is always having single drop
            if (dropType == DropType.PremiumDropforlocalM580 || dropType == DropType.PremiumDropforlocal)
            {
                // Premium racks always sit in drop 0, so the rack position passed in is not used
                // as a drop index.
                dropNumber = 0;
            }

            string validationFailureStr = string.Empty;
            int numberOfSlots = this.GetNumberOfSlotsRequiredByEachRack(rack, bus.DropsInBus[dropNumber], selectedX80DeviceList, replacementType, dropType);

            if (!this.ValidateWithX80AvailableSlots(numberOfSlots, rack, dropType, replacementType))
            {
                validationFailureStr = ResourceLoader.GetResource("ValidationFailedWrtSlots") as string;
            }

            return validationFailureStr;
        }

        /// <summary>
        /// Method to validate the selected rack with number of avilable slots.
        /// </summary>
        /// <param name="numberOfSlots">Number of slots needed for the rack.</param>
        /// <param name="rack">Rck need to be tested.</param>
        /// <param name="dropType">The drop type.</param>
        /// <returns>true if valid else false.</returns>
        private bool ValidateWithX80AvailableSlots(int numberOfSlots, IRack rack, DropType dropType, ReplacementType replacementType)
        {
            HardwareReplacementConstants.X80Rack selectedX80Rack = rack.GetX80RackForLegacyRack(rack.PartNumber, replacementType == ReplacementType.LocalX80);
            int x80Rackslots = 0;

            if (dropType == DropType.PremiumDropforlocalM580 || dropType == DropType.PremiumDropforlocal)
            {
                // we need to adjust the slots count here.
                // For premium ehsby, reserve main' aux slot for Ethernet and PM slot
                // For premium(non-ehsby), reserve main' aux slot for Ethernet slot
                x80Rackslots = rack.GetAvailableSlotsOfX80RackForPremiumCOnfiguration(selectedX80Rack.ToString());

                x80Rackslots = this.AdjustX80RackCountBasedOnReplacement(rack, replacementType, x80Rackslots);
            }
            else
            {
                x80Rackslots = rack.GetAvailableSlotsOfX80RackForQuantumCOnfiguration(selectedX80Rack.ToString());
            }

            if (numberOfSlots > x80Rackslots)
            {
                return false; // cannot fit in.
            }

            // Choosing an X80 rack for the main primary rack updates the model as a side effect,
            // even during validation.
            if (selectedX80Rack != HardwareReplacementConstants.X80Rack.None && rack.MainPrimaryRack)
            {
                this.UnityModel.SetMainRack(selectedX80Rack.ToString());
            }

            return true;
        }

        /// <summary>
        /// Method to adjust X80 rack count.
        /// </summary>
        /// <param name="rack">Corresponding rack.</param>
        /// <param name="replacementType">The replacement type.</param>
        /// <param name="x80RackTotalSlotCount">The total count of x80 racks.</param>
        /// <returns>returns adjusted slot count.</returns>
        private int AdjustX80RackCountBasedOnReplacement(IRack rack, ReplacementType replacementType, int x80RackTotalSlotCount)
        {
            if (rack.MainPrimaryRack)
            {
                // For  Premium ehsby, reserve main' aux slot for Ethernet  and PM slot
                // For Premium(non-ehsby), reserve main' aux slot for Ethernet slot
                if (this.ProjectConversionType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity ||
                    this.ProjectConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
                {
                    --x80RackTotalSlotCount;
                }
                else
                {
                    // The main primary rack gives up two slots here and only one for the two
                    // PremiumToM340Unity and QuantumToM340Unity conversion types. An EioX80
                    // replacement takes one more slot below. For example, a 12-slot rack becomes 9
                    // for an EioX80 replacement of the main rack in a project of another conversion
                    // type.
                    x80RackTotalSlotCount -= 2;
                }
            }

            // This extra slot is taken for every rack in an EioX80 replacement, whether it is a
            // main or an auxiliary rack.
            if (replacementType == ReplacementType.EioX80)
            {
                --x80RackTotalSlotCount;
            }

            return x80RackTotalSlotCount;
        }

        /// <summary>
        /// Method to get number of slots required by each rack.
        /// </summary>
        /// <param name="rack">rack need to be iterated.</param>
        /// <param name="drop">the drop to which rack belongs to.</param>
        /// <param name="selectedX80DeviceList">selected x80 deviceList.</param>
        /// <param name="replacementType"> replacement type.</param>
        /// <param name="dropType">dropType.</param>
        /// <returns>returns number of slots needed.</returns>
        private int GetNumberOfSlotsRequiredByEachRack(IRack rack, IDrop drop, Dictionary<string, string> selectedX80DeviceList, ReplacementType replacementType, DropType dropType)
        {
            IList<IModule> modules = rack.ModulesInRack;

            int numberOfSlots = 0;
            foreach (IModule module in modules)
            {
                // An unsupported module takes one slot.
                if (this.UnityModel.IsModuleUnSupported(module.SrcModuleName, replacementType))
                {
                    // A module that cannot be converted still keeps a slot, so it is counted as
                    // one slot and its mapping is never looked up.
                    ++numberOfSlots;
                }
                else
                {
                    // Check if io module can be replaced with multiple X80 modules, If yes, then get the Source module name selected in X80 modile data grid.
                    bool sourceModuleHasMultipleReplacementChoices = false;

                    // For premium cases or drops in root, no drop found, hence we need to check the module name in rack itself.
                    if (dropType == DropType.PremiumDropforlocalM580 || dropType == DropType.PremiumDropforlocal)
                    {
                        sourceModuleHasMultipleReplacementChoices = rack.CheckIsItModuleWithMultipleReplacementChoices(module.SrcModuleName);
                    }
                    else
                    {
                        sourceModuleHasMultipleReplacementChoices = drop.CheckIsItModuleWithMultipleReplacementChoices(module.SrcModuleName);
                    }

                    // check if validation is applicable to moduleName
                    bool valApplies = this.X80ModuleSelector.CheckIsNewX80ModuleAvailable(module.SrcModuleName);

                    var x80ModuleData = this.GetX80ReplacementModuleData(module.SrcModuleName);

                    // Get number of modules that can be replaced by X80 replacements for the input legacy module.
                    foreach (X80IoModuleData x80MappedModule in x80ModuleData)
                    {
                        // When a module has no choice to make and no version-based selection
                        // applies, every mapped X80 module counts. Otherwise only the entry
                        // matching the user's pick, or the one picked for this Unity version, adds
                        // its count.
                        if (!sourceModuleHasMultipleReplacementChoices && !valApplies)
                        {
                            numberOfSlots += x80MappedModule.X80ModuleCount;
                        }
                        else
                        {
                            // If one source module can be replaced by multiple unity modules.
                            if (sourceModuleHasMultipleReplacementChoices && selectedX80DeviceList.ContainsKey(module.SrcModuleName) && selectedX80DeviceList[module.SrcModuleName] == x80MappedModule.X80ModuleName)
                            {
                                numberOfSlots += x80MappedModule.X80ModuleCount;
                            }
                            else if (valApplies)
                            {
                                if (this.X80ModuleSelector.GetX80ModuleWrtUnityVersion(module.SrcModuleName, this.unityVersionNumber) == x80MappedModule.X80ModuleName)
                                {
                                    numberOfSlots += x80MappedModule.X80ModuleCount;
                                }
                            }
                        }
                    }
                }
            }

            // Communication modules that support IO scanning each take a slot in addition to the
            // mapped IO modules.
            return numberOfSlots + rack.IoScanningSupportedCommModuleCount;
        }

        /// <summary>
        /// Method to release io modules excel manager.
        /// </summary>
        public void ReleaseAllReferences()
        {
            this.hwIoModulesExcelManager.ReleaseAllReferences();
            this.x80ModuleInfoExcelManager.ReleaseAllReferences();
        }

        /// <summary>
        /// Method to set hsby property to cpu switch.
        /// </summary>
        /// <param name="IsHsby">true for hsby.</param>
        public void SetHsbyInfoOfCpu(bool IsHsby)
        {
            if (IsHsby)
            {
                // Hot standby allows one EIO drop fewer. Setting this value also recalculates the
                // available drops right away.
                this.maxDropsInEioBus = 30;
            }
            else
            {
                this.maxDropsInEioBus = HwIoModulesConverterConstants.MaxAvailableEioDropsInM580;
            }

            this.CalulateAvailableEioDrops();
        }

        /// <summary>
        /// Method to get the m580 reserved rack numbers.
        /// </summary>
        /// <param name="busNumber">bus number.</param>
        /// <param name="rackNUmber">rack number.</param>
        /// <param name="replacementType">replacement type.</param>
        /// <returns>returns the reserved rack numbers.</returns>
        public string GetM580ReservedRackNumbers(ushort busNumber, int rackNUmber, ReplacementType replacementType)
        {
            // Reserved numbers apply only to the hot standby switch and local X80 rack
            // replacement.
            if (replacementType != ReplacementType.LocalPremium && replacementType != ReplacementType.LocalX80)
            {
                return string.Empty;
            }

            string reservedRackNos = string.Empty;

            IBus bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBusM580);

            if (bus == null)
            {
                bus = this.GetBusFromBusNumber(busNumber, HwIOModuleDataConstants.BusCategory.XBus);
            }

            IRack selectedRackInRackLane = bus.DropsInBus[0].RacksInDrop.Where(r => r.Position == rackNUmber).FirstOrDefault();
            while (selectedRackInRackLane != null)
            {
                foreach (var item in selectedRackInRackLane.M580ReservedRackNumbers)
                {
                    // Numbers from the main rack and its auxiliary racks are joined in chain order
                    // with commas and no spaces.
                    if (reservedRackNos != string.Empty)
                    {
                        reservedRackNos += ",";
                    }

                    reservedRackNos += item;
                }

                selectedRackInRackLane = selectedRackInRackLane.AuxillaryRack;
            }

            return reservedRackNos;
        }
    }
}
