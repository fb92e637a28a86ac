/*
 * Maps the topological I/O addresses of a legacy PLC project onto variables for its replacement
 * hardware and records every result in the public dictionaries of one instance.
 * GetVarInfoForDirectTopoAddr and HandleLocatedTopologicalAddrRefference follow the same path.
 * Each parses an address with GetTopoAddressValues, finds the bus, drop, rack and module in
 * UnityModel, and uses the replacement type of the drop (or of the rack, for Premium) to choose a
 * branch. EioQuantum drops keep a state RAM name. EioX80 and LocalX80 drops move the address onto
 * a channel of a target module and record alias data, output references and, for Momentum
 * conversions, the new channel address. The dictionaries grow across calls, so
 * UpdateModelWithNewVarsOfTopologicalAddress writes only what earlier lookups have registered.
 */
using static SOCInterfaces.SharedConstants;
using SOCUtility;
using SOCUtility.Constants;
using static SOCUtility.Constants.EnumConstants;
using SOCUtility.TopoogicalAddrHandling;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using UnityDataModelInterfaces;
using UnityDataModelInterfaces.Constants;
using static UnityDataModelInterfaces.Constants.HwIOModuleDataConstants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
namespace HwIoModulesConverter.TopologicalAddressHandling
{
    /// <summary>
    /// Results are cached per instance, so a repeated address resolves to its first variable only
    /// when the same instance handles both requests.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TopologicalAddrHandler
    {
        // To keep track of all variables generated against any topological address
        [ExcludeFromCodeCoverage]
        public Dictionary<string, TopoAddrVarInfo> TopoToVariableMapping { get; private set; } =
            new Dictionary<string, TopoAddrVarInfo>();

        // To keep track of vars generated against any topological address referred by state ram address
        [ExcludeFromCodeCoverage]
        public Dictionary<string, TopoAddrVarInfo> TopoToStateRamMapping { get; private set; } =
            new Dictionary<string, TopoAddrVarInfo>();

        // Key : Rack_Name__Module_name__Device_UDDT_Name ----> Value : Channel list which belongs the same level
        [ExcludeFromCodeCoverage]
        public Dictionary<string, List<AliasObjectData>> DDDTToAliasObjectMapping { get; private set; } =
            new Dictionary<string, List<AliasObjectData>>();

        // Key: topoaddress like %QW2.3.2.0.1.2  Value: DeviceDDTInstanceName.Channel (example % for Analog device type:MOD_1754_IA16.ANA_CH_OUT[2].ANA.VALUE)    
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> TopologicalAddressReferences { get; private set; } =
            new Dictionary<string, string>();

        //It contains the source topological ref to the newly generated channel and module DDT variable correspondence.
        [ExcludeFromCodeCoverage]
        public Dictionary<string, TopoAddrVarInfo> SourceTopoToTargetTopoMapping { get; private set; } =
            new Dictionary<string, TopoAddrVarInfo>();

        /// <summary>
        /// Every lookup of buses, drops, racks, located variables and project family goes through
        /// this model.
        /// </summary>
        private IUnityModel UnityModel;
        public TopologicalAddrHandler(IUnityModel unityModel)
        {
            // The model is stored as given; no call below checks it for null before using it.
            UnityModel = unityModel;
        }

        // This method returns topo variable info against direct topo address
        public TopoAddrVarInfo GetVarInfoForDirectTopoAddr(string directTopoAddr)
        {
            // Stays null on every path that finds no mapping. Because the catch below falls
            // through to the final return, an exception thrown after this is assigned still
            // returns the partly registered result.
            TopoAddrVarInfo topoAddrVarInfo = null;
            // A null address returns null without logging anything.
            if (directTopoAddr != null)
            {
                // The address is trimmed once here. The trimmed form is the key in every
                // dictionary filled below and is the text compared against located variables.
                directTopoAddr = directTopoAddr.Trim();
                try
                {
                    DirectTopoVariableNameGen directTopoVariableNameGen = new DirectTopoVariableNameGen();
                    // The generated name is upper-cased so the VarName search below matches names
                    // stored by earlier calls, which went through the same upper-casing.
                    string varName = directTopoVariableNameGen.GetVariableNameForDirectTopoAddress(
                        directTopoAddr, UnityModel.GetVariableInstancesData().UnityElmentaryVariables).ToUpper();
                    // TopoToVariableMapping is keyed by address but searched here by variable
                    // name, so any two addresses that yield the same generated name share one
                    // entry. The search is linear in the number of entries.
                    topoAddrVarInfo = GetTopoAddrVarInfo(varName, TopoToVariableMapping);

                    if (topoAddrVarInfo != null)
                    {
                        return topoAddrVarInfo;
                    }
                    else if (TopoToStateRamMapping.ContainsKey(directTopoAddr))
                    {
                        // Addresses in EioQuantum drops are cached under the trimmed address
                        // itself, not under a variable name.
                        return TopoToStateRamMapping[directTopoAddr];
                    }

                    // Malformed or unsupported address forms parse to null, and the method then
                    // returns null.
                    TopoAddressValues topoAddressValues = GetTopoAddressValues(directTopoAddr);
                    if (topoAddressValues == null)
                        return topoAddrVarInfo;

                    // EioQuantum keeps the legacy state RAM addressing. EioX80 and LocalX80 map
                    // the address onto a target module channel.
                    ReplacementType replacementType = GetReplacementType(topoAddressValues);

                    //Based on the replacement type of the drop, generate the topo variables info
                    if (checkIsDropMaintainedAsEioQuantum(replacementType))
                    {
                        // GetStateRamAddrForTopo checks the cache again and then builds a name.
                        // Only a non-null result is cached, so a failed address is recomputed on
                        // every call.
                        topoAddrVarInfo = GetStateRamAddrForTopo(directTopoAddr, topoAddressValues);
                        if (topoAddrVarInfo != null)
                        {
                            TopoToStateRamMapping.Add(directTopoAddr, topoAddrVarInfo);
                        }
                        return topoAddrVarInfo;
                    }
                    else if (checkIsDropReplacedToX80(replacementType))
                    {
                        // A bus, drop, rack or module slot that is missing from the model returns
                        // null.
                        IModule module = GetModule(directTopoAddr, topoAddressValues);
                        if (module == null)
                            return topoAddrVarInfo;

                        // GetTargetModule can change topoAddressValues.ChannelNumber while it
                        // steps through the target list. Every later use of ChannelNumber in this
                        // branch therefore sees the value that AdjustChannelNumber left, not the
                        // parsed one.
                        ITargetModuleInfo targetX80Module = GetTargetModule(module, topoAddressValues);
                        if (targetX80Module == null)
                            return topoAddrVarInfo;

                        bool isVariableNameExistForLocatedVar;
                        // An address already declared by a located variable keeps that variable's
                        // name. Its result is returned without any registration below; alias data
                        // for such addresses comes from HandleLocatedTopologicalAddrRefference
                        // instead.
                        string locatedVarName = GetVariableNameIfAnyLocatedVariableRefferedToSameAddr(directTopoAddr);
                        if (locatedVarName != string.Empty)
                        {
                            isVariableNameExistForLocatedVar = true;
                            varName = locatedVarName;
                        }
                        else
                        {
                            isVariableNameExistForLocatedVar = false;
                        }

                        // The data type depends on the address form as well as the target module's
                        // mapping type; see GetDataType.
                        string dataType = GetDataType(directTopoAddr, targetX80Module);
                        topoAddrVarInfo = new TopoAddrVarInfo(varName, targetX80Module.TargetModuleDeviceDDT, dataType,
                            topoAddressValues.ChannelNumber, module.Category, module.Family);

                        // Only generated names are registered. That registration is what lets the
                        // VarName search at the top return this same object on later calls.
                        if (isVariableNameExistForLocatedVar == false)
                        {
                            //Target module channel topologic addr computation to be handled here
                            if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.Momentum)
                            {
                                // Momentum conversions also record the address of the new channel
                                // on the target module, built from the adjusted channel number.
                                topoAddrVarInfo.SetTargetModuleTopologicNumberWithChannel(
                                    GetChannelTopologicAddress(targetX80Module, topoAddressValues, directTopoAddr));
                                // Dictionary.Add throws on a duplicate address. The catch then
                                // logs the error and returns the object built above, skipping
                                // TopoToVariableMapping and any alias handling.
                                SourceTopoToTargetTopoMapping.Add(directTopoAddr, topoAddrVarInfo);
                            }
                            // From here on, UpdateModelWithNewVarsOfTopologicalAddress will add
                            // this variable to the model.
                            TopoToVariableMapping.Add(directTopoAddr, topoAddrVarInfo);
                            // No alias is created for the Premium module-error, channel-error and
                            // array forms.
                            if (CheckIsAliasingRequired(directTopoAddr, UnityModel))
                            {
                                // Only discrete modules mapped to INT words are linked through
                                // state RAM. Analog modules, and discrete modules with any other
                                // mapping, get alias entries on the target device DDT.
                                if (module.Family != HardwareReplacementConstants.ModuleFamily.Discrete
                                    || module.MappingType != HardwareReplacementConstants.MappingType.INT)
                                {
                                    CaptureAliasObjectsOfDddt(varName, directTopoAddr, targetX80Module,
                                    topoAddressValues, module.Family, isVariableNameExistForLocatedVar);
                                }
                                else
                                {
                                    CopyStateRamAddressDataToTopoRefVariable(directTopoAddr, varName,
                                        topoAddressValues, module);
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are logged and never rethrown, so a caller cannot tell a failure
                    // from an unmapped address.
                    LogManager.WriteErrorLog(nameof(TopologicalAddrHandler), nameof(GetVarInfoForDirectTopoAddr), e);
                }
            }
            return topoAddrVarInfo;
        }

        private TopoAddrVarInfo GetTopoAddrVarInfo(string varName, Dictionary<string, TopoAddrVarInfo> topoToVariableMapping)
        {
           // On a dictionary, FirstOrDefault yields a default KeyValuePair when nothing matches.
           // Its Value is null, so a miss returns null instead of throwing.
           return topoToVariableMapping.FirstOrDefault(t => t.Value.VarName == varName).Value;
        }
        
        /// <summary>
        /// This method method gets the module of direct topo address
        /// </summary>
        /// <param name="directTopoAddress"> Direct topological address to process</param>
        /// <returns></returns>
        public IModule GetSourceModule(string directTopoAddress)
        {
            IModule module = null;
            // Resolves the module with no replacement-type check and no caching. Exceptions from
            // GetTopoAddressValues or GetModule are not caught here and reach the caller.
            TopoAddressValues topoAddressValues = GetTopoAddressValues(directTopoAddress);
            if (topoAddressValues != null)
            {
                module = GetModule(directTopoAddress, topoAddressValues);
            }
            return module;
        }

        private string GetDataType(string directTopoAddr, ITargetModuleInfo targetX80Module)
        {
            // The default is the name of the target module's mapping type, for example EBOOL for
            // bit-mapped targets or INT for word-mapped ones.
            string dataType = targetX80Module.MappingType.ToString(); //as bit mapped drop convert to bool
            string premiumTopoAddrArrayDatatype = "ARRAY[0..{length}] OF EBOOL";
            string premiumTopoAddrErrDatatype = "BOOL";


            // Premium module-error and channel-error addresses always become a single BOOL.
            if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(directTopoAddr, UnityModel)
                    || SOCUtility.Helper.IsTopoAddressMatchingWithPremiumChannelErr(directTopoAddr, UnityModel))
            {
                dataType = premiumTopoAddrErrDatatype;
            }
            else if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(directTopoAddr, UnityModel))
            {
                // The match takes the digits after the colon. For "%I1.2.0:16" it yields "16". The
                // dots in the pattern are unescaped, so any single character is accepted in those
                // positions.
                string temp = Regex.Match(directTopoAddr, @"(?<=(%I|%Q)\d+.\d+.\d+(.0)?:)\d+", RegexOptions.IgnoreCase).ToString();

                // With length 16 the type becomes "ARRAY[0..15] OF EBOOL". A missing, zero or
                // non-numeric length keeps the mapping-type default.
                if (temp != string.Empty && int.TryParse(temp, out int length) && length > 0)
                {
                    dataType = premiumTopoAddrArrayDatatype;
                    dataType = dataType.Replace("{length}", (length - 1).ToString()); //Array index starts from 0 to Length-1
                }
            }
            return dataType;
        }
        
        /// <summary>
        /// Returns false for exactly the three Premium forms that GetDataType gives dedicated
        /// types: module error, channel error and array. All other addresses return true.
        /// </summary>
        private bool CheckIsAliasingRequired(string directTopoAddr, IUnityModel unityModel)
        {
            if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(directTopoAddr, UnityModel)
                || SOCUtility.Helper.IsTopoAddressMatchingWithPremiumChannelErr(directTopoAddr, UnityModel)
                || SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(directTopoAddr, UnityModel))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Public entry for the state RAM name of an address. The cache is consulted first, but
        /// results are stored only by GetVarInfoForDirectTopoAddr.
        /// </summary>
        public TopoAddrVarInfo GetStateRamAddrForTopo(string directTopoAddr, TopoAddressValues topoAddressValues)
        {
            TopoAddrVarInfo topoAddrVarInfo = null;
            // The channel number is added as an offset, so channel 0, the first channel, maps to
            // the module's starting address.
            int channelNum = 0;
            ushort stateRamaAddress = 0;

            if (topoAddressValues == null)
                return null;

            if (TopoToStateRamMapping.ContainsKey(directTopoAddr))
            {
                return TopoToStateRamMapping[directTopoAddr];
            }

            if (topoAddressValues.ChannelNumber > 0)
                channelNum = topoAddressValues.ChannelNumber;

            // When the module cannot be found, the method returns null.
            IModule module = GetModule(directTopoAddr, topoAddressValues);
            if (module != null)
            {
                // Example: an input module with InStartingAddr 100 and channel 3 of type "%IW"
                // gives "%IW103".
                if (topoAddressValues.Category == HardwareReplacementConstants.Category.Input && module.InStartingAddr >= 0)
                {
                    // Convert.ToUInt16 throws OverflowException for a sum above 65535. That
                    // exception is not caught here.
                    stateRamaAddress = Convert.ToUInt16(module.InStartingAddr + channelNum);
                    topoAddrVarInfo = new TopoAddrVarInfo(topoAddressValues.TopoRefType + stateRamaAddress.ToString(), 
                        string.Empty, string.Empty, topoAddressValues.ChannelNumber, module.Category, module.Family);
                }

                // Outputs read from OpStartingAddr and change the reference type. For example,
                // "%QW" with OpStartingAddr 200 and channel 3 gives "%MW203".
                if (topoAddressValues.Category == HardwareReplacementConstants.Category.Output && module.OpStartingAddr >= 0)
                {
                    stateRamaAddress = Convert.ToUInt16(module.OpStartingAddr + channelNum);
                    topoAddrVarInfo = new TopoAddrVarInfo(GetOutputTopoRefEqvivalent(topoAddressValues.TopoRefType) +
                        stateRamaAddress.ToString(), string.Empty, string.Empty, topoAddressValues.ChannelNumber, 
                        module.Category, module.Family);
                }
            }
            // Null when the module is missing or the category is neither Input nor Output. Both
            // data type fields are left empty.
            return topoAddrVarInfo;
        }

        /// <summary>
        /// This method returns the output topo ref type counter part of a given topo ref type
        /// </summary>
        /// <param name="topoRefType">%q if direct addressing, %qw if located</param>
        /// <returns>%m for given %q, %mw for given %qw, if given is none of them returns the same topoRefType</returns>
        private string GetOutputTopoRefEqvivalent(string topoRefType)
        {
            if (topoRefType.Equals("%q", StringComparison.InvariantCultureIgnoreCase) ||
                topoRefType.Equals("%qw", StringComparison.InvariantCultureIgnoreCase))
            {
                // Both replacements run because the comparison above ignored case. "%q" becomes
                // "%m", "%QW" becomes "%MW" and "%qW" becomes "%mW".
                topoRefType = topoRefType.Replace("q", "m");
                topoRefType = topoRefType.Replace("Q", "M");
            }
            return topoRefType;
        }
        
        private bool checkIsDropMaintainedAsEioQuantum(ReplacementType replacementType)
        {
            return (replacementType == ReplacementType.EioQuantum);
        }

        private bool checkIsDropReplacedToX80(ReplacementType replacementType)
        {
            // EioX80 and LocalX80 are treated the same way. Every other type, including EioQuantum
            // and No_Replacement, returns false.
            if (replacementType == ReplacementType.EioX80
                || replacementType == ReplacementType.LocalX80)
            {
                return true;
            }
            return false;
        }

        //returns rename variable if any located variable refferred to same topo addr. if not return empty
        private string GetVariableNameIfAnyLocatedVariableRefferedToSameAddr(string directTopoAddr)
        {
            // An empty string means that no located variable refers to this address, and callers
            // test for exactly that value.
            string locatedVarName = string.Empty;
            // Keys are addresses as written in the source project and values are variable names;
            // an empty name marks a located variable that has no name of its own.
            Dictionary<string, string> locatedVariables = UnityModel.GetVariableInstancesData().LocatedvariablesOfTopoAddress;

            //this condition checking not required for complete and a subset of . on topo is represented in complete canonic form
            foreach (var eachTopoAddr in locatedVariables)
            {
                // First pass is an exact, case-insensitive match. Only the dictionary key is
                // trimmed, so callers pass an address that is already trimmed.
                if (eachTopoAddr.Key.Trim().ToUpper() == directTopoAddr.ToUpper())
                {
                    locatedVarName = eachTopoAddr.Value;
                    break;
                }
            }

            /*This code handles the scenario when located variable is refering to import without . and 
              we get here complete topo form means direct addressing is refering to complete topo form   */
            if (locatedVarName == string.Empty)
            {
                foreach (var eachTopoAddr in locatedVariables)
                {
                    if ((eachTopoAddr.Key.Trim().ToUpper() + ".0") == directTopoAddr.ToUpper())
                    {
                        locatedVarName = eachTopoAddr.Value;
                        break;
                    }
                }
            }

            /*This code handles the scenario when located variable is refering to import with . and 
              we get here complete topo form means direct addressing is refering to without end. which
              means here we have to add .0 with direct addressing topo*/
            if (locatedVarName == string.Empty)
            {
                foreach (var eachTopoAddr in locatedVariables)
                {
                    string directTopoAddrAppended = directTopoAddr.ToUpper() + ".0";
                    if (eachTopoAddr.Key.Trim().ToUpper() == directTopoAddrAppended)
                    {
                        locatedVarName = eachTopoAddr.Value;
                        break;
                    }
                }
            }
            // Within each pass the first match in dictionary enumeration order wins.
            return locatedVarName;
        }

        //fetches replacement type based on busNum, dropNum and rackNum of the topo address
        private ReplacementType GetReplacementType(TopoAddressValues topoAddressValues)
        {
            IBus bus = null;
            // A model with no PLC leaves the bus null, and the method then returns No_Replacement.
            Dictionary<BusCategory, List<IBus>> busesInPlc = UnityModel.Plc?.BusesInPlc;
            if (busesInPlc != null)
            {
                // Every bus category is searched, and a bus is matched by its number.
                foreach (var eachBusCategory in busesInPlc)
                {
                    foreach (var eachBus in eachBusCategory.Value)
                    {
                        if (eachBus.BusNumber == topoAddressValues.BusNum)
                        {
                            bus = eachBus;                                             //bus put variable
                            break;
                        }
                    }
                }
            }

            if (bus != null && bus.DropsInBus.ContainsKey(topoAddressValues.DropNum))
            {
                // Premium replacement is decided per rack, and other families per drop. A missing
                // bus, drop or rack gives No_Replacement, which neither branch in the callers
                // handles.
                if (UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    // Racks are matched by position. If no rack sits at that position, the method
                    // falls through to No_Replacement.
                    IRack curRack = bus.DropsInBus[topoAddressValues.DropNum].RacksInDrop.Where(r => r.Position == topoAddressValues.RackNum).FirstOrDefault();
                    if (curRack != null)
                    {
                        return curRack.ReplacementType;
                    }
                }
                else
                {
                    // Outside Premium, every rack in the drop shares the drop's replacement type.
                    return bus.DropsInBus[topoAddressValues.DropNum].ReplacementType;
                }
            }
            return ReplacementType.No_Replacement;
        }

        //Handles the linking of located variables created for direct topo addr
        public void HandleLocatedTopologicalAddrRefference()
        {
            try
            {
                // M340 input projects get no linking of located variables at all.
                if (UnityModel.IsM340ApplicationAsInput)
                {
                    return;
                }

                string boolType = "BOOL";
                string intType = "INT";
                // Helper INT variable "i" is added to the model for the Premium array form, which
                // needs it for its calculation.
                string helperVariableName = "i";

                // Each located variable is handled independently, and the inner try keeps one
                // failure from stopping the rest.
                foreach (var eachLocatedVarAndAddr in UnityModel.GetVariableInstancesData().LocatedvariablesOfTopoAddress)
                {
                    try
                    {
                        bool isAddressedBeforeInDirectTopo = false;
                        string topoAddress = eachLocatedVarAndAddr.Key;
                        string variableName = eachLocatedVarAndAddr.Value;

                        // GetVarInfoForDirectTopoAddr may register this address and its alias data
                        // by itself. The flag set below prevents aliasing it a second time.
                        if (variableName == string.Empty) //Complex topo scenario; there may be located variables created with name (%M47)
                        {
                            TopoAddrVarInfo topoAddrInfo = GetVarInfoForDirectTopoAddr(topoAddress);
                            if (topoAddrInfo != null)
                            {
                                variableName = topoAddrInfo.VarName;
                            }
                            // The flag is set even when the lookup fails. In that case the name
                            // stays empty and the filter below skips the entry.
                            isAddressedBeforeInDirectTopo = true;
                        }

                        TopoAddressValues topoAddressValues = GetTopoAddressValues(topoAddress);

                        // Only addresses that parse, have a name and sit in an X80-replaced drop
                        // or rack go on.
                        if (topoAddressValues != null
                            && variableName != string.Empty
                            && checkIsDropReplacedToX80(GetReplacementType(topoAddressValues)))
                        {
                            IModule module = GetModule(topoAddress, topoAddressValues);

                            if (module != null)
                            {
                                // As in GetVarInfoForDirectTopoAddr, this can change the channel
                                // number held in topoAddressValues.
                                ITargetModuleInfo targetX80Module = GetTargetModule(module, topoAddressValues);
                                if (targetX80Module != null)
                                {
                                    #region LocalizedWarning
                                    // ST linking code and Momentum channel addresses are produced
                                    // only when the project is Premium or an M580 input that is
                                    // Premium only.
                                    if (UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                                    {
                                        // The root drop is the first drop of the first bus in the
                                        // category. The indexer throws if that category is missing,
                                        // and the catch then skips only this located variable.
                                        IDrop rootDrop = (UnityModel.IsM580ApplicationAsInputOnlyPremium) ? UnityModel?.Plc?.BusesInPlc[BusCategory.XBusM580][0]?.DropsInBus[0]
                                            : UnityModel.Plc?.BusesInPlc[BusCategory.XBus][0]?.DropsInBus[0];

                                        // The data type is always BOOL here, unlike
                                        // GetVarInfoForDirectTopoAddr, which uses GetDataType.
                                        TopoAddrVarInfo topoAddrVarInfo = new TopoAddrVarInfo(variableName,
                                                            targetX80Module.TargetModuleDeviceDDT, boolType,
                                                            topoAddressValues.ChannelNumber, module.Category, module.Family);

                                        // The source module is looked up again from the raw
                                        // address. That lookup parses a fresh copy, so it is not
                                        // affected by the channel adjustment made above.
                                        DirectTopoAddressProgramGenerator.GenerateStLinkingCodeForTopoAddrWithArrayAndWithError(topoAddress, topoAddrVarInfo, UnityModel, rootDrop, GetSourceModule(topoAddress));
                                    
                                        if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(topoAddress, UnityModel))
                                        {
                                            UnityModel.AddHelperVariables(helperVariableName, intType); //Helper for calculation
                                        }

                                        // Momentum channel addresses are recorded only when this
                                        // Premium branch was also entered.
                                        if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.Momentum)
                                        {
                                            topoAddrVarInfo.SetTargetModuleTopologicNumberWithChannel(
                                                GetChannelTopologicAddress(targetX80Module, topoAddressValues, topoAddress));

                                            // Add throws if this address was already registered by
                                            // GetVarInfoForDirectTopoAddr. That exception skips only
                                            // this located variable.
                                            SourceTopoToTargetTopoMapping.Add(topoAddress, topoAddrVarInfo);
                                        }
                                    }
                                    #endregion LocalizedWarning
                                    //Alias does not require in Premium error and Premium complete topo address array messages
                                    if (CheckIsAliasingRequired(topoAddress, UnityModel) && !isAddressedBeforeInDirectTopo)
                                    {
                                        // locatedVariable is passed as true so the alias data
                                        // marks the entry as a located variable.
                                        if (module.Family != HardwareReplacementConstants.ModuleFamily.Discrete
                                            || module.MappingType != HardwareReplacementConstants.MappingType.INT)
                                        {
                                            CaptureAliasObjectsOfDddt(variableName, topoAddress, targetX80Module,
                                                topoAddressValues, module.Family, true);
                                        }
                                        else
                                        {
                                            CopyStateRamAddressDataToTopoRefVariable(topoAddress, variableName,
                                                topoAddressValues, module);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the failure of this located variable and continues with the next
                        // one.
                        LogManager.WriteErrorLog(nameof(TopologicalAddrHandler), nameof(HandleLocatedTopologicalAddrRefference), ex);
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the loop body, such as reading the located-variable
                // list.
                LogManager.WriteErrorLog(nameof(TopologicalAddrHandler), nameof(HandleLocatedTopologicalAddrRefference), e);
            }
        }

        /// <summary>
        /// This method copies state ram address of a drop for discrete drop with Direct Topo or located variable with Topo address
        /// </summary>
        /// <param name="directTopoAddr">Input string representing the topological address</param>
        /// <param name="varName">Variable name of the topo address variable</param>
        /// <param name="topoAddressValues">Topo components of given topological address</param>
        /// <param name="module">module of a given direct topo address</param>
        [ExcludeFromCodeCoverage]
        private void CopyStateRamAddressDataToTopoRefVariable(string directTopoAddr, string varName, TopoAddressValues topoAddressValues, IModule module)
        {
            try
            {
                // Stays empty unless the address is a word reference with a word number. An empty
                // value means no link is created.
                string stateRamAddress = string.Empty;
                string topoRefType = "%IW";
                string stateRamType = "%IW";
                // Inputs read and write input words, starting from InStartingAddr.
                uint opStartingAddress = module.InStartingAddr;
                // Outputs are recognised as %QW and written to %MW words, starting from
                // OpStartingAddr.
                if (topoAddressValues.Category == HardwareReplacementConstants.Category.Output)
                {
                    topoRefType = "%QW";
                    stateRamType = "%MW";
                    opStartingAddress = module.OpStartingAddr;
                }

                // Bit forms such as "%Q0.3.2" do not start with the word prefix and are skipped.
                if (directTopoAddr.Trim().ToUpper().StartsWith(topoRefType))
                {
                    // The word number comes from the extra seventh part of the parsed address,
                    // when one is present.
                    string discreteWordAsChannelAddition = topoAddressValues.DiscreteWordRefNumber;
                    if (discreteWordAsChannelAddition != string.Empty)
                    {
                        // The word number counts from 1. Word "3" on an output module with
                        // OpStartingAddr 200 gives "%MW202". Convert.ToUInt32 throws on
                        // non-numeric text, and the catch below logs it.
                        uint channelRef = Convert.ToUInt32(discreteWordAsChannelAddition);
                        uint stateRamWordAddress = opStartingAddress + (channelRef - 1);
                        stateRamAddress = stateRamType.ToString() + stateRamWordAddress.ToString();
                    }
                }

                // Create Link to Target IODDT , add information to drop about Word to channel link from app to state ram
                if (stateRamAddress != string.Empty)
                {
                    // The link is stored on the drop model, not in this class.
                    AddModuleTopologicalAddrRefToDrop(directTopoAddr, varName, topoAddressValues, stateRamAddress);
                }
            }
            catch (Exception e)
            {
                LogManager.WriteErrorLog(nameof(TopologicalAddrHandler), nameof(CopyStateRamAddressDataToTopoRefVariable), e);
            }
        }

        [ExcludeFromCodeCoverage]
        private void AddModuleTopologicalAddrRefToDrop(string directTopoAddr, string varName, TopoAddressValues topoAddressValues, string stateRamAddress)
        {
            // The same bus search as GetReplacementType. The method does nothing if the bus or
            // drop is missing.
            IBus bus = null;
            Dictionary<BusCategory, List<IBus>> busesInPlc = UnityModel.Plc?.BusesInPlc;
            if (busesInPlc != null)
            {
                foreach (KeyValuePair<BusCategory, List<IBus>> eachBusCategory in busesInPlc)
                {
                    foreach (IBus eachBus in eachBusCategory.Value)
                    {
                        if (eachBus.BusNumber == topoAddressValues.BusNum)
                        {
                            bus = eachBus;                                             //bus put variable
                            break;
                        }
                    }
                }
            }

            if (bus != null && bus.DropsInBus.ContainsKey(topoAddressValues.DropNum))
            {
                // The drop receives the source address, the variable name, the category and the
                // computed state RAM word.
                bus.DropsInBus[topoAddressValues.DropNum].CreateTopoAddrToStateRamlinking(
                    directTopoAddr, varName, topoAddressValues.Category, stateRamAddress);
            }
        }

        private void CaptureAliasObjectsOfDddt(string varName, string directTopoAddress, ITargetModuleInfo targetX80Module,
            TopoAddressValues topoAddressValues, HardwareReplacementConstants.ModuleFamily family, bool locatedVariable)
        {
            // The channel address on the target module is filled only for PremiumToM340Unity
            // conversions and is empty otherwise.
            string premiumBridgeTopoAddress = string.Empty;
            if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                premiumBridgeTopoAddress = GetChannelTopologicAddress(targetX80Module, topoAddressValues, directTopoAddress);
            }

            //capture aliase data
            if (!DDDTToAliasObjectMapping.ContainsKey(targetX80Module.TargetModuleDeviceDDT))
            {
                // Alias entries are grouped under the target module's device DDT name. Each call
                // appends one entry, and a repeated channel is not filtered out.
                DDDTToAliasObjectMapping.Add(targetX80Module.TargetModuleDeviceDDT,
                       new List<AliasObjectData>() { new AliasObjectData(targetX80Module.Category, topoAddressValues.ChannelNumber,
                           varName, directTopoAddress, family, locatedVariable, premiumBridgeTopoAddress) });
            }
            else
            {
                DDDTToAliasObjectMapping[targetX80Module.TargetModuleDeviceDDT].Add(new AliasObjectData(targetX80Module.Category,
                    topoAddressValues.ChannelNumber, varName, directTopoAddress, family, locatedVariable, premiumBridgeTopoAddress));
            }

            // Only outputs also get a reference from their target channel back to their state RAM
            // word.
            if (topoAddressValues.Category == HardwareReplacementConstants.Category.Output)
            {
                AddToTopologicalAddressReferences(directTopoAddress, topoAddressValues, family,
                    targetX80Module.TargetModuleDeviceDDT, targetX80Module.TargetTopoAddress);
            }
        }

        //This function will return new topological address of newly generated channel
        [ExcludeFromCodeCoverage]
        private string GetChannelTopologicAddress(ITargetModuleInfo targetX80Module, TopoAddressValues topoAddressValues, string sourceDirectTopoAddr)
        {
            // The prefix depends on whether the target is an input or output and on its EBOOL or
            // INT mapping.
            string targetModuleTopoNum = string.Empty;
            if (sourceDirectTopoAddr.ToUpper().Contains(".ERR"))
            {
                targetModuleTopoNum = "%I";
            }
            else if (targetX80Module.Category == HardwareReplacementConstants.Category.Input &&
                targetX80Module.MappingType == HardwareReplacementConstants.MappingType.EBOOL)
            {
                targetModuleTopoNum = "%I";
            }
            else if (targetX80Module.Category == HardwareReplacementConstants.Category.Input &&
                targetX80Module.MappingType == HardwareReplacementConstants.MappingType.INT)
            {
                targetModuleTopoNum = "%IW";
            }
            else if (targetX80Module.Category == HardwareReplacementConstants.Category.Output &&
                targetX80Module.MappingType == HardwareReplacementConstants.MappingType.EBOOL)
            {
                targetModuleTopoNum = "%Q";
            }
            else if (targetX80Module.Category == HardwareReplacementConstants.Category.Output &&
                targetX80Module.MappingType == HardwareReplacementConstants.MappingType.INT)
            {
                targetModuleTopoNum = "%QW";
            }
            else
            {
                // An unhandled combination is logged only, and the result then has no prefix.
                LogManager.WriteMessage(string.Format("Unhandled Category and MappingType : {0}, {1}",
                    targetX80Module.Category, targetX80Module.MappingType));
            }

            targetModuleTopoNum = targetModuleTopoNum + targetX80Module.TargetTopoAddress.Substring(
                targetX80Module.TargetTopoAddress.LastIndexOf('\\') + 1) + '.' + topoAddressValues.ChannelNumber;
            return targetModuleTopoNum;
        }

        private void AddToTopologicalAddressReferences(string directTopoAddr, TopoAddressValues topoAddressValues,
            HardwareReplacementConstants.ModuleFamily family, string targetModuleDeviceDDT, string targetTopoAddress)
        {
            // A null parse result means there is nothing to record.
            if (topoAddressValues == null)
                return;

            // The address is parsed again, so the state RAM offset uses the unadjusted channel
            // number, while the key below uses the channel number of the target module.
            TopoAddrVarInfo stateRamVarInfo = GetStateRamAddrForTopo(directTopoAddr, GetTopoAddressValues(directTopoAddr));
            string directTopoAddrStateRam = string.Empty;
            if (stateRamVarInfo != null)
            {
                // Upper case, for example "%MW203". This string is the value stored in the
                // dictionary.
                directTopoAddrStateRam = stateRamVarInfo.VarName.ToUpper();
            }

            // No reference is stored when the module has no state RAM name for this address.
            if (directTopoAddrStateRam != string.Empty)
            {
                string val = targetModuleDeviceDDT;
                string topoAddr = string.Empty;
                bool isPremium = SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.PremiumToM340Unity;

                // For a device DDT "MOD_X" and channel 2, analog gives
                // "MOD_X.ANA_CH_OUT[2].ANA.VALUE" and discrete gives "MOD_X.DIS_CH_OUT[2].VALUE".
                // Any other family keeps only the DDT name.
                if (family == HardwareReplacementConstants.ModuleFamily.Analog)
                {
                    topoAddr = "%QW";
                    val = val + ".ANA_CH_OUT[{channelNum}].ANA.VALUE";
                }

                if (family == HardwareReplacementConstants.ModuleFamily.Discrete)
                {
                    topoAddr = "%Q";
                    val = val + ".DIS_CH_OUT[{channelNum}].VALUE";
                }

                val = val.Replace("{channelNum}", topoAddressValues.ChannelNumber.ToString());

                if (isPremium)
                {
                    topoAddr = topoAddr + targetTopoAddress.Substring(
                        targetTopoAddress.LastIndexOf('\\') + 1) + '.' + topoAddressValues.ChannelNumber;
                    val = topoAddr;
                }

                // The first registration of a key wins, and later duplicates are ignored.
                if (!TopologicalAddressReferences.ContainsKey(val))
                {
                    TopologicalAddressReferences.Add(val, directTopoAddrStateRam);
                }
            }
        }

        private IModule GetModule(string directTopoAddr, TopoAddressValues topoAddressValues)
        {
            // The lookup runs bus, then drop, then rack, then module, and returns null as soon as
            // one level is missing.
            Dictionary<BusCategory, List<IBus>> busesInPlc = UnityModel.Plc.BusesInPlc;
            IBus bus = null;
            IModule module = null;

            foreach (KeyValuePair<BusCategory, List<IBus>> eachBusCategory in busesInPlc)
            {
                foreach (IBus eachBus in eachBusCategory.Value)
                {
                    if (eachBus.BusNumber == topoAddressValues.BusNum)
                    {
                        bus = eachBus;    //bus put variable
                        break;
                    }
                }
            }

            if (bus == null)
                return module;

            if (!bus.DropsInBus.ContainsKey(topoAddressValues.DropNum))
                return module;

            IDrop drop = bus.DropsInBus[topoAddressValues.DropNum];
            if (drop == null)
                return module;

            // Racks are matched by position. A drop with no rack list yields null.
            IRack rack = drop.RacksInDrop?.Where(r => r.Position == topoAddressValues.RackNum).FirstOrDefault();
            if (rack == null)
                return module;

            // For slots 8 and above the module is searched on the rack's auxiliary rack, when one
            // exists. Otherwise the main rack is used.
            if (CheckDoesModuleBelongsToAuxillaryRack(topoAddressValues.ModuleSlotNum))
            {
                if (rack.AuxillaryRack != null)
                {
                    rack = rack.AuxillaryRack;
                }
            }

            // The slot number is not rebased for the auxiliary rack, so modules there are matched
            // by their full position.
            IModule curModule = rack.ModulesInRack?.Where(m => m.Position == topoAddressValues.ModuleSlotNum).FirstOrDefault();

            if (curModule != null)
            {
                module = curModule;
            }
            return module;
        }

        private bool CheckDoesModuleBelongsToAuxillaryRack(UInt16 moduleSlotNum)
        {
            // Slots 8 and above are treated as belonging to the auxiliary rack.
            if (moduleSlotNum >= 8) // module 8, 9, 10, 11  belong to auxillary rack
                return true;
            return false;
        }

        private ITargetModuleInfo GetTargetModule(IModule module, TopoAddressValues topoAddressValues)
        {
            ITargetModuleInfo targetX80Module = null;
            // Target modules are tried in list order. The first one whose channel count for the
            // module's category exceeds the current channel number is chosen.
            foreach (ITargetModuleInfo eachTargetX80Module in module.TargetModuleInfolist)
            {
                if (module.Category == HardwareReplacementConstants.Category.Input)
                {
                    if (eachTargetX80Module.InChannelLength > topoAddressValues.ChannelNumber)
                    {
                        targetX80Module = eachTargetX80Module;
                        break;
                    }
                    else
                    {
                        // Each target that is too small passes its channel count to
                        // AdjustChannelNumber, which changes the caller's TopoAddressValues in
                        // place before the next target is compared.
                        topoAddressValues.AdjustChannelNumber(eachTargetX80Module.InChannelLength);
                    }
                }

                if (module.Category == HardwareReplacementConstants.Category.Output)
                {
                    if (eachTargetX80Module.OpChannelLength > topoAddressValues.ChannelNumber)
                    {
                        targetX80Module = eachTargetX80Module;
                        break;
                    }
                    else
                    {
                        topoAddressValues.AdjustChannelNumber(eachTargetX80Module.OpChannelLength);
                    }
                }
            }
            // Null when no target fits or when the category is neither Input nor Output. The
            // channel number may already have been adjusted by then.
            return targetX80Module;
        }

        public TopoAddressValues GetTopoAddressValues(string directTopoAddr)
        {
            // A space, a dot and a backslash all separate parts, and empty parts are dropped.
            string[] topoSeperators = new string[] { " ", ".", "\\" };
            int topoAddrMinComponents = 3;
            int topoAddrMaxComponents = 4;
            string localBusNum = "1";
            string premiumModErrorChannel = "0";
            string channelNumber = "0";
            int varNameIndex = 0;

            List<string> topoAddrComponents = new List<string>();
            if (directTopoAddr != null)
            {
                topoAddrComponents.AddRange(directTopoAddr.Split(topoSeperators, StringSplitOptions.RemoveEmptyEntries));
                // Premium uses "0" as the drop number that is inserted for short forms; other
                // families use "1".
                if (UnityModel.GetProjectFamily() == "Premium" || UnityModel.IsM580ApplicationAsInputOnlyPremium)
                {
                    //Premium topo address has Bus with respect to drop hence we should not consider local bus number
                    //i.e Premium : (%IW0.0.0.0.0.7)  and MOMENTUM : (%IW1.0.0.0.0.7)
                    localBusNum = 0.ToString();

                    // A trailing "3:16" becomes "3". The length after the colon is read separately
                    // by GetDataType.
                    if (topoAddrComponents.Count > 0 && topoAddrComponents[topoAddrComponents.Count - 1].Contains(":"))
                    {
                        int lastIndex = topoAddrComponents.Count - 1;
                        string currValue = Regex.Match(topoAddrComponents[lastIndex], @"\d+(?=:\d+)", RegexOptions.IgnoreCase).ToString();
                        topoAddrComponents[lastIndex] = currValue;
                    }

                    //We should only consider %M340TopoAddr.0 and not %M340TopoAddr.1 OR not errMessage (.ERR)
                    if (topoAddrComponents.Count == topoAddrMaxComponents && topoAddrComponents[(topoAddrComponents.Count - 1)] != premiumModErrorChannel
                        && !topoAddrComponents[(topoAddrComponents.Count - 1)].Equals("ERR", StringComparison.OrdinalIgnoreCase))
                    {
                        return null;
                    }
                }

                // Short forms get their reference type, bus and drop prepended. On Premium,
                // "%I0.3.2" becomes "%I0", "3", "2" and then "%I", bus, "0", "0", "3", "2", where
                // the bus number comes from GetLocalBusNumber.
                if (topoAddrComponents.Count == topoAddrMinComponents || topoAddrComponents.Count == topoAddrMaxComponents)
                {
                    string moduleNumWithTopoRef = topoAddrComponents[varNameIndex];
                    string moduleNum = Regex.Match(moduleNumWithTopoRef, @"(?<=%IW|%I|%QW|%Q)\d+", RegexOptions.IgnoreCase).ToString();
                    string topoRef = Regex.Match(moduleNumWithTopoRef, @"%IW|%I|%QW|%Q(?=\d+)", RegexOptions.IgnoreCase).ToString();
                    topoAddrComponents[varNameIndex] = moduleNum;

                    // Without a local bus nothing is inserted, the list keeps three or four parts,
                    // and the check below returns null.
                    int busNum = GetLocalBusNumber();
                    if (busNum != -1) //-1 if no local bus number
                    {
                        topoAddrComponents.Insert(0, topoRef);  //topoRef to be inserted at first of list
                        topoAddrComponents.Insert(1, busNum.ToString());   // local bus number // may be 0 or 1 as configured
                        topoAddrComponents.Insert(2, localBusNum);   //Drop number 0
                    }
                }

                // At least six non-empty parts are needed. Fewer parts mean an invalid address.
                if (topoAddrComponents.Count > 5)
                {
                    if (topoAddrComponents[0] == string.Empty || topoAddrComponents[1] == string.Empty || topoAddrComponents[2] == string.Empty
                       || topoAddrComponents[3] == string.Empty || topoAddrComponents[4] == string.Empty || topoAddrComponents[5] == string.Empty)
                    {
                        return null;
                    }
                }
                else
                    return null; //Invalid topo address

                // Premium module-error addresses always use channel 0.
                if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(directTopoAddr, UnityModel))
                {
                    topoAddrComponents[5] = premiumModErrorChannel;
                }
            } //topo component list count should be more than (topoSeperators +1) 

            // The numeric parts at indexes 1 to 5 go to the constructor in that order, with the
            // reference type and an optional seventh part after them. Convert.ToUInt16 throws for
            // text that is not a number or is outside 0 to 65535.
            return new TopoAddressValues(Convert.ToUInt16(topoAddrComponents[1]), Convert.ToUInt16(topoAddrComponents[2]),
                Convert.ToUInt16(topoAddrComponents[3]), Convert.ToUInt16(topoAddrComponents[4]), Convert.ToUInt16(topoAddrComponents[5]),
                topoAddrComponents[0], (topoAddrComponents.Count >= 7) ? topoAddrComponents[6] : string.Empty,
                UnityModel.GetProjectFamily(), UnityModel.IsM580ApplicationAsInputOnlyPremium);
        }

        //returns bus number of local rack
        //returns -1 if there is no local rack
        private int GetLocalBusNumber()
        {
            // The family selects which bus category holds the local rack.
            BusCategory busCategory = BusCategory.Unknown;
            if (UnityModel.GetProjectFamily() == "Premium")
            {
                busCategory = BusCategory.XBus;
            }
            else if (UnityModel.GetProjectFamily() == "M580")
            {
                busCategory = BusCategory.XBusM580;
            }

            // If the family is neither Premium nor M580, BusCategory.Unknown is looked up, which
            // normally returns -1.
            if (UnityModel.Plc.BusesInPlc.TryGetValue(busCategory, out List<IBus> busList) && busList?.Count > 0)
            {
                // The first bus in that category is taken as the local bus.
                return busList[0].BusNumber;
            }
            return -1;
        }

        //This method updates model with all information related to all variables created for mapped topological addresses
        public void UpdateModelWithNewVarsOfTopologicalAddress()
        {
            // Only entries already present in TopoToVariableMapping are added, so this is
            // meaningful after the lookups have run.
            foreach (var eachTopoInfo in TopoToVariableMapping)
            {
                //the simulation tree has information only for input topolical ref
                string topoAddress = string.Empty;

                //the topological ref has information in the variable refdesignation; only for output topological ref
                string refDesignation = "[" + eachTopoInfo.Key + "]";
                // For other conversion types, the address is passed as a bracketed reference
                // designation with no topological address.
                string dataType = eachTopoInfo.Value.DataType;

                // For Premium and Momentum conversions the reference designation is always
                // cleared, and the address itself is passed when one is kept.
                if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.PremiumToM340Unity ||
                    SOCUtilityManager.GetSOCUtility().SelectedConversionType == SupportedLegacyProjectTypes.Momentum)
                {
                    if (eachTopoInfo.Value.ModuleFamily == HardwareReplacementConstants.ModuleFamily.Analog)
                    {
                        // Analog word addresses and error addresses keep their address. Any other
                        // analog address, such as an analog bit, gets no address and the type
                        // EBOOL.
                        if (eachTopoInfo.Key.ToUpper().Trim().StartsWith("%IW") ||
                            eachTopoInfo.Key.ToUpper().Trim().StartsWith("%QW") ||
                            eachTopoInfo.Key.ToUpper().Trim().Contains(".ERR"))
                        {
                            topoAddress = eachTopoInfo.Key;
                        }
                        else
                        {
                            //do not create dedicated ref designation for input channel
                            topoAddress = string.Empty;
                            dataType = "EBOOL";
                        }
                        refDesignation = string.Empty;
                    }
                    else
                    {
                        // Non-analog variables always keep their source address.
                        topoAddress = eachTopoInfo.Key;
                        refDesignation = string.Empty;
                    }
                }

                // The same data type is passed for both type arguments.
                UnityModel.GetVariableInstancesData()?.AddGeneratedOutputVarsToVariablelist(eachTopoInfo.Value.VarName,
                    dataType, dataType, topoAddress, refDesignation);
            }
        }

        /// <summary>
        /// This method returns  string to prepare XML for Alias instance
        /// </summary>
        /// <returns>XML string</returns>
        public string GetXmlStringForAliasInstance(AliasObjectData aliasObject, HardwareReplacementConstants.ModuleFamily family)
        {
            string xmlStringAlias = string.Empty;
            string xmlFormat = string.Empty;

            // Only discrete and analog families have a template. Analog nests the value one level
            // deeper, under ANA.
            if (family == HardwareReplacementConstants.ModuleFamily.Discrete) //XML format design
            {
                xmlFormat = "<instanceElementDesc name = \"[{Bit}]\" ><instanceElementDesc name=\"VALUE\"><attribute name = \"Alias\" value=\"{varName}\"></attribute></instanceElementDesc></instanceElementDesc>";
            }

            if (family == HardwareReplacementConstants.ModuleFamily.Analog) //XML format design
            {
                xmlFormat = "<instanceElementDesc name=\"[{Bit}]\"><instanceElementDesc name=\"ANA\"><instanceElementDesc name = \"VALUE\" ><attribute name=\"Alias\" value=\"{varName}\"></attribute></instanceElementDesc></instanceElementDesc></instanceElementDesc>";
            }

            // Any other family returns an empty string.
            if (xmlFormat == string.Empty)
                return xmlStringAlias;

            if (aliasObject != null) //write rest instance details
            {
                // BitPosition 3 and VariableName "ALI_X" fill the discrete template as name "[3]",
                // with an Alias attribute value of "ALI_X". A null alias object also returns an
                // empty string.
                xmlStringAlias = xmlFormat.Replace("{Bit}", aliasObject.BitPosition.ToString());
                xmlStringAlias = xmlStringAlias.Replace("{varName}", aliasObject.VariableName); //varName = ALI_M580Module_0
            }
            return xmlStringAlias;
        }

        public string GetXmlStringForDiscreteChanel(HardwareReplacementConstants.Category aliasObjectType,
            HardwareReplacementConstants.ModuleFamily family)
        {
            string xmlStringAlias = string.Empty;

            // A family or category that GetChannelTypeName does not handle produces an element
            // with an empty name.
            string channelTypeName = GetChannelTypeName(aliasObjectType, family);

            xmlStringAlias = "<instanceElementDesc name=\"{channelTypeName}\"></instanceElementDesc>".Replace("{channelTypeName}", channelTypeName);
            return xmlStringAlias;
        }

        public string GetChannelTypeName(HardwareReplacementConstants.Category aliasObjectType,
            HardwareReplacementConstants.ModuleFamily family)
        {
            // Analog maps to ANA_CH_IN or ANA_CH_OUT and discrete to DIS_CH_IN or DIS_CH_OUT,
            // depending on the category.
            string channelTypeName = string.Empty;
            if (family == HardwareReplacementConstants.ModuleFamily.Analog)
            {
                if (aliasObjectType == HardwareReplacementConstants.Category.Input)
                {
                    channelTypeName = "ANA_CH_IN";
                }
                if (aliasObjectType == HardwareReplacementConstants.Category.Output)
                {
                    channelTypeName = "ANA_CH_OUT";
                }
                return channelTypeName;
            }

            if (family == HardwareReplacementConstants.ModuleFamily.Discrete)
            {
                if (aliasObjectType == HardwareReplacementConstants.Category.Input)
                {
                    channelTypeName = "DIS_CH_IN";
                }
                if (aliasObjectType == HardwareReplacementConstants.Category.Output)
                {
                    channelTypeName = "DIS_CH_OUT";
                }
                return channelTypeName;
            }
            // Any other family or category gives an empty string.
            return channelTypeName;
        }
    }
}
