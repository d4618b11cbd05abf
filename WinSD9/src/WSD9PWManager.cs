using System;

using TelsaVan;

namespace WinSD9
{
    /// <summary>
    /// Takes care of a transmitter's password while a job needs a password level: it keeps the
    /// password entered in the transmitter, enters the password of the wanted level, and later
    /// enters the kept one again. Both steps run on the transmitter's asynchronous communication
    /// and report their end through an event.
    /// </summary>
    public class WSD9PWManager
    {
        #region Types

        /// <summary>
        /// The password levels, with the values the transmitter reports in its active password
        /// item (see <see cref="TxmComFunctions.CheckTxmModeEnum"/>).
        /// </summary>
        public enum PasswordLevelEnum
        {
            Level1 = 1,
            Level2 = 2,
            Level3 = 4,
            Level4 = 8,
        }

        public enum StateEnum
        {
            Idle,
            Busy,
            Done,
            Error,
        }

        public class WSD9PWManagerEventArgs : EventArgs
        {
            public WSD9PWManagerEventArgs(StateEnum state)
            {
                State = state;
            }

            public StateEnum State { get; private set; }
        }

        public delegate void OnPasswordSetEventHandler(object sender, WSD9PWManagerEventArgs args);
        public delegate void OnPasswordRestoredEventHandler(object sender, WSD9PWManagerEventArgs args);

        #endregion Types

        #region Fields

        private object mEnteredPassword;
        private bool mPasswordChanged;

        #endregion Fields

        #region Constructor

        public WSD9PWManager(IWSD9Transmitter transmitter, PasswordLevelEnum passwordLevel)
        {
            Transmitter = transmitter;
            PasswordLevel = passwordLevel;
            State = StateEnum.Idle;
        }

        #endregion Constructor

        #region Properties

        public IWSD9Transmitter Transmitter { get; private set; }

        public PasswordLevelEnum PasswordLevel { get; private set; }

        public StateEnum State { get; private set; }

        public event OnPasswordSetEventHandler OnPasswordSet;
        public event OnPasswordRestoredEventHandler OnPasswordRestored;

        #endregion Properties

        #region Set password

        /// <summary>
        /// Keeps the entered password, then enters the password of the wanted level.
        /// OnPasswordSet reports Done or Error when the transmitter has answered.
        /// </summary>
        public bool SetPassword()
        {
            if (Transmitter == null)
                return Finish(true, StateEnum.Error);
            WSD9Item entry = Transmitter.PWLevelItem_1;
            WSD9Item level = GetLevelItem();
            // A transmitter without password items needs no password.
            if (entry == null || level == null)
                return Finish(true, StateEnum.Done);
            State = StateEnum.Busy;
            return Transmitter.ReadTxm(entry, OnEnteredPasswordRead, false);
        }

        private void OnEnteredPasswordRead(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Finish(true, StateEnum.Error);
                return;
            }
            mEnteredPassword = Transmitter.PWLevelItem_1.BaseValue;
            Transmitter.ReadTxm(GetLevelItem(), OnLevelPasswordRead, false);
        }

        private void OnLevelPasswordRead(object sender, WSD9AsyncCom.WSD9AsyncCommEventArgs e)
        {
            if (e.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Finish(true, StateEnum.Error);
                return;
            }
            Transmitter.PWLevelItem_1.BaseValue = GetLevelItem().BaseValue;
            mPasswordChanged = true;
            Transmitter.WriteTxm(Transmitter.PWLevelItem_1, (s, written) => ReadActiveLevel(true, written), false);
        }

        #endregion Set password

        #region Restore password

        /// <summary>
        /// Enters the password that was kept by SetPassword again. OnPasswordRestored reports
        /// Done or Error when the transmitter has answered.
        /// </summary>
        public bool RestorePassword()
        {
            if (!mPasswordChanged || Transmitter == null || Transmitter.PWLevelItem_1 == null)
                return Finish(false, StateEnum.Done);
            State = StateEnum.Busy;
            mPasswordChanged = false;
            Transmitter.PWLevelItem_1.BaseValue = mEnteredPassword;
            return Transmitter.WriteTxm(Transmitter.PWLevelItem_1, (s, written) => ReadActiveLevel(false, written), false);
        }

        #endregion Restore password

        #region Helpers

        /// <summary>
        /// After a password was written, reads the active password item, which tells the level
        /// the transmitter is at now, and then reports the end of setting or restoring.
        /// </summary>
        private void ReadActiveLevel(bool setPassword, WSD9AsyncCom.WSD9AsyncCommEventArgs written)
        {
            if (written.Result != WSD9ComHistoryEntry.ComErrorEnum.Ok)
            {
                Finish(setPassword, StateEnum.Error);
                return;
            }
            WSD9AsyncCom.OnCompleteEventHandler onRead = (sender, e) =>
            {
                if (e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok)
                    Transmitter.UpdatePassword(e.Entry.Item);
                Finish(setPassword, e.Result == WSD9ComHistoryEntry.ComErrorEnum.Ok ? StateEnum.Done : StateEnum.Error);
            };
            if (Transmitter.PasswordItem == null || !Transmitter.ReadTxm(Transmitter.PasswordItem, onRead, false))
                Finish(setPassword, StateEnum.Done);
        }

        /// <summary>
        /// The item that holds the password of the wanted level.
        /// </summary>
        private WSD9Item GetLevelItem()
        {
            switch (PasswordLevel)
            {
                case PasswordLevelEnum.Level1:
                    return Transmitter.PWLevelItem_1;
                case PasswordLevelEnum.Level2:
                    return Transmitter.PWLevelItem_2;
                case PasswordLevelEnum.Level3:
                    return Transmitter.PWLevelItem_3;
                default:
                    return Transmitter.PWLevelItem_4;
            }
        }

        private bool Finish(bool setPassword, StateEnum state)
        {
            State = state;
            WSD9PWManagerEventArgs args = new WSD9PWManagerEventArgs(state);
            if (setPassword)
            {
                if (OnPasswordSet != null)
                    OnPasswordSet(this, args);
            }
            else
            {
                if (OnPasswordRestored != null)
                    OnPasswordRestored(this, args);
            }
            return state != StateEnum.Error;
        }

        #endregion Helpers
    }
}
