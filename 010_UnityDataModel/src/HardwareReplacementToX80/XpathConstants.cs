/*
 * Collects the XPath expressions used to read buses, drops, racks, modules and their attributes
 * from an I/O configuration XML document. Expressions starting with "//" search the whole
 * document. Those starting with "./" read direct children or attributes of a context node, and
 * ".//" searches every descendant of it.
 */
namespace UnityDataModel.HardwareReplacementToX80
{
    public class XpathConstants
    {
        /// <summary>
        /// The double slashes let IOConf appear anywhere in the document and busQuantum at any
        /// depth below it.
        /// </summary>
        public const string BusQuantumXpath = "//IOConf//busQuantum";
        public const string BusAtsXpath = "//IOConf//busATS";
        public const string PlcXpath = "//IOConf//PLC";
        public const string FamilyXpath = "./partItem/@family";
        public const string PartNumberXpath = "./partItem/@partNumber";
        public const string CommentXpath = "./equipInfo/@comment";
        public const string AuxillaryRack = "./auxiliaryRackATS";
        /// <summary>
        /// Same expression as TopoAddressXpath: both read the topoAddress attribute of the child
        /// equipInfo element.
        /// </summary>
        public const string DropTopo = "./equipInfo/@topoAddress";
        /// <summary>
        /// Same expression as PositionXpath: both read the position attribute of the child
        /// equipInfo element.
        /// </summary>
        public const string BusTopoNumberXpath = "./equipInfo/@position";
        public const string BusNumberXpath = "./@busNumber";
        public const string DropsQuantumXpath = ".//dropQuantum";
        public const string DropNumberXpath = "./@dropNumber";
        public const string RackQuantumXpath = ".//rackQuantum";
        public const string RackPremiumXpath = ".//rackATS";
        public const string TopoAddressXpath = "./equipInfo/@topoAddress";
        public const string PositionXpath = "./equipInfo/@position";
        public const string ModuleQuantumXpath = ".//moduleQuantum";
        public const string ModulePremiumXpath = ".//moduleATS";
        public const string DropsAtsXpath = ".//dropATS"; 
        public const string InputRefOffsetXpath = "./moduleInfo/@inputRefOffset";
        public const string OutputRefOffsetXpath = "./moduleInfo/@outputRefOffset";
        public const string InputIsRegisterXpath = "./moduleInfo/@inputIsRegister";
        public const string OutputIsRegisterXpath = "./moduleInfo/@outputIsRegister";
        public const string InconversionModeXpath = "./moduleInfo/@conversionModeInput";
        public const string OpconversionModeXpath = "./moduleInfo/@conversionModeOutput";
        /// <summary>
        /// Finds parameterWords elements below a modData element, each at any depth under the
        /// context node.
        /// </summary>
        public const string ModDataParameterWords = ".//modData//parameterWords"; 
        public const string ModuleInfoXpath = "./moduleInfo";

    }
}
