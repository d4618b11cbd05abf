/*
 * Maps Unicode characters to the single-byte codes of a dot-matrix LCD character set, so that text
 * can be prepared for the display. LcdCharacter pairs a symbol with a code and reads or writes one
 * Char element. LcdCharacters is the whole set: it is loaded from an XML file whose Chars root
 * carries a fixed Name attribute. When that file is missing or invalid, the set is rebuilt from a
 * built-in table and written back. LCDFilter builds a set from a file name, and its Filter method
 * replaces each listed symbol in a string with the char whose value equals its code, logging every
 * step in Results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BrivaNo.Functions.Localizer
{
    public class LcdCharacter
    {

        //--- Constructors -----------------------------

        public LcdCharacter()
        {
            // Symbol and code are both 0x41, so a default instance maps a character to itself.
            Symbol = (char)0x41;
            Code = 0x41;
        }

        public LcdCharacter(char symbol, byte code)
        {
            Symbol = symbol;
            Code = code;
        }

        public bool Load(System.Xml.XmlNode charNode)
        {
            bool lsResult = false;

            // The element name is compared case-insensitively under the current culture. Null or
            // any other name returns false.
            if(charNode == null || !charNode.Name.Equals(LcdCharacters.XkeyCharacter, StringComparison.CurrentCultureIgnoreCase))
            {
                return lsResult;
            }

            string lsSymbol = TelsaVan.WSD9Xml.GetAttributeValue(charNode, LcdCharacters.XkeySymbol);

            // Both the Symbol attribute and the inner text must contain non-whitespace. Only the
            // attribute's first character is used: "ab" gives 'a'.
            if(!String.IsNullOrWhiteSpace(lsSymbol) 
                && !String.IsNullOrWhiteSpace(charNode.InnerText))
            {
                byte lsCode = 0x00;
                // AllowHexSpecifier takes bare hex digits without a "0x" prefix: "c3" gives 195.
                // Text with a prefix, or a value above "ff", fails, and then the instance keeps
                // its earlier values and Load returns false.
                if(byte.TryParse(charNode.InnerText,System.Globalization.NumberStyles.AllowHexSpecifier, null, out lsCode))
                {
                    Code = lsCode;
                    Symbol = lsSymbol[0];
                    lsResult = true;
                }
            }

            return lsResult;
        }

        public bool Save(System.Xml.XmlNode charNode)
        {
            bool lsResult = false;

            if (charNode == null || !charNode.Name.Equals(LcdCharacters.XkeyCharacter, StringComparison.CurrentCultureIgnoreCase))
            {
                return lsResult;
            }

            TelsaVan.WSD9Xml.CreateAttribute(charNode, LcdCharacters.XkeySymbol, Symbol.ToString());
            // "x2" writes two lowercase hex digits (code 10 gives "0a"), which is the form Load
            // parses back.
            charNode.InnerText = String.Format("{0:x2}", Code);
            lsResult = true;

            return lsResult;
        }

        //--- Properties -------------------------------

        public char Symbol { get; set; }

        public byte Code { get; set; }

        public char Character
        {
            get
            {
                return (char)Code;
            }
        }
    }
    public class LcdCharacters : List<LcdCharacter>
    {

        //-- Constants -------------------

        public const string XKeyCharacters = "Chars";
            
        public const string XkeyName = "Name";

        /// <summary>
        /// Value a file's Name attribute must have for Load to accept it; it is compared
        /// case-insensitively.
        /// </summary>
        public const string XkeyNameValue = "GARDALIN Dot Matrix character set file";

        public const string XkeyCharacter = "Char";

       public const string XkeySymbol = "Symbol";

        //--- Constructors -----------------------------

        public LcdCharacters(string fileName)
        {
            // With a blank or missing path, the default set is built and written to that path, so
            // later runs can load it.
            if (String.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
            {
                if (CreateDefaultCharacterSet() > 0)
                {
                    Save(fileName);
                }

            }
            else if (!Load(fileName))
            {
                // The file exists but was rejected (wrong root, wrong Name, no valid Char, or a
                // parse error). The defaults replace it and overwrite the file.
                if (CreateDefaultCharacterSet() > 0)
                {
                    Save(fileName);
                }
            }
        }

        //--- Methods ----------------------------------

        private bool Load(string fileName)
        {
            bool lsResult = false;

            Error = null;

            try
            {
                // Document and FileName are set before validation, so they refer to this file even
                // when false is returned.
                Document = new System.Xml.XmlDocument();
                Document.Load(fileName);
                FileName = fileName;

                System.Xml.XmlNode nodeRoot = Document.DocumentElement;

                if(!IsLcdCharSetFile(nodeRoot))
                {
                    lsResult = false;
                    return lsResult;
                }

                // Clear runs only after the root check passes, so a rejected file leaves the
                // current list as it was.
                Clear();

                foreach (System.Xml.XmlNode node in nodeRoot.ChildNodes)
                {
                    // Comment nodes are skipped. Any other node that fails LcdCharacter.Load
                    // (wrong name, missing symbol, bad hex) is dropped silently.
                    if (node.NodeType != System.Xml.XmlNodeType.Comment)
                    {
                        LcdCharacter newCharacter = new LcdCharacter();
                        if (newCharacter.Load(node))
                        {
                            Add(newCharacter);
                        }
                    }
                }

                // True only if at least one valid character was read.
                lsResult = Count > 0;
            }
            catch (Exception ex)
            {
                Error = ex;
                lsResult = false;
            }

            return lsResult;
        }

        private bool IsLcdCharSetFile(System.Xml.XmlNode root)
        {
            bool lsResult = false;

            // Both the root name and the Name attribute must match; a missing or blank Name gives
            // false.
            if(root != null && root.Name.Equals(XKeyCharacters, StringComparison.CurrentCultureIgnoreCase))
            {
                string name = TelsaVan.WSD9Xml.GetAttributeValue(root, XkeyName);
                if(!String.IsNullOrWhiteSpace(name))
                {
                    lsResult = name.Equals(XkeyNameValue, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            return lsResult;
        }
        public bool Save(string fileName)
        {
            bool lsResult = false;

            Error = null;

            try
            {
                // Save rebuilds Document from scratch, replacing the one that was loaded.
                Document = TelsaVan.WSD9Xml.CreateXmlDocument(XKeyCharacters);
                System.Xml.XmlNode nodeRoot = Document.DocumentElement;
                TelsaVan.WSD9Xml.CreateAttribute(nodeRoot, XkeyName, XkeyNameValue);

                foreach (LcdCharacter chr in this)
                {
                    System.Xml.XmlNode nodeChar = TelsaVan.WSD9Xml.CreateNode(nodeRoot, XkeyCharacter);
                    chr.Save(nodeChar);
                }

                // Any failure here, such as an empty or unwritable path, is caught into Error and
                // returns false.
                Document.Save(fileName);
                lsResult = true;
            }
            catch (Exception ex)
            {
                Error = ex;
                lsResult = false;
            }

            return lsResult;
        }

       
        /// <summary>
        /// Clears the list first, so earlier characters are lost. The returned count is what the
        /// constructor checks, and it writes the file only when the count is above zero. Where a
        /// symbol is listed more than once, the earliest entry is the one used by Contains and
        /// Filter.
        /// </summary>
        public int CreateDefaultCharacterSet()
        {
            Clear();

            //--- 0x80 - 0x8f ---
            Add(new LcdCharacter('Û', (byte)0x80));
            Add(new LcdCharacter('Ù', (byte)0x81));
            Add(new LcdCharacter('Ú', (byte)0x82));
            Add(new LcdCharacter('Ü', (byte)0x83));
            Add(new LcdCharacter('û', (byte)0x84));
            Add(new LcdCharacter('ù', (byte)0x85));
            Add(new LcdCharacter('ú', (byte)0x86));
            Add(new LcdCharacter('Ô', (byte)0x87));
            Add(new LcdCharacter('Ò', (byte)0x88));
            Add(new LcdCharacter('Ó', (byte)0x89));
            Add(new LcdCharacter('º', (byte)0x8a));
            Add(new LcdCharacter('ô', (byte)0x8b));
            Add(new LcdCharacter('ò', (byte)0x8c));
            Add(new LcdCharacter('ó', (byte)0x8d));
            Add(new LcdCharacter('ö', (byte)0x8e));
            Add(new LcdCharacter('¿', (byte)0x8f));

            //--- 0x90 - 0x9f ---
            Add(new LcdCharacter('Ê', (byte)0x90));
            Add(new LcdCharacter('È', (byte)0x91));
            Add(new LcdCharacter('É', (byte)0x92));
            Add(new LcdCharacter('Ë', (byte)0x93));
            Add(new LcdCharacter('ê', (byte)0x94));
            Add(new LcdCharacter('è', (byte)0x95));
            Add(new LcdCharacter('é', (byte)0x96));
            Add(new LcdCharacter('ë', (byte)0x97));
            Add(new LcdCharacter('Å', (byte)0x98));
            Add(new LcdCharacter('Ä', (byte)0x99));
            Add(new LcdCharacter('å', (byte)0x9a));
            Add(new LcdCharacter('â', (byte)0x9b));
            Add(new LcdCharacter('à', (byte)0x9c));
            Add(new LcdCharacter('á', (byte)0x9d));
            Add(new LcdCharacter('ä', (byte)0x9e));

            //--- 0xa1 - 0xaf ---
            Add(new LcdCharacter('î', (byte)0xa1));
            Add(new LcdCharacter('ì', (byte)0xa2));
            Add(new LcdCharacter('í', (byte)0xa3));
            Add(new LcdCharacter('ï', (byte)0xa4));
            Add(new LcdCharacter('i', (byte)0xa5));
            Add(new LcdCharacter('Ñ', (byte)0xa6));
            Add(new LcdCharacter('ñ', (byte)0xa7));
            Add(new LcdCharacter('Æ', (byte)0xaf));

            //--- 0xb0 - 0xbf ---
            Add(new LcdCharacter('§', (byte)0xb0));
            Add(new LcdCharacter('±', (byte)0xb1));
            Add(new LcdCharacter('ĳ', (byte)0xb2));
            Add(new LcdCharacter('↑', (byte)0xb3));
            Add(new LcdCharacter('↓', (byte)0xb4));
            Add(new LcdCharacter('ƒ', (byte)0xb6));
            Add(new LcdCharacter('£', (byte)0xb7));
            Add(new LcdCharacter('¶', (byte)0xbc));
            Add(new LcdCharacter('½', (byte)0xbd));
            Add(new LcdCharacter('⅓', (byte)0xbe));
            Add(new LcdCharacter('¼', (byte)0xbf));

            //--- 0xc0 - 0xcf ---
            Add(new LcdCharacter('Ŀ', (byte)0xc1));
            Add(new LcdCharacter('Đ', (byte)0xc2));
            Add(new LcdCharacter('ß', (byte)0xc3));
            Add(new LcdCharacter('Ç', (byte)0xc4));
            Add(new LcdCharacter('®', (byte)0xc5));
            Add(new LcdCharacter('¤', (byte)0xc6));
            Add(new LcdCharacter('µ', (byte)0xc8));
            Add(new LcdCharacter('Ø', (byte)0xc9));
            Add(new LcdCharacter('ÿ', (byte)0xca));
            Add(new LcdCharacter('Ã', (byte)0xcb));
            Add(new LcdCharacter('¢', (byte)0xcc));
            Add(new LcdCharacter('ã', (byte)0xcd));
            Add(new LcdCharacter('Õ', (byte)0xce));
            Add(new LcdCharacter('õ', (byte)0xcf));

            //--- 0xd0 - 0xdf ---
            Add(new LcdCharacter('¨', (byte)0xd1));
            Add(new LcdCharacter('°', (byte)0xd2));
            Add(new LcdCharacter('~', (byte)0xd5));
            Add(new LcdCharacter('÷', (byte)0xd6));
            Add(new LcdCharacter('«', (byte)0xd7));
            Add(new LcdCharacter('»', (byte)0xd8));
            Add(new LcdCharacter('ŀ', (byte)0xd8));
            Add(new LcdCharacter('∕', (byte)0xda));
            Add(new LcdCharacter('ˣ', (byte)0xdb));

            //--- 0xe0 - 0xef ---
            Add(new LcdCharacter('α', (byte)0xe0));
            Add(new LcdCharacter('⅓', (byte)0xe1));
            Add(new LcdCharacter('½', (byte)0xe2));
            Add(new LcdCharacter('¼', (byte)0xe3));
            Add(new LcdCharacter('⅔', (byte)0xe4));
            Add(new LcdCharacter('¾', (byte)0xe5));

            //--- 0xf0 - 0xff ---
            Add(new LcdCharacter('∞', (byte)0xf3));
            Add(new LcdCharacter('Ω', (byte)0xf4));
            Add(new LcdCharacter('β', (byte)0xf5));
            Add(new LcdCharacter('∑', (byte)0xf6));
            Add(new LcdCharacter('ɸ', (byte)0xf8));

           return Count;
        }

        public LcdCharacter Contains(char symbol)
        {
            // Linear scan that returns the first entry with this symbol, or null.
            List<LcdCharacter> listResults = this.Where(lcdCharacter => lcdCharacter.Symbol == symbol).ToList();

            if (listResults.Count > 0)
            {
                return listResults[0];
            }
            return null;
        }

        //--- Properies --------------------------------

        public System.Xml.XmlDocument Document { get; private set; }

        /// <summary>
        /// Reset to null at the start of each Load and Save, so it reflects only the latest call.
        /// </summary>
        public Exception Error { get; private set; }

        public string FileName { get; private set; }
    }

    public class LCDFilter
    {
        //-- Support classes -------------
        public class LCDFilterResult
        {

            //--- Constructors --------------

            public LCDFilterResult(string originalText)
            {
                // ReplacementText stays empty until Filter fills it in. OriginalText is the text
                // before one mapping step, not necessarily the caller's input.
                OriginalText = originalText;
                ReplacementText = String.Empty;
            }

            public LCDFilterResult(string originalText, string replacementText)
            {
                OriginalText = originalText;
                ReplacementText = replacementText;
            }

            //--- Properties ----------------

            public string OriginalText { get; set; }

            public string ReplacementText { get; set; }
        }


        //--- Constructors -----------------------------

        public LCDFilter(string fileName)
        {
            // Building the set can write a default character file at fileName.
            Results = new List<LCDFilterResult>();
            CharSet = new LcdCharacters(fileName);
        }


        //--- Methods ----------------------------------

        public string Filter(string text)
        {
            // When no listed symbol occurs in the text, the same string is returned. Null text
            // with a non-empty CharSet makes the LINQ call throw ArgumentNullException.
            string lsResult = text;

            foreach (LcdCharacter lcdChar in CharSet)
            {
                // Mappings are applied in list order, one symbol at a time, and each change is
                // logged with the text before and after it. Results keeps growing across calls.
                // Only characters of the given text are mapped, once: a code that is itself a later
                // symbol (ß gives 0xC3, which is 'Ã') is not mapped again.
                Func<char, int, bool> isMapped = (c, i) => c == lcdChar.Symbol && text[i] == c;
                if (lsResult.Where(isMapped).Any())
                {
                    LCDFilterResult filterResult = new LCDFilterResult(lsResult);
                    lsResult = new string(lsResult.Select((c, i) => isMapped(c, i) ? lcdChar.Character : c).ToArray());
                    filterResult.ReplacementText = lsResult;
                    Results.Add(filterResult);
                    filterResult = null;
                }
            }
            return lsResult;
        }

        //--- Properties -------------------------------

        public List<LCDFilterResult> Results { get; set; }

        /// <summary>
        /// Filter reads whichever set is assigned when it is called.
        /// </summary>
        public LcdCharacters CharSet { get; set; }
    }
}
