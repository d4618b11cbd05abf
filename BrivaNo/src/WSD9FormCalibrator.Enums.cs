using System;
using System.Windows.Forms;

using C1.Win.C1Command;
using C1.Win.C1FlexGrid;
using C1.Win.C1Gauge;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Chart;
using C1.Win.C1Chart.Axis2DProperties;
using C1.Win.C1FlexGrid.Imaging;
using C1.Win.C1Input;
using C1.Win.C1Sizer;

using TelsaVan;

namespace BrivaNo
{ 
    // please notice: to enable the tooltip support for the form, we must not multi-inherit from two classes.
    //                so we cannot use: public class WSD9FormCalibrator : ChildRibbonForm; additionaly: partial class WSD9FormCalibrator : SuperTooltip
    public partial class WSD9FormCalibrator : ChildRibbonForm
    {
        #region data members

        /// <summary>
        /// Column indices of the batch grid; Count is not a column but the number of columns, so
        /// new columns go before it and Count must grow with them.
        /// </summary>
        public enum ColIDfgBatches
        {
            ID = 0,
            State = 1,
            DateTime = 2,
            Type = 3,
            MeterZero = 4,
            FlowFactor = 5,
            SetPoint = 6,
            FlowRate = 7,
            FlowRatePercentage = 8,
            Value = 9,
            ReferenceValue = 10,
            ErrorValue = 11,
            ErrorIcon = 12,
            Duration = 13,
            Note = 14,
            GroupName = 15,
            /// <summary>
            /// Keep Count equal to the last real column index plus one (Note 14, GroupName 15, so
            /// Count 16).
            /// </summary>
            Count = 16,
        };

        /// <summary>
        /// Direction for moving a batch row one position up or down in the list.
        /// </summary>
        private enum MoveEnum
        {
            MoveUp,
            MoveDown
        };

        private enum ResolutionEnum
        { 
            Incerement, Decrement
        };

        #endregion
    } // eof public class WSD9FormCalibrator
} // Eof Namespace BrivaNo
