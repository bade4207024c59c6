/*
 * Custom grid summary that sums the source column over only the rows whose INC cell parses as
 * zero; rows with no INC column, or with an INC or source value that does not parse as a number,
 * are skipped.
 */
using System;
using Infragistics.Win.UltraWinGrid;

namespace LanvoNo.SmartBudget.Forms
{
    class MySummary: ICustomSummaryCalculator
    {
        /// <summary>
        /// Running total, reset in BeginCustomSummary so each summary pass starts from zero.
        /// </summary>
        private double m_sum = 0;

        public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            m_sum = 0;
        }

        public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
        {
            UltraGridColumn sourceColumn = summarySettings.SourceColumn;

            if (row.Band.Columns.IndexOf("INC") < 0)
            {
                return;
            }

            double inc;
            if (!double.TryParse(row.Cells["INC"].Value.ToString(), out inc))
                return;

            if (inc != 0)
                return;

            double dVal;

            if (double.TryParse(row.Cells[sourceColumn].Value.ToString(), out dVal))
                m_sum += dVal;
        }

        public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            return m_sum;
        }
    }


}
