// Stands in for ComponentOne's C1FlexGrid CellStyle, CellBorder and CellStyleCollection (C1.Win.C1FlexGrid).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;

namespace C1.Win.C1FlexGrid
{
    public class CellBorder
    {
        private readonly CellStyle mOwner;
        private BorderDirFlags mDirection = BorderDirFlags.Both;
        private Color mColor = Color.Empty;
        internal bool IsSet;

        internal CellBorder(CellStyle owner) { mOwner = owner; }

        public BorderDirFlags Direction
        {
            get { return IsSet || mOwner.BasedOn == null ? mDirection : mOwner.BasedOn.Border.Direction; }
            set { mDirection = value; IsSet = true; mOwner.Changed(); }
        }

        public Color Color
        {
            get { return IsSet || mOwner.BasedOn == null ? mColor : mOwner.BasedOn.Border.Color; }
            set { mColor = value; IsSet = true; mOwner.Changed(); }
        }
    }

    // A style keeps only the values set on it; the others come from the style it is based on.
    public class CellStyle
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        private CellBorder mBorder;
        private Margins mMargins;
        internal C1FlexGrid Grid;

        public CellStyle() { }

        internal CellStyle(string name, C1FlexGrid grid, CellStyle basedOn)
        {
            Name = name;
            Grid = grid;
            BasedOn = basedOn;
        }

        public string Name { get; set; }

        internal CellStyle BasedOn { get; set; }

        internal void Changed()
        {
            if (Grid != null)
            {
                Grid.Invalidate();
            }
        }

        private T Get<T>(string key, T def)
        {
            object v;
            if (mValues.TryGetValue(key, out v))
            {
                return (T)v;
            }
            return BasedOn != null ? BasedOn.Get(key, def) : def;
        }

        private void Set(string key, object value)
        {
            mValues[key] = value;
            Changed();
        }

        internal bool Has(string key) { return mValues.ContainsKey(key); }

        public Color BackColor { get { return Get("BackColor", Color.Empty); } set { Set("BackColor", value); } }
        public Color ForeColor { get { return Get("ForeColor", Color.Empty); } set { Set("ForeColor", value); } }
        public Font Font { get { return Get<Font>("Font", null); } set { Set("Font", value); } }
        public TextAlignEnum TextAlign { get { return Get("TextAlign", TextAlignEnum.GeneralCenter); } set { Set("TextAlign", value); } }
        public ImageAlignEnum ImageAlign { get { return Get("ImageAlign", ImageAlignEnum.LeftCenter); } set { Set("ImageAlign", value); } }
        public bool WordWrap { get { return Get("WordWrap", false); } set { Set("WordWrap", value); } }
        public int ImageSpacing { get { return Get("ImageSpacing", 2); } set { Set("ImageSpacing", value); } }
        public Type DataType { get { return Get<Type>("DataType", null); } set { Set("DataType", value); } }
        public string Format { get { return Get<string>("Format", null); } set { Set("Format", value); } }
        public string ComboList { get { return Get<string>("ComboList", null); } set { Set("ComboList", value); } }

        public CellBorder Border
        {
            get
            {
                if (mBorder == null)
                {
                    mBorder = new CellBorder(this);
                }
                return mBorder;
            }
        }

        public Margins Margins
        {
            get
            {
                if (mMargins == null && BasedOn != null)
                {
                    return BasedOn.Margins;
                }
                if (mMargins == null)
                {
                    mMargins = new Margins(2, 2, 1, 1);
                }
                return mMargins;
            }
            set { mMargins = value; Changed(); }
        }

        // Copies the values set on other over this style's own.
        internal void MergeWith(CellStyle other)
        {
            if (other == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> kv in other.mValues)
            {
                mValues[kv.Key] = kv.Value;
            }
            if (other.mBorder != null && other.mBorder.IsSet)
            {
                Border.Direction = other.mBorder.Direction;
                Border.Color = other.mBorder.Color;
            }
            if (other.mMargins != null)
            {
                mMargins = other.mMargins;
            }
        }

        // Applies "Key:Value;Key:Value;" as written in StyleInfo and ColumnInfo strings.
        internal void ParseString(string text)
        {
            foreach (string part in text.Split(';'))
            {
                int colon = part.IndexOf(':');
                if (colon <= 0)
                {
                    continue;
                }
                string key = part.Substring(0, colon).Trim();
                string value = part.Substring(colon + 1).Trim();
                try
                {
                    if (key == "DataType")
                    {
                        DataType = Type.GetType(value);
                        continue;
                    }
                    // A Border entry is skipped, so the border settings written in a style string
                    // are lost in this stub, unlike C1FlexGrid, which reads them into the style's
                    // border.
                    if (key == "Border")
                    {
                        continue;
                    }
                    PropertyInfo pi = typeof(CellStyle).GetProperty(key);
                    if (pi != null && pi.CanWrite)
                    {
                        pi.SetValue(this, TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString(value), null);
                    }
                }
                catch (Exception)
                {
                    // a value this stand-in cannot read is left at its inherited value
                }
            }
        }
    }

    public class CellStyleCollection : IEnumerable
    {
        private readonly C1FlexGrid mGrid;
        private readonly List<CellStyle> mList = new List<CellStyle>();

        /// <summary>
        /// This stub creates only Normal, Alternate, Fixed, Highlight and Focus. C1FlexGrid also
        /// has other built-in styles, such as Search, Frozen, NewRow, EmptyArea and Editor.
        /// </summary>
        internal CellStyleCollection(C1FlexGrid grid)
        {
            mGrid = grid;
            CellStyle normal = Add("Normal");
            normal.BackColor = SystemColors.Window;
            normal.ForeColor = SystemColors.WindowText;
            normal.TextAlign = TextAlignEnum.GeneralCenter;
            normal.Border.Color = Color.FromArgb(208, 215, 229);
            Add("Alternate");
            CellStyle fix = Add("Fixed");
            fix.BackColor = SystemColors.Control;
            fix.ForeColor = SystemColors.ControlText;
            fix.Border.Color = SystemColors.ControlDark;
            CellStyle hl = Add("Highlight");
            hl.BackColor = SystemColors.Highlight;
            hl.ForeColor = SystemColors.HighlightText;
            Add("Focus");
        }

        public CellStyle Normal { get { return this["Normal"]; } }
        public CellStyle Alternate { get { return this["Alternate"]; } }
        internal CellStyle Fixed { get { return this["Fixed"]; } }
        internal CellStyle Highlight { get { return this["Highlight"]; } }

        public CellStyle this[string name]
        {
            get { return mList.Find(s => s.Name == name); }
        }

        // Adding a name that is already there hands back the existing style.
        public CellStyle Add(string name)
        {
            CellStyle s = this[name];
            if (s == null)
            {
                s = new CellStyle(name, mGrid, name == "Normal" ? null : this["Normal"]);
                mList.Add(s);
            }
            mGrid.Invalidate();
            return s;
        }

        IEnumerator IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }

        // Reads "Name{Key:Value;...}\tName{...}" as written by StyleInfo.
        internal void Parse(string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                return;
            }
            foreach (string entry in info.Split('\t'))
            {
                int open = entry.IndexOf('{');
                int close = entry.LastIndexOf('}');
                if (open <= 0 || close < open)
                {
                    continue;
                }
                Add(entry.Substring(0, open).Trim()).ParseString(entry.Substring(open + 1, close - open - 1));
            }
        }

        /// <summary>
        /// Build writes each style's name with empty braces and drops every setting, unlike
        /// C1FlexGrid, whose style string records each style's values so that they can be read
        /// back.
        /// </summary>
        internal string Build()
        {
            var sb = new System.Text.StringBuilder();
            foreach (CellStyle s in mList)
            {
                sb.Append(s.Name).Append("{}\t");
            }
            return sb.ToString();
        }
    }
}
