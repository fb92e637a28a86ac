using System.Diagnostics.CodeAnalysis;
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SOCUtility
{
    /// <summary>
    /// This class will calculate the Crc based on the File Name.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Crc32Calculation
    {
        /// <summary>
        /// crcTable is the table used by Compute; crc32_table is filled by InitCrcTable and read by
        /// getCRC, and the constructor never calls InitCrcTable.
        /// </summary>
        private uint[] crcTable;
        private uint[] crc32_table = new uint[256];
        /// <summary>
        /// Generator polynomial in normal, most-significant-bit-first form.
        /// </summary>
        private uint ulPolynomial = 0x04c11db7;
        // CRC-32 top bit mask
        private readonly uint TOPBIT_MASK = (uint)1 << 31;

        /// <summary>
        /// Constructor for calculate CRC Table
        /// </summary>
        public Crc32Calculation()
        {
            // The table must be built before Compute runs, because Compute indexes crcTable
            // directly.
            CalculateCrcTable();
        }

        /// <summary>
        /// This method compute the string argument and compute the crc table
        /// with calculating the hash values for the field inside it. 
        /// </summary>
        /// <param name="args"></param>
        public string ComputeCrc32(string args)
        {
            // An empty name returns an empty string straight away; a null name falls through and
            // fails when the FileStream is opened, which is caught and also returns an empty
            // string.
            if (null != args)
            {
                if (args.Length < 1)
                {
                    Console.Out.WriteLine("\nEnter file name to crc.");
                    return string.Empty;
                }
            }

            string fileName = args;
            FileStream fs = null;
            try
            {

                // Hashing the reserialized OuterXml rather than the raw file bytes means the
                // checksum follows the parsed content. Whitespace or formatting that the reload
                // drops does not affect it.
                XmlDataDocument xmlDocument = new XmlDataDocument();
                using (fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    xmlDocument.Load(fs);
                    fs.Close();
                }

                // Encoding.Default is the machine's ANSI code page, so characters outside it can
                // give different bytes, and so a different checksum, on differently configured
                // machines.
                byte[] buffer = Encoding.Default.GetBytes(xmlDocument.OuterXml);
                //Matching the Crc with PL7 Resources
                byte[] buffer2 = new byte[buffer.Length + 1];
                // One trailing 0x0A byte is appended after the document bytes. For example, a
                // 100-byte document is hashed as 101 bytes.
                int offset = buffer.Length;
                for (int index = 0; index < offset; index++)
                {
                    buffer2[index] = buffer[index];
                }
                //Appending new Line
                buffer2[offset] = 0x0a;
                uint crcResult;

                crcResult = Compute(buffer2);
                // Formatted as eight uppercase hex digits with a 0x prefix, for example
                // 0x0000ABCD.
                return string.Format("0x{0:X8}", crcResult);
            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex.Message);
                // Any load or read failure is reported only on the console and turns into an empty
                // string, so callers must treat an empty result as failure.
                return string.Empty;
            }
            finally
            {
                // fs has already been disposed by the using block; closing it again here has no
                // effect.
                if (null != fs)
                {
                    fs.Close();
                }
            }

        }

        /// <summary>
        /// This method CalculateCrcTable
        /// </summary>
        private void CalculateCrcTable()
        {

            crcTable = new uint[256];

            for (int i = 0; i < 256; i++)
            {
                // Each table entry is the CRC remainder of the byte i placed in the top eight
                // bits, reduced bit by bit with the polynomial.
                UInt32 remainder = (UInt32)(i << 24);

                for (byte bit = 0; bit < 8; bit++)
                {

                    if ((remainder & TOPBIT_MASK) != 0)
                    {

                        remainder <<= 1;
                        remainder ^= ulPolynomial;
                    }

                    else
                    {

                        remainder <<= 1;
                    }
                }

                crcTable[i] = remainder;
            }
        }

        /// <summary>
        /// This method compute the CRC  for Appended Files.
        /// </summary>
        private UInt32 Compute(byte[] bytes)
        {

            // The initial value, the reflection of each input byte and of the final remainder, and
            // the closing XOR together give the standard reflected CRC-32 result, computed with a
            // most-significant-bit-first table.
            UInt32 remainder = 0xffffffff;

            foreach (byte value in bytes)
            {

                byte b = Reflect8(value);

                // The reflected byte goes into the top eight bits so that the high byte selects
                // the table entry.
                remainder = (uint)(remainder ^ (b << 24));

                byte index = (byte)(remainder >> 24);

                remainder <<= 8;

                remainder ^= crcTable[index];
            }

            // Perform final 32 bit reflection and XOR the result before returning
            remainder = Reflect32(remainder);

            return (remainder ^ 0xffffffff);
        }

        /// <summary>
        /// This method returns 8 bit hash value of a 1 byte
        /// </summary>
        private static byte Reflect8(byte val)
        {

            // The relected value
            byte result = 0;

            // Iterate through all 8 bits
            for (int i = 0; i < 8; i++)
            {

                // Check if bit 'i' is set
                if ((val & (1 << i)) != 0)
                {

                    // Set bit '7 - i' in the result
                    result |= (byte)(1 << 7 - i);
                }
            }
            return result;
        }

        /// <summary>
        /// ReflectArithmetic extension of 8 bit hash value into 32 bit hash value
        /// </summary>
        private static uint Reflect32(uint val)
        {
            // The reflected value
            uint result = 0;

            // Iterate through all 32 bits
            for (int i = 0; i < 32; i++)
            {

                // Check if bit 'i' is set
                if ((val & (1 << i)) != 0)
                {

                    // Set bit '31 - i' in the result
                    result |= (uint)(1 << 31 - i);
                }
            }

            return result;
        }

        /// <summary>
        /// Initialize the Crc Table
        /// </summary>
        void InitCrcTable()
        {
            // 256 values representing ASCII character codes.
            for (uint i = 0; i <= 0xFF; i++) {
                // Builds a reflected, least-significant-bit-first table for getCRC by reflecting
                // the index, shifting out eight bits, then reflecting the 32-bit entry.
                this.crc32_table[i] = this.Reflect(i, 8) << 24;
                for (uint j = 0; j < 8; j++)
                {
                    long dw = this.crc32_table[i] & (1 << 31);
                    if (dw != 0)
                    {
                         dw = this.ulPolynomial;
                    }
                    else
                    {
                        dw = 0;
                    }
                    this.crc32_table[i] = (this.crc32_table[i] << 1) ^ (uint)dw;

                }
                this.crc32_table[i] = this.Reflect(this.crc32_table[i], 32);
            }
        }

        /// <summary>
        /// Reflect reverses the order of bits.
        /// </summary>
        uint Reflect(uint re, byte ch)
        {
            uint value = 0;
            // Reverses the low ch bits of re. For example, Reflect(0x01, 8) gives 0x80.
            for (int i = 1; i < (ch + 1); i++)
            {
                ulong lsb = (re & 1);
                int shift = ch - i;
                if (lsb != 0)
                {
                    value |= (uint)((1 << shift));
                }
                re >>= 1;
            }
            return value;
        }

        /// <summary>
        /// Get CRC for Non-Appended files
        /// </summary>
        uint getCRC(byte[] buffer, int bufsize)
        {
            uint crc = 0xffffffff;
            int len = bufsize;

            for (uint i = 0; i < len; i++)
            {
                // Table-driven reflected step: the low byte of crc, XORed with the input byte,
                // selects the entry. Only the first bufsize bytes are read, so bufsize must not
                // exceed the buffer length.
                crc = (crc >> 8) ^ this.crc32_table[(crc & 0xFF) ^ buffer[i]];
            }
            return (crc ^ 0xffffffff);
        }
    }
}
