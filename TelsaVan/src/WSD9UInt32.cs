using System;
using System.Runtime.InteropServices;

namespace TelsaVan
{
    /// <summary>
    /// A 32-bit unsigned integer viewed as four overlapping bytes, read from and written to a
    /// ModBus buffer in the same byte order as WSD9Int32: BigEndian is most significant byte
    /// first, LittleEndian swaps the two 16-bit halves.
    /// </summary>
    public class WSD9UInt32
    {
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        public struct UInt32Converter
        {
            [FieldOffset(0)]
            public UInt32 Value;
            [FieldOffset(0)]
            public Byte Data1;
            [FieldOffset(1)]
            public Byte Data2;
            [FieldOffset(2)]
            public Byte Data3;
            [FieldOffset(3)]
            public Byte Data4;
        }

        public UInt32Converter UInt32Conv;

        public WSD9UInt32(UInt32 value)
        {
            UInt32Conv.Value = value;
        }

        public WSD9UInt32(byte[] value, int startIndex, ComEndianness endianness)
        {
            TryParse(value, startIndex, endianness);
        }

        /// <summary>
        /// Needs four bytes from startIndex; otherwise returns false with the value at 0.
        /// </summary>
        public bool TryParse(byte[] source, int startIndex, ComEndianness endianness)
        {
            UInt32Conv.Value = 0;
            if (source == null || source.Length < (startIndex + 4))
            {
                return false;
            }

            switch (endianness)
            {
                case ComEndianness.LittleEndian:
                    UInt32Conv.Data4 = source[startIndex + 2];
                    UInt32Conv.Data3 = source[startIndex + 3];
                    UInt32Conv.Data2 = source[startIndex + 0];
                    UInt32Conv.Data1 = source[startIndex + 1];
                    return true;
                case ComEndianness.BigEndian:
                    UInt32Conv.Data4 = source[startIndex + 0];
                    UInt32Conv.Data3 = source[startIndex + 1];
                    UInt32Conv.Data2 = source[startIndex + 2];
                    UInt32Conv.Data1 = source[startIndex + 3];
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Writes four bytes at index and advances index by 4; returns false, writing nothing,
        /// when they do not fit.
        /// </summary>
        public bool ToByteArray(byte[] buffer, ref int index, ComEndianness endianness)
        {
            if ((index + 3) >= buffer.Length)
            {
                return false;
            }

            switch (endianness)
            {
                case ComEndianness.LittleEndian:
                    buffer[index++] = UInt32Conv.Data2;
                    buffer[index++] = UInt32Conv.Data1;
                    buffer[index++] = UInt32Conv.Data4;
                    buffer[index++] = UInt32Conv.Data3;
                    return true;
                case ComEndianness.BigEndian:
                    buffer[index++] = UInt32Conv.Data4;
                    buffer[index++] = UInt32Conv.Data3;
                    buffer[index++] = UInt32Conv.Data2;
                    buffer[index++] = UInt32Conv.Data1;
                    return true;
                default:
                    return false;
            }
        }

        public UInt32 Value
        {
            get { return UInt32Conv.Value; }
            set { UInt32Conv.Value = value; }
        }
    }
}
