/*
 * Each lsC extension forwards its argument unchanged to the WSD9Utility method of the same name,
 * so it can be called on a string, or for lsCByte also on any object. No checking is done here, so
 * results for null or badly formed text are those of WSD9Utility.
 */
namespace TelsaVan
{
    /// <summary>
    /// The lsC conversions of WSD9Utility in extension form, e.g. "12".lsCInt().
    /// </summary>
    public static class WSD9StringExtensions
    {
        public static byte lsCByte(this string value)
        {
            return WSD9Utility.lsCByte(value);
        }

        /// <summary>
        /// A value typed as string binds to the string overload; this overload takes any other
        /// static type.
        /// </summary>
        public static byte lsCByte(this object value)
        {
            return WSD9Utility.lsCByte(value);
        }

        public static ushort lsCUInt16(this string value)
        {
            return WSD9Utility.lsCUInt16(value);
        }

        public static uint lsCUInt32(this string value)
        {
            return WSD9Utility.lsCUInt32(value);
        }

        public static float lsCFloat(this string value)
        {
            return WSD9Utility.lsCFloat(value);
        }

        public static double lsCDbl(this string value)
        {
            return WSD9Utility.lsCDbl(value);
        }

        public static int lsCInt(this string value)
        {
            return WSD9Utility.lsCInt(value);
        }

        public static int lsCGetNumberInt(this string value)
        {
            return WSD9Utility.lsCGetNumberInt(value);
        }
    }
}
