/*
 * Builds a macro table from the element children of the macros node under the document root. It
 * then replaces placeholder ids with text (Decode) and turns code text back into ids (Encode).
 * Both methods apply the macros in list order, one after another, so output written by one macro
 * can be rewritten by a later one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TelsaVan
{
	#region Macros
	public class WSD9Macros : List< WSD9Macro >
	{
        private const string XkeyMacrosNodeName = "macros";
        private const string XkeyMacroId = "id";
        private const string XkeyMacroCode = "code";
        private const string XkeyMacroNote = "note";


		/// <summary>
		/// A null document or a missing macros node leaves the list empty. The localizer reports
		/// that to the user.
		/// </summary>
		public WSD9Macros( XmlDocument doc )
		{
            if (doc == null) return;
            XmlNode xMacroNode = WSD9Xml.GetNode(doc.DocumentElement, XkeyMacrosNodeName);
            if (xMacroNode == null) return;
            foreach (XmlNode store in xMacroNode.ChildNodes)
			{
                // Every element child becomes a macro whatever its name, while comments and
                // whitespace nodes are skipped.
                if (store.NodeType == XmlNodeType.Element)
                {
                    string id = WSD9Xml.GetAttributeValue(store, XkeyMacroId);
                    string htmlCode = WSD9Xml.GetAttributeValue(store, XkeyMacroCode);
                    string note = WSD9Xml.GetAttributeValue(store, XkeyMacroNote);
                    WSD9Macro macro = new WSD9Macro(id, htmlCode, note);
                    Add(macro);
                }
            }
		}

        /// <summary>
        /// Use this method to decode all macros in the given text
        /// </summary>
        /// <param name="text">text with macros</param>
        /// <returns>decoded text</returns>
        public string Decode( string text )
		{
            string rtn = text;
            // Quick exit: text with neither brace cannot hold a macro id and is returned
            // unchanged. For example, "A{CR}B" with a {CR} macro becomes "A", a newline, then "B".
            if (string.IsNullOrEmpty(text) || ( !text.Contains("{") && !text.Contains("}")))
                return rtn;
            foreach (WSD9Macro macro in this)
            {
                // {CR} and {TAB} ignore their HtmlCode. The id check ignores case but Replace does
                // not, so the text must use the id's exact casing.
                if (macro.Id.Equals("{CR}", StringComparison.CurrentCultureIgnoreCase))
                    rtn = rtn.Replace(macro.Id, Environment.NewLine);
                else if (macro.Id.Equals("{TAB}", StringComparison.CurrentCultureIgnoreCase))
                    rtn = rtn.Replace(macro.Id, "\t");
                else
                    rtn = rtn.Replace(macro.Id, macro.HtmlCode);
            }
            return rtn;
		}

        /// <summary>
        /// Use this method to convert all HTML coded text to it's defined macros
        /// </summary>
        /// <param name="text">text tha should be converted to macros representation</param>
        /// <returns>converted string</returns>
        public string Encode(string text)
        {
            string rtn = text;
            if (string.IsNullOrEmpty(text))
                return rtn;
            foreach (WSD9Macro macro in this)
            {
                // Skipped when Code is empty, because string.Replace throws ArgumentException for
                // an empty old value.
                if (!string.IsNullOrEmpty(macro.Code))
                    rtn = rtn.Replace(macro.Code, macro.Id);
            }
            return rtn;
        }
	}


	public class WSD9Macro
    {

        #region Public Properties
        public string Id { get; set; }
        string mCode = string.Empty;
		public string Code 
		{
			get
			{
				return mCode;
			}
			// Setting Code also rebuilds HtmlCode, so the two stay in step only when Code is
			// assigned through this property.
			set
			{
				mCode = value;
				// HtmlCode is Code with only &lt; and &gt; unescaped, so "&lt;br&gt;" becomes
				// "<br>".
				string html = value.Replace("&lt;", "<");
				html = html.Replace("&gt;", ">");
				this.HtmlCode = html;
			}
		}
		public string HtmlCode { get; set; }
        public string Note { get; set; }
        #endregion // Public Properties

        /// <summary>
        /// Sets both HtmlCode and the backing field directly, bypassing the Code setter, so no
        /// unescaping happens and Code and HtmlCode start out equal.
        /// </summary>
        public WSD9Macro(string id, string htmlCode, string note)
		{
            Id = id;
            HtmlCode = htmlCode;
            mCode = htmlCode;
            Note = note;
		}
    }
	#endregion
}
