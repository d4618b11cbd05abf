/*
 * Draws the whole button by hand. It places the image by ImageAlign, then lays out the title and
 * the wrapped description as one block placed by TextAlign. Every appearance setter only stores
 * its value and invalidates, so the layout is worked out again from the current fields on each
 * paint. The mouse and enable handlers only set or clear mMouseOver and mMousePressed and repaint.
 * OnPaint turns those two flags and ButtonStyle into four things: whether a face is drawn, its
 * colour, a raised or sunken border, and a one-pixel shift of the content.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SolsaVio
{
    /// <summary>
    /// Button with an image, a bold button text and a description text below it.
    /// Style.General always shows a button face; Style.Flat shows it only while the mouse is
    /// over the button or it is pressed. BaseColor fills the face, ButtonColor fills it while the
    /// mouse is over it (transparent colours use the system button colours).
    /// </summary>
    public class WSD9MultiLineButton : Button
    {
        /// <summary>
        /// Chooses when OnPaint draws the face and its 3D border; the texts and image are drawn in
        /// both styles.
        /// </summary>
        public enum Style
        {
            Flat,
            General
        }

        /// <summary>
        /// Inset in pixels of the content from each client edge; it is also added again between the
        /// image column and the text, so a 32-pixel image with ImageTextSpace 0 leaves the text
        /// starting 38 pixels into the content.
        /// </summary>
        private const int defPadding = 6;

        private Style mButtonStyle = Style.General;
        /// <summary>
        /// Alpha 0 means no colour chosen: with a face shown it becomes SystemColors.Control, and
        /// with no face nothing is filled.
        /// </summary>
        private Color mBaseColor = Color.Transparent;
        /// <summary>
        /// Used only while hovered and enabled; alpha 0 falls back to SystemColors.ControlLight.
        /// </summary>
        private Color mButtonColor = Color.Transparent;
        private string mDescriptionText = string.Empty;
        /// <summary>
        /// Null makes DescriptionFont return the control's Font, so the description follows later
        /// Font changes.
        /// </summary>
        private Font mDescriptionFont = null;
        /// <summary>
        /// The image is always stretched to this size, whatever its own size, both when enabled and
        /// when drawn disabled.
        /// </summary>
        private Size mImageSize = new Size(32, 32);
        private int mImageTextSpace = 0;
        private bool mMouseOver = false;
        private bool mMousePressed = false;

        public WSD9MultiLineButton()
        {
            // UserPaint hands all drawing, face included, to OnPaint. ResizeRedraw is needed
            // because wrapping and alignment depend on the size, and SupportsTransparentBackColor
            // lets a transparent BackColor show the parent.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint |
                     ControlStyles.SupportsTransparentBackColor, true);
        }

        #region - Public properties -

        public Style ButtonStyle
        {
            get { return mButtonStyle; }
            set { mButtonStyle = value; Invalidate(); }
        }

        public Color BaseColor
        {
            get { return mBaseColor; }
            set { mBaseColor = value; Invalidate(); }
        }

        public Color ButtonColor
        {
            get { return mButtonColor; }
            set { mButtonColor = value; Invalidate(); }
        }

        /// <summary>
        /// First, bold line of the button (the button's Text)
        /// </summary>
        public string ButtonText
        {
            get { return Text; }
            // OnPaint reads Text directly, so setting Text by any other route is drawn the same
            // way.
            set { Text = value; Invalidate(); }
        }

        /// <summary>
        /// Description below the button text, wrapped to the button's width
        /// </summary>
        public string DescriptionText
        {
            get { return mDescriptionText; }
            set { mDescriptionText = value; Invalidate(); }
        }

        /// <summary>
        /// Font of the description; the button's Font when not set
        /// </summary>
        public Font DescriptionFont
        {
            get { return mDescriptionFont ?? Font; }
            set { mDescriptionFont = value; Invalidate(); }
        }

        /// <summary>
        /// Size the image is drawn in
        /// </summary>
        public Size ImageSize
        {
            get { return mImageSize; }
            set { mImageSize = value; Invalidate(); }
        }

        /// <summary>
        /// Pixels between the image and the texts
        /// </summary>
        public int ImageTextSpace
        {
            get { return mImageTextSpace; }
            set { mImageTextSpace = value; Invalidate(); }
        }

        #endregion

        #region - Mouse state -

        protected override void OnMouseEnter(EventArgs e)
        {
            mMouseOver = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mMouseOver = false;
            // Leaving also ends the press look; re-entering with the button still held only sets
            // hover, so the face comes back raised.
            mMousePressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button gives the sunken look, but every button is still passed on to
            // the base class.
            if (e.Button == MouseButtons.Left)
            {
                mMousePressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Any button release clears the press, whichever button went down.
            mMousePressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Clears both flags so no hover or press look is left over across an enable change.
            mMouseOver = false;
            mMousePressed = false;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        #endregion

        #region - Painting -

        /// <summary>
        /// Places a block of the given size in the area according to the alignment
        /// </summary>
        private static Rectangle Align(Rectangle area, Size size, ContentAlignment align)
        {
            // Left and Top alignments keep these start values; for example, centring 32 wide in an
            // area 100 wide at Left 0 gives x = 34, and a size larger than the area gives a
            // negative offset, so the block starts before the area.
            int x = area.Left;
            int y = area.Top;
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    x = area.Left + (area.Width - size.Width) / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = area.Right - size.Width;
                    break;
            }
            // The vertical placement is chosen separately from the horizontal one, so each of the
            // nine alignments combines one case from each switch.
            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    y = area.Top + (area.Height - size.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = area.Bottom - size.Height;
                    break;
            }
            return new Rectangle(new Point(x, y), size);
        }

        /// <summary>
        /// Only the right alignments put the text column to the left of the image; centre
        /// alignments are handled like left ones.
        /// </summary>
        private static bool IsRight(ContentAlignment align)
        {
            return align == ContentAlignment.TopRight || align == ContentAlignment.MiddleRight ||
                   align == ContentAlignment.BottomRight;
        }

        private static TextFormatFlags HorizontalFlags(ContentAlignment align)
        {
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return TextFormatFlags.HorizontalCenter;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    return TextFormatFlags.Right;
            }
            // The left alignments and any other value fall through to here.
            return TextFormatFlags.Left;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = ClientRectangle;

            // background of the parent (transparent BackColor) or the own BackColor
            OnPaintBackground(e);

            // button face
            bool showFace = (mButtonStyle == Style.General) || (Enabled && (mMouseOver || mMousePressed));
            if (showFace)
            {
                // A press without hover uses the base colour, and a disabled control never shows
                // the hover colour.
                Color face = (mMouseOver && Enabled) ? mButtonColor : mBaseColor;
                // Only full transparency falls back to the system colours; a partly transparent
                // colour is used as given and blends over the background already painted.
                if (face.A == 0)
                    face = (mMouseOver && Enabled) ? SystemColors.ControlLight : SystemColors.Control;
                using (SolidBrush brush = new SolidBrush(face))
                    g.FillRectangle(brush, bounds);
                ControlPaint.DrawBorder3D(g, bounds, mMousePressed ? Border3DStyle.SunkenOuter :
                                                                     Border3DStyle.RaisedInner);
            }
            else if (mBaseColor.A != 0)
            {
                using (SolidBrush brush = new SolidBrush(mBaseColor))
                    g.FillRectangle(brush, bounds);
            }

            // A 100×60 client area gives an 88×48 content area at (6,6).
            Rectangle content = Rectangle.Inflate(bounds, -defPadding, -defPadding);
            // The image and the texts move together by one pixel right and down while pressed; the
            // focus rectangle uses bounds and does not move.
            if (mMousePressed)
                content.Offset(1, 1);

            // image, its column is kept free for the texts
            Rectangle textArea = content;
            if (Image != null)
            {
                // The image is aligned within the whole content area, not within its own column.
                Rectangle imageBounds = Align(content, mImageSize, ImageAlign);
                if (Enabled)
                    g.DrawImage(Image, imageBounds);
                else
                    using (Bitmap bmp = new Bitmap(Image, mImageSize))
                        ControlPaint.DrawImageDisabled(g, bmp, imageBounds.X, imageBounds.Y, BackColor);
                // With the 88-wide example, 32 + 0 + 6 = 38 leaves a 50-wide text area; Math.Max
                // keeps the width at least 1 when the image takes more than the content.
                int used = mImageSize.Width + mImageTextSpace + defPadding;
                if (IsRight(ImageAlign))
                    textArea = new Rectangle(content.Left, content.Top, Math.Max(1, content.Width - used), content.Height);
                else
                    textArea = new Rectangle(content.Left + used, content.Top, Math.Max(1, content.Width - used), content.Height);
            }

            // button text and description as one block, aligned by TextAlign
            Color textColor = Enabled ? ForeColor : SystemColors.GrayText;
            // WordBreak wraps both texts to the text area width; NoPrefix draws an ampersand as
            // itself instead of as a mnemonic underline.
            TextFormatFlags flags = TextFormatFlags.WordBreak | HorizontalFlags(TextAlign) | TextFormatFlags.NoPrefix;
            string title = Text ?? string.Empty;
            string desc = mDescriptionText ?? string.Empty;
            // The height has no limit, so the measured height is that of the fully wrapped text.
            Size proposed = new Size(textArea.Width, int.MaxValue);
            Size titleSize = TextRenderer.MeasureText(g, title, Font, proposed, flags);
            // An empty description measures zero and gets no gap, so the title alone is aligned.
            Size descSize = desc.Length > 0 ? TextRenderer.MeasureText(g, desc, DescriptionFont, proposed, flags) : Size.Empty;
            int gap = desc.Length > 0 ? 2 : 0;
            // The block is as wide as the text area, so Align only moves it vertically and the
            // flags do the horizontal alignment; a title 15 high plus 2 plus a description 40 high
            // (57) in a 48-high area is cut to 48.
            Size block = new Size(textArea.Width, Math.Min(textArea.Height, titleSize.Height + gap + descSize.Height));
            Rectangle blockBounds = Align(textArea, block, TextAlign);
            // The title always gets its full measured height; the description gets what is left.
            Rectangle titleBounds = new Rectangle(blockBounds.Left, blockBounds.Top, blockBounds.Width, titleSize.Height);
            TextRenderer.DrawText(g, title, Font, titleBounds, textColor, flags);
            if (desc.Length > 0)
            {
                // The description fills the rest of the block below the title and the gap, at
                // least 1 pixel high; EndEllipsis marks text that does not fit.
                Rectangle descBounds = new Rectangle(blockBounds.Left, titleBounds.Bottom + gap, blockBounds.Width,
                                                     Math.Max(1, blockBounds.Bottom - titleBounds.Bottom - gap));
                TextRenderer.DrawText(g, desc, DescriptionFont, descBounds, textColor, flags | TextFormatFlags.EndEllipsis);
            }

            // The focus rectangle sits 3 pixels inside the edge and is drawn only when the control
            // has focus and keyboard cues are shown.
            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, -3, -3));
        }

        #endregion
    }
}
