using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TelsaVan;
using WSD9DMXDisplay;
using Xunit;

namespace RCTConsole.Tests
{
    public class DMXDisplayTests
    {
        /// <summary>The character set the program ships (WinSD9/config/charset.xml).</summary>
        private static readonly string Charset = Path.Combine(Repo(AppDomain.CurrentDomain.BaseDirectory), "WinSD9", "config", "charset.xml");
        private static string Repo(string dir) => Directory.Exists(Path.Combine(dir, "WinSD9")) ? dir : Repo(Path.GetDirectoryName(dir));

        /// <summary>
        /// Reads the dots drawn in character cell (row, column) of the display, one byte a dot row, bit 4 leftmost:
        /// cells are 5 dots (3 px apart) plus 2 px wide, rows 9 dots high, from the control's margin.
        /// </summary>
        private static byte[] Cell(Bitmap screen, Padding margin, int row, int column) =>
            Enumerable.Range(0, 8).Select(y => (byte)Enumerable.Range(0, 5).Sum(x =>
                screen.GetPixel(margin.Left + column * 17 + x * 3 + 1, margin.Top + row * 27 + y * 3).G > 150 ? 16 >> x : 0)).ToArray();

        private static string Read(DMXDisplayBase dmx, Bitmap screen, int row) => new string(Enumerable.Range(0, 20).Select(c =>
            (char)dmx.Characters.Values.First(ch => ch.Pixels.Take(7).SequenceEqual(Cell(screen, dmx.Margin, row, c).Take(7))).Code).ToArray()).TrimEnd();

        private static Bitmap Screen(Control c)
        {
            var bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
            return bmp;
        }

        [Fact]
        public void DisplayShowsTheRowsWithTheCharacterSetStatusGlyphAndCursor()
        {
            using (var form = new Form { ClientSize = new Size(360, 120) })
            {
                var dmx = new DMXDisplayBase { Dock = DockStyle.Fill, BackColor = Color.Black, DisplayColor = DMXDisplayBase.DisplayColorEnum.Green };
                form.Controls.Add(dmx);
                form.Show();
                Assert.True(dmx.LoadCharacterSet(Charset));
                dmx.StatusByte = (byte)'*';
                dmx.CursorPosition = 2;
                string[] rows = { "Flow 12.34 kg/h", "Total: 1234.5 kg", "Zero OK", "[#1] ~!" };
                for (byte r = 0; r < 4; r++) Assert.True(dmx.SetText(r, rows[r], r == 3));
                Assert.False(dmx.SetText(4, "x", true));
                Ui.Pump();
                using (var screen = Screen(dmx))
                {
                    Assert.Equal(new[] { "*" + rows[0] }.Concat(rows.Skip(1)), Enumerable.Range(0, 4).Select(r => Read(dmx, screen, r)));
                    // The cursor underlines one cell of the first row, CursorPosition + 3 cells in.
                    Assert.Equal(new[] { 5 }, Enumerable.Range(0, 20).Where(c => Cell(screen, dmx.Margin, 0, c)[7] == 0x1f));
                }
                // An error code replaces the status glyph: a bar per bit, bit 0 at the bottom.
                dmx.ErrorByte = 0x05;
                dmx.Refresh();
                using (var screen = Screen(dmx))
                    Assert.Equal(new byte[] { 0x10, 0x10, 0x10, 0x10, 0x17, 0x10, 0x17 }, Cell(screen, dmx.Margin, 0, 0).Take(7));
            }
        }

        [Fact]
        public void CharacterSetSavesAndLoadsBack()
        {
            using (var dir = new TestFolder())
            {
                var dmx = new DMXDisplayBase();
                Assert.True(dmx.LoadCharacterSet(Charset));
                Assert.Equal(95, dmx.Characters.Count);
                Assert.True(dmx.SaveCharacterSet(dir.File("saved.xml")));
                var again = new DMXDisplayBase();
                Assert.True(again.LoadCharacterSet(dir.File("saved.xml")));
                Func<DMXDisplayBase, string[]> glyphs = d => d.Characters.Select(p => $"{p.Key} {p.Value.Code} {p.Value.Name} {p.Value.Width} {p.Value}").ToArray();
                Assert.Equal(glyphs(dmx), glyphs(again));
                // The built-in set (digits, '-', ':', space; no 'X' to size a row by) sizes, saves and loads back.
                var builtIn = new DMXDisplayBase();
                Assert.True(builtIn.GetDisplaySize(1, 4).Width > builtIn.Margin.Horizontal);
                Assert.True(builtIn.SaveCharacterSet(dir.File("builtin.xml")));
                Assert.True(again.LoadCharacterSet(dir.File("builtin.xml")));
                Assert.Equal(builtIn.Characters.Keys, again.Characters.Keys);

                // A character without width gets the default one, written back to the file.
                string old = dir.File("old.xml", "<charset dotsX='5' dotsY='7'><char id='41' pic='A'>0e,11,11,11,1f,11,11</char></charset>");
                Assert.True(again.LoadCharacterSet(old));
                Assert.Equal(5, again.Characters['A'].Width);
                Assert.Contains("w=\"5\"", File.ReadAllText(old));
                // Too few dot rows: the file is refused.
                Assert.False(again.LoadCharacterSet(dir.File("bad.xml", "<charset dotsX='5' dotsY='7'><char id='41' pic='A' w='5'>0e,11</char></charset>")));
            }
        }

        /// <summary>Raises a control's input event the way Windows Forms does on input (no window manager here for real input).</summary>
        private static void Raise(Control control, string on, EventArgs e) =>
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>A left click on control at point: down, up, click.</summary>
        private static void Click(Control control, Point at)
        {
            var e = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
            foreach (string on in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" }) Raise(control, on, e);
        }

        private static Point Centre(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

        [Fact]
        public void CharSetDesignerEditsAGlyphAndSavesIt()
        {
            using (var dir = new TestFolder())
            {
                string file = dir.File("charset.xml", File.ReadAllText(Charset));
                var settings = new WSD9Settings(dir.File("winsd9.xml", "<Settings />"));
                dir.File("dmx.lang.xml", "<languages><language id='en-US' imageName='en' displayName='English' englishName='English' nativeName='English' /></languages>");
                var localizer = new WSD9Localizer(dir.File("dmx.locx", "<localization><file fileName='dmx.lang.xml' /><macros><macro id='{BR}' code='&lt;br /&gt;' note='' /></macros></localization>"));
                using (var designer = new CharSetDesigner(localizer, settings, file))
                {
                    designer.Show();
                    Ui.Pump();
                    Assert.Equal(95, designer.CharactersDataTable.Rows.Count);
                    Assert.False(designer.Changed);

                    // Pick '1' in the list, light the top left dot in the editor.
                    var list = ((C1FlexGroup.C1FlexGroup)designer.Controls.Find("fgCharacters", true).Single()).Grid;
                    int row = Enumerable.Range(list.Rows.Fixed, list.Rows.Count - list.Rows.Fixed).Single(r => Convert.ToInt32(list[r, list.Cols["ID"].Index]) == '1');
                    Click(list, Centre(list.GetCellRect(row, list.Cols.Fixed)));
                    var editor = (C1FlexGrid)designer.Controls.Find("fgEditor", true).Single();
                    Click(editor, Centre(editor.GetCellRect(editor.Rows.Fixed, editor.Cols.Fixed + 3)));
                    Assert.True(designer.Changed);

                    Raise(designer, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.S));   // the form previews keys
                    Assert.False(designer.Changed);
                }
                var saved = new DMXDisplayBase();
                Assert.True(saved.LoadCharacterSet(file));
                Assert.Equal("14,0c,04,04,04,04,0e", saved.Characters['1'].ToString());
            }
        }
    }
}
