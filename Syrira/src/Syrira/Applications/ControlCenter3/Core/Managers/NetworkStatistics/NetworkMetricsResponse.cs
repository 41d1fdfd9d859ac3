using System.Collections.Generic;

namespace Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics
{
    /// <summary>
    /// Result of one filtered network query: the summary metrics, the top users' seconds gained and
    /// the time gained per period.
    /// </summary>
    public class NetworkMetricsResponse
    {
        public NetworkMetricsResponse_Metrics Metrics { get; set; }

        public List<int> TopUsersGraph_InSeconds { get; set; }

        public List<LabelValueEntry> OverallTimeGainedGraph_InSeconds { get; set; }
    }

    public class NetworkMetricsResponse_Metrics
    {
        public int Network_SecondsGained { get; set; }

        public int Network_SpellingCorrections { get; set; }

        public int Network_KeystrokedPredicted { get; set; }

        public double Network_TypingEfficiency { get; set; }

        public double Network_WordsPerMinute { get; set; }

        public double Network_DailyTypingTimeAvg_InSeconds { get; set; }

        /// <summary>
        /// Returned when there are no entries; typing efficiency reads 100, as in PersonalMetricsResponse.Empty.
        /// </summary>
        public static NetworkMetricsResponse_Metrics Empty { get; set; } = new NetworkMetricsResponse_Metrics()
        {
            Network_TypingEfficiency = 100
        };
    }
}
