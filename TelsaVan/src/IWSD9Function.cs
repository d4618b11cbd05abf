using System;
using C1.Win.C1Ribbon;
using System.Drawing;
using TelsaVan;
using C1.Win.C1Sizer;
using System.Windows.Forms;

namespace TelsaVan
{
	/// <summary>
	/// Contract for a plug-in function shown on a ribbon tab for one transmitter. Initialize must
	/// run before IsActive or the controls are meaningful.
	/// </summary>
	public interface IWSD9Function
	{
		// Methods
		// Initialize the function
		bool Initialize(IWSD9Transmitter transmitter, RibbonTab hostRibbonTab, WSD9Settings settings);

		// update the controls
		void UpdateControls();

		// Properties
		// reference to the details parent
		RibbonTab HostRibbonTab { get; set; }

		// the name as displayed in the title bar
		string DisplayName { get; set; }

		// the type name of the function
		string TypeName { get; }

		// the full name of the function
		string TypeNameFull { get; }

		// groupname... in most cases this is the function name but can be changed in some cases
		string GroupName { get; set; }

		// per transmitter localizer
		WSD9Localizer Localizer { get; set; }

		// per transmitter settings
		WSD9Settings Settings { get; set; }

		// value to determine if the function has changed
		bool Changed { get; set; }

		// index of the function used for handling persistance
		int Index { get; set; }

		// returns the "version of the function"
		DateTime VersionDate { get; }
		/// <summary>
		/// Text form of the function version, shown alongside VersionDate.
		/// </summary>
		string Version { get; }

		// parameter for the "plugged in function"
		object[] Params { get; set; }

		// the image to be used to show the details tabpg images
		Image SmallImage { get; }

		// the image the be used for native image in the detail tabpg
		Image LargeImage { get; }

		// gets set when the functions has not been initialized
		bool IsActive { get; }

		// is the function password protected?
		bool IsPWProtected { get; }

		// is the function registration protected?
		bool IsRegistrationProtected { get; }

		// Tooltip ToolTip attribute. Not meant for the details but more a short description
		string Title { get; set; }

		// Tooltip ToolTip attribute.
		string ToolTipText { get; set; }

		// Tooltip ToolTip attribute.
		string Description { get; set; }

		// reference to the transmitter
		IWSD9Transmitter Transmitter { get; set; }
	}
}
