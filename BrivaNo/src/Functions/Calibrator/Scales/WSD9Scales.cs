/*
 * Keeps the configured scales as a list and stores them in a Scales section of the settings XML
 * document. The constructor loads from that section and, if no scale was loaded, builds two
 * disabled default scales and saves them at once. Save rebuilds the section: it clears it, writes
 * the current index, then has each scale write its own Scale child node. Load reads the index back
 * and recreates each scale from its TypeName attribute. Each scale is constructed with a reference
 * to this collection.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml;
using TelsaVan;

namespace BrivaNo.Functions.Calibrator.Scales
{
    public class WSD9Scales : List<IWSD9Scale>
    {
        #region // Const.

        /// <summary>
        /// Element and attribute names for the settings XML. This class reads or writes only
        /// Scales, CurrentIndex, Scale and TypeName itself; the others are public for use
        /// elsewhere.
        /// </summary>
        public const string XSecScales = "Scales";
        public const string XKeyCurrentIndex = "CurrentIndex";

        public const string XSecScale = "Scale";
        public const string XKeyID = "ID";
        public const string XKeyTypeName = "TypeName";
        public const string XKeyEnabled = "Enabled";
        public const string XKeyName = "Name";

        public const string XKeyPortName = "PortName";
        public const string XKeyBaudRate = "BaudRate";
        public const string XKeyDataBits = "DataBits";
        public const string XKeyParity = "Parity";
        public const string XKeyStopBits = "StopBits";
        public const string XKeyHandshake = "Handshake";

        public const string XKeyMaximum = "Maximum";
        public const string XKeyStopLimit = "StopLimit";
        public const string XKeyStabilityLimit = "StabilityLimit";
        public const string XKeyStabilityRepeat = "StabilityRepeat";
        public const string XKeyUnit = "Unit";
        public const string XKeySameMassCount = "SameMassCount";
        public const string XKeyRepeatMax = "RepeatMax";
        public const string XKeyTolerance = "Tolerance";
        public const string XKeyScaleAddress = "ScaleAddress";
        public const string XKeyFillingFilter = "FillingFilter";
        public const string XKeyDrainingFilter = "DrainingFilter";
        public const string XKeyFilteringMode = "FilteringMode";

        public const string XKeyEnableAutomatedEmptying = "EnableAutomatedEmptying";
        public const string XKeyEmptyingDigitalOut = "EmptyingDigitalOut";
        public const string XKeyEmptyingLevel = "EmptyingLevel";
        public const string XKeyEmptyingTime = "EmptyingTime";

        public const string DefScaleNameCubis = "Sartorius Cubis";
        public const string DefScaleNameIFM9840 = "Interface Model 9840";

        #endregion

        #region // Properties.

        public WSD9Settings Settings { get; set; }
        /// <summary>
        /// Not range-checked when loaded or set, so it may point past the list; CurrentScale covers
        /// that case.
        /// </summary>
        public int CurrentIndex { get; set; }

        /// <summary>
        /// Returns null instead of throwing when the index is out of range; for example, an index
        /// of 2 or -1 with two scales gives null.
        /// </summary>
        public IWSD9Scale CurrentScale
        {
            get
            {
                if (this.CurrentIndex >= 0 && this.CurrentIndex < this.Count)
                {
                    return (this[this.CurrentIndex]);
                }
                return(null);
            }
        }

        public IWSD9Transmitter Transmitter { get; private set; } // Pointer

        public WSD9ScaleComHistory ComHistory { get; private set; }

        #endregion

        #region // Constructor Method.

        public WSD9Scales(WSD9Settings settings, IWSD9Transmitter transmitter)
        {
            this.Settings = settings;
            this.Transmitter = transmitter;
            // Created before Load, so it already exists while scales are being constructed with
            // this collection.
            this.ComHistory = new WSD9ScaleComHistory();
            // The result of Load is ignored. A partial failure still keeps the scales that loaded,
            // and only an empty list falls back to the defaults, which replace whatever the saved
            // section held.
            this.Load();
            if (this.Count == 0)
            {
                this.CreateNewScales();
            }
        }

        #endregion

        #region // Methods.

        /// <summary>
        /// Returns false if there are no settings or the section cannot be created. Otherwise it
        /// returns true only when every scale saves successfully, and an empty list gives true.
        /// </summary>
        public bool Save()
        {
            bool rc = false;
            if (this.Settings != null)
            {
                XmlNode nodeS = WSD9Xml.GetNode(this.Settings.Document.DocumentElement, XSecScales);
                if (nodeS == null)
                {
                    nodeS = WSD9Xml.CreateNode(this.Settings.Document.DocumentElement, XSecScales);
                    if (nodeS == null) return (rc);
                }
                // Drops all old child nodes and attributes so that removed scales do not remain in
                // the document; CurrentIndex is then written again.
                nodeS.RemoveAll()  ;
                WSD9Xml.CreateAttribute(nodeS, XKeyCurrentIndex, this.CurrentIndex.ToString());
                rc = true;
                foreach (IWSD9Scale s in this)
                {
                    XmlNode node1 = WSD9Xml.CreateNode(nodeS, XSecScale);
                    // The AND keeps the result false after any failure, but the loop still saves
                    // the remaining scales.
                    rc &= s.Save(node1);
                    node1 = null;
                }
            }
            return (rc);
        }

        /// <summary>
        /// Adds to the existing list without clearing it first. Returns false when the section is
        /// missing, so the constructor then builds the defaults.
        /// </summary>
        public bool Load()
        {
            bool rc = false;
            if (this.Settings != null)
            {
                XmlNode nodeS = WSD9Xml.GetNode(this.Settings.Document.DocumentElement, XSecScales);
                if (nodeS == null) return (rc);
                // Note that the nodeS must present, else return false.

                string stmp = WSD9Xml.GetAttributeValue(nodeS, XKeyCurrentIndex);
                // An empty or missing attribute leaves CurrentIndex at its previous value, which
                // is 0 in a new instance.
                if (!string.IsNullOrEmpty(stmp)) this.CurrentIndex = WSD9Utility.lsCInt(stmp);

                rc = true;
                // Every child node of the section is checked. A node whose TypeName matches
                // neither scale class creates nothing and leaves rc unchanged.
                foreach (XmlNode node1 in nodeS)
                {
                    string stypeName = WSD9Xml.GetAttributeValue(node1, XKeyTypeName);
                    IWSD9Scale s = null;
                    // Compares against the class name without regard to case, so "wsd9scalecubis"
                    // still creates a Cubis scale.
                    if (stypeName.Equals(typeof(WSD9ScaleCubis).Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        s = new WSD9ScaleCubis(this);
                    }
                    else
                        if (stypeName.Equals(typeof(WSD9ScaleIFM9840).Name, StringComparison.CurrentCultureIgnoreCase))
                        {
                            s = new WSD9ScaleIFM9840(this);
                        }
                    if (s!=null)
                    {
                        bool rcs = s.Load(node1);
                        rc &= rcs;
                        // Once any scale fails to load, rc stays false, but only the failing
                        // scale is skipped; later scales that load correctly are still added.
                        if (rcs) this.Add(s);
                        s = null;
                    }
                }

            }
            return (rc);
        }

        /// <summary>
        /// Replaces the whole list with two disabled defaults that get IDs 0 and 1 from nID++. It
        /// then saves them, ignores the save result, and returns the count, which is 2.
        /// </summary>
        public int CreateNewScales()
        {
            this.Clear();
            int nID = 0;

            // CUBIS.
            WSD9ScaleCubis k1 = new WSD9ScaleCubis(this)
            {
                ID = nID++,
                Enabled = false,
                TypeName = typeof(WSD9ScaleCubis).Name,
                PortName = "COM1",
                Name = DefScaleNameCubis,
                BaudRate = 9600, // (1200-38400)
                DataBits = 8,    // (5-8)
                Parity = Parity.Odd, // (None, Odd, Even, Mark, Space)
                StopBits = StopBits.One, // (One, OnePointFive, Two)
                Handshake = Handshake.None, // (None, RequestToSend, RequestToSendXOnXOff, XOnXOff)
                Maximum = 2.20,
                StopLimit = 0.9,
                SameMassCount = 3,
                RepeatMax = 10,
                Tolerance = 0,
                ScaleAddress = 0,
                Unit = ScaleUnitEnum.UnitGr
            };
            // Added first, so it sits at index 0 and matches a default CurrentIndex of 0.
            this.Add(k1);

            // Interface Model 9840.
            WSD9ScaleIFM9840 k2 = new WSD9ScaleIFM9840(this)
            {
                ID = nID++,
                Enabled = false,
                TypeName = typeof(WSD9ScaleIFM9840).Name,
                Name = DefScaleNameIFM9840,
                PortName = "COM2",
                BaudRate = 19200,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                Handshake = Handshake.None,
                Maximum = 204.118660981584,
                StopLimit = 0.9,
                SameMassCount = 3,
                RepeatMax = 10,
                Tolerance = 0.00045359702440352, // lb
                ScaleAddress = 1,
                Unit = ScaleUnitEnum.UnitLb
            };
            this.Add(k2);

            // Writes the defaults right away, so the next Load finds a section with both scales.
            this.Save();
            return (this.Count);
        }

        public void CloseAllComPorts() // closing all scale com ports.
        {
            // Ports are closed in list order; if one scale's CloseComPort throws, the scales after
            // it are not reached.
            foreach(IWSD9Scale s in this)
            {
                s.CloseComPort();
            }
        }

        #endregion

    }
}
