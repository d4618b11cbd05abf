using System;
using TelsaVan;

namespace BrivaNo.Functions.Calibrator.Scales
{
    /// <summary>
    /// Decides whether a monitored scale factor has settled from collected readings.
    /// </summary>
    public class WSD9ScaleStability
    {

        #region основные функции

        //
        // конструктор
        //
        public WSD9ScaleStability()
        {
            // Clear creates Statistics, so it is never null after construction.
            Clear();
        }

        
        /// <summary>
        /// определение стабильности контролируемого параметра масштаба
        /// </summary>
        public ScaleStabilityStateEnum ProcessResults(int sameMassCount, int repeatMax, double tolerance, ScaleFilteringModes filteringMode)
        {

            // Range and Value are zeroed so that an Executing result with too few readings reports
            // zero.
            Range = 0;
            Value = 0;
            // The cap on readings is tested first. Past repeatMax the result is always Ok or
            // OkButNotStable, never Executing. If repeatMax is below sameMassCount, this branch
            // applies before sameMassCount readings exist.
            if (Statistics.StatisticsY.Samples.Count > repeatMax)
            {

                // параметры стабилизированного масштаба
                Statistics.StatisticsX.Finish(sameMassCount);
                Statistics.StatisticsY.Finish(sameMassCount);
                // сохранять результаты
                Range = Statistics.StatisticsY.Range;
                // The last sample is kept, not a mean.
                Value = Statistics.StatisticsY.GetLastSampleValue();

                double tt;
                // The spread of Y is the default measure; Slope replaces it only in Slope mode.
                tt = Statistics.StatisticsY.Range;

                if (filteringMode == ScaleFilteringModes.Slope)
                {
                    // контролировать наклон
                    tt = Statistics.Slope;
                }

                // при достижении допуска на разброс контролируемого масштаба
                if (Math.Abs(tt) <= Math.Abs(tolerance))
                {
                    State = ScaleStabilityStateEnum.Ok;
                }
                else
                {
                    // если результат вышел за диапазон, для пользователя засчитывается, а для программы - переустанавливается
                    State = ScaleStabilityStateEnum.OkButNotStable;

                }

            }
            else if (Statistics.StatisticsY.Samples.Count >= sameMassCount)
            {


                // параметры стабилизированного масштаба
                Statistics.StatisticsX.Finish(sameMassCount);
                Statistics.StatisticsY.Finish(sameMassCount);
                // сохранять результаты
                Range = Statistics.StatisticsY.Range;
                Value = Statistics.StatisticsY.GetLastSampleValue();

                double tt;

                tt = Statistics.StatisticsY.Range;
                if (filteringMode == ScaleFilteringModes.Slope)
                {
                    // контролировать наклон
                    tt = Statistics.Slope;
                }

                // Both sides are compared as magnitudes, so a negative slope or tolerance counts
                // by size. A slope of -0.003 against a tolerance of 0.005 gives Ok.
                if (Math.Abs(tt) <= Math.Abs(tolerance))
                {
                    State = ScaleStabilityStateEnum.Ok;
                }
                else
                {
                    // продолжить набирать точки
                    State = ScaleStabilityStateEnum.Executing;
                }
            }
            else
            {
                State = ScaleStabilityStateEnum.Executing;
            }

            return State;
        }


        /// <summary>
        /// установка структуры
        /// </summary>
        public void Clear()
        {
            // выключить
            State = ScaleStabilityStateEnum.Idle;
            // сформировать новый объект, чтобы объект сбросился
            Statistics = new WSD9StatisticsXY();
            Value = 0;
            Index = 0;
        }

        #endregion

        #region свойства

        /// <summary>
        /// номер контролируемого масштаба
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// структура для вычисления средней и постоянной составляющей
        /// </summary>
        public WSD9StatisticsXY Statistics { get; set; }

        /// <summary>
        /// вычисленное значение устойчивого масштаба
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// состояние контроллера устойчивости масштаба
        /// </summary>
        public ScaleStabilityStateEnum State { get; set; }

        /// <summary>
        /// разброс значений
        /// </summary>
        public double Range { get; set; }

        #endregion

    }
}
