// Stand-in for the ComponentOne C1SuperLabel control: shows its HTML Text as plain text (tags dropped, line breaks kept) and raises LinkClicked for its links.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace C1.Win.C1SuperTooltip
{
    public class C1SuperLabel : Control
    {
        private string mPlain = string.Empty;
        private readonly List<string> mLinks = new List<string>();

        public C1SuperLabel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.Transparent;
        }

        public event C1SuperLabelLinkClickedEventHandler LinkClicked;

        public bool UseMnemonic { get; set; }

        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; FitSize(); }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                string html = value ?? string.Empty;
                mLinks.Clear();
                foreach (Match m in Regex.Matches(html, "<a\\s[^>]*href\\s*=\\s*[\"']?([^\"' >]+)", RegexOptions.IgnoreCase))
                    mLinks.Add(WebUtility.HtmlDecode(m.Groups[1].Value));
                string s = Regex.Replace(html, "\\r?\\n", " ");
                s = Regex.Replace(s, "<br\\s*/?>|</p>|</div>|</tr>|</li>|</h\\d>", "\n", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, "<[^>]*>", string.Empty);
                mPlain = WebUtility.HtmlDecode(s).Replace('\u00a0', ' ').TrimEnd('\n');
                Cursor = mLinks.Count > 0 ? Cursors.Hand : Cursors.Default;
                FitSize();
                Invalidate();
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            FitSize();
        }

        private void FitSize()
        {
            if (AutoSize)
                Size = GetPreferredSize(Size.Empty);
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size s = TextRenderer.MeasureText(mPlain.Length == 0 ? " " : mPlain, Font);
            return new Size(s.Width + Padding.Horizontal, s.Height + Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.Top | TextFormatFlags.WordBreak;
            if (!UseMnemonic)
                flags |= TextFormatFlags.NoPrefix;
            TextRenderer.DrawText(e.Graphics, mPlain, Font, r, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (mLinks.Count > 0 && LinkClicked != null)
                LinkClicked(this, new C1SuperLabelLinkClickedEventArgs(mLinks[0]));
        }
    }

    public delegate void C1SuperLabelLinkClickedEventHandler(object sender, C1SuperLabelLinkClickedEventArgs e);

    public class C1SuperLabelLinkClickedEventArgs : EventArgs
    {
        public C1SuperLabelLinkClickedEventArgs(string hRef)
        {
            HRef = hRef;
        }

        public string HRef { get; private set; }
    }
}
