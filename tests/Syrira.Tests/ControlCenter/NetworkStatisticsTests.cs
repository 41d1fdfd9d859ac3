namespace Syrira.Tests.ControlCenter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Managers.NetworkStatistics;
    using Syrira.Corpus.Common;
    using Syrira.Data.UserDB;
    using Syrira.Model.Semantix.IO;

    using Xunit;

    public class NetworkStatisticsTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        private static BusinessStatistixEntry Entry(DateTime month, int adapter, string language, int seconds)
        {
            return new BusinessStatistixEntry
            {
                AdapterID = adapter, Language3Iso = language, Year = month.Year, Month = month.Month, DistinctWorkingDays = 10,
                SecondsGained = seconds, KeystrokesManuallyTyped = 300, KeystrokesPredicted = 100, SpellingCorrections = 4,
                WordsCreated = 50, TotalWorkingSeconds = 600
            };
        }

        [Fact]
        public void Initialize_V2OutputFileGivesMetricsReportsAndGraph()
        {
            var user = Guid.NewGuid();
            AdapterPeripheralsWcfClient.Instance.SetUserEntry(new User_Main { UserGuid = user });
            var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            var lastMonth = thisMonth.AddMonths(-1);
            var output = new BusinessStatistixOutput_V2 { PersonalUserGuid = user, LastSync = DateTime.Now };
            output.Network.OverallUsers_Count = 4;
            output.Network.ActiveUsers_Count = 3;
            output.RankData.MyRank = new BusinessStatistixOutput_V2_RankDataEntry { Rank = 2 };
            output.AggregatedMonthlyEntries.MonthlyEntries = new List<BusinessStatistixEntry>
            {
                Entry(lastMonth, 1, "eng", 600), Entry(thisMonth, 1, "eng", 1200), Entry(thisMonth, 2, "heb", 300)
            };
            output.AggregatedMonthlyEntries.PerUserData = new Dictionary<Guid, BusinessStatistixOutput_V2_PerUserData>();
            foreach (var seconds in new[] { 100, 900 })
            {
                var perUser = new BusinessStatistixOutput_V2_PerUserData();
                perUser.MonthlyStatistics = new Dictionary<DateTime, BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics>();
                perUser.MonthlyStatistics.Add(thisMonth, new BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics { SecondsGained = seconds, TotalWorkingSeconds = 600 });
                output.AggregatedMonthlyEntries.PerUserData.Add(Guid.NewGuid(), perUser);
            }
            var folder = CollaborationDirectoryServices.Instance.Local_Statistix_OutputDirectory();
            Directory.CreateDirectory(folder);
            output.Save(Path.Combine(folder, CollaborationFilenameServices.Instance.StatistixOutput_FilenameWithExtension()));

            var manager = NetworkStatisticsManager.Instance;
            manager.Initialize();
            Assert.Equal(3, manager.ActivatedDevices());
            Assert.Equal(2, manager.MyPersonalRank());

            var response = manager.Query(0, 3, null);
            Assert.Equal(2100, response.Metrics.Network_SecondsGained);
            Assert.Equal(25, response.Metrics.Network_TypingEfficiency);
            // Two months of 10 working days each (the two adapters of this month share theirs).
            Assert.Equal(1800 / 20.0, response.Metrics.Network_DailyTypingTimeAvg_InSeconds);
            Assert.Equal(new[] { 900, 100 }, response.TopUsersGraph_InSeconds);
            Assert.Equal(new double[] { 600, 1500 }, response.OverallTimeGainedGraph_InSeconds.Select(e => e.Value));
            // The same filters with fewer target points group the two months by quarter, not from the cache.
            Assert.StartsWith("Q", manager.Query(0, 3, null, 1).OverallTimeGainedGraph_InSeconds[0].Label);
            Assert.Equal(new double[] { 600, 2100 }, manager.BuildAggregatedMonthlyStatisticsGraph().Select(e => e.Value));

            foreach (var report in new[] { manager.Export_UserReport(3), manager.Export_NetworkReport(1, 3, "eng") })
            {
                var lines = report.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.All(lines, l => Assert.Equal(lines[0].Split(';').Length, l.Split(';').Length));
            }
            // Columns found by their header name hold the month and the minutes (900 s) of that row.
            var userReport = manager.Export_UserReport(3).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(';').Select(c => c.Trim()).ToList()).ToList();
            Assert.Contains(userReport, row => row[userReport[0].IndexOf("Date")] == thisMonth.ToString("yyyy/MM") && row[userReport[0].IndexOf("Minutes Gained")] == "15");
            Assert.Equal(3, manager.Export_NetworkReport(1, 3, "eng").Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);
        }
    }
}
