/*
 * Holds one 32-bit signed integer and converts it to and from byte arrays, hex text, decimal text
 * and formatted strings. Every conversion goes through the Int32Converter union, whose four byte
 * fields share storage with Value, so writing the bytes builds the integer and reading them splits
 * it without shifts. The byte paths write Data4 first and Data1 last, so on a little-endian host
 * the default order is most significant byte first. Each TryParse first resets Value to 0, so a
 * rejected source leaves 0 rather than the previous value.
 */
using System;
using System.Runtime.InteropServices;

namespace TelsaVan
{
    public class WSD9Int32
    {
        /// <summary>
        /// Explicit layout puts Data1 at offset 0 through Data4 at offset 3, all over the bytes of
        /// Value. On a little-endian host Data1 is the low byte and Data4 the high byte, so Value
        /// 0x12345678 gives Data4 0x12 and Data1 0x78.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        public struct Int32Converter
        {
            [FieldOffset(0)]
            public Int32 Value;
            [FieldOffset(0)]
            public Byte Data1;
            [FieldOffset(1)]
            public Byte Data2;
            [FieldOffset(2)]
            public Byte Data3;
            [FieldOffset(3)]
            public Byte Data4;
        }

        /// <summary>
        /// Public, so callers can read or set single bytes directly, and any change shows in Value
        /// at once because the fields share memory.
        /// </summary>
        public Int32Converter Int32Conv;
        public const int Length = 4;

        public WSD9Int32()
        {
            Int32Conv.Value = 0;
        }

        public WSD9Int32(Int32 value)
        {
            Int32Conv.Value = value;
        }

        /// <summary>
        /// The TryParse result is discarded, so a null or short array leaves Value at 0.
        /// </summary>
        public WSD9Int32(byte[] value)
        {
            TryParse(value);
        }
        public WSD9Int32(byte[] value, int startIndex)
        {
            TryParse(value, startIndex);
        }
        public WSD9Int32(byte[] value, int startIndex, ComEndianness endianness)
        {
            TryParse(value, startIndex, endianness);
        }
        public WSD9Int32(string value)
        {
            TryParse(value);
        }

        /// <summary>
        /// Reads the first eight characters after trimming as four hex pairs, with the first pair
        /// going to Data4. On a little-endian host "12345678" becomes 0x12345678. Characters past
        /// the eighth are ignored, and a shorter string returns false with Value 0. A non-hex pair
        /// makes Convert.ToByte throw, and the catch turns that into false.
        /// </summary>
        public bool TryParseHex(string source)
        {
            bool successful = false;
            Int32Conv.Value = 0;

            string hexValue = source.Trim();
            if (hexValue.Length >= 8)
            {
                try
                {
                    for (int i = 0; i < 8; i += 2)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    Int32Conv.Data4 = Convert.ToByte(hexValue.Substring(i, 2), 16);
                                    break;
                                }
                            case 2:
                                {
                                    Int32Conv.Data3 = Convert.ToByte(hexValue.Substring(i, 2), 16);
                                    break;
                                }
                            case 4:
                                {
                                    Int32Conv.Data2 = Convert.ToByte(hexValue.Substring(i, 2), 16);
                                    break;
                                }
                            case 6:
                                {
                                    Int32Conv.Data1 = Convert.ToByte(hexValue.Substring(i, 2), 16);
                                    break;
                                }
                        }
                    }

                    successful = true;
                }
                catch
                {
                    successful = false;
                }
            }

            return successful;
        }

        /// <summary>
        /// Takes source[0] to source[3] as most significant first and ignores any further bytes. A
        /// null array or one with fewer than four bytes returns false with Value 0.
        /// </summary>
        public bool TryParse(byte[] source)
        {
            bool successful = false;
            Int32Conv.Value = 0;

            if (source != null)
            {
                if (source.Length >= 4)
                {
                    try
                    {
                        Int32Conv.Data4 = source[0];
                        Int32Conv.Data3 = source[1];
                        Int32Conv.Data2 = source[2];
                        Int32Conv.Data1 = source[3];

                        successful = true;
                    }
                    catch
                    {
                        successful = false;
                    }
                }
            }

            return successful;
        }

        /// <summary>
        /// Defaults to big-endian, which is the same order as TryParse(byte[]) but starting at an
        /// offset.
        /// </summary>
        public bool TryParse(byte[] source, int startIndex)
        {
            return TryParse(source, startIndex, ComEndianness.BigEndian);
        }

        public bool TryParse(byte[] source, int startIndex, ComEndianness endianness)
        {
            bool successful = false;
            Int32Conv.Value = 0;

            if (source != null)
            {
                // Checks that four bytes exist from startIndex. A negative startIndex passes this
                // test but then indexes out of range, and the catch returns false.
                if (source.Length >= (startIndex + 4))
                {
                    try
                    {
                        switch (endianness)
                        {
                            // Swaps the two 16-bit halves while keeping each half high byte first.
                            // Bytes 56 78 12 34 at startIndex give Data4 to Data1 = 12 34 56 78,
                            // which is 0x12345678 on a little-endian host.
                            case ComEndianness.LittleEndian:
                                Int32Conv.Data4 = source[startIndex + 2];
                                Int32Conv.Data3 = source[startIndex + 3];
                                Int32Conv.Data2 = source[startIndex + 0];
                                Int32Conv.Data1 = source[startIndex + 1];

                                successful = true;
                                break;
                            case ComEndianness.BigEndian:
                                Int32Conv.Data4 = source[startIndex + 0];
                                Int32Conv.Data3 = source[startIndex + 1];
                                Int32Conv.Data2 = source[startIndex + 2];
                                Int32Conv.Data1 = source[startIndex + 3];

                                successful = true;
                                break;
                            // Any other enum value is rejected, and Value stays 0.
                            default:
                                successful = false;
                                break;
                        }
                    }
                    catch
                    {
                        successful = false;
                    }
                }
            }

            return successful;
        }

        public bool TryParse(string value)
        {
            // The out argument writes straight into the union, and Int32.TryParse sets it to 0 on
            // failure. The text first passes through lsCFix.
            return Int32.TryParse(WSD9Utility.lsCFix(value), out Int32Conv.Value);
        }

        /// <summary>
        /// Returns a new four-byte array in the order TryParse(byte[]) reads, so the two
        /// round-trip.
        /// </summary>
        public byte[] ToByteArray()
        {
            return new Byte[] 
            { 
                Int32Conv.Data4, 
                Int32Conv.Data3, 
                Int32Conv.Data2, 
                Int32Conv.Data1 
            };
        }

        /// <summary>
        /// Needs four free slots from index, because index + 3 must be a valid position. With an
        /// 8-byte buffer, index 4 succeeds and leaves index at 8, while index 5 returns false and
        /// leaves both index and buffer untouched. A null buffer throws.
        /// </summary>
        public bool ToByteArray(byte[] buffer, ref int index)
        {
            bool successful = false;
            if ((index + 3) < buffer.Length)
            {
                buffer[index++] = Int32Conv.Data4;
                buffer[index++] = Int32Conv.Data3;
                buffer[index++] = Int32Conv.Data2;
                buffer[index++] = Int32Conv.Data1;
                successful = true;
            }

            return successful;
        }

        /// <summary>
        /// Uses the same bounds rule and index advance as the two-argument overload. LittleEndian
        /// writes 56 78 12 34 for 0x12345678 on a little-endian host, the layout TryParse reads for
        /// that setting. Any other enum value returns false without moving index.
        /// </summary>
        public bool ToByteArray(byte[] buffer, ref int index, ComEndianness endianness)
        {
            bool successful = false;
            if ((index + 3) < buffer.Length)
            {
                switch (endianness)
                {
                    case ComEndianness.LittleEndian:
                        buffer[index++] = Int32Conv.Data2;
                        buffer[index++] = Int32Conv.Data1;
                        buffer[index++] = Int32Conv.Data4;
                        buffer[index++] = Int32Conv.Data3;
                        successful = true;
                        break;
                    case ComEndianness.BigEndian:
                        buffer[index++] = Int32Conv.Data4;
                        buffer[index++] = Int32Conv.Data3;
                        buffer[index++] = Int32Conv.Data2;
                        buffer[index++] = Int32Conv.Data1;
                        successful = true;
                        break;
                    default:
                        successful = false;
                        break;
                }
            }

            return successful;
        }

        /// <summary>
        /// These overloads format Value exactly as Int32 would, so byte order plays no part in
        /// them.
        /// </summary>
        public override string ToString()
        {
            return Int32Conv.Value.ToString();
        }
        public string ToString(IFormatProvider provider)
        {
            return Int32Conv.Value.ToString(provider);
        }
        public string ToString(string format)
        {
            return Int32Conv.Value.ToString(format);
        }
        public string ToString(string format, IFormatProvider provider)
        {
            return Int32Conv.Value.ToString(format, provider);
        }

        public Int32 Value
        {
            get
            {
                return Int32Conv.Value;
            }

            set
            {
                Int32Conv.Value = value;
            }
        }
    }
}
