// Stands in for the ComponentOne C1Chart layout files: saves and loads the chart as a Chart2DPropBag XML document.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace C1.Win.C1Chart
{
    /// <remarks>
    /// Layout: Chart2DPropBag / Header, Footer, Legend, ChartArea (Axis x3), ChartGroupsCollection / ChartGroup[@Name] /
    /// DataSerializer / DataSeriesCollection (DataSeries with X and Y), TrendsList (TrendLine), FunctionsList (YFunction).
    /// Other elements under the root (the callers add their own) are left alone when loading.
    /// </remarks>
    public partial class C1Chart
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>The whole chart, data included, as XML.</summary>
        public string SaveChartToString(bool compact)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Chart2DPropBag");
            doc.AppendChild(root);
            Add(root, "Header", "Visible", Header.Visible, "Text", Header.Text);
            Add(root, "Footer", "Visible", Footer.Visible, "Text", Footer.Text);
            Add(root, "Legend", "Visible", Legend.Visible, "Compass", Legend.Compass);
            AreaMargins m = ChartArea.Margins;
            XmlElement area = Add(root, "ChartArea", "BackColor", ChartArea.Style.BackColor, "Margins", string.Join(",", m.Left, m.Top, m.Right, m.Bottom));
            string[] names = { "AxisX", "AxisY", "AxisY2" };
            Axis[] axes = { ChartArea.AxisX, ChartArea.AxisY, ChartArea.AxisY2 };
            for (int i = 0; i < 3; i++)
            {
                Axis a = axes[i];
                double lo, hi, step;
                a.GetScale(out lo, out hi, out step);
                Add(area, "Axis", "Name", names[i], "AutoMin", a.AutoMin, "AutoMax", a.AutoMax, "AutoOrigin", a.AutoOrigin, "Min", lo, "Max", hi,
                    "Origin", a.Origin, "Visible", a.Visible, "Text", a.Text, "ForeColor", a.ForeColor, "AnnoFormat", a.AnnoFormat, "AnnoFormatString", a.AnnoFormatString,
                    "GridMajorVisible", a.GridMajor.Visible, "GridMajorColor", a.GridMajor.Color, "GridMinorVisible", a.GridMinor.Visible, "GridMinorColor", a.GridMinor.Color);
            }
            XmlElement groups = Add(root, "ChartGroupsCollection");
            for (int gi = 0; gi < ChartGroups.Count; gi++)
            {
                ChartGroup group = ChartGroups[gi];
                XmlElement serializer = Add(Add(groups, "ChartGroup", "Name", group.Name, "ChartType", group.ChartType, "Stacked", group.Stacked), "DataSerializer");
                XmlElement seriesList = Add(serializer, "DataSeriesCollection");
                foreach (ChartDataSeries s in group.ChartData.SeriesList)
                {
                    XmlElement e = AddLine(Add(seriesList, "DataSeries", "Label", s.Label, "Display", (int)s.Display, "TooltipText", s.TooltipText,
                        "SymbolShape", s.SymbolStyle.Shape, "SymbolColor", s.SymbolStyle.Color, "SymbolOutlineColor", s.SymbolStyle.OutlineColor), s.LineStyle);
                    Add(e, "X").InnerText = string.Join(" ", s.xs.Select(v => v.ToString("R", inv)));
                    Add(e, "Y").InnerText = string.Join(" ", s.ys.Select(v => v.ToString("R", inv)));
                }
                XmlElement trends = Add(serializer, "TrendsList");
                foreach (TrendLine t in group.ChartData.TrendsList)
                    AddLine(Add(trends, "TrendLine", "SeriesIndex", t.SeriesIndex, "TrendLineType", t.TrendLineType, "NumTerms", t.RegressionOptions.NumTerms, "Visible", t.Visible, "Text", t.Text), t.LineStyle);
                XmlElement functions = Add(serializer, "FunctionsList");
                foreach (YFunction f in group.ChartData.FunctionsList)
                    AddLine(Add(functions, "YFunction", "CodeType", f.CodeType, "CodeText", f.CodeText, "MinX", f.MinX, "MaxX", f.MaxX), f.LineStyle);
            }
            return doc.OuterXml;
        }

        public void LoadChartFromFile(string fileName)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.Load(fileName);
            Load(doc.DocumentElement);
        }

        /// <summary>
        /// Internal here, while ComponentOne's C1Chart makes LoadChartFromString public.
        /// </summary>
        internal void LoadChartFromString(string xml)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            Load(doc.DocumentElement);
        }

        void Load(XmlElement root)
        {
            if (root == null || root.Name != "Chart2DPropBag") throw new FormatException("Not a chart layout.");
            bool oldRepaint = repaint;
            repaint = false;
            try
            {
                XmlElement e;
                if ((e = root["Header"]) != null) { Header.Visible = Bool(e, "Visible"); Header.Text = e.GetAttribute("Text"); }
                if ((e = root["Footer"]) != null) { Footer.Visible = Bool(e, "Visible"); Footer.Text = e.GetAttribute("Text"); }
                if ((e = root["Legend"]) != null) { Legend.Visible = Bool(e, "Visible"); Legend.Compass = Enum<CompassEnum>(e, "Compass"); }
                XmlElement area = root["ChartArea"];
                if (area != null)
                {
                    ChartArea.Style.BackColor = Col(area, "BackColor");
                    int[] m = area.GetAttribute("Margins").Split(',').Select(v => int.Parse(v, inv)).ToArray();
                    ChartArea.Margins.SetMargins(m[0], m[1], m[2], m[3]);
                    foreach (XmlElement a in area.GetElementsByTagName("Axis"))
                    {
                        string name = a.GetAttribute("Name");
                        Axis axis = name == "AxisX" ? ChartArea.AxisX : name == "AxisY" ? ChartArea.AxisY : name == "AxisY2" ? ChartArea.AxisY2 : null;
                        if (axis == null) continue;
                        axis.SetMinMax(Dbl(a, "Min"), Dbl(a, "Max"));
                        axis.Origin = Dbl(a, "Origin");
                        axis.AutoMin = Bool(a, "AutoMin");
                        axis.AutoMax = Bool(a, "AutoMax");
                        axis.AutoOrigin = Bool(a, "AutoOrigin");
                        axis.Visible = Bool(a, "Visible");
                        axis.Text = a.GetAttribute("Text");
                        axis.ForeColor = Col(a, "ForeColor");
                        axis.AnnoFormat = Enum<FormatEnum>(a, "AnnoFormat");
                        axis.AnnoFormatString = a.GetAttribute("AnnoFormatString");
                        axis.GridMajor.Visible = Bool(a, "GridMajorVisible");
                        axis.GridMajor.Color = Col(a, "GridMajorColor");
                        axis.GridMinor.Visible = Bool(a, "GridMinorVisible");
                        axis.GridMinor.Color = Col(a, "GridMinorColor");
                    }
                }
                XmlElement groups = root["ChartGroupsCollection"];
                if (groups == null) return;
                int index = 0;
                foreach (XmlElement ge in groups.GetElementsByTagName("ChartGroup"))
                {
                    if (index >= ChartGroups.Count) break;
                    ChartGroup group = ChartGroups[index++];
                    group.Name = ge.GetAttribute("Name");
                    group.ChartType = Enum<Chart2DTypeEnum>(ge, "ChartType");
                    group.Stacked = Bool(ge, "Stacked");
                    ChartData data = group.ChartData;
                    data.SeriesList.Clear();
                    data.TrendsList.Clear();
                    data.FunctionsList.Clear();
                    XmlElement serializer = ge["DataSerializer"];
                    if (serializer == null) continue;
                    foreach (XmlElement se in Children(serializer, "DataSeriesCollection", "DataSeries"))
                    {
                        ChartDataSeries s = new ChartDataSeries();
                        s.Label = se.GetAttribute("Label");
                        s.Display = (SeriesDisplayEnum)int.Parse(se.GetAttribute("Display"), inv);
                        s.TooltipText = se.GetAttribute("TooltipText");
                        s.SymbolStyle.Shape = Enum<SymbolShapeEnum>(se, "SymbolShape");
                        s.SymbolStyle.Color = Col(se, "SymbolColor");
                        s.SymbolStyle.OutlineColor = Col(se, "SymbolOutlineColor");
                        ReadLine(se, s.LineStyle);
                        s.X.CopyDataIn(Numbers(se["X"]));
                        s.Y.CopyDataIn(Numbers(se["Y"]));
                        data.SeriesList.Add(s);
                    }
                    foreach (XmlElement te in Children(serializer, "TrendsList", "TrendLine"))
                    {
                        TrendLine t = new TrendLine();
                        t.SeriesIndex = int.Parse(te.GetAttribute("SeriesIndex"), inv);
                        t.TrendLineType = Enum<TrendLineTypeEnum>(te, "TrendLineType");
                        t.RegressionOptions.NumTerms = int.Parse(te.GetAttribute("NumTerms"), inv);
                        t.Visible = Bool(te, "Visible");
                        t.Text = te.GetAttribute("Text");
                        ReadLine(te, t.LineStyle);
                        data.TrendsList.Add(t);
                    }
                    foreach (XmlElement fe in Children(serializer, "FunctionsList", "YFunction"))
                    {
                        YFunction f = new YFunction();
                        f.CodeType = Enum<FunctionCodeTypeEnum>(fe, "CodeType");
                        f.CodeText = fe.GetAttribute("CodeText");
                        f.MinX = Dbl(fe, "MinX");
                        f.MaxX = Dbl(fe, "MaxX");
                        ReadLine(fe, f.LineStyle);
                        data.FunctionsList.Add(f);
                    }
                }
            }
            finally
            {
                repaint = oldRepaint;
                Modified();
            }
        }

        static XmlElement Add(XmlElement parent, string name, params object[] attributes)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            for (int i = 0; i + 1 < attributes.Length; i += 2)
            {
                object v = attributes[i + 1];
                string text = v is Color ? ((Color)v).ToArgb().ToString(inv) : v is double ? ((double)v).ToString("R", inv) : Convert.ToString(v, inv);
                e.SetAttribute((string)attributes[i], text);
            }
            parent.AppendChild(e);
            return e;
        }

        static XmlElement AddLine(XmlElement e, LineStyle line)
        {
            e.SetAttribute("LineColor", line.Color.ToArgb().ToString(inv));
            e.SetAttribute("LineThickness", line.Thickness.ToString(inv));
            e.SetAttribute("LinePattern", line.Pattern.ToString());
            return e;
        }

        static void ReadLine(XmlElement e, LineStyle line)
        {
            line.Color = Col(e, "LineColor");
            line.Thickness = int.Parse(e.GetAttribute("LineThickness"), inv);
            line.Pattern = Enum<LinePatternEnum>(e, "LinePattern");
        }

        static XmlElement[] Children(XmlElement parent, string list, string item)
        {
            XmlElement e = parent[list];
            return e == null ? new XmlElement[0] : e.ChildNodes.OfType<XmlElement>().Where(c => c.Name == item).ToArray();
        }

        static double[] Numbers(XmlElement e)
        {
            if (e == null) return new double[0];
            return e.InnerText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, inv)).ToArray();
        }

        static bool Bool(XmlElement e, string name) { return bool.Parse(e.GetAttribute(name)); }
        static double Dbl(XmlElement e, string name) { return double.Parse(e.GetAttribute(name), inv); }
        static Color Col(XmlElement e, string name) { return Color.FromArgb(int.Parse(e.GetAttribute(name), inv)); }
        static T Enum<T>(XmlElement e, string name) where T : struct { return (T)System.Enum.Parse(typeof(T), e.GetAttribute(name)); }
    }
}
