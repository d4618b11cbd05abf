using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace BrivaNo
{
    public partial class EVLENO9FormAutoCalibrator : TelsaVan.ChildRibbonForm
    {
        /// <summary>
        /// Count is last, so its value equals the number of real columns; new columns must go
        /// before it to keep indices contiguous.
        /// </summary>
        public enum ColIDMeasurements { ID = 0, State, DateTime, Type, MeterZero, FlowFactor, SetPoint, FlowRate, FlowRatePercentage, Value, ReferenceValue, ErrorValue, ErrorIcon, Phase, PhaseCorrection, Selected, Duration, Note, Count };
        private enum MoveEnum { MoveUp = 0, MoveDown };
        /// <summary>
        /// Incerement is spelled this way; renaming it changes every reference.
        /// </summary>
        private enum ResolutionEnum { Incerement = 0, Decrement };
    }
}
