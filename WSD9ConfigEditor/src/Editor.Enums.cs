/*
 * Declares the Editor form's private and public enums. Each property enum lists the fields of one
 * kind of object: dimension, unit, list, element, variable, baud settings, baud rate or item.
 * Members without an explicit value are numbered from 0 upward, so reordering them changes their
 * numeric values. The image-index enums take their values from the form's pic* constants, so
 * different enums can share an image.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using TelsaVan;
using SolsaVio;

namespace WSD9ConfigEditor
{
	/// <summary>
	/// WSD9 Config Editor
	/// </summary>
	public partial class Editor : ChildRibbonForm
	{
		#region Private enums
		private enum DimensionProperties
		{
			Title,
			DefaultMetricUnit,
			DefaultEnglishUnit,
		}

		private enum UnitProperties
		{
			Title,
			Slope,
			Offset,
			UnitSystem,
		}

		private enum ListProperties
		{
			Title,
		}

		private enum ElementProperties
		{
			Title,
			Value,
			Tag,
		}

		private enum VariableProperties
		{
			Title,
			Help,
			Symbol,
			ItemDataType,
			Dimension,
			Unit,
			Decimals,
			List,
			ParentID,
			ItemFunction,
			EnableMinMax,
			Min,
			Max,
			SimulationMode,
			SimulationValue,
			SimulationDevMax,
			SimulationIncrement,
			SimulationExpression
		}

		private enum BaudsProperties
		{
			DefaultBaudID,
		}

		private enum BaudRateProperties
		{
			ID,
			Value,
		}

		private enum ItemProperties
		{
			ItemID,
			Access,
			Historian,
			Backup,
			Restore,
			UseList,
			WaitTime,
			DataLength,
			Masstrack
		}

		/// <summary>
		/// Tree images (imglMisc) of items, variables, dimensions and units; see the pic* constants.
		/// </summary>
		private enum ItemImageIndex
		{
			/// <summary>
			/// Each member is a pic* constant, so casting a member to int gives its image index
			/// directly. There is an expanded/collapsed pair for plain items and another for
			/// changed or selected items.
			/// </summary>
			ItemExpand = picOpenFolder,
			ItemCollapse = picClosedFolder,
			ItemExpandChangedSelected = picChangedOpenFolder,
			ItemCollapseChangedSelected = picChangedClosedFolder,
		}

		private enum VariableImageIndex
		{
			Variable = picProperty,
			VariableChangedSelected = picChangedProperty,
		}

		/// <summary>
		/// Dimensions use the item folder images and units use the variable property images. For
		/// example, Dimension and ItemCollapse are the same value, picClosedFolder.
		/// </summary>
		private enum DimensionImageIndexEnum
		{
			Dimension = picClosedFolder,
			DimensionChangedSelected = picChangedClosedFolder,
			Unit = picProperty,
			UnitChanged = picChangedProperty,
		}
		#endregion
		#region Public enums 
		public enum LocalizerProperties
		{
			Title,
			Help,
			Symbol
		}

		/// <summary>
		/// The explicit 5 and 6 match the implicit numbering, so the values run from Always = 0 to
		/// WriteableAtLevel7 = 7.
		/// </summary>
		public enum PW_WRITE_LEVELS
		{
			Always,
			WriteableAtLevel1,
			WriteableAtLevel2,
			WriteableAtLevel3,
			WriteableAtLevel4,
			WriteableAtLevel5 = 5,
			WriteableAtLevel6 = 6,
			WriteableAtLevel7
		}

		public enum PW_READ_LEVELS
		{
			Always,
			ReadableAtLevel1,
			ReadableAtLevel2,
			ReadableAtLevel3,
			ReadableAtLevel4,
			ReadableAtLevel5,
			ReadableAtLevel6,
			ReadableAtLevel7
		}

		/// <summary>
		/// NotSet is 0, PW1 to PW6 are 1 to 6, and PW is 7.
		/// </summary>
		public enum PW_TXM_LEVELS
		{
			NotSet,
			PW1,
			PW2,
			PW3,
			PW4,
			PW5,
			PW6,
			PW
		}
		#endregion
	}
}
