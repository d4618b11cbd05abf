using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Management;
using C1.Win.C1Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using System.Data;

namespace TelsaVan
{
	#region Public WSD9ItemListElement Class
	public class WSD9ItemListElement
	{
		#region Item Field
		private bool mChanged;
		private WSD9ItemList mParent;
		private WSD9Item mItem;
		private IWSD9Transmitter mTransmitter;
		private bool mDeleteIt;
		private Color mPenColor;
		private string mPenColorName;
		private int mIndex;	// 아이템 리스트 에레멘트 인덱스(1부터 시작)
		private object mTag;
		private BackupModes mBackupMode = BackupModes.Unknown;
		private bool mDirty = true;
		private VisibilityEnum mVisibilityChart1;
		private VisibilityEnum mVisibilityChart2;
		private bool mVisible;
		#endregion

		#region Public Enumeration Declaration
		public enum BackupModes
		{
			Unknown = -1,
			None = 0,
			BackupOnly = 1,
			BackupAndRestore = 2,
		}

		public enum VisibilityEnum
		{
			Hidden = 0,
			ShowOnY1 = 1,
			ShowOnY2 = 2
		}
		#endregion

		#region Instance Constructor / Destructor
		public WSD9ItemListElement(WSD9ItemList Parent)
		{
			mParent = Parent;
			mDeleteIt = false;
            this.Statistics = new WSD9Statistics();
		}
		#endregion

		#region Public Property Declaration
		/// <summary>
		/// 아이템 리스트를 포함하는 부모 클래스의 해당 프로퍼티이다.
		/// </summary>
		public WSD9ItemList Parent
		{
			get
			{
				return mParent;
			}
		}

		/// <summary>
		/// 베이스 아이템의 변경 여부이다.
		/// </summary>
		public bool Changed
		{
			// The element counts as changed if either its own flag or the item's flag is set.
			// Setting the value pushes it down to the item, which in turn resets the item's
			// variables.
			get
			{
				bool changed = mChanged;
				if (mItem != null)
				{
					changed |= mItem.Changed;
				}
				return changed;
			}
			set
			{
				mChanged = value;
				if (mItem != null)
				{
					mItem.Changed = value;
				}
			}
		}

        /// <summary>
        /// 베이스 아이템을 반환한다.
        /// </summary>
        public WSD9Item Item
        {
            get
            {
                return mItem;
            }
            // Assigning an item marks only this element as changed; the item's own flags are left
            // alone.
            set
            {
                mChanged = true;
                mItem = value;
            }
        }

        /// <summary>
        /// 송신자를 반환한다.
        /// </summary>
        public IWSD9Transmitter Transmitter
        {
            get
            {
                return mTransmitter;
            }
            set
            {
                mChanged = true;
                mTransmitter = value;
            }
        }

        /// <summary>
        /// Backup 및 Restore 사용 설정 속성을 반환한다.
        /// </summary>
        public BackupModes BackupMode
        {
            get
            {
                return mBackupMode;
            }
            set
            {
                mChanged = true;
                mBackupMode = value;
            }
        }

		/// <summary>
		/// 삭제 표시 가능 속성을 설정 또는 반환한다.
		/// </summary>
		public bool DeleteIt
		{
			get
			{
				return mDeleteIt;
			}
			set
			{
				// 상황에 따라 변경 여부를 적용하지 않을 수 있다.
				mDeleteIt = value;
			}
		}

		/// <summary>
		/// 표시 여부 표시 속성을 설정 또는 반환한다.
		/// </summary>
		public bool Visible
		{
			get
			{
				return mVisible;
			}
			set
			{
				mChanged = true;
				mVisible = value;
			}
		}

		/// <summary>
		/// Chart1(판독차트)에서 표시될 Y축을 설정 또는 반환한다.
		/// </summary>
		public VisibilityEnum VisibilityChart1
		{
			get
			{
				return mVisibilityChart1;
			}
			set
			{
				mChanged = true;
				mVisibilityChart1 = value;
			}
		}

		/// <summary>
		/// Chart2(전적차트) 표시될 Y축을 설정 또는 반환한다.
		/// </summary>
		public VisibilityEnum VisibilityChart2
		{
			get
			{
				return mVisibilityChart2;
			}
			set
			{
				mChanged = true;
				mVisibilityChart2 = value;
			}
		}

		/// <summary>
		/// Chart에 표시되는 Pen 색상을 설정 또는 반환한다.
		/// </summary>
		public Color PenColor
		{
			get
			{
				return mPenColor;
			}
			set
			{
				mChanged = true;
				mPenColor = value;
			}
		}

		/// <summary>
		/// Chart에 표시되는 Pen 색상명을 설정 또는 반환한다.
		/// </summary>
		public string PenColorName
		{
			get
			{
				return mPenColorName;
			}
			set
			{
				mChanged = true;
				mPenColorName = value;
			}
		}

		/// <summary>
		/// 아이템 리스트 에레멘트 인텍스를 설정 또는 반환한다.
		/// </summary>
		public int Index
		{
			get
			{
				return mIndex;
			}
			set
			{
				// 상황에 따라 변경 여부를 적용하지 않을 수 있다.
				mIndex = value;
			}
		}

		/// <summary>
		/// 데이터 MSAccess Variable Table 덤프 여부를 설정 또는 반환한다.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return mDirty;
			}
			set
			{
				mChanged = true;
				mDirty = value;
			}
		}

		/// <summary>
		/// Custom Data를 설정 또는 반환한다.
		/// </summary>
		public object Tag
		{
			get
			{
				return mTag;
			}
			set
			{
				mChanged = true;
				mTag = value;
			}
		}

		/// <summary>
		/// X Axis Custom Data를 설정 또는 반환한다.
		/// </summary>
		public object TagX { get; set; }

        /// <summary>
        /// 계측 통계
        /// </summary>
        public WSD9Statistics Statistics { get; set; }
		#endregion

		#region Methods Declaration
		/// <summary>
		/// Clone copies the display and settings fields but not Dirty, Tag, TagX or Statistics, and
		/// it clears its own change flag last because the initializers above set it. The WSD9Item
		/// reference is shared, not copied, so the shared item's flags are left as they are.
		/// </summary>
		public WSD9ItemListElement Clone()
		{
			return new WSD9ItemListElement(this.mParent)
			{
				BackupMode = this.mBackupMode,
				DeleteIt = this.mDeleteIt,
				Index = this.mIndex,
				Item = this.mItem,
				PenColor = this.mPenColor,
				PenColorName = this.mPenColorName,
				Transmitter = this.mTransmitter,
				Visible = this.mVisible,
				VisibilityChart1 = this.mVisibilityChart1,
				VisibilityChart2 = this.mVisibilityChart2,
				mChanged = false
			};
		}

		/// <summary>
		/// CloneAll sets Changed early, but the later initializers set mChanged to true again. The
		/// Item, Statistics and Tag objects are shared with the source.
		/// </summary>
		public WSD9ItemListElement CloneAll()
		{
			return new WSD9ItemListElement(this.mParent)
			{
				BackupMode = this.mBackupMode,
				Changed = this.mChanged,
				DeleteIt = this.mDeleteIt,
				Dirty = this.mDirty,
				Index = this.mIndex,
				Item = this.mItem,
				PenColor = this.mPenColor,
				PenColorName = this.mPenColorName,
				Transmitter = this.mTransmitter,
                Statistics = Statistics,
				Visible = this.mVisible,
				VisibilityChart1 = this.mVisibilityChart1,
				VisibilityChart2 = this.mVisibilityChart2,
				Tag = this.mTag,
				TagX = this.TagX,
			};
		}
		#endregion
	}
	#endregion

	#region Public WSD9Item Class
	public class WSD9Item
	{
		#region Public Enumeration Declaration
		/// <summary>
		/// X축으로 사용되는 Variable의 형태를 나타내는 열거형이다.
		/// </summary>
		public enum MasstrackTypeEnum
		{
			None,
			Variable,
			Constant
		}
		#endregion

		#region Item Field
		public WSD9Variables mVariables;
		private bool mChanged;
		private WSD9Items mParent;
		private XmlNode mBaseNode;
		private bool mDirty;
		private object mTag;
		#endregion

		#region Instance Constructor/Destructor
		public WSD9Item(XmlNode ItemNode, WSD9Items Parent)
		{
			mBaseNode = ItemNode;
			mParent = Parent;
			this.UsageCount = 0;

			mVariables = new WSD9Variables(WSD9Xml.GetNode(mBaseNode, "Variables"), this);
		}
		#endregion

		#region Public Property Declaration
		/// <summary>
		/// 기본 XML 노드를 반환한다.
		/// </summary>
		public XmlNode BaseNode
		{
			get
			{
				return mBaseNode;
			}
		}

		/// <summary>
		/// 아이템을 포함하는 부모 컬렉션 객체를 반환한다.
		/// </summary>
		public WSD9Items Parent
		{
			get
			{
				return mParent;
			}
		}

		/// <summary>
		/// 클래스 멤버의 변경 여부를 반환한다.
		/// set에서 받은 값으로 모든 하위 클래스의 변경 여부를 설정한다.
		/// </summary>
		public bool Changed
		{
			get
			{
				return mChanged || this.Variables.Changed;
			}
			set
			{
				mChanged = value;
				this.Variables.Changed = value;
			}
		}

		/// <summary>
		/// MSAccess DB에 Variable 테이블을 Dump 여부를 반환한다.
		/// System서 사용한다.
		/// </summary>
		public bool Dirty
		{
			get
			{
				return mDirty;
			}
			set
			{
				mDirty = value;
			}
		}

        /// <summary>
        /// 접근제어 사용 여부
        /// </summary>
        public bool UseAccessControl { get; set; }

		/// <summary>
		/// Variable 컬렉션을 반환한다.
		/// </summary>
		public WSD9Variables Variables
		{
			get
			{
				return mVariables;
			}
		}

		/// <summary>
		/// Title을 반환 또는 설정한다.
		/// </summary>
		public string Title
		{
			// Title and Help live on var 0. With no vars the getter returns "?" and the setter
			// does nothing.
			get
			{
				if (mVariables.Count > 0)
				{
					return mVariables[0].Title;
				}
				return "?";
			}
			set
			{
				if (mVariables.Count > 0)
				{
					mVariables[0].Title = value;
				}
			}
		}

		/// <summary>
		/// 명령목록에서 사용될 Title을 반환한다.
		/// </summary>
		public string TitleForList
		{
			get
			{
				return string.Format("{0}, {1}", this.ItemID, this.Title);
			}
		}

		/// <summary>
		/// 도움말을 반환 또는 설정한다.
		/// </summary>
		public string Help
		{
			get
			{
				if (mVariables.Count > 0)
				{
					return mVariables[0].Help;
				}
				return "?";
			}
			set
			{
				if (mVariables.Count > 0)
				{
					mVariables[0].Help = value;
				}
			}
		}

		public int ItemID
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString());
			}
		}

		/// <summary>
		/// 명령목록에서 이 항목을 사용할 것인가를 반환하거나 설정한다.
		/// </summary>
		public bool UseList
		{
			get
			{
				return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, "UseList"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "UseList", WSD9Utility.lsCBoolToInt(value).ToString());
			}
		}

		/// <summary>
		/// Variable 사용을 위한 Access 레벨 값을 반환하거나 설정한다.
		/// </summary>
		public int Access
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Access"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Access", value.ToString());
			}
		}

		public bool Backup
		{
			get
			{
				return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, "Backup"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Backup", WSD9Utility.lsCBoolToInt(value).ToString());
			}
		}

		public bool Restore
		{
			get
			{
				return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, "Restore"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Restore", WSD9Utility.lsCBoolToInt(value).ToString());
			}
		}

		public double Wait
		{
			get
			{
				return WSD9Utility.lsCDbl(WSD9Xml.GetAttributeValue(mBaseNode, "Wait"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Wait", value.ToString());
			}
		}

		public int Length
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Length"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Length", value.ToString());
			}
		}

		public bool Historian
		{
			get
			{
				return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, "Historian"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Historian", WSD9Utility.lsCBoolToInt(value).ToString());
			}
		}

		/// <summary>
		/// Custom Data 필드 객체를 설정 또는 반환한다.
		/// </summary>
		public object Tag
		{
			get
			{
				return mTag;
			}
			set
			{
				mTag = value;
			}
		}

		/// <summary>
		/// Graph Custom Data 필드 객체를 설정 또는 반환한다.
		/// </summary>
		public object TagGraph { get; set; }

		/// <summary>
		/// 시험종류판독 Custom Data 필드 객체를 설정 또는 반환한다.
		/// </summary>
		public object TagProverView { get; set; }

		/// <summary>
		/// TxmBrowser Custom Data 필드 객체를 설정 또는 반환한다.
		/// </summary>
		public object TagTxmBrowser { get; set; }

		/// <summary>
		/// 아이템의 masstrack 속성을 설정 또는 반환한다.
		/// </summary>
		public MasstrackTypeEnum MasstrackType
		{
			get
			{
				MasstrackTypeEnum result = MasstrackTypeEnum.None;
				// Reading this property when the attribute is missing creates it with None and
				// marks the item changed. So even a read can make the document dirty.
				if (mBaseNode.Attributes.GetNamedItem("Masstrack") == null)
				{
					mChanged = true;
					WSD9Xml.CreateAttribute(mBaseNode, "Masstrack", ((int)result).ToString());
				}
				else
				{
					result = (MasstrackTypeEnum)WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Masstrack"));
				}
				return result;
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Masstrack", ((int)value).ToString());
			}
		}

		/// <summary>
		/// 아이템의 사용 횟수를 반환 또는 설정한다.
		/// </summary>
		public int UsageCount { get; set; }
		#endregion

		#region Public Methods Declaration
		public WSD9Item Clone()
		{
			// The clone shares the same XML node, so edits to its attributes affect this item too.
			// Only runtime Value and Tag are copied, looked up by VarID in the clone's rebuilt
			// collection.
			WSD9Item result = new WSD9Item(mBaseNode, mParent);

			result.Tag = this.Tag;
			foreach (WSD9Variable var in this.Variables)
			{
				result.Variables[var.VarID].Value = var.Value;
				result.Variables[var.VarID].Tag = var.Tag;
			}

			return result;
		}

        /// <summary>
        /// 아이템을 구성하는 모든 변경 여부를 일괄 설정한다.
        /// </summary>
        public void SetChangedFlag(bool Changed)
        {
            mChanged = Changed;
            foreach (WSD9Variable var in mVariables)
            {
                var.SetChangedFlag(Changed);
            }
        }

		/// <summary>
		/// ItemValue의 간략 기호(Variables[0].Value)를 설정 또는 반환한다.
		/// </summary>
		public object BaseValue
		{
			get
			{
				// There is no count check here, so an item with no variables throws on access.
				return mVariables[0].Value;
			}
			set
			{
				mVariables[0].Value = value;
			}
		}

		/// <summary>
		/// 모든 Variable(소속된 변수)의 값이 설정되지 않은 것이 존재 하는지를 진단한다.
		/// </summary>
		public bool IsDirty()
		{
			// A single-variable item is dirty when its only value is null. A multi-variable item
			// ignores var 0 and is dirty if any var with an ID above 0 has a null value.
			bool dirty = false;

			foreach (WSD9Variable var in this.Variables)
			{
				if (this.Variables.Count == 1)
				{
					dirty = var.Value == null;
				}
				else if (var.VarID > 0)
				{
					dirty |= (var.Value == null);
				}

				if (dirty) break;
			}

			return dirty;
		}

		/// <summary>
		/// 아이템에 포함된 Variable에 설정된 Unit 값에 해당하는 Unit Title을 반환한다.
		/// </summary>
		public string GetUnitName()
		{
			string result = string.Empty;

			// The unit is resolved through the owning transmitter from the first variable. This
			// requires Parent and its Parent to be set.
			WSD9Unit unit = this.Parent.Parent.GetUnit(this, this.Variables[0]);
			if (unit != null)
            {
                result = unit.Title;
            }

			return result;
		}
		#endregion
	}
	#endregion

	#region Public WSD9Items Class
	/// <summary>
	/// WSD9Item 클래스의 컬렉션이다.
	/// </summary>
	public class WSD9Items : List<WSD9Item>
	{
		const string strNotDefinedItem = "Not defined item";
		#region Item Field
		private IWSD9Transmitter mParent;
		private XmlNode mBaseNode;
		private WSD9Utility.UnitSystemEnum mUnitSystem = WSD9Utility.UnitSystemEnum.Unknown;
		#endregion

		#region Instance Constructor/Destructor
		public WSD9Items(XmlNode ItemsNode, IWSD9Transmitter Parent)
		{
			mBaseNode = ItemsNode;
			mParent = Parent;

			this.CreateItems();
		}
		#endregion

		#region Public Property Declaration
		/// <summary>
		/// 부모 개체를 반환한다.
		/// </summary>
		public IWSD9Transmitter Parent
		{
			get
			{
				return mParent;
			}
		}

		/// <summary>
		/// 컬렉션에 포함된 변경 여부를 반환한다.
		/// </summary>
		public bool Changed
		{
			get
			{
                bool isChanged = false;
				foreach (WSD9Item item in this)
				{
					if (item.Changed)
                    {
                        isChanged = true;
						break;
					}
				}
                return isChanged;
			}
			set
			{
				// Any assigned value clears every flag. Setting true does not mark anything
				// changed.
				foreach (WSD9Item item in this)
				{
					item.Changed = false;
					foreach (WSD9Variable var in item.Variables)
					{
						var.Changed = false;
					}
				}
			}
		}

		/// <summary>
		/// 단위계를 반환한다.
		/// </summary>
		public WSD9Utility.UnitSystemEnum UnitSystem
		{
			get
			{
				return mUnitSystem;
			}
			set
			{
				SetUnitSystem(value);
			}
		}

		#endregion

		#region Public Methods Declaration
		/// <summary>
		/// 기본 XML 노드에서 Items 노드를 반환한다.
		/// </summary>
		private XmlNode GetItems()
		{
			return WSD9Xml.GetNode(mBaseNode, "Items");
		}

		/// <summary>
		/// 부모 객체의 XML 문서를 참조해 아이템 객체를 생성한다.
		/// </summary>
		private bool CreateItems()
		{
			// A missing Items node leaves the collection empty. AddItem and RemoveItem then fail,
			// while the other lookups return nothing.
			XmlNode xmlItems = this.GetItems();
			if (xmlItems == null)
			{
				return false;
			}

			foreach (XmlNode node in xmlItems)
			{
				WSD9Item item = new WSD9Item(node, this);
				this.Add(item);
			}

			return true;
		}

		/// <summary>
		/// 지정한 아이템 아이디에 가당하는 WSD9Item을 반환한다.
		/// </summary>
		/// <param name="itemID">아이템 아이디</param>
		public WSD9Item GetItem(int itemID)
		{
			WSD9Item result = null;

			// When more than one item has the same ID, the first in list order wins.
			var items = (from item in this
						 where item.ItemID == itemID
						 select item);

			if (items != null)
			{
				List<WSD9Item> converts = items.ToList<WSD9Item>();
				if (converts.Count > 0)
				{
					result = converts[0];
				}
			}
			return result;
		}

		/// <summary>
		/// 지정한 아이템 아이디에 해당하는 WSD9Item의 인덱스를 반환한다.
		/// </summary>
		public int GetItemIndex(int itemID)
		{
			int result = -1;
			int count = this.Count;
			for (int i = 0; i < count; i++)
			{
				if (this[i].ItemID == itemID)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// 인수로 입력받은 ItemID에 해당하는 아이템의 이름을 반환한다.
		/// </summary>
		/// <param name="ItemID">아이템 아이디</param>
		public string GetItemName(int ItemID)
		{
			WSD9Item item = this.GetItem(ItemID);
			if (item == null)
			{
				return strNotDefinedItem;
			}

			// 객체에 설정된 이름을 반환한다.
			return item.Title;
		}

		/// <summary>
		/// 지정한 WSD9Item이 없으면 그 WSD9Item을 만들어 item collection에 추가하고 반환한다. 이미 있으면 null을 반환한다.
		/// </summary>
		/// <param name="newItemID">신규 아이템 아이디</param>
		public WSD9Item AddItem(int newItemID, int itemDataType)
		{
			// A duplicate ID is rejected with null, and the XML is left unchanged.
			WSD9Item newItem = this.GetItem(newItemID);

			// 인수로 입력한 아이템 아이디에 해당하는 항목이 있으면 추가하지 않고 종료한다.
			if (newItem != null)
			{
				return null;
			}

			XmlNode items = this.GetItems();
			// 아이템 컬렉션이 없으면 신규 항목으로 추가할 수 없으므로 종료 한다.
			// DataSet 부가 변수와 DataSetStart가 필요한 특수 항목에서 주로 발생한다.
			if (items == null)
			{
				// newItem is null at this point, so this also returns null.
				return newItem;
			}

			IWSD9Transmitter parent = this.Parent;
			if (parent == null)
            {
                return null;
            }

			// An unknown data type ID falls back to the type named "byte". If that is also
			// missing, no node is created and null is returned.
			WSD9DataType dataType = parent.DataTypes.GetDataType(itemDataType);
			if (dataType == null)
            {
                dataType = parent.DataTypes.GetDataType("byte");
            }
            if (dataType == null)
            {
                return null;
            }
			int pos = 0;

			XmlNode refNode = null;
			// 새로운 아이템의 위치를 찾는다.
			foreach (WSD9Item temp in this)
			{
				if (newItemID < temp.ItemID)
				{
					refNode = temp.BaseNode;
					break;
				}
				pos++;

			}

			// 새로운 아이템이 가장 마지막에 추가할 경우 이 절을 실행한다.
			XmlNode newNode;
			// pos starts at 0 and only grows, so this branch never runs. When no larger ID exists,
			// refNode stays null and the node is appended at the end, with pos equal to Count.
			if (pos == -1)
			{
				newNode = WSD9Xml.CreateNode(items, "Item");
			}
			else
			{
				if (refNode != null)
				{
					newNode = WSD9Xml.CreateNode(items, "Item", refNode);
				}
				else
				{
					newNode = WSD9Xml.CreateNode(items, "Item");
				}
			}

			// Item 노드의 속성을 생성한다.
			WSD9Xml.CreateAttribute(newNode, "ID", newItemID.ToString());
			WSD9Xml.CreateAttribute(newNode, "UseList", "false");
			WSD9Xml.CreateAttribute(newNode, "Access", "0");
			WSD9Xml.CreateAttribute(newNode, "Backup", "false");
			WSD9Xml.CreateAttribute(newNode, "Restore", "false");
			WSD9Xml.CreateAttribute(newNode, "Length", "0");
			WSD9Xml.CreateAttribute(newNode, "Wait", "0.5");
			WSD9Xml.CreateAttribute(newNode, "Historian", "false");

			// Variables 노드와 var 노드를 생성하고 속성을 초기화한다.
			string strDefaultTitle = string.Format("Item{0}", newItemID.ToString());
			WSD9DataType ft = null;
			// With more than one field, the first field creates the Variables node and var ID 0
			// through CreateBaseVaraible, and later fields append vars through AddVaraible. With
			// one field, the loop stops after creating the base var.
			for (int i = 0; i < dataType.Fields.Count; i++)
			{
				WSD9DataTypeField field = dataType.Fields[i];

				// 200 아이템의 일부 항목 Title 속성 미설정 문제 수정
				ft = parent.DataTypes.GetDataType(field.TypeName);
				if (dataType.Fields.Count > 1)
				{
					if (i == 0)
					{
						// 단수 데이터
						CreateBaseVaraible(
							newNode,
							strDefaultTitle,
							0,		// Dimension
							0,		// Unit
							0,		// Decimals
							string.Empty,		// ListID
							0,		// ParentID
							ft.ID,
							parent.ItemFunctions.GetItemFunction("Data").ID);		// ItemDataType

					}
					else
					{
						// 복수 데이터
						AddVaraible(
							newNode,
							field.DefaultTitle,
							string.Empty,		// Description
							0,		// Dimension
							0,		// Unit
							0,		// Decimals
							string.Empty,	// ListID
							field.DefaultParentID,
							ft.ID,
							parent.ItemFunctions.GetItemFunction("Data").ID);		// ItemDataType
					}
				}
				else
				{
					// 단수 데이터
					CreateBaseVaraible(
						newNode,
						strDefaultTitle,
						0,		// Dimension
						0,		// Unit
						0,		// Decimals
						string.Empty, // ListID
						0,		// ParentID
						ft.ID,
						parent.ItemFunctions.GetItemFunction("Data").ID);		// ItemDataType
						break;
				}
			}

			// The WSD9Item is built only after all var nodes exist, because its constructor reads
			// the Variables node once to fill its collection.
			newItem = null;
			newItem = new WSD9Item(newNode, this);
			// The item is marked changed before it is added to the list, so the collection's
			// Changed getter reports the new item.
			if (pos == -1)
			{
                newItem.SetChangedFlag(true);
				this.Add(newItem);
			}
			else
			{
                newItem.SetChangedFlag(true);
				this.Insert(pos, newItem);
			}

			// The Length attribute written above as "0" is overwritten here with the active
			// protocol's communication length, and only when a protocol is active; otherwise it
			// stays "0".
			if (this.Parent.Protocols != null && this.Parent.Protocols.Active != null)
			{
				int commLength = this.Parent.Protocols.Active.GetCommLength(newItem);
				WSD9Xml.CreateAttribute(newNode, "Length", commLength.ToString());
			}
			
			return newItem;
		}

		public WSD9Item AddItem(int newItemID)
		{
			// Data type 0 is requested, and AddItem falls back to "byte" if it is not defined.
			return AddItem(newItemID, 0); // byte
		}

		/// <summary>
		/// 인수로 입력한 Item 노드를 아이템 아이디 순서에 맞게 삽입하고 아이템을 생성한다.
		/// </summary>
		public WSD9Item AddItem(int newItemID, XmlNode newNode)
		{
			WSD9Item result = null;

			XmlNode items = this.GetItems();
			if (items == null)
			{
				return null;
			}

			int pos = 0;

			XmlNode refNode = null;
			// 새로운 아이템의 위치를 찾는다.
			foreach (WSD9Item temp in this)
			{
				if (newItemID < temp.ItemID)
				{
					refNode = temp.BaseNode;
					break;
				}
				pos++;

			}
			// As in the other overload, pos is never -1. A node with the largest ID is appended
			// and added to the end of the list.
			if (pos == -1)
			{
				items.AppendChild(newNode);
			}
			else
			{
				if (refNode != null)
				{
					items.InsertBefore(newNode, refNode);
				}
				else
				{
					items.AppendChild(newNode);
				}
			}

			result = new WSD9Item(newNode, this);
			if (pos == -1)
			{
                result.SetChangedFlag(true);
				this.Add(result);
			}
			else
			{
                result.SetChangedFlag(true);
				this.Insert(pos, result);
			}
			return result;
		}

		/// <summary>
		/// Variables의 하위 var 노드를 생성하고 연관된 값을 설정한다. per Item 1 node
		/// </summary>
		public XmlNode CreateBaseVaraible(XmlNode itemNode, string itemTitle, int dimID, int unitID, int decimals, string listID, int parentID, int itemDataType, int itemFunction)
		{
			// A new Variables node is created on every call, so this must run only once per item
			// node.
			XmlNode variables = WSD9Xml.CreateNode(itemNode, "Variables");
			XmlNode var = WSD9Xml.CreateNode(variables, "var");

			WSD9Xml.CreateAttribute(var, "ID", "0");
			WSD9Xml.CreateAttribute(var, "Title", itemTitle);
			WSD9Xml.CreateAttribute(var, "Help", "");
			WSD9Xml.CreateAttribute(var, "Symbol", "");
			WSD9Xml.CreateAttribute(var, "Dimension", dimID.ToString());
			WSD9Xml.CreateAttribute(var, "Unit", unitID.ToString());
			WSD9Xml.CreateAttribute(var, "Decimals", decimals.ToString());
			WSD9Xml.CreateAttribute(var, "List", listID);
			WSD9Xml.CreateAttribute(var, "Parent", parentID.ToString());

			WSD9Xml.CreateAttribute(var, "DataType", itemDataType.ToString());
			WSD9Xml.CreateAttribute(var, "Function", itemFunction.ToString());

			WSD9Xml.CreateAttribute(var, "EnMinMax", "false");
			WSD9Xml.CreateAttribute(var, "Min", "0");
			WSD9Xml.CreateAttribute(var, "Max", "0");

			return var;
		}

		/// <summary>
		/// Variables의 하위 var 노드를 생성하고 연관된 값을 설정한다. 1 node per variable
		/// </summary>
		public XmlNode AddVaraible(
			XmlNode itemNode, 
			string varTitle, 
			string varDescription, 
			int dimID, 
			int unitID, 
			int decimals, 
			string listID, 
			int parentID, 
			int itemDataType,
			int itemFunction)
		{
			XmlNode variables = WSD9Xml.GetNode(itemNode, "Variables");
			XmlNode var = WSD9Xml.CreateNode(variables, "var");

			// The new var node is already appended, so ChildNodes.Count includes it. With the base
			// var plus this one the count is 2 and the ID becomes 1; with a third var it becomes
			// 2. So IDs run in child order after ID 0. A count of 0 or 1 (no base var) gives ID 1.
			int iCnt = 0;
			// variables 노드에 따른 childnodes 
			// childnodes 값 0, 1 이면 iCnt = 1 로 처리해야 오류 발생하지 않음
			if (variables.ChildNodes.Count > 1)
			{
				iCnt = variables.ChildNodes.Count - 1;			
			}
			else
			{
				iCnt = variables.ChildNodes.Count;
			}

			WSD9Xml.CreateAttribute(var, "ID", iCnt.ToString());
			WSD9Xml.CreateAttribute(var, "Title", varTitle);
			WSD9Xml.CreateAttribute(var, "Help", varDescription);
			WSD9Xml.CreateAttribute(var, "Symbol", "");
			WSD9Xml.CreateAttribute(var, "Dimension", dimID.ToString());
			WSD9Xml.CreateAttribute(var, "Unit", unitID.ToString());
			WSD9Xml.CreateAttribute(var, "Decimals", decimals.ToString());
			WSD9Xml.CreateAttribute(var, "List", listID);
			WSD9Xml.CreateAttribute(var, "Parent", parentID.ToString());
			WSD9Xml.CreateAttribute(var, "DataType", itemDataType.ToString());
			WSD9Xml.CreateAttribute(var, "Function", itemFunction.ToString());

			WSD9Xml.CreateAttribute(var, "EnMinMax", "false");
			WSD9Xml.CreateAttribute(var, "Min", "0");
			WSD9Xml.CreateAttribute(var, "Max", "0");

			return var;
		}

		/// <summary>
		/// 최소 아이템 아디아를 반환한다.
		/// </summary>
		public int GetFreeItemID()
		{
			return GetFreeItemID(0);
		}

		/// <summary>
		/// 시작 아이템 아디아를 받아 최소 아이템 아디아를 반환한다.
		/// </summary>
		public int GetFreeItemID(int startItemID)
		{
			// This scans the list, which is in ascending ID order, for the first gap at or above
			// startItemID. Example: IDs 0, 1, 2, 5 with start 0 gives 3; with start 5 it gives 6.
			WSD9Item item;
			int iENX = startItemID;

			for (int i = 0; i < this.Count; i++)
			{
				item = this[i];
				// IDs below the start value are skipped. The first ID above the running candidate
				// ends the search, because the list is sorted.
				if (item.ItemID >= iENX)
				{
					if (item.ItemID != iENX)
					{
						break;
					}
					else
					{
						iENX++;
					}
				}
			}
			return iENX;
		}

		/// <summary>
		/// XmlNode의 ChildNodes에서 해당 ItemID(id값이 일치)에 해당하는 Item 노드를 삭제하고 컬렉션에도 해당 항목을 제거한다.
		/// </summary>
		/// <param name="ItemID">Item의 ID 값</param>
		public bool RemoveItem(int ItemID)
		{
			XmlNode items = this.GetItems();

			if (items == null)
			{
				return false;
			}

			WSD9Item item = this.GetItem(ItemID);
			if (item == null)
			{
				return false;
			}

			// The XML node is removed before the list entry. If RemoveChild throws, the list is
			// untouched and false is returned.
			try
			{
				items.RemoveChild(item.BaseNode);
				this.Remove(item);

				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// 아이템 사용 횟수에 따른 WSD9Item List를 반환한다.
		/// </summary>
		/// <returns>Usage count를 기준으로 상위 N개의 WSD9Item List를 반환한다.</returns>
		public List<WSD9Item> GetMostFrequentlyUsed(int length = 10)
		{
			// usageCount가 0이 아닌 항목만 추려낸다.
			List<WSD9Item> result = (from item in this
									 where item.UsageCount > 0
									 orderby item.UsageCount descending // 내림차순 정렬
									 select item).ToList<WSD9Item>();

			// This keeps at most length entries with the highest counts. A length of 0 or less
			// returns an empty list.
			while (result.Count > length && result.Count > 0)
			{
				result.RemoveAt(result.Count - 1);
			}

			return result;
		}

		/// <summary>
		/// 아이템 사용 횟수를 0으로 초기화한다.
		/// </summary>
		public void ClearUsageCount()
		{
			foreach (WSD9Item item in this)
			{
				item.UsageCount = 0;
			}
		}
		#endregion

		#region Private Method Declaration
		private bool SetUnitSystem(WSD9Utility.UnitSystemEnum unitSystem)
		{
			bool valueChanged = false;

			// Setting the same unit system again does nothing, so each variable's unit is
			// reapplied only on a real change. The return value is always false.
			if (unitSystem != mUnitSystem)
			{
				mUnitSystem = unitSystem;
				foreach (WSD9Item item in this)
				{
					foreach (WSD9Variable variable in item.Variables)
					{
						// This uses the same rule as IsDirty: a single-variable item converts its
						// only var, while multi-variable items skip var 0 and convert only IDs
						// above 0.
						bool semiResult = false;
						if (item.Variables.Count == 1)
						{
							semiResult = true;
						}
						else
						{
							semiResult = variable.VarID > 0;
						}

						// Dimension 0 means no dimension, so the unit is left as it is.
						if (semiResult && variable.Dimension > 0)
						{
							WSD9Dimension dimension = this.Parent.Dimensions.GetDimension(variable.Dimension);
							if (dimension != null)
							{
								WSD9Units units = dimension.Units;
								int unitID = -1;
								switch (unitSystem)
								{
									case WSD9Utility.UnitSystemEnum.Metric:
										unitID = dimension.DefaultMetricUnitID;
										break;
									case WSD9Utility.UnitSystemEnum.English:
										unitID = dimension.DefaultEnglishUnitID;
										break;
									case WSD9Utility.UnitSystemEnum.Unknown:
									default:
										unitID = -1;
										break;
								}
								// Unknown gives -1, and those variables keep their unit. A default
								// unit ID missing from the dimension's units is also skipped.
								if (unitID > -1)
								{
									WSD9Unit unit = units.GetUnit(unitID);
									if (unit != null)
									{
										variable.Unit = unit.UnitID;
										// The unit switch is not recorded as a user change. The
										// Unit setter sets Changed, so it is cleared right after.
										variable.Changed = false;
									}
								}
							}
						}
					}
				}
			}
			return valueChanged;
		}
		#endregion
	}
	#endregion

	#region Public WSD9Variable Class
	/// <summary>
	/// WSD9Item 클래스의 Variable에 해당하는 클래스이다.
	/// </summary>
	public class WSD9Variable
	{
		#region Item Field
		private bool mChanged;
		private WSD9Variables mParent;
		private XmlNode mBaseNode;
		private object mValue;
		private object mTag;
		#endregion

		#region Instance Constructor/Destructor
		public WSD9Variable(XmlNode VariableNode, WSD9Variables Parent)
		{
			mBaseNode = VariableNode;
			mParent = Parent;

			this.StartTime = DateTime.MinValue;
		}
		#endregion

		#region Public Property Declaration
		/// <summary>
		/// 개체의 Variables 컬렉션을 반환 한다.
		/// </summary>
		public WSD9Variables Parent
		{
			get
			{
				return mParent;
			}
		}

		/// <summary>
		/// 개체의 기본 XML 노드를 설정 또는 반환한다.
		/// </summary>
		public XmlNode BaseNode
		{
			get
			{
				return mBaseNode;
			}
			set
			{
				mBaseNode = value;
			}
		}

		/// <summary>
		/// 개체의 변경 여부를 설정 또는 반환한다.
		/// </summary>
		public bool Changed
		{
			get
			{
				return mChanged;
			}
			set
			{
				mChanged = value;
			}
		}

		/// <summary>
		/// Variable의 값을 설정 또는 반환한다.
		/// </summary>
		public object Value
		{
			get
			{
				return mValue;
			}
			set
			{
				mValue = value;
			}
		}

		/// <summary>
		/// Variable의 고유 ID 값을 설정 반환한다.
		/// </summary>
		public int VarID
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "ID"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "ID", value.ToString());
			}
		}

		/// <summary>
		/// Title에 해당하는 값을 설정 또는 반환한다.
		/// </summary>
		public string Title
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "Title");
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Title", value);
			}
		}

		/// <summary>
		/// 설명에 해당하는 값을 설정 또는 반환한다.
		/// </summary>
		public string Help
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "Help");
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Help", value);
			}
		}

		/// <summary>
		/// 아이템 심볼을 반환한다.
		/// </summary>
		public string Symbol
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "Symbol");
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Symbol", value);
			}
		}

		/// <summary>
		/// Dimensions 컬렉션에서 Variable이 참조하는 Dimension ID를 반환한다.
		/// </summary>
		public int Dimension
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Dimension"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Dimension", value.ToString());
			}
		}

		/// <summary>
		/// Variable에 설정된 Unit ID를 반환한다.
		/// </summary>
		public int Unit
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Unit"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Unit", value.ToString());
			}
		}

		/// <summary>
		/// Variable의 Data에서 viewing에 사용할 Length를 반환한다.
		/// </summary>
		public int Decimals
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Decimals"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Decimals", value.ToString());
			}
		}

		/// <summary>
		/// Variable에 해당하는 List를 반환한다.
		/// </summary>
		public string List
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "List");
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "List", value);
			}
		}

		/// <summary>
		/// Variable의 성적서 ID를 반환한다.
		/// </summary>
		public int ParentID
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Parent"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Parent", value.ToString());
			}
		}

		/// <summary>
		/// Variable의 아이템 DataType ID를 설정 또는 반환한다.
		/// </summary>
		public int ItemDataType
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "DataType"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "DataType", value.ToString());
			}
		}

		/// <summary>
		/// Variable의 아이템 Function ID를 설정 또는 반환한다.
		/// </summary>
		public int ItemFunction
		{
			get
			{
				return WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(mBaseNode, "Function"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Function", value.ToString());
			}
		}

		/// <summary>
		/// 데이터 Min, Max 적용 여부를 설정 또는 반환한다.
		/// </summary>
		public bool EnableMinMax
		{
			get
			{
				return WSD9Utility.lsCBool(WSD9Xml.GetAttributeValue(mBaseNode, "EnMinMax"));
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "EnMinMax", WSD9Utility.lsCBoolToInt(value).ToString());
			}
		}

		/// <summary>
		/// 적용될 최소값
		/// </summary>
		public string Min
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "Min");
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Min", value);
			}
		}

		/// <summary>
		/// 적용될 최대값을 설정 또는 반환 한다.
		/// </summary>
		public string Max
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "Max");
			}
			set
			{
				mChanged = true;
				WSD9Xml.SetAttributeValue(mBaseNode, "Max", value);
			}
		}

		/// <summary>
		/// Custom Data 필드 객체를 설정 또는 반환한다.
		/// </summary>
		public object Tag
		{
            get
            {
                return mTag;
            }
            set
            {
                mTag = value;
            }
      	}

		/// <summary>
		/// 시뮬레이션 모드의 적용
		/// </summary>
		public WSD9Simulation.SimulationModeEnum SimulationMode
		{
			get
			{
				string strMode = WSD9Xml.GetAttributeValue(mBaseNode, "SimMode", WSD9Simulation.SimulationModeEnum.Fixed.ToString());
				WSD9Simulation.SimulationModeEnum result = WSD9Simulation.SimulationModeEnum.Off;
				try
				{
					// The parse ignores case. A missing attribute reads as Fixed, and an
					// unparsable value also falls back to Fixed.
					var provingMode = Enum.Parse(typeof(WSD9Simulation.SimulationModeEnum), strMode, true);
					if (provingMode != null)
					{
						result = (WSD9Simulation.SimulationModeEnum)provingMode;
					}
				}
				catch
				{
					result = WSD9Simulation.SimulationModeEnum.Fixed;
				}
				return result;
			}
			set
			{
				// Changed is set to the helper's result rather than OR-ed in, so writing an
				// unchanged value can clear an earlier change flag.
				mChanged = WSD9Xml.ModifyAttributeValue(mBaseNode, "SimMode", value.ToString());
			}
		}

		/// <summary>
		/// 시뮬레이션 증가치의 적용
		/// </summary>
		public object SimulationIncrement
		{
			get
			{
				string value = WSD9Xml.GetAttributeValue(mBaseNode, "SimIncrement", "0");
				// An empty stored value is treated as "0" before it is converted with this
				// variable's settings.
				if (string.IsNullOrEmpty(value)) value = "0";
				return WSD9Utility.lsCGetVariableValue(this, value);
			}
			set
			{
				mChanged = WSD9Xml.ModifyAttributeValue(mBaseNode, "SimIncrement", value.ToString());
			}
		}

		/// <summary>
		/// 시뮬레이션 임의값의 최대 편차
		/// </summary>
		public object SimulationDeviationMax
		{
			get
			{
				string value = WSD9Xml.GetAttributeValue(mBaseNode, "SimDevMax", "0");
				if (string.IsNullOrEmpty(value)) value = "0";
				return WSD9Utility.lsCGetVariableValue(this, value);
			}
			set
			{
				mChanged = WSD9Xml.ModifyAttributeValue(mBaseNode, "SimDevMax", value.ToString());
			}
		}

        /// <summary>
        /// The simulated value.
        /// </summary>
        public object SimulatedValue
        {
            get
            {
                string value = WSD9Xml.GetAttributeValue(mBaseNode, "SimValue", "0");
                return WSD9Utility.lsCGetVariableValue(this, value);
            }
            set
            {
                mChanged = WSD9Xml.ModifyAttributeValue(mBaseNode, "SimValue", value.ToString());
            }
        }

		/// <summary>
		/// 시뮬레이션 수식
		/// </summary>
		public string Expression
		{
			get
			{
				return WSD9Xml.GetAttributeValue(mBaseNode, "Expression", "");
			}
			set
			{
				mChanged = WSD9Xml.ModifyAttributeValue(mBaseNode, "Expression", value);
			}
		}

		/// <summary>
		/// 아이템 접근 시간을 설정 또는 반환한다.
		/// </summary>
		public DateTime StartTime { get; set; }

		/// <summary>
		/// 아이템을 소유하고 있는 Transmiter를 반환한다.
		/// </summary>
		public IWSD9Transmitter ParentTransmitter
		{
			get
			{
				try
				{
					// This walks from the variable to Variables, Item, Items and then the
					// transmitter. A null link along the way throws, and that is caught as null.
					return Parent.Parent.Parent.Parent;
				}
				catch
				{
					return null;
				}
			}
		}
		#endregion

		#region Public Methods Declaration
		/// <summary>
		/// 변경 여부를 설정한다.
		/// </summary>
		public void SetChangedFlag(bool Changed)
		{
			mChanged = Changed;
		}
		#endregion
	}
	#endregion
}
