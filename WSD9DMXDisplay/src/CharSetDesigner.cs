/*
 * Edits a DMX character set that lives in the preview display's character dictionary. Three views
 * of that dictionary work together: a list grid bound to a DataTable (ID, name, width and code
 * text per character), an 8-column pixel grid for the selected character, and the preview control
 * that draws it. Loading calls dmxPreview.LoadCharacterSet, then CreateCharactersDataTable and
 * ShowCharacters rebuild the list and open its first row in the pixel grid. Pixel clicks go
 * through UpdateCharacterData, which packs each grid row into one byte of the character's Pixels
 * and rewrites the list row, while list-cell edits pass from BeforeEdit to AfterEdit through
 * EditedCharacter. Every change sets Changed, which enables Save and makes closing ask whether to
 * save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1SuperTooltip;
using TelsaVan;
using SolsaVio;

namespace WSD9DMXDisplay
{
    public partial class CharSetDesigner : ChildRibbonForm
    {
        /// <summary>
        /// Opens the designer on a given character set file. The configuration directory is taken
        /// from that file's folder and later seeds the Open dialog.
        /// </summary>
        public CharSetDesigner(WSD9Localizer localizer, WSD9Settings settings, string fileName)
        {
            InitializeComponent();
            txtTestText.TextBox.MinimumSize = new Size(100, 0);   // the designer width, which Mono leaves at 1 px
            this.Localizer = localizer;
            this.Settings = settings;
            this.ConfigDirectory = string.Empty;
            // With no file name, ConfigDirectory stays empty and FileName keeps whatever value it
            // had before.
            if (!string.IsNullOrEmpty(fileName))
            {
                ConfigDirectory = Path.GetDirectoryName(fileName);
                this.FileName = fileName;
            }
            // Localizer and Settings must be assigned before this call and before OpenProject,
            // because both read localized texts through them; ChangeTheme also sets the thread
            // culture before the captions are filled.
            this.ChangeTheme();
            OpenProject(this.FileName);
            // These preview settings are applied after loading and replace the values set in the
            // designer file.
            dmxPreview.PixelInactiveColor = Color.FromArgb(32, 48, 48);
            dmxPreview.ShowInactivePixels = true;
            dmxPreview.TextAlign = DMXDisplayBase.TextAlignEnum.MiddleCenter;
        }

        /// <summary>
        /// Opens the designer on a named file inside a configuration directory and shows the
        /// preview as one row with its own colour scheme.
        /// </summary>
        public CharSetDesigner(WSD9Localizer localizer, WSD9Settings settings, string configDirectory, string defaultFileName)
        {
            InitializeComponent();
            txtTestText.TextBox.MinimumSize = new Size(100, 0);   // the designer width, which Mono leaves at 1 px
            this.Localizer = localizer;
            this.Settings = settings;
            this.ConfigDirectory = configDirectory;
            this.ChangeTheme();
            // Path.Combine joins the folder and name, so a defaultFileName that is already an
            // absolute path replaces the directory.
            this.FileName = Path.Combine(this.ConfigDirectory, defaultFileName);
            OpenProject(this.FileName);
            dmxPreview.PixelInactiveColor = Color.FromArgb(172, 172, 0);
            dmxPreview.ShowInactivePixels = true;
            dmxPreview.TextAlign = DMXDisplayBase.TextAlignEnum.MiddleCenter;
            // A single row is enough here, because the preview mostly shows one character or a
            // short test string.
            dmxPreview.RowCount = 1;
            dmxPreview.BackColor = Color.FromArgb(192, 192, 0);
            dmxPreview.DisplayColor = DMXDisplayBase.DisplayColorEnum.Black;
        }

        private void CharSetDesigner_Load(object sender, EventArgs e)
        {
            this.Settings.LoadWindowPosition(this);
        }

        private void CharSetDesigner_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Closing is cancelled unless CanClose agrees, so the window position is stored only when
        /// the form really closes.
        /// </summary>
        private void CharSetDesigner_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CanClose())
            {
                this.Settings.SaveWindowPosition(this);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void butAddChar_Click(object sender, EventArgs e)
        {
            this.AddCharacter();
        }

        private void butRemoveChar_Click(object sender, EventArgs e)
        {
            this.RemoveCharacter();
        }

        private void butOpen_Click(object sender, EventArgs e)
        {
            OpenProject();
        }

        private void butSave_Click(object sender, EventArgs e)
        {
            SaveProject();
        }

        /// <summary>
        /// Sends the test text to the preview again, the same thing TextChanged does, after a
        /// character has been edited.
        /// </summary>
        private void butRefresh_Click(object sender, EventArgs e)
        {
            dmxPreview.Text = txtTestText.Text;
        }

        private void butSaveAs_Click(object sender, EventArgs e)
        {
            SaveProjectAs();
        }

        private void butCopy_Click(object sender, EventArgs e)
        {
            CopyCharacter();
        }

        private void butPaste_Click(object sender, EventArgs e)
        {
            PasteCharacter();
        }

        /// <summary>
        /// Fills every caption and tooltip from the localizer's CharSetDesigner section and updates
        /// the title to match the current file.
        /// </summary>
        private void SetLanguage()
        {
            this.UpdateFormTitle();
            this.butNew.ToolTipText = this.GetText("butNew");
            // The New button stays hidden after every language change, whatever the designer
            // setting.
            this.butNew.Visible = false;
            this.butOpen.ToolTipText = this.GetText("butOpen");
            this.butSave.ToolTipText = this.GetText("butSave");
            this.butSaveAs.ToolTipText = this.GetText("butSaveAs");
            this.butCut.ToolTipText = this.GetText("butCut");
            this.butCopy.ToolTipText = this.GetText("butCopy");
            this.butPaste.ToolTipText = this.GetText("butPaste");
            this.butAddChar.ToolTipText = this.GetText("butAddChar");
            this.butRemoveChar.ToolTipText = this.GetText("butRemoveChar");
            this.butRefresh.ToolTipText = this.GetText("butRefresh");
            this.lblTestText.Text = this.GetText("lblTestText");
            this.lblTip.Text = this.GetText("lblTip");
            this.pageCharacters.Text = GetText("pageCharactersText");
            this.pageCharacters.CaptionText = this.GetText("pageCharactersCaptionText");
        }

        private string GetText(string section, string key)
        {
            return this.Localizer.GetText(section, key);
        }

        /// <summary>
        /// Reads from the form's own section, so keys passed here must exist under CharSetDesigner
        /// in the localization data.
        /// </summary>
        private string GetText(string key)
        {
            return this.Localizer.GetText(HSecForm, key);
        }

        private string GetTextApp(string key)
        {
            return this.Localizer.GetText(HSecApplication, key);
        }

        /// <summary>
        /// Applies the window theme, switches the thread culture to the configured UI culture, and
        /// then reloads all texts.
        /// </summary>
        private void ChangeTheme()
        {
            this.Settings.SetWindowTheme(this);
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(this.Settings.UICultureName);
            this.SetLanguage();
        }

        /// <summary>
        /// KeyPreview is on, so the form sees these shortcuts before the focused grid does. Marking
        /// them handled stops the grid from acting on the same keys. Ctrl+S saves even when nothing
        /// has changed.
        /// </summary>
        private void CharSetDesigner_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.C)
                {
                    e.Handled = true;
                    CopyCharacter();
                }
                else if (e.KeyCode == Keys.V)
                {
                    e.Handled = true;
                    PasteCharacter();
                }
                else if (e.KeyCode == Keys.S)
                {
                    e.Handled = true;
                    SaveProject();
                }
            }
        }

        /// <summary>
        /// The title shows the file name without its path, followed by the localized form title,
        /// for example "chars.xml - &lt;title&gt;".
        /// </summary>
        private void UpdateFormTitle()
        {
            if (string.IsNullOrEmpty(FileName))
            {
                this.Text = this.GetText("formTitle");
            }
            else
            {
                this.Text = string.Format("{0} - {1}", Path.GetFileName(this.FileName), this.GetText("formTitle"));
            }
        }

        public const string HSecApplication = "Application";
        public const string HKeyButHtmlMeassageBox = "butMsgBoxButtonNames";
        /// <summary>
        /// Keys into the localizer. SetLanguage passes several of the same keys as string literals,
        /// so a renamed key must be changed in both places.
        /// </summary>
        const string HSecForm = "CharSetDesigner";
        const string HkeyformTitle = "formTitle";

        const string HkeybutNew = "butNew";
        const string HkeybutOpen = "butOpen";
        const string HkeybutSave = "butSave";
        const string HkeybutSaveAs = "butSaveAs";
        const string HkeybutCut = "butCut";
        const string HkeybutCopy = "butCopy";
        const string HkeybutPaste = "butPaste";
        const string HkeybutAddChar = "butAddChar";
        const string HkeybutRemoveChar = "butRemoveChar";
        const string HkeybutRefresh = "butRefresh";

        const string HkeylblTestText = "lblTestText";
        const string HkeylblTip = "lblTip";

        const string HkeycolTitleID = "colTitleID";
        const string HkeycolTitleName = "colTitleName";
        const string HkeycolTitleWidth = "colTitleWidth";
        const string HkeycolTitleCode = "colTitleCode";

        const string HkeypageCharactersCaptionText = "pageCharactersCaptionText";
        const string HkeypageCharactersText = "pageCharactersText";

        const string HkeytxtFileChanged = "txtFileChanged";
        const string HkeytxtSaveDialogTitle = "txtSaveDialogTitle";
        const string HkeytxtOpenDialogTitle = "txtOpenDialogTitle";
        const string HkeytxtRemoveCharacter = "txtRemoveCharacter";
        const string HkeytxtErrNotCharSetFile = "txtErrNotCharSetFile";

        const string HkeytxtCharSetFiler = "txtCharSetFiler";


        /// <summary>
        /// Order of the character table's columns. SaveCharacterPropery turns a grid column index
        /// into this enum, so the table columns must stay in this order.
        /// </summary>
        private enum ColIdfgCharacters
        {
            ID,
            Name,
            Width,
            Code
        }
        /// <summary>
        /// Used both as pixel column width and as row height in both grids, which keeps the editor
        /// cells square at 20 px.
        /// </summary>
        const int cellWidth = 20;
        /// <summary>
        /// One pixel row of a character is one byte, so the editor shows eight pixel columns.
        /// </summary>
        const int charWidthMax = 8;

        /// <summary>
        /// Backing field of Changed; set it through the property so the Save button stays in step.
        /// </summary>
        bool mChanged;

        /// <summary>
        /// Lets the user choose a file and loads it. An empty path from the dialog means it was
        /// cancelled, and the current set stays open.
        /// </summary>
        private bool OpenProject()
        {
            bool ret = false;
            string projectPath = ShowOpenProjectDialog(ConfigDirectory, this.GetText(HkeytxtOpenDialogTitle));
            if (projectPath != string.Empty)
            {
                ret = OpenProject(projectPath);
                this.UpdateFormTitle();
            }
            return ret;
        }

        /// <summary>
        /// The preview control parses the file and becomes the owner of the character dictionary.
        /// On success the list is rebuilt from that dictionary and the set counts as unchanged.
        /// </summary>
        private bool OpenProject(string fileName)
        {
            bool ret = false;

            if (this.dmxPreview.LoadCharacterSet(fileName))
            {
                CharactersDataTable = CreateCharactersDataTable();
                this.ShowCharacters(CharactersDataTable, this.fgCharacters.Grid);
                this.FileName = fileName;
                this.UpdateFormTitle();
                this.Changed = false;
            }
            else
            {
                // On failure only a message is shown. The localized text gets the file name as its
                // {0} argument, and the grids, FileName and Changed keep their previous values.
                StringBuilder message = new StringBuilder();
                message.AppendFormat(this.GetText("txtErrNotCharSetFile"), fileName);
                HtmlMessageBox messageBox = new HtmlMessageBox(this.GetText(HSecApplication, HKeyButHtmlMeassageBox));
                messageBox.Show(this, message.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return ret;
        }

        /// <summary>
        /// Asks for a character set file to open.
        /// </summary>
        /// <returns>selected file path; empty - cancel</returns>
        public string ShowOpenProjectDialog(string destPath, string dialogTitle)
        {
            string ret = string.Empty;
            OpenFileDialog openDialog = new OpenFileDialog();
            // The localized filter string must use the OpenFileDialog "description|pattern"
            // format.
            openDialog.Filter = GetText(HkeytxtCharSetFiler);
            openDialog.FilterIndex = 0;
            openDialog.InitialDirectory = destPath;
            openDialog.Title = dialogTitle;
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                ret = openDialog.FileName;
            }
            openDialog.Dispose();
            return ret;
        }

        /// <summary>
        /// Returns true when the form may close. With unsaved changes the user chooses Yes (save,
        /// and close only if saving worked), No (close and discard) or Cancel (stay open).
        /// </summary>
        private bool CanClose()
        {
            bool canClose = false;

            // build message
            StringBuilder message = new StringBuilder();
            if (this.Changed)
            {
                DialogResult dlgRet;
                message.AppendFormat("{0}<br /><br />", this.GetText(HkeytxtFileChanged));
                message.AppendFormat("{0}<br />", Path.GetFileName(this.FileName));
                HtmlMessageBox messageBox = new HtmlMessageBox(this.GetText(HSecApplication, HKeyButHtmlMeassageBox));
                dlgRet = messageBox.Show(this, message.ToString(), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                switch (dlgRet)
                {
                    case DialogResult.Yes:
                        // Save
                        canClose = SaveProject();
                        break;
                    case DialogResult.No:
                        // Don't save
                        canClose = true;
                        break;
                    case DialogResult.Cancel:
                        // Cancel
                        canClose = false;
                        break;
                }
            }
            else
            {
                canClose = true;
            }

            return canClose;
        }

        /// <summary>
        /// Saves under a name the user picks and switches FileName to it only when saving succeeds.
        /// </summary>
        private bool SaveProjectAs()
        {
            bool ret = false;

            string saveFile = ShowSaveProjectDialog(this.FileName, this.GetText(HkeytxtSaveDialogTitle));
            if (!string.IsNullOrEmpty(saveFile))
            {
                ret = this.dmxPreview.SaveCharacterSet(saveFile);
                if (ret)
                {
                    this.FileName = saveFile;
                }
            }
            // Cancelling the dialog leaves ret false and so marks the set as changed, even if it
            // was saved before.
            this.Changed = !ret;
            this.UpdateFormTitle();
            return ret;
        }

        /// <summary>
        /// Saves through the preview control without passing a path, then marks the set changed
        /// again if saving failed so the Save button stays enabled.
        /// </summary>
        private bool SaveProject()
        {
            bool ret = false;
            ret = this.dmxPreview.SaveCharacterSet();
            this.Changed = !ret;
            this.UpdateFormTitle();
            return ret;
        }

        /// <summary>
        /// Asks for the file to store the character set to.
        /// </summary>
        /// <returns>path to xml file; empty - cancel</returns>
        private string ShowSaveProjectDialog(string fileName, string dialogTitle)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.Filter = GetText(HkeytxtCharSetFiler);
            saveDialog.FilterIndex = 1;
            // When a file is already known, the dialog opens in its folder with its name filled
            // in.
            if (fileName != string.Empty)
            {
                saveDialog.InitialDirectory = Path.GetDirectoryName(fileName);
                saveDialog.FileName = Path.GetFileName(fileName);
            }
            saveDialog.Title = dialogTitle;
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                return saveDialog.FileName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Column names come from the ColIdfgCharacters names, so grid.Cols[...] lookups and
        /// SetData calls by those strings find the bound columns.
        /// </summary>
        private DataTable CreateCharactersDataTable()
        {
            DataTable tableCharacters = new DataTable();
            DataColumn column = null;
            column = new DataColumn();
            column.DataType = typeof(int);
            column.ColumnName = ColIdfgCharacters.ID.ToString();
            tableCharacters.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(string);
            column.ColumnName = ColIdfgCharacters.Name.ToString();
            tableCharacters.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(int);
            column.ColumnName = ColIdfgCharacters.Width.ToString();
            tableCharacters.Columns.Add(column);

            column = new DataColumn();
            column.DataType = typeof(string);
            column.ColumnName = ColIdfgCharacters.Code.ToString();
            tableCharacters.Columns.Add(column);

            return tableCharacters;
        }

        /// <summary>
        /// Rebuilds the list from the preview's dictionary in the order it enumerates. Binding,
        /// formatting and auto-sizing happen inside BeginUpdate/EndUpdate, so the grid repaints
        /// once.
        /// </summary>
        public bool ShowCharacters(DataTable table, C1FlexGrid grid)
        {
            table.Rows.Clear();
            grid.BeginUpdate();

            foreach (KeyValuePair<int, DMXCharacter> character in this.dmxPreview.Characters)
            {
                AddCharacter(table, character);
            }
            grid.DataSource = table;
            SetCharactersGridFormat(grid);
            grid.AutoSizeCols(0, grid.Cols.Count-1, 0);
            // If there is at least one data row, the first one is selected and its pixels are
            // loaded into the editor; an empty set leaves the editor as it was.
            if (grid.Rows.Count > grid.Rows.Fixed)
            {
                grid.Row = grid.Rows.Fixed;
                grid.Col = grid.Cols.Fixed;
                ShowCharacter(grid.Row);
            }
            grid.Redraw = true;
            grid.EndUpdate();

            return true;
        }

        /// <summary>
        /// Adds one table row for a dictionary entry. The dictionary key goes into ID, which
        /// GetCharacter later uses to find the character again.
        /// </summary>
        private bool AddCharacter(DataTable table, KeyValuePair<int, DMXCharacter> character)
        {
            DataRow row = table.NewRow();
            row[ColIdfgCharacters.ID.ToString()] = character.Key;
            row[ColIdfgCharacters.Name.ToString()] = character.Value.Name;
            row[ColIdfgCharacters.Width.ToString()] = character.Value.Width;
            // The Code column holds the character's text form, the same text that Copy puts on the
            // clipboard and Paste reads back.
            row[ColIdfgCharacters.Code.ToString()] = character.Value.ToString();
            table.Rows.Add(row);
            row = null;
            return true;
        }

        /// <summary>
        /// Sets captions, alignment and editability of the four bound columns by name. It has to
        /// run after DataSource is set, because the named columns exist only once the grid is
        /// bound.
        /// </summary>
        private bool SetCharactersGridFormat(C1FlexGrid grid)
        {
            if (grid == null)
            {
                return false;
            }
            C1.Win.C1FlexGrid.Column col;
            col = grid.Cols[ColIdfgCharacters.ID.ToString()];
            col.Caption = GetText(HkeycolTitleID);
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;

            col = grid.Cols[ColIdfgCharacters.Name.ToString()];
            col.Caption = GetText(HkeycolTitleName);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            col.AllowEditing = true;

            col = grid.Cols[ColIdfgCharacters.Width.ToString()];
            col.Caption = GetText(HkeycolTitleWidth);
            col.TextAlign = TextAlignEnum.CenterCenter;
            col.TextAlignFixed = TextAlignEnum.CenterCenter;
            col.AllowEditing = true;

            col = grid.Cols[ColIdfgCharacters.Code.ToString()];
            col.Caption = GetText(HkeycolTitleCode);
            col.TextAlign = TextAlignEnum.LeftCenter;
            col.TextAlignFixed = TextAlignEnum.LeftCenter;
            // Code is read-only because it is derived from the pixels and rewritten whenever they
            // change.
            col.AllowEditing = false;

            grid.ExtendLastCol = true;
            grid.SelectionMode = SelectionModeEnum.Row;

            // Changes the height of rows that already exist, so rows added later keep the grid's
            // default height.
            foreach (Row row in grid.Rows)
            {
                row.Height = WSD9DMXDisplay.CharSetDesigner.cellWidth;
            }

            return true;
        }

        /// <summary>
        /// Loads one character into the pixel editor: 8 data columns, one data row per pixel row,
        /// and a non-null mark in each set pixel. The caller must reset the grid first, because
        /// only set pixels are written and empty cells count as clear.
        /// </summary>
        private bool ShowCharacter(DMXCharacter character, C1FlexGrid grid)
        {
            if (character == null) { return false; }

            grid.Cols.Count = grid.Cols.Fixed + charWidthMax;
            grid.Rows.Count = grid.Rows.Fixed + character.Height;
            grid.AllowEditing = false;

            // Captions count down from 8 to 1, so each header names the bit's 1-based position
            // counted from the right.
            int colChar = charWidthMax;
            for (int col = grid.Cols.Fixed; col < grid.Cols.Count; ++col)
            {
                C1.Win.C1FlexGrid.Column colData = grid.Cols[col];
                colData.Caption = colChar.ToString();
                colData.Width = WSD9DMXDisplay.CharSetDesigner.cellWidth;
                colData.TextAlign = TextAlignEnum.CenterCenter;
                colData.TextAlignFixed = TextAlignEnum.CenterCenter;
                --colChar;
            }

            int row = 0;
            for (row = grid.Rows.Fixed; row < grid.Rows.Count; ++row)
            {
                // Row headers show the grid row index, which starts at the number of fixed rows.
                grid.SetData(row, 0, row.ToString());
                grid.Rows[row].Height = WSD9DMXDisplay.CharSetDesigner.cellWidth;
            }

            uint current = 1;
            row = grid.Rows.Fixed;
            int col1 = grid.Cols.Fixed;
            for (int i = 0; i < character.Height; ++i)
            {
                for (int j = charWidthMax-1; j >= 0; j--)
                {
                    // The first data column tests bit 7 and the last tests bit 0. For example, a
                    // row byte of 28 (binary 00011100) marks data columns 4, 5 and 6, matching the
                    // weights that UpdateCharacterData uses.
                    if (((current << j) & character.Pixels[i]) > 0)
                    {
                        grid.SetData(row, col1, " ");
                    }
                    ++col1;
                }
                col1 = grid.Cols.Fixed;
                ++row;
            }
            // Show the character as preview
            this.dmxPreview.Text = new string((char)character.Code, 1);
            return true;
        }

        /// <summary>
        /// Clears the editor down to its fixed rows and columns and then draws the character bound
        /// to the given list row. If no character is found, the editor is left empty.
        /// </summary>
        private bool ShowCharacter(int rowID)
        {
            C1FlexGrid gridEditor = this.fgEditor;
            gridEditor.Rows.Count = gridEditor.Rows.Fixed;
            gridEditor.Cols.Count = gridEditor.Cols.Fixed;
            DMXCharacter character = GetCharacter(rowID);
            return this.ShowCharacter(character, gridEditor);
        }

        /// <summary>
        /// Same as the row overload but takes a hit test, so a click on a header row clears the
        /// editor.
        /// </summary>
        private bool ShowCharacter(HitTestInfo hinfo)
        {
            C1FlexGrid gridEditor = this.fgEditor;
            gridEditor.Rows.Count = gridEditor.Rows.Fixed;
            gridEditor.Cols.Count = gridEditor.Cols.Fixed;
            DMXCharacter character = GetCharacter(hinfo);
            return this.ShowCharacter(character, gridEditor);
        }

        /// <summary>
        /// Finds the character bound to a list row through its DataRowView, not through the row's
        /// position in the table, and returns null for header rows, unbound rows or an ID not
        /// present in the dictionary.
        /// </summary>
        private DMXCharacter GetCharacter(int rowID)
        {
            C1.Win.C1FlexGrid.C1FlexGrid grid = this.fgCharacters.Grid;

            DMXCharacter character = null;
            if (rowID < grid.Rows.Fixed)
            {
                return character;
            }
            Row row = grid.Rows[rowID];
            if (row == null)
            {
                return character;
            }
            if (row.DataSource == null)
            {
                return character;
            }
            DataRowView dataSourceView = row.DataSource as DataRowView;
            if (dataSourceView == null || dataSourceView.Row == null || dataSourceView.Row.ItemArray == null || dataSourceView.Row.ItemArray.Length == 0)
            {
                return character;
            }
            int tableId;
            // Item 0 is the ID column, which holds the dictionary key written by AddCharacter or
            // by an ID edit.
            tableId = int.Parse(dataSourceView.Row.ItemArray[0].ToString());
            if (this.dmxPreview.Characters.ContainsKey(tableId))
            {
                character = this.dmxPreview.Characters[tableId];
            }
            return character;
        }

        private DMXCharacter GetCharacter(HitTestInfo hinfo)
        {
            int rowID = hinfo.Row;
            return GetCharacter(rowID);
        }

        /// <summary>
        /// Writes an edited list cell back to EditedCharacter, the character captured in
        /// BeforeEdit. It returns true and sets Changed only when the value was accepted.
        /// </summary>
        private bool SaveCharacterPropery(int rowID, int colID)
        {
            bool ret = false;

            C1FlexGrid grid = this.fgCharacters.Grid;

            if (rowID < grid.Rows.Fixed) { return ret; }
            if (this.EditedCharacter == null) { return ret; }
            if (grid.GetData(rowID, colID) == null) { return ret; }

            int iVal = -1;
            string strVal = grid.GetData(rowID, colID).ToString();

            // The grid column index minus the fixed columns selects the field. The Code column has
            // no case because it cannot be edited.
            switch ((ColIdfgCharacters)(colID - grid.Cols.Fixed))
            {
                case ColIdfgCharacters.ID:
                    // the identifier/key is the character
                    if (int.TryParse(strVal, out iVal))
                    {
                        // An ID already used by another character is refused: the old code is
                        // written back into the cell and nothing else changes.
                        if (iVal != this.EditedCharacter.Code && dmxPreview.Characters.ContainsKey(iVal))
                        {
                            grid.SetData(rowID, colID, this.EditedCharacter.Code);
                            break;
                        }
                        // The dictionary is keyed by code, so the character is taken out under its
                        // old key and added again under the new one.
                        dmxPreview.Characters.Remove(this.EditedCharacter.Code);
                        this.EditedCharacter.Code = iVal;
                        // An add that fails is ignored here.
                        try { dmxPreview.Characters.Add(this.EditedCharacter.Code, this.EditedCharacter); }
                        catch {}
                        ret = true;
                        this.Changed = true;
                    }
                    break;
                // Empty names are refused; a non-empty name is stored without its leading and
                // trailing spaces.
                case ColIdfgCharacters.Name:
                    if (!string.IsNullOrEmpty(strVal))
                    {
                        ret = true;
                        this.EditedCharacter.Name = strVal.Trim();
                        this.Changed = true;;
                    }
                    break;
                case ColIdfgCharacters.Width:
                    if (int.TryParse(strVal, out iVal))
                    {
                        this.EditedCharacter.Width = iVal;
                        ret = true;
                        this.Changed = true;
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Set in BeforeEdit and read in AfterEdit. After an ID edit, looking the row up again
        /// would use the new key, so the character is captured before the edit.
        /// </summary>
        private DMXCharacter EditedCharacter { get; set; }

        private WSD9Localizer Localizer { get; set; }
        private WSD9Settings Settings { get; set; }
        private string ConfigDirectory { get; set; }

        /// <summary>
        /// Creates a character at the first free code with width 5, a generated name and a preset
        /// pixel pattern. It then appends it to the dictionary and the table and selects it in the
        /// list and the editor.
        /// </summary>
        private bool AddCharacter()
        {
            DMXCharacter newCharacter = new DMXCharacter();

            newCharacter.Code = GetFirstAvailableKey();
            newCharacter.Width = 5;
            newCharacter.Name = string.Format("char#{0:}", newCharacter.Code);
            // The first eight pixel rows get a preset starting pattern; any other rows keep their
            // defaults.
            newCharacter.Pixels[0] = 0;
            newCharacter.Pixels[1] = 0;
            newCharacter.Pixels[2] = 0;
            newCharacter.Pixels[3] = 28;
            newCharacter.Pixels[4] = 22;
            newCharacter.Pixels[5] = 23;
            newCharacter.Pixels[6] = 17;
            newCharacter.Pixels[7] = 17;
            this.dmxPreview.Characters.Add(newCharacter.Code, newCharacter);
            // Changed is taken from the table insert, which returns true, so adding a character
            // always marks the set as changed.
            this.Changed = AddCharacter(this.CharactersDataTable, new KeyValuePair<int,DMXCharacter>(newCharacter.Code, newCharacter));
            if (this.Changed)
            {
                // The new row is the last grid row, because it was appended to the bound table.
                this.fgCharacters.Grid.Row = this.fgCharacters.Grid.Rows.Count - 1;
                ShowCharacter(this.fgCharacters.Grid.Row);
            }
            return this.Changed;
        }

        /// <summary>
        /// Returns the lowest unused code from 32 to 255. For example, with 32 and 33 taken it
        /// returns 34; with every code in that range taken it returns -1.
        /// </summary>
        private int GetFirstAvailableKey()
        {
            int machtigeKey = -1;
            for (int i = 32; i < 256; ++i)
            {
                if (!dmxPreview.Characters.ContainsKey(i))
                {
                    machtigeKey = i;
                    break;
                }
            }
            return machtigeKey;
        }

        /// <summary>
        /// A left click marks a pixel cell and any other button clears it. Clicks on header cells
        /// do nothing. The result is then packed into the character selected in the list.
        /// </summary>
        private bool SetPixel(HitTestInfo hInfo, MouseButtons button)
        {
            if (hInfo.Row < this.fgEditor.Rows.Fixed || hInfo.Column < this.fgEditor.Cols.Fixed)
            {
                return false;
            }
            string val = string.Empty;
            if (button == MouseButtons.Left)
            {
                val = " ";
            }
            else
            {
                val = null;
            }
            this.fgEditor.SetData(hInfo.Row, hInfo.Column, val);
            this.fgEditor.Row = hInfo.Row;
            this.fgEditor.Col = hInfo.Column;
            // Uses the list grid's current row, so the edit goes to whichever character the list
            // has selected.
            UpdateCharacterData(this.fgCharacters.Grid.Row);
            this.Changed = true;
            return true;
        }

        /// <summary>
        /// Clears every editor cell and repacks the character currently selected in the list, which
        /// leaves all of its pixel rows at 0 and its width at 0.
        /// </summary>
        private bool ClearAllPixels(int rowID)
        {
            DMXCharacter character = GetCharacter(this.fgCharacters.Grid.Row);
            if (character == null)
            {
                return false;
            }
            C1.Win.C1FlexGrid.C1FlexGrid grid = this.fgEditor;
            for(int row = grid.Rows.Fixed; row < grid.Rows.Count; row++)
            {
                for (int col = grid.Cols.Fixed; col < grid.Cols.Count; col++)
                {
                    grid.SetData(row, col, null);
                }
            }
            UpdateCharacterData(this.fgCharacters.Grid.Row);
            this.dmxPreview.Text = new string((char)character.Code, 1);
            this.fgCharacters.Grid.SetData(this.fgCharacters.Grid.Row, ColIdfgCharacters.Code.ToString(), character.ToString());
            this.fgCharacters.Grid.SetData(this.fgCharacters.Grid.Row, ColIdfgCharacters.Width.ToString(), character.Width.ToString());
            this.Changed = true;
            return true;
        }

        /// <summary>
        /// Packs the editor back into the character: each data column adds its bit weight (0x80
        /// down to 0x01) to the row byte, and the width becomes 8 minus the index of the leftmost
        /// set column over all rows. It then refreshes the list row and the preview.
        /// </summary>
        private bool UpdateCharacterData(int rowID)
        {
            DMXCharacter character = GetCharacter(rowID);
            if (character == null)
            {
                return false;
            }
            C1.Win.C1FlexGrid.C1FlexGrid grid = this.fgEditor;

            character.Width = 0;
            for (int row = grid.Rows.Fixed; row < grid.Rows.Count; row++)
            {
                uint chacheByteVal = 0x80;
                byte cache = 0;
                byte bitMaxVal=8;
                for (int col = grid.Cols.Fixed; col < grid.Cols.Count; col++)
                {
                    if (grid[row, col] != null)
                    {
                        cache = (byte)(cache + chacheByteVal);
                        // Example: a set cell only in the last two columns gives a row byte of 3
                        // and a width of 2; a set cell in the first column gives a width of 8.
                        if (bitMaxVal > character.Width)
                        {
                            character.Width = (byte)(bitMaxVal);
                        }
                    }
                    chacheByteVal = chacheByteVal >> 1;
                    --bitMaxVal;
                }
                // Editor row index minus one gives the pixel row, which lines up with Pixels when
                // the editor has one fixed row.
                character.Pixels[row-1] = cache;
            }
            // Keeps the Code and Width cells in the list in step with the edited pixels.
            this.fgCharacters.Grid.SetData(rowID, ColIdfgCharacters.Code.ToString(), character.ToString());
            this.fgCharacters.Grid.SetData(rowID, ColIdfgCharacters.Width.ToString(), character.Width.ToString());
            this.dmxPreview.Text = new string((char)character.Code, 1);
            return true;
        }

        /// <summary>
        /// Puts the selected character's text form on the clipboard as plain text, replacing what
        /// was there before.
        /// </summary>
        private bool CopyCharacter()
        {
            bool ret = false;
            DMXCharacter character = GetCharacter(this.fgCharacters.Grid.Row);
            if (character == null)
            {
                return ret;
            }
            Clipboard.Clear();
            Clipboard.SetText(character.ToString(), TextDataFormat.Text);
            ret = true;
            return ret;
        }

        /// <summary>
        /// Overwrites the selected character in place from clipboard text. If parsing fails,
        /// nothing is refreshed and the set is not marked as changed.
        /// </summary>
        private bool PasteCharacter()
        {
            bool ret = false;
            DMXCharacter character = GetCharacter(this.fgCharacters.Grid.Row);
            if (character == null)
            {
                return ret;
            }
            // After a successful parse, the list cells, the preview and the editor are all rebuilt
            // from the updated character.
            if (character.FromString(Clipboard.GetText(TextDataFormat.Text)))
            {
                this.fgCharacters.Grid.SetData(this.fgCharacters.Grid.Row, ColIdfgCharacters.Code.ToString(), character.ToString());
                this.fgCharacters.Grid.SetData(this.fgCharacters.Grid.Row, ColIdfgCharacters.Width.ToString(), character.Width.ToString());
                this.dmxPreview.Text = new string((char)character.Code, 1);
                this.ShowCharacter(this.fgCharacters.Grid.Row);
                this.Changed = true;
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Asks for confirmation before removing the selected character from both the dictionary
        /// and the list. No and Cancel both leave everything as it was.
        /// </summary>
        private bool RemoveCharacter()
        {
            bool ret = false;
            DMXCharacter character = GetCharacter(this.fgCharacters.Grid.Row);
            if (character == null)
            {
                return ret;
            }
            if (this.CharactersDataTable == null)
            {
                return ret;
            }
            StringBuilder message = new StringBuilder();
            DialogResult dlgRet;

            message = new StringBuilder();
            message.AppendFormat(GetText(HkeytxtRemoveCharacter), new string((char)character.Code, 1));
            HtmlMessageBox messageBox = new HtmlMessageBox(this.GetText(HSecApplication, HKeyButHtmlMeassageBox));
            dlgRet = messageBox.Show(this, message.ToString(), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            switch (dlgRet)
            {
                case DialogResult.Yes:
                    // The dictionary entry is removed first, then the bound grid row.
                    this.dmxPreview.Characters.Remove(character.Code);
                    this.fgCharacters.Grid.RemoveItem(this.fgCharacters.Grid.Row);
                    this.Changed = true;
                    // Loads the editor with whichever row the grid selects after the removal.
                    ShowCharacter(this.fgCharacters.Grid.Row);
                    ret = true;
                    break;
                case DialogResult.No:
                    ret = false;
                    break;
                case DialogResult.Cancel:
                    ret = false;
                    break;
            }
            return ret;
        }

        
        public DataTable CharactersDataTable { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Tracks unsaved edits and enables the Save button while there are any.
        /// </summary>
        public bool Changed
        {
            get
            {
                return mChanged;
            }
            set
            {
                mChanged = value;
                this.butSave.Enabled = mChanged;
            }
        }

        /// <summary>
        /// Pixel cells that hold a value are drawn as a black square inside a gold frame; header
        /// cells and empty cells are drawn normally.
        /// </summary>
        private void fgEditor_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Set pixels hold a single space, which is not an empty string, so they take the
            // custom drawing path.
            if (e.Col == 0 || e.Row == 0 || (string.IsNullOrEmpty(e.Text)))
            {
                //Draw inactive grid in design
                e.DrawCell(DrawCellFlags.All);
                return;
            }
            Rectangle bounds = e.Bounds;

            // Background
            e.DrawCell(DrawCellFlags.Border | DrawCellFlags.Background);

            // Indicator frame color gold
            bounds.Inflate(-2, -2);
            // For a 20 px cell the gold square is 16 px and the black fill 14 px, leaving a 1 px
            // gold frame.
            e.Graphics.FillRectangle(Brushes.Gold, bounds);

            // Actual value color
            bounds.Inflate(-1, -1);
            e.Graphics.FillRectangle(Brushes.Black, bounds);

            // The content is drawn last, on top of the filled square.
            e.DrawCell(DrawCellFlags.Content);
        }

        /// <summary>
        /// Every click in the editor goes to SetPixel, which ignores clicks on header cells.
        /// </summary>
        private void fgEditor_MouseClick(object sender, MouseEventArgs e)
        {
            HitTestInfo hInfo = fgEditor.HitTest(e.Location);
            this.SetPixel(hInfo, e.Button);
        }

        private void fgCharacters_Grid_RowColChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sends every change of the test text straight to the preview, so it can be checked
        /// against the current glyphs.
        /// </summary>
        private void txtTestText_TextChanged(object sender, EventArgs e)
        {
            this.dmxPreview.Text = this.txtTestText.Text;
        }

        /// <summary>
        /// Clicking a list row loads the character under the mouse into the editor.
        /// </summary>
        private void fgCharacters_MouseClick(object sender, MouseEventArgs e)
        {
            HitTestInfo hInfo = this.fgCharacters.Grid.HitTest(e.Location);
            this.ShowCharacter(hInfo);
        }

        /// <summary>
        /// Captures the character before the edit changes its cell, because an ID edit changes the
        /// key the row resolves to.
        /// </summary>
        private void fgCharacters_Grid_BeforeEdit(object sender, RowColEventArgs e)
        {
            this.EditedCharacter = GetCharacter(e.Row);
        }

        /// <summary>
        /// Hands the edited cell to SaveCharacterPropery, which applies it to the character
        /// captured in BeforeEdit.
        /// </summary>
        private void fgCharacters_Grid_AfterEdit(object sender, RowColEventArgs e)
        {
            this.SaveCharacterPropery(e.Row, e.Col);
        }

        /// <summary>
        /// A double click also raises a single click first, so SetPixel runs before every pixel of
        /// the selected character is cleared.
        /// </summary>
        private void fgEditor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ClearAllPixels(this.fgCharacters.Grid.Row);
        }
    }
}
