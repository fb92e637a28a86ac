/*
 * Builds the X80 replacement tables for source hardware modules for one version number. The
 * constructor fills two tables once: a default replacement for each part number, and a list of
 * allowed replacements for each part number. Callers then register each module they find with
 * UpdateRepoOfModuleWithMultipleReplacementOption, which copies that module's default into
 * ModuleWithMultipleReplacementChoices. UpdateSelectionForModuleWithMultipleReplacementChoices
 * later overwrites those entries with user picks, but it does so only after SetReplacementType has
 * set EioX80 or LocalX80. CheckIsItModuleWithMultipleReplacementChoices reports whether a part
 * number has been registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SOCInterfaces;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class X80ModuleSelectionInfo
    {
        /// <summary>
        /// Maps a part number to its currently chosen replacement. Only registration adds entries
        /// and only user selection changes them, and each key keeps the spelling the caller gave.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> ModuleWithMultipleReplacementChoices { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Maps a part number to the replacements allowed for the version band. The constructor
        /// builds it, and nothing else in this class reads it.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, List<string>> ModuleWithMultipleReplacementChoicesWrtUnityVersion { get; private set; } = new Dictionary<string, List<string>>();

        /// <summary>
        /// Maps a part number to its default replacement. Keys are upper case, and the set only
        /// grows as the version rises, unlike the banded choice lists.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public Dictionary<string, string> ModulesWithDefaultSelection { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Starts as No_Replacement, and under that value user selections are ignored.
        /// </summary>
        public SharedConstants.ReplacementType ReplacementType { get; set; } = SharedConstants.ReplacementType.No_Replacement;

        /// <summary>
        /// Both initialisers read this field, so the constructor has to store it before calling
        /// them.
        /// </summary>
        private double UnityVersionNumber;

        public X80ModuleSelectionInfo(double unityVersionNumber)
        {
            UnityVersionNumber = unityVersionNumber;

            SetDefaultValuesForMultiChoice();

            InitializePossibleMultiChoiceOptionsBasedOnUnityVersion();
        }

        /// <summary>
        /// Has the same effect as the property setter; call it before applying user selections, or
        /// they are dropped.
        /// </summary>
        public void SetReplacementType(SharedConstants.ReplacementType replacementType)
        {
            ReplacementType = replacementType;
        }

        /// <summary>
        /// Fills the defaults cumulatively: 14 entries for every version, 9 more from
        /// UnityVersion_13_1 and 6 more from UnityVersion_15_0, so a version at or above
        /// UnityVersion_15_0 ends with 29 entries.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void SetDefaultValuesForMultiChoice()
        {
            // Add throws ArgumentException on a repeated key, so a part number can appear in only
            // one of the three blocks. ToUpper leaves these literals unchanged but keeps the keys
            // in step with the upper-cased lookup during registration.
            ModulesWithDefaultSelection.Add("140ACI03000".ToUpper(), "BMXAMI0810");
            ModulesWithDefaultSelection.Add("140ACI04000".ToUpper(), "BMXAMI0810");
            ModulesWithDefaultSelection.Add("140DDI35300".ToUpper(), "BMXDDI3202K");
            ModulesWithDefaultSelection.Add("140DDI84100".ToUpper(), "BMXDDI1602");
            ModulesWithDefaultSelection.Add("140DDI85300".ToUpper(), "BMXDDI1602");
            ModulesWithDefaultSelection.Add("140DDO84300".ToUpper(), "BMXDDO1602");
            ModulesWithDefaultSelection.Add("140DDO35300".ToUpper(), "BMXDDO1602");
            ModulesWithDefaultSelection.Add("140DDO35301".ToUpper(), "BMXDDO1602");
            ModulesWithDefaultSelection.Add("B804".ToUpper(), "BMXDAO1605");
            ModulesWithDefaultSelection.Add("B806".ToUpper(), "BMXDAO1605");
            ModulesWithDefaultSelection.Add("B808".ToUpper(), "BMXDAO1605");
            ModulesWithDefaultSelection.Add("B837".ToUpper(), "BMXDDI1602");
            ModulesWithDefaultSelection.Add("B849".ToUpper(), "BMXDDI1603");
            ModulesWithDefaultSelection.Add("TSXAEY414".ToUpper(), "BMXART0414.2");

            if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_13_1)
            {
                ModulesWithDefaultSelection.Add("B840".ToUpper(), "BMXDRC0805");
                ModulesWithDefaultSelection.Add("B809".ToUpper(), "BMXDAI1614");
                ModulesWithDefaultSelection.Add("B810".ToUpper(), "BMXDAO1615");
                ModulesWithDefaultSelection.Add("B814".ToUpper(), "BMXDRC0805");
                ModulesWithDefaultSelection.Add("B817".ToUpper(), "BMXDAI0814");
                ModulesWithDefaultSelection.Add("TSXDEY16A5".ToUpper(), "BMXDAI0805");
                ModulesWithDefaultSelection.Add("TSXDSY08R5".ToUpper(), "BMXDRA1605");
                ModulesWithDefaultSelection.Add("TSXDSY16S4".ToUpper(), "BMXDAO1605");
                ModulesWithDefaultSelection.Add("TSXDSY16S5".ToUpper(), "BMXDAO1605");
            }

            if(UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_15_0)
            {
                ModulesWithDefaultSelection.Add("B833".ToUpper(), "BMXDAI1602");
                ModulesWithDefaultSelection.Add("140DDI35310".ToUpper(), "BMXDAI1602");
                ModulesWithDefaultSelection.Add("TSXDEY32D2K".ToUpper(), "BMXDDI3202K");
                ModulesWithDefaultSelection.Add("B827".ToUpper(), "BMXDDI1602");
                ModulesWithDefaultSelection.Add("TSXDSY08R5A".ToUpper(), "BMXDRA0815");
                ModulesWithDefaultSelection.Add("TSXDSY64T2K".ToUpper(), "BMXDDO6402K");
            }
        }

        /// <summary>
        /// Looks up the defaults case-insensitively through ToUpper but stores the entry under the
        /// spelling it was given, so later exact-key lookups must use that spelling. For example,
        /// "b804" finds the default "BMXDAO1605" and is stored under the key "b804". Null or empty
        /// input, a module with no default, or a module already registered under that spelling
        /// leaves the table unchanged.
        /// </summary>
        public void UpdateRepoOfModuleWithMultipleReplacementOption(string modulePartNumber, double unityVersionNumber)
        {
            if (string.IsNullOrEmpty(modulePartNumber))
                return;

            if (ModulesWithDefaultSelection.ContainsKey(modulePartNumber.ToUpper()) && !ModuleWithMultipleReplacementChoices.ContainsKey(modulePartNumber))
                ModuleWithMultipleReplacementChoices.Add(modulePartNumber, ModulesWithDefaultSelection[modulePartNumber.ToUpper()]);
        }

        /// <summary>
        /// Only EioX80 and LocalX80 apply user selections; under any other
        /// type the defaults stay. Entries for modules not already recorded through
        /// UpdateRepoOfModuleWithMultipleReplacementOption are ignored, and chosen values are not
        /// checked against the allowed list.
        /// </summary>
        public void UpdateSelectionForModuleWithMultipleReplacementChoices(Dictionary<string, string> selectedX80DeviceList)
        {
            // The loop walks this copy rather than the caller's dictionary. A null argument throws
            // from the Dictionary constructor before the replacement type is checked.
            Dictionary<string, string> tempList = new Dictionary<string, string>(selectedX80DeviceList);
            if (ReplacementType == SharedConstants.ReplacementType.EioX80 || ReplacementType == SharedConstants.ReplacementType.LocalX80)
            {
                foreach (var item in tempList)
                {
                    if (ModuleWithMultipleReplacementChoices.ContainsKey(item.Key))
                    {
                        // Overwrites only the chosen value. Keys must match exactly, so a key that
                        // differs in case from the registered spelling is skipped.
                        ModuleWithMultipleReplacementChoices[item.Key] = item.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive key match against registered modules only, not against the
        /// default table or the choice table.
        /// </summary>
        public bool CheckIsItModuleWithMultipleReplacementChoices(string srcModuleName)
        {
            return ModuleWithMultipleReplacementChoices.ContainsKey(srcModuleName);
        }

        [ExcludeFromCodeCoverage]
        private void InitializePossibleMultiChoiceOptionsBasedOnUnityVersion()
        {
            // Picks exactly one band: below UnityVersion_13_1, from UnityVersion_13_1 to below
            // UnityVersion_15_0, from UnityVersion_15_0 to below UnityVersion_15_2, or
            // UnityVersion_15_2 and above. Each band builds the whole table by itself, so the
            // entries the bands share sit in helper methods.
            if (UnityVersionNumber < HardwareReplacementConstants.UnityVersion_13_1)
            {
                InitializeUnity12MultiChoice();
            }
            else if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_13_1 && UnityVersionNumber < HardwareReplacementConstants.UnityVersion_15_0)
            {
                InitializeUnity13_1AndAboveMultiChoice();
            }
            else if (UnityVersionNumber >= HardwareReplacementConstants.UnityVersion_15_0 && UnityVersionNumber < HardwareReplacementConstants.UnityVersion_15_2)
            {
                InitializeUnity15AndAboveMultiChoice();
            }
            else
            {
                InitializeUnity15_2AndAboveMultiChoice();
            }
        }

        /// <summary>
        /// Adds the common entries and the entries shared from UnityVersion_13_1 upward. It then
        /// gives 140DDI35300 and 140DDI85300 wider lists that include BMXDDI3232, and adds the six
        /// modules whose defaults appear from UnityVersion_15_0.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeUnity15AndAboveMultiChoice()
        {
            InitializeMultiChoiceCommonToUnityVersions();

            InitializeMultiChoiceCommonToUnity13_1And15Versions();

            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI35300", new List<string> { "BMXDDI3202K", "BMXDDI1602", "BMXDDI3232" });

            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI85300", new List<string> { "BMXDDI1602", "BMXDDI1603", "BMXDDI3232", "BMXDDI3203" });

            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI35310", new List<string> { "BMXDAI1602", "BMXDDI3232" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDEY32D2K", new List<string> { "BMXDDI3202K", "BMXDDI3232" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B827", new List<string> { "BMXDDI1602", "BMXDDI3232" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B833", new List<string> { "BMXDAI1602", "BMXDDI3232" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDSY08R5A", new List<string> { "BMXDRA0815" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDSY64T2K", new List<string> { "BMXDDO3202K", "BMXDDO6402K" });
        }


        /// <summary>
        /// Builds the UnityVersion_15_0 table first, then replaces the single-option lists for
        /// 140DDO35300 and 140DDO35301 from the common set with two-option lists. The old entries
        /// are removed first because Add throws on an existing key. The common set always adds both
        /// keys on this path, so both ContainsKey checks succeed.
        /// </summary>
        private void InitializeUnity15_2AndAboveMultiChoice()
        {
            InitializeUnity15AndAboveMultiChoice();
            if (ModuleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDO35300"))
            {
                ModuleWithMultipleReplacementChoicesWrtUnityVersion.Remove("140DDO35300");
            }
            if (ModuleWithMultipleReplacementChoicesWrtUnityVersion.ContainsKey("140DDO35301"))
            {
                ModuleWithMultipleReplacementChoicesWrtUnityVersion.Remove("140DDO35301");
            }
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDO35300", new List<string> { "BMXDDO1602", "BMXDDO3202" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDO35301", new List<string> { "BMXDDO1602", "BMXDDO3202" });
        }

        /// <summary>
        /// Band from UnityVersion_13_1 to below UnityVersion_15_0: 140DDI35300 and 140DDI85300 get
        /// the same lists as in the lowest band. 140DDO84300 and B804 instead come from the helper
        /// shared from UnityVersion_13_1 upward, with different options.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeUnity13_1AndAboveMultiChoice()
        {
            InitializeMultiChoiceCommonToUnityVersions();

            InitializeMultiChoiceCommonToUnity13_1And15Versions();

            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI35300", new List<string> { "BMXDDI3202K", "BMXDDI1602" });

            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI85300", new List<string> { "BMXDDI1602", "BMXDDI1603" });

        }


        /// <summary>
        /// Lowest band: 140DDO84300 and B804 get their own two-option lists here, because the
        /// higher bands give those modules other lists and adding a key twice would throw.
        /// </summary>
        private void InitializeUnity12MultiChoice()
        {
            InitializeMultiChoiceCommonToUnityVersions();

            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI35300", new List<string> { "BMXDDI3202K", "BMXDDI1602" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI85300", new List<string> { "BMXDDI1602", "BMXDDI1603" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDO84300", new List<string> { "BMXDDO1602", "BMXDRA0805" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B804", new List<string> { "BMXDAO1605", "BMXDRA1605" });
        }

        /// <summary>
        /// Holds the entries that every band adds. 140DDO35300 and 140DDO35301 have a single option
        /// here, and the UnityVersion_15_2 band replaces both lists.
        /// </summary>
        private void InitializeMultiChoiceCommonToUnityVersions()
        {
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140ACI03000", new List<string> { "BMXAMI0810", "BMXAMI0800" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140ACI04000", new List<string> { "BMXAMI0810", "BMXAMI0800" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDI84100", new List<string> { "BMXDDI1602", "BMXDDI1603" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXAEY414", new List<string> { "BMXART0414.2", "BMXAMI0410" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B806", new List<string> { "BMXDAO1605", "BMXDRA1605" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B808", new List<string> { "BMXDAO1605", "BMXDRA1605" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B837", new List<string> { "BMXDDI1602", "BMXDAI1602" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B849", new List<string> { "BMXDDI1603", "BMXDAI1603" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDO35300", new List<string> { "BMXDDO1602" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDO35301", new List<string> { "BMXDDO1602" });
        }

        /// <summary>
        /// Holds the entries shared by every band from UnityVersion_13_1 upward. Compared with the
        /// lowest band, B804 gains BMXDAO1615 as a third option, listed first, and 140DDO84300
        /// offers BMXDRA0815 in place of BMXDRA0805.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeMultiChoiceCommonToUnity13_1And15Versions()
        {
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("140DDO84300", new List<string> { "BMXDDO1602", "BMXDRA0815" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDEY16A5", new List<string> { "BMXDAI0805", "BMXDAI1615" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDSY08R5", new List<string> { "BMXDRA1605", "BMXDRA0815" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDSY16S4", new List<string> { "BMXDAO1605", "BMXDAO1615" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("TSXDSY16S5", new List<string> { "BMXDAO1605", "BMXDAO1615" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B804", new List<string> { "BMXDAO1615", "BMXDAO1605", "BMXDRA1605" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B840", new List<string> { "BMXDRC0805", "BMXDRA0815" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B809", new List<string> { "BMXDAI1614", "BMXDAI0805" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B810", new List<string> { "BMXDAO1615", "BMXDRA0815" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B814", new List<string> { "BMXDRC0805", "BMXDRA0815" });
            ModuleWithMultipleReplacementChoicesWrtUnityVersion.Add("B817", new List<string> { "BMXDAI1614", "BMXDAI0814" });
        }
    }

}
