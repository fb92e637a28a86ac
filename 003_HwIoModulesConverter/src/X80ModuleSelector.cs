/*
 * Maps source I/O module references to X80 module references through three case-insensitive
 * tables, one per version tier: below 13.1, 13.1 up to 15.0, and 15.0 and above. The constructor
 * only stores the version and creates empty tables. Initialize must run once before any lookup,
 * because an unfilled instance finds nothing and a second call throws on duplicate keys.
 * GetX80ModuleWrtUnityVersion picks its tier from the version passed in, while
 * CheckIsNewX80ModuleAvailable uses the version stored at construction. Some entries map to the
 * text "No Replacement" rather than to a module.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityDataModelInterfaces.HardwareReplacementToX80;

namespace HwIoModulesConverter
{
    public class X80ModuleSelector
    {
        /// <summary>
        /// Serves every version under 13.1, including those below 12.
        /// </summary>
        private Dictionary<string, string> SourceToUnity12AndAboveX80ModuleMapping { get; }
        private Dictionary<string, string> SourceToUnity13_1AndAboveX80ModuleMapping { get; }
        private Dictionary<string, string> SourceToUnity15AndAboveX80ModuleMapping { get; }
        /// <summary>
        /// Read only by CheckIsNewX80ModuleAvailable; the lookup method takes its version as a
        /// parameter instead.
        /// </summary>
        private double _unityVersionNumber;

        public X80ModuleSelector(double unityVersionNumber)
        {
            _unityVersionNumber = unityVersionNumber;
            // InvariantCultureIgnoreCase lets "b802" and "B802" find the same entry.
            SourceToUnity12AndAboveX80ModuleMapping = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            SourceToUnity13_1AndAboveX80ModuleMapping = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
            SourceToUnity15AndAboveX80ModuleMapping = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        }

        public void Initialize()
        {
            // Each step fills only its own table, so the order does not matter; Dictionary.Add
            // throws ArgumentException if Initialize runs twice on one instance.
            InitializeUnity12AndAboveSupportedModules();
            InitializeUnity13_1AndAboveSupportedModules();
            InitializeUnity15AndAboveSupportedModules();
        }

        private void InitializeUnity15AndAboveSupportedModules()
        {
            // Shared keys map as in the 13.1 table, except that TSXDEY32D3K gets a module here
            // instead of "No Replacement"; 140DDI35310, B827, B833 and TSXDEY32D2K are absent.
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAI54000", "BMXDAI1614");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAI54300", "BMXDAI1614");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAI74000", "BMXDAI1615");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAI75300", "BMXDAI1615");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAO84000", "BMXDAO1615");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAO84010", "BMXDAO1615");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAO84210", "BMXDAO1615");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DAO84220", "BMXDAO1615");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DDO88500", "BMXDRA0815");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DRA84000", "BMXDRA0815");
            SourceToUnity15AndAboveX80ModuleMapping.Add("140DRC83000", "BMXDRC0805");

            SourceToUnity15AndAboveX80ModuleMapping.Add("B802", "BMXDRA0815");            
            SourceToUnity15AndAboveX80ModuleMapping.Add("B820", "BMXDRA0815");
            SourceToUnity15AndAboveX80ModuleMapping.Add("B836", "BMXDRA0815");

            SourceToUnity15AndAboveX80ModuleMapping.Add("TSXDEY32D3K", "BMXDDI3203");
            SourceToUnity15AndAboveX80ModuleMapping.Add("TSXDSY08R4D", "BMXDRC0805");
        }

        private void InitializeUnity13_1AndAboveSupportedModules()
        {
            // Differs from the 12 table for most keys, e.g. 140DAI54000 gives BMXDAI1614 here but
            // BMXDAI1604 there. B820, 140DDO88500 and TSXDSY08R4D gain a module, while B809, B810,
            // B814, B817, B840 and four TSX keys are absent.
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAI54000", "BMXDAI1614");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAI54300", "BMXDAI1614");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAI74000", "BMXDAI1615");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAI75300", "BMXDAI1615");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAO84000", "BMXDAO1615");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAO84010", "BMXDAO1615");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAO84210", "BMXDAO1615");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DAO84220", "BMXDAO1615");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DDO88500", "BMXDRA0815");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DRA84000", "BMXDRA0815");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DRC83000", "BMXDRC0805");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("140DDI35310", "BMXDAI1602");
            
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("B802", "BMXDRA0815");            
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("B820", "BMXDRA0815");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("B827", "BMXDDI1602");
            // A key mapped to "No Replacement" still counts as available in
            // CheckIsNewX80ModuleAvailable, which tests only key presence.
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("B833", "No Replacement");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("B836", "BMXDRA0815");            
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("TSXDEY32D3K", "No Replacement");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("TSXDSY08R4D", "BMXDRC0805");
            SourceToUnity13_1AndAboveX80ModuleMapping.Add("TSXDEY32D2K", "BMXDDI3202K");
        }

        private void InitializeUnity12AndAboveSupportedModules()
        {

            // Largest table, and the only one holding B809, B810, B814, B817, B840, TSXDEY16A5,
            // TSXDSY08R5, TSXDSY16S4 and TSXDSY16S5.
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAI54000", "BMXDAI1604");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAI54300", "BMXDAI1604");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAI74000", "BMXDAI0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAI75300", "BMXDAI0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAO84000", "BMXDAO1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAO84010", "BMXDAO1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAO84210", "BMXDAO1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DAO84220", "BMXDAO1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DDO88500", "No Replacement");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DRA84000", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DRC83000", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("140DDI35310", "BMXDAI1602");

            SourceToUnity12AndAboveX80ModuleMapping.Add("B802", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B809", "BMXDAI0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B810", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B814", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B817", "BMXDAI0814");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B820", "No Replacement");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B827", "BMXDDI1602");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B836", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B840", "BMXDRA0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("B833", "No Replacement");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDEY32D3K", "No Replacement");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDSY08R4D", "No Replacement");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDEY16A5", "BMXDAI0805");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDSY08R5", "BMXDRA1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDSY16S4", "BMXDAO1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDSY16S5", "BMXDAO1605");
            SourceToUnity12AndAboveX80ModuleMapping.Add("TSXDEY32D2K", "BMXDDI3202K");
        }

        [ExcludeFromCodeCoverage]
        public string GetX80ModuleWrtUnityVersion(string srcModule, double unityVersion)
        {
            string unityX80Module = string.Empty;
            // Tiers are tested from newest down, so 14.0 fails the 15.0 test and uses the 13.1
            // table, where 140DAI54000 gives BMXDAI1614; 12.0 would give BMXDAI1604.
            if (unityVersion >= HardwareReplacementConstants.UnityVersion_15_0)
            {
                // TryGetValue sets the out value to null on a miss, so an unknown module returns
                // null, not the empty string set above; a null srcModule makes the dictionary
                // throw ArgumentNullException.
                SourceToUnity15AndAboveX80ModuleMapping.TryGetValue(srcModule, out unityX80Module);
            }
            else if(unityVersion >= HardwareReplacementConstants.UnityVersion_13_1)
            {
                SourceToUnity13_1AndAboveX80ModuleMapping.TryGetValue(srcModule, out unityX80Module);
            }
            else
            {
                SourceToUnity12AndAboveX80ModuleMapping.TryGetValue(srcModule, out unityX80Module);
            }
            return unityX80Module;
        }

        public bool CheckIsNewX80ModuleAvailable(string srcModuleName)
        {
            // Same tier limits as the lookup method, but from the constructor's version; e.g. B809
            // is found only below 13.1, and TSXDEY32D2K only below 15.0.
            if (_unityVersionNumber < HardwareReplacementConstants.UnityVersion_13_1)
            {
                return SourceToUnity12AndAboveX80ModuleMapping.ContainsKey(srcModuleName);
            }
            else if ((_unityVersionNumber >= HardwareReplacementConstants.UnityVersion_13_1) && (_unityVersionNumber < HardwareReplacementConstants.UnityVersion_15_0))
            {
                return SourceToUnity13_1AndAboveX80ModuleMapping.ContainsKey(srcModuleName);
            }
            return SourceToUnity15AndAboveX80ModuleMapping.ContainsKey(srcModuleName);
        }
    }
}
