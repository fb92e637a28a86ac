namespace UnityDataModelInterfaces.Constants
{
    /// <summary>
    /// Module part numbers referenced by replacement rules. The trailing arrow comments note the
    /// x80 module each source module is mapped to.
    /// </summary>
    public class ModuleNames
    {
        public const string Ddo88500 = "140DDO88500";
        public const string Aci03000 = "140ACI03000";
        public const string Aci04000 = "140ACI04000";
        public const string Ddi35300 = "140DDI35300";
        public const string Ddi84100 = "140DDI84100";
        public const string Ddi85300 = "140DDI85300";
        public const string Ddo84300 = "140DDO84300";

        // module replacement rule cdoe for ddo35300

        public const string Ddo35300 = "140DDO35300";
        /// <summary>
        /// The 35300 and 35301 variants are listed together because they are handled by the same
        /// replacement rule.
        /// </summary>
        public const string Ddo35301 = "140DDO35301";

        /// <summary>
        /// Short B-series names with no 140 prefix, compared as written.
        /// </summary>
        public const string B820 = "B820";
        // safety modules
        public const string BmxAmi0810 = "BMXAMI0810";
        public const string BmxAmi0800 = "BMXAMI0800";
        public const string BmxDdi3202k = "BMXDDI3202K";
        public const string BmxDdi1602 = "BMXDDI1602";
        public const string BmxDdo1602 = "BMXDDO1602";
        // Premium safety FO modules
        public const string BmxDdo3202 = "BMXDDO3202";
        public const string BmxDai1615 = "BMXDAI1615";
        public const string BmxDra0815 = "BMXDRA0815";
        public const string BmxDao1615 = "BMXDAO1615";
        public const string BmxDai0805 = "BMXDAI0805";
        public const string BmxDra1605 = "BMXDRA1605";
        public const string BmxDao1605 = "BMXDAO1605";
        public const string BmxDai1604 = "BMXDAI1604";
        public const string BmxDai1602 = "BMXDAI1602";
        // Premium safety modules
        // input modules
        public const string BmxDai1614 = "BMXDAI1614";
        public const string BmxDdi1604 = "BMXDDI1604";
        public const string BmxDrc0805 = "BMXDRC0805";
        public const string BmxDdi1603 = "BMXDDI1603";

        /// <summary>
        /// The ".2" suffix matches HardwareReplacementConstants.Ext_2 and marks a variant of the
        /// base part number.
        /// </summary>
        public const string BMXART0414_2 = "BMXART0414.2";
        public const string BMXART0814_2 = "BMXART0814.2";


        // Quantumm IO module
        // module with FO modbus tcp  option
        public const string Dai54000 = "140DAI54000"; //-->BMXAMI0810
        /// <summary>
        /// Source modules mapped to BMXAMI0810 or BMXAMI0800, as the trailing comments show.
        /// </summary>
        public const string Dai54300 = "140DAI54300"; //-->BMXAMI0810
        public const string Dai55300 = "140DAI55300"; //-->BMXAMI0800
        public const string Dai74000 = "140DAI74000"; //-->BMXAMI0810
        public const string Dai75300 = "140DAI75300"; //-->BMXAMI0800

        public const string Ddi35310 = "140DDI35310"; //-->BMXDDI1602
        public const string Ddi67300 = "140DDI67300"; //-->BMXDDI1602

        /// <summary>
        /// All of these B-series modules map to BMXDDO1602.
        /// </summary>
        public const string B802 = "B802";//-->BMXDDO1602
        public const string B804 = "B804";//-->BMXDDO1602
        public const string B806 = "B806";//-->BMXDDO1602
        public const string B808 = "B808";//-->BMXDDO1602
        public const string B809 = "B809";//-->BMXDDO1602
        public const string B810 = "B810";//-->BMXDDO1602
        public const string B814 = "B814";//-->BMXDDO1602
        public const string B817 = "B817";//-->BMXDDO1602
        public const string B827 = "B827";//-->BMXDDO1602
        public const string B833 = "B833";//-->BMXDDO1602
        public const string B837 = "B837";//-->BMXDDO1602
        public const string B840 = "B840";//-->BMXDDO1602
        public const string B849 = "B849";//-->BMXDDO1602

        // premium non safety modules
        public const string TsxAey414 = "TSXAEY414";
        public const string TsxAey1614 = "TSXAEY1614";
        public const string TsxAey1600 = "TSXAEY1600";
        public const string TsxDey16A5 = "TSXDEY16A5";
        public const string TsxDsy08R5 = "TSXDSY08R5";
        public const string TsxDsy08R5A = "TSXDSY08R5A";
        public const string TsxDsy16S4 = "TSXDSY16S4";
        public const string TsxDsy16S5 = "TSXDSY16S5";
        /// <summary>
        /// Same value as HardwareReplacementConstants.TsxDey32d2K; keep the two in step.
        /// </summary>
        public const string TsxDey32D2K = "TSXDEY32D2K";

        // Quantum non safety 

        // discrete module
        public const string BmxDdi3202K = "BMXDDI3202K";




        // analog modules
        public const string BmxAmo0410 = "BMXAMO0410";
        public const string BmxAmi0410 = "BMXAMI0410";


        //Discrete Input solid state modules
        public const string BmxDai1603 = "BMXDAI1603";


        // Discrete Input fast response modules
        public const string BmxDdi3232 = "BMXDDI3232";


        //Discrete Input high density modules
        public const string BmxDdi3203 = "BMXDDI3203";


        // Discrete Output relay
        public const string BmxDra0805 = "BMXDRA0805";

        // Discrete Input/Output modules
        public const string BmxDai0814 = "BMXDAI0814";

        // Discrete Expert with FO to Discrete Expert FO data types
        public const string TsxDey32D3K = "TSXDEY32D3K";


        // Counting modules
        public const string TsxDsy64T2K = "TSXDSY64T2K";

        // Module name updates for M580 to M580
        public const string BmxDdo6402K = "BMXDDO6402K";
        // Module name updates for Premium to M580
        public const string BmxDdo3202K = "BMXDDO3202K";

    }

}
