using System;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    /// <summary>
    /// Period labels of a date: its quarter (Q2 2023) or half-year (H1 2023).
    /// </summary>
    public static class DateEvaluationExtensions
    {
        public static string ToQuarter(DateTime date)
        {
            return string.Format("Q{0} {1}", (date.Month - 1) / 3 + 1, date.Year);
        }

        public static string ToHalfYear(DateTime date)
        {
            return string.Format("H{0} {1}", (date.Month - 1) / 6 + 1, date.Year);
        }
    }
}
