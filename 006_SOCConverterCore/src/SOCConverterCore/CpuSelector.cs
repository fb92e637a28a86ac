/*
 * Proposes the CPU models that can host a converted project by filtering rows of CPU tables built
 * by CpuSelectionDataBaseBuilder. All state is static and shared: the constructor resets most
 * counters and flags and reloads both tables; callers then set the hardware counts, flags and
 * conversion type, and ReturnTheCpuSelected runs the filters. Conversion types ending in
 * ToM340Unity bypass the tables and get a fixed list. Otherwise IsPremiumProject picks the Premium
 * filters, and IsHsby chooses between the stand-alone and hot-standby Quantum filters. Each row's
 * first column is the model name returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using SOCUtility;
using SOCUtility.CpuSelectionDataBaseBuilder;
using SOCUtility.Constants;

namespace SOCConverterCore
{
    [ExcludeFromCodeCoverage]
    public class CpuSelector
    {
        /// <summary>
        /// Rows of strings per CPU; column 0 is the model name, and the filters compare other
        /// columns by fixed index against literal values.
        /// </summary>
        private static List<List<string>> _premiumCpuSelectionList;
        private static List<List<string>> _quantumCpuSelectionList ;
        
        /// <summary>
        /// Static, so the constructor does not reset it, and it keeps the last value set through
        /// any instance.
        /// </summary>
        private static EnumConstants.SupportedLegacyProjectTypes _selectedConversionType;
        
        
        public static int RackCount { get; set; }
        public static int QuantumLocalRackCount { get; set; }
        public static int EioCount { get; set; }
        public static int NoCCount { get; set; }
        public static int X80Count { get; set; }
        public static int RioCount { get; set; }
        public static bool IsAnIoModulePresent { get; set; }

        public static bool IoModulesPresentInQuatumLocalRack { get; set; }
        public static bool IsHsby { get; set; }
        public static bool IsPremiumProject { get; set; }
        public static int BmeNocCount { get; set; }
      
        public static int PremiumRackCount { get; set; }


        
        /// <summary>
        /// Constructing a new instance resets the shared state seen by every other instance too,
        /// because the fields and properties are static.
        /// </summary>
        public CpuSelector()
        {
            _premiumCpuSelectionList = new List<List<string>>();
            _quantumCpuSelectionList = new List<List<string>>();
            QuantumLocalRackCount= 0;
            NoCCount = 0;
            EioCount = 0;
            X80Count = 0;
            RioCount = 0;
            IsAnIoModulePresent = false;
            IsHsby = false;
            IsPremiumProject = false;
            BmeNocCount = 0;
            PremiumRackCount = 0;
            PopulateDataBaseForQuantumandPremium();
        }


        public void SetSelectedConversionType(EnumConstants.SupportedLegacyProjectTypes selectedConversionType)
        {
            _selectedConversionType = selectedConversionType;
        }

        
        
        public List<string> ReturnTheCpuSelected()
        {
                return GenerateCpuSelectionList();
        }

        private static List<string> GenerateCpuSelectionList()
        {
            // Both ToM340Unity conversion types return the fixed list regardless of the counters.
            if (_selectedConversionType == EnumConstants.SupportedLegacyProjectTypes.PremiumToM340Unity ||
                _selectedConversionType == EnumConstants.SupportedLegacyProjectTypes.QuantumToM340Unity)
            {
                return GetM340CpusList();
            }

            return IsPremiumProject ? SelectPremiumCpu() : SelectQuantumCpu();
            
        }

        private static List<string> GetM340CpusList()
        {
            return new List<string>()
            {
               "BMX P34 20302","BMX P34 2000", "BMX P34 20102", "BMX P34 2020"
            };
        }

        
        private static List<string> SelectPremiumCpu()
        {
           
            return PremiumCpuSelector();
        }
        private static List<string> PremiumCpuSelector()
        {
            var toReturn = new List<string>();
            try
            {
                // This filter replaces the static Premium table itself, so the reduced table stays
                // in effect for later calls until a new CpuSelector reloads it.
                if (NoCCount > 2)
                {
                    _premiumCpuSelectionList = _premiumCpuSelectionList.FindAll(m => !m[5].Equals("2"));
                }
                
                // Example: a PremiumRackCount of 5 drops rows with "4" in column 2, but only from
                // the returned names; with 4 or fewer racks every remaining row is returned.
                if (PremiumRackCount > 4)
                {
                    var cpuselectionList = _premiumCpuSelectionList.FindAll(m => !m[2].Equals("4")).Select(c=>c[0]).ToList();
                    toReturn.AddRange(cpuselectionList);
                }
                else
                {
                    var cpuselectionList = _premiumCpuSelectionList.Select(c => c[0]).ToList();

                    toReturn.AddRange(cpuselectionList);
                }
            }
            catch(Exception e)
            {
                // A failure, such as a row shorter than an index used, is logged, and an empty
                // list is returned.
                LogManager.WriteErrorLog("CpuSelector", "PremiumCpuSelector", e);
            }
           
            return toReturn;
        }

        private static List<string> SelectQuantumCpu()
        {
            if (!IsHsby)
            {
                return QuantumStandAloneCpuSelector();
            }

            return QuantumHsbyCpuSelector();

        }

        private static List<string> QuantumStandAloneCpuSelector()
        {
            var haveIoModule = 0;
            var cpuSelectionList = new List<string>();

            try
            {
                // Only rows whose model name contains an uppercase P are considered; FindAll
                // returns new lists, so the static table is not changed here.
                var quantumFilteredCpuSelectionList = _quantumCpuSelectionList.FindAll(m => m[0].Contains("P"));

                //for more than 2 NOE
                if (NoCCount > 2)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(d => !d[5].Equals("2"));
                }
                
                if (RioCount > 0 || QuantumLocalRackCount > 0)
                {
                    haveIoModule = 1;
                }


                // Any RIO or local Quantum rack counts as one extra rack. Example: RioCount 1,
                // X80Count 5 and EioCount 3 give 1 + 5 + 3 = 9, which exceeds 8 and removes rows
                // with "8" in column 6.
                var localRackCount = haveIoModule + X80Count + EioCount;

                // The filters are cumulative; each narrows the list left by the previous one.
                if (EioCount > 0 || QuantumLocalRackCount > 0)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[3].Equals("X80"));
                }
                if (RioCount > 0)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[7].Equals("0"));
                }
                if (localRackCount > 8)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[6].Equals("8"));
                }
                // Above 16 racks, only rows whose column 6 is neither "8" nor "16" remain.
                if (localRackCount > 16)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[6].Equals("8") && !m[6].Equals("16"));
                }
                var cpuselectionList = quantumFilteredCpuSelectionList.Select(c => c[0]).ToList();
                cpuSelectionList.AddRange(cpuselectionList);

            }
            catch(Exception e)
            {
                // Errors are logged and an empty list is returned, unlike the hot-standby
                // selector, which rethrows.
                LogManager.WriteErrorLog("CpuSelector", "QuantumStandAloneCpuSelector", e);
            }

            return cpuSelectionList;


        }

        private static List<string> QuantumHsbyCpuSelector()
        {
            var cpuSelectionList = new List<string>();
            int haveIoModule = 0;

            var quantumHsbyCpuSelector = new List<List<string>>();


            try
            {
                // Unlike the stand-alone path, no model-name filter applies here.
                var quantumFilteredCpuSelectionList = _quantumCpuSelectionList;

                if (NoCCount > 2)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(d => !d[5].Equals("2"));
                    quantumHsbyCpuSelector.AddRange(quantumFilteredCpuSelectionList);
                }
                else
                {
                    quantumHsbyCpuSelector.AddRange(quantumFilteredCpuSelectionList);

                }


                if (RioCount > 0 || QuantumLocalRackCount > 0)
                {
                    haveIoModule = 1;
                }

                // In hot standby the RIO or local rack contribution counts twice. Example:
                // X80Count 5, RioCount 1 and EioCount 3 give 5 + 2 + 3 = 10, removing rows with
                // "8" in column 6.
                var localRackCount = X80Count + (haveIoModule * 2) + EioCount;

                if (EioCount > 0 || QuantumLocalRackCount > 0)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[3].Equals("X80"));
                }
                if (RioCount > 0)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[7].Equals("0"));
                }
                if (localRackCount > 8)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[6].Equals("8"));
                }
                if (localRackCount > 16)
                {
                    quantumFilteredCpuSelectionList = quantumFilteredCpuSelectionList.FindAll(m => !m[6].Equals("8") && !m[6].Equals("16"));
                }
                var cpuselectionList = quantumFilteredCpuSelectionList.Select(c => c[0]).ToList();
                cpuSelectionList.AddRange(cpuselectionList);
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("CpuSelector", "QuantumStandAloneCpuSelector1", ex);
                // The error is logged and rethrown, so ReturnTheCpuSelected fails for the caller.
                throw;
            }

            return cpuSelectionList;
        }

        private static void PopulateDataBaseForQuantumandPremium()
        {
            try
            {
                // If building the tables fails, the error is logged and the lists stay the empty
                // ones created in the constructor, so every table-based selector returns no
                // models.
                var _db = new CpuSelectionDataBaseBuilder();
                _premiumCpuSelectionList = _db.PremiumCpuDataBase;
                _quantumCpuSelectionList = _db.QuantumCpuDataBase;
            }

            catch(Exception e)
            {
                LogManager.WriteErrorLog("CpuSelector", "PopulateDataBaseForQuantumandPremium", e);
            }
        }



    }
}
