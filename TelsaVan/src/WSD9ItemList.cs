/*
 * Keeps an ordered list of logger entries, each pairing a transmitter with one of its items, along
 * with logging settings such as mode, start and finish times, sample time, interval and graph
 * mode, plus per-chart visibility. Each element's Index is kept equal to its list position by
 * Reindex, and both the sorted insert and the visibility load depend on that. Save and Append
 * write a Txms/Txm/Items/Item/Vars/Var tree to XML. Load and Open walk the same tree, resolve each
 * Txm through GetTransmitter against a shared WSD9Transmitters collection, and rebuild elements
 * from the items and variables that match. Only Load also reads the optional flat extension nodes
 * and the chart visibilities, and it does so after the elements exist. Property setters mark the
 * list changed, and the Changed getter also reflects changes on elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace TelsaVan
{
    /// <summary>
    /// WSD9 ItemList Object Class
    /// </summary>
    public class WSD9ItemList : List<WSD9ItemListElement>
    {
        #region Enum --------------------------------------------------------------- 
        /// <summary>
        /// Data logger mode of item list.
        /// </summary>
        public enum DataLoggerModeEnum
        {
            /// <summary>
            /// Save writes Mode as the member's integer value and Load casts that integer back, so
            /// member order is part of the file format.
            /// </summary>
            FreeRun,
            FromStartToFinish,
            FromStartForInterval,
        } // enum DataLoggerModeEnum  

        /// <summary>
        /// Graph mode of item list.
        /// </summary>
        public enum GraphModeEnum
        {
            /// <summary>
            /// GraphMode is stored as an integer in the same way as Mode, so the order of these
            /// members also matters to saved files.
            /// </summary>
            SingleGraph,
            DualGraph,
            DataView,
            Count,
        } // enum GraphMode    
        #endregion -----------------------------------------------------------------

        #region Member Variables --------------------------------------------------
        /// <summary>
        /// Parent reference, passed unchanged to every list built from this one in Clone and
        /// SortByMasstrackType.
        /// </summary>
        protected object mParent;
        /// <summary>
        /// Path used by the parameterless Save and Load; it is replaced only after a file save or
        /// load succeeds.
        /// </summary>
        protected string mFileName = string.Empty;
        /// <summary>
        /// Sticky changed flag. Every property setter sets it, and the Changed getter sets it when
        /// any element reports a change; only the Changed setter clears it.
        /// </summary>
        protected bool mChanged;
        /// <summary>
        /// Exception from the last file-based Save or Load, or null after a successful one; the
        /// XmlDocument overloads never touch it.
        /// </summary>
        protected Exception mError;

        /// <summary>
        /// Defaults to FreeRun, the first enum member.
        /// </summary>
        protected DataLoggerModeEnum mMode;
        /// <summary>
        /// StartAt and FinishAt start at the OA date value -1, the same value Load assigns when
        /// their extension nodes are missing.
        /// </summary>
        protected DateTime mStartAt = DateTime.FromOADate(-1);
        protected DateTime mFinishAt = DateTime.FromOADate(-1);
        /// <summary>
        /// One-second default; Load also falls back to one second when the SampleTime node is
        /// absent.
        /// </summary>
        protected TimeSpan mSampleTime = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Starts at 3600 seconds here. Load assigns one second instead when the Interval node is
        /// missing, so a loaded list without that node holds a different interval than a new list.
        /// </summary>
        protected TimeSpan mInterval = TimeSpan.FromSeconds(3600);
        protected bool mAppendSamples;
        protected bool mAutoStart;
        protected GraphModeEnum mGraphMode;

        protected string mTitle = string.Empty;
        /// <summary>
        /// A new list's note holds its creation time formatted with the current culture; Save
        /// writes the note back trimmed.
        /// </summary>
        protected string mNote = DateTime.Now.ToString();

        // Optional Hierarchical Attributes
        protected const string HKEY_ROOTELEMENT = "ItemList";

        /// <summary>
        /// Attribute names on the root node; the same Title name is reused on Txm nodes through
        /// HKEY_TXMTITLE.
        /// </summary>
        protected const string HKEY_ITEMLIST_TITLE = "Title";
        protected const string HKEY_ITEMLIST_NOTE = "Note";
        protected const string HKEY_ITEMLIST = "ItemList";
        /// <summary>
        /// Element names of the nested tree, from the outside in: Txms, one Txm per transmitter,
        /// Items, one Item per element, Vars, and one Var per stored variable.
        /// </summary>
        protected const string HKEY_TXMS = "Txms";
        protected const string HKEY_TXM = "Txm";
        protected const string HKEY_TXMID = "ID";
        protected const string HKEY_TXMTYPE = "Type";
        protected const string HKEY_TXMTITLE = "Title";
        protected const string HKEY_ITEMS = "Items";
        protected const string HKEY_ITEM = "Item";
        protected const string HKEY_ITEMID = "ID";
        protected const string HKEY_VARS = "Vars";
        protected const string HKEY_VAR = "Var";
        /// <summary>
        /// Var nodes carry their variable ID in an attribute named Var, not ID, and both writing
        /// and reading go through this constant.
        /// </summary>
        protected const string HKEY_VARID = "Var";
        protected const string HKEY_VARVALUE = "Value";
        protected const string HKEY_VARUNIT = "Unit";
        protected const string HKEY_VARDECIMALS = "Decimals";

        // Optional Flat Attributes
        protected const string HKEY_FILENAME = "FileName";
        /// <summary>
        /// Each name here is a child node of the root whose single Value attribute holds the
        /// setting. GetExtensionValue reads these nodes, and Save writes them only when
        /// saveExtensions is true.
        /// </summary>
        protected const string HKEY_MODE = "Mode";
        protected const string HKEY_STARTAT = "StartAt";
        protected const string HKEY_FINISHAT = "FinishAt";
        protected const string HKEY_SAMPLETIME = "SampleTime";
        protected const string HKEY_INTERVAL = "Interval";
        protected const string HKEY_APPENDSAMPLES = "AppendSamples";
        protected const string HKEY_AUTOSTART = "AutoStart";
        protected const string HKEY_GRAPHMODE = "GraphMode";
        /// <summary>
        /// Y1Visible and Y2Visible are only read here, never written; when present,
        /// GetChartVisibility prefers them over the VisibilityChart lists.
        /// </summary>
        protected const string HKEY_Y1VISIBLE = "Y1Visible";
        protected const string HKEY_Y2VISIBLE = "Y2Visible";
        protected const string HKEY_VISIBILITY = "Visibility";
        protected const string HKEY_VISIBILITY_CHART1 = "VisibilityChart1";
        protected const string HKEY_VISIBILITY_CHART2 = "VisibilityChart2";
        protected const string HKEY_VALUE = "Value";
        #endregion -----------------------------------------------------------------

        #region Constructors/Destructors ------------------------------------------
        /// <summary>
        /// Concstructor.
        /// </summary>
        /// <param name="Parent"></param>
        public WSD9ItemList(object Parent)
        {
            // The parent is stored as given, and the list starts empty with the field defaults
            // above.
            mParent = Parent;
        } // WSD9ItemList
        #endregion ----------------------------------------------------------------

        #region Object Methods ----------------------------------------------------
        /// <summary>
        /// Returns a deep-copy of this item list.
        /// </summary>
        /// <returns></returns>
        public WSD9ItemList Clone()
        {
            // The copy shares the same parent, but each element goes through its own Clone, so the
            // two lists hold distinct element objects.
            WSD9ItemList il = new WSD9ItemList(mParent);
            foreach (WSD9ItemListElement ile in this)
            {
                il.Add(ile.Clone());
            }

            il.AppendSamples = this.AppendSamples;
            il.AutoStart = this.AutoStart;
            // The Changed setter also pushes the flag down to every element, so it has to run
            // after the loop that fills the copy with cloned elements.
            il.Changed = this.Changed;
            // DefaultTransmitter is copied as a reference, so both lists point at the same
            // transmitter object.
            il.DefaultTransmitter = this.DefaultTransmitter;
            il.FileName = this.FileName;
            il.FinishAt = this.FinishAt;
            il.GraphMode = this.GraphMode;
            il.Interval = this.Interval;
            il.Mode = this.Mode;
            il.Note = this.Note;
            il.SampleTime = this.SampleTime;
            il.StartAt = this.StartAt;
            il.Title = this.Title;
            return il;
        } // 

        /// <summary>
        /// Add specified ItemListElement to the end.
        /// </summary>
        /// <param name="element"></param>
        public void AddItem(WSD9ItemListElement element)
        {
            // Reindex runs after every append so each element's Index equals its position.
            this.Add(element);
            this.Reindex();
        } // AddItem

        /// <summary>
        /// Add specified ItemListElement at proper position.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="sorted"></param>
        public void AddItem(WSD9ItemListElement element, bool sorted)
        {
            // Requests that are not sorted go straight to the plain append.
            if (!sorted)
            {
                this.AddItem(element);
            }
            else
            {
                if (this.Count > 0)
                {
                    bool flag = false;
                    foreach (WSD9ItemListElement ile in this)
                    {
                        // Finds the first element with a larger ItemID and inserts the new one in
                        // front of it, at that element's Index. Example: with IDs 3, 7, 9, a new
                        // ID 5 stops at 7 (Index 1), giving 3, 5, 7, 9. An ID equal to an existing
                        // one lands after it.
                        if (element.Item.ItemID < ile.Item.ItemID)
                        {
                            // Insert changes the list while it is being enumerated, so the break
                            // below must stay, or the next step of the loop would throw a
                            // collection-modified exception.
                            this.Insert(ile.Index, element);
                            flag = true;
                            break;
                        }
                    }

                    // No element with a larger ID was found, so the new element goes at the end.
                    if (!flag)
                    {
                        this.AddItem(element);
                    }
                }
                else
                {
                    this.AddItem(element);
                }
            }

            // Needed after Insert, which shifts later elements without updating their Index; on
            // the append paths it repeats what AddItem already did.
            this.Reindex();
        } // AddItem

        /// <summary>
        /// Update index property of all items.
        /// </summary>
        public void Reindex()
        {
            // Sorted insert and the visibility load both address elements by Index, so this must
            // run after any change to the order.
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Index = i;
            }
        } // Reindex

        /// <summary>
        /// Remove specified item from ItemList.
        /// </summary>
        /// <param name="ElementIndex"></param>
        /// <returns></returns>
        public bool RemoveItem(int ElementIndex)
        {
            try
            {
                // An index outside 0..Count-1 makes the indexer throw, and the catch turns that
                // into a false result instead of an exception.
                WSD9ItemListElement ile = this[ElementIndex];
                this.Remove(ile);
                // Renumbers the remaining elements so their Index again matches their position.
                this.Reindex();
                return true;
            }
            catch
            {
                return false;
            }
        } // RemoveItem

        /// <summary>
        /// Fill list with all transmitters included in item list.
        /// </summary>
        /// <returns></returns>
        public List<IWSD9Transmitter> GetTransmitters()
        {
            List<IWSD9Transmitter> list = new List<IWSD9Transmitter>();
            // Builds the distinct transmitters in order of first appearance; the first element's
            // transmitter is taken without comparison.
            foreach (WSD9ItemListElement element in this)
            {
                if (list.Count == 0)
                {
                    list.Add(element.Transmitter);
                }
                else
                {
                    bool bCreatNew = true;
                    foreach (IWSD9Transmitter t in list)
                    {
                        // Two transmitters count as the same when runtime type, Index and
                        // ComAddress all match, so separate objects describing one device collapse
                        // to one entry. Example: two elements whose transmitters are distinct
                        // objects of the same type, with Index 2 and the same address, yield a
                        // single entry.
                        if (t.GetType() == element.Transmitter.GetType() && t.Index == element.Transmitter.Index && t.ComAddress == element.Transmitter.ComAddress)
                        {
                            bCreatNew = false;
                            break;
                        }
                    }

                    if (bCreatNew)
                    {
                        list.Add(element.Transmitter);
                    }
                }
            }

            return list;
        } //

        /// <summary>
        /// Returns transmitter with given transmitter ID from given list.
        /// If ID doesn't match and createNew is true, creates a new transmitter with specified ID.
        /// </summary>
        /// <param name="transmitters"></param>
        /// <param name="txmTypeName"></param>
        /// <param name="txmID"></param>
        /// <param name="createNew"></param>
        /// <param name="txmTitle"></param>
        /// <returns></returns>
        public IWSD9Transmitter GetTransmitter(WSD9Transmitters transmitters, string txmTypeName, int txmID, bool createNew, string txmTitle)
        {
            // Without a collection there is nothing to search or add to, so the result is null
            // even when createNew is set.
            if (transmitters == null)
            {
                return null;
            }

            // First choice is the transmitter with this ID, accepted only when its type name
            // matches case-insensitively; it is returned without setting BelongsToItemList.
            IWSD9Transmitter result = transmitters.GetTransmitter(txmID);
            if (result != null && result.TxmTypeName.Equals(txmTypeName, StringComparison.CurrentCultureIgnoreCase))
            {
                return result;
            }

            // Second choice is the first transmitter of the same type that no item list has
            // claimed; it is then marked as claimed so a later Txm node of the same type skips it.
            // Load and Open clear every claim before their loops, so a claim lasts for one load.
            result = null;
            foreach (IWSD9Transmitter t in transmitters)
            {
                if (t.TxmTypeName.Equals(txmTypeName, StringComparison.CurrentCultureIgnoreCase) && !t.BelongsToItemList)
                {
                    result = t;
                    result.BelongsToItemList = true;
                    break;
                }
            }

            // Last choice, only when createNew is true: a new instance of that type is created,
            // loaded, wired to the collection's ComServer, given the first valid communication
            // address, claimed and added.
            if (createNew && result == null)
            {
                try
                {
                    // If CreateInstance throws, result stays null. An exception after that point
                    // leaves result set to the new instance, which is then returned without having
                    // been added to the collection.
                    result = transmitters.CreateInstance(txmTypeName);
                    result.Load();
                    // The new Index equals the collection's count before the Add below; for
                    // example, with 4 transmitters present it gets Index 4.
                    result.Index = transmitters.Count;
                    result.ComServer = transmitters.ComServer;
                    result.ComAddress = transmitters.GetFirstValidCommunicationAddress(result);
                    result.BelongsToItemList = true;
                    if (!string.IsNullOrEmpty(txmTitle))
                    {
                        result.Title = txmTitle;
                    }

                    transmitters.Add(result);
                }
                catch
                {
                }
            }

            return result;
        } //

        /// <summary>
        /// Clear the keeped statistics from all item elements.
        /// </summary>
        public void ClearStatistics()
        {
            // Clears only each element's Statistics; the elements and the list settings are kept.
            foreach (WSD9ItemListElement ile in this)
            {
                ile.Statistics.Clear();
            }
        } // ClearStatistics

        /// <summary>
        /// Returns the first element with this item ID whose transmitter has the same runtime type
        /// as the one given. The transmitter instance, Index and address are not compared, so with
        /// two transmitters of one type the earlier element in list order wins. Returns null when
        /// nothing matches.
        /// </summary>
        public WSD9ItemListElement GetElement(int itemID, IWSD9Transmitter transmitter)
        {
            WSD9ItemListElement element = null;

            var elements = this.Where(e => e.Item.ItemID == itemID && e.Transmitter.GetType() == transmitter.GetType());
            if (elements != null)
            {
                var list = elements.ToList();
                if (list.Count > 0)
                {
                    element = list[0];
                }
            }

            return element;
        } // GetElement

        /// <summary>
        /// True when no element has Dirty equal to false, that is, when every element is dirty; an
        /// empty list also yields true.
        /// </summary>
        public bool IsDirty()
        {
            var elements = this.Where(element => element.Dirty == false);
            return (elements.ToList().Count == 0);
        }

        /// <summary>
        /// True only when every element is Hidden on both charts; an empty list yields true.
        /// </summary>
        public bool IsAllHidden()
        {
            var elements = this.Where(element => element.VisibilityChart1 != WSD9ItemListElement.VisibilityEnum.Hidden || element.VisibilityChart2 != WSD9ItemListElement.VisibilityEnum.Hidden);
            return (elements.ToList().Count == 0);
        } // IsAllHidden

        /// <summary>
        /// Checks only VisibilityChart1 and is true for an empty list.
        /// </summary>
        public bool IsAllHiddenY1()
        {
            var elements = this.Where(element => element.VisibilityChart1 != WSD9ItemListElement.VisibilityEnum.Hidden);
            return (elements.ToList().Count == 0);
        } // IsAllHiddenY1

        /// <summary>
        /// Checks only VisibilityChart2 and is true for an empty list.
        /// </summary>
        public bool IsAllHiddenY2()
        {
            var elements = this.Where(element => element.VisibilityChart2 != WSD9ItemListElement.VisibilityEnum.Hidden);
            return (elements.ToList().Count == 0);
        } // IsAllHiddenY2

        /// <summary>
        /// Save item list file back to the disk, returns ture on success.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Uses the stored file name. If that name is empty, XmlDocument.Save throws, and the
            // overload below reports false with the exception in Error.
            return this.Save(this.mFileName);
        } // Save

        /// <summary>
        /// Save item list file to the disk with specified new name, returns ture on success.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Save(string fileName)
        {
            bool result = false;
            try
            {
                // The file form passes saveExtensions as false, so the file holds only the title,
                // the note and the transmitter/item tree. Mode, times and visibilities reach XML
                // only through Save(xmlDoc, true).
                XmlDocument xmlDoc = WSD9Xml.CreateXmlDocument("ItemList");
                result = this.Save(xmlDoc, false);
                if (result)
                {
                    // The name and the cleared Changed flag are updated only after the write to
                    // disk succeeds, so a failed save keeps the list marked as changed.
                    xmlDoc.Save(fileName);
                    this.mFileName = fileName;
                    this.Changed = false;
                }

                // Reached on every path that does not throw, including when building the tree
                // returned false, so Error is null in that case too.
                mError = null;
            }
            catch (Exception e)
            {
                mError = e;
                result = false;
            }

            return result;
        } // Save

        /// <summary>
        /// Save item list to the given XmlDocument, returns true on success.
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="saveExtensions"></param>
        /// <returns></returns>
        public bool Save(XmlDocument xmlDoc, bool saveExtensions)
        {
            if (xmlDoc == null)
            {
                return false;
            }

            bool result = false;
            // There are three cases for where the list is written. An empty document gets a new
            // ItemList root. A root whose name starts with ItemList (case-insensitive) is written
            // into directly. Any other root has its ItemList child reused after being emptied, or
            // a new child created.
            XmlNode rootNode = xmlDoc.DocumentElement;
            if (rootNode == null)
            {
                rootNode = xmlDoc.CreateElement("ItemList");
                xmlDoc.AppendChild(rootNode);
            }
            else if (!rootNode.Name.StartsWith("ItemList", StringComparison.CurrentCultureIgnoreCase))
            {
                rootNode = WSD9Xml.GetNode(rootNode, HKEY_ROOTELEMENT);
                if (rootNode == null)
                {
                    rootNode = WSD9Xml.CreateNode(xmlDoc.DocumentElement, HKEY_ROOTELEMENT);
                }
                else
                {
                    // RemoveAll drops the earlier child nodes and attributes, so repeated saves
                    // into one host document do not pile up Txm trees.
                    rootNode.RemoveAll();
                }
            }

            if (rootNode == null)
            {
                return result;
            }

            // Title and Note are written trimmed.
            WSD9Xml.CreateAttribute(rootNode, HKEY_ITEMLIST_TITLE, this.Title.Trim());
            WSD9Xml.CreateAttribute(rootNode, HKEY_ITEMLIST_NOTE, this.Note.Trim());

            XmlNode txmsNode = WSD9Xml.CreateNode(rootNode, HKEY_TXMS);
            XmlNode parentNode = null;
            XmlNode itemsNode = null;
            XmlNode varsNode = null;
            XmlNode varNode = null;
            // Local collection used only to remember which transmitter objects already have a Txm
            // node in this save; it is separate from the application's collection.
            WSD9Transmitters transmitters = new WSD9Transmitters();
            bool createTxmNode = false;
            foreach (WSD9ItemListElement element in this)
            {
                createTxmNode = true;

                foreach (IWSD9Transmitter t in transmitters)
                {
                    // Transmitters are matched by reference rather than by type or address, so two
                    // distinct objects for one device get two Txm nodes.
                    if (t == element.Transmitter)
                    {
                        createTxmNode = false;
                        // Builds an XPath such as Txm[@ID="2"] to find the node written earlier
                        // for this transmitter, then its Items child. This keeps all items of one
                        // transmitter under a single Txm even when the list interleaves
                        // transmitters.
                        string str = string.Format("{0}[@ID=\"{1}\"]", HKEY_TXM, t.Index);
                        parentNode = WSD9Xml.GetNode(txmsNode, str);
                        if (parentNode != null)
                        {
                            itemsNode = WSD9Xml.GetNode(parentNode, HKEY_ITEMS);
                        }

                        break;
                    }
                }

                if (createTxmNode)
                {
                    // This is the first element for this transmitter, so its Txm node is created
                    // with ID, type and title, plus an empty Items child.
                    parentNode = WSD9Xml.CreateNode(txmsNode, HKEY_TXM);
                    WSD9Xml.CreateAttribute(parentNode, HKEY_TXMID, element.Transmitter.Index.ToString());
                    WSD9Xml.CreateAttribute(parentNode, HKEY_TXMTYPE, element.Transmitter.TxmTypeName);
                    WSD9Xml.CreateAttribute(parentNode, HKEY_TXMTITLE, element.Transmitter.Title);
                    itemsNode = WSD9Xml.CreateNode(parentNode, HKEY_ITEMS);
                    transmitters.Add(element.Transmitter);
                }

                // itemsNode carries over between iterations, so it relies on one of the two
                // branches above having pointed it at the right Items node.
                XmlNode itemNode = WSD9Xml.CreateNode(itemsNode, HKEY_ITEM);
                WSD9Xml.CreateAttribute(itemNode, HKEY_ITEMID, element.Item.ItemID.ToString());
                varsNode = WSD9Xml.CreateNode(itemNode, HKEY_VARS);
                foreach (WSD9Variable v in element.Item.Variables)
                {
                    // Variable filter: an item with exactly one variable writes it whatever its
                    // ID, while an item with several skips VarID 0. Example: variables with IDs 0,
                    // 1 and 2 produce Var nodes for 1 and 2 only.
                    bool flag = false;
                    if (element.Item.Variables.Count == 1)
                    {
                        flag = false;
                    }
                    else if (v.VarID == 0)
                    {
                        flag = true;
                    }

                    if (!flag)
                    {
                        varNode = WSD9Xml.CreateNode(varsNode, HKEY_VAR);
                        WSD9Xml.CreateAttribute(varNode, HKEY_VARID, v.VarID.ToString());
                        // A null value is written as an empty Value attribute, so every Var node
                        // carries the same four attributes.
                        if (v.Value != null)
                        {
                            WSD9Xml.CreateAttribute(varNode, HKEY_VARVALUE, v.Value.ToString());
                        }
                        else
                        {
                            WSD9Xml.CreateAttribute(varNode, HKEY_VARVALUE, string.Empty);
                        }

                        WSD9Xml.CreateAttribute(varNode, HKEY_VARUNIT, v.Unit.ToString());
                        WSD9Xml.CreateAttribute(varNode, HKEY_VARDECIMALS, v.Decimals.ToString());
                    }
                }
            }

            if (saveExtensions)
            {
                // Each setting becomes its own child node with a Value attribute. Enums are
                // written as integers, dates as OA date numbers, spans as total seconds and flags
                // through lsCBoolToInt, all formatted by ToString in the current culture.
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_FILENAME), HKEY_VALUE, this.FileName);
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_MODE), HKEY_VALUE, ((int)this.Mode).ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_STARTAT), HKEY_VALUE, this.StartAt.ToOADate().ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_FINISHAT), HKEY_VALUE, this.FinishAt.ToOADate().ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_SAMPLETIME), HKEY_VALUE, this.SampleTime.TotalSeconds.ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_INTERVAL), HKEY_VALUE, this.Interval.TotalSeconds.ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_APPENDSAMPLES), HKEY_VALUE, WSD9Utility.lsCBoolToInt(this.AppendSamples).ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_AUTOSTART), HKEY_VALUE, WSD9Utility.lsCBoolToInt(this.AutoStart).ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_GRAPHMODE), HKEY_VALUE, ((int)this.GraphMode).ToString());

                // Visibilities are joined with '|' in list order, one integer per element, so
                // position i in the string belongs to the element with Index i. Example: chart 1
                // values 0, 2 and 1 on three elements give "0|2|1"; an empty list gives an empty
                // Value.
                StringBuilder chart1Visibilities = new StringBuilder();
                StringBuilder chart2Visibilities = new StringBuilder();
                foreach (WSD9ItemListElement itemListElement in this)
                {
                    // The length check keeps the separator off the first entry.
                    if (chart1Visibilities.Length == 0)
                    {
                        chart1Visibilities.AppendFormat("{0:D}", (int)itemListElement.VisibilityChart1);
                    }
                    else
                    {
                        chart1Visibilities.AppendFormat("|{0:D}", (int)itemListElement.VisibilityChart1);
                    }

                    if (chart2Visibilities.Length == 0)
                    {
                        chart2Visibilities.AppendFormat("{0:D}", (int)itemListElement.VisibilityChart2);
                    }
                    else
                    {
                        chart2Visibilities.AppendFormat("|{0:D}", (int)itemListElement.VisibilityChart2);
                    }
                }

                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_VISIBILITY_CHART1), HKEY_VALUE, chart1Visibilities.ToString());
                WSD9Xml.CreateAttribute(WSD9Xml.CreateNode(rootNode, HKEY_VISIBILITY_CHART2), HKEY_VALUE, chart2Visibilities.ToString());
            }

            result = true;
            return result;
        } // Save

        /// <summary>
        /// Writes the same Txms tree as Save, but always under a node obtained through CreateNode
        /// on the document element. It never clears or reuses an existing node and writes no
        /// extension nodes. Returns true whenever xmlDoc is not null.
        /// </summary>
        public bool Append(XmlDocument xmlDoc)
        {
            if (xmlDoc == null)
            {
                return false;
            }

            XmlNode rootNode = WSD9Xml.CreateNode(xmlDoc.DocumentElement, HKEY_ROOTELEMENT);

            WSD9Xml.CreateAttribute(rootNode, HKEY_ITEMLIST_TITLE, this.Title.Trim());
            WSD9Xml.CreateAttribute(rootNode, HKEY_ITEMLIST_NOTE, this.Note.Trim());

            XmlNode txmsNode = WSD9Xml.CreateNode(rootNode, HKEY_TXMS);
            XmlNode parentNode = null;
            XmlNode itemsNode = null;
            XmlNode varsNode = null;
            XmlNode varNode = null;
            WSD9Transmitters transmitters = new WSD9Transmitters();
            bool createTxmNode = false;
            foreach (WSD9ItemListElement element in this)
            {
                createTxmNode = true;

                foreach (IWSD9Transmitter t in transmitters)
                {
                    if (t == element.Transmitter)
                    {
                        createTxmNode = false;
                        string str = string.Format("{0}[@ID=\"{1}\"]", HKEY_TXM, t.Index);
                        parentNode = WSD9Xml.GetNode(txmsNode, str);
                        if (parentNode != null)
                        {
                            itemsNode = WSD9Xml.GetNode(parentNode, HKEY_ITEMS);
                        }

                        break;
                    }
                }

                if (createTxmNode)
                {
                    // Unlike Save, no Title attribute is written on the Txm node here.
                    parentNode = WSD9Xml.CreateNode(txmsNode, HKEY_TXM);
                    WSD9Xml.CreateAttribute(parentNode, HKEY_TXMID, element.Transmitter.Index.ToString());
                    WSD9Xml.CreateAttribute(parentNode, HKEY_TXMTYPE, element.Transmitter.TxmTypeName);
                    itemsNode = WSD9Xml.CreateNode(parentNode, HKEY_ITEMS);
                    transmitters.Add(element.Transmitter);
                }

                XmlNode itemNode = WSD9Xml.CreateNode(itemsNode, HKEY_ITEM);
                WSD9Xml.CreateAttribute(itemNode, HKEY_ITEMID, element.Item.ItemID.ToString());
                varsNode = WSD9Xml.CreateNode(itemNode, HKEY_VARS);
                foreach (WSD9Variable v in element.Item.Variables)
                {
                    // Same variable filter as Save: a single variable is always written; otherwise
                    // VarID 0 is skipped.
                    bool flag = false;
                    if (element.Item.Variables.Count == 1)
                    {
                        flag = false;
                    }
                    else if (v.VarID == 0)
                    {
                        flag = true;
                    }

                    if (!flag)
                    {
                        varNode = WSD9Xml.CreateNode(varsNode, HKEY_VAR);
                        WSD9Xml.CreateAttribute(varNode, HKEY_VARID, v.VarID.ToString());
                        if (v.Value != null)
                        {
                            WSD9Xml.CreateAttribute(varNode, HKEY_VARVALUE, v.Value.ToString());
                        }
                        else
                        {
                            WSD9Xml.CreateAttribute(varNode, HKEY_VARVALUE, string.Empty);
                        }

                        WSD9Xml.CreateAttribute(varNode, HKEY_VARUNIT, v.Unit.ToString());
                        WSD9Xml.CreateAttribute(varNode, HKEY_VARDECIMALS, v.Decimals.ToString());
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Load item list file from the disk, returns true on success.
        /// </summary>
        /// <param name="transmitters"></param>
        /// <returns></returns>
        public bool Load(WSD9Transmitters transmitters)
        {
            // Uses the stored file name; any failure ends up in Error through the overload below.
            return this.Load(transmitters, this.mFileName);
        } // Load

        /// <summary>
        /// Load item list file with specified name, returns true on success.
        /// </summary>
        /// <param name="transmitters"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool Load(WSD9Transmitters transmitters, string fileName)
        {
            bool result = false;
            try
            {
                XmlDocument xmlDoc = WSD9Xml.CreateXmlDocument();
                // Any parse or I/O error is caught below and reported as false, with the exception
                // kept in Error.
                xmlDoc.Load(fileName);
                result = this.Load(transmitters, xmlDoc);
                if (result)
                {
                    // The name and clean state are set only when the tree was accepted.
                    this.mFileName = fileName;
                    this.Changed = false;
                }

                mError = null;
            }
            catch (Exception e)
            {
                mError = e;
                result = false;
            }

            return result;
        } // Load

        /// <summary>
        /// Load item list from given XmlDocument, returns ture on success.
        /// </summary>
        /// <param name="transmitters"></param>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public bool Load(WSD9Transmitters transmitters, XmlDocument xmlDoc)
        {
            bool result = false;
            // Both arguments are required. The check returns false before the list is cleared, so
            // existing elements survive a null argument.
            if (xmlDoc == null || transmitters == null)
            {
                return result;
            }

            // The list is emptied before the root is looked up, so a document without an ItemList
            // node leaves the list empty and returns false.
            this.Clear();
            // ItemList is first looked up from the document node itself, then under the document
            // element, which covers both places Save can write it.
            XmlNode rootNode = WSD9Xml.GetNode(xmlDoc, HKEY_ROOTELEMENT);
            if (rootNode == null)
            {
                rootNode = WSD9Xml.GetNode(xmlDoc.DocumentElement, HKEY_ROOTELEMENT);
                if (rootNode == null)
                {
                    return result;
                }
            }

            // Title and Note go through their setters, which mark the list changed; the final
            // Changed assignment clears that again.
            this.Title = WSD9Xml.GetAttributeValue(rootNode, HKEY_ITEMLIST_TITLE);
            this.Note = WSD9Xml.GetAttributeValue(rootNode, HKEY_ITEMLIST_NOTE);

            IWSD9Transmitter txm = null;
            WSD9Item item = null;
            WSD9Variable variable = null;
            // The root's first child is taken as Txms, so Txms must come before any extension
            // node, as Save writes it. A root with no children stops the load with false.
            XmlNode txmsNode = rootNode.ChildNodes[0];
            if (txmsNode == null)
            {
                return result;
            }

            XmlNode itemsNode = null;
            XmlNode itemNode = null;
            bool loadTxmNode = false;
            bool loadItemNode = false;
            bool loadItem = false;

            // Clearing every claim lets GetTransmitter hand out each unclaimed transmitter of a
            // type once during this load.
            transmitters.ClearBelongsToItemList();

            string str;
            foreach (XmlNode node in txmsNode.ChildNodes)
            {
                loadTxmNode = false;

                int txmID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node, HKEY_TXMID));
                string txmTypeName = WSD9Xml.GetAttributeValue(node, HKEY_TXMTYPE);
                string txmTitle = WSD9Xml.GetAttributeValue(node, HKEY_TXMTITLE, string.Empty);
                // createNew is true, so a Txm node whose type has no free transmitter causes a new
                // transmitter to be created and added to the shared collection.
                txm = this.GetTransmitter(transmitters, txmTypeName, txmID, true, txmTitle);

                // This type check is case-sensitive, while GetTransmitter matches
                // case-insensitively. A transmitter whose type name differs only in letter case is
                // therefore skipped together with its items.
                if (txm != null && txm.TxmTypeName == txmTypeName)
                {
                    // Items is expected as the first child of each Txm, and Vars as the first
                    // child of each Item below it.
                    itemsNode = node.ChildNodes[0];
                    if (itemsNode != null)
                    {
                        loadTxmNode = true;
                    }
                }

                if (loadTxmNode)
                {
                    loadItemNode = false;

                    foreach (XmlNode itemNode2 in itemsNode.ChildNodes)
                    {
                        loadItemNode = false;

                        int itemID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(itemNode2, HKEY_ITEMID));
                        // Items are looked up on the transmitter by ID; an ID the transmitter does
                        // not have skips that Item node.
                        item = txm.Items.GetItem(itemID);

                        if (item != null)
                        {
                            itemNode = itemNode2.ChildNodes[0];
                            if (itemNode != null)
                            {
                                loadItemNode = true;
                            }
                        }

                        loadItem = false;

                        if (loadItemNode)
                        {
                            foreach (XmlNode node2 in itemNode.ChildNodes)
                            {
                                // Each Var updates the matching variable of the transmitter's item
                                // in place: unit and decimals here, and the value through
                                // GetItemValue.
                                int varID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node2, HKEY_VARID));

                                variable = item.Variables.GetVariable(varID);
                                if (variable != null)
                                {
                                    variable.Unit = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node2, HKEY_VARUNIT));
                                    variable.Decimals = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node2, HKEY_VARDECIMALS));

                                    this.GetItemValue(variable, node2);

                                    loadItem = true;
                                }
                            }
                        }

                        // An element is created only when at least one Var matched, so an Item
                        // node with no known variables adds nothing.
                        if (loadItem)
                        {
                            // Clears the item's change flag after its variables were set from the
                            // file.
                            item.Changed = false;

                            WSD9ItemListElement ile = new WSD9ItemListElement(this);
                            ile.Transmitter = txm;
                            ile.Item = item;
                            ile.BackupMode = WSD9ItemListElement.BackupModes.Unknown;
                            ile.Changed = false;
                            // Elements are added through the unsorted AddItem, so file order
                            // becomes list order and each Index matches its position in the
                            // visibility strings read below.
                            this.AddItem(ile);
                        }
                    }
                }
            }

            // Optional Attributes
            str = string.Empty;
            this.FileName = this.GetExtensionValue(rootNode, HKEY_FILENAME, HKEY_VALUE);
            // Mode and GraphMode are read as integers and cast straight to their enum types.
            this.Mode = (DataLoggerModeEnum)WSD9Utility.lsCInt(this.GetExtensionValue(rootNode, HKEY_MODE, HKEY_VALUE));
            str = this.GetExtensionValue(rootNode, HKEY_STARTAT, HKEY_VALUE);
            // An empty string means the node or its attribute is absent, and the default value is
            // assigned instead; the other time values follow the same pattern.
            if (str != string.Empty)
            {
                this.StartAt = DateTime.FromOADate(WSD9Utility.lsCDbl(str));
            }
            else
            {
                this.StartAt = DateTime.FromOADate(-1);
            }

            str = this.GetExtensionValue(rootNode, HKEY_FINISHAT, HKEY_VALUE);
            if (str != string.Empty)
            {
                this.FinishAt = DateTime.FromOADate(WSD9Utility.lsCDbl(str));
            }
            else
            {
                this.FinishAt = DateTime.FromOADate(-1);
            }

            str = this.GetExtensionValue(rootNode, HKEY_SAMPLETIME, HKEY_VALUE);
            if (str != string.Empty)
            {
                this.SampleTime = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(str));
            }
            else
            {
                this.SampleTime = TimeSpan.FromSeconds(1);
            }

            str = this.GetExtensionValue(rootNode, HKEY_INTERVAL, HKEY_VALUE);
            if (str != string.Empty)
            {
                this.Interval = TimeSpan.FromSeconds(WSD9Utility.lsCDbl(str));
            }
            else
            {
                this.Interval = TimeSpan.FromSeconds(1);
            }

            this.AppendSamples = WSD9Utility.lsCBool(this.GetExtensionValue(rootNode, HKEY_APPENDSAMPLES, HKEY_VALUE));
            this.AutoStart = WSD9Utility.lsCBool(this.GetExtensionValue(rootNode, HKEY_AUTOSTART, HKEY_VALUE));
            this.GraphMode = (GraphModeEnum)WSD9Utility.lsCInt(this.GetExtensionValue(rootNode, HKEY_GRAPHMODE, HKEY_VALUE));

            string s = this.GetExtensionValue(rootNode, HKEY_Y1VISIBLE, HKEY_VALUE);
            if (!string.IsNullOrEmpty(s))
            {
                string[] visibilities = s.Split('|');
            }

            // Visibility is applied by each element's Index, so it must be read after all elements
            // have been added; chart 1 is read first, then chart 2.
            this.GetChartVisibility(rootNode, 0);
            this.GetChartVisibility(rootNode, 1);

            // The setters above marked the list changed; this clears the flag on the list and on
            // every element.
            this.Changed = false;

            result = true;
            return result;
        } // Load

        /// <summary>
        /// Applies one chart's visibility to all elements: graphIndex 0 uses
        /// Y1Visible/VisibilityChart1, and 1 uses Y2Visible/VisibilityChart2. Returns true when the
        /// boolean list was used and false when the integer list was.
        /// </summary>
        private bool GetChartVisibility(XmlNode parentNode, int graphIndex)
        {
            bool result = false;
            string attributeY = HKEY_Y1VISIBLE;
            string attributeV = HKEY_VISIBILITY_CHART1;
            if (graphIndex == 1)
            {
                attributeY = HKEY_Y2VISIBLE;
                attributeV = HKEY_VISIBILITY_CHART2;
            }

            // The boolean form takes precedence when present.
            string s = this.GetExtensionValue(parentNode, attributeY, HKEY_VALUE);
            if (string.IsNullOrEmpty(s))
            {
                string s2 = this.GetExtensionValue(parentNode, attributeV, HKEY_VALUE);
                // With no VisibilityChart node, s2 is empty and Split yields a single empty entry,
                // which is applied to the element at Index 0 only.
                string[] splitted = s2.Split('|');

                foreach (WSD9ItemListElement ile in this)
                {
                    // Elements whose Index is past the end of the list keep their current
                    // visibility. Example: "1|0" over three elements sets elements 0 and 1 and
                    // leaves element 2 alone.
                    if (ile.Index < splitted.Length)
                    {
                        // The number is cast straight to VisibilityEnum, matching the integers
                        // Save writes.
                        WSD9ItemListElement.VisibilityEnum v = (WSD9ItemListElement.VisibilityEnum)WSD9Utility.lsCInt(splitted[ile.Index]);

                        if (graphIndex == 0)
                        {
                            ile.VisibilityChart1 = v;
                        }
                        else
                        {
                            ile.VisibilityChart2 = v;
                        }
                    }
                }
                result = false;
            }
            else
            {
                // Boolean list: a true entry maps to ShowOnY1 and a false one to Hidden on the
                // chosen chart.
                string[] y1Visibilities = s.Split('|');
                foreach (WSD9ItemListElement ile in this)
                {
                    if (ile.Index < y1Visibilities.Length)
                    {
                        bool v = WSD9Utility.lsCBool(y1Visibilities[ile.Index]);
                        if (graphIndex == 0)
                        {
                            if (v)
                            {
                                ile.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                            }
                            else
                            {
                                ile.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                            }
                        }
                        else
                        {
                            if (v)
                            {
                                ile.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.ShowOnY1;
                            }
                            else
                            {
                                ile.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                            }
                        }
                    }
                    else
                    {
                        // Unlike the integer form, elements beyond the end of the list are set to
                        // Hidden; a two-entry list over three elements hides the third.
                        if (graphIndex == 0)
                        {
                            ile.VisibilityChart1 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        }
                        else
                        {
                            ile.VisibilityChart2 = WSD9ItemListElement.VisibilityEnum.Hidden;
                        }
                    }
                }
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Reads the named attribute from the named child of parent. Returns an empty string when
        /// the child is missing, so callers test for empty rather than null.
        /// </summary>
        private string GetExtensionValue(XmlNode parent, string attributeName, string valueName)
        {
            string str = string.Empty;
            XmlNode node = WSD9Xml.GetNode(parent, attributeName);
            if (node != null)
            {
                str = WSD9Xml.GetAttributeValue(node, valueName);
            }

            return str;
        }

        /// <summary>
        /// Open item list from given XmlDocument, returns ture on success.
        /// </summary>
        /// <param name="transmitters"></param>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        public bool Open(WSD9Transmitters transmitters, XmlDocument xmlDoc)
        {
            // Works like Load but reads no title, note, extension settings or chart visibility,
            // and does not reset the Changed flags of the list, its elements or the items.
            bool result = false;
            if (xmlDoc == null || transmitters == null)
            {
                return result;
            }

            this.Clear();
            // The ItemList node is looked up only under the document element, not from the
            // document node as Load also does.
            XmlNode rootNode = WSD9Xml.GetNode(xmlDoc.DocumentElement, HKEY_ROOTELEMENT);
            if (rootNode == null)
            {
                return result;
            }

            IWSD9Transmitter txm = null;
            WSD9Item item = null;
            WSD9Variable variable = null;
            XmlNode txmsNode = rootNode.ChildNodes[0];
            if (txmsNode == null)
            {
                return result;
            }

            XmlNode itemsNode = null;
            XmlNode itemNode = null;
            bool loadTxmNode = false;
            bool loadItemNode = false;
            bool loadItem = false;

            transmitters.ClearBelongsToItemList();

            foreach (XmlNode node in txmsNode.ChildNodes)
            {
                loadTxmNode = false;

                int txmID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node, HKEY_TXMID));
                string txmTypeName = WSD9Xml.GetAttributeValue(node, HKEY_TXMTYPE);
                string txmTitle = WSD9Xml.GetAttributeValue(node, HKEY_TXMTITLE, string.Empty);
                // Resolves transmitters the same way as Load, including creating missing ones in
                // the shared collection.
                txm = this.GetTransmitter(transmitters, txmTypeName, txmID, true, txmTitle);

                if (txm != null && txm.TxmTypeName == txmTypeName)
                {
                    itemsNode = node.ChildNodes[0];
                    if (itemsNode != null)
                    {
                        loadTxmNode = true;
                    }
                }

                if (loadTxmNode)
                {
                    loadItemNode = false;

                    foreach (XmlNode node2 in itemsNode.ChildNodes)
                    {
                        loadItemNode = false;

                        int itemID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node2, HKEY_ITEMID));
                        item = txm.Items.GetItem(itemID);

                        if (item != null)
                        {
                            itemNode = node2.ChildNodes[0];
                            if (itemNode != null)
                            {
                                loadItemNode = true;
                            }
                        }

                        loadItem = false;

                        if (loadItemNode)
                        {
                            foreach (XmlNode node3 in itemNode.ChildNodes)
                            {
                                int varID = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node3, HKEY_VARID));
                                variable = item.Variables.GetVariable(varID);
                                if (variable != null)
                                {
                                    variable.Unit = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node3, HKEY_VARUNIT));
                                    variable.Decimals = WSD9Utility.lsCInt(WSD9Xml.GetAttributeValue(node3, HKEY_VARDECIMALS));
                                    GetItemValue(variable, node3);
                                    loadItem = true;
                                }
                            }
                        }

                        if (loadItem)
                        {
                            WSD9ItemListElement ile = new WSD9ItemListElement(this);
                            ile.Transmitter = txm;
                            ile.Item = item;
                            ile.BackupMode = WSD9ItemListElement.BackupModes.Unknown;
                            // Appended unsorted in file order, as in Load.
                            this.AddItem(ile);
                        }
                    }
                }
            }

            result = true;
            return result;
        } // Open

        /// <summary>
        /// Parses the Var node's Value attribute according to the variable's data type name; when
        /// the attribute is missing, the variable is left untouched.
        /// </summary>
        private bool GetItemValue(WSD9Variable variable, XmlNode node)
        {
            bool result = false;
            string valueString = string.Empty;
            if (!WSD9Xml.GetAttributeValue(node, HKEY_VALUE, out valueString))
            {
                return result;
            }

            try
            {
                // The data type table is reached four Parent steps up from the variable, and the
                // type name is compared lower-cased and trimmed. Any exception along that chain or
                // during parsing sets the value to null.
                switch (variable.Parent.Parent.Parent.Parent.DataTypes.GetDataType(variable.ItemDataType).TypeName.ToLower().Trim())
                {
                    case "byte":

                        variable.Value = (object)WSD9Utility.lsCByte(valueString);
                        break;
                    case "uint":
                        variable.Value = (ushort)WSD9Utility.lsCUint(valueString);
                        break;
                    case "ulong":
                        variable.Value = WSD9Utility.lsCULong(valueString);
                        break;
                    case "float":
                        variable.Value = WSD9Utility.lsCFloat(valueString);
                        break;
                    case "string":
                        variable.Value = valueString;
                        break;
                    // Type names not listed here leave the variable with a null value.
                    default:
                        variable.Value = null;
                        break;
                }
            }
            catch
            {
                variable.Value = null;
            }
            return result;
        }

        /// <summary>
        /// Returns a new list with the same parent: Constant-type elements first, then
        /// Variable-type elements, each group in its original order. The same element objects end
        /// up in both lists. Their Index values are not renumbered, so they still describe
        /// positions in this list, and elements of any other type are left out.
        /// </summary>
        public WSD9ItemList SortByMasstrackType()
        {
            WSD9ItemList output = new WSD9ItemList(Parent);

            var constElements = this.Where(element => element.Item.MasstrackType == WSD9Item.MasstrackTypeEnum.Constant);
            if (constElements != null)
            {
                List<WSD9ItemListElement> constElementList = constElements.ToList();
                if (constElementList.Count > 0)
                {
                    output.AddRange(constElementList);
                }
            }

            var flowElements = this.Where(element => element.Item.MasstrackType == WSD9Item.MasstrackTypeEnum.Variable);
            if (flowElements != null)
            {
                List<WSD9ItemListElement> flowElementList = flowElements.ToList();
                if (flowElementList.Count > 0)
                {
                    output.AddRange(flowElementList);
                }
            }

            return output;
        } // SortByMasstrackType
        #endregion ----------------------------------------------------------------

        #region Public Properties -------------------------------------------------
        /// <summary>
        /// Returns the parent object.
        /// </summary>
        public object Parent
        {
            get
            {
                return mParent;
            }
        } // Parent

        /// <summary>
        /// Item list file name get/set.
        /// </summary>
        public string FileName
        {
            get
            {
                return mFileName;
            } // Get

            // This setter, like every other setter in the class, marks the list changed even when
            // the value is the same.
            set
            {
                mChanged = true;
                mFileName = value;
            } // Set
        } // FileName

        /// <summary>
        /// Returns true if previously modified or saved.
        /// </summary>
        public bool Changed
        {
            get
            {
                // Once true, mChanged stays true until the setter clears it; a clean list is
                // promoted by the first element found with Changed set.
                if (!mChanged)
                {
                    foreach (WSD9ItemListElement element in this)
                    {
                        if (element.Changed)
                        {
                            mChanged = true;
                            break;
                        }
                    }
                }
                return mChanged;
            } // get

            set
            {
                // Setting the flag also writes it to every element, so clearing it marks each
                // element clean too.
                mChanged = value;
                foreach (WSD9ItemListElement element in this)
                {
                    element.Changed = mChanged;
                }
            } // set
        } // Changed

        /// <summary>
        /// Returns the last error if existed.
        /// </summary>
        public Exception Error
        {
            get
            {
                return mError;
            }
        } // Error

        /// <summary>
        /// Data logging mode.
        /// </summary>
        public DataLoggerModeEnum Mode
        {
            get
            {
                return mMode;
            } // Get

            set
            {
                mChanged = true;
                mMode = value;
            } // Set
        } // Mode

        /// <summary>
        /// Starting time of data logging.
        /// </summary>
        public DateTime StartAt
        {
            get
            {
                return mStartAt;
            } // Get

            set
            {
                mChanged = true;
                mStartAt = value;
            } // Set
        } // StartAt

        /// <summary>
        /// End time of data logging.
        /// </summary>
        public DateTime FinishAt
        {
            get
            {
                return mFinishAt;
            } // Get

            set
            {
                mChanged = true;
                mFinishAt = value;
            } // Set
        } // FinishAt

        /// <summary>
        /// Time interval between consecutive samples.
        /// </summary>
        public TimeSpan SampleTime
        {
            get
            {
                return mSampleTime;
            } // Get

            set
            {
                mChanged = true;
                mSampleTime = value;
            } // Set
        } // SampleTime

        /// <summary>
        /// Wait time between 2 start of data logging.
        /// </summary>
        public TimeSpan Interval
        {
            get
            {
                return mInterval;
            } // Get

            set
            {
                mChanged = true;
                mInterval = value;
            } // Set
        } // Interval

        /// <summary>
        /// Append sampled data to log file.
        /// </summary>
        public bool AppendSamples
        {
            get
            {
                return mAppendSamples;
            } // Get

            set
            {
                mChanged = true;
                mAppendSamples = value;
            } // Set
        } // AppendSamples

        /// <summary>
        /// Automatically start logging data on application startup.
        /// </summary>
        public bool AutoStart
        {
            get
            {
                return mAutoStart;
            } // Get

            set
            {
                mChanged = true;
                mAutoStart = value;
            } // Set
        } // AutoStart
        /// <summary>
        /// Graph mode of item list.
        /// </summary>
        public GraphModeEnum GraphMode
        {
            get
            {
                return mGraphMode;
            } // Get

            set
            {
                mChanged = true;
                mGraphMode = value;
            } // Set
        } // GraphMode

        /// <summary>
        /// Item list title get/set.
        /// </summary>
        public string Title
        {
            get
            {
                return mTitle;
            } // Get

            set
            {
                mChanged = true;
                mTitle = value;
            } // Set
        } // Title

        /// <summary>
        /// Item list note get/set.
        /// </summary>
        public string Note
        {
            get
            {
                return mNote;
            } // Get

            set
            {
                mChanged = true;
                mNote = value;
            } // Set
        } // Note

        /// <summary>
        /// Not written to or read from XML; among the methods here only Clone copies it.
        /// </summary>
        public IWSD9Transmitter DefaultTransmitter { get; set; }
        /// <summary>
        /// True for an empty list, or when every element's transmitter has the same Index as the
        /// first element's; types and addresses are not compared.
        /// </summary>
        public bool SingleTransmitter
        {
            get
            {
                bool result = true;

                if (this.Count > 0)
                {
                    int txmIndex = this[0].Transmitter.Index;
                    
                    if (this.Where(itemListElement => itemListElement.Transmitter.Index != txmIndex).ToList().Count > 0)
                        result = false;
                }

                return result;
            }
        }
        #endregion ----------------------------------------------------------------
    } // class WSD9ItemList
} // namespace TelsaVan
