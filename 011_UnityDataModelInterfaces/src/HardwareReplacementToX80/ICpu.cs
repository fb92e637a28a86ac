/*
 * Exposes process-loop names keyed by integer number, with a method that adds one name under its
 * number.
 */
using static SOCInterfaces.SharedConstants;
using System.Collections.Generic;

namespace UnityDataModelInterfaces.HardwareReplacementToX80
{
    public interface ICpu
    {
        Dictionary<int, string> ProcessLoopsData { get; set; }

        void AddprocessLoops(string processLoopName, int number);
    }


}
