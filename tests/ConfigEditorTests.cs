/*
 * Runs the configuration editor end to end under xunit. ConfigEditorRun copies the shipped BrivaNo
 * and editor configuration into a temporary folder and points WSD9Utility.WinSD9_CONFIGDIR at it.
 * It then loads the transmitter through WSD9Transmitters and opens an Editor on that transmitter's
 * own file. Tests reach editor members by name through Get and Call, edit grid cells the way a
 * user does, and read the results back from the transmitter model and its Localizer. A WinForms
 * timer answers every HtmlMessageBox with its accept button and keeps the box's text in Messages,
 * so refusals can be asserted without blocking a test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1InputPanel;
using SolsaVio;
using TelsaVan;
using WSD9ConfigEditor;
using Xunit;

namespace RCTConsole.Tests
{
    /// <summary>
    /// The configuration editor as the explorer opens it: BrivaNo.dll in a Transmitters folder, the
    /// BrivaNo and editor files in the configuration folder, the file named by the loaded transmitter.
    /// </summary>
    public sealed class ConfigEditorRun : IDisposable
    {
        /// <summary>
        /// Holds the Configuration and Transmitters folders; Dispose releases it after the timer
        /// and the editor.
        /// </summary>
        readonly TestFolder dir = new TestFolder();
        public string Config { get; }
        /// <summary>
        /// The Transmitters folder with the copied BrivaNo.dll, passed both to WSD9Transmitters to
        /// find the plug-in and to the Editor.
        /// </summary>
        readonly string plugIns;
        /// <summary>
        /// Replaced on every Open, which disposes the previous editor first.
        /// </summary>
        public Editor Ed { get; private set; }
        /// <summary>The texts of the message boxes shown, each answered with its default button.</summary>
        public System.Collections.Generic.List<string> Messages { get; } = new System.Collections.Generic.List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread from the message loop, so boxes shown
        /// modally inside an editor call are still found and answered while that call waits.
        /// </summary>
        readonly Timer answer = new Timer { Interval = 100 };

        /// <param name="german">Adds a de-DE translation file, listed in BrivaNo.locx, with one text translated.</param>
        public ConfigEditorRun(bool german = false)
        {
            // The shipped files are copied rather than used in place, so edits and saves made by
            // the tests only touch the copies.
            string repo = Repo.Root;
            Config = Directory.CreateDirectory(Path.Combine(dir.Path, "Configuration")).FullName;
            // From the transmitter's config folder only files whose names start with BrivaNo are
            // taken, such as BrivaNo.xml and its locx files; every file of the editor's config
            // folder is taken.
            foreach (var f in Directory.GetFiles(Path.Combine(repo, "BrivaNo", "config"), "BrivaNo*")
                              .Concat(Directory.GetFiles(Path.Combine(repo, "WSD9ConfigEditor", "config"))))
                File.Copy(f, Path.Combine(Config, Path.GetFileName(f)));
            // A settings file with an empty Settings root, for the WSD9Settings that Open creates.
            File.WriteAllText(Path.Combine(Config, "winsd9.xml"), "<Settings />");
            if (german)
            {
                // The German file is the English one with the language attributes swapped and only
                // the text of item 1 translated. SwitchesTheLanguageOfTheItemTexts can therefore
                // tell the languages apart on the first tree node.
                string en = File.ReadAllText(Path.Combine(Config, "BrivaNo_en-US.locx"));
                File.WriteAllText(Path.Combine(Config, "BrivaNo_de-DE.locx"), en
                    .Replace("id=\"en-US\" imageName=\"en-US\" displayName=\"English\" englishName=\"English\" nativeName=\"English\"",
                             "id=\"de-DE\" imageName=\"de-DE\" displayName=\"Deutsch\" englishName=\"German\" nativeName=\"Deutsch\"")
                    .Replace(">Communication address||<", ">Kommunikationsadresse||<"));
                // BrivaNo.locx lists the language files; the de-DE entry goes right after en-US,
                // matching the English then Deutsch order that the Languages button is expected to
                // show.
                string loc = Path.Combine(Config, "BrivaNo.locx");
                File.WriteAllText(loc, File.ReadAllText(loc).Replace("<file fileName=\"BrivaNo_en-US.locx\" />",
                    "<file fileName=\"BrivaNo_en-US.locx\" />\n  <file fileName=\"BrivaNo_de-DE.locx\" />"));
            }
            plugIns = Directory.CreateDirectory(Path.Combine(dir.Path, "Transmitters")).FullName;
            // The plug-in built with the tests is taken from the test output folder and placed
            // where WSD9Transmitters looks for it.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrivaNo.dll"), Path.Combine(plugIns, "BrivaNo.dll"));
            // This is set before Open so the loaded transmitter and the editor find their files in
            // the test folder. It is a static member, so FunctionRun and everything else in the
            // process read the same folder.
            WSD9Utility.WinSD9_CONFIGDIR = Config;
            answer.Tick += (s, e) =>
            {
                // Only visible boxes whose Tag is still null are taken. ToList snapshots
                // Application.OpenForms before any Tag is changed.
                foreach (var box in Application.OpenForms.OfType<HtmlMessageBox>().Where(b => b.Visible && b.Tag == null).ToList())
                {
                    box.Tag = Messages;   // answered; cleared once closed, since a box may be shown again
                    Messages.Add(box.Message);
                    // The click is posted with BeginInvoke rather than performed inside the tick,
                    // so it runs from the box's own modal loop after this handler returns.
                    box.BeginInvoke(new Action(() => { ((IButtonControl)box.AcceptButton).PerformClick(); box.Tag = null; }));
                }
            };
            answer.Start();
            Open();
        }

        /// <summary>Opens the editor the way WinSD9TxmExplorer does, on the file of a loaded BrivaNo transmitter.</summary>
        public Editor Open()
        {
            Ed?.Dispose();
            // A new WSD9Transmitters is made on every Open, so the transmitter is read again from
            // the files in Config. Reopening after a save therefore shows what was written to
            // disk, not the edited model.
            var txm = new WSD9Transmitters(plugIns, false).CreateInstance("BrivaNo.BrivaNo");
            // A failed load stops the test, with the transmitter's ErrorText as the message.
            Assert.True(txm.Load(), txm.ErrorText);
            // The editor is given the file name that the loaded transmitter reports, as the
            // explorer passes it, not a path built here.
            Ed = new Editor(new WSD9Settings(Path.Combine(Config, "winsd9.xml")), txm.TxmConfigFileName, plugIns);
            Ed.Show();
            Ui.Pump(100);
            return Ed;
        }

        /// <summary>
        /// The transmitter the editor works on, read through its mTxm member; after each Open it is
        /// the newly loaded one.
        /// </summary>
        public IWSD9Transmitter Txm => Get<IWSD9Transmitter>("mTxm");
        /// <summary>
        /// Tab indexes as the tests use them: 0 items, 1 dimensions, 2 lists, 3 baud rates, 4 the
        /// file as a grid.
        /// </summary>
        public void Tab(int index) => Get<C1.Win.C1Command.C1DockingTab>("txmDockingTab").SelectedIndex = index;
        public TreeView Tree(string name) => Get<TreeView>(name);
        /// <summary>
        /// Only the top-level nodes' texts; child nodes such as variables or units are not
        /// included.
        /// </summary>
        public string[] Nodes(string tree) => Tree(tree).Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        public T Get<T>(string name) => Ui.Get<T>(Ed, name);

        public object Call(string name, params object[] args) => Ui.Call(Ed, name, args);

        /// <summary>
        /// Runs an event handler the way a click would, with a null sender and empty event
        /// arguments.
        /// </summary>
        public void Click(string handler) => Call(handler, null, EventArgs.Empty);
        public void Menu(string item) => Get<ToolStripMenuItem>(item).PerformClick();

        /// <summary>A row of one of the editor's property enums (ItemProperties, UnitProperties ...).</summary>
        public static object Property(string type, string name) =>
            Enum.Parse(typeof(Editor).GetNestedType(type, BindingFlags.NonPublic | BindingFlags.Public), name);

        /// <summary>
        /// Row 0 is the header, so the search covers rows 1 to Rows.Count - 1, matching the enum
        /// value that each property row carries in UserData. First throws when the grid doesn't
        /// show that property, for example ItemProperties rows while a variable is selected.
        /// </summary>
        public static int RowOf(C1FlexGrid grid, object property) =>
            Enumerable.Range(1, grid.Rows.Count - 1).First(r => Equals(grid.Rows[r].UserData, property));

        /// <summary>Edits a property cell as the user does: start editing it (double click), type, leave the cell.</summary>
        public void Edit(string grid, string startEdit, object property, string value)
        {
            var g = Get<C1FlexGrid>(grid);
            g.Row = RowOf(g, property);
            // Column 1 is the value column, the one the tests read with GetData(row, 1).
            g.Col = 1;
            // The start-edit handler takes an empty string here and works on the grid's current
            // row and column, so those are set first.
            Call(startEdit, string.Empty);
            // For rows that open a dialog instead, such as Access, g.Editor stays null; those rows
            // are driven directly rather than through Edit.
            Assert.NotNull(g.Editor);
            g.Editor.Text = value;
            // The typed text is committed as leaving the cell does. This is the point where a
            // refused value shows its message box, which the timer answers.
            g.FinishEditing();
        }

        public void Dispose()
        {
            // The timer is disposed first, so no tick runs while the editor and its boxes are
            // being torn down.
            answer.Dispose();
            Ed?.Dispose();
            dir.Dispose();
        }
    }

    public class ConfigEditorTests
    {
        // The items that the shipped BrivaNo.xml defines.
        static readonly int ItemCount = System.Xml.Linq.XDocument.Load(Path.Combine(Repo.Root, "BrivaNo", "config", "BrivaNo.xml")).Root.Element("Items").Elements("Item").Count();
        /// <summary>
        /// GetField returns null for a missing or renamed field, and GetValue on it throws, so a
        /// wrong name fails the test at this point.
        /// </summary>
        static T In<T>(Form f, string name) => (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        static object P(string type, string name) => ConfigEditorRun.Property(type, name);

        /// <summary>Adds an item with NewItem, cloned from the selected item, with the given ID and name.</summary>
        static void CloneItem(ConfigEditorRun r, int from, int id, string name)
        {
            // Selecting the source item first is what makes NewItem start as a clone of it.
            r.Call("SelectItem", from);
            // The dialog handler is registered before the menu click, because the click shows
            // NewItem modally and only returns once the dialog closes.
            Ui.OnDialog<NewItem>(d =>
            {
                In<InputNumericBox>(d, "nudItemID").Value = id;
                In<InputTextBox>(d, "txtItemName").Text = name;
                In<Button>(d, "butOK").PerformClick();
            });
            r.Menu("miItemsNewItem");
        }

        [Fact]
        public void OpensBrivaNoFromTheExplorerAndBrowsesEveryTab()
        {
            using (var r = new ConfigEditorRun())
            {
                var txm = r.Txm;
                // The window title begins with the configuration file name.
                Assert.StartsWith("BrivaNo.xml", r.Ed.Text);
                Assert.Equal(ItemCount, txm.Items.Count);
                Assert.Equal(ItemCount, r.Tree("twItems").Nodes.Count);
                // A tree node reads as ID, comma, title.
                Assert.Equal("1, Communication address", r.Nodes("twItems")[0]);
                var grid = r.Get<C1FlexGrid>("fgItems");
                // In the shipped file node 5 is item 14, so the ItemID row shows 14.
                r.Call("ShowItemPropery", r.Tree("twItems").Nodes[5]);
                Assert.Equal("14", grid.GetData(ConfigEditorRun.RowOf(grid, P("ItemProperties", "ItemID")), 1)?.ToString());

                r.Tab(1);
                Assert.Equal(txm.Dimensions.Count, r.Tree("twDims").Nodes.Count);
                r.Tab(2);
                Assert.Equal(txm.Lists.Count, r.Tree("twLists").Nodes.Count);
                r.Tab(3);
                // Baud rates hang under one root node rather than at the top level.
                Assert.Equal(txm.BaudRates.Count, r.Tree("twBauds").Nodes[0].Nodes.Count);
                r.Tab(4);
                // The last tab shows the whole XML file as grid rows; more than 1000 rows shows
                // the file was read in full.
                Assert.True(r.Get<C1FlexGrid>("fgXml").Rows.Count > 1000);
                // More than one of each means the per-tab counts above compare real lists, not
                // empty ones.
                Assert.True(txm.Dimensions.Count > 1 && txm.Lists.Count > 1 && txm.BaudRates.Count > 1);
            }
        }

        [Fact]
        public void FindKeepsTheMatchingItemsAndAnEmptyFilterShowsThemAll()
        {
            using (var r = new ConfigEditorRun())
            {
                var find = r.Get<InputTextBox>("findTextBox");
                // The tree is filtered as the text changes, with no search button. In the shipped
                // file "Temperature m" matches only items 67 and 68.
                find.Text = "Temperature m";
                Assert.Equal(new[] { "67, Temperature minimum", "68, Temperature maximum" }, r.Nodes("twItems"));
                find.Text = "";
                Assert.Equal(ItemCount, r.Tree("twItems").Nodes.Count);
            }
        }

        [Fact]
        public void AddsAnItemAsACloneOrFromADataTypeAndDeletesIt()
        {
            using (var r = new ConfigEditorRun())
            {
                // Item 66 is unused in the shipped file, so the clone of item 65 can take that ID.
                CloneItem(r, 65, 66, "Temperature copy");
                Assert.Equal("66, Temperature copy", r.Tree("twItems").SelectedNode.Text);
                // A clone copies its source's variables, including their dimension.
                Assert.Equal(r.Txm.Items.GetItem(65).Variables[0].Dimension, r.Txm.Items.GetItem(66).Variables[0].Dimension);

                // With no node selected, NewItem has nothing to clone, so the dialog offers a data
                // type instead.
                r.Tree("twItems").SelectedNode = null;
                bool clone = true;
                Ui.OnDialog<NewItem>(d =>
                {
                    clone = d.IsBasedOnExistingItem();
                    In<InputComboBox>(d, "cmbDataType").SelectedIndex = 4;   // string
                    In<Button>(d, "butOK").PerformClick();
                });
                // The free ID is read before the click, as the ID the new item is expected to
                // receive.
                int free = r.Txm.Items.GetFreeItemID();
                r.Menu("miItemsNewItem");
                Assert.False(clone);
                Assert.Equal(r.Txm.DataTypes.GetDataType("string").ID, r.Txm.Items.GetItem(free).Variables[0].ItemDataType);
                // Both new items, the clone and the string item, are added to the tree.
                Assert.Equal(ItemCount + 2, r.Tree("twItems").Nodes.Count);

                r.Call("SelectItem", 66);
                r.Menu("miItemsDelete");
                Assert.Null(r.Txm.Items.GetItem(66));
                Assert.DoesNotContain("66, Temperature copy", r.Nodes("twItems"));
                // Deleting the item also removes its text node from the localizer, not only the
                // model entry and the tree node.
                Assert.Null(r.Txm.Localizer.GetTextNode("Config.Items", "Item66.0"));
                // The transmitter stays marked as changed until a save.
                Assert.True(r.Txm.Changed);
            }
        }

        [Fact]
        public void EditsAnItemsAccessAndItsVariables()
        {
            using (var r = new ConfigEditorRun())
            {
                var item = r.Txm.Items.GetItem(65);
                r.Call("SelectItem", 65);
                r.Edit("fgItems", "StartEditItemProperty", P("ItemProperties", "WaitTime"), "2.5");
                // The text "2.5" is parsed into the item's Wait value.
                Assert.Equal(2.5, item.Wait);

                // AccessEditor opens modally when its row starts editing, so its answers are
                // queued first.
                Ui.OnDialog<AccessEditor>(d =>
                {
                    In<InputRadioButton>(d, "rbutReadPW2").Checked = true;
                    In<InputRadioButton>(d, "rbutWritePW3").Checked = true;
                    In<InputCheckBox>(d, "chkUpdate").Checked = true;
                    In<Button>(d, "butOK").PerformClick();
                });
                var grid = r.Get<C1FlexGrid>("fgItems");
                grid.Row = ConfigEditorRun.RowOf(grid, P("ItemProperties", "Access"));
                grid.Col = 1;
                // The Access row opens AccessEditor instead of a text editor, so Edit's check for
                // an open cell editor does not fit; the handler is called directly.
                r.Call("StartEditItemProperty", string.Empty);
                // 16 + 3 + 64 sums to 83, the value that is checked again after Cancel.
                Assert.Equal(16 + 3 + 64, item.Access);
                // The cell shows the text that GetAccessString builds from the item.
                Assert.Equal(r.Call("GetAccessString", item), grid.GetData(grid.Row, 1));
                // Cancel keeps the access levels.
                Ui.OnDialog<AccessEditor>(d => { In<InputCheckBox>(d, "chkShowMask").Checked = true; In<Button>(d, "butCancel").PerformClick(); });
                // Ticking chkShowMask before Cancel shows that even a dialog the user changed
                // leaves Access alone.
                r.Call("StartEditItemProperty", string.Empty);
                Assert.Equal(83, item.Access);

                var items = r.Tree("twItems");
                // After SelectItem the selected node is item 65; its first child is variable 0.
                items.SelectedNode = items.SelectedNode.Nodes[0];
                r.Call("ShowItemPropery", items.SelectedNode);
                r.Edit("fgItems", "StartEditItemProperty", P("VariableProperties", "Title"), "Pipe temperature");
                r.Edit("fgItems", "StartEditItemProperty", P("VariableProperties", "Decimals"), "3");
                // Renaming variable 0 renames the parent item's node, and the localizer stores the
                // title with its trailing "||".
                Assert.Equal("65, Pipe temperature", items.SelectedNode.Parent.Text);
                Assert.Equal("Pipe temperature||", r.Txm.Localizer.GetText("Config.Items", "Item65.0"));
                Assert.Equal(3, item.Variables[0].Decimals);
            }
        }

        [Fact]
        public void AKeyWithNoPropertyRowChosenStartsNoEditAndOnARowStartsOneWithIt()
        {
            using (var r = new ConfigEditorRun())
            {
                // The grid's protected handlers are called directly: a left press at x inside
                // column 1 and the given y, then a key, as a user clicking and typing.
                Action<C1FlexGrid, int, Keys> clickAndPress = (grid, y, key) =>
                {
                    Ui.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, grid.GetCellRect(1, 1).X + 5, y, 0));
                    Ui.Call(grid, "OnKeyDown", new KeyEventArgs(key));
                };
                r.Call("SelectItem", 65);
                var items = r.Get<C1FlexGrid>("fgItems");
                // The key falls on the empty area below the last row, where there is no property
                // to edit.
                clickAndPress(items, items.GetCellRect(items.Rows.Count - 1, 1).Bottom + 5, Keys.F1);   // the empty area below the rows
                Assert.Null(items.Editor);
                r.Tab(1);
                var dims = r.Tree("twDims");
                // Nodes[1] is a dimension, named Mass elsewhere in these tests; its first child is
                // a unit.
                dims.SelectedNode = dims.Nodes[1].Nodes[0];
                r.Call("ShowDimPropery", dims.SelectedNode);
                var grid = r.Get<C1FlexGrid>("fgDims");
                clickAndPress(grid, grid.GetCellRect(grid.Rows.Count - 1, 1).Bottom + 5, Keys.K);
                Assert.Null(grid.Editor);
                // Y + 5 lies inside the Title row, so the same key now starts editing that cell.
                clickAndPress(grid, grid.GetCellRect(ConfigEditorRun.RowOf(grid, P("UnitProperties", "Title")), 1).Y + 5, Keys.K);
                Assert.NotNull(grid.Editor);   // the Title cell is edited
            }
        }

        [Fact]
        public void EditsAUnitAndAList()
        {
            using (var r = new ConfigEditorRun())
            {
                r.Tab(1);
                var dims = r.Tree("twDims");
                dims.SelectedNode = dims.Nodes[1].Nodes[0];
                r.Call("ShowDimPropery", dims.SelectedNode);
                // Each unit node carries its WSD9Unit in Tag.
                var unit = (WSD9Unit)dims.SelectedNode.Tag;
                r.Edit("fgDims", "StartEditDimProperty", P("UnitProperties", "Title"), "kg/h*");
                r.Edit("fgDims", "StartEditDimProperty", P("UnitProperties", "Slope"), "1.5");
                Assert.Equal("kg/h*", unit.Title);
                Assert.Equal(1.5, unit.Slope);
                // The unit's node text follows the new title.
                Assert.Equal("kg/h*", dims.SelectedNode.Text);

                r.Tab(2);
                var lists = r.Tree("twLists");
                lists.SelectedNode = lists.Nodes[0];
                r.Call("ShowListPropery", lists.SelectedNode);
                var list = (WSD9List)lists.SelectedNode.Tag;
                r.Edit("fgLists", "StartEditListProperty", P("ListProperties", "Title"), "Answer");
                lists.SelectedNode = lists.SelectedNode.Nodes[1];
                r.Call("ShowListPropery", lists.SelectedNode);
                // The spaces around the element title are trimmed before it is stored, both in the
                // tree and in Config.Lists.
                r.Edit("fgLists", "StartEditListProperty", P("ElementProperties", "Title"), " Sure ");
                Assert.Equal("Answer", list.Title);
                Assert.Equal("Sure", lists.SelectedNode.Text);
                // List element texts are keyed "List" + ListID + "." + ElementID.
                Assert.Equal("Sure", r.Txm.Localizer.GetText("Config.Lists", "List" + list.ListID + "." + list.ListElements[1].ElementID));
            }
        }

        [Fact]
        public void SwitchesTheLanguageOfTheItemTexts()
        {
            using (var r = new ConfigEditorRun(german: true))
            {
                var languages = r.Get<C1.Win.C1Ribbon.RibbonSplitButton>("LanguagesButton");
                // Only English and the added German file are offered, in the order BrivaNo.locx
                // lists them.
                Assert.Equal(new[] { "English", "Deutsch" }, languages.Items.Cast<C1.Win.C1Ribbon.RibbonToggleButton>().Select(b => b.Text));
                r.Call("ChangeCurrentLanguage", languages.Items[1]);
                Assert.Equal("de-DE", r.Txm.Localizer.Languages.ActiveLanguageID);
                // Only item 1 has a German text, so the first node is the one that shows the
                // switch.
                Assert.Equal("1, Kommunikationsadresse", r.Nodes("twItems")[0]);
                r.Call("ChangeCurrentLanguage", languages.Items[0]);
                Assert.Equal("1, Communication address", r.Nodes("twItems")[0]);
            }
        }

        [Fact]
        public void SavesTheFileAndEveryTranslationAndReopensWithTheChanges()
        {
            using (var r = new ConfigEditorRun(german: true))
            {
                CloneItem(r, 65, 66, "Temperature copy");
                r.Call("SelectItem", 66);
                r.Edit("fgItems", "StartEditItemProperty", P("ItemProperties", "WaitTime"), "2.5");
                // Saving goes through the Save button's click handler.
                r.Click("saveButton_Click");
                foreach (var lang in new[] { "en-US", "de-DE" })
                    Assert.Contains("id=\"Item66.0\">Temperature copy||<", File.ReadAllText(Path.Combine(r.Config, "BrivaNo_" + lang + ".locx")));
                // Saving clears both the transmitter's and the item list's change flags.
                Assert.False(r.Txm.Changed || r.Txm.Items.Changed);

                // Open loads a new transmitter from the saved files, so these checks see what was
                // actually written.
                r.Open();
                Assert.Equal(2.5, r.Txm.Items.GetItem(66).Wait);
                Assert.Contains("66, Temperature copy", r.Nodes("twItems"));

                // Closing with unsaved changes asks; Yes saves.
                r.Txm.Items.GetItem(66).Wait = 3.5;
                                r.Ed.Close();
                // The close prompt is answered by the timer with its default button, Yes, which
                // saves before closing.
                Assert.Equal(new[] { "The configuration file BrivaNo.xml has changed.<br />Do you want to save the changes?" }, r.Messages);
                Assert.Contains("Wait=\"3.5\"", File.ReadAllText(Path.Combine(r.Config, "BrivaNo.xml")));
            }
        }

        [Fact]
        public void ADuplicateItemIdIsRefusedWithItsMessage()
        {
            using (var r = new ConfigEditorRun())
            {
                r.Call("SelectItem", 65);
                bool stayedOpen = false;
                Ui.OnDialog<NewItem>(d =>
                {
                    In<InputNumericBox>(d, "nudItemID").Value = 65;
                    In<Button>(d, "butOK").PerformClick();
                    // Visible is read right after OK to show that the refusal kept the dialog
                    // open; Cancel then closes it so the menu click can return.
                    stayedOpen = d.Visible;
                    In<Button>(d, "butCancel").PerformClick();
                });
                r.Menu("miItemsNewItem");
                Assert.Equal(new[] { "The item ID 65 is already used. Please choose another ID." }, r.Messages);
                Assert.True(stayedOpen);
                // The refused dialog added nothing.
                Assert.Equal(ItemCount, r.Txm.Items.Count);
            }
        }

        [Fact]
        public void RefusedEditsLeaveTheConfigurationAsItWasWithAMessage()
        {
            using (var r = new ConfigEditorRun())
            {
                // An item ID already in use.
                r.Call("SelectItem", 67);
                // The ID edit to 65 is refused, so item 67 keeps its ID and only one message is
                // shown.
                r.Edit("fgItems", "StartEditItemProperty", P("ItemProperties", "ItemID"), "65");
                Assert.NotNull(r.Txm.Items.GetItem(67));
                Assert.Equal("The ID of item 67 could not be changed to 65.<br />The new ID must be a number that no other item uses.", r.Messages.Single());
                // The last variable of an item.
                var items = r.Tree("twItems");
                // The selected node is still item 67, and node 0 is its only variable.
                items.SelectedNode = items.SelectedNode.Nodes[0];
                r.Menu("miItemsDelete");
                Assert.Single(r.Txm.Items.GetItem(67).Variables);
                Assert.Equal("The variable \"Temperature minimum\" cannot be removed: an item must keep at least one variable.", r.Messages.Last());
                // A dimension that variables use.
                r.Tab(1);
                var dims = r.Tree("twDims");
                // Nodes[1] is the Mass dimension, whose units are used by variables in the shipped
                // file.
                dims.SelectedNode = dims.Nodes[1];
                int count = r.Txm.Dimensions.Count;
                r.Menu("miDimsDelete");
                Assert.Equal(count, r.Txm.Dimensions.Count);
                Assert.Equal("The dimension \"Mass\" cannot be removed: variables still use it.", r.Messages.Last());
            }
        }
    }
}
