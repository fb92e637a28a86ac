namespace UnityDataModelInterfaces
{
    /// <summary>
    /// Unity application tags
    /// </summary>
    public static class UnityAppXml
    {
        /// <summary>
        /// XML element and attribute names read from the application file. They must match the file
        /// exactly, including case.
        /// </summary>
        public const string DataBlockTag = "dataBlock";
        //Program Tags
        public const string EFTag = "EFSource";

        //Program Tags
        public const string EFBTag = "EFBSource";

        //FB Tags
        public const string FBTag = "FBSource";

        //EF Program Tags
        public const string EFName = "nameOfEFType";

        //EFB Program Tags
        public const string EFBName = "nameOfEFBType";

        //FB Program Tags
        public const string FBName = "nameOfFBType";

        //Logic Conference Tags
        public const string LogicConfTag = "logicConf";

        //Task Description Tags
        public const string TaskDescTag = "taskDesc";

        //Variable Tags
        public const string VariableTag = "variables";

        //DDT Program Tags
        public const string DdtSourceTag = "DDTSource";

        //DDT Program Name
        public const string DdtSourceName = "DDTName";

    }
}
