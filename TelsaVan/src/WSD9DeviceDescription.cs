using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using SolsaVio;

namespace TelsaVan
{
	#region WSD9BaudRates
	/// <summary>
	/// Every property reads or writes the XML attribute directly, so changes go straight into the
	/// device description document. Setters also raise Changed.
	/// </summary>
	public class WSD9BaudRate
	{
		#region Constructors
		public WSD9BaudRate(XmlNode baudRateNode, WSD9BaudRates parent)
		{
			mBaseNode = baudRateNode;
			mParent = parent;
		}
		#endregion
		#region Properties
		public WSD9BaudRates Parent
		{
			get { return mParent; }
		}
		public XmlNode BaseNode
		{
			get { return mBaseNode; }
			set { mBaseNode = value; }
		}
		public Boolean Changed
		{
			get { return mChanged; }
			set { mChanged = value; }
		}
		public Int32 ID
		{
			get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); }
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString());
			}
		}
		public Int32 Value
		{
			get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Value")); }
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Value", value.ToString());
			}
		}
		#endregion
		#region Attributes
		private Boolean mChanged;
		private WSD9BaudRates mParent;
		private XmlNode mBaseNode;
		#endregion
	}
	/// <summary>
	/// A baud rate's ID is kept equal to its position in this list (see Reindex), because
	/// GetBaudRate looks entries up by position.
	/// </summary>
	public class WSD9BaudRates : List<WSD9BaudRate>
	{
		#region Constructors
		public WSD9BaudRates(XmlNode baudRatesNode, IWSD9Transmitter parent)
		{
			// The list is filled from the child nodes of "Bauds" below the given node, in document
			// order.
			Clear();
			mBaseNode = baudRatesNode;
			mParent = parent;
			CreateBaudRates();
		}
		#endregion
		#region Methods
		private XmlNode GetBaudRates()
		{
			return WSD9Xml.GetNode(mBaseNode, "Bauds");
		}
		public Boolean CreateBaudRates()
		{
			XmlNode baudRatesNode = GetBaudRates();
			if (baudRatesNode == null) return false;
			IEnumerator xNodeEnumerator = baudRatesNode.GetEnumerator();
			while (xNodeEnumerator.MoveNext())
			{
				WSD9BaudRate newBaudRate = new WSD9BaudRate((XmlNode)xNodeEnumerator.Current, this);
				Add(newBaudRate);
			}
			return true;
		}
		/// <summary>
		/// The new ID is the current count, so it matches the new entry's position. Every new entry
		/// starts at 1200 baud.
		/// </summary>
		public WSD9BaudRate Add()
		{
			if (BaseNode == null) return null;
			XmlNode baudsNode = GetBaudRates();
			if (baudsNode == null) return null;
			Int32 newID = this.Count;
			XmlNode newNode = WSD9Xml.CreateNode(baudsNode, "Baud");
			WSD9Xml.CreateAttribute(newNode, "ID", newID.ToString());
			WSD9Xml.CreateAttribute(newNode, "Value", "1200");
			WSD9BaudRate newBaud = new WSD9BaudRate(newNode, this);
			newBaud.Changed = true;
			this.Add(newBaud);
			return (newBaud);
		}
		public WSD9BaudRate GetBaudRate(Int32 baudRateID)
		{
			if (baudRateID < 0) return null;
			if (baudRateID >= this.Count) return null;
			return this[baudRateID];
		}
		public Boolean RemoveBaudRate(Int32 baudRateID)
		{
			XmlNode baseNode = GetBaudRates();
			if (baseNode == null) return false;
			// At least one baud rate must always remain, so removal stops when only one child node
			// is left.
			if (baseNode.ChildNodes.Count <= 1) return false; // can't delete the last baud rate
			WSD9BaudRate baudRate = GetBaudRate(baudRateID);
			if (baudRate == null) return false;
			try
			{
				baseNode.RemoveChild(baudRate.BaseNode);
				this.Remove(baudRate);
				// Once an entry is removed, later entries move down one place, and their ID
				// attributes are rewritten to match.
				Reindex();
				return true;
			}
			catch
			{
				return false;
			}
		}
		public void Reindex()
		{
			for (var i = 0; i < this.Count; ++i)
			{
				if (this[i].ID != i) { this[i].ID = i; }
			}
		}
		#endregion
		#region Properties
		public IWSD9Transmitter Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
		public XmlNode BaseNode
		{
			get { return mBaseNode; }
			set { mBaseNode = value; }
		}
		/// <summary>
		/// The attribute holds a list index, and the getter returns the baud value at that index,
		/// for example Default="2" gives this[2].Value. An index outside the list throws. The
		/// setter stores its argument as that index.
		/// </summary>
		public Int32 Default
		{
			get
			{
				Int32 defaultIndex = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(GetBaudRates(), "Default"));
				return this[defaultIndex].Value;
			}
			set
			{
				WSD9Xml.SetAttributeValue(GetBaudRates(), "Default", value.ToString());
			}
		}
		#endregion
		#region Attributes
		private XmlNode mBaseNode;
		private IWSD9Transmitter mParent;
		#endregion
	}
	#endregion
	#region WSD9DataTypes
	public class WSD9DataType
	{
		#region Constructors
		public WSD9DataType()
		{
			mFields = new WSD9DataTypeFields();
		}
		#endregion
		#region Properties
		public Int32 ID { get; set; }
		public String TypeName { get; set; }
		public WSD9DataTypeFields Fields { get { return mFields; } }
		#endregion
		#region Attributes
		WSD9DataTypeFields mFields;
		#endregion
	}
	public class WSD9DataTypeField
	{
		#region Properties
		public Int32 ID { get; set; }
		public String TypeName { get; set; }
		public String DefaultTitle { get; set; }
		public Int32 DefaultParentID { get; set; }
		#endregion
	}
	public class WSD9DataTypeFields : List<WSD9DataTypeField>
	{
		#region Constructors
		public WSD9DataTypeFields()
			: base()
		{
		}
		#endregion
	}
	/// <summary>
	/// Only data types that have at least one child node are added. Their fields come from the
	/// children of the first child node only.
	/// </summary>
	public class WSD9DataTypes : List<WSD9DataType>
	{
		#region Constructors
		public WSD9DataTypes(XmlNode dataTypesNode, IWSD9Transmitter parent)
		{
			Clear();
			mBaseNode = dataTypesNode;
			mParent = parent;
			CreateDataTypes();
		}
		#endregion
		#region Methods
		private XmlNode GetDataTypes()
		{
			return WSD9Xml.GetNode(mBaseNode, "DataTypes");
        }
        private XmlNode GetDataTypeFields()
        {
            return WSD9Xml.GetNode(mBaseNode, "Fields");
        }
        private Int32 CreateDataTypes()
        {
            XmlNode dataTypesNode = GetDataTypes();
            if (dataTypesNode == null)
            {
                // A missing "DataTypes" node leaves the list empty instead of throwing.
                Clear();
                return Count;
            }
            Clear();
            foreach (XmlNode node in dataTypesNode)
            {
                WSD9DataType newDataType = new WSD9DataType();
                newDataType.ID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node, "ID"));
                newDataType.TypeName = WSD9Xml.GetAttributeValue(node, "Type");
                if (node.ChildNodes.Count > 0)
                {
                    foreach (XmlNode fieldNode in node.ChildNodes[0].ChildNodes)
                    {
                        // DefaultTitle and DefaultParentID are never set from the XML here, so
                        // they keep their default values.
                        WSD9DataTypeField newField = new WSD9DataTypeField();
                        newField.ID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(fieldNode, "ID"));
                        newField.TypeName = WSD9Xml.GetAttributeValue(fieldNode, "Type");
                        newDataType.Fields.Add(newField);
                        newField = null;
                    }
                    Add(newDataType);
                    newDataType = null;
                }
            }
            return Count;
        }
        /// <summary>
        /// IDs come from the XML and are not positions. When IDs repeat, the first in document
        /// order wins; null means no match.
        /// </summary>
        public WSD9DataType GetDataType(Int32 dataTypeID)
		{
			WSD9DataType result = null;
			IEnumerable<WSD9DataType> query1 = from dt in this where dt.ID == dataTypeID select dt;
			if (query1 != null)
			{
				List< WSD9DataType> resultTypes = query1.ToList<WSD9DataType>();
				if (resultTypes.Count > 0)
				{
					result = resultTypes[0];
				}
			}
			return result;
		}

		/// <summary>
		/// This is a case-insensitive prefix match, so "Int" finds the first type whose name starts
		/// with "Int", for example "Int32".
		/// </summary>
		public WSD9DataType GetDataType(String dataTypeName)
		{
			WSD9DataType result = null;
			IEnumerable<WSD9DataType> query1 = from dt in this where dt.TypeName.StartsWith(dataTypeName, StringComparison.CurrentCultureIgnoreCase) select dt;
			if (query1 != null)
			{
				List<WSD9DataType> resultTypes = query1.ToList<WSD9DataType>();
				if (resultTypes.Count > 0)
				{
					result = resultTypes[0];
				}
			}
			return result;
		}
		#endregion
		#region Properties
		public IWSD9Transmitter Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
        #endregion
        #region Attributes
        private XmlNode mBaseNode;
		private IWSD9Transmitter mParent;
		#endregion
	}
	#endregion
	#region WSD9Dimensions
	public class WSD9Dimension
	{
		#region Constructors
		public WSD9Dimension(XmlNode DimensionNode, WSD9Dimensions Parent)
		{
			mBaseNode = DimensionNode;
			mParent = Parent;
			// The units are read at construction. A dimension without a "Units" node gets its
			// units from whatever WSD9Units does with a null node.
			mUnits = new WSD9Units(WSD9Xml.GetNode(mBaseNode, "Units"), this);
		}
		#endregion
		#region Methods
		/// <summary>
		/// Sets the same flag on the dimension and all its units, so a new dimension counts as
		/// changed as a whole.
		/// </summary>
		public void SetChangedFlag(Boolean Changed)
		{
			this.mChanged = Changed;
			foreach (WSD9Unit unit in this.mUnits)
			{
				unit.Changed = Changed;
			}
		}
		#endregion
		#region Properties
		public XmlNode BaseNode
		{
			get { return mBaseNode;  }
		}
		public WSD9Dimensions Parent
		{
			get { return mParent; }
		}
		public Boolean Changed
		{
			get { return mChanged; }
			set { mChanged = value; }
		}
		public WSD9Units Units
		{
			get { return mUnits; }
		}
		public Int32 DimensionID
		{
			get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID")); }
			set
			{
				this.mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString());
			}
		}
		public String Title
		{
			get { return WSD9Xml.GetAttributeValue(mBaseNode, "Title"); }
			set
			{
				this.mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Title", value);
			}
		}
		public Int32 DefaultMetricUnitID
		{
			get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Metric")); }
			set
			{
				this.mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Metric", value.ToString());
			}
		}
		public Int32 DefaultEnglishUnitID
		{
			get { return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "English")); }
			set
			{
				this.mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "English", value.ToString());
			}
		}
		#endregion
		#region Attributes
		public WSD9Units mUnits;
		private Boolean mChanged;
		private WSD9Dimensions mParent;
		private XmlNode mBaseNode;
		#endregion
	}
	public class WSD9Dimensions : List<WSD9Dimension>
	{
		#region Constructors
		public WSD9Dimensions(XmlNode dimensionsNode, IWSD9Transmitter parent)
		{
			mBaseNode = dimensionsNode;
			mParent = parent;
			CreateDimensions();
		}
		#endregion
		#region Methods
		private XmlNode GetDimensions()
		{
			return WSD9Xml.GetNode(mBaseNode, "Dimensions");
		}
		private Boolean CreateDimensions()
		{
			XmlNode dimsNode = GetDimensions();
			if (dimsNode == null) return false;
			foreach (XmlNode node in dimsNode)
			{
				WSD9Dimension newDim = new WSD9Dimension(node, this);
				this.Add(newDim);
			}
			return true;
		}
		/// <summary>
		/// Like baud rates, a dimension ID is its list position, and Reindex keeps the "ID"
		/// attribute in step after removals.
		/// </summary>
		public WSD9Dimension GetDimension(Int32 DimensionID)
		{
			if (DimensionID < 0) return null;
			if (DimensionID >= this.Count) return null;
			return this[DimensionID];
		}
		public WSD9Dimension GetDimension(String dimensionTitle)
		{
			List<WSD9Dimension> dims = this.Where(dimension => dimension.Title.Equals(dimensionTitle, StringComparison.CurrentCultureIgnoreCase)).ToList<WSD9Dimension>();
			if (dims.Count > 0)
			{
				return dims[0];
			}
			return null;
		}
		public WSD9Dimension AddDimension()
		{
			XmlNode dimsNode = GetDimensions();
			if (dimsNode == null) return null;
			// The new ID is the number of existing child nodes, which equals the new list position
			// only while list and XML hold the same entries.
			Int32 dimID = dimsNode.ChildNodes.Count;
			XmlNode dimNode = WSD9Xml.CreateNode(dimsNode, "Dimension");
			if (dimNode == null) return null;
			WSD9Xml.CreateAttribute(dimNode, "ID", dimID.ToString());
			WSD9Xml.CreateAttribute(dimNode, "Title", String.Format("Dimension{0}", dimID.ToString()));
			WSD9Xml.CreateAttribute(dimNode, "Metric", "0");
			WSD9Xml.CreateAttribute(dimNode, "English", "0");
			// Each new dimension needs at least one unit. The base unit has ID 0 and slope 1.0
			// with offset 0.0, so it converts a value to itself, and "Metric" and "English" both
			// point at it.
			XmlNode unitNode = CreateBaseUnit(dimNode);
			WSD9Dimension newDim = new WSD9Dimension(dimNode, this);
			newDim.SetChangedFlag(true);
			this.Add(newDim);
			return newDim;
		}
		public XmlNode CreateBaseUnit(XmlNode dimsNode)
		{
			XmlNode unitsNode = WSD9Xml.CreateNode(dimsNode, "Units");
			XmlNode unitNode = WSD9Xml.CreateNode(unitsNode, "Unit");
			Int32 unitID = 0;
			WSD9Xml.CreateAttribute(unitNode, "ID", unitID.ToString());
			WSD9Xml.CreateAttribute(unitNode, "Title", String.Format("Unit{0}", unitID.ToString()));
			WSD9Xml.CreateAttribute(unitNode, "Slope", "1.0");
			WSD9Xml.CreateAttribute(unitNode, "Offset", "0.0");
			// The unit system is stored as the enum name text, not as a number.
			WSD9Xml.CreateAttribute(unitNode, "UnitSystem", WSD9Utility.UnitSystemEnum.AllUnits.ToString());
			return unitNode;
		}
		public Boolean RemoveDimension(Int32 dimID)
		{
			XmlNode dimsNode = GetDimensions();
			if (dimsNode == null) return false;
			WSD9Dimension dimension = GetDimension(dimID);
			if (dimension == null) return false;
			try
			{
				dimsNode.RemoveChild(dimension.BaseNode);
				this.Remove(dimension);
				Reindex();
				return true;
			}
			catch
			{
				return false;
			}
		}
		public void Reindex()
		{
			for (var i = 0; i < this.Count; ++i)
			{
				if (this[i].DimensionID != i) { this[i].DimensionID = i; }
			}
		}
		#endregion
		#region Properties
		public IWSD9Transmitter Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
		public Boolean Changed
		{
			// True as soon as any dimension or any of its units is flagged; the inner break only
			// ends the unit loop, but the result stays true.
			get 
			{
				Boolean bFound = false;
				foreach (WSD9Dimension dim in this)
				{
					if (dim.Changed == true) { bFound = true; break; }
					foreach (WSD9Unit unit in dim.Units)
					{
						if (unit.Changed == true) { bFound = true; break; }
					}
				}
				return bFound;
			}
			set
			{
				foreach (WSD9Dimension dim in this)
				{
					dim.Changed = value;
					foreach (WSD9Unit unit in dim.Units)
					{
						unit.Changed = value;
					}
				}
			}
		}
		#endregion
		#region Attributes
		private IWSD9Transmitter mParent;
		private XmlNode mBaseNode;
		#endregion
	}
	#endregion
	#region WSD9Functions
	/// <summary>
	/// Each function is built by reflection from the "Name" attribute. The name has to be a full
	/// type name in the assembly that declares the parent's runtime type, and that type needs a
	/// public parameterless constructor and must implement IWSD9Function.
	/// </summary>
	public class WSD9Functions : List<IWSD9Function>
	{
		#region Constructors
		public WSD9Functions(XmlNode functionsNode, IWSD9Transmitter parent)
		{
			Clear();
			mBaseNode = functionsNode;
			// Parent must be assigned before CreateFunctions runs, because the type lookup and the
			// Localizer both go through it.
			mParent = parent;
			CreateFunctions();
		}
		#endregion
		#region Methods
		private XmlNode GetFunctions()
		{
			return WSD9Xml.GetNode(mBaseNode, "Functions");
        }
        private Int32 CreateFunctions()
        {
            XmlNode functionsNode = GetFunctions();
            if (functionsNode == null)
            {
                Clear();
                return Count;
            }
            IWSD9Function function = null;
            foreach (XmlNode node in functionsNode)
            {
                // The "ID" attribute is read but not used. Index is the position in this list, so
                // it stays dense even when some entries are skipped.
                Int32 iID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node, "ID"));
                String sName = WSD9Xml.GetAttributeValue(node, "Name");
                try
                {
                    Type t = Parent.GetType().Assembly.GetType(sName);
                    if (t != null)
                    {
                        function = (IWSD9Function)Activator.CreateInstance(t);
                        if (function != null)
                        {
                            function.Index = Count;
                            function.Localizer = Parent.Localizer;
                            Add((IWSD9Function)function);
                        }
                    }
                }
                catch
                {
                }
                function = null;
            }
            return Count;
        }
        #endregion
        #region Properties
        public IWSD9Transmitter Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}
        #endregion
        #region Attributes
		private XmlNode mBaseNode;
		private IWSD9Transmitter mParent;
        #endregion
	}
	#endregion
}
