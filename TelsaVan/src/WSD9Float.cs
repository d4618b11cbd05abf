using System;
using System.Runtime.InteropServices;

namespace TelsaVan
{
    /// <summary>
    /// A 32-bit float (IEEE 754 single) viewed as four overlapping bytes, read from and written
    /// to a ModBus buffer in the same byte order as WSD9Int32: BigEndian is most significant
    /// byte first, LittleEndian swaps the two 16-bit halves.
    /// </summary>
    public class WSD9Float
    {
        [StructLayout(LayoutKind.Explicit, Size = 4)]
        public struct FloatConverter
        {
            [FieldOffset(0)]
            public Single Value;
            [FieldOffset(0)]
            public Byte Data1;
            [FieldOffset(1)]
            public Byte Data2;
            [FieldOffset(2)]
            public Byte Data3;
            [FieldOffset(3)]
            public Byte Data4;
        }

        public FloatConverter FloatConv;

        public WSD9Float(Single value)
        {
            FloatConv.Value = value;
        }

        public WSD9Float(byte[] value, int startIndex, ComEndianness endianness)
        {
            TryParse(value, startIndex, endianness);
        }

        /// <summary>
        /// Needs four bytes from startIndex; otherwise returns false with the value at 0.
        /// </summary>
        public bool TryParse(byte[] source, int startIndex, ComEndianness endianness)
        {
            FloatConv.Value = 0;
            if (source == null || source.Length < (startIndex + 4))
            {
                return false;
            }

            switch (endianness)
            {
                case ComEndianness.LittleEndian:
                    FloatConv.Data4 = source[startIndex + 2];
                    FloatConv.Data3 = source[startIndex + 3];
                    FloatConv.Data2 = source[startIndex + 0];
                    FloatConv.Data1 = source[startIndex + 1];
                    return true;
                case ComEndianness.BigEndian:
                    FloatConv.Data4 = source[startIndex + 0];
                    FloatConv.Data3 = source[startIndex + 1];
                    FloatConv.Data2 = source[startIndex + 2];
                    FloatConv.Data1 = source[startIndex + 3];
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
                    buffer[index++] = FloatConv.Data2;
                    buffer[index++] = FloatConv.Data1;
                    buffer[index++] = FloatConv.Data4;
                    buffer[index++] = FloatConv.Data3;
                    return true;
                case ComEndianness.BigEndian:
                    buffer[index++] = FloatConv.Data4;
                    buffer[index++] = FloatConv.Data3;
                    buffer[index++] = FloatConv.Data2;
                    buffer[index++] = FloatConv.Data1;
                    return true;
                default:
                    return false;
            }
        }

        public Single Value
        {
            get { return FloatConv.Value; }
            set { FloatConv.Value = value; }
        }
    }
}
