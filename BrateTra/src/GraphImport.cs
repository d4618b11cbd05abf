/*
 * Reads a legacy .dlg text file into an existing dual-graph form. The file is split into lines,
 * and three section readers then run in turn over one shared cursor, startIndex: the first
 * rebuilds the form's item list, the second sets per-chart visibility, and the third colors the
 * series and appends every sample to both graphs. FindSection moves the cursor past a bracketed
 * header, and the GetSectionValue helpers pull key=value lines after it, so each reader only finds
 * sections lying after those read before it, which fixes the order of the calls. Afterwards the
 * form gets a new file name, a title, and single or dual mode from the imported chart count.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using SolsaVio;
using TelsaVan;

namespace BrateTra
{
    /// <summary>
    /// ----OLD WinSD/WinSD5X/WinSD567 .dlg imports ----
    /// Imports a legacy .dlg file into the current graph
    /// Feature: Imports old data into new layout
    /// </summary>
    public class GraphImport
    {
        #region Constuctors

        /// <summary>
        /// Leaves GraphForm and ImportFileName unset; Import must be called to load a file.
        /// </summary>
        public GraphImport()
        {
        }

        /// <summary>
        /// Runs the whole import during construction, but the bool from Import is discarded here,
        /// so a caller that needs the success flag must use the parameterless constructor and call
        /// Import itself.
        /// </summary>
        public GraphImport(string importFileName, lsDualGraph graphForm)
        {
            Import(importFileName, graphForm);
        }

        #endregion Constuctors

        #region Members

        /// <summary>
        /// HELP SECTION: Graph Form
        /// </summary>
        private const string HSECGraph = "Graph";
        /// <summary>
        /// HELP KEY: cannot import empty graph file
        /// </summary>
        private const string HKEYerrDlgFileEmpty = "errDlgFileEmpty";
        /// <summary>
        /// HELP KEY: transmitter not supported error
        /// </summary>
        private const string HKEYerrNotSupportedTxm = "errNotSupportedTxm";
        /// <summary>
        /// HELP KEY: graph not found error
        /// </summary>
        private const string HKEYerrFileNotExists = "errFileNotExists";
        /// <summary>
        /// HELP KEY: Import graph title
        /// </summary>
        private const string HKEYImportDialogTitle = "ImportDialogTitle";
        /// <summary>
        /// HELP KEY: Syrinex transmitter not found error
        /// </summary>
        private const string HKEYerrSyrinexTxmNotFound = "errSyrinexTxmNotFound";
        /// <summary>
        /// HELP KEY: item not found error
        /// </summary>
        private const string HKEYerrNotFoundItem = "errNotFoundItem";

        /// <summary>
        /// One message box instance shows every error of this importer, each time with GraphForm as
        /// owner.
        /// </summary>
        private HtmlMessageBox mMsgBox = new HtmlMessageBox();

        /// <summary>
        /// Max charts
        /// </summary>
        public int ChartCount { get; set; }

        #endregion Members

        #region Properties

        /// <summary>
        /// Import file nema
        /// </summary>
        public string ImportFileName { get; set; }

        /// <summary>
        /// Importing graph form
        /// </summary>
        public lsDualGraph GraphForm { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Import an old data file
        /// </summary>
        public bool Import(string importFileName, lsDualGraph graphForm)
        {
            bool result = false;
            // Both are stored before any check so that the error boxes below already have
            // GraphForm as their owner.
            ImportFileName = importFileName;
            GraphForm = graphForm;

            // Check file
            if (File.Exists(ImportFileName) == false)
            {
                // A missing file is reported to the user and ends the import with false, before
                // the form's item list is touched.
                string message = Globals.Localizer.GetText(HSECGraph, HKEYerrFileNotExists);
                string title = Globals.Localizer.GetText(HSECGraph, HKEYImportDialogTitle);
                mMsgBox.Show(GraphForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return result;
            }

            // Open file
            string[] importData = new string[1] { "" };
            // The file is decoded with the system's ANSI code page (Encoding.Default), not as
            // UTF-8.
            using (StreamReader sr = new StreamReader(ImportFileName, Encoding.Default))
            {
                // Only CRLF separates lines and empty lines are dropped, so a file using bare LF
                // comes back as one long line, and a file of blank lines gives zero entries and
                // the empty-file error below.
                importData = sr.ReadToEnd().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }

            // Check data
            if (importData.Length == 0)
            {
                string message = Globals.Localizer.GetText(HSECGraph, HKEYerrDlgFileEmpty);
                string title = Globals.Localizer.GetText(HSECGraph, HKEYImportDialogTitle);
                mMsgBox.Show(GraphForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return result;
            }

            // Import
            int startIndex = 0;
            // All three readers always run, because &= evaluates its right side even after a
            // false; each starts where the previous one left the shared cursor, and the result is
            // true only if all three succeed.
            result = true;
            result &= ImportItemList(ref startIndex, importData, GraphForm.ItemList);
            result &= ImportChartSettings(ref startIndex, importData, GraphForm.ItemList);
            result &= ImportChartData(ref startIndex, importData, GraphForm.ItemList);
            // Example: C:\data\run.dlg gets the name C:\data\run(Imported).dlgx, so the new file
            // name differs from the legacy file.
            string fileTitle = string.Format("{0}(Imported)", Path.GetFileNameWithoutExtension(importFileName));
            string fileFolder = Path.GetDirectoryName(importFileName);
            GraphForm.ItemList.FileName = Path.Combine(fileFolder, string.Format("{0}.{1}", fileTitle, Globals.GraphDefaultExtension));
            GraphForm.CreateGraphTitle();

            // Exactly two charts select dual mode; zero, one, or three and more give single mode,
            // and ChartCount stays 0 if the chart settings were never read.
            if (ChartCount == 2)
                GraphForm.GraphMode = WSD9ItemList.GraphModeEnum.DualGraph;
            else
                GraphForm.GraphMode = WSD9ItemList.GraphModeEnum.SingleGraph;

            return result;
        }

        /// <summary>
        /// Import measured data
        /// </summary>
        private bool ImportChartData(ref int startIndex, string[] info, WSD9ItemList itemList)
        {
            bool result = false;
            // Colors the series of the items already imported, builds the graph, then streams
            // samples from [Data] into both graphs; an empty item list, for example after a failed
            // item import, makes it return false at once.
            if (itemList == null || itemList.Count == 0) return result;
            if (FindSection(ref startIndex, "[DataSeries]", info) == false) return result;

            // set item colors
            int itemCount = GetSectionValueInt(ref startIndex, "Count", info);
            // Series numbering starts at 2 and maps to item i-2: with Count=4, Series2 to Series4
            // color items 0 to 2. A missing series header ends the method with false before the
            // graph is created.
            for (int i = 2; i <= itemCount; i++)
            {
                string SeriesData = string.Format("[Series{0:D}]", i);                
                if (FindSection(ref startIndex, SeriesData, info) == false) return result;
                // The series line is looked up under the key Title; its twelfth '|' field (index
                // 11) holds the color, so the line must carry at least twelve fields.
                object[] data = GetSectionValueObjectArray(ref startIndex, "Title", info);

                // A color field that is not an integer turns into black.
                itemList[i - 2].PenColor = ConvertVB6Color(data[11].ToString(), Color.Black);
            }

            // The graph is built after the item list, visibility and colors are set, and before
            // any data is appended.
            GraphForm.CreateGraph();

            // Without a [Data] section the graph stays built but empty and the result is false.
            if (FindSection(ref startIndex, "[Data]", info) == false) return result;

            // Import Data
            // Read

            bool loopData = true;
            // The sample number in the key, numbered from 1 without gaps; the graph slot is one
            // less, so Sample1 goes to slot 0 in place of the series placeholder.
            float count = 1;
            while (loopData)
            {
                // Samples are read in strict numeric order; the loop stops at the first number for
                // which no line anywhere in the file contains the key.
                string Sample = string.Format("Sample{0:D}", (int)count);
                string SampleData = GetSectionValue(ref startIndex, Sample, info);
                if (String.IsNullOrEmpty(SampleData)==false)
                {
                    // Field 1 of the sample line is the time, and field Index+2 is the value of
                    // the item with that Index.
                    string[] data = SampleData.Split('|');
                    float time = WSD9Utility.lsCFloat(data[1]);

                    foreach (WSD9ItemListElement item in itemList)
                    {
                        // Elements whose item was not found in the transmitter have a null Item
                        // and receive no data.
                        if (item.Transmitter != null && item.Item != null)
                        {
                            // Only the item's first variable receives the sample value.
                            WSD9Variable variable = item.Item.Variables[0];
                            // The target unit is the one the variable currently has within its
                            // dimension, used by ToUnit below.
                            WSD9Unit unit = item.Transmitter.Dimensions.GetDimension(variable.Dimension).Units.GetUnit(variable.Unit);
                            lsDualGraph.GraphSampleItem sampleItem = new lsDualGraph.GraphSampleItem(time, count - 1, item);
                            // The item's Tag holds the sample item and is replaced with each new
                            // sample.
                            item.Item.Tag = sampleItem;

                            // The raw value is written into the variable before ToUnit is called
                            // with that same variable.
                            variable.Value = WSD9Utility.lsCFloat(data[item.Index + 2]);

                            float value = WSD9Utility.lsCFloat(item.Transmitter.ToUnit(variable, unit, true));
                            // The same point goes to both graphs, whether the form ends in single
                            // or dual mode.
                            GraphForm.Graph1.AppendData(sampleItem.SampleCounter, item.Index, time, value);
                            GraphForm.Graph2.AppendData(sampleItem.SampleCounter, item.Index, time, value);
                        }
                    }
                    count++;
                }
                else
                {
                    loopData = false;
                }
            }
            // Running out of samples counts as success, even when there were no samples at all.
            result = true;
            return result;
        }

        /// <summary>
        /// Import chart settings
        /// </summary>
        private bool ImportChartSettings(ref int startIndex, string[] info, WSD9ItemList itemList)
        {
            bool result = false;
            // Sets each item's visibility per chart from the [Charts] section; like the data
            // import, it needs a non-empty item list.
            if (itemList == null || itemList.Count == 0) return result;
            if (FindSection(ref startIndex, "[Charts]", info) == false) return result;

            // ChartCount is set here and later decides single or dual mode in Import.
            ChartCount = GetSectionValueInt(ref startIndex, "Count", info);
            for (int count = 0; count < ChartCount; count++)
            {
                string chartname = string.Format("Chart{0:D}", count + 1);
                // Line ChartN carries one '|' field per item at position Index+2, so it must have
                // at least Index+3 fields for every item in the list.
                int[] data = GetSectionValueIntArray(ref startIndex, chartname, info);

                // setting visible items
                foreach (WSD9ItemListElement item in itemList)
                {
                    // A field read as true shows the item on the Y1 axis; otherwise the item is
                    // hidden on that chart.
                    bool value = WSD9Utility.lsCBool(data[item.Index + 2].ToString());
                    // The first chart sets VisibilityChart1, and every later chart writes
                    // VisibilityChart2, so with three charts the third one wins.
                    if (count == 0)
                    {
                        if (value) item.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                        else item.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                    }
                    else
                    {
                        if (value) item.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                        else item.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        
                    }
                }
            }

            result = true;
            return result;
        }

        /// <summary>
        /// Import items
        /// </summary>
        private bool ImportItemList(ref int startIndex, string[] info, WSD9ItemList itemList)
        {
            bool result = false;
            // Rebuilds the item list from [ITEMn] sections; the list is cleared only once the
            // [ItemList] header is found, so a file without that header leaves the existing items
            // in place and returns false.
            if (FindSection(ref startIndex, "[ItemList]", info) == false) return result;
            itemList.Clear();

            int itemCount = GetSectionValueInt(ref startIndex, "Count", info);
            // The cursor moves three lines further on from where the Count lookup left it, before
            // the first ITEM section is searched.
            startIndex += 3;

            bool loopData = true;
            int count = 1;
            StringBuilder notFounds = new StringBuilder();
            // Example with Count=3 and only ITEM1 and ITEM3: ITEM1 is read, ITEM2 is not found and
            // skipped, ITEM3 is read, and then ITEM4 is not found with count 4 >= 3, so the loop
            // ends.
            while (loopData)
            {
                string sectionName = string.Format("[ITEM{0:D}]", count);
                // A missing ITEM section is skipped by number, so the loop ends through the
                // Count test below once count reaches the stated Count.
                if (FindSection(ref startIndex, sectionName, info))
                {
                    int varCount = GetSectionValueInt(ref startIndex, "Count", info);
                    // Settings is a '|' list read by position: field 1 must equal 1, field 2 is
                    // the item id looked up in the transmitter, and field 3 goes into the
                    // not-found text.
                    int[] itemSetting = GetSectionValueIntArray(ref startIndex, "Settings", info);

                    // arentések, hogy konvertálási hiba ne legyen, WSD6sn -et dolgozzuk fel (Syrinex mérőhengernek felel meg).

                    if (itemSetting[1] != 1)
                    {
                        // This stops the whole import with a message, and items added before this
                        // one stay in the list.
                        string message = Globals.Localizer.GetText(HSECGraph, HKEYerrNotSupportedTxm);
                        string title = Globals.Localizer.GetText(HSECGraph, HKEYImportDialogTitle);
                        mMsgBox.Show(GraphForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        result = false;
                        return result;
                    }

                    // Every imported item is bound to this one transmitter, looked up by its fixed
                    // identifier.
                    IWSD9Transmitter transmitter = Globals.Transmitters.GetTransmitter("BrivaNo.BrivaNo");
                    if (transmitter == null)
                    {
                        string message = Globals.Localizer.GetText(HSECGraph, HKEYerrSyrinexTxmNotFound);
                        string title = Globals.Localizer.GetText(HSECGraph, HKEYImportDialogTitle);
                        mMsgBox.Show(GraphForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        result = false;
                        return result;
                    }

                    // A missing item is not fatal: a text entry is collected, and an element
                    // without an Item is still added below.
                    WSD9Item item = transmitter.Items.GetItem(itemSetting[2]);
                    if (item == null)
                    {
                        // The first entry is the formatted text alone; each later entry is
                        // appended after a comma.
                        if (notFounds.Length == 0) notFounds.AppendFormat(Globals.Localizer.GetText(HSECGraph, HKEYerrNotFoundItem), itemSetting[3], transmitter.TitleForList);
                        else notFounds.AppendFormat(", " + Globals.Localizer.GetText(HSECGraph, HKEYerrNotFoundItem), itemSetting[3], transmitter.TitleForList);
                    }

                    // The third field of each VARn line becomes the value of variable n-1; when
                    // the item was not found the lines are still read, which advances the cursor
                    // past them.
                    for (int i = 0; i < varCount; i++)
                    {
                        object[] varData = GetSectionValueObjectArray(ref startIndex, string.Format("VAR{0:D}", i + 1), info);
                        // The item must have at least varCount variables.
                        if (item != null) item.Variables[i].Value = varData[2];
                    }

                    WSD9ItemListElement itemListElement = new WSD9ItemListElement(itemList);
                    itemListElement.Transmitter = transmitter;
                    itemListElement.Item = item;
                    itemListElement.BackupMode = WSD9ItemListElement.BackupModes.Unknown;
                    // The element is added with its transmitter set even when Item is null.
                    itemList.AddItem(itemListElement, false);

                    count++;
                }
                else
                {
                    // The loop ends once count has reached itemCount; before that, the missing
                    // section number is skipped.
                    if (count >= itemCount) loopData = false;
                    else count++;
                }
            }
            
            // Reaching the end of the loop counts as success, even if some items were not found.
            result = true;
            return result;
        }

        /// <summary>
        /// Converting legacy colors into new color type (ARGB)
        /// </summary>
        public Color ConvertVB6Color(string color, Color defaultColor)
        {
            int iColor = 0;

            Color convColor = Color.Black;

            // Only text that parses as an Int32 is converted; anything else returns black.
            if (Int32.TryParse(color, out iColor))
            {
                Color getbackColor = Color.FromArgb(iColor);
                // Color.FromArgb(int) reads the lowest byte as blue, so swapping B and R and
                // forcing alpha to 255 turns 255 into opaque red and 16711680 into opaque blue.
                convColor = Color.FromArgb(255, getbackColor.B, getbackColor.G, getbackColor.R);
            }

            return convColor;
        }
        /// <summary>
        /// Converting legacy colors into new color type (ARGB)
        /// </summary>
        public int ConvertVB6ColorToInt(string color, bool foreColor)
        {
            Color result;
            if(foreColor)
                result = ConvertVB6Color(color, Color.Black);
            else
                result = ConvertVB6Color(color, Color.White);

            // Example: "255" gives opaque red, whose ToArgb is -65536.
            return result.ToArgb();
        }

        /// <summary>
        /// Search a section with name in the .dlg file
        /// </summary>
        private bool FindSection(ref int startIndex, string sectionName, string[] info)
        {
            bool result = false;
            // Whole lines are compared case-insensitively, starting at the cursor. A match moves
            // the cursor to the line after the header; a miss leaves it unchanged, so the next
            // search starts from the same place. A header line with extra spaces does not match.
            for (int count = startIndex; count < info.Length; count++)
            {
                if (sectionName.ToLower() == info[count].ToLower())
                {
                    startIndex = count + 1;
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Getting the string value of a section and reseting startIndex
        /// </summary>
        private string GetSectionValue(ref int startIndex, string keyName, string[] info)
        {
            int itemIndex = startIndex;
            string result;
            // A cursor past the last line yields an empty value.
            if (startIndex >= info.Length)
            {
                result = "";
            }
            else
            {
                // Contains is case-sensitive and matches the key anywhere in the line; the value
                // is the line with the key text and every '=' removed, so "Count=3" gives "3".
                if (info[itemIndex].Contains(keyName))
                {
                    result = info[itemIndex].Replace(keyName, "");
                    result = result.Replace("=", "");
                    // On a match at the cursor, the cursor moves one line on.
                    startIndex++;
                }
                else
                {
                    result = "";
                    itemIndex++;
                    for (int i = 0; i < info.Length; i++)
                    {
                        // itemIndex moves forward each pass and wraps to line 0 at the end.
                        if (itemIndex >= info.Length) itemIndex = 0;
                        if (info[itemIndex].Contains(keyName))
                        {
                            result = info[itemIndex].Replace(keyName, "");
                            result = result.Replace("=", "");
                            startIndex++;
                            break;
                        }
                        itemIndex++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Getting int value
        /// </summary>
        private int GetSectionValueInt(ref int startIndex, string keyName, string[] info)
        {
            string stringValue = GetSectionValue(ref startIndex, keyName, info);
            return WSD9Utility.lsCInt(stringValue);
        }

        /// <summary>
        /// Getting int array value
        /// </summary>
        private int[] GetSectionValueIntArray(ref int startIndex, string keyName, string[] info)
        {
            // A missing key gives one empty field, since splitting an empty string yields one
            // element, so callers that index fixed positions need the line present with enough
            // fields.
            string[] stringData = GetSectionValue(ref startIndex, keyName, info).Split('|');
            int[] data = new int[stringData.Length];
            for (int i = 0; i < stringData.Length; i++)
            {
                data[i] = WSD9Utility.lsCInt(stringData[i]);
            }
            return data;
        }

        /// <summary>
        /// Getting object array value
        /// </summary>
        private object[] GetSectionValueObjectArray(ref int startIndex, string keyName, string[] info)
        {
            // Same split as the int version, but the fields stay strings boxed as objects, which
            // callers use through ToString or pass on unchanged.
            string[] stringData = GetSectionValue(ref startIndex, keyName, info).Split('|');
            object[] data = new object[stringData.Length];
            for (int i = 0; i < stringData.Length; i++)
            {
                data[i] = stringData[i];
            }
            return data;
        }

        #endregion Methods
    }
}
