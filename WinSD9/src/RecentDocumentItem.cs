/*
 * Shows one recent file as a ribbon list entry with a label for the file's name and a remove
 * button, plus a pin toggle whose pressed state Pinned reports. Clicking the entry passes
 * FullFileName to the load delegate supplied by the owning list. The remove button asks that list
 * to drop the entry by the same name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using TelsaVan;

namespace WinSD9
{
    public class RecentDocumentItem : RibbonListItem
    {
        private const string HSecRecentDocuments = "RecentDocuments";
        private const string HKeyRemoveButtonTTip = "RemoveButtonTTip";
        public RecentDocumentItem(string fullFileName, string projectName, bool pinned, RecentDocumentList.LoadDocumentDelegate loadDocument, RecentDocumentList recentDocuments)
        {
            FullFileName = fullFileName;
            ProjectName = projectName;
            RecentDocuments = recentDocuments;
            // FileInfo.Name strips the folder, so C:\Data\plant.xml is labelled plant.xml, while
            // the full path goes into the tooltip.
            var name = new FileInfo(fullFileName).Name;
            Label = new RibbonLabel(name);
            Pin = new RibbonToggleButton();
            ((RibbonButton) Pin).AllowSelection = true;
            Pin.Pressed = pinned;
            Pin.PressedChanged += (e, m) =>
            {
                SetPinImage();
            };
            // Pressed was set before the handler was attached, so the image for the initial state
            // has to be applied here.
            SetPinImage();
            RemoveButton = new RibbonButton();
            RemoveButton.AllowSelection = true;
            ((RibbonItem) RemoveButton).SmallImage = WinSD9.Properties.Resources.RemoveRecentDoc;
            RemoveButton.Text = string.Empty;
            var str = WinSD9Globals.Localizer.GetText(HSecRecentDocuments, HKeyRemoveButtonTTip);
            ((RibbonItem) RemoveButton).ToolTip = string.Format(str, name);
            RemoveButton.Click += RemoveButton_Click;
            ((RibbonItemCollectionBase) Items).Add((RibbonItem) Label);
            ((RibbonItemCollectionBase) Items).Add((RibbonItem) RemoveButton);
            ((RibbonItem) this).ToolTip = string.Format("{0} - {1}", (object) projectName, (object) fullFileName);
            // The handler reads FullFileName when clicked, not at construction, so later changes
            // to the property are honoured.
            Click += (e, m) =>
            {
                loadDocument(FullFileName);
            };
        }
        public void SetPinImage()
        {
            ((RibbonItem) Pin).SmallImage = Pin.Pressed ? WinSD9.Properties.Resources.Pinned : WinSD9.Properties.Resources.Unpinned;
        }
        public bool Pinned
        {
            get
            {
                return Pin.Pressed;
            }
        }
        public RibbonLabel Label { get; private set; }
        public RibbonToggleButton Pin { get; private set; }
        public RibbonButton RemoveButton { get; private set; }
        public string FullFileName { get; set; }
        public string ProjectName { get; set; }
        public RecentDocumentList RecentDocuments { get; private set; }
        /// <summary>
        /// Does nothing when there is no owning list or the name is no longer in it. Removal goes
        /// through the list's IndexOf, which matches by exact full path.
        /// </summary>
        private void RemoveButton_Click(object sender, EventArgs e)
        {
            if (RecentDocuments != null)
                RecentDocuments.Remove(FullFileName);
        }
    }
}
