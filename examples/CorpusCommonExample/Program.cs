// Example of part 003 (Syrira.Corpus.Common): writes a custom category, a statistics feed and output and a
// plexus feed under the data folder given, through the part's own classes, and prints what it reads back.
// usage: CorpusCommonExample <dataFolder> <categoryName> <word> [<word>...]
namespace Syrira.Examples.CorpusCommon
{
    #region

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using Syrira.Corpus.Common;
    using Syrira.Corpus.Common.UserCategories;
    using Syrira.Infra.CommonExtensions;
    using Syrira.Model.Semantix.IO;
    using Syrira.Model.TextAnalysis.Sequencing;

    #endregion

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: CorpusCommonExample <dataFolder> <categoryName> <word> [<word>...]");
                return 1;
            }

            // The product's data dir, as the installer sets it; the category and collaboration folders are below it.
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
            {
                key.SetValue("SyriraDatadir", Path.GetFullPath(args[0]));
            }

            var words = args.Skip(2).ToArray();
            var counts = words.GroupBy(w => w).ToDictionary(g => g.Key, g => (uint)g.Count());
            var pairs = words.Zip(words.Skip(1), (a, b) => a + " " + b).GroupBy(p => p).ToDictionary(g => g.Key, g => (uint)g.Count());
            var user = Guid.NewGuid();

            // Custom category: saved to the personal categories folder and read back by its file name.
            var category = new CustomCategory { CustomCategoryName = args[1], CustomCategoryType = CustomCategoryType.Vocabulary, CreatingUserGuid = user, CreatedDateTime = DateTime.Now };
            category.SavePerLanguageEntries(new Dictionary<string, CustomCategoryLanguageEntry>
            {
                {
                    "eng", new CustomCategoryLanguageEntry
                    {
                        Words = counts.Select(c => new W { C = c.Key, F = c.Value }).ToList(),
                        Sequences = pairs.Select(p => new S { C = p.Key.Split(' '), F = p.Value }).ToList()
                    }
                }
            });
            string categoryPath = category.SaveToDisk();
            Console.WriteLine("category written: {0}", categoryPath);
            var readCategory = CustomCategoryDirectoryServices.Instance.ReadSelectedPersonalCategories(new List<string> { Path.GetFileName(categoryPath) }).Single();
            var entry = readCategory.ExtractPerLanguageEntries()["eng"];
            Console.WriteLine("category read: '{0}' ({1}), {2} entries: words {3}; sequences {4}",
                readCategory.CustomCategoryName, readCategory.FriendlyCategoryType(), readCategory.PerLanguageEntriesMetadata["eng"],
                string.Join(", ", entry.ExportWords().Select(w => w.WordString + "=" + w.Frequency)),
                string.Join(", ", entry.ExportSequences().SafeConvertAll(s => string.Join(" ", s.Words) + "=" + s.Frequency)));

            // Statistics feed (V2): this month's entry of the user, as if each word's letters were predicted.
            var month = new BusinessStatistixEntry
            {
                Language3Iso = "eng", Year = DateTime.Today.Year, Month = DateTime.Today.Month, DistinctWorkingDays = 1,
                KeystrokesPredicted = words.Sum(w => w.Length), SecondsGained = words.Sum(w => w.Length) / 2, WordsCreated = counts.Count
            };
            var feed = BusinessStatistixFeed_V2.CreateEmpty(user);
            feed.MonthEntries = new List<BusinessStatistixEntry> { month };
            string feedFolder = Directory.CreateDirectory(CollaborationDirectoryServices.Instance.Local_Statistix_FeedDirectory()).FullName;
            string feedPath = Path.Combine(feedFolder, CollaborationFilenameServices.Instance.StatistixFeed_FilenameWithExtension(user));
            feed.Save(feedPath);
            var readFeed = BusinessStatistixFeed_V2.Load(new FileInfo(feedPath));
            Console.WriteLine("statistics feed read: {0}: {1}", feedPath, string.Join(", ", readFeed.MonthEntries.Select(e =>
                string.Format("{0}-{1:00} {2}: {3} keystrokes predicted, {4} s gained, {5} words", e.Year, e.Month, e.Language3Iso, e.KeystrokesPredicted, e.SecondsGained, e.WordsCreated))));

            // Statistics output (V2): the network's monthly figures of that user.
            var output = new BusinessStatistixOutput_V2 { PersonalUserGuid = user, LastSync = DateTime.Now };
            output.Network.OverallUsers_Count = 1;
            var perUser = new BusinessStatistixOutput_V2_PerUserData();
            var monthly = new BusinessStatistixOutput_V2_PerUserData_MonthlyStatistics();
            monthly.Feed(month);
            perUser.MonthlyStatistics.Add(new DateTime(month.Year, month.Month, 1), monthly);
            output.AggregatedMonthlyEntries.PerUserData.Add(user, perUser);
            string outputFolder = Directory.CreateDirectory(CollaborationDirectoryServices.Instance.Local_Statistix_OutputDirectory()).FullName;
            string outputPath = Path.Combine(outputFolder, CollaborationFilenameServices.Instance.StatistixOutput_FilenameWithExtension());
            output.Save(outputPath);
            var readOutput = BusinessStatistixOutput_V2.Load(user, outputPath);
            foreach (var m in readOutput.AggregatedMonthlyEntries.PerUserData[user].MonthlyStatistics)
            {
                Console.WriteLine("statistics output read: {0}: {1:yyyy-MM}: {2} s gained, {3} keystrokes predicted", outputPath, m.Key, m.Value.SecondsGained, m.Value.KeystrokesPredicted);
            }

            // Plexus feed: the user's words and sequences, streamed back.
            var plexus = BusinessPlexusFeed.Create(user, "eng", PlexusDataKind.Words);
            plexus.Words = counts.Select(c => Word.CreateCorpusEntry(c.Key, c.Value)).ToList();
            plexus.Sequences = pairs.Select(p => Sequence.CreateCorpusEntry(p.Key.Split(' '), p.Value)).ToList();
            string plexusFolder = Directory.CreateDirectory(CollaborationDirectoryServices.Instance.Local_Plexus_FeedDirectory("eng", PlexusDataKind.Words)).FullName;
            var plexusFile = new FileInfo(Path.Combine(plexusFolder, CollaborationFilenameServices.Instance.PlexusFeed_FilenameWithExtension(user)));
            plexus.SaveToFile(plexusFile.FullName);
            var opened = BusinessPlexusFeed.OpenForStreaming("eng", PlexusDataKind.Words, plexusFile);
            var streamed = new List<string>();
            opened.StreamWords(plexusFile, (w, f) => streamed.Add(w + "=" + f));
            opened.StreamSequences(plexusFile, (s, f) => streamed.Add(s + "=" + f));
            Console.WriteLine("plexus feed read: {0} (user {1}): {2}", plexusFile.FullName, plexusFile.Name.ParseGuidFromSemantixFilename(), string.Join(", ", streamed));
            return 0;
        }
    }
}
