/*
 * Converts the drops of a legacy I/O bus into X80 drop XML for an Ethernet I/O bus, and records
 * drop mappings and conversion messages in the model's migration report. ReplaceLegacyDropsToX80
 * walks each drop of the bus. For a converted drop, CreateX80DropForEachLegacyRack turns every
 * rack and auxiliary rack into a drop node built from XML templates on disk, filling in
 * drop-number, bus-number and comment placeholders. ReplaceLegacyIoModulesWithX80InEio then clones
 * a template node for each replacement module and places it in the next free slot handed out by
 * the topo address handler, opening an extension rack when the primary rack is full. It also
 * gathers linking ST code into per-drop strings, which UpdateStProgramsToDrop stores on the drop.
 * The bus number set by SetEioBusNumber, the working XmlDocument and the ST strings are shared
 * instance state, so conversion calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Xml;
using SOCInterfaces;
using SOCUtility;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using SharedConstants = SOCInterfaces.SharedConstants;
using Resources = SOCResources.Resources;

namespace HwIoModulesConverter
{
    public class LegacyBusToEioBusHandler : BaseLegacyBusToM580LocalEioBusHandler
    {
        #region Private Members

        /// <summary>
        /// Generates the ST data-mapping program of each converted module when linking code is
        /// wanted; UpdateStProgramSection reads the result back from the module.
        /// </summary>
        private readonly HwDataMappingProgramGenerator hwDataMappingProgramGenerator;
        /// <summary>
        /// Working document for the drop being built. It is recreated on each
        /// CreateX80DropForEachLegacyRack call and reloaded for every rack. Module and
        /// extension-rack nodes from other documents are imported into it before they are appended
        /// to the drop node.
        /// </summary>
        private XmlDocument dropNodeXmlDocument;

        /// <summary>
        /// Target bus number written into every topo address, DDT name and drop template. It stays
        /// 0 until SetEioBusNumber is called, so that call belongs before any conversion.
        /// </summary>
        private int eioBusNumber;

        /// <summary>
        /// Hands out free drop numbers and free slot numbers for the primary and secondary rack;
        /// each number taken here is removed from its pool so that it is not given out twice.
        /// </summary>
        private readonly TopoAddressHandler topoAddressHandler;
        /// <summary>
        /// Copies the configured data of a source module into the cloned X80 module node.
        /// </summary>
        private readonly ConfigurationDataMapping configurationDataMapping;
        /// <summary>
        /// Per-drop ST text. It is reset for each drop in ReplaceLegacyDropsToX80, appended to by
        /// UpdateStProgramSection for each module with linking code, and written to the drop by
        /// UpdateStProgramsToDrop.
        /// </summary>
        private string inputStProgramOfDrop;
        private string outputStProgramOfDrop;
        /// <summary>
        /// Passed to the module selector so that it picks a replacement module supported by this
        /// Unity version.
        /// </summary>
        private double unityVersionNumber;

        #endregion

        #region Properties

        /// <summary>
        /// Drop numbers, as text, that the last call converted to X80; this list is filled only
        /// when the project is not Premium and not an M580 application fed by Premium input.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public List<string> DropsReplacedToX80 { get; private set; } = new List<string>();

        /// <summary>
        /// Drop numbers, as text, of drops marked EioQuantum in the last call; these drops are
        /// recorded but not converted.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public List<string> DropsMovedToEioQuantum { get; private set; } = new List<string>();

        /// <summary>
        /// DIO drops whose first rack has no power supply but still has a free slot, keyed by the
        /// drop's source topo address; only the first message for an address is kept.
        /// </summary>
        public Dictionary<string, string> DioNoPowerSupplyConvErrorList { get; private set; }
        /// <summary>
        /// DIO drops whose first rack has no power supply and no free slot, judged by GetRackSize
        /// and keyed the same way.
        /// </summary>
        public Dictionary<string, string> DioNoPsNoEmptySlotConvErrorList { get; private set; }

        /// <summary>
        /// Tells whether a newer X80 module exists for a source module, and which one the Unity
        /// version supports.
        /// </summary>
        public X80ModuleSelector X80ModuleSelector { get; }

        #endregion

        #region Constructors

        public LegacyBusToEioBusHandler(IUnityModel unityModel, ValidateChecker validateChecker,
            HwDataMappingProgramGenerator hwDataMappingProgramGenerator,
            TopoAddressHandler topoAddressHandler, X80ModuleSelector x80ModuleSelector,
            double unityVersionNumber) : base(unityModel, validateChecker)
        {
            this.UnityModel = unityModel;
            this.topoAddressHandler = topoAddressHandler;
            this.X80ModuleSelector = x80ModuleSelector;
            this.unityVersionNumber = unityVersionNumber;
            this.hwDataMappingProgramGenerator = hwDataMappingProgramGenerator;
            this.configurationDataMapping = new ConfigurationDataMapping(unityModel);
            // Both dictionaries are created only here and only cleared afterwards, so a reference
            // a caller holds stays the same object across calls.
            this.DioNoPowerSupplyConvErrorList = new Dictionary<string, string>();
            this.DioNoPsNoEmptySlotConvErrorList = new Dictionary<string, string>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts every drop of the bus that is marked EioX80, and every drop when the family is
        /// Premium or the project is an M580 application fed by Premium input. Drops marked EioQuantum
        /// are only recorded, and DIO drops are also checked for a power supply. The result is
        /// false only when bus is null. The lists and error dictionaries are cleared first, so they
        /// reflect only the last call.
        /// </summary>
        public bool ReplaceLegacyDropsToX80(IBus bus, HwIOModuleDataConstants.BusCategory busCategory)
        {
            var status = true;
            var unityModelFamily = this.UnityModel.GetProjectFamily();
            this.DropsReplacedToX80.Clear();
            this.DropsMovedToEioQuantum.Clear();
            this.DioNoPowerSupplyConvErrorList.Clear();
            this.DioNoPsNoEmptySlotConvErrorList.Clear();
            // The flag is read from the converter settings on every call, before the null check.
            this.SetFlagReplaceAllRacksWithBME(SOCUtilityManager.GetSOCUtility().GetConverterSettingsManager()
                .ReplaceAllRacksWithBME);
            if (bus == null)
            {
                return false;
            }
            bus.ClearAllOutputDataForFreshConversion();
            // A bus with no drop dictionary returns true with nothing converted, after its output
            // has been cleared.
            if (bus.DropsInBus == null)
            {
                return true;
            }

            foreach (var drop in bus.DropsInBus)
            {
                var dropNumber = drop.Key;
                var src_drop = drop.Value;
                src_drop.ClearAllOutputDataForFreshConversion();
                /*clear the st program strings*/
                inputStProgramOfDrop = string.Empty;
                outputStProgramOfDrop = string.Empty;
                // A drop is converted when it is marked EioX80. In a "Premium" project or an M580
                // application fed by Premium input, every drop is converted here, and
                // CreateX80DropForEachLegacyRack then filters rack by rack.
                if (src_drop.ReplacementType == SharedConstants.ReplacementType.EioX80 ||
                    unityModelFamily == "Premium"
                    || UnityModel.IsM580ApplicationAsInputOnlyPremium)// these should be moved to eio
                {
                    // Only drop-based sources are listed; Premium-style sources are reported
                    // through the rack mappings built in AddLocalToEioRackMappingsForPremium.
                    if (unityModelFamily != "Premium" && !UnityModel.IsM580ApplicationAsInputOnlyPremium)
                    {
                        this.DropsReplacedToX80.Add(dropNumber.ToString());
                    }

                    // A null or empty list adds nothing to the bus, but the ST programs below are
                    // still set on the drop, possibly with empty text.
                    var x80DropNodes = this.CreateX80DropForEachLegacyRack(src_drop, busCategory, bus.BusNumber);
                    if (x80DropNodes != null && x80DropNodes.Count > 0)
                    {
                        bus.AddX80DropNodeToOutputlist(x80DropNodes);
                    }
                    this.UpdateStProgramsToDrop(drop.Value, busCategory, bus.BusNumber);
                }
                else if (src_drop.ReplacementType == SharedConstants.ReplacementType.EioQuantum)
                {
                    this.DropsMovedToEioQuantum.Add(dropNumber.ToString());
                    // Only DIO drops get the power-supply check; EioQuantum drops on other buses
                    // are just listed.
                    if (busCategory == HwIOModuleDataConstants.BusCategory.DIObus)
                    {
                        this.CheckAvailabilityOfPowerSupplyInDioBus(src_drop);
                    }
                }

            }

            return status;
        }

        /// <summary>
        /// Checks only the first rack of the drop, and a drop with no racks is skipped. A rack
        /// without a power supply counts as full when its module count reaches GetRackSize. For
        /// example, a 140XBP01000 rack (size 10) with 10 modules goes to the no-empty-slot list,
        /// while the same rack with 8 modules goes to the no-power-supply list. An unknown part
        /// number gives size 0, so such a rack always lands in the no-empty-slot list.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void CheckAvailabilityOfPowerSupplyInDioBus(IDrop drop)
        {
            var rackList = drop.RacksInDrop;
            if (rackList.Count > 0)
            {
                var rack = rackList[0];
                if (rack.PowerSupplyPresent == false)
                {
                    var message = string.Empty;
                    var rackSize = GetRackSize(rack.PartNumber);
                    if (rack.TotalModuleCount>=rackSize)
                    {
                        message = Resources.ResourceLoader.GetResource("DioPowerSupplyNotAvailableNoEmptySlot").ToString();
                        if (!this.DioNoPsNoEmptySlotConvErrorList.ContainsKey(drop.SrcTopoAddress))
                        {
                            this.DioNoPsNoEmptySlotConvErrorList.Add(drop.SrcTopoAddress, message);
                        }
                    }
                    else
                    {
                        message = Resources.ResourceLoader.GetResource("DioPowerSupplyNotAvailable").ToString();
                        if (!this.DioNoPowerSupplyConvErrorList.ContainsKey(drop.SrcTopoAddress))
                        {
                            this.DioNoPowerSupplyConvErrorList.Add(drop.SrcTopoAddress, message);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Slot count for each rack part number listed in the switch; any other part number gives
        /// 0.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private int GetRackSize(string rackPartNumber)
        {
            switch (rackPartNumber)
            {
                case "140XBP00200":return 2;
                case "140XBP00300":return 3;
                case "140XBP00400":return 4;
                case "140XBP00600":return 6;
                case "140XBP01000":return 10;
                case "140XBP01600":return 16;
                default:return 0;
            }
        }

        /// <summary>
        /// Names the drop's input and output ST programs after the bus category, bus number and
        /// drop number, and stores the text gathered while the drop's modules were converted.
        /// </summary>
        private void UpdateStProgramsToDrop(IDrop drop, HwIOModuleDataConstants.BusCategory busCategory, ushort busNumber)
        {
            // Example: DIObus, bus 2, drop 3 gives "DIObus2_Drop3_Prog_IN" and "DIObus2_Drop3_Prog_OUT".
            var stProgramName = busCategory.ToString()+ busNumber.ToString() + "_Drop" + drop.DropNumber.ToString() + "_Prog_";
            drop.SetStProgram(HardwareReplacementConstants.Category.Input, stProgramName + "IN",
                inputStProgramOfDrop);
            drop.SetStProgram(HardwareReplacementConstants.Category.Output, stProgramName + "OUT",
                outputStProgramOfDrop);
        }

        /// <summary>
        /// Builds one X80 drop node for each converted rack and each auxiliary rack, in chain
        /// order, and returns the nodes. Each node comes from the drop template, with rack, topo
        /// and CRA placeholders filled and modules added. A missing template file, rack template or
        /// free drop number returns null at once, so the caller adds no node for this drop, not
        /// even nodes already built. A null drop also returns null.
        /// </summary>
        private List<XmlNode> CreateX80DropForEachLegacyRack(IDrop drop,
            HwIOModuleDataConstants.BusCategory busCategory, ushort busNumber)
        {
            var dropXmlStringList = new List<XmlNode>();
            this.dropNodeXmlDocument = new XmlDocument();
            // Holds the target drop numbers of every rack in the source drop, for the drop-to-drop
            // report; rack1ToTargetDrop does the same for one top-level rack and its auxiliary
            // chain, for the Premium rack report.
            var rackToTargetDrop = new List<int>();
            if (drop == null)
            {
                return null;
            }

            var racks = drop.RacksInDrop;
            // -1 means no target drop number has been chosen yet. On ERIObus and BusRIODIO buses
            // the first rack keeps the source drop number; on other buses every rack takes a free
            // number.
            var dropNumberForEio = -1;
            if (busCategory == HwIOModuleDataConstants.BusCategory.ERIObus ||
                busCategory == HwIOModuleDataConstants.BusCategory.BusRIODIO)
            {
                dropNumberForEio = drop.DropNumber;
            }

            foreach (IRack rack in racks)
            {
                var rack1ToTargetDrop = new List<int>();
                // Because && binds tighter than ||, a rack is converted when the family is
                // "Quantum", or when it is "M580" without Premium input, or when the rack itself
                // is marked EioX80 in an M580-with-Premium-input or "Premium" project. Other racks
                // are skipped without taking a drop number.
                if (UnityModel.GetProjectFamily() == "Quantum" || (UnityModel.GetProjectFamily() == "M580" && !UnityModel.IsM580ApplicationAsInputOnlyPremium ||
                                                                                     (UnityModel.GetProjectFamily() == "M580" && UnityModel.IsM580ApplicationAsInputOnlyPremium && rack.ReplacementType == SharedConstants.ReplacementType.EioX80||
                                                                                      UnityModel.GetProjectFamily() == "Premium" && rack.ReplacementType==SharedConstants.ReplacementType.EioX80)))
                {

                    // Walks the rack and then each auxiliary rack linked from it, until the link
                    // is null.
                    for (var currentRack = rack; currentRack != null; currentRack = currentRack.AuxillaryRack)
                    {

                        // Slot numbering is reset for every rack so that module slots start over
                        // in each new drop. Premium-style sources keep their own replacement type;
                        // Quantum sources are always numbered as EioX80.
                        if (UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                        {
                            this.topoAddressHandler.InitializeM580SlotNumbersWrtRackForPremium(currentRack,
                            new List<int>(), currentRack.ReplacementType, false, false);
                        }
                        else
                        {
                            this.topoAddressHandler.InitializeM580SlotNumbersWrtRackForQuantum(
                                currentRack, new List<int>(),
                                SharedConstants.ReplacementType.EioX80, false);
                        }
                        // Empty racks are skipped after their slot numbering is set, so they get
                        // no drop number and no node.
                        if (currentRack.ModulesInRack.Count == 0)
                        {
                            continue;
                        }
                        var dropXmlFilePath = AppDomain.CurrentDomain.BaseDirectory +
                                              "\\Templates\\HwTemplates\\X80primaryrackWithDrop.xml";
                        if (!File.Exists(dropXmlFilePath))
                        {
                            return null;
                        }

                        // The template is read and parsed again for every rack, because the end of
                        // the previous rack overwrote the document with that rack's filled drop
                        // XML.
                        var dropXml = File.ReadAllText(dropXmlFilePath);

                        this.dropNodeXmlDocument.LoadXml(dropXml);
                        var dropNode = this.dropNodeXmlDocument.DocumentElement;
                        //x80 part number
                        if (dropNode == null)
                        {
                            return null;
                        }

                        // Reports the unsupported small Quantum racks and the listed B800 racks
                        // before the X80 rack is chosen.
                        this.AddRackInfoToConvError(currentRack.PartNumber);
                        var x80RackPartnumber = currentRack.GetX80RackForLegacyRack(currentRack.PartNumber, false);
                        // Finds the partItem for the X80 rack part number in the template; its
                        // grandparent, the enclosing dropATS element, becomes the XML text whose
                        // placeholders are filled.
                        var rackTemplateNode =
                            dropNode.SelectSingleNode(
                                ".//dropATS/rackATS/partItem[@partNumber = \"" + x80RackPartnumber + "\"]");
                        if (rackTemplateNode == null || rackTemplateNode.ParentNode == null)
                        {
                            return null;
                        }

                        var parentRackNode = rackTemplateNode.ParentNode.ParentNode;
                        if (parentRackNode == null)
                        {
                            return null;
                        }

                        var xmlString = parentRackNode.OuterXml;
                        // Takes a free number from the handler and removes it from the pool at
                        // once, so no later rack or drop can receive it; -1 from the handler means
                        // none is left, and the whole drop fails.
                        if (dropNumberForEio == -1)
                        {
                            dropNumberForEio = this.topoAddressHandler.GetFreeErioDropNumber();
                            if (dropNumberForEio == -1)
                            {
                                return null;
                            }

                            this.topoAddressHandler.RemoveDropFromAvailableFreeErioDropNumbers(dropNumberForEio);
                        }

                        rackToTargetDrop.Add(dropNumberForEio);
                        rack1ToTargetDrop.Add(dropNumberForEio);

                        // Placeholders are filled in the string before it is parsed.
                        // "{dropNumber}" ends with a brace, so it does not match the longer
                        // "{dropNumberTens_low}"-style placeholders that UpdateCRAParameters fills
                        // next.
                        this.UpdateTopoAddressParameters(ref xmlString, dropNumberForEio, this.eioBusNumber);
                        this.UpdateCRAParameters(ref xmlString, dropNumberForEio);
                        this.UpdateCommentString(ref xmlString, drop, currentRack);
                        // Reparsing replaces the template in the shared document; the new root is
                        // the drop node that modules are appended to.
                        this.dropNodeXmlDocument.LoadXml(xmlString);
                        var newDropNode = this.dropNodeXmlDocument.DocumentElement;
                        if (newDropNode == null)
                        {
                            return null;
                        }

                        // Must run after the reload, because modules are imported into
                        // dropNodeXmlDocument and appended under this root.
                        this.ReplaceLegacyIoModulesWithX80InEio(currentRack, newDropNode, dropNumberForEio, drop, x80RackPartnumber.ToString());

                        // Resetting to -1 makes every following rack, auxiliary racks included,
                        // take its own free drop number. This is true even on an ERIObus or
                        // BusRIODIO bus, where only the first rack keeps the source drop
                        // number. Example: source drop 5 with one auxiliary rack gives target
                        // drops 5 and the first free number.
                        dropNumberForEio = -1;
                        dropXmlStringList.Add(newDropNode);

                        this.AlertUserIfDropIsEmpty(newDropNode, currentRack.TopoAddress);
                        // For drop-based sources, the full target list so far is written after
                        // every rack. Two racks converted to drops 5 and 7 give the mappings "5"
                        // and then "5,7" for the same source drop.
                        if (UnityModel.GetProjectFamily() != "Premium" && !UnityModel.IsM580ApplicationAsInputOnlyPremium)
                        {
                            drop.SetSourceToTargetDropNumbers(drop.DropNumber, rackToTargetDrop);
                            this.UpdateConversionReport(drop.DropNumber, rackToTargetDrop, busCategory, busNumber);
                        }
                        this.AddRackReplacementToEioInfoToConvError(currentRack, x80RackPartnumber.ToString());

                    }

                    // Called once per top-level rack, after its auxiliary chain, with that chain's
                    // target drops; it reports only for Premium-style sources.
                    this.AddLocalToEioRackMappingsForPremium(rack, rack1ToTargetDrop);
                }
            }

            return dropXmlStringList;
        }

        /// <summary>
        /// Adds a Premium backplane replacement note only when the source part number contains
        /// "TSXRKY4" and the chosen X80 rack is "BMXXBP0600"; the message gets the topo address,
        /// slot count 6 and rack name. In any other case msg stays empty and nothing is reported.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddRackReplacementToEioInfoToConvError(IRack rack, string selectedRack)
        {
            var msg = string.Empty;
            if (this.UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                if (rack.PartNumber.Contains("TSXRKY4") && selectedRack == "BMXXBP0600")
                {
                    msg = Resources.ResourceLoader.GetResource("BackplaneReplacementPremium").ToString();
                    msg = msg.Replace("{topoAddress}", rack.TopoAddress);
                    msg = msg.Replace("{SlotCount}", (6).ToString());
                    msg = msg.Replace("{x80backplaneName}", "BMXXBP0600");
                }
            }
            if (msg!= string.Empty)
            {
                UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(msg);
                UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(msg);
            }
           
        }
        /// <summary>
        /// Reports a Premium local rack, by its position, as moved to the listed EIO drops; target
        /// drops [3, 4] give "EIO - 3,4". The do-while needs at least one entry, which the
        /// condition above guarantees.
        /// </summary>
        private void AddLocalToEioRackMappingsForPremium(IRack rack, List<int> rackToTargetDrop)
        {
            if (this.UnityModel.GetProjectFamily() == "Premium" && rackToTargetDrop.Count > 0 || (UnityModel.IsM580ApplicationAsInputOnlyPremium && rackToTargetDrop.Count > 0))
            {
                var dropToRackMapping = new List<int>(rackToTargetDrop);
                var builder = new StringBuilder();
                do
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(",");
                    }

                    builder.Append(dropToRackMapping[0]);
                    dropToRackMapping.RemoveAt(0);
                } while (dropToRackMapping.Count > 0);

                var dropReplacement = "EIO - " + builder;
                this.UnityModel.HwMigrationReportRepository.AddSourceLocalRackToTargetRackMapping(
                    rack.Position.ToString(), dropReplacement);
            }
        }

        /// <summary>
        /// Fills "{commentString}" in the drop XML. Premium-style sources get the local rack
        /// position, marked auxiliary where that applies. Other sources are matched on the drop
        /// part number, and the source drop comment, if any, is put in front. A part number that
        /// matches none of the checks leaves the comment empty.
        /// </summary>
        private void UpdateCommentString(ref string dropXml, IDrop drop, IRack rack)
        {
            var commentString = string.Empty;
            if (UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                commentString = rack.IsAuxillaryRack
                    ? "Formerly Premium Local Extension, Auxiliary rack " + rack.Position
                    : "Formerly Premium Local Extension, rack " + rack.Position;
            }
            else
            {
                if (drop.PartNumber == "QuantumDropforERIO" || drop.PartNumber == "QuantumDropforM580ERIO")
                {
                    if (!string.IsNullOrEmpty(drop.SrcDropComment))
                    {
                        commentString = drop.SrcDropComment + " , Formerly Quantum EIO, drop " + drop.DropNumber;
                    }
                    else
                    {
                        commentString = "Formerly Quantum EIO, drop " + drop.DropNumber;
                    }
                }

                if (drop.PartNumber == "QuantumDropforRIO" || drop.PartNumber == "QuantumDropM580S908RIO")
                {
                    if (!string.IsNullOrEmpty(drop.SrcDropComment))
                    {
                        commentString = drop.SrcDropComment + " , Formerly Quantum RIO, drop " + drop.DropNumber;
                    }
                    else
                    {
                        commentString = "Formerly Quantum RIO, drop " + drop.DropNumber;
                    }
                }

                if (drop.PartNumber == "800IODrop" || drop.PartNumber == "800IODropM580")
                {
                    if (!string.IsNullOrEmpty(drop.SrcDropComment))
                    {
                        commentString = drop.SrcDropComment + " , Formerly B800 RIO, drop " + drop.DropNumber;
                    }
                    else
                    {
                        commentString = "Formerly B800 RIO, drop " + drop.DropNumber;
                    }
                }

                if (drop.PartNumber == "QuantumDropforDIO")
                {
                    // Keeps the first dot-separated part of the source topo address, turns
                    // backslashes into spaces and trims. "\2.3\0.1" gives "2", so the comment
                    // reads "Formerly Quantum DIO 2, drop 3".
                    var topoAddress = drop.SrcTopoAddress?.Split('.')[0]?.Replace('\\', ' ').Trim();
                    if (!string.IsNullOrEmpty(drop.SrcDropComment))
                    {
                        commentString = drop.SrcDropComment + " , Formerly Quantum DIO " + topoAddress + ", drop " + drop.DropNumber;
                    }
                    else
                    {
                        commentString = "Formerly Quantum DIO " + topoAddress + ", drop " + drop.DropNumber;
                    }
                }
            }

            dropXml = dropXml.Replace("{commentString}", commentString);
        }

        /// <summary>
        /// The XPath starts with "//", so it counts moduleATS nodes across the whole document that
        /// owns the drop node, not only the nodes under it. A count of one or none gives a message
        /// with the source rack topo address and the drop's own topo address from equipInfo.
        /// DropNode is dereferenced only when the count is non-null, which requires DropNode to be
        /// non-null.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AlertUserIfDropIsEmpty(XmlNode DropNode, string rackTopoAddr)
        {
            var moduleCount = DropNode?.SelectNodes("//moduleATS");
            if (moduleCount != null && moduleCount.Count <= 1)
            {
                var x80DropTopoAddress = DropNode.SelectSingleNode("./equipInfo/@topoAddress")?.Value;
                var errMsg = Resources.ResourceLoader.GetResource("EmptyDropMessage") as string;
                errMsg = errMsg?.Replace("{topo address}", rackTopoAddr);
                errMsg = errMsg?.Replace("{x80 topo address}", x80DropTopoAddress);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(errMsg);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(errMsg);
            }
        }

        /// <summary>
        /// Warns for the listed small Quantum racks and the listed B800 racks; any other part
        /// number adds nothing. The message names the source part and the X80 rack used in its
        /// place, which is BME instead of BMX when the inherited addAllBmeRacks flag is set.
        /// </summary>
        private void AddRackInfoToConvError(string rackPartNumber)
        {
            var msg = string.Empty;
            if (rackPartNumber == "140XBP00200" || rackPartNumber == "140XBP00300" || rackPartNumber == "140XBP00400")
            {
                msg = Resources.ResourceLoader.GetResource("UnSupportedQuantumRack").ToString();
            }
            else if (rackPartNumber == "AS-H810-100" || rackPartNumber == "AS-H810-208" ||
                     rackPartNumber == "AS-H810-209")
            {
                msg = Resources.ResourceLoader.GetResource("UnSupportedQuantumB800Rack").ToString();
            }

            if (msg != string.Empty)
            {
                var x80RackPnum = "BMXXBP0400's";
                if (this.addAllBmeRacks)
                {
                    x80RackPnum = "BMEXBP0400's";
                }

                msg = msg.Replace("{Src Rack partnumber}", rackPartNumber);
                msg = msg.Replace("{x80 Rack partnumber}", x80RackPnum);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(msg);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(msg);
            }
        }

        /// <summary>
        /// Reports a source drop against its target drops as a comma-separated list. The bus label
        /// is "EIO " by default, "RIO " for RIO buses and "DIO " plus the source bus number for
        /// DIO. For example, DIO bus 2, drop 3, converted to drops [5, 7] gives "DIO 2 Drop 3"
        /// mapped to "5,7".
        /// </summary>
        private void UpdateConversionReport(ushort dropNumber, IList<int> targerDropNumbers, HwIOModuleDataConstants.BusCategory busCategory, ushort srcBusNumber)
        {
            var targerDropNumber = new StringBuilder();
            var i = 0;
            var busString = "EIO ";
            if (busCategory == HwIOModuleDataConstants.BusCategory.BusRIODIO)
            {
                busString = "EIO ";
            }

            if (busCategory == HwIOModuleDataConstants.BusCategory.RIOMx80bus || busCategory == HwIOModuleDataConstants.BusCategory.RIObus)
            {
                busString = "RIO ";
            }

            if (busCategory == HwIOModuleDataConstants.BusCategory.DIObus)
            {
                busString = "DIO " + srcBusNumber;
            }
            foreach (var num in targerDropNumbers)
            {
                if (i != 0)
                {
                    targerDropNumber.Append(",");
                }

                targerDropNumber.Append(num);
                i++;
            }

            this.UnityModel.HwMigrationReportRepository.AddSourceDropToTargetDropMapping(
                busString + " Drop " + dropNumber, targerDropNumber.ToString
                ());
        }

        /// <summary>
        /// Fills the CRA placeholders from the target drop number. "{ipAddress}" gets the drop
        /// number plus one, so drop 5 gives "6". The four hex and two ASCII placeholders take
        /// characters of the Helper results by index, so those results need at least four and two
        /// characters.
        /// </summary>
        private void UpdateCRAParameters(ref string dropXml, int dropNumber)
        {
            var dropNoHexa = Helper.Get4DigitHexaValueForNumber(dropNumber);
            var dropNoAsciiValue = Helper.Get2DigitAsciiValueForNumber(dropNumber);
            dropXml = dropXml.Replace("{ipAddress}", (dropNumber + 1).ToString());
            dropXml = dropXml.Replace("{dropNumber}", dropNumber.ToString());
            dropXml = dropXml.Replace("{dropNumberTens_low}", dropNoHexa[0].ToString());
            dropXml = dropXml.Replace("{dropNumberTens_high}", dropNoHexa[1].ToString());
            dropXml = dropXml.Replace("{dropNumberOnes_low}", dropNoHexa[2].ToString());
            dropXml = dropXml.Replace("{dropNumberOnes_high}", dropNoHexa[3].ToString());
            dropXml = dropXml.Replace("{dropNumberAscii_low}", dropNoAsciiValue[0].ToString());
            dropXml = dropXml.Replace("{dropNumberAscii_high}", dropNoAsciiValue[1].ToString());
        }

        /// <summary>
        /// Fills the drop number and bus number placeholders; the bus number written is the
        /// instance field set by SetEioBusNumber.
        /// </summary>
        private void UpdateTopoAddressParameters(ref string dropXml, int freeDropNumber, int eioBusNumber)
        {
            dropXml = dropXml.Replace("{dropNumber}", freeDropNumber.ToString());
            dropXml = dropXml.Replace("{eioBusNumber}", this.eioBusNumber.ToString());
        }

        /// <summary>
        /// Converts each source module of a rack into one or more X80 module nodes under the drop
        /// node. An unsupported module only reserves a slot and a report line. For every other
        /// module, each matching replacement entry is added X80ModuleCount times, and each copy
        /// gets its own target info, slot and topo address. The module's ST code, report line and
        /// alerts follow. A missing template file ends the loop for all remaining modules of the
        /// rack.
        /// </summary>
        private void ReplaceLegacyIoModulesWithX80InEio(IRack rack, XmlNode templateDropNode, int dropNumber, IDrop drop, string x80RackPartNum)
        {
            foreach (var module in rack.ModulesInRack)
            {
                module.ClearAllOutputDataForFreshConversion();
                var errorCode = new StringBuilder();
                var index = 0;
                if (UnityModel.IsModuleUnSupported(module.SrcModuleName, SharedConstants.ReplacementType.EioX80))
                {
                    this.ReserveTopoAddressForUnSupportedModule(module.SrcModuleName, module.SrcTopoAddress, dropNumber);
                    continue;
                }
                var templateName = this.GetTemplateFilePath(module.Family);
                if (!File.Exists(templateName))
                {
                    return;
                }

                var doc = new XmlDocument();
                doc.Load(templateName);
                // These three values carry the position in the source configuration across all
                // target modules made from one source module, so each copy continues where the
                // previous one stopped; they restart for each source module.
                byte wordIndex = 1;
                string selectedModuleName = string.Empty;
                var channelIndex = 0;
                var wordValueInBytes = new byte[2];
                var isNewX80ModuleAvailable =
                    this.X80ModuleSelector.CheckIsNewX80ModuleAvailable(module.SrcModuleName);
                // When a newer X80 module is known, only the entry whose name equals the module
                // chosen for the Unity version is kept; "No Replacement" drops every entry, so the
                // module gets no target.
                if (isNewX80ModuleAvailable)
                {
                    selectedModuleName = this.GetNewX80ModuleSupportedByUnity(module.SrcModuleName);
                }

                // For modules with several possible replacements, only entries that match the
                // choice recorded for this drop, rack and topo address are used.
                var isItModuleWithMultipleSelection =
                    this.CheckIsItModuleWithMultipleSelection(module.SrcModuleName, drop, rack);
                foreach (var x80IoModuleData in ValidateChecker.GetX80ReplacementModuleData(module.SrcModuleName))
                {
                    if (isItModuleWithMultipleSelection && !this.CheckDoesModuleMatchWithMultiChoiceSelection(drop, 
                            rack, module.SrcModuleName, module.SrcTopoAddress,
                        x80IoModuleData.X80ModuleName))
                    {
                        continue;
                    }

                    if (isNewX80ModuleAvailable && (selectedModuleName == "No Replacement" || x80IoModuleData.X80ModuleName != selectedModuleName))
                    {
                        continue; // we will iterate to next items in the x80IoModuleData
                    }
                    this.AddStatusBitUnSupportedDataToReport(module.SrcModuleName,
                        x80IoModuleData.X80ModuleName);
                    // errorCode collects the target name, the "AtTopoAddress" text and the address
                    // for each copy, joined by the localized "And" text from the second copy on.
                    for (var i = x80IoModuleData.X80ModuleCount; i > 0; i--)
                    {
                        if (index != 0)
                        {
                            var and = Resources.ResourceLoader.GetResource("And") as string;
                            errorCode.Append(" "+and + " ");
                        }

                        var modelName = x80IoModuleData.X80ModuleName;
                        var targetModuleInfo = module.CreateTargetModuleInfo(modelName);
                        // CopyTemplateDataToModelOfModule and, later, UpdateModelDataOfModule
                        // write to the last target info in the list, so both depend on
                        // AddTargetModule appending it at the end just before.
                        module.AddTargetModule(targetModuleInfo);
                        this.CopyTemplateDataToModelOfModule(x80IoModuleData, module);
                        var moduleXPath = this.GetModuleXpath(module.Family);
                        moduleXPath = moduleXPath.Replace("{ModuleName}", modelName.Trim());
                        // The XPath picks the partItem with the module name, and its parent
                        // moduleATS node is the template to copy. If it is missing, the conversion
                        // throws rather than produce a drop without the module.
                        var moduleNode = doc.SelectSingleNode(moduleXPath)?.ParentNode;
                        if (moduleNode == null)
                        {
                            throw new Exception("Conversion Failed. Unable to add the x80 module");
                        }

                        // The template node is cloned so the same template can serve each further
                        // copy unchanged.
                        var clonedModuleNode = moduleNode.Clone();
                        var createExtraModule =
                            this.UpdateSrcModuleConfiguredDataToTarget(module, clonedModuleNode,
                            ref wordIndex, ref wordValueInBytes, ref channelIndex);
                        this.UpdateAndAddChildNodeToDropNode(module, templateDropNode, clonedModuleNode,
                            dropNumber, x80RackPartNum);
                        // The analog alert uses the first target module's topo address even when
                        // several copies exist.
                        if (createExtraModule || Helper.CheckDoesModuleHasEnableDisableProperty(module.SrcModuleName))
                        {
                            this.AddConvErrorForAnalogModule(module,
                                module.TargetModuleInfolist[0].TargetTopoAddress);

                        }

                        var at = Resources.ResourceLoader.GetResource("AtTopoAddress") as string;
                        errorCode.Append(targetModuleInfo.TargetModuleName + " "+ at + " " +
                                         targetModuleInfo.TargetTopoAddress);
                        index++;
                    }
                }

                var modelReport = Resources.ResourceLoader.GetResource("SrcModuleToX80ModuleReportData") as string;
                var isStCodeNotGenerated = false;
                var isError = false;
                // Modules with linking code get their ST program generated and appended to the
                // drop's ST strings. Otherwise B846 and the listed ERT and EHC modules get their
                // own report text: B846 is marked as having no ST code but not as an error, and
                // the others as both. Any other module on this path keeps the default text with
                // both flags false.
                if (this.CheckDoesLinkingCodeNeedsToBeGenerated(module.SrcModuleName))
                {
                    this.hwDataMappingProgramGenerator.GenerateDataMappingProgramForModule(module);
                    this.UpdateStProgramSection(module);
                }
                else
                {
                    if (module.SrcModuleName.Equals("B846", StringComparison.InvariantCultureIgnoreCase))
                    {
                        modelReport = Resources.ResourceLoader.GetResource("B800NoLinkingCode") as string;
                        isStCodeNotGenerated = true;
                        isError = false;
                    }

                    if (module.SrcModuleName.Equals("140ERT85410", StringComparison.InvariantCultureIgnoreCase) ||
                        module.SrcModuleName.Equals("140ERT85420", StringComparison.InvariantCultureIgnoreCase)
                        || module.SrcModuleName.Equals("140EHC10500", StringComparison.InvariantCultureIgnoreCase) ||
                        module.SrcModuleName.Equals("140EHC20200", StringComparison.InvariantCultureIgnoreCase))
                    {
                        modelReport = Resources.ResourceLoader.GetResource("NoStCodeGeneratedInformation") as string;
                        isStCodeNotGenerated = true;
                        isError = true;
                    }
                }

                this.UpdateModuleReplacementReportData(modelReport, module.SrcModuleName,
                    module.SrcTopoAddress, errorCode.ToString(),
                    isError, isStCodeNotGenerated);
                this.AddGenericConfigurationCheckAlertMessage(module);
                this.AddBCDConfigurationOfModuleToReport(module);
                this.AddConvErrorForB800Modules(module.SrcModuleName);
            }
        }

        /// <summary>
        /// Adds one alert for the source modules "B817", "B804" and "B806", with the module name
        /// filled in; other modules are ignored, and so is a missing resource.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddConvErrorForB800Modules(string srcModuleName)
        {
            if (srcModuleName == "B817" || srcModuleName == "B804" || srcModuleName == "B806")
            {
                var message = Resources.ResourceLoader.GetResource("B800115VACMessage") as string;
               
                if (message != null)
                {
                    message = message.Replace("{SrcModuleName}", srcModuleName);
                    this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(message);
                }
            }
        }

        /// <summary>
        /// Some modules like B846,140ERT854,140EHC105,etc requires extra handling 
        /// so we need not generate linking (st code) in that case..
        /// For other modules, we can continue to generate linking code
        /// </summary>
        /// <param name="srcModuleName"></param>
        /// <returns></returns>
        private bool CheckDoesLinkingCodeNeedsToBeGenerated(string srcModuleName)
        {
            // The family test makes every module of a "Premium" project, or of an M580 application
            // fed by Premium input, return false whatever its name.
            if (this.UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium ||
                srcModuleName.Equals("B846", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140ERT85410", StringComparison.InvariantCultureIgnoreCase)
                || srcModuleName.Equals("140ERT85420", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140EHC10500", StringComparison.InvariantCultureIgnoreCase) ||
                srcModuleName.Equals("140EHC20200", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the selector which newer X80 module fits the configured Unity version.
        /// </summary>
        private string GetNewX80ModuleSupportedByUnity(string srcModuleName)
        {
            return this.X80ModuleSelector.GetX80ModuleWrtUnityVersion(srcModuleName, this.unityVersionNumber);
        }

        /// <summary>
        /// Alerts only for "140DDO88500", compared after upper-casing; it is called once for each
        /// replacement entry that passes the filters.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void AddStatusBitUnSupportedDataToReport(string srcModuleName, string targetModuleName)
        {
            if (srcModuleName.ToUpper() == "140DDO88500")
            {
                var message = Resources.ResourceLoader.GetResource("StatusCodeNotAvailable").ToString();
                message = message.Replace("{targetModuleName}", targetModuleName);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(message);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(message);
            }
        }

        /// <summary>
        /// Copies source configuration into the cloned node according to family and category.
        /// Discrete output and in/out modules return false right after mapping. Every other family
        /// and category, except analog output, falls through without mapping and returns false. For
        /// analog outputs of non-Premium sources, the word index is raised to at least 3 before
        /// mapping, and the mapper's answer says whether the extra-module alert is needed.
        /// </summary>
        private bool UpdateSrcModuleConfiguredDataToTarget(IModule module, XmlNode clonedModuleNode,
            ref byte wordIndex, ref byte[] wordValueInBytes, ref int channelIndex)
        {
            var createExtraModule = false;
            if (module.Family == HardwareReplacementConstants.ModuleFamily.Discrete)
            {
                if (module.Category == HardwareReplacementConstants.Category.Output ||
                    module.Category == HardwareReplacementConstants.Category.InOut)
                {
                    if (UnityModel.GetProjectFamily() == "Premium"
                        || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                    {
                        this.configurationDataMapping.
                            UpdateSrcModuleConfiguredDataFromPremiumToTargetDiscrete(module, clonedModuleNode);
                    }
                    else
                    {
                        this.configurationDataMapping.UpdateSrcModuleConfiguredDataToTargetDiscrete(
                            module,
                            clonedModuleNode, ref wordIndex, ref wordValueInBytes,
                            ref channelIndex);
                    }

                    return createExtraModule;
                }
            }

            if (module.Family == HardwareReplacementConstants.ModuleFamily.Analog &&
                module.Category == HardwareReplacementConstants.Category.Output)
            {
                if (UnityModel.GetProjectFamily() == "Premium"
                        || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    this.configurationDataMapping.
                        UpdateSrcModuleConfiguredDataFromPremiumToTargetAnalog(module, clonedModuleNode);
                }
                else
                {
                    if (wordIndex < 3)
                    {
                        wordIndex = 3;
                    }

                    createExtraModule =
                        this.configurationDataMapping.UpdateSrcModuleConfiguredDataToTargetAnalog(module,
                            clonedModuleNode, ref wordIndex);
                }
            }

            return createExtraModule;
        }

        /// <summary>
        /// Uses up a slot in the primary rack, or in the secondary rack when the primary has none
        /// free, so the unsupported module's position stays unused in the target drop. B881, B883
        /// and B885 then get a special message only. Other modules get a report line with the
        /// reserved topo address; for example, bus 2, drop 5, rack 0, slot 3 gives "\2.5\0.3\". The
        /// report key is chosen by part number.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ReserveTopoAddressForUnSupportedModule(string modulePartNumber, string srcTopoAddress,
            int x80dropNumber)
        {
            var rackPosition = 0;
            var slotNumber = 0;
            if (this.topoAddressHandler.GetNumberOfFreeSlotsInPrimaryRack() > 0)
            {
                slotNumber = this.topoAddressHandler.GetPrimaryRackFreeSlotNumber();
                this.topoAddressHandler.RemoveFreeSlotNumberFromPrimaryRack(slotNumber);
            }
            else
            {
                rackPosition = 1;
                slotNumber = this.topoAddressHandler.GetSecondaryRackFreeSlotNumber();
                this.topoAddressHandler.RemoveFreeSlotNumberFromSecondaryRack(slotNumber);
            }

            if (modulePartNumber == "B881" || modulePartNumber == "B883" || modulePartNumber == "B885")
            {
                var msg = Resources.ResourceLoader.GetResource("B800SpecialMessage") as string;
                msg = msg?.Replace("{Module Name}", modulePartNumber);
                msg = msg?.Replace("{topo address}", srcTopoAddress);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConvError(msg);
                this.UnityModel.HwMigrationReportRepository.AddHwMigrationConversionData(msg);
                return;
            }

            var topeAddress = "\\{eioBusNumber}.{dropNumber}\\{rackPosition}.{slotNumber}\\"
                .Replace("{eioBusNumber}", this.eioBusNumber.ToString());
            topeAddress = topeAddress.Replace("{dropNumber}", x80dropNumber.ToString());
            topeAddress = topeAddress.Replace("{rackPosition}", rackPosition.ToString());
            topeAddress = topeAddress.Replace("{slotNumber}", slotNumber.ToString());
            var modelReportKey = "UnSupportedModuleReportData";
            if (modulePartNumber == "140ESI06210")
            {
                modelReportKey = "UnsupportedInErioDrop";
            }

            if (modulePartNumber == "140EHC10500" || modulePartNumber == "140EHC20200" || modulePartNumber == "TSXCTY2A")
            {
                modelReportKey = "UnsupportedInErioDropForBmxRack";
            }
            this.UpdateModuleReplacementReportData(
                Resources.ResourceLoader.GetResource(modelReportKey) as string,
                modulePartNumber, srcTopoAddress, topeAddress,
                true, true);
        }

        /// <summary>
        /// Appends the module's ST text to the drop strings, each followed by a line break. Input
        /// modules feed only the input string, output modules only the output string, and any other
        /// category feeds both. A module with both texts empty adds nothing.
        /// </summary>
        private void UpdateStProgramSection(IModule module)
        {
            if (module.StInputProgram == string.Empty && module.StOutputProgram == string.Empty)
            {
                return;
            }
            if (module.Category == HardwareReplacementConstants.Category.Input)
            {
                this.inputStProgramOfDrop += module.StInputProgram + Environment.NewLine;
                return;
            }
            if (module.Category == HardwareReplacementConstants.Category.Output)
            {
                this.outputStProgramOfDrop += module.StOutputProgram + Environment.NewLine;
                return;
            }
            //module has both inputs and outputs, we need to add into both the strings.
            this.inputStProgramOfDrop += module.StInputProgram + Environment.NewLine;
            this.outputStProgramOfDrop += module.StOutputProgram + Environment.NewLine;
        }


        /// <summary>
        /// Requires at least one target info, because the last entry (count - 1) is written; it is
        /// called right after AddTargetModule.
        /// </summary>
        private void CopyTemplateDataToModelOfModule(X80IoModuleData x80IoModuleData, IModule module)
        {
            var count = module.TargetModuleInfolist.Count;
            module.TargetModuleInfolist[count - 1].SetChannelLength(x80IoModuleData.InChannelLength,
                HardwareReplacementConstants.Category.Input);
            module.TargetModuleInfolist[count - 1].SetChannelLength(x80IoModuleData.OutChannelLength,
                HardwareReplacementConstants.Category.Output);
            module.TargetModuleInfolist[count - 1].SetStartingDddtIndex(x80IoModuleData.DddtInStartingIndex,
                HardwareReplacementConstants.Category.Input);
            module.TargetModuleInfolist[count - 1].SetStartingDddtIndex(
                x80IoModuleData.DddtOutStartingIndex, HardwareReplacementConstants.Category.Output);
        }

        /// <summary>
        /// Places a module node. When the primary rack has no free slot, position 1 is used and the
        /// extension rack is created if needed; that rack must exist before
        /// AppendModuleToParentDropNode looks up the rack with that position.
        /// </summary>
        private void UpdateAndAddChildNodeToDropNode(IModule module, XmlNode templateDropNode, XmlNode x80moduleNode,
            int x80dropNumber, string x80RackPartNum)
        {
            var rackPosition = 0;
            if (this.topoAddressHandler.GetNumberOfFreeSlotsInPrimaryRack() == 0)
            {
                rackPosition = 1;
                this.CreateExtensionRack(templateDropNode, x80dropNumber, x80RackPartNum);
            }

            this.SetAttributesOfModuleAndModuleNode(module, x80moduleNode, rackPosition, x80dropNumber);
            this.AppendModuleToParentDropNode(templateDropNode, x80moduleNode, rackPosition);
        }

        /// <summary>
        /// The parent is the rackATS whose equipInfo position equals the rack position. The module
        /// node comes from another document, so it is imported into dropNodeXmlDocument first,
        /// because XmlNode.AppendChild rejects a node from a different document. If no rack
        /// matches, the module is left out of the XML without an error.
        /// </summary>
        private void AppendModuleToParentDropNode(XmlNode templateDropNode, XmlNode x80moduleNode, int rackPosition)
        {
            var parentXPath = ".//rackATS/equipInfo[@position='rackPosition']";
            parentXPath = parentXPath.Replace("rackPosition", rackPosition.ToString());
            var parentNode = templateDropNode?.SelectSingleNode(parentXPath)?.ParentNode;
            if (parentNode != null)
            {
                var importedNode = this.dropNodeXmlDocument.ImportNode(x80moduleNode, true);
                if (importedNode != null)
                {
                    parentNode.AppendChild(importedNode);
                }
            }
        }

        /// <summary>
        /// Takes the next free slot of the chosen rack and removes it from the pool. It then writes
        /// the topo address and slot position into equipInfo and fills the DDT instance name
        /// placeholders. With -1 as the slot, the node and the module's target info are left
        /// unchanged. The node must have equipInfo with topoAddress and position attributes, and a
        /// deviceDDT with implInstName.
        /// </summary>
        private void SetAttributesOfModuleAndModuleNode(IModule module, XmlNode x80moduleNode, int rackPosition,
            int x80dropNumber)
        {
            int slotNumberForNewModule;
            if (rackPosition == 0)
            {
                slotNumberForNewModule = this.topoAddressHandler.GetPrimaryRackFreeSlotNumber();
                this.topoAddressHandler.RemoveFreeSlotNumberFromPrimaryRack(slotNumberForNewModule);
            }
            else
            {
                slotNumberForNewModule = this.topoAddressHandler.GetSecondaryRackFreeSlotNumber();
                this.topoAddressHandler.RemoveFreeSlotNumberFromSecondaryRack(slotNumberForNewModule);
            }

            if (slotNumberForNewModule == -1)
            {
                return;
            }

            var topeAddress = "\\{eioBusNumber}.{dropNumber}\\{rackPosition}.{slotNumber}\\"
                .Replace("{eioBusNumber}", this.eioBusNumber.ToString());
            topeAddress = topeAddress.Replace("{dropNumber}", x80dropNumber.ToString());
            topeAddress = topeAddress.Replace("{rackPosition}", rackPosition.ToString());
            topeAddress = topeAddress.Replace("{slotNumber}", slotNumberForNewModule.ToString());
            if (x80moduleNode != null)
            {
                x80moduleNode.SelectSingleNode("./equipInfo").Attributes["topoAddress"].Value = topeAddress;
                x80moduleNode.SelectSingleNode("./equipInfo").Attributes["position"].Value =
                    slotNumberForNewModule.ToString();
                var dddtName = x80moduleNode.SelectSingleNode("./deviceDDT").Attributes["implInstName"].Value;
                dddtName = dddtName.Replace("{eioBusNumber}", eioBusNumber.ToString());
                dddtName = dddtName.Replace("{dropNumber}", x80dropNumber.ToString());
                dddtName = dddtName.Replace("{rackNumber}", rackPosition.ToString());
                dddtName = dddtName.Replace("{slotNumber}", slotNumberForNewModule.ToString());
                x80moduleNode.SelectSingleNode("./deviceDDT").Attributes["implInstName"].Value = dddtName;
                this.UpdateModelDataOfModule(module, dddtName, topeAddress);
            }
        }

        /// <summary>
        /// Writes to the last target info, which is the one created for the node just placed.
        /// </summary>
        private void UpdateModelDataOfModule(IModule module, string dddtName, string topoAddress)
        {
            var count = module.TargetModuleInfolist.Count;
            module.TargetModuleInfolist[count - 1].SetTargetModuleDeviceDDT(dddtName);
            module.TargetModuleInfolist[count - 1].SetTargetTopoAddress(topoAddress);
        }

        /// <summary>
        /// Adds the extension rack to the drop at most once: the "//rackATS" search covers the
        /// whole document, and finding two racks means it is already there. The rack template that
        /// matches the X80 rack part number gets its bus and drop numbers filled. It is parsed in a
        /// scratch document and imported into dropNodeXmlDocument before being appended. A missing
        /// file or rack template adds nothing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void CreateExtensionRack(XmlNode templateDropNode, int x80dropNumber, string x80RackPartNum)
        {
            var rackCount = templateDropNode.SelectNodes("//rackATS");
            if (rackCount == null || rackCount.Count == 2)
            {
                return;
            }

            var templateName =
                AppDomain.CurrentDomain.BaseDirectory + "\\Templates\\HwTemplates\\X80extensionrack.xml";
            if (!File.Exists(templateName))
            {
                return;
            }

            var templateContent = File.ReadAllText(templateName);
            var doc = new XmlDocument();
            doc.LoadXml(templateContent);
            var dropNode = doc.DocumentElement;
            if (dropNode != null)
            {
                var rackTemplateNode =
                    dropNode.SelectSingleNode("./rackATS/partItem[@partNumber = \"" + x80RackPartNum + "\"]");
                if (rackTemplateNode == null || rackTemplateNode.ParentNode == null)
                {
                    return;
                }

                var parentRackNode = rackTemplateNode.ParentNode.OuterXml;
                parentRackNode = parentRackNode.Replace("{eioBusNumber}", this.eioBusNumber.ToString());
                parentRackNode = parentRackNode.Replace("{dropNumber}", x80dropNumber.ToString());

                doc.LoadXml(parentRackNode);
                rackTemplateNode = doc.DocumentElement;
                if (rackTemplateNode != null)
                {
                    var importedNode = this.dropNodeXmlDocument.ImportNode(rackTemplateNode,
                    true);
                    if (importedNode != null)
                    {
                        templateDropNode.AppendChild(importedNode);
                    }
                }
            }
        }

        /// <summary>
        /// Expert modules share the discrete template file. Any other family gives an empty path,
        /// which File.Exists reports as missing, so the caller stops converting that rack's
        /// modules.
        /// </summary>
        private string GetTemplateFilePath(HardwareReplacementConstants.ModuleFamily family)
        {
            var filePath = string.Empty;
            switch (family)
            {
                case HardwareReplacementConstants.ModuleFamily.Analog:
                    filePath = AppDomain.CurrentDomain.BaseDirectory +
                               "\\Templates\\HwTemplates\\Analogmodules.xml";
                    break;
                case HardwareReplacementConstants.ModuleFamily.Discrete:
                case HardwareReplacementConstants.ModuleFamily.Expert:
                    filePath = AppDomain.CurrentDomain.BaseDirectory +
                               "\\Templates\\HwTemplates\\Discretemodules.xml";
                    break;
                case HardwareReplacementConstants.ModuleFamily.Counting:
                    filePath = AppDomain.CurrentDomain.BaseDirectory +
                               "\\Templates\\HwTemplates\\Countingmodules.xml";
                    break;
                default:
                    filePath = string.Empty;
                    break;
            }

            return filePath;
        }

        /// <summary>
        /// All the listed families use the same XPath, and the caller replaces "{ModuleName}" with
        /// the target name; any other family gives an empty string.
        /// </summary>
        private string GetModuleXpath(HardwareReplacementConstants.ModuleFamily family)
        {
            var xPath = string.Empty;
            switch (family)
            {
                case HardwareReplacementConstants.ModuleFamily.Analog:
                    xPath = "//moduleATS/partItem[@partNumber='{ModuleName}']";
                    break;
                case HardwareReplacementConstants.ModuleFamily.Discrete:
                case HardwareReplacementConstants.ModuleFamily.Expert:
                case HardwareReplacementConstants.ModuleFamily.Counting:
                    xPath = "//moduleATS/partItem[@partNumber='{ModuleName}']";
                    break;
                default:
                    xPath = string.Empty;
                    break;
            }

            return xPath;
        }

        #endregion

        /// <summary>
        /// Exposes the handler's list of free EIO drop numbers, which shrinks as
        /// CreateX80DropForEachLegacyRack takes numbers.
        /// </summary>
        public List<int> GetAvailableEioDrops()
        {
            return this.topoAddressHandler.AvailableFreeErioDropNumbers;
        }

        /// <summary>
        /// Hands a list of free drop numbers to the handler; CreateX80DropForEachLegacyRack draws
        /// from it when a rack needs a new drop number.
        /// </summary>
        public void SetAvailableEioDrops(List<int> eioFreeDropslist)
        {
            this.topoAddressHandler.SetAvailableEioDrops(eioFreeDropslist);
        }

        #region Setters & Getters

        /// <summary>
        /// Sets the bus number used in every topo address, DDT name and template filled after this
        /// call; output already built is not changed.
        /// </summary>
        public void SetEioBusNumber(int eioBusNumber)
        {
            this.eioBusNumber = eioBusNumber;
        }

        #endregion
    }
}
