namespace Syrira.Infra.CommonExtensions
{
    #region

    using System;

    #endregion

    public static class NumericExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// The part as a percentage of the total (15 of 30 gives 50); 0 when the total is 0.
        /// </summary>
        public static double Percent(this double part, double total)
        {
            return total == 0 ? 0 : part * 100 / total;
        }

        public static double Percent(this int part, double total)
        {
            return ((double)part).Percent(total);
        }

        /// <summary>
        /// The predicted keystrokes as a percentage of all keystrokes, predicted and manual.
        /// </summary>
        public static double TypingEfficiency(this int predicted, int manual)
        {
            return ((double)predicted).Percent((double)predicted + manual);
        }

        /// <summary>
        /// Words per minute over the given seconds; 0 when no time passed.
        /// </summary>
        public static double WordPerMinute(this int words, double seconds)
        {
            return seconds <= 0 ? 0 : words * 60 / seconds;
        }

        public static bool IsWithinEpsilonDistance(this double value, double other, double epsilon)
        {
            return Math.Abs(value - other) <= epsilon;
        }

        public static bool IsWithinEpsilonDistance(this float value, double other, double epsilon)
        {
            return Math.Abs(value - other) <= epsilon;
        }

        #endregion
    }
}
