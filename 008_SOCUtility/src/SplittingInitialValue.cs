/*
 * Converts one initial value, given as text with its IEC data type name, into the 16-bit words,
 * written as 16# literals, that MsbLsbList collects most significant first. All work happens in
 * the constructor: it normalises type and input, clears the outputs, then
 * InvokeAppropriateFunction sends based literals to the radix parsers and everything else to a
 * per-type converter. The 16-bit types in decimal form give one word; 32-bit, TIME, TOD and DATE
 * values give two, DT gives four, and strings one per two characters. Exceptions raised while
 * converting are caught and logged, so a bad value leaves MsbLsbList with whatever words were
 * added before the failure, possibly none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SOCUtility
{
    public class SplittingInitialValue
    {
        /// <summary>
        /// Trimmed input; stays null when null is passed, which makes the first regex in
        /// InvokeAppropriateFunction throw, and the logged exception leaves the list empty.
        /// </summary>
        String _input;
        private readonly bool _isMsbSet;
        /// <summary>
        /// Upper-cased once in the constructor so the later checks can use plain ==; stays null
        /// when no type is given.
        /// </summary>
        private String type;

        /// <summary>
        /// Stores the Msb Value
        /// </summary>
        public String Msb { get; set; }

        /// <summary>
        /// Stores the Lsb Value
        /// </summary>
        public String Lsb { get; set; }
        /// <summary>
        /// Holds the 16# words, most significant first, that go to the PLC
        /// </summary>
        public List<String> MsbLsbList { get; set; }

        /// <summary>
        /// constructor accepts three parameters
        /// </summary>
        /// <param name="type">Type of data</param>
        /// <param name="input">Input Value</param>
        /// <param name="ismsbSet">Flag value</param>
        public SplittingInitialValue(string type, string input, bool ismsbSet = false)
        {
            if (type != null)
            {
                this.type = type.ToUpper();
            }
            if (input != null)
            {
                _input = input.Trim();
            }
            _isMsbSet = ismsbSet;
            // The list must exist before ResetMsbLsb, which calls Clear on it, and before any
            // converter appends to it.
            MsbLsbList = new List<string>();
            ResetMsbLsb();
            // Conversion runs inside the constructor, so the results are ready as soon as the
            // object exists; there is no separate call to make.
            InvokeAppropriateFunction();
        }
        /// <summary>
        /// Based on the type filter the respective function for Msb, Lsb calculation is called.
        /// </summary>
        private void InvokeAppropriateFunction()
        {
            string localInput = _input;
            try
            {
                // The bracket is a character class, so a single 1, 6, 8, 2 or | right before # is
                // enough to match; 16#FF matches through 6#, while T#5s does not because T
                // precedes the #. SplitHexadecimalInputToMsbLsb then decides the actual radix.
                if (Regex.Match(localInput, @"[16|8|2]\#\w*").ToString() != string.Empty)
                {
                    SplitHexadecimalInputToMsbLsb(localInput);
                }
                else
                {
                    // The type checks are separate ifs, but the names are distinct, so at most one
                    // converter runs; DWORD shares the unsigned path, and an unlisted type adds
                    // nothing. A null type reaches type.ToUpper() below and throws, which the
                    // catch logs.
                    if (type == "DINT")
                        DintToHex(_input);
                    if (type == "UDINT")
                        UdintToHex(_input);
                    if (type == "REAL")
                        RealtoHex(_input);
                    if (type == "DWORD")
                        UdintToHex(_input);
                    if (type == "DT")
                        DtToHex(_input);
                    if (type == "TOD")
                        ToDtoHex(_input);
                    if (type == "DATE")
                        DatetoHex(_input);
                    if (type == "TIME")
                        TimeToHex(_input);

                    if (type == "INT" || type == "BOOL"
                        || type == "BYTE" || type.ToUpper().Equals("UINT") || type == "WORD")
                    {
                        ConvertToHex(_input);
                    }
                    // Any type name containing STRING, such as STRING[20], goes to the ASCII
                    // packer.
                    if (type.ToUpper().Contains("STRING"))
                    {
                        ConvertStringToHexValue(_input, _isMsbSet);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so callers must inspect MsbLsbList
                // rather than expect an exception.
                LogManager.WriteErrorLog("SplittingInitialValue", "InvokeAppropriateFunction", ex);
            }
        }

        /// <summary>
        /// Each 16-bit type handled here yields exactly one word of at least four hex digits.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ConvertToHex(string value)
        {
            if (type.Equals("INT", StringComparison.CurrentCultureIgnoreCase))
            {
                // Parsed as a 16-bit value so that X gives at most four digits, e.g. -1 becomes
                // 16#FFFF.
                short number = short.Parse(value, CultureInfo.InvariantCulture);
                // Formatting as hex and reparsing turns the signed value into its unsigned 16-bit
                // pattern, e.g. -2 gives FFFE; values outside -32768..32767 already fail in
                // short.Parse.
                int hexNum = int.Parse(number.ToString("X"), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                MsbLsbList.Add("16#" + hexNum.ToString("X4").ToString());
            }

            //Convert UINT type to hex
            if (type.Equals("UINT", StringComparison.CurrentCultureIgnoreCase))
            {
                // Hex formatting and reparsing return the same number; X4 is only a minimum width,
                // so 255 gives 16#00FF, but values above 65535 give more than four digits.
                uint decNo = uint.Parse(uint.Parse(value, CultureInfo.InvariantCulture).ToString("X"), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                MsbLsbList.Add("16#" + decNo.ToString("X4").ToString());
            }

            //convert BOOL type to hex
            if (type.Equals("BOOL", StringComparison.CurrentCultureIgnoreCase))
            {
                // Only true (in any case) or 1 gives 1; every other text, including an empty one,
                // gives 16#0000.
                int boolhexValue = value.Equals("true", StringComparison.CurrentCultureIgnoreCase)
                    || value.Equals("1", StringComparison.CurrentCultureIgnoreCase) ? 1 : 0;
                MsbLsbList.Add("16#" + boolhexValue.ToString("X4").ToString());
            }

            //convert BYTE type to hex
            if (type.Equals("BYTE", StringComparison.CurrentCultureIgnoreCase))
            {
                // Parses the _input field, which holds the same text passed in; byte.Parse limits
                // it to 0..255, e.g. 200 gives 16#00C8.
                ushort bytehexValue = Convert.ToUInt16(byte.Parse(_input, CultureInfo.InvariantCulture));
                MsbLsbList.Add("16#" + bytehexValue.ToString("X4").ToString());
            }

            //convert WORD type to hex
            if (type.Equals("WORD", StringComparison.CurrentCultureIgnoreCase))
            {
                // ushort.Parse limits WORD to 0..65535, so 65535 gives 16#FFFF and larger values
                // throw.
                ushort wordhexValue = ushort.Parse(_input, CultureInfo.InvariantCulture);
                MsbLsbList.Add("16#" + wordhexValue.ToString("X4").ToString());
            }
        }

        [ExcludeFromCodeCoverage]
        private void ConvertStringToHexValue(string value, bool isMSBSet)
        {
            // Characters outside ASCII are replaced by '?' (0x3F) before packing.
            byte[] ba = Encoding.ASCII.GetBytes(_input);
            // count is true when the next byte opens a new word. With isMSBSet false it starts
            // true, so bytes pair from the first: ABC gives 16#4142, 16#4300. With it true the
            // first byte forms a word alone: ABC gives 16#41, 16#4243.
            bool count = false;
            if (!isMSBSet)
            {
                count = true;
            }
            StringBuilder hex = new StringBuilder();
            foreach (byte b in ba)
            {
                hex.Append(string.Format("{0:X2}", b));
                if (!count)
                {
                    MsbLsbList.Add("16#" + hex);
                    hex.Clear();
                }
                count = !count;
            }

            //append 00 if the last word is incomplete
            if (!count)
            {
                hex.Append("00");
                MsbLsbList.Add("16#" + hex);
            }
        }

        [ExcludeFromCodeCoverage]
        private void TimeToHex(string input)
        {
            string hours = string.Empty;
            string minutes = string.Empty;
            string seconds = string.Empty;
            string days = string.Empty;
            string milliSeconds = string.Empty;

            // Only T# or TIME# literals (any case) are handled; other text adds nothing. \w* stops
            // at the first non-word character, so T#1d2h3m4s5ms yields 1d2h3m4s5ms to search.
            if (Regex.IsMatch(input, @"(?<=T#)\w*", RegexOptions.IgnoreCase) || Regex.IsMatch(input, @"(?<=TIME#)\w*", RegexOptions.IgnoreCase))
            {
                string localinput = string.IsNullOrEmpty(Regex.Match(input, @"(?<=T#)\w*", RegexOptions.IgnoreCase).ToString())
                      ? Regex.Match(input, @"(?<=TIME#)\w*", RegexOptions.IgnoreCase).ToString()
                      : Regex.Match(input, @"(?<=T#)\w*", RegexOptions.IgnoreCase).ToString();

                // Days come from the first digit run in the text up to a D, e.g. 1 in 1d2h.
                if (!string.IsNullOrEmpty(Regex.Match(localinput, @"\w*D", RegexOptions.IgnoreCase).ToString()))
                {
                    string day = Regex.Match(localinput, @"\w*D", RegexOptions.IgnoreCase).ToString();
                    days = !string.IsNullOrEmpty(Regex.Match(day, @"\w*D", RegexOptions.IgnoreCase).ToString())
                               ? Regex.Match(day, @"\d+", RegexOptions.IgnoreCase).ToString()
                               : string.Empty;
                }
                if (!string.IsNullOrEmpty(Regex.Match(localinput, @"(?<=\w*)\d*H", RegexOptions.IgnoreCase).ToString()))
                {
                    string hour = Regex.Match(localinput, @"(?<=\w*)\d*H", RegexOptions.IgnoreCase).ToString();
                    hours = !string.IsNullOrEmpty(Regex.Match(hour, @"\w*H", RegexOptions.IgnoreCase).ToString())
                                ? Regex.Match(hour, @"\d+", RegexOptions.IgnoreCase).ToString()
                                : string.Empty;
                }

                // The (?!S) look-ahead keeps the M of MS from counting as minutes, so T#500ms
                // yields no minutes.
                if (!string.IsNullOrEmpty(Regex.Match(localinput, @"(?<=\w*)\d*M(?!S)", RegexOptions.IgnoreCase).ToString()))
                {
                    string minute = Regex.Match(localinput, @"(?<=\w*)\d*M", RegexOptions.IgnoreCase).ToString();
                    minutes = !string.IsNullOrEmpty(Regex.Match(minute, @"\w*M", RegexOptions.IgnoreCase).ToString())
                                  ? Regex.Match(minute, @"\d+", RegexOptions.IgnoreCase).ToString()
                                  : string.Empty;
                }
                // [^M] needs a character other than M right before S, so the S of MS is not read
                // as seconds; T#500ms yields no seconds, while 30s still matches through its 0.
                if (!string.IsNullOrEmpty(Regex.Match(localinput, @"(?<=\w*)\d*[^M]S", RegexOptions.IgnoreCase).ToString()))
                {
                    string second = Regex.Match(localinput, @"(?<=\w*)\d*S", RegexOptions.IgnoreCase).ToString();
                    seconds = !string.IsNullOrEmpty(Regex.Match(second, @"\w*S", RegexOptions.IgnoreCase).ToString())
                                ? Regex.Match(second, @"\d+", RegexOptions.IgnoreCase).ToString()
                                : string.Empty;
                }
                // Milliseconds are read only when MS ends the literal, because the extraction
                // below is anchored with $.
                if (!string.IsNullOrEmpty(Regex.Match(localinput, @"(?<=\w*)\d*MS", RegexOptions.IgnoreCase).ToString()))
                {
                    string milliSecond = Regex.Match(localinput, @"(?<=\w*)\d*MS$", RegexOptions.IgnoreCase).ToString();
                    milliSeconds = !string.IsNullOrEmpty(Regex.Match(milliSecond, @"\w*MS$", RegexOptions.IgnoreCase).ToString())
                                       ? Regex.Match(milliSecond, @"\d+", RegexOptions.IgnoreCase).ToString()
                                       : string.Empty;
                }

                // Each unit is turned into milliseconds and summed; T#1d2h3m4s5ms gives 86400000 +
                // 7200000 + 180000 + 4000 + 5 = 93784005, which UdintToHex writes as two words.
                var dayTimeMs = (string.IsNullOrEmpty(days) ? 0 : uint.Parse(days, CultureInfo.InvariantCulture)) * 24 * 3600000;
                var secTimeMs = (string.IsNullOrEmpty(seconds) ? 0 : uint.Parse(seconds, CultureInfo.InvariantCulture)) * 1000;
                var minTimeMs = (string.IsNullOrEmpty(minutes) ? 0 : uint.Parse(minutes, CultureInfo.InvariantCulture)) * 60000;
                var hourTimeMs = (string.IsNullOrEmpty(hours) ? 0 : uint.Parse(hours, CultureInfo.InvariantCulture)) * 3600000;
                var mSecTimeMs = string.IsNullOrEmpty(milliSeconds)
                                                      ? 0
                                                      : uint.Parse(milliSeconds, CultureInfo.InvariantCulture);

                var outputVal = dayTimeMs + secTimeMs + minTimeMs + hourTimeMs + mSecTimeMs;
                UdintToHex(outputVal.ToString());
            }
        }

        /// <summary>
        /// Reads a time of day such as TOD#12:34:56: hours and minutes become 16#1234, and seconds
        /// plus a 00 byte become 16#5600, stored in Msb and Lsb as well as the list. The decimal
        /// digits are reused as hex digits, and input without exactly two colons adds nothing.
        /// </summary>
        private void ToDtoHex(string input)
        {
            string[] value = input.Split(':');
            if (value.Count() == 3)
            {
                // Only the first digit run in the prefixed part is kept, so TOD#12 gives 12.
                var msb1 = Regex.Match(value[0], @"\d+").ToString();
                string msb = getHexadecimalStringFromHexadecimalInput(msb1) + getHexadecimalStringFromHexadecimalInput(value[1]);
                string lsb = getHexadecimalStringFromHexadecimalInput(value[2]) + getHexadecimalStringFromHexadecimalInput("00");
                Msb = GetHexStringNew(msb);
                Lsb = GetHexStringNew(lsb);
                MsbLsbList.Add(Msb);
                MsbLsbList.Add(Lsb);
            }
        }

        /// <summary>
        /// Splits DT#2020-01-02-03:04:05 on '-' into four parts and emits 16#2020, 16#0102, 16#0304
        /// and 16#0500; input that does not split into exactly four parts adds nothing.
        /// </summary>
        private void DtToHex(string input)
        {
            string[] value = input.Split('-');
            if (value.Count() == 4)
            {
                string sDate = Regex.Match(input, @"(?<=DT#)\w*", RegexOptions.IgnoreCase).ToString();
                // The time part needs three colon-separated fields; fewer makes the indexing below
                // throw, which the caller logs.
                string[] hms = value[3].Split(':');
                MsbLsbList.Add(GetHexStringNew(sDate));
                string month = getHexadecimalStringFromHexadecimalInput(value[1]) + getHexadecimalStringFromHexadecimalInput(value[2]);
                MsbLsbList.Add(GetHexStringNew(month));
                string hour = getHexadecimalStringFromHexadecimalInput(hms[0]) + getHexadecimalStringFromHexadecimalInput(hms[1]);
                MsbLsbList.Add(GetHexStringNew(hour));
                string sec = getHexadecimalStringFromHexadecimalInput(hms[2]) + getHexadecimalStringFromHexadecimalInput("00");
                MsbLsbList.Add(GetHexStringNew(sec));
            }
        }

        /// <summary>
        /// Reads the text as hex and writes it back with at least two digits, so decimal digits
        /// pass through unchanged (5 gives 05, 2020 stays 2020); text that is not hex, or null,
        /// becomes 00 because a failed TryParse leaves 0.
        /// </summary>
        private string getHexadecimalStringFromHexadecimalInput(string input)
        {
            int value = 0;
            int.TryParse(input, System.Globalization.NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value);
            return value.ToString("X2");
        }

        /// <summary>
        /// D#2020-01-15 or DATE#2020-01-15 gives Msb 16#2020 and Lsb 16#0115. When neither prefix
        /// precedes the year, msb stays empty, the helper turns it into 00, and the first word is
        /// 16#00.
        /// </summary>
        private void DatetoHex(string input)
        {
            string[] value = input.Split('-');
            string msb = string.Empty;
            if (value.Count() == 3)
            {
                if (Regex.IsMatch(value[0].ToUpper(), @"(?<=D#)\w*", RegexOptions.IgnoreCase))
                {
                    msb = Regex.Match(value[0].ToUpper(), @"(?<=D#)\w*", RegexOptions.IgnoreCase).ToString();
                }
                // The D# look-behind cannot match inside DATE#, so at most one of the two checks
                // sets msb.
                if (Regex.IsMatch(value[0].ToUpper(), @"(?<=DATE#)\w*", RegexOptions.IgnoreCase))
                {
                    msb = Regex.Match(value[0].ToUpper(), @"(?<=DATE#)\w*", RegexOptions.IgnoreCase).ToString();
                }
                string MSBVal = getHexadecimalStringFromHexadecimalInput(msb);
                Msb = GetHexStringNew(MSBVal);
                string lsB = getHexadecimalStringFromHexadecimalInput(value[1]) + getHexadecimalStringFromHexadecimalInput(value[2]);
                Lsb = GetHexStringNew(lsB);
                MsbLsbList.Add(Msb);
                MsbLsbList.Add(Lsb);
            }
        }

        /// <summary>
        /// Parses a 16-bit signed value and writes its bytes high first on a little-endian machine,
        /// e.g. -2 gives 16#FFFE.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private string GetHexString(string input)
        {
            string localHexString = string.Empty;
            short numberShort = short.Parse(input, CultureInfo.InvariantCulture);
            if (input != string.Empty)
            {
                byte[] shortArray = BitConverter.GetBytes(numberShort);
                Array.Reverse(shortArray);
                localHexString = ByteArrayToString(shortArray);
            }
            return localHexString.ToUpper();
        }

        /// <summary>
        /// Prefixes 16# and upper-cases whatever digits it is given; empty input stays empty
        /// instead of becoming a bare 16#.
        /// </summary>
        private string GetHexStringNew(string input)
        {
            string localHexString = string.Empty;
            if (input != string.Empty)
            {
                localHexString = "16#" + input;
            }
            return localHexString.ToUpper();
        }

        private void RealtoHex(string input)
        {
            FloatT2HexNew(input);
        }

        /// <summary>
        /// Underscore separators are removed before parsing; the result is emitted as one word for
        /// 16-bit types and as two words through UdintToHex otherwise.
        /// </summary>
        private void SplitHexadecimalInputToMsbLsb(string input)
        {
            StringBuilder localInput = new StringBuilder();
            // Radixes are tested in the order 2#, 8#, 16#, and each branch returns or ends, so
            // only the first match is converted.
            if (Regex.IsMatch(input, @"2#\d+")) //binary data
            {
                // The look-behind takes the word characters after the marker, underscores
                // included, e.g. 2#1010_0101 gives 10100101 once the underscore parts are joined.
                foreach (string part in Regex.Match(input, @"(?<=2#)\w*", RegexOptions.IgnoreCase).ToString().Split('_'))
                {
                    localInput.Append(part);
                }
                HandleBinaryDataConversion(localInput.ToString());
                return;
            }

            if (Regex.IsMatch(input, @"8#\d+")) //octal data
            {
                foreach (string part in Regex.Match(input, @"(?<=8#)\w*", RegexOptions.IgnoreCase).ToString().Split('_'))
                {
                    localInput.Append(part);
                }
                HandleOctalDataConversion(localInput.ToString());

                return;
            }

            if (Regex.IsMatch(input, @"16#\w*")) //hexa decimal data
            {
                foreach (string part in Regex.Match(input, @"(?<=16#)\w*", RegexOptions.IgnoreCase).ToString().Split('_'))
                {
                    localInput.Append(part);
                }

                HandleHexDataConversion(localInput.ToString());
            }
        }


        /// <summary>
        /// Takes a literal already split into pieces, plus its radix. Hex pieces are used as words
        /// directly (two pieces) or joined in pairs (four pieces), while binary (two or eight
        /// pieces) and octal (two or four) are concatenated and parsed as one number. Any other
        /// radix or piece count adds nothing, and errors are logged and rethrown.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void SetMsbLsbForSpecialFormatInput(string[] localInputInSpecialFormat, int baseType)
        {
            try
            {
                if (baseType == 16)
                {
                    if (localInputInSpecialFormat.Count() == 2)
                    {
                        MsbLsbList.Add("16#" + localInputInSpecialFormat[0]);
                        MsbLsbList.Add("16#" + localInputInSpecialFormat[1]);
                    }
                    if (localInputInSpecialFormat.Count() == 4)
                    {
                        MsbLsbList.Add("16#" + localInputInSpecialFormat[0] + localInputInSpecialFormat[1]);
                        MsbLsbList.Add("16#" + localInputInSpecialFormat[2] + localInputInSpecialFormat[3]);
                    }
                }

                if (baseType == 2)
                {
                    if (localInputInSpecialFormat.Count() == 2)
                    {
                        HandleBinaryDataConversion(localInputInSpecialFormat[0] + localInputInSpecialFormat[1]);
                    }

                    if (localInputInSpecialFormat.Count() == 8)
                    {
                        HandleBinaryDataConversion(localInputInSpecialFormat[0] + localInputInSpecialFormat[1] + localInputInSpecialFormat[2] +
                                                   localInputInSpecialFormat[3] + localInputInSpecialFormat[4] + localInputInSpecialFormat[5] +
                                                   localInputInSpecialFormat[6] + localInputInSpecialFormat[7]);
                    }
                }
                if (baseType == 8)
                {
                    if (localInputInSpecialFormat.Count() == 2)
                    {
                        HandleOctalDataConversion(localInputInSpecialFormat[0] + localInputInSpecialFormat[1]);
                    }
                    if (localInputInSpecialFormat.Count() == 4)
                    {
                        HandleOctalDataConversion(localInputInSpecialFormat[0] + localInputInSpecialFormat[1] + localInputInSpecialFormat[2] + localInputInSpecialFormat[3]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SplittingInitialValue", "SetMsbLsbForSpecialFormatInput", ex);
                throw;
            }
        }

        private void HandleOctalDataConversion(string input)
        {
            // Convert.ToUInt32 with a radix throws for digits outside the base or for values wider
            // than 32 bits, and the exception reaches the caller's catch.
            uint result = Convert.ToUInt32(input, 8);
            AddBasedValue(result);
        }

        /// <summary>
        /// INT, BYTE, UINT and WORD get one word of at least four digits, e.g. 10 gives 16#000A;
        /// every other type, BOOL included, gets two words through UdintToHex, e.g. 16#0000 then
        /// 16#000a.
        /// </summary>
        private void AddBasedValue(uint result)
        {
            if (type == "INT" || type == "BYTE" || type == "UINT" || type == "WORD")
            {
                MsbLsbList.Add("16#" + result.ToString("X4"));
                return;
            }
            UdintToHex(result.ToString());
        }

        private void HandleHexDataConversion(string input)
        {
            // Example: FF_FF arrives here as FFFF and parses to 65535.
            uint result = Convert.ToUInt32(input, 16);
            AddBasedValue(result);
        }

        private void HandleBinaryDataConversion(string input)
        {
            uint result = Convert.ToUInt32(input, 2);
            AddBasedValue(result);
        }

        // This Function is used to reset MSB and LSB.
        private void ResetMsbLsb()
        {
            try
            {
                // Msb and Lsb stay empty unless a path through UdintToHex, ToDtoHex or DatetoHex
                // runs; the other converters fill only MsbLsbList.
                Msb = String.Empty;
                Lsb = String.Empty;
                MsbLsbList.Clear();
            }
            catch (Exception ex)
            {
                LogManager.WriteErrorLog("SplittingInitialValue", "ResetMsbLsb", ex);
                throw;
            }
        }

        /// <summary>
        /// Public, so a caller can append further words to the same list. Convert.ToInt32 parses
        /// with the current culture, and the bytes are reversed to high-first on a little-endian
        /// machine: -1 gives 16#FFFF, 16#FFFF and 65536 gives 16#0001, 16#0000, upper-cased.
        /// </summary>
        public void DintToHex(string input)
        {
            byte[] normalArray = BitConverter.GetBytes(Convert.ToInt32(input));
            Array.Reverse(normalArray);
            var part1 = new[] { normalArray[0], normalArray[1] };
            var part2 = new[] { normalArray[2], normalArray[3] };
            MsbLsbList.Add(ByteArrayToString(part1).ToUpper());
            MsbLsbList.Add(ByteArrayToString(part2).ToUpper());
        }

        /// <summary>
        /// Also records the two words in Msb and Lsb. Letters stay lower case because
        /// ByteArrayToString formats with x2, e.g. 3000000000 (0xB2D05E00) gives 16#b2d0 and
        /// 16#5e00; a negative or non-numeric string throws.
        /// </summary>
        public void UdintToHex(string input)
        {
            byte[] normalArray = BitConverter.GetBytes(uint.Parse(input, CultureInfo.InvariantCulture));
            Array.Reverse(normalArray);
            Msb = ByteArrayToString(new[] { normalArray[0], normalArray[1] });
            Lsb = ByteArrayToString(new[] { normalArray[2], normalArray[3] });
            MsbLsbList.Add(Msb);
            MsbLsbList.Add(Lsb);

        }


        /// <summary>
        /// Writes two lower-case digits per byte behind a 16# prefix; null gives null and an empty
        /// array gives a bare 16#.
        /// </summary>
        public string ByteArrayToString(byte[] ba)
        {
            if (ba != null)
            {
                StringBuilder hex = new StringBuilder(ba.Length * 2);
                foreach (byte b in ba)
                    hex.AppendFormat("{0:x2}", b);

                return "16#" + hex;
            }

            return null;
        }

        /// <summary>
        /// A float has four bytes, so nCount is 3 and the two loops split the reversed, high-first
        /// bytes into bytes 0-1 and 2-3; 1.5 (0x3FC00000) gives 16#3FC0 then 16#0000.
        /// </summary>
        private void FloatT2HexNew(string value)
        {
            byte[] normalArray = BitConverter.GetBytes(float.Parse(value, CultureInfo.InvariantCulture));
            Array.Reverse(normalArray);
            int length = normalArray.Length;
            StringBuilder stringBuilder = new StringBuilder();
            var nCount = (length / 2) + 1;
            for (int nIdx = 0; nIdx < nCount - 1; nIdx++)
            {
                stringBuilder.Append(normalArray[nIdx].ToString("X2"));
            }

            MsbLsbList.Add("16#" + stringBuilder.ToString());
            stringBuilder.Clear();
            for (int nIdx = nCount - 1; nIdx < normalArray.Length; nIdx++)
            {
                stringBuilder.Append(normalArray[nIdx].ToString("X2"));
            }

            MsbLsbList.Add("16#" + stringBuilder.ToString());
        }
    }
}
