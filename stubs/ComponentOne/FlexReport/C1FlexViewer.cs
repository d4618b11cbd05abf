// Stands in for the ComponentOne C1FlexViewer: a scrolling preview of the pages its document source renders, with a Print button.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1Document;

namespace C1.Win.FlexViewer
{
    public class C1FlexViewer : Panel
    {
        readonly Panel pagesPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.AppWorkspace };
        readonly List<Bitmap> pages = new List<Bitmap>();
        C1DocumentSource documentSource;

        public C1FlexViewer()
        {
            ToolStrip tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
            tools.Items.Add("Print...", null, (s, e) => Print());
            Controls.Add(pagesPanel);
            Controls.Add(tools);
        }

        /// <summary>Setting it renders the document and shows its pages one below the other.</summary>
        public C1DocumentSource DocumentSource
        {
            get { return documentSource; }
            set
            {
                documentSource = value;
                pagesPanel.Controls.Clear();
                foreach (Bitmap page in pages) page.Dispose();
                pages.Clear();
                pagesPanel.AutoScrollPosition = Point.Empty;
                if (value == null) return;
                pages.AddRange(value.RenderPages());
                int y = 10;
                foreach (Bitmap page in pages)
                {
                    pagesPanel.Controls.Add(new PictureBox { Image = page, Size = page.Size, Location = new Point(10, y), BorderStyle = BorderStyle.FixedSingle });
                    y += page.Height + 10;
                }
            }
        }

        void Print()
        {
            if (pages.Count == 0) return;
            using (PrintDocument document = new PrintDocument())
            using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
            {
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK) return;
                int next = 0;
                document.PrintPage += (s, e) =>
                {
                    // pages are rendered at 100 dpi, the unit of the printer graphics
                    e.Graphics.DrawImage(pages[next], e.PageBounds.Left, e.PageBounds.Top, pages[next].Width, pages[next].Height);
                    e.HasMorePages = ++next < pages.Count;
                };
                document.Print();
            }
        }
    }
}
