using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace SOCUtility.Common
{
    /// <summary>
    /// Sizes of the located memory areas (%M, %MW, %I, %IW, %KW): the highest offset the source
    /// project uses, the target maximum, and the size to configure in the converted project. The
    /// adjust-size dialog fills ToBeConfigured* and ExceedLimit; the core writes them into
    /// //IOConf/PLC of the output.
    /// </summary>
    public class VariableSizingInfo
    {
        #region Members
        private int _maxM;
        private int _maxMw;
        private int _maxI;
        private int _maxIw;
        private int _maxKw;
        #endregion Members

        #region Initialize
        /// <summary>
        /// Reads every located variable of the source data block and keeps, per area, the last
        /// offset it occupies (a DINT at %MW10 occupies %MW10 and %MW11).
        /// </summary>
        /// <param name="unityDoc">Source project document</param>
        /// <param name="projectFamily">Source family ("Quantum", "Premium", ...)</param>
        public VariableSizingInfo(XmlDocument unityDoc, string projectFamily)
        {
            M580MaxM = "32634";
            M580MaxMW = "32464";
            M580MaxI = "32634";
            M580MaxIW = "32464";
            M580MaxKW = "32760";

            // %I and %IW are flat state-RAM areas only in Quantum projects; %KW exists only in
            // Premium projects.
            IsIVisible = projectFamily == Constants.Constants.Quantum;
            IsIWVisible = projectFamily == Constants.Constants.Quantum;
            IsKWVisible = projectFamily == Constants.Constants.Premium;

            XmlNodeList variables = unityDoc?.SelectNodes("//dataBlock/variables[@topologicalAddress]");
            if (variables != null)
            {
                foreach (XmlNode variable in variables)
                {
                    UpdateMaxUsedOffset(variable.Attributes?["topologicalAddress"]?.Value, variable.Attributes?["typeName"]?.Value);
                }
            }

            MaxUsedOffsetM = _maxM.ToString(CultureInfo.InvariantCulture);
            MaxUsedOffsetMW = _maxMw.ToString(CultureInfo.InvariantCulture);
            MaxUsedOffsetI = _maxI.ToString(CultureInfo.InvariantCulture);
            MaxUsedOffsetIW = _maxIw.ToString(CultureInfo.InvariantCulture);
            MaxUsedOffsetKW = _maxKw.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Initialize

        #region Properties
        public bool IsIVisible { get; set; }
        public bool IsIWVisible { get; set; }
        public bool IsKWVisible { get; set; }
        public string MaxUsedOffsetM { get; set; }
        public string MaxUsedOffsetMW { get; set; }
        public string MaxUsedOffsetI { get; set; }
        public string MaxUsedOffsetIW { get; set; }
        public string MaxUsedOffsetKW { get; set; }
        public string M580MaxM { get; set; }
        public string M580MaxMW { get; set; }
        public string M580MaxI { get; set; }
        public string M580MaxIW { get; set; }
        public string M580MaxKW { get; set; }
        public string ToBeConfiguredM { get; set; }
        public string ToBeConfiguredMW { get; set; }
        public string ToBeConfiguredI { get; set; }
        public string ToBeConfiguredIW { get; set; }
        public string ToBeConfiguredKW { get; set; }
        public bool ExceedLimit { get; set; }
        #endregion Properties

        #region Methods
        private void UpdateMaxUsedOffset(string address, string typeName)
        {
            if (address == null)
            {
                return;
            }

            // %MD/%MF count in the %MW area and %KD/%KF in the %KW area, two words each.
            var match = Regex.Match(address.Trim(), @"^%(M|MW|MD|MF|I|IW|KW|KD|KF)(\d+)$", RegexOptions.IgnoreCase);
            if (!match.Success || !int.TryParse(match.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int offset))
            {
                return;
            }

            string area = match.Groups[1].Value.ToUpperInvariant();
            bool isBitArea = area == "M" || area == "I";
            int lastOffset = offset + GetUnitCount(typeName, isBitArea, area) - 1;
            switch (area)
            {
                case "M":
                    _maxM = Math.Max(_maxM, lastOffset);
                    break;
                case "I":
                    _maxI = Math.Max(_maxI, lastOffset);
                    break;
                case "IW":
                    _maxIw = Math.Max(_maxIw, lastOffset);
                    break;
                case "KW":
                case "KD":
                case "KF":
                    _maxKw = Math.Max(_maxKw, lastOffset);
                    break;
                default:
                    _maxMw = Math.Max(_maxMw, lastOffset);
                    break;
            }
        }

        /// <summary>
        /// Number of bits (bit areas) or words (word areas) a variable of the given type occupies;
        /// ARRAY[a..b] OF T counts (b - a + 1) elements. Unknown types count as one unit.
        /// </summary>
        internal static int GetUnitCount(string typeName, bool isBitArea, string area)
        {
            if (isBitArea)
            {
                var bitArray = Regex.Match(typeName ?? string.Empty, @"^\s*ARRAY\s*\[\s*(\d+)\s*\.\.\s*(\d+)\s*\]", RegexOptions.IgnoreCase);
                return bitArray.Success ? int.Parse(bitArray.Groups[2].Value, CultureInfo.InvariantCulture) - int.Parse(bitArray.Groups[1].Value, CultureInfo.InvariantCulture) + 1 : 1;
            }

            int elementCount = 1;
            string elementType = typeName ?? string.Empty;
            var array = Regex.Match(elementType, @"^\s*ARRAY\s*\[\s*(\d+)\s*\.\.\s*(\d+)\s*\]\s*OF\s*(\w+)\s*$", RegexOptions.IgnoreCase);
            if (array.Success)
            {
                elementCount = int.Parse(array.Groups[2].Value, CultureInfo.InvariantCulture) - int.Parse(array.Groups[1].Value, CultureInfo.InvariantCulture) + 1;
                elementType = array.Groups[3].Value;
            }

            int wordsPerElement;
            switch (elementType.Trim().ToUpperInvariant())
            {
                case "DINT":
                case "UDINT":
                case "DWORD":
                case "REAL":
                case "TIME":
                case "DATE":
                case "TOD":
                case "TIME_OF_DAY":
                    wordsPerElement = 2;
                    break;
                case "DT":
                case "DATE_AND_TIME":
                    wordsPerElement = 4;
                    break;
                case "":
                    wordsPerElement = area == "MD" || area == "MF" || area == "KD" || area == "KF" ? 2 : 1;
                    break;
                default:
                    wordsPerElement = 1;
                    break;
            }
            return elementCount * wordsPerElement;
        }
        #endregion Methods
    }
}
