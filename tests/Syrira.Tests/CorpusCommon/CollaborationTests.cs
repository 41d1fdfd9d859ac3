namespace Syrira.Tests.CorpusCommon
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Syrira.Corpus.Common;
    using Syrira.Corpus.Common.Anywhere;
    using Syrira.Model.Semantix.IO;
    using Syrira.Model.TextAnalysis.Sequencing;
    using Xunit;

    public class CollaborationTests
    {
        static readonly CollaborationFilenameServices Names = CollaborationFilenameServices.Instance;

        [Fact]
        public void NetworkLayout_CreatesLicenseFolderAndProbesConfig()
        {
            using (var t = new TempDir())
            {
                CollaborationDirectoryServices.Instance.Initialize(t.Root);

                Assert.Equal(Path.Combine(t.Root, "License", "license.zip"), CollaborationDirectoryServices.Instance.Network_LicenseFullPath(true));
                Assert.True(Directory.Exists(Path.Combine(t.Root, "License")));
                Assert.False(CollaborationDirectoryServices.Instance.IsNetworkPassingTheAvailabilitySanityTest());

                File.WriteAllText(Path.Combine(t.Root, "Config", "config.xml"), "<config/>");
                Assert.True(CollaborationDirectoryServices.Instance.IsNetworkPassingTheAvailabilitySanityTest());
                CollaborationDirectoryServices.Instance.Initialize(null);
            }
        }

        [Fact]
        public void PlexusFeed_StreamsBackWhatItSaved()
        {
            using (var t = new TempDir())
            {
                var guid = Guid.NewGuid();
                var feed = BusinessPlexusFeed.Create(guid, "eng", PlexusDataKind.Words);
                feed.Words = new List<Word> { Word.CreateCorpusEntry("cat", 3), Word.CreateCorpusEntry("dog", 2), Word.CreateCorpusEntry("a:b", 9) };
                feed.Sequences = new List<Sequence> { Sequence.CreateCorpusEntry(new[] { "good", "day" }, 4), Sequence.CreateCorpusEntry(new[] { "so", "long" }, 1) };
                var file = new FileInfo(t.File(Names.PlexusFeed_FilenameWithExtension(guid)));
                feed.SaveToFile(file.FullName);

                var opened = BusinessPlexusFeed.OpenForStreaming("eng", PlexusDataKind.Words, file);
                var words = new Dictionary<string, int>();
                var sequences = new Dictionary<string, int>();

                Assert.Equal(3, opened.StreamWords(file, (w, f) => words.Add(w, f)));
                Assert.Equal(2, opened.StreamSequences(file, (s, f) => sequences.Add(s, f)));
                Assert.Equal(new Dictionary<string, int> { { "cat", 3 }, { "dog", 2 }, { "a:b", 9 } }, words);
                Assert.Equal(new Dictionary<string, int> { { "good day", 4 }, { "so long", 1 } }, sequences);
                Assert.Equal(guid, file.Name.ParseGuidFromSemantixFilename());
            }
        }

        [Fact]
        public void PlexusOutput_LoadsMergedWordsAndSequences()
        {
            using (var t = new TempDir())
            {
                var output = BusinessPlexusOutput.CreateNew();
                output.SetLSN(new Dictionary<string, uint> { { "cat", 3 }, { "dog", 8 } });
                output.SetGSN(new Dictionary<string, uint> { { "cat", 5 }, { "dog", 2 }, { "eel", 1 } });
                output.SetSequences(new Dictionary<string, uint> { { "good day", 4 }, { "so long", 1 } });
                var path = t.File(Names.PlexusOutput_FilenameWithExtension("eng", PlexusDataKind.Words));

                Assert.True(output.SaveToFile(path));
                var read = BusinessPlexusOutput.Load(path);

                Assert.Equal(new Dictionary<string, uint> { { "cat", 5 }, { "dog", 8 }, { "eel", 1 } }, read.Words);
                Assert.Equal(output.Sequences, read.Sequences);
                Assert.Equal(new[] { "so", "long" }, read.ExportSequences().Single(s => s.Frequency == 1).Words);
            }
        }

        [Fact]
        public void AnywhereSession_RoundTripsAndMissingFileGivesNull()
        {
            using (var t = new TempDir())
            {
                AnywhereSessionPersistanceServices.Instance.Save("line one\nline two", t.File("s.lk"));

                Assert.Equal("line one\nline two", AnywhereSessionPersistanceServices.Instance.Load(t.File("s.lk")));
                Assert.Null(AnywhereSessionPersistanceServices.Instance.Load(t.File("none.lk")));
            }
        }

        [Fact]
        public void CategoryNewgen_MatchesSameTermsInAnyOrder()
        {
            var a = CategoryNewgen.Create("Sports", true, false, new List<string> { "b", "a", "a" });

            Assert.True(a.Matches(CategoryNewgen.Create("Other", false, true, new List<string> { "a", "b", "a" })));
            Assert.False(a.Matches(CategoryNewgen.Create("Sports", true, false, new List<string> { "a", "b" })));
            Assert.Equal("Sports -- IS_CORE -- b -- a -- a", a.ToString());
        }
    }
}
