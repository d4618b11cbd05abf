/*
 * A ribbon list entry for one recent file shows the file's short name and a remove button.
 * Clicking the entry passes the full path to the load delegate supplied by the owning list, and
 * the remove button asks that same RecentDocumentList to drop the entry by path. A pin toggle
 * holds the pinned state, and its image follows whether it is pressed.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Ribbon;
using BrivaNo.Properties;

namespace BrivaNo
{
    public class RecentDocumentItem : RibbonListItem
    {
        public RecentDocumentItem(string fullFileName, string projectName, bool pinned, RecentDocumentList.LoadDocumentDelegate loadDocument, RecentDocumentList recentDocuments)
        {
            this.FullFileName = fullFileName;
            this.ProjectName = projectName;
            this.RecentDocuments = recentDocuments;
            // Only the name part of the path is displayed, so C:\Data\run1.xml shows as run1.xml;
            // the full path stays in FullFileName for loading and lookups.
            string text = new System.IO.FileInfo(fullFileName).Name;

            Label = new RibbonLabel(text);
            Label.MaxTextWidth = 230;
            Pin = new RibbonToggleButton();
            Pin.AllowSelection = true;
            Pin.Pressed = pinned;
            // Keeps the pin icon in step whenever the toggle changes; the direct call below sets
            // the first icon, because Pressed was assigned before this handler was attached.
            Pin.PressedChanged += new EventHandler((object sender, EventArgs e) =>
            {
                this.SetPinImage();
            });
            this.SetPinImage();

            RemoveButton = new RibbonButton();
            RemoveButton.AllowSelection = true;
            RemoveButton.SmallImage = Resources.RemoveRecentDoc;
            RemoveButton.Text = string.Empty;
            string caption = RecentDocuments.Localizer.GetText(HSecRecentDocuments, HKeyRemoveButtonTTip);
            // The localized tooltip text is a format string whose {0} receives the short file
            // name.
            RemoveButton.ToolTip = string.Format(caption, new object[]
			{
				text
			});
            RemoveButton.Click += new EventHandler(this.RemoveButton_Click);

            base.Items.Add(Label);
            base.Items.Add(RemoveButton);

            this.ToolTip = string.Format("{0} - {1}", projectName, fullFileName);
            base.Click += new EventHandler((object sender, EventArgs e) =>
            {
                loadDocument(this.FullFileName);
            });
        }
        public void SetPinImage()
        {
            Pin.SmallImage = Pin.Pressed ? Resources.Pinned : Resources.Unpinned;
        }
        public bool Pinned
        {
            get { return Pin.Pressed; }
        }

        public RibbonLabel Label { get; private set; }
        public RibbonToggleButton Pin { get; private set; }
        public RibbonButton RemoveButton { get; private set; }
        public string FullFileName { get; set; }
        public string ProjectName { get; set; }
        public RecentDocumentList RecentDocuments { get; private set; }

        #region Constants

        private const string HSecRecentDocuments = "RecentDocuments";
        private const string HKeyRemoveButtonTTip = "RemoveButtonTTip";

        #endregion

        /// <summary>
        /// Removal goes through the owning list by full path; nothing happens when the item was
        /// built without a list.
        /// </summary>
        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (this.RecentDocuments != null)
            {
                this.RecentDocuments.Remove(this.FullFileName);
            }
        }
    }
}
