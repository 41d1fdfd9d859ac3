/*
 * Carries the figures for one dashboard snapshot as plain settable properties: seconds of time
 * gained overall and in the last 30 days, a level and its minutes, typing efficiency, predicted
 * keystrokes, words per minute and an aggregated time-gained graph.
 */
using Syrira.Infra.CommonExtensions;

namespace Syrira.Applications.ControlCenter3.Core.Managers
{
    public class DashboardStatistics
    {
        public double TimeGainedInSeconds
        {
            get;
            set;
        }

        public double TimeGainedLast30DaysInSeconds
        {
            get;
            set;
        }

        public int SyriraerLevel_LevelValue
        {
            get;
            set;
        }

        public int SyriraerLevel_MinutesGainedForLevel
        {
            get;
            set;
        }

        public double TypingEfficiency
        {
            get;
            set;
        }

        public int KeystrokesPredicted
        {
            get;
            set;
        }

        public double WordsPerMinute
        {
            get;
            set;
        }

        public TimeBasedGraph AggregatedTimeGainedGraph
        {
            get;
            set;
        }

        /// <summary>
        /// This is one shared default instance. Level is 1, efficiency is 100 and the counters are
        /// 0. Minutes for the level keep the int default of 0, and the graph is null, so readers of
        /// Empty must handle a missing graph. Because it is a single mutable object, a change to it
        /// is seen by every later reader.
        /// </summary>
        private static DashboardStatistics mEmpty = new DashboardStatistics()
        {
            TimeGainedInSeconds = 0,
            TimeGainedLast30DaysInSeconds = 0,
            SyriraerLevel_LevelValue = 1,
            TypingEfficiency = 100,
            KeystrokesPredicted = 0,
            WordsPerMinute = 0,
            AggregatedTimeGainedGraph = null
        };
        public static DashboardStatistics Empty
        {
            get { return mEmpty; }
            set { mEmpty = value; }
        }
    }
}
