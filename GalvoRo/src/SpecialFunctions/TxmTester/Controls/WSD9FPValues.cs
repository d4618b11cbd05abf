/*
 * Keeps a fixed set of measurement slots that share one dimension, unit and decimals, plus three
 * summary values (Average, Range, StdDev) computed over the slots that are not dirty.
 * GetStatistics feeds the clean values into a WSD9Statistics and writes the results back through
 * the summaries' setters. Save and Load write or read the slots and summaries as children of one
 * named results node, and ChangeUnit retargets every slot to a variable's unit. Only the
 * constructor creates the summaries, and only when count is at least 1; GetStatistics, Save and
 * Load use them without a null check.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TelsaVan;

namespace GalvoRo.SpecialFunctions.TxmTester.Controls
{
    /// <summary>
    /// List of WSD9FPValue items
    /// </summary>
    public class WSD9FPValues : List<WSD9FPValue>
    {
        #region Constants
        /// <summary>
        /// Child element names under the results node; Load matches them case-sensitively.
        /// </summary>
        private const string XKEY_Value = "Value";
        private const string XKEY_Average = "Average";
        private const string XKEY_Range = "Range";
        private const string XKEY_StdDev = "StdDev";
        #endregion

        #region Properties

        public WSD9Statistics Statistics { get; set; }
        public WSD9FPValue Average { get; set; }
        public WSD9FPValue Range { get; set; }
        public WSD9FPValue StdDev { get; set; }
        public int CurrentIndex{ get; set; }
        /// <summary>
        /// Null when CurrentIndex is outside the list, including the -1 set by the constructor and
        /// by GetStatistics.
        /// </summary>
        public WSD9FPValue Current 
        { 
            get 
            { 
                if (CurrentIndex >= 0 && CurrentIndex < Count)
                    return this[CurrentIndex];
                return null; 
            }
        }

        #endregion

        /// <summary>
        /// Constructor specifying count, dimension, unit, and decimals
        /// </summary>
        /// <param name="count"></param>
        public WSD9FPValues(
            int count, 
            IWSD9Transmitter transmitter,
            int dimension, 
            int unit, 
            int decimals)
        {
            Clear();
            Statistics = new WSD9Statistics();
            for (int cx = 0; cx < count; cx++)
            {
                WSD9FPValue value = new WSD9FPValue(transmitter, dimension, unit, decimals);
                // Index equals the slot's position because it is read before Add; for example, the
                // third slot gets 2.
                value.Index = Count;
                Add(value);
                value = null;
                if (cx == 0)
                {
                    // Created once, on the first iteration, so with count 0 they stay null.
                    Average = new WSD9FPValue(transmitter, dimension, unit, decimals);
                    Range = new WSD9FPValue(transmitter, dimension, unit, decimals);
                    StdDev = new WSD9FPValue(transmitter, dimension, unit, decimals);
                }
            }
            CurrentIndex = -1;
        }

        #region Public 

        public WSD9Statistics GetStatistics()
        {
            CurrentIndex = -1;
            // A fresh WSD9Statistics is built on each call and returned; the Statistics property
            // is not updated.
            WSD9Statistics statistics = new WSD9Statistics();
            foreach (WSD9FPValue value in this)
            {
                // Dirty values (never measured) are left out of average, range and deviation.
                if (!value.Dirty) statistics.Add(value.Value);
            }
            statistics.Finish();
            // The summaries go through the Value setter, so they are clamped to their own bounds,
            // marked Changed and no longer dirty.
            Average.Value = statistics.Average;
            Range.Value = statistics.Range;
            StdDev.Value = statistics.StdDev;
            return statistics;
        }
        //==================================================================
        //==================================================================
        public bool Save(XmlNode testNode, string resultsNodeName)
        {
            bool saved = false;
            if (testNode == null || string.IsNullOrEmpty(resultsNodeName))
                return saved;

            // Slots are written first, in list order, followed by the three summary nodes.
            XmlNode valuesNode = WSD9Xml.CreateNode(testNode, resultsNodeName);
            saved = true;
            foreach (WSD9FPValue value in this)
            {
                XmlNode fpNode = WSD9Xml.CreateNode(valuesNode, XKEY_Value);
                saved &= value.Save(fpNode);
            }
            XmlNode avgNode = null;
            avgNode = WSD9Xml.CreateNode(valuesNode, XKEY_Average);
            saved &= Average.Save(avgNode);
            avgNode = WSD9Xml.CreateNode(valuesNode, XKEY_Range);
            saved &= Range.Save(avgNode);
            avgNode = WSD9Xml.CreateNode(valuesNode, XKEY_StdDev);
            saved &= StdDev.Save(avgNode);
            saved = true;
            return saved;
        }
        //==================================================================
        //==================================================================
        public bool Load(XmlNode testNode, string resultsNodeName, IWSD9Transmitter transmitter)
        {
            bool loaded = false;
            if (testNode == null || string.IsNullOrEmpty(resultsNodeName))
                return loaded;

            // A missing results node returns false and leaves the list as it was.
            XmlNode valuesNode = WSD9Xml.GetNode(testNode, resultsNodeName);
            if (valuesNode == null)
                return loaded;

            loaded = true;
            // Only the list is cleared; the summary objects are reused and overwritten in place,
            // keeping any fields absent from the file. The values are in base units: they are shown
            // in the list's unit (the current one), not in the unit saved with them.
            int unit = Count > 0 ? this[0].Unit : -1;
            Clear();
            foreach (XmlNode fpNode in valuesNode)
            {
                if (fpNode.Name.Equals(XKEY_Value, StringComparison.CurrentCulture))
                {
                    WSD9FPValue value = new WSD9FPValue(transmitter);
                    loaded &= value.Load(fpNode, transmitter);
                    // The file's unit is replaced by the captured one only when the list had slots
                    // before; with an empty list, the file's unit stands.
                    if (unit >= 0) value.Unit = unit;
                    // Once any child fails, loaded stays false, so that Value node and every later
                    // one are dropped, while the summaries still load.
                    if (loaded)
                        Add(value);
                }
                else if (fpNode.Name.Equals(XKEY_Average, StringComparison.CurrentCulture))
                {
                    loaded &= Average.Load(fpNode, transmitter);
                }
                else if (fpNode.Name.Equals(XKEY_Range, StringComparison.CurrentCulture))
                {
                    loaded &= Range.Load(fpNode, transmitter);
                }
                else if (fpNode.Name.Equals(XKEY_StdDev, StringComparison.CurrentCulture))
                {
                    loaded &= StdDev.Load(fpNode, transmitter);
                }
            }
            return loaded;
        }
        //==================================================================
        //==================================================================
        public bool ChangeUnit(WSD9Item item, int variableID = 0)
        {
            bool changed = false;
            try
            {
                foreach (WSD9FPValue value in this)
                {
                    // Each slot's ChangeUnit catches its own exceptions, so a failing slot is
                    // skipped silently and this method still returns true. The summary values keep
                    // their old unit.
                    value.ChangeUnit(item, variableID);
                }
                changed = true;
            }
            catch
            {
                changed = false;
            }
            return changed;
        }
        #endregion
    }
}
