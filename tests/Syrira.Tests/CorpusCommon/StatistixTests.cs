namespace Syrira.Tests.CorpusCommon
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syrira.Corpus.Common;
    using Syrira.Model.Semantix.IO;
    using Xunit;

    public class StatistixTests
    {
        static string FeedPath(TempDir t, Guid user)
        {
            return t.File(CollaborationFilenameServices.Instance.StatistixFeed_FilenameWithExtension(user));
        }

        static BusinessStatistixEntry Entry(int month, int seconds)
        {
            return new BusinessStatistixEntry { Language3Iso = "eng", Year = 2026, Month = month, SecondsGained = seconds, DistinctWorkingDays = month };
        }

        [Fact]
        public void FeedV1_LoadsWhatItSaved()
        {
            using (var t = new TempDir())
            {
                var feed = new BusinessStatistixFeed { UserGuid = Guid.NewGuid(), SecondsGained = 120, AverageEfficiency = 0.25, PredictedWords = 40 };
                feed.Save(FeedPath(t, feed.UserGuid));

                var read = BusinessStatistixFeed.Load(new FileInfo(FeedPath(t, feed.UserGuid)));

                Assert.Equal(new object[] { feed.UserGuid, 120, 0.25, 40 }, new object[] { read.UserGuid, read.SecondsGained, read.AverageEfficiency, read.PredictedWords });
            }
        }

        [Fact]
        public void FeedV2_LoadsMonthsAndRejectsEmptyUnlessAllowed()
        {
            using (var t = new TempDir())
            {
                var feed = BusinessStatistixFeed_V2.CreateEmpty(Guid.NewGuid());
                var file = new FileInfo(FeedPath(t, feed.UserGuid));
                feed.Save(file.FullName);
                Assert.Null(BusinessStatistixFeed_V2.Load(file));
                Assert.NotNull(BusinessStatistixFeed_V2.Load(file, true));

                feed.MonthEntries = new List<BusinessStatistixEntry> { Entry(11, 60), Entry(12, 90) };
                feed.Metadata.InstalledVersion = 3.5;
                feed.Save(file.FullName);
                var read = BusinessStatistixFeed_V2.Load(new FileInfo(file.FullName));

                Assert.Equal(new[] { 60, 90 }, read.MonthEntries.Select(e => e.SecondsGained));
                Assert.Equal(3.5, read.Metadata.InstalledVersion);
            }
        }

        [Fact]
        public void OutputV1_LoadsWithItsUserGuid()
        {
            using (var t = new TempDir())
            {
                var output = new BusinessStatistixOutput
                {
                    UserStatistix = new BusinessStatistixFeed { UserGuid = Guid.NewGuid(), SecondsGained = 5 },
                    NetworkStatistix = new NetworkStatistix { Top20TimeSavingUsers = new List<int> { 7, 3 } },
                    MyRank = 2
                };
                output.Save(t.File("out.lflog"));

                var read = BusinessStatistixOutput.Load(output.UserStatistix.UserGuid, t.File("out.lflog"));

                Assert.Equal(new[] { 7, 3 }, read.NetworkStatistix.Top20TimeSavingUsers);
                Assert.Equal(2, read.MyRank);
                Assert.Null(BusinessStatistixOutput.Load(Guid.NewGuid(), t.File("out.lflog")));
            }
        }

        [Fact]
        public void OutputV2_LoadsPerUserMonthsAndNeedsNetworkUsers()
        {
            using (var t = new TempDir())
            {
                Guid me = Guid.NewGuid(), other = Guid.NewGuid();
                var path = t.File(CollaborationFilenameServices.Instance.StatistixOutput_FilenameWithExtension());
                var output = new BusinessStatistixOutput_V2 { PersonalUserGuid = me, LastSync = new DateTime(2026, 12, 13, 10, 0, 0) };
                foreach (var user in new[] { me, other })
                {
                    var perUser = new BusinessStatistixOutput_V2_PerUserData();
                    perUser.MonthlyStatistics.Add(new DateTime(2026, 11, 1), new BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics());
                    perUser.MonthlyStatistics.Add(new DateTime(2026, 12, 1), new BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics());
                    perUser.MonthlyStatistics[new DateTime(2026, 12, 1)].Feed(Entry(12, 100));
                    perUser.MonthlyStatistics[new DateTime(2026, 12, 1)].Feed(Entry(3, 250));
                    output.AggregatedMonthlyEntries.PerUserData.Add(user, perUser);
                }

                output.Save(path);
                Assert.Null(BusinessStatistixOutput_V2.Load(me, path));

                output.Network.OverallUsers_Count = 2;
                output.Save(path);
                var read = BusinessStatistixOutput_V2.Load(me, path);

                Assert.Equal(output.LastSync, read.LastSync);
                Assert.Equal(new[] { me, other }.OrderBy(g => g), read.AggregatedMonthlyEntries.PerUserData.Keys.OrderBy(g => g));
                var december = read.AggregatedMonthlyEntries.PerUserData[other].MonthlyStatistics[new DateTime(2026, 12, 1)];
                Assert.Equal(new[] { 350, 12 }, new[] { december.SecondsGained, december.DistinctWorkingDays });
            }
        }
    }
}
