/*
 * Event data that carries one transmitter test to handlers; the constructor sets Test, which can
 * be replaced later.
 */
using System;
using TelsaVan;


namespace GalvoRo.SpecialFunctions.TxmTester
{
    public class WSD9TransmitterTestEventArgs : EventArgs
    {
        #region Constructor
        public WSD9TransmitterTestEventArgs(IWSD9TransmitterTest test)
        {
            Test = test;
        }
        #endregion

        #region Properties        
        public IWSD9TransmitterTest Test { get; set; }
        #endregion
    }
}
