using TelsaVan;

namespace TelsaVan
{
	/// <summary>
	/// Ähnlich zu den permanenten Variablen kann einem Item auch eine Itemfunktion zugewiesen werden
	/// Sie wird dann als Unterfunktion verwendet.
	/// </summary>
	public class WSD9ItemFunction
	{
		#region Construction

		public WSD9ItemFunction()
		{
		}

		#endregion Construction

		#region Eigenschaften

		public int ID
		{
			get;
			set;
		}

		public string TypeName
		{
			get;
			set;
		}

		public string Description
		{
			get;
			set;
		}

		#endregion Eigenschaften
	}
}
