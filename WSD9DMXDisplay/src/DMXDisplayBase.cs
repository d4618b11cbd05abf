/*
 * Renders rows of text as a dot-matrix display inside a WinForms control, drawing each character
 * from a dictionary of bitmap glyphs keyed by character code. The constructor fills that
 * dictionary with a built-in set of digits and a few symbols, and LoadCharacterSet can replace it
 * from an XML file that SaveCharacterSet writes in the same format. Row texts live in one array
 * that the Text property, SetText and GetText share. On every paint, OnPaint hands its Graphics to
 * Draw(), which lays out either one aligned row or several left-aligned rows. In multi-row mode
 * the first row gets a leading cell that shows a generated error glyph or a status character. The
 * size helpers derive control dimensions from the glyph metrics so a host can size the control
 * before it draws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;

using TelsaVan;

namespace WSD9DMXDisplay
{
    /// <summary>
    /// Displays Dot Matrix Display text
    /// </summary>
    public partial class DMXDisplayBase : UserControl
    {
        /// <summary>
        /// XML names shared by LoadCharacterSet and SaveCharacterSet: a "charset" root carries
        /// name, dotsX and dotsY, and each "char" child carries a hex id, a pic name, a width w and
        /// comma-separated hex row values as inner text.
        /// </summary>
        private const string HKeyRoot = "charset";
        private const string HKeyRootName = "name";
        private const string HKeyRootNameText = "General DMX character set";
        private const string HKeyRootDotsX = "dotsX";
        private const string HKeyRootDotsY = "dotsY";
        private const string HKeyChar = "char";
        private const string HKeyCharID = "id";
        private const string HKeyCharName = "pic";
        private const string HKeyCharWidth = "w";

        /// <summary>
        /// Glyph size that InitializeCharacterSet applies, and the width LoadCharacterSet gives a
        /// glyph whose w attribute is missing.
        /// </summary>
        private const int DefaultCharWidth = 5;
        private const int DefaultCharHeight = 7;

        /// <summary>
        /// Surface that Draw() paints on. OnPaint sets it for the length of one paint, and Draw()
        /// falls back to CreateGraphics when it is null, so drawing also works outside a paint
        /// event.
        /// </summary>
        private Graphics mGraphics = null;

        /// <summary>
        /// Glyph grid size in dots. InitializeCharacterSet and LoadCharacterSet overwrite these
        /// fields directly, while the PixelsProCharX/Y setters also push the new value to every
        /// glyph. SaveCharacterSet writes them back as dotsX and dotsY.
        /// </summary>
        private int mPixelsProCharX = 5;
        private int mPixelsProCharY = 7;
        /// <summary>
        /// Width of one pixel
        /// </summary>
        private int mPixelWidth = 2;
        /// <summary>
        /// Height of one pixel
        /// </summary>
        private int mPixelHeight = 2;

        /// <summary>
        /// Only the PixelsSize setter reads this field. Newly built glyphs take their size from
        /// mPixelWidth instead.
        /// </summary>
        private int mPixelsSize = 0;

        /// <summary>
        /// Horizontal gap between 2 characters
        /// </summary>
        private int mPixelGapWidth = 1;
        /// <summary>
        /// Vertical gap between 2 characters
        /// </summary>
        private int mPixelGapHeight = 1;

        private System.Drawing.Pen mPen = new Pen(Color.FromArgb(255, 0, 0));
        /// <summary>
        /// Turned into an actual color by GetCurrentColor wherever glyphs are colored.
        /// </summary>
        private DisplayColorEnum mDisplayColor = DisplayColorEnum.Blue;
        /// <summary>
        /// Black has no case of its own in GetCurrentColor and is reached through its default
        /// branch.
        /// </summary>
        public enum DisplayColorEnum { Red=0, Blue, Green, Yellow, Black };

        /// <summary>
        /// Dictionary of characters, ASCII code as key
        /// </summary>
        private Dictionary<int, DMXCharacter> mCharacters = new Dictionary<int, DMXCharacter>();
        private string mToolTipText = string.Empty;
        /// <summary>
        /// The RowCount setter keeps this value equal to the length of mText.
        /// </summary>
        private byte mRowCount = 4;

        /// <summary>
        /// One text per display row. Index 0 is also what the Text property reads and writes.
        /// </summary>
        private string[] mText = new string[] { "", "", "", "" };

        private byte mCharacterCount = 20;

        /// <summary>
        /// Draw() overwrites this field with each row index while drawing, so after a multi-row
        /// paint it holds RowCount - 1.
        /// </summary>
        private byte mRowIndex = 0;

        private const string appBinFolder = "\\bin\\";

        /// <summary>
        /// The cursor is drawn where CursorPosition + 3 equals the character index in row 0. With
        /// the default 255 that sum is 258, so no cell in a shorter row matches.
        /// </summary>
        private byte mCursorPosition = 255;

        /// <summary>
        /// When nonzero, Draw() builds an error glyph from its bits and puts it in the first cell
        /// of row 0.
        /// </summary>
        private byte mErrorByte = 0;

        /// <summary>
        /// When nonzero and ErrorByte is zero, this value is used directly as the character code of
        /// the first cell in row 0.
        /// </summary>
        private byte mStatusByte = 0;

        /// <summary>
        /// Dictionary key of the generated error glyph. Draw() casts the same number to char for
        /// the first cell, so the text lookup finds that glyph.
        /// </summary>
        private const int errorCharIndex = 255;

        /// <summary>
        /// The values are distinct bits, but Draw(Graphics) matches them with a switch, so a
        /// combined value falls through to the top-left default.
        /// </summary>
        public enum TextAlignEnum
        {
            TopLeft = 0x0001, TopCenter = 0x0002, TopRight = 0x0004,
            MiddleLeft = 0x0010, MiddleCenter = 0x0020, MiddleRight = 0x0040,
            BottomLeft = 0x0100, BottomCenter = 0x0200, BottomRight = 0x0400
        };

        private TextAlignEnum mTextAlign = TextAlignEnum.TopLeft;


        /// <summary>
        /// InitializeComponent has to run first because it creates ttipMisc. Assigning RowCount its
        /// own current value changes nothing, because the setter only acts when the value differs.
        /// </summary>
        public DMXDisplayBase()
        {
            InitializeComponent();
            InitializeCharacterSet();
            RowCount = mRowCount;
        }       

        /// <summary>
        /// Reapplies a tooltip text that was assigned before the control loaded.
        /// </summary>
        private void DMXDisplayBase_Load(object sender, EventArgs e)
        {
            ttipMisc.SetToolTip(this, mToolTipText);
        }

        /// <summary>
        /// Gets, sets the last occurred error
        /// </summary>
        [Category("Appearance"),
        Description("Gets, sets he last occurred error"),
        DefaultValue(null)]
        public Exception LastError { get; set; }
        #region properties

        /// <summary>
        /// Gets, sets the character set file name
        /// </summary>
        [Category("Appearance"),
        Description("Gets, sets the character set file name"),
        DefaultValue("")]
        public string FileName { get; set; }

        /// <summary>
        /// Gets, sets the display color
        /// </summary>
        [Category("Appearance"), Description("Gets collection of defined characters")]
        public DisplayColorEnum DisplayColor
        {
            get { return mDisplayColor; }
            // Recolors every stored glyph and repaints. Draw(string) also sets the color on each
            // glyph it draws, so glyphs added later still pick up the current color.
            set
            {
                mDisplayColor = value;
                Color pixelColor = GetCurrentColor(mDisplayColor);
                foreach (KeyValuePair<int, DMXCharacter> character in Characters) 
                {
                    character.Value.PixelColor = pixelColor;
                }
                Refresh();
            }
        }

        /// <summary>
        /// Gets collection of defined characters
        /// </summary>
        [Category("Appearance"), Description("Gets collection of defined characters")]
        public Dictionary<int, DMXCharacter> Characters
        {
            // Returns the live dictionary, so a caller who adds or replaces glyphs changes what
            // the next paint draws.
            get { return mCharacters; }
        }


        [Category("Appearance"),
        DefaultValue(""),
        Description("Gets, sets tool tip text"),
        Browsable(true)]
        public string ToolTipText
        {
            get { return mToolTipText; }
            set 
            {
                // Updates the tooltip immediately; DMXDisplayBase_Load covers text assigned before
                // load.
                mToolTipText = value;
                ttipMisc.SetToolTip(this, mToolTipText);           
            }
        }

        [Category("Appearance"),
        DefaultValue("4"),
        Description("Gets, sets number of rows of display"),
        Browsable(true)]
        public byte RowCount
        {
            get { return mRowCount; }
            set
            {
                // Array.Resize keeps existing rows up to the new length and leaves added rows
                // null. Draw() formats each row with string.Format, which writes a null row as an
                // empty string.
                if (value != mRowCount)
                {
                    mRowCount = value;
                    Array.Resize(ref mText, mRowCount);
                }
            }
        }

        [Category("Appearance"),
        DefaultValue("20"),
        Description("Gets, sets number of characters pro line"),
        Browsable(true)]
        public byte CharacterCount
        {
            get { return mCharacterCount; }
            set { mCharacterCount = value; }
        }

        [Category("Appearance"),
        DefaultValue("0"),
        Description("Gets, sets index of the current row (0 to RowCount-1)"),
        Browsable(true)]
        public byte RowIndex
        {
            get { return mRowIndex; }
            set
            {
                // No repaint here. Draw() reassigns this value for each row during a multi-row
                // paint.
                mRowIndex = value;              
            }
        }

        [Category("Appearance"),
        DefaultValue("255"),
        Description("Gets, sets the cursor in 1st row (RowIndex=0)"),
        Browsable(true)]
        public byte CursorPosition 
        {
            get { return mCursorPosition; }
            set 
            {
                // Stores only; the cursor shows up on the next paint.
                mCursorPosition = value;
            }
        }

        [Category("Appearance"),
        DefaultValue("0"),
        Description("Gets, sets the error code from transmitter"),
        Browsable(true)]
        public byte ErrorByte
        {
            get { return mErrorByte; }
            set 
            { 
                // Stores only; the caller must Refresh for the error cell to change.
                mErrorByte = value;
            }        
        }

        [Category("Appearance"),
        DefaultValue("0"),
        Description("Gets, sets the status code from transmitter (batching, zero calibration, etc...)"),
        Browsable(true)]
        public byte StatusByte
        {
            get { return mStatusByte; }
            set 
            { 
                // Stores only, like ErrorByte; it takes effect on the next paint.
                mStatusByte = value;
            }
        }


        /// <summary>
        /// Copied onto each glyph as Draw(string) draws it.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(false),
        Description("Gets, sets whether the inactive pixels should be shown"),
        Browsable(true)]
        public bool ShowInactivePixels { get; set; }


        /// <summary>
        /// Passed to glyphs only while ShowInactivePixels is true.
        /// </summary>
        [Category("Appearance"),
        Description("Gets, sets the color of inactive pixels"),
        Browsable(true)]
         public System.Drawing.Color PixelInactiveColor { get; set; }

        [Category("Appearance"),
        Description("Gets, sets number of pixels horizontally"),
        Browsable(true)]
        public int PixelsProCharX
        {
            get { return mPixelsProCharX; }
            set 
            {
                // Updates the stored grid width and each glyph's Width without repainting. Glyphs
                // added afterwards by InitializeCharacterSet or LoadCharacterSet get their own
                // width instead.
                mPixelsProCharX = value;
                
                foreach (KeyValuePair<int, DMXCharacter> character in Characters)
                {
                    character.Value.Width = mPixelsProCharX;
                }
            }
        }

        [Category("Appearance"),
        Description("Gets, sets number of pixels vertically"),
        Browsable(true)]
        public int PixelsProCharY
        {
            get { return mPixelsProCharY; }
            set 
            {
                // Same as PixelsProCharX for height. LoadCharacterSet also uses this count as the
                // number of row values read for each glyph.
                mPixelsProCharY = value;
                
                foreach (KeyValuePair<int, DMXCharacter> character in Characters)
                {
                    character.Value.Height = mPixelsProCharY;
                }
            }
        }

        [Category("Appearance"),
        Description("Gets, sets the size of one display pixel (1-n pixels, default 2)"),
        Browsable(true)]
        public int PixelsSize
        {
            get { return mPixelsSize; }
            set 
            { 
                // Pushed to existing glyphs only. The glyph builders in this class use
                // mPixelWidth, so later-built glyphs do not inherit this value.
                mPixelsSize = value;

                foreach (KeyValuePair<int, DMXCharacter> character in Characters)
                {
                    character.Value.PixelSize = mPixelsSize;
                }
            }
        }

        /// <summary>
        /// Gets, sets alignment of text
        /// </summary>
        [Category("Appearance"),
        DefaultValue("ContentAlignment.TopLeft"),
        Description("Gets, sets alignment of text")]
        public TextAlignEnum TextAlign
        {
            get { return mTextAlign; }
            // Only affects single-row mode, because Draw() places rows at the left margin when
            // RowCount is greater than 1.
            set { mTextAlign = value; Refresh(); }
        }

        /// <summary>
        /// Gets, sets text to be displayed in the first row
        /// </summary>
        [Category("Appearance"),
        DefaultValue(""),
        Description("Gets, sets text to be displayed in the first row"),
        Browsable(true)]
        public override string Text 
        {
            // Row 0 of the display. In multi-row mode Draw() puts the error or status cell in
            // front of this text.
            get { return mText[0]; }
            set
            {
                mText[0] = value;
                Refresh();
            }
        }
        
        #endregion

        #region private methods

        /// <summary>
        /// Maps the enum to a drawing color. Black, and any value outside the enum, goes to the
        /// default branch and gives Color.Black.
        /// </summary>
        private Color GetCurrentColor(DisplayColorEnum displayColor)
        {
            Color color = Color.Red;

            switch (displayColor)
            {
                case DisplayColorEnum.Red:
                    color = Color.Red;
                    break;
                case DisplayColorEnum.Blue:
                    color = Color.FromArgb(21, 93, 149);
                    break;
                case DisplayColorEnum.Green:
                    color = Color.FromArgb(0, 224, 0);
                    break;
                case DisplayColorEnum.Yellow:
                    color = Color.Yellow;
                    break;
                default:
                    color = Color.Black;
                    break;
            }

            return color;
        }

        /// <summary>
        /// Rebuilds the built-in set: it clears the dictionary, resets the grid to the 5 by 7
        /// default, then adds glyphs keyed by the ASCII codes 48 to 57 ('0' to '9'), 45 ('-'), 58
        /// (':') and 32 (space). Clearing first keeps Add from throwing on duplicate keys if this
        /// method runs again.
        /// </summary>
        private void InitializeCharacterSet()
        {
            mCharacters.Clear();

            Color pixelColor = GetCurrentColor(mDisplayColor);

            mPixelsProCharX = DefaultCharWidth;
            mPixelsProCharY = DefaultCharHeight;
            try
            {
                // Each glyph gets the same size, gap, color and grid dimensions. Each array
                // element is one row of dots.
                DMXCharacter character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x0E, 
                    0x11,
                    0x11,
                    0x11,
                    0x11, 
                    0x11, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(48, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x04,
                    0x0C,
                    0x04,
                    0x04,
                    0x04, 
                    0x04, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(49, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x0E, 
                    0x11,
                    0x01,
                    0x02,
                    0x04, 
                    0x08, 
                    0x1F, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(50, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x0E, 
                    0x11,
                    0x01,
                    0x0E,
                    0x01, 
                    0x11, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(51, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x02, 
                    0x06,
                    0x0A,
                    0x12,
                    0x01F, 
                    0x02, 
                    0x02, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(52, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x1F, 
                    0x10,
                    0x1E,
                    0x01,
                    0x01, 
                    0x11, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(53, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x0E, 
                    0x11,
                    0x10,
                    0x1E,
                    0x11, 
                    0x11, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(54, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x1F, 
                    0x01,
                    0x01,
                    0x02,
                    0x04, 
                    0x08, 
                    0x10, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(55, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x0E, 
                    0x11,
                    0x11,
                    0x0E,
                    0x11, 
                    0x11, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(56, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x0E, 
                    0x11,
                    0x11,
                    0x0F,
                    0x01, 
                    0x11, 
                    0x0E, 
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(57, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x00,
                    0x00,
                    0x00,
                    0x0E,
                    0x00,
                    0x00,
                    0x00,
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(45, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[8] {
                    0x00,
                    0x0C,
                    0x0C,
                    0x00,
                    0x0C,
                    0x0C,
                    0x00,
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(58, character);
                character = null;

                character = new DMXCharacter();
                character.Pixels = new byte[9] {
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00,
                    0x00 };
                character.PixelSize = mPixelWidth;
                character.PixelSpace = mPixelGapWidth;
                character.PixelColor = pixelColor;
                character.Width = mPixelsProCharX;
                character.Height = mPixelsProCharY;
                mCharacters.Add(32, character);
                character = null;

            }
            catch (Exception e)
            {
                // Reports the failure. Glyphs added before the exception stay in the dictionary.
                MessageBox.Show(e.Message);
            }
            
        }

        /// <summary>
        /// Builds the error glyph from the field mErrorByte; Draw() passes the same value as the
        /// argument. Bit i of the field fills row mPixelsProCharY - 1 - i, so bit 0 lands in the
        /// bottom row. Example with 7 rows and mErrorByte 0x05: bits 0 and 2 are set, so rows 6 and
        /// 4 get 0x17 and the other five rows get 0x10. The returned value is false on every path,
        /// and Draw() does not read it.
        /// </summary>
        private bool CreateErrorCharacter(byte errorByte)
        {
            bool result = false;
            DMXCharacter errorChar = new DMXCharacter();
            byte decodedCharByte = 0;
            errorChar.Pixels = new byte[mPixelsProCharY];
            int displayErrorByte = 0x01;

            for (byte i = 0; i < mPixelsProCharY; i++)
            {
                // A zero byte leaves every row blank rather than filling it with the 0x10 pattern.
                if (this.mErrorByte == 0)
                {
                    decodedCharByte = 0;
                }
                else if ((this.mErrorByte & displayErrorByte) == displayErrorByte)
                {
                    decodedCharByte = 0x17;
                }
                else
                {
                    decodedCharByte = 0x10;
                }
                // The mask moves one bit per row: 0x01, 0x02, 0x04, and so on.
                displayErrorByte <<= 1;

                errorChar.Pixels[mPixelsProCharY - i - 1] = decodedCharByte;
            }
            // No color is set here because Draw(string) assigns PixelColor to every glyph before
            // drawing it.
            errorChar.PixelSize = mPixelWidth;
            errorChar.PixelSpace = mPixelGapWidth;            
            errorChar.Width = mPixelsProCharX;
            errorChar.Height = mPixelsProCharY;            

            // Replaces the previous error glyph, so each paint shows the current bits.
            if (mCharacters.ContainsKey(errorCharIndex))
            {
                mCharacters[errorCharIndex] = errorChar;
            }
            else
            {
                mCharacters.Add(errorCharIndex, errorChar);
            }
            return result;
        }

        /// <summary>
        /// Draws one character
        /// </summary>
        /// <param name="pixelXPos">start char position in pixels on X-axis</param>
        /// <param name="pixelYPos">start char position in pixels on Y-axis</param>
        /// <param name="asciiCode">to be drawn</param>
        /// <param name="g">surface to be used for drawing</param>
        private bool Draw(int pixelXPos, int pixelYPos, int asciiCode, Graphics g)
        {
            // Converts a cell position in dots to device pixels. Example: pixelXPos 3 with pixel
            // width 2 and gap 1 gives Margin.Left + 9. Returns false when the code has no glyph.
            bool result = false;
            // get NEW x/y pos for drawing
            int newX = Margin.Left + (pixelXPos * (mPixelWidth + mPixelGapWidth));
            int newY = Margin.Top + (pixelYPos * (mPixelHeight + mPixelGapHeight));
            if (mCharacters.ContainsKey(asciiCode))
            {
                mCharacters[asciiCode].Draw(newX, newY, g);
                result = true;
            }
            
            return result;
        }

        /// <summary>
        /// Draws one text
        /// </summary>
        /// <param name="pixelXPos">start text pos in pixels on X-axis</param>
        /// <param name="pixelYPos">start text pos in pixels on Y-axis</param>
        /// <param name="text">to be drawn</param>
        /// <param name="g">surface to be used for drawing</param>
        private bool Draw(int pixelXPos, int pixelYPos, string text, Graphics g)
        {
            // Draws left to right, moving x by each glyph's advance from GetNextCharXPostion. A
            // character without a glyph sets the result to false but does not advance x, so the
            // following glyphs close up the space.
            bool result = true;

            int nextCharXPos = pixelXPos;
            int nextCharYPos = pixelYPos;

            Color pixelColor = GetCurrentColor(mDisplayColor);

            // draw characters of text
            for (int charIndex = 0; charIndex < text.Length; charIndex++)
            {
                char character = text[charIndex];
                DMXCharacter drawedChar = null;
                // The char converts implicitly to an int key, so 'A' looks up 65.
                if (mCharacters.ContainsKey(character))
                {
                    drawedChar = mCharacters[character];
                    // The glyph objects are shared by every cell with the same code, so these
                    // settings are reassigned before each draw.
                    drawedChar.PixelColor = pixelColor;
                    drawedChar.ShowInactivePixels = ShowInactivePixels;
                    if (drawedChar.ShowInactivePixels)
                    {
                        drawedChar.PixelInactiveColor = PixelInactiveColor;
                    }
                    // The index counts from the leading status cell in row 0. Example:
                    // CursorPosition 2 marks charIndex 5.
                    if ((RowIndex == 0) && (CursorPosition + 3 == charIndex))
                    {
                        drawedChar.Draw(nextCharXPos, nextCharYPos, g, true);
                    }
                    else
                    {
                        drawedChar.Draw(nextCharXPos, nextCharYPos, g);
                    }
                    nextCharXPos = drawedChar.GetNextCharXPostion(nextCharXPos);
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Draws all defined texts on its position
        /// </summary>
        public bool Draw()
        {
            // Uses the paint surface when OnPaint supplied one, and otherwise creates one. A
            // single row goes through the aligned Draw(Graphics) with Text alone and no status
            // cell. Several rows are drawn at the left margin, each one row height lower. The
            // result is true only if every row drew all of its characters.
            if (mGraphics == null)
            {
                mGraphics = this.CreateGraphics();
            }
            bool result = true;
            // just 1 row
            if (RowCount == 1)
            {
                return Draw(mGraphics);
            }

            // multiple rows
            for (int rowIndex = 0; rowIndex < RowCount; rowIndex++)
            {
                int xpos = this.Margin.Left;
                // Row height comes from GetTextYSize, which ignores its argument and is -1 when no
                // glyphs exist.
                int ypos = this.Margin.Top + (rowIndex * GetTextYSize(""));
                string drawText = string.Empty;
                if (rowIndex == 0)
                {
                    // The first cell shows the error glyph if ErrorByte is set, else the
                    // StatusByte character, else a space.
                    char firstChar = ' ';
                    if (this.ErrorByte > 0)
                    {
                        CreateErrorCharacter(this.ErrorByte);
                        firstChar = (char)errorCharIndex;
                    }
                    else if (this.StatusByte > 0)
                    {
                        // Example: StatusByte 49 draws the glyph keyed 49. If that code has no
                        // glyph, the cell is skipped and the row reports false.
                        firstChar = (char)StatusByte;
                    }
                    else
                    {
                        firstChar = ' ';
                    }
                    drawText = string.Format("{0}{1}", firstChar, mText[rowIndex]);
                }
                else
                {
                    drawText = string.Format("{0}", mText[rowIndex]);
                }

                // RowIndex is index of cursor row
                RowIndex = (byte)rowIndex;
                result &= Draw(xpos, ypos, drawText, mGraphics);
            }
            return result;
        }

        /// <summary>
        /// Draws all defined texts on its position
        /// </summary>
        private bool Draw(Graphics graphics)
        {
            // Aligns the single row inside the client area. Center cases ignore the margins: width
            // 200 and text width 60 give x = 70. Right and bottom cases subtract the margin as
            // well as the text size.
            if (graphics == null)
            {
                return false;
            }

            int xpos = 0;
            int ypos = 0;
            int textXSize = GetTextXSize(this.Text);
            int textYSize = GetTextYSize(this.Text);

            // Every alignment case is shifted down by this one pixel.
            int textAlignDelta = 1;
            switch (mTextAlign)
            {
                case TextAlignEnum.TopLeft: // Top Left
                    xpos = this.Margin.Left;
                    ypos = this.Margin.Top;
                    break;
                case TextAlignEnum.TopCenter: // Top Center
                    xpos = (this.ClientRectangle.Width - textXSize) / 2;
                    ypos = this.Margin.Top;
                    break;
                case TextAlignEnum.TopRight: // Top Right
                    xpos = this.ClientRectangle.Width - textXSize - this.Margin.Right;
                    ypos = this.Margin.Top;
                    break;
                case TextAlignEnum.MiddleLeft: // Middle Left
                    xpos = this.Margin.Left;
                    ypos = (this.ClientRectangle.Height - textYSize) / 2;
                    break;
                case TextAlignEnum.MiddleCenter: // Middle Center
                    xpos = (this.ClientRectangle.Width - textXSize) / 2;
                    ypos = (this.ClientRectangle.Height - textYSize) / 2;
                    break;
                case TextAlignEnum.MiddleRight: // Middle Right
                    xpos = this.ClientRectangle.Width - textXSize - this.Margin.Right;
                    ypos = (this.ClientRectangle.Height - textYSize) / 2;
                    break;
                case TextAlignEnum.BottomLeft: // Bottom Left
                    xpos = this.Margin.Left;
                    ypos = this.ClientRectangle.Height - textYSize - this.Margin.Bottom;
                    break;
                case TextAlignEnum.BottomCenter: // Bottom Center
                    xpos = (this.ClientRectangle.Width - textXSize) / 2;
                    ypos = this.ClientRectangle.Height - textYSize - this.Margin.Bottom;
                    break;
                case TextAlignEnum.BottomRight: // Bottom Right
                    xpos = this.ClientRectangle.Width - textXSize - this.Margin.Right;
                    ypos = this.ClientRectangle.Height - textYSize - this.Margin.Bottom;
                    break;
                default:
                    xpos = this.Margin.Left;
                    ypos = this.Margin.Top;
                    break;
            }
            ypos += textAlignDelta;
            return Draw(xpos, ypos, this.Text, graphics);
        }

        /// <summary>
        /// Gets estimated text X dimension
        /// </summary>
        /// <param name="text">the text</param>
        /// <returns>X size in pixels</returns>
        private int GetTextXSize(string text)
        {
            // Sums each known glyph's advance from x = 0. Unknown characters add nothing. When the
            // last character has a glyph, its trailing PixelSize + PixelSpace is removed. Example:
            // three glyphs with an advance of 15 each, PixelSize 2 and PixelSpace 1 give 45 - 3 =
            // 42. The trim is skipped when the last character is unknown.
            int xpos = 0;
            // calculate text X position 
            for (int charIndex = 0; charIndex < text.Length; charIndex++)
            {
                char character = text[charIndex];
                DMXCharacter drawedChar = null;
                if (mCharacters.ContainsKey(character))
                {
                    drawedChar = mCharacters[character];
                    xpos += drawedChar.GetNextCharXPostion(0);
                    if (charIndex == text.Length - 1)
                    {
                        // last character, reduce length for spaces
                        xpos = xpos - drawedChar.PixelSize - drawedChar.PixelSpace;
                    }
                }
            }
            return xpos;
        }

        private int GetCharacterWidth(char character)
        {
            // A character with no glyph falls back to X, then to any existing glyph.
            DMXCharacter drawedChar;
            mCharacters.TryGetValue(character, out drawedChar);
            // check not exist
            if (drawedChar == null)
            {
                // use instead default
                if (!mCharacters.TryGetValue('X', out drawedChar))
                {
                    drawedChar = mCharacters.Values.FirstOrDefault();
                }
            }
            // Returns the glyph's advance. The result is 0 only when the dictionary is empty.
            return drawedChar == null ? 0 : drawedChar.GetNextCharXPostion(0);
        }

        /// <summary>
        /// Gets estimated text Y dimension
        /// </summary>
        /// <param name="text">the text</param>
        /// <returns>Y size in pixels or -1 if no data defined</returns>
        private int GetTextYSize(string text)
        {
            // The text argument is not read. The height comes from whichever glyph ElementAt(0)
            // returns, which matches the others because the builders and the PixelsProCharY setter
            // give every glyph the same Height.
            int result = -1;
            // check not empty
            if (mCharacters.Count == 0)
            {
                return result;
            }
            // get any existing, return its size
            KeyValuePair<int, DMXCharacter> existingChar = mCharacters.ElementAt(0);
            if (existingChar.Value != null)
            {
                result = existingChar.Value.GetCharSizeY();
            }
            return result;
        }

        /// <summary>
        /// Clears all display lines
        /// </summary>
        public void Clear()
        {
            // Empties every row, resets RowIndex and blanks the control at once with BackColor.
            // The stored surface is reused by a later Draw() outside a paint, until OnPaint
            // replaces it.
            for (int i = 0; i < RowCount; i++)
            {
                mText[i] = string.Empty;
            }
            RowIndex = 0;
            mGraphics = this.CreateGraphics();
            mGraphics.Clear(this.BackColor);
        }

        /// <summary>
        /// Gets expected height of one row of display
        /// </summary>
        /// <returns></returns>
        public int GetRowHeight()
        {
            // Returns -1 when no glyphs are defined.
            return GetTextYSize("Y");
        }

        /// <summary>
        /// Gets expected row width
        /// </summary>
        /// <param name="characterCount">number of characters surrounded with X</param>
        /// <returns></returns>
        public int GetRowWidth(int characterCount)
        {
            // character width is derived from X
            return characterCount * GetCharacterWidth('X');
        }

        /// <summary>
        /// Gets expected control size
        /// </summary>
        /// <param name="rowCount">number of rows of display</param>
        /// <param name="characterCount">number of characters per row</param>
        /// <returns></returns>
        public Size GetDisplaySize(int rowCount, int characterCount)
        {
            // Example: 20 characters with an X advance of 12 give a width of 240 plus the left and
            // right margins. 4 rows with a row height of 14 give a height of 56 plus the top and
            // bottom margins.
            return new Size()
            {
                Width = GetRowWidth(characterCount) + Margin.Left + Margin.Right,
                Height = rowCount * GetRowHeight() + Margin.Top + Margin.Bottom
            };
        }


        /// <summary>
        /// Sets new text to display
        /// </summary>
        /// <param name="rowIndex">0 for first row</param>
        /// <param name="rowData">text data</param>
        /// <param name="refreshDisplay">Request for immediate display refresh</param>
        /// <returns></returns>
        public bool SetText(byte rowIndex, string rowData, bool refreshDisplay)
        {
            // A byte is never negative, so only the upper bound matters. An out-of-range index
            // returns false, but the requested refresh still happens.
            bool result = false;
            // check value
            if (rowIndex >= 0 && rowIndex < mText.Length)
            {
                mText[rowIndex] = rowData;
                result = true;
            }
            if (refreshDisplay)
            {
                Refresh();
            }
           
            return result;
        }

        /// <summary>
        /// Gets text from defined text array
        /// </summary>
        /// <param name="rowIndex">0 for first row</param>
        /// <returns>empty string if the row index is out of range</returns>
        public string GetText(byte rowIndex)
        {
            // Mirrors SetText's range check. A row left null by a RowCount resize returns null
            // rather than an empty string.
            string result = string.Empty;
            // check value
            if (rowIndex >= 0 && rowIndex < mText.Length)
            {
                result = mText[rowIndex];
            }
            
            return result;
        }
      
      
        /// <summary>
        /// Loads character set from xml file
        /// </summary>
        /// <param name="fileName">file name to be loaded</param>
        /// <returns>true if OK, false if error</returns>
        public bool LoadCharacterSet(string fileName)
        {
            // Replaces the whole set from XML. Exceptions are swallowed into a false result
            // without setting LastError. The dictionary is cleared only after the file parses, so
            // a file that cannot be read keeps the old set, while a failure while reading glyphs
            // leaves a partial set. FileName is updated even when loading fails.
            bool result = false;
            try
            {
                FileName = fileName;

                XmlDocument doc = new XmlDocument();
                // A null resolver keeps the loader from fetching external resources referenced by
                // the file.
                doc.XmlResolver = null;
                doc.Load(fileName);
                mCharacters.Clear();

                Color pixelColor = GetCurrentColor(mDisplayColor);
                // These assignments bypass the setters, so only the glyphs built below get the new
                // dimensions.
                mPixelsProCharX = int.Parse(doc.DocumentElement.Attributes.GetNamedItem(HKeyRootDotsX).Value);
                mPixelsProCharY = int.Parse(doc.DocumentElement.Attributes.GetNamedItem(HKeyRootDotsY).Value);

                bool needSave = false;
                foreach (XmlNode child in doc.DocumentElement.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        // The id is hex: "30" gives 48. A duplicate id makes Add throw, which ends
                        // the load with false.
                        int charCode = System.Convert.ToInt16(child.Attributes.GetNamedItem(HKeyCharID).Value, 16);
                        string[] charValues = child.InnerText.Split(',');
                        // readed value
                        DMXCharacter character = new DMXCharacter();
                        character.Name = child.Attributes.GetNamedItem(HKeyCharName).Value;
                        character.Pixels = new byte[mPixelsProCharY];
                        for (int i = 0; i < mPixelsProCharY; i++)
                        {
                            // Reads the first dotsY comma-separated values as hex bytes. Fewer
                            // values throw, and extra values are ignored.
                            character.Pixels[i] = System.Convert.ToByte(charValues[i].Trim(), 16);
                        }
                        character.PixelSize = mPixelWidth;
                        character.PixelSpace = mPixelGapWidth;
                        character.PixelColor = pixelColor;
                        // Height is shared from dotsY, but width is read per glyph from its w
                        // attribute.
                        character.Height = mPixelsProCharY;
                        //fix for not saved W
                        if (child.Attributes.GetNamedItem(HKeyCharWidth) == null)
                        {
                            // set default value
                            character.Width = DefaultCharWidth;

                            // Writes the default width back into the document, so the file is
                            // rewritten below with an explicit w.
                            XmlAttribute attr = doc.CreateAttribute(HKeyCharWidth);
                            attr.Value = character.Width.ToString();
                            child.Attributes.SetNamedItem(attr);
                            needSave = true;
                        }
                        else
                        {
                            character.Width = int.Parse(child.Attributes.GetNamedItem(HKeyCharWidth).Value);
                        }
                        character.Code = charCode;
                        mCharacters.Add(charCode, character);
                        character = null;
                    }
                }
                if (needSave)
                {
                    // Saves back to the same path it was loaded from.
                    doc.Save(fileName);
                }
                doc = null;
                result = true;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Saves character set in xml file
        /// </summary>
        /// <returns>true if OK, false if error - use LastError property</returns>
        public bool SaveCharacterSet()
        {
            // Saves to the last loaded or saved path. It returns false if no path was ever set.
            return SaveCharacterSet(FileName);   
        }

        /// <summary>
        /// Saves character set in xml file
        /// </summary>
        /// <param name="fileName">file name to be saved</param>
        /// <returns>true if OK, false if error - use LastError property</returns>
        public bool SaveCharacterSet(string fileName)
        {
            bool result = false;
            if (string.IsNullOrEmpty(fileName))
            {
                return result;
            }
            FileName = fileName;
            // Writes the current glyph size and every glyph, in the dictionary's enumeration
            // order.
            XmlDocument doc = WSD9Xml.CreateXmlDocument(HKeyRoot);
            XmlNode root = doc.DocumentElement;
            WSD9Xml.CreateAttribute(root, HKeyRootName, HKeyRootNameText);
            // The root records the current PixelsProCharX and PixelsProCharY.
            WSD9Xml.CreateAttribute(root, HKeyRootDotsX, mPixelsProCharX.ToString());
            WSD9Xml.CreateAttribute(root, HKeyRootDotsY, mPixelsProCharY.ToString());

            foreach (KeyValuePair<int, DMXCharacter> pair in Characters)
            {
                // output data
                XmlNode node = WSD9Xml.CreateNode(root, HKeyChar);
                // The id comes from each glyph's dictionary key. LoadCharacterSet keys by id, so
                // the same set reloads. {0:x2} pads to two
                // digits: 48 gives "30" and 255 gives "ff".
                WSD9Xml.CreateAttribute(node, HKeyCharID, String.Format("{0:x2}", pair.Key));
                WSD9Xml.CreateAttribute(node, HKeyCharName, pair.Value.Name);
                WSD9Xml.CreateAttribute(node, HKeyCharWidth, pair.Value.Width.ToString());
                // The row values come from DMXCharacter.ToString. LoadCharacterSet splits the
                // inner text on commas and parses hex, so the two formats must stay in agreement.
                node.InnerText = pair.Value.ToString();
            }

            try
            {
                // The existing file is removed before writing. Any failure in this block is stored
                // in LastError and returns false.
                if (File.Exists(FileName))
                {
                    File.Delete(FileName);
                }
                doc.Save(FileName);
                result = true;
            }
            catch (Exception e)
            {
                result = false;
                LastError = e;
            }
            return result;
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draw() paints on the event's surface during the paint. The field is cleared
            // afterwards because that Graphics belongs to the event.
            mGraphics = e.Graphics;
            Draw();
            mGraphics = null;
        }
    }
}
