/*
 * Holds one drop being converted: its part number, its racks, one ST program per category and the
 * data used to fill those programs. The constructor picks a ReplacementType from the part number
 * and creates empty Input and Output link lists. Callers then register state RAM links, direct
 * addresses with arrays and module error linking code. GenerateTopologicalAddressStProgram and
 * AddModErrorChannelErrStProgramToDrop turn that data into text and append it to the programs
 * stored by SetStProgram. Text is appended only to a category that already holds a program, so
 * SetStProgram has to run first. ClearAllOutputDataForFreshConversion resets the generated output
 * but keeps the racks and the state RAM links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using static SOCInterfaces.SharedConstants;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using static UnityDataModelInterfaces.HardwareReplacementToX80.HardwareReplacementConstants;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class Drop : X80ModuleSelectionInfo, IDrop
    {
        public string PartNumber { get; }
        public ushort DropNumber { get; }

        public string SrcTopoAddress { get; private set; }

        public string SrcDropComment{ get; private set; }

        /// <summary>
        /// Keyed by source drop number. SetSourceToTargetDropNumbers keeps the first list given for
        /// a number and ignores later ones.
        /// </summary>
        public Dictionary<int, IList<int>> SourceToTargetDropNumbers { get; private set; } = new Dictionary<int, IList<int>>();
        public IList<IRack> RacksInDrop { get; } = new List<IRack>();
        public Dictionary<Category, IStProgramOfHwMapping> StProgramsOfDrop { get; } = new Dictionary<Category, IStProgramOfHwMapping>();

        /// <summary>
        /// Public field with one list per category. Only Input and Output are created, by the
        /// constructor.
        /// </summary>
        public Dictionary<Category, List<StateRamToTopoAddressLink>> StateRamToTopologicalAddressLinkData = new Dictionary<Category, List<StateRamToTopoAddressLink>>();
        /// <summary>
        /// Records each direct address whose array program was appended, so
        /// DoesStProgramExistsForDirectTopoAddrWithArray can report it later.
        /// </summary>
        private List<string> DirectTopoAddressWithArray = new List<string>();

        /// <summary>
        /// Keyed by direct topological address. AddModuleErrChannelErrLinkingCode keeps the first
        /// code given for an address.
        /// </summary>
        public Dictionary<string,string> InputModuleErrChannelErrLinkingCode { get; } = new Dictionary<string, string>(); 
        public Dictionary<string, string> OutputModuleErrChannelErrLinkingCode { get; } = new Dictionary<string, string>();

        public Drop(string partNumber, ushort dropNumber, string srcTopoAddr, string dropComment,double UnityVersionNumber) : base(UnityVersionNumber)
        {
            PartNumber = partNumber;
            DropNumber = dropNumber;
            SrcTopoAddress = srcTopoAddr;
            SrcDropComment = dropComment;
            // SetDefaultHwMapping reads PartNumber, so it must run after the assignments above.
            SetDefaultHwMapping();
            StateRamToTopologicalAddressLinkData.Add(Category.Input, new List<StateRamToTopoAddressLink>());
            StateRamToTopologicalAddressLinkData.Add(Category.Output, new List<StateRamToTopoAddressLink>());
        }

        private void SetDefaultHwMapping()
        {
            // The enum names are compared with underscores removed, so _800IODrop is matched
            // against the part number "800IODrop".
            if (PartNumber == DropType._800IODrop.ToString().Replace("_",string.Empty) || PartNumber == DropType._800IODropM580.ToString().Replace("_", string.Empty))
            {
                ReplacementType = ReplacementType.EioX80;
                return;
            } 
            // A part number that does not parse leaves ReplacementType at whatever the base class
            // set; only a parsed but unlisted type is forced to No_Replacement.
            bool isParsable = Enum.TryParse( PartNumber, out DropType partNumber);
            if (isParsable)
            {
                switch (partNumber)
                {
                    case DropType.QuantumDropforERIO:
                        ReplacementType = ReplacementType.EioQuantum;
                        return;
                    case DropType.QuantumDropforRIO:
                        ReplacementType = ReplacementType.Rio;
                        return;
                    case DropType.QuantumDropforlocal:
                    case DropType.QuantumDropforDIO:
                        ReplacementType = ReplacementType.EioX80;
                        return;
                    case DropType.SymaxDrop:
                        ReplacementType = ReplacementType.No_Replacement;
                        return;
                    case DropType.QuantumDropM580S908RIO:
                        ReplacementType = ReplacementType.Rio;
                        return;
                    case DropType.QuantumDropforM580ERIO:
                        ReplacementType = ReplacementType.EioX80;
                        return;
                }
                ReplacementType = ReplacementType.No_Replacement;
                return;
            }

        }

        public void AddRackToDrop(IRack rack)
        {
            // Contains uses the rack's equality, so adding the same rack again leaves the list
            // unchanged.
            if (!RacksInDrop.Contains(rack))
            {
                RacksInDrop.Add(rack);
            }
        }

        public void SetStProgram(Category category,string stProgramKey, string stProgramData)
        {
            if (stProgramKey == string.Empty)
            {
                return;
            }
            var stProgramOfHwMapping = new StProgramOfHwMapping(stProgramKey, stProgramData);
            // Dictionary.Add throws if the category already holds a program, so this must run once
            // per category between calls to ClearAllOutputDataForFreshConversion. Categories other
            // than Input and Output are ignored.
            if (category == Category.Input)
            {
                StProgramsOfDrop.Add(Category.Input,stProgramOfHwMapping);
            }
            else if (category == Category.Output)
            {
                StProgramsOfDrop.Add(Category.Output, stProgramOfHwMapping);
            }
        }

        public void SetSourceToTargetDropNumbers(int sourceDropNumber, IList<int> targetDropNumberslist)
        {
            // The first mapping for a source drop wins and later calls for it do nothing; this
            // dictionary is emptied only by ClearAllOutputDataForFreshConversion.
            if (!SourceToTargetDropNumbers.ContainsKey(sourceDropNumber))
            {
                SourceToTargetDropNumbers.Add(sourceDropNumber, targetDropNumberslist);
            }
        }

        public void ClearAllOutputDataForFreshConversion() 
        {
            StProgramsOfDrop.Clear();
            SourceToTargetDropNumbers.Clear();
            DirectTopoAddressWithArray.Clear();
            InputModuleErrChannelErrLinkingCode.Clear();
            OutputModuleErrChannelErrLinkingCode.Clear();
        }

        public void UpdateTopologicalAddrProgramToMappingProgram(Category category, string program)
        {
            // When no program was set for the category, the text is dropped without notice.
            if (StProgramsOfDrop.ContainsKey(category))
            {
                StProgramsOfDrop[category].AddTopologicalAddrMappingToProgram(program);
            }
        }

        [ExcludeFromCodeCoverage]
        public void CreateTopoAddrToStateRamlinking(string directTopoAddr, string varName, Category category, string stateRamAddress)
        {
            var linkInformation = new StateRamToTopoAddressLink(directTopoAddr,varName,category,stateRamAddress);
            // Duplicate detection relies on StateRamToTopoAddressLink equality; a category other
            // than Input or Output throws KeyNotFoundException, since only those two lists are
            // created in the constructor.
            if (!StateRamToTopologicalAddressLinkData[category].Contains(linkInformation))
            {
                StateRamToTopologicalAddressLinkData[category].Add(linkInformation);
            }
        }

        public void GenerateTopologicalAddressStProgram()
        {
            GenerateStateRamToTopogicalAddressMappingProg(Category.Input);
            GenerateStateRamToTopogicalAddressMappingProg(Category.Output);
        }

        private void GenerateStateRamToTopogicalAddressMappingProg(Category category)
        {
            // Builds one assignment line per link. For example, VariableName "Var1" and
            // StateRamAddr "%MW100" give "Var1 := %MW100;\n", and the lines are joined in list
            // order.
            string stProgramTotal = string.Empty;
            var genericStatRamToTopoAddrMappingCmd = "{varName} := {stateRamAddr};\n";
            foreach (var linkdata in StateRamToTopologicalAddressLinkData[category])
            {
                string stTopoAddrlinkData = string.Empty;
                stTopoAddrlinkData = genericStatRamToTopoAddrMappingCmd.Replace("{varName}", linkdata.VariableName);
                stTopoAddrlinkData = stTopoAddrlinkData.Replace("{stateRamAddr}", linkdata.StateRamAddr);
                if (stTopoAddrlinkData != string.Empty)
                {
                    stProgramTotal += stTopoAddrlinkData;
                }
            }
            // Runs even when the list is empty, and then appends an empty string.
            UpdateTopologicalAddrProgramToMappingProgram(category, stProgramTotal);
        }

        [ExcludeFromCodeCoverage]
        public void AddDirectTopoAddrWithArrayStProgram(string directTopoAddrWithArray, string stProgram)
        {
            if (directTopoAddrWithArray != null)
            {
                // The trimmed, upper-cased prefix picks the category: "%i3" counts as Input. Any
                // other prefix neither appends the program nor records the address.
                if( directTopoAddrWithArray.Trim().ToUpper().StartsWith("%I"))
                {
                    UpdateTopologicalAddrProgramToMappingProgram(Category.Input, stProgram);
                    DirectTopoAddressWithArray.Add(directTopoAddrWithArray);
                }
                else if (directTopoAddrWithArray.Trim().ToUpper().StartsWith("%Q"))
                {
                    UpdateTopologicalAddrProgramToMappingProgram(Category.Output, stProgram);
                    DirectTopoAddressWithArray.Add(directTopoAddrWithArray);
                }
            }
            
        }

        [ExcludeFromCodeCoverage]
        public bool DoesStProgramExistsForDirectTopoAddrWithArray(string directTopoAddrWithArray)
        {
            // There are three ways to match, all ignoring case: an exact match; a stored entry
            // with ".0" inserted before its first colon; or the query with ".0" inserted. For
            // example, stored "%I1.2:8" matches the query "%I1.2.0:8". If the exact check fails, a
            // stored entry or a query with no colon makes Insert throw, because IndexOf returns
            // -1.
            return DirectTopoAddressWithArray.Exists(e => e.Equals(directTopoAddrWithArray, StringComparison.OrdinalIgnoreCase)) ||
                   DirectTopoAddressWithArray.Exists(e => e.Insert(e.IndexOf(":"), ".0").Equals(directTopoAddrWithArray, StringComparison.OrdinalIgnoreCase)) ||
                   DirectTopoAddressWithArray.Exists(e => e.Equals(directTopoAddrWithArray.Insert(directTopoAddrWithArray.IndexOf(":"), ".0"), StringComparison.OrdinalIgnoreCase));
        }

        [ExcludeFromCodeCoverage]
        public void AddModuleErrChannelErrLinkingCode(string directTopoAddr, string stProgram,Category category)
        {
            // A category other than Input or Output stores nothing. A repeated address keeps its
            // first code.
            if (category == Category.Input && !InputModuleErrChannelErrLinkingCode.ContainsKey(directTopoAddr))
            {
                InputModuleErrChannelErrLinkingCode.Add(directTopoAddr, stProgram);
            }
            if (category == Category.Output && !OutputModuleErrChannelErrLinkingCode.ContainsKey(directTopoAddr))
            {
                OutputModuleErrChannelErrLinkingCode.Add(directTopoAddr, stProgram);
            }
        }

        public void AddModErrorChannelErrStProgramToDrop()
        {
            // Run this after all error linking code has been added.
            // ClearAllOutputDataForFreshConversion empties both dictionaries.
            AddInputOutputModuleErrChannelErr(Category.Input);
            AddInputOutputModuleErrChannelErr(Category.Output);
        }

        private void AddInputOutputModuleErrChannelErr(Category category)
        {
            var codeForAllModErrorChannelErr = new System.Text.StringBuilder();
            Dictionary<string, string> linkingData = new Dictionary<string, string>();
            if (category == Category.Input)
            {
               linkingData = InputModuleErrChannelErrLinkingCode;
            }
            else if (category == Category.Output)
            {
               linkingData = OutputModuleErrChannelErrLinkingCode;
            }
            // The values are concatenated as they are, so each stored snippet must supply its own
            // line breaks.
            foreach (var data in linkingData)
            {
                codeForAllModErrorChannelErr.Append(data.Value);
            }
            // A category with no error code appends nothing, not even an empty string.
            if (codeForAllModErrorChannelErr.Length > 0)
            {
                UpdateTopologicalAddrProgramToMappingProgram(category, codeForAllModErrorChannelErr.ToString());
            }
        }    
    }
}
