/*
 * Decodes a display reply from the transmitter into up to four text rows plus error, cursor, LED
 * and status bytes. The reply starts with two hex digits for the error byte, two for the cursor
 * and, when containsLedStatusInfo is set, two for the LED state; the rest begins with one status
 * character followed by the row characters. The message length picks the layout, and any
 * unexpected reply fills the rows with a readable error instead.
 */
using System;
using System.Linq;

namespace TelsaVan
{
    public class WSD9DisplayContent
    {
        /// <summary>
        /// Four slots, the most any layout uses; every parse path sets all four.
        /// </summary>
        private string[] mRows = new string[] { "", "", "", "" };

        public WSD9DisplayContent()
        {
        }

        #region Properties
        public byte RowCount {get;set;}
        public byte CharacterCount {get;set;}
        public byte CursorPostion {get;set;}
        public byte ErrorByte {get;set;}
        public byte StatusByte {get;set;}
        public byte LEDStatus {get;set;}
        #endregion

        #region Public Methods
        /// <summary>
        /// A byte is never negative, so only the upper bound counts; before the first
        /// SetDisplayContent RowCount is 0 and every row reads as empty.
        /// </summary>
        public string GetDisplayRowContent(byte rowID)
        {
            if (rowID >= 0 && rowID < RowCount)
                return mRows[rowID];
            else
                return String.Empty;
        }
        /// <summary>
        /// Returns true only for a known message length; an empty reply, an unknown length or a
        /// parse failure return false but still fill the rows with explanatory text.
        /// </summary>
        public bool SetDisplayContent(string receviedChars, bool containsLedStatusInfo)
        {
            bool retValue = false;
            string mes_pure = string.Empty;

            

            if (receviedChars.Length == 0)
            {
                RowCount = 2;
                CharacterCount = 16;
                mRows[0] = "No Reply from Txm";
                mRows[1] = string.Empty;
                mRows[2] = string.Empty;
                mRows[3] = string.Empty;
            }
            else
            {
                try
                {
                    // Base 16 parses the two characters as hex, so "1A" gives 26; non-hex text or
                    // a reply shorter than four characters throws into the data-error rows.
                    ErrorByte = Convert.ToByte(WSD9Utility.lsCTo7bitASCIIString(receviedChars.Substring(0, 2)), 16);  // Errorbyte
                    CursorPostion = Convert.ToByte(WSD9Utility.lsCTo7bitASCIIString(receviedChars.Substring(2, 2)), 16);  // CursorPos

                    char sb = char.MinValue;
                    if (containsLedStatusInfo)
                    {
                        string LEDSTate = WSD9Utility.lsCTo7bitASCIIString(receviedChars.Substring(4, 2));
                        LEDStatus = 0;
                        // A bad LED field leaves LEDStatus at 0 instead of failing the whole
                        // reply, unlike the error and cursor fields.
                        try
                        {
                            LEDStatus = Convert.ToByte(LEDSTate, 16);
                        }
                        catch
                        {
                        }
                        mes_pure = receviedChars.Substring(6);
                    }
                    else
                    {
                        LEDStatus = 0;
                        mes_pure = receviedChars.Substring(4);
                    }


                    // Replace forbidden character codes inside the received answer with '?' (0x3F)
                    for (int i = 0; i < mes_pure.Length; i++)
                    {
                        // Replacing char for char keeps the length, which the layout switch
                        // depends on, and leaves every character within a byte for StatusByte.
                        int code = mes_pure[i];
                        if (code < 0x10 || code > 0xff)
                            mes_pure = mes_pure.Replace((char)code, '?');
                    }

                    // An empty message throws here and ends in the data-error branch.
                    sb = mes_pure[0];
                    if (sb == ' ')
                    { StatusByte = (byte)0; }
                    else
                    { StatusByte = (byte)sb; }
                    // The status character takes position 0, so row 0 is one shorter: with 32
                    // characters row 0 is positions 1-15 and row 1 is 16-31; with 80 the rows
                    // start at 1, 20, 40 and 60.
                    switch (mes_pure.Length)
                    {
                        case 16:
                            RowCount = 1;
                            CharacterCount = 16;
                            mRows[0] = mes_pure.Substring(1, 15);
                            mRows[1] = string.Empty;
                            mRows[2] = string.Empty;
                            mRows[3] = string.Empty;
                            retValue = true;
                            break;
                        case 32:
                            RowCount = 2;
                            CharacterCount = 16;
                            mRows[0] = mes_pure.Substring(1, 15);
                            mRows[1] = mes_pure.Substring(16, 16);
                            mRows[2] = string.Empty;
                            mRows[3] = string.Empty;
                            retValue = true;
                            break;
                        case 20:
                            RowCount = 1;
                            CharacterCount = 20;
                            mRows[0] = mes_pure.Substring(1, 19);
                            mRows[1] = string.Empty;
                            mRows[2] = string.Empty;
                            mRows[3] = string.Empty;
                            retValue = true;
                            break;
                        case 40:
                            RowCount = 2;
                            CharacterCount = 20;
                            CharacterCount = 20;
                            mRows[0] = mes_pure.Substring(1, 19);
                            mRows[1] = mes_pure.Substring(20, 20);
                            mRows[2] = string.Empty;
                            mRows[3] = string.Empty;
                            retValue = true;
                            break;
                        case 80:
                            RowCount = 4;
                            CharacterCount = 20;
                            mRows[0] = mes_pure.Substring(1, 19);
                            mRows[1] = mes_pure.Substring(20, 20);
                            mRows[2] = mes_pure.Substring(40, 20);
                            mRows[3] = mes_pure.Substring(60, 20);
                            retValue = true;
                            break;
                        default:
                            RowCount = 2;
                            CharacterCount = 16;
                            mRows[0] = "Communication error";
                            mRows[1] = string.Format("Answer length={0:D}", mes_pure.Length);
                            mRows[2] = string.Empty;
                            mRows[3] = string.Empty;
                            retValue = false;
                            break;

                    }
                }
                catch
                {
                    RowCount = 2;
                    CharacterCount = 16;
                    mRows[0] = "Data error in";
                    mRows[1] = "Txm response";
                    mRows[2] = string.Empty;
                    mRows[3] = string.Empty;
                }
            }
            return retValue;


        }
        #endregion
    }
}
