/*
 * Collects the process loops declared for a CPU, keyed by loop number, and accepts only names that
 * parse as a ProcessLoops member.
 */
using System;
using UnityDataModelInterfaces.HardwareReplacementToX80;
using UnityDataModel.Constants;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace UnityDataModel.HardwareReplacementToX80
{
    public class Cpu : ICpu
    {
        public Dictionary<int, string> ProcessLoopsData { get; set; }
        public Cpu()
        {
            ProcessLoopsData = new Dictionary<int, string>();
        }

        [ExcludeFromCodeCoverage]
        public void AddprocessLoops(string processLoopName, int number)
        {
            // An enum member name cannot start with a digit, so this member has a leading
            // underscore. The source spelling without it, "3SingleLoops", is mapped back before
            // parsing.
            if (processLoopName == ProcessLoops._3SingleLoops.ToString().Replace("_", ""))
            {
                processLoopName = ProcessLoops._3SingleLoops.ToString();
            }

            // Parsing is case-sensitive. The first name stored for a number wins, and later names
            // for the same number are dropped.
            if (Enum.TryParse<ProcessLoops>(processLoopName, out _) && !ProcessLoopsData.ContainsKey(number))
            {
                ProcessLoopsData.Add(number, processLoopName);
            }
        }
    }
}
