/*
 * Stores an unsigned 16-bit value in an explicit-layout struct whose two byte fields overlap it,
 * so setting either the value or the bytes updates the other. Every parser first zeroes the value,
 * then fills Data2 as the high byte and Data1 as the low byte. Every writer emits Data2 then
 * Data1. The constructors forward to the matching TryParse overload and drop its result. The
 * endianness arguments are accepted but never change the byte order.
 */
using System;
using System.Runtime.InteropServices;

namespace TelsaVan
{
    /// <summary>
    /// A 16-bit unsigned integer viewed as two overlapping bytes. Transfers are big-endian, most
    /// significant byte first.
    /// </summary>
    public class WSD9UInt16
    {
        /// <summary>
        /// Value, Data1 and Data2 all start at offset 0 or 1, so a write to one field is seen at
        /// once through the others with no copying step.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        public struct UInt16Converter
        {
            [FieldOffset(0)]
            public UInt16 Value;
            [FieldOffset(0)]
            public Byte Data1;
            [FieldOffset(1)]
            public Byte Data2;
        }

        public UInt16Converter UInt16Conv;
        /// <summary>
        /// Every byte-level read and write in this class moves exactly this many bytes.
        /// </summary>
        public const int Length = 2;

        public WSD9UInt16()
        {
            UInt16Conv.Value = 0;
        }

        public WSD9UInt16(UInt16 value)
        {
            UInt16Conv.Value = value;
        }

        /// <summary>
        /// The parse result is discarded, so a byte source that is too short leaves the new object
        /// at 0 with no error.
        /// </summary>
        public WSD9UInt16(byte[] value)
        {
            TryParse(value);
        }
        public WSD9UInt16(byte[] value, int startIndex)
        {
            TryParse(value, startIndex);
        }
        public WSD9UInt16(byte[] value, int startIndex, ComEndianness endianness)
        {
            TryParse(value, startIndex, endianness);
        }
        public WSD9UInt16(string value)
        {
            TryParse(value);
        }

        public bool TryParseHex(string source)
        {
            bool successful = false;
            UInt16Conv.Value = 0;

            string hexValue = source.Trim();
            // Reads only the first 4 hex characters. For example, "012C" gives 300. Shorter input
            // fails with the value at 0.
            if (hexValue.Length >= 4)
            {
                try
                {
                    // The loop only visits i = 0 and i = 2, so the default branch is never
                    // reached. Characters after the fourth are ignored, so "012CFF" also gives
                    // 300.
                    for (int i = 0; i < 4; i += 2)
                    {
                        switch (i)
                        {
                            case 0:
                                {
                                    UInt16Conv.Data2 = Convert.ToByte(hexValue.Substring(i, 2), 16);
                                    break;
                                }
                            case 2:
                                {
                                    UInt16Conv.Data1 = Convert.ToByte(hexValue.Substring(i, 2), 16);
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }

                    successful = true;
                }
                catch
                {
                    // Reached when a pair is not valid hex, because Convert.ToByte throws on it.
                    successful = false;
                }
            }

            return successful;
        }

        public bool TryParse(byte[] source)
        {
            bool successful = false;
            // Reset first, so that any failure leaves 0.
            UInt16Conv.Value = 0;

            if (source != null)
            {
                if (source.Length >= 2)
                {
                    try
                    {
                        // The first byte becomes the high byte. For example, 01 2C gives 300.
                        UInt16Conv.Data2 = source[0];
                        UInt16Conv.Data1 = source[1];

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

        public bool TryParse(byte[] source, int startIndex)
        {
            // With no order given, this reads big-endian, the same as every other path here.
            return TryParse(source, startIndex, ComEndianness.BigEndian);
        }

        public bool TryParse(byte[] source, int startIndex, ComEndianness endianness)
        {
            bool successful = false;
            UInt16Conv.Value = 0;

            if (source != null)
            {
                // Needs two bytes starting at startIndex. Otherwise it returns false and the value
                // stays 0.
                if (source.Length >= (startIndex + 2))
                {
                    // A negative startIndex can pass the length check. For example, startIndex -1
                    // with a 2-byte array gives 2 >= 1, but source[-1] throws and the catch
                    // returns false.
                    try
                    {
                        // The endianness argument is not consulted. Both LittleEndian and
                        // BigEndian read the first byte as the high byte.
                        UInt16Conv.Data2 = source[startIndex + 0];
                        UInt16Conv.Data1 = source[startIndex + 1];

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

        public bool TryParse(string value)
        {
            // Parses with the current culture. On failure, the value is set to 0.
            return UInt16.TryParse(value, out UInt16Conv.Value);
        }

        /// <summary>
        /// Always two bytes, high byte first.
        /// </summary>
        public byte[] ToByteArray()
        {
            return new Byte[] 
            { 
                UInt16Conv.Data2, 
                UInt16Conv.Data1 
            };
        }

        /// <summary>
        /// For a 4-byte buffer, index 2 passes because 3 &lt; 4, and the call writes bytes 2 and 3
        /// and leaves index at 4. Index 3 fails because 4 &lt; 4 is false.
        /// </summary>
        public bool ToByteArray(byte[] buffer, ref int index)
        {
            bool successful = false;
            // Writes two bytes and advances index by 2 only when both fit. Otherwise nothing is
            // written.
            if ((index + 1) < buffer.Length)
            {
                buffer[index++] = UInt16Conv.Data2;
                buffer[index++] = UInt16Conv.Data1;
                successful = true;
            }

            return successful;
        }

        /// <summary>
        /// The endianness argument has no effect. The output is identical to the two-argument
        /// overload.
        /// </summary>
        public bool ToByteArray(byte[] buffer, ref int index, ComEndianness endianness)
        {
            bool successful = false;
            if ((index + 1) < buffer.Length)
            {
                buffer[index++] = UInt16Conv.Data2;
                buffer[index++] = UInt16Conv.Data1;
                successful = true;
            }

            return successful;
        }

        /// <summary>
        /// Formats with the current culture. Use the provider overloads for culture-independent
        /// text.
        /// </summary>
        public override string ToString()
        {
            return UInt16Conv.Value.ToString();
        }
        public string ToString(IFormatProvider provider)
        {
            return UInt16Conv.Value.ToString(provider);
        }
        public string ToString(string format)
        {
            return UInt16Conv.Value.ToString(format);
        }
        public string ToString(string format, IFormatProvider provider)
        {
            return UInt16Conv.Value.ToString(format, provider);
        }

        /// <summary>
        /// Setting this replaces both overlapping bytes at once, so later byte writes reflect the
        /// new value.
        /// </summary>
        public UInt16 Value
        {
            get
            {
                return UInt16Conv.Value;
            }

            set
            {
                UInt16Conv.Value = value;
            }
        }
    }
}
