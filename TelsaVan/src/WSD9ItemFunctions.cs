/*
 * Reads a transmitter's item functions from its XML description into a list and lets callers find
 * one by numeric ID or by the start of its type name. The list is filled once, in the constructor,
 * from the ItemFunctions node found under the given base node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
	public class WSD9ItemFunctions : List<WSD9ItemFunction>
	{
		#region Variables

		/// <summary>
		/// Root node item functions works on
		/// </summary>
		private XmlNode mBaseNode;
		private IWSD9Transmitter mParent;

		#endregion Variables

		#region Construction

		public WSD9ItemFunctions(XmlNode itemFunctionsNode, IWSD9Transmitter parent)
		{
			Clear();
			mBaseNode = itemFunctionsNode;
			this.mParent = parent;
			this.CreateItemFunctions();
		}
		#endregion Construction

		#region Files/IO
		/// <summary>
		/// Find the node with item functions
		/// </summary>
		private XmlNode GetItemFunctions()
		{
			return WSD9Xml.GetNode(mBaseNode,"ItemFunctions");
		}

		/// <summary>
		/// read item functions
		/// </summary>
		private int CreateItemFunctions()
		{
			// Without an ItemFunctions node the list stays empty and 0 is returned. Otherwise
			// every child node becomes one entry, with its ID, its Function attribute as TypeName,
			// and its Description.
			XmlNode nodeItemFunctions = this.GetItemFunctions();
			if (nodeItemFunctions == null)
			{
				this.Clear();
				return this.Count;
			}

			this.Clear();
			WSD9ItemFunction newItemFunction;
			foreach (XmlNode nodeItemFunction in nodeItemFunctions)
			{
				newItemFunction = new WSD9ItemFunction();
				newItemFunction.ID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(nodeItemFunction, "ID"));
				newItemFunction.TypeName = WSD9Xml.GetAttributeValue(nodeItemFunction, "Function");
				newItemFunction.Description = WSD9Xml.GetAttributeValue(nodeItemFunction, "Description");
				// ---
				this.Add(newItemFunction);
				newItemFunction = null;
			}
			return this.Count;
		}
		#endregion Files/IO

		#region Interface

		/// <summary>
		/// Returns the first function with this ID in document order, or null when none matches.
		/// </summary>
		public WSD9ItemFunction GetItemFunction(int itemFunctionID)
		{
			WSD9ItemFunction result = null;

			var query = this.Where(dt =>
			{
				return dt.ID == itemFunctionID;
			});
			if (query != null)
			{
				var list = query.ToList();
				if (list.Count > 0)
				{
					result = list[0];
				}
			}

			return result;
		}

		/// <summary>
		/// Matches by prefix ignoring case, so "Lin" finds "Linear"; when several entries match,
		/// the earliest in the list wins.
		/// </summary>
		public WSD9ItemFunction GetItemFunction(string itemFunctionTypeName)
		{
			WSD9ItemFunction result = null;

			var query = this.Where(dt =>
			{
				return dt.TypeName.StartsWith(itemFunctionTypeName, StringComparison.CurrentCultureIgnoreCase);
			});
			if (query != null)
			{
				var list = query.ToList();
				if (list.Count > 0)
				{
					result = list[0];
				}
			}

			return result;
		}

		public IWSD9Transmitter Parent
		{
			get { return mParent; }
			set { mParent = value; }
		}

		#endregion Interface
	}
}
