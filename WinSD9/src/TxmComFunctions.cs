/*
 * Turns the transmitters' asynchronous read and write calls into blocking ones. AccessItem starts
 * a request with OnAccessComplete as its callback and a Windows Forms timer as a watchdog. It then
 * pumps the message loop until the callback or the timer's tick sets the shared flags.
 * IsPasswordSet and CheckAllTransmitters are built on AccessItem, and the flags being instance
 * fields limits each instance to one access at a time.
 */
using System;
using System.Windows.Forms;
using TelsaVan;

namespace WinSD9
{
    public class TxmComFunctions
    {
        public enum CheckTxmModeEnum
        {
            /// <summary>
            /// The values are single-bit flags. IsPasswordSet receives one cast to int and compares
            /// it for equality, so CheckPasswordLevel_3 matches only a level of 4.
            /// </summary>
            CheckConnectedOnly = 0,
            CheckPasswordLevel_1 = 1,
            CheckPasswordLevel_2 = 2,
            CheckPasswordLevel_3 = 4,
            CheckPasswordLevel_4 = 8,
        }

        public enum ItemAccessModeEnum
        {
            Read,
            Write,
        }

        private Timer mAccessWatchDog;
        private bool mAccessTimeOut;
        private bool mAccessISR;

        private bool mAccessAnswerOK;
        private bool mAccessAnswerReceived;

        public TxmComFunctions()
        {
            mAccessWatchDog = new Timer();
            mAccessWatchDog.Tick += this.OnAccessWatchDog_Timeout;
        }

        ~TxmComFunctions()
        {
            mAccessWatchDog.Tick -= this.OnAccessWatchDog_Timeout;
            mAccessWatchDog = null;
        }

        //---------------------------------CheckAllTransmitters-------------------------------------
        public bool CheckAllTransmitters(WSD9ItemList itemList, CheckTxmModeEnum checkMode)
        {
            IWSD9Transmitter checkedTxm = null;
            bool result = true;
            foreach (var element in itemList)
            {
                // A check runs only when the transmitter differs from the previous item's, so one
                // that reappears after a different transmitter is checked again. An empty list
                // returns true.
                if (checkedTxm == null || checkedTxm != element.Transmitter)
                {
                    checkedTxm = element.Transmitter;
                    // Connected is cleared before the software version is read with a 2000 ms
                    // limit. It reads true afterwards only if it was set again during that access.
                    checkedTxm.Connected = false;
                    if (AccessItem(TxmComFunctions.ItemAccessModeEnum.Read, checkedTxm, checkedTxm.SWVersionItem, 2000))
                    {
                        // A failed connection or password check stops the loop, as a failed read
                        // does, so a later transmitter cannot replace it with a success.
                        result = checkedTxm.Connected;
                        if (result && checkMode != CheckTxmModeEnum.CheckConnectedOnly)
                        {
                            result = IsPasswordSet(checkedTxm, (int)checkMode);
                        }
                        if (!result)
                        {
                            break;
                        }
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        //---------------------IsPasswordSet------------------------------
        public bool IsPasswordSet(IWSD9Transmitter txm, int passwordLevel)
        {
            bool result = false;
            if (txm == null)
            {
                return result;
            }
            var passwordItem = txm.PasswordItem;
            if (passwordItem == null)
            {
                return result;
            }
            if (!this.AccessItem(TxmComFunctions.ItemAccessModeEnum.Read, txm, passwordItem, -1))
            {
                return result;
            }
            txm.UpdatePassword(passwordItem);
            // For example, CheckPasswordLevel_2 passes 2; any other level leaves the result to the
            // password dialog.
            if (txm.PasswordLevel == passwordLevel)
            {
                result = true;
            }
            else
            {
                result = txm.ShowPasswordDialog(txm, passwordItem, WSD9Utility.AccessDeniedEnum.WriteAccessDenied);
            }
            return result;
        }

        public bool AccessItem(TxmComFunctions.ItemAccessModeEnum mode, IWSD9Transmitter transmitter, WSD9Item item, int timeOut)
        {
            bool result = false;
            if (transmitter == null || item == null)
            {
                return result;
            }
            // A negative timeOut takes the limit from item.Wait in seconds, so a Wait of 1.5 gives
            // 1500 ms. The timer needs an interval of at least 1, so a zero limit makes the setter
            // throw.
            if (timeOut < 0)
            {
                mAccessWatchDog.Interval = (int)(item.Wait * 1000.0);
            }
            else
            {
                mAccessWatchDog.Interval = timeOut;
            }
            // The flags are reset before the request so that values from an earlier access,
            // including an answer arriving after its timeout, cannot end this wait.
            mAccessISR = true;
            mAccessTimeOut = false;
            mAccessAnswerOK = false;
            mAccessAnswerReceived = false;
            if (mode == TxmComFunctions.ItemAccessModeEnum.Read)
            {
                transmitter.ReadTxm(item, OnAccessComplete, true);
            }
            else
            {
                transmitter.WriteTxm(item, OnAccessComplete, true);
            }
            // The watchdog ends the wait when no answer comes in time.
            mAccessWatchDog.Start();
            while (mAccessISR)
            {
                // DoEvents lets the tick and the callback run on this thread, but other queued UI
                // events also run during the wait.
                Application.DoEvents();
                if (!mAccessTimeOut)
                {
                    if (mAccessAnswerReceived)
                    {
                        result = mAccessAnswerOK;
                        mAccessISR = false;
                    }
                }
                else
                {
                    result = false;
                    mAccessISR = false;
                }
            }
            mAccessWatchDog.Stop();
            return result;
        }

        /// <summary>
        /// Stopping the timer here makes it fire once per access. If the answer lands in the same
        /// pump pass as the timeout, whichever handler runs last decides the outcome, because each
        /// clears the other's flag.
        /// </summary>
        private void OnAccessWatchDog_Timeout(object sender, EventArgs e)
        {
            this.mAccessWatchDog.Stop();
            mAccessAnswerReceived = false;
            mAccessAnswerOK = false;
            mAccessTimeOut = true;
        }

        private void OnAccessComplete(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            this.mAccessWatchDog.Stop();
            mAccessAnswerReceived = true;
            if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                mAccessAnswerOK = true;
            }
            else
            {
                mAccessAnswerOK = false;
            }
            mAccessTimeOut = false;
        }
    }
}
