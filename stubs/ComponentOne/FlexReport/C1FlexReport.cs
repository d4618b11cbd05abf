// Stands in for the ComponentOne FlexReport report (C1FlexReport, Field, data source, sections): a plain renderer of a simple XML report definition.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using C1.Win.C1Document;

namespace C1.Win.C1Document
{
    /// <summary>A document that C1FlexViewer shows: it renders itself to page images.</summary>
    public abstract class C1DocumentSource : System.ComponentModel.Component
    {
        internal abstract List<Bitmap> RenderPages();
    }
}

namespace C1.Win.FlexReport
{
    public enum SectionTypeEnum { Header, Detail, Footer }

    public class ReportEventArgs : EventArgs
    {
        internal ReportEventArgs(SectionTypeEnum section) { Section = section; }
        public SectionTypeEnum Section { get; }
    }

    public class ReportDataSource
    {
        /// <summary>A DataTable or DataView: the detail section is rendered once per row.</summary>
        public object Recordset { get; set; }
    }

    public class FieldCollection
    {
        readonly List<Field> fields = new List<Field>();
        /// <summary>The field of that name (case-insensitive), or null.</summary>
        public Field this[string name]
        {
            get { return fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }
        internal void Add(Field field) { fields.Add(field); }
        internal void Clear() { fields.Clear(); }
    }

    /// <summary>A box on the report (sizes in 1/100 inch, relative to its section). It shows, in this order: the value of the current
    /// data row's column of the same name, its Picture, or its Text. A field with a Subreport shows that report in its place.</summary>
    public class Field
    {
        public string Name { get; internal set; }
        public string Text { get; set; } = string.Empty;
        /// <summary>An Image, or the bytes of one.</summary>
        public object Picture { get; set; }
        public bool Visible { get; set; } = true;
        internal double Left { get; set; }
        internal double Top { get; set; }
        internal double Width { get; set; }
        public double Height { get; set; }
        public C1FlexReport Subreport { get; set; }
        internal float FontSize = 9;
        internal bool Bold, Border;
        internal StringAlignment Align = StringAlignment.Near;
    }

    class ReportSection
    {
        internal SectionTypeEnum Type;
        internal double Height;
        internal readonly List<Field> Fields = new List<Field>();
    }

    /// <remarks>
    /// Definition file: &lt;Reports&gt; holding &lt;Report Name PageWidth PageHeight Margin&gt; elements (1/100 inch; A4 and 50 by default),
    /// each with &lt;Section Type="Header|Detail|Footer" Height&gt; elements holding
    /// &lt;Field Name Left Top Width Height Text FontSize Bold Align="Left|Center|Right" Border Visible Subreport="name of another Report"/&gt;.
    /// </remarks>
    public class C1FlexReport : C1DocumentSource
    {
        readonly List<ReportSection> sections = new List<ReportSection>();
        double pageWidth = 827, pageHeight = 1169, margin = 50;

        public FieldCollection Fields { get; } = new FieldCollection();
        public ReportDataSource DataSource { get; } = new ReportDataSource();
        /// <summary>Raised when the report (or subreport) starts rendering, before its data is read.</summary>
        public event EventHandler StartReport;

        /// <summary>Loads the report of that name from a definition file; throws when the file or the report is not valid.</summary>
        public void Load(string fileName, string reportName)
        {
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.Load(fileName);
            Load(doc, FindReport(doc, reportName));
        }

        static XmlElement FindReport(XmlDocument doc, string name)
        {
            foreach (XmlElement e in doc.GetElementsByTagName("Report"))
                if (e.GetAttribute("Name") == name) return e;
            throw new ArgumentException("The report definition holds no report named '" + name + "'.");
        }

        void Load(XmlDocument doc, XmlElement report)
        {
            sections.Clear();
            Fields.Clear();
            pageWidth = Number(report, "PageWidth", 827);
            pageHeight = Number(report, "PageHeight", 1169);
            margin = Number(report, "Margin", 50);
            foreach (XmlElement se in report.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Section"))
            {
                ReportSection section = new ReportSection
                {
                    Type = (SectionTypeEnum)Enum.Parse(typeof(SectionTypeEnum), se.GetAttribute("Type"), true),
                    Height = Number(se, "Height", 0)
                };
                foreach (XmlElement fe in se.ChildNodes.OfType<XmlElement>().Where(e => e.Name == "Field"))
                {
                    Field field = new Field
                    {
                        Name = fe.GetAttribute("Name"),
                        Text = fe.GetAttribute("Text"),
                        Left = Number(fe, "Left", 0),
                        Top = Number(fe, "Top", 0),
                        Width = Number(fe, "Width", 100),
                        Height = Number(fe, "Height", 20),
                        Visible = fe.GetAttribute("Visible") != "false",
                        FontSize = (float)Number(fe, "FontSize", 9),
                        Bold = fe.GetAttribute("Bold") == "true",
                        Border = fe.GetAttribute("Border") == "true",
                        Align = fe.GetAttribute("Align") == "Center" ? StringAlignment.Center : fe.GetAttribute("Align") == "Right" ? StringAlignment.Far : StringAlignment.Near
                    };
                    string sub = fe.GetAttribute("Subreport");
                    if (sub.Length > 0)
                    {
                        field.Subreport = new C1FlexReport();
                        field.Subreport.Load(doc, FindReport(doc, sub));
                    }
                    section.Fields.Add(field);
                    Fields.Add(field);
                }
                sections.Add(section);
            }
        }

        static double Number(XmlElement e, string name, double fallback)
        {
            string v = e.GetAttribute(name);
            return v.Length == 0 ? fallback : double.Parse(v, CultureInfo.InvariantCulture);
        }

        internal override List<Bitmap> RenderPages()
        {
            PageWriter writer = new PageWriter((int)pageWidth, (int)pageHeight, (float)margin);
            Render(writer, (float)margin);
            return writer.Finish();
        }

        void Render(PageWriter writer, float x)
        {
            StartReport?.Invoke(this, EventArgs.Empty);
            DataTable table = DataSource.Recordset as DataTable ?? (DataSource.Recordset as DataView)?.ToTable();
            DataRow[] rows = table == null ? new DataRow[0] : table.Rows.Cast<DataRow>().ToArray();
            // the header shows the first row's values, the footer the last row's
            Band(writer, x, SectionTypeEnum.Header, rows.FirstOrDefault());
            if (table == null) Band(writer, x, SectionTypeEnum.Detail, null);
            else foreach (DataRow row in rows) Band(writer, x, SectionTypeEnum.Detail, row);
            Band(writer, x, SectionTypeEnum.Footer, rows.LastOrDefault());
        }

        /// <summary>Places a section; a subreport field splits it into the part above, the subreport's own bands, and the part below.</summary>
        void Band(PageWriter writer, float x, SectionTypeEnum type, DataRow row)
        {
            ReportSection section = sections.FirstOrDefault(s => s.Type == type);
            if (section == null) return;
            Field sub = section.Fields.FirstOrDefault(f => f.Visible && f.Subreport != null);
            if (sub == null)
            {
                Place(writer, x, section.Fields, row, 0, section.Height);
                return;
            }
            double after = sub.Top + sub.Height;
            Place(writer, x, section.Fields.Where(f => f != sub && f.Top < after).ToList(), row, 0, sub.Top);
            sub.Subreport.Render(writer, x + (float)sub.Left);
            Place(writer, x, section.Fields.Where(f => f.Top >= after).ToList(), row, after, section.Height - after);
        }

        static void Place(PageWriter writer, float x, List<Field> fields, DataRow row, double offset, double height)
        {
            foreach (Field f in fields) if (f.Visible) height = Math.Max(height, f.Top - offset + f.Height);
            if (height <= 0) return;
            writer.Place((float)height, (g, y) =>
            {
                foreach (Field f in fields) if (f.Visible) DrawField(g, f, row, new RectangleF(x + (float)f.Left, y + (float)(f.Top - offset), (float)f.Width, (float)f.Height));
            });
        }

        static void DrawField(Graphics g, Field field, DataRow row, RectangleF box)
        {
            object value = null;
            if (row != null && row.Table.Columns.Contains(field.Name) && !(row[field.Name] is DBNull)) value = row[field.Name];
            if (value == null) value = field.Picture;
            if (value is byte[])
            {
                using (MemoryStream stream = new MemoryStream((byte[])value))
                using (Image decoded = Image.FromStream(stream)) value = new Bitmap(decoded);
            }
            Image image = value as Image;
            if (image != null)
            {
                float scale = Math.Min(box.Width / image.Width, box.Height / image.Height);
                g.DrawImage(image, box.Left, box.Top, image.Width * scale, image.Height * scale);
            }
            else
            {
                string text = value == null ? field.Text : Convert.ToString(value, CultureInfo.CurrentCulture);
                using (Font font = new Font(FontFamily.GenericSansSerif, field.FontSize, field.Bold ? FontStyle.Bold : FontStyle.Regular))
                using (StringFormat format = new StringFormat { Alignment = field.Align, Trimming = StringTrimming.EllipsisWord })
                    g.DrawString(text ?? string.Empty, font, Brushes.Black, box, format);
            }
            if (field.Border) g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
        }

        /// <summary>Lays bands one below the other on 100 dpi pages, starting a new page when a band does not fit.</summary>
        class PageWriter
        {
            readonly int width, height;
            readonly float margin;
            readonly List<Bitmap> pages = new List<Bitmap>();
            Graphics g;
            float y;

            internal PageWriter(int width, int height, float margin) { this.width = width; this.height = height; this.margin = margin; }

            internal void Place(float bandHeight, Action<Graphics, float> draw)
            {
                if (g == null || (y + bandHeight > height - margin && y > margin)) NewPage();
                draw(g, y);
                y += bandHeight;
            }

            void NewPage()
            {
                g?.Dispose();
                Bitmap page = new Bitmap(width, height);
                page.SetResolution(100, 100);
                pages.Add(page);
                g = Graphics.FromImage(page);
                g.Clear(Color.White);
                y = margin;
            }

            internal List<Bitmap> Finish()
            {
                if (g == null) NewPage();
                g.Dispose();
                return pages;
            }
        }
    }
}
