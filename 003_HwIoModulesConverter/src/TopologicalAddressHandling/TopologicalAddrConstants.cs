namespace HwIoModulesConverter.TopologicalAddressHandling
{
    public class TopologicalAddrConstants
    {

        public const string discreteAliasInstanceTemplate = "<instanceElementDesc name = \"[{Bit}]\" >" +
                                       "<instanceElementDesc name=\"VALUE\">" +
                                       "<attribute name = \"Alias\" value=\"{varName}\"></attribute>" +
                                       "</instanceElementDesc>" +
                                   "</instanceElementDesc>";

        public const string analogAliasInstanceTemplate = "<instanceElementDesc name=\"[{Bit}]\">" +
                                "<instanceElementDesc name=\"ANA\">" +
                                    "<instanceElementDesc name = \"VALUE\" >" +
                                        "<attribute name=\"Alias\" value=\"{varName}\"></attribute>" +
                                    "</instanceElementDesc>" +
                                "</instanceElementDesc>" +
                               "</instanceElementDesc>";

        public const string discreteChannelTemplate = "<instanceElementDesc name=\"{channelTypeName}\"></instanceElementDesc>";

        /// <summary>
        /// {adjustIndex} sits right after i inside the subscript, so it must be empty or a signed
        /// offset such as "-1" for the code to be valid.
        /// </summary>
        public const string arrayAndDddtLinkingCodeForInputDirectTopoAddr = @"FOR i := 0 to {length} DO
{variableName}[i{adjustIndex}] := {dddtName}.DIS_CH_IN[i].VALUE;
END_FOR;
";

        public const string arrayAndDddtLinkingCodeForOutputDirectTopoAddr = @"FOR i := 0 to {length} DO
{dddtName}.DIS_CH_OUT[i].VALUE := {variableName}[i{adjustIndex}];
END_FOR;
";

        public const string ModuleErrorStProgramTemplate_SingleX80 = @"{variableName} := NOT {dddtName1}.MOD_HEALTH;
";
        public const string ModuleErrorStProgramTemplate_MultipleX80s = @"{variableName} := NOT ({dddtName1}.MOD_HEALTH AND {dddtName2}.MOD_HEALTH);
";

        /// <summary>
        /// Unlike the two templates above, this ORs the modules' MOD.ERR bits read directly from
        /// topological addresses.
        /// </summary>
        public const string ModuleErrorStProgramTemplate_MultipleX80s_M340 = @"{variableName} := OR_BOOL (IN1 := %I{topoAddr1}.MOD.ERR,IN2 := %I{topoAddr2}.MOD.ERR);
";

        public const string DiscreteInChannelErrorStProgramTemplate = @"{variableName} := NOT {dddtName}.DIS_CH_IN[{channelNum}].CH_HEALTH;
";

        public const string DiscreteOpChannelErrorStProgramTemplate = @"{variableName} := NOT {dddtName}.DIS_CH_OUT[{channelNum}].CH_HEALTH;
";
        public const string AnalogInChannelErrorStProgramTemplate = @"{variableName} := NOT {dddtName}.ANA_CH_IN[{channelNum}].CH_HEALTH;
";
        public const string AnalogOpChannelErrorStProgramTemplate = @"{variableName} := NOT {dddtName}.ANA_CH_OUT[{channelNum}].CH_HEALTH;
";

        public const string discreteInCh = "DIS_CH_IN";
        public const string discreteOpCh = "DIS_CH_OUT";
        public const string analogInCh = "ANA_CH_IN";
        public const string analogOpCh = "ANA_CH_OUT";
        /// <summary>
        /// Digits right after the address type, e.g. "1" from "%I1.2.3".
        /// </summary>
        public const string RackNumFromTopoAddrRegEx = @"(?<=%IW|%I|%QW|%Q)\d+";
        public const string ChannelNumFromChannelNumAndArrayLenRegEx = @"\d+(?=:\d+)";
        public const string DirectTopoAddrArrayLength = @"(?<=(%I|%Q)\d+.\d+.\d+(.0)?:)\d+";
        public const string AddrTypeFromTopoAddrRegEx = @"%IW|%I|%QW|%Q(?=\d+)";
        /// <summary>
        /// After C# unescaping the regex sees \\*, meaning zero or more backslashes after the type,
        /// so "%I" and "%I\" both match; two-letter forms come first so "%IW" wins over "%I".
        /// </summary>
        public const string extraxtAddrTypeRegEx = "%qw\\\\*|%q\\\\*|%iw\\\\*|%i\\\\*";

        public const ushort AuxRackStartingSlotNumber = 8;
        
        /// <summary>
        /// Anchored: prefix, backslash, two numbers, backslash, four numbers, then an optional
        /// colon and digits; unescaped dots match any character.
        /// </summary>
        public const string directTopoAddressWithoutAdditionalZero = "^(%I|%Q|%IW|%QW)(\\\\\\d+.\\d+\\\\\\d+.\\d+.\\d+.\\d+:?\\d*)$";
        public const string optimizedDirectTopoAddressWithoutAdditionalZero = "^(%I|%Q|%IW|%QW)(\\d+\\.\\d+\\.\\d+\\.\\d+)(:?\\d*)$";
    }
}
