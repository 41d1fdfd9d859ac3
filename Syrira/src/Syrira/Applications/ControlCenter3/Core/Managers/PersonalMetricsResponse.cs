/*
 * Holds the result of one personal-metrics query: for each of six measures, a time-based graph of
 * per-day points and a single summary number over the chosen period.
 */
using System.Collections.Concurrent;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    public class PersonalMetricsResponse
    {

        public TimeBasedGraph Graph_TimeGained_InSeconds { get; set; }
        public double Metric_TimeGained_InSeconds { get; set; }

        public TimeBasedGraph Graph_TypingEfficiency { get; set; }
        public double Metric_TypingEfficiency { get; set; }

        public TimeBasedGraph Graph_KeystrokesPredicted { get; set; }
        public double Metric_KeystrokesPredicted { get; set; }

        public TimeBasedGraph Graph_SpellingCorrections { get; set; }
        public double Metric_SpellingCorrections { get; set; }

        public TimeBasedGraph Graph_WordsPerMinute { get; set; }
        public double Metric_WordsPerMinute { get; set; }

        public TimeBasedGraph Graph_DailyTypingTime { get; set; }
        public double Metric_DailyTypingTime_InMinutes { get; set; }

        /// <summary>
        /// Shared instance handed out whenever no data matches. Its graphs stay null and its
        /// efficiency reads 100. Every such caller receives this same object, so none of them may
        /// modify it.
        /// </summary>
        public static PersonalMetricsResponse Empty { get; set; } = new PersonalMetricsResponse() // This is global singleton to not create so much garbage...
        {
            Metric_DailyTypingTime_InMinutes = 0,
            Metric_KeystrokesPredicted = 0,
            Metric_SpellingCorrections = 0,
            Metric_TimeGained_InSeconds = 0,
            Metric_TypingEfficiency = 100,
            Metric_WordsPerMinute = 0
        };
    }

}
