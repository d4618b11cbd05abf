/*
 * Keeps the protocols a transmitter offers and which one is active, and announces each new
 * selection through the OnProtcolChanged event.
 */
using System;
using System.Collections.Generic;

namespace TelsaVan
{
    public class WSD9Protocols : List<IWSD9Protocol>
    {
        private IWSD9Transmitter mParent = null;
        private IWSD9Protocol mActive = null;

        public WSD9Protocols(IWSD9Transmitter parent)
        {
            mParent = parent;
        }

        public IWSD9Protocol GetProtocol(int protocolIndex)
        {
            // The non-short-circuit & evaluates both tests. Out-of-range indexes return null.
            if ((protocolIndex >= 0) & (protocolIndex < this.Count))
            {
                return this[protocolIndex];
            }

            return null;
        }

        public IWSD9Protocol Active 
        { 
            get 
            {
                // When nothing has been chosen, the first protocol becomes active on the first
                // read. This lazy pick does not raise the event.
                if ((mActive == null) && (this.Count > 0))
                {
                    mActive = this[0];
                }
                return mActive; 
            } 
            // Raises the event on every assignment, including null or the protocol already active.
            set 
            { 
                mActive = value;
                if (OnProtcolChanged != null)
                {
                    OnProtcolChanged(this, new WSD9ProtocolsEventArgs(mActive));
                }
            } 
        }
        public IWSD9Transmitter Parent { get { return mParent; } }

        public class WSD9ProtocolsEventArgs : EventArgs
        {
            public WSD9ProtocolsEventArgs()
            {
                // DateStamp records local time when the args are created.
                DateStamp = DateTime.Now;
                NewProtcol = null;
            }

            public WSD9ProtocolsEventArgs(IWSD9Protocol protocol)
            {
                DateStamp = DateTime.Now;
                NewProtcol = protocol;
            }

            public DateTime DateStamp { get; set; }
            public IWSD9Protocol NewProtcol { get; set; }
        }
        public delegate void OnProtocolChangedEventHandler(object Sender, WSD9ProtocolsEventArgs args);
        public event OnProtocolChangedEventHandler OnProtcolChanged;



    }
}
