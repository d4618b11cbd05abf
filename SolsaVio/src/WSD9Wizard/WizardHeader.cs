using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WSD9Wizard
{
    /// <summary>
    /// Header band of a wizard page: a bold title, a description below it and an image at the
    /// right, on a window coloured background with an etched line at the bottom.
    /// </summary>
    public class WizardHeader : Control
    {
        private const int defMargin = 8;
        private const int defDescriptionIndent = 12;

        private string mTitleText = "Title";
        private string mDescriptionText = "Description";
        private Image mImage = null;
        private int mSpaceImageAndText = 4;

        public WizardHeader()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
            ForeColor = SystemColors.WindowText;
            Size = new Size(300, 64);
        }

        /// <summary>
        /// Title, drawn bold in the first line
        /// </summary>
        public string TitleText
        {
            get { return mTitleText; }
            set { mTitleText = value; Invalidate(); }
        }

        /// <summary>
        /// Description, wrapped below the title
        /// </summary>
        public string DescriptionText
        {
            get { return mDescriptionText; }
            set { mDescriptionText = value; Invalidate(); }
        }

        /// <summary>
        /// Image at the right side of the header
        /// </summary>
        public Image Image
        {
            get { return mImage; }
            set { mImage = value; Invalidate(); }
        }

        /// <summary>
        /// Pixels between the text and the image
        /// </summary>
        [DefaultValue(4)]
        public int SpaceImageAndText
        {
            get { return mSpaceImageAndText; }
            set { mSpaceImageAndText = value; Invalidate(); }
        }

        /// <summary>
        /// Bounds of the image: at the right, vertically centred, scaled down to fit the height
        /// </summary>
        private Rectangle GetImageBounds()
        {
            if (mImage == null)
                return Rectangle.Empty;
            int maxHeight = Math.Max(0, ClientSize.Height - 2 * defMargin);
            Size size = mImage.Size;
            if (size.Height > maxHeight && size.Height > 0)
                size = new Size(size.Width * maxHeight / size.Height, maxHeight);
            return new Rectangle(ClientSize.Width - defMargin - size.Width,
                                 (ClientSize.Height - size.Height) / 2, size.Width, size.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;

            Rectangle imageBounds = GetImageBounds();
            int textRight = ClientSize.Width - defMargin;
            if (mImage != null)
            {
                g.DrawImage(mImage, imageBounds);
                textRight = imageBounds.Left - mSpaceImageAndText;
            }

            using (Font titleFont = new Font(Font, FontStyle.Bold))
            {
                int titleWidth = Math.Max(1, textRight - defMargin);
                Size titleSize = TextRenderer.MeasureText(g, mTitleText ?? string.Empty, titleFont,
                    new Size(titleWidth, int.MaxValue), TextFormatFlags.WordBreak);
                Rectangle titleBounds = new Rectangle(defMargin, defMargin, titleWidth, titleSize.Height);
                TextRenderer.DrawText(g, mTitleText ?? string.Empty, titleFont, titleBounds, ForeColor,
                    TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);

                int descLeft = defMargin + defDescriptionIndent;
                Rectangle descBounds = new Rectangle(descLeft, titleBounds.Bottom + 4,
                    Math.Max(1, textRight - descLeft),
                    Math.Max(1, ClientSize.Height - titleBounds.Bottom - 4 - defMargin / 2));
                TextRenderer.DrawText(g, mDescriptionText ?? string.Empty, Font, descBounds, ForeColor,
                    TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top |
                    TextFormatFlags.EndEllipsis);
            }

            // etched line at the bottom edge
            int y = ClientSize.Height - 2;
            g.DrawLine(SystemPens.ControlDark, 0, y, ClientSize.Width, y);
            g.DrawLine(SystemPens.ControlLightLight, 0, y + 1, ClientSize.Width, y + 1);
        }
    }
}
