namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Linq;

    using Syrira.Adapter.CentralWcfConnector.CentralPeripheralsWcfRef;
    using Syrira.Applications.ControlCenter3.Core.Managers;

    using Xunit;

    public class PersonalStatisticsTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        private void Report(int daysAgo, int adapter, string language)
        {
            mCentral.Server.Service.ReportStatistics(new PeripheralsStatisticsEntry
            {
                AdapterID = adapter, Language3Iso = language, LastUpdated = DateTime.Today.AddDays(-daysAgo).AddHours(12),
                ManuallyIncrementalKeystrokes = 300, SyriraedIncrementKeystrokes = 100, WordsCreated = 50,
                Words_PredictiveSpelling = 2, TotalTimeGainedSeconds = 360, TotalWorkingSeconds = 600
            });
        }

        [Fact]
        public void Start_FedEntriesGiveDashboardLevelGraphsAndExport()
        {
            for (int day = 0; day < 19; day++)
            {
                Report(day, 1, "eng");
            }
            Report(1, 2, "heb");

            var manager = PersonalStatisticsManager.Instance;
            manager.Start();
            manager.Shutdown();

            var dashboard = manager.Dashboard;
            Assert.Equal(7200, dashboard.TimeGainedInSeconds);
            Assert.Equal(25, dashboard.TypingEfficiency);
            Assert.Equal(5, dashboard.WordsPerMinute);
            Assert.Equal(10, dashboard.SyriraerLevel_LevelValue);
            Assert.Equal(120, dashboard.SyriraerLevel_MinutesGainedForLevel);
            // 19 days thinned to at most 14 points: pairs of days, in minutes (the newest day alone).
            Assert.Equal(new double[] { 12, 12, 12, 12, 12, 12, 12, 12, 18, 6 }, dashboard.AggregatedTimeGainedGraph.DataPoints.Select(p => p.Value));

            var week = manager.Query(0, 7, null);
            Assert.Equal(8 * 360 + 360, week.Metric_TimeGained_InSeconds);
            Assert.Equal(8, week.Graph_TimeGained_InSeconds.DataPoints.Count);
            Assert.All(week.Graph_TypingEfficiency.DataPoints, p => Assert.Equal(25, p.Value));
            Assert.Equal(10, week.Graph_DailyTypingTime.DataPoints[0].Value);

            // (1, 30, eng) and (13, 0, eng) must not share a cache entry.
            Assert.Equal(19 * 360, manager.Query(1, 30, "eng").Metric_TimeGained_InSeconds);
            Assert.Same(PersonalMetricsResponse.Empty, manager.Query(13, 0, "eng"));

            var lines = manager.Export(2, 30, "heb").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, lines.Length);
            var cells = lines.Select(l => l.Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
            Assert.Equal(9, cells[0].Length);
            Assert.Equal(9, cells[1].Length);
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("dd-MM-yyyy"), cells[1][0]);
        }
    }
}
