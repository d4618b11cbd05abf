/*
 * Keeps per-language localization texts for transmitter items, variables, lists and list elements
 * in step with the configuration model, and handles the editor's toolbar, keyboard and tab events.
 * Each Handle* method saves the transmitter's active language, makes every language active in
 * turn, runs a single-language insert or remove helper, counts the languages where that helper
 * succeeded, and then restores the saved language. The helpers find the owning transmitter through
 * the Parent chain and build text keys from the XmlKeyItem or XmlKeyList format strings. Inserted
 * texts are placed before the next entry's first text where one exists, and removals flag the
 * active language as changed. The event handlers route open, save and find actions, and they swap
 * the find text, tooltips and status counts when the user changes tabs.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;
using TelsaVan;
using SolsaVio;
using C1.Win.C1Ribbon;

namespace WSD9ConfigEditor
{
    public partial class Editor : ChildRibbonForm
    {
        /// <summary>
        /// Returns one '|'-separated field of a variable's stored text, picked by the numeric value
        /// of the property enum. A missing, blank or whitespace-only value gives an empty string,
        /// and so does a value with fewer than three fields. For example, a value that splits into
        /// three fields returns field 0 for a property whose int value is 0.
        /// </summary>
        private string GetVariableText(WSD9Item item, WSD9Variable variable, LocalizerProperties property)
        {
            string text = String.Empty;

            // The key combines the item ID and the variable ID, so each variable of each item has
            // its own entry in the items section.
            string name = String.Format(XmlKeyItem, item.ItemID, variable.VarID);

            string value = mTxm.Localizer.Exists(XmlSectionItems, name);
            if (String.IsNullOrWhiteSpace(value))
                return String.Empty;

            string[] properties = value.Split('|');
            if (properties.Length < 3)
                return String.Empty;

            return properties[(int)property];
        }


        /// <summary>
        /// Writes a variable's text into every language and returns how many languages accepted it.
        /// It returns 0 at once if the transmitter, item or variable is null, so InsertVariableText
        /// can rely on a non-null item when called from here.
        /// </summary>
        private int HandleInsertVariableText(IWSD9Transmitter transmitter, WSD9Item item, WSD9Variable variable)
        {
            int count = 0;

            if (transmitter == null || item == null || variable == null)
                return count;

            // Cache the current language
            string lang = transmitter.Localizer.Languages.ActiveLanguageID;

            // The helper takes no language argument, so setting ActiveLanguageID here is what
            // picks the language each pass writes to.
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                if (InsertVariableText(item, variable))
                    count++;
            }

            // Restores the language that was active before the loop, so the caller's language
            // selection is unchanged afterwards.
            transmitter.Localizer.Languages.ActiveLanguageID = lang;

            return count;
        }


        /// <summary>
        /// Creates or overwrites the text entry for one variable in the active language and returns
        /// true once the write is done. It returns false only when the variable, the transmitter or
        /// the item's index cannot be resolved.
        /// </summary>
        private bool InsertVariableText(WSD9Item item, WSD9Variable variable)
        {
            bool res = false;

            string str = String.Empty;
            WSD9Item nextItem = null;
            XmlNode nextItemNode = null;

            if (variable == null)
                return res;

            // The item's grandparent is its transmitter, whose localizer and item list are used
            // for the rest of the method.
            IWSD9Transmitter psd9 = item.Parent.Parent;
            if (psd9 == null)
                return res;

            XmlNode theSec = psd9.Localizer.GetSectionNode(XmlSectionItems);
            // A missing items section is created on demand, so the first variable text written to
            // a language does not fail.
            if (theSec == null)
                theSec = psd9.Localizer.CreateSection(XmlSectionItems, XmlKeyAppSection);

            int index = psd9.Items.GetItemIndex(item.ItemID);
            if (index < 0)
                return res;

            // When a following item exists, the key of its variable 0 text is used as the
            // insertion anchor, so new entries go before the next item's texts and the section
            // stays in item order. For example, an item at index 2 out of 5 anchors on the text of
            // the item at index 3 with variable ID 0. The last item, or a next item with no such
            // text, leaves the anchor null, and the entry is appended.
            if ((index + 1) < psd9.Items.Count)
            {
                nextItem = psd9.Items[index + 1];
                str = String.Format(XmlKeyItem, nextItem.ItemID, 0);
                nextItemNode = psd9.Localizer.GetTextNode(XmlSectionItems, str);
            }
            else
                nextItemNode = null;

            // The stored text is built from the variable's title, help and symbol through
            // XmlKeyFormat.
            string text = String.Format(XmlKeyFormat, variable.Title, variable.Help, variable.Symbol);
            str = String.Format(XmlKeyItem, item.ItemID, variable.VarID);

            XmlNode theNode = mTxm.Localizer.GetTextNode(XmlSectionItems, str);
            // An existing entry is overwritten in place instead of being duplicated, so calling
            // this again only refreshes the text.
            if (theNode == null)
            {
                if (nextItemNode != null)
                    psd9.Localizer.CreateText(theSec, str, text, nextItemNode);
                else
                    psd9.Localizer.CreateText(theSec, str, text);
            }
            else
                theNode.InnerText = text;

            res = true;

            return res;
        }

        /// <summary>
        /// Removes a variable's text from every language and returns the number of languages where
        /// an entry was actually removed.
        /// </summary>
        private int HandleRemoveVaraibleText(IWSD9Transmitter transmitter, WSD9Variable variable)
        {
            int count = 0;

            if (variable == null || transmitter == null)
                return count;

            // Cache the current language
            string lang = transmitter.Localizer.Languages.ActiveLanguageID;
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                if (RemoveVariableText(variable))
                    count++;
            }
            transmitter.Localizer.Languages.ActiveLanguageID = lang;

            return count;
        }

        /// <summary>
        /// Deletes the variable's text node from the active language. It returns false when there
        /// is no owning item, no transmitter, no items section or no entry under the key.
        /// </summary>
        private bool RemoveVariableText(WSD9Variable variable)
        {
            bool res = false;

            string str = String.Empty;

            if (variable == null)
                return res;

            // The variable's grandparent is its item, and the item's grandparent is the
            // transmitter.
            WSD9Item item = variable.Parent.Parent;
            if (item == null)
                return res;

            IWSD9Transmitter psd9 = item.Parent.Parent;
            if (psd9 == null)
                return res;

            XmlNode theSec = psd9.Localizer.GetSectionNode(XmlSectionItems);
            if (theSec == null)
                return res;

            str = String.Format(XmlKeyItem, item.ItemID, variable.VarID);
            XmlNode theNode = psd9.Localizer.GetTextNode(XmlSectionItems, str);
            if (theNode != null)
            {
                // The language is flagged as changed only when RemoveChild actually returned the
                // node.
                res = theSec.RemoveChild(theNode) != null;
                if (res)
                    psd9.Localizer.Languages.ActiveLanguage.Changed = true;
            }

            return res;
        }

        /// <summary>
        /// Returns the whole stored value for one list element, without any '|' splitting. A
        /// missing, blank or whitespace-only value gives an empty string.
        /// </summary>
        private string GetListText(WSD9List list, WSD9ListElement element)
        {
            string res = String.Empty;

            string name = String.Format(XmlKeyList, list.ListID, element.ElementID);

            string value = mTxm.Localizer.Exists(XmlSectionLists, name);
            if (String.IsNullOrWhiteSpace(value))
            {
                res = String.Empty;
                return res;
            }

            res = value;
            return res;
        }

        /// <summary>
        /// Updates only an element text that already exists. When no node is found under the key it
        /// returns false and creates nothing; otherwise it returns the localizer's SetText result.
        /// </summary>
        private bool SaveListText(WSD9List list, WSD9ListElement element, String title)
        {
            bool res = false;

            string name = String.Format(XmlKeyList, list.ListID, element.ElementID);

            XmlNode theTextNode = mTxm.Localizer.GetTextNode(XmlSectionLists, name);
            if (theTextNode == null)
                return res;

            res = mTxm.Localizer.SetText(XmlSectionLists, name, title);

            return res;
        }

        /// <summary>
        /// Writes all element texts of a list into every language and returns the number of
        /// languages where at least one element was written.
        /// </summary>
        private int HandleInsertListText(IWSD9Transmitter transmitter, WSD9List list)
        {
            int count = 0;

            if (list == null || transmitter == null)
                return count;

            // Cache the current language
            string lang = transmitter.Localizer.Languages.ActiveLanguageID;
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                if (InsertListText(list))
                    count++;
            }
            transmitter.Localizer.Languages.ActiveLanguageID = lang;

            return count;
        }

        /// <summary>
        /// Creates or overwrites a text entry for each element of the list in the active language.
        /// It returns true only if the list has at least one element, so an empty list gives false.
        /// </summary>
        private bool InsertListText(WSD9List list)
        {
            bool res = false;

            string str = String.Empty;
            WSD9List nextList = null;
            XmlNode nextListNode = null;

            if (list == null)
                return res;

            IWSD9Transmitter psd9 = list.Parent.Parent;
            if (psd9 == null)
                return res;

            XmlNode theSec = psd9.Localizer.GetSectionNode(XmlSectionLists);
            // A missing lists section is created on demand, with XmlSectionItems passed as the
            // second argument.
            if (theSec == null)
                theSec = psd9.Localizer.CreateSection(XmlSectionLists, XmlSectionItems);

            // ListID is used directly as the position in psd9.Lists, so the anchor lookup below
            // relies on each list's ID matching its index in that collection.
            int index = list.ListID;
            if (index < 0)
                return res;

            // As with items, the following list's element 0 text is used as the anchor, so this
            // list's element texts are inserted before it. With no following list, or no such
            // text, they are appended.
            if ((index + 1) < psd9.Lists.Count)
            {
                nextList = psd9.Lists[index + 1];
                str = String.Format(XmlKeyList, nextList.ListID, 0);
                nextListNode = psd9.Localizer.GetTextNode(XmlSectionLists, str);
            }
            else
                nextListNode = null;

            // Every element shares the same anchor, so elements that are newly created are
            // inserted in the order they are enumerated.
            foreach (WSD9ListElement element in list.ListElements)
            {
                string text = element.Title;
                str = String.Format(XmlKeyList, list.ListID, element.ElementID);

                XmlNode theNode = mTxm.Localizer.GetTextNode(XmlSectionLists, str);
                if (theNode == null)
                {
                    if (nextListNode != null)
                        psd9.Localizer.CreateText(theSec, str, text, nextListNode);
                    else
                        psd9.Localizer.CreateText(theSec, str, text);
                }
                else
                    theNode.InnerText = text;

                res = true;
            }

            return res;
        }

        /// <summary>
        /// Removes a list's element texts from every language. A language is counted only when
        /// RemoveListText removed at least one entry, so a -1 or a 0 result does not add to the
        /// count.
        /// </summary>
        private int HandleRemoveListText(IWSD9Transmitter transmitter, WSD9List list)
        {
            int count = 0;

            if (list == null || transmitter == null)
                return count;

            // Cache the current language
            string lang = transmitter.Localizer.Languages.ActiveLanguageID;
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                if (RemoveListText(list) > 0)
                    count++;
            }
            transmitter.Localizer.Languages.ActiveLanguageID = lang;

            return count;
        }

        /// <summary>
        /// Returns -1 when the list, the transmitter or the lists section is missing. Otherwise it
        /// returns the number of element entries removed, which is 0 when the active language held
        /// none of them.
        /// </summary>
        private int RemoveListText(WSD9List list)
        {
            int count = 0;

            string str = String.Empty;

            if (list == null)
                return -1;

            IWSD9Transmitter psd9 = list.Parent.Parent;
            if (psd9 == null)
                return -1;

            XmlNode theSec = psd9.Localizer.GetSectionNode(XmlSectionLists);
            if (theSec == null)
                return -1;

            foreach (WSD9ListElement element in list.ListElements)
            {
                str = String.Format(XmlKeyList, list.ListID, element.ElementID);
                XmlNode theNode = psd9.Localizer.GetTextNode(XmlSectionLists, str);
                if (theNode != null)
                {
                    if (theSec.RemoveChild(theNode) != null)
                    {
                        psd9.Localizer.Languages.ActiveLanguage.Changed = true;
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Same per-language loop as HandleInsertListText, but it writes a single element. Only the
        /// list and the transmitter are checked for null.
        /// </summary>
        private int HandleInsertListElementText(IWSD9Transmitter transmitter, WSD9List list, WSD9ListElement element)
        {
            int count = 0;

            if (list == null || transmitter == null)
                return count;

            // Cache the current language
            string lang = transmitter.Localizer.Languages.ActiveLanguageID;
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                if (InsertListElementText(list, element))
                    count++;
            }
            transmitter.Localizer.Languages.ActiveLanguageID = lang;

            return count;
        }

        /// <summary>
        /// Same anchoring as InsertListText, but it writes only the given element's title. It
        /// returns true after the write whenever the list and the transmitter resolve and the
        /// ListID is not negative.
        /// </summary>
        private bool InsertListElementText(WSD9List list, WSD9ListElement element)
        {
            bool res = false;

            string str = String.Empty;
            WSD9List nextList = null;
            XmlNode nextListNode = null;

            if (list == null)
                return res;

            IWSD9Transmitter psd9 = list.Parent.Parent;
            if (psd9 == null)
                return res;

            XmlNode theSec = psd9.Localizer.GetSectionNode(XmlSectionLists);
            if (theSec == null)
                theSec = psd9.Localizer.CreateSection(XmlSectionLists, XmlSectionItems);

            int index = list.ListID;
            if (index < 0)
                return res;

            if ((index + 1) < psd9.Lists.Count)
            {
                nextList = psd9.Lists[index + 1];
                str = String.Format(XmlKeyList, nextList.ListID, 0);
                nextListNode = psd9.Localizer.GetTextNode(XmlSectionLists, str);
            }
            else
                nextListNode = null;

            string text = element.Title;
            str = String.Format(XmlKeyList, list.ListID, element.ElementID);

            XmlNode theNode = mTxm.Localizer.GetTextNode(XmlSectionLists, str);
            if (theNode == null)
            {
                if (nextListNode != null)
                    psd9.Localizer.CreateText(theSec, str, text, nextListNode);
                else
                    psd9.Localizer.CreateText(theSec, str, text);
            }
            else
                theNode.InnerText = text;

            res = true;

            return res;
        }

        /// <summary>
        /// Removes one element's text from every language. A language counts only when an entry was
        /// actually removed there.
        /// </summary>
        private int HandleRemoveListElementText(IWSD9Transmitter transmitter, WSD9List list, WSD9ListElement element)
        {
            int count = 0;

            if (list == null || transmitter == null)
                return count;

            // Cache the current language
            string lang = transmitter.Localizer.Languages.ActiveLanguageID;
            foreach (WSD9Language language in transmitter.Localizer.Languages)
            {
                transmitter.Localizer.Languages.ActiveLanguageID = language.ID;
                if (RemoveListElementText(list, element) > 0)
                    count++;
            }
            transmitter.Localizer.Languages.ActiveLanguageID = lang;

            return count;
        }

        /// <summary>
        /// Returns -1 when the list, the transmitter or the lists section is missing, 1 when the
        /// element's entry was removed, and 0 otherwise.
        /// </summary>
        private int RemoveListElementText(WSD9List list, WSD9ListElement element)
        {
            int count = 0;

            string str = String.Empty;

            if (list == null)
                return -1;

            IWSD9Transmitter psd9 = list.Parent.Parent;
            if (psd9 == null)
                return -1;

            XmlNode theSec = psd9.Localizer.GetSectionNode(XmlSectionLists);
            if (theSec == null)
                return -1;

            str = String.Format(XmlKeyList, list.ListID, element.ElementID);
            XmlNode theNode = psd9.Localizer.GetTextNode(XmlSectionLists, str);
            if (theNode != null)
            {
                if (theSec.RemoveChild(theNode) != null)
                {
                    psd9.Localizer.Languages.ActiveLanguage.Changed = true;
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Per-tab find texts, read when the tabs switch so each tab shows its own filter text
        /// again.
        /// </summary>
        private String FindItemFilterString { get; set; }
        private String FindDimensionFilterString { get; set; }
        private String FindListFilterString { get; set; }
        private String FindBaudFilterString { get; set; }

        public Bitmap PropertyImage { get; set; }

        private void openButton_Click(object sender, EventArgs e)
        {
            OpenTxmCfgFile();

            txmDockingTab.Focus();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            SaveTxmCfgFile();
            // The configuration file is saved first, then the localization.
            SaveLocalization(true);

            // Focus goes back to the tab control after the action, so keyboard input returns to
            // the editor content.
            txmDockingTab.Focus();
        }

        private void findButton_Click(object sender, EventArgs e)
        {
            Finder(findTextBox.Text.Trim());

            txmDockingTab.Focus();
        }

        /// <summary>
        /// The filter runs on every text change, so results update as the user types.
        /// </summary>
        private void findTextBox_TextChanged(object sender, EventArgs e)
        {
            Finder(findTextBox.Text.Trim());
        }

        /// <summary>
        /// Ctrl+O and Ctrl+S reuse the button handlers, so the shortcuts behave exactly like the
        /// toolbar buttons. All other keys and combinations are ignored.
        /// </summary>
        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.O:
                        openButton_Click(sender, new EventArgs());
                        break;
                    case Keys.S:
                        saveButton_Click(sender, new EventArgs());
                        break;
                }
            }
        }

        /// <summary>
        /// Tabs 0 to 3 each restore their own saved find text, set the same tooltip on the label,
        /// box and button, and show a count of their collection in the status bar. For example,
        /// switching to tab 2 with five lists formats HkeyTxtListCount with "5". Tab 4 shows the
        /// XML view and clears the status text, while keeping whatever find text was already in the
        /// box.
        /// </summary>
        private void txmDockingTab_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = txmDockingTab.SelectedIndex;

            switch (index)
            {
                case 0:
                    findTextBox.Text = FindItemFilterString;
                    findLabel.ToolTipText = GetText(HkeytslFindItemTTip);
                    findTextBox.ToolTipText = GetText(HkeytslFindItemTTip);
                    findButton.ToolTipText = GetText(HkeytslFindItemTTip);
                    ssStatus.Text = String.Format(GetText(HkeyTxtItemCount), 
                                                   mTxm.Items.Count.ToString());
                    break;
                case 1:
                    findTextBox.Text = FindDimensionFilterString;
                    findLabel.ToolTipText = GetText(HkeytslFindDimensionTTip);
                    findTextBox.ToolTipText = GetText(HkeytslFindDimensionTTip);
                    findButton.ToolTipText = GetText(HkeytslFindDimensionTTip);
                    ssStatus.Text = String.Format(GetText(HkeyTxtDimCount), 
                                                  mTxm.Dimensions.Count.ToString());
                    break;
                case 2:
                    findTextBox.Text = FindListFilterString;
                    findLabel.ToolTipText = GetText(HkeytslFindListTTip);
                    findTextBox.ToolTipText = GetText(HkeytslFindListTTip);
                    findButton.ToolTipText = GetText(HkeytslFindListTTip);
                    ssStatus.Text = String.Format(GetText(HkeyTxtListCount), 
                                                  mTxm.Lists.Count.ToString());
                    break;
                case 3:
                    findTextBox.Text = FindBaudFilterString;
                    findLabel.ToolTipText = GetText(HkeytslFindBaudTTip);
                    findTextBox.ToolTipText = GetText(HkeytslFindBaudTTip);
                    findButton.ToolTipText = GetText(HkeytslFindBaudTTip);
                    ssStatus.Text = String.Format(GetText(HkeyTxtBaudCount), 
                                                  mTxm.BaudRates.Count.ToString());
                    break;
                case 4:
                    ShowXmlView();
                    ssStatus.Text = String.Empty;
                    break;
            }

            // Unlike the find button, this call passes the text untrimmed, so leading or trailing
            // spaces restored from a saved filter reach Finder as they are.
            Finder(findTextBox.Text);

            UpdatePropertyCount();
        }

        private void tssInfo_Click(object sender, EventArgs e)
        {
            // The folder comes from the info button's Tag, cast to string. A null Tag passes
            // through as null, and a Tag of any other type throws InvalidCastException.
            ShowConfigurationFolder((string)infoButton.Tag);
        }

        private void LanguageButton_Click(object sender, EventArgs e)
        {
            // One handler is shared by all language toggle buttons; the clicked button itself is
            // passed on to pick the language.
            ChangeCurrentLanguage((RibbonToggleButton)sender);
        } 

        /// <summary>
        /// Disposes the designer's component container only on explicit disposal, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
