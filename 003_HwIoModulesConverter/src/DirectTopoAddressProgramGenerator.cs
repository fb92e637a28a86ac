/*
 * Generates Structured Text linking code that connects a source project's direct topological
 * addresses to the device DDT variables of the replacement target modules, and stores that code on
 * a drop. GenerateStLinkingCodeForTopoAddrWithArrayAndWithError is the entry point, and it acts
 * only for Premium projects or M580 applications flagged as Premium input. It sends array
 * addresses to the FOR-loop generator and module or channel error addresses to the
 * health-expression generator, and it skips tokens that the drop already holds code for. The loop
 * generator writes length mismatches into the static TokenWithForLoopMismatch dictionary, which
 * the entry point reports and then clears. When a source module maps to two target modules, a
 * message is added to the model's migration report repository.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SOCUtility;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace HwIoModulesConverter
{
    [ExcludeFromCodeCoverage]
    public static class DirectTopoAddressProgramGenerator
    {
        /// <summary>
        /// Static state shared between TrackArrayLengthMisMatchVariables and the entry point. It is
        /// keyed by variable category and holds the variable name whose array length did not match.
        /// Entries persist across calls until the entry point reports one entry and clears them
        /// all.
        /// </summary>
        public static Dictionary<HardwareReplacementConstants.Category, string> TokenWithForLoopMismatch { get; set; } = new Dictionary<HardwareReplacementConstants.Category, string>();

        [ExcludeFromCodeCoverage]
        public static string GetLinkingCodeForDirectTopoAddrArrayWithDddt(string token, SOCUtility.TopoogicalAddrHandling.TopoAddrVarInfo varInfo, UnityDataModelInterfaces.HardwareReplacementToX80.IModule module)
        {
            StringBuilder programLinkingCode = new StringBuilder();
            uint length = 0;
            string forLoopString = string.Empty;
            bool isFirstModule = true;
            // Running offset into the source array, so that each target module's loop fills the
            // slice after the previous module's channels. For example, input targets with 16 and 8
            // channels give i := 0 to 15 on var[i] and i := 0 to 7 on var[i + 16], for a total of
            // 24.
            uint nextAdjustableIndex = 0;
            uint totalIterationCount = 0; 
            // A null module yields an empty string, which callers treat as having no code to add.
            if (module == null)
            {
                return programLinkingCode.ToString();
            }
            foreach (ITargetModuleInfo target in module.TargetModuleInfolist)
            {
                if (token != null && token.ToUpper().StartsWith("%I"))
                {
                    forLoopString = "FOR i := 0 to {length} DO\n{variableName}[i{adjustIndex}] := {dddtName}.DIS_CH_IN[i].VALUE;\nEND_FOR;\n";
                    length = target.InChannelLength;
                }
                else if (token != null && token.ToUpper().StartsWith("%Q"))
                {
                    forLoopString = "FOR i := 0 to {length} DO\n{dddtName}.DIS_CH_OUT[i].VALUE := {variableName}[i{adjustIndex}];\nEND_FOR;\n";
                    length = target.OpChannelLength;
                }

                // Targets with zero channels emit no loop and do not move the offset.
                if (forLoopString != string.Empty && length > 0)
                {
                    totalIterationCount += length;
                    forLoopString = forLoopString.Replace("{variableName}", varInfo?.VarName);
                    // An ST FOR bound is inclusive, so a 16-channel module loops from 0 to 15.
                    forLoopString = forLoopString.Replace("{length}", (length - 1).ToString());
                    forLoopString = forLoopString.Replace("{dddtName}", target.TargetModuleDeviceDDT);
                    // The offset is left out only for the first target in the list. A later target
                    // still gets " + 0" if every earlier target had zero channels.
                    if (isFirstModule)
                    {
                        forLoopString = forLoopString.Replace("{adjustIndex}", string.Empty);
                    }
                    else
                    {
                        forLoopString = forLoopString.Replace("{adjustIndex}", " + " + nextAdjustableIndex);
                    }
                    nextAdjustableIndex += length;
                    programLinkingCode.Append(forLoopString);
                }

                isFirstModule = false;
            }

            // Mismatch tracking runs only when a variable is known and at least one loop was
            // emitted.
            if ((varInfo != null) && (totalIterationCount > 0))
            {
                TrackArrayLengthMisMatchVariables(token, varInfo.VarName, varInfo.Category, totalIterationCount);
            }

            return programLinkingCode.ToString();
        }

        /// <summary>
        /// Takes the number after the colon in the token, for example 16 in "%I0.3.0:16". The dots
        /// in the pattern are unescaped, so they match any character. A missing, zero or unparsable
        /// index records nothing. With "%I0.3.0:16" and a channel total of 24, the variable is
        /// recorded under its category.
        /// </summary>
        private static void TrackArrayLengthMisMatchVariables(string token, string varName, HardwareReplacementConstants.Category category, uint channelLength)
        {
            if (!string.IsNullOrEmpty(varName) && !string.IsNullOrEmpty(token))
            {
                string topoAddrIndex = Regex.Match(token, @"(?<=(%I|%Q)\d+.\d+.\d+(.0)?:)\d+", RegexOptions.IgnoreCase).ToString();
                if (!string.IsNullOrEmpty(topoAddrIndex) && int.TryParse(topoAddrIndex, out var index) && (index > 0) && (channelLength != index))
                {
                    TokenWithForLoopMismatch.Add(category, varName);
                }
            }
        }

        /// <summary>
        /// For M340 conversions, this delegates to the M340 generator. Otherwise a module error
        /// token becomes the negated MOD_HEALTH of the target DDT, and a channel error token
        /// becomes the negated CH_HEALTH of one channel. Returns an empty string when neither
        /// pattern applies.
        /// </summary>
        public static string GetLinkingCodeForDirectTopoAddrModErrChErr(string token, SOCUtility.TopoogicalAddrHandling.TopoAddrVarInfo varInfo, UnityDataModelInterfaces.IUnityModel unityModel, IModule srcModule)
        {
            string programCodeForModErrChErr = string.Empty;

            if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                return GenerateModuleErrorStProgramForM340Target(token, varInfo, unityModel, srcModule);
            }

            if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(token, unityModel))
            {
                if (srcModule != null && srcModule.TargetModuleInfolist.Count > 1)
                {
                    // With two targets, the error is true unless both target modules report
                    // healthy.
                    programCodeForModErrChErr = "{variableName} := NOT ({dddtName1}.MOD_HEALTH AND {dddtName2}.MOD_HEALTH);\n";
                }
                else
                {
                    programCodeForModErrChErr = "{variableName} := NOT {dddtName1}.MOD_HEALTH;\n";
                }

                if (programCodeForModErrChErr != string.Empty)
                {
                    programCodeForModErrChErr = programCodeForModErrChErr.Replace("{variableName}", varInfo?.VarName);
                    if (srcModule != null)
                    {
                        programCodeForModErrChErr = programCodeForModErrChErr.Replace("{dddtName1}", srcModule.TargetModuleInfolist[0].TargetModuleDeviceDDT);
                        if (srcModule.TargetModuleInfolist.Count > 1)
                        {
                            programCodeForModErrChErr = programCodeForModErrChErr.Replace("{dddtName2}", srcModule.TargetModuleInfolist[1].TargetModuleDeviceDDT);
                            AddModuleErrorAndingDetailsToReport(unityModel, srcModule);
                        }
                    }
                }
            }
            else if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumChannelErr(token, unityModel) && (varInfo != null))
            {
                // Families other than Discrete and Analog, and categories other than Input and
                // Output, leave the code empty, so nothing is returned.
                switch (varInfo.ModuleFamily)
                {
                    case HardwareReplacementConstants.ModuleFamily.Discrete:
                        if (varInfo.Category == HardwareReplacementConstants.Category.Input)
                        {
                            programCodeForModErrChErr = "{variableName} := NOT {dddtName}.DIS_CH_IN[{channelNum}].CH_HEALTH;\n";
                        }
                        else if (varInfo.Category == HardwareReplacementConstants.Category.Output)
                        {
                            programCodeForModErrChErr = "{variableName} := NOT {dddtName}.DIS_CH_OUT[{channelNum}].CH_HEALTH;\n";
                        }
                        break;
                    case HardwareReplacementConstants.ModuleFamily.Analog:
                        if (varInfo.Category == HardwareReplacementConstants.Category.Input)
                        {
                            programCodeForModErrChErr = "{variableName} := NOT {dddtName}.ANA_CH_IN[{channelNum}].CH_HEALTH;\n";
                        }
                        else if (varInfo.Category == HardwareReplacementConstants.Category.Output)
                        {
                            programCodeForModErrChErr = "{variableName} := NOT {dddtName}.ANA_CH_OUT[{channelNum}].CH_HEALTH;\n";
                        }
                        break;
                }

                if (programCodeForModErrChErr != string.Empty)
                {
                    // For example, a discrete input on channel 5 gives "Var := NOT
                    // Ddt.DIS_CH_IN[5].CH_HEALTH;".
                    programCodeForModErrChErr = programCodeForModErrChErr.Replace("{variableName}", varInfo.VarName);
                    programCodeForModErrChErr = programCodeForModErrChErr.Replace("{dddtName}", varInfo.DDDTName);
                    programCodeForModErrChErr = programCodeForModErrChErr.Replace("{channelNum}", varInfo.ChannelNumber.ToString());
                }
            }
            return programCodeForModErrChErr;
        }

        /// <summary>
        /// For M340 targets, the module error becomes an OR of the two targets' %I...MOD.ERR bits.
        /// Each address is the part of TargetTopoAddress after the last backslash, or the whole
        /// string if it contains none. Single-target modules and channel error tokens yield an
        /// empty string here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static string GenerateModuleErrorStProgramForM340Target(string token, SOCUtility.TopoogicalAddrHandling.TopoAddrVarInfo varInfo, UnityDataModelInterfaces.IUnityModel unityModel, IModule srcModule)
        {
            string programCodeForModErrChErr = string.Empty;
            if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(token, unityModel))
            {
                if (srcModule != null && srcModule.TargetModuleInfolist.Count > 1)
                {
                    programCodeForModErrChErr = "{variableName} := OR_BOOL (IN1 := %I{topoAddr1}.MOD.ERR,IN2 := %I{topoAddr2}.MOD.ERR);\n";
                    programCodeForModErrChErr = programCodeForModErrChErr.Replace("{variableName}", varInfo?.VarName);
                    programCodeForModErrChErr = programCodeForModErrChErr.Replace("{topoAddr1}", srcModule.TargetModuleInfolist[0].TargetTopoAddress.Substring(srcModule.TargetModuleInfolist[0].TargetTopoAddress.LastIndexOf('\\') + 1));
                    if (srcModule.TargetModuleInfolist.Count > 1)
                    {
                        programCodeForModErrChErr = programCodeForModErrChErr.Replace("{topoAddr2}", srcModule.TargetModuleInfolist[1].TargetTopoAddress.Substring(srcModule.TargetModuleInfolist[1].TargetTopoAddress.LastIndexOf('\\') + 1));
                        AddModuleErrorAndingDetailsToReport(unityModel, srcModule);
                    }
                }
            }
            return programCodeForModErrChErr;
        }

        /// <summary>
        /// The same message is recorded both as a conversion error and as conversion data.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static void AddModuleErrorAndingDetailsToReport(UnityDataModelInterfaces.IUnityModel unityModel, IModule srcModule)
        {
            string modAndingDetails = GetConversionReportMessageForModError(srcModule);

            //Adding Conversion Report Data
            unityModel.HwMigrationReportRepository.AddHwMigrationConvError(modAndingDetails);

            //Adding Conversion Data
            unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(modAndingDetails);
        }

        /// <summary>
        /// Needs at least two target modules. It uses the ModErrorAnding resource, or ModErrorORing
        /// for M340 conversions, and fills in names and topological addresses for the first two
        /// targets and the source. Returns an empty string when there are too few targets or no
        /// resource is found.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public static string GetConversionReportMessageForModError(IModule srcModule)
        {
            if (srcModule == null || srcModule.TargetModuleInfolist == null || srcModule.TargetModuleInfolist.Count < 2)
            {
                return string.Empty;
            }
            string modErrorAndingDetails = SOCResources.Resources.ResourceLoader.GetResource("ModErrorAnding") as string;
            if (SOCUtilityManager.GetSOCUtility().SelectedConversionType == SOCUtility.Constants.EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity)
            {
                modErrorAndingDetails = SOCResources.Resources.ResourceLoader.GetResource("ModErrorORing") as string;
            }

            if (modErrorAndingDetails != null)
            {
                modErrorAndingDetails = modErrorAndingDetails.Replace("{Target1ModuleName}", srcModule.TargetModuleInfolist[0].TargetModuleName);
                modErrorAndingDetails = modErrorAndingDetails.Replace("{Target2ModuleName}", srcModule.TargetModuleInfolist[1].TargetModuleName);
                modErrorAndingDetails = modErrorAndingDetails.Replace("{Target1TopoAddr}", srcModule.TargetModuleInfolist[0].TargetTopoAddress);
                modErrorAndingDetails = modErrorAndingDetails.Replace("{Target2TopoAddr}", srcModule.TargetModuleInfolist[1].TargetTopoAddress);
                modErrorAndingDetails = modErrorAndingDetails.Replace("{SrcModuleName}", srcModule.SrcModuleName);
                modErrorAndingDetails = modErrorAndingDetails.Replace("{SrcTopoAddr}", srcModule.SrcTopoAddress);
                return modErrorAndingDetails;
            }

            return string.Empty;
        }

        /// <summary>
        /// When the array branch's condition fails for any reason (no drop, no array match, or code
        /// already present), the token is then tested against the module and channel error
        /// patterns.
        /// </summary>
        public static void GenerateStLinkingCodeForTopoAddrWithArrayAndWithError(string token, SOCUtility.TopoogicalAddrHandling.TopoAddrVarInfo varInfo, UnityDataModelInterfaces.IUnityModel unityModel, UnityDataModelInterfaces.HardwareReplacementToX80.IDrop premiumDrop, IModule srcModule)
        {
            if (unityModel == null)
            {
                return;
            }

            if (unityModel.GetProjectFamily() == "Premium" || unityModel.IsM580ApplicationAsInputOnlyPremium)
            {
                if ((premiumDrop != null) && SOCUtility.Helper.IsTopoAddressMatchingWithPremiumTopoAddrArray(token, unityModel) && !premiumDrop.DoesStProgramExistsForDirectTopoAddrWithArray(token))
                {
                    string programCodeForDirectTopoAddrArr = GetLinkingCodeForDirectTopoAddrArrayWithDddt(token, varInfo, srcModule);
                    if (programCodeForDirectTopoAddrArr != string.Empty)
                    {
                        premiumDrop.AddDirectTopoAddrWithArrayStProgram(token, programCodeForDirectTopoAddrArr);
                        // The dictionary is checked right after the loop generator runs, so any
                        // entry refers to the token just processed or to entries left by earlier
                        // direct calls.
                        if (TokenWithForLoopMismatch.Any())
                        {
                            // The program name is looked up in StProgramsOfDrop by the mismatched
                            // category, and only the first entry is reported. Clearing keeps
                            // entries from carrying over to later tokens.
                            GenerateMessageForVariableArrayLength(unityModel, premiumDrop.StProgramsOfDrop[TokenWithForLoopMismatch.First().Key].ProgramName, TokenWithForLoopMismatch.First().Value);
                            TokenWithForLoopMismatch.Clear();
                        }
                    }
                }
                else if (SOCUtility.Helper.IsTopoAddressMatchingWithPremiumModErr(token, unityModel) || SOCUtility.Helper.IsTopoAddressMatchingWithPremiumChannelErr(token, unityModel))
                {
                    if (varInfo != null && (premiumDrop != null))
                    {
                        // Existing code is checked per category list, comparing tokens without
                        // regard to case, so each token gets at most one error linking line per
                        // category.
                        if ((varInfo.Category == HardwareReplacementConstants.Category.Input && !premiumDrop.InputModuleErrChannelErrLinkingCode.Any(e => e.Key.Equals(token, StringComparison.OrdinalIgnoreCase))) ||
                           (varInfo.Category == HardwareReplacementConstants.Category.Output && !premiumDrop.OutputModuleErrChannelErrLinkingCode.Any(e => e.Key.Equals(token, StringComparison.OrdinalIgnoreCase))))
                        {
                            string programCode = GetLinkingCodeForDirectTopoAddrModErrChErr(token, varInfo, unityModel, srcModule);
                            if (programCode != string.Empty)
                            {
                                premiumDrop.AddModuleErrChannelErrLinkingCode(token, programCode, varInfo.Category);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The resource is formatted with the variable name as {0} and the program name as {1}, but
        /// only when it is non-empty. Otherwise it is passed to the repository unchanged.
        /// </summary>
        private static void GenerateMessageForVariableArrayLength(UnityDataModelInterfaces.IUnityModel unityModel, string programName, string varName)
        {
            string arrayLengthMisMatchMsg = SOCResources.Resources.ResourceLoader.GetResource("ArrayLengthMisMatch") as string;
            if (!string.IsNullOrEmpty(arrayLengthMisMatchMsg))
            {
                arrayLengthMisMatchMsg = string.Format(arrayLengthMisMatchMsg, varName, programName);
            }

            //Adding Conversion Report Data
            unityModel.HwMigrationReportRepository.AddHwMigrationConvError(arrayLengthMisMatchMsg);
            //Adding Conversion Data
            unityModel.HwMigrationReportRepository.AddHwMigrationConversionData(arrayLengthMisMatchMsg);
        }
    }
}
