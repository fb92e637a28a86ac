namespace HwIoModulesConverter
{
    using SOCResources.Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using UnityDataModelInterfaces;
    using UnityDataModelInterfaces.Constants;
    using UnityDataModelInterfaces.HardwareReplacementToX80;
    using System.IO;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.RegularExpressions;
    using SOCInterfaces;
    using static SOCUtility.SOCUtilityManager;
    using SOCUtility;
    using static SOCUtility.Constants.EnumConstants;
    using HardwareReplacementType = SOCInterfaces.SharedConstants.ReplacementType;

    /// <summary> 
    /// Local bus handler class.
    /// </summary>
    public class LocalBusHandler : BaseLegacyBusToM580LocalEioBusHandler
    {
        /// <summary>
        /// Regular expression to extract the slot number from a topo address.
        /// </summary>
        public const string RegexToExtractSlotNumFromTopoAddress = "(?<=\\\\\\d+.\\d+\\\\\\d+.)\\d+";

        /// <summary>
        /// HW Data Mapping Program Generator object.
        /// </summary>
        private HwDataMappingProgramGenerator HwDataMappingProgramGenerator;

        /// <summary>
        /// Topo address handler object.
        /// </summary>
        private TopoAddressHandler TopoAddressHandler;

        /// <summary>
        /// St program of drop.
        /// </summary>
        private string InputStProgramOfDrop;

        /// <summary>
        /// St program of drop.
        /// </summary>
        private string OutputStProgramOfDrop;

        /// <summary>
        /// Unity version number.
        /// </summary>
        private double UnityVersionNumber;

        /// <summary>
        /// The Configuration DataMapping.
        /// </summary>
        private ConfigurationDataMapping ConfigurationDataMapping;

        /// <summary>
        /// Gets or sets a value indicating whether local bus retain selected.
        /// </summary>
        public bool LocalBusRetainSelected { get; private set; }

        /// <summary>
        /// Gets the object of X80 module selector.
        /// </summary>
        public X80ModuleSelector X80ModuleSelector { get; }

        /// <summary>
        /// Gets X80RacksList.
        /// </summary>
        public Dictionary<int, string> X80RacksList { get; private set; }

        /// <summary>
        /// Gets the Premium retention rack numbers list
        /// </summary>
        public List<int> PremiumRetentionRackNumbersList { get; private set; }

        /// <summary>
        /// Holds the user directory node xml.
        /// </summary>
        public List<XmlNode> UserDirectoryNodesOfRack = new List<XmlNode>();

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalBusHandler"/> class.
        /// </summary>
        /// <param name="unityModel">Reference to unity model object.</param>
        /// <param name="validateChecker">Reference to validate checker object.</param>
        /// <param name="hwDataMappingProgramGenerator">Reference to Hardware dataMapping program generator object.</param>
        /// <param name="x80ModuleSelector">Reference to X80 module selector object.</param>
        /// <param name="unityVersionNumber">Double value of unity version number.</param>
        public LocalBusHandler(IUnityModel unityModel, ValidateChecker validateChecker, HwDataMappingProgramGenerator hwDataMappingProgramGenerator, X80ModuleSelector x80ModuleSelector, double unityVersionNumber)
            : base(unityModel, validateChecker)
        {
            this.UnityModel = unityModel;
            this.X80ModuleSelector = x80ModuleSelector;
            this.UnityVersionNumber = unityVersionNumber;
            this.X80RacksList = new Dictionary<int, string>();
            this.PremiumRetentionRackNumbersList = new List<int>();
            this.HwDataMappingProgramGenerator = hwDataMappingProgramGenerator;
            this.ConfigurationDataMapping = new ConfigurationDataMapping(unityModel);
            this.UserDirectoryNodesOfRack = new List<XmlNode>();
        }

        /// <summary>
        /// Function to replace X80 drops with local drops.
        /// </summary>
        /// <param name="plc">Reference to plc object.</param>
        /// <param name="slotNumbersOfBmeNoc">Slot numbers of BME NOC values.</param>
        /// <returns>List of xml nodes containing x80 modules.</returns>
        public List<XmlNode> ReplaceLocalDropsToX80(IPlc plc, List<int> slotNumbersOfBmeNoc)
        {
            this.SetFlagReplaceAllRacksWithBME(SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().ReplaceAllRacksWithBME);
            List<XmlNode> listOfX80ModuleNodes = new List<XmlNode>();
            // Both lists are cleared so that calling this again does not hit duplicate rack keys
            // or stale retention positions.
            this.X80RacksList.Clear();
            this.PremiumRetentionRackNumbersList.Clear();

            if (plc != null)
            {
                // Get the single Local Bus Drop list from the Plc Bus.
                if (!plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.LocalQuantumBus, out List<IBus> localBusdropList) &&
                    !plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBus, out localBusdropList) &&
                    !plc.BusesInPlc.TryGetValue(HwIOModuleDataConstants.BusCategory.XBusM580, out localBusdropList))
                {
                    return null;
                }

                // The ST buffers are reset for every call; UpdateStProgramSection appends to them
                // while modules are replaced.
                this.InputStProgramOfDrop = string.Empty;
                this.OutputStProgramOfDrop = string.Empty;
                this.LocalBusRetainSelected = false;

                if (localBusdropList.Count > 0)
                {
                    IBus localBus = localBusdropList[0];

                    if (localBus.DropsInBus.Count > 0)
                    {
                        // Only the first bus and its first drop are converted; any further drops
                        // are ignored.
                        IDrop localBusDrop = localBus.DropsInBus.First().Value;
                        localBusDrop.ClearAllOutputDataForFreshConversion();

                        // The whole drop is converted when the drop asks for full replacement or
                        // the project is Premium-type. Racks are then still filtered one by one in
                        // CreateX80DropForLocalLegacyDrop.
                        if (localBusDrop.ReplacementType == HardwareReplacementType.LocalX80 ||
                            this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
                        {
                            listOfX80ModuleNodes = this.CreateX80DropForLocalLegacyDrop(localBusDrop, slotNumbersOfBmeNoc);
                            // This must run after CreateX80DropForLocalLegacyDrop, which fills the
                            // ST buffers written here. The program name takes the form
                            // "Local{bus}_Drop{n}_Prog_IN" and "..._OUT".
                            this.UpdateStProgramsToDrop(localBusDrop, "Local", localBus.BusNumber);
                        }

                        if (localBusDrop.ReplacementType == HardwareReplacementType.No_Replacement)
                        {
                            this.LocalBusRetainSelected = true;
                        }
                    }
                }
            }

            return listOfX80ModuleNodes;
        }

        /// <summary>
        /// Function to create X80 drop for Local legacy drop.
        /// </summary>
        /// <param name="localBusDrop">Reference to local drop.</param>
        /// <param name="slotNumbersOfBmeNoc">Slot numbers of BME NOC values.</param>
        /// <returns>List of X80 drop.</returns>
        private List<XmlNode> CreateX80DropForLocalLegacyDrop(IDrop localBusDrop, List<int> slotNumbersOfBmeNoc)
        {
            List<XmlNode> returnValue = new List<XmlNode>();
            string selectedRack;
            int localDropSequence = 1;
            // Starts at -1 so that the first increment gives rack 0.
            int rackCounter = -1;
            bool modifyRackTopoAddress;

            if (localBusDrop == null)
            {
                return null;
            }

            foreach (IRack rack in localBusDrop.RacksInDrop)
            {
                // If it is premium then , the Retension racks can be determined only after the bus expansion.
                // Substitute racks are not retension racks
                bool isPremiumRetentionRack = this.CheckIsRackIsPremiumRetention(rack);

                if (!isPremiumRetentionRack)
                {
                    // A rack that is neither retained nor marked for replacement, in a drop not
                    // marked for full replacement, produces no X80 nodes.
                    if (localBusDrop.ReplacementType == HardwareReplacementType.LocalX80 ||
                        rack.ReplacementType == HardwareReplacementType.LocalX80)
                    {
                        IRack currentRack = rack;

                        // The rack and its auxiliary racks are each converted as a separate X80
                        // rack.
                        while (currentRack != null)
                        {
                            bool isMainRack = this.CheckIsItMainRack(currentRack);
                            // rackCounter is also passed by ref to ReplaceLegacyIoModulesWithX80,
                            // where GetFreeRackNumber can raise it when a rack overflows. The next
                            // legacy rack therefore gets the number after the last overflow rack,
                            // not simply the next index.
                            rackCounter++;

                            // Initialize topo address handler object.
                            this.TopoAddressHandler = new TopoAddressHandler(this.ValidateChecker.ProjectConversionType);

                            // When the mapped X80 rack is too small, or a main rack's NOC slots
                            // are not on it, a 12-slot rack is used instead and a note is written
                            // to the report.
                            if (this.CheckIsX80SlotsSufficientForReplacement(this.TopoAddressHandler, currentRack, localBusDrop, slotNumbersOfBmeNoc, isMainRack))
                            {
                                // X80 Racks can be either BME or BMX except M580 Premium . All racks must be BMX in M580 Premium.
                                modifyRackTopoAddress = true;
                                selectedRack = currentRack.GetX80RackForLegacyRack(currentRack.PartNumber, modifyRackTopoAddress).ToString();

                                // Initialize slot number list of X80 rack.
                                if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
                                {
                                    this.TopoAddressHandler.InitializeM580SlotNumbersWrtRackForPremium(currentRack, slotNumbersOfBmeNoc, HardwareReplacementType.LocalX80, modifyRackTopoAddress, isMainRack);
                                }
                                else
                                {
                                    this.TopoAddressHandler.InitializeM580SlotNumbersWrtRackForQuantum(currentRack, slotNumbersOfBmeNoc, HardwareReplacementType.LocalX80, modifyRackTopoAddress);
                                }
                            }
                            else
                            {
                                // X80 Racks can be either BME or BMX except M580 Premium . All racks must be BMX in M580 Premium
                                this.AddInformationAbout12SlotRack(currentRack.TopoAddress);
                                selectedRack = HardwareReplacementConstants.X80Rack.BMXXBP1200.ToString();
                                this.TopoAddressHandler.InitializeWith12SlotRack(slotNumbersOfBmeNoc, this.UnityModel.GetProjectFamily(), isMainRack);

                                // This condition is to create BMEXBP0400 due to following circumstances:
                                // It is not main primary rack.
                                // Type is Premium.
                                // All racks will be changed to BME racks is not selected.
                                if (this.UnityModel.GetProjectFamily() == "Premium" && !isMainRack && this.addAllBmeRacks == false)
                                {
                                    selectedRack = HardwareReplacementConstants.X80Rack.BMEXBP0400.ToString();
                                }
                            }

                            // Add X80 rack number with selected rack as value.
                            if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
                            {
                                // Premium racks are keyed by their reserved M580 number, and other
                                // families by the running counter. A duplicate key makes Add
                                // throw.
                                this.X80RacksList.Add(currentRack.M580ReservedRackNumbers[0], selectedRack);
                            }
                            else
                            {
                                this.X80RacksList.Add(rackCounter, selectedRack);
                            }

                            this.AddLocalRackReplacementInfoToConvError(currentRack, selectedRack);

                            if (currentRack.ModulesInRack.Count != 0)
                            {
                                List<XmlNode> x80ModuleNodes = this.ReplaceLegacyIoModulesWithX80(currentRack, ref localDropSequence, localBusDrop, selectedRack, ref rackCounter);

                                returnValue.AddRange(x80ModuleNodes);
                            }

                            // To update User directory nodes which are used in Generating psc file.
                            this.UpdateUserDirectoryNodes(currentRack, true);

                            currentRack = currentRack.AuxillaryRack;
                        }

                        // Mapping is written once for the legacy rack, after its auxiliary racks
                        // are done.
                        this.AddLocalToLocalRackMappingsForPremium(rack);
                    }
                }
                else
                {
                    // Code for handling Retension racks
                    if (rack.ReplacementType == HardwareReplacementType.LocalPremium)
                    {
                        IRack currentRack = rack;

                        // Retension racks can have auxillary racks underneath it , so it is handled using while loop.
                        while (currentRack != null)
                        {
                            // To update User directory nodes which are used in Generating psc file.
                            this.UpdateUserDirectoryNodes(currentRack, false);

                            currentRack = currentRack.AuxillaryRack;
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Method to update the user directory nodes
        /// </summary>
        /// <param name="currentRack">Reference to the current rack</param>
        /// <param name="flag">bool to determine whether the replacement is rack or retension</param>
        private void UpdateUserDirectoryNodes(IRack currentRack, bool flag)
        {
            // Folder nodes are built only for Premium-type projects; for other families this
            // method adds nothing.
            if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                string userDirectoryNodeString = File.ReadAllText(System.AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\HwTemplates\\UserDirectory.xml");
                int legacyPosition = 0;
                int rackNumber = 0;

                // Replaced racks are listed under their reserved M580 number and X80 part number.
                // Retained racks keep their legacy position and part number.
                if (flag)
                {
                    legacyPosition = currentRack.M580ReservedRackNumbers[0];
                }
                else
                {
                    legacyPosition = currentRack.Position;
                }

                rackNumber = currentRack.Position;
                string rackPartNumber;

                if (flag)
                {
                    rackPartNumber = currentRack.GetX80RackForLegacyRack(currentRack.PartNumber, true).ToString();
                }
                else
                {
                    rackPartNumber = currentRack.PartNumber;
                }

                string title;

                if (currentRack.IsAuxillaryRack)
                {
                    if (rackNumber > 0)
                    {
                        title = "Premium Local Extension Auxiliary Rack " + rackNumber.ToString();
                    }
                    else
                    {
                        title = "Premium Local Base Auxiliary Rack " + rackNumber.ToString();
                    }
                }
                else
                {
                    if (rackNumber > 0)
                    {
                        title = "Premium Local Extension Rack " + rackNumber.ToString();
                    }
                    else
                    {
                        title = "Premium Local Base Rack " + rackNumber.ToString();
                    }
                }

                userDirectoryNodeString = userDirectoryNodeString.Replace("{userDirectoryName}", title);

                // Spaces are inserted at index 3, then at index 7 of the new string. Example:
                // "BMXXBP0800" becomes "BMX XBP 0800". A part number shorter than 6 characters
                // makes Insert throw.
                rackPartNumber = rackPartNumber.Insert(3, " ");
                rackPartNumber = rackPartNumber.Insert(7, " ");

                // Example: "TSXRKY8" becomes "TSX RKY 8X"; part numbers containing "EX" get no
                // suffix.
                if (rackPartNumber.Contains("TSX") && !rackPartNumber.Contains("EX"))
                {
                    rackPartNumber = rackPartNumber + "X";
                }

                string folderDirectory;
                string folderName = "Project";
                // Without a project name the folder path starts with "Project".
                if (!string.IsNullOrEmpty(this.UnityModel.GeneralInformations.Content.Name))
                {
                    folderName = this.UnityModel.GeneralInformations.Content.Name;
                }

                if (flag)
                {
                    folderDirectory = folderName + "\\Configuration\\0 : PLC bus\\0 : Modicon M580 local drop\\" + legacyPosition.ToString() + " : " + rackPartNumber;
                }
                else
                {
                    // A retained auxiliary rack gets "(Ex)" after its position so it does not
                    // share a folder name with the main rack at the same position.
                    if (currentRack.IsAuxillaryRack)
                    {
                        folderDirectory = folderName + "\\Configuration\\0 : PLC bus\\0 : Modicon M580 local drop\\" + legacyPosition.ToString() + "(Ex) : " + rackPartNumber;
                    }
                    else
                    {
                        folderDirectory = folderName + "\\Configuration\\0 : PLC bus\\0 : Modicon M580 local drop\\" + legacyPosition.ToString() + " : " + rackPartNumber;
                    }
                }

                userDirectoryNodeString = userDirectoryNodeString.Replace("{userDirectoryLocated}", folderDirectory);

                string userDirectoryComment;

                if (currentRack.IsAuxillaryRack)
                {
                    if (rackNumber > 0)
                    {
                        userDirectoryComment = "Formerly Premium Local Extension, Auxiliary rack " + rackNumber.ToString();
                    }
                    else
                    {
                        userDirectoryComment = "Formerly Premium Local Main, Auxiliary rack " + rackNumber.ToString();
                    }
                }
                else
                {
                    if (rackNumber > 0)
                    {
                        userDirectoryComment = "Formerly Premium Local Extension, rack " + rackNumber.ToString();
                    }
                    else
                    {
                        userDirectoryComment = "Formerly Premium Local Main, rack " + rackNumber.ToString();
                    }
                }

                userDirectoryNodeString = userDirectoryNodeString.Replace("{userDirectoryComment}", userDirectoryComment);
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(userDirectoryNodeString);

                XmlElement userDirectoryNode = xmlDocument.DocumentElement;

                if (userDirectoryNode != null)
                {
                    this.UserDirectoryNodesOfRack.Add(userDirectoryNode);
                }
            }
        }

        /// <summary>
        /// Method to check whether the rack is Premium Retention
        /// </summary>
        /// <param name="rack">Reference to the rack</param>
        /// <returns>true if rack is premium retention and false otherwise</returns>
        private bool CheckIsRackIsPremiumRetention(IRack rack)
        {
            bool isPremiumRetentionRack = false;

            // Both branches require LocalPremium and differ only in family, so only
            // "Premium" or "M580" projects can have retention racks.
            if ((this.UnityModel.GetProjectFamily() == "Premium" && rack.ReplacementType == HardwareReplacementType.LocalPremium) ||
                (this.UnityModel.GetProjectFamily() == "M580" && rack.ReplacementType == HardwareReplacementType.LocalPremium))
            {
                // This check also records the position. A later rack at the same position returns
                // false and is handled as a replaced rack, not a retained one, so calling this
                // twice for one rack changes the result.
                if (!this.PremiumRetentionRackNumbersList.Contains(rack.Position))
                {
                    this.PremiumRetentionRackNumbersList.Add(rack.Position);
                    isPremiumRetentionRack = true;
                }
            }

            return isPremiumRetentionRack;
        }

        /// <summary>
        /// Adds the information about 12 slot rack.
        /// </summary>
        /// <param name="topoAddress">Topo address value.</param>
        [ExcludeFromCodeCoverage]
        private void AddInformationAbout12SlotRack(string topoAddress)
        {
            string infoString = SOCResources.Resources.ResourceLoader.GetResource("Backplane12Slot").ToString();

            if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                infoString = SOCResources.Resources.ResourceLoader.GetResource("Backplane12SlotPremium").ToString();
            }

            // An empty resource text means no report entry is written.
            if (infoString != string.Empty)
            {
                infoString = infoString.Replace("{SrcTopoAddress}", topoAddress);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(infoString);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(infoString);
            }
        }

        /// <summary>
        /// Adds the local rack replacement information to conversion error message.
        /// </summary>
        /// <param name="rack">Reference to rack.</param>
        /// <param name="selectedRack">Selected rack value.</param>
        private void AddLocalRackReplacementInfoToConvError(IRack rack, string selectedRack)
        {
            string hwMigrationData = string.Empty;
            string rackPartNumber = rack.PartNumber;

            // Replacement information is added when replacing Quantum Expansion racks with M580.
            if (rackPartNumber == "140XBP00200" ||
                rackPartNumber == "140XBP00300" ||
                rackPartNumber == "140XBP00400")
            {
                hwMigrationData = SOCResources.Resources.ResourceLoader.GetResource("UnSupportedQuantumRack").ToString();
                hwMigrationData = hwMigrationData.Replace("{Src Rack partnumber}", rackPartNumber);
                hwMigrationData = hwMigrationData.Replace("{x80 Rack partnumber}", "BMEXBP0400's");
            }
            else if ((this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium) &&
                    (rack.PartNumber.Contains("TSXRKY4") || rack.PartNumber.Contains("TSXRKY6")) && selectedRack == HardwareReplacementConstants.X80Rack.BMEXBP0800.ToString() ||
                    (rack.PartNumber.Contains("TSXRKY4") && selectedRack == HardwareReplacementConstants.X80Rack.BMXXBP0600.ToString()))
            {
                // The slot count shown in the report comes from the selected rack: 6 for
                // BMXXBP0600 and 8 otherwise.
                int slotCount = selectedRack == HardwareReplacementConstants.X80Rack.BMXXBP0600.ToString() ? 6 : 8;
                hwMigrationData = SOCResources.Resources.ResourceLoader.GetResource("BackplaneReplacementPremium").ToString();
                hwMigrationData = hwMigrationData.Replace("{topoAddress}", rack.TopoAddress);
                hwMigrationData = hwMigrationData.Replace("{SlotCount}", slotCount.ToString());
                hwMigrationData = hwMigrationData.Replace("{x80backplaneName}", selectedRack);
            }
            else if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                if (!rack.MainPrimaryRack && rack.PartNumber.Contains("TSXRKY4") && selectedRack == HardwareReplacementConstants.X80Rack.BMXXBP0600.ToString())
                {
                    hwMigrationData = SOCResources.Resources.ResourceLoader.GetResource("BackplaneReplacementPremium").ToString();
                    hwMigrationData = hwMigrationData.Replace("{topoAddress}", rack.TopoAddress);
                    hwMigrationData = hwMigrationData.Replace("{SlotCount}", 6.ToString());
                    hwMigrationData = hwMigrationData.Replace("{x80backplaneName}", HardwareReplacementConstants.X80Rack.BMXXBP0600.ToString());
                }
            }

            // Nothing is reported for racks that match none of the cases above.
            if (hwMigrationData != string.Empty)
            {
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(hwMigrationData);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(hwMigrationData);
            }
        }

        /// <summary>
        /// Checks whether slots of X80 rack is sufficient for replacement or not.
        /// </summary>
        /// <param name="topoAddressHandler">Topo address handler object.</param>
        /// <param name="rack">Reference to legacy rack.</param>
        /// <param name="drop">Reference to legacy drop.</param>
        /// <param name="slotNumsOfBmeNoc">Slot numbers value of BME NOC.</param>
        /// <param name="bMainRack">Bool value indicating if it is a main rack or not.</param>
        /// <returns>True if X80 rack is sufficient, otherwise false.</returns>
        private bool CheckIsX80SlotsSufficientForReplacement(TopoAddressHandler topoAddressHandler, IRack rack, IDrop drop, List<int> slotNumsOfBmeNoc, bool bMainRack)
        {
            HardwareReplacementConstants.X80Rack selectedX80Rack = HardwareReplacementConstants.X80Rack.BMEXBP1200;
            selectedX80Rack = rack.GetX80RackForLegacyRack(rack.PartNumber, true);

            // Check if nocSlot is present in X80 rack.
            bool nocOccupiedSlotPresent = true;

            if (slotNumsOfBmeNoc.Count > 0)
            {
                // This uses the TopoAddressHandler field, not the parameter; the caller passes
                // that same field.
                nocOccupiedSlotPresent = this.TopoAddressHandler.CheckIsNocOccupiedSlotPresentInX80(selectedX80Rack, slotNumsOfBmeNoc);
            }

            if (bMainRack && !nocOccupiedSlotPresent)
            {
                return false;
            }

            int x80RackCapacity = this.TopoAddressHandler.GetX80BackplaneTotalSlotsCount(selectedX80Rack, this.UnityModel.GetProjectFamily(), bMainRack);
            IList<IModule> moduleList = rack.ModulesInRack;
            int totalCountOfX80ModulesToBeAdded = 0;

            foreach (IModule module in moduleList)
            {
                // An unsupported module still counts one slot, because
                // ReserveTopoAddressForUnSupportedModule reserves an address for it.
                if (this.UnityModel.IsModuleUnSupported(module.SrcModuleName, HardwareReplacementType.LocalX80))
                {
                    totalCountOfX80ModulesToBeAdded++;
                    continue;
                }
                else
                {
                    string newX80ModuleSupportedByUnity = string.Empty;
                    bool moduleWithMultipleSelection = this.CheckIsItModuleWithMultipleSelection(module.SrcModuleName, drop, rack);
                    bool newX80ModuleExist = this.X80ModuleSelector.CheckIsNewX80ModuleAvailable(module.SrcModuleName);

                    if (newX80ModuleExist)
                    {
                        newX80ModuleSupportedByUnity = this.GetNewX80ModuleSupportedByUnity(module.SrcModuleName);
                    }

                    // Collect only X80 modules.
                    IList<X80IoModuleData> x80ModuleList = this.ValidateChecker.GetX80ReplacementModuleData(module.SrcModuleName);
                    foreach (X80IoModuleData x80IoModuleData in x80ModuleList)
                    {
                        // Only the X80 choice picked for a multi-choice module, and only the
                        // Unity-version module when one exists, count toward capacity. These are
                        // the same filters ReplaceLegacyIoModulesWithX80 applies, so the count
                        // matches the modules that will be created.
                        if (moduleWithMultipleSelection && !this.CheckDoesModuleMatchWithMultiChoiceSelection(drop, rack, module.SrcModuleName, module.SrcTopoAddress, x80IoModuleData.X80ModuleName))
                        {
                            continue;
                        }

                        if (newX80ModuleExist)
                        {
                            // Discard previous x80 module data if new x80 module case occurs.
                            if (x80IoModuleData.X80ModuleName != newX80ModuleSupportedByUnity)
                            {
                                continue;
                            }
                        }

                        totalCountOfX80ModulesToBeAdded += x80IoModuleData.X80ModuleCount;
                    }
                }
            }

            if (!bMainRack)
            {
                return x80RackCapacity >= totalCountOfX80ModulesToBeAdded;
            }
            else
            {
                // On the main rack the BME NOC slots are taken first. Example: capacity 8 with 2
                // NOC slots leaves 6, so 7 modules fail the check.
                return (x80RackCapacity - slotNumsOfBmeNoc.Count) >= totalCountOfX80ModulesToBeAdded;
            }
        }

        /// <summary>
        /// To return whether the given rack is a Main rack
        /// </summary>
        /// <param name="rack">Reference to a legacy rack</param>
        /// <returns>true if it is a main rack and false otherwise</returns>
        private bool CheckIsItMainRack(IRack rack)
        {
            bool isMainRack = false;
            if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                // For Premium-type projects the main rack is position 0 and must not be auxiliary.
                // For other families it is position 1.
                if ((rack.Position == 0) && !rack.IsAuxillaryRack)
                {
                    isMainRack = true;
                }
            }
            else
            {
                if (rack.Position == 1)
                {
                    isMainRack = true;
                }
            }

            return isMainRack;
        }

        /// <summary>
        /// Replaces the legacy IO modules with X80.
        /// </summary>
        /// <param name="rack">Current rack object.</param>
        /// <param name="sequenceNum">Sequence number.</param>
        /// <param name="drop">Current drop object.</param>
        /// <param name="selectedRack">Selected rack for replacement.</param>
        /// <param name="rackNumber">Rack number.</param>
        /// <returns>Returns list object containing X80 modules.</returns>
        private List<XmlNode> ReplaceLegacyIoModulesWithX80(IRack rack, ref int sequenceNum, IDrop drop, string selectedRack, ref int rackNumber)
        {
            IList<IModule> moduleList = rack.ModulesInRack;
            List<XmlNode> x80ModuleList = new List<XmlNode>();

            // Set the Premium Rack Number using the Premium reserved racknumbers if it is retension rack.

            if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                // For Premium the reserved M580 rack number overrides the running counter. Because
                // rackNumber is by ref, the caller's rackCounter is overwritten too.
                rackNumber = rack.M580ReservedRackNumbers[0];
            }

            string targetRackNumbers = rackNumber.ToString();

            foreach (IModule module in moduleList)
            {
                StringBuilder informationAboutModulesReplaced = new StringBuilder();
                int countOfX80Modules = 0;
                module.ClearAllOutputDataForFreshConversion();

                if (this.UnityModel.IsModuleUnSupported(module.SrcModuleName, HardwareReplacementType.LocalX80))
                {
                    this.ReserveTopoAddressForUnSupportedModule(module.SrcModuleName, module.SrcTopoAddress, ref rackNumber, selectedRack, ref targetRackNumbers);
                }
                else
                {
                    bool moduleWithMultipleSelection = this.CheckIsItModuleWithMultipleSelection(module.SrcModuleName, drop, rack);
                    string newX80ModuleSupportedByUnity = string.Empty;
                    bool newX80ModuleExists = this.X80ModuleSelector.CheckIsNewX80ModuleAvailable(module.SrcModuleName);

                    if (newX80ModuleExists)
                    {
                        newX80ModuleSupportedByUnity = this.GetNewX80ModuleSupportedByUnity(module.SrcModuleName);
                    }

                    // Collect only X80 modules.
                    IList<X80IoModuleData> x80ModuleDataList = this.ValidateChecker.GetX80ReplacementModuleData(module.SrcModuleName);

                    foreach (X80IoModuleData x80IoModuleData in x80ModuleDataList)
                    {
                        if (moduleWithMultipleSelection && !this.CheckDoesModuleMatchWithMultiChoiceSelection(drop, rack, module.SrcModuleName, module.SrcTopoAddress, x80IoModuleData.X80ModuleName))
                        {
                            continue;
                        }

                        if (newX80ModuleExists)
                        {
                            // Discard previous x80 module data if new x80 module case occurs.
                            if (x80IoModuleData.X80ModuleName != newX80ModuleSupportedByUnity)
                            {
                                continue;
                            }
                        }

                        // Update Status bit Unsupported Data.
                        this.AddStatusBitUnSupportedDataToReport(module.SrcModuleName, x80IoModuleData.X80ModuleName);

                        ushort srcModuleCount = x80IoModuleData.X80ModuleCount;
                        // One legacy module can map to several X80 modules of one type. Each copy
                        // gets its own sequence number, slot and target info entry.
                        while (srcModuleCount > 0)
                        {
                            // " and " goes between entries only from the second X80 module on, so
                            // the report reads "A at x and B at y".
                            if (countOfX80Modules != 0)
                            {
                                string andResource = SOCResources.Resources.ResourceLoader.GetResource("And") as string;
                                informationAboutModulesReplaced.Append(" " + andResource + " ");
                            }

                            // Target x80 module information added to "ITargetModuleInfo" interface.
                            string x80TargetModuleName = x80IoModuleData.X80ModuleName;
                            // A target info entry must be added before
                            // CopyTemplateDataToModelOfModule and UpdateTopoParameters, because
                            // both write to the last entry of TargetModuleInfolist.
                            ITargetModuleInfo targetModuleInfo = module.CreateTargetModuleInfo(x80TargetModuleName);
                            module.AddTargetModule(targetModuleInfo);
                            this.CopyTemplateDataToModelOfModule(x80IoModuleData, module);

                            // Target X80 module information is copied to "IModule" interface.
                            string moduleXml = File.ReadAllText(System.AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\HwTemplates\\AddModule.xml");
                            string version = x80IoModuleData.IoVersion;

                            if (this.ValidateChecker.ProjectConversionType == SupportedLegacyProjectTypes.QuantumToM340Unity || this.ValidateChecker.ProjectConversionType == SupportedLegacyProjectTypes.PremiumToM340Unity)
                            {
                                // For the TEB TSX conversions the ".2" variants of these two
                                // modules are written without the suffix and with version "01.00".
                                if (x80TargetModuleName == "BMXART0814.2" || x80TargetModuleName == "BMXART0414.2")
                                {
                                    x80TargetModuleName = x80TargetModuleName.Replace(".2", string.Empty);
                                    version = "01.00";
                                }
                            }

                            // Replace sequence.
                            moduleXml = moduleXml.Replace("{sequence}", sequenceNum.ToString());

                            // Replace part number.
                            moduleXml = moduleXml.Replace("{partNumber}", x80TargetModuleName);

                            // Replace Version.
                            moduleXml = moduleXml.Replace("{version}", version);

                            // Update the topo parameters to the x80 Module Xml.
                            moduleXml = this.UpdateTopoParameters(module, moduleXml, x80TargetModuleName, ref rackNumber, selectedRack, ref targetRackNumbers);

                            // Add Xml Node to Psc Module.
                            XmlDocument xmlDocument = new XmlDocument();
                            if (xmlDocument != null)
                            {
                                xmlDocument.LoadXml(moduleXml);
                            }

                            if (xmlDocument != null)
                            {
                                XmlElement targetModuleElement = xmlDocument.DocumentElement;

                                if (targetModuleElement != null)
                                {
                                    x80ModuleList.Add(targetModuleElement);
                                }

                                string atTopoAddress = SOCResources.Resources.ResourceLoader.GetResource("AtTopoAddress") as string;
                                informationAboutModulesReplaced.Append(targetModuleInfo.TargetModuleName + " " + atTopoAddress + " " + targetModuleInfo.TargetTopoAddress);

                                sequenceNum++;
                                countOfX80Modules++;
                                srcModuleCount--;
                            }
                        }
                    }

                    string srcModuleToTargetModuleReplacementInformation = SOCResources.Resources.ResourceLoader.GetResource("SrcModuleToX80ModuleReportData") as string;

                    // With an HSBY target CPU no I/O replacement text is reported, and no data
                    // mapping code is generated below.
                    if (SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().IsSelectedTargetCpuIsHsby)
                    {
                        // In HSBY case no IO replacement .
                        srcModuleToTargetModuleReplacementInformation = SOCResources.Resources.ResourceLoader.GetResource("HsbyNoIoReplacement") as string;
                    }

                    bool bNoStrogeReport = false;
                    bool bIsSpecialModule = false;

                    // For Premium projects CheckDoesLinkingCodeNeedsToBeGenerated is false, so
                    // only Quantum-style drops get ST code appended to the drop programs.
                    if (this.CheckDoesLinkingCodeNeedsToBeGenerated(module.SrcModuleName) && !SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager().IsSelectedTargetCpuIsHsby)
                    {
                        this.HwDataMappingProgramGenerator.GenerateDataMappingProgramForModule(module);
                        this.UpdateStProgramSection(module);
                    }
                    else
                    {
                        // These modules get their own report text in place of the normal
                        // replacement text; bIsSpecialModule marks only the second group.
                        if (module.SrcModuleName.Equals("B846", StringComparison.InvariantCultureIgnoreCase))
                        {
                            srcModuleToTargetModuleReplacementInformation = SOCResources.Resources.ResourceLoader.GetResource("B800NoLinkingCode") as string;
                            bNoStrogeReport = true;
                            bIsSpecialModule = false;
                        }

                        if (module.SrcModuleName.Equals("140ERT85410", StringComparison.InvariantCultureIgnoreCase) ||
                        module.SrcModuleName.Equals("140ERT85420", StringComparison.InvariantCultureIgnoreCase) ||
                        module.SrcModuleName.Equals("140EHC10500", StringComparison.InvariantCultureIgnoreCase) ||
                        module.SrcModuleName.Equals("140EHC20200", StringComparison.InvariantCultureIgnoreCase) ||
                        module.SrcModuleName.Equals("140ESI06210", StringComparison.InvariantCultureIgnoreCase))
                        {
                            srcModuleToTargetModuleReplacementInformation = SOCResources.Resources.ResourceLoader.GetResource("NoStCodeGeneratedInformation") as string;
                            bNoStrogeReport = true;
                            bIsSpecialModule = true;
                        }
                    }

                    this.UpdateModuleReplacementReportData(srcModuleToTargetModuleReplacementInformation, module.SrcModuleName, module.SrcTopoAddress, informationAboutModulesReplaced.ToString(), bIsSpecialModule, bNoStrogeReport);
                    this.AddGenericConfigurationCheckAlertMessage(module);
                    this.AddBCDConfigurationOfModuleToReport(module);
                }
            }

            // Premium rack mappings are written once per legacy rack by
            // AddLocalToLocalRackMappingsForPremium instead.
            if (this.UnityModel.GetProjectFamily() != "Premium" && !this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                this.UnityModel.HwMigrationReportRepository.AddSourceLocalRackToTargetRackMapping(rack.Position.ToString(), targetRackNumbers);
            }

            return x80ModuleList;
        }

        /// <summary>
        /// This function will return true if data mapping code needs to be generated , and false in case of tbu.
        /// </summary>
        /// <param name="srcModuleName">Reference to the srcModuleName.</param>
        /// <returns>returns true if data mapping code needs to be generated , otherwise false.</returns>
        private bool CheckDoesLinkingCodeNeedsToBeGenerated(string srcModuleName)
        {
            // For M580 and Premium we dont need to generate ST code .
            if (this.UnityModel.GetProjectFamily() == "Premium" ||
                this.UnityModel.IsM580ApplicationAsInputOnlyPremium ||
                srcModuleName.Equals("B846", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140ERT85410", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140ERT85420", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140EHC10500", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140EHC20200", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140ESI06210", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns X80 module which is supported by unity.
        /// </summary>
        /// <param name="srcModuleName">Source module name.</param>
        /// <returns>X80 module name.</returns>
        [ExcludeFromCodeCoverage]
        private string GetNewX80ModuleSupportedByUnity(string srcModuleName)
        {
            return this.X80ModuleSelector.GetX80ModuleWrtUnityVersion(srcModuleName, this.UnityVersionNumber);
        }

        /// <summary>
        /// Method to check x80 Module is UnSupported or Not.
        /// </summary>
        /// <param name="modulePartNumber">Source module part number.</param>
        /// <param name="targetModuleName">Target module name.</param>
        [ExcludeFromCodeCoverage]
        private void AddStatusBitUnSupportedDataToReport(string modulePartNumber, string targetModuleName)
        {
            // Only this source module triggers the note that status bits are not available on the
            // target module.
            if (modulePartNumber.ToUpper() == "140DDO88500")
            {
                string unSupportedModuleInfo = SOCResources.Resources.ResourceLoader.GetResource("StatusCodeNotAvailable").ToString();
                unSupportedModuleInfo = unSupportedModuleInfo.Replace("{targetModuleName}", targetModuleName);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(unSupportedModuleInfo);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(unSupportedModuleInfo);
            }
        }

        /// <summary>
        /// Get slot number from topologyAddress.
        /// </summary>
        /// <param name="topoAddress">Topology Address value.</param>
        /// <returns>Slot number value.</returns>
        [ExcludeFromCodeCoverage]
        private int GetSlotNumberFromTopologyAddress(string topoAddress)
        {
            int slotNumber = -1;
            // An empty match means the address does not have the
            // backslash-number.number-backslash-number.number shape; -1 is then returned as the
            // "no slot" value that UpdateTopoParameters checks for. Example: "\0.0\2.5" yields 5.
            string strSlotNumber = Regex.Match(topoAddress, RegexToExtractSlotNumFromTopoAddress).Value;

            if (strSlotNumber == string.Empty)
            {
                return slotNumber;
            }

            // TryParse leaves 0 in slotNumber on failure, so a matched but unparsable value
            // becomes slot 0, not -1.
            int.TryParse(strSlotNumber, out slotNumber);
            return slotNumber;
        }

        /// <summary>
        /// Method to update unsupported module data in report and reserve topo address.
        /// </summary>
        /// <param name="modulePartNumber">Module part number.</param>
        /// <param name="srcTopoAddress">Source topoAddress.</param>
        /// <param name="rackNumber">Source rack number.</param>
        /// <param name="selectedRack">Selected rack name.</param>
        /// <param name="targetRackNumbers">List of target rack numbers.</param>
        [ExcludeFromCodeCoverage]
        private void ReserveTopoAddressForUnSupportedModule(string modulePartNumber, string srcTopoAddress, ref int rackNumber, string selectedRack, ref string targetRackNumbers)
        {
            // Premium logic
            if (this.UnityModel.GetProjectFamily() != "Premium" && !this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                this.GetFreeRackNumber(ref rackNumber, selectedRack, ref targetRackNumbers);
            }

            int slotNumber;
            // Same slot rules as UpdateTopoParameters, so unsupported modules use up a slot just
            // as replaced ones do.
            if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                slotNumber = this.GetSourceMatchingSlotNumberOfRack(this.GetSlotNumberFromTopologyAddress(srcTopoAddress), modulePartNumber);
            }
            else
            {
                slotNumber = this.GetFreeSlotNumberOfRack();
            }

            // The format is the same as in UpdateTopoParameters, but the address goes only into
            // the report. No XML or target entry is made for an unsupported module.
            string topoAddress = @"\0.0\{rackNumber}.{slotNumber}".Replace("{rackNumber}", rackNumber.ToString());
            topoAddress = topoAddress.Replace("{slotNumber}", slotNumber.ToString());
            this.UpdateModuleReplacementReportData(SOCResources.Resources.ResourceLoader.GetResource("UnSupportedModuleReportData") as string, modulePartNumber, srcTopoAddress, topoAddress, true, true);
        }

        /// <summary>
        /// Function to update St program to HW drop.
        /// </summary>
        /// <param name="drop">Hw I/O drop object.</param>
        /// <param name="busName">Bus name of the drop.</param>
        /// <param name="busNumber">Bus number of the drop.</param>
        private void UpdateStProgramsToDrop(IDrop drop, string busName, ushort busNumber)
        {
            string stName = busName + busNumber.ToString() + "_Drop" + drop.DropNumber.ToString() + "_Prog_";

            drop.SetStProgram(HardwareReplacementConstants.Category.Input, stName + "IN", InputStProgramOfDrop);
            drop.SetStProgram(HardwareReplacementConstants.Category.Output, stName + "OUT", OutputStProgramOfDrop);
        }

        /// <summary>
        /// To concatenate the st program to Local drop.
        /// </summary>
        /// <param name="module">Reference to an HWIO module.</param>
        [ExcludeFromCodeCoverage]
        private void UpdateStProgramSection(IModule module)
        {
            // Modules that are neither input nor output add to both programs. A null module is
            // ignored.
            if ((module != null) && module.Category == HardwareReplacementConstants.Category.Input)
            {
                this.InputStProgramOfDrop = this.InputStProgramOfDrop + module.StInputProgram + Environment.NewLine;
            }
            else if ((module != null) && module.Category == HardwareReplacementConstants.Category.Output)
            {
                this.OutputStProgramOfDrop = this.OutputStProgramOfDrop + module.StOutputProgram + Environment.NewLine;
            }
            else if (module != null)
            {
                this.InputStProgramOfDrop = this.InputStProgramOfDrop + module.StInputProgram + Environment.NewLine;
                this.OutputStProgramOfDrop = this.OutputStProgramOfDrop + module.StOutputProgram + Environment.NewLine;
            }
        }

        /// <summary>
        /// Update Topo parameters.
        /// </summary>
        /// <param name="module">Legacy module object.</param>
        /// <param name="moduleXml">X80 module object.</param>
        /// <param name="x80TargetModuleName">X80 module name.</param>
        /// <param name="rackNumber">Rack Number.</param>
        /// <param name="selectedRack">Selected rack to which module replacement is done.</param>
        /// <param name="targetRackNumbers">A string format of combined target rack numbers.</param>
        /// <returns>Returns string object containing Topo parameters.</returns>
        private string UpdateTopoParameters(IModule module, string moduleXml, string x80TargetModuleName, ref int rackNumber, string selectedRack, ref string targetRackNumbers)
        {
            // Premium logic
            if (this.UnityModel.GetProjectFamily() != "Premium" && !this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                this.GetFreeRackNumber(ref rackNumber, selectedRack, ref targetRackNumbers);
            }

            int slotNumber;
            // Quantum TEB TSX conversions keep the source slot where possible; all others take the
            // next free slot. Either way the slot leaves the free pool.
            if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                slotNumber = this.GetSourceMatchingSlotNumberOfRack(this.GetSlotNumberFromTopologyAddress(module.SrcTopoAddress), module.SrcModuleName);
            }
            else
            {
                slotNumber = this.GetFreeSlotNumberOfRack();
            }

            // Logic for when slot number logic not satisfied is in BuildBus.
            if (slotNumber == -1)
            {
                return moduleXml;
            }

            // Example: rack 2, slot 5 gives "\0.0\2.5".
            string topoAddress = @"\0.0\{rackNumber}.{slotNumber}".Replace("{rackNumber}", rackNumber.ToString());
            topoAddress = topoAddress.Replace("{slotNumber}", slotNumber.ToString());
            moduleXml = moduleXml.Replace("{topoAddress}", topoAddress);
            moduleXml = moduleXml.Replace("{position}", slotNumber.ToString());
            // The device DDT name drops the BME or BMX prefix and turns dots into underscores.
            // Example: BMXART0814.2 in rack 1, slot 3 gives "PLC0_d0_r1_s3_ART0814_2".
            string partNumber = x80TargetModuleName;
            if (partNumber.Contains("BME"))
            {
                partNumber = x80TargetModuleName.Replace("BME", string.Empty);
            }
            else
            {
                partNumber = x80TargetModuleName.Replace("BMX", string.Empty);
            }

            partNumber = partNumber.Replace(".", "_");
            string deviceId = @"PLC0_d0_r{rackNumber}_s{slotNumber}_{TargetModule}".Replace("{rackNumber}", rackNumber.ToString());
            deviceId = deviceId.Replace("{slotNumber}", slotNumber.ToString());
            deviceId = deviceId.Replace("{TargetModule}", partNumber);
            this.UpdateModelDataOfModule(module, deviceId, topoAddress);
            return moduleXml;
        }

        /// <summary>
        /// Update HW IO module model.
        /// </summary>
        /// <param name="module">Reference of legacy Hw I/O module.</param>
        /// <param name="dddtName">Device DDT name.</param>
        /// <param name="topoAddress">Target topo address.</param>
        private void UpdateModelDataOfModule(IModule module, string dddtName, string topoAddress)
        {
            // Like CopyTemplateDataToModelOfModule, this sets the last target entry, which belongs
            // to the X80 module being placed now.
            int targetModuleInfoCount = module.TargetModuleInfolist.Count;
            module.TargetModuleInfolist[targetModuleInfoCount - 1].SetTargetModuleDeviceDDT(dddtName);
            module.TargetModuleInfolist[targetModuleInfoCount - 1].SetTargetTopoAddress(topoAddress);
        }

        /// <summary>
        /// To get free slot number.
        /// </summary>
        /// <returns>Slot number of rack.</returns>
        private int GetFreeSlotNumberOfRack()
        {
            // The slot is taken from the pool at once, so the next call returns a different slot.
            int slotPosition = this.TopoAddressHandler.GetLocalBusFreeSlotNumber();
            this.TopoAddressHandler.RemoveFreeSlotNumberFromLocalBus(slotPosition);
            return slotPosition;
        }

        /// <summary>
        /// To get free slot number of source module.
        /// </summary>
        /// <param name="srcSlotNumber">Source slot number of module.</param>
        /// <param name="srcModuleName">Source module Name.</param>
        /// <returns>Slot number of rack.</returns>
        [ExcludeFromCodeCoverage]
        private int GetSourceMatchingSlotNumberOfRack(int srcSlotNumber, string srcModuleName)
        {
            // The returned slot is taken from the free pool, so two modules cannot share it.
            int requiredSlotNumber = this.TopoAddressHandler.GetLocalBusSourceMatchingSlotNumber(srcSlotNumber, srcModuleName);
            this.TopoAddressHandler.RemoveFreeSlotNumberFromLocalBus(requiredSlotNumber);

            return requiredSlotNumber;
        }

        /// <summary>
        /// To get free rack number.
        /// </summary>
        /// <param name="rackPosition">Rack position.</param>
        /// <param name="selectedRack">Selected rack value.</param>
        /// <param name="targetRackNumbers">Target Rack Numbers.</param>
        [ExcludeFromCodeCoverage]
        private void GetFreeRackNumber(ref int rackPosition, string selectedRack, ref string targetRackNumbers)
        {
            // The rack number moves on only when the current X80 rack has no free slot left.
            // Example: rack 1 full, so the slot pool is refilled, rackPosition becomes 2 and
            // targetRackNumbers goes from "1" to "1,2".
            if (this.TopoAddressHandler.GetNumberOfFreeSlotsInLocalBusRack() == 0)
            {
                this.TopoAddressHandler.ReInitializeLocalBusFreeSlotNumber();
                rackPosition = rackPosition + 1;
                // Dictionary.Add throws if this rack number is already a key, for example one
                // added by the outer loop for a later legacy rack.
                this.X80RacksList.Add(rackPosition, selectedRack);
                targetRackNumbers = targetRackNumbers + "," + rackPosition.ToString();
            }
        }

        /// <summary>
        /// Copy Template data to module Memory.
        /// </summary>
        /// <param name="x80IoModuleData">Reference of X80 Io Module description.</param>
        /// <param name="module">X80 module object.</param>
        private void CopyTemplateDataToModelOfModule(X80IoModuleData x80IoModuleData, IModule module)
        {
            // This writes to the most recently added target entry; it assumes AddTargetModule was
            // called just before. An empty list would make the index -1 and throw.
            int targetModuleInfoCount = module.TargetModuleInfolist.Count;
            module.TargetModuleInfolist[targetModuleInfoCount - 1].SetChannelLength(x80IoModuleData.InChannelLength, HardwareReplacementConstants.Category.Input);
            module.TargetModuleInfolist[targetModuleInfoCount - 1].SetChannelLength(x80IoModuleData.OutChannelLength, HardwareReplacementConstants.Category.Output);
            module.TargetModuleInfolist[targetModuleInfoCount - 1].SetStartingDddtIndex(x80IoModuleData.DddtInStartingIndex, HardwareReplacementConstants.Category.Input);
            module.TargetModuleInfolist[targetModuleInfoCount - 1].SetStartingDddtIndex(x80IoModuleData.DddtOutStartingIndex, HardwareReplacementConstants.Category.Output);
        }

        /// <summary>
        /// Adds the local to local rack mappings for premium.
        /// </summary>
        /// <param name="rack">Reference of rack.</param>
        private void AddLocalToLocalRackMappingsForPremium(IRack rack)
        {
            if (this.UnityModel.GetProjectFamily() == "Premium" || this.UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                // Bus 0 is passed because local racks are always on bus 0; the text is prefixed
                // "Local - " in the report.
                string rackNumInfo = this.ValidateChecker.GetM580ReservedRackNumbers((ushort)0, rack.Position, rack.ReplacementType);
                rackNumInfo = "Local - " + rackNumInfo;
                this.UnityModel.HwMigrationReportRepository.AddSourceLocalRackToTargetRackMapping(rack.Position.ToString(), rackNumInfo);
            }
        }
    }
}
