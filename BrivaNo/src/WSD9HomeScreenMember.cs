/*
 * Resolves one home-screen slot of a transmitter through two asynchronous reads. First it reads
 * the slot's selector item, whose ID is 700 plus the member index. The selector's value picks an
 * element of the selector's list, and that element's title gives the ID of the display item, which
 * is read next. CreatingMember stays true while this chain is pending and is cleared wherever it
 * stops. The completed display read raises OnUpdated, and Update repeats only that second read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVan;
using SolsaVio;
using System.Windows.Forms;


namespace BrivaNo
{
    public class WSD9HomeScreenMember
    {
        #region Properties and Events

        public WSD9Item SelectorItem { get; set; }
        public WSD9Item DisplayItem { get; set; }
        public IWSD9Transmitter Transmitter { get; private set; }
        public int MemberIndex { get; private set; }
        public int DisplayItemID { get; private set; }
        public bool CreatingMember { get; set; }
        /// <summary>
        /// Null until a selector read has resolved a display item; otherwise the display item's
        /// BaseValue.
        /// </summary>
        public Object Value
        {
            get
            {
                Object value = null;

                if (DisplayItem != null)
                {
                    value = DisplayItem.BaseValue;
                }
                return value;
            }
        }
        public string ModbusUnit { get; set; }

        public delegate void OnUpdatedEventHandler(Object sender, WSD9HomeScreenMemberEventArgs e);
        public event OnUpdatedEventHandler OnUpdated;

        public class WSD9HomeScreenMemberEventArgs : EventArgs
        {
            public WSD9HomeScreenMemberEventArgs(WSD9HomeScreenMember homeScreenMember)
            {
                HomeScreenMember = homeScreenMember;
            }
            public WSD9HomeScreenMember HomeScreenMember { get; private set; }
        }

        #endregion


        #region Construction

        /// <summary>
        /// The read chain starts at once, so a new member is usually still pending;
        /// WSD9HomeScreenMembers waits on CreatingMember before using it.
        /// </summary>
        public WSD9HomeScreenMember(IWSD9Transmitter transmitter, int memberIndex)
        {
            CreatingMember = true;
            Transmitter = transmitter;
            MemberIndex = memberIndex;

            CreateMember();
        }

        /// <summary>
        /// Returns false, with CreatingMember cleared, when there is no transmitter or selector
        /// item, or when the read did not start; for member index 3 the selector is item 703.
        /// </summary>
        public bool CreateMember()
        {
            bool initiated = false;

            if (Transmitter == null)
            {
                CreatingMember = false;
                return initiated;
            }

            CreatingMember = true;

            SelectorItem = Transmitter.Items.GetItem(700 + MemberIndex);
            if (SelectorItem == null)
            {
                CreatingMember = false;
                return initiated;
            }

            ModbusUnit = "?";
            // Returns whether the read was started; once started, CreatingMember stays true until a
            // completion callback clears it.
            initiated = Transmitter.ReadTxm(SelectorItem, OnSelectorItemReadComplete);
            if (!initiated)
                CreatingMember = false;

            return initiated;
        }


        #endregion


        #region Private Methods

        /// <summary>
        /// Starts the display read only after a successful selector read that resolved a display
        /// item; a failed read drops the previous display item, so Value and Update then see none.
        /// </summary>
        private void OnSelectorItemReadComplete(Object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                WSD9Item item = GetDisplayItem(e);

                if (item != null)
                {
                    if (!Transmitter.ReadTxm(DisplayItem, OnDisplayItemReadComplete))
                        CreatingMember = false;
                }
                else
                {
                    CreatingMember = false;
                }
            }
            else
            {
                CreatingMember = false;
                DisplayItem = null;
                DisplayItemID = -1;
            }
        }

        /// <summary>
        /// Runs for reads started here and by Update, whatever the result, and clears
        /// CreatingMember before handlers run.
        /// </summary>
        private void OnDisplayItemReadComplete(Object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            CreatingMember = false;

            if (OnUpdated != null)
            {
                WSD9HomeScreenMemberEventArgs eventArgs = new WSD9HomeScreenMemberEventArgs(this);
                OnUpdated(this, eventArgs);
            }
        }

        /// <summary>
        /// Resets DisplayItem and DisplayItemID to null and -1 first, so every unresolved case
        /// returns null. The selector value from WSD9Utility.lsCByte indexes the list named by the
        /// selector's first variable; with five elements only 0 to 4 pass. The element's title,
        /// parsed as a number, is the item ID looked up.
        /// </summary>
        private WSD9Item GetDisplayItem(WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            DisplayItem = null;

            int element = WSD9Utility.lsCByte(e.Entry.Item.BaseValue);

            WSD9List list = e.Entry.Transmitter.Lists.GetList(e.Entry.Item.Variables[0].List);

            DisplayItemID = -1;

            if (list != null && element >= 0 && element < list.ListElements.Count)
            {
                WSD9ListElement listElement = list.ListElements.GetElement(element);

                if (listElement != null)
                {
                    DisplayItemID = WSD9Utility.lsCGetNumberInt(listElement.Title);
                    DisplayItem = e.Entry.Transmitter.Items.GetItem(DisplayItemID);
                }
            }

            return DisplayItem;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Returns false before any display item is resolved; otherwise returns whether the reread
        /// started.
        /// </summary>
        public bool Update()
        {
            bool initiated = false;

            if (Transmitter == null || DisplayItem == null)
                return initiated;

            initiated = Transmitter.ReadTxm(DisplayItem, OnDisplayItemReadComplete);

            return initiated;
        }


        #endregion
    }
}
