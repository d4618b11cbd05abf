/*
 * Converts a float to and from an eight-character hex string of its four raw bytes by overlaying
 * both views in the FPCONV union. Every method writes the shared fp field, so each call overwrites
 * the last one's bytes. The hex pairs follow memory order, and the parsing methods read them back
 * in that same order, so ToHexString output round-trips to the same float.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TelsaVan;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using C1.Win.C1Input;
using SolsaVio;

namespace TelsaVan
{
	#region WSD9FloatConverter
	public class WSD9FloatConverter
	{
		/// <summary>
		/// Explicit layout places f and data1 to data4 at the same offsets, so the bytes are f in
		/// memory order; on a little-endian machine 1.0f (bits 0x3F800000) gives data1 00, data2
		/// 00, data3 80, data4 3F.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 4)]
		public struct FPCONV
		{
			[FieldOffset(0)]
			public float f;

			[FieldOffset(0)]
			public byte data1;

			[FieldOffset(1)]
			public byte data2;

			[FieldOffset(2)]
			public byte data3;

			[FieldOffset(3)]
			public byte data4;
		};
		public FPCONV fp;

		public string ToHexString(float value)
		{
			// Each byte is padded to two uppercase digits, so the result is always eight
			// characters, for example 0000803F for 1.0f on little-endian.
			fp.f = value;
			return String.Format("{0:X2}", fp.data1) + String.Format("{0:X2}", fp.data2) +
				String.Format("{0:X2}", fp.data3) + String.Format("{0:X2}", fp.data4);
		}

		public bool TryToHextString(string value, out string hexString)
		{
			Boolean isDone = false;
			// parse the value
			if (lsTryParse(value, out fp.f) == true)
			{
				hexString = ToHexString(fp.f);
				isDone = true;
			}
			else
			{
				hexString = string.Empty;
				isDone = false;
			}
			return isDone;
		}

        public float ToFloat(string value)
        {
            float convertedValue = 0.0F;

            // Only the first eight characters after trimming are read; shorter input or bad hex
            // yields 0, which looks the same as a real zero, and a null value throws before the
            // try.
            String s = value.Trim();
            if (s.Length >= 8)
            {
                try
                {
                    fp.data1 = Convert.ToByte(s.Substring(0, 2), 16);
                    fp.data2 = Convert.ToByte(s.Substring(2, 2), 16);
                    fp.data3 = Convert.ToByte(s.Substring(4, 2), 16);
                    fp.data4 = Convert.ToByte(s.Substring(6, 2), 16);
                    convertedValue = fp.f;
                }
                catch
                {
                    convertedValue = 0.0f;
                }
            }
            return convertedValue;
        }

		public Boolean TryToFloat(string value, out float floatValue)
		{
			Boolean isDone = false;
			floatValue = 0.0f;

			String s = value.Trim();
			if (s.Length >= 8)
			{
				try
				{
                    // The pair at offset i fills byte i/2 + 1; if a later pair fails, earlier
                    // bytes stay in fp but floatValue is reset to 0.
                    for (Int32 i = 0; i < 8; i += 2)
                    {
                        switch (i)
                        {
                            case 0:
                                fp.data1 = Convert.ToByte(s.Substring(i, 2), 16);
                                break;
                            case 2:
                                fp.data2 = Convert.ToByte(s.Substring(i, 2), 16);
                                break;
                            case 4:
                                fp.data3 = Convert.ToByte(s.Substring(i, 2), 16);
                                break;
                            case 6:
                                fp.data4 = Convert.ToByte(s.Substring(i, 2), 16);
                                break;
                        }
                    }
					floatValue = fp.f;
					isDone = true;
				}
				catch
				{
					floatValue = 0.0f;
					isDone = false;
				}
			}

			return isDone;
		}

		/// <summary>
		/// Any exception from Single.Parse, which uses the current culture, gives false with x set
		/// to 0.
		/// </summary>
		public static Boolean lsTryParse(String value, out Single x)
		{
			try
			{
				x = Single.Parse(value);
				return true;
			}
			catch
			{
				x = 0.0f;
				return false;
			}
		}

	}
	#endregion
}
