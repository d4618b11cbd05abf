/*
 * Holds one dashboard widget's settings: the form type that displays it, its texts, twelve
 * optional transmitter item references, and minimum and maximum values. Save writes each setting
 * as a child node of a given XML node, storing item references as their ItemID text or as empty
 * text. Load reads them back and resolves each ID through Function.Transmitter.Items, so the
 * transmitter and its items must exist before loading. Show creates a form of the stored type and
 * records it in WidgetForm and Visible. That form's FormClosed handler clears both again, while
 * Close and Update forward to the open form by casting it to Type.
 */
using System;
using System.Linq;
using System.Xml;
using TelsaVan;
using BrivaNo;
using System.Windows.Forms;

namespace BrivaNo
{
	public class WSD9Widget
	{
		/// <summary>
		/// Takes the transmitter index and the item ID, e.g. index 2 and item 15 give "TXM2.ITM15".
		/// </summary>
		private const string HKeyWidgetName = "TXM{0:D}.ITM{1:D}";
		/// <summary>
		/// Item title first, transmitter title second, e.g. "Flow" and "Meter1" give "Flow - Meter1
		/// widget".
		/// </summary>
		private const string HKeyWidgetTitle = "{0} - {1} widget";
		private const string HKeyWidgetTitleError = "Parameter less widget";

		
		private string _title;

		#region Constructor
		public WSD9Widget(IWSD9Function function)
		{
			this.Function = function;
		}
		#endregion Constructor

		#region Methods
		/// <summary>
		/// Returns false only for a null node; otherwise writes every field and returns true. Type
		/// must be set, because its FullName is read unconditionally.
		/// </summary>
		public bool Save(XmlNode widgetNode)
		{
			bool success = false;

			if (widgetNode == null) return success;

			// Type
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "Type", Type.FullName);
			// Title
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "Title", this.Title);
			// Description
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "Description", this.Description);
			// FormName
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "FormName", this.FormName);

			// Items
			SaveItemID(this.Item, widgetNode, "Item");
			// An empty node is written for each unset item, so every item node is present for Load
			// to read.
			SaveItemID(this.MinimumItem, widgetNode, "MinimumItem");
			SaveItemID(this.MaximumItem, widgetNode, "MaximumItem");
			SaveItemID(this.SetupItem, widgetNode, "SetupItem");
			SaveItemID(this.EnableItem, widgetNode, "EnableItem");
			SaveItemID(this.StartItem, widgetNode, "StartItem");
			SaveItemID(this.StopItem, widgetNode, "StopItem");
			SaveItemID(this.ClearItem, widgetNode, "ClearItem");
			SaveItemID(this.Item2, widgetNode, "Item2");
			SaveItemID(this.SlopeItem, widgetNode, "SlopeItem");
			SaveItemID(this.OffsetItem, widgetNode, "OffsetItem");
			SaveItemID(this.ReferenceVoltageItem, widgetNode, "ReferenceVoltageItem");

			// MaximumValue
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "MaximumValue", this.MaximumValue.ToString());
			// MinimumValue
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "MinimumValue", this.MinimumValue.ToString());
			// Selected
			TelsaVan.WSD9Xml.CreateNode(widgetNode, "Selected", this.Selected.ToString());

			// The numeric values were formatted with the current culture, and Selected as "True"
			// or "False".
			success = true;

			return success;
		}

		/// <summary>
		/// Returns whether an ID was written, i.e. false for a null item.
		/// </summary>
		bool SaveItemID(WSD9Item item, XmlNode widgetNode, string nodeName)
		{
			bool success = false;

			if (item == null)
			{
				TelsaVan.WSD9Xml.CreateNode(widgetNode, nodeName, string.Empty);
			}
			else
			{
				TelsaVan.WSD9Xml.CreateNode(widgetNode, nodeName, item.ItemID.ToString());
				success = true;
			}

			return success;
		}

		/// <summary>
		/// The result reflects only whether the stored type name was recognized. All other fields
		/// are still loaded when it is not.
		/// </summary>
		public bool Load(XmlNode widgetNode)
		{
			bool success = false;

			if (widgetNode == null) return success;

			// Type
			string typeName = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "Type");
			// On an unknown or blank name, LoadType leaves Type as it was and returns false.
			success = LoadType(typeName);
			// Title
			this.Title = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "Title");
			// Description
			this.Description = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "Description");
			// FormName
			this.FormName = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "FormName");

			// A blank node gives null, and any other value is looked up on the transmitter, which
			// must therefore be non-null.
			this.Item = LoadItemID(widgetNode, "Item");
			this.MinimumItem = LoadItemID(widgetNode, "MinimumItem");
			this.MaximumItem = LoadItemID(widgetNode, "MaximumItem");
			this.SetupItem = LoadItemID(widgetNode, "SetupItem");
			this.EnableItem = LoadItemID(widgetNode, "EnableItem");
			this.StartItem = LoadItemID(widgetNode, "StartItem");
			this.StopItem = LoadItemID(widgetNode, "StopItem");
			this.ClearItem = LoadItemID(widgetNode, "ClearItem");
			this.Item2 = LoadItemID(widgetNode, "Item2");
			this.SlopeItem = LoadItemID(widgetNode, "SlopeItem");
			this.OffsetItem = LoadItemID(widgetNode, "OffsetItem");
			this.ReferenceVoltageItem = LoadItemID(widgetNode, "ReferenceVoltageItem");

			// MaximumValue
			typeName = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "MaximumValue");
			// A missing or blank value loads as 0; the same rule applies to MinimumValue below.
			if (string.IsNullOrWhiteSpace(typeName) == true)
			{
				this.MaximumValue = 0;
			}
			else
			{
				this.MaximumValue = WSD9Utility.lsCDbl(typeName);
			}

			// MinimumValue
			typeName = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "MinimumValue");
			if (string.IsNullOrWhiteSpace(typeName) == true)
			{
				this.MinimumValue = 0;
			}
			else
			{
				this.MinimumValue = WSD9Utility.lsCDbl(typeName);
			}

			// Selected
			typeName = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, "Selected");
			// A missing or blank value leaves the widget unselected.
			if (string.IsNullOrWhiteSpace(typeName) == true)
			{
				this.Selected = false;
			}
			else
			{
				this.Selected = WSD9Utility.lsCBool(typeName);
			}

			return success;
		}

		/// <summary>
		/// Converts the stored text with lsCInt and asks the transmitter's item list for that ID.
		/// Empty or whitespace text skips the lookup and returns null.
		/// </summary>
		WSD9Item LoadItemID(XmlNode widgetNode, string nodeName)
		{
			WSD9Item item = null;

			string itemNumber = TelsaVan.WSD9Xml.GetNodeValue(widgetNode, nodeName);

			if (string.IsNullOrWhiteSpace(itemNumber) == false)
			{
				int itemID = WSD9Utility.lsCInt(itemNumber);
				item = this.Function.Transmitter.Items.GetItem(itemID);
			}

			return item;
		}

		/// <summary>
		/// Accepts only the full names of the five widget form types handled by Show. Any other
		/// name, or a blank one, returns false without assigning Type.
		/// </summary>
		bool LoadType(string typeName)
		{
			bool success = false;
			if (string.IsNullOrWhiteSpace(typeName) == true) return success;

			success = true;
			if (typeName.Equals(typeof(WSD9AnalogInWidgetForm).FullName))
			{
				this.Type = typeof(WSD9AnalogInWidgetForm);
			}
			else if (typeName.Equals(typeof(WSD9AnalogOutWidgetForm).FullName))
			{
				this.Type = typeof(WSD9AnalogOutWidgetForm);
			}
			else if (typeName.Equals(typeof(WSD9DigitalIOWidgetForm).FullName))
			{
				this.Type = typeof(WSD9DigitalIOWidgetForm);
			}
			else if (typeName.Equals(typeof(WSD9RadialWidgetForm).FullName))
			{
				this.Type = typeof(WSD9RadialWidgetForm);
			}
			else if (typeName.Equals(typeof(WSD9ThermometerWidgetForm).FullName))
			{
				this.Type = typeof(WSD9ThermometerWidgetForm);
			}
			else
			{
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Both values fall back to placeholders ("Parameter less widget" and "?") when the
		/// transmitter or Item is null, so set Item first.
		/// </summary>
		public void Initialize()
		{
			this.Title = this.CreateWidgetTitle();
			this.FormName = CreateWidgetName();
		}

		/// <summary>
		/// Each call with a known Type creates and shows a new form and stores it in WidgetForm. A
		/// null or unrecognized Type does nothing.
		/// </summary>
		public void Show()
		{
			if (Type == typeof(WSD9AnalogOutWidgetForm))
			{
				this.WidgetForm = this.CreateAnalogOutWidgetForm();
			}
			else if (Type == typeof(WSD9DigitalIOWidgetForm))
			{
				this.WidgetForm = this.CreateDigitalIOWidgetForm();
			}
			else if (Type == typeof(WSD9RadialWidgetForm))
			{
				this.WidgetForm = this.CreateRadialWidgetForm();
			}
			else if (Type == typeof(WSD9ThermometerWidgetForm))
			{
				this.WidgetForm = this.CreateThermometerWidgetForm();
			}
			else if (Type == typeof(WSD9AnalogInWidgetForm))
			{
				this.WidgetForm = this.CreateAnalogInWidgetForm();
			}
		}

		/// <summary>
		/// Closing normally raises FormClosed, whose handler also clears WidgetForm and Visible.
		/// The form is cast with "as", so WidgetForm must actually be of the stored Type.
		/// </summary>
		public void Close()
		{
			if (Type == typeof(WSD9AnalogOutWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9AnalogOutWidgetForm).Close();
					Visible = false;
				}
			}
			else if (Type == typeof(WSD9DigitalIOWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9DigitalIOWidgetForm).Close();
					Visible = false;
				}
			}
			else if (Type == typeof(WSD9RadialWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9RadialWidgetForm).Close();
					Visible = false;
				}
			}
			else if (Type == typeof(WSD9ThermometerWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9ThermometerWidgetForm).Close();
					Visible = false;
				}
			}
			else if (Type == typeof(WSD9AnalogInWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9AnalogInWidgetForm).Close();
					Visible = false;
				}
			}
		}

		/// <summary>
		/// Forwards a refresh to the open form and does nothing when no form is open or Type is not
		/// one of the five handled types.
		/// </summary>
		public void Update()
		{
			if (Type == typeof(WSD9AnalogOutWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9AnalogOutWidgetForm).UpdateWidget();
				}
			}
			else if (Type == typeof(WSD9DigitalIOWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9DigitalIOWidgetForm).UpdateWidget();
				}
			}
			else if (Type == typeof(WSD9RadialWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9RadialWidgetForm).UpdateWidget();
				}
			}
			else if (Type == typeof(WSD9ThermometerWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9ThermometerWidgetForm).UpdateWidget();
				}
			}
			else if (Type == typeof(WSD9AnalogInWidgetForm))
			{
				if (WidgetForm != null)
				{
					(WidgetForm as WSD9AnalogInWidgetForm).UpdateWidget();
				}
			}
		}

		/// <summary>
		/// Each create method subscribes to FormClosed before showing the form, so closing it
		/// always reaches the handler. Visible is set only after Show has returned.
		/// </summary>
		Form CreateAnalogInWidgetForm()
		{
			WSD9AnalogInWidgetForm widget = new WSD9AnalogInWidgetForm(this);
			widget.FormClosed += Form_FormClosed;
			widget.Show();
			this.Visible = true;

			return widget;
		}

		Form CreateThermometerWidgetForm()
		{
			WSD9ThermometerWidgetForm widget = new WSD9ThermometerWidgetForm(this);
			widget.FormClosed += Form_FormClosed;
			widget.Show();
			this.Visible = true;

			return widget;
		}

		Form CreateRadialWidgetForm()
		{
			WSD9RadialWidgetForm widget = new WSD9RadialWidgetForm(this);
			widget.FormClosed += Form_FormClosed;
			widget.Show();
			this.Visible = true;

			return widget;
		}

		Form CreateDigitalIOWidgetForm()
		{
			WSD9DigitalIOWidgetForm widget = new WSD9DigitalIOWidgetForm(this);
			widget.FormClosed += Form_FormClosed;
			widget.Show();
			this.Visible = true;

			return widget;
		}

		Form CreateAnalogOutWidgetForm()
		{
			WSD9AnalogOutWidgetForm widget = new WSD9AnalogOutWidgetForm(this);
			widget.FormClosed += Form_FormClosed;
			widget.Show();
			this.Visible = true;

			return widget;
		}

		/// <summary>
		/// Shared by all five form kinds, so it resets state without knowing which kind closed.
		/// </summary>
		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			WidgetForm = null;
			this.Visible = false;
		}

		/// <summary>
		/// Returns "?" when the transmitter or Item is missing.
		/// </summary>
		public string CreateWidgetName()
		{
			string name = "?";

			if (this.Function.Transmitter != null && this.Item != null)
			{
				name = string.Format(HKeyWidgetName, this.Function.Transmitter.Index, this.Item.ItemID);
			}

			return name;
		}

		public string CreateWidgetTitle()
		{
			string title = HKeyWidgetTitleError;

			if (this.Function.Transmitter != null && this.Item != null)
			{
				title = string.Format(HKeyWidgetTitle, this.Item.Title, this.Function.Transmitter.Title);
			}

			return title;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Not set by any code in this class.
		/// </summary>
		public bool Changed
		{
			get;
			set;
		}
		public Form WidgetForm
		{
			get;
			set;
		}

		public IWSD9Function Function
		{
			get;
			set;
		}
		/// <summary>
		/// The form class Show creates; assigned by LoadType or from outside.
		/// </summary>
		public Type Type
		{
			get;
			set;
		}
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
		public string Description
		{
			get;
			set;
		}
		public string FormName
		{
			get;
			set;
		}
		/// <summary>
		/// Main item, should be analog in or analog out
		/// </summary>
		public WSD9Item Item
		{
			get;
			set;
		}
		/// <summary>
		/// Minimum or Zero item, can be null.
		/// </summary>
		public WSD9Item MinimumItem
		{
			get;
			set;
		}
		/// <summary>
		/// Maximum or Span item, can be null.
		/// </summary>
		public WSD9Item MaximumItem
		{
			get;
			set;
		}
		/// <summary>
		/// Setup item, can be null.
		/// </summary>
		public WSD9Item SetupItem
		{
			get;
			set;
		}
		/// <summary>
		/// Enable item, can be null.
		/// </summary>
		public WSD9Item EnableItem
		{
			get;
			set;
		}
		/// <summary>
		/// Start item, can be null.
		/// </summary>
		public WSD9Item StartItem
		{
			get;
			set;
		}
		/// <summary>
		/// Stop item, can be null.
		/// </summary>
		public WSD9Item StopItem
		{
			get;
			set;
		}
		/// <summary>
		/// Clear item, can be null. 
		/// </summary>
		public WSD9Item ClearItem
		{
			get;
			set;
		}
		/// <summary>
		/// Second item, can be null. 
		/// </summary>
		public WSD9Item Item2
		{
			get;
			set;
		}
		/// <summary>
		/// Slope Factor item, can be null.
		/// </summary>
		public WSD9Item SlopeItem
		{
			get;
			set;
		}
		/// <summary>
		/// Offset item, can be null.
		/// </summary>
		public WSD9Item OffsetItem
		{
			get;
			set;
		}
		/// <summary>
		/// Reference Voltage Item item, can be null.
		/// </summary>
		public WSD9Item ReferenceVoltageItem
		{
			get;
			set;
		}

		public double MaximumValue
		{
			get;
			set;
		}
		public double MinimumValue
		{
			get;
			set;
		}
		public bool Selected
		{
			get;
			set;
		}
		public bool Visible
		{
			get;
			set;
		}
		/// <summary>
		/// Not set by Initialize in this class; only code in this assembly can set it.
		/// </summary>
		public bool Initialized
		{
			get;
			internal set;
		}
		#endregion
	}
}
