using System;
using System.Text;
using System.Drawing;

namespace WSD9DMXDisplay
{
    /// <summary>
    /// One dot-matrix glyph: each byte in Pixels is one row, and bit (Width-1) down to bit 0 are
    /// the columns from left to right.
    /// </summary>
    public class DMXCharacter
    {

        #region Member Variables

        /// <summary>
        /// Default glyph is a 5x7 outline shape; the eighth byte is a blank row beyond the default
        /// Height of 7.
        /// </summary>
        private byte[] mPixels = new byte[] { 0x0E, 0x11, 0x11, 0x11, 0x11, 0x11, 0x0E, 0x00 };
        private int mWidth = 5;
        private int mHeight = 7;
        private int mPixelXSpace = 1;
        private int mPixelYSpace = 1;
        private Color mPixelColor = Color.Black;
        private Pen mPen = new Pen(Color.Black);
        private int mPixelSize = 2;
        private int mPixelSpace = 1;
        private bool mShowInactivePixels = false;
        private Color mPixelInactiveColor = SystemColors.ControlDarkDark;
        private Pen mPenIncative = new Pen(SystemColors.ControlDarkDark);

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the character
        /// </summary>
        public DMXCharacter()
        {
        }

        #endregion


        #region Public Functions

        /// <summary>
        /// Draw the character at the specified position 
        /// </summary>
        /// <param name="xPos">X Position to draw character at(upper left corner)</param>
        /// <param name="yPos">Y Position to draw character at(upper left corner)</param>
        /// <param name="g">Graphics object to draw on</param>
        public void Draw(int xPos, int yPos, Graphics g)
        {
            int pixel = 1;

            if (mPen == null)
            {
                mPen = new Pen(mPixelColor);
            }
            else
            {
                mPen.Color = mPixelColor;
            }
            mPen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            mPen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            mPen.Width = mPixelSize;

            // The inactive pen is rebuilt whenever PixelInactiveColor is set, so its caps and
            // width are reapplied on every draw.
            mPenIncative.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            mPenIncative.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            mPenIncative.Width = mPixelSize;

            int x = xPos;
            int y = yPos;

            //Draw the pixels
            for (int eachHeight = 0; eachHeight < mHeight; eachHeight++)
            {
                for (int eachWidth = mWidth - 1; eachWidth >= 0; eachWidth--)
                {
                    // Bits are tested from the highest column bit down, so bit (Width-1) lands at
                    // the left edge. Rows at index Height or above are never read, but Pixels must
                    // hold at least Height bytes or this indexing throws.
                    if ((pixel << eachWidth & mPixels[eachHeight]) > 0)
                    {
                        // Each pixel is a horizontal line PixelSize long drawn with a pen
                        // PixelSize wide, which fills a PixelSize square centred vertically on y.
                        g.DrawLine(mPen, x, y, x + mPixelSize, y);
                    }
                    else if (ShowInactivePixels == true)
                    {
                        g.DrawLine(mPenIncative, x, y, x + mPixelSize, y);
                    }
                    x = GetNextPixelXPosition(x);
                }
                x = xPos;
                y = GetNextPixelYPosition(y);
            }
        }
        /// <summary>
        /// Draw the character at the specified position 
        /// </summary>
        /// <param name="xPos">X Position to draw character at(upper left corner)</param>
        /// <param name="yPos">Y Position to draw character at(upper left corner)</param>
        /// <param name="g">Graphics object to draw on</param>
        /// <param name="cursor">Display the cursor below the character</param>
        public void Draw(int xPos, int yPos, Graphics g, bool cursor)
        {
            int pixel = 1;

            if (mPen == null)
            {
                mPen = new Pen(mPixelColor);
            }
            else
            {
                mPen.Color = mPixelColor;
            }
            mPen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
            mPen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
            mPen.Width = mPixelSize;

            int x = xPos;
            int y = yPos;

            //Draw the pixels
            for (int eachHeight = 0; eachHeight < mHeight; eachHeight++)
            {
                // This overload never draws inactive pixels, even when ShowInactivePixels is true.
                for (int eachWidth = mWidth - 1; eachWidth >= 0; eachWidth--)
                {
                    if ((pixel << eachWidth & mPixels[eachHeight]) > 0)
                    {
                        g.DrawLine(mPen, x, y, x + mPixelSize, y);
                    }
                    x = GetNextPixelXPosition(x);
                }
                x = xPos;
                // After the last row, y already points one row below the glyph, so the cursor
                // lands directly under it.
                y = GetNextPixelYPosition(y);
            }

            //draw the cursor
            if (cursor == true)
            {
                // The cursor is a solid row Width pixels long in the active colour.
                for (int eachWidth = mWidth - 1; eachWidth >= 0; eachWidth--)
                {
                    g.DrawLine(mPen, x, y, x + mPixelSize, y);
                    x = GetNextPixelXPosition(x);
                }
            }
        }
        /// <summary>
        /// Get the next pixels X Position
        /// </summary>
        /// <param name="currentPosition">The current pixel's X position</param>
        /// <returns>The next pixel's X position</returns>
        public int GetNextPixelXPosition(int currentPosition)
        {
            // Pixel pitch along x. With PixelSize 2 and XSpace 1, columns sit 3 apart, so a 5-wide
            // row spans 15.
            return currentPosition + mPixelSize + mPixelXSpace;
        }
        /// <summary>
        /// Get the next pixels Y Position
        /// </summary>
        /// <param name="currentPosition">The current pixel's Y position</param>
        /// <returns>The next pixel's Y position</returns>
        public int GetNextPixelYPosition(int currentPosition)
        {
            return currentPosition + mPixelSize + mPixelYSpace;
        }
        /// <summary>
        /// Get the next character's X Position
        /// </summary>
        /// <param name="currentPosition">The current character's X position</param>
        /// <returns>The next character's X position</returns>
        public int GetNextCharXPostion(int currentPosition)
        {
            // Character pitch uses PixelSpace, not XSpace, and adds one PixelSize as the gap. With
            // width 5, size 2 and space 1: 5*3+2 = 17.
            return currentPosition + (mWidth * (mPixelSize + mPixelSpace)) + mPixelSize;
        }

        /// <summary>
        /// Get the next character's Y Position
        /// </summary>
        /// <param name="currentPosition">The current character's Y position</param>
        /// <returns>The next character's Y position</returns>
        public int GetNextCharYPostion(int currentPosition)
        {
            // With height 7, size 2 and space 1: 7*3+2 = 23. The extra row for the cursor is not
            // counted here.
            return currentPosition + (mHeight * (mPixelSize + mPixelSpace)) + mPixelSize;
        }

        /// <summary>
        /// Get the size the character takes up on the x axis
        /// </summary>
        /// <returns>The size of the character on the x axis</returns>
        public int GetCharSizeX()
        {
            return mWidth * (mPixelSize + mPixelSpace);
        }

        /// <summary>
        /// Get the size the character takes up on the y axis
        /// </summary>
        /// <returns>The size of the character on the y axis</returns>
        public int GetCharSizeY()
        {
            // Two extra rows are reserved below the glyph: one for the cursor and one for spacing.
            // With height 7, size 2 and space 1: 9*3 = 27.
            return (mHeight + 2) * (mPixelSize + mPixelSpace);
        }

        /// <summary>
        /// Convert the character to a string
        /// </summary>
        /// <returns>Returns the hex representation of the character seperated by commas</returns>
        public override string ToString()
        {
            StringBuilder buffer = new StringBuilder();
            // Writes every byte in Pixels, including rows past Height, so the default glyph gives
            // eight two-digit hex values.
            foreach (int eachPixel in mPixels)
            {
                if (buffer.Length == 0)
                {
                    buffer.AppendFormat("{0:x2}", eachPixel);
                }
                else
                {
                    buffer.AppendFormat(",{0:x2}", eachPixel);
                }
            }

            return buffer.ToString();
        }
        /// <summary>
        /// Parse character data from a string
        /// </summary>
        /// <param name="code">The character data to parse</param>
        /// <returns>
        /// Returns true if the string was successfully parsed. 
        /// </returns>
        public bool FromString(string code)
        {
            bool ret = false;
            if (string.IsNullOrEmpty(code))
            {
                return ret;
            }
            string[] codeArray = code.Split(',');
            // Too few values to fill the visible rows is treated as a failure, and Pixels is left
            // untouched.
            if (codeArray.Length < this.Height)
            {
                return ret;
            }
            int x = 0;
            try
            {
                // Bytes are written into the existing array in place. Extra values beyond its
                // length throw and fall into the catch, so the result is false.
                foreach (string pixel in codeArray)
                {
                    // Each value must be base-16 and fit in a byte. Anything else throws, but rows
                    // already written before the failure stay changed.
                    byte pxData = Convert.ToByte(pixel, 16);
                    this.Pixels[x] = pxData;
                    x++;
                }
                ret = true;
            }
            catch
            {
                ret = false;
            }


            return ret;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the character pixel data
        /// </summary>
        public byte[] Pixels
        {
            get { return mPixels; }
            set { mPixels = value; }
        }
        /// <summary>
        /// Gets or sets the width of the character
        /// </summary>
        public int Width
        {
            get { return mWidth; }
            set { mWidth = value; }
        }
        /// <summary>
        /// Gets or sets the Height of the character
        /// </summary>
        public int Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }
        /// <summary>
        /// Gets or sets the X spacing between pixels
        /// </summary>
        public int XSpace
        {
            get { return mPixelXSpace; }
            set { mPixelXSpace = value; }
        }
        /// <summary>
        /// Gets or sets the Y spacing between the pixels
        /// </summary>
        public int YSpace
        {
            get { return mPixelYSpace; }
            set { mPixelYSpace = value; }
        }
        /// <summary>
        /// Gets or sets the size of the pixel
        /// </summary>
        public int PixelSize
        {
            get { return mPixelSize; }
            set { mPixelSize = value; }
        }
        /// <summary>
        /// Gets or sets the space between pixels
        /// </summary>
        public int PixelSpace
        {
            get { return mPixelSpace; }
            set { mPixelSpace = value; }
        }
        /// <summary>
        /// Gets or sets the color of the pixels
        /// </summary>
        public Color PixelColor
        {
            get { return mPixelColor; }
            set { mPixelColor = value; }
        }

        /// <summary>
        /// Gets or sets whether inactive pixels will be visible
        /// </summary>
        public bool ShowInactivePixels
        {
            get { return mShowInactivePixels; }
            set { mShowInactivePixels = value; }
        }

        /// <summary>
        /// Gets or sets the color of inactive pixels
        /// </summary>
        public Color PixelInactiveColor
        {
            get { return mPixelInactiveColor; }
            set
            {
                mPixelInactiveColor = value;
                // A new pen is created on each set; the previous one is dropped without being
                // disposed.
                mPenIncative = new Pen(mPixelInactiveColor);
            }
        }

        /// <summary>
        /// Gets or sets the code of the character for mapping to ascii codes
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Gets or sets the name of the character
        /// </summary>
        public string Name { get; set; }
        #endregion


    }
}
