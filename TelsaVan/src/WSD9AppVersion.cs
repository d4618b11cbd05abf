using System.Drawing;
using TelsaVan.Properties;

namespace TelsaVan
{
	public static class WSD9AppVersion
	{
		public enum AppVersionEnum
		{
			SYRINEXVersion,
			FMDVersion,
			RFIVersion
		}

		/// <summary>
		/// Only RFIVersion gets its own icon. Every other edition, including an out-of-range enum
		/// value, falls back to the standard form icon.
		/// </summary>
		public static Icon GetAppIcon()
		{
			Icon icon = Resources.winsd9_form_icon;

			switch (AppVersion)
			{
				case AppVersionEnum.SYRINEXVersion:
					icon = Resources.winsd9_form_icon;
					break;

				case AppVersionEnum.FMDVersion:
					icon = Resources.winsd9_form_icon;
					break;

				case AppVersionEnum.RFIVersion:
					icon = Resources.winsd9_badger_icon;
					break;

				default:
					icon = Resources.winsd9_form_icon;
					break;
			}

			return icon;
		}

		/// <summary>
		/// Process-wide edition switch read by GetAppIcon. Unset, it is SYRINEXVersion, the enum's
		/// first value.
		/// </summary>
		public static AppVersionEnum AppVersion { get; set; }
	}
}
