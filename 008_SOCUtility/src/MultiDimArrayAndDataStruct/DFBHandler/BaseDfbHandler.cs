/*
 * Base for DFB handlers: subclasses build or reuse an instance for a variable. Helpers give the
 * template folder path and register a variable in the Unity model, passing its name twice and its
 * type twice.
 */
using System;
using System.Collections.Generic;

namespace SOCUtility.MultiDimArrayAndDataStruct.DFBHandler
{
    public abstract class BaseDfbHandler
    {
        public abstract string GetDfbInstance(MultiDimArrStructDfbParameters multiDimArrStructDfbParameters, int multiplier, List<DfbData> dfbDataInstances);

        protected string GetFfbSourceTemplateDirectoryPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\DFB Package\";
        }

        protected void UpdateVariablesInModel(string name, string type)
        {
            SOCUtilityManager.GetSOCUtility().UnityModel.GetVariableInstancesData().UpdateVariablelist(name, name, type, type, string.Empty);
        }
    }
}
