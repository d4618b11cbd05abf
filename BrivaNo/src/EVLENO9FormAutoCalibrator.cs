/*
 * Part of a ribbon child form that declares two private two-valued enums.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace BrivaNo
{
    public partial class WSD9FormAutoCalibrator : TelsaVan.ChildRibbonForm
    {
        private enum MoveEnum { MoveUp = 0, MoveDown };
        /// <summary>
        /// Decrement takes the implicit value 1, following the explicit 0.
        /// </summary>
        private enum ResolutionEnum { Incerement = 0, Decrement };
    }
}
