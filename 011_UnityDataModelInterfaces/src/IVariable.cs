using System.Collections.Generic;
using UnityDataModelInterfaces.Constants;

namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Variable class to have all the attibutes for single variable. Element type variables(possibly without child) and use in ConverterAddedVariables.
    /// Total list building in v garbage containter, so for optimization, limit for multi dimension arrays in structures/Derived Function blocks.Each child (BASIC TYPES, NON NESTED DATASTRUCTURE!!!!)
    /// can be used a single instance element type variables.
    /// (0,0,0)=> (1) Each level array inside Structure has var for(1,0,0), (0,1,0), (0,0,1) => linear increase instead of  exponential increase
    /// (1) Instead of 50x50 = 2500 variables for 2 dimension array inside structure. 50 + 50 = 100 (sameway for 1d and 3D dimension) 
    /// Each variable class data type should have atleast 4 optimized pointers + add whatever data is reqiured more
    /// As per above notes, abs (Pointer to Structure definition) REMOVED.    
    /// </summary>
    public interface IVariable
    {
        /// <summary>
        /// Name has no setter, so it is fixed once the variable is created.
        /// </summary>
        string Name { get; }
        string Value { get; set; }
        /// <summary>
        /// Old and new types and addresses are kept side by side so the KDKF and IV/UV files can
        /// record the change.
        /// </summary>
        string OldVariableDataType { get; set; }
        string NewVariableDataType { get; set; }
        string Comment { get; set; }
        string OldVariableAddress { get; set; }
        string NewVariableAddress { get; set; }
        ParentDataType ParentVariableDataType { get; set; }
        IAddressInfo AddressInfo { get; set; }
        /// <summary>
        /// Childlist is keyed by index while Children keeps order. Arrays inside structures store
        /// one child per dimension rather than per element, so 50x50 gives 100 children, not 2500.
        /// </summary>
        Dictionary<int, IVariable> Childlist { get; set; }
        List<IVariable> Children { get; set; }
    }
}
