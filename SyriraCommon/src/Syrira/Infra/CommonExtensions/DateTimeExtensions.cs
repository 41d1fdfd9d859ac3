namespace Syrira.Infra.CommonExtensions
{
    #region

    using System;

    #endregion

    public static class DateTimeExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// The time from the date until now (negative for a date in the future).
        /// </summary>
        public static TimeSpan RelativeToNow(this DateTime date)
        {
            return DateTime.Now - date;
        }

        public static DateTime Add50Years(this DateTime date)
        {
            return date.AddYears(50);
        }

        /// <summary>
        /// False for the default and the extreme values, which stand for "never set".
        /// </summary>
        public static bool IsAValidDateTime(this DateTime date)
        {
            return date != DateTime.MinValue && date != DateTime.MaxValue;
        }

        #endregion
    }
}
