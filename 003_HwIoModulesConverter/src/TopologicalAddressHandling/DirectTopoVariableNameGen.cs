/*
 * Builds a variable name from a direct topological I/O address and makes it unique against a given
 * variable list. GetVariableNameForDirectTopoAddress rewrites the address into identifier form and
 * trims a two-character segment for address shapes matched by the constants' patterns. It then
 * hands the result to GetUniqueName, which appends numeric suffixes from the instance-wide index
 * until no listed variable has that name.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using UnityDataModelInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace HwIoModulesConverter.TopologicalAddressHandling
{
    public class DirectTopoVariableNameGen
    {
        /// <summary>
        /// Suffix counter kept across calls on this instance, so a clash in any call takes the next
        /// number instead of restarting at 1.
        /// </summary>
        private int index = 1;

        public string GetVariableNameForDirectTopoAddress(string directTopo, IList<IVariable> unityVariablelist)
        {
            string dddtPrefixLength = "_0";
            string directTopoAddressName = directTopo;
            int extraZeroIndex = default(int);
            if (directTopo != string.Empty)
            {
                string slotNumber = System.Text.RegularExpressions.Regex.Match(directTopo, TopologicalAddrConstants.extraxtAddrTypeRegEx, RegexOptions.IgnoreCase).ToString();
                directTopoAddressName = System.Text.RegularExpressions.Regex.Replace(directTopo, TopologicalAddrConstants.extraxtAddrTypeRegEx, '_' + slotNumber, RegexOptions.IgnoreCase);
                directTopoAddressName = directTopoAddressName.Replace("%", "");
                directTopoAddressName = directTopoAddressName.Replace(".", "_");
                directTopoAddressName = directTopoAddressName.Replace(@"\", "_");

                if (directTopoAddressName.Contains(":"))
                {
                    extraZeroIndex = directTopoAddressName.IndexOf(":");
                    directTopoAddressName = directTopoAddressName.Replace(":", "_");                    
                }

                if (Regex.IsMatch(directTopo, TopologicalAddrConstants.directTopoAddressWithoutAdditionalZero, RegexOptions.IgnoreCase) || Regex.IsMatch(directTopo, TopologicalAddrConstants.optimizedDirectTopoAddressWithoutAdditionalZero, RegexOptions.IgnoreCase))
                {
                    // The test runs on the original address. With a colon, the two characters
                    // before it are cut, so "_I1_2_3_0_16" loses "_0" at index 7 and becomes
                    // "_I1_2_3_16". Without a colon, the last two characters go, so "_I1_2_3_0"
                    // becomes "_I1_2_3".
                    directTopoAddressName = extraZeroIndex > 0 ? directTopoAddressName.Remove(extraZeroIndex - dddtPrefixLength.Length, dddtPrefixLength.Length) : directTopoAddressName.Remove(directTopoAddressName.Length - dddtPrefixLength.Length);
                }

                directTopoAddressName = GetUniqueName(directTopoAddressName, unityVariablelist, false);
            }

            return directTopoAddressName;
        }

        [ExcludeFromCodeCoverage]
        string GetUniqueName(string varName, IList<IVariable> unityVariablelist, bool bRecursive)
        {

            // True when no variable already has the name, compared ignoring case and skipping null
            // names; an empty list gives true.
            bool dupItem = unityVariablelist.All(unityElmentaryVariable => unityElmentaryVariable.Name == null || !unityElmentaryVariable.Name.Equals(varName, System.StringComparison.OrdinalIgnoreCase));

            if (!dupItem)
            {
                if (bRecursive)
                {
                    // On a retry the last two characters are dropped before the next number is
                    // added, so a clashing "_I1_2_3_1" becomes "_I1_2_3_2" when index is 2.
                    varName = varName.Remove(varName.Length - 2);
                }

                varName = varName + "_" + index.ToString();
                index++;


                return GetUniqueName(varName, unityVariablelist, true);
            }
            else
                return varName;
        }
    }
}
